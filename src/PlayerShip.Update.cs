/*
 * Advances one player ship by one frame. It reads shared static state from ScoreManager,
 * LevelManager, World, GameModeManager and Game1, indexed by MyPlayerIndex where it is per player,
 * and writes results back to them. The order of the work is: option and satellite placement for
 * each pilot, the mega laser, bombs, the death explosion, the rage countdown, shields and
 * energies, death handling, and finally movement, screen clamping and collision checks. Several
 * early returns (pause, asleep, deflect release, a dead ship that is asleep) skip everything after
 * them. DesiredDirection is read throughout and cleared at the end, so input must set it again
 * before each call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Chronoblast
{
	public partial class PlayerShip:Ship
	{
		/// <summary>
		/// lrStep scales every timer and energy change below. The ring shield multiplies it by 60,
		/// so a step of 1/60 moves that pulse by exactly 0.01 per call.
		/// </summary>
		public override void Update(float lrStep)
		{
			// Returning here freezes every timer, animation and energy value for as long as the
			// pause lasts.
			if (World.mbPaused)
			{
				return;
			}
			// In boss attack mode, rage builds by 0.75 on every frame the boss is active, but only
			// until the death-mode hyper has been used.
			if(GameModeManager.mbBossAttack&&!mbDeathModeHyperUsed)
			{
				if(Game1.LevelBoss.mbBossActive==true)
				{
					ScoreManager.AwardRage((int)MyPlayerIndex, 0.75f);
				}
			}

			// This advances 2 degrees (converted to radians) on every unpaused call, whatever the
			// pilot.
			optionUpdates += MathHelper.ToRadians(2);
			// The flag starts true and any failed condition clears it. It stays true only while
			// rage runs with fire held, outside alt fire, alive, before level end and at rage
			// level 3 or higher.
			mbBulletCancelBlast = true;

			if (mrRageTimer>0)
			{
			
				if (mbAltFireMode)
				{
					mbBulletCancelBlast = false;
				}
				if (mbDying == true)
				{
					mbBulletCancelBlast = false;
				}
				if (LevelManager.mbLevelEndTriggered == true)
				{
					mbBulletCancelBlast = false;
				}
				if (mbFirePressed == false)
				{
					mbBulletCancelBlast = false;
				}
				if (RAGE_LEVEL_IN_USE < 3)
				{
					mbBulletCancelBlast = false;
				}
				// The rectangle is 128x256 with its top-left 64 px left of and above the ship. A
				// ship at (300,400) covers X 236..364 and Y 336..592, so it reaches further below
				// the ship than above it.
				mCancelRectangle.X = (int)Position.X;
				mCancelRectangle.Y = (int)Position.Y;
				mCancelRectangle.Width = 128;
				mCancelRectangle.Height = 256;
				mCancelRectangle.X -= 64;
				mCancelRectangle.Y -= 64;


			}
			else
			{
				mbBulletCancelBlast = false;
			}
			// Option positions are recomputed only while alive, so a dying ship keeps its last
			// option layout.
			if (mbDying == false)
			{
				mOptionPos_1 = Position;
				mOptionPos_2 = Position;
				// Grace's options sit 64 px to either side and 32 px below. In normal fire with
				// the trigger held, each rotation steps one unit per frame toward -30 and +30, so
				// fanning out from 0 takes 30 frames.
				if (GetPilotClass() == ePilotClass.Grace)
				{
					mOptionPos_1.X -= 64;
					mOptionPos_1.Y += 32;
					mOptionPos_2.X += 64;
					mOptionPos_2.Y += 32;
					if (mbAltFireMode)
					{
						mOptionRot_1 = 0;
						mOptionRot_2 = 0;
						if (mbFirePressed)
						{
							if (mOptionRot_1 > 0)
							{
								mOptionRot_1--;
							}
							if (mOptionRot_2 < 0)
							{
								mOptionRot_2++;
							}
						}
						else
						{
							if (mOptionRot_1 > 0)
							{
								mOptionRot_1--;
							}
							else if (mOptionRot_1 < 0)
							{
								mOptionRot_1++;
							}
							if (mOptionRot_2 < 0)
							{
								mOptionRot_2++;
							}
							else if (mOptionRot_2 > 0)
							{
								mOptionRot_2--;
							}
						}
					}
					else
					{
						if (mbFirePressed)
						{
							if (mOptionRot_1 < -30)
							{
								mOptionRot_1++;
							}
							else if (mOptionRot_1 > -30)
							{
								mOptionRot_1--;
							}
							if (mOptionRot_2 > 30)
							{
								mOptionRot_2--;
							}
							else if (mOptionRot_2 < 30)
							{
								mOptionRot_2++;
							}
						}
						else
						{
							mOptionRot_1 = 0;
							mOptionRot_2 = 0;

							if (mOptionRot_1 > 0)
							{
								mOptionRot_1--;
							}
							else if (mOptionRot_1 < 0)
							{
								mOptionRot_1++;
							}
							if (mOptionRot_2 < 0)
							{
								mOptionRot_2++;
							}
							else if (mOptionRot_2 > 0)
							{
								mOptionRot_2--;
							}

						}
					}
					// These clamp the outward rotations to at most 90 degrees either way.
					if (mOptionRot_2 > 90)
					{
						mOptionRot_2 = 90;
					}
					if (mOptionRot_1 < -90)
					{
						mOptionRot_1 = -90;
					}

				}
				else if (GetPilotClass() == ePilotClass.Akane)
				{
					// Akane's options sit 32 px to each side and 12 px above. Except during alt
					// fire with the trigger held, option 1 is kept at 0 or below and option 2 at 0
					// or above.
					mOptionPos_1.X -= 32;
					mOptionPos_1.Y -= 12;
					mOptionPos_2.X += 32;
					mOptionPos_2.Y -= 12;
					if (mbAltFireMode && mbFirePressed)
					{
					}
					else
					{
						if (mOptionRot_2 < 0)
						{
							mOptionRot_2 = 0;
						}
						if (mOptionRot_1 > 0)
						{
							mOptionRot_1 = 0;
						}
					}

				}
				else if (GetPilotClass() == ePilotClass.Sacha)
				{
					// For Sacha, alt fire walks mrFixItAngle back toward 0 by one degree per
					// frame.
					if (mbAltFireMode)
					{
						if (mrFixItAngle < 0)
						{
							mrFixItAngle++;
						}
						else if (mrFixItAngle > 0)
						{
							mrFixItAngle--;
						}

					}
					if (!mbAltFireMode)
					{
						mOptionRot_1 = 0;
						mOptionRot_2 = 0;
						if (mbFirePressed)
						{
							// Together with the unconditional step further down, AkaneSlowSpeed
							// falls by 10 per frame while firing and by 4 otherwise. Either way it
							// ends at the floor of 40.
							AkaneSlowSpeed -= 5;
							if (AkaneSlowSpeed < 40)
							{
								AkaneSlowSpeed = 40;
							}
						}
						else
						{
							AkaneSlowSpeed += 1;
							if (AkaneSlowSpeed > 240)
							{
								AkaneSlowSpeed = 240;
							}
						}
						// The fix-it angle tilts against horizontal input up to ±45, one degree
						// per frame. With no input it drifts back to 0.
						if (DesiredDirection.X > 0)
						{
							if (mrFixItAngle > -45)
							{
								mrFixItAngle--;
							}

						}
						else if (DesiredDirection.X < 0)
						{
							if (mrFixItAngle < 45)
							{
								mrFixItAngle++;
							}
						}
						else if (mrFixItAngle < 0)
						{
							mrFixItAngle++;
						}
						else if (mrFixItAngle > 0)
						{
							mrFixItAngle--;
						}

						AkaneSlowSpeed -= 5;
						if (AkaneSlowSpeed < 40)
						{
							AkaneSlowSpeed = 40;
						}
					}
					// The two fix-it points mirror each other through the ship along the angle's
					// vector, at 70 + 6 × gun level pixels. Gun level 3 gives 88 px.
					mFixItPos = Position;
					mFixItPos2 = Position;
					var theV = AngleToVector(MathHelper.ToRadians(mrFixItAngle));
					theV.Normalize();
					mFixItPos2 -= theV * (70 + (6 * mnGunLevel));
					mFixItPos += theV * (70 + (6 * mnGunLevel));

					// The options orbit opposite each other at 64 px. AkaneBaseAngle advances
					// π/AkaneSlowSpeed per frame, so a half turn takes 40 frames at the floor and
					// 240 frames at the cap.
					theV = AngleToVector(AkaneBaseAngle);
					theV.Normalize();
					mOptionPos_1 += theV * 64;
					mOptionPos_2 -= theV * 64;
					AkaneBaseAngle += (float)Math.PI / (float)AkaneSlowSpeed;

				}
				else if (GetPilotClass() == ePilotClass.Valeria)
				{

					// In Valeria's alt fire, the options orbit like Sacha's: holding fire speeds
					// the orbit up (the divisor falls by 5 to 40), and releasing slows it (the
					// divisor rises by 1 to 240).
					if (mbAltFireMode)
					{

						if (mbAltFireMode)
						{
							mrFixItAngle = 0;
						}
						if (mbFirePressed)
						{

							AkaneSlowSpeed -= 5;
							if (AkaneSlowSpeed < 40)
							{
								AkaneSlowSpeed = 40;
							}
							AkaneBaseAngle += (float)Math.PI / (float)AkaneSlowSpeed;

						}
						else
						{
							AkaneSlowSpeed += 1;
							if (AkaneSlowSpeed > 240)
							{
								AkaneSlowSpeed = 240;
							}
							AkaneBaseAngle += (float)Math.PI / (float)AkaneSlowSpeed;

						}
						var theV = AngleToVector(AkaneBaseAngle);
						theV.Normalize();

						mOptionPos_1 += theV * 64;
						mOptionPos_2 -= theV * 64;
					}
					else
					{
						// In Valeria's normal fire, the options take Grace-style fixed positions
						// with small fixed tilts. The fix-it angle follows horizontal input in the
						// same direction as the input, the reverse of Sacha's, up to ±45.
						AkaneSlowSpeed -= 5;
						if (AkaneSlowSpeed < 40)
						{
							AkaneSlowSpeed = 40;
						}
						mOptionPos_1 = Position;
						mOptionPos_1.X -= 64;
						mOptionPos_1.Y += 32;
						mOptionPos_2 = Position;
						mOptionPos_2.X += 64;
						mOptionPos_2.Y += 32;
						mOptionRot_1 = -2;
						mOptionRot_2 = 2;
						if (DesiredDirection.X < 0)
						{
							if (mrFixItAngle > -45)
							{
								mrFixItAngle--;
							}

						}
						else if (DesiredDirection.X > 0)
						{
							if (mrFixItAngle < 45)
							{
								mrFixItAngle++;
							}
						}
						else if (mrFixItAngle < 0)
						{
							mrFixItAngle++;
						}
						else if (mrFixItAngle > 0)
						{
							mrFixItAngle--;
						}

					}
				}
			}



			//*************************
			if (LevelManager.mrLevelTimer < 10 || GameModeManager.mbBossAttack == true)
			{
				// Combo energy is pinned to full during the first 10 units of level time and
				// throughout boss attack mode.
				mrComboEnergy = mrEnergyMax;
			}
			// During a boss in boss attack mode, a live kill chain adds 0.08 rage per frame on top
			// of the earlier award.
			if (Game1.LevelBoss.mbBossActive == true)
			{
				if (ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] > 0)
				{
					if (GameModeManager.mbBossAttack == true)
					{
						ScoreManager.AwardRage((int)MyPlayerIndex, 0.08f);
					}
				}
			}
			// MegaLaserCounter only advances during rage and resets to 0 otherwise. Its sine makes
			// the width pulse between 90 and 110.
			mnMegaLaserInterval++;
			if (mrRageTimer > 0)
			{
				if (World.mbPaused == false)
				{
					MegaLaserCounter += lrStep;
				}
			}
			else
			{
				MegaLaserCounter = 0;
			}

			// Beam length is capped at 800, and the source takes the bottom `tall` rows of an
			// 800-high region. For example, tall 500 gives source Y 300. The beam rectangle is
			// centred on the ship's X and extends `tall` pixels upward from it.
			int tall = mMaxBeamLength;

			if (tall > 800)
			{
				tall = 800;
			}
			MegaLaserSource.Height = tall;
			MegaLaserSource.Y = 800 - tall;
			MegaLaserWidth = (100 + (float)(Math.Sin(MegaLaserCounter) * 10));
			if (MegaLaserWidth < 0)
			{
				MegaLaserWidth *= -1;
			}
			MegaLaserRect.Width = (int)MegaLaserWidth;
			MegaLaserRect.X = (int)Position.X - (MegaLaserRect.Width / 2);
			MegaLaserRect.Height = tall;
			MegaLaserRect.Y = (int)Position.Y - tall;
			// The frame advances on every third call, once the interval passes 2, and cycles
			// through frames 0 to 4.
			if (mnMegaLaserInterval > 2)
			{
				mnMegaLaserFrame++;
				if (mnMegaLaserFrame > 4)
				{
					mnMegaLaserFrame = 0;
				}
				mnMegaLaserInterval = 0;
			}
		// While this player's bomb is awake, or the laser-cancel bomb is active, each frame zeroes
		// combo energy and removes one from the kill chain, except once the level end has
		// triggered.
		if (Game1.mBomb.mbAsleep[(int)MyPlayerIndex] == false)
			{
					if (LevelManager.mbLevelEndTriggered == false)
					{
						mrComboEnergy = 0;
						ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] -= 1;
					}
			}

			if (mbLaserCancelBombActive == true)
			{
					if (LevelManager.mbLevelEndTriggered == false)
					{
						mrComboEnergy = 0;
						ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] -= 1;
					}
			}






			// The explosion grows by 0.025 per frame to 0.5 (20 frames), then shrinks back while
			// alpha drops by 5 per frame. Once the scale reaches 0, the ship is parked at Y 999,
			// and the off-screen check further down then calls ForceDie once mrDeathTrigTimer
			// exceeds 2.
			if (mbDying == true)
			{
				if (mrExploScale < 0.5f && mbExplosionContracting == false)
				{
					mrExploScale += 0.025f;
				}
				if (mrExploScale >= 0.5f)
				{
					mbExplosionContracting = true;
				}
				if (mbExplosionContracting == true)
				{
					if (mrExploScale > 0)
					{
						mrExploScale -= 0.025f;
					}
					else
					{
						Position.Y = 999;
					}
				}
				if (mbExplosionContracting == true && mExploAlpha > 0)
				{
					mExploAlpha -= 5;
				}

			}

			// Everything below runs only for an active ship. The death explosion above still
			// animates while asleep.
			if (Asleep)
			{
				return;
			}


			// During rage every pilot uses laser sheet 3. Otherwise each pilot class picks its own
			// index from 0 to 3.
			if (mrRageTimer > 0)
			{
				//red.
				mLaserBlast.SetSpriteSheet(Config.mAlphaLaserBases[3]);
				mLaserTip.SetSpriteSheet(Config.mAlphaLaserTips[3]);
			}
			else
			{
				var pilotClass = GetPilotClass();
				switch(pilotClass)
				{
					case ePilotClass.Grace:
						mLaserBlast.SetSpriteSheet(Config.mAlphaLaserBases[0]);
						mLaserTip.SetSpriteSheet(Config.mAlphaLaserTips[0]);
						break;

					case ePilotClass.Sacha:
						mLaserBlast.SetSpriteSheet(Config.mAlphaLaserBases[1]);
						mLaserTip.SetSpriteSheet(Config.mAlphaLaserTips[1]);
						break;

					case ePilotClass.Akane:
						mLaserBlast.SetSpriteSheet(Config.mAlphaLaserBases[2]);
						mLaserTip.SetSpriteSheet(Config.mAlphaLaserTips[2]);
						break;

					case ePilotClass.Valeria:
						//red.
						mLaserBlast.SetSpriteSheet(Config.mAlphaLaserBases[3]);
						mLaserTip.SetSpriteSheet(Config.mAlphaLaserTips[3]);
						break;
				}
			}




			//laserblast
			mnLaserFrames++;
			// The offset steps by 128 each time mnLaserFrames passes its maximum and wraps when it
			// exceeds 256. This gives three frames: 0, 128 and 256.
			if (mnLaserFrames > mnLaserFramesMax)
			{
				mnTipBaseAnim += 128;
				mnLaserFrames = 0;
			}
			if (mnTipBaseAnim > 256)
			{
				mnTipBaseAnim = 0;
			}
			mHitboxGlow.Update(lrStep);
			// Gun level is capped at 5 here, once per frame.
			if (mnGunLevel > 5)
			{
				mnGunLevel = 5;
			}

			mnGemRankBonus = ScoreManager.mnGemRank[(int)MyPlayerIndex];

			mbDoSpecialShot = true;

			// The energy-max voice plays once when the rage meter reaches 100 at hyper level 3. If
			// that happens while spawning or dying, the flag is set silently. The voice re-arms
			// only after the condition drops.
			if (ScoreManager.mrRageMeter[ (int)MyPlayerIndex] >= 100 && ScoreManager.mnHyperLevel[(int)MyPlayerIndex] == 3)
			{
				if (mbSpawning == false && mbDying == false)
				{
					if (mbEnergyMaxTriggered == false)
					{
						AudioManager.PlayCharacterVoice(GetPilotClass(), eVoiceLine.EnergyMax);
						mbEnergyMaxTriggered = true;
					}
				}
				else
				{
					mbEnergyMaxTriggered = true;
				}
			}
			else
			{
				mbEnergyMaxTriggered = false;
			}
			if (mbDoSpecialShot)
			{
				IncrementAkaneAngle();
			}
			else
			{
				ResetAkaneAngle();
			}

			// The rage timer counts down only while alive and before death triggers, and it holds
			// during level end. Each announcement checks its own threshold (4, 3, 2, 1, then 0),
			// so a large step crossing several thresholds plays all of their sounds in the same
			// frame.
			if (mrRageTimer > 0 && mbDying == false && mbDeathTriggered == false)
			{
				mbHYPERSOUND_OVER = false;
				if (LevelManager.mbLevelEndTriggered == false)
				{
					mrRageTimer -= lrStep;
				}
				if (mbHYPERSOUND_WARNING == false)
				{
					if (mrRageTimer <= 4)
					{
						AudioManager.sfx_announce_HyperWarning.Play();
						mbHYPERSOUND_WARNING = true;
					}
				}
				if (mbHYPERSOUND_3 == false)
				{
					if (mrRageTimer <= 3)
					{
						AudioManager.sfx_announce_Hyper3.Play();
						mbHYPERSOUND_3 = true;
					}
				}
				if (mbHYPERSOUND_2 == false)
				{
					if (mrRageTimer <= 2)
					{
						AudioManager.sfx_announce_Hyper2.Play();
						mbHYPERSOUND_2 = true;
					}
				}
				if (mbHYPERSOUND_1 == false)
				{
					if (mrRageTimer <= 1)
					{
						AudioManager.sfx_announce_Hyper1.Play();
						mbHYPERSOUND_1 = true;
					}
				}
				if (mrRageTimer <= 0)
				{
					if (mbHYPERSOUND_OVER == false)
					{
						AudioManager.sfx_announce_HyperOver.Play();
						mbHYPERSOUND_OVER = true;
					}
					HyperOver();
				}
			}
			else
			{
				// Outside rage, the flags are reset so the next rage plays every announcement
				// again. The over flag is set true so the over sound cannot play outside rage.
				RAGE_LEVEL_IN_USE = 0;
				mbHYPERSOUND_ENGAGE = false;
				mbHYPERSOUND_3 = false;
				mbHYPERSOUND_2 = false;
				mbHYPERSOUND_1 = false;
				mbHYPERSOUND_OVER = true;
				mbHYPERSOUND_WARNING = false;
			}
			HandleShipFacing();

			// These timeouts run on Game1.trueTimeStep instead of lrStep and have no floor here,
			// so they keep going negative.
			mrSaschaLaserTimeout -= Game1.trueTimeStep;
			mrLaserDeflectTimeout -= Game1.trueTimeStep;
			


			HandleVariableGun();

			// Outside rage, the shield scale tracks the invincibility timer capped at 0.5: a timer
			// of 0.3 gives 0.3, and a timer of 2 gives 0.5. The shield is deployed while the scale
			// stays above 0.05.
			if (mrRageTimer <= 0)
			{
				if (mInvincibilityTimer > 0)
				{
					float tampScale = (mInvincibilityTimer / 1.0f);
					if (tampScale > 0.5f)
					{
						tampScale = 0.5f;
					}
					mrShieldScale = tampScale;
				}
			}
			if (mrShieldScale > 0.05f)
			{
				DeployBrightShield();
			}

			// After 6 bullets, a 0.05 cooldown on trueTimeStep must pass before the count resets,
			// which splits auto fire into bursts of six.
			if (mnNumBullets >=6 )
			{
				mrAutoCooldown += Game1.trueTimeStep;
				if (mrAutoCooldown> 0.05f)
				{
					mrAutoCooldown = 0;
					mnNumBullets = 0;
				}
			}
			// Heat values are clamped only from above.
			if (mrGunHeat > 100)
			{
				mrGunHeat = 100;
			}

			if (mrLaserHeat > 100)
			{
				mrLaserHeat = 100;
			}
			if (mbChronoBlastActive == false || ScoreManager.mHyperCollected[(int)MyPlayerIndex] > 0)
			{
				mbChronoOver = false;
			}


			// Screen shake drives both motors at 0.25 for 0.1. HandleVibrate, called below,
			// consumes these values.
			if (World.mbScreenShake == true)
			{
				mrRightVibrate = 0.25f;
				mrRightVibrateTimeout = 0.1f;
				mrLeftVibrate = 0.25f;
				mrLeftVibrateTimeout = 0.1f;
			}
			// Re-applying 0.1 invincibility every frame keeps hyper mode invincible for as long as
			// it lasts.
			if (mbHyperMode)
			{
				SetInvincible(0.1f);
			}
			HandleVibrate(lrStep);
			HandleEnergies(lrStep);

			// The scale ping-pongs between about 0.85 and 1.15, flipping the pulse sign at each
			// bound.
			mrRingShieldScale += mrRingShieldPulse * (lrStep * 60);
			if (mrRingShieldScale < 0.85f)
			{
				mrRingShieldPulse = 0.01f;
			}
			else if (mrRingShieldScale > 1.15f)
			{
				mrRingShieldPulse = -0.01f;
			}

			// The base combo drain is twice mrComboDecrement. The drain block below scales it
			// down.
			float tempCalc = mrComboDecrement * 2;

			if (mrFlashShieldCooldown > 0)
			{
				mrFlashShieldCooldown -= lrStep;
			}
			if (mrTractionBeamTimer > 0)
			{
				mrTractionBeamTimer -= lrStep;
			}
			// The deflect angle grows by 16 per frame, by 4 with the flash shield, or by 2 in
			// hyper. With a maximum of 1600 at +16, the scale starts shrinking by 0.005 per frame
			// from angle 1200 (frame 75), and the release happens at frame 101.
			if (mbDeflectActive == true)
			{
				if (mbHyperMode == true)
				{
					mrDeflectAngle += 2;
				}
				else if (mbFlashShield)
				{
					mrDeflectAngle += 4;
				}
				else
				{
					mrDeflectAngle += 16;
				}
				if (mrDeflectMaxAngle - mrDeflectAngle <= 400)
				{
					if (mrDeflectScale > 0)
					{
						mrDeflectScale -= 0.005f;
					}
				}
				else
				{
					if (mrDeflectScale < 1)
					{
						mrDeflectScale += 0.05f;
					}
				}
				// The release repels bullets, deals 50 damage to every enemy, spawns shockwaves,
				// clears the deflect state and sets a cooldown of 1. The return then skips energy,
				// death, movement and collision handling for this frame.
				if (mrDeflectAngle > mrDeflectMaxAngle)
				{
					World.RepulsionTimer = 1;
					World.mrBulletBreakLinePos = 730f;
					EnemyObjManager.DamageAllEnemies(50f, MyPlayerIndex);
					World.mrBrightRepulsionTimer = 1;
					World.mrDarkRepulsionTimer = 1;

					NormPartObjManager.DoParticle(Config.ParticleShockWave_NONPREMUL, Position, Direction, World.mScrollSpeed, eEffectObjType.stasisbombBIG,128);

					NormPartObjManager.DoParticle(Config.ParticleShockWave_NONPREMUL, Position, Direction, World.mScrollSpeed, eEffectObjType.stasisbombBIGSlow, 180);

					mbDeflectActive = false;
					mrDeflectMaxAngle = 0;
					mbFlashShield = false;
					mrDeflectCoolDown = 1;
					mrCurrentMaxCooldown = mrDeflectCoolDown;
					mbInvincibleToDark = false;
					mbInvincibleToBright = false;

					SetWeapon(this);
					for (int creeper = 0; creeper < 5; creeper++)
					{
						Vector4 color = new Vector4(1, 0.3f, 0.1f, 1);
						Vector2 vel = new Vector2(rnd.Next(-100, 100), rnd.Next(-100, 100));
						var rScale = (50f + (rnd.NextDouble() * 1));
						ParticleObjManager.DoParticle(Game1.PGParticleSystem, Config.ParticleShockWave, Position, Vector2.Zero, 0, 255,255,255,0, (float)rScale, 5, 0.75f, 0.2f);
					}
					ParticleObjManager.DoRing(Position, 255, 0, 255);
					return;
				}
				else
				{
					DeployBrightShield();
				}
			}
			else
			{
				if (mrDeflectCoolDown > 0)
				{
					mrDeflectCoolDown -= lrStep;
				}
			}

			// A live time bomb scrolls with the ground unless a boss or sub-boss is active.
			// mbTimeBombActive makes the detonation and ProcessTimeBomb run only once after the
			// timer expires.
			if (mrTimeBombTimer > 0)
			{
				mrTimeBombTimer -= lrStep;
				if (Game1.LevelBoss.mbBossActive == false && Game1.LevelSubBoss.mbBossActive == false)
				{
					mTimeBombPosition.Y += World.mrGroundSpeed;
				}
			}
			else
			{
				if (mbTimeBombActive == true)
				{
					mbTimeBombActive = false;
					ParticleObjManager.DoExplosion(mTimeBombPosition, 255, 255, 255);
					ParticleObjManager.DoBomb(mTimeBombPosition, 255, 255, 255);
					ProcessTimeBomb();


				}
			}

			// Queued missile sounds play one per 0.05 of accumulated step, so a count of 3 drains
			// in about 0.15.
			if (mMissileSoundCount > 0)
			{
				mrMissileSoundTimer += lrStep;
				if (mrMissileSoundTimer > 0.05f)
				{
					AudioManager.PlaySound(SoundType.MissileFire);
					mMissileSoundCount--;
					mrMissileSoundTimer = 0;
				}
			}

			// Combo energy drains only during normal play: level running, intro done, and boss
			// timer at or below 0.
			if (mrComboEnergy > mrEnergyMax)
			{
				mrComboEnergy = mrEnergyMax;
			}
			if (mrComboEnergy>0)
			{
				if (LevelManager.mbLevelEndTriggered == false)
				{
					if (LevelManager.mbLevelIntroDone == true)
					{
						if (LevelManager.mrBossTimer <= 0)
						{
							// With a decrement of 10 the base drain is 20. It becomes 10 per
							// second at or above 65% of max and 14 below that. Hyper or deflect
							// first divides the base by 3, any active boss zeroes it, and rage
							// halves the result, for example 10 becomes 5.
							if (mbHyperMode || mbDeflectActive)
							{
								tempCalc = tempCalc / 3;
							}
							if (Game1.LevelBoss.mbBossActive == true || Game1.LevelSubBoss.mbBossActive == true)
							{
								tempCalc = 0;
							}
							float tempCac = 0;
							if (mrComboEnergy >= mrEnergyMax * 0.65f)
							{
								tempCac = tempCalc * 0.5f;
								tempCalc = tempCac;
							}
							else
							{
								tempCac = tempCalc * 0.7f;
								tempCalc = tempCac;

							}
							if (mrRageTimer > 0)
							{
								mrComboEnergy -= (tempCalc / 2) * Game1.trueTimeStep;
							}
							else
							{
								mrComboEnergy -= (tempCalc) * Game1.trueTimeStep;
							}
							if (mbAltFireMode == false && mbFirePressed == false)
							{
								tempCalc = mrComboDecrement * 2;
							}
						}
					}
				}
			}

			if (mrHyperEnergy > mrEnergyMax)
			{
				mrHyperEnergy = mrEnergyMax;
			}
			if (mrAggressionEnergy > mrEnergyMax)
			{
				mrAggressionEnergy = mrEnergyMax;
			}

			// The drain can overshoot, so the value is floored at 0 after it.
			if (mrComboEnergy<0)
			{
				mrComboEnergy = 0;
			}

			// Hyper mode burns 85.71 collected hyper per unit of lrStep, so a stock of 100 lasts
			// about 1.17 units. Dropping below 0 ends the mode.
			if (mbHyperMode)
			{
				ScoreManager.mHyperCollected[(int)MyPlayerIndex] -= 85.71f * lrStep;
				if (ScoreManager.mHyperCollected[(int)MyPlayerIndex] < 0)
				{
					mbHyperMode = false;
					DeactivateHyper();
				}
			}
			ProcessShieldColor();

			for (int lp = 0; lp < frontGuns.Count; lp++)
			{
				frontGuns[lp].Update(lrStep);
			}

			// During the level intro, invincibility is held at 6.
			if (LevelManager.mnIntroTime < LevelManager.mnIntroTimeMax)
			{
				SetInvincible(6);
			}
			// The invincibility timer counts down without a floor, so only its sign matters to the
			// checks.
			mInvincibilityTimer -= lrStep;
			if (mInvincibilityTimer > 0)
			{
				DoInvincibleEffect();
			}
			// A dead ship that is asleep returns here, so it skips movement and collisions. The
			// first dead frame runs the one-time death work below, and later frames only
			// accumulate mrDeathTrigTimer.
			if (Health <= 0)
			{
				if (!Asleep)
				{
					// The list is walked backwards so that RemoveAt never shifts an entry that has
					// not been visited yet.
					for (int chk = mMissileTargetList.Count - 1; chk >= 0; chk--)
					{
						mMissileTargetList[chk].mbTaggedByMage[(int)MyPlayerIndex] = false;
						mMissileTargetList[chk].mrMageTagtimer[(int)MyPlayerIndex] = 0;
						mMissileTargetList.RemoveAt(chk);
					}

					if (!mbDeathTriggered)
					{
						// HypersSpawned is reduced by this player's hyper level and floored at 0.
						// The player then gets three rage awards of 20.
						CashBonusManager.HypersSpawned -= (ScoreManager.mnHyperLevel[(int)MyPlayerIndex]);
						if (CashBonusManager.HypersSpawned < 0)
						{
							CashBonusManager.HypersSpawned = 0;
						}
						ScoreManager.mnHyperLevel[(int)MyPlayerIndex] = 0;
						for (int lp = 0; lp < 3; lp++)
						{
							ScoreManager.AwardRage((int)MyPlayerIndex, 20);
						}

						GameModeManager.mnHYPER_RANK_BOOST--;
						AudioManager.PlaySound(SoundType.MissileExpl);
						AudioManager.PlaySound(SoundType.MissileExpl);
						AudioManager.PlaySound(SoundType.MissileExpl);
						AudioManager.PlaySound(SoundType.MissileExpl);
						AudioManager.PlaySound(SoundType.MissileExpl);
						{
								// Single-player deaths add one bomb of capacity. The cap of 6
								// applies in both modes.
								if (!GameModeManager.mbCoopMode)
								{
									Player.PlayerBombCapacity[(int)MyPlayerIndex]++;

								}
								if (Player.PlayerBombCapacity[(int)MyPlayerIndex] > 6)
								{
									Player.PlayerBombCapacity[(int)MyPlayerIndex] = 6;
								}
						}


						mExplosionPoint = Position;
						mExploAlpha = 255;
						mrExploScale = 0.1f;
						mbExplosionContracting = false;

						GameModeManager.mnDEATHCOUNT++;
						ScoreManager.RankDown();

						mbDying = true;
						mbDeathTriggered = true;
						
						// Float division followed by an int cast truncates. A kill chain of 10
						// becomes 2, and a stage counter of 7 becomes 3.
						float temp = ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] / 4f;
						ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] = (int)temp;
						temp = ScoreManager.mnStageCounter[(int)MyPlayerIndex] / 2f;
						ScoreManager.mnStageCounter[(int)MyPlayerIndex] = (int)temp;
						if (ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] < 0)
						{
							ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] = 0;
						}

						mrLeftVibrate = 0;
						mrRightVibrate = 0;
						mrLeftVibrateTimeout = 0.1f;
						mrRightVibrateTimeout = 0.1f;

						
						// Gem rank drops by one, floored at 0. The shared rank meter and this
						// player's max mode are reset.
						ScoreManager.mnGemRank[(int)MyPlayerIndex]--;
						ScoreManager.mnRankMeter = 0;
						if (ScoreManager.mnRankMeter < 0)
						{
							ScoreManager.mnRankMeter = 0;
						}
						ScoreManager.mbMaxMode[(int)MyPlayerIndex] = false;
						if (ScoreManager.mnGemRank[(int)MyPlayerIndex] < 0)
						{
							ScoreManager.mnGemRank[(int)MyPlayerIndex] = 0;
						}
						ScoreManager.mbLostLife[(int)MyPlayerIndex] = true;
						ScoreManager.mbHyperActivated[(int)MyPlayerIndex] = 0;

						var chosenClass = GetPilotClass();
						// The laser and gun levels are saved in Player arrays before they are
						// zeroed below.
						Player.mnLastLaserLevel[(int)MyPlayerIndex] = mnLaserLevel;
						Player.mnLastGunLevel[(int)MyPlayerIndex] = mnGunLevel;
							// One powerup bonus drops per gun level, so gun level 3 scatters
							// three.
							for (int bonusDropper = 0; bonusDropper < mnGunLevel; bonusDropper++)
							{
								CashBonusManager.SpawnBonus(false, eBonusType.powerup, Position, true);
							}
							mnGunLevel = 0;
							mnLaserLevel = 0;
							int bDropF = mnGunLevel;
							int safem = 0;

							while (bDropF > 0)
							{
								if (bDropF == 1)
								{
									CashBonusManager.SpawnBonus(false, eBonusType.fire1, Position, true);
									bDropF--;
								}
								else if (bDropF == 2)
								{
									CashBonusManager.SpawnBonus(false, eBonusType.fire2, Position, true);
									bDropF-=2;
								}
								else if (bDropF >= 3)
								{

									CashBonusManager.SpawnBonus(false, eBonusType.fire3, Position, true);
									bDropF-=3;
								}
								safem++;
								if (safem > 1000)
								{
									throw new Exception("Out of control dropping GUN");
								}
							}
							int bDropL = mnLaserLevel;
							safem = 0;
							while (bDropL > 0)
							{
								if (bDropL == 1)
								{
									CashBonusManager.SpawnBonus(false, eBonusType.laser1, Position, true);
									bDropL--;
								}
								else if (bDropL == 2)
								{
									CashBonusManager.SpawnBonus(false, eBonusType.laser2, Position, true);
									bDropL-=2;
								}
								else if (bDropL >= 3)
								{
									CashBonusManager.SpawnBonus(false, eBonusType.laser3, Position, true);
									bDropL-=3;
								}
								safem++;
								if (safem > 1000)
								{
									throw new Exception("Out of control dropping LASER");
								}
							}

					}
					else
					{
						mrDeathTrigTimer += lrStep;
					}


				}
				else
				{
					return;
				}
			}

			// The off-screen check runs after movement, so a parked dying ship is caught on the
			// same frame.
			CheckLevelEndThenMove();
			if (Position.Y > Config.ScreenHeight + Sprite.Origin.Y)
			{
				if (mbDying)
				{
					if (mrDeathTrigTimer > 2)
					{
						ForceDie();
					}
				}
			}

			// Ship classes other than these three process no sprite here.
			var shipClass = GetShipClass();
			if (shipClass == eChosenShip.type1 || shipClass == eChosenShip.type2)
			{
				NewProcessSprite(lrStep);
			}
			else if (shipClass == eChosenShip.gundam)
			{
				ProcessSprite(lrStep);
			}

			// X is clamped so the ship stays a hitbox width plus border away from each edge. With
			// a border of 40, a hitbox width of 16 and a screen width of 1280, X stays within
			// 56..1224.
			if ( Position.X < Hitbox.Width + Config.VertBorderWidth)
			{
				Position.X = Hitbox.Width + Config.VertBorderWidth;
			}
			else if (Position.X > Config.ScreenWidth - Hitbox.Width- Config.VertBorderWidth)
			{
				Position.X = Config.ScreenWidth - Hitbox.Width - Config.VertBorderWidth;
			}

			// Near either edge, the region flag is set, and scrolling is requested only while
			// input pushes toward that edge.
			if (Position.X <  Hitbox.Width + Config.VertBorderWidth + World.mrSrollResetRegion)
			{
				World.mbPlayerInLeftRegion = true;
				if (DesiredDirection.X < 0)
				{
					World.mbScrollLeft = true;
				}
			}
			else if (Position.X > Config.ScreenWidth - Hitbox.Width - Config.VertBorderWidth - World.mrSrollResetRegion)
			{
				World.mbPlayerInRightRegion = true;
				if (DesiredDirection.X > 0)
				{
					World.mbScrollRight = true;
				}
			}

			//keep player in screen
			if (LevelManager.mbLevelEndTriggered == false && mbDying == false && mbSpawning==false)
			{
				// The vertical clamp applies only during normal play. Dying, spawning and level
				// end let the ship leave the screen, which the death check above needs. The top
				// bound is the sprite origin, and the bottom bound is screen height minus hitbox
				// width minus 72.
				if (Position.Y < Sprite.Origin.Y)
				{
					Position.Y = Sprite.Origin.Y;
				}
				else if (Position.Y > 
					Config.ScreenHeight - Hitbox.Width- (72))
				{
					Position.Y =
						Config.ScreenHeight - Hitbox.Width - (72);
				}
			}
			//*********************************************
			UpdateHitBox();
			// The hitbox is refreshed just before these checks, so collisions use this frame's
			// position. Each check is skipped when its list is empty.
			if (CashBonusManager.ActiveParticles.Count > 0)
			{
				CheckCashCollisions();
			}
			if (ProjectileObjManager.ActiveProjectiles.Count > 0)
			{
				CheckEnemyProjectiles();
			}



			// Leaning one way opens that side's gun by 1 per frame and closes the other by 2. Both
			// angles are clamped to 0..90, so fully opening takes 90 frames and closing takes 45.
			if (DesiredDirection.X < -0.5f)
			{
				mrLeftGunAngle++;
				mrRightGunAngle-=2;
				mbValLeft = true;
				mbValRight = false;
			}
			else if (DesiredDirection.X > 0.5f)
			{
				mrLeftGunAngle-=2;
				mrRightGunAngle++;
				mbValLeft = false;
				mbValRight = true;
			}
			else
			{
				mrLeftGunAngle-=2;
				mrRightGunAngle-=2;
				mbValLeft = false;
				mbValRight = false;
			}
			if (mrLeftGunAngle > 90)
			{
				mrLeftGunAngle = 90;
			}
			if (mrRightGunAngle > 90)
			{
				mrRightGunAngle = 90;
			}
			if (mrLeftGunAngle < 0)
			{
				mrLeftGunAngle = 0;
			}
			if (mrRightGunAngle<0)
			{
				mrRightGunAngle = 0;
			}
			// The Valeria laser angle follows the input direction in degrees and defaults to -90
			// with no input.
			mrValeriaLaserAngle = MathHelper.ToDegrees( VectorToAngle(DesiredDirection));
			if (DesiredDirection.X == 0 && DesiredDirection.Y == 0)
			{
				mrValeriaLaserAngle = -90;
			}
			// Clearing DesiredDirection makes the ship count as idle next frame unless input sets
			// it again before Update.
			DesiredDirection = Vector2.Zero;
		}
	}
}
