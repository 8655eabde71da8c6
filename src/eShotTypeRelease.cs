/*
 * Declares three release kinds; none is last, so the default is shot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eShotTypeRelease
    {
        shot,
        laser,
        none
    }
}
