namespace Chronoblast
{
    /// <summary>
    /// Fires BurstTotal shots, FireInterval seconds apart, each time StartFire is called; FireCount
    /// counts the shots of the current burst from 0.
    /// </summary>
    class WeaponBurst : Weapon
    {
        private Timer timer;
        protected float FireInterval;
        protected int FireCount, BurstTotal;

        public WeaponBurst(Ship ship, float fireInterval, int burstTotal) : base(ship)
        {
            FireInterval = fireInterval;
            BurstTotal = burstTotal;
            timer = new Timer();
            timer.Fire += timer_Fire;
        }

        void timer_Fire()
        {
            Fire();
            FireCount++;
            if (FireCount >= BurstTotal)
            {
                timer.Stop();
            }
        }

        public override void StartFire()
        {
            FireCount = 0;
            timer_Fire();
            if (FireCount < BurstTotal)
            {
                timer.Start(FireInterval);
            }
        }

        public override void StopFire()
        {
            timer.Stop();
        }
    }
}
