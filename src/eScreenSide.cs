/*
 * Declares screen sides; eNumItems equals 5, counting Specific through Right.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eScreenSide
    {
        Specific,
        Top,
        Bottom,
        Left,
        Right,
        eNumItems
    }
}
