using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    /// <summary>
    /// This is the "id" of each girl.
    /// </summary>
    public enum ePilotClass
    {
        Grace,
        Sacha,
        Akane,
        Valeria,
        icon4,
        icon5,
        icon6,
        icon7,
        icon8,
        icon9,
        icon10,
        icon11,
        icon12,
        icon13,
        icon14,
        icon15,
        icon16,
        icon17,
        icon18,
        icon19,
        /// <summary>
        /// NumClasses equals 20 and must stay after the last pilot; INVALID_CLASS comes after it so
        /// it never counts as a pilot.
        /// </summary>
        NumClasses,
        INVALID_CLASS
    }
    /// <summary>
    /// campaign is the zero default.
    /// </summary>
    public enum eGameModes
    {
        campaign,
        arcade
    }
}
