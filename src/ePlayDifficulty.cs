/*
 * Declares five difficulty levels, with easy at 0 as the default value.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum ePlayDifficulty
    {
        easy,
        normal,
        hard,
        expert,
        bossattack
    }
}
