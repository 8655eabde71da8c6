/*
 * Holds the player ship's state and a few of its per-frame and input routines. The constructor
 * registers each new ship in the shared static PlayerShips list and sets its defaults. It then
 * reads per-player settings from Player and ScoreManager, applies any carried-over upgrades, and
 * clears those carryover slots so they take effect once. UpdateSideGuns and UpdateAkaneClone are
 * meant to be called each frame: they ease gun angles and the clone position a fixed step or
 * fraction at a time. The remaining methods flip mode flags in response to input, and
 * ToggleShipFacing also rebuilds the laser through ResetLaser.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using System.Threading;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Content;

namespace Chronoblast
{
    public partial class PlayerShip : Ship
    {
        public Color shieldColor;
        public Vector2 DesiredDirection;
        public Vector2 DesiredBotDir;
        public Vector2 m_AI_DestinationVector;
        public Vector2 mRestPosition;
        public Vector2 mBotPrePlannedVector;
        public Vector2 mShotDirection;
        public Vector2 mBeamOrigin;
        public Vector2 mBeamTipPos;
        public Vector2 mOptionPos_1, mOptionPos_2, mOptionPos, mOption2Pos;
        public Vector2 mFixItPos, mFixItPos2;
        public Vector2 mExplosionPoint;
        public Vector2 mTimeBombPosition;
        public Vector2 mReticlePos;
        public Vector2 mSecDir, mSecPos, mSecSpritePos;
        public Vector2 mStasisIconPos;
        // FireLaser's beams leave from the ship's barrels, the same points as the wave gun's.
        public Vector2 LeftLaserOffset = new Vector2(-23f, -22f), MidLaserOffset = new Vector2(0f, -22f), RightLaserOffset = new Vector2(23f, -22f);
        public Vector2 mLeftLaserDir, mRightLaserDir;
        public Vector2 AkaneClonePos;

        #region variable declaration

        /// <summary>
        /// Created in the constructor, which attaches bombTimer_Fire to its Fire event.
        /// </summary>
        private Timer bombTimer;
        public float mrRageTimer;
        public ePlayDifficulty mPlayStyle;
        public eSuperStyle mSuperStyle;
        public int mnGemRankBonus;
        public float mrExploScale;
        public byte mExploAlpha;
        public bool mbExplosionContracting;
        public float mrFixItAngle;
        public bool TapFireMode;
        /// <summary>
        /// Laser state that the constructor leaves at its defaults, except mnLaserAnim (64) and
        /// mnLaserFramesMax (5).
        /// </summary>
        public int FramesForLaser;
        public int RAGE_LEVEL_IN_USE;
        private int mnLaserAnim;
        private int mnTipBaseAnim;
        private int mnLaserFrames;
        private int mnLaserFramesMax;
        public bool mbAkaneCloneSet;
        public int mnAkaneShotDelay;
        public bool mbHYPERSOUND_WARNING;
        public bool mbHYPERSOUND_3;
        public bool mbHYPERSOUND_2;
        public bool mbHYPERSOUND_1;
        public bool mbHYPERSOUND_OVER;
        /// <summary>
        /// Side gun angles moved by UpdateSideGuns. The left gun works between REST (-90) and MAX
        /// (-180), so its MAX is the smaller number. The right gun works between REST (-90) and
        /// MAX, and the constructor leaves RIGHT_MAX at the float default of 0.
        /// </summary>
        public float mrDDP_GREENGUN_LEFT_REST;
        public float mrDDP_GREENGUN_LEFT_ANGLE;
        public float mrDDP_GREENGUN_LEFT_MAX;
        public float mrDDP_GREENGUN_RIGHT_REST;
        public float mrDDP_GREENGUN_RIGHT_ANGLE;
        public float mrDDP_GREENGUN_RIGHT_MAX;
        public float mOptionRot_1;
        public float mOptionRot_2;
        public float mrOptionBaseDamage;
        public float mrOptionAngle;
        public float mrDesiredOptionAngle;
        public float mrOptionDistance;
        public float mrLaserOptionDistance;
        public float mrGunOptionDistance;
        public float mrOption2Angle;
        public float mrDesiredOption2Angle;
        public bool mbDoSpecialShot;
        public float mrShieldScale;
        public float mrShieldScaleMax;
        public float mrShieldAngle;
        public Sprite mHitboxGlow;
        public int mnNumBullets;
        public float mrAutoCooldown;
        public bool mbAllowedToFire;
        public bool mbSouthFacing;
        public float mrShipFacing;
        public float mrAkaneShotAngle;
        public int mnAkaneSlashFrame;
        public int mnAkaneIncrement;
        public float mrAkaneSlashTimer;
        public float mrAkaneSlashInterval;
        public bool mbAkaneIsSlashing;
        public Rectangle mRect_LaserSrc;
        public Rectangle mRect_LaserDest;
        public bool mbSecondaryShot;
        public bool mbWeaponSwitchReady;
        public float mrDefenseEnergy;
        public bool mbDefensiveMode;
        public float mrGunFireTimer;
        public float mrGunFireMax;
        public float mrGunFireReset;
        public float mrLaserDeflectTimeout;
        public float mrSaschaLaserTimeout;
        public float mrGunHeat;
        public float mrLaserHeat;
        public float mrGunHeatCoolDown;
        public float mrLaserHeatCoolDown;
        public int mnRankMultiplier;
        public float mrRankCoolDown;
        public float mrGraceLaserBulletTimer;
        public float mrLeftGunAngle;
        public float mrRightGunAngle;
        public float mrLeftVariableGunAngle;
        public float mrRightVariableGunAngle;
        public bool mbChronoBlastActive;
        public bool mbChronoOver;
        public float mrChronoTicker;
        public float mrChronoRotate;
        /// <summary>
        /// Both arrays get four slots in the constructor, and every slot starts null.
        /// </summary>
        public EnemyObj[] mLastMageTarget;
        public EnemyObj[] mCurrentMageTarget;
        public List<EnemyObj> mMissileTargetList;
        public float mrMageLockTimer;
        public float mrMageMaxLock;
        public float mrMissileSoundTimer;
        public int mMissileSoundCount;
        public float mrValeriaLaserAngle;
        public float mrRingShieldScale;
        public float mrRingShieldPulse;
        public float mrBrightShieldDistance;
        public int mnScoreMultiplier;
        public float mrLeftVibrateTimeout;
        public float mrRightVibrateTimeout;
        public float mrLeftVibrate;
        public float mrRightVibrate;
        public float mrLastLeftVibrate;
        public float mrLastRightVibrate;
        public float mrSideArmTimer;
        public float mrTractionBeamTimer;
        public float mrAnimTimer;
        public float mrAnimTick;
        private float mrValeriaTimer;
        public bool mbValLeft;
        public bool mbValRight;
        public int mnGraceFireCount;
        /// <summary>
        /// The constructor sets this to 600.
        /// </summary>
        public float mrEnergyMax;
        public float mrFlashEnergy;
        public float mrFlashTimeout;
        public bool mbFlashShield;
        public bool mbFlashAvailable;
        public bool mbDarkCore;
        public float mrAggressionEnergy;
        public float mrAggressionTimeout;
        public float mrPrimClassDowntime;
        public float mrSecClassDowntime;
        public float mrComboEnergy;
        public float mrHyperEnergy;
        public bool mbHyperMode;
        public bool mb_shieldPressed;
        public bool mbSaschaOverdrive;
        public int mnGunLevel;
        public int mnLaserLevel;
        public float mBaseGunDamage;
        public float mBaseLaserDamage;
        public float mrRocketReloadTimer;
        public int mnRocketCapacity;
        public eProjectileSprite mGunSheet;
        public bool mbFlashShieldDeployed;
        public float mrFlashShieldScale;
        public float mrFireAnimTimer;
        public int mnFireLevel;
        private int mnMegaLaserInterval;
        public int mnMegaLaserFrame;
        private float mrTimeStepFix;
        public float mrEngineTimer;
        public bool mbEnergyMaxTriggered;
        public bool mbDeathTriggered;
        public float mrDeathTrigTimer;
        public bool mbDeployAnnounced;
        public float mrShieldDamageTimer;
        public float mrShieldDamageMax;
        public float mrShieldRecovery;
        public float mrShieldRecoveryMax;
        public bool mbFirePressed;
        public bool mbFireWasPressed;
        public bool mbSlowPressed;
        public bool mbSlowWasPressed;
        public bool mbSpecialIsReady;
        public bool AIControlled;
        public bool mbDying;
        public bool mbSpawning;
        public bool mbEjected;
        public int mnShotCount;
        public float mrSwordSwing;
        private byte mInvincibilityAlpha;
        /// <summary>
        /// Set from the shield-level health before Health is dropped to 1, so it keeps the larger
        /// figure.
        /// </summary>
        public int mnInitialHealth;
        public float mrTempHealth;
        private float mrHealEffectTimer;
        private float mrHealFlashInterval;
        public float mrBombMeter;
        public int mnFireFlyCount;
        public float mrFireFlyManaCost;
        public Sprite mReticle;
        public List<EnemyObj> mFireFlyTargets;
        public Rectangle mReticleRect;
        public Sprite mLaserBlast;
        public Sprite mLaserTip;
        public bool mbTurretEnabled;
        public float IntendedAngle;
        public float TurnIncrement;
        public bool mbTurretShoulders;
        public bool mbShieldExpired;
        public float mrBulletShieldDeployCost;
        public float mrBulletShieldMaintainCost;
        public float mrBulletShieldAccumulatedDamage;
        public bool mbBulletShieldActive;
        public float mrShieldTimer;
        public int mnShieldLevel;
        public List<ProjectileObj> maTankFlys;
        public float mrDeflectScale;
        public float mrDeflectAngle;
        public float mrDeflectMaxAngle;
        public float mrDeflectCoolDown;
        public Rectangle mDeflectHitbox;
        public float mrDeflect_CoolAkane;
        public float mrDeflect_CoolGrace;
        public float mrDeflect_CoolSascha;
        public float mrDeflect_CoolValeria;
        public float mrCurrentMaxCooldown;
        public float mrTimeBombTimer;
        public bool mbTimeBombActive;
        private int mnShieldTmpHealthAlpha;
        private bool shieldColSet;
        private float mShieldRotation;
        public Rectangle mShieldSrcRect;
        public Rectangle mManaRect;
        private float mShieldScale;
        public Rectangle mLaserRectangle;
        public Rectangle mLaserImpactRect;
        public bool mbAltFireMode;
        public float mSachaLaserXOffset;
        public float mBulletLaserShotTime;
        public Rectangle secHitbox;
        public bool mbEndSequenceTriggered;
        public bool mbIsStasisCapable;
        public bool mbIsLaserPanCapable;
        public bool mbLaserPanEnabled;
        public float mInvincibilityTimer;
        private int mInvincibilityParticleTimer;
        public float mrComboDecrement;
        public float mrMaxFlashShieldCooldown;
        public float mrFlashShieldCooldown;
        public float mrFlashShieldTimer;
        public float mrFlashShieldLifeSpan;
        public bool mbInvincibleToDark;
        public bool mbInvincibleToBright;
        private int pShipFirePower;
        private int pShipLaserPower;
        /// <summary>
        /// Mana values: the cap is 300, the regain is overwritten to 1 late in the constructor, and
        /// the recharge depends on the game mode.
        /// </summary>
        public float mrMana;
        public float mrManaRegain;
        public float mrManaMax;
        public float mrManaTimer;
        public float mrManaRecharge;
        public bool mbManaAbilityActive;
        public float mrStasisManaCost;
        public Sprite mSecSprite;
        public Sprite mAccessorySprite;
        private float mGunDamage;
        public int mBeamSegments;
        public int mBeamSpeed;
        public Rectangle mBeamHitBox;
        public Rectangle mBeamDrawRect;
        public int mBeamTip;
        public int mMaxBeamLength;
        public float mrBeamAura;
        public float LeftLaserAngle;
        public float RightLaserAngle;
        private float mLaserFireTimer;
        private eProjectileSprite mLaserProjSprite;
        private HitBox mLaserHitBox;
        private float mLaserDamage;
        public float mrLaserManaCost;
        public eProjectileSprite mLaserBombProjSprite;
        public int mnLaserBombPasses;
        public bool mbLaserBombActive;
        public float mrLaserBombSpeed;
        public float LeftLaserBombAngle;
        public float RightLaserBombAngle;
        public float mrLaserBombDamage;
        public int CycleDir;
        private float mrLaserBombTime;
        private float mrLaserBombProjectileTimer;
        private float nmeDistance;
        public float mrPhoenixManaCost;
        private bool mbTimeWarpCompensate;


        /// <summary>
        /// Shared by every PlayerShip: each constructor call appends the new ship, and nothing in
        /// this class removes it.
        /// </summary>
        public static List<GameNode> PlayerShips = new List<GameNode>();
        public static List<int> PruneIndexes = new List<int>();

        public bool Asleep;
        public float RocketTimer;
        public float FrontGunTimer;
        /// <summary>
        /// Also set to true again in the constructor.
        /// </summary>
        public bool mbSpawnCollCheck = true;
        public int RocketToFire;

        /// <summary>
        /// Starts as the null texture and is replaced by the sprite sheet passed to the
        /// constructor.
        /// </summary>
        private SpriteSheet mOriginalSheet = Config.nulltexture;
        public SpriteSheet mAltSheet = Config.nulltexture;

        public bool mbLaserCancelBombActive;

        private int numDraws;

        private float hyperAngle;
        public Rectangle MegaLaserRect;
        private Rectangle MegaLaserSource;
        private float MegaLaserMaxWidth;
        private float MegaLaserWidth;
        private float MegaLaserCounter;
        private float optionUpdates;
        private float AkaneBaseAngle;
        private int AkaneSlowSpeed;
        public bool mbBulletCancelBlast;
        public Rectangle mCancelRectangle;
        private int graceticker;
        private int fanshotticker;
        private int laserCycles;
        private int lastGraceHeightCheck;
        private EnemyObj m_AI_Target;
        private float mr_AI_MinimumVertSafeDistance;
        private float mr_AI_FireDistanceX;
        private float mr_AI_MinimumShipSpacing;
        private float mr_AI_ProjectileDodgeDistance;
        private float mr_AI_ProjectilePanicDistance;
        private float mr_AI_EnemyDodgeDistance;
        private bool mb_AI_HaveTarget;
        public bool mbBotWantsLeft;
        public bool mbBotWantsRight;
        public bool mbBotWantsDown;
        public bool mbBotWantsUp;
        public bool mbBotHasPrePlannedVector;
        public bool mbAI_AlwaysDodge;
        public bool mbBotPanic;

        #endregion

        #region update logic

        /// <summary>
        /// Eases the two side guns toward their rest or max angle by a fixed step per call, driven
        /// by the sign of moveDir.X. Example for a non-Akane ship held left: the left angle goes
        /// from -90 to -92, -94 and so on, reaching -180 after 45 calls. On release it climbs back
        /// by 2 per call.
        /// </summary>
        public void UpdateSideGuns(Vector2 moveDir)
        {
            // Step per call; Akane uses 2.5, which covers the 90-unit left range in 36 calls.
            float lrOffset = 2;
            float lr = moveDir.X;
            // Akane's guns respond mirrored to the input. In alt fire mode Akane's input is
            // ignored, so the guns always drift back to rest.
            if (GetPilotClass() == ePilotClass.Akane) { lr = -lr; lrOffset = 2.5f; if (mbAltFireMode) { lr = 0; } }
            // No horizontal input: both guns step back toward rest.
            if (lr == 0)
            {
                if (mrDDP_GREENGUN_LEFT_ANGLE < mrDDP_GREENGUN_LEFT_REST)
                { mrDDP_GREENGUN_LEFT_ANGLE += lrOffset; }
                if (mrDDP_GREENGUN_RIGHT_ANGLE > mrDDP_GREENGUN_RIGHT_REST)
                { mrDDP_GREENGUN_RIGHT_ANGLE -= lrOffset; }
            }
            else if (lr < 0)
            {
                // Moving left: the left gun opens toward its max while the right gun returns to
                // rest.
                if (mrDDP_GREENGUN_LEFT_ANGLE > mrDDP_GREENGUN_LEFT_MAX)
                { mrDDP_GREENGUN_LEFT_ANGLE -= lrOffset; }
                if (mrDDP_GREENGUN_RIGHT_ANGLE > mrDDP_GREENGUN_RIGHT_REST)
                { mrDDP_GREENGUN_RIGHT_ANGLE -= lrOffset; }
            }
            else if (lr > 0)
            {
                // Moving right: the right gun opens toward its max while the left gun returns to
                // rest.
                if (mrDDP_GREENGUN_RIGHT_ANGLE < mrDDP_GREENGUN_RIGHT_MAX)
                { mrDDP_GREENGUN_RIGHT_ANGLE += lrOffset; }
                if (mrDDP_GREENGUN_LEFT_ANGLE < mrDDP_GREENGUN_LEFT_REST)
                { mrDDP_GREENGUN_LEFT_ANGLE += lrOffset; }
            }
            // A step can pass the limit when the angle is not a whole number of steps from it. For
            // example, a left angle of -91 plus 2 gives -89, and the next line clamps it back to
            // -90. These four lines keep each gun inside its range.
            if (mrDDP_GREENGUN_RIGHT_ANGLE < mrDDP_GREENGUN_RIGHT_REST) { mrDDP_GREENGUN_RIGHT_ANGLE = mrDDP_GREENGUN_RIGHT_REST; }
            if (mrDDP_GREENGUN_RIGHT_ANGLE > mrDDP_GREENGUN_RIGHT_MAX) { mrDDP_GREENGUN_RIGHT_ANGLE = mrDDP_GREENGUN_RIGHT_MAX; }
            if (mrDDP_GREENGUN_LEFT_ANGLE < mrDDP_GREENGUN_LEFT_MAX) { mrDDP_GREENGUN_LEFT_ANGLE = mrDDP_GREENGUN_LEFT_MAX; }
            if (mrDDP_GREENGUN_LEFT_ANGLE > mrDDP_GREENGUN_LEFT_REST) { mrDDP_GREENGUN_LEFT_ANGLE = mrDDP_GREENGUN_LEFT_REST; }
        }

        /// <summary>
        /// Returns the angle of the vector in radians via Atan2(y, x). For example, (0, -1) gives
        /// -π/2, and the zero vector gives 0.
        /// </summary>
        public float VectorToAngle(Vector2 vector)
        {
            return (float)Math.Atan2(vector.Y, vector.X);
        }

        /// <summary>
        /// Inverse of VectorToAngle: yields a unit vector, so -π/2 returns roughly (0, -1).
        /// </summary>
        public Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)Math.Cos(angle), (float)Math.Sin(angle));
        }

        ///<summary>
        ///Creates a new PlayerShip, calls the Ship constructor.
        ///Defines all PlayerShip variables.
        ///</summary>
        ///<param name="spriteSheet">The SpriteSheet used to construct the Ship()</param>
        ///<param name="lPlayerIndex">The PlayerIndex of the ship, or who controls the ship.  From XNA.</param>
        public PlayerShip(SpriteSheet spriteSheet, PlayerIndex lPlayerIndex) : base(spriteSheet)
            {
                // The same three explosion values are assigned again near the end of the
                // constructor.
                this.mExplosionPoint = Vector2.Zero;
                this.mrExploScale = 0.25f;
                this.mExploAlpha = 255;
                // 0x40 is 64.
                this.mnLaserAnim = 0x40;
                this.mnLaserFramesMax = 5;
                this.AkaneClonePos = Vector2.Zero;
                this.mrDDP_GREENGUN_LEFT_REST = -90f;
                this.mrDDP_GREENGUN_LEFT_ANGLE = -90f;
                this.mrDDP_GREENGUN_LEFT_MAX = -180f;
                this.mrDDP_GREENGUN_RIGHT_REST = -90f;
                this.mrDDP_GREENGUN_RIGHT_ANGLE = -90f;
                this.mOptionPos_1 = Vector2.Zero;
                this.mOptionPos_2 = Vector2.Zero;
                this.mFixItPos = Vector2.Zero;
                this.mFixItPos2 = Vector2.Zero;
                this.mrOptionBaseDamage = 0.25f;
                this.mrOptionAngle = 90f;
                this.mrDesiredOptionAngle = 90f;
                this.mrOptionDistance = 128f;
                this.mrLaserOptionDistance = 96f;
                this.mrGunOptionDistance = 64f;
                this.mOptionPos = Vector2.Zero;
                this.mrOption2Angle = 90f;
                this.mrDesiredOption2Angle = 90f;
                this.mOption2Pos = Vector2.Zero;
                this.mrShieldScaleMax = 1.0f;
                this.mbAllowedToFire = true;
                this.mShotDirection = new Vector2(0f, -1f);
                this.mnAkaneIncrement = 1;
                this.mrAkaneSlashInterval = 0.005f;
                this.mRect_LaserSrc = new Rectangle(0, 0, 0, 0);
                this.mRect_LaserDest = new Rectangle(0, 0, 0, 0);
                this.mrDefenseEnergy = 500f;
                this.mrGunFireMax = 0.05f;
                this.mrGunFireReset = 0.1f;

                this.mMissileTargetList = new List<EnemyObj>();

                this.mrMageMaxLock = 0.1f;

                this.mrRingShieldScale = 1f;
                this.mrRingShieldPulse = 0.1f;
                // Holds 128 squared (16384), not 128.
                this.mrBrightShieldDistance = 128f * 128f;

                mrAnimTick = 0.075f;

                this.mrEnergyMax = 600.0f;

                this.mBaseGunDamage = 0.5f;
                this.mBaseLaserDamage = 0.5f;
                this.mrShieldDamageMax = 2.5f;
                this.mrShieldRecoveryMax = 4f;
                this.mrSwordSwing = -1f;
                this.mInvincibilityAlpha = 1;
                this.mrHealFlashInterval = 25f;
                this.mrFireFlyManaCost = 1f;
                this.mReticle = new Sprite(Config.nulltexture);
                this.mReticlePos = Vector2.Zero;
                this.mFireFlyTargets = new List<EnemyObj>();
                this.mReticleRect = new Rectangle(0, 0, 0, 0);
                this.mLaserBlast = new Sprite(Config.mAlphaLaserBases[0]);
                this.mLaserTip = new Sprite(Config.mAlphaLaserTips[0]);
                mrBulletShieldDeployCost = 25.0f;
                mrBulletShieldMaintainCost = 0.5f;
                mrShieldTimer = 9f;
                this.maTankFlys = new List<ProjectileObj>();
                this.mrDeflectMaxAngle = 720f;
                this.mDeflectHitbox = new Rectangle(0, 0, 32, 32);

                this.mrDeflect_CoolAkane = 4.5f;
                this.mrDeflect_CoolGrace = 4f;
                this.mrDeflect_CoolSascha = 0.2f;
                this.mrDeflect_CoolValeria = 5f;
                this.mrCurrentMaxCooldown = 3f;

                this.shieldColor = new Color(0, 0, 0, 0);
                this.mShieldSrcRect = new Rectangle(0, 0, 0x100, 0x100);
                this.mManaRect = new Rectangle();
                this.mStasisIconPos = new Vector2(0f, 0f);
                this.mShieldScale = 1f;
                this.mLaserRectangle = new Rectangle(0, 0, 0, 0);
                this.mLaserImpactRect = new Rectangle(0, 0, 0, 0);

                this.mbAltFireMode = true;

                this.mSachaLaserXOffset = -32f;

                // Overwritten to 350 at the end of the constructor, which is the value a new ship
                // keeps.
                this.mrComboDecrement = 900f;
                this.mrMaxFlashShieldCooldown = 10f;
                this.mrFlashShieldLifeSpan = 2f;
                // Overwritten to 1 after MyPlayerIndex is set, so this 10 does not survive
                // construction.
                this.mrManaRegain = 10f;
                this.mrManaMax = 300f;
                // Replaced a few lines below by a value chosen from the game mode.
                this.mrManaRecharge = 1f;
                this.mrStasisManaCost = 25f;
                this.mSecSprite = new Sprite(Config.nulltexture);
                this.mSecPos = new Vector2((Config.ScreenWidth / 2), Config.ScreenHeight + 128);
                this.mSecDir = Vector2.Zero;
                this.mAccessorySprite = new Sprite(Config.nulltexture);
                this.mSecSpritePos = Vector2.Zero;
                this.mBeamOrigin = Vector2.Zero;
                this.mBeamSpeed = 0x10;
                this.mBeamHitBox = new Rectangle();
                this.mBeamDrawRect = new Rectangle();
                this.mBeamTipPos = Vector2.Zero;
                // 128 × 32, which is 4096.
                this.mrBeamAura = 128 * 32;

                this.mrLaserManaCost = 1f;
                this.mLaserBombProjSprite = eProjectileSprite.plrgun5;
                // Laser bomb damage is the sum of the level 5 and level 4 player damage settings.
                this.mrLaserBombDamage = Config.PlayerLvl5Dmg + Config.PlayerLvl4Dmg;
                this.CycleDir = 1;
                this.mrPhoenixManaCost = 75f;

                this.frontGuns = new List<Frontgun>();

                this.mOriginalSheet = Config.nulltexture;
                this.mAltSheet = Config.nulltexture;

                this.MegaLaserRect = new Rectangle(0, 0, 0, 0);
                // 560 × 800 source region.
                this.MegaLaserSource = new Rectangle(0, 0, 280*2, 400*2);
                this.MegaLaserMaxWidth = 150f;

                // 20 × 2, which is 40.
                this.AkaneSlowSpeed = 20*2;

                this.mCancelRectangle = new Rectangle();

                //--------------------------------------------
                // Safe Mode AI Bot Initialization
                mr_AI_MinimumVertSafeDistance = 350;
                mr_AI_FireDistanceX = 350;
                mr_AI_MinimumShipSpacing = 100f;
                mr_AI_ProjectileDodgeDistance = 66;
                mr_AI_ProjectilePanicDistance = 12;
                mr_AI_EnemyDodgeDistance = 32;
                mBotPrePlannedVector = Vector2.Zero;
                DesiredBotDir = Vector2.Zero;
                mRestPosition = Vector2.Zero;

                // Registered before the rest of setup runs, so the list holds the ship even while
                // later constructor steps are still pending.
                PlayerShips.Add(this);
                mrFixItAngle = 0;
                mHitboxGlow = new Sprite(Config.hitboxGlow);
                mHitboxGlow.SetSpriteSheet(Config.hitboxGlow);
                // Arcade mode halves mana recharge to 0.5; every other mode uses 1.
                if (GameModeManager.mGameMode == eGameModes.arcade) { mrManaRecharge = 0.5f; }
                else { mrManaRecharge = 1f; }
                this.Hitbox = new Rectangle();
                this.Speed = Config.ShipSpeed;
                // Firing is routed through the FireGun method of this instance.
                this.FireAction = new FireAction(this.FireGun);
                RocketToFire = -1;
                Asleep = false;
                mbSpawnCollCheck = true;
                shieldColor = new Color(0, 0, 0, 0);
                shieldColSet = false;

                mrManaTimer = 0f;
                mrBombMeter = 0f;
                // Must be assigned before the lines below that index the Player and ScoreManager
                // arrays with it. XNA's PlayerIndex.One to Four cast to 0 to 3.
                MyPlayerIndex = lPlayerIndex;
                mrManaRegain = 1f;
                SetInvincible(3f);
                mbSpecialIsReady = false;
                mbSpawning = true;
                mOriginalSheet = spriteSheet;
                mbDeathTriggered = false;
                mbEnergyMaxTriggered = false;
                mPlayStyle = Player.mDifficulty[(int)MyPlayerIndex];
                mSuperStyle = Player.mSuperStyle[(int)MyPlayerIndex];
                // Runs after the difficulty and super style are read from the player's slot.
                this.ResetLaser();

                bombTimer = new Timer();
                bombTimer.Fire += new NotifyHandler(bombTimer_Fire);

                this.SetWeapon(this);

                mbBulletShieldActive = false;
                // Centers the ship horizontally and rests it on the bottom edge, lifted by the
                // sprite origin, then shifts it by the spawn offset. For example, with a 720-high
                // screen and an origin Y of 32, Y is 688 before the offset.
                Position = new Vector2((Config.ScreenWidth / 2), Config.ScreenHeight - this.Sprite.Origin.Y) + Config.ShipSpawnOffset;
                this.ExplosionSpriteSheet = null;
                // Starting health is 25 per shield level, so shield level 4 gives 100, which
                // mnInitialHealth records.
                Health = 25 * Player.Players[(int)MyPlayerIndex].Inventory.mnPlayerShieldLevel;
                mnInitialHealth = (int)Health;
                GetShipClass();
                GetPilotClass();
                Sprite.mSheetMode = eSpriteDrawMode.multispritesheet;
                Sprite.mForcedSpriteIndex = 0;
                // Four target slots each for the current and last targets, cleared explicitly to
                // null.
                this.mCurrentMageTarget = new EnemyObj[4];
                this.mLastMageTarget = new EnemyObj[4];
                for (int i = 0; i < 4; ++i)
                {
                    this.mCurrentMageTarget[i] = null;
                    this.mLastMageTarget[i] = null;
                }


                // Live health is overwritten with 1 after mnInitialHealth has already captured the
                // larger value.
                Health = 1f;

                // These per-player meter values are reset every time a ship is constructed for
                // this player index.
                ScoreManager.mHyperCollected[(int)MyPlayerIndex] = 200f;
                ScoreManager.mrRageBombThreshhold[(int)MyPlayerIndex] = 50f;
                ScoreManager.mrRageHyperThreshhold[(int)MyPlayerIndex] = 100f;
                ScoreManager.mrRageMax[(int)MyPlayerIndex] = 100f;

                int PlayerID = (int)MyPlayerIndex;
                // Carryover only raises a value, never lowers it. A carried gun level of 3 over a
                // current level of 0 gives 3, but a carried 0 leaves the current level alone. The
                // rage timer is taken whenever the carried value is positive.
                if (Player.CARRYOVER_GUN[PlayerID] > this.mnGunLevel) { this.mnGunLevel = Player.CARRYOVER_GUN[PlayerID]; }
                if (Player.CARRYOVER_LASER[PlayerID] > this.mnLaserLevel) { this.mnLaserLevel = Player.CARRYOVER_LASER[PlayerID]; }
                if (Player.CARRYOVER_RAGETIMER[PlayerID] > 0f) { this.mrRageTimer = Player.CARRYOVER_RAGETIMER[PlayerID]; }
                if (Player.CARRYOVER_HYPER[PlayerID] > ScoreManager.mrRageMeter[PlayerID]) { ScoreManager.mrRageMeter[PlayerID] = Player.CARRYOVER_HYPER[PlayerID]; }
                if (Player.CARRYOVER_BOMBS[PlayerID] > ScoreManager.mnShieldBombEnergyBlocks[PlayerID]) { ScoreManager.mnShieldBombEnergyBlocks[PlayerID] = Player.CARRYOVER_BOMBS[PlayerID]; }

                // Every carryover slot for this player is zeroed after use, so building another
                // ship for the same player does not apply them twice.
                Player.CARRYOVER_BOMBCAP[PlayerID] = 0;
                Player.CARRYOVER_BOMBS[PlayerID] = 0;
                Player.CARRYOVER_GUN[PlayerID] = 0;
                Player.CARRYOVER_LASER[PlayerID] = 0;
                Player.CARRYOVER_MAX[PlayerID] = false;
                Player.CARRYOVER_HYPER[PlayerID] = 0;
                Player.CARRYOVER_RAGETIMER[PlayerID] = 0;

                mbHYPERSOUND_ENGAGE = false;
                mbHYPERSOUND_WARNING = false;
                mbHYPERSOUND_3 = false;
                mbHYPERSOUND_2 = false;
                mbHYPERSOUND_1 = false;
                mbHYPERSOUND_OVER = false;

                this.mExplosionPoint = Vector2.Zero;
                this.mrExploScale = 0.25f;
                this.mExploAlpha = 255;

                // Final combo decrement for a new ship, replacing the 900 set earlier.
                this.mrComboDecrement = 350f;

            }

        /// <summary>
        /// Update the Akane clone.  Only works if the ship is Akane and in 'slash' mode.
        /// </summary>
        public void UpdateAkaneClone()
        {
            // Outside alt fire mode the shot delay is held at 0.
            if (mbAltFireMode == false) { mnAkaneShotDelay = 0; }
            // For non-Akane pilots the clone simply sits on the ship and nothing else runs.
            if (this.GetPilotClass() != ePilotClass.Akane) { this.AkaneClonePos = this.Position; return; }
            Vector2 desirePos = Vector2.Zero;
            desirePos.Y = Config.ScreenHeight / 2;  //controls where they stack up
            desirePos.X = Config.ScreenWidth / 2;
            Vector2 desireMove = Vector2.Zero;
            // Direction and distance from the ship to the screen center; they are used only to
            // build the mirrored target below.
            Vector2 dir = Vector2.Normalize(desirePos - this.Position);
            float dist = Vector2.Distance(this.Position, desirePos);
            // In alt mode the clone chases the ship itself. Otherwise desirePos + dir * dist
            // equals 2 × center − ship, which mirrors the ship through the screen center, and Y is
            // then pinned to the ship's row. With an 1280-wide screen and the ship at X 500, the
            // clone aims for X 780.
            if (mbAltFireMode) { desireMove = this.Position; } else { desireMove = desirePos + dir * dist; desireMove.Y = this.Position.Y; }
            dir = Vector2.Normalize(desireMove - this.AkaneClonePos);
            dist = Vector2.Distance(this.AkaneClonePos, desireMove);
            // Moves a twentieth of the remaining gap each call, so it slows as it closes in. A
            // 200-unit gap moves 10, then 9.5, and so on, without ever landing exactly.
            this.AkaneClonePos += dir * (dist / 20);
            // Leaving alt mode clears the clone-set flag, so it is set again on the next alt-mode
            // call.
            if (mbAltFireMode == false) { mbAkaneCloneSet = false; mnAkaneShotDelay = 0; }
            else
            {
                if (mbAkaneCloneSet == false && GetPilotClass() == ePilotClass.Akane) { mbAkaneCloneSet = true; }  //Do not use hardstop function, the clone must move first.
            }
        }

        /// <summary>
        /// Crystal Power 0f - 500f
        /// Trigger Chronoblast
        /// </summary>
        public void ChronoBlast()
        {
            // Reads the collected crystal power for this player's slot.
            int PL = (int)MyPlayerIndex;
            float HC = ScoreManager.mHyperCollected[PL];
            // When active, a call turns the blast off and returns whatever the stored power is.
            // Turning it on needs at least 500; the constructor sets 200, so a fresh ship cannot
            // trigger it immediately.
            if (this.mbChronoBlastActive == true) { this.mbChronoBlastActive = false; return; }
            if (HC >= 500) { this.mbChronoBlastActive = true; }
        }

        /// <summary>
        /// Cancel the mana ability function if it is active.
        /// </summary>
        public void DeactivateManaAbility()
        {
            // Calls GetShipClass and discards its result before clearing the flag.
            this.GetShipClass();
            mbManaAbilityActive = false;
        }

        /// <summary>
        /// Switches the ship's facing angle between North and South.
        /// </summary>
        public void ToggleShipFacing()
        {
            // The laser is rebuilt after each flip through ResetLaser.
            mbSouthFacing = !mbSouthFacing;
            this.ResetLaser();
        }

        /// <summary>
        /// Toggles the Main weapon mode between Main and Secondary projectile types.
        /// </summary>
        public void ToggleShotType()
        {
            // Flips between the main and secondary projectile type on each call.
            mbDoSpecialShot = !mbDoSpecialShot;
        }

        /// <summary>
        /// Toggles the Defense Mode.  In Defense Mode the player sacrifices offensive
        /// capabilities for superior shielding.
        /// </summary>
        public void ToggleDefensiveStance()
        {
            // Entering defensive mode requires positive defense energy (500 at construction); if
            // it is 0 or less, the call does nothing. Leaving is always allowed.
            if (mbDefensiveMode == false) 
            {
                if (this.mrDefenseEnergy > 0f)
                {
                    this.mbDefensiveMode = true;
                }
            }
            else if (mbDefensiveMode == true)
            {
                this.mbDefensiveMode = false;
            }
        }

        #endregion

    }
}
