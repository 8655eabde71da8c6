/*
 * Runs one multi-part boss encounter: a SpawnBoss call picks a spawn routine by level, which calls
 * Reset and attaches EnemyObj parts whose list indices the attack patterns rely on. Each update,
 * UpdateEntireBoss advances the timers and sends the boss type to a movement routine and an attack
 * routine through ProcessBossType. It then moves the parts, checks ship collisions and applies
 * player-projectile damage inside a box around the body. Falling health sets an enrage flag that
 * HandleEnraged consumes in the same update. mrTimeoutTracker, maAngles and mnGenericIntArray are
 * shared by the movement and pattern methods, and mbHibachiFirstRun carries the level-5 two-stage
 * state across Reset and RemoveBoss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;

namespace Chronoblast
{
    public partial class SubBossObj
    {
        /// <summary>
        /// Centre of the boss body in screen coordinates; the damage box in UpdateEntireBoss is
        /// centred on it, and each part receives it through OrderBossUpdate every update.
        /// </summary>
        public Vector2 mPosition;
        /// <summary>
        /// Movement direction fed to Move; the logic routines set each component to -1, 0 or 1 and
        /// do not normalize, so a diagonal step covers about 1.41 times the distance of a straight
        /// one.
        /// </summary>
        public Vector2 mDirection;
        /// <summary>
        /// Aim point captured by JET_Guns_Pattern1 while mbVectorLocked is false, and aimed at by
        /// form 3 of HIBACHI_ULTIMATE_ATTACK; Reset does not clear it.
        /// </summary>
        public Vector2 mLockedVector;
        /// <summary>
        /// Twenty direction slots: 0 to 3 hold the four arms of DispersingSpiralFire, and slot 4
        /// holds the unit vector toward the current target or locked point.
        /// </summary>
        public Vector2[] AltWeaponFacing;


        /// <summary>
        /// One static generator shared by all instances, used for target choice and random
        /// explosion positions.
        /// </summary>
        static Random rnd = new Random();


        /// <summary>
        /// Parts attached in spawn order; the patterns fire from fixed indices (0 to 3), and
        /// EngineParticles reads 4 and 7, so the order in the spawn routines matters.
        /// </summary>
        public List<EnemyObj> maWeldedEnemies = new List<EnemyObj>();

        /// <summary>
        /// Rebuilt every update; player projectiles whose position falls inside it damage the boss
        /// body directly.
        /// </summary>
        public Rectangle mMagicBox = new Rectangle();

        /// <summary>
        /// Counts up once health is at or below zero; explosions run for the first 1.5 units, then
        /// StartBossDying ends the fight.
        /// </summary>
        public float mrBossDeathTimer = 0f;
        /// <summary>
        /// Number of 60-per-unit frames that must build up in mrTimeStepFix before an attack
        /// routine fires; Reset sets it to 1.
        /// </summary>
        public float mrTimeStepThresh = 2.0f;
        /// <summary>
        /// -1 until AcquireTarget picks one; a held index is kept until it falls outside
        /// PlayerShip.PlayerShips.
        /// </summary>
        public int Target = -1; // Player index being aimed at
        /// <summary>
        /// Health at the moment of the last enrage; the next enrage happens once health drops
        /// mnBossEnrageAmount below this.
        /// </summary>
        public float mnLastHealthBeforeRage = 0;
        /// <summary>
        /// Health drop between enrages, and also the spacing of the rage markers drawn on the boss
        /// bar.
        /// </summary>
        public int mnBossEnrageAmount = 0;
        /// <summary>
        /// Set by UpdateEntireBoss and cleared by HandleEnraged later in the same update.
        /// </summary>
        public bool mbEnraged = false;
        public Rectangle mHealthRectGraphic = new Rectangle();
        /// <summary>
        /// Fill rectangle of the boss bar, sized by SetHealthRect and drawn by DrawBossBar.
        /// </summary>
        public Rectangle mHealthRect = new Rectangle();
        public Sprite mBossSprite;
        public SpriteSheet mBossSpriteSheet;
        /// <summary>
        /// Speed multiplied by direction and lrStep in Move; the logic routines overwrite it every
        /// update.
        /// </summary>
        public float mVelocity;
        public eSubBossType mSubBossType;
        /// <summary>
        /// Reduced only through NotifyChildDamage in the shown code, or set to 0 by the timeout
        /// rule in FLUTTERBOSS_Attacks; it may go below zero.
        /// </summary>
        public float mHealth;
        /// <summary>
        /// Health at Reset; the bar width and rage marker positions are ratios against it.
        /// </summary>
        public float mInitialHealth;
        public bool mbBossActive;
        /// <summary>
        /// Attack routines do nothing while this is negative; HandleEnraged sets it to -5 to pause
        /// attacks after a rage.
        /// </summary>
        public float mrBossAttackTimer = 0f;
        /// <summary>
        /// Refill value for mnPrimaryCoolDown in SetCoolDowns.
        /// </summary>
        public float mnPrimaryWeaponRof = 0.1f;
        public float mnPrimaryCoolDown = 0f;
        /// <summary>
        /// Refill value for mnSeconaryCoolDown in SetCoolDowns.
        /// </summary>
        public float mnSecondaryWeaponRof = 0.75f;
        public float mnSeconaryCoolDown = 0f;
        public float mnGenericTimer = 0f; // General purpose timer
        /// <summary>
        /// Drives every phase window in the patterns; SpawnBoss zeroes it, and FLUTTERBOSS_Attacks
        /// folds it back by 30 once it passes 150.
        /// </summary>
        public float mrTimeoutTracker = 0f; // Tracks how long we have been alive
        /// <summary>
        /// mrTimeoutTracker rounded to two decimals for the on-screen timer.
        /// </summary>
        public float mrTimeRemainingDisplay;
        public string timeRemainingSecs;
        /// <summary>
        /// Whole and fractional parts of the timer text, split at the dot.
        /// </summary>
        public string[] timeRemaining = new string[2];
        /// <summary>
        /// Set on each update that reaches the end of UpdateEntireBoss with a non-negative display
        /// time.
        /// </summary>
        public bool drawTargetOfOpportunity = false;
        public int mnGenericCounter = 0; // General purpose counter
        /// <summary>
        /// Counts every update that is not during game over, including updates while the boss is
        /// inactive.
        /// </summary>
        public int NumUpdates = 0;
        /// <summary>
        /// Shared counters: slot 1 times DispersingSpiralFire, slot 7 drops every tenth attack
        /// tick, slot 9 cycles the form-3 rotation value; Reset zeroes all twenty.
        /// </summary>
        public int[] mnGenericIntArray = new int[20];
        /// <summary>
        /// Angles in degrees: slot 0 spiral heading, 1 aim angle, 6 and 7 rotating offsets, 8 ring
        /// offset; Reset zeroes them and HandleEnraged sets them to 90.
        /// </summary>
        public float[] maAngles = new float[10];
        public bool mbGenericToggle = false;
        public bool mbHasFired = false;
        /// <summary>
        /// WELRAVAN_Logic holds the boss still at y 200 when this is 1; Reset zeroes it.
        /// </summary>
        public int mnAttackCycle = 0;
        public float mrEngineTimer = 0f;

        /// <summary>
        /// SpawnBoss zeroes it; HandleEnraged increments it once per rage.
        /// </summary>
        public int mnBossForm = 0;
        /// <summary>
        /// Counts Game1.timeStep between death explosions; it is not zeroed by Reset.
        /// </summary>
        public float mrExplosionTimer = 0f;
        public bool mbBossIntroDone = false;
        public bool mbMovementOverride = false;
        /// <summary>
        /// Count of attack ticks since spawn; the patterns fire when it is a multiple of their
        /// rank.
        /// </summary>
        private int mnNumAttacks = 0;
        /// <summary>
        /// While false, the next JET_Guns_Pattern1 call copies the target position into
        /// mLockedVector.
        /// </summary>
        public bool mbVectorLocked = false;
        /// <summary>
        /// Accumulates lrStep * 60 until it reaches mrTimeStepThresh, then is zeroed as an attack
        /// tick fires.
        /// </summary>
        public float mrTimeStepFix = 0;
        /// <summary>
        /// Time after which an exiting boss above y -320 is removed; every spawn routine here sets
        /// 20.
        /// </summary>
        public float mrTimeoutMax;
        /// <summary>
        /// Kept across Reset while on level 5: true runs the first stage, false the second;
        /// RemoveBoss flips it.
        /// </summary>
        public bool mbHibachiFirstRun = true;
        private int hibachi_cannon_side = 0;
        private int hibachi_timeouts = 0;
        private int hibachi_aggressive_attack_cycler = 0;
        private int exploTimer = 0;
        private bool mbHibachiOver = false;
        /// <summary>
        /// Starting health for the level-5 fight, written by Reset: 39500 for the first stage and
        /// 20000 for the second.
        /// </summary>
        public int hibachi_last_health = 20000;
        private bool mbDragonPause = false;
        /// <summary>
        /// Number of DRAGON pattern calls skipped while mbDragonPause is set.
        /// </summary>
        private int mnDragonPauseTicks = 0;
        /// <summary>
        /// Counts HIBACHI_Form1_NORMALMODE calls; past 30 it wraps and advances
        /// hibachi_cannon_side.
        /// </summary>
        private int hibachi_cannon_ticker = 0;
        /// <summary>
        /// Counts HIBACHI_ULTIMATE_ATTACK calls; once past 10, the form changes on every call.
        /// </summary>
        private int hibachi_ultimate_ticker = 0;
        /// <summary>
        /// Selects one of four ultimate patterns (0 to 3), wrapping back to 0 after 3.
        /// </summary>
        private int hibachi_ultimate_form = 0;
        /// <summary>
        /// Spin angle in degrees for HIBACHI_ARSEHOLE_ATTACK, advanced 12 per bullet pair and never
        /// reset here.
        /// </summary>
        private float mrHibachi_Arsehole_Angle = 0;

        /// <summary>
        /// Starts with a sprite built from Config.nulltexture; Reset later gives it the real sheet.
        /// </summary>
        public SubBossObj()
        {

            mBossSprite = new Sprite(Config.nulltexture);
            AltWeaponFacing = new Vector2[20];
            mLockedVector = Vector2.Zero;
        }
        /// <summary>
        /// Prepares a fresh encounter from the given sheet, health, position, type and enrage step.
        /// On level 5 both health and enrage step are replaced by hibachi_last_health: 39500 on the
        /// first stage, or 20000 plus boss music on the second. Because the enrage step then equals
        /// the health, the enrage threshold is 0 and the bar shows no rage markers. Movement timers
        /// such as mrTimeoutTracker are zeroed by SpawnBoss, not here, so spawn routines must be
        /// reached through SpawnBoss to start clean.
        /// </summary>
        public void Reset(SpriteSheet lSheet, float lHealth, Vector2 lPosition, eSubBossType lSubBossType, int lBossEnrageAmount)
        {
            // Zeroes the level-5 throttles and cyclers so a repeated fight starts its patterns
            // from the beginning.
            callbacks = 0;
            hibachiForm1Ticker = 0;
            hibachi_ultimate_form = 0;
            hibachi_ultimate_ticker = 0;
            hibachi_cannon_ticker = 0;
            hibachi_timeouts = 0;
            // With 1.0, an attack tick fires once the lrStep * 60 accumulator reaches 1; at lrStep
            // = 1/60 that is every update.
            mrTimeStepThresh = 1.0f;
            if (Config.CurrentLevel == 5)
            {
                if (mbHibachiFirstRun == false)
                {
                    AudioManager.PlayBossMusic();
                    hibachi_last_health = 20000;
                }
                else
                {
                    hibachi_last_health = 39500;                    
                }
                lBossEnrageAmount = hibachi_last_health;
                lHealth = hibachi_last_health;
               
            }
            else
            {
                // Any other level restores the first-stage state, so a later level-5 spawn begins
                // with the first stage.
                hibachi_last_health = 40000;
                mbHibachiFirstRun = true;
            }
            // Parts from a previous fight are dropped from the list before the spawn routine
            // attaches new ones.
            maWeldedEnemies.Clear();
            mSubBossType = lSubBossType;
            mbBossActive = true;
            mBossSpriteSheet = lSheet;
            mBossSprite.SetSpriteSheet(mBossSpriteSheet);
            mHealth = lHealth;
            mInitialHealth = mHealth;
            mPosition = lPosition;
            mrBossAttackTimer = 0;
            // Starting the enrage reference at full health makes the first enrage trigger at
            // health - mnBossEnrageAmount; for example 2000 - 2000 = 0.
            mnLastHealthBeforeRage = mHealth;
            mnBossEnrageAmount = lBossEnrageAmount;
            mbBossIntroDone = false;
            mnAttackCycle = 0;
            mrTimeStepFix = 0;
            mnGenericCounter = 0;
            Target = -1;
            // The scratch arrays are shared by all pattern methods, so leftover counters would
            // shift the timing of the new fight.
            for (int i = 0; i < mnGenericIntArray.Length; i++)
            {
                mnGenericIntArray[i] = 0;
            }
            for (int i = 0; i < maAngles.Length; i++)
            {
                maAngles[i] = 0;
            }
        }
        /// <summary>
        /// Deals 9000 damage to every ship that overlaps any part, once per overlapping part each
        /// update; the body itself is not tested here.
        /// </summary>
        public void CheckPlayerCollisions()
        {
            if (PlayerShip.PlayerShips.Count <= 0)
            {
                return;
            }

            for (int j = 0; j < maWeldedEnemies.Count; j++)
            {
                for (int i = 0; i < PlayerShip.PlayerShips.Count; i++)
                {
                    if (maWeldedEnemies[j].Hitbox.Intersects(PlayerShip.PlayerShips[i].Hitbox) == true)
                    {
                        PlayerShip.PlayerShips[i].TakeDamage(9000);
                    }
                }
            }
        }
        /// <summary>
        /// Adds a part created by EnemyObjManager.WeldNewEnemy, which receives this boss and the
        /// offset from the body.
        /// </summary>
        public void AddWeldedEnemy(SpriteSheet lSheet, Vector2 lWeldOffset, float lrHealth, bool lOrganic, eHitBoxName lHitbox)
        {
            maWeldedEnemies.Add(EnemyObjManager.WeldNewEnemy(true, lSheet, this, lWeldOffset, lrHealth, lOrganic, lHitbox));
        }



        /// <summary>
        /// Draws the body and its parts through DrawEntireBoss; the boss bar is drawn separately by
        /// DrawBossBar.
        /// </summary>
        public void Draw(SpriteBatch lSpriteBatch)
        {
            DrawEntireBoss(lSpriteBatch);
        }

        /// <summary>
        /// Returns radians from Atan2(Y, X), with 0 along +X; with screen Y pointing down, positive
        /// angles turn clockwise.
        /// </summary>
        public float VectorToAngle(Vector2 vector)
        {
            return (float)Math.Atan2((double)vector.Y, (double)vector.X);
        }

        /// <summary>
        /// Inverse of VectorToAngle: a unit vector for an angle in radians.
        /// </summary>
        public Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }
        /// <summary>
        /// One Euler step: position += direction * velocity * step, with no bounds check.
        /// </summary>
        public void Move(Vector2 lDirection, float lrVelocity, float lrStep)
        {
            mPosition += lDirection * lrVelocity * lrStep;
        }

        /// <summary>
        /// Applies body damage from UpdateEntireBoss; damage is ignored in stress test mode and
        /// until the intro finishes, so the boss cannot be hurt while climbing into place.
        /// </summary>
        public void NotifyChildDamage(float amount)
        {
            if(Config.StressTest)
            {
                return;
            }
            if (mbBossIntroDone == false)
            {
                return;
            }
            mHealth -= amount;
        }
        /// <summary>
        /// Runs one frame: the death check, enrage detection, sprite animation, timers, movement
        /// and attacks, part movement, cooldowns, bar size, ship collisions, body damage and the
        /// timer text, in that order. Nothing runs during game over, and only NumUpdates advances
        /// while inactive.
        /// </summary>
        public void UpdateEntireBoss(float lrStep)
        {
            if (LevelManager.mbGameOver)
            {
                return;
            }

            NumUpdates++;
            if (mbBossActive == false)
            {
                return;
            }
            // While dead, the rest of this update still runs in the same frame, including movement
            // and attacks.
            if (mHealth <= 0)
            {
                // Counted with Game1.trueTimeStep rather than lrStep; for the first 1.5 units
                // explosions play and ships are made invincible, then StartBossDying is called.
                mrBossDeathTimer += Game1.trueTimeStep;
                if (mrBossDeathTimer < 1.5f)
                {
                    HandleDeathSequence();
                    for (int i = 0; i < Player.Players.Length; i++)
                    {
                        if (Player.Players[i].Ship != null)
                        {
                            Player.Players[i].Ship.SetInvincible(1);
                        }
                    }
                }
                else
                {
                    StartBossDying();
                }
            }
            // Example with 2400 health and step 2400: the threshold is 2400 - 2400 = 0, so the
            // enrage fires as health reaches 0, after which the reference moves to the new health.
            if (mHealth <= (mnLastHealthBeforeRage - mnBossEnrageAmount))
            {
                mnLastHealthBeforeRage = mHealth;
                mbEnraged = true;
            }

            mBossSprite.Update(lrStep);
            HandleTimers(lrStep);
            // The type dispatch must follow HandleTimers so the attack routines see this frame's
            // mrBossAttackTimer and mrTimeoutTracker.
            ProcessBossType(mSubBossType, lrStep);
            // Parts are moved after the body so they follow this frame's position.
            UpdateSubParts();
            SetCoolDowns();
            SetHealthRect();



            CheckPlayerCollisions();

            // The box starts as one sprite tile at mPosition; then its height is quartered, its
            // width cut to 90%, and it is centred. Example for a 256 by 256 tile: 230 by 64,
            // starting at (X - 115, Y - 32).
            mMagicBox = new Rectangle((int)mPosition.X, (int)mPosition.Y, mBossSpriteSheet.TileWidth, mBossSpriteSheet.TileHeight);

            mMagicBox.Height /= 4;
            mMagicBox.Width = (int)((float)mMagicBox.Width * 0.9f);
            mMagicBox.X -= (mMagicBox.Width / 2);
            mMagicBox.Y -= (mMagicBox.Height / 2);
            
            Vector2 lPosition = Vector2.Zero;

            // Every awake player projectile inside the box deals its Damage to the body and
            // explodes; bounds are inclusive on all four edges.
            for (int i = 0; i < ProjectileObjManager.ActivePlayer.Count; i++)
            {
                if (ProjectileObjManager.ActivePlayer[i] == null)
                {
                    continue;
                }

                if (ProjectileObjManager.ActivePlayer[i].Asleep == true)
                {
                    continue;
                }


                lPosition = ProjectileObjManager.ActivePlayer[i].Position;

                if (lPosition.X >= mMagicBox.X &&
                   lPosition.X <= mMagicBox.X + mMagicBox.Width &&
                   lPosition.Y >= mMagicBox.Y &&
                   lPosition.Y <= mMagicBox.Y + mMagicBox.Height)
                {
                    if (ProjectileObjManager.ActivePlayer[i].Asleep == false)
                    {
                        NotifyChildDamage(ProjectileObjManager.ActivePlayer[i].Damage);
                        ProjectileObjManager.ActivePlayer[i].Explode(false);
                    }
                }
            }


            // Example: 12.345 shows as 12.35 and splits into "12" and "35"; a whole value such as
            // 12 gives one element only.
            mrTimeRemainingDisplay = (float)Math.Round(mrTimeoutTracker, 2);
            if (mrTimeRemainingDisplay < 0)
            {
                drawTargetOfOpportunity = false;
                return;
            }
            drawTargetOfOpportunity = true;
            timeRemainingSecs = mrTimeRemainingDisplay + "";
            timeRemaining = timeRemainingSecs.Split('.');
        }
        /// <summary>
        /// Every 0.15 units of Game1.timeStep, spawns one explosion at a random point in the 500 by
        /// 500 square around the body; Random.Next excludes the upper bound.
        /// </summary>
        public void HandleDeathSequence()
        {
            mrExplosionTimer += Game1.timeStep;
            if (mrExplosionTimer < 0.15f)
            {
                return;
            }
            mrExplosionTimer = 0;
            float x1 = mPosition.X - 250;
            float x2 = mPosition.X + 250;
            float y1 = mPosition.Y - 250;
            float y2 = mPosition.Y + 250;
            Vector2 rnd_pos = Vector2.Zero;
            exploTimer++;
            rnd_pos.X = rnd.Next((int)x1, (int)x2);
            rnd_pos.Y = rnd.Next((int)y1, (int)y2);
            exploTimer = 0;
            BossExplosions.DoExplo(rnd_pos);
        }
        /// <summary>
        /// Runs once: the mbBossActive guard makes later calls return. Removes the boss, sets
        /// LevelManager.mrBossTimer to 3 and ends the world event.
        /// </summary>
        public void StartBossDying()
        {
            if (mbBossActive == false)
            {
                return;
            }
            mbBossActive = false;
            Game1.mAnalyser.ExternalReset();
            RemoveBoss();
            LevelManager.mrBossTimer = 3.0f;
            World.mbEventInProgress = false;
        }
        /// <summary>
        /// Moves each part to (-9000, -9000) with its laser off and drops it from the list; walking
        /// backwards keeps RemoveAt from skipping entries.
        /// </summary>
        public void ClearBoss()
        {
            if (maWeldedEnemies.Count > 0)
            {
                for (int i = maWeldedEnemies.Count - 1; i >= 0; i--)
                {
                    maWeldedEnemies[i].mPosition.X = -9000;
                    maWeldedEnemies[i].mPosition.Y = -9000;
                    maWeldedEnemies[i].mbLaserOn = false;
                    maWeldedEnemies.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Ends the encounter. On level 5 the first stage only arms the second stage; the second
        /// stage, once per fight, gives each of two score slots 1,000,000 and then either
        /// force-ends or calls LevelManager.DoLevelComplete. Parts are then cleared as in
        /// ClearBoss.
        /// </summary>
        public void RemoveBoss()
        {
            if (Config.CurrentLevel == 5)
            {
                if (mbHibachiFirstRun == false)
                {
                    if (mbHibachiOver == false)
                    {
                        ScoreManager.GrantScore(0, 1000000);
                        ScoreManager.GrantScore(1, 1000000);
                        bool lbForceEnd = false;

                        // Outside release mode the fight force-ends rather than completing the
                        // level.
                        if (Game1.MB_RELEASE_MODE == false)
                        {
                            lbForceEnd = true;
                        }
                        if (GameModeManager.mbSecondLoop == true)
                        {
                            lbForceEnd = true;
                        }
                        // Read after lbForceEnd is settled, so setting mbSecondLoop here does not
                        // force-end this fight; it affects the next one.
                        if (Config.CurrentLevel == 5 && LevelManager.mbLevelEndTriggered == false && GameModeManager.mnDEATHCOUNT < 2 && GameModeManager.mDifficulty == ePlayDifficulty.expert)
                        {
                            GameModeManager.mbSecondLoop = true;                            
                        }

                        if (lbForceEnd == true)
                        {
                            AudioManager.FadeOutBGM();
                            // Keeps later calls from granting the second-stage rewards again.
                            mbHibachiOver = true;
                            CollideBlock lHeatBlock = new CollideBlock(Config.ScreenWidth / 2, -32, 6);
                            ScoreManager.CashIn();
                            ScoreManager.GrantScore(0, (long)(float)((float)ScoreManager.mnRealScore[0] * 0.5f));
                            ScoreManager.GrantScore(1, (long)(float)((float)ScoreManager.mnRealScore[0] * 0.5f));
                        }
                        else
                        {
                            LevelManager.DoLevelComplete();
                        }
                    }
                }
                else
                {
                    // First stage defeated or timed out: the next level-5 spawn runs the second
                    // stage.
                    mbHibachiFirstRun = false;
                    mbHibachiOver = false;
                    //continue with the normal boss death
                }
            }
            else
            {
                mbHibachiFirstRun = true;
                mbHibachiOver = false;
            }
            if (maWeldedEnemies.Count > 0)
            {
                for (int i = maWeldedEnemies.Count - 1; i >= 0; i--)
                {
                    maWeldedEnemies[i].mPosition.X = -9000;
                    maWeldedEnemies[i].mPosition.Y = -9000;
                    maWeldedEnemies[i].mbLaserOn = false;
                    maWeldedEnemies.RemoveAt(i);
                }
            }
        }
        /// <summary>
        /// Passes the body position to every part so each can place itself at its offset.
        /// </summary>
        private void UpdateSubParts()
        {
            if (maWeldedEnemies.Count <= 0)
            {
                return;
            }
            for (int i = 0; i < maWeldedEnemies.Count; i++)
            {
                maWeldedEnemies[i].OrderBossUpdate(mPosition);
            }
        }

        /// <summary>
        /// Opens and closes its own SpriteBatch, so it must be called outside any other Begin/End
        /// pair. With Deferred sorting the depth values are ignored and parts, drawn after the
        /// body, appear on top.
        /// </summary>
        public void DrawEntireBoss(SpriteBatch lSpriteBatch)
        {
            if (mbBossActive == false)
            {
                return;
            }
            lSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            mBossSprite.DrawWithAlpha(lSpriteBatch, mPosition, 0.0f, 1f, 255, 255, 255, 255, 1.0f);

            if (maWeldedEnemies.Count <= 0)
            {
                lSpriteBatch.End();
                return;
            }
            for (int i = 0; i < maWeldedEnemies.Count; i++)
            {
                maWeldedEnemies[i].Sprite.DrawWithAlpha(lSpriteBatch, maWeldedEnemies[i].mPosition, 0.0f, 0.0f, 255, 255, 255, 255, 0.99f);
            }

            lSpriteBatch.End();
        }

        /// <summary>
        /// Draws text centred on lPos, using half of MeasureString as the origin, with a black
        /// shadow at half the text alpha offset by 4 * scale on both axes.
        /// </summary>
        public void DrawStringWithShadow(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
        {
            SpriteFont lFont = Game1.font;
            Vector2 v = lFont.MeasureString(lString);
            v /= 2;
            lSpriteBatch.DrawString(lFont, lString, lPos + new Vector2(lrScale * 4), new Color(0, 0, 0, (int)(byte)(lCol.A / 2)), 0, v, lrScale, SpriteEffects.None, 0.5f);
            lSpriteBatch.DrawString(lFont, lString, lPos + new Vector2(0), lCol, 0, v, lrScale, SpriteEffects.None, 0.5f);
        }
        /// <summary>
        /// Draws the frame, fill and rage markers; it calls no Begin, so the caller must have the
        /// batch open. Markers go every mnBossEnrageAmount of health from the right end. Example:
        /// 4000 health with step 1000 gives a ratio of 0.075 and markers 75 px apart at X + 225,
        /// 150 and 75.
        /// </summary>
        public void DrawBossBar(SpriteBatch lSpriteBatch)
        {
            if (mbBossActive == false) 
            {
                return;
            }
            if (mHealth > 0)
            {
                // The frame texture is placed 5 px up and left of the fill rectangle.
                lSpriteBatch.Draw(Config.HUDBossBar.Textures[0], new Vector2(mHealthRect.X - 5, mHealthRect.Y-5), Color.White);
                lSpriteBatch.Draw(Config.HUDBossFill.Textures[0], mHealthRect, Color.White);

                float lrRagePointInterval;
                float lrRagePoint;
                int lnWidth = 300;
                float lrRatio;
                float lrMultiplyBy;
                int lnNumRagePoints;

                lrRagePointInterval = mnBossEnrageAmount;
                lrRagePoint = 0;
                lrRatio = (float)lnWidth / mInitialHealth ;
                lrMultiplyBy = lrRagePointInterval * lrRatio;

                Vector2 lRagePointPos = Vector2.Zero;
                lnNumRagePoints = 0;
                // The marker at full health is not drawn; when the step equals the starting health
                // the loop runs zero times.
                while (lrRagePoint < mInitialHealth - lrRagePointInterval)
                {
                    lrRagePoint += lrRagePointInterval;
                    lnNumRagePoints++;
                    lRagePointPos.X = mHealthRect.X + (lnWidth) - (lnNumRagePoints * lrMultiplyBy);
                    lRagePointPos.Y = mHealthRect.Y;
                    lSpriteBatch.Draw(Config.HUDBossRage.Textures[0], lRagePointPos, null, Color.White, 0.00f, new Vector2(16, 16), 1.0f, SpriteEffects.None, 0);

                    // Stops with an exception after 100 markers, for example when the step is zero
                    // and the loop cannot reach the bound.
                    if (lnNumRagePoints > 100)
                    {
                        throw new Exception("Globbits on rage points");
                    }
                }
            }
        }

        private void DebugDraw(SpriteBatch spriteBatch, Rectangle collisionRect)
        {
            spriteBatch.Draw(Game1.hitboxTexture, collisionRect, Color.White);
        }

        /// <summary>
        /// Advances the cooldowns and the three timers by the same step once per update.
        /// </summary>
        private void HandleTimers(float lrStep)
        {
            HandleROFCap(lrStep);
            mrBossAttackTimer += lrStep;
            mnGenericTimer += lrStep;
            mrTimeoutTracker += lrStep;
        }

        /// <summary>
        /// Clears the per-fight counters that Reset leaves alone, then spawns: levels 1 and 5 the
        /// flutter boss, 2 the jet, 3 the dragonfly. Any other index leaves the boss as it was.
        /// </summary>
        public void SpawnBoss(int lLevelIndex)
        {
            mnDragonPauseTicks = 0;
            mbDragonPause = false;
            mnNumAttacks = 0;
            mnBossForm = 0;
            mrBossDeathTimer = 0;
            mrBossAttackTimer = 0;
            mrTimeoutTracker = 0;
            if (lLevelIndex == 1)
            {
                SpawnFlutterBoss();
            }
            if (lLevelIndex == 2)
            {
                SpawnJetBoss();
            }
            if (lLevelIndex == 3)
            {
                SpawnDragonFly();
            }
            if (lLevelIndex == 5)
            {
                SpawnFlutterBoss();
            }
        }
        /// <summary>
        /// Fill width is the health percentage truncated to an integer, times 3. Example: 1234 of
        /// 2000 is 61.7%, truncated to 61, giving 183 px of a 300 px bar centred horizontally at y
        /// 40. Nothing changes once health is at or below zero.
        /// </summary>
        private void SetHealthRect()
        {
            if (mHealth <= 0)
            {
                return;
            }
            int lWidthOfPointer = Config.HUDBossBar.Textures[0].Width;
            int lnWidth;
            int lnHealth;
            float lrRatio;

            lnWidth = 300;

            lnHealth = (int)(float)((mHealth / mInitialHealth) * 100);

            lrRatio = (float)lnWidth / 100;

            lrRatio *= lnHealth;
            lnHealth = (int)lrRatio;

            mHealthRect.X = (Config.ScreenWidth / 2) - 150;
            mHealthRect.Y = 40;
            mHealthRect.Width = lnHealth;
            mHealthRect.Height = Config.BossMeter.Textures[0].Height;
        }

        /// <summary>
        /// Both boss types slow the world scroll by 1 per update down to a floor of 1, handle
        /// enrage, then run movement and attacks. JETBOSS uses the dragonfly routines on level 3
        /// and the jet routines elsewhere; types other than these two do nothing.
        /// </summary>
        public void ProcessBossType(eSubBossType lType, float lrStep)
        {
            if (lType == eSubBossType.JETBOSS)
            {
                if (World.mScrollSpeed > 1f)
                {
                    World.mScrollSpeed -= 1f;
                }
                if (World.mScrollSpeed < 1f)
                {
                    World.mScrollSpeed = 1f;
                }


                HandleEnraged(lrStep);
                if (Config.CurrentLevel == 3)
                {
                    WELRAVAN_Logic(lrStep);
                    DRAGONBOSS_Attacks(lrStep);
                }
                else
                {
                    JETBOSS_Logic(lrStep);
                    JETBOSS_Attacks(lrStep);
                }
                return;
            }
            if (lType != eSubBossType.FLUTTERBOSS)
            {
                return;
            }
            if (World.mScrollSpeed > 1f)
            {
                World.mScrollSpeed -= 1f;
            }
            if (World.mScrollSpeed < 1f)
            {
                World.mScrollSpeed = 1f;
            }
            HandleEnraged(lrStep);
            FLUTTERBOSS_Logic(lrStep);
            FLUTTERBOSS_Attacks(lrStep);
        }
        /// <summary>
        /// Level-3 boss: 3200 health with an enrage step of 3200, starting at y 980 to climb in. It
        /// has nine parts at the same offsets as the jet, with index 8 as the cockpit at the
        /// centre; the dragon pattern fires from parts 1 and 2.
        /// </summary>
        public void SpawnDragonFly()
        {
            this.Reset(Config.SUBBOSS_EX_Ship, 3200f, new Vector2((float)(Config.ScreenWidth / 2), 980f), eSubBossType.JETBOSS, 3200);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(-142f, -34f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(-90f, -56f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(90f, -56f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(142f, -34f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(-119f, 16f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(-40f, 2f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(40f, 2f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(119f, 16f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(0f, 0f), 10000f, false, eHitBoxName.TB9001Cockpit);
            // Sets the starting ring offset used by the patterns that read maAngles[7].
            this.maAngles[7] = 90f;
            this.mrTimeoutMax = 20f;
            World.mbEventInProgress = true;
        }
        /// <summary>
        /// Level-2 boss: 2400 health, the same nine-part layout, and a 20-unit timeout;
        /// EngineParticles uses parts 4 and 7 as engine points.
        /// </summary>
        public void SpawnJetBoss()
        {
            this.Reset(Config.SUBBOSS_Jet, 2400f, new Vector2((float)(Config.ScreenWidth / 2), 980f), eSubBossType.JETBOSS, 2400);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(-142f, -34f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(-90f, -56f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(90f, -56f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(142f, -34f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(-119f, 16f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(-40f, 2f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(40f, 2f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(119f, 16f), 10000f, false, eHitBoxName.Enemy64);
            this.AddWeldedEnemy(Config.nulltexture, new Vector2(0f, 0f), 10000f, false, eHitBoxName.TB9001Cockpit);
            this.maAngles[7] = 90f;
            this.mrTimeoutMax = 20f;
            World.mbEventInProgress = true;
        }

        /// <summary>
        /// Flutter boss for levels 1 and 5. The practise flag skips straight to the second level-5
        /// stage. Level 5 uses 4000 here, but Reset replaces that with hibachi_last_health. Both
        /// layouts have five parts, and the patterns fire from parts 0 and 1.
        /// </summary>
        public void SpawnFlutterBoss()
        {
            if (GameModeManager.mbHibachiPractiseHack == true)
            {
                mbHibachiFirstRun = false;
            }
            if (Config.CurrentLevel == 5)
            {
                this.Reset(Config.SUBBOSS_Ichiba, 4000f, new Vector2((float)(Config.ScreenWidth / 2), 980f), eSubBossType.FLUTTERBOSS, 4000);   
                this.AddWeldedEnemy(Config.nulltexture, new Vector2(-67f, -78f), 10000f, false, eHitBoxName.Enemy64);
                this.AddWeldedEnemy(Config.nulltexture, new Vector2(67f, -78f), 10000f, false, eHitBoxName.Enemy64);
                this.AddWeldedEnemy(Config.nulltexture, new Vector2(67f, 0f), 10000f, false, eHitBoxName.Enemy64);
                this.AddWeldedEnemy(Config.nulltexture, new Vector2(-128f, 0f), 10000f, false, eHitBoxName.Enemy128);
                this.AddWeldedEnemy(Config.nulltexture, new Vector2(128f, 0f), 10000f, false, eHitBoxName.Enemy128);
            }
            else
            {
                this.Reset(Config.SUBBOSS_Flutter, 2000f, new Vector2((float)(Config.ScreenWidth / 2), 980f), eSubBossType.FLUTTERBOSS, 2000);
                this.AddWeldedEnemy(Config.nulltexture, new Vector2(-67f, 120f), 10000f, false, eHitBoxName.Enemy64);
                this.AddWeldedEnemy(Config.nulltexture, new Vector2(67f, 120f), 10000f, false, eHitBoxName.Enemy64);
                this.AddWeldedEnemy(Config.nulltexture, new Vector2(67f, 0f), 10000f, false, eHitBoxName.Enemy64);
                this.AddWeldedEnemy(Config.nulltexture, new Vector2(-128f, 0f), 10000f, false, eHitBoxName.Enemy128);
                this.AddWeldedEnemy(Config.nulltexture, new Vector2(128f, 0f), 10000f, false, eHitBoxName.Enemy128);
            }
            this.maAngles[7] = 90f;
            this.mrTimeoutMax = 20f;
            World.mbEventInProgress = true;
        }

        /// <summary>
        /// While enraged, turns every non-player projectile that is not already CASH_RETURN into a
        /// stopped, white, glowing CASH_RETURN projectile. It then sets the attack timer to -5 so
        /// attacks pause until the timer climbs back to 0, and sets every maAngles slot to 90 so
        /// patterns restart from the same heading.
        /// </summary>
        public void HandleEnraged(float lrStep)
        {
            if (mbEnraged)
            {
                for (int i = 0; i < ProjectileObjManager.ActiveProjectiles.Count; i++)
                {
                    if (ProjectileObjManager.ActiveProjectiles[i].TaggedAsPlayer == true)
                    {
                        continue;
                    }
                    if (ProjectileObjManager.ActiveProjectiles[i].ProjBehaviour != eProjectileBehaviour.CASH_RETURN)
                    {
                        ProjectileObjManager.ActiveProjectiles[i].ProjBehaviour = eProjectileBehaviour.CASH_RETURN;
                        ProjectileObjManager.ActiveProjectiles[i].mcRed = 255;
                        ProjectileObjManager.ActiveProjectiles[i].mcBlue = 255;
                        ProjectileObjManager.ActiveProjectiles[i].mcGreen = 255;
                        ProjectileObjManager.ActiveProjectiles[i].Velocity = 0;
                        ProjectileObjManager.ActiveProjectiles[i].mbAwaitingActivation = true;
                        ProjectileObjManager.ActiveProjectiles[i].mbTurnEvil = false;
                        ProjectileObjManager.ActiveProjectiles[i].mbIsEvil = false;
                        ProjectileObjManager.ActiveProjectiles[i].mbDarkCore = false;
                        ProjectileObjManager.ActiveProjectiles[i].mbFullWhite = true;
                        ProjectileObjManager.ActiveProjectiles[i].mbForceGlow = true;
                        ProjectileObjManager.ActiveProjectiles[i].mrAdditiveGlowScale = 2.0f;
                        ProjectileObjManager.ActiveProjectiles[i].SetSpriteParams();
                    }
                }

                World.RepulsionTimer = 2.0f;
                World.mrBulletBreakLinePos = 720f;
                maAngles[1] = -20f;
                mrBossAttackTimer = -5f;
                // mnBossForm counts rages and chooses WELRAVAN's height band.
                mnBossForm++;
                mbEnraged = false;
                Game1.mAnalyser.ExternalReset();
                for (int i = 0; i < maAngles.Length; i++)
                {
                    maAngles[i] = 90f;
                }
            }
            // Until the timer recovers past -1 (about four units after a rage), one explosion
            // spawns each update in the 500 px square around the body.
            if (mrBossAttackTimer < -1f)
            {
                float x1 = mPosition.X - 250;
                float x2 = mPosition.X + 250;
                float y1 = mPosition.Y - 250;
                float y2 = mPosition.Y + 250;
                Vector2 rnd_pos = Vector2.Zero;
                exploTimer++;
                rnd_pos.X = rnd.Next((int)x1, (int)x2);
                rnd_pos.Y = rnd.Next((int)y1, (int)y2);
                exploTimer = 0;
                BossExplosions.DoExplo(rnd_pos);
                mVelocity = 10f;
            }
            else
            {
                mVelocity = 50f;
            }
        }
        /// <summary>
        /// Emits two small downward glow particles from parts 4 and 7 each time 0.01 units have
        /// built up; level 3 returns before the timer advances. It relies on the nine-part jet
        /// layout.
        /// </summary>
        public void EngineParticles(float lrStep)
        {
            if (Config.CurrentLevel == 3)
            {
                return;
            }
            this.mrEngineTimer += lrStep;
            if (this.mbBossActive == false)
            {
                return;
            }
            if (this.maWeldedEnemies.Count <= 0)
            {
                return;
            }
            if (this.mrEngineTimer >= 0.01f)
            {
                Vector4 lColour = Vector4.Zero;
                Vector2 lVelocity = Vector2.Zero;
                Vector2 lParticlePosition = Vector2.Zero;
                Vector2 lPosOne = maWeldedEnemies[4].mPosition;
                Vector2 lPosTwo = maWeldedEnemies[7].mPosition;
                float lrDuration = 0.75f;
                float lrAmount = 0;
                lColour.X = 0.2f;
                lColour.Y = 0.7f;
                lColour.Z = 0.7f;
                lColour.W = .1f;
                lVelocity.X = 0f;
                lVelocity.Y = 250;
                lrAmount = 1f;
                lParticlePosition = lPosOne;
                Game1.PGParticleSystem.AddDirectionalExpandingParticle(lParticlePosition, lVelocity, Config.mSmallGlow.Textures[0], false, true, lrAmount, lrDuration, lColour, 0, lrAmount , -0.1f, 0f);
                lParticlePosition = lPosTwo;
                Game1.PGParticleSystem.AddDirectionalExpandingParticle(lParticlePosition, lVelocity, Config.mSmallGlow.Textures[0], false, true, lrAmount, lrDuration, lColour, 0, 2, -0.1f, 0f);
                mrEngineTimer = 0;
            }
        }

        /// <summary>
        /// Climbs at 300 until y 150, then bobs between y 100 and 150 while drifting between x 580
        /// and 700 at speed 50. After the timeout it flies straight up at 250 and is removed once
        /// above y -320. On level 5 the limit is 20 for the first stage and 155 for the second;
        /// elsewhere it leaves at 20.
        /// </summary>
        public void FLUTTERBOSS_Logic(float lrStep)
        {
            World.mBossScrollEffect = 12f;
            float lrYCeiling = 0;
            float lrYZone = 0;
            float lrYBump = 0;
            float lrGroundY = 580;
            float lrGroundXRight = 700;
            lrYCeiling = 150;
            lrYZone = lrYCeiling - 50;
            lrYBump = lrYCeiling;
            if (mPosition.Y > 150)
            {
                
                if (mbBossIntroDone == false)
                {
                    mDirection = new Vector2(0, -1);
                    mVelocity = 300;
                    Move(mDirection, mVelocity, lrStep);
                }
            }
            else
            {
                mbBossIntroDone = true;
            }
            if (mbBossIntroDone == false)
            {
                return;
            }

            if (Config.CurrentLevel == 5)
            {
                if (mbHibachiFirstRun == true)
                {
                    lrYCeiling = Config.ScreenHeight / 2;
                }
                float mrRAGE_TIMER = 20f;
                if (mbHibachiFirstRun == false)
                {
                    mrRAGE_TIMER = 155f;
                }
                if (mrTimeoutTracker > mrRAGE_TIMER)
                {
                    // Removal needs both the timeout and the boss being off the top of the screen,
                    // so it fully leaves before disappearing.
                    if (mPosition.Y < -320)
                    {
                        RemoveBoss();
                        World.mbEventInProgress = false;
                        mbBossActive = false;
                        return;
                    }
                }
                if (mrTimeoutTracker > mrRAGE_TIMER)
                {
                    World.mbEventInProgress = false;
                }
                if (mrTimeoutTracker < mrRAGE_TIMER)
                {
                    // Hysteresis on Y: moving down (+1) it turns up at lrYBump 150, and moving up
                    // (-1) it turns down at lrYZone 100. Example: at y 140 going up it keeps
                    // rising to 100, then sinks back to 150.
                    if (mPosition.Y < lrYBump && mDirection.Y == 1)
                    {
                        mDirection.Y = 1;
                    }
                    else if (mPosition.Y >= lrYBump && mDirection.Y == 1)
                    {
                        mDirection.Y = -1;
                    }
                    else if (mPosition.Y > lrYZone && mDirection.Y == -1)
                    {
                        mDirection.Y = -1;
                    }
                    else if (mPosition.Y <= lrYZone && mDirection.Y == -1)
                    {
                        mDirection.Y = 1;
                    }
                    mVelocity = 50;

                    // After the intro X is 0, so the horizontal drift starts to the right.
                    if (mDirection.X == 0)
                    {
                        mDirection.X = 1;
                    }
                    // lrGroundY, 580, serves as the left X bound and lrGroundXRight, 700, as the
                    // right bound.
                    if (mPosition.X < lrGroundXRight && mDirection.X == 1)
                    {
                        mDirection.X = 1;
                    }
                    else if (mPosition.X >= lrGroundXRight && mDirection.X == 1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X > lrGroundY && mDirection.X == -1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X <= lrGroundY && mDirection.X == -1)
                    {
                        mDirection.X = 1;
                    }
                }
                else
                {
                    mDirection.Y = -1;
                    mDirection.X = 0;
                    mVelocity = 250;
                }
            }
            else
            {
                // Other levels: the world event ends at 15, bobbing stops at 20, and removal
                // follows once mrTimeoutMax has passed and the boss is above y -320.
                if (mrTimeoutTracker > mrTimeoutMax)
                {
                    if (mPosition.Y < -320)
                    {
                        RemoveBoss();
                        World.mbEventInProgress = false;
                        mbBossActive = false;
                        return;
                    }
                }
                if (mrTimeoutTracker > 15f)
                {
                    World.mbEventInProgress = false;
                }
                if (mrTimeoutTracker < 20f)
                {
                    if (mPosition.Y < lrYBump && mDirection.Y == 1)
                    {
                        mDirection.Y = 1;
                    }
                    else if (mPosition.Y >= lrYBump && mDirection.Y == 1)
                    {
                        mDirection.Y = -1;
                    }
                    else if (mPosition.Y > lrYZone && mDirection.Y == -1)
                    {
                        mDirection.Y = -1;
                    }
                    else if (mPosition.Y <= lrYZone && mDirection.Y == -1)
                    {
                        mDirection.Y = 1;
                    }
                    mVelocity = 50;

                    if (mDirection.X == 0)
                    {
                        mDirection.X = 1;
                    }
                    if (mPosition.X < lrGroundXRight && mDirection.X == 1)
                    {
                        mDirection.X = 1;
                    }
                    else if (mPosition.X >= lrGroundXRight && mDirection.X == 1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X > lrGroundY && mDirection.X == -1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X <= lrGroundY && mDirection.X == -1)
                    {
                        mDirection.X = 1;
                    }
                }
                else
                {
                    mDirection.Y = -1;
                    mDirection.X = 0;
                    mVelocity = 250;
                }
            }
            Move(mDirection, mVelocity, lrStep);
        }

        /// <summary>
        /// Gates attacks: active, intro done, attack timer not negative, and enough frames built
        /// up. It folds the timeout tracker, then runs the level-5 stage pattern or the flutter
        /// pattern; the first stage and the flutter boss stop firing after 18 units, the second
        /// stage after 150.
        /// </summary>
        public void FLUTTERBOSS_Attacks(float lrStep)
        {
            if (mbBossActive == false)
                return;
            if (mbBossIntroDone == false)
            {
                return;
            }
            if (mrBossAttackTimer < 0)
            {
                return;
            }

            
            // Example: at lrStep 1/60 the accumulator reaches 1 each update, so a tick fires every
            // update; at lrStep 1/120 it fires every second update.
            mrTimeStepFix += lrStep * 60;
            if (mrTimeStepFix < mrTimeStepThresh)
            {
                return;
            }

           mrTimeStepFix = 0;


           // Past 150 the tracker drops back by 30 and a fold is counted; on the sixth fold health
           // is set to 0, so the normal death sequence runs.
           if (mrTimeoutTracker > 150)
           {
               mrTimeoutTracker -= 30;
               hibachi_timeouts++;
               if (hibachi_timeouts > 5)
               {
                   mHealth = 0;
               }
           }

           // Level 5 picks a target and counts the tick before the stage choice; the flutter
           // branch does both only after its 18-unit cutoff check.
           if (Config.CurrentLevel == 5)
           {
               AcquireTarget();
               mnNumAttacks++;
               if (mbHibachiFirstRun == true)
               {
                   if (mrTimeoutTracker > 18f)
                   {
                       return;
                   }
                   HIBACHI_Form1_NORMALMODE();
               }
               else
               {
                   if (mrTimeoutTracker > 150f)
                   {
                       return;
                   }
                   HIBACHI_Form2_NORMALMODE();
               }
           }
           else
           {
               if (mrTimeoutTracker > 18f)
               {
                   return;
               }
               AcquireTarget();
               mnNumAttacks++;
               FLUTTER_Form1_NORMALMODE();
           }

        }

        /// <summary>
        /// Level-3 movement. Climbs at 300 until y 250, then bobs in a band set by mnBossForm. It
        /// patrols between x 576 and 704, and Move runs three times per update (full direction,
        /// full direction again, then X only) at speed 25, so sideways travel is three steps per
        /// update and vertical travel two.
        /// </summary>
        public void WELRAVAN_Logic(float lrStep)
        {
            World.mBossScrollEffect = 12f;
            float lrYCeiling = 0;
            float lrYZone = 150;
            float lrYBump = 160;
            float lrGroundXLeft = 576;
            float lrGroundXRight = 704;
            float lrBoundY = 50;
            // Band top by form: 200, then 50 after the first rage, then 200; any form above 3
            // leaves 0. Example for form 0: it turns up at 220 and down at 150.
            if (mnBossForm == 0)
                lrYCeiling = 200;
            else if (mnBossForm == 1)
                lrYCeiling = 50;
            else if (mnBossForm == 2)
                lrYCeiling = 200;
            else if (mnBossForm == 3)
                lrYCeiling = 200;
            lrYZone = lrYCeiling - 50;
            lrYBump = lrYCeiling + 20;
            if (mPosition.Y > 250)
            {

                if (mbBossIntroDone == false)
                {
                    // WELRAVAN finishes its entry at y 250 rather than 150.
                    mDirection = new Vector2(0, -1);
                    mVelocity = 300;
                    Move(mDirection, mVelocity, lrStep);
                }
            }
            else
            {
                mbBossIntroDone = true;
            }
            if (mbBossIntroDone == false)
            {
                return;
            }

            mVelocity = 50;
            if (mPosition.Y < lrYBump && mDirection.Y == 1)
            {
                mDirection.Y = 1;
            }
            else if (mPosition.Y >= lrYBump && mDirection.Y == 1)
            {
                mDirection.Y = -1;
            }
            else if (mPosition.Y > lrYZone && mDirection.Y == -1)
            {
                mDirection.Y = -1;
            }
            else if (mPosition.Y <= lrYZone && mDirection.Y == -1)
            {
                mDirection.Y = 1;
            }
            // The first sideways direction heads toward the screen centre; this patrol applies
            // only during the first 50 attack ticks, and the later patrol runs regardless.
            if (mnNumAttacks < 50)
            {
                if (mDirection.X == 0)
                {
                    if (mPosition.X < (Config.ScreenWidth / 2))
                    {
                        mDirection.X = 1;
                    }
                    else
                    {
                        mDirection.X = -1;
                    }
                }
                if (mPosition.X < lrGroundXRight && mDirection.X == 1)
                {
                    mDirection.X = 1;
                }
                else if (mPosition.X >= lrGroundXRight && mDirection.X == 1)
                {
                    mDirection.X = -1;
                }
                else if (mPosition.X > lrGroundXLeft && mDirection.X == -1)
                {
                    mDirection.X = -1;
                }
                else if (mPosition.X <= lrGroundXLeft && mDirection.X == -1)
                {
                    mDirection.X = 1;
                }
            }
            // Never lets the boss rise above y 50: at or above that line it is turned downward.
            if (mPosition.Y <= lrBoundY)
            {
                mDirection.Y = 1;
            }
            mVelocity = 25;
            // With mnAttackCycle at 1, the first Move rises to y 200 and holds there without
            // sideways motion.
            if (mnAttackCycle == 1)
            {
                if (mPosition.Y > 200)
                {
                    mDirection.Y = -1;
                }
                else
                {
                    mDirection.Y = 0;
                }
                mDirection.X = 0;
            }

            Move(mDirection, mVelocity, lrStep);
            if (mDirection.X == 0)
            {
                mDirection.X = 1;
            }
            if (mPosition.X < lrGroundXRight && mDirection.X == 1)
            {
                mDirection.X = 1;
            }
            else if (mPosition.X >= lrGroundXRight && mDirection.X == 1)
            {
                mDirection.X = -1;
            }
            else if (mPosition.X > lrGroundXLeft && mDirection.X == -1)
            {
                mDirection.X = -1;
            }
            else if (mPosition.X <= lrGroundXLeft && mDirection.X == -1)
            {
                mDirection.X = 1;
            }
            Move(mDirection, mVelocity, lrStep);
            // The third step saves Y, zeroes it, moves, then restores it, so only X moves and the
            // stored direction survives to the next update.
            float lrDown = mDirection.Y;
            mDirection.Y = 0;
            Move(mDirection, mVelocity, lrStep);
            mDirection.Y = lrDown;
        }

        /// <summary>
        /// Jet movement: emits engine particles and climbs at 300 until y 250. It then bobs between
        /// y 200 and 300 and drifts between x 580 and 700 at 50; the event ends at 15, it flies up
        /// at 250 from 20, and it is removed after mrTimeoutMax once above y -320.
        /// </summary>
        public void JETBOSS_Logic(float lrStep)
        {
            World.mBossScrollEffect = 12f;
            float lrYCeiling = 0;
            float lrYZone = 0;
            float lrYBump = 0;
            float lrGroundY = 580;
            float lrGroundXRight = 700;
            lrYCeiling = 200;
            // Example: moving down it turns up at y 300; moving up it turns down at y 200.
            lrYZone = lrYCeiling ;
            lrYBump = lrYCeiling + 100;
            EngineParticles(lrStep);
            if (mPosition.Y > 250)
            {
                
                if (mbBossIntroDone == false)
                {
                    mDirection = new Vector2(0, -1);
                    mVelocity = 300;
                    Move(mDirection, mVelocity, lrStep);
                }
            }
            else
            {
                mbBossIntroDone = true;
            }
            if (mbBossIntroDone == false)
            {
                return;
            }
            if (mrTimeoutTracker > mrTimeoutMax)
            {
                if (mPosition.Y < -320)
                {
                    RemoveBoss();
                    World.mbEventInProgress = false;
                    mbBossActive = false;
                    return;
                }
            }
            if (mrTimeoutTracker > 15)
            {
                World.mbEventInProgress = false;
            }
              if (mrTimeoutTracker < 20f)
              {
                  if (mPosition.Y < lrYBump && mDirection.Y == 1)
                  {
                      mDirection.Y = 1;
                  }
                  else if (mPosition.Y >= lrYBump && mDirection.Y == 1)
                  {
                      mDirection.Y = -1;
                  }
                  else if (mPosition.Y > lrYZone && mDirection.Y == -1)
                  {
                      mDirection.Y = -1;
                  }
                  else if (mPosition.Y <= lrYZone && mDirection.Y == -1)
                  {
                      mDirection.Y = 1;
                  }
                  mVelocity = 50;

                  if (mDirection.X == 0)
                  {
                      mDirection.X = 1;
                  }
                  if (mPosition.X < lrGroundXRight && mDirection.X == 1)
                  {
                      mDirection.X = 1;
                  }
                  else if (mPosition.X >= lrGroundXRight && mDirection.X == 1)
                  {
                      mDirection.X = -1;
                  }
                  else if (mPosition.X > lrGroundY && mDirection.X == -1)
                  {
                      mDirection.X = -1;
                  }
                  else if (mPosition.X <= lrGroundY && mDirection.X == -1)
                  {
                      mDirection.X = 1;
                  }
              }
              else
              {
                  mDirection.Y = -1;
                  mDirection.X = 0;
                  mVelocity = 250;
              }
            Move(mDirection, mVelocity, lrStep);
        }

        /// <summary>
        /// Dragon attacks stop after 15 units. Every fifth tick calls the dragon pattern, and when
        /// the tick count is a multiple of World.RANK * 5 the pattern is paused. Example with RANK
        /// 2: ticks 5 and 10 fire, tick 10 sets the pause, the next eleven fifth-tick calls only
        /// count, and the last of them resets the tick count to 1 so the cycle restarts.
        /// </summary>
        public void DRAGONBOSS_Attacks(float lrStep)
        {
            if (mbBossActive == false)
                return;
            if (mbBossIntroDone == false)
            {
                return;
            }
            if (mrBossAttackTimer < 0)
            {
                return;
            }
            if (mrTimeoutTracker > 15)
            {
                return;
            }
            mrTimeStepFix += lrStep * 60;
            if (mrTimeStepFix < mrTimeStepThresh)
            {
                return;
            }

            mrTimeStepFix = 0;
            AcquireTarget();
            mnNumAttacks++;
            if (mnNumAttacks % 5 == 0)
            {
                DRAGON_CircleGuns_Pattern_NORMALMODE(World.RANK);
            }
            if ((mnNumAttacks % (World.RANK *5)) == 0)
            {
                mbDragonPause = true;
            }
        }
        /// <summary>
        /// Same gating as the dragon routine, with a 15-unit cutoff, then one jet pattern check per
        /// tick.
        /// </summary>
        public void JETBOSS_Attacks(float lrStep)
        {
            if (mbBossActive == false)
                return;
            if (mbBossIntroDone == false)
            {
                return;
            }
            if (mrBossAttackTimer < 0)
            {
                return;
            }
            if (mrTimeoutTracker > 15)
            {
                return;
            }
            mrTimeStepFix += lrStep * 60;
            if (mrTimeStepFix < mrTimeStepThresh)
            {
                return;
            }

            mrTimeStepFix = 0;
            AcquireTarget();
            mnNumAttacks++;
            JET_Form1_NORMALMODE();
        }
        /// <summary>
        /// Starts after 5 units. Rank from World.RANK: 6 at 5 or more, 7 at 3 or 4, otherwise 10.
        /// It fires the ring when the tick count is a multiple of rank; expert difficulty adds 1.5
        /// degrees to the ring offset first. Every rank here gives 10 + rank above 14, so ring
        /// speed is 14.
        /// </summary>
        private void FLUTTER_Form1_NORMALMODE()
        {
            if (mrTimeoutTracker <= 5)
            {
                return;
            }
            int rank = 10;


            if (World.RANK >= 9)
            {
                rank = 6;
            }
            else if (World.RANK >= 5)
            {
                rank = 6;
            }
            else if (World.RANK >= 3)
            {
                rank = 7;
            }

            // Calls 1 to 9 pass and the tenth resets the counter and returns, so one attack tick
            // in ten is dropped before the target and rank checks.
            mnGenericIntArray[7]++;
            if (mnGenericIntArray[7] >= 10)
            {
                mnGenericIntArray[7] = 0;
                return;
            }
            if (this.Target == -1)
            {
                return;
            }
            if (mnNumAttacks % rank != 0)
            {
                return;
            }
            if (GameModeManager.mDifficulty == ePlayDifficulty.expert)
            {
                 maAngles[8] += 1.5f;
            }
            FLUTTER_CircleGuns_Pattern_NORMALMODE(rank);

        }

        /// <summary>
        /// First level-5 stage, starting after 5 units. Rank 4, 5, 6 or 7 from World.RANK sets how
        /// often the ring fires. Every 31st call flips a side counter, and on odd values a cannon
        /// enemy spawns past the right border at y 620 moving left, so one cannon per 62 calls.
        /// </summary>
        private void HIBACHI_Form1_NORMALMODE()
        {
            if (mrTimeoutTracker <= 5)
            {
                return;
            }
            int rank = 7;


            if (World.RANK >= 9)
            {
                rank = 4;
            }
            else if (World.RANK >= 5)
            {
                rank = 5;
            }
            else if (World.RANK >= 3)
            {
                rank = 6;
            }

            hibachi_cannon_ticker++;
            if (hibachi_cannon_ticker > 30)
            {
                hibachi_cannon_ticker = 0;
                hibachi_cannon_side++;
                if (hibachi_cannon_side % 2 != 0)
                {
                    EnemyObj turret_one = EnemyObjManager.DoNewEnemy(true, Config.mChronoDragonHead, null, eEnemyBehaviour.simplescroll, new Vector2(Config.ScreenWidth - Config.VertBorderWidth + 100, 620), 300, 2.0f, false, new Vector2(-1, 0), eHitBoxName.Enemy64);
                    turret_one.mbCannonUp = true;
                    turret_one.mbVerticalCannon = true;
                }
            }


            mnGenericIntArray[7]++;
            if (mnGenericIntArray[7] >= 10)
            {
                mnGenericIntArray[7] = 0;
                return;
            }
            if (this.Target == -1)
            {
                return;
            }
            if (mnNumAttacks % rank != 0)
            {
                return;
            }
            HIBACHI_CircleGuns_Pattern_NORMALMODE(rank);

        }
        /// <summary>
        /// Second level-5 stage, starting after 2 units. It fires the second-form attack every rank
        /// ticks, and past 105 units the ultimate attack instead.
        /// </summary>
        private void HIBACHI_Form2_NORMALMODE()
        {
            if (mrTimeoutTracker <= 2)
            {
                return;
            }
            int rank = 7;


            if (World.RANK >= 9)
            {
                rank = 3;
            }
            else if (World.RANK >= 5)
            {
                rank = 4;
            }
            else if (World.RANK >= 3)
            {
                rank = 5;
            }

            // The rank chosen from World.RANK is replaced here; from now on rank follows remaining
            // health: above 35000 it is 8, dropping 1 per 5000, and 2 at or below 10000. Example:
            // 27000 gives 6. Lower rank fires more often; speed is 10 + rank capped at 14.
            rank = 5;
            if (mHealth > 35000)
            {
                rank = 8;
            }
            else if (mHealth > 30000)
            {
                rank = 7;
            }
            else if (mHealth > 25000)
            {
                rank = 6;
            }
            else if (mHealth > 20000)
            {
                rank = 5;
            }
            else if (mHealth > 15000)
            {
                rank = 4;
            }
            else if (mHealth > 10000)
            {
                rank = 3;
            }
            else if (mHealth > 5000)
            {
                rank = 2;
            }
            else
            {
                rank = 2;
            }
            mnGenericIntArray[7]++;
            if (mnGenericIntArray[7] >= 10)
            {
                mnGenericIntArray[7] = 0;
                return;
            }
            if (this.Target == -1)
            {
                return;
            }
            if (mnNumAttacks % rank != 0)
            {
                return;
            }
            // The ultimate attack is used only while the fold rule in FLUTTERBOSS_Attacks keeps
            // the tracker between 105 and 150.
            if (mrTimeoutTracker > 105f)
            {
                HIBACHI_ULTIMATE_ATTACK(rank);
                return;
            }
            HIBACHI_SECOND_FORM_ATTACK(rank);
            return;

        }

        /// <summary>
        /// Like JET_Form1_NORMALMODE: rank 3, 4, 5 or 7 from World.RANK, or 15 if any ship's play
        /// style is easy, then the jet ring every rank ticks.
        /// </summary>
        private void DragonFly_NORMALMODE()
        {
            if (mrTimeoutTracker <= 5)
            {
                return;
            }
            int rank = 7;


            if (World.RANK >= 9)
            {
                rank = 3;
            }
            else if (World.RANK >= 5)
            {
                rank = 4;
            }
            else if (World.RANK >= 3)
            {
                rank = 5;
            }
            // Whichever ship is easy, the slow rate of 15 applies to the whole fight.
            for (int i = 0; i < Player.Players.Length; i++)
            {
                if (Player.Players[i].Ship != null)
                {
                    if ((int)(Player.Players[i].Ship.mPlayStyle) == (int)ePlayDifficulty.easy)
                    {
                        rank = (int)15;
                    }
                }
            }
            mnGenericIntArray[7]++;
            if (mnGenericIntArray[7] >= 10)
            {
                mnGenericIntArray[7] = 0;
                return;
            }
            if (this.Target == -1)
            {
                return;
            }

            if (mnNumAttacks % rank != 0)
            {
                return;
            } 
            JET_CircleGuns_Pattern_NORMALMODE(rank);
        }
        /// <summary>
        /// Jet pattern check, starting after 5 units: rank 3, 4, 5 or 7 from World.RANK, forced to
        /// 15 when any ship plays easy, with one tick in ten dropped by the slot-7 counter.
        /// </summary>
        private void JET_Form1_NORMALMODE()
        {
            if (mrTimeoutTracker <= 5)
            {
                return;
            }
            int rank = 7;


            if (World.RANK >= 9)
            {
                rank = 3;
            }
            else if (World.RANK >= 5)
            {
                rank = 4;
            }
            else if (World.RANK >= 3)
            {
                rank = 5;
            }
            for (int i = 0; i < Player.Players.Length; i++)
            {
                if (Player.Players[i].Ship != null)
                {
                    if ((int)(Player.Players[i].Ship.mPlayStyle) == (int)ePlayDifficulty.easy)
                    {
                        rank = (int)15;
                    }
                }
            }
            mnGenericIntArray[7]++;
            if (mnGenericIntArray[7] >= 10)
            {
                mnGenericIntArray[7] = 0;
                return;
            }
            if (this.Target == -1)
            {
                return;
            }
         
            if (mnNumAttacks % rank != 0)
            {
                return;
            }
            JET_CircleGuns_Pattern_NORMALMODE(rank);
            
        }

        /// <summary>
        /// Fires the hard-mode arcs every 15th attack tick once 5 units have passed and a target
        /// exists.
        /// </summary>
        private void JET_Form1_HARDMODE()
        {
            if (mrTimeoutTracker <= 5)
            {
                return;
            }
            if (this.Target == -1)
            {
                return;
            }
            if (mnNumAttacks % 15 != 0)
            {
                return;
            }
            JET_CircleGuns_Pattern_HARDMODE();
        }

        /// <summary>
        /// The lock is released on ticks 26 to 74, so the aim point follows the target then and
        /// freezes outside that range. Up to tick 50, when easy mode is off, parts 1 and 2 each
        /// fire one interceptor shot; mnGenericCounter is set to 2 afterwards, so this happens once
        /// per Reset.
        /// </summary>
        private void JET_Guns_Pattern1()
        {
            if (mnNumAttacks > 25 && mnNumAttacks < 75)
            {
                mbVectorLocked = false;
            }
            if (mbVectorLocked == false)
            {
                mLockedVector = PlayerShip.PlayerShips[Target].Position;
                mbVectorLocked = true;
            }
            if (mnNumAttacks > 125)
            {
                return;
            }
            Vector2 lPosition;
            float lrBulletSpeed = 3;
            int lSide = 0;
            eProjectileBehaviour lBehaviour = eProjectileBehaviour.NORMAL;
            eProjectileSprite lSprite = eProjectileSprite.pinksquidanim1;
            if (World.mbEasyMode == false)
            {
                lBehaviour = eProjectileBehaviour.FLOWERBURSTER;
                lSprite = eProjectileSprite.blueskinnyanim2;

            }
            if (mnNumAttacks <= 50)
            {
                if (World.mbEasyMode == false)
                {
                    if (mnGenericCounter < 1)
                    {
                        lSide = 1;
                        lPosition = maWeldedEnemies[lSide].mPosition;
                        AltWeaponFacing[4] = Vector2.Normalize(mLockedVector - lPosition);
                        maAngles[1] = VectorToAngle(AltWeaponFacing[4]);
                        maAngles[1] = MathHelper.ToDegrees(maAngles[1]);
                        maWeldedEnemies[lSide].mFireManager.PRESET_ENEMY_InterceptorFire(lPosition, -90, 1, 1, lrBulletSpeed, false, lBehaviour, lSprite);
                        lSide = 2;
                        lPosition = maWeldedEnemies[lSide].mPosition;
                        AltWeaponFacing[4] = Vector2.Normalize(mLockedVector - lPosition);
                        maAngles[1] = VectorToAngle(AltWeaponFacing[4]);
                        maAngles[1] = MathHelper.ToDegrees(maAngles[1]);
                        maWeldedEnemies[lSide].mFireManager.PRESET_ENEMY_InterceptorFire(lPosition, -90, 1, 1, lrBulletSpeed, false, lBehaviour, lSprite);
                        mnGenericCounter = 2;
                    }
                }
            }
        }

        /// <summary>
        /// Second-stage pattern in 15-unit windows: rings at 10–15, 30–45, 60–75 and 90–105 capped
        /// at 8, 9, 10 and 11 bullets, with the offset turning 5 or 10 degrees per call. Cluster
        /// shots run at 15–30, 45–60 and 75–90. Values on a window edge, such as exactly 15, fire
        /// nothing.
        /// </summary>
        private void HIBACHI_SECOND_FORM_ATTACK(int rank)
        {
            World.SetFrameDelay(1, 2, 30, 100);
            Vector2 v_bullet_pos = Vector2.Zero;
            int side = 0;
            maAngles[6] += 5;
            maAngles[7] += 5;
            if (maAngles[7] > 135)
            {
                maAngles[7] -= 135;
            }
            int i = ((int)maAngles[7]);
            int quad = i % 2;
            float speed = 10.0f + rank;
            if (speed > 14)
            {
                speed = 14;
            }
            int my_mode = 0;
            // The play style of the last non-null ship in Player.Players sets the bullet count.
            for (int i_player = 0; i_player < Player.Players.Length; i_player++)
            {
                if (Player.Players[i_player].Ship != null)
                {
                    my_mode = (int)Player.Players[i_player].Ship.mPlayStyle;
                }
            }
            World.ForceFrameDelay(20, 60, 1);
            float angle_step = 00.0f;
            int bullets = 18;
            switch ((ePlayDifficulty)my_mode)
            {
                case ePlayDifficulty.easy:
                    bullets = 8;
                    break;
                case ePlayDifficulty.normal:
                    bullets = 18;
                    break;
                case ePlayDifficulty.hard:
                    bullets = 18;
                    break;
                case ePlayDifficulty.expert:
                    bullets = 999;
                    break;
            }
            if (mrTimeoutTracker > 10 && mrTimeoutTracker < 15)
            {
                maAngles[8] += 5.0f;
                if (bullets > 8)
                {
                    bullets = 8;
                }
            }
            else if (mrTimeoutTracker > 15 && mrTimeoutTracker < 30)
            {
                maAngles[8] += 0.05f;
                HIBACHI_FINAL_ATTACK(rank);
                return;
            }
            else if (mrTimeoutTracker > 30 && mrTimeoutTracker < 45)
            {
                maAngles[8] -= 5.0f;
                if (bullets > 9)
                {
                    bullets = 9;
                }
            }
            else if (mrTimeoutTracker > 45 && mrTimeoutTracker < 60)
            {
                maAngles[8] -= 0.05f;
                HIBACHI_FINAL_ATTACK(rank);
                return;
            }
            else if (mrTimeoutTracker > 60 && mrTimeoutTracker < 75)
            {
                maAngles[8] += 10.0f;
                if (bullets > 10)
                {
                    bullets = 10;
                }
            }
            else if (mrTimeoutTracker > 75 && mrTimeoutTracker < 90)
            {
                maAngles[8] += 0.05f;
                HIBACHI_FINAL_ATTACK(rank);
                return;
            }
            else if (mrTimeoutTracker > 90 && mrTimeoutTracker < 105)
            {
                maAngles[8] -= 10f;
                if (bullets > 11)
                {
                    bullets = 11;
                }
            }
            else
            {
                return;
            }

            // Example: 9 bullets give 40 degrees between shots; parts 0 and 1 each fire at every
            // angle, so each ring is two interleaved circles from two points. Expert difficulty
            // adds the spinning pairs first.
            float bullets_step_size = 360f / bullets;
            if (GameModeManager.mDifficulty == ePlayDifficulty.expert)
            {
                HIBACHI_ARSEHOLE_ATTACK();
            }
            float angleToFire = maAngles[8];

            for (int howMany = 0; howMany < bullets; howMany++)
            {
                angleToFire += bullets_step_size;
                

                if (bullets == 22)
                {
                    side = 0;
                    v_bullet_pos = maWeldedEnemies[side].mPosition;
                    maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false, 0);

                    side = 1;
                    v_bullet_pos = maWeldedEnemies[side].mPosition;
                    maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false, 0);

                }
                else
                {
                    side = 0;
                    v_bullet_pos = maWeldedEnemies[side].mPosition;
                    maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim1, false, 0);

                    side = 1;
                    v_bullet_pos = maWeldedEnemies[side].mPosition;
                    maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim1, false, 0);

                }
            }
        }
        /// <summary>
        /// Ultimate pattern from 105 units on. Bullets are capped at 11 while under 135, and the
        /// ring offset turns 12 degrees per call. For its first ten calls it fires form 0; from the
        /// eleventh call the form advances on every call: 1, 2, 3, 0 and so on, cycling through
        /// rings, aimed arcs, a half-spread ring and interceptor streams.
        /// </summary>
        private void HIBACHI_ULTIMATE_ATTACK(int rank)
        {
            World.SetFrameDelay(1, 2, 30, 100);
            Vector2 v_bullet_pos = Vector2.Zero;
            int side = 0;
            maAngles[6] += 5;
            maAngles[7] += 5;
            if (maAngles[7] > 135)
            {
                maAngles[7] -= 135;
            }
            int i = ((int)maAngles[7]);
            int quad = i % 2;
            float speed = 10.0f + rank;
            if (speed > 14)
            {
                speed = 14;
            }
            int my_mode = 0;
            for (int i_player = 0; i_player < Player.Players.Length; i_player++)
            {
                if (Player.Players[i_player].Ship != null)
                {
                    my_mode = (int)Player.Players[i_player].Ship.mPlayStyle;
                }
            }
            World.ForceFrameDelay(20, 60, 1);
            float angle_step = 00.0f;
            int bullets = 18;
            switch ((ePlayDifficulty)my_mode)
            {
                case ePlayDifficulty.easy:
                    bullets = 8;
                    break;
                case ePlayDifficulty.normal:
                    bullets = 18;
                    break;
                case ePlayDifficulty.hard:
                    bullets = 18;
                    break;
                case ePlayDifficulty.expert:
                    bullets = 22;
                    break;
            }
            if (mrTimeoutTracker < 30)
            {
                if (bullets > 5)
                {
                    bullets = 5;
                }
            }
            else if (mrTimeoutTracker < 45)
            {

                if (bullets > 7)
                {
                    bullets = 7;
                }
            }
            else if (mrTimeoutTracker < 60)
            {
                if (bullets > 9)
                {
                    bullets = 9;
                }
            }
            else if (mrTimeoutTracker < 135)
            {
                if (bullets > 11)
                {
                    bullets = 11;
                }
            }
            float bullets_step_size = 360f / bullets;
            if (mrTimeoutTracker > 0 && mrTimeoutTracker < 150)
            {
                maAngles[8] += 12.0f;
            }
            else
            {
                return;
            }
            hibachi_ultimate_ticker++;
            if (hibachi_ultimate_ticker > 10)
            {
                hibachi_ultimate_form++;
            }
            if (hibachi_ultimate_form > 3)
            {
                hibachi_ultimate_form = 0;
            }
            float speed_base = 9;
            float rot_speed = 90;
            int rot_dir = mnGenericIntArray[9];
            float angleToFire = maAngles[8];
            if (hibachi_ultimate_form == 0)
            {
                // Form 0: a full ring from each of parts 0 and 1 at the same angles, pink from
                // part 0 and blue from part 1.
                for (int howMany = 0; howMany < bullets; howMany++)
                {
                    angleToFire += bullets_step_size;

                        side = 0;
                        v_bullet_pos = maWeldedEnemies[side].mPosition;
                        maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim1, false, 0);

                        side = 1;
                        v_bullet_pos = maWeldedEnemies[side].mPosition;
                        maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false, 0);
                    
                }

            }
            else if (hibachi_ultimate_form == 1)
            {
                // Form 1: each part fires a 19-bullet, 180-degree arc aimed at the target at speed
                // 8.
                float speed_b = 8;

                if (mrTimeoutTracker >= 105)
                {
                   ClusterShot(maWeldedEnemies[0], 1, 19, speed_b, 180, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false);
                   ClusterShot(maWeldedEnemies[1], 1, 19, speed_b, 180, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false);
                }

                else
                {
                    ClusterShot(maWeldedEnemies[0], 1, 19, speed_b, 180, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false);
                    ClusterShot(maWeldedEnemies[1], 1, 19, speed_b, 180, eProjectileBehaviour.NORMAL, eProjectileSprite.greenanim1, false);
                }
            
            }
            else if (hibachi_ultimate_form == 2)
            {
                // Form 2: angles step backwards by half the ring spacing, so 11 bullets cover 180
                // degrees rather than 360.
                for (int howMany = 0; howMany < bullets; howMany++)
                {
                    angleToFire -= bullets_step_size * 0.5f;
                    side = 0;
                    v_bullet_pos = maWeldedEnemies[side].mPosition;
                    maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);

                    side = 1;
                    v_bullet_pos = maWeldedEnemies[side].mPosition;
                    maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
                }
            }
            else if (hibachi_ultimate_form == 3)
            {
                // Form 3: both parts fire interceptor streams toward mLockedVector; the slot-9
                // value steps 1 to 5 and wraps back to 1.
                AudioManager.PlaySound(SoundType.Gattling);
                if (mnGenericIntArray[9] <= 0)
                {
                    mnGenericIntArray[9] = 1;
                }
                if (mnGenericIntArray[9] > 5)
                {
                    mnGenericIntArray[9] = 1;
                }
                    side = 0;
                    v_bullet_pos = maWeldedEnemies[side].mPosition;
                    AltWeaponFacing[4] = Vector2.Normalize(mLockedVector - v_bullet_pos);
                    maAngles[1] = VectorToAngle(AltWeaponFacing[4]);
                    maAngles[1] = MathHelper.ToDegrees(maAngles[1]);
                    maWeldedEnemies[side].mFireManager.PRESET_ENEMY_InterceptorFire(v_bullet_pos, maAngles[1], rot_speed, rot_dir, speed_base, false, eProjectileBehaviour.NORMAL, eProjectileSprite.bluecircleanim1);

                    
                    side = 1;
                    v_bullet_pos = maWeldedEnemies[side].mPosition;
                    AltWeaponFacing[4] = Vector2.Normalize(mLockedVector - v_bullet_pos);
                    maAngles[1] = VectorToAngle(AltWeaponFacing[4]);
                    maAngles[1] = MathHelper.ToDegrees(maAngles[1]);
                    maWeldedEnemies[side].mFireManager.PRESET_ENEMY_InterceptorFire(v_bullet_pos, maAngles[1], rot_speed, rot_dir, speed_base, false, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1);
                
                mnGenericIntArray[9]++;
            } 
            
        }
        /// <summary>
        /// Fires five mirrored pairs per call from parts 0 and 1 at speed 10, turning 12 degrees
        /// per pair, so the spin advances 60 degrees per call.
        /// </summary>
        private void HIBACHI_ARSEHOLE_ATTACK()
        {
            int side = 0;
            Vector2 v_bullet_pos = maWeldedEnemies[side].mPosition;

            for (int i = 0; i < 5; i++)
            {
                mrHibachi_Arsehole_Angle += 12.0f;
                side = 0;
                v_bullet_pos = maWeldedEnemies[side].mPosition;
                maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(mrHibachi_Arsehole_Angle)), 10, eProjectileBehaviour.NORMAL, eProjectileSprite.blueanim1, false, 0);
                side = 1;
                v_bullet_pos = maWeldedEnemies[side].mPosition;
                maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(-mrHibachi_Arsehole_Angle)), 10, eProjectileBehaviour.NORMAL, eProjectileSprite.blueanim1, false, 0);
            }

            
        }
        /// <summary>
        /// Cluster-shot phase of the second stage: each of parts 0 and 1 fires a 19-bullet,
        /// 180-degree arc at the target at speed 8, red and green before 105 units and blue from
        /// then on. The ring offset still turns 12 degrees.
        /// </summary>
        private void HIBACHI_FINAL_ATTACK(int rank)
        {
            World.SetFrameDelay(1, 2, 30, 100);
            Vector2 v_bullet_pos = Vector2.Zero;
            maAngles[6] += 5;
            maAngles[7] += 5;
            if (maAngles[7] > 135)
            {
                maAngles[7] -= 135;
            }
            int i = ((int)maAngles[7]);
            int quad = i % 2;
            float speed = 10.0f + rank;
            if (speed > 14)
            {
                speed = 14;
            }
            int my_mode = 0;
            for (int i_player = 0; i_player < Player.Players.Length; i_player++)
            {
                if (Player.Players[i_player].Ship != null)
                {
                    my_mode = (int)Player.Players[i_player].Ship.mPlayStyle;
                }
            }
            World.ForceFrameDelay(20, 60, 1);
            int bullets = 18;
            switch ((ePlayDifficulty)my_mode)
            {
                case ePlayDifficulty.easy:
                    bullets = 8;
                    break;
                case ePlayDifficulty.normal:
                    bullets = 18;
                    break;
                case ePlayDifficulty.hard:
                    bullets = 18;
                    break;
                case ePlayDifficulty.expert:
                    bullets = 22;
                    break;
            }
            if (mrTimeoutTracker < 30)
            {
                if (bullets > 5)
                {
                    bullets = 5;
                }
            }
            else if (mrTimeoutTracker < 45)
            {

                if (bullets > 7)
                {
                    bullets = 7;
                }
            }
            else if (mrTimeoutTracker < 60)
            {
                if (bullets > 9)
                {
                    bullets = 9;
                }
            }
            else if (mrTimeoutTracker < 135)
            {
                if (bullets > 11)
                {
                    bullets = 11;
                }
            }

            float bullets_step_size = 360f / bullets;
            if (mrTimeoutTracker > 0 && mrTimeoutTracker < 150)
            {
                maAngles[8] += 12.0f;
            }
            else
            {
                return;
            }
            float speed_base = 8;


            if (mrTimeoutTracker >= 105)
            {
                ClusterShot(maWeldedEnemies[0], 1, 19, speed_base, 180, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false);
                ClusterShot(maWeldedEnemies[1], 1, 19, speed_base, 180, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false);
            }

            else
            {
                ClusterShot(maWeldedEnemies[0], 1, 19, speed_base, 180, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false);
                ClusterShot(maWeldedEnemies[1], 1, 19, speed_base, 180, eProjectileBehaviour.NORMAL, eProjectileSprite.greenanim1, false);
            }



        }
        /// <summary>
        /// Fires one arc of lnNumBullets across lrShotSpread degrees from the part, centred on the
        /// direction to the target. It refreshes Target first and fires nothing without one. The
        /// target's X is adjusted by World.mrHorizontalOffset before aiming.
        /// </summary>
        public void ClusterShot(EnemyObj lWeldedEnemy, int lnMaxAttacks, int lnNumBullets, float lrBaseSpeed, float lrShotSpread, eProjectileBehaviour lBehave, eProjectileSprite lSprite, bool lbDarkCore)
        {
            float lrAngle = 0;
            Vector2 lGunPos = Vector2.Zero;
            Vector2 lTgtPos = Vector2.Zero;
            Target = AcquireTarget();
            if (Target == -1)
            {
                return;
            }
            if (PlayerShip.PlayerShips[Target] == null)
            {
                return;
            }

            lTgtPos = PlayerShip.PlayerShips[Target].Position;

            lTgtPos.X -= World.mrHorizontalOffset;
            
            lGunPos = Vector2.Normalize(lTgtPos - lWeldedEnemy.mPosition);
            lrAngle = MathHelper.ToDegrees(VectorToAngle(lGunPos));
            lWeldedEnemy.mFireManager.SingleArcLine(lWeldedEnemy.mPosition, lrAngle, lrShotSpread, lnNumBullets, lrBaseSpeed, lBehave, true, lSprite, lbDarkCore);
        }
        /// <summary>
        /// Throttle for Hibachi_Bee_Callback, zeroed by Reset.
        /// </summary>
        int callbacks = 0;
        /// <summary>
        /// Counts calls to the first-stage ring so its parts and sprites alternate every call.
        /// </summary>
        int hibachiForm1Ticker = 0;
        int hibachiPlayerGunTricker = 0;
        /// <summary>
        /// Fires two shots at max projectile speed toward tgt, from points 32 px right and left of
        /// the body and 128 px below it, then skips the next ten calls. Example: calls 1, 12 and 23
        /// fire.
        /// </summary>
        public void Hibachi_Bee_Callback(Vector2 tgt)
        {
            if (callbacks > 0)
            {
                callbacks--;
                return;
            }
            int side = 0;
            Vector2 v_bullet_pos = mPosition + new Vector2(32, 128);
            Vector2 v_bullet_dir = tgt - v_bullet_pos;
            v_bullet_dir.Normalize();
            maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, v_bullet_dir, ProjectileObjManager.mrMaxSpeed, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim1, false, 0);

            side = 1;
            v_bullet_pos = v_bullet_pos = mPosition + new Vector2(-32, 128);
            v_bullet_dir = tgt - v_bullet_pos;
            v_bullet_dir.Normalize();
            maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, v_bullet_dir, ProjectileObjManager.mrMaxSpeed, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim1, false, 0);


            callbacks = 10;
        }
        /// <summary>
        /// First-stage ring. Count by play style (5, 10, 10 or 30) plus World.RANK, capped at 30.
        /// Example: normal at RANK 4 gives 14 bullets, 25.7 degrees apart. Between 10 and 15 units,
        /// parts and sprites alternate by bullet and call parity; otherwise one part per call fires
        /// a slow ring at speed 2.
        /// </summary>
        private void HIBACHI_CircleGuns_Pattern_NORMALMODE(int rank)
        {
            Vector2 v_bullet_pos = Vector2.Zero;
            int side = 0;
            hibachiForm1Ticker++;
            maAngles[6] += 5;
            maAngles[7] += 5;
            if (maAngles[7] > 135)
            {
                maAngles[7] -= 135;
            }
            int i = ((int)maAngles[7]);
            int quad = i % 2;
            float speed = 10.0f + rank;
            if (speed > 14)
            {
                speed = 14;
            }
            int my_mode = 0;
            for (int i_player = 0; i_player < Player.Players.Length; i_player++)
            {
                if (Player.Players[i_player].Ship != null)
                {
                    my_mode = (int)Player.Players[i_player].Ship.mPlayStyle;
                }
            }

            float angle_step = 00.0f;
            int bullets = 18;
            switch ((ePlayDifficulty)my_mode)
            {
                case ePlayDifficulty.easy:
                    bullets = 5;
                    break;
                case ePlayDifficulty.normal:
                    bullets = 10;
                    break;
                case ePlayDifficulty.hard:
                    bullets = 10;
                    break;
                case ePlayDifficulty.expert:
                    bullets = 30;
                    break;
            }
            bullets += World.RANK;
                    if (bullets > 30)
                    {
                        bullets = 30;
                    }
            float bullets_step_size = 360f / bullets;
            // The ring turns 10 degrees one way per call between 10 and 15 units and the other way
            // after 15.
            if (mrTimeoutTracker > 10 && mrTimeoutTracker < 15)
            {
                maAngles[8] += 10.0f;
            }
            if (mrTimeoutTracker > 15)
            {
                maAngles[8] -= 10.0f;

            }
            float angleToFire = maAngles[8];
            for (int howMany = 0; howMany < bullets; howMany++)
            {
                angleToFire += bullets_step_size;
                if (mrTimeoutTracker > 10 && mrTimeoutTracker < 15)
                {
                    if (howMany % 2 == 0)
                    {
                        if (hibachiForm1Ticker % 2 == 0)
                        {
                            side = 0;
                            v_bullet_pos = maWeldedEnemies[side].mPosition;
                            maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.bluecircleanim1, false, 0);

                        }
                        else
                        {
                            side = 1;
                            v_bullet_pos = maWeldedEnemies[side].mPosition;
                            maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.bluecircleanim1, false, 0);
                        }
                    }
                    else
                    {
                        if (hibachiForm1Ticker % 2 == 0)
                        {
                            side = 1;
                            v_bullet_pos = maWeldedEnemies[side].mPosition;
                            maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim1, false, 0);

                        }
                        else
                        {
                            side = 0;
                            v_bullet_pos = maWeldedEnemies[side].mPosition;
                            maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim1, false, 0);
                        }
                    }
                }
                else
                {
                    hibachiPlayerGunTricker = 1;
                    eProjectileSprite ep = (eProjectileSprite)hibachiPlayerGunTricker;
                    if (hibachiForm1Ticker % 2 == 0)
                    {
                        side = 0;
                        v_bullet_pos = maWeldedEnemies[side].mPosition;
                        maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), 2f, eProjectileBehaviour.NORMAL, ep, false, 0);

                    }
                    else
                    {
                        side = 1;
                        v_bullet_pos = maWeldedEnemies[side].mPosition;
                        maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), 2f, eProjectileBehaviour.NORMAL, ep, false, 0);
                    }

                }
            }
        }

        /// <summary>
        /// Flutter ring of 8, 18, 18 or 22 bullets by play style at speed 14. The offset turns +3
        /// degrees during 3–6 units and -3 during 9–12. From 9 to 15, alternate angles come from
        /// parts 0 and 1; otherwise both parts fire at every angle.
        /// </summary>
        private void FLUTTER_CircleGuns_Pattern_NORMALMODE(int rank)
        {
            Vector2 v_bullet_pos = Vector2.Zero;
            int side = 0;
            maAngles[6] += 5;
            maAngles[7] += 5;
            if (maAngles[7] > 135)
            {
                maAngles[7] -= 135;
            }
            int i = ((int)maAngles[7]);
            int quad = i % 2;
            float speed = 10.0f + rank;
            if (speed > 14)
            {
                speed = 14;
            }
            int my_mode = 0;
            for (int i_player = 0; i_player < Player.Players.Length; i_player++)
            {
                if (Player.Players[i_player].Ship != null)
                {
                    my_mode = (int)Player.Players[i_player].Ship.mPlayStyle;
                }
            }
            World.ForceFrameDelay(20, 60, 1);
            float angle_step = 00.0f;
            int bullets = 18;
            switch ((ePlayDifficulty)my_mode)
            {
                case ePlayDifficulty.easy:
                    bullets = 8;
                    break;
                case ePlayDifficulty.normal:
                    bullets = 18;
                    break;
                case ePlayDifficulty.hard:
                    bullets = 18;
                    break;
                case ePlayDifficulty.expert:
                    bullets = 22;
                    break;
            }
            float bullets_step_size = 360f / bullets;
            if (mrTimeoutTracker > 3 && mrTimeoutTracker < 6)
            {
                maAngles[8] += 3.0f;
            }
            if (mrTimeoutTracker > 9 && mrTimeoutTracker < 12)
            {
                maAngles[8] -= 3.0f;

            }
            float angleToFire = maAngles[8];
            for (int howMany = 0; howMany < bullets; howMany++)
            {
                angleToFire += bullets_step_size;
                if (mrTimeoutTracker > 9 && mrTimeoutTracker < 15)
                {
                    if (howMany % 2 == 0)
                    {
                        side = 0;
                        v_bullet_pos = maWeldedEnemies[side].mPosition;
                        maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.bluecircleanim1, false, 0);

                    }
                    else
                    {
                        side = 1;
                        v_bullet_pos = maWeldedEnemies[side].mPosition;
                        maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);

                    }
                }
                else
                {

                    side = 0;
                    v_bullet_pos = maWeldedEnemies[side].mPosition;
                    maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim1, false, 0);

                    side = 1;
                    v_bullet_pos = maWeldedEnemies[side].mPosition;
                    maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(angleToFire)), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false, 0);

                }
            }
        }

        /// <summary>
        /// Dragon spokes: after the pause counting, eight spokes 45 degrees apart, each mirrored,
        /// from 128 px below parts 1 and 2. Speed is capped at 8 and divided by 1 + spoke index: 8,
        /// 4, 2.67, 2, 1.6, 1.33, 1.14, 1. Expert adds red copies 3 slower: 5, 1, -0.33 and so on.
        /// </summary>
        private void DRAGON_CircleGuns_Pattern_NORMALMODE(int rank)
        {
            if (mbDragonPause == true)
            {
                // Each paused call counts; the eleventh clears the pause and sets the tick count
                // back to 1.
                mnDragonPauseTicks++;
                if (mnDragonPauseTicks > 10)
                {
                    mnDragonPauseTicks = 0;
                    mbDragonPause = false;
                    mnNumAttacks = 1;
                }
                return;
            }
            World.SetFrameDelay(1, 1, 30, 120);
            World.IgnoreFrameDelayFor(120, 1);
            Vector2 v_bullet_pos = Vector2.Zero;
            int side = 0;
            maAngles[6] += 5;
            maAngles[7] += 5;
            if (maAngles[7] > 135)
            {
                maAngles[7] -= 135;
            }
            int i = ((int)maAngles[7]);
            int quad = i % 2;
            float speed = 10.0f + rank;
            if (speed > 8)
            {
                speed = 8;
            }
            Vector2 v_pos_block_offset = new Vector2(0, 128);

            for (i = 0; i < 8; i++)
            {
                 side = 1;
                v_bullet_pos = maWeldedEnemies[side].mPosition + v_pos_block_offset;
                maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(maAngles[6] + (45 * (i)))), speed / (1 + i), eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false, 0);
                side = 1;
                v_bullet_pos = maWeldedEnemies[side].mPosition + v_pos_block_offset;
                maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(-(maAngles[6] + (45 * (i))))), speed / (1 + i), eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false, 0);
                side = 2;
                v_bullet_pos = maWeldedEnemies[side].mPosition + v_pos_block_offset;
                maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(maAngles[6] + (45 * (i)))), speed / (1 + i), eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false, 0);
                side = 2;
                v_bullet_pos = maWeldedEnemies[side].mPosition + v_pos_block_offset;
                maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(-(maAngles[6] + (45 * (i))))), speed / (1 + i), eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false, 0);

                if (GameModeManager.mDifficulty == ePlayDifficulty.expert)
                {
                    side = 1;
                    v_bullet_pos = maWeldedEnemies[side].mPosition + v_pos_block_offset;
                    maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(maAngles[6] + (45 * (i)))), -3f + (speed / (1 + i)), eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
                    side = 1;
                    v_bullet_pos = maWeldedEnemies[side].mPosition + v_pos_block_offset;
                    maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(-(maAngles[6] + (45 * (i))))), -3f + (speed / (1 + i)), eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
                    side = 2;
                    v_bullet_pos = maWeldedEnemies[side].mPosition + v_pos_block_offset;
                    maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(maAngles[6] + (45 * (i)))), -3f + (speed / (1 + i)), eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
                    side = 2;
                    v_bullet_pos = maWeldedEnemies[side].mPosition + v_pos_block_offset;
                    maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(-(maAngles[6] + (45 * (i))))), -3f + (speed / (1 + i)), eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
                }


            }
        }
        /// <summary>
        /// Four spokes 90 degrees apart from each of parts 1 and 2, each with a mirrored partner:
        /// 16 bullets per call at speed 14, turning 5 degrees per call through maAngles[6].
        /// </summary>
        private void JET_CircleGuns_Pattern_NORMALMODE(int rank)
        {
            World.SetFrameDelay(1, 1, 30, 120);
            World.IgnoreFrameDelayFor(120, 1);
            Vector2 v_bullet_pos = Vector2.Zero;
            int side = 0;
            maAngles[6] += 5;
            maAngles[7] += 5;
            if (maAngles[7] > 135)
            {
                maAngles[7] -= 135;
            }
            int i = ((int)maAngles[7]);
            int quad = i % 2;
            float speed = 10.0f + rank;
            if (speed > 14)
            {
                speed = 14;
            }
            for (i = 0; i < 4; i++)
            {
                side = 1;
                v_bullet_pos = maWeldedEnemies[side].mPosition;
                maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(maAngles[6] + (90 * (i)))), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim3, false, 0);
                side = 1;
                v_bullet_pos = maWeldedEnemies[side].mPosition;
                maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(-(maAngles[6] + (90 * (i))))), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.purpleblob1, false, 0);
                side = 2;
                v_bullet_pos = maWeldedEnemies[side].mPosition;
                maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(maAngles[6] + (90 * (i)))), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim3, false, 0);
                side = 2;
                v_bullet_pos = maWeldedEnemies[side].mPosition;
                maWeldedEnemies[side].mFireManager.SingleBullet(v_bullet_pos, Utility.AngleToVector(MathHelper.ToRadians(-(maAngles[6] + (90 * (i))))), speed, eProjectileBehaviour.NORMAL, eProjectileSprite.purpleblob1, false, 0);
            }
        }
        /// <summary>
        /// Two nine-bullet SUICIDEBULLET arcs across 160 degrees at speed -5, from parts 0 and 3.
        /// Part 3 uses the mirrored angle (135 - a) - 180, so the arcs sweep in opposite directions
        /// as maAngles[7] cycles from 0 to 135.
        /// </summary>
        private void JET_CircleGuns_Pattern_HARDMODE()
        {
            Vector2 v_bullet_pos = Vector2.Zero;
            bool lbRight = false;
            int side = 0;
            maAngles[7] += 5;
            if (maAngles[7] > 135)
            {
                maAngles[7] -= 135;
            }
            int i = ((int)maAngles[7]);
            if (i % 2 == 0)
            {
                lbRight = false;
            }
            else
            {
                lbRight = true;
            }
            eProjectileSprite spriteOne = eProjectileSprite.pinksquidanim2;
            eProjectileSprite spriteTwo = eProjectileSprite.bluecircleanim1;
            bool lbDarkCoreOne = false;
            bool lbDarkCoreTwo = false;
            if (lbRight == true)
            {
                spriteOne = eProjectileSprite.bluecircleanim1;
                spriteTwo = eProjectileSprite.bluecircleanim1;
                lbDarkCoreOne = true;
                lbDarkCoreTwo = false;
            }
            else
            {
                spriteOne = eProjectileSprite.bluecircleanim1;
                spriteTwo = eProjectileSprite.bluecircleanim1;
                lbDarkCoreOne = true;
                lbDarkCoreTwo = false;
            }

            side = 0;
            v_bullet_pos = maWeldedEnemies[side].mPosition;
            maWeldedEnemies[side].mFireManager.SingleArcLine(v_bullet_pos, (maAngles[7] - 180), 160, 9, -5, eProjectileBehaviour.SUICIDEBULLET, false, spriteOne, lbDarkCoreOne);

            side = 3;
            v_bullet_pos = maWeldedEnemies[side].mPosition;
            maWeldedEnemies[side].mFireManager.SingleArcLine(v_bullet_pos, (135 - maAngles[7]) - 180, 160, 9, -5, eProjectileBehaviour.SUICIDEBULLET, false, spriteTwo, lbDarkCoreTwo);
        }
        /// <summary>
        /// Reloads each cooldown to its rate once HandleROFCap has run it down to zero or below.
        /// </summary>
        private void SetCoolDowns()
        {
            if (mnPrimaryCoolDown <= 0)
            {
                mnPrimaryCoolDown = mnPrimaryWeaponRof;
            }
            if (mnSeconaryCoolDown <= 0)
            {
                mnSeconaryCoolDown = mnSecondaryWeaponRof;
            }
        }
        public void HandleROFCap(float lrStep)
        {
            if (mnPrimaryCoolDown > 0)
            {
                mnPrimaryCoolDown -= lrStep;
            }
            if (mnSeconaryCoolDown > 0)
            {
                mnSeconaryCoolDown -= lrStep;
            }
        }
        //Assigns a new target
        public int AcquireTarget()
        {
            // Picks a random ship only when none is held. A held index stays until it is out of
            // range; then -1 is returned and the next call picks again. On success
            // AltWeaponFacing[4] is the unit vector from the body centre to that ship.
            if (PlayerShip.PlayerShips.Count > 0)
            {
                if (Target == -1)
                {
                    Target = rnd.Next(PlayerShip.PlayerShips.Count);
                }
            }
            if (Target == -1)
            {
                return -1;
            }
            if (Target >= PlayerShip.PlayerShips.Count)
            {
                Target = -1;
                return -1;
            }
            AltWeaponFacing[4] = Vector2.Normalize(PlayerShip.PlayerShips[Target].Position - this.mPosition);

            return Target;
        }
        /// <summary>
        /// Four-arm spiral from the body centre. Over a 20-call cycle it fires 12 times and skips 8
        /// (counter values 10 to 17). The heading turns 10 degrees per firing call, and the arms
        /// sit at 0, +90, -90 and 180 degrees from it. Nothing fires while the body is above y 0.
        /// </summary>
        public void DispersingSpiralFire(eProjectileSprite lProjectileSprite, eHitBoxName lHitBox, int numBullets, float lIncrement, float lBulletSpeed, bool lBranchOneActive, bool lBranchTwoActive, bool lBranchThreeActive, bool lBranchFourActive)
        {
            mnGenericIntArray[1]++;
            if (mnGenericIntArray[1] > 9 && mnGenericIntArray[1] < 18)
            {
                return;
            }

            if (mnGenericIntArray[1] > 18)
            {
                mnGenericIntArray[1] = -1;
            }
            maAngles[0] += 10f;
            // The heading moves in whole steps of 10 from 0 or 90, so it lands exactly on 360 and
            // the equality test wraps it.
            if (maAngles[0] == 360)
            {
                maAngles[0] = 0;
            }
            AltWeaponFacing[0] = AngleToVector(MathHelper.ToRadians(maAngles[0]));
            AltWeaponFacing[1] = AngleToVector(MathHelper.ToRadians(maAngles[0] + 90));
            AltWeaponFacing[2] = AngleToVector(MathHelper.ToRadians(maAngles[0] - 90));
            AltWeaponFacing[3] = -AltWeaponFacing[0];
            for (int i = numBullets; i > 0; i--)
            {
                if (mPosition.Y < 0)
                {
                    continue;
                }
                // Speed drops by 1 before each bullet with a floor of 2. Example: 4 bullets from
                // speed 6 fly at 5, 4, 3 and 2, so each arm becomes a short line.
                lBulletSpeed--;
                if (lBulletSpeed < 2)
                {
                    lBulletSpeed = 2;
                }
                ProjectileObj lProj;
                if (lBranchOneActive == true)
                {
                    lProj = (ProjectileObjManager.DoProjectile(lProjectileSprite, this.mPosition, AltWeaponFacing[0], lBulletSpeed, 5, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, lHitBox, -1));
                    lProj.mbHasAdditiveGlow = false;
                    lProj.mrAdditiveGlowScale = 0.5f;
                    lProj.mcRed = 128;
                    lProj.mcGreen = 250;
                    lProj.mcBlue = 128;

                }
                if (lBranchTwoActive == true)
                {
                    lProj = (ProjectileObjManager.DoProjectile(lProjectileSprite, this.mPosition, AltWeaponFacing[1], lBulletSpeed, 5, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, lHitBox, -1));
                    lProj.mbHasAdditiveGlow = false;
                    lProj.mrAdditiveGlowScale = 1.0f;
                    lProj.mcRed = 128;
                    lProj.mcGreen = 250;
                    lProj.mcBlue = 128;

                }
                if (lBranchThreeActive == true)
                {
                    lProj = (ProjectileObjManager.DoProjectile(lProjectileSprite, this.mPosition, AltWeaponFacing[2], lBulletSpeed, 5, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, lHitBox, -1));
                    lProj.mbHasAdditiveGlow = false;
                    lProj.mrAdditiveGlowScale = 1.0f;
                    lProj.mcRed = 128;
                    lProj.mcGreen = 250;
                    lProj.mcBlue = 128;

                }
                if (lBranchFourActive == true)
                {
                    lProj = (ProjectileObjManager.DoProjectile(lProjectileSprite, this.mPosition, AltWeaponFacing[3], lBulletSpeed, 5, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, lHitBox, -1));
                    lProj.mbHasAdditiveGlow = false;
                    lProj.mrAdditiveGlowScale = 1.0f;
                    lProj.mcRed = 128;
                    lProj.mcGreen = 250;
                    lProj.mcBlue = 128;

                }
            }
        }

        /// <summary>
        /// Fires lnNumBullets volleys of three shots (centre, -2 and +2 degrees) from 25 px along
        /// the aim vector. Speed drops 1 per volley with a floor of 2; example: 3 volleys from 8
        /// fly at 7, 6 and 5. Without a target the aim vector from the last AcquireTarget success
        /// is reused.
        /// </summary>
        public void DispersingTwinBarrelShot(int lnNumBullets, float lTopBulletSpeed)
        {
            AcquireTarget();
            maAngles[1] = VectorToAngle(AltWeaponFacing[4]);
            maAngles[1] = MathHelper.ToDegrees(maAngles[1]);
            Vector2 lGunPos = this.mPosition;
            lGunPos += AltWeaponFacing[4] * 25;
            for (int i = lnNumBullets; i > 0; i--)
            {
                lTopBulletSpeed--;
                if (lTopBulletSpeed < 2)
                {
                    lTopBulletSpeed = 2;
                }
                ProjectileObj lProj = (ProjectileObjManager.DoProjectile(eProjectileSprite.redanim4, lGunPos, AngleToVector(MathHelper.ToRadians(maAngles[1])), lTopBulletSpeed, 5, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, -1));
                lProj.mbHasAdditiveGlow = true;
                lProj.mrAdditiveGlowScale = 1.0f;
                lProj.mcRed = 80;
                lProj.mcGreen = 220;
                lProj.mcBlue = 255;
                lProj = (ProjectileObjManager.DoProjectile(eProjectileSprite.redanim4, lGunPos, AngleToVector(MathHelper.ToRadians(maAngles[1] - 2)), lTopBulletSpeed, 5, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, -1));
                lProj.mbHasAdditiveGlow = true;
                lProj.mrAdditiveGlowScale = 2.0f;
                lProj.mcRed = 80;
                lProj.mcGreen = 220;
                lProj.mcBlue = 255;
                lProj = (ProjectileObjManager.DoProjectile(eProjectileSprite.redanim4, lGunPos, AngleToVector(MathHelper.ToRadians(maAngles[1] + 2)), lTopBulletSpeed, 5, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, -1));
                lProj.mbHasAdditiveGlow = true;
                lProj.mrAdditiveGlowScale = 2.0f;
                lProj.mcRed = 80;
                lProj.mcGreen = 220;
                lProj.mcBlue = 255;
            }
        }

        /// <summary>
        /// Fires lNumBullets + 1 shots, because the loop bound is inclusive, starting 90 degrees
        /// from the movement heading and stepping 0.34 rad (about 19.5 degrees), so 18 shots cover
        /// about 350 degrees. Every 18 shots the speed drops by 0.1. The angle is negated before
        /// conversion, so successive shots turn the opposite way on screen.
        /// </summary>
        public void CircleFire(int lNumBullets, eProjectileSprite lProjectileSheet, eHitBoxName lHitBox, float lBulletSpeed)
        {
            
            float lrShotAngle = VectorToAngle(mDirection) - (MathHelper.PiOver2);
            lrShotAngle += 0.34f;
            int lnShotsThisSalvo = 0;
            for (int i = 0; i <= lNumBullets; i++)
            {
                lrShotAngle -= 0.34f ;
                ProjectileObj lProj = ProjectileObjManager.DoProjectile(lProjectileSheet, mPosition, AngleToVector(-lrShotAngle), lBulletSpeed, 25, Config.nulltexture, false, PlayerIndex.One, false, eProjectileBehaviour.NORMAL, 0, lHitBox, -1);
                lProj.mcBlue = 50;
                lProj.mcRed = 192;
                lProj.mcGreen = 0; 
                lProj.mbHasAdditiveGlow = false;
                lProj.mrAdditiveGlowScale = 0.0f;
                lnShotsThisSalvo++;
                if (lnShotsThisSalvo >= 18)
                {
                    lBulletSpeed -= (10.0f * 0.01f);
                    lnShotsThisSalvo = 0;
                }
            }
        }
    }
}
