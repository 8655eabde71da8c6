/*
 * Holds the game's shared settings and art handles as public static fields of one static class, so
 * any code can read or reassign them without passing an instance around. The fields fall into
 * plain tuning values (flags, speeds, damage, health, screen sizes, level bounds) and SpriteSheet
 * objects built from content paths, some of them grouped into fixed-size arrays whose index picks
 * a colour, layer, character or mood. With no static constructor, C# runs all of these field
 * initializers together, in textual order, at some point before any field of the class is first
 * read, so every SpriteSheet below is constructed then and not when it is first drawn. The class
 * stores values only; it validates and resets nothing, and its Initialize method has an empty
 * body.
 */
using System;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    /// <summary>
    /// A set of global variables. Sadly needed as screen width and height are
    /// used in just a functions all over the place.
    /// </summary>
    static class Config
    {
        //Configuration Flags
        public static bool UseClearSprites = false;
        /// <summary>
        /// Starts at 0, and the two laser-warning flags below start false; as public statics they
        /// keep whatever value was last written, since nothing in this class ever resets them.
        /// </summary>
        public static int mnLaserFlasher = 0;
        /// <summary>
        /// Kept separate from mbLaserWarningDone, so both can be true at once; code that reads one
        /// should not assume anything about the other.
        /// </summary>
        public static bool mbLaserWarning = false;
        /// <summary>
        /// Starts false together with mbLaserWarning; clearing it again is up to the code that sets
        /// it.
        /// </summary>
        public static bool mbLaserWarningDone = false;

        //Challenge/Settings
        public static string mVersion = "1.01";

        //Used to determine sprite alignment
        public static bool mb_ScreenTATE = false;      //If true, then render stuff rotated.
        /// <summary>
        /// Starts true, unlike the special-mode flags further down, which start false except
        /// mbDoubleHealthEnemies.
        /// </summary>
        public static bool mbExpertModeEnabled = true;
        /// <summary>
        /// Default false; the CRAPTV width, height and aspect values below sit beside it as their
        /// own fields.
        /// </summary>
        public static bool mbCRAPTV = false;           //Lulz
        /// <summary>
        /// A fixed size pair kept apart from ScreenWidth and ScreenHeight, so changing the main
        /// resolution does not change these two.
        /// </summary>
        public static int mnCRAPTV_ScreenWidth = 480;  //Used for all of the bad screen rendering
        /// <summary>
        /// Height for the same pair as the width above.
        /// </summary>
        public static int mnCRAPTV_ScreenHeight = 617;
        /// <summary>
        /// Set on its own rather than worked out from the width and height above; nothing here
        /// derives one from the others, so editing one leaves the rest unchanged.
        /// </summary>
        public static float mrCRAPTV_AspectRatio = 1f;
        /// <summary>
        /// A single factor held beside separate X and Y factors that both start at 1; if it were
        /// applied to the 1280 by 720 screen, 0.8 would give 1024 by 576.
        /// </summary>
        public static float mrScreenScale = 0.8f;
        /// <summary>
        /// Starts at 0, so any rotation it feeds is off until something assigns it.
        /// </summary>
        public static float mrScreenRotation = 0f;
        /// <summary>
        /// Starts at 1 along with mrScreenScaleY, the neutral value for a multiply, so the pair
        /// changes nothing until one of them is written.
        /// </summary>
        public static float mrScreenScaleX = 1f;
        /// <summary>
        /// Paired with mrScreenScaleX; the two can be set apart to stretch one axis only.
        /// </summary>
        public static float mrScreenScaleY = 1f;
        /// <summary>
        /// Plain int starting at 0; in C#'s default unchecked context, incrementing it past
        /// int.MaxValue wraps it round to int.MinValue.
        /// </summary>
        public static int mnEnemyTagCounter = 0; 

        //Misc Shit*
        public static float GirlDowntime = 1f;
        /// <summary>
        /// An int, as is ComboLiveTime, while the other timing values here are floats; dividing
        /// these two ints truncates, so 590 / 100 gives 5, not 5.9.
        /// </summary>
        public static int ComboWindow = 590;
        /// <summary>
        /// Starts at 100, below ComboWindow's 590.
        /// </summary>
        public static int ComboLiveTime = 100;

        //Screen settings & dimensions
        public static int ScreenWidth = 1280, ScreenHeight = 720;
        /// <summary>
        /// ScreenWidth and ScreenHeight on the line above start at 1280 by 720, a 16:9 ratio; this
        /// border width starts below MaxVertBorderWidth, and nothing in this class keeps it at or
        /// under that bound.
        /// </summary>
        public static float VertBorderWidth = 370;
        /// <summary>
        /// The upper bound that VertBorderWidth starts under, 512 against 370; it is only a stored
        /// number and enforces nothing itself.
        /// </summary>
        public static float MaxVertBorderWidth = 512;

        //Level Shit
        public static int LevelMin = 1;
        /// <summary>
        /// With LevelMin at 1, the range runs 1 to 5 inclusive, five levels if every whole number
        /// in it is used.
        /// </summary>
        public static int LevelMax = 5;
        /// <summary>
        /// Starts at the top of the range, equal to LevelMax, not at LevelMin.
        /// </summary>
        public static int CurrentLevel = 5;

        //Used for debugging
        public static int PRACTISE_LEVEL = 1;
        /// <summary>
        /// Debug starting rank 0 goes with PRACTISE_LEVEL 1 on the line above.
        /// </summary>
        public static int PRACTISE_RANK = 0;
        /// <summary>
        /// Each debug flag from here to mbPlayBackReplay starts false, so a normal run has every
        /// one of them off.
        /// </summary>
        public static bool FirePatternTest = false;
        /// <summary>
        /// Default off, like the other debug flags here.
        /// </summary>
        public static bool StressTest = false;
        /// <summary>
        /// Default off; DEMO_MESSAGE further down is a separate overlay sheet.
        /// </summary>
        public static bool DemoMode = false;
        /// <summary>
        /// Recording and playback are separate flags; nothing here stops both being true at once.
        /// </summary>
        public static bool mbRecordReplay = false;
        /// <summary>
        /// Starts false beside mbRecordReplay.
        /// </summary>
        public static bool mbPlayBackReplay = false;

        //Special Game Modes
        public static bool mbExtremeMode = false;
        /// <summary>
        /// Like mbExtremeMode above and mbToughPopcorn below, starts false.
        /// </summary>
        public static bool mbFasterBullet = false;
        /// <summary>
        /// Starts false.
        /// </summary>
        public static bool mbToughPopcorn = false;
        /// <summary>
        /// The only special-mode flag in this group that starts true.
        /// </summary>
        public static bool mbDoubleHealthEnemies = true;

        /// <summary>
        /// A float, while DamageBrightnessOffset below is a byte.
        /// </summary>
        public static float DamageEffectTimeout = 0.2f;
        /// <summary>
        /// A byte holds 0 to 255, so 125 sits near the middle; assigning a constant over 255 fails
        /// to compile, and byte arithmetic yields int and needs a cast to store back.
        /// </summary>
        public static byte DamageBrightnessOffset = 125;

        /// <summary>
        /// From here on, each SpriteSheet is constructed during type initialization; if any
        /// constructor throws, the runtime wraps it in a TypeInitializationException, and every
        /// later access to any Config member throws that same exception.
        /// </summary>
        public static SpriteSheet mToasty = new SpriteSheet("toasty",1,1,1.0f,SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// The @ prefix makes this a verbatim string, so the backslashes are literal folder
        /// separators, not escapes.
        /// </summary>
        public static SpriteSheet mOptionsCalibrator = new SpriteSheet(@"Graphics\Menus\Options\Calib",1,1,1.0f,SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// A bare name with no folder, unlike the path above; the same constructor takes both
        /// forms.
        /// </summary>
        public static SpriteSheet mOptions169Border = new SpriteSheet("169border", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// Another bare-name sheet with the same 1, 1, 1.0f and NoDamageTexture arguments as most
        /// single-image sheets here.
        /// </summary>
        public static SpriteSheet mHighScoreInstructions = new SpriteSheet("boardinstruct", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// One sheet object, shared by every reader of this static field.
        /// </summary>
        public static SpriteSheet mLargeEnemyBullet = new SpriteSheet(@"Graphics\Projectiles\largeenemybullet", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// The head and the two tails are separate objects; nothing here links them, so switching
        /// between tail sheets is a choice made by whoever reads them.
        /// </summary>
        public static SpriteSheet mChronoDragonHead = new SpriteSheet(@"Graphics\Enemies\ptera_head", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Intact tail, loaded beside the destroyed tail on the next line.
        /// </summary>
        public static SpriteSheet mChronoDragonTail = new SpriteSheet(@"Graphics\Enemies\ptera_tail", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Destroyed tail, its own file under the same Enemies folder.
        /// </summary>
        public static SpriteSheet mChronoDragonTail_Destroyed = new SpriteSheet(@"Graphics\Enemies\ptera_destroyed_tail", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);

        //MEGA LASER
        public static SpriteSheet mMegaBullet_AKANE = new SpriteSheet(@"Graphics\MegaLaser\megabullet", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// The declared size 5 must equal the number of initializers, or C# rejects it at compile
        /// time, so adding a frame means changing both; index i holds the file ending in i,
        /// megalaser0 to megalaser4.
        /// </summary>
        public static SpriteSheet[] mMegaLaser_AKANE = new SpriteSheet[5] 
        {
            new SpriteSheet(@"Graphics\MegaLaser\megalaser0", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\MegaLaser\megalaser1", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\MegaLaser\megalaser2", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\MegaLaser\megalaser3", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\MegaLaser\megalaser4", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
        };

        /// <summary>
        /// Built the same way as mMegaLaser_AKANE, with index i loading megalaser_tip i, so the two
        /// arrays pair up by index 0 to 4.
        /// </summary>
        public static SpriteSheet[] mMegaLaserTip_AKANE = new SpriteSheet[5] 
        {
            new SpriteSheet(@"Graphics\MegaLaser\megalaser_tip0", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\MegaLaser\megalaser_tip1", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\MegaLaser\megalaser_tip2", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\MegaLaser\megalaser_tip3", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\MegaLaser\megalaser_tip4", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
        };

        /// <summary>
        /// Single-image sheet with the NoDamageTexture mode, like most of the sheets around it.
        /// </summary>
        public static SpriteSheet mFAIL = new SpriteSheet(@"Graphics\FAIL", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);

        //ALPHA BEAMS
        public static SpriteSheet[] mAlphaLaser = new SpriteSheet[4] 
        {
            new SpriteSheet("LASER_BEAM_blue", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet("LASER_BEAM_green", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet("LASER_BEAM_red", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet("LASER_BEAM_hyper", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
        };

        /// <summary>
        /// Same colour order as mAlphaLaser above: blue 0, green 1, red 2, hyper 3, so one index
        /// picks a matching beam and tip.
        /// </summary>
        public static SpriteSheet[] mAlphaLaserTips = new SpriteSheet[4]
        {
            new SpriteSheet("LASER_BEAM_blue_tip", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet("LASER_BEAM_green_tip", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet("LASER_BEAM_red_tip", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet("LASER_BEAM_hyper_tip", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
        };

        /// <summary>
        /// The first four entries follow the same colour order as the beam and tip arrays, and
        /// index 4 adds a cancel base; an index of 4 is valid here but throws
        /// IndexOutOfRangeException on the two four-entry arrays.
        /// </summary>
        public static SpriteSheet[] mAlphaLaserBases = new SpriteSheet[5]
        {
            new SpriteSheet("LASER_BEAM_base_blue", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet("LASER_BEAM_base_green", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet("LASER_BEAM_base_red", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet("LASER_BEAM_hyper_base", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet("LASER_BEAM_cancel_base", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture),
        };


        #region vShmup Assets
        
        #region Player Assets

        //OPTION
        public static SpriteSheet ShipOption = new SpriteSheet(@"Graphics\PlayerShips\OPTION\option", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Per-character option sheets sit beside the generic ShipOption above, each loading its
        /// own file from the same OPTION folder.
        /// </summary>
        public static SpriteSheet ValShipOption = new SpriteSheet(@"Graphics\PlayerShips\OPTION\valoption", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Same arguments as the other option sheets; only the file differs.
        /// </summary>
        public static SpriteSheet AkaneShipOption = new SpriteSheet(@"Graphics\PlayerShips\OPTION\akaneoption", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Note the sacha spelling here against the sasha folder the player ships use.
        /// </summary>
        public static SpriteSheet SachaShipOption = new SpriteSheet(@"Graphics\PlayerShips\OPTION\sachaoption", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);

        //PLAYER SHIPS
        public static SpriteSheet FixIt = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\sasha\fixit", 1, 1, 1.0f, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Player sheets come in _P1 and _P2 pairs per character, each passing 5 and 1 as its
        /// integer arguments and the Normal mode.
        /// </summary>
        public static SpriteSheet GRACE_P1 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\grace\player_1", 5, 1, 1.00f, SpriteSheetMode.Normal);
        /// <summary>
        /// Second-player twin of the sheet above, from the same folder.
        /// </summary>
        public static SpriteSheet GRACE_P2 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\grace\player_2", 5, 1, 1.00f, SpriteSheetMode.Normal);
        /// <summary>
        /// Field name and folder both use the sasha spelling here.
        /// </summary>
        public static SpriteSheet SASHA_P1 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\sasha\player_1", 5, 1, 1.00f, SpriteSheetMode.Normal);
        /// <summary>
        /// Loads player_2 from the same sasha folder.
        /// </summary>
        public static SpriteSheet SASHA_P2 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\sasha\player_2", 5, 1, 1.00f, SpriteSheetMode.Normal);
        /// <summary>
        /// Same arguments as the other Normal-mode player sheets.
        /// </summary>
        public static SpriteSheet AKANE_P1 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\akane\player_1", 5, 1, 1.00f, SpriteSheetMode.Normal);
        /// <summary>
        /// Second-player twin of AKANE_P1.
        /// </summary>
        public static SpriteSheet AKANE_P2 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\akane\player_2", 5, 1, 1.00f, SpriteSheetMode.Normal);

        /// <summary>
        /// These two use NoDamageTexture, while the other three characters' _P1 and _P2 sheets use
        /// Normal.
        /// </summary>
        public static SpriteSheet VAL_P1 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\val\player_1", 5, 1, 1.00f, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Second-player twin of VAL_P1, with the same NoDamageTexture mode.
        /// </summary>
        public static SpriteSheet VAL_P2 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\val\player_2", 5, 1, 1.00f, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// All eight mecha sheets use the Normal mode, VAL's included, unlike VAL_P1 and VAL_P2.
        /// </summary>
        public static SpriteSheet GRACE_MECHA_P1 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\grace\mechplayer_1", 5, 1, 1.00f, SpriteSheetMode.Normal);
        /// <summary>
        /// Loads mechplayer_2 from the grace folder.
        /// </summary>
        public static SpriteSheet GRACE_MECHA_P2 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\grace\mechplayer_2", 5, 1, 1.00f, SpriteSheetMode.Normal);
        /// <summary>
        /// The field says SACHA while the folder is sasha, so searching for one spelling misses the
        /// other.
        /// </summary>
        public static SpriteSheet SACHA_MECHA_P1 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\sasha\mechplayer_1", 5, 1, 1.00f, SpriteSheetMode.Normal);
        /// <summary>
        /// Same SACHA field spelling and sasha folder as the line above.
        /// </summary>
        public static SpriteSheet SACHA_MECHA_P2 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\sasha\mechplayer_2", 5, 1, 1.00f, SpriteSheetMode.Normal);
        /// <summary>
        /// Mecha sheet for the first player, akane folder.
        /// </summary>
        public static SpriteSheet AKANE_MECHA_P1 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\akane\mechplayer_1", 5, 1, 1.00f, SpriteSheetMode.Normal);
        /// <summary>
        /// Its second-player twin.
        /// </summary>
        public static SpriteSheet AKANE_MECHA_P2 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\akane\mechplayer_2", 5, 1, 1.00f, SpriteSheetMode.Normal);
        /// <summary>
        /// Mecha sheet in the val folder, with the Normal mode.
        /// </summary>
        public static SpriteSheet VAL_MECHA_P1 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\val\mechplayer_1", 5, 1, 1.00f, SpriteSheetMode.Normal);
        /// <summary>
        /// The last of the eight mecha sheets, all with 5, 1, 1.00f and Normal.
        /// </summary>
        public static SpriteSheet VAL_MECHA_P2 = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\val\mechplayer_2", 5, 1, 1.00f, SpriteSheetMode.Normal);

        //HITBOX GLOW
        public static SpriteSheet hitboxGlow = new SpriteSheet(@"Graphics\PlayerShips\NEWSHIPS\hitboxglow", 5, 1, 30f, SpriteSheetMode.NoDamageTexture);

        #endregion

        #region Enemy Assets

        /// <summary>
        /// The only sheet in the enemy-assets region; it passes the integer 1 where earlier sheets
        /// pass 1.0f.
        /// </summary>
        public static SpriteSheet ENEMY_LAVABALL = new SpriteSheet(@"Graphics\lavaball", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        #endregion

        //Bomba
        public static SpriteSheet[] BOMB = new SpriteSheet[3] 
        { 
            new SpriteSheet(@"Graphics\Bomb\bomblayer1", 1, 1, 1, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Bomb\bomblayer2", 1, 1, 1, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Bomb\bomblayer3", 1, 1, 1, SpriteSheetMode.NoDamageTexture)
        };

        /// <summary>
        /// Same three layers in the same order as BOMB, loaded from the premulfalse subfolder, so
        /// BOMB[i] and BOMB_NONPREMUL[i] are the same layer; both arrays must keep exactly three
        /// initializers to match their declared size.
        /// </summary>
        public static SpriteSheet[] BOMB_NONPREMUL = new SpriteSheet[3] 
        { 
            new SpriteSheet(@"Graphics\Bomb\premulfalse\bomblayer1", 1, 1, 1, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Bomb\premulfalse\bomblayer2", 1, 1, 1, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Bomb\premulfalse\bomblayer3", 1, 1, 1, SpriteSheetMode.NoDamageTexture)
        };

        //-----------
        // PLAYER AND ENEMY ASSETS
        //                        -------------
        public static float ShipSpeed = 9f;
        /// <summary>
        /// An int of 100; with PowerupHealthValue at 25, four pickups add up to one full starting
        /// health.
        /// </summary>
        public static int ShipHealth = 100;
        /// <summary>
        /// Vector2 is a struct, so reading this field gives a copy, while assigning to a component
        /// such as ShipSpawnOffset.Y changes the static field itself; only Y is nonzero here.
        /// </summary>
        public static Vector2 ShipSpawnOffset = new Vector2(0, -20);

        /// <summary>
        /// A packed sheet given a bare name; every packed sheet in this class is given a name with
        /// no folder.
        /// </summary>
        public static SpriteSheet BlueProjectileGridSheet = new SpriteSheet("BlueGrid", 8, 8, 1.0f, SpriteSheetMode.packed);
        /// <summary>
        /// Same 8 and 8 integer arguments as the blue grid above, but loaded by folder path with
        /// NoDamageTexture.
        /// </summary>
        public static SpriteSheet ProjectileGridSheet = new SpriteSheet(@"Graphics\Projectiles\ProjectileGrid", 8, 8, 1.0f, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Another 8 by 8 grid under the Projectiles folder.
        /// </summary>
        public static SpriteSheet MushiProjectileGridSheet = new SpriteSheet(@"Graphics\Projectiles\mushigrid", 8, 8, 1.0f, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Passes 3 and 1 with 20f, an arrangement no other sheet here uses.
        /// </summary>
        public static SpriteSheet EspgaludaBlob = new SpriteSheet(@"Graphics\Projectiles\espgaluda_blob", 3, 1, 20f, SpriteSheetMode.NoDamageTexture);


        //PLAYER WEAPON
        public static float PlayerBulletDamage = 7.5f;
        /// <summary>
        /// The turret's 2.5 is one third of PlayerBulletDamage's 7.5.
        /// </summary>
        public static float PlayerTurretDamage = 2.5f;
        /// <summary>
        /// Set well above EnemyBulletSpeed's 8.
        /// </summary>
        public static float PlayerBulletSpeed = 46f;
        /// <summary>
        /// A float, like the bullet damage and speed above.
        /// </summary>
        public static float PlayerRateOfFire = 0.15f;

        //PLAYER SIDEARM
        public static float SidearmBulletDamage = 0.5f;
        /// <summary>
        /// Sidearm values are far below the main bullet's, 0.5 damage against 7.5 and a speed of 10
        /// against 46.
        /// </summary>
        public static float SidearmBulletSpeed = 10f;

        //PLAYER MISSILE
        public static SpriteSheet MissileSpriteSheet = new SpriteSheet(@"Graphics\missile", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// An int, while the bullet damages are floats; in C#, adding 15 to 7.5f promotes the
        /// result to the float 22.5.
        /// </summary>
        public static int MissileDamage = 15;
        /// <summary>
        /// A float, next to the int damage above.
        /// </summary>
        public static float MissileSpeed = 16f;

        /// <summary>
        /// The bonus of 10 equals MissileMaxAmmo.
        /// </summary>
        public static int MissileAmmoBonus = 10;
        /// <summary>
        /// Starts at half of MissileMaxAmmo, 5 of 10.
        /// </summary>
        public static int MissileStartAmmo = 5;
        /// <summary>
        /// The cap that MissileStartAmmo begins below; as a stored int it enforces nothing itself.
        /// </summary>
        public static int MissileMaxAmmo = 10;        
        /// <summary>
        /// Half a unit per step, as a float.
        /// </summary>
        public static float MissileTurnIncrement = 0.5f;

        //PLAYER DAMAGE LEVEL DAMAGE VALUES
        public static float PlayerLvl1Dmg = 5.00f;
        /// <summary>
        /// Level damages rise 5, 8, 14, 20, 30, in steps of 3, 6, 6 and 10, so level 5 is six times
        /// level 1.
        /// </summary>
        public static float PlayerLvl2Dmg = 8.00f;
        /// <summary>
        /// Third value in that rising series.
        /// </summary>
        public static float PlayerLvl3Dmg = 14.00f;
        /// <summary>
        /// Fourth value, 6 above level 3.
        /// </summary>
        public static float PlayerLvl4Dmg = 20.00f;
        /// <summary>
        /// The top value, 10 above level 4.
        /// </summary>
        public static float PlayerLvl5Dmg = 30.00f;

        #endregion

        //GENERIC
        public static SpriteSheet Deflectors = new SpriteSheet(@"Graphics\Deflectors\flash_shield", 1, 1, 1f, SpriteSheetMode.Normal);


        /// <summary>
        /// Calls the four-argument SpriteSheet constructor with no mode, so the mode it gets comes
        /// from that overload, not from this line.
        /// </summary>
        public static SpriteSheet ExplosionBig = new SpriteSheet(@"Graphics\explo_old", 5, 5, 30f);
        /// <summary>
        /// The integer arguments multiply to 44 here against 5 × 5 = 25 for ExplosionBig, and both
        /// pass 30f.
        /// </summary>
        public static SpriteSheet Explosion = new SpriteSheet(@"Graphics\explo", 44, 1, 30f);
                

        //---
        //BUILDINGS N STUFF
        public static SpriteSheet TankSpawnerBG = new SpriteSheet(@"Graphics\Buildings\tankspawner_bg", 1, 1, 1f);
        /// <summary>
        /// Background and foreground halves load as separate sheets, and the RIGHT pair below
        /// repeats the split.
        /// </summary>
        public static SpriteSheet TankSpawnerFG = new SpriteSheet(@"Graphics\Buildings\tankspawner_fg", 1, 1, 1f);

        /// <summary>
        /// Right-hand variant of the background, from its own file.
        /// </summary>
        public static SpriteSheet TankSpawnerBG_RIGHT = new SpriteSheet(@"Graphics\Buildings\tankspawner_right_bg", 1, 1, 1f);
        /// <summary>
        /// Right-hand foreground paired with the line above.
        /// </summary>
        public static SpriteSheet TankSpawnerFG_RIGHT = new SpriteSheet(@"Graphics\Buildings\tankspawner_right_fg", 1, 1, 1f);

        /// <summary>
        /// The field says One while the file is building2, so search by file name when tracing this
        /// asset.
        /// </summary>
        public static SpriteSheet BuildingOne = new SpriteSheet(@"Graphics\Buildings\building2", 1, 1, 1f);

        //Enemies
        public static SpriteSheet BulletBreaker = new SpriteSheet(@"Graphics\Enemies\BulletBreaker\bulletbreaker",1,1,1,SpriteSheetMode.Normal);

        /// <summary>
        /// Passes 30 for the fourth argument where most single-image sheets here pass 1.
        /// </summary>
        public static SpriteSheet EnemyBattleship = new SpriteSheet(@"Graphics\Enemies\Battleship\BATTLESHIP",1,1,30,SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// No mode argument, with 6 as the fourth argument.
        /// </summary>
        public static SpriteSheet EnemyBATBody = new SpriteSheet(@"Graphics\Enemies\Bigasstank\bigasstankbody",1,1,6);

        /// <summary>
        /// One of the few enemy sheets that passes the Normal mode explicitly.
        /// </summary>
        public static SpriteSheet EnemyBigAssCannon = new SpriteSheet(@"Graphics\Enemies\BigAssCannon\cannon",1,1,1,SpriteSheetMode.Normal);

        /// <summary>
        /// No mode argument, with 30 as the fourth argument.
        /// </summary>
        public static SpriteSheet EnemyBumbleBike = new SpriteSheet(@"Graphics\Enemies\Bumblebike\bumblebike",1,1,30);

        /// <summary>
        /// Explicit Normal mode, like the cannon above.
        /// </summary>
        public static SpriteSheet EnemyGunTrain = new SpriteSheet(@"Graphics\Enemies\techtrain\guntrain", 1, 1, 1, SpriteSheetMode.Normal);

        /// <summary>
        /// Packed, bare name; the LIGHT variant below is a separate sheet with the same arguments.
        /// </summary>
        public static SpriteSheet EnemyFIGHTER_DARK = new SpriteSheet("ENEMY_fighter_DARK", 1, 1, 1, SpriteSheetMode.packed);
               

        /// <summary>
        /// Same arguments as the DARK fighter, a different name.
        /// </summary>
        public static SpriteSheet EnemyFIGHTER_LIGHT = new SpriteSheet("ENEMY_fighter_LIGHT", 1, 1, 1, SpriteSheetMode.packed);

        /// <summary>
        /// Body and turret are separate packed sheets; the turret passes 8 and 1 where the body
        /// passes 1 and 1.
        /// </summary>
        public static SpriteSheet EnemyMechaTank = new SpriteSheet("ENEMY_mechatank_body", 1, 1, 30, SpriteSheetMode.packed);
        /// <summary>
        /// Eight by one against the body's one by one, both with 30.
        /// </summary>
        public static SpriteSheet EnemyMechaTankTurret = new SpriteSheet("ENEMY_mechatank_turret", 8, 1, 30, SpriteSheetMode.packed);
        /// <summary>
        /// A separate dark body sheet with the same arguments as EnemyMechaTank.
        /// </summary>
        public static SpriteSheet EnemyDarkMechaTank = new SpriteSheet("ENEMY_mechatank_dark_body", 1, 1, 30, SpriteSheetMode.packed);

        /// <summary>
        /// The field name and the sheet name differ, so search by the sheet name when tracing this
        /// asset; it passes 2 and 2.
        /// </summary>
        public static SpriteSheet EnemyBigInterceptor = new SpriteSheet("ENEMY_HEAVIES", 2, 2, 1, SpriteSheetMode.packed);


        /// <summary>
        /// Packed, with 2 and 1.
        /// </summary>
        public static SpriteSheet EnemySubmarine = new SpriteSheet("ENEMY_SUB_submarine", 2, 1, 1, SpriteSheetMode.packed);

        /// <summary>
        /// Packed, with 5 and 1.
        /// </summary>
        public static SpriteSheet EnemyPOPCORNCOLLECTION = new SpriteSheet("POPCORN_mini", 5, 1, 1, SpriteSheetMode.packed);

        /// <summary>
        /// Explicit Normal mode, loaded by folder path.
        /// </summary>
        public static SpriteSheet EnemyWaterMini = new SpriteSheet(@"Graphics\Enemies\Watermini\dark_watermini",1,1,1,SpriteSheetMode.Normal);

        /// <summary>
        /// NoDamageTexture, loaded by folder path.
        /// </summary>
        public static SpriteSheet EnemyClusterBomb = new SpriteSheet(@"Graphics\Enemies\ClusterBomb\clusterbomb", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        #region Sub-Boss Assets

        /// <summary>
        /// Sub-boss sheets all use NoDamageTexture.
        /// </summary>
        public static SpriteSheet SUBBOSS_Jet = new SpriteSheet(@"Graphics\Bosses\subboss\jet\jetboss",1,1,1,SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// The only sub-boss sheet with integer arguments other than 1 and 1, plus 6 as its fourth.
        /// </summary>
        public static SpriteSheet SUBBOSS_Flutter = new SpriteSheet(@"Graphics\Bosses\subboss\flutterboss\flutterframes", 4,1, 6, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Single-image sub-boss sheet.
        /// </summary>
        public static SpriteSheet SUBBOSS_Ichiba = new SpriteSheet(@"Graphics\Bosses\subboss\ichiba\ichiba", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Single-image sub-boss sheet in its own folder.
        /// </summary>
        public static SpriteSheet SUBBOSS_EX_Ship = new SpriteSheet(@"Graphics\Bosses\subboss\ex_ship\ex_ship", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        
        #endregion

        //ENEMYASSETS
        public static int EnemyHealth = 5;
        /// <summary>
        /// The single-shot interval of 1 is a hundred times the burst interval of 0.01 below.
        /// </summary>
        public static float EnemyFireInterval = 1f;
        /// <summary>
        /// Set a hundred times smaller than EnemyFireInterval.
        /// </summary>
        public static float EnemyBurstFireInterval = 0.01f;
        /// <summary>
        /// Four shots in a burst, held as an int.
        /// </summary>
        public static int EnemyBurstFireTotal = 4;

        /// <summary>
        /// A radius of 200 and the weight of 0.4 below are stored side by side.
        /// </summary>
        public static float EnemyAvoidanceRadius = 200f;
        /// <summary>
        /// Weight used alongside EnemyAvoidanceRadius.
        /// </summary>
        public static float EnemyAvoidanceWeight = 0.4f;

        /// <summary>
        /// An int, like MissileDamage, while PlayerBulletDamage is a float.
        /// </summary>
        public static int EnemyBulletDamage = 5;
        /// <summary>
        /// A float of 8, against 46 for PlayerBulletSpeed.
        /// </summary>
        public static float EnemyBulletSpeed = 8.0f;

        /// <summary>
        /// An int of 25, a quarter of ShipHealth's 100.
        /// </summary>
        public static int PowerupHealthValue = 25;

        #region Misc Assets and Settings

        /// <summary>
        /// A float speed of 10, stored beside the sheets in this region.
        /// </summary>
        public static float PerlinNoiseSpeed = 10f;
        /// <summary>
        /// No mode argument, so the four-argument overload picks it.
        /// </summary>
        public static SpriteSheet mTitleScreen = new SpriteSheet(@"Graphics\BackgroundArt\title", 1, 1, 1f);
        /// <summary>
        /// No mode argument, like mSmallGlow2 below.
        /// </summary>
        public static SpriteSheet mSmallGlow = new SpriteSheet(@"Graphics\Projectiles\glow32", 1, 1, 1f);
        /// <summary>
        /// A second glow sheet from a different file, with the same arguments.
        /// </summary>
        public static SpriteSheet mSmallGlow2 = new SpriteSheet(@"Graphics\Projectiles\SmallGlow2", 1, 1, 1f);

        //POWERUPS
        public static SpriteSheet BonusPodSpriteSheet = new SpriteSheet(@"Graphics\Powerups\bonuspod", 1, 1, 1f);
        /// <summary>
        /// No mode argument, like BonusPodSpriteSheet above.
        /// </summary>
        public static SpriteSheet TRIAL_LOCK = new SpriteSheet(@"Graphics\TRIAL_LOCK", 1, 1, 1f);

        //PLAYERS
        public static SpriteSheet EjectedGrace = new SpriteSheet(@"Graphics\Powerups\grace", 1, 1, 1f);
        /// <summary>
        /// The ejected sheets each load a file named after the character under Powerups, all
        /// without a mode argument.
        /// </summary>
        public static SpriteSheet EjectedAkane = new SpriteSheet(@"Graphics\Powerups\akane", 1, 1, 1f);
        /// <summary>
        /// Uses the sacha spelling, like SachaShipOption.
        /// </summary>
        public static SpriteSheet EjectedSacha = new SpriteSheet(@"Graphics\Powerups\sacha", 1, 1, 1f);
        /// <summary>
        /// Same arguments as the other ejected sheets.
        /// </summary>
        public static SpriteSheet EjectedVal = new SpriteSheet(@"Graphics\Powerups\val", 1, 1, 1f);

        //GENERIC SHIP SHIT
        public static int SidearmHealth = 75;
        /// <summary>
        /// An int of 75 sits on the line above, between the ship's 100 and the 25-point health
        /// pickup; Shredder here passes no mode.
        /// </summary>
        public static SpriteSheet Shredder =  new SpriteSheet(@"Graphics\Shredder", 1, 1, 1f);

        /// <summary>
        /// Six entries to match the declared size; index 0 is smallgold, 1 is gold, and from 2 up
        /// index i loads gem(i+1), so gem3 to gem6 fill 2 to 5.
        /// </summary>
        public static SpriteSheet[] Gems = new SpriteSheet[6]
        {
            new SpriteSheet("smallgold", 10, 1, 30, SpriteSheetMode.packed), 
            new SpriteSheet("gold", 10, 1, 30, SpriteSheetMode.packed), 
            new SpriteSheet("gem3", 10, 1, 30, SpriteSheetMode.packed), 
            new SpriteSheet("gem4", 10, 1, 30, SpriteSheetMode.packed), 
            new SpriteSheet("gem5", 10, 1, 30, SpriteSheetMode.packed), 
            new SpriteSheet("gem6", 10, 1, 30, SpriteSheetMode.packed)
        };

        /// <summary>
        /// Same packed 10, 1, 30 arguments as the Gems entries, held as a single field.
        /// </summary>
        public static SpriteSheet MushiGem = new SpriteSheet("mushicoin", 10, 1, 30, SpriteSheetMode.packed);
        /// <summary>
        /// Same arguments as MushiGem.
        /// </summary>
        public static SpriteSheet HardModeToken = new SpriteSheet("hardmodecoin", 10, 1, 30, SpriteSheetMode.packed);
        /// <summary>
        /// Same arguments again.
        /// </summary>
        public static SpriteSheet HyperToken = new SpriteSheet("hypertoken", 10, 1, 30, SpriteSheetMode.packed);
        /// <summary>
        /// Differs from the tokens above only by passing 8 instead of 10.
        /// </summary>
        public static SpriteSheet ParachutePenguin = new SpriteSheet("paraguin", 8, 1, 30, SpriteSheetMode.packed);

        /// <summary>
        /// Single-image NoDamageTexture sheet.
        /// </summary>
        public static SpriteSheet FlashLight = new SpriteSheet(@"Graphics\Flashlight",1,1,1,SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Single image, loaded by folder path.
        /// </summary>
        public static SpriteSheet Island = new SpriteSheet(@"Graphics\BackgroundArt\island_fullsize",1,1,1,SpriteSheetMode.NoDamageTexture);

        #region HUD Stuff

        /// <summary>
        /// The P1 and P2 backgrounds are separate, while HUD_HyperFILL on the next lines is one
        /// sheet shared by both.
        /// </summary>
        public static SpriteSheet HUD_HyperBG_P1 = new SpriteSheet(@"Graphics\HUD\hypermeter\hyper_background", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Second-player background from its own file.
        /// </summary>
        public static SpriteSheet HUD_HyperBG_P2 = new SpriteSheet(@"Graphics\HUD\hypermeter\hyper_p2_background", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// One fill sheet serving both backgrounds above.
        /// </summary>
        public static SpriteSheet HUD_HyperFILL = new SpriteSheet(@"Graphics\HUD\hypermeter\hyper_foreground", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// Loads foreground from the same hypermeter folder as the hyper sheets above, so the file
        /// names alone do not tell the two groups apart.
        /// </summary>
        public static SpriteSheet HUD_Combo_Filler = new SpriteSheet(@"Graphics\HUD\hypermeter\foreground", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Background counterpart of HUD_Combo_Filler.
        /// </summary>
        public static SpriteSheet HUD_Combo_BG = new SpriteSheet(@"Graphics\HUD\hypermeter\background", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// Ring and dot are separate sheets under PlayerShips.
        /// </summary>
        public static SpriteSheet HYPER_RING = new SpriteSheet(@"Graphics\PlayerShips\hyperring", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Paired with HYPER_RING.
        /// </summary>
        public static SpriteSheet HYPER_DOT = new SpriteSheet(@"Graphics\PlayerShips\hyperdot", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// Also loaded a second time, as a separate object, by BossMeter further down.
        /// </summary>
        public static SpriteSheet HUDBossFill = new SpriteSheet(@"Graphics\HUD\boss\bossmeter_fg", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Background bar behind the boss fill.
        /// </summary>
        public static SpriteSheet HUDBossBar = new SpriteSheet(@"Graphics\HUD\boss\bossmeter_bg", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Loads the seperator file; keep that spelling when searching.
        /// </summary>
        public static SpriteSheet HUDBossRage = new SpriteSheet(@"Graphics\HUD\boss\bossmeter_seperator", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Bottom bar background, with its foreground on the next line.
        /// </summary>
        public static SpriteSheet HUDBottomBar = new SpriteSheet(@"Graphics\HUD\bottombar", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Foreground half of the bottom bar.
        /// </summary>
        public static SpriteSheet HUDBottomBarFG = new SpriteSheet(@"Graphics\HUD\bottombarfg", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Single-image HUD sheet.
        /// </summary>
        public static SpriteSheet HUDHyperBar = new SpriteSheet(@"Graphics\HUD\hyperbar", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Single-image HUD sheet.
        /// </summary>
        public static SpriteSheet HUDGradientFill = new SpriteSheet(@"Graphics\HUD\gradientfill", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Energy bar, with the box and dot sheets near it.
        /// </summary>
        public static SpriteSheet HUDEnergyBar = new SpriteSheet(@"Graphics\HUD\energybar", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Box sheet beside HUDEnergyBar.
        /// </summary>
        public static SpriteSheet HUDEnergyBox = new SpriteSheet(@"Graphics\HUD\energybox", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Single-image HUD sheet.
        /// </summary>
        public static SpriteSheet HUDPlayerBar = new SpriteSheet(@"Graphics\HUD\hudbar", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Loads the life file.
        /// </summary>
        public static SpriteSheet HUDLifeDot = new SpriteSheet(@"Graphics\HUD\life", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Loads the bomb file.
        /// </summary>
        public static SpriteSheet HUDBombDot = new SpriteSheet(@"Graphics\HUD\bomb", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Field says Energy while the file is shielddot.
        /// </summary>
        public static SpriteSheet HUDEnergyDot = new SpriteSheet(@"Graphics\HUD\shielddot", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Loads a file named as a horizontal tiling strip.
        /// </summary>
        public static SpriteSheet HUDComboMeter = new SpriteSheet(@"Graphics\HUD\combo_meter_horizontal_tiling", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Field says HardModeConnector while the file is barborder.
        /// </summary>
        public static SpriteSheet HUDHardModeConnector = new SpriteSheet(@"Graphics\HUD\barborder", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Open, closed and full hatch states are three separate sheets.
        /// </summary>
        public static SpriteSheet HUDBOMBHATCHOPEN = new SpriteSheet(@"Graphics\HUD\BOMBHATCHOPEN", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Closed state.
        /// </summary>
        public static SpriteSheet HUDBOMBHATCHCLOSED = new SpriteSheet(@"Graphics\HUD\BOMBHATCHCLOSED", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Full state.
        /// </summary>
        public static SpriteSheet HUDBOMBHATCHFULL = new SpriteSheet(@"Graphics\HUD\BOMBHATCHFULL", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// Fill and meter are separate sheets.
        /// </summary>
        public static SpriteSheet HUD_RankFill = new SpriteSheet(@"Graphics\HUD\rankfill", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Meter paired with HUD_RankFill.
        /// </summary>
        public static SpriteSheet HUD_RankMeter = new SpriteSheet(@"Graphics\HUD\rankmeter", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Lives under the RageMeter folder, though the file is named hyperfg.
        /// </summary>
        public static SpriteSheet HUD_RageFG = new SpriteSheet(@"Graphics\HUD\RageMeter\hyperfg", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// Number strip from the same folder.
        /// </summary>
        public static SpriteSheet HUD_HollowStrip = new SpriteSheet(@"Graphics\HUD\hollow_strip", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Chain image, last of the HUD region.
        /// </summary>
        public static SpriteSheet HUD_NumberStrip = new SpriteSheet(@"Graphics\HUD\numberstrip", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        public static SpriteSheet HUD_Chain = new SpriteSheet(@"Graphics\HUD\chain", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        #endregion

        //ENDING!
        public static SpriteSheet mShipExplo = new SpriteSheet(@"Graphics\ship_explo", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Three entries to match the declared size: 0 neutral, 1 happy, 2 angry.
        /// </summary>
        public static SpriteSheet[] mOfficerPics = new SpriteSheet[3] 
        {
            new SpriteSheet(@"Graphics\Officer\Officer_neutral", 1, 1, 1, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Officer\Officer_happy", 1, 1, 1, SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Officer\Officer_angry", 1, 1, 1, SpriteSheetMode.NoDamageTexture)
        };

        /// <summary>
        /// Ending sheets load from the Officer folder, each its own file.
        /// </summary>
        public static SpriteSheet mCreditFeedEnding = new SpriteSheet(@"Graphics\Officer\credit_feeder", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// The unsuffixed ending image, separate from the numbered ones below.
        /// </summary>
        public static SpriteSheet mChronoblastEnding = new SpriteSheet(@"Graphics\Officer\CHRONOBLAST_ENDING", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Numbered 0 to 2 across three separate fields, not an array, so they cannot be reached by
        /// index.
        /// </summary>
        public static SpriteSheet mChronoblastEnding0 = new SpriteSheet(@"Graphics\Officer\CHRONOBLAST_ENDING0", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Second numbered ending image.
        /// </summary>
        public static SpriteSheet mChronoblastEnding1 = new SpriteSheet(@"Graphics\Officer\CHRONOBLAST_ENDING1", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Third numbered ending image.
        /// </summary>
        public static SpriteSheet mChronoblastEnding2 = new SpriteSheet(@"Graphics\Officer\CHRONOBLAST_ENDING2", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Text frame for the ending, from its own file.
        /// </summary>
        public static SpriteSheet mChronoblastEndingFrame = new SpriteSheet(@"Graphics\Officer\CHRONOBLAST_ENDING_TEXT_FRAME", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Field name and file name differ here, so search by the file name.
        /// </summary>
        public static SpriteSheet mAllClear = new SpriteSheet(@"Graphics\Officer\BEAT_EVERYTHING", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        //HighScore charicons
        public static SpriteSheet[] mHighScoreCharIcons = new SpriteSheet[20]
        {
            new SpriteSheet(@"Graphics\Menus\HighScores\graceicon",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\sashaicon",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\akaneicon",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\valicon",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon4",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon5",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon6",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon7",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon8",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon9",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon10",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon11",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon12",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon13",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon14",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon15",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon16",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon17",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon18",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\icon19",1,1,1,SpriteSheetMode.NoDamageTexture)
        };

        //HighScore stuff

        public static SpriteSheet[] mHighScoreStyleIcons = new SpriteSheet[4]
        {
            new SpriteSheet(@"Graphics\Menus\HighScores\easytag",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\normaltag",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\hardtag",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\experttag",1,1,1,SpriteSheetMode.NoDamageTexture)
        };

        /// <summary>
        /// Three entries, one fewer than mHighScoreStyleIcons above, so indexes do not carry over
        /// between them; in mHighScoreCharIcons above, 0 to 3 are the four character icons and,
        /// from 4 up, index i loads icon i.
        /// </summary>
        public static SpriteSheet[] mHS_StyleIcons = new SpriteSheet[3]
        {
            new SpriteSheet(@"Graphics\Menus\HighScores\bomb_icon",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\super_icon",1,1,1,SpriteSheetMode.NoDamageTexture),
            new SpriteSheet(@"Graphics\Menus\HighScores\expert_icon",1,1,1,SpriteSheetMode.NoDamageTexture)
        };

        /// <summary>
        /// Overlay sheets under HUD\overlays, each with NoDamageTexture.
        /// </summary>
        public static SpriteSheet OVERLAYgameover = new SpriteSheet(@"Graphics\HUD\overlays\GameOver", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Overlay kept apart from the DemoMode flag.
        /// </summary>
        public static SpriteSheet DEMO_MESSAGE = new SpriteSheet(@"Graphics\HUD\overlays\demomode", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Third overlay from the same folder.
        /// </summary>
        public static SpriteSheet OVERLAYbosswarning = new SpriteSheet(@"Graphics\HUD\overlays\BossMessage", 1, 1, 1, SpriteSheetMode.NoDamageTexture);           

        //HYPERMODE!
        public static SpriteSheet mTexHyperAnim1 = new SpriteSheet(@"Graphics\HUD\hyperanim\superslider1", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Second slider image, paired with mTexHyperAnim1.
        /// </summary>
        public static SpriteSheet mTexHyperAnim2 = new SpriteSheet(@"Graphics\HUD\hyperanim\superslider2", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// Passes 60 as its fourth argument, like mSubBossReady.
        /// </summary>
        public static SpriteSheet mSubBossGet = new SpriteSheet(@"Graphics\HUD\retrofx\get", 1, 1, 60, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Same arguments as mSubBossGet.
        /// </summary>
        public static SpriteSheet mSubBossReady = new SpriteSheet(@"Graphics\HUD\retrofx\ready", 1, 1, 60, SpriteSheetMode.NoDamageTexture);

        //in game upgrade icons.

        public static SpriteSheet ShopIcon_fire1 = new SpriteSheet(@"Graphics\UpgradeScreen\Icons\fire1", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// fire1 to fire3 are separate fields, not an array.
        /// </summary>
        public static SpriteSheet ShopIcon_fire2 = new SpriteSheet(@"Graphics\UpgradeScreen\Icons\fire2", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Third fire icon.
        /// </summary>
        public static SpriteSheet ShopIcon_fire3 = new SpriteSheet(@"Graphics\UpgradeScreen\Icons\fire3", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// First rate icon, with 1 and 1.
        /// </summary>
        public static SpriteSheet ShopIcon_rate1 = new SpriteSheet(@"Graphics\UpgradeScreen\Icons\rate1", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// The only shop icon that passes 10 and 1 with 20; the other shop icons pass 1, 1, 1.
        /// </summary>
        public static SpriteSheet ShopIcon_rate2 = new SpriteSheet(@"Graphics\UpgradeScreen\Icons\rate2", 10, 1, 20, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Back to 1, 1, 1.
        /// </summary>
        public static SpriteSheet ShopIcon_rate3 = new SpriteSheet(@"Graphics\UpgradeScreen\Icons\rate3", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// laser1 to laser3 follow the fire and rate pattern.
        /// </summary>
        public static SpriteSheet ShopIcon_laser1 = new SpriteSheet(@"Graphics\UpgradeScreen\Icons\laser1", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Second laser icon.
        /// </summary>
        public static SpriteSheet ShopIcon_laser2 = new SpriteSheet(@"Graphics\UpgradeScreen\Icons\laser2", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Third laser icon.
        /// </summary>
        public static SpriteSheet ShopIcon_laser3 = new SpriteSheet(@"Graphics\UpgradeScreen\Icons\laser3", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// The only shield icon field in this group.
        /// </summary>
        public static SpriteSheet ShopIcon_shield3 = new SpriteSheet(@"Graphics\UpgradeScreen\Icons\shield3", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        //PARTICLE SHIT
        public static SpriteSheet SpaceStationDebris = new SpriteSheet(@"Graphics\Enemies\Debris\debris", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// Each particle sheet in this group passes 60 as its fourth argument.
        /// </summary>
        public static SpriteSheet ParticleExplosionBlob = new SpriteSheet(@"Graphics\Particles\parts\explodeblob", 1, 1, 60, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Same arguments as the blob above.
        /// </summary>
        public static SpriteSheet ParticleSmallExplosionBlob = new SpriteSheet(@"Graphics\Particles\parts\explosionsmallBlob", 1, 1, 60, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// A premultiplied and a _NONPREMUL shockwave are both kept, as with BOMB and
        /// BOMB_NONPREMUL.
        /// </summary>
        public static SpriteSheet ParticleShockWave = new SpriteSheet(@"Graphics\Particles\parts\explosionShockWave", 1, 1, 60, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// The _NONPREMUL twin of the shockwave above.
        /// </summary>
        public static SpriteSheet ParticleShockWave_NONPREMUL = new SpriteSheet(@"Graphics\Particles\parts\explosionShockWave_NONPREMUL", 1, 1, 60, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Four entries; index 0 is explodebris with no suffix, and index i from 1 loads
        /// explodebris(i+1).
        /// </summary>
        public static SpriteSheet[] ParticleExploDebris = new SpriteSheet[4] 
        {
            new SpriteSheet(@"Graphics\Particles\parts\explodebris", 1, 1, 60, SpriteSheetMode.NoDamageTexture), 
            new SpriteSheet(@"Graphics\Particles\parts\explodebris2", 1, 1, 60, SpriteSheetMode.NoDamageTexture), 
            new SpriteSheet(@"Graphics\Particles\parts\explodebris3", 1, 1, 60, SpriteSheetMode.NoDamageTexture), 
            new SpriteSheet(@"Graphics\Particles\parts\explodebris4", 1, 1, 60, SpriteSheetMode.NoDamageTexture)
        };

        /// <summary>
        /// The sheets from here to ParticlePhoenix pass 1 instead of 60.
        /// </summary>
        public static SpriteSheet ParticleSmallSimple = new SpriteSheet(@"Graphics\Particles\parts\smallpart", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Loads exploring, not a misspelling to fix here.
        /// </summary>
        public static SpriteSheet ParticleExploring = new SpriteSheet(@"Graphics\Particles\parts\exploring", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Single-image particle sheet.
        /// </summary>
        public static SpriteSheet ParticleFireWork = new SpriteSheet(@"Graphics\Particles\parts\firework", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Single-image particle sheet.
        /// </summary>
        public static SpriteSheet ParticleWaterFroth = new SpriteSheet(@"Graphics\Particles\parts\waterfroth", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Loads smokeblob.
        /// </summary>
        public static SpriteSheet ParticleSmoke = new SpriteSheet(@"Graphics\Particles\parts\smokeblob", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Last of the simple particle sheets.
        /// </summary>
        public static SpriteSheet ParticlePhoenix = new SpriteSheet(@"Graphics\Particles\parts\phoenix", 1, 1, 1, SpriteSheetMode.NoDamageTexture);


        #region Mage
        /// <summary>
        /// Targeting and lock are separate sheets.
        /// </summary>
        public static SpriteSheet MAGE_Targetting = new SpriteSheet(@"Graphics\magetargetting", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Paired with MAGE_Targetting.
        /// </summary>
        public static SpriteSheet MAGE_Lock = new SpriteSheet(@"Graphics\magelock", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        #endregion

        //SHOCKWAVE
        
        public static SpriteSheet ShockWaveSpriteSheet = new SpriteSheet(@"Graphics\Particles\sprites\shockwaveSprite", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        /// <summary>
        /// Loads the Fill image despite the field's name.
        /// </summary>
        public static SpriteSheet nulltexture = new SpriteSheet(@"Graphics\Fill", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Same path as HUDBossFill but a separate SpriteSheet object, so changing one field does
        /// not change the other.
        /// </summary>
        public static SpriteSheet BossMeter = new SpriteSheet(@"Graphics\HUD\boss\bossmeter_fg", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        //BOSS!! BOSS!! BOSS!! BOSS!!
        public static SpriteSheet EnemyTB9001Body = new SpriteSheet(@"Graphics\Bosses\TestBoss9001\body", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Boss sheets load from their own folders under Bosses.
        /// </summary>
        public static SpriteSheet EnemyBIGTANKBody = new SpriteSheet(@"Graphics\Bosses\TankBoss\bigtank", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Single-image boss sheet.
        /// </summary>
        public static SpriteSheet BOSS_Tentacles = new SpriteSheet(@"Graphics\Bosses\TentacleBoss\tentacle_boss", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Single-image boss sheet.
        /// </summary>
        public static SpriteSheet BOSS_Dragonfly = new SpriteSheet(@"Graphics\Bosses\dragonfly", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Field name and file name differ.
        /// </summary>
        public static SpriteSheet BOSS_GUNSHIP = new SpriteSheet(@"Graphics\Bosses\gunship\MACHINE_OF_DEATH", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Body, field and hand cannon load as three separate sheets from one folder.
        /// </summary>
        public static SpriteSheet BOSS_Valeria = new SpriteSheet(@"Graphics\Bosses\ValeriaBorg\tlb_new", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Shield layer for the body above.
        /// </summary>
        public static SpriteSheet BOSS_Valeria_Shield = new SpriteSheet(@"Graphics\Bosses\ValeriaBorg\tlb_new_field", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Hand cannon sheet from the same folder.
        /// </summary>
        public static SpriteSheet BOSS_Valeria_Hand = new SpriteSheet(@"Graphics\Bosses\ValeriaBorg\handcannon", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// The four evil sheets each pass 5 and 3 with 30, the only sheets here using that
        /// arrangement.
        /// </summary>
        public static SpriteSheet BOSS_EvilValeria = new SpriteSheet(@"Graphics\Bosses\ValeriaBorg\evil_val", 5, 3, 30, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Same arguments as BOSS_EvilValeria.
        /// </summary>
        public static SpriteSheet BOSS_EvilAkane = new SpriteSheet(@"Graphics\Bosses\ValeriaBorg\evil_aka", 5, 3, 30, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Same arguments again.
        /// </summary>
        public static SpriteSheet BOSS_EvilGrace = new SpriteSheet(@"Graphics\Bosses\ValeriaBorg\evil_gra", 5, 3, 30, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Same arguments again.
        /// </summary>
        public static SpriteSheet BOSS_EvilSasha = new SpriteSheet(@"Graphics\Bosses\ValeriaBorg\evil_sas", 5, 3, 30, SpriteSheetMode.NoDamageTexture);

        //CREDITS
        public static SpriteSheet CREDITS_Seldador = new SpriteSheet(@"Graphics\CreditsPictures\member_one", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Credits pictures load from files named by position, member_one to member_four, so which
        /// picture a field shows is fixed only by its path string.
        /// </summary>
        public static SpriteSheet CREDITS_Tim = new SpriteSheet(@"Graphics\CreditsPictures\member_two", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Third numbered credits picture.
        /// </summary>
        public static SpriteSheet CREDITS_Ben = new SpriteSheet(@"Graphics\CreditsPictures\member_three", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Fourth numbered credits picture.
        /// </summary>
        public static SpriteSheet CREDITS_Lorveza = new SpriteSheet(@"Graphics\CreditsPictures\member_four", 1, 1, 1, SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// The last credits sheet, loaded from a file that is not numbered.
        /// </summary>
        public static SpriteSheet CREDITS_Babies = new SpriteSheet(@"Graphics\CreditsPictures\be_attitude_for_gains", 1, 1, 1, SpriteSheetMode.NoDamageTexture);

        //--
        // misc
        //--

        public static SpriteSheet BRIDGE_FG = new SpriteSheet(@"SCENERY_BridgeFG",1,1,1,SpriteSheetMode.NoDamageTexture);
        /// <summary>
        /// Verbatim like BRIDGE_FG, though neither path holds a backslash, so the @ changes
        /// nothing.
        /// </summary>
        public static SpriteSheet BRIDGE_BG = new SpriteSheet(@"SCENERY_BridgeBG",1,1,1,SpriteSheetMode.NoDamageTexture);

        #endregion

        /// <summary>
        /// Empty body, so calling it runs no code of its own; without a static constructor, C# does
        /// not promise that calling a method which reads no field makes the field initializers
        /// above run.
        /// </summary>
        public static void Initialize()
        {
        }
    }
}
