/*
 * Declares four skill settings numbered 0 (easy) to 3 (insane).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eSkillSetting
    {
        easy,
        normal,
        hard,
        insane
    }
}
