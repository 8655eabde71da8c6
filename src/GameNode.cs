/*
 * Adds game rules on top of Node: health, a damage flash, collision checks against an assigned
 * list, and hooks for exploding and for removal off screen. Each Update first tests this node
 * against every entry of CollisionList and calls the virtual Collide on a hit, then runs Node's
 * movement and sprite update. TakeDamage lowers Health and, while the node survives, switches the
 * sprite to texture index 1 until hitTimer fires and restores index 0. ForceDie sends the Explode
 * hook down the child tree before removing the node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    public class GameNode : Node
    {
        #region Static Fields
        /// <summary>
        /// One generator shared by all instances, used by RandomNodeFromList.
        /// </summary>
        static Random random = new Random();
        public bool IgnoreBomb;
        #endregion

        #region Fields
        public bool Invincibility;

        public float Health;

        public List<GameNode> CollisionList;

        public Rectangle Hitbox;

        public bool DontGiveScore;

        public bool HasPlayerIndex = false;
        public PlayerIndex MyPlayerIndex;

        private Timer hitTimer;

        public SpriteSheet ExplosionSpriteSheet;
        public SpriteSheet NormExplosionSpriteSheet;
        public GameNode(SpriteSheet spriteSheet)
            : base(spriteSheet)
        {
            Invincibility = Invincible;
            hitTimer = new Timer();
            hitTimer.Fire += new NotifyHandler(hitTimer_Fire);
        }

        #endregion

        #region Draw

        public virtual void DrawSecClass(SpriteBatch spriteBatch)
        {
            
            
        }

        public virtual void DrawAccessories(SpriteBatch spriteBatch)
        {

        }
        #endregion

        #region Timer Events

        void hitTimer_Fire()
        {
            Sprite.TextureIndex = 0;
            hitTimer.Stop();
        }
        
        #endregion

        #region Methods

        public void UpdateCollisionList(List<GameNode> cList)
        {
            // Stores the caller's list object itself, not a copy, so later changes to that list
            // affect the next Update's checks.
            CollisionList = cList;
        }

        public override void Update(float lrStep)
        {
            Invincibility = Invincible;

            if (CollisionList != null)
            {
                // Runs from the end and rechecks the bound because Collide may shrink the list
                // during the loop; an index past the new end is skipped instead of throwing.
                for (int i = CollisionList.Count - 1; i >= 0; i--)
                {
                    if (i <= CollisionList.Count - 1)
                    {
                        if (CheckCollision(this, CollisionList[i]))
                        {
                            Collide(CollisionList[i]);
                        }
                    }
                }
            }

            base.Update(lrStep);
        }


        public virtual void Collide(GameNode node)
        {
        }

        public virtual void TakeDamage(float amount)
        {
            Health -= amount;

            

            // A lethal hit returns before the flash, so a node brought to zero or below never
            // starts hitTimer.
            if (Health <= 0f)
            {
                return;
            }

            Sprite.TextureIndex = 1;

            
            hitTimer.Start(Config.DamageEffectTimeout);
            
                

            
        }

        private static EventHandler Action_Explode = new EventHandler(Explode);

        public void ForceDie()
        {
            // Explode runs on this node and every descendant first, then Remove marks the whole
            // subtree dead.
            Perform(Action_Explode, EventArgs.Empty);
            Remove();
        }

        protected virtual void Explode()
        { }

        /// <summary>
        /// Adapter that lets Perform, which takes an EventHandler, reach the protected virtual
        /// Explode; nodes in the tree that are not GameNodes are skipped.
        /// </summary>
        private static void Explode(object sender, EventArgs e)
        {
            GameNode gameNode = sender as GameNode;

            if (gameNode != null)
                gameNode.Explode();
        }

        public virtual void RemoveOffScreen()
        {
            // A node is removed once its centre is farther past an edge than its origin offset;
            // with origin X 32 it goes below -32 or above ScreenWidth + 32.
            if (Position.X < -Sprite.Origin.X || Position.X > (Config.ScreenWidth + Sprite.Origin.X) || Position.Y < -Sprite.Origin.Y || Position.Y > (Config.ScreenHeight + Sprite.Origin.Y))
            {
                Remove();
            }
        }

        public virtual void ProcessRemoveOutOfBounds()
        {
        
        }
        #endregion

        #region Static Methods

        public static GameNode RandomNodeFromList(List<GameNode> targetList)
        {
            // Returns null for an empty list instead of throwing.
            if (targetList.Count > 0)
                return targetList[random.Next(targetList.Count)];
            else
                return null;
        }

        #endregion
    }
}
