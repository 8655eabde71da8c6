/*
 * Scrolls a credits roll up the screen, then fades out a closing image and returns to the main
 * menu. StartCredits places the roll below the visible area and must run before Update and Draw.
 * Update moves the roll up by half a pixel per call until it passes a fixed height, then lowers
 * fadeAlpha. Draw stacks four header images, then the text lines, then the closing image, all
 * offset from mPosition.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;

namespace Chronoblast
{
    public partial class Credits
    {
        /// <summary>
        /// Top-left corner of the whole roll; Draw works on a copy, so only Update and StartCredits
        /// move it.
        /// </summary>
        Vector2 mPosition;

        Game1 mGame = null;

        bool mbFade = false;

        public float fadeTimer = 0.0f;

        /// <summary>
        /// Draw renders each entry as one 32-pixel row in array order, and empty strings give blank
        /// rows.
        /// </summary>
        public String[] mCredits = { 
            "",
"Chronoblast",
"Presented by ixmelio",
"www.ixmelio.com",
"",
"Music",
"Neon-Stormcell",
"Owen Marsh",
"Peter Lark",
"Peter Ashby",
"",
"Voice Acting",
"Lena Whitfield",
"",
"Sincere thanks to",
"The Family",
"----------",
"Rachel Dunmore",
"Henry Hale",
"Gordon Hale",
"Mabel Hale",
"Doreen Fenwick",
"Clara Hale",
"Ruth Hale",
"Simon Hale",
"Irene Hale",
"Fiona Fenwick",
"Wilfred Fenwick",
"Agnes Thorpe",
"Dylan Crane",
"Rupert Vance",
"Nigel Pryce",
"",
"The Wise",
"--------",
"Colin Brandt",
"Derek Holt",
"Frank Doyle",
"Martin Quill",
"",
"Thanks to",
"---------",
"CAVE Software (SDOJ EU Plz)",
"shmups.system11.org",
"Tricktale Games",
"Flump Studios",
"Retro Pixel Journal",
"",
"Button Icons provided by",
"Vextor",
"",
"Some SFX sourced from freesfx.com",
"",
"Thank you for playing!",
"We hope it didn't suck!",
"",
"Please continue to support indies",
"and empower the little guys.",
"",
"If you liked Chronoblast, buy the",
"games that inspired it and keep",
"our scene alive.",
"",
"Inspiration:",
"Cave Software:",
"DoDonPachi",
"DoDonPachi Daifukkatsu",
"DoDonPachi DaiOuJou",
"Mushihimesama Futari",
"Ketsui",
"",
"Bitmap Brothers:",
"Xenon 2"

        };

        public float fadeAlpha = 1.0f;

        public Credits(Game1 lGame)
        {
            mGame = lGame;
        }

        public void Update()
        {
            // From StartCredits' Y of 760, reaching -3250 takes (760 + 3250) / 0.5 = 8020 calls.
            // Until then fadeAlpha is held at 1.0.
            if (mPosition.Y > -3250)
            {
                mbFade = false;
                mPosition.Y -= 0.5f;
                fadeAlpha = 1.0f;
            }
            else
            {
                mbFade = true;
            }

            if (mbFade)
            {
                // A fade from 1.0 to below 0.05 at 0.001 per call takes about 950 calls.
                fadeAlpha -= 0.001f;
                if (fadeAlpha < 0.05f)
                {
                    // Once alpha is below 0.05, this is called again on every Update for as long
                    // as Update keeps running.
                    Game1.SetGameStateFromStaticClass(eGameState.MainMenu);
                }
            }
        }

        public void StartCredits()
        {
            mbFade = false;
            fadeAlpha = 1.0f;
            mPosition.Y = 760.0f;
            mPosition.X = Config.VertBorderWidth + 10;
        }

        public void Draw(SpriteBatch lBatch, SpriteFont lFont)
        {
            Vector2 temp = mPosition;
            lBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            lBatch.Draw(Config.CREDITS_Seldador.Textures[0], temp, Color.White);
            // Every header step uses the height of the closing image's texture plus a gap, not the
            // height of the image just drawn.
            temp.Y += Config.CREDITS_Babies.Textures[0].Height + 20;
            lBatch.Draw(Config.CREDITS_Lorveza.Textures[0], temp, Color.White);
            temp.Y += Config.CREDITS_Babies.Textures[0].Height + 20;
            lBatch.Draw(Config.CREDITS_Ben.Textures[0], temp, Color.White);
            temp.Y += Config.CREDITS_Babies.Textures[0].Height + 20;
            lBatch.Draw(Config.CREDITS_Tim.Textures[0], temp, Color.White);
            temp.Y += Config.CREDITS_Babies.Textures[0].Height + 62;
            for (int iC = 0; iC < mCredits.Length; ++iC)
            {
                lBatch.DrawString(lFont, mCredits[iC], temp, Color.White);
                temp.Y += 32;
            }
            temp.Y += 120;
            // Only the closing image uses fadeAlpha, so the text above it stays fully opaque
            // during the fade.
            lBatch.Draw(Config.CREDITS_Babies.Textures[0], temp, new Color(1.0f,1.0f,1.0f,fadeAlpha));
            lBatch.End();

        }
    }
}
