/*
 * Swings the player ship's two variable guns toward positions chosen by the secondary-shot flag
 * and reports when a weapon switch may proceed. It also ends a hyper state: it lowers the hyper
 * rank boost, restores the normal sprite sheet, spawns burst effects, keeps the rank meter from
 * going below zero, and either kills or converts the projectiles on screen. The cancel-bomb flag
 * chosen for that last step is then cleared.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;
using Chronoblast;

namespace Chronoblast
{
    public partial class PlayerShip : Ship
    {
        /// <summary>
        /// Each call moves each gun angle at most 5 degrees, so a full swing takes many calls, and
        /// readiness is decided again on every call.
        /// </summary>
        public void HandleVariableGun()
        {
            bool bLeftReady = false;
            bool bRightReady = false;

            if (mbSecondaryShot)
            {
                // A gun counts as ready only on a call where it is already at or past its target,
                // so it is clamped rather than stepped. For example, going from -90 to -270 takes
                // 36 steps, and the left gun reports ready on the 37th call.
                if (mrLeftVariableGunAngle > -270.0f)
                    mrLeftVariableGunAngle -= 5.0f;
                else if (mrLeftVariableGunAngle <= -270.0f)
                {
                    mrLeftVariableGunAngle = -270.0f;
                    bLeftReady = true;
                }

                if (mrRightVariableGunAngle < 90.0f)
                    mrRightVariableGunAngle += 5.0f;
                else if (mrRightVariableGunAngle >= 90.0f)
                {
                    mrRightVariableGunAngle = 90.0f;
                    bRightReady = true;
                }
            }
            else
            {
                // With the secondary shot off, both guns head back to -90, the left one rising and
                // the right one falling.
                if (mrLeftVariableGunAngle < -90.0f)
                    mrLeftVariableGunAngle += 5.0f;
                else if (mrLeftVariableGunAngle >= -90.0f)
                {
                    bLeftReady = true;
                    mrLeftVariableGunAngle = -90.0f;
                }

                if (mrRightVariableGunAngle > -90.0f)
                    mrRightVariableGunAngle -= 5.0f;
                else if (mrRightVariableGunAngle <= -90.0f)
                {
                    bRightReady = true;
                    mrRightVariableGunAngle = -90.0f;
                }
            }

            // The switch flag is recomputed on every call, so it drops back to false as soon as
            // either gun starts moving again.
            if (bLeftReady && bRightReady)
                mbWeaponSwitchReady = true;
            else
                mbWeaponSwitchReady = false;
        }

        private void HyperOver()
        {
            GameModeManager.mnHYPER_RANK_BOOST--;
            Sprite.SetSpriteSheet(mOriginalSheet);
            NormPartObjManager.DoParticle(Config.ParticleShockWave_NONPREMUL, Position, Direction, World.mScrollSpeed, eEffectObjType.stasisbombBIG, 128);

            Vector2 waterVel;
            // Divides the shield color's byte channels by 255 to get the 0 to 1 range that Vector4
            // colors use, with alpha fixed at half.
            Vector4 waterColor = new Vector4((float)shieldColor.R / 255.0f, (float)shieldColor.G / 255.0f, (float)shieldColor.B / 255.0f, 0.5f);
            // Sets particle headings 10 degrees apart. Indices 0 to 35 make one full circle at
            // speed 200, 36 to 69 make a second ring at 400, and 70 to 104 wrap around again at
            // 800.
            for (int i = 0; i < 105; i++)
            {
                waterVel = AngleToVector(MathHelper.ToRadians((float)(i * 10)));
                if (i < 36)
                    waterVel *= 200.0f;
                else if (i >= 36 && i < 70)
                    waterVel *= 400.0f;
                else if (i >= 70)
                    waterVel *= 800.0f;

                Game1.PGParticleSystem.AddDirectionalExpandingParticle(Position, waterVel, Config.ParticleWaterFroth.Textures[0], false, false,
                    2.0f, 0.75f, waterColor, 0.1f, 3.0f, 0.25f, 0.0f);
            }

            if (ScoreManager.mnRankMeter < 0)
                ScoreManager.mnRankMeter = 0;

            for (int i = 0; i < ProjectileObjManager.ActiveProjectiles.Count; i++)
            {
                //cancel enemy bullets into powerups
                if (mbLaserCancelBombActive == true)
                {
                    ProjectileObjManager.ActiveProjectiles[i].Die();
                }
                else if (ProjectileObjManager.ActiveProjectiles[i].TaggedAsPlayer == false &&
                    ProjectileObjManager.ActiveProjectiles[i].ProjBehaviour != eProjectileBehaviour.CASH_RETURN)
                {
                    // The converted shot is stopped, drawn in full white with a doubled glow, and
                    // waits for activation. Its evil flags are cleared, and SetSpriteParams is
                    // then run so the new look applies.
                    ProjectileObjManager.ActiveProjectiles[i].ProjBehaviour = eProjectileBehaviour.CASH_RETURN;
                    ProjectileObjManager.ActiveProjectiles[i].mcRed = 255;
                    ProjectileObjManager.ActiveProjectiles[i].mcBlue = 255;
                    ProjectileObjManager.ActiveProjectiles[i].mcGreen = 255;
                    ProjectileObjManager.ActiveProjectiles[i].Velocity = 0.0f;
                    ProjectileObjManager.ActiveProjectiles[i].mbAwaitingActivation = true;
                    ProjectileObjManager.ActiveProjectiles[i].mbTurnEvil = false;
                    ProjectileObjManager.ActiveProjectiles[i].mbIsEvil = false;
                    ProjectileObjManager.ActiveProjectiles[i].mbDarkCore = false;
                    ProjectileObjManager.ActiveProjectiles[i].mbFullWhite = true;
                    ProjectileObjManager.ActiveProjectiles[i].mbForceGlow = true;
                    ProjectileObjManager.ActiveProjectiles[i].mrAdditiveGlowScale = 2.0f;
                    ProjectileObjManager.ActiveProjectiles[i].SetSpriteParams();
                }
            }
            // Clearing the flag here makes the kill-everything branch apply to only one hyper
            // ending.
            mbLaserCancelBombActive = false;
        }
    }
}
