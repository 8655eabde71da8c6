/*
 * Declares four wipe styles; normal is 0 and so the default.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eWipeType
    {
        normal,
        dark,
        bright,
        messy
    }
}
