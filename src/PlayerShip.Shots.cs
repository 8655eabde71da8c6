/*
 * Turns fire input into player projectiles. Each firing routine first checks its own gate: a
 * fire-allowed flag, a cooldown built up in mBulletLaserShotTime, a bullet cap, or a
 * primary/secondary flag. It then plays the shot sound and calls the spawners with an angle in
 * degrees and pixel offsets. The spawners (PlayerBullet, PlayerMissile, OptionBullet,
 * HyperCancelBullet and the two Akane spawners) turn the angle into a direction vector. They pick
 * a sprite and damage from pilot class, rage timer, gun level and difficulty, create the
 * projectile with ProjectileObjManager.DoProjectile, and then set flags, behaviour and colour on
 * the object it returns. Several routines add to the same mBulletLaserShotTime counter and reset
 * it when they fire, so their cooldowns affect each other. mGunSheet is used as scratch state that
 * a spawner overwrites before it spawns.
 */
using Microsoft.Xna.Framework;
using System;
using System.Linq;


namespace Chronoblast
{
	///<summary>
	///The Player (Good Guy)
	///</summary>
	public partial class PlayerShip : Ship
	{
		///
		///Player Default Firing Routine. Fires one main bullet and then lots of little one to the side
		///
		///
		public void NARROW_SHOT(int lnPOWER)
		{
			
			// Returns before the cooldown timer is touched, so time spent unable to fire does not
			// build up toward the next shot.
			if (this.mbAllowedToFire == false)
			{
				return;
			}
			
			// The south-facing flag flips the base angle from -90 to 90 degrees. Only the calls
			// below that pass angle follow it; the others use a fixed -90.
			float angle = -90;
			if (this.mbSouthFacing == true)
			{
				angle = 90;
			}
			
			float pauseFire = 0.0150F;
			ePilotClass ls = this.GetPilotClass();
			
			////Projectile laser limiter
			
			mBulletLaserShotTime += Game1.trueTimeStep;
			// The step time builds up on each call until it reaches pauseFire. For example, with a
			// step of 0.01 the first call returns (0.01 < 0.015) and the second fires at 0.02.
			if (this.mBulletLaserShotTime < pauseFire)
			{
				return;
			}
			else
			{
				// The timer is reset to zero rather than reduced by pauseFire, so any time past
				// the threshold is dropped.
				this.mBulletLaserShotTime = 0;
			}
			
			float magicOffsetBackwards = 0;
			// magicOffsetBackwards is +1 when the shot direction points toward negative Y and -1
			// otherwise. It scales the vertical offsets of Grace's side bullets, for example 45 *
			// 1 = 45.
			if (this.mShotDirection.Y < 0)
			{
				magicOffsetBackwards = 1;
			}
			else
			{
				magicOffsetBackwards = -1;
			}
			
			// The sound plays as soon as the cooldown passes, even when the bullet cap just below
			// then returns without spawning anything.
			AudioManager.PlaySound(SoundType.PlayerShot);

			// The cap compares against mnNumBullets, which most pilot branches below add one to.
			// Nothing here lowers it, so from 6 on only tap-fire mode gets past this point.
			if (this.mnNumBullets >= 6 && this.TapFireMode == false)
			{
				return;
			}

			// loopgun is a copy of the gun level, so normal difficulty can raise the option loop
			// count without changing mnGunLevel.
			int loopgun = this.mnGunLevel;
			

			// On normal difficulty both power and loop count go up by one, for example lnPOWER 1
			// becomes 2 and gun level 2 gives loopgun 3.
			if (GameModeManager.mDifficulty == ePlayDifficulty.normal)
			{
				lnPOWER++;
				loopgun++;
			}

			// finalpower is lnPOWER + 1 clamped to 1..4. For example, lnPOWER 2 on normal becomes
			// 3, then 4. An lnPOWER of 5 gives 6, clamped to 4, and an lnPOWER of -3 gives -2,
			// raised to 1.
			int finalpower = lnPOWER + 1;
			if (finalpower > 4)
			{
				finalpower = 4;
			}
			if (finalpower < 1)
			{
				finalpower = 1;
			}

			bool lbSpecial = true;

			bool fanshot = false;

			//RAGE VS

			if (this.mrRageTimer > 0 && mbLaserCancelBombActive == false && ls == ePilotClass.Grace && this.mbAltFireMode == true)
			{
				fanshot = false;
			}

			if (fanshot == true)
			{
				if (this.mbAltFireMode == true)
				{
					return;
				}

				// The fan is one bullet at -90 plus 18 pairs that step 10 degrees apart each way,
				// 37 bullets reaching -270 and 90 degrees. All start 48 pixels below the muzzle.
				float xangle = -90;
				float xangleb = -90;
				this.HyperCancelBullet(xangle, 0, (float)48, (float)(1), true, true);
				for (int i = 0; i < 18; i++)
				{
					xangle -= 10;
					xangleb += 10;
					this.HyperCancelBullet(xangle, 0, (float)48, (float)(1), true, true);
					this.HyperCancelBullet(xangleb, 0, (float)48, (float)(1), true, true);
				}
				// fanshotticker cycles through 0..5.
				fanshotticker++;
				if (fanshotticker > 5)
				{
					fanshotticker = 0;
				}
			}
			
			// Missiles fire outside alt fire, and always for Akane. o is the extra sideways spread
			// per gun level and x the tilt in degrees; both are chosen per pilot.
			if (this.mbAltFireMode == false || ls == ePilotClass.Akane)
			{
                float o = 15;
                float x = 0;


                if (ls == ePilotClass.Grace) {
                    o = 5;
                    x = -3;
				}

                if(ls == ePilotClass.Akane) {
                    x = 3;
				}

                if (ls == ePilotClass.Sacha)
                {
                    o = 5;
				}

                if (ls == ePilotClass.Valeria)
                {
                    o = 10;
                    x = -3;
                }

                // The base missile pair sits 40 pixels either side and 10 up. Each gun level adds
                // a pair o further out and 15 lower. For Grace (o 5, x -3) at i = 1 this gives x
                // offsets -45 and 45, y 5, and angles -87 and -93. The loop counts mnGunLevel, so
                // the normal-difficulty bonus adds no missiles.
                this.PlayerMissile(-90f, -40, -10, 1, false, true);
                this.PlayerMissile(-90f, 40, -10, 1, false, true);
                for(int i = 0;i< this.mnGunLevel;i++)
                {
                    this.PlayerMissile(-90f-x, -40-(o*i), -10+(15*i), 1, false, true);
                    this.PlayerMissile(-90f+x, 40+(o*i), -10+(15*i), 1, false, true);
                }
            }

            bool SHOTGUNMODE = false;
			if (SHOTGUNMODE == true)
			{
				angle = -90;
				this.PlayerBullet(angle, (0), (0), (float)(1), false, true);
				int ic;
				int id;
				for (ic = 0; ic < this.RAGE_LEVEL_IN_USE; ic++)
				{
					for (id = 1; id < 4; id++)
					{
						this.PlayerBullet(angle + (float)(ic) * 30 + (float)(id) * 10, (0), (0), (float)(1), false, true);
						this.PlayerBullet(angle - (float)(ic) * 30 - (float)(id) * 10, (0), (0), (float)(1), false, true);
					}

				}
				return;
			}

			int frontbullets;
			int ig;
			Vector2 kv2_A;
			Vector2 kv2_B;
			int ih;
			Vector2 ij;
			Vector2 ik;
			int il;
			Vector2 im;
			Vector2 io;
			int ip;

			ePilotClass ePCls = ls;
			// Grace, Sacha, the default branch and non-alt Akane each add one to mnNumBullets
			// toward the cap above. Valeria never does, and Akane in alt fire returns first.
			switch (ePCls)
			{
				case ePilotClass.Grace:
					if (this.mbAltFireMode == true)
					{
						// graceticker cycles through 0..10 while alt fire is held and is set back
						// to 0 as soon as it is released.
						graceticker++;
						if (graceticker > 10)
						{
							graceticker = 0;
						}
					}
					else
					{
						graceticker = 0;
					}

					// The two option shots fire from the options' own positions and rotations, and
					// only outside alt fire with at least one loop level.
					if (this.mbAltFireMode == false && loopgun >= 1)
					{
						this.OptionBullet(-90 + this.mOptionRot_1, this.mOptionPos_1, (float)(1), false, true);
						this.OptionBullet(-90 + this.mOptionRot_2, this.mOptionPos_2, (float)(1), false, true);
					}

                    this.PlayerBullet(angle, (0), (0), (float)(1), false, true);

					

					// During rage or in normal fire, finalpower pairs fan out by one degree each
					// at ±15 pixels. For example, finalpower 3 gives angles -90, -89 and -88 on
					// one side and -90, -91 and -92 on the other.
					if (this.mrRageTimer > 0 || this.mbAltFireMode == false)
					{
						for (frontbullets = 0; frontbullets < finalpower; frontbullets++)
						{
							this.PlayerBullet(-90 + frontbullets, -15, (45 * magicOffsetBackwards), (float)(1), false, lbSpecial);
							this.PlayerBullet(-90 - frontbullets, 15, (45 * magicOffsetBackwards), (float)(1), false, lbSpecial);
						}
					}
					else
					{
						// In alt fire without rage, the pairs fly straight up and step outward by
						// 5 pixels: ±20, ±25, ±30 and so on.
						for (ig = 0; ig < finalpower; ig++)
						{
							this.PlayerBullet(-90f, (-20 - ig * 5), (15 * magicOffsetBackwards), (float)(1), false, lbSpecial);
							this.PlayerBullet(-90f, 20 + ig * 5, (15 * magicOffsetBackwards), (float)(1), false, lbSpecial);
						}
					}
					this.mnNumBullets++;
					break;
				case ePilotClass.Akane:
					if (this.mbAltFireMode == false)
					{
						this.PlayerBullet(angle, (0), (0), (float)(1), false, true);
						// The option positions are copied so the loop can step them 16 pixels
						// outward and 5 down per level without moving the options themselves.
						kv2_A = this.mOptionPos_1;
						kv2_B = this.mOptionPos_2;
						for (ih = 0; ih < finalpower; ih++)
						{
							// At ih = 0 both bullets sit at offset (0,0) on top of the centre
							// shot. With finalpower 2 the offsets are (0,0), (0,0), (-10,10) and
							// (10,10).
							this.PlayerBullet(angle, -10 * ih, 10 * ih, (float)(1), false, true);
							this.PlayerBullet(angle, 10 * ih, 10 * ih, (float)(1), false, true);
							this.OptionBullet(-90 + this.mOptionRot_1, kv2_A, (float)(1), false, true);
							this.OptionBullet(-90 + this.mOptionRot_2, kv2_B, (float)(1), false, true);
							kv2_A.X -= 16f;
							kv2_A.Y += 5f;
							kv2_B.X += 16f;
							kv2_B.Y += 5f;
						}
					}
					else
					{
						return;
					}
					// Both mrDDP_GREENGUN angles are set to -90 after every non-alt Akane volley.
					this.mrDDP_GREENGUN_LEFT_ANGLE = (-90);
					this.mrDDP_GREENGUN_RIGHT_ANGLE = (-90);
					this.mnNumBullets++;
					break;
				case ePilotClass.Sacha:
					if (this.mbAltFireMode == false)
					{
						this.PlayerBullet(angle, (0), (0), (float)(1.2f), false, true);

						// Both fix-it shots use the same angle, mrFixItAngle, and fire from
						// mFixItPos and mFixItPos2.
						this.OptionBullet(-90 + this.mrFixItAngle, this.mFixItPos, (float)(1), false, true);
						this.OptionBullet(-90 + this.mrFixItAngle, this.mFixItPos2, (float)(1), false, true);
						ij = this.mOptionPos_1;
						ik = this.mOptionPos_2;
						// The first pair fires from the option positions. After each pair the
						// positions move 64 pixels either side of the ship along a rotated
						// direction.
						for (il = 0; il < loopgun; il++)
						{
							this.OptionBullet(-90 + this.mOptionRot_1, ij, (float)(1), false, true);
							this.OptionBullet(-90 + this.mOptionRot_2, ik, (float)(1), false, true);
							if (this.mbAltFireMode == true)
							{
								ij.X -= 28f;
								ij.Y += 20f;
								ik.X += 28f;
								ik.Y += 20f;
							}
							else
							{
								// The angle goes up by 0.314159 radians (18 degrees) per step past
								// AkaneBaseAngle. ij and ik are mirror images through Position, so
								// with loopgun 3 the pairs after the first sit at 18 and 36
								// degrees.
								Vector2 offsetBlah = this.AngleToVector(this.AkaneBaseAngle + (il + 1) * 0.314159F);
								offsetBlah.Normalize();
								ij = this.Position;
								ik = this.Position;
								ij += (offsetBlah * 64f);
								ik -= (offsetBlah * 64f);
							}
						}
					}

					this.mnNumBullets++;
					break;
				case ePilotClass.Valeria:
					if (this.mbAltFireMode == false)
					{
						this.PlayerBullet(angle, (0), (0), (float)(1.2f), false, true);
					}


					im = this.mOptionPos_1;
					io = this.mOptionPos_2;

					// Valeria fires loopgun + 1 option pairs, and only outside alt fire. The pairs
					// step 28 pixels outward and 20 down each pass. After the third pass (il == 2)
					// they jump to 64 above and 28 either side of the ship. For example, loopgun 3
					// gives the option spot, +28/+20, +56/+40, and then ±28 at Y - 64.
					for (il = 0; il < loopgun+1; il++)
					{
						if (this.mbAltFireMode == false)
						{
							if(il == 2)
                            {
								this.OptionBullet(-90 + this.mOptionRot_1 + this.mrFixItAngle, im, (float)(1), false, true);
								this.OptionBullet(-90 + this.mOptionRot_2 + this.mrFixItAngle, io, (float)(1), false, true);

								im = this.Position;
								io = Position;
								im.Y -= 64f;
								im.X -= 28f;
								io.X += 28f;
								io.Y -= 64f;
							}
							else
                            {
								this.OptionBullet(-90 + this.mOptionRot_1 + this.mrFixItAngle, im, (float)(1), false, true);
								this.OptionBullet(-90 + this.mOptionRot_2 + this.mrFixItAngle, io, (float)(1), false, true);

								im.X -= 28f;
								im.Y += 20f;
								io.X += 28f;
								io.Y += 20f;
							}
						}

					}
					break;
				default:

					// lnPOWER here already includes the normal-difficulty bump, so the centre
					// bullet appears from an effective power of 1.
					if (lnPOWER > 0)
					{
						this.PlayerBullet(angle, (0), (0), (float)(1), false, true);
					}

					float ext_offsetx = 15;
					float ext_offsety = 0;

					for (ip = 0; ip < lnPOWER + 1; ip++)
					{
						// The side pairs widen as mnNumBullets grows. For example, with
						// mnNumBullets 2 and ip 1: x = 15 + 1 + 10 = 26 and y = 15.
						ext_offsetx = 15 + ((ip+(mnNumBullets*5)));
						ext_offsety = (ip * 15);

						this.PlayerBullet(angle, -(ext_offsetx), ext_offsety, (float)(2), false, true);
						this.PlayerBullet(angle, ext_offsetx, ext_offsety, (float)(2), false, true);
					}
					this.mnNumBullets++;
					break;
			}
		}

		///
		///Bullet Laser (Akane) 
		///
		///
		///Beam Project
		///
		///Power
		public void BULLET_LASER(int lnPOWER)
		{
			
			if (this.mbAllowedToFire == false)
			{
				return;
			}
			
			float angle = -90;
			if (this.mbSouthFacing == true)
			{
				angle = 90;
			}

			float offsetx = 0.0F;
			// Each power level shortens the pause by 0.015, Grace gets 0.015 off on top of that,
			// and the result is floored at 0.005. For example, lnPOWER 2 gives 0.02 (Grace 0.005),
			// and lnPOWER 3 for Grace gives -0.01, raised to 0.005.
			float pauseFire = 0.05F - 0.015f*lnPOWER;
			ePilotClass ls = this.GetPilotClass();
			
			if (ls == ePilotClass.Grace)
			{
				pauseFire -= 0.015F;
			}
			

			
			if (pauseFire < 0.005F)
			{
				pauseFire = 0.005F;
			}
			mBulletLaserShotTime += Game1.trueTimeStep;
			if (this.mBulletLaserShotTime < pauseFire)
			{
				return;
			}
			else
			{
				this.mBulletLaserShotTime = 0;
			}

			// offsety is passed as PlayerBullet's xOffset argument, so it sets horizontal
			// placement. The six primary bullets sit at x ∓32, ∓16 and ∓8 with y 32, 16 and 0.
			float offsety = -16;
			
			AudioManager.PlaySound(SoundType.PlayerShot);
			
			this.PlayerBullet(angle, (offsety * 2), (float)((offsetx + 32.0F)), (float)(2), false, true);
			this.PlayerBullet(angle, (offsety), (float)((offsetx + 16.0F)), (float)(1), false, true);
			this.PlayerBullet(angle, (offsety / 2), (float)(offsetx), (float)(1), false, true);

			this.PlayerBullet(angle, -offsety, (float)((offsetx + 16.0F)), (float)(1), false, true);
			this.PlayerBullet(angle, -offsety/2, (float)(offsetx), (float)(1), false, true);
			this.PlayerBullet(angle, -(offsety*2), (float)((offsetx + 32.0F)), (float)(2), false, true);





			
			// Five non-primary bullets trail behind: one at (0,32), two at ±16 with y 48, and two
			// at ±48 with y 64. That makes 11 bullets per volley.
			offsety = 0;
			this.PlayerBullet(angle, (offsety), (float)((offsetx + 32.0F)), (float)(1), false,false);
			this.PlayerBullet(angle, (offsety - 16), (float)((offsetx + 48.0F)), (float)(1), false, false);
			this.PlayerBullet(angle, (offsety + 16), (float)((offsetx + 48.0F)), (float)(1), false, false);
			this.PlayerBullet(angle, (offsety - 48), (float)((offsetx + 64.0F)), (float)(1), false, false);
			this.PlayerBullet(angle, (offsety + 48), (float)((offsetx + 64.0F)), (float)(1), false, false);

		}

		///
		///Bullet Laser 
		///
		///
		public void BULLET_LASER_WIDE(int lnPOWER)
		{
			float offsetx = 0.0F;
			// Same cooldown rule as BULLET_LASER: 0.015 less per power level, another 0.015 less
			// for Grace, and a floor of 0.005.
			float pauseFire = 0.05F - 0.015F * (lnPOWER);
			ePilotClass ls = this.GetPilotClass();

			if (ls == ePilotClass.Grace)
			{
				pauseFire -= 0.015F;
			}
			
			if (pauseFire < 0.005F)
			{
				pauseFire = 0.005F;
			}
			mBulletLaserShotTime += Game1.trueTimeStep;
			if (this.mBulletLaserShotTime < pauseFire)
			{
				return;
			}
			else
			{
				this.mBulletLaserShotTime = 0;
			}

			// The horizontal spread comes from mSachaLaserXOffset. Bullets with the offset as
			// given fly at -45 degrees, and mirrored ones at -135.
			float offsety = mSachaLaserXOffset;

			AudioManager.PlaySound(SoundType.PlayerShot);


			float shotangleLeft = -45;
			float shotangleRight = -135;
			this.PlayerBullet(shotangleLeft, (offsety * 2), (float)((offsetx + 32.0F)), (float)(2), false, true);
			this.PlayerBullet(shotangleLeft, (offsety), (float)((offsetx + 16.0F)), (float)(1), false, true);
			this.PlayerBullet(shotangleLeft, (offsety / 2), (float)(offsetx), (float)(1), false, true);

			this.PlayerBullet(shotangleRight, -offsety, (float)((offsetx + 16.0F)), (float)(1), false, true);
			this.PlayerBullet(shotangleRight, -offsety / 2, (float)(offsetx), (float)(1), false, true);
			this.PlayerBullet(shotangleRight, -(offsety * 2), (float)((offsetx + 32.0F)), (float)(2), false, true);


			
			// Once offsety is zeroed, the four trailing bullets sit at ±16 and ±48 with y 48 and
			// 64.
			offsety = 0;
			this.PlayerBullet(shotangleLeft, (offsety - 16), (float)((offsetx + 48.0F)), (float)(1), false, false);
			this.PlayerBullet(shotangleLeft, (offsety + 16), (float)((offsetx + 48.0F)), (float)(1), false, false);
			this.PlayerBullet(shotangleRight, (offsety - 48), (float)((offsetx + 64.0F)), (float)(1), false, false);
			this.PlayerBullet(shotangleRight, (offsety + 48), (float)((offsetx + 64.0F)), (float)(1), false, false);

			// Grace adds four upward bullets at x ±54 and y 72. Each side gets one primary and one
			// non-primary bullet on the same spot.
			if (ls == ePilotClass.Grace)
			{
				float shotangleUp = -90;

				this.PlayerBullet(shotangleUp, (offsety + 54), (float)((offsetx + 72.0F)), (float)(.5F), false, true);
				this.PlayerBullet(shotangleUp, (offsety + 54), (float)((offsetx + 72.0F)), (float)(.5F), false, false);

				this.PlayerBullet(shotangleUp, (-(offsety + 54)), (float)((offsetx + 72.0F)), (float)(.5F), false, true);
				this.PlayerBullet(shotangleUp, (-(offsety + 54)), (float)((offsetx + 72.0F)), (float)(.5F), false, false);
			} 
		}


		///
		///Bullet Laser (Valeria) 
		///
		///
		public void BULLET_LASER_VALERIA(int lnPOWER)
		{
			float offsetx = 0.0F;
			// There is no floor on the pause, so lnPOWER 4 or more makes pauseFire negative and
			// every call fires.
			float pauseFire = 0.05F - 0.015F * (lnPOWER);
			ePilotClass ls = this.GetPilotClass();

			mBulletLaserShotTime += Game1.trueTimeStep;
			if (this.mBulletLaserShotTime < pauseFire)
			{
				return;
			}
			else
			{
				this.mBulletLaserShotTime = 0;
			}

			float offsety = mSachaLaserXOffset;

			float shotangleUp = -90;

			AudioManager.PlaySound(SoundType.PlayerShot);
			offsety = 0;
			// Three non-primary bullets fire straight up at x 0, -16 and 16. Their lbSpecial is
			// true, and PlayerBullet only ever raises it, so they stay special.
			this.PlayerBullet(shotangleUp, (offsety), (float)((offsetx + 32.0F)), (float)(1), true, false);
			this.PlayerBullet(shotangleUp, (offsety - 16), (float)((offsetx + 48.0F)), (float)(1), true, false);
			this.PlayerBullet(shotangleUp, (offsety + 16), (float)((offsetx + 48.0F)), (float)(1), true, false);
		}


		///
		/// Fire wide gun
		///
		 
		///Direction (vel  of gun & pos)
		///Where it was shot from
		///Power o this gun (3)
        public void WIDE_GUN(Vector2 direction, Vector2 position, int lnPOWER)
		{

			float offsety = 32;
			float offsetx = 0;
			
			AudioManager.PlaySound(SoundType.PlayerShot);
			
			float leftAngle = -90-this.mrLeftGunAngle;
			float rightAngle = -90+this.mrRightGunAngle;
			
			// The primary shot is four upward bullets at x ±32 with y 0 and at x ±64 with y 32,
			// measured from 32 above Position.
			if (this.mbSecondaryShot == false)
			{

				this.PlayerBullet(-90, (offsetx-32f), (offsety - 32.0F), (float)(1), false, true);
				this.PlayerBullet(-90, (offsetx-64f), (offsety), (float)(1), false, true);


				this.PlayerBullet(-90, (offsetx+32f), (offsety - 32.0F), (float)(1), false, true);
				this.PlayerBullet(-90, (offsetx+64f), (offsety), (float)(1), false, true);
			}
			else
			{

				// The secondary shot is three pairs tilted by mrLeftGunAngle and mrRightGunAngle
				// away from -90. Their offsets run x ±48, ±38 and ±28 with y 86, 96 and 106.
				offsetx = 48;
				offsety = 86;

				for (int i = 0; i < 3;i++)
				{
					PlayerBullet(rightAngle, (offsetx - (i * 10)), (offsety + (i * 10)), (float)(1), false, false);
					PlayerBullet(leftAngle, -(offsetx - (i * 10)), (offsety + (i * 10)), (float)(1), false, false);
				}

			}
		}

		///
		/// Sasha Bullet Laser
		///
		 
		///Power
		public void BULLET_SASHA(int lnPOWER)
		{
			// Each power level shortens the pause by only 0.005 here, so it reaches the 0.005
			// floor at lnPOWER 9. For example, lnPOWER 4 gives 0.03.
			float pauseFire = 0.05F - 0.005F * (lnPOWER);
			if (pauseFire < 0.005F)
			{
				pauseFire = 0.005F;
			}
			mBulletLaserShotTime += Game1.trueTimeStep;
			if (this.mBulletLaserShotTime < pauseFire)
			{
				return;
			}
			else
			{
				this.mBulletLaserShotTime = 0;
			}

			AudioManager.PlaySound(SoundType.PlayerShot);

			// The two bullets leave 48 pixels either side, angled at -135 and -45 degrees.
			PlayerBullet(-135, -48, (0), (float)(2), false, true);
			PlayerBullet(-45, 48, (0), (float)(1), false, true);

		}

		
		///
		/// Fire Narrow Gun Alternate Fire Variant - AKANE
		///
		 
		///Direction (vel of gun & pos)
		///Where it was shot from
		///Power of this gun (2)
		public void NARROW_GUN(Vector2 direction, Vector2 position, int lnPOWER)
		{
			float offsety = 32;
			float offsetx =6;
			
			AudioManager.PlaySound(SoundType.PlayerShot);
			
			offsety = -12.0F * (lnPOWER + 1);
			
			for (int i = (lnPOWER); i > 0; i--)
			{
				offsetx += 6;
				offsety += 6;
			}
		}

        //*********************************************************************
        //************ SPECIALS ***********************************************
        //*********************************************************************



        public void AkaneCloneBullet(float lrAngle, float xOffset, float yOffset, float lrDamageDivider, bool lbSpecial, bool lbPrimaryBullet)
		{
			Vector2 mUp = AngleToVector(MathHelper.ToRadians(lrAngle));
			// The shot starts at the clone's position, 32 pixels up, plus the offsets.
			Vector2 mBullPos =  this.AkaneClonePos;
			mBullPos.Y -= 32f;

			var darkCore = this.mbDarkCore;
			float dmgMulti = this.mGunDamage;
			if (lbPrimaryBullet == true)
			{
				dmgMulti = 0.35f;

				if (this.GetPilotClass() == ePilotClass.Grace) {
					dmgMulti += 0.2f;
				}

				this.mGunSheet = eProjectileSprite.plrgun1;
			}
			else
			{
				dmgMulti /= 2f;
				this.mGunSheet = eProjectileSprite.blueskinnyanim4;
			}

			if (this.mrRageTimer > 0f)
			{
				dmgMulti = 0.75f;
				this.mGunSheet = eProjectileSprite.blueskinnyanim3;
			}


			// This projectile uses the Enemy128 hitbox, while the other spawners use Enemy32. Its
			// damage is mrOptionBaseDamage.
			ProjectileObj blah = ProjectileObjManager.DoProjectile(eProjectileSprite.bluecircleanim1, 
				new Vector2(mBullPos.X + xOffset, mBullPos.Y + yOffset), mUp, 
				Config.PlayerBulletSpeed, this.mrOptionBaseDamage, Config.nulltexture, false, this.MyPlayerIndex, true, 
				eProjectileBehaviour.NORMAL, 0, eHitBoxName.Enemy128, -1);

			blah.mbHasAdditiveGlow = true;
			blah.mbSpecialBullet = true;

			// The glow grows with base damage times laser level, for example 2 + 0.5 * 3 = 3.5.
			blah.mOptionGlowScale = 2f + this.mrOptionBaseDamage * this.mnLaserLevel;
			blah.mcRed = this.shieldColor.R;
			blah.mcGreen = this.shieldColor.G;
			blah.mcBlue = this.shieldColor.B;
			// mrOptionAngle is in degrees and is converted to radians for the sprite rotation.
			blah.spriteRot = MathHelper.ToRadians(mrOptionAngle);

			// During rage the shield colour is replaced with (255, 255, 51).
			if (this.mrRageTimer > 0f)
			{
				blah.mcRed = 255;
				blah.mcBlue = 51;
				blah.mcGreen = 255;
			}
		}

		public void AkaneUnaffectedBullet(float lrAngle, Vector2 lPos, float lrDamageDivider, bool lbSpecial, bool lbPrimaryBullet)
		{

			Vector2 mUp = AngleToVector(MathHelper.ToRadians(lrAngle));
			// The shot starts exactly at lPos, with no 32-pixel lift.
			Vector2 mBullPos = lPos;
			float glowness = 1.5f;
			if (this.mbDarkCore == true)
			{
				glowness = 0f;
			}
			
			float dmgMulti = this.mGunDamage;

			// Whatever lbSpecial was passed in is replaced here. The later rules then force it
			// true for easy alt fire and false for Grace on normal, hard or expert, in that order.
			// So a Grace shot in rage on normal ends up not special.
			if (this.mrRageTimer>0 && GetPilotClass() == ePilotClass.Grace)
			{
				lbSpecial = true;
			}
			else
            {
				lbSpecial = false;
            }

			if (lbPrimaryBullet == true)
			{
				dmgMulti = 0.45f;
				this.mGunSheet = eProjectileSprite.plrgun1;
			}
			dmgMulti = 0.8f;
			ePilotClass thisPilot = this.GetPilotClass();
			switch ((thisPilot))
			{
				case ePilotClass.Grace:

					this.mGunSheet = eProjectileSprite.plrgun1;
					break;
				case ePilotClass.Sacha:

					this.mGunSheet = eProjectileSprite.plrgun3;
					break;
				case ePilotClass.Akane:

					this.mGunSheet = eProjectileSprite.plrgun2;
					break;
				case ePilotClass.Valeria:

					this.mGunSheet = eProjectileSprite.plrgun4;
					break;
			}


			// During rage, plrgun5 replaces the per-pilot sprite chosen above.
			if (this.mrRageTimer > 0f)
			{
				this.mGunSheet = eProjectileSprite.plrgun5;
			}

            if (mbAltFireMode == true && this.mPlayStyle == ePlayDifficulty.easy)
            {
                lbSpecial = true;
            }

            if (mPlayStyle == ePlayDifficulty.normal || mPlayStyle == ePlayDifficulty.hard || mPlayStyle == ePlayDifficulty.expert)
            {
                if (GetPilotClass() == ePilotClass.Grace)
                {
                    lbSpecial = false;
                    
                }
            }

			// The spawned damage is 0.8. In alt fire it is cut to 0.8 * 0.23 = 0.184 further down.
			ProjectileObj blah = ProjectileObjManager.DoProjectile(this.mGunSheet, mBullPos, mUp, Config.PlayerBulletSpeed, dmgMulti, Config.nulltexture, false, this.MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.Enemy32, -1);

			blah.mbHasAdditiveGlow = true;
			blah.mrAdditiveGlowScale = glowness;
			blah.mbNoDraw = false;
			blah.mbSpecialBullet = lbSpecial;
			
			blah.mbDarkCore = this.mbDarkCore;

            blah.megaPilotClass = GetPilotClass();

            if (GetPilotClass() == ePilotClass.Valeria)
            {
                if (this.mbAltFireMode == true)
                {
                    blah.ProjBehaviour = eProjectileBehaviour.Fade128;
                }
            }

			// Rage counts only while the laser-cancel bomb is not active.
			if (this.mrRageTimer > 0 && this.mbLaserCancelBombActive == false)
			{
				blah.mbMegaBullet = true;
			}

			if (this.GetPilotClass() == ePilotClass.Grace || this.GetPilotClass() == ePilotClass.Sacha)
			{
				blah.mbGraceBullet_Option = true;
			}

			if (this.mbAltFireMode == true)
			{
				blah.Damage *= 0.23F;
			}
			
			blah.mcRed = 255;
			blah.mcBlue = 255;
			blah.mcGreen = 255;
			blah.mbForceGlow = true;
			blah.mbHasAdditiveGlow = true;

		}


		public void OptionBullet(float lrAngle, Vector2 lPos, float lrDamageDivider, bool lbSpecial, bool lbPrimaryBullet)
		{

			Vector2 mUp = AngleToVector(MathHelper.ToRadians(lrAngle));
			// The shot starts exactly at lPos. The pipeline matches AkaneUnaffectedBullet apart
			// from the Akane laser step below.
			Vector2 mBullPos = lPos;
			float glowness = 1.5f;
			if (this.mbDarkCore == true)
			{
				glowness = 0f;
			}
			
			float dmgMulti = this.mGunDamage;

			// Both branches assign lbSpecial, so the argument passed in never reaches the
			// projectile.
			if (this.mrRageTimer > 0 && this.GetPilotClass() == ePilotClass.Grace)
			{
				lbSpecial = true;
			}
			else
			{
				lbSpecial = false;
			}
			
			if (lbPrimaryBullet == true)
			{
				dmgMulti = 0.45f;
				this.mGunSheet = eProjectileSprite.plrgun1;
			}
            dmgMulti = 0.8f;
            ePilotClass thisPilot = this.GetPilotClass();
            switch ((thisPilot))
            {
                case ePilotClass.Grace:

                    this.mGunSheet = eProjectileSprite.plrgun1;
                    break;
                case ePilotClass.Sacha:

                    this.mGunSheet = eProjectileSprite.plrgun3;
                    break;
                case ePilotClass.Akane:

                    this.mGunSheet = eProjectileSprite.plrgun2;
                    break;
                case ePilotClass.Valeria:

                    this.mGunSheet = eProjectileSprite.plrgun4;
                    break;
            }

            if (this.mrRageTimer > 0f)
			{
				this.mGunSheet = eProjectileSprite.plrgun5;
			}

			if (mbAltFireMode == true && this.mPlayStyle == ePlayDifficulty.easy)
			{
				lbSpecial = true;
			}
			if (mPlayStyle == ePlayDifficulty.normal || mPlayStyle == ePlayDifficulty.hard || mPlayStyle == ePlayDifficulty.expert)
			{
				if (GetPilotClass() == ePilotClass.Grace)
				{
					lbSpecial = false;
					
				}
			}
			
			// The spawned damage is 0.8, or 0.184 once the alt-fire factor of 0.23 is applied.
			ProjectileObj blah = ProjectileObjManager.DoProjectile(this.mGunSheet, mBullPos, mUp, Config.PlayerBulletSpeed, dmgMulti, Config.nulltexture, false, this.MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.Enemy32, -1);

			blah.mbHasAdditiveGlow = true;
			blah.mrAdditiveGlowScale = glowness;
			blah.mbNoDraw = false;
			blah.mbSpecialBullet = lbSpecial;
			
			blah.mbDarkCore = this.mbDarkCore;

			blah.megaPilotClass = GetPilotClass();

			// For Akane the bullet becomes a constant laser, keyed by its horizontal distance from
			// the ship. For example, an option at X 140 with the ship at X 100 gives 40.
			if (this.GetPilotClass() == ePilotClass.Akane)
            {
				blah.ProjBehaviour = eProjectileBehaviour.CONSTANTLASER;
				blah.laserXOffset = lPos.X - this.Position.X;
            }

            // In Valeria's alt fire the shot switches to the Fade128 behaviour.
            if (GetPilotClass() == ePilotClass.Valeria)
            {
                if (this.mbAltFireMode == true)
                {
                    blah.ProjBehaviour = eProjectileBehaviour.Fade128;
                }
            }

            if (this.mrRageTimer > 0 && this.mbLaserCancelBombActive == false)
			{
				blah.mbMegaBullet = true;
			}

			// Grace and Sacha option shots carry mbGraceBullet_Option.
			if (this.GetPilotClass() == ePilotClass.Grace || this.GetPilotClass() == ePilotClass.Sacha)
			{
				blah.mbGraceBullet_Option = true;
			}

			if (this.mbAltFireMode == true)
			{
				blah.Damage *= 0.23F;
			}
			
			blah.mcRed = 255;
			blah.mcBlue = 255;
			blah.mcGreen = 255;
			blah.mbForceGlow = true;
			blah.mbHasAdditiveGlow = true;

		}




		public void HyperCancelBullet(float lrAngle, float xOffset, float yOffset, float lrDamageDivider, bool lbSpecial, bool lbPrimaryBullet)
		{

			Vector2 mUp = AngleToVector(MathHelper.ToRadians(lrAngle));
			// The shot starts 32 pixels above the ship, plus the offsets.
			Vector2 mBullPos = this.Position;
			mBullPos.Y -= 32f;
			float glowness = 1.5f;
			if (this.mbDarkCore == true)
			{
				glowness = 0f;
			}

			float dmgMulti = this.mGunDamage;

			if (this.mrRageTimer > 0 && this.GetPilotClass() == ePilotClass.Grace)
			{
				lbSpecial = true;
			}

			
				// Damage grows by 0.1 per gun level, for example level 3 gives 1.0.
				dmgMulti = 0.7f + 0.1f*this.mnGunLevel;


			ePilotClass thisPilot = this.GetPilotClass();
			switch ((thisPilot))
			{
				case ePilotClass.Grace:

					this.mGunSheet = eProjectileSprite.plrgun1;
					break;
				case ePilotClass.Sacha:

					this.mGunSheet = eProjectileSprite.plrgun3;
					break;
				case ePilotClass.Akane:

					this.mGunSheet = eProjectileSprite.plrgun2;
					break;
				case ePilotClass.Valeria:

					this.mGunSheet = eProjectileSprite.plrgun4;
					break;
			}


			// Rage adds 0.3 per rage level and triples during boss attack. For example, from 1.0
			// at rage level 2 this gives 1.6, then 4.8.
			if (this.mrRageTimer > 0f)
			{
				
				this.mGunSheet = eProjectileSprite.plrgun5;
				dmgMulti += 0.3f*(this.RAGE_LEVEL_IN_USE);
				if (GameModeManager.mbBossAttack == true)
				{
					dmgMulti *= 3f;
				}
			}

			// Easy alt fire forces the special flag; otherwise the passed lbSpecial is kept unless
			// Grace is in rage.
			if (this.mbAltFireMode == true && this.mPlayStyle == ePlayDifficulty.easy)
			{
				lbSpecial = true;
			}

			ProjectileObj blah = ProjectileObjManager.DoProjectile(this.mGunSheet,
				new Vector2(mBullPos.X + xOffset, mBullPos.Y + yOffset),
				mUp, Config.PlayerBulletSpeed, dmgMulti, Config.nulltexture, false,
				this.MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0,
				eHitBoxName.Enemy32, -1);

			blah.mbHasAdditiveGlow = true;
			blah.mrAdditiveGlowScale = glowness;
			blah.mbNoDraw = false;
			blah.mbSpecialBullet = lbSpecial;

			blah.mbDarkCore = this.mbDarkCore;

			blah.megaPilotClass = GetPilotClass();

            // Grace's alt-fire shots are spawned hidden.
            if (GetPilotClass() == ePilotClass.Grace)
            {
                if (this.mbAltFireMode == true)
                {
                    blah.mbNoDraw = true;
                }

            }

			if (GetPilotClass() == ePilotClass.Akane)
            {
				blah.ProjBehaviour = eProjectileBehaviour.CONSTANTLASER;
				blah.laserXOffset = xOffset;
            }

            // During rage without the laser-cancel bomb, these become mega bullets with the
            // AOEBLAST behaviour.
            if (this.mrRageTimer > 0 && this.mbLaserCancelBombActive == false)
			{
				blah.mbMegaBullet = true;
				blah.ProjBehaviour = eProjectileBehaviour.AOEBLAST;
			}

			// This block comes after the rage block, so Grace's alt fire overrides AOEBLAST with a
			// constant laser. It also sets damage to 0.65 * 0.63 = 0.4095, whatever the rage bonus
			// was.
			if (this.GetPilotClass() == ePilotClass.Grace && this.mbAltFireMode == true)
			{
				blah.Damage = 0.65F;
				blah.ProjBehaviour = eProjectileBehaviour.CONSTANTLASER;
				blah.laserXOffset = xOffset;
				blah.mbSpecialBullet = true;
				blah.Damage *= 0.63F; //for the purpose of expert mode.
			}
			
			blah.mbForceGlow = true;
			blah.mbHasAdditiveGlow = true;
			blah.mcRed = 255;
			blah.mcBlue = 255;
			blah.mcGreen = 255;
		}

		public void PlayerBullet(float lrAngle, float xOffset, float yOffset, float lrDamageDivider, bool lbSpecial, bool lbPrimaryBullet)
		{

			Vector2 mUp = AngleToVector(MathHelper.ToRadians(lrAngle));
			// The shot starts 32 pixels above Position, so offset y 32 starts level with the ship.
			Vector2 mBullPos = this.Position;
			mBullPos.Y -= 32f;
			float glowness = 1.5f;
			if (this.mbDarkCore == true)
			{
				glowness = 0f;
			}

			float dmgMulti = this.mGunDamage;

			if (this.mrRageTimer > 0 && this.GetPilotClass() == ePilotClass.Grace)
			{
				lbSpecial = true;
			}


			// Damage is 0.7 + 0.1 per gun level, for example level 2 gives 0.9. Rage then adds 0.3
			// per rage level and triples during boss attack.
			dmgMulti = 0.7f + 0.1f * this.mnGunLevel;


			ePilotClass thisPilot = this.GetPilotClass();
			switch ((thisPilot))
			{
				case ePilotClass.Grace:

					this.mGunSheet = eProjectileSprite.plrgun1;
					break;
				case ePilotClass.Sacha:

					this.mGunSheet = eProjectileSprite.plrgun3;
					break;
				case ePilotClass.Akane:

					this.mGunSheet = eProjectileSprite.plrgun2;
					break;
				case ePilotClass.Valeria:

					this.mGunSheet = eProjectileSprite.plrgun4;
					break;
			}


			// Unlike HyperCancelBullet, rage changes only the sprite and damage here; it sets
			// neither the mega flag nor AOEBLAST.
			if (this.mrRageTimer > 0f)
			{

				this.mGunSheet = eProjectileSprite.plrgun5;
				dmgMulti += 0.3f * (this.RAGE_LEVEL_IN_USE);
				if (GameModeManager.mbBossAttack == true)
				{
					dmgMulti *= 3f;
				}
			}

            if (mbAltFireMode == true && this.mPlayStyle == ePlayDifficulty.easy)
            {
                lbSpecial = true;
            }

            ProjectileObj blah = ProjectileObjManager.DoProjectile(this.mGunSheet,
                new Vector2(mBullPos.X + xOffset, mBullPos.Y + yOffset),
                mUp, Config.PlayerBulletSpeed, dmgMulti, Config.nulltexture, false,
                this.MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0,
                eHitBoxName.Enemy32, -1);

			blah.mbHasAdditiveGlow = true;
			blah.mrAdditiveGlowScale = glowness;
			blah.mbNoDraw = false;
			blah.mbSpecialBullet = lbSpecial;

			blah.mbDarkCore = this.mbDarkCore;

			blah.megaPilotClass = GetPilotClass();

			if (this.GetPilotClass() == ePilotClass.Grace)
			{
				if (this.mbAltFireMode == true)
				{
					blah.mbNoDraw = true;
				}

			}

			if (GetPilotClass() == ePilotClass.Akane)
			{
				blah.ProjBehaviour = eProjectileBehaviour.CONSTANTLASER;
				blah.laserXOffset = xOffset;
			}

			// Grace's alt-fire bullets are hidden constant lasers with a fixed damage of 0.4095.
			if (this.GetPilotClass() == ePilotClass.Grace && this.mbAltFireMode == true)
			{
				blah.Damage = 0.65F;
				blah.ProjBehaviour = eProjectileBehaviour.CONSTANTLASER;
				blah.laserXOffset = xOffset;
				blah.mbSpecialBullet = true;
				blah.Damage *= 0.63F; //for the purpose of expert mode.
			}

			blah.mbForceGlow = true;
			blah.mbHasAdditiveGlow = true;
			blah.mcRed = 255;
			blah.mcBlue = 255;
			blah.mcGreen = 255;
		}



		public void PlayerMissile(float lrAngle, float xOffset, float yOffset, float lrDamageDivider, bool lbSpecial, bool lbPrimaryBullet)
		{

			Vector2 mUp = AngleToVector(MathHelper.ToRadians(lrAngle));
			Vector2 mBullPos = this.Position;
			mBullPos.Y -= 32f;
			float glowness = 1.5f;
			if (this.mbDarkCore == true)
			{
				glowness = 0f;
			}

			float dmgMulti = this.mGunDamage;

			if (this.mrRageTimer > 0 && this.GetPilotClass() == ePilotClass.Grace)
			{
				lbSpecial = true;
			}

			
			// Missile damage is 0.1 + 0.05 per gun level, for example level 4 gives 0.3. Rage
			// changes only the sprite, to lightning.
			dmgMulti = 0.1f + 0.05f*this.mnGunLevel;


			ePilotClass thisPilot = this.GetPilotClass();
			
			this.mGunSheet = eProjectileSprite.missile;


			if (this.mrRageTimer > 0f)
			{
				this.mGunSheet = eProjectileSprite.lightning;
			}

			if (this.mbAltFireMode == true && this.mPlayStyle == ePlayDifficulty.easy)
			{
				lbSpecial = true;
			}

			// Missiles start at three quarters of the bullet speed and use the ACCEL behaviour.
			ProjectileObj blah = ProjectileObjManager.DoProjectile(this.mGunSheet,
				new Vector2(mBullPos.X + xOffset, mBullPos.Y + yOffset),
				mUp, Config.PlayerBulletSpeed*0.75f, dmgMulti, Config.nulltexture, false,
				this.MyPlayerIndex, true, eProjectileBehaviour.ACCEL, 0,
				eHitBoxName.Enemy32, -1);

			blah.mbHasAdditiveGlow = true;
			blah.mrAdditiveGlowScale = glowness;
			blah.mbNoDraw = false;
			blah.mbSpecialBullet = lbSpecial;

			blah.mbDarkCore = this.mbDarkCore;

			blah.megaPilotClass = GetPilotClass();

			if (this.GetPilotClass() == ePilotClass.Grace)
			{
				if (this.mbAltFireMode == true)
				{
					blah.mbNoDraw = true;
				}

			}

			// For Akane, and for Grace in alt fire, the missile's ACCEL behaviour is replaced with
			// CONSTANTLASER, keyed by xOffset.
			if (GetPilotClass() == ePilotClass.Akane)
			{
				blah.ProjBehaviour = eProjectileBehaviour.CONSTANTLASER;
				blah.laserXOffset = xOffset;
			}

			if (this.GetPilotClass() == ePilotClass.Grace && this.mbAltFireMode == true)
			{
				blah.Damage = 0.65F;
				blah.ProjBehaviour = eProjectileBehaviour.CONSTANTLASER;
				blah.laserXOffset = xOffset;
				blah.mbSpecialBullet = true;
				blah.Damage *= 0.63F; //for the purpose of expert mode.
			}

			blah.mbForceGlow = true;
			blah.mbHasAdditiveGlow = true;
			blah.mcRed = 255;
			blah.mcBlue = 255;
			blah.mcGreen = 255;
		}

    }
}
