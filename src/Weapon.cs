/*
 * Base for weapons mounted on a Ship: Fire passes the weapon's direction and muzzle position to
 * the ship's FireAction, and subclasses decide when Fire runs.
 */
using Microsoft.Xna.Framework;


namespace Chronoblast
{
    public abstract partial class Weapon
    {
        public Vector2 Offset;
        public Vector2 Direction;


        protected Ship Ship;

        public Vector2 Position
        {
            get
            {
                return Ship.Position + Offset;
            }

        }

        public abstract void StartFire();

        public Weapon(Ship ship)
        {
            this.Ship = ship;
            // By default the muzzle sits origin.Y above the ship's position and shots go up along
            // (0, -1); the ship's Sprite must already exist.
            Offset = new Vector2(0, -Ship.Sprite.Origin.Y);
            Direction = new Vector2(0,-1.0f);
        }

        public virtual void StopFire()
        {
            return;
        }

        protected virtual void Fire()
        {
            Ship.FireAction(Direction, Position);
        }

    }
}
