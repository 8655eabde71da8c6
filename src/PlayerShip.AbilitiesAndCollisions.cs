/*
 * Fires the player ship's gun patterns, runs its shield, bomb, healing and laser abilities, and
 * tests the ship against enemy shots and cash pickups. Each gun spawns shots through
 * ProjectileObjManager.DoProjectile and then sets glow, colour and flags on the object it returns.
 * The collision and shield routines ask a spatial grid for nearby indices with
 * GetNeighbourIndices, read them from m_gridcache and use them to index ActiveProjectiles,
 * ActiveEnemies or ActiveParticles. World.mrHorizontalOffset converts between projectile
 * coordinates and the ship's frame. Fields such as mGunDamage, mLaserFireTimer, the laser angles
 * and mrMana are shared across these methods, so each call sees what earlier calls left.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Audio;

namespace Chronoblast
{
    public partial class PlayerShip : Ship
    {
        /// <summary>
        /// Fires two SHURIKEN shots from a point 32 units above the ship's centre, at -95 and -85
        /// degrees. That gives a 10-degree spread centred on -90 degrees. Each shot does 1 damage
        /// at speed 30.
        /// </summary>
        public void AkaneGUN(Vector2 direction, Vector2 position)
        {
            // While deflect is active the method returns before the intro check and the sound, so
            // nothing is fired and no sound plays.
            if (mbDeflectActive)
                return;

            float lrBaldeneScale = 1f;

            // During the level intro (mnIntroTime below mnIntroTimeMax) no shot is fired and no
            // sound is played.
            if (LevelManager.mnIntroTime < LevelManager.mnIntroTimeMax)
                return;

            // The sound plays before the Dead check, so it is still heard when Dead is true even
            // though no shot follows.
            AudioManager.PlaySound(SoundType.PlayerShot);
            if (Dead)
                return;

            float lrBulletDamage = 1f;

            float bh = 30f;
            float lrBulletSpeedOut = bh;

            float offsetShootY = 32f;
            // Copies the owning player's inventory fire power into the ship field, indexing
            // Player.Players by MyPlayerIndex.
            pShipFirePower = Player.Players[(int)MyPlayerIndex].Inventory.mnPlayerFirePower;
            {
                mGunSheet = eProjectileSprite.bluecircleanim1;

                offsetShootY = 32f;


                ProjectileObj lBulletObj;

                // Subtracting 0 leaves the angle at -95 degrees. The second shot below uses -85,
                // giving a 5-degree offset either side of -90.
                float lrOutAngle = -95f - 0f;

                direction = AngleToVector(MathHelper.ToRadians(lrOutAngle));
                // DoProjectile returns the new object, and the lines after it adjust that object
                // before it is next updated.
                lBulletObj = ProjectileObjManager.DoProjectile(mGunSheet, new Vector2(Position.X, Position.Y - offsetShootY), direction, lrBulletSpeedOut,
    lrBulletDamage, Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.SHURIKEN, 0, eHitBoxName.PlayerBullet1, -1);
                lBulletObj.mbHasAdditiveGlow = true;
                lBulletObj.mrAdditiveGlowScale = lrBaldeneScale;
                // All three colour channels are set to 255 so the shot is drawn at full tint.
                lBulletObj.mcRed = 255;
                lBulletObj.mcGreen = 255;
                lBulletObj.mcBlue = 255;
                lrOutAngle = -85f - 0f;

                direction = AngleToVector(MathHelper.ToRadians(lrOutAngle));
                lBulletObj = ProjectileObjManager.DoProjectile(mGunSheet, new Vector2(Position.X, Position.Y - offsetShootY), direction, lrBulletSpeedOut,
lrBulletDamage, Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.SHURIKEN, 0, eHitBoxName.PlayerBullet1, -1);
                lBulletObj.mbHasAdditiveGlow = true;
                lBulletObj.mrAdditiveGlowScale = lrBaldeneScale;
                lBulletObj.mcRed = 255;
                lBulletObj.mcGreen = 255;
                lBulletObj.mcBlue = 255;
            }
        }


        /// <summary>
        /// Fires four hyper shots at 4 damage with glow scale 3. Two fly parallel at -90 degrees
        /// from 16 units either side of centre and 32 above it. Two more leave from 48 units out
        /// and 24 above, at -105 and -75 degrees. There is no deflect check here, unlike AkaneGUN.
        /// </summary>
        public void HYPERGun(Vector2 direction, Vector2 position)
        {
            float lrBaldeneScale = 3f;

            if (LevelManager.mnIntroTime < LevelManager.mnIntroTimeMax)
                return;

            AudioManager.PlaySound(SoundType.PlayerShot);
            if (Dead)
                return;

            float offsetShootX = 16f;
            float offsetShootY = 16f;
            pShipFirePower = Player.Players[(int)MyPlayerIndex].Inventory.mnPlayerFirePower;
            {
                mGunSheet = eProjectileSprite.blueskinnyanim3;
                // mGunDamage is a field, not a local, so it keeps the value 4 until another gun or
                // FireLaser writes to it.
                mGunDamage = 4f;

                offsetShootY = 32f;

                // All four shots share the speed set by Config.PlayerBulletSpeed.
                float LR_SPEED = Config.PlayerBulletSpeed;
                direction = AngleToVector(MathHelper.ToRadians(-90f));
                ProjectileObj lBulletObj = ProjectileObjManager.DoProjectile(mGunSheet, new Vector2(Position.X - offsetShootX, Position.Y - offsetShootY)
                    , direction, LR_SPEED,
    mGunDamage, Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);
                lBulletObj.mbHasAdditiveGlow = true;
                lBulletObj.mrAdditiveGlowScale = lrBaldeneScale;
                lBulletObj.mbSpecialBullet = false;
                lBulletObj.mbNoDraw = false;
                // mbIsHyper marks these shots apart from the normal gun's shots, which are built
                // with the same hitbox and behaviour.
                lBulletObj.mbIsHyper = true;

                lBulletObj = ProjectileObjManager.DoProjectile(mGunSheet, new Vector2(Position.X + offsetShootX, Position.Y - offsetShootY)
                    , direction, LR_SPEED,
mGunDamage, Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);
                lBulletObj.mbHasAdditiveGlow = true;
                lBulletObj.mrAdditiveGlowScale = lrBaldeneScale;
                lBulletObj.mbSpecialBullet = false;
                lBulletObj.mbNoDraw = false;
                lBulletObj.mbIsHyper = true;



                // The outer pair is angled 15 degrees off -90 to either side, so together the four
                // shots form a fan.
                direction = AngleToVector(MathHelper.ToRadians(-105f));
                lBulletObj = ProjectileObjManager.DoProjectile(mGunSheet, new Vector2(Position.X - 48, Position.Y - 24)
                    , direction, LR_SPEED,
mGunDamage, Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);
                lBulletObj.mbHasAdditiveGlow = true;
                lBulletObj.mrAdditiveGlowScale = lrBaldeneScale;
                lBulletObj.mbSpecialBullet = false;
                lBulletObj.mbNoDraw = false;
                lBulletObj.mbIsHyper = true;

                direction = AngleToVector(MathHelper.ToRadians(-75f));
                lBulletObj = ProjectileObjManager.DoProjectile(mGunSheet, new Vector2(Position.X + 48, Position.Y - 24)
                    , direction, LR_SPEED,
mGunDamage, Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);
                lBulletObj.mbHasAdditiveGlow = true;
                lBulletObj.mrAdditiveGlowScale = lrBaldeneScale;
                lBulletObj.mbNoDraw = false;
                lBulletObj.mbSpecialBullet = false;
                lBulletObj.mbIsHyper = true;

            }
        }
        /// <summary>
        /// Fires six plrgun2 shots at 0.5 damage each. Each inner muzzle, 16 units either side of
        /// centre and 32 above it, fires a pair 2 degrees apart. A further pair is fired at
        /// 45-degree diagonals from 48 units out and 24 above centre.
        /// </summary>
        public void SachaGUN(Vector2 direction, Vector2 position)
        {
            float lrBaldeneScale = 1f;

            if (LevelManager.mnIntroTime < LevelManager.mnIntroTimeMax)
                return;

            AudioManager.PlaySound(SoundType.PlayerShot);
            if (Dead)
                return;

            float offsetShootX = 16f;
            float offsetShootY = 16f;
            pShipFirePower = Player.Players[(int)MyPlayerIndex].Inventory.mnPlayerFirePower;
            {
                mGunSheet = eProjectileSprite.plrgun2;
                // Setting mGunDamage to 0.5 replaces any value left by HYPERGun or FireLaser.
                mGunDamage = .5f;

                offsetShootY = 32f;
                // The left muzzle fires at -92 then -90 degrees, so its pair opens toward the
                // left.
                for (int i = 0; i < 2; i++)
                {
                    if (i == 0)
                        direction = AngleToVector(MathHelper.ToRadians(-92f));
                    else if (i == 1)
                        direction = AngleToVector(MathHelper.ToRadians(-90f));


                    // The sprite is passed as the enum value directly, which is the same value
                    // just stored in mGunSheet.
                    ProjectileObj lBulletObj = ProjectileObjManager.DoProjectile(eProjectileSprite.plrgun2, new Vector2(Position.X - offsetShootX, Position.Y - offsetShootY), direction, Config.PlayerBulletSpeed,
    mGunDamage, Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);
                    lBulletObj.mbHasAdditiveGlow = true;
                    lBulletObj.mrAdditiveGlowScale = lrBaldeneScale;
                    lBulletObj.mbNoDraw = false;
                    lBulletObj.mbSpecialBullet = false;
                }

                // The right muzzle mirrors the left one with -90 and -88 degrees, so the pair
                // opens toward the right.
                for (int i = 0; i < 2; i++)
                {
                    if (i == 0)
                        direction = AngleToVector(MathHelper.ToRadians(-90f));
                    else if (i == 1)
                        direction = AngleToVector(MathHelper.ToRadians(-88f));


                    ProjectileObj lBulletObj = ProjectileObjManager.DoProjectile(eProjectileSprite.plrgun2, new Vector2(Position.X + offsetShootX, Position.Y - offsetShootY), direction, Config.PlayerBulletSpeed,
    mGunDamage, Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);
                    lBulletObj.mbHasAdditiveGlow = true;
                    lBulletObj.mrAdditiveGlowScale = lrBaldeneScale;
                    lBulletObj.mbNoDraw = false;
                    lBulletObj.mbSpecialBullet = false;
                }


                // The side shots at -135 and -45 degrees lie 45 degrees either side of -90.
                direction = AngleToVector(MathHelper.ToRadians(-135f));
                ProjectileObj lBulletObj2 = ProjectileObjManager.DoProjectile(eProjectileSprite.plrgun2, new Vector2(Position.X - 48, Position.Y - 24), direction, Config.PlayerBulletSpeed,
mGunDamage, Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);
                lBulletObj2.mbHasAdditiveGlow = true;
                lBulletObj2.mrAdditiveGlowScale = lrBaldeneScale;
                lBulletObj2.mbNoDraw = false;
                lBulletObj2.mbSpecialBullet = false;

                direction = AngleToVector(MathHelper.ToRadians(-45f));
                lBulletObj2 = ProjectileObjManager.DoProjectile(eProjectileSprite.plrgun2, new Vector2(Position.X + 48, Position.Y - 24)
                    , direction, Config.PlayerBulletSpeed,
mGunDamage, Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);
                lBulletObj2.mbHasAdditiveGlow = true;
                lBulletObj2.mrAdditiveGlowScale = lrBaldeneScale;
                lBulletObj2.mbNoDraw = false;
                lBulletObj2.mbSpecialBullet = false;
            }
        }
        /// <summary>
        /// Adds meter energy for an award and clamps both meters to mrEnergyMax. For example, with
        /// mrFlashEnergy at 98 and a maximum of 100, BULLET_SUCK raises it to 101, which the clamp
        /// then cuts to 100.
        /// </summary>
        public void AwardMeter(eAwardType lAward)
        {
            // In hyper mode no award is granted, but both meters are still clamped before the
            // method returns.
            if (mbHyperMode)
            {
                if (mrFlashEnergy > mrEnergyMax)
                    mrFlashEnergy = mrEnergyMax;
                if (mrAggressionEnergy > mrEnergyMax)
                    mrAggressionEnergy = mrEnergyMax;
                return;
            }

            switch (lAward)
            {
                case eAwardType.BULLET_SUCK:
                    {
                        mrFlashEnergy += 3;
                        break;
                    }
                // AGGRESSION and any unlisted award type leave both meters unchanged, apart from
                // the clamp below.
                case eAwardType.AGGRESSION:
                    {
                        break;
                    }
            }

            // The clamp runs after every award, so neither meter is left above mrEnergyMax when
            // this path returns.
            if (mrFlashEnergy > mrEnergyMax)
                mrFlashEnergy = mrEnergyMax;
            if (mrAggressionEnergy > mrEnergyMax)
                mrAggressionEnergy = mrEnergyMax;
        }
        /// <summary>
        /// Damages the ship for each nearby enemy projectile whose hitbox overlaps the ship's
        /// hitbox, and makes that projectile explode. Only the grid cells around the ship are
        /// scanned, not the whole projectile list.
        /// </summary>
        public void CheckEnemyProjectiles()
        {
            Vector2 lPosition = Position;
            // A ship that is dying or has triggered death takes no further hits.
            if (mbDeathTriggered || mbDying)
                return;

            int lGridCacheLength = 0;
            // GetNeighbourIndices returns a start offset into m_gridcache and writes the number of
            // entries into lGridCacheLength. Entries from offset to offset plus count minus one
            // are indices into ActiveProjectiles.
            int offset = Game1.mEnemyProjGrid.GetNeighbourIndices(lPosition, ref lGridCacheLength);

            for (int u = 0; u < lGridCacheLength; u++)
            {
                int index = Game1.mEnemyProjGrid.m_gridcache[offset + u];

                // Nullified shots and shots already sucked in by a shield cannot hurt the ship.
                if (ProjectileObjManager.ActiveProjectiles[index].ProjBehaviour == eProjectileBehaviour.nullified
                    || ProjectileObjManager.ActiveProjectiles[index].ProjBehaviour == eProjectileBehaviour.SUCKEDIN)
                    continue;

                // A CASH_RETURN shot is tested only against the player it belongs to; other
                // players' ships skip it.
                if (ProjectileObjManager.ActiveProjectiles[index].ProjBehaviour == eProjectileBehaviour.CASH_RETURN
                    && ProjectileObjManager.ActiveProjectiles[index].myPlayerIndex != MyPlayerIndex)
                    continue;



                // The hitbox is rebuilt around the projectile's centre. For example, Position.X
                // 100 with width 10 gives X 95 and a span from 95 to 105; casting to int truncates
                // the fraction.
                ProjectileObjManager.ActiveProjectiles[index].Hitbox.X = (int)(ProjectileObjManager.ActiveProjectiles[index].Position.X
                    - (ProjectileObjManager.ActiveProjectiles[index].mHitBoxDimensions.X / 2));

                ProjectileObjManager.ActiveProjectiles[index].Hitbox.Y = (int)(ProjectileObjManager.ActiveProjectiles[index].Position.Y
                    - (ProjectileObjManager.ActiveProjectiles[index].mHitBoxDimensions.Y / 2));

                ProjectileObjManager.ActiveProjectiles[index].Hitbox.Width = (int)ProjectileObjManager.ActiveProjectiles[index].mHitBoxDimensions.X;
                ProjectileObjManager.ActiveProjectiles[index].Hitbox.Height = (int)ProjectileObjManager.ActiveProjectiles[index].mHitBoxDimensions.Y;

                // Shots not tagged as player shots are shifted by World.mrHorizontalOffset into
                // the frame the ship's Hitbox uses. The shield routines do the reverse and
                // subtract the offset from the ship position.
                if (ProjectileObjManager.ActiveProjectiles[index].TaggedAsPlayer == false)

                    ProjectileObjManager.ActiveProjectiles[index].Hitbox.X += (int)World.mrHorizontalOffset;

                if (Hitbox.Intersects(ProjectileObjManager.ActiveProjectiles[index].Hitbox))
                {

                    // A shot flagged as bombed still explodes on contact but deals no damage.
                    if (!ProjectileObjManager.ActiveProjectiles[index].mbHasBeenBombed)
                        TakeDamage(ProjectileObjManager.ActiveProjectiles[index].Damage);

                    ProjectileObjManager.ActiveProjectiles[index].Explode(false);
                }
            }
        }
        /// <summary>
        /// Pays out each nearby cash particle that is awake, has settled and lies within
        /// Sprite.Origin.X units of the ship. For example, with Origin.X at 32 a particle 30 units
        /// away is collected.
        /// </summary>
        public void CheckCashCollisions()
        {
            if (mbDeathTriggered || mbDying)
                return;


            int lGridCacheLengthevil = 0;
            // Cash particles are found through their own grid, mCashCollGrid, and no horizontal
            // offset is applied here.
            int offset = Game1.mCashCollGrid.GetNeighbourIndices(Position, ref lGridCacheLengthevil);




            for (int i = 0; i < lGridCacheLengthevil; i++)
            {
                int index = Game1.mCashCollGrid.m_gridcache[offset + i];
                if (CashBonusManager.ActiveParticles[index].Asleep == true)
                    continue;

                float lrDistance = Vector2.Distance(CashBonusManager.ActiveParticles[index].Position, Position);
                // The settled check means a particle still moving is never collected, however
                // close it is.
                if (lrDistance <= Sprite.Origin.X && CashBonusManager.ActiveParticles[index].mbHasSettled == true)
                {


                    CashBonusManager.ActiveParticles[index].GiveBonus(MyPlayerIndex);
                }
            }

        }
        /// <summary>
        /// Emits a pair of cyan engine-glow particles once at least 0.01 seconds of lrStep has
        /// built up since the last pair.
        /// </summary>
        public void EngineParticles(float lrStep)
        {
            mrEngineTimer += lrStep;

            if (mrEngineTimer >= 0.01f)
            {
                Vector4 lColor = new Vector4(0f, 0.7f, 0.7f, 0.1f);
                // The velocity points along positive Y at 100, the same side as the +64 Y spawn
                // offset.
                Vector2 lVelocity = new Vector2(0f, 100f);
                float lrDuration = 0.05f;
                float lrSize = 1.5f;

                // The two particles sit 4 units either side of centre and 64 units along Y from
                // the ship.
                Vector2 lPos = Position + new Vector2(-4f, 64f);
                Game1.PGParticleSystem.AddDirectionalExpandingParticle(lPos, lVelocity, Config.mSmallGlow.Textures[0], false, true,
                    lrSize, lrDuration, lColor, 0f, 2f, -0.1f, 0f);

                lPos = Position + new Vector2(4f, 64f);
                Game1.PGParticleSystem.AddDirectionalExpandingParticle(lPos, lVelocity, Config.mSmallGlow.Textures[0], false, true,
                    lrSize, lrDuration, lColor, 0f, 2f, -0.1f, 0f);

                // The timer is set to zero rather than reduced by 0.01, so the remainder is lost.
                // At most one pair is emitted per call; at a step of about 0.0167 a pair is
                // emitted on every call.
                mrEngineTimer = 0;
            }
        }
        /// <summary>
        /// Returns the laser and missile state to its idle form. It clears the shot counters, pulls
        /// every beam back to its origin and drops every missile target locked by this player. The
        /// laser direction vectors are rebuilt from the current angles, but the angles themselves
        /// are left unchanged.
        /// </summary>
        public void ResetLaser()
        {
            mrTimeStepFix = 0;
            mnShotCount = 0;
            mrValeriaTimer = 0f;
            for (int i = 0; i < frontGuns.Count; i++)
            {
                frontGuns[i].mMaxBeamLength = 0;
                frontGuns[i].mBeamOrigin = frontGuns[i].Position;
            }

            // Walking the list backwards lets RemoveAt run inside the loop without skipping
            // entries. Each target's per-player tag and timer are cleared first, indexed by
            // MyPlayerIndex.
            for (int i = mMissileTargetList.Count - 1; i >= 0; i--)
            {
                mMissileTargetList[i].mbTaggedByMage[(int)MyPlayerIndex] = false;
                mMissileTargetList[i].mrMageTagtimer[(int)MyPlayerIndex] = 0f;
                mMissileTargetList.RemoveAt(i);
            }

            mMaxBeamLength = 0;

            mBeamOrigin = Position;

            mLeftLaserDir = AngleToVector(MathHelper.ToRadians(LeftLaserAngle));
            mRightLaserDir = AngleToVector(MathHelper.ToRadians(RightLaserAngle));
        }
        /// <summary>
        /// Starts the special only when the support class is aoe, the special is ready and
        /// World.RepulsionTimer has run out. Any other support class does nothing.
        /// </summary>
        public void LaunchShipSpecial()
        {
            eSupportClass lSupportClass = Player.Players[(int)MyPlayerIndex].Inventory.mSupportClass;

            if (lSupportClass == eSupportClass.aoe)
            {
                if (!mbSpecialIsReady)
                    return;

                if (World.RepulsionTimer > 0f)
                    return;


                // The screen fader is set to fade in white, capped at alpha 160 out of 255, so the
                // screen is only partly washed out. mbSpecialIsReady is not cleared here.
                Game1.mScreenFader.mInstruction = eFaderInstruction.eFadeIn;
                Game1.mScreenFader.mRed = 255;
                Game1.mScreenFader.mGreen = 255;
                Game1.mScreenFader.mBlue = 255;
                Game1.mScreenFader.mMaxAlpha = 160;
            }
        }
        /// <summary>
        /// Sets the bullet shield flag, then works in two passes around mTimeBombPosition. The
        /// first pass turns nearby enemy shots into stopped, white, glowing CASH_RETURN shots. The
        /// second pass deals 100 damage to each nearby enemy, but no more than once per enemy index
        /// in a call.
        /// </summary>
        public void ProcessTimeBomb()
        {
            // The victim list is a fresh array on every call, so the duplicate check only covers
            // this one call.
            int[] mVictimList = new int[50];
            if (mbDying || mbDeathTriggered)
                return;
            mbBulletShieldActive = true;

            Vector2 lPos = mTimeBombPosition;
            Vector2 lBulletPos;
            float ldistance;


            int lGridCacheLength = 0;
            int offset = Game1.mEnemyProjGrid.GetNeighbourIndices(lPos, ref lGridCacheLength);



            // The reach is the target's hitbox width plus 150. For example, a shot 20 units wide
            // is caught within 170 units of the bomb.
            float lrExtraRadius = 150f;
            float lrThisradius;
            int index;
            for (int i = 0; i < lGridCacheLength; i++)
            {
                index = Game1.mEnemyProjGrid.m_gridcache[offset + i];


                lPos = mTimeBombPosition;
                // The bomb position is moved into projectile coordinates by subtracting
                // World.mrHorizontalOffset.
                lPos.X -= World.mrHorizontalOffset;
                lrThisradius = ProjectileObjManager.ActiveProjectiles[index].Hitbox.Width;
                lBulletPos = ProjectileObjManager.ActiveProjectiles[index].Position;
                ldistance = Vector2.Distance(lBulletPos, lPos);

                // Shots already converted are skipped, so a second pass over them does not reset
                // their state.
                if (ProjectileObjManager.ActiveProjectiles[index].ProjBehaviour != eProjectileBehaviour.CASH_RETURN
                    && ldistance <= lrThisradius + lrExtraRadius)
                {
                    ProjectileObjManager.ActiveProjectiles[index].ProjBehaviour = eProjectileBehaviour.CASH_RETURN;
                    ProjectileObjManager.ActiveProjectiles[index].mcRed = 255;
                    ProjectileObjManager.ActiveProjectiles[index].mcBlue = 255;
                    ProjectileObjManager.ActiveProjectiles[index].mcGreen = 255;
                    ProjectileObjManager.ActiveProjectiles[index].mbFullWhite = true;
                    ProjectileObjManager.ActiveProjectiles[index].mbForceGlow = true;
                    // Setting Velocity to 0 stops the converted shot where it is.
                    ProjectileObjManager.ActiveProjectiles[index].Velocity = 0f;
                    ProjectileObjManager.ActiveProjectiles[index].mrAdditiveGlowScale = 1f;

                 

                }
            }

            lGridCacheLength = 0;
            offset = Game1.mEnemyCollGrid.GetNeighbourIndices(lPos, ref lGridCacheLength);



            lrExtraRadius = 150f;
            int mVictimArrayCount = 0;
            bool lbFoundVictim = false;
            bool lbFoundBoss = false;
            for (int i = 0; i < lGridCacheLength; i++)
            {
                index = Game1.mEnemyCollGrid.m_gridcache[offset + i];

                lbFoundVictim = false;
                // The grid cache can list the same enemy index more than once, and this linear
                // search stops a repeat from being hit twice.
                for (int j = 0; j < mVictimArrayCount; j++)
                {
		            if (mVictimList[j] == index)
                    {
                        lbFoundVictim = true;
                        break;
                    }     
                }
                if (lbFoundVictim)
                    continue;


                lPos = mTimeBombPosition;
                lPos.X -= World.mrHorizontalOffset;
                lrThisradius = EnemyObjManager.ActiveEnemies[index].Hitbox.Width;
                lBulletPos = EnemyObjManager.ActiveEnemies[index].mPosition;
                ldistance = Vector2.Distance(lBulletPos, lPos);

                if (ldistance <= lrThisradius + lrExtraRadius)
                {
                    // Parts welded to a boss share one hit: only the first in range takes damage
                    // in each call. These parts are not added to the victim list; lbFoundBoss
                    // guards them instead.
                    if (EnemyObjManager.ActiveEnemies[index].Behaviour == eEnemyBehaviour.weldedtoboss)
                    {
                        if (!lbFoundBoss)
                        {
                            lbFoundBoss = true;
                            EnemyObjManager.ActiveEnemies[index].TakeDamage(100f, lBulletPos, MyPlayerIndex, true, true, true);
                        }
                    }
                    else
                    {
                        EnemyObjManager.ActiveEnemies[index].TakeDamage(100f, lBulletPos, MyPlayerIndex, true, true, true);
                        // After 50 victims no more indices are recorded, so the duplicate check no
                        // longer covers enemies found after that.
                        if (mVictimArrayCount < mVictimList.Length)
                        {
                            mVictimList[mVictimArrayCount] = index;
                            mVictimArrayCount++;
                        }
                    }
                }
            }


        }
        /// <summary>
        /// Turns the shield by one degree, stored in radians, on each call.
        /// </summary>
        public void DeployBrightShield()
        {
            mrShieldAngle += MathHelper.ToRadians(1f);

        }
        /// <summary>
        /// Sets the bullet shield flag and captures nearby enemy shots within 128 times
        /// mrFlashShieldScale plus each shot's hitbox width. Enemy lasers simply explode. Other
        /// shots are pushed out to the edge of that radius and become SUCKEDIN shots owned by this
        /// player.
        /// </summary>
        public void DeploySuckerShield()
        {

            if (mbDying || mbDeathTriggered)
                return;
            mbBulletShieldActive = true;

            Vector2 Pos = Position;
            Vector2 lBulletPos;



            int lGridCacheLength = 0;
            int offset = Game1.mEnemyProjGrid.GetNeighbourIndices(Position, ref lGridCacheLength);



            // mrFlashShieldScale scales the capture radius; at a scale of 1.5 it is 192 plus the
            // shot's width.
            float lrExtraRadius = 128f * mrFlashShieldScale;
            float lrThisradius;
            int index;
            float ldistance;
            for (int i = 0; i < lGridCacheLength; i++)
            {
                index = Game1.mEnemyProjGrid.m_gridcache[offset + i];

                Pos = Position;
                // The ship position is moved into projectile coordinates so the distance check
                // compares like with like.
                Pos.X -= World.mrHorizontalOffset;
                lrThisradius = ProjectileObjManager.ActiveProjectiles[index].Hitbox.Width;
                lBulletPos = ProjectileObjManager.ActiveProjectiles[index].Position;
                ldistance = Vector2.Distance(lBulletPos, Pos);

                if (ProjectileObjManager.ActiveProjectiles[index].ProjBehaviour != eProjectileBehaviour.CASH_RETURN
                    && ProjectileObjManager.ActiveProjectiles[index].ProjBehaviour != eProjectileBehaviour.SUCKEDIN
                    && ldistance <= lrThisradius + lrExtraRadius)
                {
                    if (ProjectileObjManager.ActiveProjectiles[index].ProjBehaviour == eProjectileBehaviour.ENEMYLASER)
                    {
                        ProjectileObjManager.ActiveProjectiles[index].Explode(true);
                    }
                    else
                    {
                        // lPush starts at the current distance and grows by 1 per loop, moving the
                        // shot outward a unit at a time along the line from the ship. The loop
                        // tests the distance read before each move, so it stops about one unit
                        // beyond the radius. For example, starting at 50 with a radius of 148, the
                        // shot ends near 149.
                        int lPush = (int)System.Math.Ceiling(ldistance);
                        Vector2 normalizedDir = Vector2.Zero;
                        while (ldistance < (lrThisradius + lrExtraRadius))
                        {
                            lBulletPos = ProjectileObjManager.ActiveProjectiles[index].Position;
                            ldistance = Vector2.Distance(lBulletPos, Pos);
                            normalizedDir = Vector2.Normalize(lBulletPos - Pos);
                            ProjectileObjManager.ActiveProjectiles[index].Position = Pos + (normalizedDir * lPush);
                            lPush++;
                            // This guard stops the loop from running without end once lPush passes
                            // 10000.
                            if (lPush > 10000)
                                throw new System.Exception("Out of control pushing projectiles away!!");
                        }
                        ProjectileObjManager.ActiveProjectiles[index].mSpriteIndex = eProjectileSprite.pinksquidanim2;
                        ProjectileObjManager.ActiveProjectiles[index].mbDarkCore = false;
                        ProjectileObjManager.ActiveProjectiles[index].ProjBehaviour = eProjectileBehaviour.SUCKEDIN;
                        // The stored angle, in degrees, and distance pin the shot to its place on
                        // the shield's rim.
                        ProjectileObjManager.ActiveProjectiles[index].mrSuckedAngle = MathHelper.ToDegrees(VectorToAngle(normalizedDir));
                        ProjectileObjManager.ActiveProjectiles[index].mrSuckedDistance = lrThisradius + lrExtraRadius;
                        // Ownership passes to this ship, which is why CheckEnemyProjectiles lets
                        // this player's ship meet these shots.
                        ProjectileObjManager.ActiveProjectiles[index].myPlayerIndex = MyPlayerIndex;
                    }
                }
            }
        }
        /// <summary>
        /// Explodes nearby enemy shots whose mbDarkCore matches the ship's own, within 64 units
        /// plus the shot's hitbox width. Shots of the other polarity pass through. Nothing happens
        /// while a chrono blast is active.
        /// </summary>
        public void ProcessPolarityShield()
        {

            if (mbDying || mbDeathTriggered)
                return;

            if (mbChronoBlastActive)
                return;

            Vector2 Pos = Position;
            Vector2 lBulletPos;
            float radius = 64f;




            int lGridCacheLength = 0;
            int offset = Game1.mEnemyProjGrid.GetNeighbourIndices(Position, ref lGridCacheLength);



            float lrThisradius;
            int index;
            float ldistance;
            for (int i = 0; i < lGridCacheLength; i++)
            {
                index = Game1.mEnemyProjGrid.m_gridcache[offset + i];

                Pos = Position;
                Pos.X -= World.mrHorizontalOffset;
                lrThisradius = ProjectileObjManager.ActiveProjectiles[index].Hitbox.Width;
                lBulletPos = ProjectileObjManager.ActiveProjectiles[index].Position;
                ldistance = Vector2.Distance(lBulletPos, Pos);

                // Returning cash shots and sucked-in shots are left alone, so other abilities keep
                // control of them.
                if (ProjectileObjManager.ActiveProjectiles[index].mbDarkCore == mbDarkCore
                    && ProjectileObjManager.ActiveProjectiles[index].ProjBehaviour != eProjectileBehaviour.CASH_RETURN
                    && ProjectileObjManager.ActiveProjectiles[index].ProjBehaviour != eProjectileBehaviour.CASH_RETURN
                    && ProjectileObjManager.ActiveProjectiles[index].ProjBehaviour != eProjectileBehaviour.SUCKEDIN
                    && ldistance <= lrThisradius + radius)
                {
                    ProjectileObjManager.ActiveProjectiles[index].Explode(false);
                }
            }
        }
        /// <summary>
        /// Spends this ship's mana to heal the ship of the player given, which need not be this
        /// ship's own player. Each call with mana left and a live target costs 1 mana. It restores
        /// 1 health up to mnInitialHealth, and after that adds 1 temporary health while health plus
        /// temporary health stays under 300.
        /// </summary>
        public void DoHealingAbility(PlayerIndex lPlayerIndex)
        {
            if (mrMana <= 0f)
                return;

            // The effect timer counts calls, not time, so the green flash appears once every
            // mrHealFlashInterval plus one calls.
            mrHealEffectTimer++;
            if (mrHealEffectTimer > mrHealFlashInterval && Player.Players[(int)lPlayerIndex].Ship != null)
            {
                Vector2 lPos = Player.Players[(int)lPlayerIndex].Ship.Position;
                Game1.PGParticleSystem.AddDirectionalExpandingParticle(lPos, Vector2.Zero, Config.ParticleSmallSimple.Textures[0], false, true,
                    1f, 0.25f, new Vector4(0.1f, 1f, 0.1f, 1f), 0f, 512f, 64f, 0f);
                mrHealEffectTimer = 0f;
            }

            // Without a ship for that player no mana is spent and nothing is healed.
            if (Player.Players[(int)lPlayerIndex].Ship != null)
            {
                //Healing
                mrMana--;
                mrManaTimer = 0f;
                if (Player.Players[(int)lPlayerIndex].Ship.Health < Player.Players[(int)lPlayerIndex].Ship.mnInitialHealth)
                {
                    Player.Players[(int)lPlayerIndex].Ship.Health++;
                }
                else
                {
                    // Both values are cast to int before they are summed. For example, health 200
                    // with temporary health 99 sums to 299, which allows one more point; at 300
                    // the method returns.
                    int lnHP = (int)Player.Players[(int)lPlayerIndex].Ship.Health;
                    int lnTempHP = (int)Player.Players[(int)lPlayerIndex].Ship.mrTempHealth;
                    // Hitting the cap returns after the mana was already spent and before
                    // mbAltFireMode is set.
                    if (lnHP + lnTempHP >= 300)
                        return;

                    Player.Players[(int)lPlayerIndex].Ship.mrTempHealth++;
                }
                mbAltFireMode = true;
            }
        }

        /// <summary>
        /// Explodes every active projectile that is not tagged as a player shot, across the whole
        /// list rather than only nearby grid cells.
        /// </summary>
        private void ReflectEnemyProjectiles()
        {

            if (ProjectileObjManager.ActiveProjectiles.Count > 0)
            {
                bool lbBullet = false;
                for (int i = 0; i <= ProjectileObjManager.ActiveProjectiles.Count - 1; i++)
                {
                    lbBullet = !ProjectileObjManager.ActiveProjectiles[i].TaggedAsPlayer;
                    if (lbBullet)
                    {
                        ProjectileObjManager.ActiveProjectiles[i].Explode(false);
                    }
                }
            }
        }
        public void FireLaser()
        {
            // The laser sound plays before any check, so it is heard even when the shot is
            // blocked.
            AudioManager.PlaySound(SoundType.PlayerLaser);

            // In campaign mode the mana cost is charged before the intro and fire-timer checks, so a
            // shot blocked by those still spends mana.
            if (GameModeManager.GetGameMode() == eGameModes.campaign)
            {

                mrManaTimer = 0f;
                if (mrMana < mrLaserManaCost)
                    return;

                mrMana -= mrLaserManaCost;
            }

            // Past the mana check, the intro and mLaserFireTimer still block the shot.
            // mLaserFireTimer is reduced in DoLaser and reset to 0.05 below after each shot.
            if (LevelManager.mnIntroTime < LevelManager.mnIntroTimeMax)
                return;


            if (mLaserFireTimer > 0f)
                return;

            // Fire power picks the sprite and damage. Powers 1 to 3 use PlayerLvl2Dmg,
            // PlayerLvl3Dmg and PlayerLvl4Dmg, and powers 4 to 7 multiply PlayerLvl4Dmg by 2, 2.5,
            // 3 and 3.5. Power 8 and above use a multiplier of 4. Power 0 or less leaves the
            // previous sprite and mGunDamage in place.
            pShipLaserPower = Player.Players[(int)MyPlayerIndex].Inventory.mnPlayerFirePower;

            // Stress test mode forces power 10, which falls into the top branch.
            if (Config.StressTest == true)
                pShipLaserPower = 10;

            ProjectileObj lBulletObj;

            eProjectileBehaviour lmHitBoxID = eProjectileBehaviour.CONSTANTLASER;
            if (pShipLaserPower == 1)
            {
                mLaserProjSprite = eProjectileSprite.plrgun1;
                mGunDamage = Config.PlayerLvl2Dmg;
            }
            if (pShipLaserPower == 2)
            {
                mLaserProjSprite = eProjectileSprite.plrgun2;
                mGunDamage = Config.PlayerLvl3Dmg;
            }
            if (pShipLaserPower == 3)
            {
                mLaserProjSprite = eProjectileSprite.plrgun3;
                mGunDamage = Config.PlayerLvl4Dmg;
            }
            if (pShipLaserPower == 4)
            {
                mLaserProjSprite = eProjectileSprite.plrgun4;
                mGunDamage = Config.PlayerLvl4Dmg * 2f;
            }
            if (pShipLaserPower == 5)
            {
                mLaserProjSprite = eProjectileSprite.plrgun5;
                mGunDamage = Config.PlayerLvl4Dmg * 2.5f;
            }
            if (pShipLaserPower == 6)
            {
                mLaserProjSprite = eProjectileSprite.plrgun5;
                mGunDamage = Config.PlayerLvl4Dmg * 3f;
            }
            if (pShipLaserPower == 7)
            {
                mLaserProjSprite = eProjectileSprite.plrgun5;
                mGunDamage = Config.PlayerLvl4Dmg * 3.5f;
            }
            if (pShipLaserPower >= 8)
            {
                mLaserProjSprite = eProjectileSprite.plrgun5;
                mGunDamage = Config.PlayerLvl4Dmg * 4f;
            }

            // 0.05 seconds of mLaserFireTimer must pass before the next shot is allowed.
            mLaserFireTimer = 0.05f;

            // Each shot steps both side angles 10 degrees toward -90 and then holds them there.
            // For example, a right angle of -60 goes to -70, -80, then -90 and stays. A start that
            // is not a multiple of 10 away, such as -85, passes to -95 and stops.
            if (RightLaserAngle > -90f)
                RightLaserAngle -= 10f;
            if (LeftLaserAngle < -90f)
                LeftLaserAngle += 10f;

            mLeftLaserDir = AngleToVector(MathHelper.ToRadians(LeftLaserAngle));
            mRightLaserDir = AngleToVector(MathHelper.ToRadians(RightLaserAngle));

            // Four laser shots are fired at speed 32. Two follow the converging left and right
            // directions, one goes at -180 degrees from the middle offset, and one goes at 0
            // degrees from the right offset.
            lBulletObj = ProjectileObjManager.DoProjectile(mLaserProjSprite, Position + LeftLaserOffset, mLeftLaserDir, 32f,
(float)mGunDamage, Config.nulltexture, false, MyPlayerIndex, true, lmHitBoxID, 0, eHitBoxName.GraceLASER, -1);
            lBulletObj.mbHasAdditiveGlow = true;
            lBulletObj.mrAdditiveGlowScale = 1f;

            lBulletObj = ProjectileObjManager.DoProjectile(mLaserProjSprite, Position + RightLaserOffset, mRightLaserDir, 32f,
(float)mGunDamage, Config.nulltexture, false, MyPlayerIndex, true, lmHitBoxID, 0, eHitBoxName.GraceLASER, -1);
            lBulletObj.mbHasAdditiveGlow = true;
            lBulletObj.mrAdditiveGlowScale = 1f;

            lBulletObj = ProjectileObjManager.DoProjectile(mLaserProjSprite, Position + MidLaserOffset, AngleToVector(MathHelper.ToRadians(-180f)), 32f,
(float)mGunDamage, Config.nulltexture, false, MyPlayerIndex, true, lmHitBoxID, 0, eHitBoxName.GraceLASER, -1);
            lBulletObj.mbHasAdditiveGlow = true;
            lBulletObj.mrAdditiveGlowScale = 1f;

            lBulletObj = ProjectileObjManager.DoProjectile(mLaserProjSprite, Position + RightLaserOffset, AngleToVector(MathHelper.ToRadians(0f)), 32f,
(float)mGunDamage, Config.nulltexture, false, MyPlayerIndex, true, lmHitBoxID, 0, eHitBoxName.GraceLASER, -1);
            lBulletObj.mbHasAdditiveGlow = true;
            lBulletObj.mrAdditiveGlowScale = 1f;
        }

        /// <summary>
        /// Runs one frame of held fire. It updates heat, rank and animation state, counts down the
        /// laser fire timer, and then hands off to the routine for the current ship and pilot.
        /// </summary>
        public void DoLaser()
        {


            if (mbDying)
                return;

            if (mbDeathTriggered)
                return;


            // While mbAllowedToFire is false nothing on this path changes, not even the heat.
            if (!mbAllowedToFire)
                return;

            // Each call sets the laser cool-down to 0.25 and zeroes the gun cool-down.
            mrLaserHeatCoolDown = .25f;
            mrGunHeatCoolDown = 0f;


            mrLaserHeat++;
            // Once gun heat passes 25 it resets to 0 and the rank multiplier goes up by one, with
            // a 2.5 cool-down and the rank-up effect.
            if (mrGunHeat > 25f)
            {
                mrGunHeat = 0;
                mnRankMultiplier++;
                mrRankCoolDown = 2.5f;
                RankUpEffect();
            }

            // The multiplier is clamped after the increment, so a rank of 10 goes to 11 for a
            // moment and then back to 10.
            if (mnRankMultiplier > 10)
                mnRankMultiplier = 10;

            eChosenShip lChosenShip = GetShipClass();
            ePilotClass lPilotClass = GetPilotClass();
            mnFireLevel = 2;
            mrFireAnimTimer = .25f;
            // The fire timer is reduced by Game1.timeStep, while the handlers below receive
            // Game1.trueTimeStep.
            mLaserFireTimer -= Game1.timeStep;


            switch (lChosenShip)
            {
                // Ship types not listed return here, after the heat, rank and timer updates above
                // have already been applied.
                default:
                    return;
                case eChosenShip.type1:
                    DoNewLaser(Game1.trueTimeStep);
                    break;
                case eChosenShip.type2:
                    DoNewLaser(Game1.trueTimeStep);
                    break;
                case eChosenShip.gundam:
                    // On the gundam ship only the Sacha pilot does anything (missile lock-on);
                    // other pilots fall through to the break.
                    switch (lPilotClass)
                    {
                        case ePilotClass.Sacha:
                            MissileLockon(Game1.trueTimeStep);
                            break;
                    }




                    break;
            }
        }
    }
}
