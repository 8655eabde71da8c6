/*
 * Fires once as soon as StartFire is called, then again each time its timer, started with
 * FireInterval, raises Fire; StopFire only stops the timer.
 */
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    class WeaponAuto : Weapon
    {
        private Timer timer;
        protected float FireInterval;

        public WeaponAuto(Ship ship, float fireInterval): base(ship)
        {
            FireInterval = fireInterval;
            timer = new Timer();
            timer.Fire += timer_Fire;
        }

        void timer_Fire()
        {
            Fire();
        }

        public override void StartFire()
        {
            Fire();
            timer.Start(FireInterval);
        }


        public override void StopFire()
        {
            timer.Stop();
        }

    }
}
