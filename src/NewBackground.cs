/*
 * Draws the scrolling backdrop for the current level and keeps the layer tile positions that it
 * resets and wraps. Reset must run before Draw: it sets the tile height to 720, which
 * ResetPositions and SetMidLayer use to stack tiles upward, and until then Draw returns without
 * drawing. Draw recomputes two far tiles from World.mBGDistanceScrolled. CheckBackgroundPositions
 * moves tiles that have passed the bottom back above the stack.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Chronoblast;

namespace Chronoblast
{
    public partial class NewBackground
    {
        /// <summary>
        /// Tile positions per layer: four each for far, mid and front, and three for each of the
        /// other strips.
        /// </summary>
        Vector2[] mPosFar, mPosMid, mPosFront, mLantern_Layer_Pos, mMIDDLE_LAYER_POS, mBossLoopPositions;
        Vector2 mrEarthPos;
        Color lDrawColor;

        private float mHeight;
        public Texture2D lanterns;
        public Texture2D lantern_glow;
        public bool[] mbLanternFlip;
        public Texture2D[] mLevelTextures;
        public Texture2D mCityFar;
        private ContentManager mContentManager;

        /// <summary>
        /// Tint used by Draw, opaque white by default.
        /// </summary>
        public Vector4 mDrawColor;
        public eLayerInstruction[] mLayerInstructions;
        public float[] mrLayerAlphas;
        private bool mbEarthOffBottomOfScreen;
        private Game1 mGame;

        public NewBackground(GraphicsDevice graphicsDevice, ContentManager content, Game1 lGame)
        {
            mPosFar = new Vector2[4];
            mPosMid = new Vector2[4];
            mPosFront = new Vector2[4];
            mLantern_Layer_Pos = new Vector2[3];
            mbLanternFlip = new bool[3];
            mMIDDLE_LAYER_POS = new Vector2[3];
            mBossLoopPositions = new Vector2[3];
            mDrawColor = new Vector4(1f, 1f, 1f, 1f);
            mLayerInstructions = new eLayerInstruction[3];
            mrLayerAlphas = new float[3];
            mrEarthPos = new Vector2(366f, -548f);
            mLevelTextures = new Texture2D[5];
            lDrawColor = new Color(255, 255, 255, 20);
            mContentManager = content;
            mGame = lGame;
        }

        public void SetLayerAction(eLayerName lLayer, eLayerInstruction lInstruction)
        {
            // The eLayerName value serves directly as the index into the three-entry instruction
            // array.
            int localarrayindex = (int)lLayer;
            mLayerInstructions[localarrayindex] = lInstruction;
        }

        public void LoadContent(ContentManager content)
        {
            // The load order fixes which level each texture belongs to: Draw maps level 1 to index
            // 0 through level 5 to index 4.
            mLevelTextures[0] = content.Load<Texture2D>("LEVEL_SpaceStation");

            mLevelTextures[1] = content.Load<Texture2D>("LEVEL_DeathStar");

            mLevelTextures[2] = content.Load<Texture2D>("LEVEL_Space");

            mLevelTextures[3] = content.Load<Texture2D>("LEVEL_Water");

            mLevelTextures[4] = content.Load<Texture2D>("LEVEL_City");

            lanterns = content.Load<Texture2D>("LEVEL_lantern_placeholder");
            lantern_glow = content.Load<Texture2D>("LEVEL_lanterns_additive");
            mCityFar = content.Load<Texture2D>("LEVEL_far0");
        }

        public void Reset()
        {
            // Height is set first because ResetPositions and SetMidLayer stack the tiles by it.
            mHeight = 720f;
            for (int i = 0; i < mrLayerAlphas.Length; i++)
            {
                mrLayerAlphas[i] = 1;
                mLayerInstructions[i] = eLayerInstruction.FadeIn;
            }
            LoadAssets(mContentManager);
            ResetPositions();            
            SetMidLayer();
        }

        public void LoadAssets(ContentManager content)
        {
        }

        public void ResetBossTimer()
        {
            mrEarthPos = new Vector2(366f, -548f);
            mbEarthOffBottomOfScreen = false;
        }

        public void ResetPositions()
        {
            // Tiles stack upward from the top: with height 720 their Y values are 0, -720, -1440
            // and -2160.
            mPosFar[0] = new Vector2(0f, 0f);
            for (int i = 1; i < 4; i++)
            {
                mPosFar[i].X = 0f;
                mPosFar[i].Y = mPosFar[i - 1].Y - mHeight;
            }
            mPosMid[0] = new Vector2(0f, 0f);
            for (int j = 1; j < 4; j++)
            {
                mPosMid[j].X = 0f;
                mPosMid[j].Y = mPosMid[j - 1].Y - mHeight;
            }
            mPosFront[0] = new Vector2(0f, 0f);
            for (int k = 1; k < 4; k++)
            {
                mPosFront[k].X = 0f;
                mPosFront[k].Y = mPosFront[k - 1].Y - mHeight;
            }
            ResetBossTimer();
        }

        public void CheckBackgroundPositions()
        {
            int index = 0;
            for (int i = 0; i < 4; i++)
            {
                // A tile below the screen bottom is moved directly above the tile before it, with
                // tile 0 wrapping to tile 3. Example: front tile 0 at 730, with tile 3 at -1430,
                // moves to -2150.
                if (mPosFront[i].Y > mHeight)
                {
                    index = i - 1;
                    if (index < 0)
                    {
                        index = 3;
                    }
                    mPosFront[i].Y = mPosFront[index].Y - mHeight;
                }
                if (mPosMid[i].Y > mHeight)
                {
                    index = i - 1;
                    if (index < 0)
                    {
                        index = 3;
                    }
                    mPosMid[i].Y = mPosMid[index].Y - mHeight;
                }
                if (mPosFar[i].Y > mHeight)
                {
                    index = i - 1;
                    if (index < 0)
                    {
                        index = 3;
                    }
                    mPosFar[i].Y = mPosFar[index].Y - mHeight;
                }
            }
        }

        public void HandleMidLayer(float lrStep)
        {

        }

        /// <summary>
        /// Stacks the middle layer tiles upward from the screen top, like ResetPositions does.
        /// </summary>
        public void SetMidLayer()
        {
            mMIDDLE_LAYER_POS[0] = new Vector2(0f, 0f);
            for (int i = 1; i < mMIDDLE_LAYER_POS.Length; i++)
            {
                mMIDDLE_LAYER_POS[i].X = 0f;
                mMIDDLE_LAYER_POS[i].Y = mMIDDLE_LAYER_POS[i - 1].Y - mHeight;
            }
        }

        /// <summary>
        /// Draws the current level's backdrop over the playfield, scrolled by the background
        /// distance. Needs a batch already begun.
        /// </summary>
        public void Draw(SpriteBatch lBatch)
        {
            // Level 1 picks index 0 and level 5 picks index 4; level 0 wraps to index 4.
            Texture2D lTex = mLevelTextures[(Config.CurrentLevel + mLevelTextures.Length - 1) % mLevelTextures.Length];
            if (lTex == null || mHeight <= 0)
            {
                return;
            }
            // Example: 1000 scrolled with height 720 gives an offset of 280, so the two tiles sit
            // at Y 280 and -440 and cover the screen without a gap.
            float lrOffset = World.mBGDistanceScrolled % mHeight;
            int lnWidth = (int)(Config.ScreenWidth - (Config.VertBorderWidth * 2));
            for (int i = 0; i < 2; i++)
            {
                mPosFar[i] = new Vector2(Config.VertBorderWidth, lrOffset - (i * mHeight));
                // One extra pixel of height hides the seam between the tiles, and the width leaves
                // out the vertical borders on both sides.
                lBatch.Draw(lTex, new Rectangle((int)mPosFar[i].X, (int)mPosFar[i].Y, lnWidth, (int)mHeight + 1), new Color(mDrawColor));
            }
        }
    }
}
