using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace Chronoblast
{
    /// <summary>
    /// What a ship does with one shot: its weapons call it with the shot's direction and position.
    /// </summary>
    public delegate void FireAction(Vector2 direction, Vector2 position);

    public class Ship : GameNode
    {
        public Weapon Weapon;
        public FireAction FireAction;

        /// <summary>
        /// Unit vector for an angle in radians; 0 gives (1, 0).
        /// </summary>
        public static Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)System.Math.Cos(angle), (float)System.Math.Sin(angle));
        }

        public Ship(SpriteSheet spriteSheet)
            : base(spriteSheet)
        {
            SetRender(RenderType.alphablend);
        }

        public virtual void StartFire()
        {
            // A ship without a weapon ignores fire requests.
            if (Weapon != null)
                Weapon.StartFire();
        }

        public virtual void StopFire()
        {
            if (Weapon != null)
                Weapon.StopFire();
        }

        /// <summary>
        /// Stops firing and drops the weapon before the node is queued for removal, so an auto
        /// weapon's timer is stopped first.
        /// </summary>
        public override void Remove()
        {
            StopFire();

            Weapon = null;

            base.Remove();
        }


    }






}
