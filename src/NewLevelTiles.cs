/*
 * Keeps three equal-sized tile grids and a camera that scrolls upward over them, and draws single
 * tiles from a tile sheet. InitializeGrid must run before InitializeCamera, because the camera's
 * start point comes from the grid size. Update then moves the camera up each step until the game
 * is over. DrawOnMap places a tile relative to the camera and reads mTileSheet, which must be
 * assigned first; GetSprite picks that tile's rectangle in the sheet.
 */
#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using System;
#endregion

namespace Chronoblast
{
    public partial class NewLevelTiles
    {
        public Vector2 mCameraPosition;

        public int TILE_SIZE = 64;

        public Rectangle sRect;

        public int[,] mnL0_Grid;
		public int[,] mnL1_Grid;
		public int[,] mnL2_Grid;

        public int mnMAX_X;
        public int mnMAX_Y;

        public Texture2D mTileSheet;

        public float scale = 1f;

        public Game1 mGame;

        public NewLevelTiles(Game1 lGame)
        {
            mGame = lGame;
        }

        public void LoadTileSheet(int lvlIndex)
        {
        }

        public void InitializeGrid(int maxX, int maxY)
        {
            mnMAX_X = maxX;
            mnMAX_Y = maxY;

            // Each grid is indexed [x, y], as column then row.
            mnL0_Grid = new int[mnMAX_X, mnMAX_Y];
			mnL1_Grid = new int[mnMAX_X, mnMAX_Y];
			mnL2_Grid = new int[mnMAX_X, mnMAX_Y];
        }

        public void InitializeCamera()
        {
            // Starts at the horizontal middle and the bottom of the level. With 15 columns and 100
            // rows of 64-pixel tiles and a 720-pixel screen, this gives X = 7 * 64 = 448 and Y =
            // 6400 - 360 = 6040.
            mCameraPosition = new Vector2(
                    (mnMAX_X / 2) * TILE_SIZE,
                    (mnMAX_Y * TILE_SIZE) - (Config.ScreenHeight / 2));
        }

        public void DrawTheLevel(SpriteBatch lBatch)
        {

        }

        public void Update(float lrStep)
        {
            //move the level
            if (LevelManager.mbGameOver) { return; }

            // Y shrinks, so the camera moves up; the step is scaled to a 60-per-second rate, so at
            // lrStep = 1/60 it moves exactly mScrollSpeed pixels.
            mCameraPosition.Y -= World.mScrollSpeed * (lrStep * 60f);
            // Flooring keeps the camera on whole pixels.
            mCameraPosition.X = (float)Math.Floor(mCameraPosition.X);
            mCameraPosition.Y = (float)Math.Floor(mCameraPosition.Y);
        }

        public void DrawOnMap(SpriteBatch lBatch, Vector2 lPos, int lnTileIndex)
        {
            // Tile (7, 99) at scale 1 becomes (448, 6336); after the screen-centre offset and the
            // starting camera (448, 6040), Y is 6336 + 360 - 6040 = 656 on a 720-pixel screen.
            lPos.X *= (scale * TILE_SIZE);
            lPos.Y *= (scale * TILE_SIZE);

            lPos.X += Config.ScreenWidth / 2;
            lPos.Y += Config.ScreenHeight / 2;

            lPos -= mCameraPosition;

            sRect = GetSprite(mTileSheet.Width, mTileSheet.Height,
                                            TILE_SIZE, TILE_SIZE, lnTileIndex);
            lBatch.Draw(mTileSheet, lPos, sRect, Color.White);
        }

        public static Rectangle GetSprite(int TexX, int TexY, int SpriteX, int SpriteY, int SpriteIndex)
        {
            // Indices run left to right, then down; on a 512-pixel-wide sheet of 64-pixel tiles,
            // index 10 gives column 2, row 1, so the rectangle is (128, 64, 64, 64).
            int cellsToTheRight = TexX / SpriteX;
            int cellsDown = TexY / SpriteY;

            long pixelsToTheRight = (SpriteIndex % cellsToTheRight);
            long pixelsDown = (SpriteIndex / cellsToTheRight);

            Rectangle DestinationRectangle = new Rectangle((int)pixelsToTheRight * SpriteX,
                                                            (int)pixelsDown * SpriteY,
                                                            SpriteX, SpriteY);

            return DestinationRectangle;
        }
    }
}
