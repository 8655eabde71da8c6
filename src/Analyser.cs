/*
 * Keeps a 1280x720 integer grid, mScreen, where any value above zero marks a filled cell, and
 * copies that grid into the mBlank texture. FillRect marks cells inside a rectangle and
 * ClearTexInfo zeroes them all. UpdateTexture then turns each cell into one pixel: opaque green if
 * filled, transparent black if not. mBlank is not created in the constructor, so it must be
 * assigned before UpdateTexture or FillRect is called. The constructor also builds five 1280x720
 * render targets.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using System.Threading;

namespace Chronoblast
{
    /// <summary>
    /// Analyser keeps a screen-sized map of filled areas and can write it into a texture.
    /// </summary>
    public partial class Analyser
    {
        /// <summary>
        /// Reused buffer for UpdateTexture, laid out row by row, so cell (x, y) of mScreen maps to
        /// index y * 1280 + x.
        /// </summary>
        Color[] data;
        Color[] mColorBuffer;
        List<Vector2> maPix;
        GraphicsDevice mGraphics;

        Game1 mGame;
        Thread workerThread;
        int mnUpdates;
        /// <summary>
        /// Texture that mirrors the filled areas of mScreen.
        /// </summary>
        public Texture2D mBlank;
        /// <summary>
        /// This is our internal mirror of the texture, i think this saves calling getpixel as it loops
        /// </summary>
        public int[,] mScreen;
        public bool mbNoDraw;

        //need this in case UpdateTexture triggers before analysis is finished
        public bool TexGenComplete;
        bool mbExternalReset; //externals can ask the analyser to restart with new ship variables

        public RenderTarget2D mProjTarget;
        public RenderTarget2D mProjTargetCached;
        public RenderTarget2D mProjTargetLastFrame;
        public RenderTarget2D mRenderTargetA;
        public RenderTarget2D mRenderTargetB;
        RenderTarget2D activeRenderTarget;
        RenderTarget2D alternateRenderTarget;

        public Analyser(Game1 lGame, GraphicsDevice lGraphics)
        {
            mColorBuffer = new Color[1280 * 720];
            data = new Color[1280 * 720];
            // Indexed [x, y], with x in 0..1279 and y in 0..719.
            mScreen = new int[1280, 720];
            maPix =new List<Vector2>();
            TexGenComplete = true;
            mGraphics = lGraphics;
            mGame = lGame;
                                    //width height ; no pow of 2
            mProjTarget = new RenderTarget2D(mGraphics, 1280, 720, true, mGraphics.PresentationParameters.BackBufferFormat, mGraphics.PresentationParameters.DepthStencilFormat,1 , RenderTargetUsage.PreserveContents);
            // PreserveContents keeps this target's pixels when it is set on the device again. The
            // last-frame target below takes the default usage, so its contents may be discarded on
            // reuse.
            mProjTargetCached = new RenderTarget2D(mGraphics, 1280, 720, true, mGraphics.PresentationParameters.BackBufferFormat, mGraphics.PresentationParameters.DepthStencilFormat, 1, RenderTargetUsage.PreserveContents);
            mProjTargetLastFrame = new RenderTarget2D(mGraphics, 1280, 720, true, mGraphics.PresentationParameters.BackBufferFormat, mGraphics.PresentationParameters.DepthStencilFormat);
            

            mRenderTargetA = new RenderTarget2D(mGraphics, 1280, 720);
            mRenderTargetB = new RenderTarget2D(mGraphics, 1280, 720);
            // A starts as the active target and B as the alternate.
            activeRenderTarget = mRenderTargetA;
            alternateRenderTarget = mRenderTargetB;
        }

        

        public void ClearTexInfo()
        {
            // Zeroes every cell, so the next UpdateTexture writes every pixel transparent.
            for (int j = 0; j < 720; j++)
            {
                for (int i = 0; i < 1280; i++)
                {
                    mScreen[i, j] = 0;
                }
            }
        }
        public void Update()
        {
        }
        public void ExternalReset()
        {
            // Raises the reset request and restarts the update count from zero.
            mbExternalReset = true;
            mnUpdates = 0;
        }
        public void UpdateTexture()
        {
            // GetData and SetData copy whole arrays, so mBlank must be 1280x720 to match data.
            mBlank.GetData(data);

            for (int j = 0; j < 720; j++)
            {
                for (int i = 0; i < 1280; i++)
                {
                    if (mScreen[i, j] <= 0)
                    {
                        // Example: mScreen[5, 2] = 1 makes data[2 * 1280 + 5], which is
                        // data[2565], opaque green. A zero or negative cell gives transparent
                        // black.
                        data[j * 1280 + i] = new Color(0, 0, 0, 0);
                    }
                    if (mScreen[i,j] > 0)
                    {
                        data[j * 1280 + i] = new Color(0, 255, 0, 255);
                    }
                }
            }
            mBlank.SetData(data);
            // Clears mbNoDraw once the texture holds the current map.
            mbNoDraw = false;
        }

        public void FillRect(Rectangle lRect)
        {
            Color[] data = new Color[1280 * 720];
            mBlank.GetData(data);
            //bounds added to prevent exceptions
            for (int j = lRect.Y; j < lRect.Y + lRect.Height; j++)
            {
                // Only rows 1 to 719 and columns 1 to 539 are marked, and cells outside that range
                // are skipped instead of throwing. Example: X = 530 with Width = 20 marks columns
                // 530 to 539 only.
                if (j > 0 && j < 720)
                {
                    for (int i = lRect.X; i < lRect.X + lRect.Width; i++)
                    {
                        if (i > 0 && i < 540)
                        {
                            mScreen[i, j] = 1;
                        }
                    }
                }
            }
        }

        public void Draw(SpriteBatch lBatch)
        {
        }
        public void DrawOutPut(SpriteBatch lBatch)
        {
        }
    }
}
