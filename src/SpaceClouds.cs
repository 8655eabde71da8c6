/*
 * Builds a list of cloud layer settings for a level, plus a small random noise texture. The
 * constructor makes a 16x16 noise map, throws if the scroll speed is below 1, and then lets
 * DoSnafClouds add layers for level 1 or level 2. Draw walks the layer list in order and passes
 * each layer's values to DrawCloudLayer. DrawCloudLayer scales the layer and derives a rotation
 * from the world's scrolled distance and a local distance shared by every layer. While the game is
 * not paused, that local distance grows on each layer call, so three layers advance it by 0.15 per
 * Draw.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    /// <summary>
    /// Cloud layers for the game's scrolling backgrounds.
    /// It uses a static noise texture which is created on construction.
    /// </summary>
    partial class SpaceClouds
    {
        /// <summary>
        /// Shared by all layers. It starts at zero and only grows, inside DrawCloudLayer.
        /// </summary>
        float mrLocalDistance;
        float mSpeed;
        Game1 mGame;
        Texture2D mStaticMap;
        
        public float mrCloudSpeed = 0.0083333333333f;

        /// <summary>
        /// One cloud layer. A struct, so each Add keeps its own copy of the values.
        /// </summary>
        public struct CloudLayer
        {
            public float mrAnimSpeed;
            public Color mCol;
            public float mrScale;
            public float mrDensity;
        }

        List<CloudLayer> maClouds;

        public SpaceClouds(Game1 lGame, float lSpeed, int lnLevel)
        {
            mSpeed = lSpeed;
            mGame = lGame;
            // The noise texture is built before the speed check, so it is created even when the
            // constructor then throws.
            mStaticMap = CreateStaticMap(16);
            mrLocalDistance = 0;

            // Example: a speed of 0.5 throws here, before any layers are added.
            if (lSpeed < 1)
            {
                throw (new System.Exception("Scrolling <1 pixel/frame will cause horribleness until Draw() is int based!"));
            }
            maClouds = new List<CloudLayer>();
            // Only levels 1 and 2 add layers. Any other level leaves maClouds empty, so Draw does
            // nothing.
            DoSnafClouds(lnLevel);
        }

        void DoDemoDeepSpaceClouds()
        {
            CloudLayer lCLoud = new CloudLayer();
            lCLoud.mrAnimSpeed = 0.29f;
            lCLoud.mCol = new Color(0.4f, 0.1f, 1.0f, 1.0f);
            lCLoud.mrScale = 0.1f;
            lCLoud.mrDensity = 1.05f;
            maClouds.Add(lCLoud);

            // Reusing the same struct is fine here: Add stored a copy, so changing these fields
            // does not alter the layer already in the list.
            lCLoud.mrAnimSpeed = 0.6f;
            lCLoud.mrScale = 0.1f;
            lCLoud.mrDensity = 1.05f;
            lCLoud.mCol = new Color(0.7f, 0.3f, 1.0f, 1.0f);
            maClouds.Add(lCLoud);

            lCLoud.mrAnimSpeed = 0.8f;
            lCLoud.mrScale = 0.15f;
            lCLoud.mrDensity = 0.85f;
            lCLoud.mCol = new Color(0.75f, 0.3f, 0.3f, 1.0f);
            maClouds.Add(lCLoud);
        }
        void DoCheapClouds(int lnLevel)
        {
            CloudLayer lCLoud = new CloudLayer();
            lCLoud.mrAnimSpeed = 0.29f;
            // Each channel is |sin(level + k)|, which always lies in 0..1. Example: level 0 gives
            // about 0.841 red, 0.909 green and 0.141 blue.
            float Red = (float)Math.Abs(Math.Sin(lnLevel + 1));
            float Green = (float)Math.Abs(Math.Sin(lnLevel + 2));
            float Blue = (float)Math.Abs(Math.Sin(lnLevel + 3));
            lCLoud.mCol = new Color(Red, Green, Blue, 1.0f);
            lCLoud.mrScale = 0.1f;
            lCLoud.mrDensity = 1.05f;
            maClouds.Add(lCLoud);
        }
        void DoSnafClouds(int lnLevel)
        {
            CloudLayer lCLoud = new CloudLayer();
            if (lnLevel == 1)
            {
                lCLoud.mrAnimSpeed = 0.29f;
                lCLoud.mCol = new Color(0.9f, 0.9f, 0.9f, 0.6f);
                lCLoud.mrScale = 0.1f;
                lCLoud.mrDensity = 1.05f;
                maClouds.Add(lCLoud);

                lCLoud.mrAnimSpeed = 0.6f;
                lCLoud.mrScale = 0.1f;
                lCLoud.mrDensity = 1.05f;
                lCLoud.mCol = new Color(0.5f, 0.5f, 0.5f, 0.6f);
                maClouds.Add(lCLoud);

                lCLoud.mrAnimSpeed = 0.8f;
                lCLoud.mrScale = 0.15f;
                lCLoud.mrDensity = 0.85f;
                lCLoud.mCol = new Color(0.2f, 0.02f, 0.2f, 0.6f);
                maClouds.Add(lCLoud);
            }
            if (lnLevel == 2)
            {
                // A fresh struct clears any values left over, before level 2 fills its three
                // layers.
                lCLoud = new CloudLayer();
                lCLoud.mrAnimSpeed = 0.3f;
                lCLoud.mCol = new Color(0.1f, 0.1f, 0.6f, 1.0f);
                lCLoud.mrScale = 0.01f;
                lCLoud.mrDensity = 2f;
                maClouds.Add(lCLoud);

                lCLoud.mrAnimSpeed = 0.4f;
                lCLoud.mrScale = 0.1f;
                lCLoud.mrDensity = 2f;
                lCLoud.mCol = new Color(0.1f, 0.4f, 0.6f, 1.0f);
                maClouds.Add(lCLoud);

                lCLoud.mrAnimSpeed = 0.5f;
                lCLoud.mrScale = 0.25f;
                lCLoud.mrDensity = 1.0f;
                lCLoud.mCol = new Color(0.1f, 0.6f, 0.6f, 1.0f);
                maClouds.Add(lCLoud);

                // Level 2 replaces the speed given to the constructor with 1.
                mSpeed = 1f;
            }
        }
        /// <summary>
        /// Sets the same three layers as level 2 and also forces the speed to 1.
        /// </summary>
        void DoSky()
        {
            CloudLayer lCLoud = new CloudLayer();
            lCLoud.mrAnimSpeed = 0.3f;
            lCLoud.mCol = new Color(0.1f, 0.1f, 1f, 1.0f);
            lCLoud.mrScale = 0.01f;
            lCLoud.mrDensity = 2f;
            maClouds.Add(lCLoud);

            lCLoud.mrAnimSpeed = 0.4f;
            lCLoud.mrScale = 0.1f;
            lCLoud.mrDensity = 2f;
            lCLoud.mCol = new Color(0.1f, 0.4f, 1.0f, 1.0f);
            maClouds.Add(lCLoud);

            lCLoud.mrAnimSpeed = 0.5f;
            lCLoud.mrScale = 0.25f;
            lCLoud.mrDensity = 1.0f;
            lCLoud.mCol = new Color(0.1f, 0.6f, 0.6f, 1.0f);
            maClouds.Add(lCLoud);

            mSpeed = 1f;
        }
        /// <summary>
        /// Matches DoSky except for the last layer's colour, a brighter cyan.
        /// </summary>
        void DoDemoWater()
        {
            CloudLayer lCLoud = new CloudLayer();
            lCLoud.mrAnimSpeed = 0.3f;
            lCLoud.mCol = new Color(0.1f, 0.1f, 1f, 1.0f);
            lCLoud.mrScale = 0.01f;
            lCLoud.mrDensity = 2f;
            maClouds.Add(lCLoud);

            lCLoud.mrAnimSpeed = 0.4f;
            lCLoud.mrScale = 0.1f;
            lCLoud.mrDensity = 2f;
            lCLoud.mCol = new Color(0.1f, 0.4f, 1.0f, 1.0f);
            maClouds.Add(lCLoud);

            lCLoud.mrAnimSpeed = 0.5f;
            lCLoud.mrScale = 0.25f;
            lCLoud.mrDensity = 1.0f;
            lCLoud.mCol = new Color(0.1f, 1f, 1.0f, 1.0f);
            maClouds.Add(lCLoud);

            mSpeed = 1f;
        }
        Texture2D CreateStaticMap(int resolution)
        {
            Random rnd = new Random();
            Color[] cols = new Color[resolution * resolution];
            for (int i = 0; i < resolution; i++)
            {
                for (int j = 0; j < resolution; j++)
                {
                    // Index i + j * resolution makes i the column. Each texel gets a random red in
                    // 0..0.999 in steps of 0.001, zero green and blue, and full alpha.
                    cols[i + j * resolution] = new Color(new Vector3(rnd.Next(1000) / 1000f, 0, 0));
                }
            }
            // The texture has mipmaps and is created on the game's own graphics device.
            Texture2D txt = new Texture2D(mGame.graphics.GraphicsDevice, resolution, resolution, true, SurfaceFormat.Color);
            txt.SetData(cols);
            return txt;
        }

        void DrawCloudLayer(float lrAnimSpeed, Color lCol, float lrScale, float lrDensity, GameTime gameTime)
        {
            // Layer scales are cut tenfold here, so 0.1 becomes 0.01.
            lrScale *= 0.1f;

            // Example: a scrolled distance of 800 with scale 0.01 gives -(800 / 8) * 0.01 = -1.
            float lrRotation = -(World.mBGDistanceScrolled / 8.0f) * lrScale;

            if (World.mbPaused == false)
            {
                // The step is per call, not per frame, so the amount added each Draw depends on
                // the number of layers.
                mrLocalDistance += 0.05f;
            }

            // Example: a local distance of 2 with scale 0.01 lowers the rotation by a further
            // 0.02.
            lrRotation -= (mrLocalDistance * (lrScale));
        }

        public void Draw(GameTime gameTime)
        {
            for (int i = 0; i < maClouds.Count; i++)
            {
                // Passes each layer's values in list order. The struct is read by value, so the
                // stored layers are never changed.
                DrawCloudLayer(maClouds[i].mrAnimSpeed, maClouds[i].mCol, maClouds[i].mrScale, maClouds[i].mrDensity, gameTime);
            }
        }
    }
}
