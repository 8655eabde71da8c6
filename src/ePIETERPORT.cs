/*
 * Declares ten port names numbered 0 to 9; the blank line only groups them, so rightminigun
 * follows leftcockpitgun as 5.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum ePIETERPORT
    {
        cockpit,
        leftminigun,
        leftlascannon,
        leftwing,
        leftcockpitgun,

        rightminigun,
        rightlascannon,
        rightwing,
        rightcockpitgun,
        topgun
    }
}
