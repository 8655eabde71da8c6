/*
 * Declares spawn position, spawn side and sprite draw mode enums, numbered from zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eSpawnPos
    {
        Specific,
        Lowest,
        Center,
        Highest,
        /// <summary>
        /// Equals 4, the number of positions above it.
        /// </summary>
        eNumItems
    }
    public enum eSpawnSide
    {
        top,
        left,
        right,
        bottom
    }
    public enum eSpriteDrawMode
    {
        singlespritesheet,
        multispritesheet
    }
}
