/*
 * Shows a centred overlay graphic for game over or a boss warning, fades it out, and starts boss
 * music once a boss warning has faded. ShowOverLay picks the sprite sheet and, for the boss
 * warning, sets a 0.75 second hold, queues boss music, flags the background music to fade and
 * makes each present player ship invincible for that hold. Update counts the hold down, then
 * lowers alpha by 10 per call, and plays the queued boss music once alpha is 10 or less. Draw
 * renders only while alpha is above 10. All state is static and shared by every caller.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    public static partial class HUDOverlay
    {
        /// <summary>
        /// Drawing position, rebuilt from posX and posY by ShowOverLay and the static constructor.
        /// </summary>
        static Vector2 mScreenPos;

        public static float posX = (Config.ScreenWidth / 2);
        public static float posY = (Config.ScreenHeight / 2);
        public static float displayTimer = 0f;
        /// <summary>
        /// Overlay opacity from 0 to 255; Draw hides the overlay at 10 or below.
        /// </summary>
        public static byte mAlpha = 0x0;
        public static Sprite mSprite;
        /// <summary>
        /// Queued is set by a boss warning; triggered keeps the music from starting again until the
        /// next warning clears it.
        /// </summary>
        public static bool mbBossMusicTriggered = false;
        public static bool mbBossMusicQueued = false;

        public static void Update(GameTime gameTime)
        {

            if (displayTimer > 0)
            {
                displayTimer -= (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
            else
            {
                // Fade steps of 10: from 255 the values run 245, 235 ... 15, 5, so after 25 fading
                // updates alpha is 5 and the next update reaches the music branch.
                if (mAlpha > 0x0A)
                {
                    mAlpha -= 0xA;
                }
                else
                {
                    if (mbBossMusicQueued && !mbBossMusicTriggered)
                    {
                        mbBossMusicQueued = false;
                        mbBossMusicTriggered = true;
                        AudioManager.PlayBossMusic();
                    }
                }
            }



        }

        public static void ShowOverLay(eOverlay lContext)
        {
            posX = (Config.ScreenWidth / 2);
            posY = (Config.ScreenHeight / 2);

            if (lContext == eOverlay.gameover)
            {
                mSprite.SetSpriteSheet(Config.OVERLAYgameover);
            }
            if (lContext == eOverlay.bosswarning)
            {
                mbBossMusicQueued = true;
                mbBossMusicTriggered = false;
                AudioManager.mbFadeOutBGM = true;

                displayTimer = 0.75f;
                mSprite.SetSpriteSheet(Config.OVERLAYbosswarning);
                ScoreManager.mbBossSeqAnimTriggered = true;
                for (int i = 0; i < Player.Players.Length; i++)
                {
                    if (Player.Players[i].Ship != null)
                    {
                        Player.Players[i].Ship.SetInvincible(displayTimer);
                    }
                }
            }

            mScreenPos = new Vector2(posX, posY);
            // Each call raises alpha by only one, capped at 255, and it must pass 10 before Draw
            // shows anything.
            if (mAlpha < 0xFF)
                mAlpha++;

        }

        public static void Draw(SpriteBatch spriteBatch)
        {
            if (mAlpha <= 0x0A)
                return;

            mSprite.DrawWithAlpha(spriteBatch, mScreenPos, 0, 0x00, 0xff, 0xff, 0xff, mAlpha, 0x00);
        }

        static HUDOverlay()
        {            
            posX = (Config.ScreenWidth / 2);
            posY = (Config.ScreenHeight / 2);

            displayTimer = 0f;
            mAlpha = 0x0;
            mScreenPos = new Vector2(posX, posY);
            mSprite = new Sprite(Config.nulltexture);
            mbBossMusicTriggered = false;
            mbBossMusicQueued = false;
        }

    }
}
