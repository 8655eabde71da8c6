/*
 * Declares five how-to topics and eNumItems, whose value 5 counts them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eHOWTO
    {
        fire,
        hexcannon,
        rockets,
        stasis,
        turret,
        eNumItems
    }
}
