/*
 * A rear-mounted attachment that rides at a fixed offset from its root node and shoots downward.
 * It adds itself to ActiveRearGuns on construction and leaves that list and PlayerShip.PlayerShips
 * on removal. Its weapon is a WeaponAutoBurst, so each automatic tick starts a WeaponBurst.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Content;

namespace Chronoblast
{
    class RearGun : Attachment
    {
        static Vector2 bulletOffset = new Vector2(-2, 40);

        static Vector2 directionDown = new Vector2(0, 1);

        public Node myParent;

        public float xOffset;
        public float yOffset;

        public static List<RearGun> ActiveRearGuns = new List<RearGun>();

        public RearGun(SpriteSheet spriteSheet) : base(spriteSheet)
        {
            Health = Config.SidearmHealth;
            ExplosionSpriteSheet = Config.nulltexture;         
            FireAction = FireBullet;

            WeaponBurst burst = new WeaponBurst(this, 0.1f, 2);
            Weapon = new WeaponAutoBurst(this, Config.PlayerRateOfFire, burst);
            // (0, 1) points down the screen, the reverse of the Weapon default.
            Weapon.Direction = new Vector2(0, 1);


            Node root = GetRoot();
            // GetRoot follows whatever parent chain exists while this constructor runs.
            LayerDepth = root.LayerDepth + .0001f;

            ActiveRearGuns.Add(this);
        }


        public override void Update(float lrStep)
        {

            // This override does not call base.Update, so the gun is not moved by its own
            // Direction, not collision-checked, and its sprite is not advanced here; each call
            // re-pins its position to the root plus xOffset and yOffset.
            myParent = GetRoot();
            
                Position.X = myParent.Position.X + xOffset;
                Position.Y = myParent.Position.Y + yOffset;
            
            
         }
        private void FireBullet(Vector2 direction, Vector2 position)
        {
        }

        public int ReturnPlayerIndex(GameNode node)
        {
            PlayerShip playerShip = GetRoot() as PlayerShip;

            // Returns the root ship's PlayerIndex as an int, or -1 when the root has no player
            // index.
            if (playerShip.HasPlayerIndex)
            {
                PlayerIndex playerIndex = playerShip.MyPlayerIndex;
                return (int)playerIndex;
            }
            else
            {
                return -1;
            }
        }

        public override void Remove()
        {
            GetRoot();
            PlayerShip.PlayerShips.Remove(this);
            ActiveRearGuns.Remove(this);
            base.Remove();
        }

    }    
}
