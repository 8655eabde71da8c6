/*
 * Fires straight away: StartFire calls the inherited Fire once per call, and construction is left
 * entirely to Weapon.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Chronoblast;

namespace Chronoblast
{
    class WeaponSingle : Weapon
    {
        #region Initialization Methods
            public WeaponSingle(Ship ship):base(ship)
            { }
        #endregion

        #region Firing Method
        public override void StartFire()
        {
            Fire();
        }
        #endregion

    }

}
