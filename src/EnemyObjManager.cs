/*
 * Spawns enemies from a pool and keeps the bookkeeping for them. Initialize fills InactiveEnemies
 * with sleeping objects. Each spawn method takes the last inactive object, or builds a new one
 * when the pool is empty, sets it up, calls Reset and moves it into ActiveEnemies. Deaths are
 * queued as ActiveEnemies indexes in PruneIndexes, and CleanUp later moves those enemies back to
 * the pool; the spawn and update methods here only append to ActiveEnemies. Update runs every
 * active enemy, while the helper methods spread damage or invader formation changes across the
 * active list.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace Chronoblast
{
    public static class EnemyObjManager
    {
        public static Random mRand = new Random();
        /// <summary>
        /// Counts Update calls that were not skipped because of game over.
        /// </summary>
        public static int NumUpdates = 0;


        /// <summary>
        /// How many sleeping enemies Initialize creates up front.
        /// </summary>
        public static int InitialEnemyPool = 100;
        /// <summary>
        /// Live enemies, updated each frame. Spawning only appends here, so indexes stored in
        /// PruneIndexes keep pointing at the same enemies until CleanUp.
        /// </summary>
        public static List<EnemyObj> ActiveEnemies = new List<EnemyObj>();
        /// <summary>
        /// Recycled enemies; spawns take from the end, so RemoveAt does not shift the list.
        /// </summary>
        public static List<EnemyObj> InactiveEnemies = new List<EnemyObj>();
        /// <summary>
        /// Indexes into ActiveEnemies waiting to be moved to the pool. Duplicates are allowed, and
        /// CleanUp skips them.
        /// </summary>
        public static List<int> PruneIndexes = new List<int>();

        /// <summary>
        /// Builds a head and numChildren body links. Each link is parented to the link before it,
        /// giving a chain head -&gt; child1 -&gt; child2 and so on. The head gets mHeadHealth and
        /// every body link gets mBodyHealth.
        /// </summary>
        public static void SpawnTrain(bool lbCanCollide, int numChildren, SpriteSheet ssHead, SpriteSheet ssBody,SpriteSheet lTurretSheet    , Vector2 mPosition, Vector2 mDirection, float mHeadHealth, float mBodyHealth, float mVelocity, eEnemyBehaviour masterBehaviour, bool mOrganic, eHitBoxName mHBName)
        {
            EnemyObj mHead;
            // The head comes from the pool's last entry, or from a new object when the pool is
            // empty. Both paths leave it in ActiveEnemies and marked as its own train head.
            if (InactiveEnemies.Count == 0)
            {
                mHead = new EnemyObj();
                mHead.SetSpriteSheet(ssHead);
                mHead.Behaviour = masterBehaviour;
                mHead.mPosition = mPosition;
                mHead.Direction = mDirection;
                mHead.Health = mHeadHealth;
                mHead.Velocity = mVelocity;
                mHead.Asleep = false;
                ActiveEnemies.Add(mHead);
                mHead.Reset(mDirection, mOrganic, mHBName, lTurretSheet, lbCanCollide);
                mHead.MakeTrainHead(mHead);
            }
            else
            {
                int mLastIndex = InactiveEnemies.Count - 1;
                InactiveEnemies[mLastIndex].SetSpriteSheet(ssHead);
                InactiveEnemies[mLastIndex].Behaviour = masterBehaviour;
                InactiveEnemies[mLastIndex].mPosition = mPosition;
                InactiveEnemies[mLastIndex].Direction = mDirection;
                InactiveEnemies[mLastIndex].Health = mHeadHealth;
                InactiveEnemies[mLastIndex].Velocity = mVelocity;
                InactiveEnemies[mLastIndex].Asleep = false;
                InactiveEnemies[mLastIndex].Reset(mDirection, mOrganic, mHBName, lTurretSheet, lbCanCollide);
                InactiveEnemies[mLastIndex].MakeTrainHead(InactiveEnemies[mLastIndex]);

                mHead = InactiveEnemies[mLastIndex];
                ActiveEnemies.Add(InactiveEnemies[mLastIndex]);
                InactiveEnemies.RemoveAt(mLastIndex);
            }
            // Clearing the parent marks the head as the root of the chain.
            mHead.SetParent(null);
            EnemyObj mLastLink = mHead;
            for (int i = 0; i < numChildren; i++)
            {
                // Each link sits behind the previous one by three quarters of a body tile. With
                // TileWidth 64 and a head Direction of (0, 1), mDist is 48 and the offset is (0,
                // -48).
                Vector2 mOffsetDir = mHead.Direction * -1; ;
                float mDist = ssBody.TileWidth - (ssBody.TileWidth / 4);
                Vector2 mOffset = (mOffsetDir * mDist);
                if (InactiveEnemies.Count == 0)
                {
                    EnemyObj mLink = new EnemyObj();
                    mLink.SetSpriteSheet(ssBody);
                    mLink.Behaviour = eEnemyBehaviour.trainChild;
                    mLink.mPosition = mLastLink.mPosition + mOffset;
                    mLink.Direction = mDirection;
                    mLink.Health = mBodyHealth;
                    mLink.Velocity = mVelocity;
                    mLink.Asleep = false;
                    ActiveEnemies.Add(mLink);
                    mLink.Reset(mDirection, mOrganic, mHBName, lTurretSheet, lbCanCollide);
                    mLink.SetParent(mLastLink);
                    // Position is set again after SetParent, so it is measured from the parent
                    // link, which is the previous link or the head.
                    mLink.mPosition = mLink.Parent.mPosition + mOffset;





                    mLastLink = null;
                    // The new link becomes the parent of the next one.
                    mLastLink = mLink;
                }
                else
                {
                    int mLastIndex = InactiveEnemies.Count - 1;
                    InactiveEnemies[mLastIndex].SetSpriteSheet(ssBody);
                    InactiveEnemies[mLastIndex].Behaviour = eEnemyBehaviour.trainChild;
                    InactiveEnemies[mLastIndex].Direction = mDirection;
                    InactiveEnemies[mLastIndex].Health = mBodyHealth;
                    InactiveEnemies[mLastIndex].Velocity = mVelocity;
                    InactiveEnemies[mLastIndex].Asleep = false;
                    InactiveEnemies[mLastIndex].Reset(mDirection, mOrganic, mHBName, lTurretSheet, lbCanCollide);
                    InactiveEnemies[mLastIndex].SetParent(mLastLink);
                    // Pooled links get their position only here, after parenting.
                    InactiveEnemies[mLastIndex].mPosition = InactiveEnemies[mLastIndex].Parent.mPosition + mOffset;


                    mLastLink = null;
                    mLastLink = InactiveEnemies[mLastIndex];
                    ActiveEnemies.Add(InactiveEnemies[mLastIndex]);
                    InactiveEnemies.RemoveAt(mLastIndex);
                }
            }
        }

         public static EnemyObj DoNewEnemy(bool lbCanCollide,SpriteSheet mSpriteSheet,  SpriteSheet lTurretSheet, eEnemyBehaviour mBehaviour, Vector2 mPosition, float mHealth, float mVelocity, bool mOrganic, Vector2 mDirection, eHitBoxName mHBName)
        {





             // Each spawn takes the next tag value, so tags increase in spawn order.
             Config.mnEnemyTagCounter++;

             LevelManager.mrLevelTimer = 999f;
             if (InactiveEnemies.Count == 0)
             {
                 EnemyObj mObj = new EnemyObj();
                 mObj.SetSpriteSheet(mSpriteSheet);
                 mObj.Behaviour = mBehaviour;
                 mObj.mPosition = mPosition;
                 mObj.Health = mHealth;
                 // mrBaseHealth records the starting health; SpawnTrain and WeldNewEnemy do not
                 // set it.
                 mObj.mrBaseHealth = mHealth;
                 mObj.Velocity = mVelocity;
                 mObj.Asleep = false;
                 ActiveEnemies.Add(mObj);

                 mObj.Reset(mDirection, mOrganic, mHBName, lTurretSheet, lbCanCollide);
                 mObj.mnEnemyIndexTag = Config.mnEnemyTagCounter;
                 
                 return mObj;
             }
             else
             {
                 int mLastIndex = InactiveEnemies.Count - 1;
                 InactiveEnemies[mLastIndex].SetSpriteSheet(mSpriteSheet);
                 InactiveEnemies[mLastIndex].Behaviour = mBehaviour;
                 InactiveEnemies[mLastIndex].mPosition = mPosition;
                 InactiveEnemies[mLastIndex].Health = mHealth;
                 InactiveEnemies[mLastIndex].mrBaseHealth = mHealth;
                 InactiveEnemies[mLastIndex].Velocity = mVelocity;
                 InactiveEnemies[mLastIndex].Asleep = false;

                 InactiveEnemies[mLastIndex].Reset(mDirection, mOrganic, mHBName, lTurretSheet, lbCanCollide);
                 InactiveEnemies[mLastIndex].mnEnemyIndexTag = Config.mnEnemyTagCounter;

                 // The index read before Add is where the object lands, so the return value is the
                 // enemy just set up.
                 int xIndex = ActiveEnemies.Count;
                 ActiveEnemies.Add(InactiveEnemies[mLastIndex]);
                 InactiveEnemies.RemoveAt(mLastIndex);

            
                 return ActiveEnemies[xIndex];
             }

          
         }

         /// <summary>
         /// Attaches an enemy to a sub-boss at lWeldOffset. It has velocity 0, a zero direction and
         /// no turret sheet, bursts in 15 explosions and is flagged mbSubBoss.
         /// </summary>
         public static EnemyObj WeldNewEnemy(bool lbCanCollide, SpriteSheet lSpriteSheet, SubBossObj lBossParent, Vector2 lWeldOffset, float lHealth,bool lOrganic, eHitBoxName lHitbox)
         {
             EnemyObj mNewObj;
             if (InactiveEnemies.Count == 0)
             {
                 mNewObj = new EnemyObj();
                 mNewObj.SetSpriteSheet(lSpriteSheet);
                 mNewObj.Behaviour = eEnemyBehaviour.weldedtoboss;
                 mNewObj.mWeldOffset = lWeldOffset;
                 mNewObj.Health = lHealth;
                 mNewObj.Velocity = 0;
                 mNewObj.Asleep = false;
                 mNewObj.mSubBossParent = lBossParent;

                 ActiveEnemies.Add(mNewObj);
                 mNewObj.Reset(Vector2.Zero, lOrganic, lHitbox, null, lbCanCollide);
                 mNewObj.mnNumExplosions = 15;
                 mNewObj.mbSubBoss = true;
             }
             else
             {
                 int mLastIndex = InactiveEnemies.Count - 1;
                 mNewObj = InactiveEnemies[mLastIndex];
                 mNewObj.SetSpriteSheet(lSpriteSheet);
                 mNewObj.Behaviour = eEnemyBehaviour.weldedtoboss;
                 mNewObj.mWeldOffset = lWeldOffset;
                 mNewObj.Health = lHealth;
                 mNewObj.Velocity = 0;
                 mNewObj.Asleep = false;
                
                 mNewObj.mSubBossParent = lBossParent;

                 mNewObj.Reset(Vector2.Zero, lOrganic, lHitbox, null, lbCanCollide);
                 mNewObj.mnNumExplosions = 15;
                 mNewObj.mbSubBoss = true;
                 ActiveEnemies.Add(mNewObj);
                 InactiveEnemies.Remove(mNewObj);
             }

             return mNewObj;
         }

         /// <summary>
         /// Works like the sub-boss overload but marks a boss part. mbCanCollide is overwritten
         /// after Reset, false on level 2 and true otherwise, whatever lbCanCollide was.
         /// </summary>
         public static EnemyObj WeldNewEnemy(bool lbCanCollide, SpriteSheet lSpriteSheet, BossObj lBossParent, Vector2 lWeldOffset, float lHealth, bool lOrganic, eHitBoxName lHitbox)
         {
             EnemyObj mNewObj;
             bool lbCanCollide2 = true;

             if (Config.CurrentLevel == 2)
             {
                 lbCanCollide2 = false;
             }

             if (InactiveEnemies.Count == 0)
             {
                 mNewObj = new EnemyObj();
                 mNewObj.SetSpriteSheet(lSpriteSheet);
                 mNewObj.Behaviour = eEnemyBehaviour.weldedtoboss;
                 mNewObj.mWeldOffset = lWeldOffset;
                 mNewObj.Health = lHealth;
                 mNewObj.Velocity = 0;
                 mNewObj.Asleep = false;
                 mNewObj.mBossParent = lBossParent;

                 ActiveEnemies.Add(mNewObj);
                 mNewObj.Reset(Vector2.Zero, lOrganic, lHitbox, null, lbCanCollide);
                 mNewObj.mnNumExplosions = 15;
                 mNewObj.mbSubBoss = false;
                 mNewObj.mbCanCollide = lbCanCollide2;
             }
             else
             {
                 int mLastIndex = InactiveEnemies.Count - 1;
                 mNewObj = InactiveEnemies[mLastIndex];
                 mNewObj.SetSpriteSheet(lSpriteSheet);
                 mNewObj.Behaviour = eEnemyBehaviour.weldedtoboss;
                 mNewObj.mWeldOffset = lWeldOffset;
                 mNewObj.Health = lHealth;
                 mNewObj.Velocity = 0;
                 mNewObj.Asleep = false;
                 mNewObj.mBossParent = lBossParent;

                 mNewObj.Reset(Vector2.Zero, lOrganic, lHitbox, null, lbCanCollide);
                 mNewObj.mnNumExplosions = 15;
                 mNewObj.mbSubBoss = false;
                 mNewObj.mbCanCollide = lbCanCollide2;
                 ActiveEnemies.Add(mNewObj);
                 InactiveEnemies.Remove(mNewObj);
             }

             return mNewObj;
         }

        public static void Initialize()
        {
            // Pre-builds sleeping enemies so early spawns reuse objects; calling it again adds a
            // second batch.
            for (int i = 0; i < InitialEnemyPool; i++)
            {
                EnemyObj mObj = new EnemyObj();
                mObj.Asleep = true;
                InactiveEnemies.Add(mObj);
            }
        }

     

        





        /// <summary>
        /// Only queues every active index, and the enemies move to the pool on the next CleanUp.
        /// Indexes already queued by EnemyDiedTrigger become duplicates, which CleanUp skips.
        /// </summary>
        public static void PurgeAll()
        {
            for (int i = ActiveEnemies.Count - 1; i >= 0; i--)
            {
                PruneIndexes.Add(i);
            }
        }

        /// <summary>
        /// Raises each awake invader's velocity by 0.1, so the invaders speed up together.
        /// </summary>
        public static void SpeedUpInvaders()
        {
       
            for (int i = 0; i < ActiveEnemies.Count; i++)
            {
                if (ActiveEnemies[i].Behaviour == eEnemyBehaviour.invader && !ActiveEnemies[i].Asleep)
                {
                    ActiveEnemies[i].Velocity += 0.1f;
                }
            }
        }

        /// <summary>
        /// Flags every awake invader with a wall notice and the direction to take next, so the
        /// whole formation turns on the same cue.
        /// </summary>
        public static void NotifyInvaders(Vector2 qDirection)
        {
            for (int i = 0; i < ActiveEnemies.Count; i++)
            {
                if (ActiveEnemies[i].Behaviour == eEnemyBehaviour.invader && !ActiveEnemies[i].Asleep)
                {
                    ActiveEnemies[i].InvaderWallNotify = true;
                    ActiveEnemies[i].QueuedDirection = qDirection;
                }
            }
        }

        /// <summary>
        /// Stores the enemy's current index rather than the object, so the entry refers to that
        /// slot until CleanUp runs.
        /// </summary>
        public static void EnemyDiedTrigger(EnemyObj mEnemy)
        {
            int mIndex = ActiveEnemies.IndexOf(mEnemy);
            PruneIndexes.Add(mIndex);
        }

        public static void Update(float lrStep)
        {
            // Nothing updates after game over, NumUpdates included.
            if (LevelManager.mbGameOver)
            {
                return;
            }

            NumUpdates++;
            UpdateActives(lrStep);
        }
        public static void UpdateActives(float lrStep)
        {
            // Count is re-read on each pass, so enemies spawned during an update are appended and
            // updated in the same loop.
            for (int i = 0; i < ActiveEnemies.Count; i++)
            {
                ActiveEnemies[i].Update(lrStep);
                
            }
        }

        /// <summary>
        /// When a boss is active, or else a sub-boss, the damage goes to it through
        /// NotifyChildDamage and ordinary enemies are untouched. Otherwise each active enemy takes
        /// the amount at its own position.
        /// </summary>
        public static void DamageAllEnemies(float amount, PlayerIndex lPlayer)
        {
            if (Game1.LevelBoss.mbBossActive)
            {
                Game1.LevelBoss.NotifyChildDamage(amount);
                return;
            }
            if (Game1.LevelSubBoss.mbBossActive)
            {
                Game1.LevelSubBoss.NotifyChildDamage(amount);
                return;
            }
            for (int i = 0; i < ActiveEnemies.Count; i++)
            {
                ActiveEnemies[i].TakeDamage(amount, ActiveEnemies[i].mPosition, lPlayer, false, false,false);
            }
        }

        public static void CleanUp()
        {
            // The ascending sort puts duplicates side by side. Walking from the highest index
            // removes later slots first, so lower queued indexes still point at the same enemy.
            // For example, [5, 2, 5] sorts to [2, 5, 5]: slot 5 moves, the second 5 is skipped,
            // then slot 2 moves.
            PruneIndexes.Sort((p1, p2) => p1.CompareTo(p2));
            for (int i = PruneIndexes.Count-1; i >= 0; i--)
            {
                if (i < PruneIndexes.Count - 1 && PruneIndexes[i] == PruneIndexes[i + 1])
                {
                    continue;
                }
                

                InactiveEnemies.Add(ActiveEnemies[PruneIndexes[i]]);
                // Remove(object) removes the first matching reference. A repeated index is
                // skipped above so it moves only one enemy.
                ActiveEnemies.Remove(ActiveEnemies[PruneIndexes[i]]);
            }
           
            // Cleared so the next frame queues indexes from scratch.
            PruneIndexes.Clear();
        }




    }
}
