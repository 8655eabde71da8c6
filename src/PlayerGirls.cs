/*
 * Declares pilot class ids and game modes, each numbered from zero.
 */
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
        /// <summary>
        /// The sixteen members from here list every ordered pair of the first four names, so pair
        /// (i, j) has value 4 + 4*i + j; SachaAkane is 4 + 4*1 + 2 = 10.
        /// </summary>
        GraceGrace,
        GraceSacha,
        GraceAkane,
        GraceValeria,
        SachaGrace,
        SachaSacha,
        SachaAkane,
        SachaValeria,
        AkaneGrace,
        AkaneSacha,
        AkaneAkane,
        AkaneValeria,
        ValeriaGrace,
        ValeriaSacha,
        ValeriaAkane,
        ValeriaValeria,
        NumClasses,
        INVALID_CLASS
    }
    public enum eGameModes
    {
        campaign,
        arcade,
        trial
    }
}
