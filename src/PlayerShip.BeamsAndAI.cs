/*
 * Renders and resolves the player ship's laser weapons, and steers a bot-controlled ship during
 * boss fights. BEAM_LASER and DIRECTIONAL_BEAM_LASER probe upward from the ship in 32-pixel steps
 * through CheckBeamHit, which hits enemies found through the collision grid and then the active
 * boss. They save the reach in mMaxBeamLength and mBeamTip and lay particles along it. The draw
 * methods read that shared beam state and most of them skip drawing while alt-fire is off, the
 * ship is dying or the level end has been triggered. Boss hits feed the combo-energy and boss
 * hit-meter helpers, and the AI methods set DesiredBotDir from the level and the boss's attack
 * state.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using System.Linq;
using System.Collections.Generic;
using Chronoblast;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public partial class PlayerShip : Ship
    {
        /// <summary>
        /// Draws the alpha laser in lnPasses layers. In rage mode it draws the mega laser body and
        /// its two tips and returns. Otherwise it draws a scrolling 64-pixel tiled beam from the
        /// ship up to mMaxBeamLength, using the texture variant that suits the pilot.
        /// </summary>
        public void Draw_Alpha_Laser(SpriteBatch lBatch, int lnPasses)
        {
            if (!mbAltFireMode)
                return;

            if (mbDying)
                return;

            if (LevelManager.mbLevelEndTriggered)
                return;

            int lnBeamLength = mMaxBeamLength;
            int lnBeamWidth = mBeamHitBox.Width;
            int lnBeamWidthDiv2 = lnBeamWidth/2;
            int lnAlternate = 0;
            // lnAlternate picks the entry of Config.mAlphaLaser used for the tiled beam, one per
            // pilot class. Rage mode overrides it with 3.
            ePilotClass lePilotClass = GetPilotClass();
            switch(lePilotClass)
            {
                case ePilotClass.Akane:
                    if(mbAltFireMode)
                        lnAlternate = 2;
                    else
                        lnAlternate = 2;
                    break;

                case ePilotClass.Sacha:
                    lnAlternate = 1;
                    break;

                case ePilotClass.Grace:
                    lnAlternate = 0;
                    break;

                case ePilotClass.Valeria:
                    lnAlternate = 3;
                    break;
            }

            if (mrRageTimer > 0)
                lnAlternate = 3;

            // The scale is based on the mega laser width divided by the frame texture's width,
            // plus a 0.1 margin, and it grows further on each pass below.
            float scale = (MegaLaserWidth / Config.mMegaLaser_AKANE[mnMegaLaserFrame].Textures[0].Width) + 0.1f;

           
            Vector2 vOrigin = new Vector2(285, 170);
            Vector2 vPos = new Vector2(MegaLaserRect.X + MegaLaserRect.Width / 2, MegaLaserRect.Y - 20);

            if (mrRageTimer > 0)
            {
                MegaLaserRect.Width = (int)MegaLaserWidth;

                MegaLaserRect.X = (int)Position.X - MegaLaserRect.Width / 2;

                // Each pass adds to the previous one: scale gains 0, 0.05, 0.1 and so on, and the
                // rectangle moves left by i*10 while it widens by i*20, so it stays centred. With
                // 3 passes the rectangle widens by 0, 20 and 40 in turn.
                for (int i = 0; i < lnPasses; i++)
                {
                    scale += (i * 0.05f);
                    MegaLaserRect.X -= (i * 10);
                    MegaLaserRect.Width += (i * 20);
                    lBatch.Draw(Config.mMegaLaser_AKANE[mnMegaLaserFrame].Textures[0], MegaLaserRect, MegaLaserSource, Color.White);

                    // The upper tip uses frame 4 - mnMegaLaserFrame, flipped vertically, so the
                    // two tips animate in opposite order. mnMegaLaserFrame must therefore stay
                    // within 0 to 4.
                    lBatch.Draw(Config.mMegaLaserTip_AKANE[4 - mnMegaLaserFrame].Textures[0], Position + new Vector2(0, -96), null, Color.White, 0, new Vector2(285, 285), scale, SpriteEffects.FlipVertically, 0);
                    lBatch.Draw(Config.mMegaLaserTip_AKANE[mnMegaLaserFrame].Textures[0], vPos, null, Color.White, 0, vOrigin, scale, SpriteEffects.None, 0);
                }
            }

            // In rage mode only the mega laser is drawn, and the tiled beam below is skipped.
            if (mrRageTimer > 0)
                return;

            //Draw crackly laser line here
            mRect_LaserSrc.Height = 64;
            mRect_LaserSrc.Width = 64;
            mRect_LaserSrc.X = 0;
            // The source Y is the scroll offset within the 64-pixel laser texture. It is captured
            // before the scroll advances, so this frame draws at the old offset.
            mRect_LaserSrc.Y = mnLaserAnim;
            int lnCounterSafe = 0;
            int lnRefreshAmount = 12;
            int lnLaserSrcY = mRect_LaserSrc.Y;

            //Scroll the laser texture
            mnLaserAnim += lnRefreshAmount;
            // Advances the scroll by 12 and wraps it above 64. For example, 60 becomes 72 and then
            // 8. A value of exactly 64 is not wrapped.
            while (mnLaserAnim > 64)
            {
                lnCounterSafe++;
                // Guards against an endless loop: a scroll value too large to wrap within 9000
                // steps throws instead of hanging the frame.
                if (lnCounterSafe > 9000)
                {
                    throw new Exception("Laser scroll went nuts");
                }
                mnLaserAnim -= 64;
            }

            lnCounterSafe = 0;
            int lnBeamDrawPositionY = (int)Position.Y;
            // The beam ends one tile (64) beyond mMaxBeamLength above the ship. Tiles are laid
            // from the ship's Y upward until that point.
            int lnBeamEnd = (int)Position.Y - lnBeamLength - 64;
            mRect_LaserDest.X = (int)Position.X - lnBeamWidthDiv2;
            // Each pass restarts at the ship and at the captured source offset, because the final
            // short segment of the previous pass changed both the source Y and the source height.
            for (int j = 0; j < lnPasses; j++)
            {
                lnBeamDrawPositionY = (int)Position.Y;
                mRect_LaserSrc.Y = lnLaserSrcY;
                mRect_LaserSrc.Height = 64;
                while (lnBeamDrawPositionY > lnBeamEnd)
                {
                    // The counter is shared across every pass and is not reset per pass, so the
                    // 9000 limit covers the whole beam draw.
                    lnCounterSafe++;
                    if (lnCounterSafe > 9000)
                    {
                        throw new Exception("Laser went crazy!");
                    }
                    // Each later pass draws 5 pixels wider than the one before, which layers a
                    // slightly wider copy over the beam.
                    mRect_LaserDest.Width = lnBeamWidth + (j * 5);

                        //When drawing final segment, make sure we don't draw too deep
                        if (lnBeamDrawPositionY - lnBeamEnd > 64)
                        {
                            // A full tile: the draw Y moves up 64 first, so the tile covers the
                            // span just above its previous position.
                            mRect_LaserDest.Height = 64;
                            lnBeamDrawPositionY -= 64;
                        }
                        else
                        {
                            int lnDistanceToBeam = (lnBeamDrawPositionY - lnBeamEnd);
                            // The last segment is shorter than a tile, so the source rectangle is
                            // trimmed to the same height as the destination, which keeps the
                            // texture from being squashed. For example, 40 pixels left gives a
                            // 40-high destination, and the source moves down 24 and is 40 high.
                            mRect_LaserSrc.Y += 64 - lnDistanceToBeam;                       
                            mRect_LaserSrc.Height = lnDistanceToBeam;
                        
                            mRect_LaserDest.Height = lnDistanceToBeam;
                            lnBeamDrawPositionY -= lnDistanceToBeam;
                        }                    

                    // The destination Y is set after the decrement, so each tile's top edge sits
                    // at the new draw position.
                    mRect_LaserDest.Y = lnBeamDrawPositionY;
                    lBatch.Draw(Config.mAlphaLaser[lnAlternate].Textures[0], mRect_LaserDest, mRect_LaserSrc, Color.White);
                }
            }
        }

        public void DrawCancellingBlast(SpriteBatch lBatch, int lnPasses, byte lAlpha)
        {
            return;
        }

        /// <summary>
        /// Draws the circular muzzle blast at the ship in lnPasses layers. It does nothing in rage
        /// mode, when alt-fire is off, while dying, after level end, or while firing is not
        /// allowed.
        /// </summary>
        public void DrawLaserBlast(SpriteBatch lBatch, int lnPasses, byte lAlpha)
        {
            if (mrRageTimer > 0)
                return;

            if (!mbAltFireMode)
                return;

            if (mbDying)
                return;

            if (LevelManager.mbLevelEndTriggered)
                return;

            if (!mbAllowedToFire)
                return;

            // The blast sits 16 pixels above the ship, or 32 below it when the ship faces south.
            float lrYoffSet = -16;
            if (mbSouthFacing)
                lrYoffSet = 32;

            // mnTipBaseAnim advances in 128-pixel steps, and this converts it to a frame of the
            // 150-pixel blast sheet. For example, 256 gives frame 2 at X 300.
            Rectangle circleAnim = new Rectangle((mnTipBaseAnim / 128) * 150, 0, 150, 150);

            mLaserBlast.mrScale = 0.5f;

            // The scale starts at 0.5 and grows 0.2 before each draw, so the first layer is 0.7
            // and the third is 1.1. The origin of 75 centres the 150-pixel frame.
            for (int i = 0; i < lnPasses; i++)
            {
                mLaserBlast.mrScale += 0.2f;
                lBatch.Draw(mLaserBlast.sheet.Textures[0], new Vector2(Position.X, Position.Y + lrYoffSet), circleAnim, Color.White, 0, new Vector2(75), mLaserBlast.mrScale, SpriteEffects.None, 0.0f);
                
            }

            return;
        }

        /// <summary>
        /// Draws the glowing beam tip at mBeamTipPos and then moves that position along
        /// mShotDirection by 20, so every call also advances the tip. The same early-exit
        /// conditions as DrawLaserBlast apply.
        /// </summary>
        public void DrawLaserTip(SpriteBatch lBatch, int lnPasses, byte lAlpha)
        {
            if (mrRageTimer > 0)
                return;

            if (!mbAltFireMode)
                return;

            if (mbDying)
                return;

            if (LevelManager.mbLevelEndTriggered)
                return;

            if (!mbAllowedToFire)
                return;

            Vector2 vOffSet = mBeamTipPos;
            mBeamTipPos += (mShotDirection * 20);

            // mMod is half the beam hitbox width used by BEAM_LASER. For example, base damage 1 at
            // laser level 2 gives (32 + 20) / 2 = 26, so the scale is 26/64 + 1.25, about 1.66.
            float mMod = (mBaseLaserDamage * 32 + (10 * mnLaserLevel)) / 2;
            mLaserTip.mrScale = (mMod/64) + 1.25f;

            ePilotClass lePilotClass = GetPilotClass();
            if (lePilotClass == ePilotClass.Grace)
                mLaserTip.mrScale += 0.12f;

            Rectangle circleAnim = new Rectangle(mnTipBaseAnim, 0, 128, 128);

            // The tip uses twice as many layers as requested. Each layer grows by 0.2 and is drawn
            // at a third less than the stored scale, with the origin of 64 centring the 128-pixel
            // frame.
            lnPasses *= 2;
            for (int i = 0; i < lnPasses; i++)
            {
                mLaserTip.mrScale += 0.2f;
                lBatch.Draw(mLaserTip.sheet.Textures[0], vOffSet, circleAnim, Color.White, 0, new Vector2(64), mLaserTip.mrScale / 1.5f, SpriteEffects.None, 0.0f);
            }
        }

        /// <summary>
        /// Works like BEAM_LASER, with the same hit scan, beam length update and particle trail.
        /// The difference is that the per-level damage bonus stays 0, so every hit deals the base
        /// laser damage.
        /// </summary>
        public void DIRECTIONAL_BEAM_LASER()
        {
            
            int lnOriginX = 0;
            int lnOriginY = 0;

            int lnDamageX = 0;
            int lnDamage = 0;
            int lnHalfWidth = 0;
            float lrDamageBonusPerLevel = 0.0f;
            float lrDamageMod = mBaseLaserDamage;
            int lnBeamLength = 0;
            bool lnContinueCast = false;
            ePilotClass lePilotClass = GetPilotClass();

            // The deflect timeout is set to 0.1 on every shot.
            mrLaserDeflectTimeout = 0.1f;

            lrDamageMod += (lrDamageBonusPerLevel * mnLaserLevel);
                          
            AudioManager.PlaySound(SoundType.PlayerLaser);
            mBeamOrigin = Position;
            mBeamOrigin.Y -= 64;

            lnOriginX = (int)mBeamOrigin.X;
            lnOriginY = (int)mBeamOrigin.Y;

            lnDamageX = (int)(mBaseLaserDamage * 32 + 10 * mnLaserLevel);
            lnHalfWidth = lnDamageX / 2;

            mBeamHitBox.X = lnOriginX - lnHalfWidth;

            // Probes upward from 64 pixels above the ship in 32-pixel steps. It stops at the first
            // blocking hit, once the beam passes mMaxBeamLength, or once the probe reaches -32
            // above the screen top.
            while (lnOriginY > -32)
            {

                mBeamHitBox.Y = lnOriginY - lnHalfWidth;
                mBeamHitBox.X = lnOriginX - lnHalfWidth;
                mBeamHitBox.Height = lnDamageX;
                mBeamHitBox.Width = lnDamageX;

                lnContinueCast = CheckBeamHit(new Vector2(lnOriginX, lnOriginY), mBeamHitBox, lrDamageMod, true, false);

                lnOriginY -= 32;
                lnBeamLength += 32;
                // lnOriginY has already moved one step past the probe that hit, so on a hit the
                // beam ends 32 pixels beyond that probe.
                if (lnContinueCast || lnBeamLength > mMaxBeamLength)
                    break;

                lnDamage++;

                //Prevent Infinite Loops!
                if (lnDamage > 100)
                {
                    throw new Exception("Beam Error");
                }
            }

            //Set up max beam length, when we hit something - adjust beam origin Y accordingly
          
            //Beam Growth Control stops beam changing length too fast!
            if (lnContinueCast) //We hit a target, limit max beam length to desired length
                mMaxBeamLength = (int)mBeamOrigin.Y - lnOriginY;
            else
                mMaxBeamLength += 32;

            mBeamTip = lnOriginY;
           

            mBeamOrigin = Position;
            mBeamOrigin.Y -= 64;

            lnOriginX = (int)mBeamOrigin.X;
            lnOriginY = (int)mBeamOrigin.Y;

            Vector2 vBeamCurrent = Vector2.Zero;
            Vector2 vBeamTarget = new Vector2(lnOriginX, lnOriginY);

            Vector2 vStartSpawnPos = Vector2.Zero;
            Vector2 vNormal = Vector2.Zero;
            float mrDist = 0;

            vBeamCurrent.X = lnOriginX;

            int beamDecrement = 24;
            int beamDivisions = 3;
            float vecLength = 4;

            float lifeTime = 7 + (0.5f * mnLaserLevel);

            // Lays the visual beam as a zigzag from the origin up to mBeamTip in 24-pixel steps.
            // Each step aims at a random X within half the hitbox width of the centre line and
            // drops three particles, at one, two and three thirds of that segment.
            while (lnOriginY > mBeamTip)
            {
                vBeamCurrent.Y = lnOriginY;
                vBeamTarget.X = lnOriginX + rnd.Next(-lnHalfWidth, lnHalfWidth);
                vBeamTarget.Y = lnOriginY - beamDecrement;

                mrDist = Vector2.Distance(vBeamCurrent, vBeamTarget) / beamDivisions;

                Vector4 vShieldColor = new Vector4(shieldColor.R / 255.0f, shieldColor.G / 255.0f, shieldColor.B / 255.0f, 1.0f);

                vStartSpawnPos = vBeamCurrent;
                vNormal = Vector2.Normalize(vBeamTarget - vBeamCurrent);
                for (int i = 0; i < beamDivisions; i++)
                {
                    vStartSpawnPos += vNormal * mrDist;

                    Game1.PGParticleSystem.AddDirectionalExpandingParticle(vStartSpawnPos, Vector2.Zero, Config.ParticleSmallSimple.Textures[0], false, true, vecLength, 0.1f, vShieldColor, 0, lifeTime, 0.5f, 0f);
                }

                lnOriginY -= beamDecrement;
                vBeamCurrent.X = vBeamTarget.X;
            }
        }
        
        /// <summary>
        /// Fires one tick of the straight beam. It plays the laser sound, finds how far the beam
        /// reaches before something blocks it, damages whatever it touches through CheckBeamHit,
        /// updates mMaxBeamLength and mBeamTip, and then spawns particles along the beam in the
        /// shield colour.
        /// </summary>
        public void BEAM_LASER()
        {

            int lnOriginX = 0;
            int lnOriginY = 0;

            int lnDamageX = 0;
            int lnDamage = 0;
            int lnHalfWidth = 0;
            float lrDamageBonusPerLevel = 0.0f;
            float lrDamageMod = mBaseLaserDamage;
            int lnBeamLength = 0;
            bool lnContinueCast = false;
            ePilotClass lePilotClass = GetPilotClass();

            mrLaserDeflectTimeout = 0.1f;

            //Damage Calculation

            if (lePilotClass == ePilotClass.Valeria)
                lrDamageBonusPerLevel = 0.1f;

            if (lePilotClass == ePilotClass.Grace)
                lrDamageBonusPerLevel = 0.1f;

            if (lePilotClass == ePilotClass.Sacha)
                lrDamageBonusPerLevel = 0.5f;

            if (lePilotClass == ePilotClass.Akane)
                lrDamageBonusPerLevel = 0.25f;

            lrDamageMod += (lrDamageBonusPerLevel * mnLaserLevel);
                          
            AudioManager.PlaySound(SoundType.PlayerLaser);
            mBeamOrigin = Position;
            mBeamOrigin.Y -= 64;

            lnOriginX = (int)mBeamOrigin.X;
            lnOriginY = (int)mBeamOrigin.Y;

            // The hitbox is a square whose side is base damage * 32 + 10 per laser level. At base
            // damage 1 and level 2 the side is 52, so the half-width is 26.
            lnDamageX = (int)(mBaseLaserDamage * 32 + 10 * mnLaserLevel);
            lnHalfWidth = lnDamageX / 2;

            mBeamHitBox.X = lnOriginX - lnHalfWidth;

            while (lnOriginY > -32)
            {

                mBeamHitBox.Y = lnOriginY - lnHalfWidth;
                mBeamHitBox.X = lnOriginX - lnHalfWidth;
                mBeamHitBox.Height = lnDamageX;
                mBeamHitBox.Width = lnDamageX;

                // A true result means something blocked the beam: an enemy that survived with more
                // than 20 health, or a boss box.
                lnContinueCast = CheckBeamHit(new Vector2(lnOriginX, lnOriginY), mBeamHitBox, lrDamageMod, true, false);

                lnOriginY -= 32;
                lnBeamLength += 32;
                if (lnContinueCast || lnBeamLength > mMaxBeamLength)
                    break;

                lnDamage++;

                //Prevent Infinite Loops!
                if (lnDamage > 100)
                {
                    throw new Exception("Beam Error");
                }
            }

            //Set up max beam length, when we hit something - adjust beam origin Y accordingly
          
            //Beam Growth Control stops beam changing length too fast!
            if (lnContinueCast) //We hit a target, limit max beam length to desired length
                mMaxBeamLength = (int)mBeamOrigin.Y - lnOriginY;
            else
                mMaxBeamLength += 32;

            mBeamTip = lnOriginY;
           

            mBeamOrigin = Position;
            mBeamOrigin.Y -= 64;

            lnOriginX = (int)mBeamOrigin.X;
            lnOriginY = (int)mBeamOrigin.Y;

            Vector2 vBeamCurrent = Vector2.Zero;
            Vector2 vBeamTarget = new Vector2(lnOriginX, lnOriginY);

            Vector2 vStartSpawnPos = Vector2.Zero;
            Vector2 vNormal = Vector2.Zero;
            float mrDist = 0;

            vBeamCurrent.X = lnOriginX;

            int beamDecrement = 24;
            int beamDivisions = 3;
            float vecLength = 4;

            // Particles live longer as the laser level rises: 7 at level 0 and 9 at level 4.
            float lifeTime = 7 + (0.5f * mnLaserLevel);

            while (lnOriginY > mBeamTip)
            {
                vBeamCurrent.Y = lnOriginY;
                // Random.Next excludes its upper bound, so the jitter runs from -lnHalfWidth up to
                // lnHalfWidth - 1.
                vBeamTarget.X = lnOriginX + rnd.Next(-lnHalfWidth, lnHalfWidth);
                vBeamTarget.Y = lnOriginY - beamDecrement;

                mrDist = Vector2.Distance(vBeamCurrent, vBeamTarget) / beamDivisions;

                Vector4 vShieldColor = new Vector4(shieldColor.R / 255.0f, shieldColor.G / 255.0f, shieldColor.B / 255.0f, 1.0f);

                vStartSpawnPos = vBeamCurrent;
                vNormal = Vector2.Normalize(vBeamTarget - vBeamCurrent);
                for (int i = 0; i < beamDivisions; i++)
                {
                    vStartSpawnPos += vNormal * mrDist;

                    Game1.PGParticleSystem.AddDirectionalExpandingParticle(vStartSpawnPos, Vector2.Zero, Config.ParticleSmallSimple.Textures[0], false, true, vecLength, 0.1f, vShieldColor, 0, lifeTime, 0.5f, 0f);
                }

                lnOriginY -= beamDecrement;
                // The segment's end X becomes the next segment's start, so the zigzag stays
                // connected.
                vBeamCurrent.X = vBeamTarget.X;
            }
        }


        /// <summary>
        /// Explodes every enemy projectile whose hitbox meets lHitBox. It checks only the
        /// projectiles listed in the projectile grid's cache slice near lVec, from lnIndex for
        /// lnNumCells entries.
        /// </summary>
        public void CheckBeamAgainstProjectiles(Vector2 lVec, Rectangle lHitBox, float lnDamage)
        {
            int lnNumCells = 0;
            int lnIndex = Game1.mEnemyProjGrid.GetNeighbourIndices(lVec, ref lnNumCells);

            for (int i = 0; i < lnNumCells; i++)
            {
                int lnEnemyArrayElement = Game1.mEnemyProjGrid.m_gridcache[lnIndex + i];
                if (lHitBox.Intersects(ProjectileObjManager.ActiveProjectiles[lnEnemyArrayElement].Hitbox))
                {
                    ProjectileObjManager.ActiveProjectiles[lnEnemyArrayElement].Explode(false);
                }
            }
        }
        /// <summary>
        /// Fills combo energy to its maximum. CheckBeamHit calls this on every boss or sub-boss
        /// hit.
        /// </summary>
        public void ComboEnergyMax()
        {
            mrComboEnergy = mrEnergyMax;
        }

        /// <summary>
        /// Raises combo energy to at least 65 percent of the maximum without lowering a higher
        /// value, and unconditionally adds 1 to this player's boss hit meter and sets the ticker to
        /// 1.
        /// </summary>
        public void ComboEnergySustain()
        {
            if (mrComboEnergy < mrEnergyMax * 0.65f)
            {
                mrComboEnergy = mrEnergyMax * 0.65f;
            }

            ScoreManager.mnBossHitMeter[(int)MyPlayerIndex]++;
            ScoreManager.mnBossHitTicker[(int)MyPlayerIndex] = 1;
        }

        /// <summary>
        /// Adds a fraction of the maximum energy and clamps the result at the maximum. For example,
        /// a maximum of 100 at 0.3 adds 30.
        /// </summary>
        public void ComboEnergyGrantPercent(float lrPercent)
        {
            mrComboEnergy += (mrEnergyMax * lrPercent);
            if (mrComboEnergy > mrEnergyMax)
                mrComboEnergy = mrEnergyMax;
        }															

                
        /// <summary>
        /// Damages the enemies near lVec whose hitbox meets lHitBox, then the active boss. It
        /// returns true when the beam should stop: an enemy still above 20 health after the hit, or
        /// any boss or sub-boss contact.
        /// </summary>
        public bool CheckBeamHit(Vector2 lVec, Rectangle lHitBox, float lnDamage, bool lbSpecial, bool lbIsMelee)
        {
            int lnNumCells = 0;
            int lnIndex = Game1.mEnemyCollGrid.GetNeighbourIndices(lVec, ref lnNumCells);

            ePilotClass lePilotClass = GetPilotClass();
            // Akane's hits count as special only in alt-fire mode. The other pilots keep the flag
            // the caller passed.
            if (lePilotClass == ePilotClass.Akane && !mbAltFireMode)
                lbSpecial = false;

                                    
            int lnScoreIncrement = 1;
            if (mrRageTimer > 0)
                lnScoreIncrement *= RAGE_LEVEL_IN_USE;

            bool lbFoundTarget =false;
            //Collide with enemies                              
            for (int i = 0; i < lnNumCells; i++)
            {
                // The grid cache holds indices into ActiveEnemies, and this call's neighbour cells
                // occupy the entries from lnIndex to lnIndex + lnNumCells - 1.
                int lnEnemyArrayElement = Game1.mEnemyCollGrid.m_gridcache[lnIndex + i];
                // The nested checks skip several kinds of enemy: submerged ones, battleship and
                // lava-ball sprites, tank spawners, scenery-spawned enemies with a tracked
                // distance under 32, dragon heads, and ground background or foreground enemies.
                if (!EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].mbSubmerged)
                {
                    if (EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].Sprite.sheet != Config.EnemyBattleship)
                    {
                        if (!EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].mbSpawnTanks)
                        {
                            if (!(EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].mbSpawnedByScenery && EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].ScenerySpawnedDistTrack < 32))
                            {
                                if (EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].Behaviour != eEnemyBehaviour.dragonhead && !EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].mbGroundBGLayer && !EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].mbGroundFGLayer)
                                {
                                    if (!(EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].Behaviour == eEnemyBehaviour.weldedtoboss && lbFoundTarget))
                                    {
                                        if (EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].Sprite.sheet != Config.ENEMY_LAVABALL)
                                        {
                                            if (lHitBox.Intersects(EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].Hitbox))
                                            {
                                                // Dying enemies are ignored, except those with the
                                                // weldedtoboss behaviour, which can still take beam
                                                // damage.
                                                if (!EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].mbDying || EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].Behaviour == eEnemyBehaviour.weldedtoboss)
                                                {
                                                    if (!EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].Asleep)
                                                    {
                                                        EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].TakeDamage(lnDamage, lVec, MyPlayerIndex, true, lbSpecial, lbIsMelee);
                                                        // An enemy left at 20 health or less does not stop
                                                        // the beam, so scanning continues and the same beam
                                                        // can hit enemies behind it.
                                                        if (EnemyObjManager.ActiveEnemies[lnEnemyArrayElement].Health <= 20)
                                                            continue;
                                                        return true;
                                                    }                                                
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            //Collide with boss
            if (Game1.LevelBoss.mbBossActive)
            {
                if (lHitBox.Intersects(Game1.LevelBoss.mMagicBox))
                {
                    Game1.LevelBoss.NotifyChildDamage(lnDamage);                    

                    // The hit meter rises only while the ticker is at zero or below. Setting the
                    // ticker to 1 keeps a continuous beam from counting a hit on every probe.
                    if (ScoreManager.mnBossHitTicker[(int)MyPlayerIndex] <= 0)
                    {
                        ScoreManager.mnBossHitMeter[(int)MyPlayerIndex] += lnScoreIncrement;
                        ScoreManager.mnBossHitTicker[(int)MyPlayerIndex] = 1;
                    }

                    ComboEnergyMax();

                    lbFoundTarget = true;
                }                    
            }
            else if (Game1.LevelSubBoss.mbBossActive)
            {
                if (lHitBox.Intersects(Game1.LevelSubBoss.mMagicBox))
                {
                    if (ScoreManager.mnBossHitTicker[(int)MyPlayerIndex] <= 0)
                    {
                        ScoreManager.mnBossHitMeter[(int)MyPlayerIndex] += lnScoreIncrement;
                        ScoreManager.mnBossHitTicker[(int)MyPlayerIndex] = 1;
                    }

                    Game1.LevelSubBoss.NotifyChildDamage(lnDamage);
                    ComboEnergyMax();                   
                    lbFoundTarget = true;
                }
                    
            }

            if (lbFoundTarget)
                return true;

            return false;
        }

        /// <summary>
        /// Fires four projectiles 90 degrees apart in the shield colour, rotating the pattern 10
        /// degrees per call. The laser sound plays even during the level intro, where no
        /// projectiles are created.
        /// </summary>
        public void AOEBlast()
        {
            float laserAngle = 10;

            AudioManager.PlaySound(SoundType.PlayerLaser);
            if (LevelManager.mnIntroTime < LevelManager.mnIntroTimeMax)
                return;

            ProjectileObj lProj;
            eProjectileBehaviour lePojBehaviour = eProjectileBehaviour.AOEBLAST;

            mGunDamage = mBaseLaserDamage;
            mGunSheet = eProjectileSprite.plrgun1;

            mLaserProjSprite = mGunSheet;


            // The angle wraps only once it exceeds 350, so the sequence runs 340, 350 and then 0
            // rather than 360.
            RightLaserAngle += laserAngle;
            if (RightLaserAngle > 350)
                RightLaserAngle = 0;
            Vector2 vVecMod = Vector2.Zero;
            float hi = 0;

            for (int i = 0; i < 4; i++)
            {
                // The four shots sit at the base angle plus 0, 90, 180 and 270 degrees. For
                // example, a base of 30 gives 30, 120, 210 and 300.
                hi = RightLaserAngle + (i * 90);
                vVecMod = AngleToVector(hi);

                lProj = ProjectileObjManager.DoProjectile(mLaserProjSprite, Position, vVecMod, 19, 0.25f, Config.nulltexture, false, MyPlayerIndex, true, lePojBehaviour, 0, eHitBoxName.PlayerBullet1, -1);
                lProj.mbHasAdditiveGlow = true;
                lProj.mrAdditiveGlowScale = 2;
                lProj.mbSpecialBullet = true;
                lProj.mbNoDraw = false;


                lProj.mcRed = shieldColor.R;
                lProj.mcGreen = shieldColor.G;
                lProj.mcBlue = shieldColor.B;

                lProj.mbForceGlow = true;
                lProj.mbMegaBullet = true;
            }
        }

        /// <summary>
        /// Removes the ships whose indices were queued in PruneIndexes, from PlayerShips and
        /// through Player.RemoveShip, and then empties the queue.
        /// </summary>
        public static void CleanUp()
        {
            // Sorting ascending and then walking from the end removes the highest index first, so
            // each removal leaves the smaller queued indices pointing at the same ships.
            PruneIndexes.Sort(delegate(int one, int two) { return one.CompareTo(two); });

            for (int i = PruneIndexes.Count-1; i >= 0; i--)
            {
                // Negative entries are skipped, so a negative index can be queued without removing
                // anything.
                if (PruneIndexes[i] < 0)
                    continue;

                GameNode  lGN = PlayerShips[PruneIndexes[i]];
                
                //Remove from ally list first
                PlayerShip lShip = lGN as PlayerShip;

                PlayerShips.Remove(lGN);

                Player.RemoveShip(lShip);
                            
            }
            PruneIndexes.Clear();
        }

        #region Bot AI  

        /// <summary>
        /// Chooses the bot's movement for this frame, and only while the level boss is active. It
        /// first applies per-level tuning for the current boss form and attack, which may set
        /// DesiredBotDir and return early. Otherwise it clears the direction, possibly picks a
        /// target, and dodges.
        /// </summary>
        public void AIThink()
        {
            if (!Game1.LevelBoss.mbBossActive)
                return;

            int lnForm = Game1.LevelBoss.mnBossForm;
            int lnAttack = Game1.LevelBoss.mnAttackCycle;
            int lnNumAttacks = Game1.LevelBoss.mnNumAttacks;

            mbBotHasPrePlannedVector = false;
            mBotPrePlannedVector = Vector2.Zero;

            mbBotPanic = false;

            switch (Config.CurrentLevel)
            {
                case 1:
                    if (lnForm == 0)
                    {
                        if (lnAttack == 0)
                        {
                            mr_AI_ProjectileDodgeDistance = 32;
                            mr_AI_ProjectilePanicDistance = 8;
                            // In level 1, form 0, attack 0, the scripted moves begin after 125
                            // boss attacks.
                            if (Game1.LevelBoss.mnNumAttacks > 125)
                            {
                                mbAI_AlwaysDodge = false;
                                bool lbNoThrownBombs = true;

                                // Any cluster bomb puts the bot into panic. A bomb whose timer is
                                // above 2 sends it toward the right screen edge at Y 690, using an
                                // unnormalised offset as the direction.
                                for (int i = 0; i < EnemyObjManager.ActiveEnemies.Count; i++)
                                {
                                    if (EnemyObjManager.ActiveEnemies[i].Behaviour == eEnemyBehaviour.clusterbomb)
                                    {
                                        lbNoThrownBombs = false;
                                        mbBotPanic = true;
                                        if (EnemyObjManager.ActiveEnemies[i].mrClusterBombTimer > 2)
                                        {
                                            mRestPosition = new Vector2(Config.ScreenWidth, 690);
                                            DesiredBotDir = mRestPosition - Position;
                                            return;
                                        }
                                    }

                                }

                                // With projectiles in flight and no cluster bombs, the bot heads
                                // up and to the right until it is at Y 250 or above, then holds
                                // still.
                                if (ProjectileObjManager.ActiveProjectiles.Count > 0)
                                {
                                    if (lbNoThrownBombs)
                                    {
                                        if (Position.Y > 250)
                                        {
                                            mbAI_AlwaysDodge = false;

                                            DesiredBotDir.Y = -1;
                                            DesiredBotDir.X = 1;
                                            return;
                                        }
                                        else
                                        {
                                            DesiredBotDir = Vector2.Zero;
                                            return;
                                        }
                                    }
                                }

                                if (ProjectileObjManager.ActiveProjectiles.Count <= 0)
                                {
                                    // With no projectiles, the bot moves to the rest point (560,
                                    // 462) while the attack count is between 226 and 299.
                                    if (lnNumAttacks > 225 && lnNumAttacks < 300)
                                    {
                                        mbAI_AlwaysDodge = false;
                                        mRestPosition = new Vector2(560, 462);
                                        DesiredBotDir = mRestPosition - Position;
                                        return;
                                    }
                                }
                            }
                        }

                        if (lnAttack == 1)
                        {
                            mRestPosition = new Vector2(560, 462);
                            mr_AI_ProjectileDodgeDistance = 64;
                            mr_AI_ProjectilePanicDistance = 8;
                        }
                    }
                    break;


                case 2:
                    mbAI_AlwaysDodge = true;
                    mr_AI_ProjectileDodgeDistance = 80;
                    mr_AI_ProjectilePanicDistance = 80;
                    break;

                case 3:
                    break;
                case 4:
                    break;
                case 5:
                    break;
            }

            //Base AI First!

            DesiredBotDir = Vector2.Zero;

            if (LevelManager.mnIntroTime < LevelManager.mnIntroTimeMax)
                return;

            if (LevelManager.mbLevelEndTriggered)
                return;

            if (Asleep)
                return;



            if (m_AI_Target != null && !m_AI_Target.Asleep)
                mb_AI_HaveTarget = true;
            else
                mb_AI_HaveTarget = false;

            if (!mb_AI_HaveTarget)
            {
                // Random.Next(1, 100) yields 1 to 99, so a bot without a live target starts a
                // target search on 5 of 99 values, about 5 percent of frames.
                int choice = rnd.Next(1, 100);
                if (choice <= 5)
                {
                    AI_GetEnemyTarget();
                }
            }

            AI_DodgeBadThings();
        }

        /// <summary>
        /// Picks a random active enemy as m_AI_Target, rejecting one that player 1 or 2, other than
        /// this ship, already lines up with horizontally within mr_AI_FireDistanceX. It tries at
        /// most 11 times and keeps the last enemy tried as the target.
        /// </summary>
        public void AI_GetEnemyTarget()
        {
            bool lbFoundTargetFree = false;

            int lnbkail = 0;

            if (EnemyObjManager.ActiveEnemies.Count > 0)
            {

                while (!lbFoundTargetFree)
                {
                    //First get random target
                    m_AI_Target = EnemyObjManager.ActiveEnemies[rnd.Next(EnemyObjManager.ActiveEnemies.Count)];
                    lbFoundTargetFree = true;

                    //For the time being all enemies are made equal
                    for (int i = 0; i < 2; i++)
                    {
                        // Only player slots 0 and 1 are compared, and this ship's own slot is
                        // skipped.
                        if ((int)MyPlayerIndex != i && Player.Players[i].Ship != null)
                        {
                            if (Player.Players[i].Ship.Position.X > m_AI_Target.mPosition.X - mr_AI_FireDistanceX && Player.Players[i].Ship.Position.X < m_AI_Target.mPosition.X + mr_AI_FireDistanceX)
                            {
                                //Someone already has a target, move on
                                lbFoundTargetFree = false;
                            }
                        }
                    }

                    lnbkail++;
                    if (lnbkail > 10)
                        return;
                }
            }
        }

        /// <summary>
        /// For each other ship in player slots 0 and 1 that lies within mr_AI_MinimumShipSpacing,
        /// sets DesiredDirection to the unit vector pointing away from it. A later close ship
        /// overrides an earlier one.
        /// </summary>
        public void AI_NoShipCongestion()
        {
            float lrDist = 0;
            for (int i = 0; i < 2; i++)
            {
                if ((int)MyPlayerIndex != i && Player.Players[i].Ship != null)
                {
                    lrDist = Vector2.Distance(Player.Players[i].Ship.Position, Position);
                    if (lrDist <= mr_AI_MinimumShipSpacing)
                    {
                        DesiredDirection = Vector2.Normalize(Position - Player.Players[i].Ship.Position);
                    }
                }
            }
        }

        public void AI_MoveToTarget()
        {
            //Pick target
            float lrDist = 0;
            float lrMaxDist = 128;

            // An on-screen target pulls the bot to a point mr_AI_MinimumVertSafeDistance below the
            // enemy, taken as a unit direction.
            if (mb_AI_HaveTarget && !m_AI_Target.CheckOffScreen(m_AI_Target, 1))
            {
                //Move in and target enemy

                m_AI_DestinationVector = m_AI_Target.mPosition;
                m_AI_DestinationVector.Y += mr_AI_MinimumVertSafeDistance;

                DesiredBotDir = Vector2.Normalize(m_AI_DestinationVector - Position);

            }
            else
            {
                //Target is off screen, return to start point

                if (MyPlayerIndex == PlayerIndex.One)
                {
                    m_AI_DestinationVector.X = Config.ScreenWidth / 2;
                    m_AI_DestinationVector.Y = Config.ScreenHeight - 300;
                }
                else if (MyPlayerIndex == PlayerIndex.Two)
                {
                    m_AI_DestinationVector.X = 500;
                    m_AI_DestinationVector.Y = Config.ScreenHeight - 300;
                }
                else if (MyPlayerIndex == PlayerIndex.Three)
                {
                    m_AI_DestinationVector.X = 700;
                    m_AI_DestinationVector.Y = Config.ScreenHeight - 300;
                }
                else if (MyPlayerIndex == PlayerIndex.Four)
                {
                    m_AI_DestinationVector.X = 1000;
                    m_AI_DestinationVector.Y = Config.ScreenHeight - 300;
                }

                lrDist = Vector2.Distance(m_AI_DestinationVector, Position);
                // The bot moves home only while it is more than 128 pixels away. Inside that
                // radius DesiredBotDir keeps whatever value it already had.
                if (lrDist > lrMaxDist)
                {
                    DesiredBotDir = Vector2.Normalize(m_AI_DestinationVector - Position);
                }
            }
        }

        /// <summary>
        /// Starts firing by passing RecursiveShipFire.StartFire, with empty event arguments, to
        /// this ship's Perform method.
        /// </summary>
        public void AI_FireAtTarget()
        {
            Perform(new EventHandler(RecursiveShipFire.StartFire), EventArgs.Empty);
        }
        #endregion
    }
}
