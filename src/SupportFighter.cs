/*
 * Declares the two support behaviours and four support classes, each numbered from zero.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eSupportBehaviour
    {
        eFollowPlayer,
        eFollowPath
    }
    public enum eSupportClass
    {
        dps,
        aoe,
        bulletwipe,
        defensive
    }
}
