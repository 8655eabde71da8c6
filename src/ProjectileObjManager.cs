/*
 * Keeps projectiles in shared static lists: enemy shots in ActiveProjectiles, player shots in
 * ActivePlayer, and spare objects in InactiveProjectiles. DoProjectile takes a sleeping player
 * slot or a pooled object and resets it. ProjectileDiedTrigger queues a dying enemy shot in
 * PruneIndexes, and CleanUp moves it back to the pool; ExpensiveCleanup sweeps by position
 * instead. Each frame UpdateWithThreading updates player shots here and enemy shots either on four
 * ThreadWorkers or in three inline segments. Initialize runs first and InitThreads after it, and
 * WaitForThreadsToComplete must return before the lists change again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Chronoblast
{
    public static partial class ProjectileObjManager
    {
        /// <summary>
        /// One flag per player, sized 2 by Initialize. ProcessNecessaryBulletCancels runs a cash
        /// cancel for each raised flag.
        /// </summary>
        public static bool[] mbBulletCancelQueued;
        public static bool mbThreading;
        public static Random mRnd;
        public static int mMidPool;

        public static List<Vector4> maEnemyRadiusCancels=new List<Vector4>();

        /// <summary>
        /// Four workers over fixed index ranges of ActiveProjectiles. They are built in Initialize
        /// and get their ranges in InitThreads.
        /// </summary>
        public static ThreadWorker mPool1;
        public static ThreadWorker mPool2;
        public static ThreadWorker mPool3;
        public static ThreadWorker mPool4;

        /// <summary>
        /// The number of objects Initialize puts in the pool and WonkyInit fires; it must be set
        /// before either runs.
        /// </summary>
        public static int InitialProjectilePool;
        public static int mnCashReturnActivationsThisFrame;

        public static List<ProjectileObj> ActivePlayer = new List<ProjectileObj>();
        public static List<ProjectileObj> ActiveProjectiles = new List<ProjectileObj>();
        public static List<ProjectileObj> InactiveProjectiles = new List<ProjectileObj>();
        public static List<ProjectileObj> RenderList = new List<ProjectileObj>();
        public static List<ProjectileObj> Evils = new List<ProjectileObj>();
        public static List<ProjectileObj> PlayerProjectileList=new List<ProjectileObj>();
        public static List<int[,]> maEnemyDeadIndexTag = new List<int[,]>();

        /// <summary>
        /// One entry per bullet cancelled by BulletCancel: x, y, the player credited, and 1 for a
        /// cash cancel or 0 otherwise.
        /// </summary>
        public static List<Vector4> maCancelledBulletPositions=new List<Vector4>();
        
        /// <summary>
        /// ActiveProjectiles indices waiting for CleanUp; the list can hold -1 and repeats.
        /// </summary>
        public static List<int> PruneIndexes = new List<int>();

        public static Game1 mGame;
        public static bool mSysThreadRunning;
        public static bool mbDrawComplete;

        public static byte mRed;
        public static byte mGreen;
        public static byte mBlue;

        public static float mrEnemyFireSoundTimer;
        public static float mrMaxSpeed;

        public static bool mbSlowMo;
        public static int mnHighestRank;
        public static float mrAngleCalc;
        public static bool mbExpert;
        public static bool mbPRINCESS_SLOW;
        public static bool mbHardcoreMode;
        public static bool mbHard_Leniance;
        public static bool mbHyperMode;
        public static void ProcessNecessaryBulletCancels()
        {
            // Index i is the player number passed to BulletCancel. Each raised flag fires once and
            // is then cleared.
            for (int i = 0; i < mbBulletCancelQueued.Length; i++)
            {
                if (mbBulletCancelQueued[i])
                {
                    BulletCancel(true, i);
                    mbBulletCancelQueued[i] = false;
                }
            }
        }
        /// <summary>
        /// Busy-waits on the calling thread until no worker reports IsWorking. The limit is a count
        /// of loops, not a time: after 3,000,000 loops it throws, so a worker that never finishes
        /// surfaces as an exception.
        /// </summary>
        public static void WaitForThreadsToComplete()
        {
            if (!mbThreading)
            {
                return;
            }
            int lnPenElim = 0;
            while (mPool1.IsWorking || mPool2.IsWorking || mPool3.IsWorking || mPool4.IsWorking)
            {
                lnPenElim++;
                if (lnPenElim > 2999999)
                {
                    throw new Exception("Threads spiralled out of control!");
                }
            }
        }
      
        /// <summary>
        /// Fills the inactive pool with InitialProjectilePool objects, so InitialProjectilePool
        /// must be set before this is called. mRnd uses a fixed seed of 100, so its random sequence
        /// repeats from run to run. The four workers are built here so QuitGame can dispose them,
        /// but they only run once InitThreads is called; until then updates stay on this thread.
        /// </summary>
        public static void Initialize(Game1 lGame)
        {
            mbBulletCancelQueued = new bool[2];
            // Workers are created on the first call only. A later call keeps them but adds another
            // InitialProjectilePool objects to the pool.
            if (mPool1 == null)
            {
                mPool1 = new ThreadWorker();
                mPool2 = new ThreadWorker();
                mPool3 = new ThreadWorker();
                mPool4 = new ThreadWorker();
            }

            for (int i = 0; i < InitialProjectilePool; i++)
            {
                ProjectileObj lProjectile = new ProjectileObj();
                lProjectile.Asleep = false;
                InactiveProjectiles.Add(lProjectile);
            }
            mGame = lGame;
            mRnd = new Random(100);
        }

        /// <summary>
        /// Fires one shot. Player shots reuse a sleeping slot of ActivePlayer; enemy shots take
        /// the last inactive object (or a new one) and join ActiveProjectiles. The explosion sheet
        /// and skew are passed on to Reset, which does not use them.
        /// </summary>
        public static ProjectileObj DoProjectile(eProjectileSprite lSprite, Vector2 lPosition, Vector2 lDirection, float lrSpeed, float lrDamage, SpriteSheet lExplosionSheet, bool lbNoSpeedMul, PlayerIndex lPlayer, bool lbSetPlayerIndex, eProjectileBehaviour lBehaviour, int lnSkew, eHitBoxName lHitBox, int lnEnemyIndex)
        {
            ProjectileObj lProj = null;
            if (lbSetPlayerIndex)
            {
                // The first sleeping ActivePlayer entry is reused, so the player list does not
                // grow while any slot sleeps.
                for (int i = 0; i < ActivePlayer.Count; i++)
                {
                    if (ActivePlayer[i] != null && ActivePlayer[i].Asleep)
                    {
                        lProj = ActivePlayer[i];
                        break;
                    }
                }
            }
            // Enemy shots always take a new slot; a player shot takes one only when no sleeping
            // slot was found.
            bool lbNewSlot = (lProj == null);
            if (lbNewSlot)
            {
                if (InactiveProjectiles.Count > 0)
                {
                    // The object comes from the end of the pool, so no entries shift. An empty
                    // pool makes a new object instead of failing.
                    lProj = InactiveProjectiles[InactiveProjectiles.Count - 1];
                    InactiveProjectiles.RemoveAt(InactiveProjectiles.Count - 1);
                }
                else
                {
                    lProj = new ProjectileObj();
                }
            }

            // Reset runs before the fields set after it, so those values win over whatever Reset
            // leaves in them.
            lProj.Reset(Config.ProjectileGridSheet, lPosition, lDirection, lrSpeed, lrDamage, lExplosionSheet, lPlayer, lbSetPlayerIndex, lBehaviour, lnSkew, lHitBox);
            lProj.noSpeedMul = lbNoSpeedMul;
            lProj.mnEnemyIndex = lnEnemyIndex;
            lProj.mHitBoxDimensions = HitboxManager.GetDimensions(lHitBox);
            lProj.mSpriteIndex = lSprite;
            lProj.SetSpriteParams();
            lProj.ProcessOverrides();
            lProj.SetHitBox();

            if (lbSetPlayerIndex)
            {
                // A reused player slot is already in ActivePlayer, so only a new object is added.
                if (lbNewSlot)
                {
                    ActivePlayer.Add(lProj);
                }
            }
            else
            {
                ActiveProjectiles.Add(lProj);
                // World.mnPeakProjectiles tracks the largest ActiveProjectiles count seen.
                if (ActiveProjectiles.Count > World.mnPeakProjectiles)
                {
                    World.mnPeakProjectiles = ActiveProjectiles.Count;
                }
            }
            return lProj;
        }

        /// <summary>
        /// The same shot with the speed ramps of ProjectileObj.Update switched off, so it keeps
        /// the speed it was fired at.
        /// </summary>
        public static ProjectileObj DoNonMultipliedProjectile(eProjectileSprite lSprite, Vector2 lPosition, Vector2 lDirection, float lrSpeed, float lrDamage, SpriteSheet lExplosionSheet, bool lbNoSpeedMul, PlayerIndex lPlayer, bool lbSetPlayerIndex, eProjectileBehaviour lBehaviour, int lnSkew, eHitBoxName lHitBox, int lnEnemyIndex)
        {
            ProjectileObj lProj = DoProjectile(lSprite, lPosition, lDirection, lrSpeed, lrDamage, lExplosionSheet, lbNoSpeedMul, lPlayer, lbSetPlayerIndex, lBehaviour, lnSkew, lHitBox, lnEnemyIndex);
            // This overwrites the lbNoSpeedMul passed to DoProjectile, so that argument makes no
            // difference here.
            lProj.noSpeedMul = true;
            return lProj;
        }

        /// <summary>
        /// Player-only path: the shot always takes an ActivePlayer slot.
        /// </summary>
        public static ProjectileObj DoPlayerProj(eProjectileSprite lSprite, Vector2 lPosition, Vector2 lDirection, float lrSpeed, float lrDamage, SpriteSheet lExplosionSheet, bool lbNoSpeedMul, PlayerIndex lPlayer, bool lbSetPlayerIndex, eProjectileBehaviour lBehaviour, int lnSkew, eHitBoxName lHitBox, int lnEnemyIndex)
        {
            return DoProjectile(lSprite, lPosition, lDirection, lrSpeed, lrDamage, lExplosionSheet, lbNoSpeedMul, lPlayer, true, lBehaviour, lnSkew, lHitBox, lnEnemyIndex);
        }

        /// <summary>
        /// Cancels every live enemy bullet and credits it to lnPlayer. With lbCash each bullet
        /// turns into a white cash return that pays out to that player; without it (the bomb) the
        /// bullet is popped silently. Player shots and bullets already returning or nullified are
        /// left alone.
        /// </summary>
        public static void BulletCancel(bool lbCash, int lnPlayer)
        {
            for (int i = 0; i < ActiveProjectiles.Count; i++)
            {
                ProjectileObj lProj = ActiveProjectiles[i];
                if (lProj == null || lProj.Asleep || lProj.TaggedAsPlayer)
                {
                    continue;
                }
                if (lProj.ProjBehaviour == eProjectileBehaviour.CASH_RETURN || lProj.ProjBehaviour == eProjectileBehaviour.nullified)
                {
                    continue;
                }
                // Recorded before the behaviour changes, with the cash flag stored as 1 or 0 in W.
                maCancelledBulletPositions.Add(new Vector4(lProj.Position.X, lProj.Position.Y, lnPlayer, lbCash ? 1 : 0));
                lProj.myPlayerIndex = (PlayerIndex)lnPlayer;
                if (lbCash)
                {
                    lProj.ProjBehaviour = eProjectileBehaviour.CASH_RETURN;
                    lProj.mcRed = 255;
                    lProj.mcBlue = 255;
                    lProj.mcGreen = 255;
                    // Velocity 0 keeps the bullet where it was cancelled while
                    // mbAwaitingActivation is set.
                    lProj.Velocity = 0.0f;
                    lProj.mbAwaitingActivation = true;
                    lProj.mbTurnEvil = false;
                    lProj.mbIsEvil = false;
                    lProj.mbDarkCore = false;
                    lProj.mbFullWhite = true;
                    lProj.mbForceGlow = true;
                    lProj.mrAdditiveGlowScale = 2f;
                    lProj.SetSpriteParams();
                }
                else
                {
                    lProj.Explode(true);
                }
            }
        }

        /// <summary>
        /// Moves every queued index from ActiveProjectiles to the inactive pool, highest first so
        /// the lower indices stay valid. -1 (a bullet no longer listed) and repeats are skipped.
        /// </summary>
        public static void CleanUp()
        {
            // The ascending sort puts repeats next to each other, which the lnLast check relies
            // on. Example: [5, 2, 5, -1] sorts to [-1, 2, 5, 5]; CleanUp removes 5, skips the
            // second 5, removes 2 and skips -1. An index past the end of the list is skipped too.
            PruneIndexes.Sort();
            int lnLast = -1;
            for (int i = PruneIndexes.Count - 1; i >= 0; i--)
            {
                int lnIdx = PruneIndexes[i];
                if (lnIdx < 0 || lnIdx == lnLast || lnIdx >= ActiveProjectiles.Count)
                {
                    continue;
                }
                lnLast = lnIdx;
                ActiveProjectiles[lnIdx].Asleep = true;
                ActiveProjectiles[lnIdx].mbHasBeenListed = false;
                InactiveProjectiles.Add(ActiveProjectiles[lnIdx]);
                ActiveProjectiles.RemoveAt(lnIdx);
            }
            PruneIndexes.Clear();
        }
        /// <summary>
        /// Fires InitialProjectilePool enemy projectiles at (-600, -600), heading up and left,
        /// which moves that many pooled objects into ActiveProjectiles. Their X is below -128, so
        /// ExpensiveCleanup returns any of them still that far left to the pool.
        /// </summary>
        public static void WonkyInit()
        {
            for (int i = 0; i < InitialProjectilePool; i++)
            {
                ProjectileObjManager.DoProjectile(eProjectileSprite.redanim4, new Vector2(-600f, -600f), new Vector2(-1f,-1f), 100f, 30f, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.ROCKETDEBRIS, 0, eHitBoxName.PlayerBullet1, -1);

            }
        }
        /// <summary>
        /// Only queues every current index; nothing leaves ActiveProjectiles until CleanUp runs.
        /// </summary>
        public static void PurgeAll()
        {
            for (int i = ActiveProjectiles.Count - 1; i >= 0; i--)
            {
                PruneIndexes.Add(i);
            }
        }
        /// <summary>
        /// Moves the shot to (-999, -999) first. A player shot stays in ActivePlayer, asleep with
        /// frameLife 0, for DoProjectile to reuse. An enemy shot is queued by its current list
        /// index, which stays right only if ActiveProjectiles is not reordered before CleanUp. A
        /// shot missing from the list queues -1, which CleanUp skips.
        /// </summary>
        public static void ProjectileDiedTrigger(ProjectileObj mProjectile)
        {
            mProjectile.Position.X = -999;
            mProjectile.Position.Y = -999;
            if (mProjectile.TaggedAsPlayer)
            {
                mProjectile.frameLife = 0;
                mProjectile.Asleep = true;
            }
            else
            {
                PruneIndexes.Add(ProjectileObjManager.ActiveProjectiles.IndexOf(mProjectile));
            }
        }
        /// <summary>
        /// Assigns ranges 0-600, 600-1200, 1200-1800 and 1800-3600 of ActiveProjectiles, so an
        /// enemy projectile at index 3600 or above is updated by no worker. Initialize must already
        /// have built the workers. From here on, UpdateWithThreading hands enemy updates to them.
        /// </summary>
        public static void InitThreads(Game1 lGame)
        {
            mPool1.init(lGame, 0, 600, 3);
            mPool2.init(lGame, 600, 1200, 4);
            mPool3.init(lGame, 1200, 1800, 5);
            mPool4.init(lGame, 1800, 3600, 1);
            
            mbThreading = true;
        }
        public static void Update(float lrStep)
        {
            // Example: RANK 3 gives 11, and RANK 9 gives 17, which is capped to 14.
            mrMaxSpeed = 8+World.RANK;
            if (mrMaxSpeed > 14f)
            {
                mrMaxSpeed = 14;
            }

            // On easy or hard, more enemy bullets than that skill's World threshold switches on
            // its stasis factor. Any other skill, or a lower count, sets it to 0.
            if (Game1.mGameSkill == eSkillSetting.easy && ActiveProjectiles.Count > World.mnBULLETCOUNT_Easy)
            {
                World.mrDifficultyAssistStasis = World.mrSTASISFACTOR_Easy;
            }
            else if (Game1.mGameSkill == eSkillSetting.hard&&ActiveProjectiles.Count>World.mnBULLETCOUNT_Hard)
            {
                World.mrDifficultyAssistStasis = World.mrSTASISFACTOR_Hard;
            }
            else
            {
                World.mrDifficultyAssistStasis = 0f;
            }
        }
        public static void CheckForSlowMo()
        {
            mbSlowMo = false;
        }
        /// <summary>
        /// Updates player bullets on this thread, then wakes the four workers for the enemy list
        /// (after InitThreads) or updates it here in three segments. Go returns immediately, so
        /// call WaitForThreadsToComplete before touching ActiveProjectiles.
        /// </summary>
        public static void UpdateWithThreading()
        {
            CheckForSlowMo();
            
            // Zeroed before this frame's projectile updates run.
            ProjectileObjManager.mnCashReturnActivationsThisFrame = 0;

            int i;
            for (i = 0; i < ProjectileObjManager.ActivePlayer.Count; i++)
            {
                if (ProjectileObjManager.ActivePlayer[i] != null)
                {
                    // Player shots always update on this thread, whether or not the workers are
                    // running.
                    ProjectileObjManager.ActivePlayer[i].Update(Game1.timeStep);
                }
            }

            if (mbThreading)
            {
                // Go returns without waiting, so the four workers run alongside each other and
                // alongside the code below.
                mPool1.Go();
                mPool2.Go();
                mPool3.Go();
                mPool4.Go();
            }
            else
            {
                // Without workers, the three segments cover the whole list in order on this
                // thread.
                UpdateActives(Game1.timeStep, 0);
                UpdateActives(Game1.timeStep, 1);
                UpdateActives(Game1.timeStep, 2);
            }
            // Adds Game1.trueTimeStep until the timer reaches 1, then stops adding.
            if (mrEnemyFireSoundTimer < 1f)
            {
                mrEnemyFireSoundTimer += Game1.trueTimeStep;
            }
            
        }
        /// <summary>
        /// Splits ActiveProjectiles into thirds by integer division and updates one of them;
        /// segment 2 also takes the remainder. With 10 projectiles lnChunk is 3, so the segments
        /// cover 0-2, 3-5 and 6-9. With fewer than 3, segments 0 and 1 are empty and segment 2
        /// updates them all. A segment other than 0 to 2 updates nothing, and nothing runs while
        /// World.mbPaused is set.
        /// </summary>
        public static void UpdateActives(float lrStep, int segment)
        {
            
            if (World.mbPaused)
            {
                return;
            }
            int lnChunk = ActiveProjectiles.Count / 3;
            int i;
            switch (segment)
            {
                case 0:
                    {
                        for (i = 0; i < lnChunk; i++)
                        {
                            if (i > ActiveProjectiles.Count)
                            {
                                break;
                            }
                            ActiveProjectiles[i].Update(lrStep);
                        }
                        break;
                    }
                case 1:
                    {
                        for (i = lnChunk; i < lnChunk * 2; i++)
                        {
                            if (i > ActiveProjectiles.Count)
                            {
                                break;
                            }
                            ActiveProjectiles[i].Update(lrStep);
                        }
                        break;
                    }
                case 2:
                    {
                        for (i = lnChunk * 2; i < ActiveProjectiles.Count; i++)
                        {
                            if (i > ActiveProjectiles.Count)
                            {
                                break;
                            }
                            ActiveProjectiles[i].Update(lrStep);
                        }

                        break;
                    }
            }
        }
     
        /// <summary>
        /// Draws every active enemy's laser, passing 190, and only during play. Outside level 5
        /// with no boss active, a single additive pass passes true. Otherwise an alpha-blended pass
        /// passing false runs first, with an additive pass passing true on top. Each pass calls its
        /// own Begin and End, so lBatch must not already be begun.
        /// </summary>
        public static void DrawEnemyLasers(SpriteBatch lBatch)
        {
            if (Game1.GameState != eGameState.Playing)
            {
                return;
            }
            if (Config.CurrentLevel != 5 && !Game1.LevelBoss.mbBossActive)
            {
                lBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                for (int i = 0; i < EnemyObjManager.ActiveEnemies.Count; i++)
                {
                    EnemyObjManager.ActiveEnemies[i].DrawLASER(lBatch, 190, true);
                }

                lBatch.End();
            }
            else
            {
                lBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                for (int i = 0; i < EnemyObjManager.ActiveEnemies.Count; i++)
                {
                    EnemyObjManager.ActiveEnemies[i].DrawLASER(lBatch, 190, false);
                }

                lBatch.End();
                lBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
                for (int i = 0; i < EnemyObjManager.ActiveEnemies.Count; i++)
                {
                    EnemyObjManager.ActiveEnemies[i].DrawLASER(lBatch, 190, true);
                }

                lBatch.End();
                
            }


        }
        public static void DrawDarkCores(SpriteBatch spriteBatch, eRenderProjectileList lRenderList)
        {
        }
        public static void ConfirmDraw()
        {
            mbDrawComplete = true;
        }
        /// <summary>
        /// Clears PruneIndexes first, because its indices would no longer match the list after the
        /// removals below. Asleep projectiles are moved to X = -999, so the position test returns
        /// them to the pool along with anything awake left of -128. Walking from the end keeps the
        /// indices not yet visited valid while entries are removed.
        /// </summary>
        public static void ExpensiveCleanup()
         {
            PruneIndexes.Clear();


            for (int i = ActiveProjectiles.Count - 1; i >= 0; i--)
            {
                if (ActiveProjectiles[i] != null)
                {
                    if (ActiveProjectiles[i].Asleep)
                    {
                        ActiveProjectiles[i].Position.X = -999;
                        ActiveProjectiles[i].frameLife = 0;
                    }
                    if (ActiveProjectiles[i].Position.X < -128f)
                    {
                        ActiveProjectiles[i].frameLife = 0;
                        ActiveProjectiles[i].Asleep = true;
                        ActiveProjectiles[i].mbHasBeenListed = false;
                        InactiveProjectiles.Add(ActiveProjectiles[i]);
                        ActiveProjectiles.Remove(ActiveProjectiles[i]);
                    }

                }
            }
           
        }

       
        /// <summary>
        /// Draws a drop shadow, then the text. The shadow is black at half the text alpha and
        /// offset by lrScale pixels on both axes. At lrScale 2 and alpha 255, it sits 2 pixels down
        /// and right with alpha 127.
        /// </summary>
        public static void DrawLeftAligned(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
        {
            SpriteFont drawFont = Game1.font;
            Vector2 lVec = Vector2.Zero;
            lSpriteBatch.DrawString(drawFont, lString, lPos + new Vector2(lrScale * 1), new Color(0, 0, 0, lCol.A / 2), 0f, lVec, lrScale, SpriteEffects.None, 0.5f);
            lSpriteBatch.DrawString(drawFont, lString, lPos + new Vector2(0), lCol, 0f, lVec, lrScale, SpriteEffects.None, 0.5f);
        }
        /// <summary>
        /// Returns the angle in radians from the positive X axis, between -pi and pi. (0, 1) gives
        /// pi / 2, which points down the screen, since screen Y grows downward.
        /// </summary>
        public static float VectorToAngle(Vector2 vector)
        {
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        /// <summary>
        /// Returns the unit vector for an angle in radians, the reverse of VectorToAngle: pi / 2
        /// gives (0, 1), up to rounding.
        /// </summary>
        public static Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
    }
}
