/*
 * Runs one level boss: a body with a list of welded part enemies that follow it and fire its
 * bullet patterns. Each frame UpdateEntireBoss advances timers, has ProcessBossType run the enrage
 * check, movement and attacks for mBossType, drags the parts along, refreshes the health bar and
 * applies player shots landing in a box over the body. Attacks fire on ticks gated by
 * mrTimeStepFix and mrBossAttackTimer, choose patterns by mnBossForm and mnAttackCycle, and share
 * scratch counters across boss types. SpawnBoss must run first, since attacks index parts in the
 * order its Spawn methods weld them.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    public partial class BossObj
    {
        /// <summary>
        /// Body position. UpdateSubParts hands it to every part, the body sprite, shield and
        /// mMagicBox are placed on it, and Move changes it by direction times velocity times step.
        /// </summary>
        public Vector2 mPosition;
        /// <summary>
        /// Movement sign per axis, which the movement methods here set to -1, 0 or 1. It is not
        /// normalized, so a diagonal covers about 1.41 times the distance of a straight move at the
        /// same mVelocity.
        /// </summary>
        public Vector2 mDirection;
        /// <summary>
        /// Player position captured while mbVectorLocked is false; TANK_BEAM aims at this stored
        /// point, so beams go where the player was when the lock was taken, not where the player is
        /// now.
        /// </summary>
        public Vector2 mLockedVector;
        public Vector2 mLockedLaserVector;
        /// <summary>
        /// Scratch muzzle position and direction that the TestBoss9001 fire methods overwrite
        /// before each shot.
        /// </summary>
        public Vector2 mWepPos;
        public Vector2 mWepDir;
        public int welravan_form1_switcher;

        /// <summary>
        /// Shield angle in radians. DrawEntireBoss adds 3° on each call that draws the shield, so
        /// the spin rate follows draw calls rather than lrStep.
        /// </summary>
        private float shieldRot;
        /// <summary>
        /// Shield opacity. It only changes by +6 while below 250 and -3 while above 0, starting
        /// from 0, so it stays a multiple of 3 and tops out at 252 or 255 without wrapping the
        /// byte.
        /// </summary>
        public byte shieldAlpha;

        /// <summary>
        /// Welded parts in the order the Spawn methods added them. Attack routines address parts by
        /// fixed index, so the order of AddWeldedEnemy calls is part of the contract with every
        /// pattern.
        /// </summary>
        public List<EnemyObj> maWeldedEnemies = new List<EnemyObj>();
        /// <summary>
        /// Time since the last particle, shared by FireParticles and EngineParticles; it keeps
        /// growing even while the boss is inactive.
        /// </summary>
        public float mrEngineTimer;
        public EnemyObj lNewEnemy;
        /// <summary>
        /// Real time since health reached zero, taken from Game1.trueTimeStep; the death sequence
        /// ends once it reaches 1.5 s. SpawnBoss clears it.
        /// </summary>
        public float mrBossDeathTimer;
        /// <summary>
        /// Spin direction of Carrier_RotatingCircle, +1 or -1; it flips after every 12 volleys.
        /// </summary>
        public int mnIncrementer = 1;
        /// <summary>
        /// Index into PlayerShip.PlayerShips of the ship being aimed at, or -1 for none.
        /// AcquireTarget picks a new one only while it is -1 and drops it to -1 once the index is
        /// past the end of the list.
        /// </summary>
        public int Target;
        /// <summary>
        /// Health at the last form change, or at Reset; the next form starts when health falls
        /// mnBossEnrageAmount below this value.
        /// </summary>
        public float mnLastHealthBeforeRage;
        /// <summary>
        /// Health drop per form; DrawBossBar also uses it as the spacing of the rage markers.
        /// </summary>
        public int mnBossEnrageAmount;
        public bool mbEnraged;
        /// <summary>
        /// Filled part of the health bar, rebuilt each update by SetHealthRect and drawn by
        /// DrawBossBar.
        /// </summary>
        public Rectangle mHealthRect;
        public Sprite mBossSprite;
        public SpriteSheet mBossSpriteSheet;
        public float mVelocity;
        public eBossType mBossType;
        /// <summary>
        /// Current health. NotifyChildDamage lowers it, and zero or less starts the death sequence
        /// in UpdateEntireBoss.
        /// </summary>
        public float mHealth;
        /// <summary>
        /// Health at spawn; the bar width and rage marker positions are scaled against it.
        /// </summary>
        public float mInitialHealth;
        /// <summary>
        /// False makes updates and drawing return at once. StartBossDying clears it first so its
        /// death path runs only once.
        /// </summary>
        public bool mbBossActive;
        /// <summary>
        /// Seconds since Reset or since the last form change. EnrageToNextForm sets it to -2, and
        /// while it is negative the attack routines skip and NotifyChildDamage ignores hits.
        /// </summary>
        public float mrBossAttackTimer;
        /// <summary>
        /// Cooldowns count down by lrStep in HandleROFCap and are reloaded to these rates by
        /// SetCoolDowns once they reach zero.
        /// </summary>
        public float mnPrimaryWeaponRof = .1f;
        public float mnPrimaryCoolDown;
        public float mnSecondaryWeaponRof = .75f;
        public float mnSeconaryCoolDown;
        /// <summary>
        /// Start delay in seconds for VALERIA_Swirl_Attacks, Valeria_Final_Attack and
        /// TENTACLES_Attacks, which wait until it reaches 3. HandleTimers adds lrStep every frame
        /// and those routines add it again while waiting; EnrageToNextForm zeroes it.
        /// </summary>
        public float mnGenericTimer;
        /// <summary>
        /// Shared counter: TANK_Rearguns_Pattern3 cycles it through 1..8 and
        /// TestBoss9001FireSideLasers through 0..10.
        /// </summary>
        public int mnGenericCounter;
        /// <summary>
        /// Number of UpdateEntireBoss calls while the game is not over, counting calls made while
        /// the boss is inactive.
        /// </summary>
        public int NumUpdates;
        /// <summary>
        /// Scratch counters by slot: 1 drives DispersingSpiralFire's burst cycle, 4 is the ring
        /// timer shared by Carrier_RotatingCircle and Carrier_DDP_Boss1_Circles, 8 counts
        /// Carrier_CircleFire calls.
        /// </summary>
        public int[] mnGenericIntArray = new int[20];
        /// <summary>
        /// Scratch angles by slot. The tentacle and Pieter_Spirals patterns step slots 5 and 6 in
        /// radians, while Carrier_HibachiAttack and VALERIA_Inbachi_Attack step slot 6 in degrees.
        /// SpawnBoss zeroes every slot.
        /// </summary>
        public float[] maAngles = new float[10];
        /// <summary>
        /// Base angles in degrees for the four arms of VALERIA_Ultimate_Attack; Reset sets them 90°
        /// apart and each volley adds 11° to all of them.
        /// </summary>
        private float[] mrValFinalAngles = new float[4];
        /// <summary>
        /// Laser angle per welded part, indexed like maWeldedEnemies; 90 is the rest value that
        /// Reset, EnrageToNextForm and the laser-off paths restore. EnrageToNextForm writes one
        /// entry per part, so a boss can have at most 20 parts.
        /// </summary>
        public float[] maLaserAngles = new float[20];
        public bool mbGenericToggle;
        public bool mbHasFired;
        /// <summary>
        /// Reset clears mbBoolArray and mnCustomShotPasses in one loop over mbBoolArray's length,
        /// so the two arrays must stay the same length.
        /// </summary>
        public bool[] mbBoolArray = new bool[10];
        public int[] mnCustomShotPasses = new int[10];
        /// <summary>
        /// Sub-phase inside a form. The carrier and tank routines advance it when mnNumAttacks
        /// passes a limit (310 in the carrier forms, 150 in TANK_Form4), and the movement methods
        /// read it to choose where to hold.
        /// </summary>
        public int mnAttackCycle;
        /// <summary>
        /// Aim directions. Slot 4 holds the unit vector from the body to the target, refreshed by
        /// AcquireTarget while a target is held; slots 0 to 3 hold the four arms of
        /// DispersingSpiralFire.
        /// </summary>
        public Vector2[] AltWeaponFacing = new Vector2[20];
        /// <summary>
        /// Current form, starting at 0 and raised only by EnrageToNextForm; it selects the movement
        /// caps and the attack set.
        /// </summary>
        public int mnBossForm;
        public int mnPolarityCounter;
        /// <summary>
        /// False during the entry move; attacks wait for it and NotifyChildDamage ignores hits
        /// until the movement code sets it.
        /// </summary>
        public bool mbBossIntroDone;
        public bool mbMovementOverride;
        /// <summary>
        /// Attack tick counter. Most attack routines add one per tick and read windows and
        /// remainders of it; several phases reset it to 0 when they end, and EnrageToNextForm
        /// resets it on each form change.
        /// </summary>
        public int mnNumAttacks;
        /// <summary>
        /// While true, mLockedVector keeps its captured position; clearing it lets the next pattern
        /// call capture the player's position again.
        /// </summary>
        public bool mbVectorLocked;
        /// <summary>
        /// Cleared to let TANK_LASER_TRACKING run its one-time setup on its next call: lasers off,
        /// sweep direction reversed and dark core toggled.
        /// </summary>
        public bool mbLasersLocked;
        public bool mbTankLaserDarkCore;
        /// <summary>
        /// Turning base angle in degrees for ValeriaGraceAttack, +9 per volley; SpawnBoss zeroes
        /// it.
        /// </summary>
        private float mrTempBaseAng;
        /// <summary>
        /// Extra rotation in degrees shared by all four arms of VALERIA_Ultimate_Attack, +3 per
        /// tick.
        /// </summary>
        private float ultimateCircleAngle;
        private int carrier_Boss_Toggle;
        /// <summary>
        /// Accumulates lrStep * 60, elapsed time measured in 1/60 s frames. Tick-gated attacks act
        /// once it reaches mrTimeStepThresh and then set it to 0, dropping any excess; a call that
        /// passes this gate is a tick.
        /// </summary>
        public float mrTimeStepFix;
        /// <summary>
        /// Tick threshold in 1/60 s frames. Reset lowers it to 1, so with lrStep = 1/60 each update
        /// adds exactly 1 and every update is a tick; with lrStep = 1/120 every second update is.
        /// </summary>
        public float mrTimeStepThresh = 2f;
        /// <summary>
        /// Phase counter for TANK_Form1, whose cycle runs to about 1600 calls, and reused by
        /// PIETER_FORM2 with a cycle of about 1500.
        /// </summary>
        private int tankForm1Counter;
        /// <summary>
        /// Phase in radians of Tentacles_TankStyle's sweep, +0.05 per TentacleAttacks_Berserk call.
        /// </summary>
        private float mrTentacleSweeper;
        /// <summary>
        /// Call counter shared by Tentacles_TankStyle, which fires on multiples of 6, and
        /// TentacleAttacks_Unrefined, which picks its gun from the remainder mod 4.
        /// </summary>
        private int tentacleGunTracker;
        /// <summary>
        /// Pose index 0 to 4 chosen in VALERIA_Logic from how far the target sits left or right of
        /// the body, with 2 as the middle.
        /// </summary>
        private int valFrame;
        /// <summary>
        /// Spiral angle in degrees for the tank's mid-gun spirals, +12 per volley.
        /// </summary>
        private float mrTankSpiralAngle;
        private int mnTankDefenseMatrixIntervalCounter;
        private int mnTankBorderTracker;
        /// <summary>
        /// Volley count whose parity picks the bullet sprite of the tank's mid-gun spirals.
        /// </summary>
        private int mnTankBulletColor;
        /// <summary>
        /// Position in the swirl schedule of VALERIA_Swirl_Attacks and Valeria_Final_Attack; it
        /// wraps to 0 after 200.
        /// </summary>
        private int valReps;
        /// <summary>
        /// Cycles through 0..8 in TANK_Form4, where the values 6 to 8 are rest calls.
        /// </summary>
        private int tankBreaker;
        /// <summary>
        /// Call counter whose parity chooses which volley PieterLavaballs fires.
        /// </summary>
        private int lavaballs;
        /// <summary>
        /// Per-tick step of the tank laser angles, +1 or -1; SpawnBoss resets it to 1 and
        /// TANK_LASER_TRACKING flips it.
        /// </summary>
        private float mrLaserInc = 1f;
        /// <summary>
        /// Hit zone of the body for player shots, rebuilt every update from the sprite tile size
        /// and centred on mPosition.
        /// </summary>
        public Rectangle mMagicBox;
        public bool mbTrueLastBossTriggered;
        /// <summary>
        /// Set to 300 by SpawnTrueLastBoss when it first sets the true-last-boss flag.
        /// </summary>
        public int TLBTIMER;
        /// <summary>
        /// Shot counter and pause countdown for the bursts of PIETER_AIMED_GATTLING.
        /// </summary>
        private int PIETER_COUNTER = 0;
        private int PIETER_PAUSE = 0;

        /// <summary>
        /// One-shot sound flags, cleared by SpawnBoss, so each of these sounds plays at most once
        /// per spawn.
        /// </summary>
        private bool mbSFX_TANK_BulletBarragePlayed;
        private bool mbSFX_TANK_DamageSustainedPlayed;
        private bool mbSFX_TANK_DefensePlayed;
        private bool mbSFX_TANK_DestroyPlayed;

        private int mnTankDefenseMatrixTracker;
        private int mnTankGun;
        private float mrTankAngle;

        /// <summary>
        /// Sweep point of the fence phase: X climbs 3 per volley and wraps back to the left border
        /// at the right border, Y climbs until it is held at 720.
        /// </summary>
        public Vector2 ValFenceTracker = Vector2.Zero;
        /// <summary>
        /// Stream angles in degrees for PieterBarrageSlow, kept inside 0..360 as they turn in
        /// opposite directions.
        /// </summary>
        private float leftBarrage;
        private float rightBarrage;
        /// <summary>
        /// Even values make PIETER_FORM1 use the aimed gattling and odd values the barrier wall; it
        /// grows by one per 301-tick round.
        /// </summary>
        public int pieter_form1_switcher;
        /// <summary>
        /// State of PIETER_BARRIER_WALL: the sign of its 5° steps, the volley count within a run of
        /// five, and the delay between volleys.
        /// </summary>
        public bool mbPieter_Inverted;
        public int mnPieterShotCycles;
        public int mnPieterBarrierDelay;

        /// <summary>
        /// Static, so every BossObj shares it. Reset reseeds it with 666, which restarts target
        /// picks, death explosion spots and particle spread for all instances.
        /// </summary>
        private static Random rnd = new Random();
        /// <summary>
        /// Seeded with a fixed value so each spawn draws the same sequence; SpawnBoss reseeds it
        /// the same way.
        /// </summary>
        public Random mRnd = new Random(666);
        /// <summary>
        /// TankBarrage's volley count, whose parity picks the firing trailer, and its shot counter,
        /// which runs 0..20.
        /// </summary>
        private int TANK_BARRAGE_COUNT = 0;
        private int TANK_BARRAGE_SHOT_COUNTER = 0;
        private int subshots;
        /// <summary>
        /// Highest difficulty among active players, taken in SpawnBoss. Some patterns read this
        /// field and others GameModeManager.mDifficulty, so the two sources can pick different
        /// branches.
        /// </summary>
        private ePlayDifficulty mDifficulty;

        /// <summary>
        /// mbBossActive starts false, so UpdateEntireBoss and DrawEntireBoss return at once until
        /// Reset sets it.
        /// </summary>
        public BossObj()
        {
            subshots = World.RANK + 2;
            mLockedVector = Vector2.Zero;
            mLockedLaserVector = Vector2.Zero;
            // The sprite starts on Config.nulltexture; Reset gives it the boss sheet through
            // SetSpriteSheet.
            mBossSprite = new Sprite(Config.nulltexture);
            mrValFinalAngles = new float[4];
        }

        /// <summary>
        /// Restores shared state for a new boss and sets type, sheet, health, position and rage
        /// step; the calling Spawn method then welds the parts. mnBossForm, mnNumAttacks and the
        /// tank counters are left to SpawnBoss, which runs before the Spawn method that calls this.
        /// </summary>
        public void Reset(SpriteSheet lSheet, float lHealth, Vector2 lPosition, eBossType lBossType, int lBossEnrageAmount)
        {
            mrValFinalAngles = new float[4];

            // Four arms 90° apart for VALERIA_Ultimate_Attack: 0, 90, 180 and 270.
            for (int a = 0; a < mrValFinalAngles.Length; a++)
            {
                mrValFinalAngles[a] = (a * 90);
            }

            mbPieter_Inverted = false;
            mnPieterShotCycles = 0;
            mnPieterBarrierDelay = 0;
            pieter_form1_switcher = 0;
            // Parts of a previous boss are dropped from the list without being moved or exploded,
            // unlike in RemoveBoss.
            maWeldedEnemies.Clear();
            ValFenceTracker = Vector2.Zero;
            tankBreaker = 0;
            lavaballs = 0;
            // Reseeding the shared static Random makes target choice and death explosions repeat
            // the same way from spawn to spawn.
            rnd = new Random(666);
            mbVectorLocked = false;
            valReps = 0;
            // One frame per tick; see mrTimeStepThresh.
            mrTimeStepThresh = 1;
            PIETER_COUNTER = 0;
            TANK_BARRAGE_COUNT = 0;
            TANK_BARRAGE_SHOT_COUNTER = 0;

            mBossType = lBossType;
            mbBossActive = true;
            mBossSpriteSheet = lSheet;
            mBossSprite.SetSpriteSheet(mBossSpriteSheet);
            mHealth = lHealth;
            mInitialHealth = mHealth;
            mPosition = lPosition;
            mrBossAttackTimer = 0;
            // The first form change comes when health falls mnBossEnrageAmount below this starting
            // value.
            mnLastHealthBeforeRage = mHealth;
            mnBossEnrageAmount = lBossEnrageAmount;
            // Until the entry move finishes, attacks stay off and hits are ignored.
            mbBossIntroDone = false;
            mnAttackCycle = 0;
            mrTimeStepFix = 0;
            mnGenericCounter = 0;
            mnPolarityCounter = 0;

            // No target yet; the first AcquireTarget picks a ship at random.
            Target = -1;

            for (int a = 0; a < maLaserAngles.Length; a++)
                maLaserAngles[a] = 90f;

            for (int a = 0; a < mnGenericIntArray.Length; a++)
                mnGenericIntArray[a] = 0;
            // Both arrays are cleared by index from mbBoolArray's length, which is why their
            // lengths must match.
            for (int a = 0; a < mbBoolArray.Length; a++)
            {
                mbBoolArray[a] = false;
                mnCustomShotPasses[a] = 0;
            }
            for (int a = 0; a < maAngles.Length; a++)
                maAngles[a] = 0;
        }

        /// <summary>
        /// Any ship whose hitbox overlaps any welded part's hitbox takes 9000 damage, on every
        /// update call the overlap lasts.
        /// </summary>
        public void CheckPlayerCollisions()
        {
            if (PlayerShip.PlayerShips.Count <= 0) return;


            for (int c = 0; c < maWeldedEnemies.Count; c++)
            {
                for (int a = 0; a < PlayerShip.PlayerShips.Count; a++)
                {
                    if (maWeldedEnemies[c].Hitbox.Intersects(PlayerShip.PlayerShips[a].Hitbox))
                    {
                        PlayerShip.PlayerShips[a].TakeDamage(9000);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a part through EnemyObjManager.WeldNewEnemy with this boss as owner and the
        /// given offset from the body, and appends it, so its index equals the number of parts
        /// added before it.
        /// </summary>
        public void AddWeldedEnemy(SpriteSheet lSheet, Vector2 lWeldOffset, float lrHealth, bool lOrganic, eHitBoxName lHitbox)
        {
            maWeldedEnemies.Add(EnemyObjManager.WeldNewEnemy(true, lSheet, this, lWeldOffset, lrHealth, lOrganic, lHitbox));
        }

        /// <summary>
        /// DrawEntireBoss begins and ends its own sprite batches, so lSpriteBatch must not already
        /// be begun when this is called; SpriteBatch.Begin throws on a batch that is open.
        /// </summary>
        public void Draw(SpriteBatch lSpriteBatch)
        {
            DrawEntireBoss(lSpriteBatch);
        }

        /// <summary>
        /// Angle in radians from the +X axis, in the range -π..π. With screen Y growing downward,
        /// positive angles turn clockwise and π/2 points straight down.
        /// </summary>
        public float VectorToAngle(Vector2 vector)
        {
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        /// <summary>
        /// Unit vector for an angle in radians, the inverse of VectorToAngle: π/2 gives (0, 1),
        /// straight down the screen.
        /// </summary>
        public Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        /// <summary>
        /// E.g. direction (1, -1), velocity 100 and step 1/60 move the body about 1.67 px right and
        /// 1.67 px up; the direction is not normalized first.
        /// </summary>
        public void Move(Vector2 lDirection, float lrVelocity, float lrStep)
        {
            mPosition += (lDirection * lrVelocity) * lrStep;
        }

        /// <summary>
        /// Lowers health by a hit's damage, except in stress-test mode, during the pause after a
        /// form change, or before the entry move ends.
        /// </summary>
        public void NotifyChildDamage(float amount)
        {
            if (Config.StressTest) return;
            if (mrBossAttackTimer < 0) return;
            if (!mbBossIntroDone) return;

            // LASTBOSS takes three quarters of each hit (100 becomes 75), and nothing at all
            // unless both mbAsleep slots of Game1.mBomb are true; DrawEntireBoss fades the shield
            // in under the same condition.
            if (mBossType == eBossType.LASTBOSS)
            {
                amount *= 0.75f;
                if (!Game1.mBomb.mbAsleep[0] || !Game1.mBomb.mbAsleep[1])
                {
                    amount = 0;
                }
            }


            // There is no floor at zero; any drop to zero or below starts the death sequence on
            // the next UpdateEntireBoss.
            mHealth -= amount;
        }

        /// <summary>
        /// Called on each update during the first 1.5 s after health runs out; only TANKBOSS gets
        /// explosions here.
        /// </summary>
        public void HandleDeathSequence()
        {
            if (mBossType == eBossType.TANKBOSS)
            {
                float lLowestX = mPosition.X - 250;
                float lHighestX = mPosition.X + 250;
                float lLowestY = mPosition.Y - 250;
                float lHighestY = mPosition.Y + 250;

                Vector2 lvSpawnPos = Vector2.Zero;

                exploTimer++;

                // One explosion per call at a random point in the 500 × 500 square around the
                // body; the upper bound of Next is exclusive.
                lvSpawnPos.X = rnd.Next((int)lLowestX, (int)lHighestX);
                lvSpawnPos.Y = rnd.Next((int)lLowestY, (int)lHighestY);

                exploTimer = 0;

                BossExplosions.DoExplo(lvSpawnPos);
            }
        }
        private int exploTimer;

        /// <summary>
        /// Runs when the level 5 boss dies. The first time it arms the true-last-boss flag and sets
        /// TLBTIMER; when the flag is already set, as SpawnBoss does for level 5, it grants both
        /// player slots 5,000,000 and completes the level.
        /// </summary>
        public void SpawnTrueLastBoss()
        {
            if (GameModeManager.mbTrueLastBossTriggered)
            {
                ScoreManager.GrantScore(0, 5000000);
                ScoreManager.GrantScore(1, 5000000);
                LevelManager.DoLevelComplete();
                return;
            }
            TLBTIMER = 300;
            GameModeManager.mbTrueLastBossTriggered = true;
            // In boss-attack mode every existing ship gets mbDeathModeHyperUsed cleared.
            if (GameModeManager.mbBossAttack)
            {
                for (int a = 0; a < Player.Players.Length; a++)
                {
                    if (Player.Players[a].Ship != null)
                    {
                        Player.Players[a].Ship.mbDeathModeHyperUsed = false;
                    }
                }
            }
        }

        public void DoGoodEnding()
        {
        }

        /// <summary>
        /// Ends the fight once: the active flag guards re-entry, parts are removed, every active
        /// enemy explodes, then score and level completion follow unless the level end has already
        /// been triggered.
        /// </summary>
        public void StartBossDying()
        {
            // Demo mode ends the session and skips everything below.
            if (Config.DemoMode)
            {
                LevelManager.EndGameSession();
                return;
            }
            if (!mbBossActive) return;
            // Clearing the flag first makes UpdateEntireBoss and DrawEntireBoss return at once for
            // this boss from now on.
            mbBossActive = false;

            RemoveBoss();

            if (EnemyObjManager.ActiveEnemies.Count > 0)
            {
                for (int a = 0; a < EnemyObjManager.ActiveEnemies.Count; a++)
                {
                    EnemyObjManager.ActiveEnemies[a].Explode(false, false, PlayerIndex.One, true);
                }
            }

            // Level 5 hands over to SpawnTrueLastBoss, then, as on other levels, both player slots
            // get 1,000,000. With the flag already set by SpawnBoss, that is 6,000,000 per slot in
            // all, plus level completion.
            if (Config.CurrentLevel == 5 && !LevelManager.mbLevelEndTriggered)
            {
                AudioManager.FadeOutBGM();
                SpawnTrueLastBoss();
                ScoreManager.GrantScore(0, 1000000);
                ScoreManager.GrantScore(1, 1000000);
            }
            else if (!LevelManager.mbLevelEndTriggered)
            {
                ScoreManager.GrantScore(0, 1000000);
                ScoreManager.GrantScore(1, 1000000);
                AudioManager.ScoreScreenPlay();
                LevelManager.DoLevelComplete();
            }




        }

        /// <summary>
        /// Moves every part to (-9000, -9000) and removes it. The loop runs from the end so
        /// RemoveAt never shifts an entry that has not been visited yet.
        /// </summary>
        private void RemoveBoss()
        {
            if (maWeldedEnemies.Count > 0)
            {
                for (int a = maWeldedEnemies.Count - 1; a >= 0; a--)
                {
                    maWeldedEnemies[a].mPosition.X = -9000;
                    maWeldedEnemies[a].mPosition.Y = -9000;
                    maWeldedEnemies.RemoveAt(a);
                }
            }
        }

        /// <summary>
        /// Passes the body position to each part's OrderBossUpdate. UpdateEntireBoss calls this
        /// after ProcessBossType, so parts receive the position after this frame's movement.
        /// </summary>
        private void UpdateSubParts()
        {
            if (maWeldedEnemies.Count <= 0) return;

            for (int a = 0; a < maWeldedEnemies.Count; a++)
            {
                maWeldedEnemies[a].OrderBossUpdate(mPosition);
            }
        }

        /// <summary>
        /// Draws the body in an alpha-blended batch, then for level 5's LASTBOSS the shield in a
        /// non-premultiplied batch, so the shield's Color alpha acts as plain transparency.
        /// </summary>
        public void DrawEntireBoss(SpriteBatch lSpriteBatch)
        {
            if (!mbBossActive) return;
            lSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            mBossSprite.DrawWithAlpha(lSpriteBatch, mPosition, 0, 1, 255, 255, 255, 255, 1.0f);
            lSpriteBatch.End();

            if (Config.CurrentLevel == 5 && mBossType == eBossType.LASTBOSS && mHealth > 0)
            {
                // The shield fades in by 6 per draw while NotifyChildDamage would zero hits, and
                // fades out by 3 once both mbAsleep slots are true.
                if (!Game1.mBomb.mbAsleep[0] || !Game1.mBomb.mbAsleep[1])
                {
                    if (shieldAlpha < 250)
                    {
                        shieldAlpha += 6;
                    }
                }
                else
                {
                    if (shieldAlpha > 0)
                    {
                        shieldAlpha -= 3;
                    }
                }
                // The shield turns 3° per draw call, independent of lrStep.
                shieldRot += MathHelper.ToRadians(3);
                lSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.NonPremultiplied);
                DrawBossShield(lSpriteBatch, 1);
                lSpriteBatch.End();
            }
            else
            {
                // Any other boss or level, or a LASTBOSS at zero health, drops the shield to fully
                // transparent at once.
                shieldAlpha = 0;
            }
        }

        /// <summary>
        /// Draws the frame, fill and rage markers into a batch the caller has already begun;
        /// nothing is drawn at zero health.
        /// </summary>
        public void DrawBossBar(SpriteBatch lSpriteBatch)
        {
            if (!mbBossActive) return;
            if (mHealth > 0)
            {
                // The frame is drawn 5 px up and to the left of the fill rectangle.
                lSpriteBatch.Draw(Config.HUDBossBar.Textures[0], new Vector2(mHealthRect.X - 5, mHealthRect.Y - 5), Color.White);
                lSpriteBatch.Draw(Config.HUDBossFill.Textures[0], mHealthRect, Color.White);
                float rageline = mnBossEnrageAmount;
                float enterage = 0;

                // Markers sit every mnBossEnrageAmount of health along the 300 px meter, counted
                // in from the full end. E.g. 30000 health with 7500 per form: the limit is 22500
                // and markers land 225, 150 and 75 px from the left edge.
                int meterlength = 300;
                float percentWidth = meterlength / mInitialHealth;
                float rageIncrement = (percentWidth * rageline);

                float xPos = 0;
                int repeats = 0;

                // E.g. the tank, 10000 health and 6000 per form: one pass (0 < 4000) puts a marker
                // at 300 - 180 = 120 px, and enterage = 6000 ends the loop.
                while (enterage < mInitialHealth - rageline)
                {
                    enterage += rageline;
                    repeats++;
                    xPos = mHealthRect.X + meterlength - (repeats * rageIncrement);
                    // Origin (16, 16) is subtracted from the point, so the marker texture's pixel
                    // (16, 16) lands on the computed position.
                    lSpriteBatch.Draw(Config.HUDBossRage.Textures[0], new Vector2(xPos, mHealthRect.Y), null, Color.White, 0, new Vector2(16, 16), 1, SpriteEffects.None, 0);
                    // With a rage amount of zero enterage never grows, so the loop only stops by
                    // throwing once more than 100 markers have been drawn.
                    if (repeats > 100)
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
        /// Runs first in every update: cooldowns tick down, then the attack timer and the generic
        /// start-delay timer grow by lrStep.
        /// </summary>
        private void HandleTimers(float lrStep)
        {
            HandleROFCap(lrStep);
            mrBossAttackTimer += lrStep;
            mnGenericTimer += lrStep;
        }

        /// <summary>
        /// Entry point for a level's boss. It clears the counters Reset leaves alone, reseeds mRnd,
        /// fixes the difficulty, then spawns the boss for levels 1 to 5; any other index spawns
        /// nothing.
        /// </summary>
        public void SpawnBoss(int lLevelIndex)
        {
            mrTempBaseAng = 0;
            tankForm1Counter = 0;
            mrTentacleSweeper = 0;
            // Fixed seed, so each spawn draws the same sequence from mRnd.
            mRnd = new Random(666);
            mnNumAttacks = 0;
            mnBossForm = 0;
            mrBossDeathTimer = 0;
            mrBossAttackTimer = 0f;
            mnTankGun = 0;
            mnTankDefenseMatrixTracker = 0;
            mnTankDefenseMatrixIntervalCounter = 0;
            mnTankBorderTracker = 0;
            mrTankAngle = 0;
            mrTankSpiralAngle = 0;
            mbSFX_TANK_BulletBarragePlayed = false;
            mbSFX_TANK_DamageSustainedPlayed = false;
            mbSFX_TANK_DefensePlayed = false;
            mbSFX_TANK_DestroyPlayed = false;
            mrLaserInc = 1f;
            // Starts from easy and keeps the highest difficulty among active players, compared by
            // enum value.
            mDifficulty = ePlayDifficulty.easy;
            for (int a = 0; a < Player.Players.Length; a++)
            {
                if (Player.PlayerActive[a])
                {
                    if (Player.mDifficulty[a] > mDifficulty)
                        mDifficulty = Player.mDifficulty[a];
                }
            }
            for (int a = 0; a < mnGenericIntArray.Length; a++)
                mnGenericIntArray[a] = 0;

            for (int a = 0; a < maAngles.Length; a++)
                maAngles[a] = 0f;

            switch (lLevelIndex)
            {
                case 1:
                    SpawnCarrierBoss();
                    break;
                case 2:
                    SpawnTankBoss();
                    break;
                case 3:
                    SpawnTentacleBoss();
                    break;
                case 4:
                    SpawnPieterJet();
                    break;
                // Level 5 sets the true-last-boss flag before spawning; SpawnTrueLastBoss reads it
                // when this boss dies.
                case 5:
                    GameModeManager.mbTrueLastBossTriggered = true;
                    SpawnValeriaBorg();
                    break;
            }
        }

        /// <summary>
        /// Sizes the fill in whole percents of a 300 px meter centred on the screen at Y 40. At
        /// zero health it returns and keeps the last rectangle.
        /// </summary>
        private void SetHealthRect()
        {
            if (mHealth <= 0) return;
            int totalWidth = Config.HUDBossBar.Textures[0].Width;
            int height;
            int meterlength = 300;

            // E.g. 7350 of 10000 health is 73 percent, giving a width of 3 × 73 = 219 px; 9999
            // still truncates to 99, or 297 px.
            int percent = (int)(((float)mHealth / (float)mInitialHealth) * 100f);

            height = (int)(((float)meterlength / 100) * percent);
            // Half of the 300 px meter to the left of the screen centre.
            mHealthRect.X = (Config.ScreenWidth / 2) - 150;
            mHealthRect.Y = 40;
            mHealthRect.Width = height;
            mHealthRect.Height = Config.BossMeter.Textures[0].Height;
        }

        /// <summary>
        /// Per type: the enrage check runs first and may change the form, then movement, then the
        /// attacks for the form now current. Boss-attack mode swaps in DEATHMODE_Logic for the
        /// carrier, tank and tentacle movement.
        /// </summary>
        public void ProcessBossType(eBossType lType, float lrStep)
        {
            if (lType == eBossType.CARRIERBOSS)
            {
                CARRIERBOSS_HandleEnraged(lrStep);
                if (GameModeManager.mbBossAttack)
                {
                    DEATHMODE_Logic(lrStep);
                }
                else
                {
                    CARRIERBOSS_Logic(lrStep);
                }
                CARRIERBOSS_Attacks(lrStep);
            }
            else if (lType == eBossType.PIETERJET)
            {
                CARRIERBOSS_HandleEnraged(lrStep);
                PIETER_Logic(lrStep);
                PIETER_ATTACKS(lrStep);
            }
            else if (lType == eBossType.TANKBOSS)
            {
                TANKBOSS_HandleEnraged(lrStep);
                if (GameModeManager.mbBossAttack)
                {
                    DEATHMODE_Logic(lrStep);
                }
                else
                {
                    TANKBOSS_Logic(lrStep);
                }
                TANKBOSS_Attacks(lrStep);
            }
            else if (lType == eBossType.TENTACLEBOSS)
            {
                TENTACLES_HandleEnraged(lrStep);
                if (GameModeManager.mbBossAttack)
                {
                    DEATHMODE_Logic(lrStep);
                }
                else
                {
                    TENTACLES_Logic(lrStep);
                }
                TENTACLES_Attacks(lrStep);
            }

            // LASTBOSS runs one attack routine per form: 0 swirl, 1 ultimate, 2 electric fence, 3
            // inbachi.
            if (lType == eBossType.LASTBOSS)
            {
                VALERIA_HandleEnraged(lrStep);
                VALERIA_Logic(lrStep);
                if (mnBossForm == 0)
                {
                    VALERIA_Swirl_Attacks(lrStep);
                }
                if (mnBossForm == 1)
                {
                    VALERIA_Ultimate_Attack(lrStep);
                }
                if (mnBossForm == 2)
                {
                    ValeriaElectricFencePhase(lrStep);
                }
                if (mnBossForm == 3)
                {
                    VALERIA_Inbachi_Attack(lrStep);
                }
            }
        }

        /// <summary>
        /// Same fourteen-part layout as SpawnTankBoss with 8400 health and a 2100 step, so form 1
        /// starts at 6300 or below.
        /// </summary>
        public void SpawnDragonBoss()
        {
            Reset(Config.EnemyBIGTANKBody, 8400, new Vector2(Config.ScreenWidth / 2, -256), eBossType.TANKBOSS, 2100);
            // Cockpit
            AddWeldedEnemy(Config.nulltexture, new Vector2(0, 0), 10000, false, eHitBoxName.TB9001Cockpit);

            // Wings
            AddWeldedEnemy(Config.nulltexture, new Vector2(-140f, -110f), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(-50f, -150f), 10000, false, eHitBoxName.Enemy64);

            AddWeldedEnemy(Config.nulltexture, new Vector2(50f, -150f), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(140f, -110f), 10000, false, eHitBoxName.Enemy64);

            AddWeldedEnemy(Config.nulltexture, new Vector2(-105f, -55), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(105, -55), 10000, false, eHitBoxName.Enemy64);

            AddWeldedEnemy(Config.nulltexture, new Vector2(-45, 45), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(45, 45), 10000, false, eHitBoxName.Enemy64);

            // Trailers
            AddWeldedEnemy(Config.nulltexture, new Vector2(-205, 115), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(205, 115), 10000, false, eHitBoxName.Enemy64);

            AddWeldedEnemy(Config.nulltexture, new Vector2(-128, 170), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(0, 115), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(128, 170), 10000, false, eHitBoxName.Enemy64);
        }

        /// <summary>
        /// LASTBOSS: enters from Y 976 and rises. 30000 health in steps of 7500 gives forms 1, 2
        /// and 3. Parts: 0 the lower body at (0, 125), 1 and 2 the arms at (±158, 86), 3 and 4 the
        /// outer points at (±253, -26).
        /// </summary>
        public void SpawnValeriaBorg()
        {
            Reset(Config.BOSS_Valeria, 30000, new Vector2(Config.ScreenWidth / 2, 976), eBossType.LASTBOSS, 7500);
            
            AddWeldedEnemy(Config.nulltexture, new Vector2(0f, 125f), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(158f, 86f), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(-158f, 86f), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(253, -26), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(-253, -26), 15000, false, eHitBoxName.Enemy64);
        }

        /// <summary>
        /// Ten parts: 0 the nose at (0, 131), 1 to 4 on the left, 5 to 8 their right-hand mirrors,
        /// 9 at (0, -64). The gattling uses 1 and 5, the slow streams 3 and 7, the spirals 1 to 4.
        /// Form 1 starts at 4000 health.
        /// </summary>
        public void SpawnPieterJet()
        {
            Reset(Config.BOSS_GUNSHIP, 12000, new Vector2(Config.ScreenWidth / 2, -256), eBossType.PIETERJET, 8000);

            AddWeldedEnemy(Config.nulltexture, new Vector2(0, 131), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(-61, 115), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(-85, 38), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(-150, 42), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(-45, 51), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(61, 115), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(85, 38), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(150, 42), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(45, 51), 15000, false, eHitBoxName.Enemy64);

            AddWeldedEnemy(Config.nulltexture, new Vector2(0, -64), 15000, false, eHitBoxName.Enemy64);

        }

        /// <summary>
        /// Seven parts: 0 the cockpit, 1 to 4 the four guns along Y 38 from left to right, 5 and 6
        /// the lower pair at Y 164. Form 1 starts at 4000 health.
        /// </summary>
        public void SpawnTentacleBoss()
        {
            Reset(Config.BOSS_Tentacles, 12000, new Vector2(Config.ScreenWidth / 2, -256), eBossType.TENTACLEBOSS, 8000);

            AddWeldedEnemy(Config.nulltexture, new Vector2(0f, 0f), 15000, false, eHitBoxName.TB9001Cockpit);
            AddWeldedEnemy(Config.nulltexture, new Vector2(-232, 38), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(-175, 38), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(180, 38), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(237, 38), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(-58, 164), 15000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(64, 164), 15000, false, eHitBoxName.Enemy64);
        }

        /// <summary>
        /// Fourteen parts: 0 cockpit, 1 to 4 wing guns, 5 and 6 the mid guns at (±105, -55), 7 and
        /// 8 the pair at (±45, 45), 9 and 10 the outer trailers, 11 to 13 the rear guns. Form 1
        /// starts at 4000 health.
        /// </summary>
        public void SpawnTankBoss()
        {
            Reset(Config.EnemyBIGTANKBody, 10000, new Vector2(Config.ScreenWidth / 2, -256), eBossType.TANKBOSS, 6000);
            // Cockpit
            AddWeldedEnemy(Config.nulltexture, new Vector2(0, 0), 10000, false, eHitBoxName.TB9001Cockpit);

            // Wings
            AddWeldedEnemy(Config.nulltexture, new Vector2(-140f, -110f), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(-50f, -150f), 10000, false, eHitBoxName.Enemy64);

            AddWeldedEnemy(Config.nulltexture, new Vector2(50f, -150f), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(140f, -110f), 10000, false, eHitBoxName.Enemy64);

            AddWeldedEnemy(Config.nulltexture, new Vector2(-105f, -55f), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(105, -55), 10000, false, eHitBoxName.Enemy64);

            AddWeldedEnemy(Config.nulltexture, new Vector2(-45, 45), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(45, 45), 10000, false, eHitBoxName.Enemy64);

            // Trailers
            AddWeldedEnemy(Config.nulltexture, new Vector2(-205, 115), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(205, 115), 10000, false, eHitBoxName.Enemy64);

            AddWeldedEnemy(Config.nulltexture, new Vector2(-128, 170), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(0, 115), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(128, 170), 10000, false, eHitBoxName.Enemy64);

        }

        /// <summary>
        /// Ten parts: 0 the centre, 1 to 6 the wing and shoulder guns (1, 3, 5 on the left of 2, 4,
        /// 6), 7 and 8 the side raisers, 9 the lower centre at (4, 92). Form 1 starts at 4000
        /// health.
        /// </summary>
        public void SpawnCarrierBoss()
        {
            // Core
            Reset(Config.EnemyTB9001Body, 8400, new Vector2((Config.ScreenWidth / 2) - 16, -256), eBossType.CARRIERBOSS, 4400);

            // Mid Section.
            AddWeldedEnemy(Config.nulltexture, new Vector2(0, 0), 10000, false, eHitBoxName.Enemy16);

            // Bottom Wings
            AddWeldedEnemy(Config.nulltexture, new Vector2(-60, 10), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(80, 10), 10000, false, eHitBoxName.Enemy64);
            // Top Wings
            AddWeldedEnemy(Config.nulltexture, new Vector2(-112, 60), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(132, 60), 10000, false, eHitBoxName.Enemy64);
            // Shoulders
            AddWeldedEnemy(Config.nulltexture, new Vector2(-60, 92), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(80, 92), 10000, false, eHitBoxName.Enemy64);

            // Cockpit Raiser
            AddWeldedEnemy(Config.nulltexture, new Vector2(-188, 110), 10000, false, eHitBoxName.Enemy64);
            AddWeldedEnemy(Config.nulltexture, new Vector2(208, 110), 10000, false, eHitBoxName.Enemy64);

            AddWeldedEnemy(Config.nulltexture, new Vector2(4, 92), 10000, false, eHitBoxName.Enemy64);

            // maAngles[1] starts at -80 here, and form 0 is set again after Reset.
            maAngles[1] = -80;
            mnBossForm = 0;
        }

        /// <summary>
        /// Carrier-type test boss with five parts: 0 a cockpit at (0, 150), 1 the centre part the
        /// main laser fires from, 2 and 3 at (±400, 100), 4 the body hitbox. 120000 health, form 1
        /// at 90000 or below.
        /// </summary>
        public void SpawnTestBoss9001()
        {
            // Core
            Reset(Config.EnemyTB9001Body, 120000, new Vector2((Config.ScreenWidth / 2) - 16, -256), eBossType.CARRIERBOSS, 30000);

            // Mid Section.

            AddWeldedEnemy(Config.nulltexture, new Vector2(0, 150), 10000, false, eHitBoxName.TB9001Cockpit);
            AddWeldedEnemy(Config.nulltexture, new Vector2(0, 0), 10000, false, eHitBoxName.EnemyDefault);

            AddWeldedEnemy(Config.nulltexture, new Vector2(-400, 100), 10000, false, eHitBoxName.EnemyDefault);
            AddWeldedEnemy(Config.nulltexture, new Vector2(400, 100), 10000, false, eHitBoxName.EnemyDefault);
            AddWeldedEnemy(Config.nulltexture, new Vector2(0, 0), 10000, false, eHitBoxName.TB9001Body);
            maAngles[1] = -80;
            mnBossForm = 0;
        }

        /// <summary>
        /// LASTBOSS movement: rises into place, then bobs in a band under yCap while the form and
        /// attack counters shape the horizontal motion; last, it picks valFrame from the target's
        /// position.
        /// </summary>
        public void VALERIA_Logic(float lrStep)
        {
            World.mBossScrollEffect = 12;
            float yCap = 0;
            float lowCap = 250;
            float highCap = 300;
            float xLowCap = 576;
            float xHighCap = 704;

            if (mnBossForm == 0)
            {
                yCap = 250;
            }
            else if (mnBossForm == 1)
            {
                yCap = 200;
            }
            else if (mnBossForm == 2)
            {
                yCap = 200;
            }
            else if (mnBossForm == 3)
            {
                yCap = 200;
            }
            // The vertical band is yCap - 100 .. yCap, e.g. 150..250 in form 0 and 100..200 in
            // later forms.
            lowCap = yCap - 100;
            highCap = yCap;

            // Entry climbs at 120 while Y is above 200, from the spawn Y of 976, and the intro
            // ends once Y reaches 200.
            if (mPosition.Y > 200)
            {
                if (!mbBossIntroDone)
                {
                    mDirection = new Vector2(0, -1);
                    mVelocity = 120;
                    Move(mDirection, mVelocity, (float)lrStep);
                }
            }
            else
            {
                mbBossIntroDone = true;
            }

            // Bounce: keep the current Y direction until a cap is reached, then reverse; a Y
            // direction of 0 matches no branch and stays 0.
            if (mbBossIntroDone)
            {
                mVelocity = 5;
                if (mPosition.Y < highCap && mDirection.Y == 1)
                {
                    mDirection.Y = 1;
                }
                else if (mPosition.Y >= highCap && mDirection.Y == 1)
                {
                    mDirection.Y = -1;
                }
                else if (mPosition.Y > lowCap && mDirection.Y == -1)
                {
                    mDirection.Y = -1;
                }
                else if (mPosition.Y <= lowCap && mDirection.Y == -1)
                {
                    mDirection.Y = 1;
                }

                // LASTBOSS attack routines never reset mnNumAttacks, so these windows occur once
                // after each form change. Ticks below 50 patrol X between 576 and 704, starting
                // toward the screen centre.
                if (mnNumAttacks < 50)
                {
                    if (mDirection.X == 0)
                    {
                        if (mPosition.X < Config.ScreenWidth / 2)
                        {
                            mDirection.X = 1;
                        }
                        else
                        {
                            mDirection.X = -1;
                        }
                    }

                    if (mPosition.X < xHighCap && mDirection.X == 1)
                    {
                        mDirection.X = 1;
                    }
                    else if (mPosition.X >= xHighCap && mDirection.X == 1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X > xLowCap && mDirection.X == -1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X <= xLowCap && mDirection.X == -1)
                    {
                        mDirection.X = 1;
                    }
                }

                // Ticks 50 to 124: centre within ±50 px and climb to Y 50.
                if (mnNumAttacks >= 50 && mnNumAttacks < 125)
                {
                    if (mPosition.X < (Config.ScreenWidth / 2) - 50)
                    {
                        mDirection.X = 1;
                    }
                    else if (mPosition.X > (Config.ScreenWidth / 2) + 50)
                    {
                        mDirection.X = -1;
                    }
                    else
                    {
                        mDirection.X = 0;
                    }

                    if (mPosition.Y > 50)
                    {
                        mDirection.Y = -1;
                    }
                    else
                    {
                        mDirection.Y = 0;
                    }
                    mVelocity = 5;
                }
                else if (mPosition.Y <= 50 && mDirection.Y == 0)
                {
                    // Outside that window a boss parked at Y 50 or above the screen's top band
                    // with no Y motion is sent down again.
                    mDirection.Y = 1;
                }

                // Attack cycle 1 overrides the choice above: climb until Y is 200 or less, then
                // stop, with no sideways motion.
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
                    mVelocity = 5;
                }



                // Attack cycle 2 climbs to Y 25 and centres on the screen, but only while a target
                // exists.
                if (mnAttackCycle == 2)
                {
                    if (mPosition.Y > 25)
                    {
                        mDirection.Y = -1;
                    }
                    else
                    {
                        mDirection.Y = 0;
                    }

                    AcquireTarget();

                    if (Target != -1)
                    {
                        if (mPosition.X < (Config.ScreenWidth / 2))
                        {
                            mDirection.X = 1;
                        }
                        else if (mPosition.X > (Config.ScreenWidth / 2))
                        {
                            mDirection.X = -1;
                        }
                        else
                        {
                            mDirection.X = 0;
                        }
                    }
                    else
                    {
                        mDirection.X = 0;
                    }
                    mVelocity = 100;
                }

                // This replaces every velocity set above: more than 10 px under yCap the body
                // climbs at 100, otherwise it drifts at 5.
                if (mPosition.Y > yCap + 10)
                {
                    mDirection.Y = -1;
                    mVelocity = 100;
                }
                else
                {
                    mVelocity = 5;
                }


                // Form 0 never moves sideways in this first Move.
                if (mnBossForm == 0)
                {
                    mDirection.X = 0;
                }

                // Three Move calls run per update: this one, one after the X rules below and a
                // horizontal-only one, so Y is applied twice and the X direction up to three
                // times.
                Move(mDirection, mVelocity, (float)lrStep);

                // Form 2 patrols X between 576 and 704 for the remaining moves.
                if (mnBossForm == 2)
                {
                    if (mDirection.X == 0)
                    {
                        mDirection.X = 1;
                    }

                    if (mPosition.X < xHighCap && mDirection.X == 1)
                    {
                        mDirection.X = 1;
                    }
                    else if (mPosition.X >= xHighCap && mDirection.X == 1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X > xLowCap && mDirection.X == -1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X <= xLowCap && mDirection.X == -1)
                    {
                        mDirection.X = 1;
                    }
                }
                else
                {
                    // Other forms slide 10 px per call toward the screen centre, not scaled by
                    // lrStep, and snap to it within 50 px.
                    if (mPosition.X < Config.ScreenWidth / 2)
                    {
                        mPosition.X += 10;
                    }
                    else if (mPosition.X > Config.ScreenWidth / 2)
                    {
                        mPosition.X -= 10;
                    }

                    if (mPosition.X > (Config.ScreenWidth / 2) - 50 && mPosition.X < (Config.ScreenWidth / 2) + 50)
                    {
                        mPosition.X = Config.ScreenWidth / 2;
                    }
                    mDirection.X = 0;
                }

                Move(mDirection, mVelocity, (float)lrStep);

                // Horizontal-only move: Y is zeroed for the call and restored so the bounce state
                // carries into the next update.
                float dirStore = mDirection.Y;
                mDirection.Y = 0;
                Move(mDirection, mVelocity, (float)lrStep);
                mDirection.Y = dirStore;

                // Without a target valFrame eases one step per call toward 2. With one it starts
                // at 2 and later checks win: e.g. a target 300 px right and 50 px lower gives 1
                // (more than 128 right), then 0 (more than 256 right and less than 100 lower).
                AcquireTarget();
                if (Target == -1)
                {
                    if (valFrame < 2)
                    {
                        valFrame++;
                    }
                    else if (valFrame > 2)
                    {
                        valFrame--;
                    }
                }
                else
                {
                    valFrame = 2;
                    if (Target < PlayerShip.PlayerShips.Count)
                    {
                        if (PlayerShip.PlayerShips[Target] != null)
                        {
                            if (PlayerShip.PlayerShips[Target].Position.X > mPosition.X + 128)
                            {
                                valFrame = 1;
                            }
                            if (PlayerShip.PlayerShips[Target].Position.X > mPosition.X + 256 &&
                                PlayerShip.PlayerShips[Target].Position.Y < mPosition.Y + 100)
                            {
                                valFrame = 0;
                            }
                            if (PlayerShip.PlayerShips[Target].Position.X < mPosition.X - 128)
                            {
                                valFrame = 3;
                            }
                            if (PlayerShip.PlayerShips[Target].Position.X < mPosition.X - 256 &&
                               PlayerShip.PlayerShips[Target].Position.Y < mPosition.Y + 100)
                            {
                                valFrame = 4;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Form 0 of LASTBOSS, one step per tick after a start delay: valReps loops through 0..200
        /// as bursts of death balls, a run of grace rings and a rest.
        /// </summary>
        public void VALERIA_Swirl_Attacks(float lrStep)
        {
            if (!mbBossActive) return;
            if (!mbBossIntroDone) return;
            if (mrBossAttackTimer < 0) return;
            if (!mbBossIntroDone) return;

            // Tick gate; see mrTimeStepThresh.
            mrTimeStepFix += lrStep * 60;
            if (mrTimeStepFix < mrTimeStepThresh) return;
            mrTimeStepFix = 0;

            AcquireTarget();
            // mnNumAttacks advances here even while the start delay below is running, so the
            // modulo checks later see ticks already counted.
            mnNumAttacks++;
            // Start delay until mnGenericTimer reaches 3. HandleTimers also adds lrStep each
            // frame, so at one tick per frame the wait is about 1.5 s after EnrageToNextForm
            // zeroes the timer.
            if (mnGenericTimer < 3)
            {
                mnGenericTimer += lrStep;
                return;
            }

            // valReps advances every third tick: death balls at 1–9, 21–29 and 41–49, quiet in
            // between.
            if (valReps < 50)
            {
                if (mnNumAttacks % 3 == 0)
                {
                    valReps++;

                    if (valReps < 10)
                    {
                        ValeriaDeathBall();
                    }

                    if (valReps > 20 && valReps < 30)
                    {
                        ValeriaDeathBall();
                    }

                    if (valReps > 40 && valReps < 50)
                    {
                        ValeriaDeathBall();
                    }
                }
            }
            else
            {
                // From 50 to 150, still every third tick: grace rings at valReps 81 to 150.
                if (valReps < 150)
                {
                    if (mnNumAttacks % 3 == 0)
                    {
                        valReps++;
                        if (valReps > 80)
                        {
                            ValeriaGraceAttack();
                        }
                    }
                }
                else
                {
                    // Rest: from 150 valReps climbs every tick and wraps to 0 after 200, about 51
                    // quiet ticks.
                    valReps++;
                    if (valReps > 200)
                    {
                        valReps = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Same schedule as VALERIA_Swirl_Attacks, sharing valReps, mnNumAttacks and mnGenericTimer
        /// with it.
        /// </summary>
        public void Valeria_Final_Attack(float lrStep)
        {
            if (!mbBossActive) return;
            if (!mbBossIntroDone) return;
            if (mrBossAttackTimer < 0) return;
            if (!mbBossIntroDone) return;

            mrTimeStepFix += lrStep * 60;
            if (mrTimeStepFix < mrTimeStepThresh) return;
            mrTimeStepFix = 0;



            AcquireTarget();
            mnNumAttacks++;
            if (mnGenericTimer < 3)
            {
                mnGenericTimer += lrStep;
                return;
            }

            if (valReps < 50)
            {
                if (mnNumAttacks % 3 == 0)
                {
                    valReps++;

                    if (valReps < 10)
                    {
                        ValeriaDeathBall();
                    }

                    if (valReps > 20 && valReps < 30)
                    {
                        ValeriaDeathBall();
                    }

                    if (valReps > 40 && valReps < 50)
                    {
                        ValeriaDeathBall();
                    }
                }
            }
            else
            {
                if (valReps < 150)
                {
                    if (mnNumAttacks % 3 == 0)
                    {
                        valReps++;
                        if (valReps > 80)
                        {
                            ValeriaGraceAttack();
                        }
                    }
                }
                else
                {
                    valReps++;
                    if (valReps > 200)
                    {
                        valReps = 0;
                    }
                }
            }
        }
        /// <summary>
        /// Form 2 of LASTBOSS: every third tick two three-way curtains fall from Y 10, one at
        /// ValFenceTracker.X and one mirrored at ScreenWidth minus it, so they move toward each
        /// other, cross at the centre and restart at the borders.
        /// </summary>
        private void ValeriaElectricFencePhase(float lrStep)
        {
            if (!mbBossActive) return;
            if (!mbBossIntroDone) return;
            if (mrBossAttackTimer < 0) return;
            if (!mbBossIntroDone) return;

            mrTimeStepFix += lrStep * 60;
            if (mrTimeStepFix < mrTimeStepThresh) return;
            mrTimeStepFix = 0;

            AcquireTarget();
            mnNumAttacks++;

            if (mnNumAttacks % 3 == 0)
            {
                // Each volley moves the sweep 3 px; starting from 0, the first volley puts it at
                // VertBorderWidth.
                ValFenceTracker.X += 3;
                ValFenceTracker.Y += 3;

                if (ValFenceTracker.X > Config.ScreenWidth - Config.VertBorderWidth)
                {
                    ValFenceTracker.X = Config.VertBorderWidth;
                }

                if (ValFenceTracker.X < Config.VertBorderWidth)
                {
                    ValFenceTracker.X = Config.VertBorderWidth;
                }

                if (ValFenceTracker.Y > 720)
                {
                    ValFenceTracker.Y = 720;
                }

                 // Each curtain is one shot straight down plus shots at 80° and 100°, 10° either
                 // side of down, all passing part 0's mnEnemyIndexTag, so part 0 must exist.
                 ProjectileObjManager.DoProjectile(
                      eProjectileSprite.redskinny1, new Vector2(ValFenceTracker.X, 10), 
                      new Vector2(0, 1), 15f, 1f, null, true, 
                      0, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.TinyBullet,
                     maWeldedEnemies[0].mnEnemyIndexTag);
                 ProjectileObjManager.DoProjectile(
                     eProjectileSprite.redskinny1, new Vector2(ValFenceTracker.X, 10), 
                     Vector2.Normalize(Utility.AngleToVector(MathHelper.ToRadians(80))), 
                     15f, 1f, null, true, 0, false, eProjectileBehaviour.NORMAL,
                     0, eHitBoxName.TinyBullet, maWeldedEnemies[0].mnEnemyIndexTag);
                 ProjectileObjManager.DoProjectile(
                     eProjectileSprite.redskinny1, new Vector2(ValFenceTracker.X, 10), 
                     Vector2.Normalize(Utility.AngleToVector(MathHelper.ToRadians(100))), 
                     15f, 1f, null, true, 0, false, eProjectileBehaviour.NORMAL, 
                     0, eHitBoxName.TinyBullet, maWeldedEnemies[0].mnEnemyIndexTag);


                ProjectileObjManager.DoProjectile(
                      eProjectileSprite.redskinny1, new Vector2(Config.ScreenWidth - ValFenceTracker.X, 10), 
                      new Vector2(0, 1), 15f, 1f, null, true, 0, false, 
                      eProjectileBehaviour.NORMAL, 0, eHitBoxName.TinyBullet,
                      maWeldedEnemies[0].mnEnemyIndexTag);
                ProjectileObjManager.DoProjectile(
                     eProjectileSprite.redskinny1, new Vector2(Config.ScreenWidth - ValFenceTracker.X, 10), 
                     Vector2.Normalize(Utility.AngleToVector(MathHelper.ToRadians(80))), 
                     15f, 1f, null, true, 0, false, eProjectileBehaviour.NORMAL, 
                     0, eHitBoxName.TinyBullet, maWeldedEnemies[0].mnEnemyIndexTag);
                ProjectileObjManager.DoProjectile(
                     eProjectileSprite.redskinny1, new Vector2(Config.ScreenWidth - ValFenceTracker.X, 10), 
                     Vector2.Normalize(Utility.AngleToVector(MathHelper.ToRadians(100))),
                     15f, 1f, null, true, 0, false, eProjectileBehaviour.NORMAL, 
                     0, eHitBoxName.TinyBullet, maWeldedEnemies[0].mnEnemyIndexTag);
            }
        }

        /// <summary>
        /// TENTACLEBOSS movement: enters downward to Y 200, then with yCap 100 in every form climbs
        /// at 100 to within 10 px of it and bobs between 0 and 100 at 5. X follows the shared
        /// patrol rules, but form 0 stays put sideways.
        /// </summary>
        public void TENTACLES_Logic(float lrStep)
        {
            World.mBossScrollEffect = 12;
            float yCap = 0;
            float lowCap = 150;
            float highCap = 250;
            float xLowCap = 576;
            float xHighCap = 704;

            if (mnBossForm == 0)
            {
                yCap = 100;
            }
            else if (mnBossForm == 1)
            {
                yCap = 100;
            }
            else if (mnBossForm == 2)
            {
                yCap = 100;
            }
            else if (mnBossForm == 3)
            {
                yCap = 100;
            }
            lowCap = yCap - 100;
            highCap = yCap;

            // Entry falls at 100 from the spawn Y of -256 until Y reaches 200.
            if (mPosition.Y < 200)
            {
                if (!mbBossIntroDone)
                {
                    mDirection = new Vector2(0, 1);
                    mVelocity = 100;
                    Move(mDirection, mVelocity, (float)lrStep);
                }
            }
            else
            {
                mbBossIntroDone = true;
            }

            if (mbBossIntroDone)
            {
                mVelocity = 5;
                if (mPosition.Y < highCap && mDirection.Y == 1)
                {
                    mDirection.Y = 1;
                }
                else if (mPosition.Y >= highCap && mDirection.Y == 1)
                {
                    mDirection.Y = -1;
                }
                else if (mPosition.Y > lowCap && mDirection.Y == -1)
                {
                    mDirection.Y = -1;
                }
                else if (mPosition.Y <= lowCap && mDirection.Y == -1)
                {
                    mDirection.Y = 1;
                }

                if (mnNumAttacks < 50)
                {
                    if (mDirection.X == 0)
                    {
                        if (mPosition.X < Config.ScreenWidth / 2)
                        {
                            mDirection.X = 1;
                        }
                        else
                        {
                            mDirection.X = -1;
                        }
                    }

                    if (mPosition.X < xHighCap && mDirection.X == 1)
                    {
                        mDirection.X = 1;
                    }
                    else if (mPosition.X >= xHighCap && mDirection.X == 1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X > xLowCap && mDirection.X == -1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X <= xLowCap && mDirection.X == -1)
                    {
                        mDirection.X = 1;
                    }
                }

                if (mnNumAttacks >= 50 && mnNumAttacks < 125)
                {
                    if (mPosition.X < (Config.ScreenWidth / 2) - 50)
                    {
                        mDirection.X = 1;
                    }
                    else if (mPosition.X > (Config.ScreenWidth / 2) + 50)
                    {
                        mDirection.X = -1;
                    }
                    else
                    {
                        mDirection.X = 0;
                    }

                    if (mPosition.Y > 50)
                    {
                        mDirection.Y = -1;
                    }
                    else
                    {
                        mDirection.Y = 0;
                    }
                    mVelocity = 5;
                }
                else if (mPosition.Y <= 50 && mDirection.Y == 0)
                {
                    mDirection.Y = 1;
                }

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
                    mVelocity = 5;
                }



                if (mnAttackCycle == 2)
                {
                    if (mPosition.Y > 25)
                    {
                        mDirection.Y = -1;
                    }
                    else
                    {
                        mDirection.Y = 0;
                    }

                    AcquireTarget();

                    if (Target != -1)
                    {
                        if (mPosition.X < (Config.ScreenWidth / 2))
                        {
                            mDirection.X = 1;
                        }
                        else if (mPosition.X > (Config.ScreenWidth / 2))
                        {
                            mDirection.X = -1;
                        }
                        else
                        {
                            mDirection.X = 0;
                        }
                    }
                    else
                    {
                        mDirection.X = 0;
                    }
                    mVelocity = 100;
                }

                // More than 10 px under yCap the boss climbs at 100; otherwise it moves at 5.
                if (mPosition.Y > yCap + 10)
                {
                    mDirection.Y = -1;
                    mVelocity = 100;
                }
                else
                {
                    mVelocity = 5;
                }


                if (mnBossForm == 0)
                {
                    mDirection.X = 0;
                }

                Move(mDirection, mVelocity, (float)lrStep);


            }
        }

        /// <summary>
        /// Not tick-gated, so this runs on every update; each path adds exactly one to mnNumAttacks
        /// per call, Tentacles_HyperSpirals and TentacleAttacks_Unrefined doing it themselves.
        /// </summary>
        public void TENTACLES_Attacks(float lrStep)
        {
            if (!mbBossActive) return;
            if (!mbBossIntroDone) return;
            if (mrBossAttackTimer < 0) return;
            if (!mbBossIntroDone) return;

            // Start delay, as in VALERIA_Swirl_Attacks.
            if (mnGenericTimer < 3)
            {
                mnGenericTimer += lrStep;
                return;
            }

            // Form 0: sweeping streams, with hyper spirals added on expert by GameModeManager's
            // difficulty rather than mDifficulty.
            if (mnBossForm == 0)
            {
                if (GameModeManager.mDifficulty == ePlayDifficulty.expert)
                {
                    Tentacles_HyperSpirals();
                    TentacleAttacks_Berserk();

                }
                else
                {
                    TentacleAttacks_Berserk();
                    mnNumAttacks++;
                }

                return;
            }
            // Later forms: expert swaps the spirals for TentacleAttacks_Unrefined.
            if (GameModeManager.mDifficulty == ePlayDifficulty.expert)
            {
                TentacleAttacks_Unrefined();
            }
            else
            {
                Tentacles_HyperSpirals();
            }
        }

        /// <summary>
        /// Four-way spirals from parts 1 to 4 on every fifth tick between 32 and 480; parts 1 and 3
        /// turn one way by 6° per volley, parts 2 and 4 the other. PIETER_FORM1 only calls it below
        /// tick 200, so volleys come at 35, 40 … 195.
        /// </summary>
        private void Pieter_Spirals()
        {
            if (mnNumAttacks > 480) return;
            if (mnNumAttacks < 32) return;

            bool lShoot = false;

            if (mnNumAttacks % 5 == 0)
            {
                lShoot = true;
            }

            if (!lShoot) return;
            int xit = mRnd.Next(0, maWeldedEnemies.Count);
            maAngles[5] += MathHelper.ToRadians(6);
            maAngles[6] -= MathHelper.ToRadians(6);

            for (int a = 0; a < 4; a++)
            {
                maWeldedEnemies[1].mFireManager.SingleNonMultipliedBullet(maWeldedEnemies[1].mPosition, AngleToVector(maAngles[5] + (a * MathHelper.ToRadians(90))), 12, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
                maWeldedEnemies[2].mFireManager.SingleNonMultipliedBullet(maWeldedEnemies[2].mPosition, AngleToVector(maAngles[6] + (a * MathHelper.ToRadians(90))), 12, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);

                maWeldedEnemies[3].mFireManager.SingleNonMultipliedBullet(maWeldedEnemies[3].mPosition, AngleToVector(maAngles[5] + (a * MathHelper.ToRadians(90))), 12, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
                maWeldedEnemies[4].mFireManager.SingleNonMultipliedBullet(maWeldedEnemies[4].mPosition, AngleToVector(maAngles[6] + (a * MathHelper.ToRadians(90))), 12, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
            }
        }

        /// <summary>
        /// Same volley as Pieter_Spirals from the tentacle guns, but it counts its own ticks and
        /// wraps to 0 after 500: quiet until 34, volleys on multiples of 5 from 35 to 480, then
        /// quiet again.
        /// </summary>
        private void Tentacles_HyperSpirals()
        {
            mnNumAttacks++;
            if (mnNumAttacks > 500)
            {
                mnNumAttacks = 0;
            }
            if (mnNumAttacks > 480) return;
            if (mnNumAttacks < 32) return;

            bool lShoot = false;

            if (mnNumAttacks % 5 == 0)
            {
                lShoot = true;
            }

            if (!lShoot) return;

            maAngles[5] += MathHelper.ToRadians(6);
            maAngles[6] -= MathHelper.ToRadians(6);

            // Sixteen bullets per volley: four parts, each firing four arms 90° apart.
            for (int a = 0; a < 4; a++)
            {
                maWeldedEnemies[1].mFireManager.SingleNonMultipliedBullet(maWeldedEnemies[1].mPosition, AngleToVector(maAngles[5] + (a * MathHelper.ToRadians(90))), 12, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
                maWeldedEnemies[2].mFireManager.SingleNonMultipliedBullet(maWeldedEnemies[2].mPosition, AngleToVector(maAngles[6] + (a * MathHelper.ToRadians(90))), 12, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);

                maWeldedEnemies[3].mFireManager.SingleNonMultipliedBullet(maWeldedEnemies[3].mPosition, AngleToVector(maAngles[5] + (a * MathHelper.ToRadians(90))), 12, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
                maWeldedEnemies[4].mFireManager.SingleNonMultipliedBullet(maWeldedEnemies[4].mPosition, AngleToVector(maAngles[6] + (a * MathHelper.ToRadians(90))), 12, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
            }
        }

        /// <summary>
        /// Slower variant: every seventh tick between 96 and 420, with parts 2 and 3 using the blue
        /// sprite.
        /// </summary>
        private void Tentacles_Spirals()
        {
            if (mnNumAttacks > 420) return;
            if (mnNumAttacks < 96) return;

            bool lShoot = false;

            if (mnNumAttacks % 7 == 0)
            {
                lShoot = true;
            }

            if (!lShoot) return;

            maAngles[5] += MathHelper.ToRadians(6);
            maAngles[6] -= MathHelper.ToRadians(6);

            for (int a = 0; a < 4; a++)
            {
                maWeldedEnemies[1].mFireManager.SingleNonMultipliedBullet(maWeldedEnemies[1].mPosition, AngleToVector(maAngles[5] + (a * MathHelper.ToRadians(90))), 12, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
                maWeldedEnemies[2].mFireManager.SingleNonMultipliedBullet(maWeldedEnemies[2].mPosition, AngleToVector(maAngles[6] + (a * MathHelper.ToRadians(90))), 12, eProjectileBehaviour.NORMAL, eProjectileSprite.bluecircleanim1, false, 0);

                maWeldedEnemies[3].mFireManager.SingleNonMultipliedBullet(maWeldedEnemies[3].mPosition, AngleToVector(maAngles[5] + (a * MathHelper.ToRadians(90))), 12, eProjectileBehaviour.NORMAL, eProjectileSprite.bluecircleanim1, false, 0);
                maWeldedEnemies[4].mFireManager.SingleNonMultipliedBullet(maWeldedEnemies[4].mPosition, AngleToVector(maAngles[6] + (a * MathHelper.ToRadians(90))), 12, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0);
            }
        }

        /// <summary>
        /// The sweep phase advances on every call and Tentacles_TankStyle fires on every sixth, so
        /// the sweep moves 0.3 rad between volleys.
        /// </summary>
        private void TentacleAttacks_Berserk()
        {
            mrTentacleSweeper += 0.05f;
            Tentacles_TankStyle();
        }

        /// <summary>
        /// Boss-attack movement: the same entry to Y 200, then the body is pinned to the screen's
        /// centre X and climbs at 100 to Y 100.
        /// </summary>
        public void DEATHMODE_Logic(float lrStep)
        {
            World.mBossScrollEffect = 12;
            if (mPosition.Y < 200)
            {
                if (!mbBossIntroDone)
                {
                    mDirection = new Vector2(0, 1);
                    mVelocity = 100;
                    Move(mDirection, mVelocity, (float)lrStep);
                }
            }
            else
            {
                mbBossIntroDone = true;
            }

            if (mbBossIntroDone)
            {
                mVelocity = 50;

                if (mPosition.Y > 100)
                {
                    mDirection.Y = -1;
                }
                else
                {
                    mDirection.Y = 0;
                }

                mDirection.X = 0;
                mPosition.X = Config.ScreenWidth / 2;

                mVelocity = 100;
                Move(mDirection, mVelocity, (float)lrStep);
            }
        }

        /// <summary>
        /// PIETERJET movement: enters to Y 200, bobs between yCap - 50 and yCap + 20 (150..220 in
        /// form 0, 0..70 in form 1) and patrols X between 576 and 704.
        /// </summary>
        public void PIETER_Logic(float lrStep)
        {
            World.mBossScrollEffect = 12;
            float yCap = 0;
            float lowCap = 150;
            float highCap = 160;
            float xLowCap = 576;
            float xHighCap = 704;

            if (mnBossForm == 0)
            {
                yCap = 200;
            }
            else if (mnBossForm == 1)
            {
                yCap = 50;
            }
            else if (mnBossForm == 2)
            {
                yCap = 200;
            }
            else if (mnBossForm == 3)
            {
                yCap = 200;
            }
            lowCap = yCap - 50;
            highCap = yCap + 20;

            if (mPosition.Y < 200)
            {
                if (!mbBossIntroDone)
                {
                    mDirection = new Vector2(0, 1);
                    mVelocity = 100;
                    Move(mDirection, mVelocity, (float)lrStep);
                }
            }
            else
            {
                mbBossIntroDone = true;
            }

            if (mbBossIntroDone)
            {
                mVelocity = 50;
                if (mPosition.Y < highCap && mDirection.Y == 1)
                {
                    mDirection.Y = 1;
                }
                else if (mPosition.Y >= highCap && mDirection.Y == 1)
                {
                    mDirection.Y = -1;
                }
                else if (mPosition.Y > lowCap && mDirection.Y == -1)
                {
                    mDirection.Y = -1;
                }
                else if (mPosition.Y <= lowCap && mDirection.Y == -1)
                {
                    mDirection.Y = 1;
                }

                if (mnNumAttacks < 50)
                {
                    if (mDirection.X == 0)
                    {
                        if (mPosition.X < Config.ScreenWidth / 2)
                        {
                            mDirection.X = 1;
                        }
                        else
                        {
                            mDirection.X = -1;
                        }
                    }

                    if (mPosition.X < xHighCap && mDirection.X == 1)
                    {
                        mDirection.X = 1;
                    }
                    else if (mPosition.X >= xHighCap && mDirection.X == 1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X > xLowCap && mDirection.X == -1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X <= xLowCap && mDirection.X == -1)
                    {
                        mDirection.X = 1;
                    }
                }


                // At Y 50 or less the body is sent down, and every later move uses velocity 25
                // whatever was chosen above.
                if (mPosition.Y <= 50)
                {
                    mDirection.Y = 1;
                }
                mVelocity = 25;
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

                // Three moves per call as in VALERIA_Logic: X is applied by all three and Y by the
                // first two.
                Move(mDirection, mVelocity, (float)lrStep);

                if (mDirection.X == 0)
                {
                    mDirection.X = 1;
                }

                if (mPosition.X < xHighCap && mDirection.X == 1)
                {
                    mDirection.X = 1;
                }
                else if (mPosition.X >= xHighCap && mDirection.X == 1)
                {
                    mDirection.X = -1;
                }
                else if (mPosition.X > xLowCap && mDirection.X == -1)
                {
                    mDirection.X = -1;
                }
                else if (mPosition.X <= xLowCap && mDirection.X == -1)
                {
                    mDirection.X = 1;
                }

                Move(mDirection, mVelocity, (float)lrStep);

                float dirStore = mDirection.Y;
                mDirection.Y = 0;
                Move(mDirection, mVelocity, (float)lrStep);
                mDirection.Y = dirStore;
            }
        }

        /// <summary>
        /// CARRIERBOSS movement with one Move per call and a band of yCap ± 100 (100..300 in form
        /// 0). Ticks below 50 patrol X; 50 to 124 centre and climb toward Y 50 at 150 with engine
        /// particles; cycle 1 climbs to Y 200 and stops sideways; cycles 2 and up climb to Y 25 and
        /// centre.
        /// </summary>
        public void CARRIERBOSS_Logic(float lrStep)
        {
            World.mBossScrollEffect = 12;
            float yCap = 0;
            float lowCap = 150;
            float highCap = 250;
            float xLowCap = 576;
            float xHighCap = 704;

            if (mnBossForm == 0)
            {
                yCap = 200;
            }
            else if (mnBossForm == 1)
            {
                yCap = 250;
            }
            else if (mnBossForm == 2)
            {
                yCap = 0;
            }
            else if (mnBossForm == 3)
            {
                yCap = 200;
            }
            lowCap = yCap - 100;
            highCap = yCap + 100;

            if (mPosition.Y < 200)
            {
                if (!mbBossIntroDone)
                {
                    mDirection = new Vector2(0, 1);
                    mVelocity = 100;
                    Move(mDirection, mVelocity, (float)lrStep);
                }
            }
            else
            {
                mbBossIntroDone = true;
            }

            if (mbBossIntroDone)
            {
                mVelocity = 50;
                if (mPosition.Y < highCap && mDirection.Y == 1)
                {
                    mDirection.Y = 1;
                }
                else if (mPosition.Y >= highCap && mDirection.Y == 1)
                {
                    mDirection.Y = -1;
                }
                else if (mPosition.Y > lowCap && mDirection.Y == -1)
                {
                    mDirection.Y = -1;
                }
                else if (mPosition.Y <= lowCap && mDirection.Y == -1)
                {
                    mDirection.Y = 1;
                }

                if (mnNumAttacks < 50)
                {
                    if (mDirection.X == 0)
                    {
                        if (mPosition.X < Config.ScreenWidth / 2)
                        {
                            mDirection.X = 1;
                        }
                        else
                        {
                            mDirection.X = -1;
                        }
                    }

                    if (mPosition.X < xHighCap && mDirection.X == 1)
                    {
                        mDirection.X = 1;
                    }
                    else if (mPosition.X >= xHighCap && mDirection.X == 1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X > xLowCap && mDirection.X == -1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X <= xLowCap && mDirection.X == -1)
                    {
                        mDirection.X = 1;
                    }
                }

                if (mnNumAttacks >= 50 && mnNumAttacks < 125)
                {
                    if (mPosition.X < (Config.ScreenWidth / 2) - 50)
                    {
                        mDirection.X = 1;
                    }
                    else if (mPosition.X > (Config.ScreenWidth / 2) + 50)
                    {
                        mDirection.X = -1;
                    }
                    else
                    {
                        mDirection.X = 0;
                    }

                    if (mPosition.Y > 50)
                    {
                        mDirection.Y = -1;
                    }
                    else
                    {
                        mDirection.Y = 0;
                    }
                    mVelocity = 150;
                    EngineParticles(lrStep);
                }
                else if (mPosition.Y <= 50 && mDirection.Y == 0)
                {
                    mDirection.Y = 1;
                }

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
                    mVelocity = 100;
                }

                if (mnAttackCycle >= 2)
                {
                    if (mPosition.Y > 25)
                    {
                        mDirection.Y = -1;
                    }
                    else
                    {
                        mDirection.Y = 0;
                    }

                    // Centring within ±10 px happens only while a target exists; otherwise
                    // sideways motion stops.
                    AcquireTarget();

                    if (Target != -1)
                    {
                        if (mPosition.X < (Config.ScreenWidth / 2) - 10)
                        {
                            mDirection.X = 1;
                        }
                        else if (mPosition.X > (Config.ScreenWidth / 2) + 10)
                        {
                            mDirection.X = -1;
                        }
                        else
                        {
                            mDirection.X = 0;
                        }
                    }
                    else
                    {
                        mDirection.X = 0;
                    }
                    mVelocity = 100;
                }

                Move(mDirection, mVelocity, (float)lrStep);
            }
        }

        /// <summary>
        /// Emits one randomly drifting glow particle at the given part once 0.01 s has built up in
        /// mrEngineTimer, every call at a 1/60 s step; lWeldPoint must be a valid part index.
        /// </summary>
        public void FireParticles(float lrStep, int lWeldPoint)
        {
            mrEngineTimer += lrStep;

            if (!mbBossActive) return;


            if (maWeldedEnemies.Count <= 0) return;
            if (mrEngineTimer >= 0.01)
            {
                Vector4 lcColorTransition = Vector4.Zero;
                Vector2 lVelocityChain = Vector2.Zero;
                Vector2 lpOffsetPos = maWeldedEnemies[lWeldPoint].mPosition;

                float lrRedDelay = 0.75f;

                float lrBlueDelay = 0f;


                lcColorTransition.X = 0.7f;
                lcColorTransition.Y = 0.2f;
                lcColorTransition.Z = 0.7f;
                lcColorTransition.W = 0.1f;


                // Random velocity up to ±100 per axis; the upper bound of Next is exclusive.
                lVelocityChain.X = rnd.Next(-100, 100);
                lVelocityChain.Y = rnd.Next(-100, 100);

                lrBlueDelay = 5f;

                Game1.PGParticleSystem.AddDirectionalExpandingParticle(lpOffsetPos,
                                                                       lVelocityChain,
                                                                       Config.mSmallGlow.Textures[0],
                                                                       false,
                                                                       true,
                                                                       lrBlueDelay,
                                                                       lrRedDelay,
                                                                       lcColorTransition,
                                                                       0,
                                                                       lrBlueDelay,
                                                                       -.1f,
                                                                       0);
                mrEngineTimer = 0;
            }
        }

        /// <summary>
        /// Same timing and timer as FireParticles: two glow particles moving straight down at 250
        /// from parts 3 and 4, the carrier's top wings.
        /// </summary>
        public void EngineParticles(float lrStep)
        {
            mrEngineTimer += lrStep;

            if (!mbBossActive) return;


            if (maWeldedEnemies.Count <= 0) return;
            if (mrEngineTimer >= 0.01)
            {
                Vector4 lcColorTransition = Vector4.Zero;
                Vector2 lVelocityChain = Vector2.Zero;
                Vector2 lEngine = Vector2.Zero;
                Vector2 lpOffsetPos = maWeldedEnemies[3].mPosition;
                Vector2 lpOffsetPos2 = maWeldedEnemies[4].mPosition;

                float lrRedDelay = 0.75f;

                float lrBlueDelay = 0f;


                lcColorTransition.X = 0.2f;
                lcColorTransition.Y = 0.7f;
                lcColorTransition.Z = 0.7f;
                lcColorTransition.W = 0.1f;


                lVelocityChain.X = 0;
                lVelocityChain.Y = 250;

                lrBlueDelay = 2f;

                lEngine = lpOffsetPos;
                Game1.PGParticleSystem.AddDirectionalExpandingParticle(lEngine,
                                                                       lVelocityChain,
                                                                       Config.mSmallGlow.Textures[0],
                                                                       false,
                                                                       true,
                                                                       lrBlueDelay,
                                                                       lrRedDelay,
                                                                       lcColorTransition,
                                                                       0,
                                                                       lrBlueDelay,
                                                                       -.1f,
                                                                       0);
                lEngine = lpOffsetPos2;
                Game1.PGParticleSystem.AddDirectionalExpandingParticle(lEngine,
                                                                       lVelocityChain,
                                                                       Config.mSmallGlow.Textures[0],
                                                                       false,
                                                                       true,
                                                                       lrBlueDelay,
                                                                       lrRedDelay,
                                                                       lcColorTransition,
                                                                       0,
                                                                       lrBlueDelay,
                                                                       -.1f,
                                                                       0);
                mrEngineTimer = 0;
            }
        }

        /// <summary>
        /// Alternates two aimed clusters from the nose: even calls fire 6 + World.RANK blue
        /// accelerating balls, capped at 12, odd calls three more pink ones. E.g. RANK 4 gives 10,
        /// then 13.
        /// </summary>
        private void PieterLavaballs()
        {

            lavaballs++;

            int lnBaseBalls = 6 + World.RANK;

            if (lnBaseBalls > 12)
                lnBaseBalls = 12;

            if (lavaballs % 2 == 0)
            {
                ClusterShot(maWeldedEnemies[0], 10, lnBaseBalls, 4, 160f, eProjectileBehaviour.ACCEL, eProjectileSprite.bluecircleanim1, false);
                // Every sixth call refreshes the aim; AcquireTarget keeps a valid target and only
                // updates AltWeaponFacing[4].
                if (lavaballs % 6 == 0)
                {
                    AcquireTarget();
                }
            }
            else
            {
                ClusterShot(maWeldedEnemies[0], 10, lnBaseBalls + 3, 4, 160f, eProjectileBehaviour.ACCEL, eProjectileSprite.pinksquidanim1, false);
            }
        }

        /// <summary>
        /// Tick-gated attacks for PIETERJET: form 0 alternates rounds of gattling and barrier
        /// walls, form 1 runs the gattling on every tick plus the slow barrage.
        /// </summary>
        public void PIETER_ATTACKS(float lrStep)
        {
            if (!mbBossActive) return;
            if (!mbBossIntroDone) return;
            if (mrBossAttackTimer < 0) return;

            mrTimeStepFix += lrStep * 60;
            if (mrTimeStepFix < mrTimeStepThresh) return;
            mrTimeStepFix = 0;

            AcquireTarget();
            mnNumAttacks++;
            switch (mnBossForm)
            {
                case 0:
                    PIETER_FORM1();
                    break;
                case 1:
                    PIETER_AIMED_GATTLING();
                    PIETER_FORM2();
                    break;
            }


        }

        /// <summary>
        /// A round lasts 301 ticks: the chosen attack for ticks 1 to 199, quiet until 300, then
        /// pieter_form1_switcher swaps the attack and the count restarts.
        /// </summary>
        public void PIETER_FORM1()
        {
            if (mnNumAttacks < 200)
            {
                if (mDifficulty == ePlayDifficulty.expert)
                {
                    Pieter_Spirals();
                }
                if (pieter_form1_switcher % 2 == 0)
                {
                    PIETER_AIMED_GATTLING();
                }

                else
                {
                    PIETER_BARRIER_WALL();
                }
            }
            else
            {
                if (mnNumAttacks > 300)
                {
                    pieter_form1_switcher++;
                    mnNumAttacks = 0;
                }
            }
        }

        /// <summary>
        /// Uses tankForm1Counter as its clock: slow barrage every second tick for the first 1399
        /// calls, rest until 1500, then restart.
        /// </summary>
        public void PIETER_FORM2()
        {
            tankForm1Counter++;
            AcquireTarget();

            if (tankForm1Counter < 1400)
            {
                if (mnNumAttacks % 2 == 0)
                {

                    if (Target != -1)
                    {
                        PieterBarrageSlow();
                    }
                    else
                    {
                        AcquireTarget();
                    }
                }
            }
            else
            {
                if (tankForm1Counter > 1500)
                {
                    tankForm1Counter = 0;

                }
            }
        }

        /// <summary>
        /// Tick-gated attacks for CARRIERBOSS; only forms 0 and 1 have attacks here.
        /// </summary>
        public void CARRIERBOSS_Attacks(float lrStep)
        {
            if (!mbBossActive) return;
            if (!mbBossIntroDone) return;
            if (mrBossAttackTimer < 0) return;

            mrTimeStepFix += lrStep * 60;
            if (mrTimeStepFix < mrTimeStepThresh) return;
            mrTimeStepFix = 0;

            AcquireTarget();

            mnNumAttacks++;
            switch (mnBossForm)
            {
                case 0:
                    CARRIERBOSS_Form1();
                    break;
                case 1:
                    CARRIERBOSS_Form2();
                    break;
            }
        }

        /// <summary>
        /// Each firing call is one ring of 20 bullets 18° apart, split so parts 3, 2 and 6 take the
        /// even slots and 4, 1 and 5 the odd ones; the ring turns 2.5° per call and reverses after
        /// every 12 calls.
        /// </summary>
        private void Carrier_RotatingCircle()
        {
            mnGenericIntArray[4]++;
            // The thirteenth call fires nothing: it resets the count and flips mnIncrementer.
            if (mnGenericIntArray[4] > 12)
            {
                mnGenericIntArray[4] = 0;
                mnIncrementer *= -1;
                return;
            }

            if (mnNumAttacks > 125)
            {
                mbVectorLocked = false;
            }

            // PlayerShips[Target] is read directly, so the caller must hold a valid target;
            // CARRIERBOSS_Form2 checks Target != -1 after AcquireTarget ran that tick.
            if (!mbVectorLocked)
            {
                mLockedVector = PlayerShip.PlayerShips[Target].Position;
                mbVectorLocked = true;
            }

            maAngles[2] += mnIncrementer * 2.5f;

            float lrBaseAng = maAngles[2];

            for (int a = 0; a < 20; a++)
            {
                // E.g. maAngles[2] = 0 puts bullets at 18, 36 … 360°.
                lrBaseAng += 18;

                if (a % 2 == 0)
                {
                    maWeldedEnemies[3].mFireManager.SingleBullet(maWeldedEnemies[3].mPosition, AngleToVector(MathHelper.ToRadians(lrBaseAng)), 9f, eProjectileBehaviour.NORMAL, eProjectileSprite.redskinny1, false, 0f);
                    maWeldedEnemies[2].mFireManager.SingleBullet(maWeldedEnemies[2].mPosition, AngleToVector(MathHelper.ToRadians(lrBaseAng)), 9f, eProjectileBehaviour.NORMAL, eProjectileSprite.redskinny1, false, 0f);
                    maWeldedEnemies[6].mFireManager.SingleBullet(maWeldedEnemies[6].mPosition, AngleToVector(MathHelper.ToRadians(lrBaseAng)), 9f, eProjectileBehaviour.NORMAL, eProjectileSprite.redskinny1, false, 0f);
                }
                else
                {
                    maWeldedEnemies[4].mFireManager.SingleBullet(maWeldedEnemies[4].mPosition, AngleToVector(MathHelper.ToRadians(lrBaseAng)), 9f, eProjectileBehaviour.NORMAL, eProjectileSprite.redskinny1, false, 0f);
                    maWeldedEnemies[1].mFireManager.SingleBullet(maWeldedEnemies[1].mPosition, AngleToVector(MathHelper.ToRadians(lrBaseAng)), 9f, eProjectileBehaviour.NORMAL, eProjectileSprite.redskinny1, false, 0f);
                    maWeldedEnemies[5].mFireManager.SingleBullet(maWeldedEnemies[5].mPosition, AngleToVector(MathHelper.ToRadians(lrBaseAng)), 9f, eProjectileBehaviour.NORMAL, eProjectileSprite.redskinny1, false, 0f);
                }
            }
        }

        /// <summary>
        /// Restarts maAngles[2], the angle Carrier_RotatingCircle turns, plays the gattling sound
        /// and counts calls in mnGenericIntArray[8].
        /// </summary>
        private void Carrier_CircleFire()
        {
            maAngles[2] = 0;
            float lrBaseAng = maAngles[2];
            AcquireTarget();
            if (Target != -1)
            {
                Vector2 tgtPos = maWeldedEnemies[7].mPosition;
            }

            AudioManager.PlaySound(SoundType.Gattling);
            mnGenericIntArray[8]++;
        }

        /// <summary>
        /// Form 0 schedule. Cycle 0: side-gun bursts every fifth tick, or on expert a 16-bullet
        /// cluster from part 9 every 15th. Cycle 1: bullet rings, or on expert clusters from parts
        /// 7 and 8 aimed at the bottom centre every 8th. Case 2 resets to cycle 0 at once, so form
        /// 0 alternates cycles 0 and 1.
        /// </summary>
        private void CARRIERBOSS_Form1()
        {
            switch (mnAttackCycle)
            {
                case 0:
                    mbBoolArray[0] = true;
                    mnCustomShotPasses[0] = 0;
                    if (mDifficulty == ePlayDifficulty.expert)
                    {
                        if (mnNumAttacks % 15 == 0)
                        {
                            int lnStartPoint = 9;
                            if (mDifficulty == ePlayDifficulty.expert)
                            {
                                ClusterShot(maWeldedEnemies[lnStartPoint], 100, 16, 5.0f, 90f, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, true);
                            }
                        }
                    }
                    else
                    {
                        if (Target != -1)
                        {
                            if (mnNumAttacks % 5 == 0)
                            {
                                CARRIERBOSS_SideGuns();
                            }
                        }
                        // Resets the ring angle and timer that Carrier_DDP_Boss1_Circles uses in
                        // cycle 1.
                        maAngles[3] = 0;
                        mnGenericIntArray[4] = 0;
                    }

                    break;
                case 1:

                    if (mDifficulty == ePlayDifficulty.expert)
                    {
                        if (Target != -1)
                        {
                            if (mnNumAttacks % 8 == 0)
                            {
                                CurlingClusterShot(new Vector2(Config.ScreenWidth / 2, 720), maWeldedEnemies[7], 10, 17, 5.0f, 180f, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false, Vector2.Zero);
                                CurlingClusterShot(new Vector2(Config.ScreenWidth / 2, 720), maWeldedEnemies[8], 10, 17, 5.0f, 180f, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false, Vector2.Zero);
                            }

                        }
                    }
                    else
                    {
                        if (Target != -1)
                        {
                            if (mnNumAttacks % 1 == 0)
                            {
                                Carrier_DDP_Boss1_Circles();
                            }
                        }
                    }

                    break;
                case 2:
                    mnAttackCycle = 0;
                    mnNumAttacks = 0;
                    break;
                case 3:
                    break;
            }

            // mnNumAttacks was already advanced this tick, so a round ends on tick 311.
            if (mnNumAttacks > 310)
            {
                mnNumAttacks = 0;
                mbVectorLocked = false;
                mnAttackCycle++;
                if (mnAttackCycle > 4)
                {
                    mnAttackCycle = 0;
                }
            }
        }

        /// <summary>
        /// Form 1 schedule. In boss-attack mode or on global expert: hibachi crosses every third
        /// tick and nothing else. Otherwise cycles 0 and 1 jump straight to 2, and each 311-tick
        /// round advances 2, 3, 4, then 0, which jumps to 2 again.
        /// </summary>
        private void CARRIERBOSS_Form2()
        {
            if (GameModeManager.mbBossAttack || GameModeManager.mDifficulty == ePlayDifficulty.expert)
            {
                if (mnNumAttacks % 3 == 0)
                {
                    Carrier_HibachiAttack(3);
                }
            }
            else
            {
                // Cycle 3 adds part 9 clusters every 60 ticks on normal, hard or expert by
                // mDifficulty: 16 bullets on multiples of 120, 15 otherwise.
                if (mnAttackCycle == 3)
                {

                    if (mDifficulty == ePlayDifficulty.hard || mDifficulty == ePlayDifficulty.expert || mDifficulty == ePlayDifficulty.normal)
                    {
                        if (mnNumAttacks % 60 == 0)
                        {
                            int lnStartPoint = 9;

                            if (mnNumAttacks % 120 == 0)
                            {
                                ClusterShot(maWeldedEnemies[lnStartPoint], 100, 16, 5.0f, 70f, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, true);
                            }
                            else
                            {
                                ClusterShot(maWeldedEnemies[lnStartPoint], 100, 15, 5.0f, 70f, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, true);
                            }
                        }
                    }
                }

                // Cycle 4 does the same every 20 ticks at speed 6, with 16 bullets on multiples of
                // 40.
                if (mnAttackCycle == 4)
                {
                    int lnIntMod = 60;
                    if (mDifficulty == ePlayDifficulty.hard || mDifficulty == ePlayDifficulty.expert || mDifficulty == ePlayDifficulty.normal)
                    {
                        lnIntMod = 20;
                        if (mnNumAttacks % lnIntMod == 0)
                        {
                            int lnStartPoint = 9;

                            if (mnNumAttacks % (lnIntMod * 2) == 0)
                            {
                                ClusterShot(maWeldedEnemies[lnStartPoint], 100, 16, 6.0f, 70f, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, true);
                            }
                            else
                            {
                                ClusterShot(maWeldedEnemies[lnStartPoint], 100, 15, 6.0f, 70f, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, true);
                            }
                        }
                    }
                }
                switch (mnAttackCycle)
                {
                    case 0:
                        mnAttackCycle = 2;
                        break;
                    case 1:
                        mnAttackCycle = 2;
                        break;
                    case 2:

                        if (Target != -1)
                        {
                            if (mnNumAttacks % 5 == 0)
                            {
                                // CARRIERBOSS_Logic lifts the body toward Y 25 in cycles 2 and up,
                                // so the rings begin once that climb brings it above Y 200.
                                if (mPosition.Y < 200)
                                {
                                    Carrier_RotatingCircle();
                                }
                            }
                        }

                        break;
                    case 3:

                        if (Target != -1)
                        {
                            if (mnNumAttacks % 3 == 0)
                            {
                                CARRIERBOSS_BarrierGuns();
                            }
                        }
                        break;
                }

                if (mnNumAttacks > 310)
                {
                    mnNumAttacks = 0;
                    mbVectorLocked = false;
                    mnAttackCycle++;
                    // On the wrap from 4 to 0, every enemy projectile not already CASH_RETURN is
                    // stopped, made full white with a glow, switched to CASH_RETURN, and
                    // SetSpriteParams applies the new look.
                    if (mnAttackCycle > 4)
                    {
                        mnAttackCycle = 0;

                        for (int a = 0; a < ProjectileObjManager.ActiveProjectiles.Count; a++)
                        {
                            if (!ProjectileObjManager.ActiveProjectiles[a].TaggedAsPlayer)
                            {
                                if (ProjectileObjManager.ActiveProjectiles[a].ProjBehaviour != eProjectileBehaviour.CASH_RETURN)
                                {
                                    ProjectileObjManager.ActiveProjectiles[a].ProjBehaviour = eProjectileBehaviour.CASH_RETURN;
                                    ProjectileObjManager.ActiveProjectiles[a].mcRed = 255;
                                    ProjectileObjManager.ActiveProjectiles[a].mcBlue = 255;
                                    ProjectileObjManager.ActiveProjectiles[a].mcGreen = 255;
                                    ProjectileObjManager.ActiveProjectiles[a].Velocity = 0.0f;
                                    ProjectileObjManager.ActiveProjectiles[a].mbAwaitingActivation = true;
                                    ProjectileObjManager.ActiveProjectiles[a].mbTurnEvil = false;
                                    ProjectileObjManager.ActiveProjectiles[a].mbIsEvil = false;
                                    ProjectileObjManager.ActiveProjectiles[a].mbDarkCore = false;
                                    ProjectileObjManager.ActiveProjectiles[a].mbFullWhite = true;
                                    ProjectileObjManager.ActiveProjectiles[a].mbForceGlow = true;
                                    ProjectileObjManager.ActiveProjectiles[a].mrAdditiveGlowScale = 2f;
                                    ProjectileObjManager.ActiveProjectiles[a].SetSpriteParams();
                                }
                            }
                        }



                    }
                }
            }
        }



        /// <summary>
        /// Two four-way crosses turning 5° per call: part 7 turns clockwise on screen and part 8
        /// the mirror. Speed is 10 + rank capped at 14, so rank 3 gives 13 for part 8 and 15 for
        /// part 7.
        /// </summary>
        private void Carrier_HibachiAttack(int rank)
        {
            Vector2 lpWeapPos = Vector2.Zero;
            int lMatch = 0;
            maAngles[6] += 5;
            maAngles[7] += 5;

            if (maAngles[7] > 135)
            {
                maAngles[7] -= 135;
            }

            float lrBulletSpeed = 10 + rank;
            if (lrBulletSpeed > 14)
            {
                lrBulletSpeed = 14;
            }

            for (int a = 0; a < 4; a++)
            {
                lMatch = 7;
                lpWeapPos = maWeldedEnemies[lMatch].mPosition;
                maWeldedEnemies[lMatch].mFireManager.SingleBullet(lpWeapPos, Utility.AngleToVector(MathHelper.ToRadians(maAngles[6] + (90 * a))), lrBulletSpeed + 2, eProjectileBehaviour.NORMAL, eProjectileSprite.bluecircleanim1, false, 0);


                lMatch = 8;
                lpWeapPos = maWeldedEnemies[lMatch].mPosition;
                maWeldedEnemies[lMatch].mFireManager.SingleBullet(lpWeapPos, Utility.AngleToVector(MathHelper.ToRadians(-(maAngles[6] + (90 * a)))), lrBulletSpeed, eProjectileBehaviour.NORMAL, eProjectileSprite.bluecircleanim1, false, 0);
            }
        }

        /// <summary>
        /// Steps maAngles[5] down by one per call, wrapping from below 45 back to 90, and stops
        /// after tick 275.
        /// </summary>
        private void CARRIERBOSS_CollapsingCircles()
        {
            if (mnNumAttacks > 275) return;

            int lnDecide = mnNumAttacks % 12;
            maAngles[5]--;

            if (maAngles[5] < 45)
            {
                maAngles[5] = 90;
            }
        }


        /// <summary>
        /// Until tick 300 parts 3 to 6 keep lasers on, swinging 2.5° per tick in opposite pairs (3
        /// and 5 one way, 4 and 6 the other) during ticks 126 to 174 and back after 175; this
        /// branch needs parts 0 to 6. From tick 301 the same parts fade out and rest at 90, each
        /// index checked first.
        /// </summary>
        public void Carrier_Lasers()
        {
            int lnMatch = 0;
            if (mnNumAttacks > 300)
            {
                lnMatch = 3;
                if (lnMatch <= maWeldedEnemies.Count - 1)
                {
                    if (maWeldedEnemies[lnMatch] != null)
                    {
                        maWeldedEnemies[lnMatch].FADELaser();
                        maWeldedEnemies[lnMatch].mbLaserOn = false;
                        maWeldedEnemies[lnMatch].mMaxBeamLength = 0;
                        maLaserAngles[lnMatch] = 90;
                    }
                }
                lnMatch = 4;
                if (lnMatch <= maWeldedEnemies.Count - 1)
                {
                    if (maWeldedEnemies[lnMatch] != null)
                    {
                        maWeldedEnemies[lnMatch].FADELaser();
                        maWeldedEnemies[lnMatch].mbLaserOn = false;
                        maWeldedEnemies[lnMatch].mMaxBeamLength = 0;
                        maLaserAngles[lnMatch] = 90;
                    }
                }
                lnMatch = 5;
                if (lnMatch <= maWeldedEnemies.Count - 1)
                {
                    if (maWeldedEnemies[lnMatch] != null)
                    {
                        maWeldedEnemies[lnMatch].FADELaser();
                        maWeldedEnemies[lnMatch].mbLaserOn = false;
                        maWeldedEnemies[lnMatch].mMaxBeamLength = 0;
                        maLaserAngles[lnMatch] = 90;
                    }
                }
                lnMatch = 6;
                if (lnMatch <= maWeldedEnemies.Count - 1)
                {
                    if (maWeldedEnemies[lnMatch] != null)
                    {
                        maWeldedEnemies[lnMatch].FADELaser();
                        maWeldedEnemies[lnMatch].mbLaserOn = false;
                        maWeldedEnemies[lnMatch].mMaxBeamLength = 0;
                        maLaserAngles[lnMatch] = 90;
                    }
                }
            }
            else
            {
                lnMatch = 3;
                maWeldedEnemies[lnMatch].mbLaserOn = true;
                maWeldedEnemies[lnMatch].NewLASER(maLaserAngles[lnMatch], Game1.timeStep, false);

                lnMatch = 4;
                maWeldedEnemies[lnMatch].mbLaserOn = true;
                maWeldedEnemies[lnMatch].NewLASER(maLaserAngles[lnMatch], Game1.timeStep, false);

                lnMatch = 5;
                maWeldedEnemies[lnMatch].mbLaserOn = true;
                maWeldedEnemies[lnMatch].NewLASER(maLaserAngles[lnMatch], Game1.timeStep, false);

                lnMatch = 6;
                maWeldedEnemies[lnMatch].mbLaserOn = true;
                maWeldedEnemies[lnMatch].NewLASER(maLaserAngles[lnMatch], Game1.timeStep, false);

                if (mnNumAttacks > 125 && mnNumAttacks < 175)
                {
                    lnMatch = 3;
                    maLaserAngles[lnMatch] -= 2.5f;

                    lnMatch = 4;
                    maLaserAngles[lnMatch] += 2.5f;

                    lnMatch = 5;
                    maLaserAngles[lnMatch] -= 2.5f;

                    lnMatch = 6;
                    maLaserAngles[lnMatch] += 2.5f;
                }
                else if (mnNumAttacks > 175)
                {
                    lnMatch = 3;
                    maLaserAngles[lnMatch] += 2.5f;

                    lnMatch = 4;
                    maLaserAngles[lnMatch] -= 2.5f;

                    lnMatch = 5;
                    maLaserAngles[lnMatch] += 2.5f;

                    lnMatch = 6;
                    maLaserAngles[lnMatch] -= 2.5f;
                }


            }
        }

        /// <summary>
        /// TANKBOSS movement: enters to Y 200, then holds a 10 px band at yCap, 200 in form 0 and
        /// 250 in form 1. Form 2 patrols X between 512 and 768; other forms slide 10 px per call to
        /// the centre and snap within 50 px.
        /// </summary>
        public void TANKBOSS_Logic(float lrStep)
        {
            World.mBossScrollEffect = 12;
            float yCap = 0;
            float lowCap = 0;
            float highCap = 0;
            float xLowCap = 512;
            float xHighCap = 768;

            if (mnBossForm == 0)
            {
                yCap = 200;
            }
            else if (mnBossForm == 1)
            {
                yCap = 250;
            }
            else if (mnBossForm == 2)
            {
                yCap = 0;
            }
            else if (mnBossForm == 3)
            {
                yCap = 200;
            }
            // The band is yCap .. yCap + 10.
            lowCap = yCap;
            highCap = yCap + 10;

            if (mPosition.Y < 200)
            {
                if (!mbBossIntroDone)
                {
                    mDirection = new Vector2(0, 1);
                    mVelocity = 100;
                    Move(mDirection, mVelocity, (float)lrStep);
                }
            }
            else
            {
                mbBossIntroDone = true;
            }

            if (mbBossIntroDone)
            {
                if (mPosition.Y < highCap && mDirection.Y == 1)
                {
                    mDirection.Y = 1;
                }
                else if (mPosition.Y >= highCap && mDirection.Y == 1)
                {
                    mDirection.Y = -1;
                }
                else if (mPosition.Y > lowCap && mDirection.Y == -1)
                {
                    mDirection.Y = -1;
                }
                else if (mPosition.Y <= lowCap && mDirection.Y == -1)
                {
                    mDirection.Y = 1;
                }

                mVelocity = 50;
                if (mnBossForm == 2)
                {
                    if (mDirection.X == 0)
                    {
                        mDirection.X = 1;
                    }

                    if (mPosition.X < xHighCap && mDirection.X == 1)
                    {
                        mDirection.X = 1;
                    }
                    else if (mPosition.X >= xHighCap && mDirection.X == 1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X > xLowCap && mDirection.X == -1)
                    {
                        mDirection.X = -1;
                    }
                    else if (mPosition.X <= xLowCap && mDirection.X == -1)
                    {
                        mDirection.X = 1;
                    }
                }
                else
                {
                    if (mPosition.X < Config.ScreenWidth / 2)
                    {
                        mPosition.X += 10;
                    }
                    else if (mPosition.X > Config.ScreenWidth / 2)
                    {
                        mPosition.X -= 10;
                    }

                    if (mPosition.X > (Config.ScreenWidth / 2) - 50 && mPosition.X < (Config.ScreenWidth / 2) + 50)
                    {
                        mPosition.X = Config.ScreenWidth / 2;
                    }

                    mDirection.X = 0;
                }

                // A second, horizontal-only Move follows, so X is applied twice per call and Y
                // once.
                Move(mDirection, mVelocity, (float)lrStep);

                float dirStore = mDirection.Y;
                mDirection.Y = 0;
                Move(mDirection, mVelocity, (float)lrStep);
                mDirection.Y = dirStore;
            }
        }

        /// <summary>
        /// Tick-gated attacks for TANKBOSS. Form 0 runs TANK_Form1, with an expert barrage every
        /// second tick, and then switches the lasers off; form 1 runs TANK_Form2 on expert and
        /// TANK_Form4 otherwise.
        /// </summary>
        public void TANKBOSS_Attacks(float lrStep)
        {
            if (!mbBossActive) return;
            if (!mbBossIntroDone) return;
            if (mrBossAttackTimer < 0) return;

            mrTimeStepFix += lrStep * 60;
            if (mrTimeStepFix < mrTimeStepThresh) return;
            mrTimeStepFix = 0;

            AcquireTarget();

            mnNumAttacks++;
            switch (mnBossForm)
            {
                case 0:
                    if (mDifficulty == ePlayDifficulty.expert)
                    {
                        if (Target != -1)
                        {
                            if (mnNumAttacks % 2 == 0)
                            {
                                TankBarrage();
                            }
                        }
                    }
                    TANK_Form1();
                    TANK_LASERS_OFF();
                    break;
                case 1:

                    if (mDifficulty == ePlayDifficulty.expert)
                    {
                        TANK_Form2();
                    }
                    else
                    {
                        TANK_Form4();
                    }
                    break;
            }
        }

        /// <summary>
        /// A cycle of about 1600 calls: laser sweep for the first 399 with a target, beams from the
        /// rear guns every 15th call to 699, rear-gun fans to 1299, then face guns until 1399 on
        /// expert, and rest until the counter passes 1600.
        /// </summary>
        private void TANK_Form1()
        {
            tankForm1Counter++;

            if (tankForm1Counter < 400)
            {
                if (Target != -1)
                {
                    TANK_Process_Beam_Pattern1();
                }
            }
            else
            {
                if (tankForm1Counter < 700)
                {
                    if (tankForm1Counter % 15 == 0)
                    {
                        TANK_Rearguns_Pattern3();
                    }
                }
                else
                {
                    if (tankForm1Counter < 1300)
                    {
                        TANK_Rearguns_Pattern1();
                    }
                    else
                    {
                        if (mDifficulty == ePlayDifficulty.expert)
                        {
                            if (tankForm1Counter < 1400)
                            {
                                TANK_Form4();
                            }
                        }
                        if (tankForm1Counter > 1600)
                        {
                            tankForm1Counter = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Laser sweep while a target is held, ending its round after tick 300.
        /// </summary>
        private void TANK_Form3()
        {
            if (Target != -1)
            {
                TANK_Process_Beam_Pattern1();
            }
            if (mnNumAttacks > 300)
            {
                mnNumAttacks = 0;
                mbVectorLocked = false;
                mnAttackCycle++;
            }
        }

        /// <summary>
        /// tankBreaker cycles through 0..8, so six of every nine calls are active. On active calls
        /// every fifth tick fires: up to tick 50 the aimed spreads from parts 7 and 8, after that
        /// the mid-gun spirals, on expert only once World.RANK passes 15. Rest calls return before
        /// the round check, so the round ends on the first active call past tick 150.
        /// </summary>
        private void TANK_Form4()
        {
            tankBreaker++;

            if (tankBreaker > 8)
            {
                tankBreaker = 0;
            }

            if (tankBreaker < 6)
            {
                if (Target != -1)
                {
                    if (mnNumAttacks % 5 == 0)
                    {
                        if (mnNumAttacks <= 50)
                        {
                            TANK_Faceguns_Pattern1();
                        }
                        if (mnNumAttacks > 50)
                        {
                            if (GameModeManager.mDifficulty == ePlayDifficulty.expert)
                            {
                                if (World.RANK > 15)
                                {
                                    TANK_Faceguns_PatternOriginal();
                                }
                            }
                            else
                            {
                                TANK_Faceguns_PatternOriginal();
                            }
                        }
                    }
                }
            }
            else
            {
                return;
            }

            if (mnNumAttacks > 150)
            {
                mnNumAttacks = 0;
                mbVectorLocked = false;
                mbLasersLocked = false;
                mnAttackCycle++;
            }
        }

        /// <summary>
        /// Turns off lasers and resets the angle to 90 for part indexes below both 14 and Count -
        /// 1. TANKBOSS_Attacks runs this after TANK_Form1 on every form-0 tick.
        /// </summary>
        private void TANK_LASERS_OFF()
        {
            for (int a = 0; a < 14; a++)
            {
                if (a < maWeldedEnemies.Count - 1)
                {
                    if (maWeldedEnemies[a] != null)
                    {
                        maWeldedEnemies[a].mbLaserOn = false;
                        maWeldedEnemies[a].mMaxBeamLength = 0;
                        maLaserAngles[a] = 90;
                    }
                }
            }
        }

        /// <summary>
        /// Steps four wing lasers: parts 1 and 3 by mrLaserInc, parts 2 and 4 by its negative,
        /// flipping the step once part 4's angle leaves 60..120. The first call after
        /// mbLasersLocked is cleared turns all lasers off, reverses the step and toggles the dark
        /// core.
        /// </summary>
        private void TANK_LASER_TRACKING()
        {
            int lnMatch = 0;
            if (!mbLasersLocked)
            {
                TANK_LASERS_OFF();
                mrLaserInc *= -1;
                mbTankLaserDarkCore = !mbTankLaserDarkCore;
                mbLasersLocked = true;
            }

            lnMatch = 1;
            Vector2 lvTargetPos = maWeldedEnemies[lnMatch].mPosition;

            maLaserAngles[lnMatch] += mrLaserInc;
            maWeldedEnemies[lnMatch].mbLaserOn = true;
            maWeldedEnemies[lnMatch].NewLASER(maLaserAngles[lnMatch], Game1.timeStep, mbTankLaserDarkCore);

            lnMatch = 2;
            lvTargetPos = maWeldedEnemies[lnMatch].mPosition;

            maLaserAngles[lnMatch] -= mrLaserInc;
            maWeldedEnemies[lnMatch].mbLaserOn = true;
            maWeldedEnemies[lnMatch].NewLASER(maLaserAngles[lnMatch], Game1.timeStep, mbTankLaserDarkCore);

            lnMatch = 3;
            lvTargetPos = maWeldedEnemies[lnMatch].mPosition;

            maLaserAngles[lnMatch] += mrLaserInc;
            maWeldedEnemies[lnMatch].mbLaserOn = true;
            maWeldedEnemies[lnMatch].NewLASER(maLaserAngles[lnMatch], Game1.timeStep, mbTankLaserDarkCore);


            lnMatch = 4;
            lvTargetPos = maWeldedEnemies[lnMatch].mPosition;

            maLaserAngles[lnMatch] -= mrLaserInc;
            maWeldedEnemies[lnMatch].mbLaserOn = true;
            maWeldedEnemies[lnMatch].NewLASER(maLaserAngles[lnMatch], Game1.timeStep, mbTankLaserDarkCore);

            if (maLaserAngles[lnMatch] > 120f || maLaserAngles[lnMatch] < 60f)
            {
                mrLaserInc *= -1;
            }
        }

        /// <summary>
        /// Called on every 15th TANK_Form1 call. mnGenericCounter cycles 1..8: calls 1 and 3 fire
        /// parts 1 and 4, calls 2 and 4 fire parts 2 and 3, calls 5 to 8 are quiet.
        /// </summary>
        private void TANK_Rearguns_Pattern3()
        {
            // From tick 51 to 74 the lock is cleared on every call, so the aim point follows the
            // player through that window and freezes after it.
            if (mnNumAttacks > 50)
            {
                if (mnNumAttacks < 75)
                {
                    mbVectorLocked = false;
                }
            }

            if (!mbVectorLocked && Target != -1)
            {
                // Target is used directly as an index here, so this needs a held target;
                // TANK_Form1 reaches this path past 400 calls without checking one.
                mLockedVector = PlayerShip.PlayerShips[Target].Position;
                mbVectorLocked = true;
            }

            int lParts = 0;

            mnGenericCounter++;

            if (mnGenericCounter > 8)
            {
                mnGenericCounter = 1;
            }

            switch (mnGenericCounter)
            {
                case 1:
                    lParts = 1;
                    TANK_BEAM(maWeldedEnemies[lParts].mPosition, maWeldedEnemies[lParts]);
                    lParts = 4;
                    TANK_BEAM(maWeldedEnemies[lParts].mPosition, maWeldedEnemies[lParts]);
                    break;
                case 2:
                    lParts = 2;
                    TANK_BEAM(maWeldedEnemies[lParts].mPosition, maWeldedEnemies[lParts]);
                    lParts = 3;
                    TANK_BEAM(maWeldedEnemies[lParts].mPosition, maWeldedEnemies[lParts]);
                    break;

                case 3:
                    lParts = 1;
                    TANK_BEAM(maWeldedEnemies[lParts].mPosition, maWeldedEnemies[lParts]);
                    lParts = 4;
                    TANK_BEAM(maWeldedEnemies[lParts].mPosition, maWeldedEnemies[lParts]);
                    break;
                case 4:
                    lParts = 2;
                    TANK_BEAM(maWeldedEnemies[lParts].mPosition, maWeldedEnemies[lParts]);
                    lParts = 3;
                    TANK_BEAM(maWeldedEnemies[lParts].mPosition, maWeldedEnemies[lParts]);
                    break;
            }
        }

        /// <summary>
        /// Test boss movement: enters to Y 100; in the first 6 s of form 0 and throughout form 1 it
        /// retreats toward Y -100 at 10 px per 60 fps frame; otherwise it swings between Y 10 and
        /// 200, slowing to zero before each reversal and speeding back up to 100.
        /// </summary>
        public void TestBoss9001Logic(float lrStep)
        {
            if (mPosition.Y < 100)
            {
                if (!mbBossIntroDone)
                {
                    mDirection = new Vector2(0, 1);
                    mVelocity = 100;
                    Move(mDirection, mVelocity, (float)lrStep);
                }
            }
            else
            {
                mbBossIntroDone = true;
            }

            if (mbBossIntroDone)
            {
                if ((mrBossAttackTimer < 6 && mnBossForm == 0) || mnBossForm == 1)
                {
                    if (mDirection.Y != -1)
                    {
                        mDirection.Y = -1;
                    }

                    if (mPosition.Y > -100)
                    {
                        mPosition.Y -= 10 * (lrStep * 60);
                    }
                    return;
                }

                mbMovementOverride = false;

                if (mPosition.Y > 200 && mDirection.Y == 1)
                {
                    if (mVelocity > 0)
                    {
                        mVelocity -= 10 * (lrStep * 60);
                    }
                    else
                    {
                        mDirection.Y = -1;
                    }
                }
                else if (mPosition.Y < 200 && mDirection.Y == 1)
                {
                    if (mVelocity < 100)
                    {
                        mVelocity += 10 * (lrStep * 60);
                    }
                }

                if (mPosition.Y < 10 && mDirection.Y == -1)
                {
                    if (mVelocity > 0)
                    {
                        mVelocity -= 10 * (lrStep * 60);
                    }
                    else
                    {
                        mDirection.Y = 1;
                    }
                }
                else if (mPosition.Y > 10 && mDirection.Y == -1)
                {
                    if (mVelocity < 100)
                    {
                        mVelocity += 10 * (lrStep * 60);
                    }
                }

                if (!mbMovementOverride)
                {
                    Move(mDirection, mVelocity, lrStep);
                }
            }
        }

        /// <summary>
        /// Spawns one interceptor at a random X within ±128 px of the body and Y -128, heading
        /// down, and restarts mnGenericTimer.
        /// </summary>
        private void TestBoss9001SpawnInterceptor()
        {
            if (!mbBossActive) return;
            if (LevelManager.mbGameOver) return;

            Vector2 lQueuePos = mPosition;
            int teller = rnd.Next(257) - 128;
            lQueuePos.X += teller;
            lQueuePos.Y = -128;

            Vector2 lVectorDir = new Vector2(0, 1);
            EnemyObjManager.DoNewEnemy(true, Config.EnemyBigInterceptor, null, eEnemyBehaviour.hairpindown, lQueuePos, 20, 5, false, lVectorDir, eHitBoxName.EnemyDefault);
            mnGenericTimer = 0;
        }

        /// <summary>
        /// Three infinite lasers straight down from part 1, at offsets (-60, 80), (0, 100) and (60,
        /// 80) from its position.
        /// </summary>
        public void TestBoss9001FireMainLaser()
        {
            if (!mbBossActive) return;
            mWepPos = maWeldedEnemies[1].mPosition;
            mWepPos.Y += 80;
            mWepPos.X -= 60;
            mWepDir = new Vector2(0, 1);
            ProjectileObjManager.DoProjectile(eProjectileSprite.blueskinnyanim1, mWepPos, mWepDir, 6, 25, Config.nulltexture, true, 0, false, eProjectileBehaviour.LASERINFINITE, 0, eHitBoxName.EnemyBulletSmall, -1);

            mWepPos = maWeldedEnemies[1].mPosition;
            mWepPos.Y += 100;
            ProjectileObjManager.DoProjectile(eProjectileSprite.blueskinnyanim1, mWepPos, mWepDir, 6, 25, Config.nulltexture, true, 0, false, eProjectileBehaviour.LASERINFINITE, 0, eHitBoxName.EnemyBulletSmall, -1);

            mWepPos = maWeldedEnemies[1].mPosition;
            mWepPos.Y += 80;
            mWepPos.X += 60;
            ProjectileObjManager.DoProjectile(eProjectileSprite.blueskinnyanim1, mWepPos, mWepDir, 6, 25, Config.nulltexture, true, 0, false, eProjectileBehaviour.LASERINFINITE, 0, eHitBoxName.EnemyBulletSmall, -1);
        }

        /// <summary>
        /// Clears Target on each call, so every firing aims at a freshly chosen ship.
        /// mnGenericCounter runs 1..10, then 11 becomes 0, and only 0 and 1 fire: two calls in
        /// eleven; mbGenericToggle flips on each wrap.
        /// </summary>
        public void TestBoss9001FireSideLasers()
        {
            if (!mbBossActive) return;
            Target = -1;

            mnGenericCounter++;

            if (mnGenericCounter > 10)
            {
                mnGenericCounter = 0;
                mbGenericToggle = !mbGenericToggle;
            }

            if (mnGenericCounter > 1) return;

            if (Target == -1 || Target >= PlayerShip.PlayerShips.Count)
            {
                AcquireTarget();
            }

            if (Target < 0) return;
            float lrForwardFacing = MathHelper.ToDegrees(VectorToAngle(AltWeaponFacing[4]));

            TestBoss9001FireLeftLaser(PlayerShip.PlayerShips[Target].Position);
            TestBoss9001FireRightLaser(PlayerShip.PlayerShips[Target].Position);
        }

        /// <summary>
        /// Fires through part 3's fire manager from 150 px right of and 75 px below part 0.
        /// </summary>
        private void TestBoss9001FireRightLaser(Vector2 lvTargetPos)
        {
            if (!mbBossActive) return;
            mWepPos = maWeldedEnemies[0].mPosition;

            mWepPos.X += 150;
            mWepPos.Y += 75;

            maWeldedEnemies[3].mFireManager.PRESET_TB9K_FireSideLasers(lvTargetPos, mWepPos, true, false);

        }

        /// <summary>
        /// Mirror of the right laser: part 2's fire manager, 150 px left of and 75 px below part 0.
        /// </summary>
        private void TestBoss9001FireLeftLaser(Vector2 lvTargetPos)
        {
            if (!mbBossActive) return;
            mWepPos = maWeldedEnemies[0].mPosition;

            mWepPos.X -= 150;
            mWepPos.Y += 75;
            mWepDir = new Vector2(0, 1);

            maWeldedEnemies[2].mFireManager.PRESET_TB9K_FireSideLasers(lvTargetPos, mWepPos, false, true);

        }

        /// <summary>
        /// Reloads each cooldown that has run out. UpdateEntireBoss calls this after HandleTimers,
        /// so a cooldown that reaches zero is reloaded in the same update.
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

        /// <summary>
        /// Counts cooldowns down by lrStep; a value can go slightly below zero before SetCoolDowns
        /// reloads it.
        /// </summary>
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

        /// <summary>
        /// Four arcs 90° apart from 100 px below part 0, turning 5° per shot. It acts once
        /// mrTimeStepFix reaches 0.25 frames, which any step of 1/240 s or more does on every call,
        /// and skips while World.RepulsionTimer is above zero.
        /// </summary>
        public void TB90013rdForm(float lrStep)
        {
            if (World.RepulsionTimer > 0) return;
            AcquireTarget();

            mrTimeStepFix += lrStep * 60;
            if (mrTimeStepFix < .25f) return;
            mrTimeStepFix = 0;

            maAngles[9] += 5;

            Vector2 lOffset = maWeldedEnemies[0].mPosition;
            lOffset.Y += 100;

            maWeldedEnemies[0].mFireManager.SingleArcLine(lOffset, maAngles[9], 1.0f, 1, 4, eProjectileBehaviour.CIRCLESHOOTER, true, eProjectileSprite.redanim1, false);
            maWeldedEnemies[0].mFireManager.SingleArcLine(lOffset, maAngles[9] - 90, 1.0f, 1, 4, eProjectileBehaviour.CIRCLESHOOTER, true, eProjectileSprite.redanim1, false);
            maWeldedEnemies[0].mFireManager.SingleArcLine(lOffset, maAngles[9] - 180, 1.0f, 1, 4, eProjectileBehaviour.CIRCLESHOOTER, true, eProjectileSprite.redanim1, false);
            maWeldedEnemies[0].mFireManager.SingleArcLine(lOffset, maAngles[9] - 270, 1.0f, 1, 4, eProjectileBehaviour.CIRCLESHOOTER, true, eProjectileSprite.redanim1, false);

            if (maAngles[9] > 360)
            {
                maAngles[9] = 0;
            }
        }

        /// <summary>
        /// Returns the target index or -1. A held, valid target is kept; only -1 triggers a random
        /// pick. An index past the end drops to -1 and this call returns -1 without picking, so the
        /// next call chooses again.
        /// </summary>
        public int AcquireTarget()
        {
            if (PlayerShip.PlayerShips.Count > 0 && Target == -1)
            {
                // Uses the shared static rnd, so picks follow the seed set in Reset.
                Target = rnd.Next(PlayerShip.PlayerShips.Count);
            }

            if (Target != -1)
            {
                if (Target >= PlayerShip.PlayerShips.Count)
                {
                    Target = -1;
                    return Target;
                }
                else
                {
                    // Refreshed on every call that holds a valid target, even when the target did
                    // not change.
                    AltWeaponFacing[4] = Vector2.Normalize(PlayerShip.PlayerShips[Target].Position - mPosition);
                }
                return Target;
            }
            return -1;
        }

        /// <summary>
        /// Four-armed spiral from the body turning 10° per firing call, with arms at the angle,
        /// ±90° and the opposite; each active arm fires numBullets shots slowing by 1 per shot to a
        /// floor of 2, and only while mPosition.Y is at least 0.
        /// </summary>
        public void DispersingSpiralFire(eProjectileSprite lProjectileSprite, eHitBoxName lHitBox, int numBullets,
            float lIncrement, float lBulletSpeed, bool lBranchOneActive, bool lBranchTwoActive,
            bool lBranchThreeActive, bool lBranchFourActive)
        {
            // mnGenericIntArray[1] counts calls: values up to 9 fire, 10 to 17 return early, 18
            // fires, 19 fires and resets to -1 so the next call is 0. After the first pass, 12 of
            // every 20 calls fire.
            mnGenericIntArray[1]++;
            if (mnGenericIntArray[1] > 9)
            {
                if (mnGenericIntArray[1] < 18)
                {
                    return;
                }
                else if (mnGenericIntArray[1] > 18)
                {
                    mnGenericIntArray[1] = -1;
                }
            }

            // Steps of 10 from 0 reach exactly 360 in float, so the equality check does wrap the
            // angle.
            maAngles[0] += 10;
            if (maAngles[0] == 360)
            {
                maAngles[0] = 0;
            }

            AltWeaponFacing[0] = AngleToVector(MathHelper.ToRadians(maAngles[0]));
            AltWeaponFacing[1] = AngleToVector(MathHelper.ToRadians(maAngles[0] + 90));
            AltWeaponFacing[2] = AngleToVector(MathHelper.ToRadians(maAngles[0] - 90));
            AltWeaponFacing[3] = -AltWeaponFacing[0];

            for (int a = numBullets; a > 0; a--)
            {
                if (mPosition.Y >= 0)
                {
                    // The decrement comes before each shot: lBulletSpeed 6 with 5 shots gives 5,
                    // 4, 3, 2, 2.
                    lBulletSpeed--;
                    if (lBulletSpeed < 2)
                    {
                        lBulletSpeed = 2;
                    }
                    ProjectileObj lNewProjectile;
                    if (lBranchOneActive)
                    {
                        lNewProjectile = ProjectileObjManager.DoProjectile(lProjectileSprite, mPosition, AltWeaponFacing[0], lBulletSpeed,
                            5, Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL,
                            0, lHitBox, -1);
                        lNewProjectile.mbHasAdditiveGlow = false;
                        lNewProjectile.mrAdditiveGlowScale = 0.5f;
                        lNewProjectile.mcRed = 128;
                        lNewProjectile.mcGreen = 250;
                        lNewProjectile.mcBlue = 128;
                    }
                    if (lBranchTwoActive)
                    {
                        lNewProjectile = ProjectileObjManager.DoProjectile(lProjectileSprite, mPosition, AltWeaponFacing[1], lBulletSpeed,
                            5, Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL,
                            0, lHitBox, -1);
                        lNewProjectile.mbHasAdditiveGlow = false;
                        lNewProjectile.mrAdditiveGlowScale = 1.0f;
                        lNewProjectile.mcRed = 128;
                        lNewProjectile.mcGreen = 250;
                        lNewProjectile.mcBlue = 128;
                    }
                    if (lBranchThreeActive)
                    {
                        lNewProjectile = ProjectileObjManager.DoProjectile(lProjectileSprite, mPosition, AltWeaponFacing[2], lBulletSpeed,
                            5, Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL,
                            0, lHitBox, -1);
                        lNewProjectile.mbHasAdditiveGlow = false;
                        lNewProjectile.mrAdditiveGlowScale = 1.0f;
                        lNewProjectile.mcRed = 128;
                        lNewProjectile.mcGreen = 250;
                        lNewProjectile.mcBlue = 128;
                    }
                    if (lBranchFourActive)
                    {
                        lNewProjectile = ProjectileObjManager.DoProjectile(lProjectileSprite, mPosition, AltWeaponFacing[3], lBulletSpeed,
                            5, Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL,
                            0, lHitBox, -1);
                        lNewProjectile.mbHasAdditiveGlow = false;
                        lNewProjectile.mrAdditiveGlowScale = 1.0f;
                        lNewProjectile.mcRed = 128;
                        lNewProjectile.mcGreen = 250;
                        lNewProjectile.mcBlue = 128;
                    }
                }
            }
        }

        /// <summary>
        /// Aimed triple stream: for each of lnNumBullets steps, three shots at the aim angle and
        /// ±2°, starting 25 px out along the aim, with speed starting at lTopBulletSpeed - 1 and
        /// falling by 1 to a floor of 2. Without a target it aims along the last
        /// AltWeaponFacing[4].
        /// </summary>
        public void DispersingTwinBarrelShot(int lnNumBullets, float lTopBulletSpeed)
        {
            AcquireTarget();

            // maAngles[1] ends up in degrees, overwriting any earlier value such as
            // SpawnCarrierBoss's -80.
            maAngles[1] = VectorToAngle(AltWeaponFacing[4]);
            maAngles[1] = MathHelper.ToDegrees(maAngles[1]);

            Vector2 lWepSpawn = mPosition;
            lWepSpawn += AltWeaponFacing[4] * 25;

            {
                ProjectileObj lNewProjectile;
                int a = lnNumBullets;
                while (a > 0)
                {
                    lTopBulletSpeed--;
                    if (lTopBulletSpeed < 2)
                    {
                        lTopBulletSpeed = 2;
                    }
                    lNewProjectile = ProjectileObjManager.DoProjectile(eProjectileSprite.redanim4, lWepSpawn, AngleToVector(MathHelper.ToRadians(maAngles[1])),
                            lTopBulletSpeed, 5, Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, -1);

                    lNewProjectile.mbHasAdditiveGlow = true;
                    lNewProjectile.mrAdditiveGlowScale = 1.0f;
                    lNewProjectile.mcRed = (int)(80);
                    lNewProjectile.mcGreen = (int)(220);
                    lNewProjectile.mcBlue = (int)(255);

                    lNewProjectile = ProjectileObjManager.DoProjectile(eProjectileSprite.redanim4, lWepSpawn, AngleToVector(MathHelper.ToRadians(maAngles[1] - 2)),
                            lTopBulletSpeed, 5, Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, -1);

                    lNewProjectile.mbHasAdditiveGlow = true;
                    lNewProjectile.mrAdditiveGlowScale = 2.0f;
                    lNewProjectile.mcRed = (int)(80);
                    lNewProjectile.mcGreen = (int)(220);
                    lNewProjectile.mcBlue = (int)(255);

                    lNewProjectile = ProjectileObjManager.DoProjectile(eProjectileSprite.redanim4, lWepSpawn, AngleToVector(MathHelper.ToRadians(maAngles[1] + 2)),
                            lTopBulletSpeed, 5, Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, -1);

                    lNewProjectile.mbHasAdditiveGlow = true;
                    lNewProjectile.mrAdditiveGlowScale = 2.0f;
                    lNewProjectile.mcRed = (int)(80);
                    lNewProjectile.mcGreen = (int)(220);
                    lNewProjectile.mcBlue = (int)(255);

                    a--;
                }
            }
        }

        /// <summary>
        /// Like ClusterShot but aims at tgtPos plus lnCurl instead of at the player; it still
        /// returns without firing when there is no target.
        /// </summary>
        public void CurlingClusterShot(Vector2 tgtPos, EnemyObj lWeldedEnemy, int lnMaxAttacks, int lnNumBullets, float lrBaseSpeed, float lrShotSpread, eProjectileBehaviour lBehave, eProjectileSprite lSprite, bool lbDarkCore, Vector2 lnCurl)
        {
            float lrTgtAng = 0;
            Vector2 lTgtVec = Vector2.Zero;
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
            lTgtPos = tgtPos;
            // The world's horizontal offset is taken off the aim point, as in ClusterShot.
            lTgtPos.X -= World.mrHorizontalOffset;

            lTgtPos += lnCurl;

            lTgtVec = Vector2.Normalize(lTgtPos - lWeldedEnemy.mPosition);
            lrTgtAng = MathHelper.ToDegrees(VectorToAngle(lTgtVec));
            lWeldedEnemy.mFireManager.SingleArcLine(lWeldedEnemy.mPosition, lrTgtAng, lrShotSpread, lnNumBullets, lrBaseSpeed, lBehave, true, lSprite, lbDarkCore);
        }

        /// <summary>
        /// Aims a SingleArcLine from the part at the target ship's position shifted left by
        /// World.mrHorizontalOffset; with no target, or a null ship at that index, nothing fires.
        /// </summary>
        public void ClusterShot(EnemyObj lWeldedEnemy, int lnMaxAttacks, int lnNumBullets, float lrBaseSpeed, float lrShotSpread, eProjectileBehaviour lBehave, eProjectileSprite lSprite, bool lbDarkCore)
        {
            float lrTgtAng = 0;
            Vector2 lTgtVec = Vector2.Zero;
            Vector2 lTgtPos = Vector2.Zero;

            // Assigning the result back leaves Target unchanged, since AcquireTarget returns the
            // value it stored.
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

            lTgtVec = Vector2.Normalize(lTgtPos - lWeldedEnemy.mPosition);
            lrTgtAng = MathHelper.ToDegrees(VectorToAngle(lTgtVec));
            lWeldedEnemy.mFireManager.SingleArcLine(lWeldedEnemy.mPosition, lrTgtAng, lrShotSpread, lnNumBullets, lrBaseSpeed, lBehave, true, lSprite, lbDarkCore);
        }

        /// <summary>
        /// Fires lNumBullets + 1 shots 0.34 rad (about 19.5°) apart: with θ the angle of
        /// mDirection, the first goes at -(θ - π/2) and each next one 0.34 rad further. Speed drops
        /// 0.1 after every 18 shots, which is just short of a full turn (6.12 rad).
        /// </summary>
        public void CircleFire(int lNumBullets, eProjectileSprite lProjectileSheet, eHitBoxName lHitBox, float lBulletSpeed)
        {
            float baseAngle = VectorToAngle(mDirection) - MathHelper.PiOver2 + .34f;
            int randomizer = 0;
            ProjectileObj newBullet;
            for (int i = 0; i <= lNumBullets; i++)
            {
                baseAngle -= .34f;
                newBullet = ProjectileObjManager.DoProjectile(lProjectileSheet, mPosition,
                                                    AngleToVector(-baseAngle), lBulletSpeed, 25,
                                                    Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL,
                                                    0, lHitBox, -1);
                newBullet.mcBlue = 50;
                newBullet.mcRed = 192;
                newBullet.mcGreen = 0;
                newBullet.mbHasAdditiveGlow = false;
                newBullet.mrAdditiveGlowScale = 0;

                randomizer++;
                if (randomizer >= 18)
                {
                    lBulletSpeed -= .1f;
                    randomizer = 0;
                }
            }
        }

        /// <summary>
        /// Per-frame update of the level boss, on the model of SubBossObj.UpdateEntireBoss: death
        /// sequence, the boss type's enrage, movement and attacks, the welded parts, and the hits
        /// of player shots inside the body's hit zone.
        /// </summary>
        public void UpdateEntireBoss(float lrStep)
        {
            // Game over freezes the boss before NumUpdates counts the call.
            if (LevelManager.mbGameOver)
            {
                return;
            }

            NumUpdates++;
            if (mbBossActive == false)
            {
                return;
            }
            // Death runs on real time: explosions for 1.5 s with every ship kept invincible, then
            // StartBossDying completes the level.
            if (mHealth <= 0)
            {
                mrBossDeathTimer += Game1.trueTimeStep;
                if (mrBossDeathTimer < 1.5f)
                {
                    HandleDeathSequence();
                    for (int i = 0; i < Player.Players.Length; i++)
                    {
                        if (Player.Players[i].Ship != null)
                        {
                            // SetInvincible(1) is reapplied to every existing ship on each update
                            // of the sequence.
                            Player.Players[i].Ship.SetInvincible(1);
                        }
                    }
                }
                else
                {
                    StartBossDying();
                    return;
                }
            }

            // Also reached during the death sequence, so the sprite, movement and attacks keep
            // running until StartBossDying.
            mBossSprite.Update(lrStep);
            HandleTimers(lrStep);
            // A form change inside ProcessBossType sets the attack timer to -2 after HandleTimers
            // has run, so the attack routine later in the same call already skips.
            ProcessBossType(mBossType, lrStep);
            // Parts follow the body only after it has moved this frame.
            UpdateSubParts();
            SetCoolDowns();
            SetHealthRect();
            // Contact damage uses the parts' hitboxes; player shots against the body use mMagicBox
            // below.
            CheckPlayerCollisions();

            // The hit zone is 0.9 of the tile's width and a quarter of its height, centred on
            // mPosition; e.g. a 256 × 256 tile gives 230 × 64 with its top-left at mPosition minus
            // (115, 32).
            mMagicBox = new Rectangle((int)mPosition.X, (int)mPosition.Y, mBossSpriteSheet.TileWidth, mBossSpriteSheet.TileHeight);
            mMagicBox.Height /= 4;
            mMagicBox.Width = (int)((float)mMagicBox.Width * 0.9f);
            mMagicBox.X -= (mMagicBox.Width / 2);
            mMagicBox.Y -= (mMagicBox.Height / 2);

            Vector2 lPosition = Vector2.Zero;
            for (int i = 0; i < ProjectileObjManager.ActivePlayer.Count; i++)
            {
                // Null and asleep player projectiles are skipped.
                if (ProjectileObjManager.ActivePlayer[i] == null || ProjectileObjManager.ActivePlayer[i].Asleep)
                {
                    continue;
                }
                lPosition = ProjectileObjManager.ActivePlayer[i].Position;
                if (mMagicBox.Contains((int)lPosition.X, (int)lPosition.Y))
                {
                    // Damage goes through NotifyChildDamage, so the intro, pause and LASTBOSS
                    // rules apply, while the shot explodes even when its damage is ignored.
                    NotifyChildDamage(ProjectileObjManager.ActivePlayer[i].Damage);
                    ProjectileObjManager.ActivePlayer[i].Explode(false);
                }
            }
        }

        /// <summary>
        /// Advances to the next form each time health falls a full mnBossEnrageAmount below the
        /// last rage point, up to lnMaxForm. Attack counters restart, lasers go off, and the attack
        /// timer is set back so the boss pauses (and ignores damage) for two seconds.
        /// </summary>
        private bool EnrageToNextForm(int lnMaxForm)
        {
            if (mnBossForm >= lnMaxForm || mHealth <= 0)
            {
                return false;
            }
            // E.g. 30000 health with a 7500 step changes form at 22500 or below. A single drop
            // from 30000 to 10000 changes only one form: the baseline becomes 10000 and the next
            // change needs 2500 or below.
            if (mHealth > (mnLastHealthBeforeRage - mnBossEnrageAmount))
            {
                return false;
            }
            mnLastHealthBeforeRage = mHealth;
            mbEnraged = true;
            mnBossForm++;
            mnNumAttacks = 0;
            mnAttackCycle = 0;
            mnGenericTimer = 0;
            mbVectorLocked = false;
            mbLasersLocked = false;
            // Every part's laser stops and its maLaserAngles slot returns to 90, so the array
            // needs a slot per part.
            for (int a = 0; a < maWeldedEnemies.Count; a++)
            {
                maWeldedEnemies[a].mbLaserOn = false;
                maWeldedEnemies[a].mMaxBeamLength = 0;
                maLaserAngles[a] = 90;
            }
            mrBossAttackTimer = -2f;
            return true;
        }

        /// <summary>
        /// Carrier and PIETERJET stop at form 1.
        /// </summary>
        private void CARRIERBOSS_HandleEnraged(float lrStep)
        {
            EnrageToNextForm(1);
        }

        /// <summary>
        /// The tank stops at form 1; its first form change plays an explosion sound once per spawn.
        /// </summary>
        private void TANKBOSS_HandleEnraged(float lrStep)
        {
            if (EnrageToNextForm(1) && !mbSFX_TANK_DamageSustainedPlayed)
            {
                AudioManager.PlaySound(SoundType.Explosion);
                mbSFX_TANK_DamageSustainedPlayed = true;
            }
        }

        /// <summary>
        /// The tentacle boss stops at form 1.
        /// </summary>
        private void TENTACLES_HandleEnraged(float lrStep)
        {
            EnrageToNextForm(1);
        }

        /// <summary>
        /// LASTBOSS goes through forms 0 to 3, one per step of health loss.
        /// </summary>
        private void VALERIA_HandleEnraged(float lrStep)
        {
            EnrageToNextForm(3);
        }

        /// <summary>
        /// Aimed three-way bursts from the two cockpit raisers at the sides.
        /// </summary>
        private void CARRIERBOSS_SideGuns()
        {
            // ClusterShot reacquires the target on each call; CARRIERBOSS_Form1 only calls this
            // while a target is held.
            ClusterShot(maWeldedEnemies[7], 100, 3, 6f, 20f, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false);
            ClusterShot(maWeldedEnemies[8], 100, 3, 6f, 20f, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false);
        }

        /// <summary>
        /// A ring of 24 bullets from the core every 20 ticks, each ring turned 7.5° from the last.
        /// Cycle 0 resets the counter and angle it uses.
        /// </summary>
        private void Carrier_DDP_Boss1_Circles()
        {
            // Shares slot 4 with Carrier_RotatingCircle. Called every tick in cycle 1, it fires on
            // every 20th; each ring has 15° spacing and is shifted 7.5°, so consecutive rings
            // interleave.
            mnGenericIntArray[4]++;
            if (mnGenericIntArray[4] < 20)
            {
                return;
            }
            mnGenericIntArray[4] = 0;
            maAngles[3] += 7.5f;
            for (int a = 0; a < 24; a++)
            {
                maWeldedEnemies[0].mFireManager.SingleBullet(maWeldedEnemies[0].mPosition, Utility.AngleToVector(MathHelper.ToRadians(maAngles[3] + (a * 15))), 5f, eProjectileBehaviour.NORMAL, eProjectileSprite.bluecircleanim1, false, 0f);
            }
        }

        /// <summary>
        /// Straight-down columns from the six wing and shoulder guns.
        /// </summary>
        private void CARRIERBOSS_BarrierGuns()
        {
            for (int a = 1; a <= 6; a++)
            {
                maWeldedEnemies[a].mFireManager.SingleBullet(maWeldedEnemies[a].mPosition, new Vector2(0, 1), 8f, eProjectileBehaviour.NORMAL, eProjectileSprite.redskinny1, false, 0f);
            }
        }

        /// <summary>
        /// Bursts of eight aimed shots from the two lower guns, then a 12-tick pause.
        /// </summary>
        private void PIETER_AIMED_GATTLING()
        {
            // PIETER_COUNTER 1 to 8 fire one shot per tick from parts 1 and 5, with the sound on
            // 1; 9 resets it and sets a 12-tick pause, so each burst of eight is followed by 13
            // quiet ticks.
            if (Target == -1)
            {
                return;
            }
            if (PIETER_PAUSE > 0)
            {
                PIETER_PAUSE--;
                return;
            }
            PIETER_COUNTER++;
            if (PIETER_COUNTER > 8)
            {
                PIETER_COUNTER = 0;
                PIETER_PAUSE = 12;
                return;
            }
            if (PIETER_COUNTER == 1)
            {
                AudioManager.PlaySound(SoundType.Gattling);
            }
            Vector2 lTgtPos = PlayerShip.PlayerShips[Target].Position;
            for (int a = 1; a <= 5; a += 4)
            {
                Vector2 lvDir = lTgtPos - maWeldedEnemies[a].mPosition;
                // Skips a part whose offset to the target is zero, since normalizing a zero vector
                // gives no direction.
                if (lvDir == Vector2.Zero)
                {
                    continue;
                }
                maWeldedEnemies[a].mFireManager.SingleBullet(maWeldedEnemies[a].mPosition, Vector2.Normalize(lvDir), 9f, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false, 0f);
            }
        }

        /// <summary>
        /// A wide downward arc every 10 ticks from the nose, its centre stepping 5° per volley;
        /// after five volleys the step direction flips.
        /// </summary>
        private void PIETER_BARRIER_WALL()
        {
            // Volleys fire on every 10th call. Their centres step 85, 80, 75, 70, then the flip
            // gives 90, 95, 100, 105, 110, then 90, 85 and so on.
            mnPieterBarrierDelay++;
            if (mnPieterBarrierDelay < 10)
            {
                return;
            }
            mnPieterBarrierDelay = 0;
            mnPieterShotCycles++;
            if (mnPieterShotCycles > 4)
            {
                mnPieterShotCycles = 0;
                mbPieter_Inverted = !mbPieter_Inverted;
            }
            float lrStepAng = mbPieter_Inverted ? 5f : -5f;
            maWeldedEnemies[0].mFireManager.SingleArcLine(maWeldedEnemies[0].mPosition, 90f + (lrStepAng * mnPieterShotCycles), 150f, 14, 4f, eProjectileBehaviour.NORMAL, true, eProjectileSprite.bluecircleanim1, false);
        }

        /// <summary>
        /// Two slow spinning streams from the outer wing guns, turning in opposite directions.
        /// </summary>
        private void PieterBarrageSlow()
        {
            // Each stream turns 6° per call, a full turn every 60 calls; PIETER_FORM2 calls this
            // every second tick.
            leftBarrage += 6f;
            rightBarrage -= 6f;
            if (leftBarrage > 360f)
            {
                leftBarrage -= 360f;
            }
            if (rightBarrage < 0f)
            {
                rightBarrage += 360f;
            }
            maWeldedEnemies[3].mFireManager.SingleBullet(maWeldedEnemies[3].mPosition, Utility.AngleToVector(MathHelper.ToRadians(leftBarrage)), 3f, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim1, false, 0f);
            maWeldedEnemies[7].mFireManager.SingleBullet(maWeldedEnemies[7].mPosition, Utility.AngleToVector(MathHelper.ToRadians(rightBarrage)), 3f, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim1, false, 0f);
        }

        /// <summary>
        /// Ten aimed five-way volleys from one trailer, a ten-tick rest, then the other trailer.
        /// </summary>
        private void TankBarrage()
        {
            // Counter values 1 to 10 fire and 11 to 20 rest; 21 wraps to 0, bumps the volley count
            // and fires too, so after the first run each trailer fires 11 volleys. Part 9 fires on
            // even counts, part 10 on odd.
            TANK_BARRAGE_SHOT_COUNTER++;
            if (TANK_BARRAGE_SHOT_COUNTER > 20)
            {
                TANK_BARRAGE_SHOT_COUNTER = 0;
                TANK_BARRAGE_COUNT++;
            }
            if (TANK_BARRAGE_SHOT_COUNTER > 10)
            {
                return;
            }
            if (!mbSFX_TANK_BulletBarragePlayed)
            {
                AudioManager.PlaySound(SoundType.Gattling);
                mbSFX_TANK_BulletBarragePlayed = true;
            }
            ClusterShot(maWeldedEnemies[9 + (TANK_BARRAGE_COUNT % 2)], 100, 5, 6f, 40f, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false);
        }

        /// <summary>
        /// Expert second form: the face guns with a barrage on top every second tick.
        /// </summary>
        private void TANK_Form2()
        {
            // The barrage here ignores TANK_Form4's rest calls and fires on every second tick with
            // a target.
            TANK_Form4();
            if (Target != -1 && mnNumAttacks % 2 == 0)
            {
                TankBarrage();
            }
        }

        /// <summary>
        /// Calls TANK_LASER_TRACKING; TANK_Form1 and TANK_Form3 use it while a target is held.
        /// </summary>
        private void TANK_Process_Beam_Pattern1()
        {
            TANK_LASER_TRACKING();
        }

        /// <summary>
        /// Every 10th tick of its phase: aimed spreads from the two outer trailers and fans
        /// straight down from the three rear guns.
        /// </summary>
        private void TANK_Rearguns_Pattern1()
        {
            // TANK_Form1 calls this on every call from 700 to 1299, and it fires when the counter
            // is a multiple of 10: 60 volleys.
            if (tankForm1Counter % 10 != 0)
            {
                return;
            }
            if (Target != -1)
            {
                ClusterShot(maWeldedEnemies[9], 100, 3, 5f, 30f, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false);
                ClusterShot(maWeldedEnemies[10], 100, 3, 5f, 30f, eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, false);
            }
            // The rear guns fire even without a target; the aimed trailers only with one.
            for (int a = 11; a <= 13; a++)
            {
                maWeldedEnemies[a].mFireManager.SingleArcLine(maWeldedEnemies[a].mPosition, 90f, 60f, 5, 4f, eProjectileBehaviour.NORMAL, true, eProjectileSprite.redanim1, false);
            }
        }

        /// <summary>
        /// Aimed five-way spreads at speed 7 from parts 7 and 8, used for the first 50 ticks of a
        /// TANK_Form4 round.
        /// </summary>
        private void TANK_Faceguns_Pattern1()
        {
            ClusterShot(maWeldedEnemies[7], 100, 5, 7f, 50f, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false);
            ClusterShot(maWeldedEnemies[8], 100, 5, 7f, 50f, eProjectileBehaviour.NORMAL, eProjectileSprite.redanim1, false);
        }

        /// <summary>
        /// Six-armed spirals from the two mid guns, turning in opposite directions, with the
        /// bullet colour alternating each volley.
        /// </summary>
        private void TANK_Faceguns_PatternOriginal()
        {
            // 12° per volley, 30 volleys per full turn; the second gun negates the angle so the
            // two spirals turn opposite ways.
            mrTankSpiralAngle += 12f;
            mnTankBulletColor++;
            eProjectileSprite lSprite = (mnTankBulletColor % 2 == 0) ? eProjectileSprite.redanim1 : eProjectileSprite.bluecircleanim1;
            for (int a = 0; a < 6; a++)
            {
                maWeldedEnemies[5].mFireManager.SingleBullet(maWeldedEnemies[5].mPosition, Utility.AngleToVector(MathHelper.ToRadians(mrTankSpiralAngle + (a * 60))), 5f, eProjectileBehaviour.NORMAL, lSprite, false, 0f);
                maWeldedEnemies[6].mFireManager.SingleBullet(maWeldedEnemies[6].mPosition, Utility.AngleToVector(MathHelper.ToRadians(-(mrTankSpiralAngle + (a * 60)))), 5f, eProjectileBehaviour.NORMAL, lSprite, false, 0f);
            }
        }

        /// <summary>
        /// A beam of four quick dark-cored shots from the part toward the locked player position.
        /// </summary>
        private void TANK_BEAM(Vector2 lvSrc, EnemyObj lPart)
        {
            // The four shots leave in one line at speeds 8, 9.5, 11 and 12.5, spreading into a
            // beam as they travel.
            Vector2 lvDir = mLockedVector - lvSrc;
            // No shot when the part sits exactly on the locked point.
            if (lvDir == Vector2.Zero)
            {
                return;
            }
            lvDir.Normalize();
            for (int a = 0; a < 4; a++)
            {
                lPart.mFireManager.SingleBullet(lvSrc, lvDir, 8f + (a * 1.5f), eProjectileBehaviour.NORMAL, eProjectileSprite.blueskinnyanim1, true, 0f);
            }
        }

        /// <summary>
        /// Expert later forms: counts its own attack ticks, sends aimed spreads from the four
        /// tentacle guns in turn, and a wide accelerating fan from the cockpit.
        /// </summary>
        private void TentacleAttacks_Unrefined()
        {
            // Gun index is 1 + tentacleGunTracker mod 4, so successive volleys every 12 ticks go
            // round parts 1 to 4; the cockpit's 21-bullet fan comes every 40 ticks.
            mnNumAttacks++;
            if (mnNumAttacks % 12 == 0)
            {
                tentacleGunTracker++;
                ClusterShot(maWeldedEnemies[1 + (tentacleGunTracker % 4)], 100, 9, 5f, 80f, eProjectileBehaviour.NORMAL, eProjectileSprite.pinksquidanim1, false);
            }
            if (mnNumAttacks % 40 == 0)
            {
                maWeldedEnemies[0].mFireManager.SingleArcLine(maWeldedEnemies[0].mPosition, 90f, 180f, 21, 3f, eProjectileBehaviour.ACCEL, true, eProjectileSprite.redanim1, false);
            }
        }

        /// <summary>
        /// Two three-way streams from the lower tentacles, swept left and right by
        /// mrTentacleSweeper, every sixth call.
        /// </summary>
        private void Tentacles_TankStyle()
        {
            // Shares tentacleGunTracker with TentacleAttacks_Unrefined.
            tentacleGunTracker++;
            if (tentacleGunTracker % 6 != 0)
            {
                return;
            }
            // Sweep angle in degrees, 40 to 140: the sine swings ±50 around straight down. E.g. a
            // phase of π/2 aims part 5 at 140 and part 6 at 40.
            float lrSweep = 90f + ((float)Math.Sin(mrTentacleSweeper) * 50f);
            maWeldedEnemies[5].mFireManager.SingleArcLine(maWeldedEnemies[5].mPosition, lrSweep, 20f, 3, 5f, eProjectileBehaviour.NORMAL, true, eProjectileSprite.redanim1, false);
            maWeldedEnemies[6].mFireManager.SingleArcLine(maWeldedEnemies[6].mPosition, 180f - lrSweep, 20f, 3, 5f, eProjectileBehaviour.NORMAL, true, eProjectileSprite.redanim1, false);
        }

        /// <summary>
        /// A tight aimed cluster of dark-cored blobs from the lower body.
        /// </summary>
        private void ValeriaDeathBall()
        {
            // Returns while Target is -1, so it never starts a fresh pick itself.
            if (Target == -1)
            {
                return;
            }
            ClusterShot(maWeldedEnemies[0], 100, 5, 6f, 30f, eProjectileBehaviour.NORMAL, eProjectileSprite.purpleblob1, true);
        }

        /// <summary>
        /// Eight-way rings from the two arms, turning 9° per volley, the second arm mirrored.
        /// </summary>
        private void ValeriaGraceAttack()
        {
            // Sixteen bullets per volley, 45° apart on each arm; part 2's angles are negated, so
            // its ring turns the opposite way.
            mrTempBaseAng += 9f;
            for (int a = 0; a < 8; a++)
            {
                maWeldedEnemies[1].mFireManager.SingleBullet(maWeldedEnemies[1].mPosition, Utility.AngleToVector(MathHelper.ToRadians(mrTempBaseAng + (a * 45))), 5f, eProjectileBehaviour.NORMAL, eProjectileSprite.greenanim1, false, 0f);
                maWeldedEnemies[2].mFireManager.SingleBullet(maWeldedEnemies[2].mPosition, Utility.AngleToVector(MathHelper.ToRadians(-(mrTempBaseAng + (a * 45)))), 5f, eProjectileBehaviour.NORMAL, eProjectileSprite.greenanim1, false, 0f);
            }
        }

        /// <summary>
        /// Form 1: four arms from the lower body, each turning on its own final angle and all
        /// together on ultimateCircleAngle, plus a death ball every 60 ticks.
        /// </summary>
        private void VALERIA_Ultimate_Attack(float lrStep)
        {
            if (!mbBossActive) return;
            if (!mbBossIntroDone) return;
            if (mrBossAttackTimer < 0) return;

            // Tick gate; see mrTimeStepThresh.
            mrTimeStepFix += lrStep * 60;
            if (mrTimeStepFix < mrTimeStepThresh) return;
            mrTimeStepFix = 0;

            AcquireTarget();
            mnNumAttacks++;
            ultimateCircleAngle += 3f;
            // Every fourth tick one shot per arm. From fresh state the first volley at tick 4 has
            // arms at 11, 101, 191 and 281° plus 12° of ultimateCircleAngle, giving 23, 113, 203
            // and 293°.
            if (mnNumAttacks % 4 == 0)
            {
                for (int a = 0; a < mrValFinalAngles.Length; a++)
                {
                    mrValFinalAngles[a] += 11f;
                    maWeldedEnemies[0].mFireManager.SingleBullet(maWeldedEnemies[0].mPosition, Utility.AngleToVector(MathHelper.ToRadians(mrValFinalAngles[a] + ultimateCircleAngle)), 5f, eProjectileBehaviour.NORMAL, eProjectileSprite.purpleblob1, false, 0f);
                }
            }
            if (mnNumAttacks % 60 == 0)
            {
                ValeriaDeathBall();
            }
        }

        /// <summary>
        /// Form 3: spinning four-way crosses from the two arms every third tick, mirrored, and
        /// a grace ring every 90 ticks.
        /// </summary>
        private void VALERIA_Inbachi_Attack(float lrStep)
        {
            if (!mbBossActive) return;
            if (!mbBossIntroDone) return;
            if (mrBossAttackTimer < 0) return;

            mrTimeStepFix += lrStep * 60;
            if (mrTimeStepFix < mrTimeStepThresh) return;
            mrTimeStepFix = 0;

            AcquireTarget();
            mnNumAttacks++;
            // maAngles[6] turns 5° per tick and volleys come every third tick, so the crosses
            // advance 15° between volleys.
            maAngles[6] += 5;
            if (mnNumAttacks % 3 == 0)
            {
                for (int a = 0; a < 4; a++)
                {
                    maWeldedEnemies[1].mFireManager.SingleBullet(maWeldedEnemies[1].mPosition, Utility.AngleToVector(MathHelper.ToRadians(maAngles[6] + (90 * a))), 12f, eProjectileBehaviour.NORMAL, eProjectileSprite.bluecircleanim1, false, 0f);
                    maWeldedEnemies[2].mFireManager.SingleBullet(maWeldedEnemies[2].mPosition, Utility.AngleToVector(MathHelper.ToRadians(-(maAngles[6] + (90 * a)))), 12f, eProjectileBehaviour.NORMAL, eProjectileSprite.bluecircleanim1, false, 0f);
                }
            }
            // At ticks 90, 180 and so on a grace ring adds 16 more bullets.
            if (mnNumAttacks % 90 == 0)
            {
                ValeriaGraceAttack();
            }
        }

        /// <summary>
        /// Draws the shield centred on the boss, turned by shieldRot and faded by shieldAlpha;
        /// lnScale scales it. Needs a batch already begun.
        /// </summary>
        private void DrawBossShield(SpriteBatch lSpriteBatch, int lnScale)
        {
            // Draws nothing when the first shield texture is null.
            Texture2D lTex = Config.BOSS_Valeria_Shield.Textures[0];
            if (lTex == null)
            {
                return;
            }
            // The origin at the texture's centre makes rotation spin the shield in place on
            // mPosition, and shieldAlpha enters through the Color's alpha.
            lSpriteBatch.Draw(lTex, mPosition, null, new Color(255, 255, 255, (int)shieldAlpha), shieldRot, new Vector2(lTex.Width / 2f, lTex.Height / 2f), (float)lnScale, SpriteEffects.None, 0f);
        }
    }
}
