/*
 * Declares five voice line kinds, numbered 0 (Deploy) to 4 (GoHyper).
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eVoiceLine
    {
        Deploy,
        Deflect,
        Death,
        EnergyMax,
        GoHyper
    }
}
