/*
 * Handles the player ship's special actions: the laser bomb, the screen (shield) bomb, hyper
 * activation, deflect, polarity switch, mana ability, power-up pickups, invincibility timing,
 * respawn placement and the flashlight overlay. Input handlers check the dying flags, read and
 * spend per-player counters in ScoreManager (indexed by the player number), then start particles,
 * sounds and timers. ToggleLaserBomb and ToggleShieldBomb both hand off to ProcessHyper when a
 * hyper level is banked, and ProcessHyper resets that level to zero. The rage timer links them: a
 * laser bomb starts a rage period, and any press during it is routed to ToggleShieldBomb.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Timers;
using Chronoblast;
using eCharacterType = Chronoblast.ePilotClass; // the pilot type GetPilotClass returns

namespace Chronoblast
{
    public partial class PlayerShip : Ship
    {


        //Hyper Power Up Warning Sounds
        public bool mbHYPERSOUND_ENGAGE;

        /// <summary>
        /// Set to true by both the laser bomb and ProcessHyper; nothing in this file clears it.
        /// </summary>
        public bool mbDeathModeHyperUsed; //indicator for bonus points for hyper usage









        //Deflect Effect
        public bool mbDeflectActive;



        //Mana Ability
        public float mrManaAbilityTimer;



        //Rage/Hyper/Bomb Toggle logic
        public void ToggleLaserBomb()
        {
            // A ship that is dying, or whose death has been triggered, ignores the press entirely.
            if (mbDying == true) { return; }
            if (mbDeathTriggered == true) { return; }

            // PlayerIndex is cast to int to index the per-player arrays in ScoreManager.
            int lnPLR = (int)MyPlayerIndex;

            //Rage Mode
            if (mrRageTimer > 0)
            {
                // While rage runs, the press becomes a shield bomb instead. The laser bomb below
                // sets a 5-second rage, so a second press within that window takes this path.
                ToggleShieldBomb();
                return;
            }

            //Hyper Mode
            if (ScoreManager.mnHyperLevel[lnPLR] > 0)
            {
                // SetInvincible caps at 3, so any level of 1 or more gives 3 seconds here (level
                // 1: 1 + 2.5 = 3.5, clamped to 3). ProcessHyper then ends with
                // SetInvincible(level), so the final timer is the hyper level in seconds.
                SetInvincible((ScoreManager.mnHyperLevel[lnPLR] * 1.0f) + 2.5f);
                // Must run before ProcessHyper, which sets mnHyperLevel to zero.
                ScoreManager.GemRankUp(lnPLR, ScoreManager.mnHyperLevel[lnPLR]);
                ProcessHyper(lnPLR);
                CashBonusManager.DestroyHyperFrames = 3;
                mrShieldScaleMax = 1;
            }
            else
            {
                //Bomb Mode
                
                int lnBlocks = ScoreManager.mnShieldBombEnergyBlocks[(int)MyPlayerIndex];
                if (lnBlocks <= 0)
                {
                    if (ScoreManager.mrRageMeter[lnPLR] < 100)
                    {
                        return;
                    }
                }

                // At least one energy block is required to continue, whatever the rage meter
                // holds.
                if (ScoreManager.mnShieldBombEnergyBlocks[lnPLR] <= 0)
                {
                    return;
                }

                // One second of invincibility; nothing later in this branch changes it.
                SetInvincible(1);
                
                NormPartObjManager.DoParticle(Config.ParticleShockWave_NONPREMUL, Position, Direction, World.mScrollSpeed, eEffectObjType.stasisbombBIG, 128);

                AudioManager.PlayCharacterVoice(GetPilotClass(), eVoiceLine.GoHyper);
                mbDeathModeHyperUsed = true;

                // Clears all six hyper warning-sound flags so none carries over from an earlier
                // hyper.
                mbHYPERSOUND_ENGAGE = false;
                mbHYPERSOUND_3 = false;
                mbHYPERSOUND_2 = false;
                mbHYPERSOUND_1 = false;
                mbHYPERSOUND_OVER = false;
                mbHYPERSOUND_WARNING = false;

                // ToggleShieldBomb and ProcessHyper both clear this flag again.
                mbLaserCancelBombActive = true;

                // Spends one block and clamps the count so it never goes below zero.
                ScoreManager.mnShieldBombEnergyBlocks[lnPLR] -= 1;
                if (ScoreManager.mnShieldBombEnergyBlocks[lnPLR] <= 0)
                {
                    ScoreManager.mnShieldBombEnergyBlocks[lnPLR] = 0;
                }

                AudioManager.sfx_announce_HyperEngage.Play();

                ResetLaser();

                NormPartObjManager.DoParticle(Config.ParticleShockWave_NONPREMUL, Position, Direction, World.mScrollSpeed, eEffectObjType.stasisbombBIG, 128);

                Vector2 TempVel = Vector2.Zero;
                // Directions step by 10 degrees and wrap every 36 steps, which gives three rings.
                // Steps 0–35 cover a full circle at speed 200. Steps 36–69 (360–690 degrees) cover
                // 0–330 degrees at speed 400. Steps 70–104 cover 340–320 degrees at speed 800.
                for (int i = 0; i < 105; i++)
                {
                    TempVel = Ship.AngleToVector(MathHelper.ToRadians(i * 10));
                    if (i < 36) { TempVel *= 200; }
                    else if (i >= 36 && i < 70) { TempVel *= 400; }
                    else if (i >= 70) { TempVel *= 800; }

                    Game1.PGParticleSystem.AddDirectionalExpandingParticle(Position,
                        TempVel,
                        Config.ParticleWaterFroth.Textures[0], false, false, 2.0f, 2.75f,
                        new Vector4(0.0f, 0.2f, 0.8f, 1),
                        0.1f, 3.0f, 0.25f, 0.0f);
                }

                // Refills combo energy, adds 100 to the rank meter, and starts a 5-second level-1
                // rage plus one second of repulsion.
                mrComboEnergy = mrEnergyMax;
                ScoreManager.mnRankMeter += 100;
                mrRageTimer = 5.0f;
                RAGE_LEVEL_IN_USE = 1;
                World.RepulsionTimer = 1.0f;
            }
        }
        /// <summary>
        /// Called directly, and also by ToggleLaserBomb while rage is running.
        /// </summary>
        public void ToggleShieldBomb()
        {
            if (mbDying == true) { return; }
            if (mbDeathTriggered == true) { return; }

            // Cleared before any check, so the flag drops even when the press does nothing else.
            mbLaserCancelBombActive = false;

            int lnPLR = (int)MyPlayerIndex;

            //Hyper Mode
            if (ScoreManager.mnHyperLevel[lnPLR] > 0)
            {
                // Same clamping as the laser path: any level of 1 or more gives 3 seconds, then
                // ProcessHyper replaces it with the level value.
                SetInvincible((ScoreManager.mnHyperLevel[lnPLR] * 1.25f) + 2.5f);
                ScoreManager.GemRankUp(lnPLR, ScoreManager.mnHyperLevel[lnPLR]);
                ProcessHyper(lnPLR);
                CashBonusManager.DestroyHyperFrames = 3;
                mrShieldScaleMax = 1;

            }
            
            //Screen bomb
            else  if (Game1.mBomb.mbAsleep[lnPLR] == true)
            {
                int lnBlocks = ScoreManager.mnShieldBombEnergyBlocks[(int)MyPlayerIndex];
                if (lnBlocks <= 0)
                {
                    if (ScoreManager.mrRageMeter[lnPLR] < 100)
                    {
                        return;
                    }
                }

                // Returns unless the bullet break line sits below -100.
                if (World.mrBulletBreakLinePos > -100)
                {
                    return;
                }

                if (ScoreManager.mnShieldBombEnergyBlocks[lnPLR] <= 0)
                {
                    return;
                }

                // Halves the kill chain and stage counter; the int cast truncates toward zero, so
                // 7 becomes 3 and -3 becomes -1, which the clamp below then raises to 0.
                float mL = (ScoreManager.mnKillChainAmount[(int)MyPlayerIndex]/2f);
                ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] = (int)mL;
                mL = (ScoreManager.mnStageCounter[(int)MyPlayerIndex]/2f);
                ScoreManager.mnStageCounter[(int)MyPlayerIndex] = (int)mL;
                if (ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] < 0)
                {
                    ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] = 0;
                }
                

                // Requests 5 seconds, but SetInvincible caps it at 3.
                SetInvincible(5);

                // Restores the normal sprite sheet, undoing the alternate sheet ProcessHyper sets.
                this.Sprite.SetSpriteSheet(mOriginalSheet);
                
                // Stop before Play restarts the sound from the beginning at full volume, even if
                // it is still playing.
                AudioManager.mBombSound.Stop();
                AudioManager.mBombSound.Volume = 1.0f;
                AudioManager.mBombSound.Play();

                Game1.mBomb.DoBomb(Position, MyPlayerIndex, shieldColor);
                NormPartObjManager.DoParticle(Config.ParticleShockWave_NONPREMUL, Position, Direction, World.mScrollSpeed, eEffectObjType.stasisbombBIG, 128);

                Vector2 TempVel;
                // Converts the shield colour's 0–255 bytes to the 0–1 range, with half alpha for
                // the ring particles.
                Vector4 ParticleColor = new Vector4((float)shieldColor.R / 255, (float)shieldColor.G / 255, (float)shieldColor.B / 255, 0.5f);

                for (int i = 0; i < 105; i++)
                {
                    TempVel = Ship.AngleToVector(MathHelper.ToRadians(i * 10));
                    if (i < 36) { TempVel *= 200; }
                    else if (i >= 36 && i < 70) { TempVel *= 400; }
                    else if (i >= 70) { TempVel *= 800; }

                    Game1.PGParticleSystem.AddDirectionalExpandingParticle(Position,
                        TempVel,
                        Config.ParticleWaterFroth.Textures[0], false, false, 2.0f, 0.75f,
                        ParticleColor,
                        0.1f, 3.0f, 0.25f, 0.0f);
                }


                // Ends any running rage, so the next ToggleLaserBomb press uses the hyper or bomb
                // logic again instead of coming back here.
                mrRageTimer = 0;
                ScoreManager.mnShieldBombEnergyBlocks[lnPLR] -= 1;
                if (ScoreManager.mnShieldBombEnergyBlocks[lnPLR] <= 0)
                {
                    ScoreManager.mnShieldBombEnergyBlocks[lnPLR] = 0;
                }
                
                ScoreManager.mbMaxMode[lnPLR] = false;

                // Deals 150 damage to every enemy, three times the deflect's 50.
                EnemyObjManager.DamageAllEnemies(150f, MyPlayerIndex);

                World.RepulsionTimer = 2.0f;
                ProjectileObjManager.BulletCancel(false, (int)MyPlayerIndex);
                AudioManager.PlaySound(SoundType.MissileExpl);

                //Drop a rank level
                ScoreManager.RankDown();
            }
        }

        /// <summary>
        /// Callers enter only when mnHyperLevel is above zero. Everything that depends on the level
        /// reads it before it is reset to zero near the end.
        /// </summary>
        private void ProcessHyper(int lnPLR)
        {
            NormPartObjManager.DoParticle(Config.ParticleShockWave_NONPREMUL, Position, Direction, World.mScrollSpeed, eEffectObjType.stasisbombBIG, 128);

            AudioManager.PlayCharacterVoice(GetPilotClass(), eVoiceLine.GoHyper);
            mbDeathModeHyperUsed = true;

            mbHYPERSOUND_ENGAGE = false;
            mbHYPERSOUND_3 = false;
            mbHYPERSOUND_2 = false;
            mbHYPERSOUND_1 = false;
            mbHYPERSOUND_OVER = false;
            mbHYPERSOUND_WARNING = false;

            // Switches to the alternate sheet; the screen bomb switches back to mOriginalSheet.
            this.Sprite.SetSpriteSheet(mAltSheet);

            mbLaserCancelBombActive = false;

            // Adds 2 to the global hyper rank boost on every activation; it is not reduced in this
            // file.
            GameModeManager.mnHYPER_RANK_BOOST += 2;
            if (GameModeManager.mbBossAttack == true)
            {
                // In boss attack mode the player gets 300 plus kill chain × hyper level × 100; for
                // example, chain 20 at level 3 gives 300 + 6000.
                ScoreManager.GrantScore((int)this.MyPlayerIndex, 300);
                ScoreManager.GrantScore((int)this.MyPlayerIndex, ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] * ScoreManager.mnHyperLevel[(int)MyPlayerIndex] * 100);
            }

            AudioManager.sfx_announce_HyperEngage.Play();

            ResetLaser();

            Vector2 TempVel = Vector2.Zero;

            // Adds to the speed boost on each hyper; nothing here resets it.
            ScoreManager.mrSpeedBoost += 0.5f;

// Turns each enemy bullet that is not yet CASH_RETURN into a stopped, white, glowing cash-return
// bullet awaiting activation. Player bullets are left alone. SetSpriteParams applies the new flags
// to the sprite.
for(int b = 0; b < ProjectileObjManager.ActiveProjectiles.Count; b++)
{
    if(ProjectileObjManager.ActiveProjectiles[b].TaggedAsPlayer == false)
    {
        if (ProjectileObjManager.ActiveProjectiles[b].ProjBehaviour != eProjectileBehaviour.CASH_RETURN)
        {
            ProjectileObjManager.ActiveProjectiles[b].ProjBehaviour = eProjectileBehaviour.CASH_RETURN;

            ProjectileObjManager.ActiveProjectiles[b].mcRed = 255;
            ProjectileObjManager.ActiveProjectiles[b].mcBlue = 255;
            ProjectileObjManager.ActiveProjectiles[b].mcGreen = 255;
            ProjectileObjManager.ActiveProjectiles[b].Velocity = 0.0f;
            ProjectileObjManager.ActiveProjectiles[b].mbAwaitingActivation = true;
            ProjectileObjManager.ActiveProjectiles[b].mbTurnEvil = false;
            ProjectileObjManager.ActiveProjectiles[b].mbIsEvil = false;
            ProjectileObjManager.ActiveProjectiles[b].mbDarkCore = false;
            ProjectileObjManager.ActiveProjectiles[b].mbFullWhite = true;
            ProjectileObjManager.ActiveProjectiles[b].mbForceGlow = true;
            ProjectileObjManager.ActiveProjectiles[b].mrAdditiveGlowScale = 2.0f;
            ProjectileObjManager.ActiveProjectiles[b].SetSpriteParams();
        }
    }
}


            TempVel = Vector2.Zero;

            for (int i = 0; i < 105; i++)
            {
                TempVel = Ship.AngleToVector(MathHelper.ToRadians(i * 10));
                if (i < 36) { TempVel *= 200; }
                else if (i >= 36 && i < 70) { TempVel *= 400; }
                else if (i >= 70) { TempVel *= 800; }
                Game1.PGParticleSystem.AddDirectionalExpandingParticle(Position, TempVel,
                                      Config.ParticleWaterFroth.Textures[0], false, false, 2.0f, 2.75f,
                                      new Vector4(0.7f, 0.7f, 0.1f, 1),
                                      0.1f, 3.0f, 0.25f, 0.0f);
            }

            mrComboEnergy = mrEnergyMax;
            ScoreManager.mnRankMeter += 100;
            // Rage lasts 4 + 2 × level seconds: 6 at level 1, 10 at level 3.
            mrRageTimer = 4.0f + (2.0f * ScoreManager.mnHyperLevel[lnPLR]);
            // The level is kept in RAGE_LEVEL_IN_USE before the banked level is cleared.
            RAGE_LEVEL_IN_USE = ScoreManager.mnHyperLevel[lnPLR];
            ScoreManager.mnHyperLevel[lnPLR] = 0;
            World.RepulsionTimer = 1.0f;
            // Sets the final invincibility to the level in seconds, capped at 3; this replaces the
            // value the caller set.
            SetInvincible(RAGE_LEVEL_IN_USE);
        }

        public void ProcessShieldBomb()
        {
        }

        /// <summary>
        /// Once 500 or more hyper has been collected, the press triggers ChronoBlast; otherwise it
        /// triggers a non-sweet deflect, which costs the kill chain and combo energy.
        /// </summary>
        public void ProcessBomb()
        {
            if (ScoreManager.mHyperCollected[(int)MyPlayerIndex] >= 500)
            {
                ChronoBlast();
                return;
            }

            ActivateDeflect(false);
        }

        /// <summary>
        /// Refused while dying, while a deflect is already active, or while the cooldown is
        /// positive. Unlike the bombs, it does not check mbDeathTriggered.
        /// </summary>
        public void ActivateDeflect(bool lbSweet)
        {
            if (mbDying == true) { return; }
            if (mbDeflectActive == true) { return; }

            if (mrDeflectCoolDown > 0) { return;  }

            // Only a non-sweet deflect resets the kill chain and combo energy.
            if (lbSweet == false)
            {
                ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] = 0;
                mrComboEnergy = 0;
            }

            mbChronoBlastActive = false;

            World.RepulsionTimer = 1.0f;
            NormPartObjManager.DoParticle(Config.ParticleShockWave_NONPREMUL, Position, Direction, World.mScrollSpeed, eEffectObjType.stasisbombBIG, 128);

            EnemyObjManager.DamageAllEnemies(50f, MyPlayerIndex);

            mrDeflectScale = 0;
            mrDeflectAngle = 0;
            // A maximum angle of 1440 degrees equals four full turns of the deflect effect.
            mrDeflectMaxAngle = 1440;
            mbDeflectActive = true;
            mrHyperEnergy = 0;

            // Invincible to both bright and dark hazards for 2 seconds.
            mbInvincibleToBright = true;
            mbInvincibleToDark = true;
            SetInvincible(2.0f);

            SetWeapon(this);
        }

        /// <summary>
        /// Flips the core polarity with a white shockwave; only a dying ship is refused.
        /// </summary>
        public void ChangePolarity()
        {
            if (mbDying == true) { return; }
            ParticleObjManager.DoParticle(Game1.PGParticleSystem, Config.ParticleShockWave,
                                          Position, Vector2.Zero, 0f, 255, 255, 255,
                                          0f, 100, 5, 0.75f, 0.2f);
            mbDarkCore = !mbDarkCore;
        }

        public void ToggleManaAbility()
        {
            // Fires if a flash is stored (even while the ability is already active), or if a bomb
            // is left and the ability is idle. A stored flash is used before any bomb is spent.
            if ((Player.PlayerBombCount[(int)MyPlayerIndex] > 0 && mbManaAbilityActive == false) || mbFlashAvailable == true)
            {
                if (mbFlashAvailable == true)
                {
                    mbFlashAvailable = false;
                    mrFlashEnergy = 0;
                }
                else
                {
                    Player.PlayerBombCount[(int)MyPlayerIndex] -= 1;
                }

                mbManaAbilityActive = true;
                // Starts a one-second ability timer.
                mrManaAbilityTimer = 1.0f;
                NormPartObjManager.DoParticle(Config.ParticleShockWave_NONPREMUL, Position, Direction, World.mScrollSpeed, eEffectObjType.stasisbombBIG, 128);
            }
        }



        public void ProcessHyperPowerup(eBonusType lType)
        {
            // Below level 3, each pickup raises the hyper level by one and grants 10,000 points;
            // reaching 3 fills the rage meter to its maximum.
            if (ScoreManager.mnHyperLevel[(int)MyPlayerIndex] < 3)
            {
                AudioManager.PlaySound(SoundType.pickup_super);
                ScoreManager.mnHyperLevel[(int)MyPlayerIndex] += 1;
                ScoreManager.GrantScore((int)MyPlayerIndex, 10000);

                if(ScoreManager.mnHyperLevel[(int)MyPlayerIndex] == 3)
                {
                  ScoreManager.mrRageMeter[(int)MyPlayerIndex] = ScoreManager.mrRageMax[((int)MyPlayerIndex)];
                }

            }
            else
            {
                // At level 3 the pickup instead grants 100,000 points and refills rage.
                ScoreManager.GrantScore((int)MyPlayerIndex, 100000);
                ScoreManager.mrRageMeter[(int)MyPlayerIndex] = ScoreManager.mrRageMax[((int)MyPlayerIndex)];
            }

            // Decrements the count of hypers spawned, clamped so it never goes below zero.
            CashBonusManager.HypersSpawned -= 1;
            if (CashBonusManager.HypersSpawned < 0) { CashBonusManager.HypersSpawned = 0; }
        }

        public void ProcessVariablePowerUp(eBonusType lType, bool lbDropped)
        {
            // Both the gun and laser levels rise by one, and the per-player laser flag flips each
            // time.
            if (ScoreManager.mbLastPowerupWasLaser[(int)MyPlayerIndex] == true)
            {
                mnGunLevel += 1;
                mnLaserLevel += 1;
            }
            else
            {
                mnGunLevel += 1;
                mnLaserLevel += 1;
                
            }
            ScoreManager.mbLastPowerupWasLaser[(int)MyPlayerIndex] = !ScoreManager.mbLastPowerupWasLaser[(int)MyPlayerIndex];

            AudioManager.PlaySound(SoundType.pickup_powerup);
            // Only pickups that were not dropped add 25 to the rage meter.
            if (lbDropped == false) { ScoreManager.mrRageMeter[(int)MyPlayerIndex] += 25; } //dropped powerupgrades -- do not add rage
            // Levels are capped at 5 after the increase.
            if (mnGunLevel > 5) { mnGunLevel = 5; }
            if (mnLaserLevel > 5) { mnLaserLevel = 5; }
        }

        public void ProcessPowerUp(eBonusType lType)
        {
            eCharacterType leCharType = GetPilotClass();

            eBonusType leVariableTemp = lType;
            // A fireN or laserN pickup adds N to the gun or laser level; any other bonus type
            // leaves both unchanged.
            switch (leVariableTemp)
            {
                case eBonusType.fire1:
                    mnGunLevel += 1;
                    break;

                case eBonusType.fire2:
                    mnGunLevel += 2;
                    break;

                case eBonusType.fire3:
                    mnGunLevel += 3;
                    break;

                case eBonusType.laser1:
                    mnLaserLevel += 1;
                    break;

                case eBonusType.laser2:
                    mnLaserLevel += 2;
                    break;

                case eBonusType.laser3:
                    mnLaserLevel += 3;
                    break;
            }

           

            // Clamped after adding, so gun level 4 plus fire3 gives 7, which becomes 5.
            if (mnGunLevel > 5) { mnGunLevel = 5; }
            if (mnLaserLevel > 5) { mnLaserLevel = 5; }
        }

        private void bombTimer_Fire()
        {
            // Stops bombTimer when it fires.
            bombTimer.Stop();
        }

        

        public void SetInvincible(float mTime)
        {
            // Caps the duration at 3 seconds with no lower bound. The timer is overwritten rather
            // than extended, so a shorter call cuts off a longer one still running.
            if (mTime > 3) { mTime = 3; }
            mInvincibilityTimer = mTime;
            // Restarts the invincibility particle timer.
            mInvincibilityParticleTimer = 0;
        }

        public void ResetToSpawnPosition()
        {
            // Players One and Two start 75 pixels either side of the screen centre, below the
            // bottom edge by 2.5 origin heights. Players Three and Four use fixed X values at
            // mid-screen height.
            switch (MyPlayerIndex)
            {
                case PlayerIndex.One:
                    Position.X = (Config.ScreenWidth / 2) - 75;
                    Position.Y = Config.ScreenHeight + Sprite.Origin.Y * 2.5f;
                    break;

                case PlayerIndex.Two:
                    Position.X = (Config.ScreenWidth / 2) + 75;
                    Position.Y = Config.ScreenHeight + Sprite.Origin.Y * 2.5f;
                    break;

                case PlayerIndex.Three:
                    Position.X = 710;
                    Position.Y = (Config.ScreenHeight / 2) + Sprite.Origin.Y * 2.5f;
                    break;

                case PlayerIndex.Four:
                    Position.X = 860;
                    Position.Y = (Config.ScreenHeight / 2) + Sprite.Origin.Y * 2.5f;
                    break;
            }

            // Restores the configured speed, and moves the hitbox to the new position so
            // collisions match it.
            Speed = Config.ShipSpeed;
            UpdateHitBox();
        }

        public void DrawShields(SpriteBatch spriteBatch, bool lbNormal)
        {
            return;
        }

        public override void DrawFlashLight(SpriteBatch spriteBatch)
        {
            if (mbDying == true) { return; }
            // The origin (256, 720) is the bottom centre of the 512×720 source rectangle, so the
            // light extends upward from the ship.
            Microsoft.Xna.Framework.Vector2 TempOrigin = new Vector2(256, 720);
            spriteBatch.Draw(Config.FlashLight.Textures[0], Position,
                             new Nullable<Rectangle>(new Rectangle(0, 0, 512, 720)), Color.White,
                             0f, TempOrigin, 1f,
                             SpriteEffects.None, 0f);
        }
    }
}
