/*
 * Declares two pause kinds; LegitimatePause is 0 and therefore the default.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum ePauseType
    {
        LegitimatePause,
        ContinuePause
    }
}
