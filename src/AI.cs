/*
 * Declares the enemy, fading, game state, hit box, item, jet port, layer, menu and sub-boss
 * enumerations, and each member takes the next integer value from zero in declaration order.
 * Several lists end in a counting member whose value equals the number of members before it, so
 * any member inserted ahead of that one raises the count.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eEnemyBehaviour
    {
        simplescroll,
        invader,
        hairpindown,
        hairpinup,
        hairpinleft,
        hairpin_side,
        trainMaster,
        trainChild,
        swayleftright,
        bullethelldrone,
        bullethellchild,
        weldedtoboss,
        stationary,
        snakehoriz,
        gunship,
        gunshipnonpersist,
        bounce,
        dropin,
        none,
        homer,
        verticalgroundscroll,
        horizontalgroundscroll,
        bridgescroll,
        eMiniBoss_Interceptor,
        avoider,
        miniinterceptor,
        laserspinner,
        laserspinnerchild,
        battleshipturret,
        clusterbomb,
        espgaludablob,
        dragonhead,
        dragontail,
        persistenttwat,
        /// <summary>
        /// Equals 34, the number of behaviours listed above it.
        /// </summary>
        eNumItems
    }
    public enum eEnemyClass
    {
        popcorn,
        medium,
        heavy,
        ultra
    }
    public enum eFaderInstruction
    {
        /// <summary>
        /// Value 0, so a default-initialized fader instruction reads as eNone.
        /// </summary>
        eNone,
        eFadeIn,
        eFadeOut
    }
    public enum eFireManCounters
    {
        eAttackCount,
        eAttackFinished
    }
    public enum eGameState
    {
        /// <summary>
        /// Value 0, so a default-initialized eGameState reads as this invalid state.
        /// </summary>
        INVALID_STATE,
        SafeAreaCalibrate,
        Playing,
        Loading,
        MainMenu,
        AdjustScreen,
        HighScoreScreen,
        Paused,
        LobbyMenu,
        ArcadeScoreScreen,
        CharSelect,
        PractiseMenu,
        Credits,
        buyme,
        /// <summary>
        /// Equals 14, counting INVALID_STATE through buyme.
        /// </summary>
        NUM_STATES
    }
    public enum eGirlOrientation
    {
        eLeft,
        eRight,
        /// <summary>
        /// Value 2, unlike eFaderInstruction.eNone at 0, so a default orientation is eLeft.
        /// </summary>
        eNone
    }
    public enum eHitBoxName
    {
        PlayerBullet1,
        PlayerBullet2,
        PlayerBullet3,
        PlayerBullet4,
        GraceLASER,
        SachaLASER,
        EnemyBulletSmall,
        EnemyBulletBig,
        EnemyTiny,
        EnemySeraphim,
        EnemyDefault,
        EnemyDefaultBig,
        Enemy128,
        Enemy64,
        Enemy32,
        Enemy16,
        TB9001Cockpit,
        TB9001Body,
        TinyBullet,
        EspGaludaBlob,
        /// <summary>
        /// Equals 20, the number of hit box names above it.
        /// </summary>
        eNumItems
    }
    public enum eItemType
    {
        CollideBlock,
        ExitTile,
        blank,
        TextureTile,
        HUDStageComplete,
        LevelClearTest,
        /// <summary>
        /// Equals 6, counting CollideBlock through LevelClearTest.
        /// </summary>
        eNumItems
    }
    public enum eJetFirePorts
    {
        SideLeft,
        BigLeft,
        BigRight,
        SideRight,
        EngineBigLeft,
        EngineSmallLeft,
        EngineSmallRight,
        EngineBigRight
    }
    public enum eLayerName
    {
        far,
        mid,
        front
    }
    public enum eLayerInstruction
    {
        FadeIn,
        FadeOut
    }
    public enum eMenuDirection
    {
        Up,
        Down,
        Left,
        Right,
        /// <summary>
        /// None is 4, so a default eMenuDirection is Up rather than None.
        /// </summary>
        None
    }
    public enum eMenuTag
    {
        main,
        pause,
        arcadeselect,
        lobbyselect,
        changeclass
    }
    public enum eSubBossType
    {
        JETBOSS,
        FLUTTERBOSS
    }
}
