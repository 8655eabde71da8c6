/*
 * Gives the player ship its death reset, sprite frame choice, movement phases, hyper mode and gun
 * firing. Pilot and ship class are read from the player's inventory on every call rather than
 * cached, so SetWeapon, ProcessShieldColor and FireGun always follow the current inventory.
 * SetWeapon rebuilds the Weapon and gun damage, and is called again whenever hyper mode or stasis
 * state flips. FireGun sets mnFireLevel and mrFireAnimTimer, which ProcessSprite reads to choose
 * the flame row. CheckLevelEndThenMove runs the spawn, dying, level-end and free-flight phases in
 * that priority order, returning early from the first two.
 */
using System;
using System.Timers;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public partial class PlayerShip : Ship
    {
        /// <summary>
        /// Forces a life-loss state and rolls the player's shared ScoreManager and CashBonusManager
        /// entries back, ending with a large negative Health; it does nothing while the ship is
        /// asleep.
        /// </summary>
        public void ForceDeathForGameReset()
        {
            if (Asleep)
                return;
            int a;
            // Walks the target list backwards so that RemoveAt(a) never shifts an entry that has
            // not been visited yet, clearing this player's tag slot on each target before it is
            // dropped.
            for (a = mMissileTargetList.Count - 1; a >= 0; a--)
            {
                mMissileTargetList[a].mbTaggedByMage[(int)MyPlayerIndex] = false;
                mMissileTargetList[a].mrMageTagtimer[(int)MyPlayerIndex] = 0;
                mMissileTargetList.RemoveAt(a);
            }

            // Hands this player's hyper level back to the global spawn count, floored at 0 in case
            // other players' levels were already subtracted.
            CashBonusManager.HypersSpawned -= ScoreManager.mnHyperLevel[(int)MyPlayerIndex];
            if (CashBonusManager.HypersSpawned < 0)
                CashBonusManager.HypersSpawned = 0;
            ScoreManager.mnHyperLevel[(int)MyPlayerIndex] = 0;
            // Three separate awards of 20 rage each, for 60 in total.
            for (int i = 0; i < 3; i++)
            {
                ScoreManager.AwardRage((int)MyPlayerIndex, 20);
            }
            GameModeManager.mnHYPER_RANK_BOOST--;
            AudioManager.PlaySound(SoundType.MissileExpl);
            AudioManager.PlaySound(SoundType.MissileExpl);
            AudioManager.PlaySound(SoundType.MissileExpl);
            AudioManager.PlaySound(SoundType.MissileExpl);
            AudioManager.PlaySound(SoundType.MissileExpl);

            // In co-op the bomb capacity stays as it is; otherwise it grows by one, and either way
            // it is capped at 6.
            if (!GameModeManager.mbCoopMode)
                Player.PlayerBombCapacity[(int)MyPlayerIndex]++;

            if (Player.PlayerBombCapacity[(int)MyPlayerIndex] > 6)
                Player.PlayerBombCapacity[(int)MyPlayerIndex] = 6;
            // Starts the explosion at the ship's position, fully opaque, small and growing.
            this.mExplosionPoint = this.Position;
            mExploAlpha = 255;
            mrExploScale = 0.1f;
            mbExplosionContracting = false;

            ScoreManager.RankDown();

            this.mbDying = true;
            this.mbDeathTriggered = true;
            // The kill chain drops to a quarter and the stage counter to half, truncated: a chain
            // of 10 becomes 2 and a counter of 7 becomes 3.
            float n = (ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] / 4);
            ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] = (int)n;

            n = (ScoreManager.mnStageCounter[(int)MyPlayerIndex] / 2);
            ScoreManager.mnStageCounter[(int)MyPlayerIndex] = (int)n;

            if (ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] < 0)
                ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] = 0;
            mrLeftVibrate = 0;
            mrRightVibrate = 0;
            mrLeftVibrateTimeout = 0.1f;
            mrRightVibrateTimeout = 0.1f;

            ScoreManager.mnGemRank[(int)MyPlayerIndex]--;

            // The rank meter is shared by all players, so any player's death empties it for
            // everyone.
            ScoreManager.mnRankMeter = 0;

            if (ScoreManager.mnRankMeter < 0)
                ScoreManager.mnRankMeter = 0;

            ScoreManager.mbMaxMode[(int)MyPlayerIndex] = false;

            if (ScoreManager.mnGemRank[(int)MyPlayerIndex] < 0)
                ScoreManager.mnGemRank[(int)MyPlayerIndex] = 0;

            ScoreManager.mbLostLife[(int)MyPlayerIndex] = false;

            ScoreManager.mbHyperActivated[(int)MyPlayerIndex] = 0;

            ScoreManager.TrueReset();

            this.Health = -99999;
            return;
        }

        /// <summary>
        /// Turns mSecDir part of the way toward the unit vector pointing from lTgtPos to mSecPos,
        /// then renormalises it. With lrDivide 4 the direction moves a quarter of the remaining
        /// difference per call, so larger divisors give a slower, smoother turn; lrDivide must not
        /// be zero.
        /// </summary>
        public void SecFacePoint(Vector2 lTgtPos, float lrDivide)
        {
            Vector2 lhDir = Vector2.Normalize(mSecPos - lTgtPos);
            Vector2 lhDelta = lhDir - mSecDir;
            lhDelta /= lrDivide;
            mSecDir += lhDelta;
            mSecDir.Normalize();
        }

        /// <summary>
        /// Rebuilds shieldColor from black and adds the pilot's RGB, so a pilot without a case
        /// below leaves the shield black; alpha is left unchanged.
        /// </summary>
        public void ProcessShieldColor()
        {
            eChosenShip lhShip;
            ePilotClass lhPilot;
            lhShip = this.GetShipClass();
            lhPilot = this.GetPilotClass();
            shieldColor.R = 0;
            shieldColor.G = 0;
            shieldColor.B = 0;
            

            switch (lhPilot)
            {
                
                case ePilotClass.Grace:
                    {
                        shieldColor.R += 51;
                        shieldColor.G += 102;
                        shieldColor.B += 255;
                        break;
                    }
                case ePilotClass.Sacha:
                    {
                        shieldColor.R += 102;
                        shieldColor.G += 255;
                        shieldColor.B += 102;
                        break;
                    }
                case ePilotClass.Akane:
                    {
                        shieldColor.R += 248;
                        shieldColor.G += 51;
                        shieldColor.B += 51;
                        break;
                    }
                case ePilotClass.Valeria:
                    {
                        shieldColor.R += 127;
                        shieldColor.G += 20;
                        shieldColor.B += 127;
                        break;
                    }
            }
        }

        /// <summary>
        /// Each vibration timeout counts down by the step scaled by World.SlowMoAssist, and once it
        /// reaches zero or below, that motor's intensity is zeroed on the next call. Intensities
        /// are capped at 1, and the last-sent pair is updated only when a value changes.
        /// </summary>
        private void HandleVibrate(float lrStep)
        {
            if (this.mrLeftVibrateTimeout > 0)
                mrLeftVibrateTimeout -= lrStep * (World.SlowMoAssist);
            else
                mrLeftVibrate = 0;
            if (this.mrRightVibrateTimeout > 0)
                mrRightVibrateTimeout -= lrStep * (World.SlowMoAssist);
            else
                mrRightVibrate = 0;
            if (this.mrLeftVibrate > 1)
                mrLeftVibrate = 1f;
            if (this.mrRightVibrate > 1)
                mrRightVibrate = 1f;
            if (this.mrLeftVibrate != this.mrLastLeftVibrate || this.mrRightVibrate != this.mrLastRightVibrate)
            {
                mrLastLeftVibrate = this.mrLeftVibrate;
                mrLastRightVibrate = this.mrRightVibrate;
            }
        }

        /// <summary>
        /// Picks a target frame from 0 to 4 from the X part of DesiredDirection and moves the
        /// current frame one step toward it each animation tick, so the ship banks gradually
        /// instead of snapping.
        /// </summary>
        private void NewProcessSprite(float lrStep)
        {
            int anim = 0;
            int lnDirFrame = 0;

            int lnMinFrame = 0;
            int lnMaxFrame = 4;

            float angle = DesiredDirection.X;
            this.mrAnimTimer += lrStep;
            // Frames change only once mrAnimTimer reaches mrAnimTick; calls in between just
            // accumulate time.
            if (mrAnimTimer < mrAnimTick)
                return;
            mrAnimTimer = 0;

                // South-facing ships mirror the table. For example, X = -0.3 picks frame 3 when
                // facing south and frame 1 otherwise, and |X| below 0.25 is always the level frame
                // 2.
                if (mbSouthFacing)
                {
                    if (angle <= -0.5f)//<-45
                        lnDirFrame = 4;
                    else if (angle <= -0.25f)
                        lnDirFrame = 3;
                    else if (angle > -0.25f && angle < 0.25f)
                        lnDirFrame = 2;
                    else if (angle >= 0.5f)//>45
                        lnDirFrame = 0;
                    else if (angle >= 0.25f)
                        lnDirFrame = 1;
                }
                else
                {
                    if (angle <= -0.5f)//<-45
                        lnDirFrame = 0;
                    else if (angle <= -0.25f)
                        lnDirFrame = 1;
                    else if (angle > -0.25f && angle < 0.25f)
                        lnDirFrame = 2;
                    else if (angle >= 0.5f)//>45
                        lnDirFrame = 4;
                    else if (angle >= 0.25f)
                        lnDirFrame = 3;
                }

            // At level end the target is forced to the level frame 2.
            if (LevelManager.mbLevelEndTriggered)
                lnDirFrame = 2;
            // From frame 0 with a target of 4, the sprite shows 1, 2, 3, 4 on four successive
            // ticks.
            anim = this.Sprite.frame;
            if (anim > lnDirFrame)
                anim--;
            else
                if (anim < lnDirFrame)
                    anim++;

            if (anim < lnMinFrame)
                anim = lnMinFrame;

            if (anim > lnMaxFrame)
                anim = lnMaxFrame;
            Sprite.ForceSpecificSprite(anim);
            this.Sprite.Update(lrStep);
        }

        /// <summary>
        /// Chooses a frame as flame row plus direction column: lnFlame is mnFireLevel × 4, and the
        /// column comes from the quadrant of DesiredDirection's angle after it is folded into 0–360
        /// degrees.
        /// </summary>
        private void ProcessSprite(float lrStep)
        {
            float angle = MathHelper.ToDegrees(this.VectorToAngle(this.DesiredDirection));
            int lnDirFrame = 0;
            int lnFlame = 0;
            if (angle < 0)
                angle += 360;

            // The fire animation lasts 0.25 units of step after FireGun sets it; when the timer
            // runs out it is rearmed and the flame row drops back to 0.
            if (mrFireAnimTimer > 0)
            {
                mrFireAnimTimer -= lrStep;
            }
            else
            {
                mrFireAnimTimer = 0.25f;
                mnFireLevel = 0;
            }

            if (mnFireLevel < 0)
                mnFireLevel = 0;

            lnFlame = mnFireLevel * 4;

            // A zero direction gives column 2. Otherwise, above 315 or up to 45 degrees gives 1,
            // up to 135 gives 0, up to 225 gives 3, and the rest gives 2. For example, firing at
            // 90 degrees shows frame 4 + 0 = 4.
            if (this.DesiredDirection == Vector2.Zero)
            {
                lnDirFrame = 2;
            }
            else
                if (angle > 315 || angle <= 45)
                    lnDirFrame = 1;
                else
                    if (angle > 45 && angle <= 135)
                        lnDirFrame = 0;
                    else
                        if (angle > 135 && angle <= 225)
                            lnDirFrame = 3;
                        else
                            if (angle > 225 && angle <= 315)
                                lnDirFrame = 2;

            // Akane's slash overrides both parts and uses row 4 with the slash frame as its
            // column.
            if (mbAkaneIsSlashing && GetPilotClass() == ePilotClass.Akane)
            {
                lnFlame = 4;
                lnDirFrame = mnAkaneSlashFrame;
            }
            Sprite.ForceSpecificSprite(lnFlame + lnDirFrame);
            this.Sprite.Update(lrStep);
        }

        /// <summary>
        /// Clamps the position into a margin of 128 plus the sprite's origin on the left and right,
        /// and 72 on the top and bottom. With a 1280-wide screen and an origin X of 32, X stays
        /// between 160 and 1120.
        /// </summary>
        private void RestrictToSafeArea()
        {
            if (this.Position.X < 128 + this.Sprite.Origin.X)
                this.Position.X = (128 + this.Sprite.Origin.X);
            else
                if (this.Position.X > Config.ScreenWidth - 128 - this.Sprite.Origin.X)
                    this.Position.X = Config.ScreenWidth - 128 - this.Sprite.Origin.X;
            if (this.Position.Y < 72)
                this.Position.Y = 72;
            else
                if (this.Position.Y > Config.ScreenHeight - 72)
                    this.Position.Y = Config.ScreenHeight - 72;
        }

        /// <summary>
        /// Moves the ship according to its phase, checked in order: spawning, dying, level end,
        /// then normal control. The spawn and dying branches return early, so mbFireWasPressed is
        /// updated only on the level-end and normal paths.
        /// </summary>
        private void CheckLevelEndThenMove()
        {
            ePilotClass lhPilotClass;
            Vector2 lhDest = Vector2.Zero;
            lhPilotClass = Player.Players[(int)MyPlayerIndex].Inventory.mPilotClass;
            if (mbSpawning)
            {
                mbEjected = false;

                if (GameModeManager.mbBossAttack)
                    this.mbDeathModeHyperUsed = false;

                // While spawning, the ship flies up at speed 6 through the bottom quarter of the
                // screen, with a 3-second invincibility renewed every frame. Once above that band,
                // speed returns to Config.ShipSpeed, spawning ends and a 6-second invincibility
                // starts.
                if (this.Position.Y > Config.ScreenHeight - Config.ScreenHeight / 4)
                {
                    // The deploy voice plays once, when the ship first rises past the screen
                    // height minus its origin Y. If that happens in the first second of a level, a
                    // positive stage counter is also zeroed.
                    if (!this.mbDeployAnnounced && Position.Y < Config.ScreenHeight - Sprite.Origin.Y)
                    {
                        AudioManager.PlayCharacterVoice(lhPilotClass, eVoiceLine.Deploy);
                        this.mbDeployAnnounced = true;
                        if ((LevelManager.mrLevelTimer < 1) &&
                            (ScoreManager.mnStageCounter[(int)this.MyPlayerIndex] > 0))
                        {
                            ScoreManager.mnStageCounter[(int)this.MyPlayerIndex] = 0;

                            if (ScoreManager.mnStageCounter[(int)this.MyPlayerIndex] < 0)
                                ScoreManager.mnStageCounter[(int)this.MyPlayerIndex] = 0;
                        }
                    }

                    DesiredDirection = new Vector2(0, -1);
                    Speed = 6;
                    this.Move(DesiredDirection * Speed);
                    this.SetInvincible(3f);
                    return;
                }
                else
                {
                    Speed = Config.ShipSpeed;
                    mbSpawning = false;
                    this.SetInvincible(6f);
                }
            }

            // A dying ship drifts down at speed 6, shrinking by 0.005 per frame while its scale is
            // positive and spinning 0.04 more per frame, and takes no input.
            if (this.mbDying)
            {
                ScoreManager.mnBossHits[(int)this.MyPlayerIndex] = 0;
                DesiredDirection = new Vector2(0, 1);
                this.Speed = 6;

                if (Sprite.mrScale > 0)
                    Sprite.mrScale -= 0.005f;
                Sprite.mrAdditionalRotation += 0.04f;
                Move(DesiredDirection * Speed);
                return;
            }

            if (LevelManager.mbLevelEndTriggered)
            {
                // After 10 units of level-end time, and only once the stage counter is zero or
                // below, the ship flies upward, gaining 0.1 speed every frame.
                if (LevelManager.mrLevelEndTimer >= 10 && ScoreManager.mnStageCounter[(int)this.MyPlayerIndex] <= 0)
                {
                    DesiredDirection = new Vector2(0, -1);
                    Speed += 0.1f;
                    Move(DesiredDirection * Speed);
                }
                else
                {
                    // Otherwise each player heads to its own slot 78 above the bottom edge:
                    // players One and Two sit 128 left and right of centre, Three and Four sit 256
                    // left and right. Movement at speed 14 stops once within 24 units of the slot.
                    lhDest = Vector2.Zero;
                    if (MyPlayerIndex == PlayerIndex.One)
                    {
                        lhDest = new Vector2(Config.ScreenWidth / 2 - 128, Config.ScreenHeight - 78);
                        DesiredDirection = Vector2.Normalize(lhDest - Position);
                    }
                    if (MyPlayerIndex == PlayerIndex.Two)
                    {
                        lhDest = new Vector2(Config.ScreenWidth / 2 + 128, Config.ScreenHeight - 78);
                        DesiredDirection = Vector2.Normalize(lhDest - Position);
                    }
                    if (MyPlayerIndex == PlayerIndex.Three)
                    {
                        lhDest = new Vector2(Config.ScreenWidth / 2 - 256, Config.ScreenHeight - 78);
                        DesiredDirection = Vector2.Normalize(lhDest - Position);
                    }
                    if (MyPlayerIndex == PlayerIndex.Four)
                    {
                        lhDest = new Vector2(Config.ScreenWidth / 2 + 256, Config.ScreenHeight - 78);
                        DesiredDirection = Vector2.Normalize(lhDest - Position);
                    }
                    float lrDist = Vector2.Distance(lhDest, Position);
                    if (lrDist > 24)
                    {
                        Speed = 14;
                        Move(DesiredDirection * Speed);
                    }
                }
            }
            else
            {
                // Normal flight normalises the input so diagonals are no faster than straight
                // moves; a zero vector is left alone.
                if (DesiredDirection != Vector2.Zero)
                    DesiredDirection.Normalize();
                Move(DesiredDirection * Speed);
            }
            mbFireWasPressed = mbFirePressed;
            
        }

        /// <summary>
        /// Counts mLaserFireTimer down in seconds scaled by Game1.timeStep × 60, and also by
        /// World.StasisFactor while a stasis cycle runs. mbTimeWarpCompensate makes SetWeapon run
        /// once on entering stasis and once on leaving, not every frame.
        /// </summary>
        private void HandleTimeWarpEffects(GameTime gameTime)
        {
            if (World.StasisCycle > 0)
            {
                if (mLaserFireTimer > 0)
                    mLaserFireTimer -= (float)(gameTime.ElapsedGameTime.TotalSeconds)*(Game1.timeStep * 60f) * World.StasisFactor;
                if (mbTimeWarpCompensate == false)
                {
                    mbTimeWarpCompensate = true;
                    this.SetWeapon(this);
                }
            }
            else
            {
                if(mLaserFireTimer >0)
                mLaserFireTimer -= (float)(gameTime.ElapsedGameTime.TotalSeconds) * (Game1.timeStep * 60f);
                
                if (mbTimeWarpCompensate == true)
                {
                    mbTimeWarpCompensate = false;
                    this.SetWeapon(this);
                }
            }
        }

        /// <summary>
        /// The main hitbox ends up 4 × 4 centred on the position and raised 2 units. The second
        /// hitbox is the size of the sprite origin, centred on the ship, and the reticle rectangle
        /// is 64 × 64 around mReticlePos.
        /// </summary>
        public void UpdateHitBox()
        {
                this.Hitbox.Width = 8;
                this.Hitbox.Height = 8;
                this.Hitbox.Width = 4;
                this.Hitbox.Height = 4;
                mHitboxGlow.mrScale = 0.5f;
            this.Hitbox.X = (int)Position.X - (Hitbox.Width / 2);
            this.Hitbox.Y = (int)Position.Y - (Hitbox.Height / 2);
            this.Hitbox.Y -= 2;
            secHitbox.X = (int)Position.X - (int)(Sprite.Origin.X / 2);
            secHitbox.Y = (int)Position.Y - (int)(Sprite.Origin.Y/ 2);
            secHitbox.Width = (int)Sprite.Origin.X;
            secHitbox.Height = (int)Sprite.Origin.Y;
            mReticleRect.X = (int)mReticlePos.X - 32;
            mReticleRect.Y = (int)mReticlePos.Y - 32;
            mReticleRect.Width = 64;
            mReticleRect.Height = 64;
            return;
        }

        /// <summary>
        /// Rebuilds the ship's weapon from facing, hyper state, ship class, pilot and levels. It is
        /// called again whenever any of these change, so every value it sets is recomputed from
        /// scratch.
        /// </summary>
        public void SetWeapon(PlayerShip mShip)
        {
            if (this.mbSouthFacing)
            {
                mShotDirection = new Vector2(0f, 1f);
            }
            else
            {
                mShotDirection = new Vector2(0f, -1f);
            }
            float rate = 0.1f;
            int reload = 3;
            mBaseGunDamage = 0;
            mBaseLaserDamage = 0;
            // For example, laser level 2 gives 4 + 4 = 8 rockets.
            mnRocketCapacity = 4 + (2 * this.mnLaserLevel);
            eChosenShip lhShipClass = GetShipClass();
            ePilotClass lhPilotClass = GetPilotClass();
            if (mbHyperMode)
            {
                rate = 0.05f;
                reload = 5;
            }
            if (mbHyperMode)
                rate = 0.1f;
            else
                if (lhShipClass == eChosenShip.type1)
                {
                    rate = 0.0001f;
                }
                else
                    if (lhShipClass == eChosenShip.type2)
                    {
                        rate = 0.075f - (float)(0.003f * mnGunLevel);
                    }


            // Each of the four pilots adds 2 gun damage and 2.25 laser damage to the zeroed base,
            // so every pilot ends with the same base values.
            if (lhPilotClass == ePilotClass.Sacha)
            {
                if (lhShipClass == eChosenShip.gundam)
                    rate = 0.0000001f;
                mBaseGunDamage += 2;
                mBaseLaserDamage += 2.25f;
            }
            else
                if (lhPilotClass == ePilotClass.Grace)
                {
                    rate -= 0.025f;
                    mBaseGunDamage += 2;
                    mBaseLaserDamage += 2.25f;
                }
                else
                    if (lhPilotClass == ePilotClass.Akane)
                    {
                        rate = 0.0000001f;
                        mBaseGunDamage += 2;
                        mBaseLaserDamage += 2.25f;
                    }
                    else
                        if (lhPilotClass == ePilotClass.Valeria)
                        {
                            mBaseGunDamage += 2;
                            mBaseLaserDamage += 2.25f;
                        }

            if (mbDarkCore)
            {
                mGunSheet = eProjectileSprite.plrgun2;
            }
            else
            {
                mGunSheet = eProjectileSprite.plrgun1;
            }

            if (rate < 0.025f)
                rate = 0.025f;
            // Whatever the class and pilot branches computed, the burst is built with rate 0.05
            // and reload 2; those branches only affect the damage and gun sheet values.
            rate = 0.05f;
            reload = 2;

            Weapon = new WeaponBurst(this, rate, reload);
            // Gun damage is the base less 0.5 divided by gun level: at level 2 it is 2 − 0.25 =
            // 1.75, and at level 1 it is 1.5.
            float lrGunPenalty = (0.5f / mnGunLevel);
            mGunDamage = mBaseGunDamage - lrGunPenalty;

        }

        /// <summary>
        /// Starts hyper mode by spending one bomb. It refuses while the ship is dying, already in
        /// hyper, out of bombs or while a deflect is running, and it sets that deflect flag itself,
        /// so a second call is blocked until the flag is cleared.
        /// </summary>
        public void ActivateHyper()
        {
            if (mbDying || mbDeathTriggered)
                return;
            if (mbHyperMode)
                return;
            if (Player.PlayerBombCount[(int)MyPlayerIndex] <= 0)
                return;
            if (mbDeflectActive)
                return;
            Player.PlayerBombCount[(int)MyPlayerIndex]--;
            World.mrBulletBreakLinePos = 730;
            World.RepulsionTimer = 1.50f;
            this.mrDeflectScale = 0;
            this.mrDeflectAngle = 0;
            // The deflect spin is allowed to run to 1440 degrees, four full turns, starting from
            // zero scale and angle.
            this.mrDeflectMaxAngle = 10 * 144;
            this.mbDeflectActive = true;

            int i;
            // Every projectile not tagged as a player's is reassigned to this player's index, so
            // credit for what the repulsion does goes to the activator.
            for (i = 0; i < ProjectileObjManager.ActiveProjectiles.Count; i++)
            {
                if (!ProjectileObjManager.ActiveProjectiles[i].TaggedAsPlayer)
                    ProjectileObjManager.ActiveProjectiles[i].myPlayerIndex = this.MyPlayerIndex;
            }

            ScoreManager.mbHyperActivated[(int)MyPlayerIndex]++;
            mbHyperMode = true;
            mrHyperEnergy = 0;
            ParticleObjManager.DoRing(Position, 255, 0, 255);
            // Rebuilds the weapon now that mbHyperMode is set.
            SetWeapon(this);
        }

        /// <summary>
        /// Ends hyper mode, rebuilds the weapon, and marks the end with a ring in the pilot's
        /// shield colour rather than the magenta used on activation.
        /// </summary>
        public void DeactivateHyper()
        {
            mbHyperMode = false;
            SetWeapon(this);
                ParticleObjManager.DoRing(Position, shieldColor.R, shieldColor.G, shieldColor.B);
        }

        /// <summary>
        /// Reads the ship class from this player's inventory on each call, so an inventory change
        /// takes effect at once.
        /// </summary>
        public eChosenShip GetShipClass()
        {
            return (eChosenShip)(Player.Players[(int)MyPlayerIndex].Inventory.mShipClass);
        }

        public ePilotClass GetPilotClass()
        {
            return (ePilotClass)(Player.Players[(int)MyPlayerIndex].Inventory.mPilotClass);
        }

        public void SetSpriteSheetByClass()
        {
            eChosenShip lhShip = GetShipClass();
            ePilotClass lhShipPilot = GetPilotClass();
        }

        #region WEAPON SYSTEM

        public void RankUpEffect()
        {

        }

        #region GUN
        /// <summary>
        /// Fires one volley: it updates heat, rank multiplier and the fire animation, then sends
        /// the shot to hyper fire or to the routine for the ship class, and for the gundam class to
        /// the pilot.
        /// </summary>
        public void FireGun(Vector2 direction, Vector2 position)
        {
            // The gun timer wraps to 0 once past its reset value; this happens even while dying.
            if (mrGunFireTimer > mrGunFireReset)
                this.mrGunFireTimer = 0;
            if (mbDying)
                return;
            if (mbDeathTriggered)
                return;

            ePilotClass lhPilot = GetPilotClass();
            eChosenShip lhShip = GetShipClass();
            mrGunHeatCoolDown = 0.25f;
            mrLaserHeatCoolDown = 0;
            mrGunHeat += 1;
            // Laser heat above 25 is converted into one rank multiplier step, capped at 10, with a
            // 2.5 cooldown before the rank decays.
            if (mrLaserHeat > 25)
            {
                mrLaserHeat = 0;
                mnRankMultiplier += 1;
                this.mrRankCoolDown = 2.5f;
            }

            if (mnRankMultiplier > 10)
                mnRankMultiplier = 10;
            // These drive ProcessSprite's flame row for the next 0.25 of step.
            mnFireLevel = 1;
            mrFireAnimTimer = 0.25f;

            // Hyper fire replaces the class-specific pattern entirely.
            if (mbHyperMode)
            {
                HYPERGun(direction, position);
                return;
            }
            switch (lhShip)
            {
                case eChosenShip.type1:
                    {
                        NARROW_SHOT(mnGunLevel);
                        break;
                    }
                case eChosenShip.type2:
                    {
                        WIDE_GUN(direction, position, mnGunLevel);
                        break;
                    }
                case eChosenShip.gundam:
                    {
                        switch (lhPilot)
                        {
                            case ePilotClass.Sacha:
                                {
                                    this.mrSaschaLaserTimeout = 0.05f;
                                    mMaxBeamLength = 720;
                                    BULLET_SASHA(mnGunLevel);
                                    BEAM_LASER();
                                    break;
                                }
                            case ePilotClass.Akane:
                                {
                                    // Akane's gundam fires nothing here; it only flags the slash,
                                    // which ProcessSprite turns into slash frames.
                                    mbAkaneIsSlashing = true;
                                    break;
                                }
                            case ePilotClass.Grace:
                                {
                                    BULLET_LASER(mnGunLevel);
                                    break;
                                }
                            case ePilotClass.Valeria:
                                {
                                    BULLET_LASER(mnGunLevel);
                                    break;
                                }

                        }
                        break;
                    }
            }
        }
        #endregion
        #region OPTION

        /// <summary>
        /// Fires one shot from the first option along mrOptionAngle, only while mbDoSpecialShot is
        /// set. The start is jittered sideways by rnd.Next(-5, 5), which gives −5 to 4, and the
        /// glow grows with damage × laser level: damage 1 at laser level 3 gives a scale of 5.
        /// </summary>
        public void FireOption()
        {
            if (!this.mbDoSpecialShot)
                return;
            ProjectileObj bullet;
            Vector2 dir = AngleToVector(MathHelper.ToRadians(mrOptionAngle));
            int variance = rnd.Next(-5, 5);
            Vector2 lhPosition = mOptionPos;
            lhPosition.X += variance;
            bullet = ProjectileObjManager.DoProjectile(eProjectileSprite.bluecircleanim1, lhPosition, dir, Config.PlayerBulletSpeed, mrOptionBaseDamage,
                Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.Enemy128, -1);
            bullet.mbHasAdditiveGlow = true;
            bullet.mbSpecialBullet = true;
            bullet.mbHasOptionTarget = true;
            bullet.mOptionGlowScale = 2f + (mrOptionBaseDamage * this.mnLaserLevel);
            bullet.mcRed = this.shieldColor.R;
            bullet.mcGreen = this.shieldColor.G;
            bullet.mcBlue = this.shieldColor.B;
            bullet.spriteRot = MathHelper.ToRadians(this.mrOptionAngle);

            // The homing target is 8000 units straight above the ship, shifted 5 to the right only
            // when the angle is exactly 90.
            if (this.mrOptionAngle == 90)
                bullet.OptionTarget = Position + new Vector2(5, -8000);
            else
                bullet.OptionTarget = Position + new Vector2(0, -8000);
        }

        /// <summary>
        /// Same as FireOption for the second option, except that south-facing ships aim the target
        /// 8000 units below. There the 5-unit shift applies at −90 or 270 degrees.
        /// </summary>
        public void FireOption2()
        {
            if (!this.mbDoSpecialShot)
                return;
            ProjectileObj bullet;
            Vector2 dir = AngleToVector(MathHelper.ToRadians(mrOption2Angle));
            int variance = rnd.Next(-5, 5);
            Vector2 lhPosition = mOption2Pos;
            lhPosition.X += variance;
            bullet = ProjectileObjManager.DoProjectile(eProjectileSprite.bluecircleanim1, lhPosition, dir, Config.PlayerBulletSpeed, mrOptionBaseDamage,
                Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.Enemy128, -1);
            bullet.mbHasAdditiveGlow = true;
            bullet.mbSpecialBullet = true;
            bullet.mbHasOptionTarget = true;
            bullet.mOptionGlowScale = 2f + (mrOptionBaseDamage * this.mnLaserLevel);
            bullet.mcRed = this.shieldColor.R;
            bullet.mcGreen = this.shieldColor.G;
            bullet.mcBlue = this.shieldColor.B;

            bullet.spriteRot = MathHelper.ToRadians(this.mrOption2Angle);

            if (mbSouthFacing)
            {
                if (mrOption2Angle == -90 || mrOption2Angle == 270)
                    bullet.OptionTarget = Position + new Vector2(5, 8000);
                else
                    bullet.OptionTarget = Position + new Vector2(0, 8000);
            }
            else
            {
                if (mrOption2Angle == 90)
                    bullet.OptionTarget = Position + new Vector2(5, -8000);
                else
                    bullet.OptionTarget = Position + new Vector2(0, -8000);
            }
        }

        public void CalculateRayDimensions()
        {
        }

        /// <summary>
        /// Fires two mirrored pairs of bullets at the left and right variable gun angles, at most
        /// once per shot interval. The interval is 0.05 − 0.015 × power, 0.015 less for Grace, with
        /// a floor of 0.005. Power 2 gives 0.02, or 0.005 for Grace, and power 3 or more always
        /// hits the floor.
        /// </summary>
        public void BULLET_LASER_VARIABLE(int lnPOWER)
        {
            float lrLast = 0;
            
            float lrShotStep = 0.05f -(0.015f*lnPOWER);
            ePilotClass lhPilotClass = GetPilotClass();
            if (lhPilotClass == ePilotClass.Grace)
                lrShotStep -= 0.015f;
            if (lrShotStep < 0.005f)
                lrShotStep = 0.005f;
            // The interval is measured in Game1.trueTimeStep, and the accumulator is reset to 0
            // rather than reduced, so leftover time is dropped.
            mBulletLaserShotTime += Game1.trueTimeStep;
            if (mBulletLaserShotTime < lrShotStep)
                return;
            mBulletLaserShotTime = 0;
            float lrSpacing = mSachaLaserXOffset;
            AudioManager.PlaySound(SoundType.PlayerShot);
            
                // Left and right mirror each other through opposite spacing signs; each side is
                // fired once with the last flag true and once with it false.
                PlayerBullet(mrLeftVariableGunAngle, lrSpacing, lrLast + 32, 1, false, true);
            
            
                PlayerBullet(mrRightVariableGunAngle, -lrSpacing, lrLast + 32, 1, false, true);

            
                PlayerBullet(mrLeftVariableGunAngle, lrSpacing, lrLast + 32, 1, false, false);
            
            
                PlayerBullet(mrRightVariableGunAngle, -lrSpacing, lrLast + 32, 1, false, false);

            
        }

        /// <summary>
        /// Advances the shot angle by 3 degrees per 60 Hz frame, scaled by trueTimeStep so the
        /// speed does not depend on frame rate, and wraps it once above 360.
        /// </summary>
        public void IncrementAkaneAngle()
        {
            mrAkaneShotAngle += 3f*Game1.trueTimeStep*60f;
            if (mrAkaneShotAngle > 360)
                mrAkaneShotAngle -= 360;
        }

        public void ResetAkaneAngle()
        {
            mrAkaneShotAngle = 0;
        }

        /// <summary>
        /// Fires Akane's clone spread, only for Akane with a clone set. mnAkaneShotDelay lets one
        /// call in three fire: a firing call sets it to 2, and the next two calls count it down and
        /// return.
        /// </summary>
        public void AKANE_CLONE_GUN(int lnPOWER)
        {
            ePilotClass lhPilotClass = GetPilotClass();
            if (lhPilotClass != ePilotClass.Akane)
                return;
            if (!this.mbAkaneCloneSet)
                return;
            if (this.mnAkaneShotDelay > 0)
            {
                this.mnAkaneShotDelay--;
                return;
            }
            this.mnAkaneShotDelay = 2;
            this.FireOption();
            this.FireOption2();
            float lrStartAngle = -90;

            AudioManager.PlaySound(SoundType.PlayerShot);

            int lnSprMax = lnPOWER + 1;
            if (lnSprMax > 4)
                lnSprMax = 4;
            if (lnSprMax < 1)
                lnSprMax = 1;

            // Above power 0 a centre bullet is added, straight along −90 degrees.
            if (lnPOWER > 0)
            {
                AkaneCloneBullet(lrStartAngle, 0, 0, 1, false, true);
            }
            float lrOffsetIncrement = 15;
            float lrShotSpacing = 0;
            // Power + 1 mirrored pairs are fired. Pair n is offset 15 + n + 5 × mnNumBullets to
            // each side and spaced n × 15. With power 1 and mnNumBullets 0, the pairs sit at ±15
            // with spacing 0 and ±16 with spacing 15.
            for (int lnMax = 0; lnMax < lnPOWER + 1; lnMax++)
            {
                lrOffsetIncrement = 15 + (lnMax + (5 * this.mnNumBullets));
                 lrShotSpacing = lnMax * 15;
                    this.AkaneCloneBullet(lrStartAngle, -lrOffsetIncrement, lrShotSpacing, 2, false, true);
                    this.AkaneCloneBullet(lrStartAngle, lrOffsetIncrement, lrShotSpacing, 2, false, true);
            }
            // mnNumBullets grows by one per volley, so each volley's side offsets are 5 wider than
            // the last.
            mnNumBullets++;
        }
        #endregion

        #endregion
    }
}
