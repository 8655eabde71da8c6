/*
 * Draws a vertically scrolling starfield from one pre-generated texture, shown only on level 3.
 * The constructor colours random pixels with the star colour once, and Draw stacks that texture
 * twice, offset by the world's scroll distance, so it wraps without a gap.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System;


namespace Chronoblast
{
    class Starfield
    {
        private Texture2D texture;
        private float speed;
        private static Random random = new Random();

        public Starfield(GraphicsDevice graphicsDevice, int width, int height, float density, float speed, Color color)
        {
            this.speed = speed;
            
            // Pack starfield into texture, instead of doing lots of 1x1 pixels.
            texture = new Texture2D(graphicsDevice, width, height, true, SurfaceFormat.Color);
            int numPixels = width * height;
            
            Color[] colorData = new Color[numPixels];
            // Pixels not picked as stars keep whatever this read returns.
            texture.GetData<Color>(colorData);
            
            for (int i = 0; i < numPixels; i++)
            {
                // density is the chance for each pixel, so 0.01 on a 320 by 240 texture gives
                // about 768 stars.
                if (random.NextDouble() < density)
                    colorData[i] = color;
            }
            
            texture.SetData<Color>(colorData);
        }
        public bool LevelHasStarfield(int lnLevel)
        {
            if (Config.CurrentLevel == 3)
                return true;

            return false;
        }

        public void Draw(SpriteBatch spriteBatch, GameTime gameTime, int width, int height, float lrScale)
        {
            if (!LevelHasStarfield(Config.CurrentLevel))
                return;

            // Scale is truncated to an integer for the tile size; example: height 240 and scale 2
            // give a 480 tall tile, and a scroll of 100 draws tiles at y 100 and y -380, covering
            // -380 to 580.
            int scroll = (int)(World.mTotalDistanceScrolled * (speed * lrScale) * 75) % (height * (int)lrScale);
            spriteBatch.Draw(
                texture,
                new Rectangle(0, scroll, width * (int)lrScale, height * (int)lrScale),
                Color.White);
            spriteBatch.Draw(
                texture,
                new Rectangle(0, scroll - height * (int)lrScale, width * (int)lrScale, height * (int)lrScale),
                Color.White);

        }
    }
}
