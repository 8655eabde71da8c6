/*
 * Fires radial bullet volleys from the enemy passed to the constructor. DoAttack picks arc
 * parameters for a pattern, and CPATT_Arc spawns rings of projectile pairs around that enemy's
 * facing. CPATT_Arc counts its volleys in mnCounters[0], so a pattern stops after six volleys
 * until Reset zeroes the counters.
 */
using System;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    public class ChronoFireManager
    {
        private EnemyObj mMyMaster;
        public static Random rnd = new Random();
        public static float mTimeStepFix = 0f;
        public int mnArrLen;
        public float[] maAngles = new float[10];
        public int[] mnCounters = new int[10];
        public float mAngleIncrement = 3f;
        public bool mbPrepDone;
        public ChronoFireManager(EnemyObj lMaster) => mMyMaster = lMaster;

        public void Reset()
        {
            for (int index = 0; index < maAngles.Length; ++index)
            {
                maAngles[index] = 0.0f;
                mnCounters[index] = 0;
            }
            mAngleIncrement = 3f;
            // Also clears the static time-step value, which every instance shares.
            ChronoFireManager.mTimeStepFix = 0.0f;
        }

        public void DoAttack(eChronoShotPattern lPattern)
        {
            switch (lPattern)
            {
                case eChronoShotPattern.eHexArc:
                    CPATT_Arc(9, 360f, 6f, 0.5f);
                    break;
                case eChronoShotPattern.eCircleSpam:
                    CPATT_Arc(15, 360f, 6f, 0.5f);
                    break;
            }
        }

        public void CPATT_Arc(int lnNumBullets, float lrArcSpread, float lrBulletSpeed, float lrInterval)
        {
            float halfSpread = lrArcSpread / 2f;
            // The interval is written before the volley limit check, so it is updated even on
            // calls that fire nothing.
            mMyMaster.Chronoblast_FireInterval = lrInterval;
            Vector2 direction = Vector2.Zero;
            // Counters 0 through 5 fire, so there are at most six volleys.
            if (mnCounters[0] > 5)
                return;
            // Even-numbered volleys add one bullet, so the ring alternates: eHexArc gives 10
            // bullets 36 degrees apart, then 9 bullets 40 degrees apart.
            if (mnCounters[0] % 2 == 0)
                ++lnNumBullets;
            float angleStep = lrArcSpread / (float)lnNumBullets;
            // Starts half a spread behind the facing plus half a step, and the loop adds a step
            // before each shot. With facing 0 and a 36 degree step, the first bullet goes at -162
            // + 36 = -126 degrees.
            maAngles[0] = MathHelper.ToDegrees(VectorToAngle(mMyMaster.Direction)) - halfSpread;
            maAngles[0] += angleStep / 2f;
            for (int index = 0; index < lnNumBullets; ++index)
            {
                maAngles[0] += angleStep;
                direction = AngleToVector(MathHelper.ToRadians(maAngles[0]));
                ProjectileObjManager.DoProjectile(eProjectileSprite.bluecircleanim1, mMyMaster.mPosition, direction, -lrBulletSpeed, 5f, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, mMyMaster.mnEnemyIndexTag);
                // A second bullet at half speed sits midway back toward the previous ring angle.
                direction = AngleToVector(MathHelper.ToRadians(maAngles[0] - angleStep / 2f));
                ProjectileObjManager.DoProjectile(eProjectileSprite.bluecircleanim1, mMyMaster.mPosition, direction, -lrBulletSpeed / 2f, 5f, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, mMyMaster.mnEnemyIndexTag);
            }
            ++mnCounters[0];
        }

        /// <summary>
        /// Returns radians, which CPATT_Arc converts to degrees.
        /// </summary>
        public float VectorToAngle(Vector2 vector) => (float)Math.Atan2(vector.Y, vector.X);

        public Vector2 AngleToVector(float angle) => new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
    }
}
