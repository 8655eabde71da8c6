/*
 * Declares four weapon types with internal access, so unlike the public enums here it is usable
 * only within its own assembly.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;

using Microsoft.Xna.Framework.Graphics.PackedVector;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace Chronoblast
{
    internal enum weaponType
    {
        weaponAuto,
        weaponAutoBurst,
        weaponAutoWave,
        weaponBurst
    }
}
