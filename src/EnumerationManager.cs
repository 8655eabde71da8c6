/*
 * Declares the shared enumerations and one delegate type used across the game. No member is given
 * an explicit value, so each takes its position from zero, and a field left unset holds the first
 * member. Several enums end in eNumItems, which therefore equals the count of the members before
 * it and can size arrays or bound loops over them.
 */
namespace Chronoblast
{
    /// <summary>
    /// A callback that takes no arguments and returns nothing.
    /// </summary>
    public delegate void NotifyHandler();

    internal enum OptionsMenuContext
    {
        Volume,
        Rotate,
        Scale
    }

    /// <summary>
    /// Normal is 0, so an unset SpriteSheetMode reads as Normal.
    /// </summary>
    public enum SpriteSheetMode
    {
        Normal,
        NoDamageTexture,
        packed
    }

   	/// <summary>
   	/// CARRIERBOSS is 0 and is the default for an unset field.
   	/// </summary>
   	public enum eBossType
	{
		CARRIERBOSS,
		Seraphim,
		TANKBOSS,
		PIETERJET ,
		TENTACLEBOSS ,
		LASTBOSS
	}

    internal enum eActionLinesIMG
    {
	    eRed ,
		eGreen,
		eBlue ,
		/// <summary>
		/// Equals 3, the number of real images above it.
		/// </summary>
		eNumItems
    }

    public enum eAwardType
    {
        AGGRESSION,
        BULLET_SUCK
    }


    public enum eBonusType
    {
	laser1,
	laser2,
	laser3,
	fire1,
	fire2,
	fire3,
	stasis,
	phoenix,
	laserpan,
	shield1,
	shield2,
	shield3,

	cash,
	pcash,
	goldbar,
	gem1,
	gem2,
	gem3,
	gem4,
	gem5,
	gem6,
    mushigem,
	bomb,
	strength,
	penguin,
	p1rescue,
	p2rescue,
	powerup,
	hardmodetoken  ,
	hypertoken,
	hyperpowerup
    }

	public enum eBGImg
	{
		/// <summary>
		/// eNumItems is 3, the count of the three backgrounds.
		/// </summary>
		eSpaceStation , eLavaLevel , eSeaLevel , eNumItems
	}


    public enum eCharacterSelectionProcess
    {
		eSelectShip, eSelectPilot , eFinished
    }

    public enum eChosenShip
    {
		/// <summary>
		/// INVALID is 3, after the three real ships.
		/// </summary>
		type1, type2 ,gundam,INVALID
	}

	public enum eChosenGirl
	{
		/// <summary>
		/// The order differs from eDeflectors: eGrace is 0 here but grace is 1 there, so casting
		/// one enum to the other by value maps the names differently.
		/// </summary>
		eGrace, eSacha , eAkane,eValeria
	}

	public enum eChronoShotPattern
	{
		eHexArc,eCircleSpam
	}

	public enum eCARRIERPORT
	{
	cockpit , BIG_1 , BIG_2 , BIG_3 , BIG_4 , BIG_5 , BIG_6 , WING_Left , WING_Right , Nose
	}

	public enum eDeflectors
	{
		/// <summary>
		/// akane is 0 and grace 1, unlike eChosenGirl where eGrace is 0.
		/// </summary>
		akane , grace , sascha , valeria
	}

	public enum eDoorState
	{
		/// <summary>
		/// none is 0, so a door not yet set reads as none rather than closed or open.
		/// </summary>
		none,
		opening , 
		closing , 
		closed ,
		open
	}

    public enum RenderType
    {
        /// <summary>
        /// additive is 0, so an unset RenderType is additive, not none.
        /// </summary>
        additive,
        alphablend,
        normalmap,
        none,
        disable
    }

    public enum eEffectObjType
    {
        sprite ,
        explosion , 
        shockwavebig, 
        shockwavesmall, 
        shockwavebomb, 
        shockwavemini, 
        shockwavetiny , 
        killicon, 
        stasisbomb, 
        stasisbombBIG, 
        stasisbombBIGSlow, 
        stasisimplode, 
        timetrail, 
        debris, 
        laserparticle
    }
    

    public enum MappyTileType
    {
        /// <summary>
        /// Values follow position: mod_fastx10 is 19, so num1 is 20 and num20 is 39, and
        /// Behaviour_Vertical is 40. Inserting a member shifts every later value, which changes any
        /// code that stores or compares these as integers.
        /// </summary>
        collide,
        exit,
        triggersubboss,
        triggerevent, 
        triggerslow,
        triggerfast,
        triggerboss,
        Mod_normx2,
        Mod_normx4, 
        Mod_slowx10,
        mod_normx10,  
        ScreenSideTop, 
        ScreenSideBottom, 
        ScreenSideLeft,
        ScreenSideRight,
        Mod_slowx2,
        Mod_slowx4,
        Mod_fastx2, 
        Mod_fastx4,
        mod_fastx10,
        num1, 
        num2, 
        num3, 
        num4, 
        num5, 
        num6,
        num7, 
        num8, 
        num9,
        num10, 
        num11, 
        num12, 
        num13, 
        num14, 
        num15, 
        num16, 
        num17, 
        num18, 
        num19, 
        num20,
        Behaviour_Vertical, 
        Behaviour_SnakeVertical,
        Behaviour_Horiz, 
        Behaviour_SnakeHoriz, 
        Behaviour_HairPinDown, 
        Behaviour_HairPinUp, 
        Behaviour_HairPinRight, 
        Behaviour_HairPinLeft, 
        Behaviour_Bounce, 
        Behaviour_SpaceInvaders,
        entBonusPowerUp, 
        entBonusStasis, 
        entBonusPhoenix, 
        entEnemyMini, 
        entEnemyTank, 
        entEnemyScrapTrain, 
        entEnemyGunship, 
        entEnemyGunshipNonPersist,
        Building_Factory,
        entFighterDARK, 
        entMechaTankDark, 
        entMechaTank, 
        entFIGHTERLIGHT, 
        entBugMantis, 
        entBugMoth, 
        entBugBeetle, 
        entBulletBreaker, 
        entBumbleBike, 
        entGoldBar,
        entSubmarine, 
        entWaterMiniDARK, 
        entBigCannonLeft, 
        entBigCannonRight, 
        entDarkCannonLeft, 
        entDarkCannonRight, 
        entEnemyDarkMini, 
        entEnemyTankGarage,
        entBattleship,
        /// <summary>
        /// Equals 78, the number of tile types above it.
        /// </summary>
        eNumItems
    }
    
}
