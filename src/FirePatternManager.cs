/*
 * Builds enemy bullet patterns for one owning enemy and steps that enemy through timed attack
 * sequences. Pattern helpers work out angles in degrees, turn them into direction vectors with
 * AngleToVector, and spawn bullets through ProjectileObjManager tagged with the owner's enemy
 * index. Each PRESET_ call sets the owner's FireInterval, adds one step to mnCounters[0], and
 * fires on chosen steps. Past a limit it calls EndAttackSequence, which hands the cooldown to the
 * owner and raises the done flag that mbClearToAdvance reads. NewAttackSequence clears both
 * counters, and maAngles holds scratch angles, with slot 3 keeping the side-laser sweep between
 * calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    /// <summary>
    /// Index into ScoreManager.mnGemRank, which has one slot per gem colour.
    /// </summary>
    public enum eGems
    {
        RED,
        GREEN
    }

    public partial class FirePatternManager
    {
        /// <summary>
        /// Scratch vector reused by RibbonFire and DispersingLineShot.
        /// </summary>
        Vector2 taVector;

        /// <summary>
        /// One generator shared by every manager, used to pick a random player as target.
        /// </summary>
        public static Random rnd = new Random();
        public EnemyObj mMyMaster;
        /// <summary>
        /// Accumulates Game1.timeStep × 60 per call, which is 1 per call at 60 steps a second; when
        /// it passes 1 the step counter advances and it resets to 0.
        /// </summary>
        public float mTimeStepFix;
        /// <summary>
        /// Cooldown that EndAttackSequence copies into the owner's TimeRemainingToFire; every
        /// preset sets its own value before it can end.
        /// </summary>
        public float mThisAttackCoolDown;
        /// <summary>
        /// Scratch angles: slot 0 for SingleArcLine, ArcFire and DispersingLineShot, slot 1 for
        /// ConeAlongArc, slot 2 for the circle wall, and slot 3 for the side-laser sweep.
        /// </summary>
        public float[] maAngles;
        /// <summary>
        /// Slot 0 counts the steps of the current attack; slot 1 becomes 1 when EndAttackSequence
        /// runs and returns to 0 after NewAttackSequence.
        /// </summary>
        public int[] mnCounters;
        public List<float[,]> maGaps;

        public FirePatternManager(EnemyObj lMaster)
        {
            mMyMaster = lMaster;
            maAngles = new float[10];
            mnCounters = new int[10];
            maGaps = new List<float[,]>();
            // Primes the side-laser sweep at 45 degrees.
            PRESET_TB9K_ResetSideLasers();
        }

        /// <summary>
        /// One enemy bullet along lDir. lrSkew curves it by that many degrees per frame.
        /// </summary>
        public ProjectileObj SingleBullet(Vector2 lvSrcPos, Vector2 lDir, float lrSpeed, eProjectileBehaviour lBehave, eProjectileSprite lSprite, bool lbDarkCore, float lrSkew)
        {
            ProjectileObj laProjectile = ProjectileObjManager.DoProjectile(lSprite, lvSrcPos, lDir, lrSpeed, 5f, Config.nulltexture, false, PlayerIndex.One, false, lBehave, 0, eHitBoxName.EnemyBulletSmall, mMyMaster.mnEnemyIndexTag);
            laProjectile.mbDarkCore = lbDarkCore;
            laProjectile.mrSkew = lrSkew;
            return laProjectile;
        }

        /// <summary>
        /// As SingleBullet, but the bullet keeps its speed (no speed ramps).
        /// </summary>
        public ProjectileObj SingleNonMultipliedBullet(Vector2 lvSrcPos, Vector2 lDir, float lrSpeed, eProjectileBehaviour lBehave, eProjectileSprite lSprite, bool lbDarkCore, float lrSkew)
        {
            ProjectileObj laProjectile = ProjectileObjManager.DoNonMultipliedProjectile(lSprite, lvSrcPos, lDir, lrSpeed, 5f, Config.nulltexture, false, PlayerIndex.One, false, lBehave, 0, eHitBoxName.EnemyBulletSmall, mMyMaster.mnEnemyIndexTag);
            laProjectile.mbDarkCore = lbDarkCore;
            laProjectile.mrSkew = lrSkew;
            return laProjectile;
        }

        /// <summary>
        /// Same as the overload below, using the small enemy bullet hitbox.
        /// </summary>
        public void SingleArcLine(Vector2 lvSrcPos, float lrDegrees, float lrSpread, int lnBullets, float lrSpeed, eProjectileBehaviour lBehave, bool lbNoSpeedMul, eProjectileSprite lSprite, bool lbDarkCore)
        {
            SingleArcLine(lvSrcPos, lrDegrees, lrSpread, lnBullets, lrSpeed, lBehave, lbNoSpeedMul, lSprite, lbDarkCore, eHitBoxName.EnemyBulletSmall);
        }

        /// <summary>
        /// Fires lnBullets spaced evenly from one edge of the spread to the other, centred on
        /// lrDegrees; a single bullet goes straight along lrDegrees. Angles are in degrees.
        /// </summary>
        public void SingleArcLine(Vector2 lvSrcPos, float lrDegrees, float lrSpread, int lnBullets, float lrSpeed, eProjectileBehaviour lBehave, bool lbNoSpeedMul, eProjectileSprite lSprite, bool lbDarkCore, eHitBoxName lHitbox)
        {
            float lrStep = 0;
            maAngles[0] = lrDegrees;
            if (lnBullets > 1)
            {
                // Example: 90 degrees, spread 60 and 4 bullets give a step of 20 and angles 60,
                // 80, 100, 120. With 0 or fewer bullets nothing is fired.
                lrStep = lrSpread / (lnBullets - 1);
                maAngles[0] = lrDegrees - lrSpread / 2;
            }
            for (int i = 0; i < lnBullets; i++)
            {
                ProjectileObj laProjectile = ProjectileObjManager.DoProjectile(lSprite, lvSrcPos, AngleToVector(MathHelper.ToRadians(maAngles[0])), lrSpeed, 5f, Config.nulltexture, lbNoSpeedMul, PlayerIndex.One, false, lBehave, 0, lHitbox, mMyMaster.mnEnemyIndexTag);
                laProjectile.mbDarkCore = lbDarkCore;
                maAngles[0] += lrStep;
            }
        }

        /// <summary>
        /// Rings of blobs inside a cone of lrSpread degrees around lrDegrees: lnBullets in the
        /// first ring down to 1 in the last, each ring 0.5 slower (floored at 2), so the shot
        /// arrives as a clump.
        /// </summary>
        public void BlobShot(eProjectileSprite lSprite, Vector2 lvSrcPos, float lrSpread, float lrDegrees, int lnBullets, float lrSpeed)
        {
            // Example: 3 bullets at speed 5 fire 3 across the full spread at 5, then 2 across two
            // thirds of it at 4.5, then 1 straight at 4. With lnBullets 0 the loop never runs, so
            // the spread division never sees zero.
            for (int i = lnBullets; i > 0; i--)
            {
                float lrRingSpeed = lrSpeed - 0.5f * (lnBullets - i);
                if (lrRingSpeed < 2f)
                {
                    lrRingSpeed = 2f;
                }
                SingleArcLine(lvSrcPos, lrDegrees, lrSpread * i / lnBullets, i, lrRingSpeed, eProjectileBehaviour.NORMAL, false, lSprite, false);
            }
        }

        /// <summary>
        /// lnBullets across the arc; the centre bullet is fastest and each step out is 1 slower
        /// (floored at 2), so the shots fly as an arrowhead.
        /// </summary>
        public void ConeAlongArc(Vector2 lvSrcPos, float lrDegrees, float lrSpread, int lnBullets, float lrSpeed, eProjectileBehaviour lBehave, eProjectileSprite lSprite)
        {
            float lrStep = 0;
            maAngles[1] = lrDegrees;
            if (lnBullets > 1)
            {
                lrStep = lrSpread / (lnBullets - 1);
                maAngles[1] = lrDegrees - lrSpread / 2;
            }
            for (int i = 0; i < lnBullets; i++)
            {
                // Speed drops by the offset from centre divided by the step, which is one per step
                // when the step is at least 1 degree. Example: 5 bullets over 40 degrees at 6 give
                // a step of 10 and speeds 4, 5, 6, 5, 4. For steps under 1 degree, the speed drops
                // by the offset in degrees instead.
                float lrBulletSpeed = lrSpeed - Math.Abs(maAngles[1] - lrDegrees) / Math.Max(lrStep, 1f);
                if (lrBulletSpeed < 2f)
                {
                    lrBulletSpeed = 2f;
                }
                ProjectileObjManager.DoProjectile(lSprite, lvSrcPos, AngleToVector(MathHelper.ToRadians(maAngles[1])), lrBulletSpeed, 5f, Config.nulltexture, false, PlayerIndex.One, false, lBehave, 0, eHitBoxName.EnemyBulletSmall, mMyMaster.mnEnemyIndexTag);
                maAngles[1] += lrStep;
            }
        }

        /// <summary>
        /// A cone of decelerating bullets that stall at speed 3, with a dispersing line down
        /// the middle.
        /// </summary>
        public void StallingConeLine(Vector2 lvSrcPos, float lrDegrees, float lrSpread, int lnBullets, float lrSpeed)
        {
            SingleArcLine(lvSrcPos, lrDegrees, lrSpread, lnBullets, lrSpeed, eProjectileBehaviour.DECEL, false, eProjectileSprite.redanim4, false);
            DispersingLineShot(lvSrcPos, lrDegrees, lnBullets, lrSpeed);
        }

        /// <summary>
        /// A full ring, one bullet every lrStepDegrees. They first fall back into the source and
        /// then accelerate outward to a cap of 8.
        /// </summary>
        public void SingularityExplosion(float lrStepDegrees, Vector2 lvSrcPos)
        {
            // lrStepDegrees must be positive for the loop to end; a step of 10 gives 36 bullets at
            // 0, 10, … 350. The start speed of -2 runs each bullet back against its angle.
            for (float lrAngle = 0; lrAngle < 360f; lrAngle += lrStepDegrees)
            {
                ProjectileObj laProjectile = ProjectileObjManager.DoProjectile(eProjectileSprite.purpleblob1, lvSrcPos, AngleToVector(MathHelper.ToRadians(lrAngle)), -2f, 5f, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.ACCEL, 0, eHitBoxName.EnemyBulletSmall, mMyMaster.mnEnemyIndexTag);
                laProjectile.mbHasAdditiveGlow = true;
                laProjectile.mbSpeedCap = true;
                laProjectile.mrSpeedCap = 8f;
            }
        }

        /// <summary>
        /// lnBullets aimed at lvTarget, each 0.25 faster than the one before, so they stretch
        /// into a ribbon along the line.
        /// </summary>
        public void RibbonFire(Vector2 lvSrcPos, Vector2 lvTarget, float lrSpeed, eProjectileBehaviour lBehave, eProjectileSprite lSprite, int lnBullets)
        {
            taVector = lvTarget - lvSrcPos;
            // A target on the source gives a zero vector, which cannot be normalized, so the
            // direction falls back to (0, 1).
            if (taVector == Vector2.Zero)
            {
                taVector = new Vector2(0, 1);
            }
            taVector.Normalize();
            for (int i = 0; i < lnBullets; i++)
            {
                // Example: 18 bullets at 4 leave at 4, 4.25, … up to 8.25.
                ProjectileObjManager.DoProjectile(lSprite, lvSrcPos, taVector, lrSpeed + 0.25f * i, 5f, Config.nulltexture, false, PlayerIndex.One, false, lBehave, 0, eHitBoxName.EnemyBulletSmall, mMyMaster.mnEnemyIndexTag);
            }
        }

        /// <summary>
        /// lnBullets fanned 15 degrees apart around lrDegrees. They curve (TURNSIDE) in
        /// alternating directions, so repeated calls draw writhing tentacles.
        /// </summary>
        public void TentacleFire(Vector2 lvSrcPos, float lrDegrees, int lnBullets, float lrSpeed)
        {
            for (int i = 0; i < lnBullets; i++)
            {
                // Offsets are centred on lrDegrees: 5 bullets go at -30, -15, 0, 15 and 30 degrees
                // from it.
                float lrAngle = lrDegrees + (i - (lnBullets - 1) / 2f) * 15f;
                ProjectileObj laProjectile = ProjectileObjManager.DoProjectile(eProjectileSprite.pinksquidanim1, lvSrcPos, AngleToVector(MathHelper.ToRadians(lrAngle)), lrSpeed, 5f, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.TURNSIDE, 0, eHitBoxName.EnemyBulletSmall, mMyMaster.mnEnemyIndexTag);
                // Even-indexed bullets turn by +0.5 degrees and odd-indexed ones by -0.5.
                laProjectile.mrTurnAngleInRadians = MathHelper.ToRadians((i % 2 == 0) ? 0.5f : -0.5f);
            }
        }

        /// <summary>
        /// Side laser of the TB9K: each call fires one laser shot from lvSrcPos. It starts
        /// maAngles[3] degrees outward of the line to the target (45 after the reset) and closes
        /// in by 3 degrees per shot. The attack ends after 20 shots.
        /// </summary>
        public void PRESET_TB9K_FireSideLasers(Vector2 lvTarget, Vector2 lvSrcPos, bool lbRight, bool lbLeft)
        {
            // The 21st call ends the attack and re-arms the sweep at 45 instead of firing.
            mMyMaster.FireInterval = 0.05f;
            mThisAttackCoolDown = 1f;
            mnCounters[0]++;
            if (mnCounters[0] > 20)
            {
                EndAttackSequence();
                PRESET_TB9K_ResetSideLasers();
                return;
            }
            // Bearing to the target in degrees; the right laser is fired at bearing minus the
            // sweep and the left at bearing plus it, so the two close on the target from either
            // side.
            float lrTarget = MathHelper.ToDegrees(VectorToAngle(lvTarget - lvSrcPos));
            if (lbRight)
            {
                ProjectileObjManager.DoProjectile(eProjectileSprite.blueskinnyanim1, lvSrcPos, AngleToVector(MathHelper.ToRadians(lrTarget - maAngles[3])), 12, 25, Config.nulltexture, true, PlayerIndex.One, false, eProjectileBehaviour.LASERINFINITE, 0, eHitBoxName.EnemyBulletSmall, mMyMaster.mnEnemyIndexTag);
            }
            if (lbLeft)
            {
                ProjectileObjManager.DoProjectile(eProjectileSprite.blueskinnyanim1, lvSrcPos, AngleToVector(MathHelper.ToRadians(lrTarget + maAngles[3])), 12, 25, Config.nulltexture, true, PlayerIndex.One, false, eProjectileBehaviour.LASERINFINITE, 0, eHitBoxName.EnemyBulletSmall, mMyMaster.mnEnemyIndexTag);
            }
            // After 15 shots the sweep reaches 0, and both lasers point straight at the target for
            // the rest of the attack.
            maAngles[3] -= 3f;
            if (maAngles[3] < 0f)
            {
                maAngles[3] = 0f;
            }
        }

        /// <summary>
        /// Radians from the +X axis; with screen Y pointing down, positive angles turn clockwise on
        /// screen.
        /// </summary>
        public float VectorToAngle(Vector2 vector)
        {

            return (float)Math.Atan2(vector.Y, vector.X);
        }

        /// <summary>
        /// True only between EndAttackSequence and the next step: the last attack has finished and
        /// no new one has begun.
        /// </summary>
        public bool mbClearToAdvance()
        {
            if (mnCounters[0] == 0 && mnCounters[1] == 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Unit vector for an angle in radians; 90 degrees converted to radians gives (0, 1),
        /// straight down the screen.
        /// </summary>
        public Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        public void ArcFire(Vector2 lSourcePosition, float lrShotAngle, float lrArcSpread, float lBulletSpeed)
        {
            // The angle advances by 2 before each shot, so the first bullet is at start + 2 and
            // the last is the first angle at or past the end. Example: 90 with spread 10 fires at
            // 87, 89, 91, 93 and 95; spread 0 fires nothing.
            float startangle = lrShotAngle - lrArcSpread / 2;
            float endangle = lrShotAngle + lrArcSpread / 2;

            maAngles[0] = startangle;
            while (maAngles[0] < endangle)
            {
                maAngles[0] += 2;
                ProjectileObj laProjectile = ProjectileObjManager.DoProjectile(eProjectileSprite.redanim4, lSourcePosition, AngleToVector(MathHelper.ToRadians(maAngles[0])), lBulletSpeed, 5f, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.ACCEL, 0, eHitBoxName.EnemyBulletSmall, mMyMaster.mnEnemyIndexTag);
                laProjectile.mbHasAdditiveGlow = true;
                laProjectile.mrAdditiveGlowScale = 1f;
                laProjectile.mcRed = 192;
                laProjectile.mcGreen = 0;
                laProjectile.mcBlue = 96;


            }
        }

        public void FlowerBurst(Vector2 lFirePos, Vector2 lBaseDir, int lnInitialBullets, float lrMinimumBulletSpeed, eProjectileSprite lSprite)
        {
            float localdegreestate = MathHelper.ToDegrees(VectorToAngle(lBaseDir));
            for (int i = lnInitialBullets; i > 0; i--)
            {
                localdegreestate = MathHelper.ToDegrees(VectorToAngle(lBaseDir));
                // Rings with an even count are turned by a further 10 degrees.
                if (i % 2 == 0)
                {
                    localdegreestate += 10;
                }
                // Ring i fires i + 1 bullets spaced 360 / i degrees apart, the first at base + 360
                // / i. Example: i = 4 gives steps of 90.
                float localdivisor = 360f / i;
                for (int j = 0; j <= i; j++)
                {
                    localdegreestate += localdivisor;

                    // Bullets start at speed -4, and ring i is capped at lrMinimumBulletSpeed +
                    // 0.5 × i. Example: a minimum of 2 with 4 rings gives caps of 4, 3.5, 3 and
                    // 2.5.
                    ProjectileObj localnewenemy = ProjectileObjManager.DoProjectile(lSprite, lFirePos, AngleToVector(MathHelper.ToRadians(localdegreestate)), -4f, 1f, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, mMyMaster.mnEnemyIndexTag);
                    localnewenemy.mbHasAdditiveGlow = true;
                    localnewenemy.mbSpeedCap = true;
                    localnewenemy.mrSpeedCap = lrMinimumBulletSpeed + 0.5f * i;
                }
            }
        }

        public void DispersingLineShot(Vector2 lSourcePosition, float lnBaseAngle, int lnNumBullets, float lTopBulletSpeed)
        {

            // Every bullet shares the same point and angle; only the speeds differ, so the bullets
            // spread out along one line.
            maAngles[0] = lnBaseAngle;
            taVector = lSourcePosition;

            for (int i = lnNumBullets; i > 0; i--)
            {
                // The speed drops by 1 before the first shot, so the first bullet leaves at
                // lTopBulletSpeed - 1. Example: 5 bullets at 5 go at 4, 3, 2, 2, 2.
                lTopBulletSpeed -= 1;
                if (lTopBulletSpeed < 2f)
                {
                    lTopBulletSpeed = 2f;
                }
                ProjectileObj laProjectile = ProjectileObjManager.DoProjectile(eProjectileSprite.redanim1, taVector, AngleToVector(MathHelper.ToRadians(maAngles[0])), lTopBulletSpeed, 5f, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletBig, mMyMaster.mnEnemyIndexTag);
                laProjectile.mbHasAdditiveGlow = true;
                laProjectile.mrAdditiveGlowScale = 1f;
                laProjectile.mcRed = 190;
                laProjectile.mcGreen = 46;
                laProjectile.mcBlue = 255;
            }


        }

        public void NewAttackSequence()
        {
            // Clears the done flag as well, so mbClearToAdvance stays false until the next attack
            // ends.
            mnCounters[1] = 0;
            mnCounters[0] = 0;
        }

        public void EndAttackSequence()
        {
            // Hands control back to the owner with a short fire interval and the ending preset's
            // cooldown, and clears the step count, so a preset that keeps being called starts
            // again from step 1.
            mMyMaster.FireInterval = 0.01f;
            mMyMaster.TimeRemainingToFire = mThisAttackCoolDown;
            mnCounters[1] = 1;
            mnCounters[0] = 0;
        }

        public void PRESET_TB9K_Tentacles(Vector2 lvSrcPos)
        {
            mMyMaster.FireInterval = 1f;
            mThisAttackCoolDown = 0.1f;
            // With a timeStep of 1/60 this adds 1 per call, so the step advances about every
            // second call. The tentacles fire on every call made while the step is 1.
            mTimeStepFix += 1 * (Game1.timeStep * 60);
            if (mTimeStepFix > 1)
            {
                mnCounters[0]++;
                mTimeStepFix = 0;
            }
            // 90 degrees points straight down the screen.
            float ang = 90;

            if (mnCounters[0] > 1)
            {
                EndAttackSequence();
            }
            if (mnCounters[0] == 1)
            {
                TentacleFire(lvSrcPos, ang, 5, 2f);
            }
        }

        public void PRESET_TB9K_CIRCLEWALL(Vector2 lvSrcPos)
        {
            mMyMaster.FireInterval = 0.01f;
            mThisAttackCoolDown = 0.1f;
            mTimeStepFix += 1 * (Game1.timeStep * 60);
            if (mTimeStepFix > 1)
            {
                mnCounters[0]++;
                mTimeStepFix = 0;
            }

            maAngles[2] = 0;
            float ang = maAngles[2];
            if (mnCounters[0] > 1)
            {
                EndAttackSequence();
            }
            if (mnCounters[0] == 1)
            {
                // This pattern spawns only a shockwave particle, no bullets.
                NormPartObjManager.DoParticle(Config.ParticleShockWave_NONPREMUL, lvSrcPos, Vector2.Zero, 0f, eEffectObjType.shockwavesmall, 90);
            }
        }

        public void PRESET_TB9K_ResetSideLasers()
        {
            maAngles[3] = 45f;
        }

        public void PRESET_ENEMY_FireSingleLine(Vector2 lvSrcPos, float lnDegrees)
        {
            // Fires two line bullets at speeds 10 and 9 on call 2; calls 3 to 10 only wait, and
            // call 11 ends the attack.
            mMyMaster.FireInterval = 0.25f;
            mThisAttackCoolDown = 1f;
            mnCounters[0]++;
            if (mnCounters[0] > 10)
            {
                EndAttackSequence();
            }
            switch (mnCounters[0])
            {
                case 2:
                    DispersingLineShot(lvSrcPos, lnDegrees, 2, 11);
                    break;
            }
        }

        public void PRESET_ENEMY_BasicOneShot(Vector2 lvSrcPos, float lrDegrees)
        {
            // Same timing as FireSingleLine, with slower bullets at 8 and 7.
            mMyMaster.FireInterval = 0.25f;
            mThisAttackCoolDown = 1f;
            mnCounters[0]++;
            if (mnCounters[0] > 10)
            {
                EndAttackSequence();
            }
            switch (mnCounters[0])
            {
                case 2:
                    DispersingLineShot(lvSrcPos, lrDegrees, 2, 9);
                    break;
            }
        }

        public void PRESET_ENEMY_RapidFireBlobShot(eProjectileSprite lProjSprite, Vector2 lvSrcPos, float lrDegrees, float lrConeSpread, int lnStartBullets, float lrBulletSpeed)
        {
            mMyMaster.FireInterval = 0.25f;
            mThisAttackCoolDown = 0.25f;
            // The step follows the timestep accumulator, so BlobShot fires on every call made
            // while the step is 2; the attack ends once the step passes 2.
            mTimeStepFix += 1 * (Game1.timeStep * 60);
            if (mTimeStepFix > 1)
            {
                mnCounters[0]++;
                mTimeStepFix = 0;
            }
            if (mnCounters[0] > 2)
            {
                EndAttackSequence();
            }
            switch (mnCounters[0])
            {
                case 2:
                    BlobShot(lProjSprite, lvSrcPos, lrConeSpread, lrDegrees, lnStartBullets, lrBulletSpeed);
                    break;
            }
        }

        public void PRESET_ENEMY_BlobShot(eProjectileSprite lProjSprite, Vector2 lvSrcPos, float lrDegrees, float lrConeSpread, int lnStartBullets, float lrBulletSpeed)
        {
            mMyMaster.FireInterval = 0.25f;
            mThisAttackCoolDown = 0.25f;
            // Like RapidFireBlobShot, but the wait goes on until the step passes 7.
            mTimeStepFix += 1 * (Game1.timeStep * 60);
            if (mTimeStepFix > 1)
            {
                mnCounters[0]++;
                mTimeStepFix = 0;
            }
            if (mnCounters[0] > 7)
            {
                EndAttackSequence();
            }
            switch (mnCounters[0])
            {
                case 2:
                    BlobShot(lProjSprite, lvSrcPos, lrConeSpread, lrDegrees, lnStartBullets, lrBulletSpeed);
                    break;
            }
        }

        public void PRESET_ENEMY_DarkInterceptorFire(Vector2 lvSrcPos, float lrDegrees, float lrConeSpread, int lnStartBullets, float lrBulletSpeed, bool lbDontFire, eProjectileBehaviour lProjBehave, eProjectileSprite lSprite)
        {
            mMyMaster.FireInterval = 0.1f;
            mThisAttackCoolDown = 0.01f;
            // The step is raised before lbDontFire is checked, so a skipped shot still uses up the
            // attack and the next call ends it.
            mnCounters[0]++;
            if (mnCounters[0] > 1)
            {
                EndAttackSequence();
            }
            switch (mnCounters[0])
            {
                case 1:
                    if (lbDontFire)
                    {
                        return;
                    }
                    // Bullets ignore speed ramps and have dark cores.
                    SingleArcLine(lvSrcPos, lrDegrees, lrConeSpread, lnStartBullets, lrBulletSpeed, lProjBehave, true, lSprite, true);
                    break;
            }
        }

        public void PRESET_ENEMY_InterceptorFire(Vector2 lvSrcPos, float lrDegrees, float lrConeSpread, int lnStartBullets, float lrBulletSpeed, bool lbDontFire, eProjectileBehaviour lProjBehave, eProjectileSprite lSprite)
        {
            mMyMaster.FireInterval = 0.1f;
            mThisAttackCoolDown = 0.01f;
            mnCounters[0]++;
            if (mnCounters[0] > 1)
            {
                EndAttackSequence();
            }
            switch (mnCounters[0])
            {
                case 1:
                    if (lbDontFire)
                    {
                        return;
                    }
                    // As DarkInterceptorFire, but without dark cores.
                    SingleArcLine(lvSrcPos, lrDegrees, lrConeSpread, lnStartBullets, lrBulletSpeed, lProjBehave, true, lSprite, false);
                    break;
            }
        }

        /// <summary>
        /// This overload also lets the caller choose the bullet hitbox.
        /// </summary>
        public void PRESET_ENEMY_InterceptorFire(Vector2 lvSrcPos, float lrDegrees, float lrConeSpread, int lnStartBullets, float lrBulletSpeed, bool lbDontFire, eProjectileBehaviour lProjBehave, eProjectileSprite lSprite, eHitBoxName lHitbox)
        {
            mMyMaster.FireInterval = 0.1f;
            mThisAttackCoolDown = 0.01f;
            mnCounters[0]++;
            if (mnCounters[0] > 1)
            {
                EndAttackSequence();
            }
            switch (mnCounters[0])
            {
                case 1:
                    if (lbDontFire)
                    {
                        return;
                    }
                    SingleArcLine(lvSrcPos, lrDegrees, lrConeSpread, lnStartBullets, lrBulletSpeed, lProjBehave, true, lSprite, false, lHitbox);
                    break;
            }
        }

        public void PRESET_ENEMY_ConeAndLine(Vector2 lvSrcPos, float lrDegrees, float lrConeSpread, int lnStartBullets, float lrBulletSpeed)
        {
            mMyMaster.FireInterval = 0.25f;
            mThisAttackCoolDown = 0.25f;
            // ConeAlongArc fires on call 2, and call 3 ends the attack.
            mnCounters[0]++;
            if (mnCounters[0] > 2)
            {
                EndAttackSequence();
            }
            switch (mnCounters[0])
            {
                case 2:
                    ConeAlongArc(lvSrcPos, lrDegrees, lrConeSpread, lnStartBullets, lrBulletSpeed, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim4);
                    break;
            }
        }

        public void PRESET_ENEMY_StallingCone(Vector2 lvSrcPos, float lrDegrees, float lrConeSpread, int lnStartBullets, float lrBulletSpeed)
        {
            mMyMaster.FireInterval = 0.25f;
            mThisAttackCoolDown = 0.25f;
            // The stalling cone fires on call 2, and call 11 ends the attack.
            mnCounters[0]++;
            if (mnCounters[0] > 10)
            {
                EndAttackSequence();
            }
            switch (mnCounters[0])
            {
                case 2:
                    StallingConeLine(lvSrcPos, lrDegrees, lrConeSpread, lnStartBullets, lrBulletSpeed);
                    break;
            }
        }

        public void PRESET_BOSS_VoidRays(Vector2 lvSrcPos)
        {
            mMyMaster.FireInterval = 0.25f;
            mThisAttackCoolDown = 1f;
            mnCounters[0]++;
            if (mnCounters[0] > 10)
            {
                EndAttackSequence();
            }

            // Call 2 returns early; call 3 fires a ring of 36 bullets.
            if (mnCounters[0] == 2)
            {
                return;
            }
            if (mnCounters[0] == 3)
            {
                SingularityExplosion(10f, lvSrcPos);
            }
        }

        public void PRESET_BOSS_VoidRaysLight(Vector2 lvSrcPos)
        {
            mMyMaster.FireInterval = 0.1f;
            mThisAttackCoolDown = 1f;
            mnCounters[0]++;
            if (mnCounters[0] > 10)
            {
                EndAttackSequence();
            }
            if (mnCounters[0] == 3)
            {
                SingularityExplosion(10f, lvSrcPos);
            }

            // Calls 4 to 6 each aim an 18-bullet ribbon at a randomly chosen player; they are
            // skipped when there are no players.
            if (mnCounters[0] >= 4 && mnCounters[0] <= 6 && PlayerShip.PlayerShips.Count > 0)
            {
                Vector2 targetpos;
                int index = rnd.Next(PlayerShip.PlayerShips.Count);
                targetpos = PlayerShip.PlayerShips[index].Position;
                RibbonFire(lvSrcPos, targetpos, 4f, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim3, 18);
            }
        }
    }
}
