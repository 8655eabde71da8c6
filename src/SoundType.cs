/*
 * Lists the sound identifiers. Values are implicit and positional, from AnnounceSelectForce at 0
 * to chronoblastshouty at 35, so inserting a member renumbers every one after it.
 */
namespace Chronoblast
{
    public enum SoundType
    {
        AnnounceSelectForce,
        AnnounceGameOver,
        AnnounceBossAppr,
        AnnounceGetReady,
        Swoosh,
        Explosion,
        PlayerLaser,
        PlayerShot,
        MissileLock,
        MissileFire,
        MissileExpl,
        Stasis,
        SeraphimLaugh,
        Gattling,
        charGrace_Death,
        charGrace_Deploy,
        charGrace_EnergyMax,
        charSacha_Deploy,
        charSacha_Death,
        charAkane_Deploy,
        charAkane_Deflect,
        charAkane_Death,
        charValeria_Deploy,
        charValeria_Death,
        menuswitch,
        menuconfirm,
        pickup,
        akfight,
        pickup_grade1,
        pickup_grade2,
        pickup_grade3,
        laserstart,
        pickup_bomb,
        pickup_powerup,
        pickup_super,
        chronoblastshouty
    }
}
