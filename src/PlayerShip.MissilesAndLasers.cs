/*
 * Adds the player ship's missile and beam weapons. The missile lock path is MissileLockon, which
 * calls HarvestInvalidTargets and then CheckLock to keep mMissileTargetList in step with the
 * per-player tag flags on enemies; ReleaseMissiles then fires two homing projectiles per entry and
 * empties the list. ReleaseAutoMissiles fires a fixed untargeted spread and does not use the list.
 * The beam routines march a square hitbox outward in fixed steps, calling CheckBeamHit at each
 * step. They store the stopping point in mBeamTip or mBeamTipPos and update mMaxBeamLength, which
 * carries over between calls and which DrawNewStripLaser reads together with mBeamHitBox to size
 * the drawn strip.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Chronoblast
{
    public partial class PlayerShip : Ship
    {
        /// <summary>
        /// Drops locks this player can no longer keep: sleeping enemies and enemies farther than
        /// lrRange from the ship. Each dropped enemy has its per-player tag flag and timer cleared,
        /// so it can be locked again later by CheckLock.
        /// </summary>
        public void HarvestInvalidTargets(float lrRange)
        {
            bool removeThisTarget = false;

            // Walks from the end so that RemoveAt(i) only shifts entries that have already been
            // visited; a forward loop would skip the entry after each removal.
            for (int i = mMissileTargetList.Count - 1; i >= 0; i--)
            {
                removeThisTarget = false;

                if (mMissileTargetList[i].Asleep == true)
                {
                    removeThisTarget = true;                
                }
                else if (Vector2.Distance(mMissileTargetList[i].mPosition, Position) > lrRange)
                {                   
                    // Strictly greater than lrRange, matching CheckLock's inclusive test, so an
                    // enemy at exactly the range is both lockable and kept.
                    removeThisTarget = true;
                }

                // remove from list
                if (removeThisTarget == true)
                {
                    // Tag state is stored per player, indexed by MyPlayerIndex, so clearing this
                    // slot leaves any other player's lock on the same enemy untouched.
                    mMissileTargetList[i].mbTaggedByMage[(int)MyPlayerIndex] = false;
                    mMissileTargetList[i].mrMageTagtimer[(int)MyPlayerIndex] = 0;
                      mMissileTargetList.RemoveAt(i);
                }

            }
       }

        /// <summary>
        /// Tries to lock the enemy at lnIndex in EnemyObjManager.ActiveEnemies, which must be a
        /// valid index. Returns false if that enemy is already in the list (compared by reference)
        /// or is out of range. Otherwise it plays the lock sound, adds the enemy, sets this
        /// player's tag flag, restarts its tag timer and returns true.
        /// </summary>
        public bool CheckLock(int lnIndex, float lrRange)
        {
            // ignore targets that are already locked on
            for (int i = 0; i < mMissileTargetList.Count; i++)
            {
                // Reference comparison, so the same enemy object can never appear twice in
                // mMissileTargetList through this method.
                if (mMissileTargetList[i] == EnemyObjManager.ActiveEnemies[lnIndex])
                    return false;
            }

            // Inclusive range test; with the 256 used by MissileLockon, an enemy 256 px away locks
            // and one 257 px away does not.
            if (Vector2.Distance(EnemyObjManager.ActiveEnemies[lnIndex].mPosition, Position) <= lrRange)
            {
                AudioManager.PlaySound(SoundType.MissileLock);

                mMissileTargetList.Add(EnemyObjManager.ActiveEnemies[lnIndex]);
                EnemyObjManager.ActiveEnemies[lnIndex].mbTaggedByMage[(int)MyPlayerIndex] = true;
                EnemyObjManager.ActiveEnemies[lnIndex].mrMageTagtimer[(int)MyPlayerIndex] = 0;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Runs one lock-on step per call. It prunes invalid targets first, stops if the list is
        /// already at mnRocketCapacity, and otherwise locks at most one new enemy: the first
        /// eligible one in ActiveEnemies order. Filling a capacity of 4 from empty therefore takes
        /// at least four calls.
        /// </summary>
        public void MissileLockon(float lrStep)
        {                
            bool lbLocked = false;
            float lrRange = 256;

            // Pruning runs before the capacity check, so slots held by sleeping or distant enemies
            // are freed within the same call.
            HarvestInvalidTargets(lrRange);
            
            // Uses >= so this path never grows the list past mnRocketCapacity.
            if (mMissileTargetList.Count >= mnRocketCapacity) return;
            
            // add
            for (int i = 0; i < EnemyObjManager.ActiveEnemies.Count; i++)
            {            
                    // CheckLock returns true only when it added a target, and the return below
                    // ends the call, which limits each call to one new lock.
                    lbLocked = CheckLock(i, lrRange);
                
                if (lbLocked == true)
                    return;
            }

        }

        /// <summary>
        /// Fires a fixed spread of six mirrored pairs (12 projectiles) from the ship's position,
        /// but only if this player's shield energy in ScoreManager is at least 100. The projectiles
        /// have no target, use the MAGEROCKET behaviour, are not drawn but carry a forced additive
        /// glow of scale 2, and are tinted with shieldColor. The missile explosion sound plays once
        /// after the spread.
        /// </summary>
        public void ReleaseAutoMissiles()
        {
            if (ScoreManager.mrShieldEnergy[(int)MyPlayerIndex] < 100)
                return;

            mrShieldDamageTimer = mrShieldDamageMax;

            float lrSpeed;
            float lrBaseAngle = 90;
            float lrAngleStep = 25;
            float lrSeekerRange = 64;
            float lrBulletScale = 32;
            float lrGlowScale = 0.75f;
            float lrShootAngle = 0;

            mLaserProjSprite = eProjectileSprite.plrgun1;

            Vector2 lDir;

            eProjectileBehaviour leBehaviour = eProjectileBehaviour.MAGEROCKET;

            ePilotClass lePilot = GetPilotClass();

            lrSpeed = 150;

            ProjectileObj lProj;

            int n = 1;

            // Pair i is fired at (90 - 5 - 25i) and (90 + 5 + 25i) degrees. For example, i = 0
            // gives 85 and 95, and i = 5 gives -40 and 220.
            for (int i = 0; i < 6; i++)
            {
                // n is rebuilt from i on every pass, so the scale divisor is always i + 1; the n++
                // at the end of the loop does not carry into the next pass.
                n = i + 1;

                lrGlowScale = 2f;
                lrShootAngle = MathHelper.ToRadians(lrBaseAngle - 5 - lrAngleStep * i);
                lDir = AngleToVector(lrShootAngle);
                // The scale shrinks with each pair: 32/1 = 32 for the innermost pair, down to 32/6
                // ≈ 5.33 for the outermost.
                lProj = ProjectileObjManager.DoPlayerProj(mLaserProjSprite, this.Position, lDir, lrBulletScale / n, lrSpeed, Config.nulltexture, false, MyPlayerIndex, true, leBehaviour, 0, eHitBoxName.SachaLASER, -1);
                lProj.mbHasAdditiveGlow = true;
                lProj.mrAdditiveGlowScale = lrGlowScale;
                lProj.mrMageRocket_HomeAfter = lrSeekerRange;
                lProj.mbNoDraw = true;
                lProj.mbSpecialBullet = true;
                lProj.mbFullWhite = false;
                lProj.mbForceGlow = true;
                lProj.mcRed = shieldColor.R;
                lProj.mcGreen = shieldColor.G;
                lProj.mcBlue = shieldColor.B;
                // Unlike ReleaseMissiles, these projectiles are given no target.
                lProj.mTarget = null;

                lrShootAngle = MathHelper.ToRadians(lrBaseAngle + 5 + lrAngleStep * i);
                lDir = AngleToVector(lrShootAngle);
                lProj = ProjectileObjManager.DoPlayerProj(mLaserProjSprite, this.Position, lDir, lrBulletScale / n, lrSpeed, Config.nulltexture, false, MyPlayerIndex, true, leBehaviour, 0, eHitBoxName.SachaLASER, -1);
                lProj.mbHasAdditiveGlow = true;
                lProj.mrAdditiveGlowScale = lrGlowScale;
                lProj.mrMageRocket_HomeAfter = lrSeekerRange;
                lProj.mbNoDraw = true;
                lProj.mbSpecialBullet = true;
                lProj.mbFullWhite = false;
                lProj.mcRed = shieldColor.R;
                lProj.mcGreen = shieldColor.G;
                lProj.mcBlue = shieldColor.B;
                lProj.mTarget = null;

                // Counted once per pair, so each call adds 6 to mMissileSoundCount.
                mMissileSoundCount++;
                n++;
            }

             AudioManager.PlaySound(SoundType.MissileExpl);

            return;
        }

        /// <summary>
        /// Fires two projectiles for every locked target, both aimed at that target through
        /// mTarget, then untags and empties mMissileTargetList. With no locks, nothing is fired but
        /// the cleanup still runs. Speed is 15 for the Sacha pilot and 10 otherwise; scale starts
        /// at 16 and the tint is fixed rather than taken from shieldColor.
        /// </summary>
        public void ReleaseMissiles()
        {                        
            float lrSpeed;
            float lrBaseAngle = 90;
            float lrAngleStep = 25;
            float lrSeekerRange = 64;
            float lrBulletScale = 16;
            float lrGlowScale = 0.75f;
            float lrShootAngle = 0;

            mLaserProjSprite = eProjectileSprite.plrgun1;

            Vector2 lDir;

            eProjectileBehaviour leBehaviour = eProjectileBehaviour.MAGEROCKET;

            ePilotClass lePilot = GetPilotClass();

            // The pilot class is the only input that changes the launch speed.
            if (lePilot == ePilotClass.Sacha)
                lrSpeed = 15;
            else
                lrSpeed = 10;

            ProjectileObj lProj;

            int n = 1;

            // now release rockets, these will work off the target list            
            for (int i = 0; i < mMissileTargetList.Count; i++)
            {
                n = i + 1;

                lrGlowScale = 0.25f;
                // Same fan as ReleaseAutoMissiles: target i gets a pair at 90 ∓ (5 + 25i) degrees,
                // so three targets give 85/95, 60/120 and 35/145.
                lrShootAngle = MathHelper.ToRadians(lrBaseAngle - 5 - lrAngleStep * i);
                lDir = AngleToVector(lrShootAngle);
                // The scale 16/(i+1) gives 16, 8 and 5.33 for the first three targets.
                lProj = ProjectileObjManager.DoPlayerProj(mLaserProjSprite, this.Position, lDir, lrBulletScale / n, lrSpeed, Config.nulltexture, false, MyPlayerIndex, true, leBehaviour, 0, eHitBoxName.SachaLASER, -1);
                lProj.mbHasAdditiveGlow = true;
                lProj.mrAdditiveGlowScale = lrGlowScale;
                lProj.mrMageRocket_HomeAfter = lrSeekerRange;
                lProj.mbNoDraw = false;
                lProj.mbSpecialBullet = true;
                lProj.mbFullWhite = true;
                lProj.mbForceGlow = true;
                lProj.mcRed = 255;
                lProj.mcGreen = 153;
                lProj.mcBlue = 51;

                // Both projectiles in the pair are given the same target, mMissileTargetList[i].
                lProj.mTarget = mMissileTargetList[i];

                lrShootAngle = MathHelper.ToRadians(lrBaseAngle + 5 + lrAngleStep * i);
                lDir = AngleToVector(lrShootAngle);
                lProj = ProjectileObjManager.DoPlayerProj(mLaserProjSprite, this.Position, lDir, lrBulletScale / n, lrSpeed, Config.nulltexture, false, MyPlayerIndex, true, leBehaviour, 0, eHitBoxName.SachaLASER, -1);
                lProj.mbHasAdditiveGlow = true;
                lProj.mrAdditiveGlowScale = lrGlowScale;
                lProj.mrMageRocket_HomeAfter = lrSeekerRange;
                lProj.mbNoDraw = false;
                lProj.mbSpecialBullet = true;
                lProj.mbFullWhite = true;
                lProj.mbForceGlow = true;
                lProj.mcRed = 255;
                lProj.mcGreen = 153;
                lProj.mcBlue = 51;
                lProj.mTarget = mMissileTargetList[i];

                // One count per pair, so mMissileSoundCount grows by the number of targets.
                mMissileSoundCount++;
                n++;

            }

            // Clears this player's tag flag on every target before removing it, so those enemies
            // can be locked again after the volley.
            for (int i = mMissileTargetList.Count - 1; i >= 0; i--)
            {
                mMissileTargetList[i].mbTaggedByMage[(int)MyPlayerIndex] = false;
                mMissileTargetList.RemoveAt(i); 
            }

            mMissileTargetList.Clear();

            return;
        }
        
        /// <summary>
        /// Fires the hyper beam at most once each time the accumulator reaches 1. Game1.timeStep *
        /// 60 is added on each call; for example, 0.5 per call means firing on every second call.
        /// After the accumulator fires, it needs hyper mode on, the stage intro finished and
        /// mLaserFireTimer at or below zero. It then spawns one FIXEDBEAM projectile 32 px above
        /// the ship and builds up the left-side vibration.
        /// </summary>
        public void ArcadeHYPERLaser()
        {

            mrTimeStepFix += Game1.timeStep * 60.0f;

            // make it fire every frame
            if (mrTimeStepFix < 1)
                return;

            // Reset to 0 rather than reduced by 1, so any excess above 1 is not carried into the
            // next call.
            mrTimeStepFix = 0;

            if (mbHyperMode == false)
                return;

            // Played before the intro and fire-timer checks, so the sound plays whenever hyper
            // mode is on and the accumulator fires, even when no projectile is spawned.
            AudioManager.PlaySound(SoundType.PlayerLaser);

            // dont allow immediately upon starting a stage
            if (LevelManager.mnIntroTime < LevelManager.mnIntroTimeMax)
                return;


            if (mLaserFireTimer > 0) return;            

            // Copies the player's fire power from the inventory on each shot; stress-test mode
            // overrides it with 10.
            pShipLaserPower = Player.Players[(int)MyPlayerIndex].Inventory.mnPlayerFirePower;

            if (Config.StressTest)
                pShipLaserPower = 10;

            ProjectileObj lProj;

            float lrProjScale;


            eProjectileBehaviour leBehaviour = eProjectileBehaviour.FIXEDBEAM;

            float lrSpeed = 1.0f;

            mLaserProjSprite = eProjectileSprite.plrgun1;
            lrProjScale = 7;
            // Both laser angles are set to -90 and the stored left and right directions are
            // recomputed from them; the projectile below builds its own -90 degree direction.
            RightLaserAngle = -90;
            LeftLaserAngle = -90;

            mLeftLaserDir = AngleToVector(MathHelper.ToRadians(LeftLaserAngle));
            mRightLaserDir = AngleToVector(MathHelper.ToRadians(RightLaserAngle));

            // Uses DoProjectile rather than the DoPlayerProj used by the missile routines, with
            // scale 32, speed 1 and the GraceLASER hitbox.
            lProj = ProjectileObjManager.DoProjectile(eProjectileSprite.plrgun1, this.Position + new Vector2(0, -32), AngleToVector(MathHelper.ToRadians(-90)),32, lrSpeed, Config.nulltexture, false, MyPlayerIndex, true, leBehaviour, 0, eHitBoxName.GraceLASER, -1);

            lProj.mbHasAdditiveGlow = true;
            lProj.mrAdditiveGlowScale = lrProjScale;
            lProj.mbNoDraw = true;
            lProj.mbSpecialBullet = true;
            lProj.mbIsHyper = true;

            // make the ship vibrate
            if (mrLeftVibrate < (1f))
                mrLeftVibrate += 0.1f;

            // Clamps overshoot; for example, 0.95 + 0.1 = 1.05 becomes 1.
            if (mrLeftVibrate > (1f))
                mrLeftVibrate = 1f;


            // Refreshed on every shot, so the vibration timeout keeps being renewed while the beam
            // fires.
            mrLeftVibrateTimeout = 0.1f;            
        }

        /// <summary>
        /// Marches a vertical beam up from 64 px above the ship in 32 px steps, calling
        /// CheckBeamHit with a square box at each step. Width is 66 + 10 per laser level and damage
        /// is mBaseLaserDamage + 0.25 per level; for example, level 2 gives a width of 86, a
        /// half-size of 43 and a damage of base + 0.5.
        /// </summary>
        public void StrongerLookingLASER()
        {
            int lnX = 0;
            int lnY = 0;
            int lnCycles = 0;
            int lnLaserLength = 0;

            bool lbHitSomething = false;

            int lnBeamWidth = 66 + 10 * mnLaserLevel;
            int lnBeamSize = lnBeamWidth / 2;
            float lrBeamDamage = mBaseLaserDamage + 0.25f * mnLaserLevel;

            AudioManager.PlaySound(SoundType.PlayerLaser);

            mBeamOrigin = Position;
            mBeamOrigin.Y -= 64;

            lnX = (int)mBeamOrigin.X;
            lnY = (int)mBeamOrigin.Y;
            // The box is re-centred on (lnX, lnY) on every pass, so its X is set inside the loop
            // as well.
            mBeamHitBox.X = lnX - lnBeamSize;

            // The loop ends when the point passes y = -32 (above the top of the screen), when
            // something is hit, or when the marched length exceeds mMaxBeamLength. More than 100
            // steps (3200 px) throws an exception.
            while (lnY > -32)
            {
                mBeamHitBox.Y = lnY - lnBeamSize;
                mBeamHitBox.X = lnX - lnBeamSize;
                mBeamHitBox.Height = lnBeamWidth;
                mBeamHitBox.Width = lnBeamWidth;

                lbHitSomething = CheckBeamHit(new Vector2(lnX, lnY), mBeamHitBox, lrBeamDamage, true, false);

                // On a hit the loop breaks before stepping, so lnY stays at the point where the
                // hit occurred.
                if (lbHitSomething == true)
                    break;

                lnY -= 32;
                lnLaserLength += 32;

                // Length is checked after stepping. With mMaxBeamLength = 64, checks run at
                // offsets 0, 32 and 64, then the length reaches 96 and the loop stops with the tip
                // at origin - 96.
                if (lnLaserLength > mMaxBeamLength)
                    break;

                lnCycles++;

                if (lnCycles > 100)
                    throw new Exception("Beam Error");
            }

            if (lbHitSomething == true)
            {
                // On a hit, the stored length becomes the distance from the origin to the hit
                // point; a hit on the second check gives 32.
                mMaxBeamLength = (int)mBeamOrigin.Y - lnY;
            }
            else
            {
                // Without a hit, the beam grows by one step per call, so it extends 32 px per
                // frame until it reaches something.
                mMaxBeamLength += 32;
            }

            // mBeamTip is the Y coordinate where the march stopped.
            mBeamTip = lnY;

            return;       
        }

        /// <summary>
        /// Same upward march as StrongerLookingLASER, but with a fixed width of 128 and a higher
        /// damage per level. It also refreshes mrLaserDeflectTimeout on each call.
        /// </summary>
        public void HyperLASER()
        {
            int lnX = 0;
            int lnY = 0;
            int lnCycles = 0;
            int lnLaserLength = 0;

            bool lbHitSomething = false;          
            
            int lnBeamWidth = 128;
            int lnBeamSize = lnBeamWidth / 2;
            // Evaluated as mBeamDamage base + (1 × level) + 1; for example, base 1 at level 3
            // gives 5.
            float lrBeamDamage = mBaseLaserDamage + 1f * mnLaserLevel+1;
            
            AudioManager.PlaySound(SoundType.PlayerLaser);
            mrLaserDeflectTimeout = 0.1f;

            mBeamOrigin = Position;
            mBeamOrigin.Y -= 64;

            lnX = (int)mBeamOrigin.X;
            lnY = (int)mBeamOrigin.Y;
            mBeamHitBox.X = lnX - lnBeamSize;

            while (lnY > -32)
            {
                mBeamHitBox.Y = lnY - lnBeamSize;
                mBeamHitBox.X = lnX - lnBeamSize;
                mBeamHitBox.Height = lnBeamWidth;
                mBeamHitBox.Width = lnBeamWidth;

                lbHitSomething = CheckBeamHit(new Vector2(lnX, lnY), mBeamHitBox, lrBeamDamage, true, false);
                
                if (lbHitSomething == true)
                    break;

                lnY -= 32;
                lnLaserLength += 32;

                if (lnLaserLength > mMaxBeamLength)
                    break;

                lnCycles++;

                if (lnCycles > 100)
                    throw new Exception("Beam Error");
            }

            if (lbHitSomething == true)
            {
                mMaxBeamLength = (int)mBeamOrigin.Y - lnY;                
            }
            else
            {   
                 mMaxBeamLength += 32;             
            }

            mBeamTip = lnY;        
        }

        /// <summary>
        /// Vertical lightning beam with a width of 32 + 6 per level and damage of mBaseLaserDamage
        /// + lrLaserDamageMod per level, marched in 24 px steps. While it fires, it also emits side
        /// bullets on a timer. After the hit march, a second pass draws a random zigzag of glow
        /// particles from the origin up to mBeamTip in the given colour.
        /// </summary>
        public void LIGHTNING_GUN(float lRed, float lGreen, float lBlue, float lrGlowScale, float lrLaserDamageMod)
        {
            int lnX = 0;
            int lnY = 0;
            int lnCycles = 0;
            int lnLaserLength = 0;

            bool lbHitSomething = false;

            int lnBeamWidth = 32+6*mnLaserLevel;
            int lnBeamSize = lnBeamWidth / 2;

            float lrBeamDamage = mBaseLaserDamage;

            int lnSpreadLevels = 3;
            int lnJumpTest = 24;

            lrBeamDamage += lrLaserDamageMod * mnLaserLevel;

            // Uses Game1.trueTimeStep rather than timeStep, so the bullet cadence is timed
            // separately from the scaled step used elsewhere.
            mrGraceLaserBulletTimer += Game1.trueTimeStep;

            // add bullets every 0.1 seconds
            if (mrGraceLaserBulletTimer > 0.1f)
            {
                // Four bullets per burst: a pair at the left and right variable gun angles with
                // offsets -32 and 32, and a second pair that differs only in the 0.5 value and the
                // last flag.
                PlayerBullet(mrLeftVariableGunAngle, -32, 32, 1, true, true);
                PlayerBullet(mrRightVariableGunAngle, 32, 32, 1, true, true);
                PlayerBullet(mrLeftVariableGunAngle, -32, 32, 0.5f, true, false);
                PlayerBullet(mrRightVariableGunAngle, 32, 32, 0.5f, true, false);

                // Reset to 0, so any time above 0.1 is not carried into the next burst.
                mrGraceLaserBulletTimer = 0;
            }
            AudioManager.PlaySound(SoundType.PlayerLaser);

            mBeamOrigin = Position;
            mBeamOrigin.Y -= 64;

            lnX = (int)mBeamOrigin.X;
            lnY = (int)mBeamOrigin.Y;
            mBeamHitBox.X = lnX - lnBeamSize;

            while (lnY > -32)
            {
                mBeamHitBox.Y = lnY - lnBeamSize;
                mBeamHitBox.X = lnX - lnBeamSize;
                mBeamHitBox.Height = lnBeamWidth;
                mBeamHitBox.Width = lnBeamWidth;

                lbHitSomething = CheckBeamHit(new Vector2(lnX, lnY), mBeamHitBox, lrBeamDamage, true, false);

                if (lbHitSomething == true)
                    break;

                // Steps of 24 px here, compared with 32 in the two beams above, so the hit checks
                // are spaced more closely.
                lnY -= lnJumpTest;
                lnLaserLength += lnJumpTest;

                if (lnLaserLength > mMaxBeamLength)
                {
                    lnLaserLength = mMaxBeamLength;
                    break;
                }

                lnCycles++;

                if (lnCycles > 100)
                    throw new Exception("Beam Error");
            }

            if (lbHitSomething == true)
            {
                mMaxBeamLength = (int)mBeamOrigin.Y - lnY;                
            }
            else
            {
                // Without a hit, the limit grows by 32 per call even though the march steps by 24.
                mMaxBeamLength += 32;               
            }

            mBeamTip = lnY;


            /* time for particles */
            mBeamOrigin = Position;
            mBeamOrigin.Y -= 64;

            lnX = (int)mBeamOrigin.X;
            lnY = (int)mBeamOrigin.Y;

            Vector2 lBeamTop = Vector2.Zero;
            lBeamTop.X = lnX;
            Vector2 lBeamBottom = new Vector2(lnX, lnY);
            Vector2 lBeamSfx = Vector2.Zero;
            Vector2 lBeamDirection = Vector2.Zero;
            float lrDist = 0;


            lBeamTop.X = lnX;

            // Particle size grows with level; for example, level 4 gives 7 + 2 = 9.
            float lrSize = 7 + 0.5f * mnLaserLevel;

            // Builds the zigzag one 24 px segment at a time, from the origin up to mBeamTip. Each
            // segment ends at a random X within the beam's half-width of the centre line
            // (Random.Next excludes the upper bound), and the next segment starts from that X, so
            // the segments join into one line.
            while (lnY > mBeamTip)
            {

                lBeamTop.Y = lnY;
                lBeamBottom.X = lnX + rnd.Next((-lnBeamSize), lnBeamSize);
                lBeamBottom.Y = lnY - lnJumpTest;


                // Splits the segment into three equal parts.
                lrDist = Vector2.Distance(lBeamTop, lBeamBottom) / lnSpreadLevels;


                lBeamSfx = lBeamTop;

                // The end point is always 24 px above the start point, so this vector is never
                // zero and Normalize gets a valid input.
                lBeamDirection = Vector2.Normalize(lBeamBottom - lBeamTop);

                        for(int i=0;i<lnSpreadLevels;i++)
                        {

                            // The position is advanced before each particle is added, so particles
                            // fall at 1/3, 2/3 and the full length of the segment and none at its
                            // start; for a straight 24 px segment they are at 8, 16 and 24 px.
                            lBeamSfx += lBeamDirection * lrDist;

                            Game1.PGParticleSystem.AddDirectionalExpandingParticle(lBeamSfx, Vector2.Zero, Config.ParticleSmallSimple.Textures[0], false, true,
                                 lrGlowScale, 0.1f, new Vector4(lRed, lGreen, lBlue, 1), 0, lrSize, 0.5f, 0);
                }

                lnY -= lnJumpTest;
                lBeamTop.X = lBeamBottom.X;

            }


            return;
        }


        /// <summary>
        /// Same beam and zigzag as LIGHTNING_GUN, with these differences: no side bullets, a fixed
        /// width of 32, damage of base + 1 per level, false for CheckBeamHit's fourth argument,
        /// growth of one 24 px step on a miss, and shorter-lived particles of fixed size 7.
        /// </summary>
        public void LIGHTNING(float lRed, float lGreen, float lBlue, float lrGlowScale)
        {
            int lnX = 0;
            int lnY = 0;
            int lnCycles = 0;
            int lnLaserLength = 0;

            bool lbHitSomething = false;

            int lnBeamWidth = 32;
            int lnBeamSize = lnBeamWidth / 2;
            float lrBaseDMG = 1;

            float lrBeamDamage = mBaseLaserDamage;

            int lnSpreadLevels = 3;
            int lnJumpTest = 24;





            AudioManager.PlaySound(SoundType.PlayerLaser);

            mBeamOrigin = Position;
            mBeamOrigin.Y -= 64;

            lnX = (int)mBeamOrigin.X;
            lnY = (int)mBeamOrigin.Y;
            mBeamHitBox.X = lnX - lnBeamSize;

            // Damage gains 1 per laser level; for example, level 3 adds 3 to mBaseLaserDamage.
            lrBeamDamage += lrBaseDMG * mnLaserLevel;

            while (lnY > -32)
            {
                mBeamHitBox.Y = lnY - lnBeamSize;
                mBeamHitBox.X = lnX - lnBeamSize;
                mBeamHitBox.Height = lnBeamWidth;
                mBeamHitBox.Width = lnBeamWidth;

                lbHitSomething = CheckBeamHit(new Vector2(lnX, lnY), mBeamHitBox, lrBeamDamage, false, false);

                if (lbHitSomething == true)
                    break;

                lnY -= lnJumpTest;
                lnLaserLength += lnJumpTest;

                if (lnLaserLength > mMaxBeamLength)
                {
                    lnLaserLength = mMaxBeamLength;
                    break;
                }

                lnCycles++;

                if (lnCycles > 100)
                    throw new Exception("Beam Error");
            }

            if (lbHitSomething == true)
            {
                mMaxBeamLength = (int)mBeamOrigin.Y - lnY;
            }
            else
            {
                // Grows by exactly one step (24) per call without a hit, matching the march
                // spacing.
                mMaxBeamLength += lnJumpTest;
            }

            mBeamTip = lnY;


            /* time for particles */
            mBeamOrigin = Position;
            mBeamOrigin.Y -= 64;

            lnX = (int)mBeamOrigin.X;
            lnY = (int)mBeamOrigin.Y;

            Vector2 lBeamTop = Vector2.Zero;
            lBeamTop.X = lnX;
            Vector2 lBeamBottom = new Vector2(lnX, lnY);
            Vector2 lBeamSfx = Vector2.Zero;
            Vector2 lBeamDirection = Vector2.Zero;
            float lrDist = 0;

            lBeamTop.X = lnX;


            while (lnY > mBeamTip)
            {

                lBeamTop.Y = lnY;
                lBeamBottom.X = lnX + rnd.Next((-lnBeamSize), lnBeamSize);
                lBeamBottom.Y = lnY - lnJumpTest;


                lrDist = Vector2.Distance(lBeamTop, lBeamBottom) / lnSpreadLevels;


                lBeamSfx = lBeamTop;

                lBeamDirection = Vector2.Normalize(lBeamBottom - lBeamTop);

                for (int i = 0; i < lnSpreadLevels; i++)
                {

                    lBeamSfx += lBeamDirection * lrDist;

                    Game1.PGParticleSystem.AddDirectionalExpandingParticle(lBeamSfx, Vector2.Zero, Config.ParticleSmallSimple.Textures[0], false, true,
                            lrGlowScale, 0.05f, new Vector4(lRed, lGreen, lBlue, 1), 0, 7, 0.5f, 0);
                }

                lnY -= lnJumpTest;
                lBeamTop.X = lBeamBottom.X;

            }


            return;
        }

        /// <summary>
        /// Upward beam that does nothing while mbDeflectActive is set. It uses a fixed width of 32
        /// and fixed damage of 1, marched in 24 px steps. Instead of a separate particle pass, it
        /// drops one spark per step, tinted with shieldColor, and it updates mMaxBeamLength and
        /// mBeamTip in the same way as the other beams.
        /// </summary>
        public void NewAkaneLASER()
        {
            if (mbDeflectActive == true)
                return;

            int lnX = 0;
            int lnY = 0;
            int lnCycles = 0;
            int lnLaserLength = 0;

            bool lbHitSomething = false;

            int lnBeamWidth = 32;
            int lnBeamSize = lnBeamWidth / 2;
            float lrBeamDamage = 1;

            int lnJumpTest = 24;


            AudioManager.PlaySound(SoundType.PlayerLaser);

            mBeamOrigin = Position;
            mBeamOrigin.Y -= 64;

            lnX = (int)mBeamOrigin.X;
            lnY = (int)mBeamOrigin.Y;
            mBeamHitBox.X = lnX - lnBeamSize;

            while (lnY > -32)
            {
                mBeamHitBox.Y = lnY - lnBeamSize;
                mBeamHitBox.X = lnX - lnBeamSize;
                mBeamHitBox.Height = lnBeamWidth;
                mBeamHitBox.Width = lnBeamWidth;

                lbHitSomething = CheckBeamHit(new Vector2(lnX, lnY), mBeamHitBox, lrBeamDamage, true, false);

                if (lbHitSomething == true)
                    break;

                // The spark is placed after the step, so the first spark is 24 px above the
                // origin; the step that ends the march on length still emits one.
                lnY -= lnJumpTest;

                // sparks along the beam
                Vector2 lBeamHitPos = new Vector2(lnX, lnY);

                lBeamHitPos.X = lnX + rnd.Next((-lnBeamSize), lnBeamSize);
                Vector2 lRandomMotion = Vector2.Zero;

                // Each random motion component ranges from -4.00 to 3.99, in steps of 0.01.
                lRandomMotion.X = rnd.Next(-400, 400) / 100f;
                lRandomMotion.Y = rnd.Next(-400, 400) / 100f;

                Game1.PGParticleSystem.AddDirectionalExpandingParticle(lBeamHitPos, lRandomMotion, Config.ParticleSmallSimple.Textures[0], false, true,
                            5, 0.1f, new Vector4(shieldColor.R / 255f, shieldColor.G / 255f, shieldColor.B / 255f, 1), 0, 7, 0.5f, 0);

                lnLaserLength += lnJumpTest;

                if (lnLaserLength > mMaxBeamLength)
                {
                    lnLaserLength = mMaxBeamLength;
                    break;
                }

                lnCycles++;

                if (lnCycles > 100)
                    throw new Exception("Beam Error");
            }

            if (lbHitSomething == true)
            {
                mMaxBeamLength = (int)mBeamOrigin.Y - lnY;
            }
            else
            {
                mMaxBeamLength += lnJumpTest;
            }

            mBeamTip = lnY;



            return;
        }

        /// <summary>
        /// Marches the beam along mShotDirection in 32 px steps, starting 32 px out from the ship.
        /// It stops outside the bounds of x in [-100, 1300] and y in [-100, 800], on a hit, or once
        /// the travelled distance exceeds mMaxBeamLength. The result is stored in mMaxBeamLength
        /// and mBeamTipPos, and the damage depends on pilot class, laser level and rage.
        /// </summary>
        public void DoNewLaser(float lrStep)
        {

            ePilotClass laPilot = GetPilotClass();
            int lnBeamTopMost = 720;

            mBeamSpeed = 32;

            if (laPilot == ePilotClass.Grace)
            {
                mBeamSpeed = 32;
                // For the Grace pilot, once the counter passes 5, every call scans the player's
                // active projectiles for the smallest Y, and mMaxBeamLength is capped at 740 minus
                // that Y. For example, a projectile at y 500 caps the length at 240. While the
                // counter is 5 or less, lnBeamTopMost stays 740, lnHeightOff is 0 and any positive
                // length is set to 0.
                lastGraceHeightCheck++;

                lnBeamTopMost = 740;
                if (lastGraceHeightCheck > 5)
                {
                    for (int i = 0; i < ProjectileObjManager.ActivePlayer.Count; i++)
                    {
                        if (ProjectileObjManager.ActivePlayer[i].Position.Y < lnBeamTopMost)
                        {
                            lnBeamTopMost = (int)ProjectileObjManager.ActivePlayer[i].Position.Y;
                        }
                    }
                }
                int lnHeightOff = 740 - lnBeamTopMost;

                if (lnBeamTopMost < 0)
                    lnBeamTopMost = 0;

                if (mMaxBeamLength > lnHeightOff)
                { mMaxBeamLength = lnHeightOff; }

            }
            if (laPilot == ePilotClass.Valeria)
                mBeamSpeed = 32;


            AudioManager.PlaySound(SoundType.PlayerLaser);
            mrLaserDeflectTimeout = 0.1f;

            Vector2 lBeamDir = mShotDirection;
            Vector2 lBeamHitPos = Vector2.Zero;
            int lnDistance = 0;
            // Integer hitbox size; for example, base 1 at level 2 gives (32 + 20) / 2 = 26, and
            // Grace adds 20 to make 46. After the doubling below, a non-Grace box is 52 wide with
            // a half-size of 26, so it is centred on the beam point.
            int lnHitboxSize = (int)(mBaseLaserDamage * 32 + 10 * mnLaserLevel) / 2;

            if (laPilot == ePilotClass.Grace)
            {
                lnHitboxSize += 20;


            }



            int lnBeamHitBoxSize = lnHitboxSize / 2;
            float lrDamageBase = mBaseLaserDamage;
            bool lbHitSomething = false;
            bool lbDoMultiRadiusCheck = false;
            float lrBeamHitDamage = 0;

            // Damage added per laser level for each pilot; pilots not listed keep 0. The later
            // Grace assignment (0.1) replaces the 0.005 set earlier.
            if (laPilot == ePilotClass.Valeria)
                lrBeamHitDamage = 0.28f;

            if (laPilot == ePilotClass.Grace)
                lrBeamHitDamage = (0.005f);

            if (laPilot == ePilotClass.Sacha)
                lrBeamHitDamage = 0.28f;

            if (laPilot == ePilotClass.Akane)
                lrBeamHitDamage = 0.28f;

            if ((laPilot == ePilotClass.Grace))
                lrBeamHitDamage = (0.1f);

            lnHitboxSize *= 2;
            lnBeamHitBoxSize *= 2;
            // After doubling, the per-level value is 0.56 for Valeria, Sacha and Akane and 0.2 for
            // Grace; for example, base 1 at level 3 for Valeria gives 1 + 1.68 = 2.68.
            lrBeamHitDamage *= 2;

            lrDamageBase += lrBeamHitDamage * mnLaserLevel;

            // Rage adds 1.5 per RAGE_LEVEL_IN_USE, plus another 3 per level in boss-attack mode;
            // rage level 2 in boss attack therefore adds 3 + 6 = 9.
            if (mrRageTimer > 0)
            {
                lrDamageBase += 1.5f * RAGE_LEVEL_IN_USE;

                if (GameModeManager.mbBossAttack == true)
                    lrDamageBase += 3 * RAGE_LEVEL_IN_USE;
            }

            lbDoMultiRadiusCheck = false;


            mBeamOrigin = Position + (mShotDirection * 32);

            laserCycles++;

            Rectangle lullCheckRect = new Rectangle();

            int lnChecks = 0;
            int lnCycles = 0;

            lBeamHitPos = mBeamOrigin;
            while (true)
            {
                // this is just length collision detection
                if (lBeamHitPos.X > 1300 || lBeamHitPos.X < -100 || lBeamHitPos.Y > 800 || lBeamHitPos.Y < -100)
                    break;

                {

                    mBeamHitBox.Y = (int)lBeamHitPos.Y - lnBeamHitBoxSize;
                    mBeamHitBox.X = (int)lBeamHitPos.X - lnBeamHitBoxSize;
                    mBeamHitBox.Height = lnHitboxSize;
                    mBeamHitBox.Width = lnHitboxSize;

                }

                lBeamHitPos += (lBeamDir * (float)mBeamSpeed);
                lnDistance += mBeamSpeed;

                // When this check is enabled, each step also destroys nearby enemy projectiles
                // whose 32×32 box overlaps the beam box. Nullified, sucked-in, cash-return,
                // sleeping and player-tagged projectiles are skipped, and each projectile
                // destroyed grants 1 score and extends the kill chain.
                if (lbDoMultiRadiusCheck == true)
                {
                    lnChecks = 0;
                    int lnNeightbourCount = Game1.mEnemyProjGrid.GetNeighbourIndices(lBeamHitPos, ref lnChecks);
                    int lnIndex = 0;

                    for (int i = 0; i < lnChecks; i++)
                    {
                        // GetNeighbourIndices returns a start offset into m_gridcache and writes
                        // the count to lnChecks, so the neighbours are entries start through start
                        // + lnChecks - 1.
                        lnIndex = Game1.mEnemyProjGrid.m_gridcache[lnNeightbourCount + i];

                        if (ProjectileObjManager.ActiveProjectiles[lnIndex].ProjBehaviour == eProjectileBehaviour.nullified)
                            continue;
                        if (ProjectileObjManager.ActiveProjectiles[lnIndex].ProjBehaviour == eProjectileBehaviour.SUCKEDIN)
                            continue;
                        if (ProjectileObjManager.ActiveProjectiles[lnIndex].ProjBehaviour == eProjectileBehaviour.CASH_RETURN)
                            continue;

                        if (ProjectileObjManager.ActiveProjectiles[lnIndex].Asleep == true)
                            continue;

                        if (ProjectileObjManager.ActiveProjectiles[lnIndex].TaggedAsPlayer == true)
                            continue;

                        lullCheckRect.X = (int)(ProjectileObjManager.ActiveProjectiles[lnIndex].Position.X) - 16;
                        lullCheckRect.Y = (int)(ProjectileObjManager.ActiveProjectiles[lnIndex].Position.Y) - 16;
                        lullCheckRect.Width = 32;
                        lullCheckRect.Height = 32;


                        if (mBeamHitBox.Intersects(lullCheckRect) == true)
                        {
                            ProjectileObjManager.ActiveProjectiles[lnIndex].mrDeflectTimer = 0.1f;
                            ProjectileObjManager.ActiveProjectiles[lnIndex].mbShouldExpire = true;
                            ProjectileObjManager.ActiveProjectiles[lnIndex].Explode(true);
                            ScoreManager.GrantScore((int)MyPlayerIndex, 1);
                            ScoreManager.mnKillChainAmount[(int)MyPlayerIndex]++;

                        }
                    }


                }
                lbHitSomething = CheckBeamHit(new Vector2(lBeamHitPos.X, lBeamHitPos.Y), mBeamHitBox, lrDamageBase, true, false);
                // Like the vertical beams, a hit or exceeding the length limit ends the march; the
                // length test uses the distance after the step.
                if ((lbHitSomething == true) || (lnDistance > mMaxBeamLength))
                    break;
                lnCycles++;

                // This limit is 1000 steps (32000 px), higher than the vertical beams' 100,
                // although the screen bounds above stop the march well before it is reached.
                if (lnCycles > 1000)
                    throw new Exception("Beam Error");
            }

            if (lbHitSomething == true)
            {
                // On a hit, the limit snaps to the distance travelled; otherwise it grows by one
                // 32 px step per call.
                mMaxBeamLength = lnDistance;
            }
            else
            {
                mMaxBeamLength += mBeamSpeed;
            }
            // The tip is the last advanced point, whether that is the hit point, the point past
            // the length limit or a point past the screen bounds.
            mBeamTipPos = lBeamHitPos;

            return;
        }

        /// <summary>
        /// Sizes the source and destination rectangles for the strip laser and draws it once per
        /// pass. This only applies in alt-fire mode while the ship is alive and the level has not
        /// ended.
        /// </summary>
        public void DrawNewStripLaser(SpriteBatch lBatch, int lnPasses, byte lAlpha)
        {
                if (mbAltFireMode == false)
                return;

            if (mbDying == true)
                return;

            if (LevelManager.mbLevelEndTriggered)
                return;


            // The tint comes from shieldColor; during rage its RGB is replaced with a fixed value.
            Color lDrawColor = new Color((int)shieldColor.R, (int)shieldColor.G, (int)shieldColor.B, (int)lAlpha);

            if (mrRageTimer > 0)
            {
                lDrawColor.R = (byte)255;
                lDrawColor.G = (byte)255;
                lDrawColor.B = (byte)51;
            }

            int lnImageWidth = 64;

            int lnBeamLength = mMaxBeamLength;

            // Half the hitbox width set by the last beam march, used to centre the strip on the
            // ship's X.
            int lnBeamHitBoxSize = mBeamHitBox.Width / 2;

            // Uses a source region 64 px wide and 720 px tall from the laser texture, stretched to
            // the destination rectangle.
            mRect_LaserSrc.Height = 720;
            mRect_LaserSrc.Width = lnImageWidth;
            mRect_LaserSrc.X = 0;


            mRect_LaserDest.X = (int)Position.X - lnBeamHitBoxSize;

            // A south-facing strip starts 64 px below the ship and extends downward. Otherwise it
            // ends 64 px above the ship, so its top is at Y - length - 64.
            if (mbSouthFacing == true)
            {
                mRect_LaserDest.Y = (int)Position.Y + 64;
            }
            else
            {
                mRect_LaserDest.Y = (int)Position.Y - (int)lnBeamLength - 64;
            }


            mRect_LaserDest.Height = lnBeamLength;
            mRect_LaserDest.Width = mBeamHitBox.Width;

            // The widening carries over between passes: each pass adds mnLaserLevel × 5 and shifts
            // left by half that, and passes after the second add another 12 and shift 6. For
            // example, a width of 52 at level 2 over three passes draws at widths 62, 72 and 94.
            for (int i = 0; i < lnPasses; i++)
            {
                if (i > 1)
                {
                    mRect_LaserDest.X -= 6;
                    mRect_LaserDest.Width += 12;
                }

                // Alpha is set to 120 before every draw.
                lDrawColor.A = (byte)120;

                mRect_LaserDest.Width += mnLaserLevel * 5;
                mRect_LaserDest.X -= (mnLaserLevel * 5) / 2;
                lBatch.Draw(Config.mAlphaLaser[0].Textures[0], mRect_LaserDest, mRect_LaserSrc, lDrawColor);
            }
            return;
        }
    }
}
