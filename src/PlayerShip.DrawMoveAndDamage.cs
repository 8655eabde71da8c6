/*
 * Draws the player ship with its orbiting and pilot-specific attachments, moves it, applies hits,
 * and advances its per-frame energy, heat, rank and score-multiplier state. Draw lays out hyper
 * icons, rage effects, option pods, the ship sprite, shields and the death explosion, and it also
 * changes state, since it advances several angles and can rewrite option positions and rotations.
 * Move turns DesiredDirection into a per-pilot speed and scales it by the frame time step.
 * TakeDamage runs a chain of early-return guards before spending temporary health and passing any
 * overflow to the base class. Much of the shared state lives in static ScoreManager and Player
 * arrays indexed by MyPlayerIndex.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public partial class PlayerShip : Ship
    {
        /// <summary>
        /// Static, so all PlayerShip instances share one generator; HandleEnergies uses it for
        /// particle velocity and scale.
        /// </summary>
        static Random rnd = new Random();
        /// <summary>
        /// Ships attached as front guns; DeleteFrontGun takes one out and Remove empties the list.
        /// </summary>
        public List<Frontgun> frontGuns = new List<Frontgun>();

        /// <summary>
        /// Every draw here passes layer depth 0, so stacking follows call order unless the batch
        /// sorts by depth. Draw also advances hyperAngle, mrShieldAngle and numDraws, and for Sacha
        /// in alt fire or Valeria in normal fire it overwrites the stored option positions, so
        /// calling it more than once per frame speeds those up.
        /// </summary>
        public override void Draw(SpriteBatch spriteBatch)
        {
            // Normal difficulty adds one level for drawing only, e.g. mnGunLevel 2 draws three
            // extra Akane pod pairs.
            int runningGunLevel = mnGunLevel;
            if (GameModeManager.mDifficulty == ePlayDifficulty.normal) ++runningGunLevel;
            // The orbit turns 1.5 degrees per Draw call, so its speed follows the draw rate, not
            // the time step.
            hyperAngle += MathHelper.ToRadians(1.5f);
            Vector2 hyper_pos_all = Vector2.Zero;
            // One icon per hyper level, 120 degrees apart at 76 px from the ship; level 0 draws
            // none and level 3 gives three evenly spaced icons.
            for (Int32 i = 0; i < ScoreManager.mnHyperLevel[(int)MyPlayerIndex]; ++i)
            {
                hyper_pos_all = Position + Vector2.Normalize(AngleToVector(hyperAngle + MathHelper.ToRadians(i * 120))) * 76.0f;
                spriteBatch.Draw(Config.ShopIcon_rate3.Textures[0], hyper_pos_all, null, Color.White, hyperAngle, new Vector2(Config.ShopIcon_rate3.Textures[0].Width / 2, Config.ShopIcon_rate3.Textures[0].Height / 2), 1.0f, SpriteEffects.None, 0.0f); ;
            }

            // While rage runs, the shredder spins 6 degrees per draw at 0.4 scale.
            if (mrRageTimer > 0.0f && !mbDying)
            {
                mrShieldAngle += MathHelper.ToRadians(6);
                spriteBatch.Draw(Config.Shredder.Textures[0], Position, new Rectangle(0, 0, Config.Shredder.Textures[0].Width, Config.Shredder.Textures[0].Height), Color.White, mrShieldAngle, new Vector2(Config.Shredder.Textures[0].Width / 2, Config.Shredder.Textures[0].Height / 2), 0.4f, SpriteEffects.None, 0.0f);                
            }
            // The ring below rotates by sin(numDraws) times 2π, so its angle jumps each frame
            // instead of turning smoothly.
            ++numDraws;
            if (mrRageTimer > 0.0f && !mbDying)
            {
                // Scale is the rage timer clamped to 1, but any timer above 0.25 is raised to 1,
                // so the ring only shrinks in the last quarter second, e.g. 0.6 gives 1.0 and 0.2
                // gives 0.2.
                float scale = 1.0f;
                scale = mrRageTimer;
                if (scale > 1.0f)
                    scale = 1.0f;
                if (scale < 1.0f)
                {
                    if (mrRageTimer > 0.25f)
                        scale = 1.0f;
                }

                spriteBatch.Draw(Config.HYPER_RING.Textures[0], Position, null, Color.White, (Single)(Math.Sin(numDraws)) * 6.283185f, new Vector2(Config.HYPER_RING.Textures[0].Width / 2, Config.HYPER_RING.Textures[0].Height / 2), scale, SpriteEffects.None, 0.0f);
                // One dot per half unit of ang, each turned ang times 18 degrees; timer 1.0 gives
                // ang 2 and four dots at 36, 27, 18 and 9 degrees. The cap of 20 gives 40 dots
                // covering the full 360 degrees.
                Single ang = mrRageTimer * 2;
                if (ang > 20.0f)
                    ang = 20.0f;
                while (ang > 0.0f)
                {
                    // Origin (0, 12.5) places each dot off the sprite's edge, so the rotation
                    // sweeps it around the ship.
                    spriteBatch.Draw(Config.HYPER_DOT.Textures[0], Position, null, Color.White, ang * MathHelper.ToRadians(18), new Vector2(0, 12.5f), scale, SpriteEffects.None, 0.0f); ;
                    ang -= 0.5f;
                }
            }
            if (!mbDying)
            {
                Color col = shieldColor;
                col.A = 200;
                if (mrFlashShieldTimer > 0.0f)
                {
                    float lifeRemain = mrFlashShieldLifeSpan - (mrFlashShieldLifeSpan - mrFlashShieldTimer);
                    float half = (mrFlashShieldLifeSpan / 2.0f);

                }
            }

            // The targeting overlay appears only for the gundam ship flown by Sacha in alt fire,
            // spinning 1.5 times as fast as mShieldRotation.
            if (GetShipClass() == eChosenShip.gundam && mbAltFireMode && !mbDying && GetPilotClass() == ePilotClass.Sacha)
            {
                float sizeScale = 1.5f;
                spriteBatch.Draw(Config.MAGE_Targetting.Textures[0], Position, new Rectangle(0, 0, Config.MAGE_Targetting.Textures[0].Width, Config.MAGE_Targetting.Textures[0].Height), new Color((int)shieldColor.R, shieldColor.G, shieldColor.B, 190), mShieldRotation * sizeScale, new Vector2(Config.MAGE_Targetting.Textures[0].Width / 2, Config.MAGE_Targetting.Textures[0].Height / 2), 1.0f, SpriteEffects.None, 0.0f);
            }

            if (!mbDying)
            {
                // Working copies of the stored pod positions; the pilot branches step these
                // outward to place extra pods.
                Vector2 op1 = mOptionPos_1;
                Vector2 op2 = mOptionPos_2;
                if (GetPilotClass() == ePilotClass.Grace)
                {
                    // Grace shows one pair from level 1 up, and each pod is turned by the other
                    // pod's rotation, negated.
                    if (runningGunLevel >= 1)
                    {
                        spriteBatch.Draw(Config.ShipOption.Textures[0], mOptionPos_1, null, Color.White, -MathHelper.ToRadians(mOptionRot_2), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);
                        spriteBatch.Draw(Config.ShipOption.Textures[0], mOptionPos_2, null, Color.White, -MathHelper.ToRadians(mOptionRot_1), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);
                    }
                }
                else if (GetPilotClass() == ePilotClass.Akane)
                {
                    spriteBatch.Draw(Config.AkaneShipOption.Textures[0], mOptionPos_1, null, Color.White, MathHelper.ToRadians(mOptionRot_1), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);
                    spriteBatch.Draw(Config.AkaneShipOption.Textures[0], mOptionPos_2, null, Color.White, MathHelper.ToRadians(mOptionRot_2), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);

                    // Akane draws the base pair plus one pair per level, each 16 px further out
                    // and 5 px lower, e.g. level 2 adds pods at (-16, +5) and (-32, +10) from the
                    // first option.
                    op1 = mOptionPos_1;
                    op2 = mOptionPos_2;
                    for (int i = 0; i < runningGunLevel; ++i)
                    {
                        op1.X -= 16.0f;
                        op1.Y += 5.0f;

                        op2.X += 16.0f;
                        op2.Y += 5.0f;

                        spriteBatch.Draw(Config.AkaneShipOption.Textures[0], op1, null, Color.White, MathHelper.ToRadians(mOptionRot_1), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);
                        spriteBatch.Draw(Config.AkaneShipOption.Textures[0], op2, null, Color.White, MathHelper.ToRadians(mOptionRot_2), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);
                    }
                }
                else if (GetPilotClass() == ePilotClass.Sacha)
                {
                    // The stored positions are reset to 64 px either side and 32 px below the
                    // ship, but op1 and op2 were copied before this, so the first pair drawn in
                    // this call uses the earlier stored values.
                    if (mbAltFireMode)
                    {
                        mOptionPos_1 = Position;
                        mOptionPos_1.X -= 64;
                        mOptionPos_1.Y += 32;

                        mOptionPos_2 = Position;
                        mOptionPos_2.X += 64;
                        mOptionPos_2.Y += 32;

                        // Each pass draws a pair, then places the next pair mirrored 64 px either
                        // side of the ship along AkaneBaseAngle plus (i + 1) times 18 degrees, so
                        // higher levels fan out in 18-degree steps.
                        for (int i = 0; i < runningGunLevel; ++i)
                        {
                            spriteBatch.Draw(Config.SachaShipOption.Textures[0], op1, null, Color.White, MathHelper.ToRadians(mOptionRot_1), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);
                            spriteBatch.Draw(Config.SachaShipOption.Textures[0], op2, null, Color.White, MathHelper.ToRadians(mOptionRot_2), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);

                            Vector2 dir = AngleToVector(AkaneBaseAngle + (i + 1) * (0.1f * MathHelper.Pi));
                            dir.Normalize();

                            op1 = Position;
                            op2 = Position;
                            op1 = op1 + dir * 64.0f;
                            op2 = op2 - dir * 64.0f;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < runningGunLevel; ++i)
                        {
                            spriteBatch.Draw(Config.SachaShipOption.Textures[0], op1, null, Color.White, MathHelper.ToRadians(mOptionRot_1), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);
                            spriteBatch.Draw(Config.SachaShipOption.Textures[0], op2, null, Color.White, MathHelper.ToRadians(mOptionRot_2), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);

                            Vector2 dir = AngleToVector(AkaneBaseAngle + (i + 1) * (0.1f * MathHelper.Pi));
                            dir.Normalize();

                            op1 = Position;
                            op2 = Position;
                            op1 = op1 + dir * 64.0f;
                            op2 = op2 - dir * 64.0f;
                        }
                    }
                    // Both Sacha fire modes also draw the two FixIt units at their own positions,
                    // sharing one angle.
                    spriteBatch.Draw(Config.FixIt.Textures[0], mFixItPos, null, Color.White, MathHelper.ToRadians(mrFixItAngle), new Vector2(21f), 1.0f, SpriteEffects.None, 0.0f);
                    spriteBatch.Draw(Config.FixIt.Textures[0], mFixItPos2, null, Color.White, MathHelper.ToRadians(mrFixItAngle), new Vector2(21f), 1.0f, SpriteEffects.None, 0.0f);
                }
                else if (GetPilotClass() == ePilotClass.Valeria)
                {
                    // Normal fire pins the pods to 64 px either side and 32 px below the ship,
                    // fixes their tilt at -5 and +5 degrees, and draws one more pair than the gun
                    // level.
                    if (!mbAltFireMode)
                    {
                        mOptionPos_1 = Position;
                        mOptionPos_1.X -= 64;
                        mOptionPos_1.Y += 32;

                        mOptionPos_2 = Position;
                        mOptionPos_2.X += 64;
                        mOptionPos_2.Y += 32;

                        mOptionRot_1 = -5.0f;
                        mOptionRot_2 = 5.0f;
                        // Pairs step 28 px outward and 20 px down, except after the third pair (i
                        // == 2), which moves the next pair to 28 px either side and 64 px above
                        // the ship. At level 3 the first three pairs march down and the fourth
                        // sits above.
                        for (int i = 0; i < runningGunLevel + 1; ++i)
                        {
                            // Adding mrFixItAngle makes the pods spin with the FixIt angle.
                            spriteBatch.Draw(Config.ValShipOption.Textures[0], op1, null, Color.White, MathHelper.ToRadians(mOptionRot_1 + mrFixItAngle), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);
                            spriteBatch.Draw(Config.ValShipOption.Textures[0], op2, null, Color.White, MathHelper.ToRadians(mOptionRot_2 + mrFixItAngle), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);

                            if (i == 2)
                            {
                                op1 = Position;
                                op2 = Position;

                                op1.Y -= 64;
                                op1.X -= 28;

                                op2.X += 28;
                                op2.Y -= 64;
                            }
                            else
                            {
                                op1.X -= 28;
                                op1.Y += 20;

                                op2.X += 28;
                                op2.Y += 20;
                            }
                        }
                    }
                    else
                    {
                        // Alt fire uses the same 18-degree radial fan as Sacha, with the stored
                        // rotations left unchanged.
                        for (int i = 0; i < runningGunLevel + 1; ++i)
                        {
                            spriteBatch.Draw(Config.ValShipOption.Textures[0], op1, null, Color.White, MathHelper.ToRadians(mOptionRot_1), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);
                            spriteBatch.Draw(Config.ValShipOption.Textures[0], op2, null, Color.White, MathHelper.ToRadians(mOptionRot_2), new Vector2(20), 1.0f, SpriteEffects.None, 0.0f);

                            Vector2 dir = AngleToVector(AkaneBaseAngle + (i + 1) * (0.1f * MathHelper.Pi));
                            dir.Normalize();

                            op1 = Position;
                            op2 = Position;
                            op1 = op1 + dir * 64.0f;
                            op2 = op2 - dir * 64.0f;
                        }
                    }
                }

                op2.X += 16.0f;
                // The hull is drawn after the pods so it covers them; mrShipFacing is in degrees,
                // with 0 pointing up and 180 pointing down as set by HandleShipFacing.
                Sprite.Draw(spriteBatch, Position, MathHelper.ToRadians(mrShipFacing), 0.0f);

                // The deflector shows only while invincible and drawn 0.1 larger than
                // mrShieldScale, so a zero scale still hides it.
                if (mrShieldScale > 0.0f && !mbDying && mInvincibilityTimer > 0.0f)
                {
                    spriteBatch.Draw(Config.Deflectors.Textures[0], Position, new Rectangle(0, 0, Config.Deflectors.Textures[0].Width, Config.Deflectors.Textures[0].Height), new Color((int)shieldColor.R, shieldColor.G, shieldColor.B, 150), mrShieldAngle, new Vector2(Config.Deflectors.Textures[0].Width / 2, Config.Deflectors.Textures[0].Height / 2), mrShieldScale + 0.1f, SpriteEffects.None, 0.0f);
                }
            }
            if (mbDeflectActive && !mbDying)
            {
                // The deflect effect reuses the deflector texture, with its own angle in degrees
                // and its own scale.
                spriteBatch.Draw(Config.Deflectors.Textures[0], Position, new Rectangle(0, 0, Config.Deflectors.Textures[0].Width, Config.Deflectors.Textures[0].Height), new Color((int)shieldColor.R, shieldColor.G, shieldColor.B, 150), MathHelper.ToRadians(mrDeflectAngle), new Vector2(Config.Deflectors.Textures[0].Width / 2, Config.Deflectors.Textures[0].Height / 2), mrDeflectScale, SpriteEffects.None, 0.0f);
            }

            if (mbDying)
            {
                // The explosion uses a fixed 512 by 512 region centred on (256, 256), faded by
                // mExploAlpha.
                spriteBatch.Draw(Config.mShipExplo.Textures[0], mExplosionPoint, new Rectangle(0, 0, 512, 512), new Color(255, 255, 255, (int)mExploAlpha), 0, new Vector2(256.0f, 256.0f), mrExploScale, SpriteEffects.None, 0.0f);
            }
        }


        /// <summary>
        /// Draws the hit-box glow with the hull's facing, and skips it while dying.
        /// </summary>
        public void DrawHitBox(SpriteBatch lBatch)
        {
            if (!mbDying)
            {
                mHitboxGlow.Draw(lBatch, Position, MathHelper.ToRadians(mrShipFacing), 0.0f);
            }
        }

        /// <summary>
        /// Draws the beam only in alt fire while alive, outside hyper mode, before level end and
        /// when facing allows firing. Each pass stacks another alpha-blended copy, and passes after
        /// the second widen by 12 px.
        /// </summary>
        public void DrawStripLaser(SpriteBatch lBatch, int lnPasses, byte lAlpha)
        {
            if ((!mbAltFireMode) || mbDying || mbHyperMode || LevelManager.mbLevelEndTriggered) return;
            if (!mbAllowedToFire) return;
            Color col = new Color(shieldColor.R, shieldColor.G, shieldColor.B, lAlpha);

            // The beam runs from the origin's Y up to mBeamTip, e.g. origin 600 and tip 100 give a
            // 500 px beam.
            int beamHeight = (Int32)mBeamOrigin.Y - mBeamTip;
            int beamWidth = mBeamHitBox.Width;
            int bw = beamWidth / 2;


            // The source strip is 64 px wide and as tall as the beam, so the texture is cut to the
            // beam's length and stretched to its width.
            mRect_LaserSrc.Height = beamHeight;
            mRect_LaserSrc.Width = 64;
            mRect_LaserSrc.X = 0;
            // Rage overrides the shield tint with a yellow beam while keeping the pass alpha.
            if (mrRageTimer > 0.0f)
            {
                col.R = 255;
                col.G = 255;
                col.B = 51;
            }

            // The bottom edge sits 64 px above the ship and the beam is centred on its X, so the
            // reused rectangle is reset on every call.
            mRect_LaserDest.X = (Int32)Position.X - bw;
            mRect_LaserDest.Y = (Int32)Position.Y - beamHeight - 64;
            mRect_LaserDest.Height = beamHeight;
            mRect_LaserDest.Width = beamWidth;

            for (int i = 0; i < lnPasses; ++i)
            {
                // Passes 0 and 1 share one rectangle; each later pass grows it by 6 px per side,
                // e.g. four passes give widths w, w, w+12 and w+24.
                if (i > 1)
                {
                    mRect_LaserDest.X -= 6;
                    mRect_LaserDest.Width += 12;
                }
                lBatch.Draw(Config.mAlphaLaser[0].Textures[0], mRect_LaserDest, mRect_LaserSrc, col);
            }
        }


        public void DrawNormalled(SpriteBatch spriteBatch)
        {
            if (!Asleep)
            {
            }
        }


        /// <summary>
        /// Sets the tint once: the shieldColSet latch turns later calls into no-ops. AI-controlled
        /// ships get white and human ships get cyan, both at alpha 128.
        /// </summary>
        public void SetShieldColor()
        {
            if (shieldColSet) return;
            if (AIControlled)
            {
                shieldColor.R = 255;
                shieldColor.G = 255;
                shieldColor.B = 255;
                shieldColor.A = 128;
                shieldColSet = true;
                return;
            }
            shieldColor.R = 0;
            shieldColor.G = 255;
            shieldColor.B = 255;
            shieldColor.A = 128;
            shieldColSet = true;
        }

        public float DegreesToRadians(float degrees)
        {
            // Multiplies by π/180, e.g. 90 gives about 1.5708, the same result as
            // MathHelper.ToRadians.
            float retVal = (float)degrees * (float)(Math.PI / 180);
            return retVal;
        }

        /// <summary>
        /// A ship whose death is triggered but which is not yet dying does not move at all. While
        /// dying or spawning, the caller's amount is used unchanged.
        /// </summary>
        public override void Move(Vector2 amount)
        {
            if (mbDeathTriggered && !mbDying) return;
            Single nrSpeed = 8.0f;
            Single reach = 0.0f;
            Single maxReach = 0.0f;
            reach = 0.0f;
            switch (GetPilotClass())
            {
                case ePilotClass.Grace:
                    nrSpeed = 10.0f;
                    reach += 2.8f;
                    maxReach += 2.0f;
                    break;
                case ePilotClass.Sacha:
                    nrSpeed = 5.0f;
                    reach = 2.0f;
                    maxReach += 2.0f;
                    break;
                case ePilotClass.Akane:
                    nrSpeed = 12.0f;
                    reach = 3.0f;
                    maxReach += 1.5f;
                    break;
                case ePilotClass.Valeria:
                    nrSpeed = 7.0f;
                    reach = 5.5f;
                    maxReach += 1.5f;
                    break;
            }
            nrSpeed = 7.0f;
            if (!mbDying && !mbSpawning)
            {
                if (GetPilotClass() == ePilotClass.Akane)
                {
                    // In alt fire the speed is replaced only once FramesForLaser reaches 10, and
                    // until then the caller's amount stands. Akane moves slower while holding fire
                    // (3.25 against 4) and at 9 in normal fire.
                    if (mbAltFireMode)
                    {
                        if (FramesForLaser >= 10)
                        {
                            if (mbFirePressed) amount = DesiredDirection * (Single)3.25f;
                            else amount = DesiredDirection * (Single)4.0f;
                        }
                    }
                    else
                    {
                        amount = DesiredDirection * (nrSpeed + 2.0f);
                    }
                }
                else if (GetPilotClass() == ePilotClass.Grace)
                {
                    if (mbAltFireMode)
                    {
                        if (FramesForLaser >= 10)
                        {
                            amount = DesiredDirection * (Single)4.0f;
                        }
                    }
                    else
                    {
                        amount = DesiredDirection * nrSpeed;
                    }
                }
                else if (GetPilotClass() == ePilotClass.Valeria)
                {
                    if (mbAltFireMode)
                    {
                        if (FramesForLaser >= 10)
                        {
                            amount = DesiredDirection * 4.0f;
                        }
                    }
                    else
                    {
                        // Valeria's normal speed is fixed at 5.5 and does not use nrSpeed.
                        amount = DesiredDirection * 5.5f;
                    }

                }
                else
                {
                    if (mbAltFireMode)
                    {
                        if (FramesForLaser >= 10)
                        {
                            amount = DesiredDirection * 3.5f;
                        }
                    }
                    else
                    {
                        amount = DesiredDirection * nrSpeed;
                    }
                }
            }
            // Speeds are per 60th of a second: with a 1/60 step the factor is 1, so Valeria moves
            // 5.5 px per frame. During a chrono blast the ship uses trueTimeStep instead of
            // timeStep.
            if (World.mbChronoBlastActive)
            {
                this.Position += amount * (Game1.trueTimeStep * 60);
            }
            else this.Position += amount * (Game1.timeStep * 60);

            // The laser-cancel bomb pushes the ship down 1 px per 60th of a second on top of
            // normal movement.
            if (mbLaserCancelBombActive)
            {
                this.Position.Y += (1 * 1) * (Game1.timeStep * 60);
            }
            return;
        }

        /// <summary>
        /// List.Remove makes this a no-op when the gun is not in the list.
        /// </summary>
        public void DeleteFrontGun(Frontgun frontgun)
        {
            frontGuns.Remove(frontgun);
        }

        /// <summary>
        /// The Asleep latch makes repeated calls do nothing. Death is reported only when health is
        /// gone, while firing, the bomb timer and front guns are stopped for any removal.
        /// </summary>
        public override void Remove()
        {
            if (Asleep) return;
            Asleep = true;

            if (Health <= 0)
            {
                Player.Players[(int)MyPlayerIndex].Inventory.NotifyPlayerDied();
                Player.Players[(int)MyPlayerIndex].NotifyPlayerDeath();
                Player.PlayerHasDied[(int)MyPlayerIndex] = true;
            }
            Perform(RecursiveShipFire.StopFire, EventArgs.Empty);
            bombTimer.Stop();
            frontGuns.Clear();
            Frontgun.RemoveForPlayer(MyPlayerIndex);
            // The index is queued for later pruning rather than removed from PlayerShips here, so
            // the list stays intact for any loop that is walking it.
            PruneIndexes.Add(PlayerShips.IndexOf(this));
        }
        
        /// <summary>
        /// No damage is applied during a boss or sub-boss intro, while either bomb slot is awake,
        /// while invincible, after level end, or once death is triggered. The caller's amount is
        /// replaced by a fixed hit size further down.
        /// </summary>
        public override void TakeDamage(float amount)
        {
            if (Game1.LevelSubBoss.mbBossActive && !Game1.LevelSubBoss.mbBossIntroDone) return;
            if (Game1.LevelBoss.mbBossActive && !Game1.LevelBoss.mbBossIntroDone) return;
            if (!Game1.mBomb.mbAsleep[0] || !Game1.mBomb.mbAsleep[1]) return;
			if (mInvincibilityTimer > 0.0f || LevelManager.mbLevelEndTriggered) return;
            if (mbDeathTriggered) return;
            // Demo mode never takes health: it spends a shield bomb when rage is full, hyper is
            // above 0 or energy blocks remain, and otherwise ends the session.
            if (Config.DemoMode)
            {
                if (ScoreManager.mrRageMeter[(int)MyPlayerIndex] >= 100.0f || ScoreManager.mnHyperLevel[(int)MyPlayerIndex] > 0)
                {
                    ToggleShieldBomb();
                    return;
                }
                if (ScoreManager.mnShieldBombEnergyBlocks[(int)MyPlayerIndex] > 0)
                {
                    ToggleShieldBomb();
                    return;
                }
				LevelManager.EndGameSession();
                return;
            }
            //bomb protection
            if (GameModeManager.mbAutoBomb && ScoreManager.mnShieldBombEnergyBlocks[(int)MyPlayerIndex] > 0)
            {
                ScoreManager.mrRageMeter[(int)MyPlayerIndex] = 0;
                ScoreManager.mnHyperLevel[(int)MyPlayerIndex] = 0;
                ToggleShieldBomb();
                return;
            }
            if (Config.StressTest) return;
            if (Config.DemoMode && Player.PlayerLives[(int)MyPlayerIndex] <= 1)
            {
                amount = 0.0f;
            }
            else
            {
                amount = 25.0f;
            }
            // Any hit past the guards wipes bombs and shield-bomb blocks, even when temporary
            // health absorbs it.
            Player.PlayerBombCount[(int)MyPlayerIndex] = 0;
            ScoreManager.mnShieldBombEnergyBlocks[(int)MyPlayerIndex] = 0;
            // Each hit costs 25: with 60 temporary health it drops to 35 and returns; with 20 it
            // drops to -5, so 5 overflows to the base damage and temporary health rests at 0.
            mrTempHealth -= amount;
            if (mrTempHealth > 0.0f) return;
            amount = -mrTempHealth;
            mrTempHealth = 0;

            // In boss attack mode one overflowing hit zeroes the health of every ship whose death
            // has not been triggered, and the toast timer is pushed to -5.
            if (GameModeManager.mbBossAttack)
            {
                Game1.mGameHud.mToastyTimer = -5.0f;
                for (int i = 0; i < Player.Players.Length; ++i)
                {
                    if (Player.Players[i].Ship != null && !Player.Players[i].Ship.mbDeathTriggered)
                        Player.Players[i].Ship.Health = 0.0f;
                }
            }



            //for death anime
            if ((Player.PlayerLives[(int)MyPlayerIndex] <= 0) && GameModeManager.mbCoopMode && !GameModeManager.mbBossAttack && !mbEjected)
            {
                // In co-op with no lives left, the ejected pilot spawns once; mbEjected keeps
                // later hits from spawning another.
                CashBonusManager.SpawnEjected((int)MyPlayerIndex, GetPilotClass(), Position);
                mbEjected = true;
            }



            // Max mode is cleared on every hit that overflows temporary health.
            ScoreManager.mbMaxMode[(int)MyPlayerIndex] = false;
            base.TakeDamage(amount);
        }

        public void DoInvincibleEffect()
        {
            // The alpha is floored at 128 and then raised by 1 per call, e.g. from 0 it becomes
            // 129.
            if (mInvincibilityAlpha < 128)
            {
                mInvincibilityAlpha = 128;
            }
            ++mInvincibilityAlpha;
        }


        public void HandleEnergies(float lrStep)
        {
            // Energies are clamped at zero before they feed the multiplier below.
            if (mrFlashEnergy < 0.0f)
            {
                mrFlashEnergy = 0.0f;
            }
            if (mrAggressionEnergy < 0.0f)
            {
                mrAggressionEnergy = 0.0f;
            }
            if(mbDefensiveMode)
            {
                // Defensive mode drains 100 per real second and switches itself off at zero, so a
                // full 500 lasts 5 seconds. Outside defensive mode the energy is capped at 500.
                mrDefenseEnergy -= 100 * Game1.trueTimeStep;
                if (mrDefenseEnergy <= 0.0f) mbDefensiveMode = false;
                mrChronoRotate += 2.5f * Game1.trueTimeStep;
            }
            else 
            {
                if (mrDefenseEnergy > 500.0f) mrDefenseEnergy = 500.0f;
                mrChronoRotate = 0.0f;
            }
            //heat code

            if (mrGunHeatCoolDown > 0.0f)
            {
                // The cooldown counts down in real seconds; once it runs out, heat falls by 1 per
                // call, not per second, and is floored at 0.
                mrGunHeatCoolDown -= Game1.trueTimeStep;
            }
            else
            {
                mrGunHeatCoolDown = 0;
                mrGunHeat--;
            }
            if (mrGunHeat < 0.0f) mrGunHeat = 0;
            if (mrLaserHeatCoolDown > 0.0f)
            {
                mrLaserHeatCoolDown -= Game1.trueTimeStep;
            }
            else
            {
                mrLaserHeatCoolDown = 0;
                mrLaserHeat--;
            }

            if (mrLaserHeat < 0.0f) mrLaserHeat = 0;
            //rank cooldown code
            if (mrRankCoolDown > 0.0f)
            {
                // Every 1.5 seconds the rank multiplier drops by 1, floored at 1.
                mrRankCoolDown -= Game1.trueTimeStep;
            }
            else
            {
                mrRankCoolDown = 1.5f; //rank speed for cooldown
                mnRankMultiplier--;
            }
            if (mnRankMultiplier < 1)
            {
                mnRankMultiplier = 1;
            }

            //chrono ticker
            mrChronoTicker += Game1.trueTimeStep;
            // With a threshold of one millisecond, any normal frame step passes, so this runs
            // almost every call.
            if (mrChronoTicker > 0.001f)
            {
                mrChronoTicker = 0.0f;
                // Random.Next excludes its upper bound, so each velocity component is in -100..99,
                // and the scale is in [1, 2).
                Vector2 move2 = new Vector2((Single)rnd.Next(-100, 100), (Single)rnd.Next(-100, 100));
                Vector2 emit1 = Position;
                Single sca = 1.0f + (Single)rnd.NextDouble();
                // With hyper collected, the blast spends one unit per emission and grants
                // kill-chain score each time, lasting across frames until the hyper runs out.
                if (mbChronoBlastActive && (ScoreManager.mHyperCollected[(int)MyPlayerIndex] > 0))
                {
                    Vector4 col = new Vector4((Single)shieldColor.R / 255.0f, (Single)shieldColor.G / 255.0f, (Single)shieldColor.B / 255.0f, 1);
                    ScoreManager.mHyperCollected[(int)MyPlayerIndex] -= 1.0f;
                    ScoreManager.GrantScore((int)MyPlayerIndex, ScoreManager.mnKillChainAmount[(int)MyPlayerIndex]);
                    Game1.PGParticleSystem.AddDirectionalExpandingParticle(emit1, move2, Config.mSmallGlow.Textures[0], false, true, sca, 1.0f, col, 0.0f, 2.0f, 0.1f, 0.0f);
                }
                else if (mbChronoBlastActive)
                {
                    // Without hyper, the blast fires once for double kill-chain score, red smoke
                    // and a ring, then switches itself off.
                    Vector4 col = new Vector4(1.0f, 0.1f, 0.1f, 1);
                    ScoreManager.GrantScore((int)MyPlayerIndex, ScoreManager.mnKillChainAmount[(int)MyPlayerIndex] * 2);
                    Game1.PGParticleSystem.AddDirectionalExpandingParticle(emit1, move2, Config.ParticleSmoke.Textures[0], false, true, sca, 1.0f, col, 0.0f, 2.0f, 0.1f, 0.0f);
                    ParticleObjManager.DoRing(Position, shieldColor.R, shieldColor.G, shieldColor.B);
                    mbChronoBlastActive = false;
                }
            }
            // The multiplier is rebuilt on each call: 1, plus 4 in hyper mode, plus a tenth-step
            // share of flash energy, truncated. Flash 50 of max 100 gives 6, or 10 in hyper.
            mnScoreMultiplier = 1;
            float plusMeter = 0;
            //Adds to score multiplier based on how much flash energy you have
            plusMeter = mrFlashEnergy / mrEnergyMax * 10;
            if (mbHyperMode)
            {
                mnScoreMultiplier += 4;
            }
            mnScoreMultiplier += (int)plusMeter;
            // Rank is halved with integer division and floored at 1, e.g. rank 5 gives 2 and rank
            // 1 gives 0, raised to 1.
            ScoreManager.mnMultiplier[(int)MyPlayerIndex] = mnRankMultiplier / 2;
            if (ScoreManager.mnMultiplier[(int)MyPlayerIndex] < 1) ScoreManager.mnMultiplier[(int)MyPlayerIndex] = 1;
        }

        /// <summary>
        /// Turns the hull 20 degrees per call toward 180 (down) or 0 (up), blocking fire while it
        /// turns, so a full flip takes 9 calls. Fire and the shot direction are restored only once
        /// the hull has reached the end angle.
        /// </summary>
        public void HandleShipFacing()
        {
            if (mbSouthFacing)
            {

                if (mrShipFacing < 180)
                {
                    mrShipFacing += 20.0f;
                    mbAllowedToFire = false;
                }
                else
                {
                    mbAllowedToFire = true;
                    mShotDirection = new Vector2(0.0f, 1.0f);
                }
            }
            else
            {
                if (mrShipFacing > 0)
                {
                    mrShipFacing -= 20.0f;
                    mbAllowedToFire = false;
                }
                else
                {
                    mbAllowedToFire = true;
                    mShotDirection = new Vector2(0.0f, -1.0f);
                }
            }
        }

        public void ActivateDarkShield()
        {
            // The shield starts only when the cooldown has run out, with its timer at the full
            // lifespan; the cooldown is not set here.
            if (mrFlashShieldCooldown <= 0)
            {
                mrFlashShieldTimer = mrFlashShieldLifeSpan;
                mbFlashShieldDeployed = true;
            }
        }
    }
}
