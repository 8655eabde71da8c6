/*
 * Replaces each single shot of WeaponAuto with a start of the given WeaponBurst, including the
 * immediate shot from StartFire.
 */
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    class WeaponAutoBurst : WeaponAuto
    {
        private WeaponBurst weapon;

        public WeaponAutoBurst(Ship ship, float fireInterval, WeaponBurst weaponBurst)
            : base(ship, fireInterval)
        {
            weapon = weaponBurst;
        }

        protected override void Fire()
        {
            weapon.StartFire();
        }
    }
}
