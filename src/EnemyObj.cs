/*
 * Models one enemy in a shooter. Reset rewrites the per-spawn state. Each frame, Update advances
 * the timers and the damage flash, runs the routine that RunBehaviour picks from Behaviour, moves
 * the enemy by Direction times Velocity, aims any turret, refreshes the hitbox, tests player
 * collisions, runs the fire timer and removes the enemy once it leaves the screen. Hits arrive
 * through TakeDamage or ForceDamage, which adjust health, score and player meters and pass a kill
 * to Explode; Explode spawns effects and cash, then calls Die to put the object to sleep. Parent
 * and Children links, kept in step by SetParent, chain battleship turrets, dragon tails and train
 * cars, and welded boss parts forward their damage to a boss object. Lasers are built by NewLASER,
 * drawn by DrawLASER and narrowed by FADELaser.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Storage;

namespace Chronoblast
{
    public partial class EnemyObj
    {
        /// <summary>
        /// Position without the horizontal scroll offset. Draw, DrawSubmergedHack and UpdateHitBox
        /// add World.mrHorizontalOffset, and LineShot removes it from player positions before
        /// aiming.
        /// </summary>
        public Vector2 mPosition;
        /// <summary>
        /// Heading that Update multiplies by Velocity and the frame factor each frame. FacePoint
        /// and the hairpin routines renormalise it after steering.
        /// </summary>
        public Vector2 Direction;
        /// <summary>
        /// Heading that InvaderLogic switches to after a downward step of one sprite height. Reset
        /// zeroes it, and InvaderLogic supplies a rightward default when Direction is also zero.
        /// </summary>
        public Vector2 QueuedDirection;
        /// <summary>
        /// Copied from mPosition at the start of each Update, before any movement. CheckOffScreen
        /// reads its Y to decide when a battleship below the screen may finally be removed.
        /// </summary>
        public Vector2 mLastPosition;
        /// <summary>
        /// Offset from the boss position, applied by OrderBossUpdate to place a welded part.
        /// </summary>
        public Vector2 mWeldOffset;
        /// <summary>
        /// Only the sign of X is used: SwayLeftRightLogic moves right while it is positive and left
        /// while it is negative.
        /// </summary>
        public Vector2 HorzDirectionBob;
        /// <summary>
        /// Only the sign of Y is used: BobUpDownLogic moves down while it is positive and up while
        /// it is negative.
        /// </summary>
        public Vector2 VertDirectionBob;
        /// <summary>
        /// Unit vector toward the current target, written by AcquireTarget and LineShot.
        /// UpdateTurret eases the turret toward it, and it keeps its last value when there is no
        /// target.
        /// </summary>
        public Vector2 WeaponFacing;
        /// <summary>
        /// Far end of the beam, computed by NewLASER and used by DrawLASER for the body and the
        /// tip.
        /// </summary>
        public Vector2 mBeamTip;
        /// <summary>
        /// Hitbox width and height from HitboxManager, set in Reset. UpdateHitBox centres a
        /// rectangle of this size on mPosition.
        /// </summary>
        public Vector2 mHitBoxDimensions;
        public Vector2 mLockedVector;
        public Vector2 mOffsetPos;
        /// <summary>
        /// Copy of mPosition taken in Reset.
        /// </summary>
        public Vector2 mSpawnPos;
        /// <summary>
        /// Smoothed turret heading that UpdateTurret moves one tenth of the way toward WeaponFacing
        /// on each call.
        /// </summary>
        public Vector2 mTurretDirection;
        /// <summary>
        /// Scratch vector reused by LineShot and HairpinDownLogic for target points.
        /// </summary>
        public Vector2 taVector;
        /// <summary>
        /// Tint used by Draw. DrawSubmergedHack overwrites all four channels with mSubmergedAlpha
        /// while the enemy is submerged.
        /// </summary>
        public Color mDrawCol;

        public int bulletBreakerPowerupType = 1;
        public int bulletBreakerPowerTicker;
        public int ComplexNumAttacks;
        public int GapTrack;
        public int Alternater;
        /// <summary>
        /// Kill score chosen in TakeDamage. Explode shows it as a popup only when it is above zero,
        /// and Reset clears it.
        /// </summary>
        public int mnDecidedScore;
        public bool mb_EX_TYPE;
        /// <summary>
        /// Reseeded with the fixed seed 666 by every Reset, so any numbers drawn from it repeat in
        /// the same order for each spawn.
        /// </summary>
        private Random mRnd = null;
        /// <summary>
        /// Objects whose Parent is this one. SetParent keeps this list and the child's Parent in
        /// step, so change links only through SetParent.
        /// </summary>
        public List<EnemyObj> Children = new List<EnemyObj>();
        public EnemyObj Parent = null;
        /// <summary>
        /// Weight class that Classify sets from the sprite sheet. TakeDamage replaces the damage
        /// amount for heavy enemies.
        /// </summary>
        public eEnemyClass mClass;
        public bool mbIsBattleship = false;
        public int mnAliveChildren = 0;
        public int mnBattleShipSpawner;
        /// <summary>
        /// Distance a dragon tail segment keeps behind its parent, set by SpawnDragonTail. Update
        /// pulls the segment in only when it drifts farther than this.
        /// </summary>
        private float tailSeg = 0f;
        public float mrDDP_LaserPushBackTimer = 0f;
        public float mrDDP_LaserPushBackAmount = 0.25f;
        public float mrClusterBombTimer;
        public float mrScoreAlpha = 1f;
        public float mrDeathTimer;
        public float deflectRot = 0f;
        public float deflectScale = 1f;
        /// <summary>
        /// Spiral size rank: SpiralFire fires 1 + 2 * mnRank bullets per call.
        /// </summary>
        public int mnRank;
        public int mnBulletBreakerUpdates = 0;
        public bool mbISBRIDGE;
        public bool mbISONBRIDGE;

        /// <summary>
        /// Source and destination rectangles, rebuilt by every DrawLASER call.
        /// </summary>
        Rectangle mRect_LaserSrc = new Rectangle(0, 0, 0, 0);
        Rectangle mRect_LaserDest = new Rectangle(0, 0, 0, 0);

        //logic for defending sections, block and enemy next to it
        public bool mbSpawnedByScenery = false;
        public int ScenerySpawnedDistTrack = 0;

        public int mnBattleShipTimer = 0;
        /// <summary>
        /// All three managers are created once in the constructor with this enemy as owner. Die and
        /// ForceDie end mFireManager's attack sequence and reset mChronoFireManager; RunFireTimer
        /// drives mNewFireManager.
        /// </summary>
        public FirePatternManager mFireManager;
        public NewFireManager mNewFireManager; //latest fire manager, used by nearly all enemies
        public ChronoFireManager mChronoFireManager;
        /// <summary>
        /// Cash dropped by Explode. Reset derives it from Health before the tough-popcorn and
        /// double-health adjustments.
        /// </summary>
        public int mnCashWorth;
        public bool HitByPlayer;
        /// <summary>
        /// Set by Explode. While it is set, TakeDamage, ForceDamage, CheckPlayerCollisions and a
        /// second Explode do nothing, except that welded boss parts still forward their damage.
        /// </summary>
        public bool mbDying;
        public bool mbRefreshAttack;
        public PlayerIndex HitByPlayerIndex;

        /// <summary>
        /// When set, UpdateTurret snaps the turret to one of eight directions and writes that angle
        /// into spriteRot, which Draw then uses for the turret.
        /// </summary>
        public bool mb8dirTurret;
        /// <summary>
        /// When false, the enemy skips player collision tests unless it is a welded boss part.
        /// </summary>
        public bool mbCanCollide = true;
        /// <summary>
        /// Ground enemies also move with World.mScrollSpeed in Update. In RunFireTimer they hold
        /// fire while any live ship is within 100 pixels, unless they use the bat body sheet.
        /// </summary>
        public bool mbGroundBased = false;
        /// <summary>
        /// Buildings can be hit while above the top of the screen, and they never run the fire
        /// timer.
        /// </summary>
        public bool mbIsBuilding = false;
        public bool mbGroundBGLayer = false;
        public bool mbGroundFGLayer = false;
        /// <summary>
        /// When set, Update calls SpawnTanks every frame.
        /// </summary>
        public bool mbSpawnTanks = false;
        /// <summary>
        /// Frames until the next tank; Reset sets it to 90.
        /// </summary>
        public int mnTankSpawnTicker;
        public int mnTanksSpawned;
        public float mrSpinnerAngle = 45f;
        /// <summary>
        /// Seconds since the last Reset, advanced by Update. TakeDamage ignores hits for the first
        /// 0.25 seconds, and DropInLogic leaves once this exceeds mrDropInTimer.
        /// </summary>
        public float mrActivityTimer = 0f;
        /// <summary>
        /// Seconds that DropInLogic keeps the enemy in play; Reset sets it to 5.
        /// </summary>
        public float mrDropInTimer;
        /// <summary>
        /// When set, Update recomputes spriteRot from Direction every frame. MakeTrainHead sets it.
        /// </summary>
        public bool mbTrainHeadRot;
        public bool Organic;
        public bool mbBulletBreaker;
        public bool mbSubBoss;
        public float mrBulletBreakTimer;
        public bool mbBeamStopper;
        public bool mbReadyToHome;
        public int AttackCounts;
        /// <summary>
        /// Requests a spriteRot refresh from Direction; Update clears it after applying the
        /// refresh.
        /// </summary>
        public bool mbDirtyDirection;
        /// <summary>
        /// Distance counter. InvaderLogic uses it for the current downward step, and the hairpin
        /// routines use it for the straight run before the turn, even when that run is horizontal.
        /// </summary>
        public float VertDistTravelled;
        public float VertDistanceBob;
        public float HorzDistanceBob;
        /// <summary>
        /// Spawn coordinates captured by Reset. The bounce and gunship routines reuse StartYLine as
        /// the line they settle on.
        /// </summary>
        public float StartXLine;
        public float StartYLine;
        /// <summary>
        /// Reset sets both stop lines to -1, except that invaders get a StopYLine ten sprite
        /// heights below their start.
        /// </summary>
        public float StopXLine;
        public float StopYLine;
        /// <summary>
        /// Counter in sixtieths of a second, used by GunshipLogicNonpersist.
        /// </summary>
        public float mGenericTimer;
        public bool StartHairPin;
        /// <summary>
        /// Set once a hairpin turn passes its midpoint, which swaps the turn target to the mirrored
        /// side.
        /// </summary>
        public bool HalfwayHairPin;
        /// <summary>
        /// Set near the end of a hairpin. After that, the heading component that would turn the
        /// enemy back is clamped to zero.
        /// </summary>
        public bool IsLeavingPlay;
        /// <summary>
        /// While set, InvaderLogic keeps stepping downward; it is cleared when the step completes.
        /// </summary>
        public bool InvaderWallNotify;
        public bool mbNotifyBossFire;

        /// <summary>
        /// Selects the routine that RunBehaviour runs, plus several special cases in Update, in
        /// damage handling and in the off-screen checks.
        /// </summary>
        public eEnemyBehaviour Behaviour;
        public Sprite Sprite;
        /// <summary>
        /// Optional overlay drawn with the same position, rotation and tint as Sprite.
        /// </summary>
        public Sprite FGSprite;

        //laser variables
        public bool mbReadyToAttack;
        /// <summary>
        /// DrawLASER still draws while this is off, as long as the beam has width left to fade.
        /// </summary>
        public bool mbLaserOn;
        /// <summary>
        /// Axis-aligned bounds of the beam, padded by half its width. NewLASER uses it as a quick
        /// test before the exact distance check, and FADELaser clears it at zero width.
        /// </summary>
        public Rectangle mBeamHitBox;
        /// <summary>
        /// Picks the dark laser textures and enables the non-additive draw pass in DrawLASER.
        /// </summary>
        public bool mbDarkCore;
        /// <summary>
        /// Full beam width in pixels. NewLASER caps mrBeamWidth at this value, and DrawLASER scales
        /// the tip by the ratio of the two.
        /// </summary>
        public int mnBeamWidth = 32;
        /// <summary>
        /// Current beam width, grown by NewLASER and shrunk by FADELaser.
        /// </summary>
        public float mrBeamWidth = 0;
        /// <summary>
        /// Width change per step; Reset sets it to 16.
        /// </summary>
        public float mrBeamIncrement = 8f;
        /// <summary>
        /// Beam length in whole pixels, from mPosition to the first screen edge.
        /// </summary>
        public int mMaxBeamLength;
        public float mrLaserTimer;
        public float mrLaserCutOffTimer = 3f; //how long a laser can keep firing
        public float mrLaserResetTimer = 4f; //how long a laser will rest for if it fires too long
        public bool mbBigLaser;
        /// <summary>
        /// For each player, half the larger side of the ship's hitbox. The beam hit test adds it to
        /// the beam's half width.
        /// </summary>
        public float[] mrKnownShipShieldRadius = new float[2];
        /// <summary>
        /// Copy of the ship hitbox being tested in NewLASER.
        /// </summary>
        public Rectangle mPlayerLaserBox = new Rectangle(0, 0, 0, 0);
        //standard attack control
        public int mnAttackCycle;
        /// <summary>
        /// Scratch counters. DispersingSpiralFire uses slot 0 as its burst clock, and Reset zeroes
        /// all ten.
        /// </summary>
        public int[] mnGenericCounter = new int[10];
        /// <summary>
        /// Scratch angles in degrees. Slot 0 holds the spiral heading advanced by SpiralFire and
        /// DispersingSpiralFire.
        /// </summary>
        public float[] maAngles = new float[10];
        public Sprite TurretSprite;
        /// <summary>
        /// Turret sprite rotation in radians, a quarter turn past the atan2 angle of
        /// mTurretDirection.
        /// </summary>
        public float mrTurretRotation;
        /// <summary>
        /// Set by Reset when a turret sheet is supplied; it gates turret updating and drawing.
        /// </summary>
        public bool mbHasTurret;
        public bool mbDirtyTurret;
        public float mrTurretTurnSpeed = 0.25f;

        //subboss variables
        public float mrSubBossGridSize = 64f; //64x64 block checks
        /// <summary>
        /// Collision grid size in 64-pixel cells, recomputed by GetCollGridDimensions on every
        /// hitbox update.
        /// </summary>
        public int mnSubBossGridRows = 4;
        public int mnSubBossGridCols = 4;

        //battleship subdescendant variables
        public float mrCircleShooterModifier = 0f;

        /// <summary>
        /// Kills happen when health falls to zero or below. Welded boss parts keep their health
        /// unchanged and forward damage instead.
        /// </summary>
        public float Health;
        public float mLastHealth;
        /// <summary>
        /// Speed in pixels per 60 Hz frame; Update multiplies it by Game1.timeStep * 60. The bounce
        /// and non-persistent gunship routines let it go negative, which moves the enemy against
        /// Direction.
        /// </summary>
        public float Velocity;
        /// <summary>
        /// Inactive flag: Update and Draw return at once, and Die sets it.
        /// </summary>
        public bool Asleep;
        public int mnGridX;
        public int mnGridY;
        /// <summary>
        /// Extra firing directions, filled by the spiral attacks.
        /// </summary>
        public Vector2[] AltWeaponFacing = new Vector2[10];
        public float FireInterval;
        /// <summary>
        /// Seconds of damage flash left. Draw tints the enemy red while this is above zero, and
        /// HandleDamageFX counts it down.
        /// </summary>
        public float DmgEffectTimer;
        /// <summary>
        /// Index into PlayerShip.PlayerShips, or -1 for no target.
        /// </summary>
        public int Target;
        /// <summary>
        /// Drawn rotation in radians. Update sets it to the Direction angle minus a quarter turn.
        /// </summary>
        public float spriteRot;
        /// <summary>
        /// HomerLogic homes on the player while this is below 250, then flies off.
        /// </summary>
        public float mrDistanceHomed;
        public eHitBoxName mHitBoxName;
        /// <summary>
        /// Offset from the parent battleship; Update adds it to the parent's position each frame.
        /// </summary>
        public Vector2 mBattleShipOffset = Vector2.Zero;
        /// <summary>
        /// Screen-space hitbox that includes the horizontal scroll offset, rebuilt by UpdateHitBox.
        /// </summary>
        public Rectangle Hitbox;
        /// <summary>
        /// Boss that receives damage for welded parts; mSubBossParent takes that role when
        /// mbSubBoss is set. Update kills the part once its boss is missing or inactive.
        /// </summary>
        public BossObj mBossParent;
        public SubBossObj mSubBossParent;

        float taFloat;

        //attack control variables
        public eShotTypeRelease mShotTypeRelease;
        /// <summary>
        /// Accumulates Game1.trueTimeStep on each hit. Once it passes 0.05, TakeDamage runs its
        /// close-range cash check and clears it.
        /// </summary>
        public float mrShaveTimer;
        /// <summary>
        /// Tag passed to every projectile this enemy creates.
        /// </summary>
        public int mnEnemyIndexTag;
        public eSpawnSide mSpawnSide;
        /// <summary>
        /// Number of explosion particles Explode spawns. Reset sets it to 2, and battleship turrets
        /// use 1.
        /// </summary>
        public int mnNumExplosions = 2;
        public float mrExplosionTimer;
        public float mrSuicideBulletBaseAngle;
        /// <summary>
        /// Reset clears both forced-angle fields; SpawnBattleShip sets its turrets to -90 degrees.
        /// </summary>
        public bool mbForcedAngle;
        public float mrForcedAngle;
        /// <summary>
        /// Seconds left on the damage meter; every TakeDamage call restarts it at 0.5.
        /// </summary>
        public float mrDamageMeterTimeout = 0f;
        /// <summary>
        /// Health after Reset's tough-popcorn and double-health adjustments.
        /// </summary>
        public float mrBaseHealth;
        float mnHealthPercent;
        float mrPixelPercent;
        Rectangle mHealthBar = new Rectangle(0, 0, 0, 0);

        //submarine lurking variables
        public bool mbSubmerged = false;
        /// <summary>
        /// Grey level and alpha used while submerged. Reset sets it to 10, replacing this initial
        /// value.
        /// </summary>
        public byte mSubmergedAlpha = 90;
        public float mrFrothTimer = 1f;

        public bool mbAlternateType = false; //used as a generic setting

        public float mrEightAngle = 0f; //the angle after it's changed 8 directions
        public bool mbIsEightDirectional = false;

        private bool mbIsBoss = false;

        //mage weapon special counter
        public bool[] mbTaggedByMage = new bool[2];
        /// <summary>
        /// Seconds each player's tag has lasted, kept by UpdateMageTags.
        /// </summary>
        public float[] mrMageTagtimer = new float[2];

        public float Chronoblast_TimeRemainingToFire;
        public float Chronoblast_FireInterval;

        /// <summary>
        /// Seconds until RunFireTimer starts the fire manager. Reset sets it to FireInterval.
        /// </summary>
        public float TimeRemainingToFire;
        public float ChronoBlastSuicideBulletTimer;
        public int ChronoBlastSuicideCounts;
        private bool FireTimerRunning;
        /// <summary>
        /// Shots counted by LineShot, which stops once this reaches twice the requested count.
        /// SpiralFire sets it to 0 and DispersingSpiralFire sets it to -2.
        /// </summary>
        private int NumAttacks;
        private int TotalAttacks;
        public bool mbVectorLocked;
        public EnemyObj myBridge;
        public float bridgeYOffset;
        /// <summary>
        /// Reset sets this to World.RANK + 2.
        /// </summary>
        int subshots;

        public bool mbThirdGroundLayer;
        public float tankSpawnerYOffset;

        /// <summary>
        /// Frames since Reset; CheckPlayerCollisions waits until it reaches 10.
        /// </summary>
        public int framelife;
        /// <summary>
        /// Per-player cooldown, in frames, for rage kill-chain bonuses in TakeDamage. Update lowers
        /// each entry by one per frame, and a bonus sets it to 10.
        /// </summary>
        int[] HyperDamageTicks = new int[2];

        /// <summary>
        /// Moves this object from its current parent's Children to the new parent's, so it never
        /// sits in two lists; null only detaches. Callers that release all of a parent's children
        /// loop backwards, because each call removes an entry from that list.
        /// </summary>
        public void SetParent(EnemyObj mParent)
        {
            if (Parent != null)
            {
                Parent.Children.Remove(this);
            }
            Parent = mParent;
            if (Parent != null)
            {
                Parent.Children.Add(this);
            }
        }

        /// <summary>
        /// Starts asleep at (-500, -500) with null textures and health 1. The fire managers are
        /// created here once and linked back to this enemy, and Reset re-initialises the new fire
        /// manager for each spawn.
        /// </summary>
        public EnemyObj()
        {
            mDrawCol = new Color(255, 255, 255, 255);
            mNewFireManager = new NewFireManager();
            mNewFireManager.Init(this);
            mFireManager = new FirePatternManager(this);
            mChronoFireManager = new ChronoFireManager(this);
            Sprite = new Sprite(Config.nulltexture);
            TurretSprite = new Sprite(Config.nulltexture);
            mPosition = new Vector2(-500f, -500f);
            Asleep = true;
            Health = 1f;
            QueuedDirection = new Vector2(1, 0);
            Behaviour = eEnemyBehaviour.invader;
            Hitbox = new Rectangle();
            FireInterval = 0.75f;
            TimeRemainingToFire = FireInterval;

            FireTimerRunning = true;
        }

        /// <summary>
        /// Shared by all enemies for targeting, explosions, sparks and gunship lines.
        /// </summary>
        private static Random random = new Random();
        private int battleshipattacks = 0; //used as a check done to make a boss "spawner" transform into another boss type
        public bool mbBarrageDone = false;
        public int mnBarrageTick = 90;
        public float mrLaserAngleSpinner = 0f;
        public bool mbCannonLeft;

        int tankSpawnerPuffTicks = 0;

        bool mbSpaceInterceptorRetreat = false;

        public bool mbVerticalCannon;
        public bool mbCannonUp = false;

        /// <summary>
        /// Head of the dragon chain, set on each tail segment by SpawnDragonTail. Update uses it to
        /// tell a segment cut from the chain from a live one.
        /// </summary>
        EnemyObj myBoss;
        bool mbMasterDragon = false;
        /// <summary>
        /// Seconds since the dragon head started moving, advanced in RunBehaviour. HomerLogic
        /// changes course at 3.75 and at 8.
        /// </summary>
        float dragonTracker = 0;
        /// <summary>
        /// Scratch values for RunFireTimer: the count of live ships and the distance to the latest
        /// ship checked.
        /// </summary>
        int numShips = 0;
        float lrDeadZone = 0f;
        int laserCycles = 0;
        Texture2D lTex = null;
        /// <summary>
        /// Prepares a spawn. It reads mPosition, Behaviour, Health, Velocity and Sprite before
        /// overwriting anything, so callers set those first. In danmaku mode Velocity is scaled in
        /// place, so calling Reset twice without setting it again scales it twice.
        /// </summary>
        public void Reset(Vector2 ResetDir, bool mOrganic, eHitBoxName lHBName, SpriteSheet lTurretSheet, bool lbCanCollide)
        {
            Sprite.mSheetMode = eSpriteDrawMode.singlespritesheet;
            mnDecidedScore = 0;
            // For example, RANK 3 gives 5.
            subshots = World.RANK + 2;
            mbSpaceInterceptorRetreat = false;
            mb_EX_TYPE = false;
            mbISBRIDGE = false;
            mbISONBRIDGE = false;
            GapTrack = 0;
            Alternater = 0;
            ComplexNumAttacks = 0;
            framelife = 0;
            bulletBreakerPowerTicker = 0;
            dragonTracker = 0f;
            mbDying = false;
            myBoss = null;
            mbMasterDragon = false;
            tailSeg = 0f;
            tankSpawnerYOffset = 0f;
            battleshipattacks = 0; //used as a check done to make a boss "spawner" transform into another boss type
            mbVerticalCannon = false;
            mbCannonUp = false;
            mbCannonLeft = false;
            mrLaserAngleSpinner = 0f;
            mbThirdGroundLayer = false;
            mnTankSpawnTicker = 90;
            mnTanksSpawned = 0;
            mnBarrageTick = 90;
            ScenerySpawnedDistTrack = 0;
            mbSpawnedByScenery = false;
            HyperDamageTicks[0] = 0;
            HyperDamageTicks[1] = 0;
            mnBattleShipTimer = 0;
            mnAliveChildren = 0;
            mbBarrageDone = false;
            mbSpawnTanks = false;
            mbGroundBGLayer = false;
            mbGroundFGLayer = false;
            mnBattleShipSpawner = 0;
            mbRefreshAttack = true;
            Direction = ResetDir;
            mbGroundBased = false;
            mbIsBuilding = false;
            QueuedDirection = new Vector2(0, 0);
            VertDirectionBob = new Vector2(0, 0);
            HorzDirectionBob = new Vector2(0f, 0f);
            VertDistTravelled = 0f;
            VertDistanceBob = 0f;
            HorzDistanceBob = 0f;
            Organic = mOrganic;
            // The start lines come from the position at reset time, so mPosition must already hold
            // the spawn point.
            StartXLine = mPosition.X;
            StartYLine = mPosition.Y;
            StopXLine = 0f;
            StopYLine = 0f;
            mbSubBoss = false;
            StartHairPin = false;
            HalfwayHairPin = false;
            IsLeavingPlay = false;
            InvaderWallNotify = false;
            mbTrainHeadRot = false;
            HitByPlayer = false;
            HitByPlayerIndex = 0;
            mbBulletBreaker = false;
            spriteRot = 0f;
            mGenericTimer = 0f;
            Sprite.RemoveOnLoop = false;
            NumAttacks = 0;
            // Uses Health before the adjustments further down. For example, health 3 gives 150
            // cash even if tough popcorn later raises health to 5.
            mnCashWorth = (int)(Health * 50f);
            mbCanCollide = lbCanCollide;
            // Cleared first; the turret sheet below replaces it when one is given.
            TurretSprite.SetSpriteSheet(Config.nulltexture);
            mbHasTurret = false;
            mnAttackCycle = 0;
            mbNotifyBossFire = false;
            mrActivityTimer = 0f;
            mbIsEightDirectional = false;
            mb8dirTurret = false;
            mbVectorLocked = false;
            mLockedVector = Vector2.Zero;
            NumAttacks = 0;
            mbAlternateType = false;
            mbForcedAngle = false;
            mrForcedAngle = 0f;
            TotalAttacks = 0;
            mnNumExplosions = 2;
            mbBeamStopper = false;
            mClass = eEnemyClass.popcorn;
            mrDistanceHomed = 0f;
            mShotTypeRelease = eShotTypeRelease.shot;
            mbIsBattleship = false;

            // Both chronoblast timers start at 0.05 seconds.
            Chronoblast_FireInterval = Chronoblast_TimeRemainingToFire = 0.05f;

            mSpawnPos = mPosition;
            mrClusterBombTimer = 0f;

            mnBulletBreakerUpdates = 0;

            deflectScale = 1f;
            deflectRot = 0f;

            // Re-links the new fire manager for this spawn.
            mNewFireManager.Init(this);
            mRnd = new Random(666);

            ChronoBlastSuicideBulletTimer = 0.1f;
            ChronoBlastSuicideCounts = 0;
            mrSpinnerAngle = 45f;
            mPlayerLaserBox = new Rectangle(0, 0, 0, 0);
            mBeamHitBox = new Rectangle(0, 0, 0, 0);
            mrDropInTimer = 5f;

            //laser flows
            mrBeamWidth = 0;
            mrBeamIncrement = 16f;
            mBeamTip = Vector2.Zero;
            mMaxBeamLength = 0;
            mbReadyToAttack = false;
            mbLaserOn = false;
            mbDarkCore = false;
            mbReadyToHome = false;

            mbSubmerged = false;
            mSubmergedAlpha = 10;
            mrFrothTimer = 0.75f;
            mrCircleShooterModifier = 0f;

            for (int i = 0; i < mrKnownShipShieldRadius.Length; i++)
            {
                mrKnownShipShieldRadius[i] = 0f;
            }

            for (int i = 0; i < mbTaggedByMage.Length; i++)
            {
                mbTaggedByMage[i] = false;
                mrMageTagtimer[i] = 0f;
            }

            // The fixed 10 matches the size of both arrays.
            for (int i = 0; i < 10; i++)
            {
                maAngles[i] = 0f;
                mnGenericCounter[i] = 0;
            }
            // A turret sheet turns on turret aiming and drawing; without one, the turret stays on
            // the null texture.
            if (lTurretSheet != null)
            {
                if (TurretSprite == null)
                {
                    TurretSprite = new Sprite(lTurretSheet);
                }
                else
                {
                    TurretSprite.SetSpriteSheet(lTurretSheet);
                }
                mbHasTurret = true;
            }
            else
            {
                mbHasTurret = false;
            }
            // This runs after the loop that zeroes maAngles, so gunships start their spiral
            // heading at 90 degrees.
            if (Behaviour == eEnemyBehaviour.gunship || Behaviour == eEnemyBehaviour.gunshipnonpersist)
            {
                maAngles[0] = 90f;
            }
            Children.Clear();
            Parent = null;
            // Forces AcquireTarget to pick a fresh random player.
            Target = -1;
            FireInterval = 0.75f;
            // Danmaku mode runs enemies at three quarters speed; for example, 4 becomes 3.
            if (Game1.mbDanmakuEnabled)
            {
                Velocity /= 100f;
                Velocity *= 75f;
            }

            FireTimerRunning = true;
            TimeRemainingToFire = FireInterval;
            // -1 marks no stop line, so DropInLogic starts braking as soon as the enemy is below Y
            // -1.
            StopXLine = -1f;
            StopYLine = -1f;
            mbDirtyDirection = true;
            // Invaders descend ten sprite heights before marching. For example, a start at Y -320
            // with a 32-pixel sprite stops at Y 0.
            if (Behaviour == eEnemyBehaviour.invader)
            {
                StopYLine = StartYLine + (this.Sprite.Height * 10);
            }
            mHitBoxName = lHBName;
            mHitBoxDimensions = HitboxManager.GetDimensions(lHBName);
            // Recorded before the adjustments below.
            mLastHealth = Health;
            // Popcorn below 5 health is raised to 5. The double-health rule below applies only
            // above 5, so a raised enemy is not doubled.
            if (Config.mbToughPopcorn && Health < 5f)
            {
                Health = 5f;
            }
            if (Config.mbDoubleHealthEnemies && Health > 5f)
            {
                Health *= 2f;
            }
            // Base health includes both adjustments.
            mrBaseHealth = Health;
            mOffsetPos = mPosition;
        }

        /// <summary>
        /// Sets mClass from the sprite sheet: the first matching sheet wins, and any sheet not
        /// listed stays medium. TakeDamage calls this on every hit, so a sheet change takes effect
        /// on the next hit.
        /// </summary>
        public void Classify()
        {
            mClass = eEnemyClass.medium;
            if (Sprite.sheet == Config.EnemyBattleship)
            {
                mClass = eEnemyClass.heavy;
                return;
            }
            if (Sprite.sheet == Config.EnemyBigInterceptor)
            {
                mClass = eEnemyClass.heavy;
                return;
            }
            if (Sprite.sheet == Config.EnemyBATBody)
            {
                mClass = eEnemyClass.heavy;
                return;
            }
            if (Sprite.sheet == Config.EnemyBIGTANKBody)
            {
                mClass = eEnemyClass.medium;
                return;
            }
            if (Sprite.sheet == Config.EnemyGunTrain)
            {
                mClass = eEnemyClass.medium;
                return;
            }
            if (Sprite.sheet == Config.EnemySubmarine)
            {
                mClass = eEnemyClass.medium;
                return;
            }
            if (Sprite.sheet == Config.EnemyWaterMini)
            {
                mClass = eEnemyClass.medium;
                return;
            }
            if (Sprite.sheet == Config.EnemyPOPCORNCOLLECTION)
            {
                mClass = eEnemyClass.popcorn;
                return;
            }
            if (Sprite.sheet == Config.EnemyMechaTank)
            {
                mClass = eEnemyClass.popcorn;
                return;
            }
            if (Sprite.sheet == Config.EnemyBumbleBike)
            {
                mClass = eEnemyClass.popcorn;
                return;
            }
            if (Sprite.sheet == Config.EnemyDarkMechaTank)
            {
                mClass = eEnemyClass.popcorn;
                return;
            }
            if (Sprite.sheet == Config.EnemyFIGHTER_DARK)
            {
                mClass = eEnemyClass.popcorn;
                return;
            }
            if (Sprite.sheet == Config.EnemyFIGHTER_LIGHT)
            {
                mClass = eEnemyClass.popcorn;
                return;
            }
        }

        /// <summary>
        /// Fills the battleship with 24 turrets at fixed offsets from its position. Each turret is
        /// parented to the ship, ground-based and non-colliding, faces -90 degrees on eight
        /// directions, and gets a FireInterval that steps by 0.5 from 0.1 up to 11.6.
        /// </summary>
        public void SpawnBattleShip()
        {
            Vector2[] mSpawnLocs = new Vector2[]{
                new Vector2(-210f,  -395f),
                new Vector2(-56f,  -354f),
                new Vector2(210f,  -395f),
                new Vector2(-155f,  -375f),
                new Vector2(1f, -335f),
                new Vector2(155f, -375f),
                new Vector2(-155f,  -420f),
                new Vector2(56f,  -354f),
                new Vector2(155f, -420f),
                new Vector2(1f, -390f),
                new Vector2(-131f, -524f),
                new Vector2(-56f,  -483f),
                new Vector2(131f, -524f),
                new Vector2(-190f, -490f),
                new Vector2(1f, -525f),
                new Vector2(190f, -490f),
                new Vector2(56f,  -483f),
                new Vector2(1f, -463f),
                new Vector2(-167f, -624f),
                new Vector2(-87f,  -612f),
                new Vector2(87f,  -612f),
                new Vector2(167f, -624f),
                new Vector2(-92f,  -757f),
                new Vector2(92f,  -757f)
            };

            Vector2 vSpawn;
            EnemyObj mEnemy;
            for (int i = 0; i < mSpawnLocs.Length; i++)
            {
                vSpawn = mPosition + mSpawnLocs[i];
                mEnemy = EnemyObjManager.DoNewEnemy(false, Config.nulltexture, Config.EnemyMechaTankTurret, eEnemyBehaviour.battleshipturret, vSpawn, 50f, 12, false, Direction, eHitBoxName.Enemy64);
                mEnemy.mbCanCollide = false;
                mEnemy.mbGroundBased = true;
                // Stored so Update can keep the turret at the ship's position plus this offset.
                mEnemy.mBattleShipOffset = mSpawnLocs[i];
                mEnemy.mbForcedAngle = true;
                mEnemy.mrForcedAngle = -90f;
                mEnemy.mb8dirTurret = true;
                mEnemy.SetParent(this);
                mEnemy.FireInterval = 0.5f * i + 0.1f;
                mEnemy.mnNumExplosions = 1;
            }
        }

        /// <summary>
        /// Marks the given enemy, not this one, as a train head whose sprite follows its heading.
        /// </summary>
        public void MakeTrainHead(EnemyObj mEnemy)
        {
            mEnemy.mbTrainHeadRot = true;
        }

        /// <summary>
        /// Returns the index of the player this enemy aims at, or -1. If no target is set, one is
        /// picked at random from the current ships and kept; an index that no longer exists is
        /// cleared. With a valid target, WeaponFacing becomes the unit vector from mPosition to
        /// that ship.
        /// </summary>
        public int AcquireTarget()
        {
            if (PlayerShip.PlayerShips.Count > 0 && Target == -1)
            {
                Target = random.Next(PlayerShip.PlayerShips.Count);
            }
            if (Target >= PlayerShip.PlayerShips.Count || PlayerShip.PlayerShips.Count == 0)
            {
                Target = -1;
                return -1;
            }
            if (Target != -1)
            {
                if (Target >= PlayerShip.PlayerShips.Count)
                {
                    Target = -1;
                }
                else
                {
                    WeaponFacing = Vector2.Normalize(PlayerShip.PlayerShips[Target].Position - mPosition);
                }
                return Target;
            }

            return -1;
		}

        /// <summary>
        /// Applies damage without a grace period, score or meters. Welded parts forward it to
        /// mBossParent and other enemies lose health. A kill explodes silently, with cash as
        /// requested, credited to player index 0.
        /// </summary>
        public void ForceDamage(float amount, bool lbCash)
        {
            if ((mbDying && Behaviour != eEnemyBehaviour.weldedtoboss))
            {
                return;
            }

            if (Health <= 0f)
            {
                return;
            }

            if (Behaviour == eEnemyBehaviour.weldedtoboss)
            {
                mBossParent.NotifyChildDamage(amount);
            }
            else
            {
                Health -= amount;
            }
            if (Health <= 0f)
            {
                Explode(lbCash, false, 0, true);
            }
            else
            {
                // Restarts the damage flash.
                Sprite.TextureIndex = 0;
                DmgEffectTimer = Config.DamageEffectTimeout;
            }
        }

        /// <summary>
        /// Main hit handler. In order, it restarts the damage meter, applies the grace period and
        /// off-screen immunity, updates the boss-hit and rage meters, runs the close-range cash
        /// check and sustains combo energy. It then applies the damage and grants 1 point per hit.
        /// On a kill it computes the kill score, feeds the player's meters and explodes; a hit the
        /// enemy survives shows sparks and the damage flash.
        /// </summary>
        public virtual void TakeDamage(float amount, Vector2 lDamagePos, PlayerIndex lPlayer, bool lbCashBonus, bool lbSpecialBullet, bool lbIsMelee)
        {
            Classify();
            // Heavy enemies ignore the incoming amount: welded heavy parts forward 1000, and other
            // heavy enemies lose 10000 further down.
            if (mClass == eEnemyClass.heavy)
            {
                amount = 1000f;
            }

            bool lSplit = false;

            bool lbShave = ScoreManager.mbMushiAltFire[(int)lPlayer];

            int mPlayer = (int)lPlayer;

            if (lbSpecialBullet)
            {
                lSplit = true;
            }

            // Set before the early exits, so the meter shows even for hits that are then ignored.
            mrDamageMeterTimeout = 0.5f;
            mrShaveTimer += Game1.trueTimeStep;
            // New spawns take no damage for 0.25 seconds after Reset.
            if (mrActivityTimer < 0.25f)
            {
                return;
            }

            // Enemies above the top edge are immune unless they are buildings.
            if (mPosition.Y < 0f)
            {
                if (!mbIsBuilding)
                {
                    return;
                }
            }
            if (Player.Players[mPlayer].Ship != null)
            {
                int lnAmount = 0;
                // Hyper mode adds 5 to the boss hit meter per counted hit.
                if (Player.Players[mPlayer].Ship.mbHyperMode)
                {
                    lnAmount = 5;
                }

                if (Behaviour == eEnemyBehaviour.weldedtoboss)
                {
                    // Special bullets count 1 instead.
                    if (lbSpecialBullet)
                    {
                        lnAmount = 1;
                    }

                    // A hit adds to the boss meter only while the ticker is at or below zero, and
                    // counting it sets the ticker to 1.
                    if (ScoreManager.mnBossHitTicker[mPlayer] <= 0)
                    {
                        ScoreManager.mnBossHitMeter[mPlayer] += lnAmount;
                        ScoreManager.mnBossHitTicker[mPlayer] = 1;
                    }

                    ScoreManager.mHyperCollected[mPlayer]++;

                    if (Player.Players[mPlayer].Ship.mrRageTimer > 0f)
                    {
                        if (ScoreManager.mnBossHitTicker[(int)lPlayer] <= 0)
                        {
                            ScoreManager.mnBossHitMeter[(int)lPlayer] += Player.Players[mPlayer].Ship.RAGE_LEVEL_IN_USE;
                            ScoreManager.mnBossHitTicker[(int)lPlayer] = 1;
                        }
                    }
                }
                else
                {
                    // During rage, hits on normal enemies grow the kill chain at most once per 10
                    // frames per player.
                    if (Player.Players[mPlayer].Ship.mrRageTimer > 0f)
                    {
                        if (HyperDamageTicks[mPlayer] <= 0)
                        {
                            ScoreManager.mnKillChainAmount[(int)lPlayer]++;
                            HyperDamageTicks[mPlayer] = 10;
                        }
                    }
                }
                // Runs at most once per 0.05 seconds of accumulated hit time.
                if (mrShaveTimer > 0.05f)
                {


                    // This block already requires a ship, so every shave window marks the hit as a
                    // split.
                    if (Player.Players[(int)lPlayer].Ship != null)
                    {
                        lSplit = true;
                    }

                    // No shave cash is paid while the level boss is active.
                    if (!Game1.LevelBoss.mbBossActive)
                    {
                        if (Player.Players[(int)lPlayer].Ship != null)
                        {
                            if (lSplit)
                            {
                                float distance = Vector2.Distance(Player.Players[(int)lPlayer].Ship.Position, mPosition);
                                // A welded part of a calm, living sub boss never counts as near.
                                if (Behaviour == eEnemyBehaviour.weldedtoboss && !Game1.LevelSubBoss.mbEnraged && Game1.LevelSubBoss.mHealth > 0)
                                {
                                    distance = 999f;
                                }
                                // Within 140 pixels of the player, a hit drops one cash at the hit
                                // point.
                                if (distance <= 140)
                                {
                                    CashBonusManager.SpawnCash(1, lDamagePos, 1, lPlayer); //nearBy
                                }
                            }
                        }
                    }
                    mrShaveTimer = 0f;
                }
            }

            bool lbSubBossProtect = false;
            if (Player.Players[(int)lPlayer].Ship != null)
            {
                // Special bullets sustain combo energy even when the hit is ignored further down.
                if (lbSpecialBullet)
                {
                    Player.Players[(int)lPlayer].Ship.ComboEnergySustain();
                }
            }
            // Dying or dead enemies stop here, after the meters above have already been updated.
            if ((mbDying) && Behaviour != eEnemyBehaviour.weldedtoboss)
            {
                return;
            }

            if (Health <= 0f)
            {
                return;
            }

            if (Behaviour == eEnemyBehaviour.weldedtoboss)
            {
                if (mbSubBoss)
                {
                    mSubBossParent.NotifyChildDamage(amount);
                }
                else
                {
                    mBossParent.NotifyChildDamage(amount);
                }
            }
            else
            {
                // Heavy enemies lose a flat 10000, which kills any enemy with less health than
                // that.
                Classify();
                if (mClass == eEnemyClass.heavy)
                {
                    Health -= 10000f;
                }
                else
                {
                    Health -= amount;
                }
            }

            // One point per landed hit, before the kill bonus.
            ScoreManager.GrantScore((int)lPlayer, 1);

            if (Health <= 0f)
            {

                Vector2 lPos = mPosition;
                lPos.X += World.mrHorizontalOffset;

                // The rank bonus is RANK / 3 with a floor of 1; for example, RANK 9 gives 3 and
                // RANK 2 gives 1.
                int mRank = World.RANK / 3;
                if (mRank < 1)
                {
                    mRank = 1;
                }

                //Give more points if you destroyed a group of enemies.
                int numpts = ScoreManager.mnKillChainAmount[(int)lPlayer] * (10 + mRank) / 2;
                // Integer maths: a chain of 4 at bonus 1 gives 4 * 11 / 2 = 22. A chain of 0 gives
                // 0, which is raised to the minimum of 10.
                if (numpts < 10)
                {
                    numpts = 10;
                }

                // The stage counter is added after the minimum is applied.
                numpts += ScoreManager.mnStageCounter[(int)lPlayer];
                ScoreManager.GrantScore((int)lPlayer, numpts);
                // Kept for the popup that Explode draws.
                mnDecidedScore = numpts;

                if (Player.Players[mPlayer].Ship != null)
                {
                    Player.Players[mPlayer].Ship.ComboEnergyMax();
                    Player.Players[mPlayer].Ship.AwardMeter(eAwardType.AGGRESSION);
                    // Hyper mode adds 2 to the kill chain. Otherwise, combo energy above 1 adds 1
                    // and awards hyper.
                    if (Player.Players[mPlayer].Ship.mbHyperMode)
                    {
                        ScoreManager.mnKillChainAmount[(int)lPlayer] += 2;
                    }
                    else if (Player.Players[mPlayer].Ship.mrComboEnergy > 1f)
                    {
                        ScoreManager.mnKillChainAmount[(int)lPlayer]++;
                        ScoreManager.AwardHyper(lPlayer);
                    }                 
                }

                // Every projectile not tagged as the player's is credited to the killer.
                for (int i = 0; i < ProjectileObjManager.ActiveProjectiles.Count; i++)
                {
                    if (!ProjectileObjManager.ActiveProjectiles[i].TaggedAsPlayer)
                    {
                        ProjectileObjManager.ActiveProjectiles[i].myPlayerIndex = lPlayer;
                    }
                }

                if (Player.Players[mPlayer].Ship != null)
                {
                    Explode(lbCashBonus, lSplit, lPlayer,false);
                }
            }
            else
            {
                // A flash in progress is not restarted, so sparks appear at most once per flash.
                if (DmgEffectTimer <= 0f)
                {

                    // Sparks are suppressed while World.RepulsionTimer runs.
                    if (!lbSubBossProtect && World.RepulsionTimer <= 0f)
                    {
                        Vector4 mDmgColor = Vector4.Zero;
                        Vector2 mDmgVelocity = Vector2.Zero;
                        float disp = 0.25f;
                        // Six orange sparks at the hit point, each with a random X and Y velocity
                        // from -100 to 99.
                        for (int i = 0; i < 6; i++)
                        {
                            mDmgColor.X = 1f;
                            mDmgColor.Y = 0.3f;
                            mDmgColor.Z = 0.1f;
                            mDmgColor.W = 1f;

                            mDmgVelocity.X = random.Next(-100, 100);
                            mDmgVelocity.Y = random.Next(-100, 100);
                            disp = 1f;
                            Game1.PGParticleSystem.AddDirectionalExpandingParticle(lDamagePos, mDmgVelocity, Config.mSmallGlow.Textures[0], false, true,
                                disp, 1f, mDmgColor, 0f, 3f, 0.25f, 0f);
                        }
                    }
                    Sprite.TextureIndex = 0;
                    DmgEffectTimer = Config.DamageEffectTimeout;
                }
            }
        }

        /// <summary>
        /// Radians from atan2(Y, X). With Y pointing down the screen, (0, 1) gives π/2, straight
        /// down.
        /// </summary>
        public float VectorToAngle(Vector2 vector)
        {
            return (float)(Math.Atan2((double)(vector.Y), (double)(vector.X)));
        }

        /// <summary>
        /// Inverse of VectorToAngle: returns a unit vector for an angle in radians.
        /// </summary>
        public Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)(Math.Cos((double)(angle))), (float)(Math.Sin((double)(angle))));
        }

        /// <summary>
        /// Fires one aimed shot per call at the target ship, using the given hitbox. It stops after
        /// twice lnNumShots shots, and does nothing without a target or outside the side borders.
        /// </summary>
        public void LineShot(int lnNumShots, float lrBaseSpeed, eProjectileSprite lSprite, eProjectileBehaviour lBehave, bool lbDarkCore, eHitBoxName lHB)
        {
            float speed = lrBaseSpeed;
            float angle = 0f;

            if (NumAttacks >= lnNumShots * 2)
            {
                return;
            }

            Target = AcquireTarget();

            if (Target == -1)
            {
                return;
            }

            if (PlayerShip.PlayerShips[Target] == null)
            {
                return;
            }

            if (!CheckWithinPlayfield(this))
            {
                return;
            }

            // Ship positions include the scroll offset, so it is removed here to match mPosition.
            taVector = PlayerShip.PlayerShips[Target].Position;
            taVector.X -= World.mrHorizontalOffset;

            // Speed grows by NumAttacks / 2 in integer steps; for example, base 5 after 3 shots
            // gives 6.
            speed = lrBaseSpeed + (NumAttacks / 2);

            WeaponFacing = Vector2.Normalize(taVector - mPosition);
            angle = MathHelper.ToDegrees(VectorToAngle(WeaponFacing));
            mFireManager.PRESET_ENEMY_InterceptorFire(mPosition, angle, 1f, 1, speed, false, lBehave, lSprite, lHB);

            NumAttacks++;
        }

        /// <summary>
        /// Same as the overload above but without a hitbox argument; lbDarkCore selects the dark
        /// interceptor preset.
        /// </summary>
        public void LineShot(int lnNumShots, float lrBaseSpeed, eProjectileSprite lSprite, eProjectileBehaviour lBehave, bool lbDarkCore)
        {
            float speed = lrBaseSpeed;
            float angle = 0;

            if (NumAttacks >= lnNumShots * 2)
            {
                return;
            }
            Target = AcquireTarget();

            
            if (Target == -1)
            {
                return;
            }

            if (PlayerShip.PlayerShips[Target] == null)
            {
                return;
            }

            if (!CheckWithinPlayfield(this))
            {
                return;
            }

            taVector = PlayerShip.PlayerShips[Target].Position;
            taVector.X -= World.mrHorizontalOffset;

            

            speed = lrBaseSpeed + (NumAttacks / 2);

            WeaponFacing = Vector2.Normalize(taVector - mPosition);
            angle = MathHelper.ToDegrees(VectorToAngle(WeaponFacing));
            if (lbDarkCore)
            {
                mFireManager.PRESET_ENEMY_DarkInterceptorFire(mPosition, angle, 1f, 1, speed, false, lBehave, lSprite);
            }
            else
            {
                mFireManager.PRESET_ENEMY_InterceptorFire(mPosition, angle, 1f, 1, speed, false, lBehave, lSprite);

            }
            NumAttacks++;


        }

        /// <summary>
        /// Fires a ring of 1 + 2 * mnRank evenly spaced bullets, with the ring turned by lIncrement
        /// degrees on each call. The heading wraps only when it lands exactly on 360.
        /// </summary>
        public void SpiralFire(float lIncrement, float lBulletSpeed, eProjectileSprite lProjectileSprite, eHitBoxName lHitBox)
        {
            Target = AcquireTarget();
            maAngles[0] += lIncrement;
            if (maAngles[0] == 360f)
            {
                maAngles[0] = 0f;
            }
            float mAngle = maAngles[0];
            // For example, mnRank 2 gives 5 bullets 72 degrees apart, the first at the heading
            // plus 72.
            int mMax = 1 + (mnRank * 2);
            for (int i = 0; i < mMax; i++)
            {
                mAngle += 360f / mMax;
                AltWeaponFacing[0] = AngleToVector(MathHelper.ToRadians(mAngle));
                ProjectileObj mBullet = ProjectileObjManager.DoNonMultipliedProjectile(lProjectileSprite, mPosition, AltWeaponFacing[0], lBulletSpeed, 5f, Config.nulltexture, false, 0, false,
                    eProjectileBehaviour.NORMAL, 0, lHitBox, mnEnemyIndexTag);
                mBullet.mbHasAdditiveGlow = true;
                mBullet.mrAdditiveGlowScale = 1f;
                mBullet.mcRed = 190;
                mBullet.mcGreen = 0;
                mBullet.mcBlue = 128;
            }
            NumAttacks = 0;
        }

        /// <summary>
        /// Fires a four-way cross that turns 10 degrees per firing call, in bursts.
        /// </summary>
        public void DispersingSpiralFire(eProjectileSprite lProjectileSprite, eHitBoxName lHitBox, int numBullets, float lIncrement, float lBulletSpeed)
        {
            Target = AcquireTarget();
            // Burst clock: values 10 to 17 are silent, and after 19 the clock wraps to -1. Each
            // 20-call cycle therefore fires 12 times and rests 8.
            mnGenericCounter[0]++;
            if (mnGenericCounter[0] > 9 && mnGenericCounter[0] < 18)
            {
                return;
            }
            else if (mnGenericCounter[0] > 18)
            {
                mnGenericCounter[0] = -1;
            }
            maAngles[0] += 10f;
            if (maAngles[0] == 360f)
            {
                maAngles[0] = 0f;
            }
            AltWeaponFacing[0] = AngleToVector(MathHelper.ToRadians(maAngles[0]));
            // Four arms: the heading, its opposite, and both perpendiculars.
            WeaponFacing = -AltWeaponFacing[0];
            AltWeaponFacing[1] = AngleToVector(MathHelper.ToRadians(maAngles[0] + 90f));
            AltWeaponFacing[2] = AngleToVector(MathHelper.ToRadians(maAngles[0] - 90f));
            // Each round repeats the cross 1 slower, with a floor of 2, stringing bullets along
            // each arm. For example, speed 6 with 3 rounds gives 5, 4 and 3.
            for (int j = numBullets; j > 0; j--)
            {
                lBulletSpeed -= 1f;
                if (lBulletSpeed < 2f)
                {
                    lBulletSpeed = 2f;
                }
                ProjectileObj mBullet = ProjectileObjManager.DoProjectile(lProjectileSprite, mPosition, AltWeaponFacing[0], lBulletSpeed, 5f, Config.nulltexture, false, 0, false,
                    eProjectileBehaviour.NORMAL, 0, lHitBox, mnEnemyIndexTag);
                mBullet.mbHasAdditiveGlow = false;
                mBullet.mrAdditiveGlowScale = 0.5f;
                mBullet.mcRed = 240;
                mBullet.mcGreen = 186;
                mBullet.mcBlue = 48;
                mBullet = ProjectileObjManager.DoProjectile(lProjectileSprite, mPosition, AltWeaponFacing[1], lBulletSpeed, 5f, Config.nulltexture, false, 0, false,
                    eProjectileBehaviour.NORMAL, 0, lHitBox, mnEnemyIndexTag);
                mBullet.mbHasAdditiveGlow = false;
                mBullet.mrAdditiveGlowScale = 1f;
                mBullet.mcRed = 240;
                mBullet.mcGreen = 186;
                mBullet.mcBlue = 48;
                mBullet = ProjectileObjManager.DoProjectile(lProjectileSprite, mPosition, AltWeaponFacing[2], lBulletSpeed, 5f, Config.nulltexture, false, 0, false,
                    eProjectileBehaviour.NORMAL, 0, lHitBox, mnEnemyIndexTag);
                mBullet.mbHasAdditiveGlow = false;
                mBullet.mrAdditiveGlowScale = 1f;
                mBullet.mcRed = 240;
                mBullet.mcGreen = 186;
                mBullet.mcBlue = 48;
                mBullet = ProjectileObjManager.DoProjectile(lProjectileSprite, mPosition, WeaponFacing, lBulletSpeed, 5f, Config.nulltexture, false, 0, false,
                    eProjectileBehaviour.NORMAL, 0, lHitBox, mnEnemyIndexTag);
                mBullet.mbHasAdditiveGlow = false;
                mBullet.mrAdditiveGlowScale = 1f;
                mBullet.mcRed = 128;
                mBullet.mcGreen = 250;
                mBullet.mcBlue = 128;
                NumAttacks = -2;
            }

        }

        public void TrainAttackLogic()
        {
            Target = AcquireTarget();
        }

        /// <summary>
        /// True only when X lies strictly between the left and right borders; Y is not checked.
        /// </summary>
        public bool CheckWithinPlayfield(EnemyObj mEnemy)
        {
            if (!(mEnemy.mPosition.X > (float)Config.VertBorderWidth) || !(mEnemy.mPosition.X < (float)(Config.ScreenWidth - Config.VertBorderWidth)))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// True once the enemy is more than screenBorderPixels past any screen edge. Dragon tails
        /// attached to a parent never leave, and dragon heads get a 600-pixel margin. Battleships
        /// and their turrets stay while above the top; below the bottom they stay until their last
        /// Y exceeds 2000, and then release their children before reporting true.
        /// </summary>
        public bool CheckOffScreen(EnemyObj mEnemy, int screenBorderPixels)
        {
            //if it's a chained body, always keep on screen
            if (mEnemy.Behaviour == eEnemyBehaviour.dragontail && Parent != null)
            {
                return false;
            }

            if (mEnemy.Behaviour == eEnemyBehaviour.dragonhead)
            {
                screenBorderPixels = 600;
            }

            if (mEnemy.mPosition.X <= -screenBorderPixels)
            {
                return true;
            }
            if (mEnemy.mPosition.X >= (float)Config.ScreenWidth + screenBorderPixels)
            {
                return true;
            }
            if (mEnemy.mPosition.Y <= -screenBorderPixels)
            {
                if (mEnemy.Behaviour == eEnemyBehaviour.battleshipturret || mEnemy.Sprite.sheet == Config.EnemyBattleship)
                {
                    return false;
                }

                return true;
            }
            if (mEnemy.mPosition.Y >= (float)Config.ScreenHeight + screenBorderPixels)
            {
                if (mEnemy.Behaviour == eEnemyBehaviour.battleshipturret || mEnemy.Sprite.sheet == Config.EnemyBattleship)
                {
                    if (mEnemy.mLastPosition.Y > 2000)
                    {
                        for (int i = 0; i < mEnemy.Children.Count; i++)
                        {
                            mEnemy.Children[i].SetParent(null);
                        }
                        return true;
                    }
                    return false;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Draws only submerged enemies, which Draw skips, as a dark translucent sprite at the
        /// scrolled position and the given layer depth.
        /// </summary>
        public void DrawSubmergedHack(SpriteBatch spriteBatch, bool DrawShadow, bool DrawOriginal, bool DrawTurret, bool lbGroundShadow, float lrLayerDepth) {
            if (Asleep)
            {
                return;
            }

            Vector2 lvPos = mPosition;
            lvPos.X += World.mrHorizontalOffset;
            if (mbSubmerged) {
                mDrawCol.R = mSubmergedAlpha;
                mDrawCol.G = mSubmergedAlpha;
                mDrawCol.B = mSubmergedAlpha;
                mDrawCol.A = mSubmergedAlpha;
                Sprite.DrawWithAlpha(spriteBatch, lvPos, spriteRot, 0f, mDrawCol.R, mDrawCol.G, mDrawCol.B, mDrawCol.A, lrLayerDepth);
            }
        }

        private void DrawHitBox(SpriteBatch spriteBatch, Rectangle collisionRect)
        {
            spriteBatch.Draw(Game1.hitboxTexture, collisionRect, Color.White);
        }

        /// <summary>
        /// While a player's rage runs, overlapping that ship's MegaLaserRect deals 0.05 damage per
        /// frame through TakeDamage as a special bullet with cash, so the usual grace period and
        /// immunity rules still apply.
        /// </summary>
        private void LaserCancelling()
        {
            for (int i = 0; i < Player.Players.Length; i++)
            {
                if (Player.Players[i].Ship != null)
                {
                    if (Player.Players[i].Ship.mrRageTimer > 0f)
                    {
                        if (Hitbox.Intersects(Player.Players[i].Ship.MegaLaserRect))
                        {
                            TakeDamage(0.05f, mPosition, Player.Players[i].Ship.MyPlayerIndex, true, true, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds to each player's tag time while tagged and zeroes it otherwise. A tag is dropped
        /// when that player has no ship or an empty missile target list.
        /// </summary>
        private void UpdateMageTags(float TimeElapsed)
        {
            for (int i = 0; i < mbTaggedByMage.Length; i++)
            {
                if (mbTaggedByMage[i])
                {
                    mrMageTagtimer[i] += TimeElapsed;
                }
                else
                {
                    mrMageTagtimer[i] = 0f;
                }

                if (Player.Players[i].Ship != null)
                {
                    if (Player.Players[i].Ship.mMissileTargetList.Count <= 0)
                    {
                        mbTaggedByMage[i] = false;
                        mrMageTagtimer[i] = 0f;
                    }
                }
                else
                {
                    mbTaggedByMage[i] = false;
                    mrMageTagtimer[i] = 0f;
                }
            }
        }

        /// <summary>
        /// Follows Children recursively and returns the end of the chain. With several children,
        /// the result from the last child's branch wins; a childless object returns itself.
        /// </summary>
        public EnemyObj GetLastChildInChain()
        {
            EnemyObj lastobj = this;

            for (int i = 0; i < Children.Count; i++)
            {
                lastobj = Children[i].GetLastChildInChain();
            }

            return lastobj;
        }

        /// <summary>
        /// Keeps the sprite's origin inside the screen, reversing the matching direction component
        /// on each wall hit.
        /// </summary>
        public void BounceLogic()
        {
            if (mPosition.X < Sprite.Origin.X)
            {
                mPosition.X = Sprite.Origin.X;
                Direction.X *= -1f;
            }
            if (mPosition.X > (float)Config.ScreenWidth - Sprite.Origin.X)
            {
                mPosition.X = (float)Config.ScreenWidth - Sprite.Origin.X;
                Direction.X *= -1f;
            }
            if (mPosition.Y < Sprite.Origin.Y)
            {
                mPosition.Y = Sprite.Origin.Y;
                Direction.Y *= -1f;
            }
            if (mPosition.Y > (float)Config.ScreenHeight - Sprite.Origin.Y)
            {
                mPosition.Y = (float)Config.ScreenHeight - Sprite.Origin.Y;
                Direction.Y *= -1f;
            }
            if (mPosition.Y < Sprite.Origin.Y)
            {
                mPosition.Y = Sprite.Origin.Y;
                Direction.Y *= -1f;
            }
        }

        /// <summary>
        /// Steers Direction toward lTgtPos by about 1 / lrDivide of the gap, then renormalises.
        /// With lrDivide 10, heading (1, 0) and the target straight above, it becomes (1.1, -0.1)
        /// normalised, a turn of about 5 degrees. A heading that points exactly away from the
        /// target does not turn.
        /// </summary>
        public void FacePoint(Vector2 lTgtPos, float lrDivide)
        {
            Vector2 lPos = Vector2.Normalize(mPosition - lTgtPos);
            Vector2 lDir = Direction - (lPos);
            lDir /= lrDivide;
            Direction += (lDir);
            Direction.Normalize();
        }


        /// <summary>
        /// Steers homers and the dragon head; with no target, the enemy turns toward a point
        /// straight below. The dragon head swings toward a point 130 pixels beside the screen
        /// centre on its own side at Y 200 until 3.75 seconds, then toward the bottom of the far
        /// side until 8 seconds, then straight down. Other homers chase the target while
        /// mrDistanceHomed is under 250, then leave upward when at or above Y 360 and downward
        /// otherwise.
        /// </summary>
        public void HomerLogic()
        {
            Target = AcquireTarget();
            if (Target == -1)
            {
                FacePoint(new Vector2(mPosition.X, 2000f), 20f);
                return;
            }
            if (Behaviour == eEnemyBehaviour.dragonhead)
            {
                if (dragonTracker < 3.75f)
                {
                    Vector2 vTurnPos = Vector2.Zero;
                    if (mPosition.X < Config.ScreenWidth / 2)
                    {
                        vTurnPos = new Vector2((Config.ScreenWidth / 2) - (130), 200f);
                    }
                    else
                    {
                        vTurnPos = new Vector2((Config.ScreenWidth / 2) + (130), 200f);
                    }
                    FacePoint(vTurnPos, 10f);
                    // Speed grows by 0.025 per call up to 4; the exit phases have no cap.
                    Velocity += 0.025f;
                    if (Velocity > 4f)
                    {
                        Velocity = 4f;
                    }
                }
                else
                {
                    if (dragonTracker < 8f)
                    {
                        Vector2 vTurnPos = Vector2.Zero;
                        if (mPosition.X < Config.ScreenWidth / 2)
                        {
                            vTurnPos = new Vector2(1280f - Config.VertBorderWidth, 2000f);
                        }
                        else
                        {
                            vTurnPos = new Vector2(0f + Config.VertBorderWidth, 2000f);
                        }
                        FacePoint(vTurnPos, 10f);
                        Velocity += 0.025f;
                        if (Velocity > 4f)
                        {
                            Velocity = 4f;
                        }
                    }
                    else
                    {
                        Vector2 vTurnPos = Vector2.Zero;
                        vTurnPos = mPosition;
                        vTurnPos.X += (0.0000001f);
                        vTurnPos.Y = 2000f;
                        FacePoint(vTurnPos, 10f);
                        Velocity += 0.025f;
                    }
                }              
            }
            else if (mrDistanceHomed < 250f)
            {
                FacePoint(PlayerShip.PlayerShips[Target].Position, 10f);
                Velocity += 0.025f;
                if (Velocity > 4f)
                {
                    Velocity = 4f;
                }
            }
            else
            {
                if (mPosition.Y <= 360f)
                {
                    Vector2 vTurnPos = Vector2.Zero;
                    vTurnPos = mPosition;
                    vTurnPos.X += 0.0000001f;
                    vTurnPos.Y = -(2000f);
                    FacePoint(vTurnPos, 10f);
                    Velocity += 0.025f;
                }
                else
                {
                    Vector2 vTurnPos = Vector2.Zero;
                    vTurnPos = mPosition;
                    vTurnPos.X += 0.0000001f;
                    vTurnPos.Y = 2000f;
                    FacePoint(vTurnPos, 10f);
                    Velocity += 0.025f;
                }
            }
        }

        /// <summary>
        /// Turns the turret one tenth of the way toward WeaponFacing per call. For eight-direction
        /// turrets, spriteRot is set to the angle Force8Dir returns, and since the body also draws
        /// with spriteRot, this rotates the body too.
        /// </summary>
        private void UpdateTurret()
        {
            AcquireTarget();
            Vector2 lPos = WeaponFacing - mTurretDirection;
            lPos /= 10f;
            mTurretDirection += (lPos);
            mTurretDirection.Normalize();
            mrTurretRotation = (float)((float)(Math.Atan2((double)(mTurretDirection.Y), (double)(mTurretDirection.X)) + 1.5707963267948966));
            if (mb8dirTurret)
            {
                spriteRot = 0f;
                mrEightAngle = MathHelper.ToDegrees(VectorToAngle(mTurretDirection));
                spriteRot = (float)MathHelper.ToRadians((float)TurretSprite.Force8Dir(mrEightAngle));
            }
        }

        /// <summary>
        /// Counts the damage flash down; the texture index is held at 0 either way.
        /// </summary>
        private void HandleDamageFX(float TimeElapsed)
        {
            if (DmgEffectTimer > 0f)
            {
                Sprite.TextureIndex = 0;
                DmgEffectTimer -= TimeElapsed;
                return;
            }
            if (Sprite.TextureIndex != 0)
            {
                Sprite.TextureIndex = 0;
            }
        }

        private void ProcessChronoBlastFireTimer(float lrStep)
        {

        }

        /// <summary>
        /// Fires only when the enemy is no more than 128 pixels past any screen edge, has Y at most
        /// 500, and at least one live ship exists. Ground enemies other than bat bodies also need
        /// every live ship to be more than 100 pixels away. TimeRemainingToFire is not refilled
        /// here, so once it is below zero, StartFiring and SetFiringPattern are called on every
        /// later call.
        /// </summary>
        private void RunFireTimer(float lrStep)
        {
            if (CheckOffScreen(this, 128))
            {
                return;
            }

            if (mPosition.Y > 500)
            {
                return;
            }

            numShips = 0;
            for (int i = 0; i < Player.Players.Length; i++)
            {
                if (Player.Players[i].Ship != null)
                {
                    if (!Player.Players[i].Ship.mbDying)
                    {
                        numShips++;
                        if (mbGroundBased == true)
                        {
                            lrDeadZone = Vector2.Distance(Player.Players[i].Ship.Position, mPosition);
                            if (lrDeadZone <= 100f)
                            {
                                // Returning here also skips the fire manager update for this
                                // frame.
                                if (Sprite.sheet != Config.EnemyBATBody)
                                {
                                    return;
                                }
                            }
                        }
                    }
                }
            }
            if (numShips == 0)
            {
                return;
            }

            TimeRemainingToFire -= lrStep;
            if (TimeRemainingToFire < 0f)
            {
                mNewFireManager.StartFiring();

                mNewFireManager.SetFiringPattern(5, 0.15f, NewFireManager.FirePattern.singleshot);
            }

            mNewFireManager.Update(lrStep);
        }

        /// <summary>
        /// Same as Die, but it also works on persistenttwat enemies, which Die ignores. Children
        /// are released back to front because SetParent removes them from this list.
        /// </summary>
        public void ForceDie_ONLY_USE_WHEN_CLEARING_LEVEL()
        {
            if (Asleep == false)
            {
                Asleep = true;
                mFireManager.EndAttackSequence();
                EnemyObjManager.EnemyDiedTrigger(this);
                FireTimerRunning = false;
                mChronoFireManager.Reset();
                if (Children.Count > 0)
                {
                    for (int i = Children.Count - 1; i >= 0; i--)
                    {
                        Children[i].SetParent(null);
                    }
                }
            }
        }

        /// <summary>
        /// Puts the enemy to sleep once: ends attacks, notifies EnemyObjManager, stops the fire
        /// timer, resets the chrono manager and detaches children. Enemies with persistenttwat
        /// behaviour ignore it.
        /// </summary>
        public void Die()
        {
            if (Behaviour == eEnemyBehaviour.persistenttwat)
            {
                return;
            }
          
            if (Asleep == false)
            {
                Asleep = true;
                mFireManager.EndAttackSequence();
                EnemyObjManager.EnemyDiedTrigger(this);
                FireTimerRunning = false;
                mChronoFireManager.Reset();
                if (Children.Count > 0)
                {
                    for (int i = Children.Count - 1; i >= 0; i--)
                    {
                        Children[i].SetParent(null);
                    }
                }
            }
        }

        /// <summary>
        /// Centres the hitbox on mPosition, then shifts it by the scroll offset. For example,
        /// position (100, 200) with a 64 by 64 box gives X 68 and Y 168 before the offset. It then
        /// refreshes the collision grid size.
        /// </summary>
        public void UpdateHitBox()
        {
            float lOffsetX = 0f;
            float lOffsetY = 0f;
            Hitbox.X = (int)(mPosition.X - (mHitBoxDimensions.X / 2f)) + (int)lOffsetX;
            Hitbox.Y = (int)(mPosition.Y - (mHitBoxDimensions.Y / 2f)) + (int)lOffsetY;
            Hitbox.Width = (int)mHitBoxDimensions.X;
            Hitbox.Height = (int)mHitBoxDimensions.Y;
            Hitbox.X += (int)World.mrHorizontalOffset;
            GetCollGridDimensions();
        }

        // part of the enemyobj update
        public void CheckPlayerCollisions(Vector2 lvPoscheck)
        {
            // Kills any live ship whose hitbox overlaps this one, with 9000 damage. It is skipped
            // while dying, until framelife reaches 10, for non-colliding enemies other than welded
            // parts, and for welded parts on level 2.
            if (mbDying)
            {
                return;
            }

            if (framelife < 10)
            {
                return;
            }

            if (!mbCanCollide && Behaviour != eEnemyBehaviour.weldedtoboss)
            {
                return;
            }

            if (Behaviour == eEnemyBehaviour.weldedtoboss && Config.CurrentLevel == 2)
            {
                return;
            }

            if (PlayerShip.PlayerShips.Count == 0)
            {
                return;
            }
          
            for (int i = 0; i < Player.Players.Length; i++)
            {
                if (Player.Players[i].Ship != null)
                {
                    if (!Player.Players[i].Ship.mbDying)
                    {
                        if (!Player.Players[i].Ship.mbDeathTriggered)
                        {
                            if (Hitbox.Intersects(Player.Players[i].Ship.Hitbox))
                            {
                                Player.Players[i].Ship.TakeDamage(9000f);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True on the first collidable nearby block whose hitbox overlaps this enemy's hitbox.
        /// </summary>
        public bool CheckSceneryCollisions()
        {
            int mnskip = 0;
            // The returned start index and the count written to mnskip delimit a run of block
            // indices in m_gridcache.
            int mnXsearch = Game1.mCollideBlockCollGrid.GetNeighbourIndices(mPosition, ref mnskip);

            for (int i = 0; i < mnskip; i++)
            {
                int mGridIndex = Game1.mCollideBlockCollGrid.m_gridcache[mnXsearch + i];
                if (CollideBlock.CollideBlocks[mGridIndex].mbCanCollide == true)
                {
                    if (Hitbox.Intersects(CollideBlock.CollideBlocks[mGridIndex].Hitbox))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True only for the two gunship behaviours.
        /// </summary>
        public bool IsSpecial(eEnemyBehaviour lBehaviour)
        {
            if (lBehaviour == eEnemyBehaviour.gunship)
            {
                return true;
            }
            if (lBehaviour == eEnemyBehaviour.gunshipnonpersist)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// BuildingOne uses a fixed 4 by 6 grid. Others divide the hitbox by 64 with integer
        /// division; for example, 200 by 130 gives 3 columns and 2 rows. It always returns true.
        /// </summary>
        public bool GetCollGridDimensions()
        {
            if (Sprite.sheet == Config.BuildingOne){
                mrSubBossGridSize = 64f;
                mnSubBossGridCols = 4;
                mnSubBossGridRows = 6;
                return true;
            }

            mrSubBossGridSize = 64f;
            mnSubBossGridCols = Hitbox.Width / 64;
            mnSubBossGridRows = Hitbox.Height / 64;

            return true;
        }

        /// <summary>
        /// Points the car at its parent each call; without a parent, the heading is unchanged.
        /// </summary>
        public void TrainChildLogic()
        {
            if (Parent != null)
            {
                Direction = Vector2.Normalize(Parent.mPosition - mPosition);
            }
            mbDirtyDirection = true;
        }

        /// <summary>
        /// Horizontal hairpin. The enemy flies left until VertDistTravelled passes turnBegin + 300,
        /// then curves toward the right screen edge at offset below its start row, switching to
        /// offset above once it is heading almost straight down. Near the target row it is marked
        /// as leaving and can no longer turn back vertically. With turnBegin 200 and Velocity 4,
        /// the straight run is 500 pixels, or 125 frames.
        /// </summary>
        public void HairpinLeftLogic(float turnBegin, float offset)
        {
            if (VertDistTravelled - 300f < turnBegin)
            {
                if (!HalfwayHairPin)
                {
                    Direction = new Vector2(-1f, 0f);
                    VertDistTravelled += Velocity * (Game1.timeStep * 60f);
                    return;
                }
            }
            else
            {
                Vector2 vTurnTarg;
                if (!HalfwayHairPin)
                {
                    vTurnTarg = new Vector2((float)Config.ScreenWidth, StartYLine + offset);
                }
                else
                {
                    vTurnTarg = new Vector2((float)Config.ScreenWidth, StartYLine - offset);
                }
                Vector2 vTurn = Vector2.Normalize(vTurnTarg - mPosition);
              
                if (Direction.Y > 0.9f && Direction.Y < 1f)
                {
                    HalfwayHairPin = true;
                }

                // The turn rate scales with speed: at Velocity 4, the heading gains 0.02 of the
                // target vector per frame.
                Direction += (vTurn * (0.01f * (Velocity / 2f) * (Game1.timeStep * 60f)));

                Direction.Normalize();
                if (mPosition.Y > StartYLine + (offset - 100f) && mPosition.Y < StartYLine + (offset + 100f))
                {
                    IsLeavingPlay = true;
                }
                if (IsLeavingPlay)
                {
                    if (offset > 0f)
                    {
                        if (Direction.Y < 0f)
                        {
                            Direction.Y = 0f;
                        }
                    }
                    if (offset < 0f)
                    {
                        if (Direction.Y > 0f)
                        {
                            Direction.Y = 0f;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Down hairpin. The enemy slows by 0.05 per call until it passes a quarter of the screen
        /// height or nearly stops, then steers toward a point far above and speeds up without
        /// limit. The 1-pixel nudge toward the centre keeps that point from lying exactly behind,
        /// where FacePoint would not turn.
        /// </summary>
        public void HairpinDownLogic()
        {
            if ((float)mPosition.Y > (float)Config.ScreenHeight / 4)
            {
                HalfwayHairPin = true;
            }
            if (HalfwayHairPin == false)
            {
                Velocity -= 0.05f;
                if (Velocity < 0.1f)
                {
                    HalfwayHairPin = true;
                    return;
                }
            }
            else if (mPosition.X < Config.ScreenWidth / 2)
            {
                taVector = mPosition;
                taVector.X += 1f;
                taVector.Y = -1000f;
                FacePoint(taVector, 5f);
                Velocity += 0.05f;
                return;
            }
            else
            {
                taVector = mPosition;
                taVector.X -= 1f;
                taVector.Y = -1000f;
                FacePoint(taVector, 5f);
                Velocity += 0.05f;
            }
        }

        /// <summary>
        /// Vertical mirror of HairpinLeftLogic. The enemy flies up for the straight run, then
        /// curves toward the bottom edge at offset right of its start column, switching to the left
        /// side once it is heading almost straight right. Near the target column it stops turning
        /// back horizontally.
        /// </summary>
        public void HairpinUpLogic(float turnBegin, float offset)
        {
            if (VertDistTravelled - 300f < turnBegin)
            {
                if (HalfwayHairPin == false)
                {
                    Direction = new Vector2(0f, -1f);
                    VertDistTravelled += (Velocity * (Game1.timeStep * 60f));
                    return;
                }
            }
            else
            {
                Vector2 vTurnTarg;
                if (!HalfwayHairPin)
                {
                    vTurnTarg = new Vector2(StartXLine + offset, (float)Config.ScreenHeight);
                }
                else
                {
                    vTurnTarg = new Vector2(StartXLine - offset, (float)Config.ScreenHeight);
                }
                Vector2 vTurn = Vector2.Normalize(vTurnTarg - mPosition);
                if (Direction.X > 0.9f && Direction.X < 1f)
                {
                    HalfwayHairPin = true;
                }

                Direction += (vTurn * (0.01f * (Velocity / 2f) * (Game1.timeStep * 60f)));
                Direction.Normalize();
                if (mPosition.X > StartXLine + (offset - 100f) && mPosition.X < StartXLine + (offset + 100f))
                {
                    IsLeavingPlay = true;
                }
                if (IsLeavingPlay)
                {
                    if (offset > 0f)
                    {
                        if (Direction.X < 0f)
                        {
                            Direction.X = 0f;
                        }
                    }
                    if (offset < 0f)
                    {
                        if (Direction.X > 0f)
                        {
                            Direction.X = 0f;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sways 1.5 pixels per frame and reverses past ±bobAmount; for example, 60 gives a
        /// 120-pixel swing. A zero vertical heading is set to 1, so Update also drifts the enemy
        /// down.
        /// </summary>
        public void SwayLeftRightLogic(int bobAmount)
        {
            if (Direction.Y == 0f)
            {
                Direction.Y = 1f;
            }
            if (HorzDirectionBob.X == 0f)
            {
                HorzDirectionBob.X = 1f;
            }
            if (HorzDirectionBob.X > 0f)
            {
                mPosition.X += (float)(1.5 * (Game1.timeStep * 60f));
                HorzDistanceBob += (float)(1.5 * (Game1.timeStep * 60f));
            }
            else
            {
                HorzDistanceBob -= (float)(1.5 * (Game1.timeStep * 60f));
                mPosition.X -= (float)(1.5 * (Game1.timeStep * 60f));
            }
            if (HorzDistanceBob < (float)(-(float)bobAmount) && HorzDirectionBob.X < 0f)
            {
                HorzDirectionBob.X = 1f;
            }
            if (HorzDistanceBob > (float)bobAmount && HorzDirectionBob.X > 0f)
            {
                HorzDirectionBob.X = -1f;
            }

        }

        /// <summary>
        /// Bobs down at 0.6 and up at 0.3 pixels per frame, reversing past ±bobAmount, so each
        /// upward leg takes twice as long as a downward one.
        /// </summary>
        public void BobUpDownLogic(int bobAmount)
        {
            if (VertDirectionBob.Y == 0f)
            {
                VertDirectionBob.Y = 1f;
            }
            if (VertDirectionBob.Y > 0f)
            {
                mPosition.Y += (float)(0.6 * (Game1.timeStep * 60f));
                VertDistanceBob += (float)(0.6 * (Game1.timeStep * 60f));

            }
            else
            {
                VertDistanceBob -= (float)(0.3 * (Game1.timeStep * 60f)); //shiftdown
                mPosition.Y -= (float)(0.3 * (Game1.timeStep * 60f));

            }
            if (VertDistanceBob < (float)(-(float)bobAmount) && VertDirectionBob.Y < 0f)
            {
                VertDirectionBob.Y = 1f;
            }
            if (VertDistanceBob > (float)bobAmount && VertDirectionBob.Y > 0f)
            {
                VertDirectionBob.Y = -1f;
            }
        }

        /// <summary>
        /// Clamps the enemy inside the side borders and points X away from the wall it touched; Y
        /// is untouched.
        /// </summary>
        public void LeftRightFencesLogic()
        {
            if (mPosition.X <= (Config.VertBorderWidth + Sprite.Origin.X ))
            {
                mPosition.X = Config.VertBorderWidth + Sprite.Origin.X;
                Direction.X = 1f;
            }
            if (mPosition.X >= ((Config.ScreenWidth - Config.VertBorderWidth) - Sprite.Origin.X))
            {
                mPosition.X = Config.ScreenWidth - Config.VertBorderWidth - Sprite.Origin.X;
                Direction.X = -1f;
            }
        }

        /// <summary>
        /// Space-invader march. Until StopYLine, the enemy moves straight down. A wall hit clamps
        /// it, starts a downward step, queues the reverse direction and tells the other invaders
        /// through NotifyInvaders. Each downward step lasts one sprite height, after which the
        /// queued direction takes over; for example, 32 pixels at Velocity 2 takes 16 frames.
        /// </summary>
        public void InvaderLogic()
        {
            if (Direction.Y == 0f && Direction.X == 0f)
            {
                Direction = new Vector2(0f, 1f);
                QueuedDirection = new Vector2(1f, 0f);
            }
            if (mPosition.Y < StopYLine)
            {
                Direction = new Vector2(0f, 1f);
                return;
            }
            if (mPosition.X < Sprite.Origin.X)
            {
                mPosition.X = Sprite.Origin.X;
                Direction = new Vector2(0f, 1f);
                QueuedDirection = new Vector2(1f, 0f);
                EnemyObjManager.NotifyInvaders(QueuedDirection);
            }
            if (mPosition.X > (float)Config.ScreenWidth - Sprite.Origin.X)
            {
                mPosition.X = (float)Config.ScreenWidth - Sprite.Origin.X;
                Direction = new Vector2(0f, 1f);
                QueuedDirection = new Vector2(-1f, 0f);
                EnemyObjManager.NotifyInvaders(QueuedDirection);
            }
            if (InvaderWallNotify)
            {
                Direction = new Vector2(0f, 1f);
            }
            if (Direction.Y > 0f)
            {
                VertDistTravelled += (Velocity * (Game1.timeStep * 60f));
                if (VertDistTravelled > (float)Sprite.Height)
                {
                    VertDistTravelled = 0f;
                    Direction = QueuedDirection;
                    InvaderWallNotify = false;
                }
            }
        }

        /// <summary>
        /// Once the enemy passes Y 300, the line is fixed at 300 and velocity acts as a spring: it
        /// drops while the enemy is past the line and grows while it is short of it. With a
        /// downward heading the enemy oscillates around Y 300, and velocity may turn negative.
        /// </summary>
        public void BouncerLogic()
        {
            if (mPosition.Y > 300f)
            {
                StartYLine = 300f;
            }
            if (StartYLine == 300f)
            {
                if (mPosition.Y > StartYLine)
                {
                    Velocity -= 0.1f * (Game1.timeStep * 60f);
                }
                if (mPosition.Y < StartYLine)
                {
                    Velocity += 0.1f * (Game1.timeStep * 60f);
                }
            }
        }

        /// <summary>
        /// Each call draws a line from 251 to 400, and whenever the gunship is past the new draw,
        /// that value becomes StartYLine, so the line shifts between frames. The spring runs only
        /// while StartYLine is positive, so a spawn above the screen keeps its speed until it takes
        /// its first line.
        /// </summary>
        public void GunshipLogic()
        {
            FireInterval = 0.75f;
            int randAddOn = random.Next(150) + 251; //originally 100, tweak to make gunships go "off screen"
            if (mPosition.Y > randAddOn)
            {
                StartYLine = randAddOn;
            }
            if (StartYLine > 0f)
            {
                if (mPosition.Y > StartYLine)
                {
                    Velocity -= 0.1f * (Game1.timeStep * 60f);
                }
                if (mPosition.Y < StartYLine)
                {
                    Velocity += 0.1f * (Game1.timeStep * 60f);
                }
            }
        }

        /// <summary>
        /// Drop-in. Once past StopYLine the enemy brakes by 0.25 per call, then holds still and
        /// marks itself ready to attack, turning to face the target after more than 5 attacks.
        /// After mrDropInTimer seconds it flies up, gaining 0.2 speed per call. Nothing happens
        /// while there is no target.
        /// </summary>
        public void DropInLogic(float lrStep)
        {
            Target = AcquireTarget();
            // Random.Next(-1, 1) returns -1 or 0, so the jitter is -0.01 or 0 pixels.
            float lnRand = (float)(random.Next(-1, 1) / 100f);
            if (Target == -1)
            {
                return;
            }
            if (Velocity < 0f)
            {
                Velocity = 0f;
            }
            if (mPosition.Y > StopYLine && Velocity > 0f && mrActivityTimer < mrDropInTimer)
            {
                mbReadyToAttack = false;
                Velocity -= 0.25f;
                FacePoint(new Vector2(mPosition.X + lnRand, 720f), 10f);
                return;
            }
            if (Velocity <= 0f && mrActivityTimer < mrDropInTimer)
            {
                mbReadyToAttack = true;
                if (Target == -1)
                {
                    return;
                }
                if (NumAttacks > 5)
                {
                    FacePoint(PlayerShip.PlayerShips[Target].Position, 2.5f);
                    return;
                }
            }
            else if (mrActivityTimer > mrDropInTimer)
            {
                mbReadyToAttack = false;
                FacePoint(new Vector2(mPosition.X + 0.01f, -2000f), 10f);
                Velocity += 0.2f;
            }
        }

        /// <summary>
        /// Settles on a random line from 151 to 450 for the first 10 counter units, about 10 frames
        /// at 60 Hz, then coasts. From 20 on, it loses 0.5 speed per frame and eventually reverses
        /// along its heading.
        /// </summary>
        public void GunshipLogicNonpersist(float lrStep)
        {
            FireInterval = 0.75f;
            mGenericTimer += (lrStep * 60);
            int lnRand = (random.Next(300) + 151);
            if (mPosition.Y > (float)lnRand)
            {
                StartYLine = (float)lnRand;
            }
            if (StartYLine > 0f && mGenericTimer < 10f)
            {
                if (mPosition.Y > StartYLine)
                {
                    Velocity -= 0.1f * (Game1.timeStep * 60f);
                }
                if (mPosition.Y < StartYLine)
                {
                    Velocity += 0.1f * (Game1.timeStep * 60f);
                }
            }
            if (mGenericTimer >= 20f)
            {
                Velocity -= 0.5f * (Game1.timeStep * 60f);
            }
        }

        /// <summary>
        /// One straight shot along Direction at speed 14.
        /// </summary>
        public void BulletHellDroneChildAttackLogic()
        {
            ProjectileObjManager.DoProjectile(eProjectileSprite.redanim4, mPosition, Direction, 14f, 1f, Config.nulltexture, false, 0, false,
                eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, mnEnemyIndexTag);
        }

        /// <summary>
        /// Two rings of 19 bullets, 20 degrees apart, with the second ring offset by 10 degrees.
        /// Each ring's bullets are cast to PlayerIndex 0 or 1 from the ring number.
        /// </summary>
        public void FriendlyCircleFire()
        {
            ProjectileObj mBullet;
            float tnAngle=0f;

            for (int i2 = 0; i2 < 2; i2++)
            {
                //two circles to make a large smooth wall
                tnAngle = 10 * i2;
                for (int i = 0; i <= 18; i++)
                {
                    tnAngle += 20f;
                    mBullet = ProjectileObjManager.DoProjectile(eProjectileSprite.plrgun1, mPosition, AngleToVector(MathHelper.ToRadians(tnAngle)), 32f, 250, Config.nulltexture,
                        false, (PlayerIndex)i2, true, eProjectileBehaviour.AOEBLAST, 0, eHitBoxName.GraceLASER, mnEnemyIndexTag);
                    mBullet.mbHasAdditiveGlow = true;
                    mBullet.mrAdditiveGlowScale = 4f;
                }
            }
        }

        public void ScrollDownBehaviour()
        {  
        }

        /// <summary>
        /// Forwards to the body sprite only; the turret keeps its sheet.
        /// </summary>
        public void SetSpriteSheet(SpriteSheet mSpriteSheet)
        {
            Sprite.SetSpriteSheet(mSpriteSheet);
        }

        /// <summary>
        /// Update returns early for welded parts, so this call from the boss is what places them.
        /// </summary>
        public void OrderBossUpdate(Vector2 lBossPosition)
        {
            // Both positions are the boss position plus the weld offset.
            mPosition = lBossPosition + mWeldOffset;
            mOffsetPos = lBossPosition + mWeldOffset;
        }


        /// <summary>
        /// Per-frame driver: timers, the behaviour routine, movement, turret, hitbox, player
        /// collisions, firing and off-screen removal. Welded boss parts are placed by their boss
        /// and only keep their hitbox and collisions here.
        /// </summary>
        public void Update(float lrStep)
        {
            if (Asleep)
            {
                return;
            }
            // Frames since Reset; collisions wait until this reaches 10.
            framelife++;
            mrActivityTimer += lrStep;
            // Recorded before any movement this frame.
            mLastPosition = mPosition;
            HandleDamageFX(lrStep);
            if (mrDamageMeterTimeout > 0f)
            {
                mrDamageMeterTimeout -= lrStep;
            }
            // Each rage bonus cooldown drops by one frame.
            for (int i = 0; i < HyperDamageTicks.Length; i++)
            {
                if (HyperDamageTicks[i] > 0)
                {
                    HyperDamageTicks[i]--;
                }
            }
            UpdateMageTags(lrStep);

            if (Behaviour == eEnemyBehaviour.weldedtoboss)
            {
                // Parts outlive a removed boss only parked off screen; they leave with it.
                if ((mbSubBoss && (mSubBossParent == null || !mSubBossParent.mbBossActive)) || (!mbSubBoss && (mBossParent == null || !mBossParent.mbBossActive)))
                {
                    Die();
                    return;
                }
                // Welded parts only refresh the hitbox, laser damage and player collisions here;
                // they neither fire nor leave the screen.
                UpdateHitBox();
                LaserCancelling();
                CheckPlayerCollisions(mPosition);
                return;
            }

            // Equals 1 at 60 Hz, so Velocity is in pixels per 60 Hz frame.
            float lrFrames = Game1.timeStep * 60f;
            if (Behaviour == eEnemyBehaviour.battleshipturret && Parent != null)
            {
                // Turrets ride on the battleship at their fixed offset.
                mPosition = Parent.mPosition + mBattleShipOffset;
            }
            else if (Behaviour == eEnemyBehaviour.dragontail && Parent != null)
            {
                // Each segment trails the one before it at tailSeg pixels.
                Vector2 lvToParent = Parent.mPosition - mPosition;
                float lrDist = lvToParent.Length();
                // Segments only pull in; a segment nearer than tailSeg keeps its spot. For
                // example, tailSeg 48 and a gap of 60 places the segment 48 pixels behind the
                // parent along the line between them.
                if (lrDist > tailSeg && lrDist > 0f)
                {
                    Direction = lvToParent / lrDist;
                    mPosition = Parent.mPosition - (Direction * tailSeg);
                    mbDirtyDirection = true;
                }
            }
            else
            {
                // Reached only when the tail has no parent; the sheet check makes the switch
                // happen once.
                if (Behaviour == eEnemyBehaviour.dragontail && myBoss != null && Sprite.sheet != Config.mChronoDragonTail_Destroyed)
                {
                    // A segment cut from the chain turns into wreckage and falls away.
                    SetSpriteSheet(Config.mChronoDragonTail_Destroyed);
                    Direction = new Vector2(0f, 1f);
                    mbDirtyDirection = true;
                }
                // The behaviour adjusts Direction and Velocity before the move.
                RunBehaviour(lrStep);
                mPosition += Direction * Velocity * lrFrames;
                // Ground enemies also scroll with the level unless the battleship pause is on.
                if (mbGroundBased && !World.mbPauseForBattleship)
                {
                    mPosition.Y += World.mScrollSpeed * lrFrames;
                }
            }

            // Homers, dragon heads and train heads re-aim their sprite every frame; other enemies
            // only when flagged.
            if (mbDirtyDirection || mbTrainHeadRot || Behaviour == eEnemyBehaviour.homer || Behaviour == eEnemyBehaviour.dragonhead)
            {
                // A zero heading keeps the last rotation.
                if (Direction != Vector2.Zero)
                {
                    spriteRot = VectorToAngle(Direction) - MathHelper.PiOver2;
                }
                mbDirtyDirection = false;
            }

            if (mbSpawnTanks)
            {
                SpawnTanks();
            }

            Sprite.Update(lrStep);
            if (mbHasTurret)
            {
                UpdateTurret();
                TurretSprite.Update(lrStep);
            }
            // The hitbox is rebuilt after moving, so collisions use this frame's position.
            UpdateHitBox();
            LaserCancelling();
            CheckPlayerCollisions(mPosition);
            // Buildings never fire.
            if (!mbIsBuilding)
            {
                RunFireTimer(lrStep);
            }

            // The 400-pixel border spares fresh spawns: top spawns start at Y -320 and side
            // spawns 200 pixels outside the playfield.
            if (CheckOffScreen(this, 400))
            {
                Die();
            }
        }

        /// <summary>
        /// Behaviours without a case here keep their heading and speed; hairpin_side shares the
        /// left hairpin routine.
        /// </summary>
        private void RunBehaviour(float lrStep)
        {
            switch (Behaviour)
            {
                case eEnemyBehaviour.hairpindown:
                    HairpinDownLogic();
                    break;
                case eEnemyBehaviour.hairpinup:
                    HairpinUpLogic(200f, 250f);
                    break;
                case eEnemyBehaviour.hairpinleft:
                case eEnemyBehaviour.hairpin_side:
                    HairpinLeftLogic(200f, 250f);
                    break;
                case eEnemyBehaviour.swayleftright:
                    SwayLeftRightLogic(60);
                    break;
                case eEnemyBehaviour.snakehoriz:
                    BobUpDownLogic(32);
                    LeftRightFencesLogic();
                    break;
                case eEnemyBehaviour.stationary:
                    BobUpDownLogic(16);
                    break;
                case eEnemyBehaviour.invader:
                    InvaderLogic();
                    break;
                case eEnemyBehaviour.bounce:
                    BouncerLogic();
                    BounceLogic();
                    break;
                case eEnemyBehaviour.gunship:
                    GunshipLogic();
                    break;
                case eEnemyBehaviour.gunshipnonpersist:
                    GunshipLogicNonpersist(lrStep);
                    break;
                case eEnemyBehaviour.dropin:
                    DropInLogic(lrStep);
                    break;
                case eEnemyBehaviour.homer:
                    HomerLogic();
                    break;
                case eEnemyBehaviour.dragonhead:
                    dragonTracker += lrStep;
                    HomerLogic();
                    break;
                case eEnemyBehaviour.trainChild:
                    TrainChildLogic();
                    break;
                case eEnemyBehaviour.trainMaster:
                    TrainAttackLogic();
                    break;
            }
        }

        /// <summary>
        /// Garages let out a tank every 90 frames, five at most.
        /// </summary>
        private void SpawnTanks()
        {
            // Reset sets the ticker to 90, so the first tank appears 90 frames after spawn. Each
            // tank starts tankSpawnerYOffset below the garage and scrolls with the ground.
            mnTankSpawnTicker--;
            if (mnTankSpawnTicker > 0 || mnTanksSpawned >= 5)
            {
                return;
            }
            mnTankSpawnTicker = 90;
            mnTanksSpawned++;
            EnemyObj lTank = EnemyObjManager.DoNewEnemy(true, Config.EnemyMechaTank, Config.EnemyMechaTankTurret, eEnemyBehaviour.simplescroll, mPosition + new Vector2(0f, tankSpawnerYOffset), 3f, 1f, false, new Vector2(0f, 1f), eHitBoxName.Enemy64);
            lTank.mbGroundBased = true;
        }

        /// <summary>
        /// Blows the enemy up: explosions, the explosion sound, cash when lbCash or lbSplit is
        /// set, a score popup unless silent, then Die.
        /// </summary>
        public void Explode(bool lbCash, bool lbSplit, PlayerIndex lPlayer, bool lbSilent)
        {
            // Dying is set before any effects, so re-entry stops at this guard, and the beam is
            // cut at once.
            if (Asleep || mbDying)
            {
                return;
            }
            mbDying = true;
            mbLaserOn = false;
            mrBeamWidth = 0f;
            for (int i = 0; i < mnNumExplosions; i++)
            {
                // Offsets grow with the index: the first explosion sits at the centre and the
                // second within 16 pixels of it.
                Vector2 lvOffset = new Vector2(random.Next(-16, 17) * i, random.Next(-16, 17) * i);
                NormPartObjManager.DoParticle(Config.Explosion, mPosition + lvOffset, Direction, 0f, eEffectObjType.explosion);
            }
            AudioManager.PlaySound(SoundType.Explosion);
            // Cash uses mnCashWorth whenever either flag is set.
            if (lbCash || lbSplit)
            {
                CashBonusManager.SpawnCash(mnCashWorth, mPosition, 1, lPlayer);
            }
            if (!lbSilent && mnDecidedScore > 0)
            {
                TextParticleManager.DoNewString(mPosition, new Vector2(0f, -1f), 1f, mnDecidedScore.ToString(), Color.White, (int)lPlayer);
            }
            Die();
        }

        /// <summary>
        /// Builds the beam from mPosition at angleDeg (90 points down) to the screen edge, widens
        /// it toward mnBeamWidth, and hurts every ship whose hitbox the beam touches.
        /// </summary>
        public void NewLASER(float angleDeg, float lrStep, bool darkCore)
        {
            // Width grows by mrBeamIncrement per 60 Hz frame; for example, at 16 per frame it
            // reaches 32 in two frames.
            mbDarkCore = darkCore;
            mrBeamWidth += mrBeamIncrement * (lrStep * 60f);
            if (mrBeamWidth > mnBeamWidth)
            {
                mrBeamWidth = mnBeamWidth;
            }
            Vector2 lvDir = Utility.AngleToVector(MathHelper.ToRadians(angleDeg));
            // Length to the first screen edge along the beam.
            float lrLength = 2000f;
            // Each axis gives the distance to the edge the beam is heading for, and the shortest
            // wins. From (640, 100) at 90 degrees, with ScreenHeight 720, the length is 620.
            if (lvDir.X > 0.0001f) lrLength = Math.Min(lrLength, (Config.ScreenWidth - mPosition.X) / lvDir.X);
            if (lvDir.X < -0.0001f) lrLength = Math.Min(lrLength, -mPosition.X / lvDir.X);
            if (lvDir.Y > 0.0001f) lrLength = Math.Min(lrLength, (Config.ScreenHeight - mPosition.Y) / lvDir.Y);
            if (lvDir.Y < -0.0001f) lrLength = Math.Min(lrLength, -mPosition.Y / lvDir.Y);
            // An origin outside the screen can give a negative length, which is clamped to 0.
            if (lrLength < 0f)
            {
                lrLength = 0f;
            }
            mMaxBeamLength = (int)lrLength;
            mBeamTip = mPosition + (lvDir * mMaxBeamLength);
            // The box spans both ends of the beam, padded by half the width on every side.
            // Diagonal beams give a loose box, which the distance test below refines.
            int lnHalf = (int)(mrBeamWidth / 2f);
            mBeamHitBox = new Rectangle((int)Math.Min(mPosition.X, mBeamTip.X) - lnHalf, (int)Math.Min(mPosition.Y, mBeamTip.Y) - lnHalf,
                (int)Math.Abs(mBeamTip.X - mPosition.X) + (lnHalf * 2), (int)Math.Abs(mBeamTip.Y - mPosition.Y) + (lnHalf * 2));

            for (int i = 0; i < Player.Players.Length; i++)
            {
                PlayerShip lShip = Player.Players[i].Ship;
                if (lShip == null || lShip.mbDying || lShip.mbDeathTriggered)
                {
                    continue;
                }
                mPlayerLaserBox = lShip.Hitbox;
                mrKnownShipShieldRadius[i] = Math.Max(mPlayerLaserBox.Width, mPlayerLaserBox.Height) / 2f;
                if (!mBeamHitBox.Intersects(mPlayerLaserBox))
                {
                    continue;
                }
                // Distance from the ship centre to the beam line.
                Vector2 lvShip = new Vector2(mPlayerLaserBox.Center.X, mPlayerLaserBox.Center.Y) - mPosition;
                // Projects the ship centre onto the beam, clamped to its length, and measures the
                // perpendicular gap. A hit needs that gap to be within half the beam width plus
                // the ship radius, and it kills the ship with 9000 damage.
                float lrAlong = MathHelper.Clamp(Vector2.Dot(lvShip, lvDir), 0f, mMaxBeamLength);
                float lrAway = Vector2.Distance(lvShip, lvDir * lrAlong);
                if (lrAway <= (mrBeamWidth / 2f) + mrKnownShipShieldRadius[i])
                {
                    lShip.TakeDamage(9000f);
                }
            }
        }

        /// <summary>
        /// Draws the beam body from mPosition to mBeamTip, then its tip. The additive pass draws
        /// the glow, the alpha pass the dark core. Needs a batch already begun.
        /// </summary>
        public void DrawLASER(SpriteBatch lBatch, int lnAlpha, bool lbAdditive)
        {
            // Nothing is drawn when the enemy is asleep, when there is no beam, or when the length
            // is zero; the alpha pass draws only dark cores.
            if (Asleep || (!mbLaserOn && mrBeamWidth <= 0f) || mMaxBeamLength <= 0)
            {
                return;
            }
            if (!lbAdditive && !mbDarkCore)
            {
                return;
            }
            int lnIndex = mbDarkCore ? 2 : 0;
            Texture2D lBeam = Config.mAlphaLaser[lnIndex].Textures[0];
            Texture2D lTip = Config.mAlphaLaserTips[lnIndex].Textures[0];
            if (lBeam == null)
            {
                return;
            }
            // White in the additive pass and black for the dark core, both at lnAlpha.
            Color lCol = lbAdditive ? new Color(255, 255, 255, lnAlpha) : new Color(0, 0, 0, lnAlpha);
            Vector2 lvBeam = mBeamTip - mPosition;
            // The texture runs along its height, so rotating by the beam angle minus a quarter
            // turn lines that height up with the beam.
            float lrRot = VectorToAngle(lvBeam) - MathHelper.PiOver2;
            mRect_LaserSrc = new Rectangle(0, 0, lBeam.Width, lBeam.Height);
            // Places the top centre of the texture at mPosition, with width equal to the current
            // beam width (at least 1) and height equal to the beam length.
            mRect_LaserDest = new Rectangle((int)mPosition.X, (int)mPosition.Y, (int)Math.Max(mrBeamWidth, 1f), mMaxBeamLength);
            lBatch.Draw(lBeam, mRect_LaserDest, mRect_LaserSrc, lCol, lrRot, new Vector2(lBeam.Width / 2f, 0f), SpriteEffects.None, 0f);
            if (lTip != null)
            {
                // The tip scales with the beam; for example, width 16 of 32 draws it at half size.
                lBatch.Draw(lTip, mBeamTip, null, lCol, lrRot, new Vector2(lTip.Width / 2f, lTip.Height / 2f), mrBeamWidth / mnBeamWidth, SpriteEffects.None, 0f);
            }
        }

        /// <summary>
        /// Narrows the beam by one increment per call; at zero width its hitbox is cleared.
        /// </summary>
        public void FADELaser()
        {
            // Not scaled by frame time, unlike the widening in NewLASER; for example, a 32-wide
            // beam at 16 per call closes in two calls.
            mrBeamWidth -= mrBeamIncrement;
            if (mrBeamWidth <= 0f)
            {
                mrBeamWidth = 0f;
                mBeamHitBox = new Rectangle(0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Chains eight tail segments behind a fresh dragon head, each parented to the one
        /// before it, as SpawnTrain links a train.
        /// </summary>
        public void SpawnDragonTail()
        {
            // Segments are spaced three quarters of a tile width apart along the head's reverse
            // heading, each placed behind the one before. mbMasterDragon marks the head.
            mbMasterDragon = true;
            EnemyObj lLast = this;
            float lrSeg = Config.mChronoDragonTail.TileWidth * 0.75f;
            for (int i = 0; i < 8; i++)
            {
                EnemyObj lSeg = EnemyObjManager.DoNewEnemy(true, Config.mChronoDragonTail, null, eEnemyBehaviour.dragontail, lLast.mPosition - (Direction * lrSeg), 60f, Velocity, false, Direction, mHitBoxName);
                lSeg.SetParent(lLast);
                lSeg.myBoss = this;
                lSeg.tailSeg = lrSeg;
                lLast = lSeg;
            }
        }

        /// <summary>
        /// Draws the enemy, its turret on top, tinted red while the damage flash runs. Submerged
        /// enemies are left to DrawSubmergedHack. Needs a batch already begun.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (Asleep || mbSubmerged)
            {
                return;
            }
            Vector2 lvPos = mPosition;
            lvPos.X += World.mrHorizontalOffset;
            Color lCol = mDrawCol;
            // The damage tint keeps the current alpha.
            if (DmgEffectTimer > 0f)
            {
                lCol = new Color(255, 96, 96, (int)mDrawCol.A);
            }
            Sprite.DrawWithAlpha(spriteBatch, lvPos, spriteRot, 0f, lCol.R, lCol.G, lCol.B, lCol.A, 0.5f);
            if (FGSprite != null)
            {
                FGSprite.DrawWithAlpha(spriteBatch, lvPos, spriteRot, 0f, lCol.R, lCol.G, lCol.B, lCol.A, 0.5f);
            }
            if (mbHasTurret)
            {
                // Eight-direction turrets use the snapped spriteRot; other turrets use their
                // smoothed turret rotation.
                TurretSprite.DrawWithAlpha(spriteBatch, lvPos, mb8dirTurret ? spriteRot : mrTurretRotation, 0f, lCol.R, lCol.G, lCol.B, lCol.A, 0.5f);
            }
        }

        public void DrawStringWithShadow(SpriteFont lFont, Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch mSpriteBatch)
        {
            // Draws the string once, centred on lPos by using half its measured size as the
            // origin, so scaling grows it around that centre. A null font falls back to
            // Game1.font.
            if (lFont == null)
            {
                lFont = Game1.font;
            }
            
            Vector2 lOffsetPos = lFont.MeasureString(lString);
            lOffsetPos = new Vector2(lOffsetPos.X / 2, lOffsetPos.Y / 2);

            mSpriteBatch.DrawString(lFont, lString, lPos + new Vector2(0f, 0f), lCol, 0f, lOffsetPos, lrScale,
                SpriteEffects.None, 0.5f);


            
        }
    }
}
