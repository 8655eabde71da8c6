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
    }
}
