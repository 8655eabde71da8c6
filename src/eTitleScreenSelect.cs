/*
 * Declares four title screen choices numbered 0 (ScoreAttack) to 3 (ExitGame).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eTitleScreenSelect
    {
        ScoreAttack,
        ArcadeMode,
        BuyFullGame,
        ExitGame
    }
}
