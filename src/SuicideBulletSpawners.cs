using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    public static partial class SuicideBulletSpawners
    {
        //Variables.
        ///<summary>
        /// Int that holds the current frame count value.
        ///</summary>
        public static int mnCounter;
        ///<summary>
        /// Randomly get instance of random.
        ///</summary>
        public static Random mRnd;
        ///<summary>
        /// List of spawned bullets.
        ///</summary>
        public static List<Vector4> maBullets;
        ///<summary>
        /// List of bullet indexes to remove.
        ///</summary>
        public static List<int> maDeadIndices;

        ///<summary>
        ///Called per-frame, runs the spawns every few frames unless the game is paused.
        ///</summary>
        public static void Update()
        {
            if (World.mbPaused)
                return;

            // Counts frames since the last spawn pass; it only advances while unpaused, so pausing
            // freezes the spawn timing instead of letting spawns pile up.
            mnCounter++;

            // Runs the spawns once the counter passes 5, so they fire every sixth unpaused frame,
            // and the counter restarts at zero afterwards.
            if (mnCounter > 5)
            {
                RunSpawns();
                mnCounter = 0;
            }
        }

        ///<summary>
        /// Clears every spawner and restarts the frame count and the random sequence.
        ///</summary>
        public static void Reset()
        {
            mnCounter = 0;
            maBullets = new List<Vector4>();
            maDeadIndices = new List<int>();
            mRnd = new Random();
        }

        ///<summary>
        /// Each spawner is (x, y) = position, z = base angle in degrees, w = shots left. It fires
        /// one suicide bullet within 10 degrees of its angle; the bullet backs off, then locks on
        /// a player. Spawners with no shots left are removed, highest index first.
        ///</summary>
        public static void RunSpawns()
        {
            for (int i = 0; i < maBullets.Count; i++)
            {
                Vector4 lSpawn = maBullets[i];
                float lrAngle = MathHelper.ToRadians(lSpawn.Z + mRnd.Next(-10, 11));
                ProjectileObjManager.DoProjectile(eProjectileSprite.pinksquidanim2, new Vector2(lSpawn.X, lSpawn.Y), new Vector2((float)Math.Cos(lrAngle), (float)Math.Sin(lrAngle)), -2f, 1f, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.SUICIDEBULLET, 0, eHitBoxName.EnemyBulletSmall, -1);
                lSpawn.W -= 1;
                maBullets[i] = lSpawn;
                if (lSpawn.W <= 0)
                {
                    maDeadIndices.Add(i);
                }
            }
            for (int i = maDeadIndices.Count - 1; i >= 0; i--)
            {
                maBullets.RemoveAt(maDeadIndices[i]);
            }
            maDeadIndices.Clear();
        }
    }
}
