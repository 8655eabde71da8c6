/*
 * Declares tank port names in blank-line groups that do not affect numbering; eNumItems equals 14,
 * so big_Right is 13.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eTANKPORT
    {
        cockpit,
        reargun1,
        reargun2,
        reargun3,
        reargun4,

        upright_Left,
        upright_Right,

        face_Left,
        face_Right,

        side_Left,
        side_Right,

        big_Left,
        big_Cent,
        big_Right,
        eNumItems
    }
}
