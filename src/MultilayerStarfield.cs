/*
 * Stacks several Starfield layers, each at half the speed and half the colour of the layer before,
 * and draws the farthest layer first. With speed 4, white and three layers, the layers move at 4,
 * 2 and 1, with colour values 255, 127 and 63.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;

namespace Chronoblast
{
    class MultilayerStarfield
    {
        private float backgroundFade;
        private Starfield[] starfields;

        public MultilayerStarfield(GraphicsDevice graphicsDevice, int width, int height, float density, float speed, Color color, int layerCount)
        {
            backgroundFade = 0.5f;
            starfields = new Starfield[layerCount];
            for (int i = 0; i < layerCount; i++)
            {
                starfields[i] = new Starfield(graphicsDevice, width, height, density, speed, color);
                speed *= backgroundFade;
                color = new Color(
                    (byte)(color.R * backgroundFade),
                    (byte)(color.G * backgroundFade),
                    (byte)(color.B * backgroundFade));
            }
        }

        public void Draw(
            SpriteBatch spriteBatch,
            GameTime gameTime,
            int width,
            int height,
            float lrScale)
        {
            // Draws from the last, dimmest layer down to layer 0, so the brightest and fastest
            // layer ends up on top.
            for (int i = starfields.Length - 1; i >= 0; --i)
                starfields[i].Draw(spriteBatch, gameTime, width, height, lrScale);
        }
    }
}
