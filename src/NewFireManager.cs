/*
 * Schedules an enemy's shots. A pattern is set once, StartFiring fixes a rank from the red and
 * green gem ranks, and each Update call adds elapsed time and fires one projectile from the owning
 * enemy whenever the interval has passed, until the shot count runs out. Init must come first to
 * bind the enemy and clear the started and pattern flags.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    public class NewFireManager
    {
        bool mbFiringStarted;
        bool mbPatternSet;
        int mnShotsLeft;
        float mrFireTimerMax = 0.15f;
        float mrFireTimer;

        FirePattern mPattern;

        public enum FirePattern
        {
            singleshot
        };

        int mnRank;

        public EnemyObj mMaster;

        public NewFireManager()
        {

        }

        // Initialisation
        public void Init(EnemyObj lEnemy)
        {
            mbFiringStarted = false;
            mbPatternSet = false;
            mMaster = lEnemy;
            mrFireTimer = 0;
        }

        /// <summary>
        /// Ignored once a pattern is set, so the first call after Init wins; only Init clears the
        /// flag and lets a new pattern in.
        /// </summary>
        public void SetFiringPattern(int lnMaxShots, float lrInterval, FirePattern lPattern)
        {
            if(mbPatternSet)
            {
                return;
            }
            mrFireTimerMax = lrInterval;
            mnShotsLeft = lnMaxShots;
            mPattern = lPattern;
            mbPatternSet = true;
        }

        // Interfaces to external
        public void StartFiring()
        {
            // Repeat calls are ignored, so the rank and the timer are fixed at the first start.
            if(mbFiringStarted)
            {
                return;
            }

            mbFiringStarted = true;
            mrFireTimer = 0;

            // Rank is the largest of 1 and the red and green gem ranks; with red 3 and green 2 it
            // is 3.
            mnRank = 1;
            if (ScoreManager.mnGemRank[(int)eGems.RED] > mnRank)
            {
                mnRank = ScoreManager.mnGemRank[(int)eGems.RED];
            }
            if (ScoreManager.mnGemRank[(int)eGems.GREEN] > mnRank)
            {
                mnRank = ScoreManager.mnGemRank[(int)eGems.GREEN];
            }
        }

        // Updates
        public void Update(float lrStep)
        {
            // Exit conditions
            if (!mbFiringStarted)
            {
                return;
            }
            if (!mbPatternSet)
            {
                return;
            }
            if(mnShotsLeft <= 0)
            {
                return;
            }

            // The timer resets to zero on each shot, so leftover time is dropped: with an interval
            // of 0.15 and steps of 0.1, a shot fires on every second step.
            mrFireTimer += lrStep;
            if(mrFireTimer < mrFireTimerMax)
            {
                return;
            }
            
            // Time to fire
            mrFireTimer = 0;
            HandleFiring();
            --mnShotsLeft;
        }

        public void HandleFiring()
        {
            Vector2 lrHeading;
            Vector2 lrPosition;

            switch (mPattern)
            {
                case FirePattern.singleshot:
                    {
                        lrHeading = mMaster.Direction;
                        lrPosition = mMaster.mPosition;

                        // Speed grows with rank as 3 + rank * 0.5, so rank 1 gives 3.5 and rank 4
                        // gives 5; the shot starts at the enemy's position, travels along its
                        // current direction and carries its index tag.
                        ProjectileObjManager.DoProjectile(eProjectileSprite.pinksquidanim3, lrPosition, lrHeading, 3 + mnRank * 0.5f, 1, null, true, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.TinyBullet, mMaster.mnEnemyIndexTag);
                        
                        break;

                    }
            }
        }
    }
}
