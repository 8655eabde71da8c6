/*
 * Declares eight score filters, a coop then a solo entry for each of four tiers, so coop values
 * are even and solo values odd.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eHighScoreFilter
    {
        beginner_coop,
        beginner_solo,
        veteran_coop,
        veteran_solo,
        demon_coop,
        demon_solo,
        arrange_coop,
        arrange_solo
    }
}
