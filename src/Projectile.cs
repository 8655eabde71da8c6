/*
 * Declares projectile behaviours, projectile sprites and a render filter for projectile lists,
 * each numbered from zero in declaration order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public enum eProjectileBehaviour
    {
        /// <summary>
        /// NORMAL is 0, so an unset behaviour field defaults to it; the list runs to nullified at
        /// 41.
        /// </summary>
        NORMAL,
        DEBRIS,
        ROCKET,
        ROCKETDEBRIS,
        CONSTANTLASER,
        LASERBOMB,
        LASERINFINITE,
        AOEBLAST,
        MAGEROCKET,
        MAGEPROJECTILE,
        MAGEPROJCHILD,
        BOMBARDMENTROCKET,
        FIXEDBEAM,
        FIREFLY,
        FIREFLYRELEASED,
        TANKFLY,
        TANKFLYRELEASED,
        ACCEL,
        ROTATE,
        CIRCLESHOOTER,
        ENEMYLASER,
        SHURIKEN,
        SHURIKEN_RETURN,
        MANA_LEECH,
        CASH_RETURN,
        FLOWERBURSTER,
        VALERIA,
        VALBullet,
        SIDESHOOTER,
        SUCKEDIN,
        SUICIDEBULLET,
        SWORDBLAST,
        REVERSE,
        DECEL,
        TURNSIDE,
        Fade128,
        Fade32,
        gravity,
        BOUNCE,
        hibachigravity,
        FacePointAfter140,
        nullified
    }
    public enum eProjectileSprite
    {
        /// <summary>
        /// Numbered 0 (plrgun1) to 49 (lightning); most names come in numbered runs, four for the
        /// coloured animations and eight for diamond.
        /// </summary>
        plrgun1,
        plrgun2,
        plrgun3,
        plrgun4,
        plrgun5,
        /// <summary>
        /// Frames of one animation sit next to each other, so redanim3 is redanim1 + 2 = 7.
        /// </summary>
        redanim1,
        redanim2,
        redanim3,
        redanim4,
        blueskinnyanim1,
        blueskinnyanim2,
        blueskinnyanim3,
        blueskinnyanim4,
        pinksquidanim1,
        pinksquidanim2,
        pinksquidanim3,
        pinksquidanim4,
        bluecircleanim1,
        bluecircleanim2,
        bluecircleanim3,
        bluecircleanim4,
        greenanim1,
        greenanim2,
        greenanim3,
        greenanim4,
        hyper2,
        hyper3,
        angrybee,
        redskinny1,
        redskinny2,
        redskinny3,
        redskinny4,
        /// <summary>
        /// diamond1 is 32 and diamond8 is 39.
        /// </summary>
        diamond1,
        diamond2,
        diamond3,
        diamond4,
        diamond5,
        diamond6,
        diamond7,
        diamond8,
        blueanim1,
        blueanim2,
        blueanim3,
        blueanim4,
        purpleblob1,
        purpleblob2,
        purpleblob3,
        purpleblob4,
        missile,
        lightning
    }
    /// <summary>
    /// all is 0 and thus the default filter.
    /// </summary>
    public enum eRenderProjectileList
    {
        all, //render everything
        enemyactive, //render only active enemy projectiles
        playeractive //render only player projectiles
    }
}
