/*
 * Declares two play styles: coop is 0 and soloplay is 1.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eSuperStyle
    {
        coop,
        soloplay
    }
}
