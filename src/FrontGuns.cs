/*
 * Models a gun attachment that hangs off a player ship, follows the ship each frame, and can fire
 * spread bullets and a stepwise beam. The constructor registers each gun in the static
 * ActiveFrontGuns list, which Remove, RemoveForPlayer and GameModeManager clear entries from.
 * Update repositions the gun from its root node. FireRocket and FireLASER shoot, and FireLASER
 * stores mBeamOrigin, mBeamTip and mMaxBeamLength, which DrawSidearmLaser later reads to render
 * the beam. Per-player data comes from Player.Players indexed by MyPlayerIndex, so that entry must
 * exist before these methods run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace Chronoblast
{
    /// <summary>
    /// A simple attachment that represents the "wings" on either side of the playerShip
    /// </summary>
    public partial class Frontgun : Attachment
    {
        /// <summary>
        /// Beam start point, written by FireLASER 64 pixels toward -Y from the gun and read by
        /// DrawSidearmLaser.
        /// </summary>
        public Vector2 mBeamOrigin;
        /// <summary>
        /// Only X is used: +1 or -1, the direction in which DistanceSway currently moves.
        /// </summary>
        public Vector2 DirectionSway;

        /// <summary>
        /// Registry of every constructed gun; entries leave it through Remove, RemoveForPlayer or
        /// GameModeManager clearing it.
        /// </summary>
        public static List<Frontgun> ActiveFrontGuns = new List<Frontgun>();

        public Node myParent;
        public float xOffset;
        public float mrMinX;
        public float mrMaxX;
        public float mrAngle;
        public float mrRestAngle;
        public float mrMoveSpeed = 5;
        public float yOffset;
        public bool mbTimeWarpCompensate;
        public float DistanceBob;
        public float DistanceSway;
        public sidearmOrientation Orientation;
        public int Ammo;
        public int mnIndex;

        
        public int mBeamSegments;
        public Rectangle mBeamHitBox = new Rectangle();
        public Rectangle mBeamDrawRect = new Rectangle();
        /// <summary>
        /// Y of the beam's far end, set by FireLASER and used as the stop point when drawing.
        /// </summary>
        public int mBeamTip;
        /// <summary>
        /// Per-call reach limit for FireLASER; it grows 32 pixels per call when nothing is hit and
        /// snaps to the hit distance on a hit.
        /// </summary>
        public int mMaxBeamLength;
        /// <summary>
        /// DrawSidearmLaser draws nothing unless this is true.
        /// </summary>
        public bool mbAltFireMode;

        public Frontgun(SpriteSheet spriteSheet, float lrInitialXDir)
            : base(spriteSheet)
        {
            Health = Config.SidearmHealth;            
            ExplosionSpriteSheet = Config.nulltexture;
            // Atan2(-1, 0) is -π/2, so the gun starts at -90 degrees, pointing toward -Y; angles
            // are kept in degrees and converted to radians when firing.
            mrAngle = MathHelper.ToDegrees(VectorToAngle(new Vector2(0.0f, -1.0f)));
            mrRestAngle = mrAngle;
            myParent = GetRoot();
            ActiveFrontGuns.Add(this);

        }


        /// <summary>
        /// Returns radians; AngleToVector below is its inverse for unit vectors and gives the cos
        /// and sin of a radian angle.
        /// </summary>
        public float VectorToAngle(Vector2 vector)
        {
            return (float)(Math.Atan2(vector.Y, vector.X));
        }
        public Vector2 AngleToVector(float angle)
        {
            return new Vector2((float)(Math.Cos(angle)), (float)(Math.Sin(angle)));
        }

        public eChosenShip GetShipClass()
        {
            return Player.Players[(int)MyPlayerIndex].Inventory.mShipClass;
        }
        public ePilotClass GetPilotClass()
        {
            return Player.Players[(int)MyPlayerIndex].Inventory.mPilotClass;
        }

        /// <summary>
        /// Chooses the burst timing from the player's Inventory.mClass: 0.06 with bursts of 1 by
        /// default, 0.1 with 2 for type1, and 0.25 with 2 for type2. It then replaces Weapon with a
        /// new WeaponBurst.
        /// </summary>
        public void SetWeapon(Frontgun mShip)
        {
            float lfFiringRate = 0.06f;
            int lnBurstTotal = 1;

            eChosenShip lShipClass = Player.Players[(int)MyPlayerIndex].Inventory.mClass;
            if (lShipClass == eChosenShip.type1)
            {
                lfFiringRate = 0.1f;
                lnBurstTotal = 2;


            }


            if (lShipClass == eChosenShip.type2)
            {
                lfFiringRate = 0.25f;
                lnBurstTotal = 2;


            }

            this.Weapon = new WeaponBurst(this, lfFiringRate, lnBurstTotal);
        }



        /// <summary>
        /// Spawns one to four orange bullets from the gun's Position; their aim comes from mrAngle,
        /// not from the direction and position arguments.
        /// </summary>
        public void FireRocket(Vector2 direction,
                                            Vector2 position,
                                            int lnPower)
        {

            // When a ship is present, lnPower is replaced by the ship's gun level and scale
            // becomes 0.25 + level, so level 0 gives 0.25 and level 2 gives 2.25. Without a ship,
            // the passed lnPower and a 0.5 scale are used.
            float scale = 0.5f;
            if (Player.Players[(int)MyPlayerIndex].Ship != null)
            {
                lnPower = Player.Players[(int)MyPlayerIndex].Ship.mnGunLevel;
                eChosenShip lShipClass = Player.Players[(int)MyPlayerIndex].Inventory.mShipClass;
                scale = 0.25f + 1.0f * lnPower;
            }


            if (Dead == false)
            {
                
                int lnPlayerPower = Player.Players[(int)MyPlayerIndex].Inventory.mnPlayerFirePower;
                ProjectileObj lbullet;

                float lnAngleOffset = 0;
                direction = AngleToVector(MathHelper.ToRadians(mrAngle + lnAngleOffset));

                lbullet = ProjectileObjManager.DoProjectile(eProjectileSprite.pinksquidanim1,
                    new Vector2(Position.X, Position.Y), direction,
                    Config.PlayerBulletSpeed, scale, Config.nulltexture, false,
                    this.MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);

                lbullet.mbHasAdditiveGlow = false;
                lbullet.mrAdditiveGlowScale = 1.0f;
                lbullet.mcRed = 255;
                lbullet.mcGreen = 140;
                lbullet.mcBlue = 0;
                lbullet.mbForceGlow = true;
                // Each power tier from 1 to 3 adds one bullet tilted 4, 6 or 8 degrees; a left gun
                // adds the offset and any other gun subtracts it. From -90 degrees, a left gun
                // gives -86, -84 and -82, turning toward +X. Power 2 therefore fires three
                // bullets.
                if (lnPower >= 1)
                {
                    if (Orientation == sidearmOrientation.left)
                    { lnAngleOffset = 4f; } else
                    { lnAngleOffset = -4.0f; }
                    direction = AngleToVector(MathHelper.ToRadians(mrAngle + lnAngleOffset));
                    lbullet = ProjectileObjManager.DoProjectile(eProjectileSprite.pinksquidanim1,
                        new Vector2(Position.X, Position.Y), direction,
                        Config.PlayerBulletSpeed, scale, Config.nulltexture, false,
                        this.MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);


                    lbullet.mbHasAdditiveGlow = false;
                    lbullet.mrAdditiveGlowScale = 1.0f;
                    lbullet.mcRed = 255;
                    lbullet.mcGreen = 140;
                    lbullet.mcBlue = 0;
                    lbullet.mbForceGlow = true;



                }


                if (lnPower >= 2)
                {
                    if (Orientation == sidearmOrientation.left)
                    { lnAngleOffset = 6.0f; } else
                    { lnAngleOffset = -6.0f; }
                    direction = AngleToVector(MathHelper.ToRadians(mrAngle + lnAngleOffset));
                    lbullet = ProjectileObjManager.DoProjectile(eProjectileSprite.pinksquidanim1,
                        new Vector2(Position.X, Position.Y), direction,
                        Config.PlayerBulletSpeed, scale, Config.nulltexture, false,
                        this.MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);
                    lbullet.mbHasAdditiveGlow = false;
                    lbullet.mrAdditiveGlowScale = 1.0f;
                    lbullet.mcRed = 255;
                    lbullet.mcGreen = 140;
                    lbullet.mcBlue = 0;
                    lbullet.mbForceGlow = true;
                }

                if (lnPower >= 3)
                {
                    if (Orientation == sidearmOrientation.left)
                    { lnAngleOffset = 8.0f; } else
                    { lnAngleOffset = -8.0f; }
                    direction = AngleToVector(MathHelper.ToRadians(mrAngle + lnAngleOffset));
                    lbullet = ProjectileObjManager.DoProjectile(eProjectileSprite.pinksquidanim1,
                        new Vector2(Position.X, Position.Y), direction,
                        Config.PlayerBulletSpeed, scale, Config.nulltexture, false,
                        this.MyPlayerIndex, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);
                    lbullet.mbHasAdditiveGlow = false;
                    lbullet.mrAdditiveGlowScale = 1.0f;
                    lbullet.mcRed = 255;
                    lbullet.mcGreen = 140;
                    lbullet.mcBlue = 0;
                    lbullet.mbForceGlow = true;                    
                }
            }

        }



        /// <summary>
        /// Looks up candidate enemies near lVec in the collision grid, where StartIndex and
        /// ElementCount mark a run of enemy indices in m_gridcache. Only the first enemy whose
        /// hitbox intersects lHitBox is damaged, and the method then returns true. Enemies that are
        /// already dying are skipped unless they are welded to a boss.
        /// </summary>
        public bool CheckBeamHit(Vector2 lVec, Rectangle lHitBox, float lnDamage, bool lbSpecial)
        {

            int ElementCount = 0;
            int StartIndex = Game1.mEnemyCollGrid.GetNeighbourIndices(lVec, ref ElementCount);

            for (int ln = 0; ln < ElementCount; ln++)
            {

                int lnEnum = Game1.mEnemyCollGrid.m_gridcache[StartIndex + ln];
                if (lHitBox.Intersects(EnemyObjManager.ActiveEnemies[lnEnum].Hitbox) == true)
                {


                    if ((EnemyObjManager.ActiveEnemies[lnEnum].mbDying == false) ||
                        (EnemyObjManager.ActiveEnemies[lnEnum].Behaviour == eEnemyBehaviour.weldedtoboss))
                    {
                        EnemyObjManager.ActiveEnemies[lnEnum].TakeDamage((float)lnDamage, lVec, this.MyPlayerIndex, false, lbSpecial, false);
                        return true;
                    }

                }
            }
            return false;
        }

        public override void Update(float lrStep)
        {
           
            eChosenShip lShipClass = Player.Players[(int)MyPlayerIndex].Inventory.mShipClass;
            ePilotClass lPilotClass = Player.Players[(int)MyPlayerIndex].Inventory.mPilotClass;



            // The root is fetched again every frame; without a root or a player ship, the gun
            // keeps its last position.
            myParent = GetRoot();

            if (myParent == null)
            { return; }
            if (Player.Players[(int)MyPlayerIndex].Ship == null)
            { return; }






            // Zero means not yet set: left guns start moving toward +X, and all others toward -X.
            if (DirectionSway.X == 0)
            {
                if (Orientation == sidearmOrientation.left)
                {
                    DirectionSway.X = 1;
                }
                else
                {
                    DirectionSway.X = -1;
                }
            }


            // Type2 ships sweep the gun 2 pixels per 1/60 second, scaled by lrStep so the speed
            // does not depend on frame rate. Other ships hold a fixed ±32 offset, which never
            // passes the ±64 turnaround below.
            if (lShipClass == eChosenShip.type2)
            {
                DistanceSway = DistanceSway + (2 * DirectionSway.X) * (lrStep * 60);
            }
            else
            {

                DistanceSway = (32 * DirectionSway.X);
            }

            this.Position = myParent.Position;
           
            // Type2 guns sit 32 pixels toward +Y from the root; all others sit 32 pixels toward
            // -Y.
            if (lShipClass == eChosenShip.type2)
            { this.Position.Y = this.Position.Y + 32; } else
                this.Position.Y = this.Position.Y - 32;

            this.Position.X = this.Position.X + DistanceSway;
            // Reverses the sweep once the offset passes 64 pixels on either side. The check runs
            // after the position is set, so the gun can overshoot by one step. Example: a left gun
            // starting at 0 and moving 2 per step reaches 66 after 33 steps, then heads back.
            if (DistanceSway > (32 * 2))
            {
                DirectionSway.X = -1;
            }
            else if (DistanceSway < (-32 * 2))
            {
                DirectionSway.X = 1;
            }

        }

        /// <summary>
        /// Walks a 76-pixel square hitbox in 32-pixel steps toward -Y, starting 64 pixels from the
        /// gun. Because it stops at the first CheckBeamHit hit, it damages at most one enemy per
        /// call, by 0.25. It also stops once Y reaches -32 or less or the walked length exceeds
        /// mMaxBeamLength, and it throws after more than 100 steps.
        /// </summary>
        public void FireLASER()
        {
            int lnX = 0;
            int lnY = 0;
            int lnIteration = 0;
            int lnTarget = 2 * 32 + 12;
            int lnRadius = lnTarget / 2;
            float lrDamage = 0.25f;
            int lnLength = 0;
            bool lbBeamHit = false;
            mBeamOrigin = Position;
            mBeamOrigin.Y -= 32 * 2; //Start from the front again
            lnX = (int)mBeamOrigin.X;
            lnY = (int)mBeamOrigin.Y;
            mBeamHitBox.X = lnX - lnRadius;

            while (lnY > -32)
            {
                mBeamHitBox.Y = lnY - lnRadius;
                mBeamHitBox.X = lnX - lnRadius;
                mBeamHitBox.Height = lnTarget;
                mBeamHitBox.Width = lnTarget;
                lbBeamHit = CheckBeamHit(new Vector2(lnX, lnY), mBeamHitBox, lrDamage, true);
                if (lbBeamHit == true)
                {  //Hit, stop beam
                    break;
                }
                else
                {
                    lnY -= 32;
                    lnLength += 32;
                    // When mMaxBeamLength is 0, the first step breaks here, so a fresh beam
                    // reaches 32 pixels and then grows 32 more per call until it hits something.
                    if (lnLength > mMaxBeamLength)
                    {
                        break;
                    }
                    lnIteration++;

                    if (lnIteration > 100)
                    {
                        throw new System.Exception("Beam Error");
                    }

                }
            }

            // On a hit, the limit becomes the exact distance from the origin to the hit step, so
            // the next call checks up to that point again and, if nothing is there, extends 32
            // past it.
            if (lbBeamHit == true)
            {
                mMaxBeamLength = (int)(mBeamOrigin.Y) - lnY;
            }
            else
            {
                mMaxBeamLength += 32;
            }
            // Drawing stops here: at the hit step's Y on a hit, otherwise at the first step that
            // was not checked.
            mBeamTip = lnY;
        }

        /// <summary>
        /// Expects the root to be a PlayerShip; returns that ship's index, or -1 when it has none.
        /// </summary>
        public int ReturnPlayerIndex(GameNode node)
        {

            PlayerShip lnPos = this.GetRoot() as PlayerShip;



            if (lnPos.HasPlayerIndex)
            {
                PlayerIndex pliPlayerIndex = lnPos.MyPlayerIndex;
                return (int)pliPlayerIndex;
            } else { 
                return -1; 
            }
           
        }

        /// <summary>
        /// The root lookup and the removals from both static lists all happen before base.Remove
        /// runs.
        /// </summary>
        public override void Remove()
        {

            PlayerShip lnPos = this.GetRoot() as PlayerShip;




            lnPos.DeleteFrontGun(this);

            PlayerShip.PlayerShips.Remove(this);
            ActiveFrontGuns.Remove(this);

            base.Remove();
            return;

        }

        /// <summary>
        /// Walks backward so RemoveAt does not shift entries not yet visited; it only drops the
        /// guns from this list and does not call Remove on them.
        /// </summary>
        public static void RemoveForPlayer(PlayerIndex mPIndex)
        {

            for (int i = ActiveFrontGuns.Count - 1; i >= 0; i--)
            {
                if (ActiveFrontGuns[i].MyPlayerIndex == mPIndex)
                {
                    ActiveFrontGuns.RemoveAt(i);
                }
            }
        }



        /// <summary>
        /// Renders the beam stored by the last FireLASER into a SpriteBatch the caller has already
        /// begun. It draws only in alt-fire mode, for a living ship at gun level 3 or more that is
        /// not in hyper mode.
        /// </summary>
        public void DrawSidearmLaser(SpriteBatch lBatch, byte lAlpha, bool lbPostPro)
        {

            if (mbAltFireMode == false)
            {
                return;
            }
            if (Player.Players[(int)MyPlayerIndex].Ship == null)
            { return; }


            if (Player.Players[(int)MyPlayerIndex].Ship.mbDying == true)
            { return; }

            if(Player.Players[(int)MyPlayerIndex].Ship.mbHyperMode == true)
            { return; }

            if (Player.Players[(int)MyPlayerIndex].Ship.mnGunLevel < 3)
            { return; }



            int lnCenterX = (int)mBeamOrigin.X - 16;
            int lnCenterY = (int)mBeamOrigin.Y - 16;

            float lrY = lnCenterY;
            int lnSpriteCount = 0;
            Color lColour = new Color(255, 102, 51, (int)lAlpha);
            // Scale factor that makes the glow texture 64 pixels wide at a multiplier of 1;
            // lrAlpha below multiplies this scale, while transparency comes from lAlpha in the
            // colour.
            float lrScale = (64.0f / Config.mSmallGlow.Textures[0].Width);
            float lrAlpha = 0.5f;
            int lnDist = 16;

            Vector2 mPosition = Vector2.Zero; //Used to allow additive blending object to be drawn


            // Places a glow stack every 16 pixels from the beam origin toward mBeamTip. Each stack
            // draws four glows at multipliers 0.7, 0.65, 0.6 and 0.55, doubled under
            // post-processing. Example: origin Y 600 and tip 400 give stacks at 600, 584 and so on
            // down to 432.
            while (lrY > mBeamTip)
            {
                lrAlpha = 0.7f;

                if (lbPostPro == true)
                {
                    lrAlpha = lrAlpha * 2; // Because posto compresses the value
                }
                mPosition.X = lnCenterX + 16;
                mPosition.Y = (int)lrY + 16;

                for (int i = 0; i < 4; i++)
                {
                    lBatch.Draw(Config.mSmallGlow.Textures[0], mPosition, null, lColour, 0f, new Vector2(8), (float)(lrScale * lrAlpha), SpriteEffects.None, 0f);
                    lrAlpha = lrAlpha - 0.05f;
                }

                lrY -= lnDist; lnSpriteCount++;

                if (lnSpriteCount > 10000)
                {
                    throw new System.Exception("Beam Draw Error");
                    
                }




            }


            //Render flare at the tip
            lrAlpha = 2.0f * 2;

            // The tip and base flares each draw eight glows at multipliers from 3.75 down to 2.0,
            // because 0.25 is subtracted before every draw.
            for (int i = 0; i < 8; i++)
            {
                mPosition.Y = mBeamTip;
                mPosition.X = mBeamOrigin.X;
                lrAlpha = lrAlpha - 0.25f;
                lBatch.Draw(Config.mSmallGlow.Textures[0], mPosition, null, lColour, 0f, new Vector2(8), (float)(lrScale * lrAlpha), SpriteEffects.None, 0f);
            }


            //Render flare at the base
            lrAlpha = 2.0f * 2;

            for (int i = 0; i < 8; i++)
            {
                mPosition.Y = mBeamOrigin.Y;
                mPosition.X = mBeamOrigin.X;
                lrAlpha = lrAlpha - 0.25f;
                lBatch.Draw(Config.mSmallGlow.Textures[0], mPosition, null, lColour, 0f, new Vector2(8), (float)(lrScale * lrAlpha), SpriteEffects.None, 0f);

            }
        }
    }
}
