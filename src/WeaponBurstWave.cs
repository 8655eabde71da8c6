/*
 * Fires a burst as a widening fan: the first shot goes straight through the base weapon, and each
 * later shot fires a mirrored pair rotated ±waveSpread × FireCount / (BurstTotal − 1) radians.
 */
using System;
using Microsoft.Xna.Framework;

namespace Chronoblast
{

	class WeaponBurstWave : WeaponBurst
	{
		float waveSpread;

		public WeaponBurstWave(Ship ship, float fireInterval, int burstTotal, float waveSpread)
			: base(ship, fireInterval, burstTotal)
		{
			this.waveSpread = waveSpread;
		}

		private Vector2 RotateVector(Vector2 direction, float radians)
		{
			float angle = (float)Math.Atan2(Direction.Y, Direction.X);
			angle += radians;
			return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
		}

		protected override void Fire()
		{
			if (FireCount == 0)
			{
				base.Fire();
				return;
			}

			// Example: BurstTotal 5, waveSpread 0.4 and FireCount 2 give ±0.2 radians.
			float spread = (float)FireCount / (float)(BurstTotal - 1);
			float radians = waveSpread * spread;

			Vector2 direction = RotateVector(Direction, radians);
			Ship.FireAction(direction, Position);

			direction = RotateVector(Direction, -radians);
			Ship.FireAction(direction, Position);
		}
	}
}
