/*
 * Runs a ship attachment that fires twin upward lasers in bursts and tracks every live instance in
 * the static ActiveWaveGuns list. Update keeps it pinned to its root node, runs the reload
 * cooldown and refills ammo once the cooldown ends. FireBullet, passed to the base as the
 * FireAction, spends one ammo per pair of projectiles and starts the cooldown on the last shot.
 * Because FireBullet reads myParent, which only Update sets, Update must run at least once before
 * the first shot.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Collections.Generic;

namespace Chronoblast
{
    internal partial class FrontWaveGun : Attachment
    {
        /// <summary>
        /// Shared offsets from the gun's position. The left and right muzzles sit 23 pixels to each
        /// side and 22 pixels up, and both fire directions point straight up.
        /// </summary>
        static Vector2 leftGunOffset, rightGunOffset, dirLeft, dirRight, leftParticleOffset, rightParticleOffset;

        public static List<FrontWaveGun> ActiveWaveGuns;
        public Node myParent;

        public float xOffset;

        public float yOffset;

        public float fireTimer;

        public int Ammo;
        public int MaxAmmo;

        /// <summary>
        /// Creates the shared instance list and fixed offsets once, before the first gun exists.
        /// </summary>
        static FrontWaveGun()
        {
            ActiveWaveGuns = new List<FrontWaveGun>();
            leftGunOffset = new Vector2(-23f, -22f);
            rightGunOffset = new Vector2(23f, -22f);
            dirLeft = new Vector2(0f, -1f);
            dirRight = new Vector2(0f, -1f);
            leftParticleOffset = new Vector2(-23f, 0f);
            rightParticleOffset = new Vector2(23f, 0f);
        }

        /// <summary>
        /// Each gun starts with a full 50 shots, draws just above its root so it layers over the
        /// ship, and registers itself in ActiveWaveGuns.
        /// </summary>
        public FrontWaveGun(SpriteSheet spriteSheet) : base(spriteSheet) 
        {
            MaxAmmo = 50;
            Health = Config.SidearmHealth;
            ExplosionSpriteSheet = Config.nulltexture;

           
            FireAction = new FireAction(FireBullet);
            Weapon = new WeaponBurst(this, 0.05f, MaxAmmo);

            Node origin = GetRoot();
            LayerDepth = origin.LayerDepth + .0001f;
            Ammo = MaxAmmo;

            
            ActiveWaveGuns.Add(this);


        }

        public override void Update(float lrStep)
        {

            myParent = GetRoot();

            // The position is recomputed from the root every frame, so xOffset and yOffset are
            // relative to the ship.
            Position.X = myParent.Position.X + xOffset;
            Position.Y = myParent.Position.Y + yOffset;

            // fireTimer counts down in 60 Hz frames, slowed by World.StasisFactor while a stasis
            // cycle runs. Ammo refills only after the timer has run out.
            if (fireTimer > 0)
            {
                if (World.StasisCycle <= 0f)
                {
                    fireTimer -= Game1.timeStep * 60f;
                }
                else
                {
                    fireTimer -= Game1.timeStep * 60f * World.StasisFactor;
                }
            }
            else
            {
                if (Ammo <= 0)
                {
                    Ammo = MaxAmmo;
                }
            }
            if (Ammo > MaxAmmo)
            {
                Ammo = MaxAmmo;
            }
        }

        private void FireLaser()
        {
            
        }

        /// <summary>
        /// Firing is refused when the root or the gun is dead, ammo is empty, or the cooldown is
        /// running. Emptying the magazine starts a 2.5 frame cooldown. For example, the 50th shot
        /// sets fireTimer to 2.5, and Update refills to 50 once it reaches zero.
        /// </summary>
        private void FireBullet(Vector2 direction, Vector2 position)
        {
            if (myParent.Dead)
            {
                StopFire();
                return;
            }

            if (Dead)
                return;

            if (Ammo <= 0)
            {
                return;
            }
            if (fireTimer > 0)
            {
                return;
            }




            Ammo--;
            if (Ammo <= 0)
            {
                fireTimer = 2.5f;
            }
            if (!Dead)
            {
                ReturnPlayerIndex(this);
                ProjectileObjManager.DoProjectile(eProjectileSprite.plrgun1, Position + leftGunOffset, dirRight, 32f, Config.PlayerBulletDamage * 4f, Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.CONSTANTLASER, 0, eHitBoxName.GraceLASER, -1);
                ProjectileObjManager.DoProjectile(eProjectileSprite.plrgun1, Position + rightGunOffset, dirLeft, 32f, Config.PlayerBulletDamage * 4f, Config.nulltexture, false, MyPlayerIndex, true, eProjectileBehaviour.CONSTANTLASER, 1, eHitBoxName.GraceLASER, -1);
            }
        }

        /// <summary>
        /// Gives the root ship's player index, or -1 when the ship has none.
        /// </summary>
        public int ReturnPlayerIndex(GameNode node)
        {
            PlayerShip playerShip = GetRoot() as PlayerShip;
            if (playerShip.HasPlayerIndex)
            {
                return (int)playerShip.MyPlayerIndex;
            }
            return -1;
        }

        /// <summary>
        /// Clears the player's wave gun flag and drops this gun from both static lists before the
        /// base removal.
        /// </summary>
        public override void Remove()
        {
            Player.PlayerHasFrontWaveGun[(int)MyPlayerIndex] = false;
            Node root = GetRoot();
            PlayerShip.PlayerShips.Remove(this);
            ActiveWaveGuns.Remove(this);
            base.Remove();
        }
        /// <summary>
        /// Walks backward so that RemoveAt does not skip entries. It only unregisters the player's
        /// guns and clears the flag, without calling Remove on them.
        /// </summary>
        public static void RemoveForPlayer(PlayerIndex mPIndex)
        {
            for (int i = ActiveWaveGuns.Count - 1; i >= 0; i--)
            {
                if (ActiveWaveGuns[i].MyPlayerIndex == mPIndex)
                {
                    ActiveWaveGuns.RemoveAt(i);
                }
            }
            Player.PlayerHasFrontWaveGun[(int)mPIndex] = false;
        }
    }
}
