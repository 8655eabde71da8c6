using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;


namespace Chronoblast
{
    public class Ship : GameNode
    {
        public Weapon Weapon;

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
