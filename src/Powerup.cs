using Microsoft.Xna.Framework;

namespace Chronoblast
{
    /// <summary>
    /// A pickup that tests collisions only against player ships. When the colliding node's root is
    /// a PlayerShip it runs the overridable ApplyPowerup, and it removes itself after any collision
    /// or once it leaves the screen.
    /// </summary>
    class Powerup : GameNode
    {
        public Powerup(SpriteSheet spriteSheet) : base(spriteSheet)
        {
            CollisionList = PlayerShip.PlayerShips;
        }

        public override void Collide(GameNode node)
        {
            PlayerShip ship = node.GetRoot() as PlayerShip;

            if(ship != null)
            {
                ApplyPowerup(ship);
            }
            
            Remove();
            base.Collide(node);
        }

        protected virtual void ApplyPowerup(PlayerShip ship)
        {
        }

        public override void Update(float lrStep)
        {
            RemoveOffScreen();
            base.Update(lrStep);
        }
    }
}
