/*
 * Declares four fire pattern names, with eGeneric at 0 as the default.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eTB9K_FirePatterns
    {
        eGeneric,
        eGeneric2,
        eSpiralAngle,
        eSideLaserAngle
    }
}
