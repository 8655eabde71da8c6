/*
 * Draws a three-layer, vertically scrolling parallax background for the current level and
 * publishes per-frame scroll figures to World. The constructor stores the layer speed and loads
 * textures into three static arrays shared by every instance. GetBGimg maps Config.CurrentLevel to
 * an array slot. Draw reads World's scroll distance and horizontal offset, draws the back and
 * middle layers, updates World's scroll fields, then draws the front layer.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    class BackgroundImage
    {
        float speed;
        /// <summary>
        /// Static, so every BackgroundImage shares these slots and each construction reloads them;
        /// the slot order matches the index GetBGimg returns.
        /// </summary>
        static Texture2D[] texture = new Texture2D[3];
        static Texture2D[] texLayer2 = new Texture2D[3];
        static Texture2D[] texLayer3 = new Texture2D[3];

        public BackgroundImage(GraphicsDevice graphicsDevice, ContentManager content, float speed)
        {
            this.speed = speed;
            
            // LoadAssets replaces these blank screen-sized textures right afterwards, since it
            // assigns all three texture slots.
            for (int ln = 0; ln < texture.Length; ln++)
            {
                texture[ln] = new Texture2D(graphicsDevice, Config.ScreenWidth, Config.ScreenHeight);
            }
           
            LoadAssets(content);
        }

        public void LoadAssets(ContentManager content)
        {
            //Level 1
            texture[0] = content.Load<Texture2D>(@"Graphics\BackgroundArt\training\layer2");

            //Level 2
            texture[1] = content.Load<Texture2D>(@"Graphics\BackgroundArt\cliffset\layer2");

            //Prototype
            texture[2] = content.Load<Texture2D>(@"Graphics\BackgroundArt\sealevel\sea");


            //Level 1
            texLayer2[0] = content.Load<Texture2D>(@"Graphics\BackgroundArt\training\layer2");

            //Level 2
            texLayer2[1] = content.Load<Texture2D>(@"Graphics\BackgroundArt\cliffset\layer2");

            //Prototype
            texLayer2[2] = content.Load<Texture2D>(@"Graphics\BackgroundArt\sealevel\sea");

            //Level 1
            texLayer3[0] = content.Load<Texture2D>(@"Graphics\BackgroundArt\cliffset\layer1");

            //Level 2
            texLayer3[1] = content.Load<Texture2D>(@"Graphics\BackgroundArt\sealevel\sea");

            //Prototype
            texLayer3[2] = content.Load<Texture2D>(@"Graphics\BackgroundArt\cliffset\layer1");

        }

        /// <summary>
        /// Level 1 maps to slot 0 and level 2 to slot 1; any other value, including 0 or 3, falls
        /// back to slot 0, so this never returns slot 2.
        /// </summary>
        public int GetBGimg(int lnLevel)
        {
            if (lnLevel == 1)
            {
                return 0;
            }
            else if (lnLevel == 2)
            {
                return 1;
            }
            else
            {
                return 0;
            }
              
        }


        public void Draw(SpriteBatch spriteBatch, GameTime gameTime, int width, int height, SpaceClouds lClouds)
        {

            // The layers move vertically at speed/4, speed/2 and full speed, and horizontally at
            // x/4, x/2 and x, which gives the parallax depth.
            float scroll = World.mBGDistanceScrolled / 10.0f;
            float x = World.mrHorizontalOffset;
            bool bDelayCloudsLayer = false;



            //Draw background layers first as it is further back

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // For a non-negative scroll, the modulo keeps the offset below height, and the second
            // copy drawn at newY - height fills the gap above so the tile wraps. Example: scroll
            // 500, speed 2 and height 720 give 250 here, so the copies sit at 250 and -470.
            int newY = ((int)((float)scroll * ((float)speed / 4.0f))) % height;
            int newX = (int)x / 4;
            spriteBatch.Draw(texture[GetBGimg(Config.CurrentLevel)], new Rectangle(newX, newY, width, height), Color.Blue);
            spriteBatch.Draw(texture[GetBGimg(Config.CurrentLevel)], new Rectangle(newX, newY - height, width, height), Color.Blue);


            newY = ((int)((float)scroll * ((float)speed / 2.0f))) % height;
            newX = (int)x / 2;
            spriteBatch.Draw(texLayer2[GetBGimg(Config.CurrentLevel)], new Rectangle(newX, newY, width, height), Color.White);
            spriteBatch.Draw(texLayer2[GetBGimg(Config.CurrentLevel)], new Rectangle(newX, newY - height, width, height), Color.White);


            spriteBatch.End();

            // Seeds the last distance whenever it is zero or less, such as on the first frame, so
            // the difference below starts at zero instead of the whole distance.
            if (World.mrLastScrollDist <= 0)
            {
                World.mrLastScrollDist = ((int)((float)scroll * ((float)speed)));
            }

            // Frame-to-frame change in the full-speed layer's offset, taken before its modulo, for
            // other code that reads World; it updates once per Draw call.
            World.mrLastScrollDifference = ((int)((float)scroll * ((float)speed))) - World.mrLastScrollDist;
            World.mrLastScrollDist = ((int)((float)scroll * ((float)speed)));
            World.mrGroundSpeed = speed;

            if (bDelayCloudsLayer == false)
            {

                //Draw foreground layer last in order to appear infront of other layers.
                spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
                newY = ((int)((float)scroll * ((float)speed))) % height;
                newX = (int)x;
                spriteBatch.Draw(texLayer3[GetBGimg(Config.CurrentLevel)], new Rectangle(newX, newY, width, height), Color.White);
                spriteBatch.Draw(texLayer3[GetBGimg(Config.CurrentLevel)], new Rectangle(newX, newY - height, width, height), Color.White);
                spriteBatch.End();
            }
        }
    }
}
