/*
 * Keeps tiles in three static lists by layer: 2 is far, 1 is main and 0 is near. The constructor
 * adds each new tile to its layer's list and bumps a matching LevelManager counter. Move and MoveY
 * halve the step for layer 2 to fake parallax. UpdateParallaxOnly updates far tiles and spawns new
 * 2x2 blocks on a timer. Tiles are only flagged dead, by Remove or CheckExpired, and RemoveDead
 * later drops them from all three lists.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input.Touch;
using Chronoblast;
namespace Chronoblast
{
    partial class MappyTile
    {
        public Vector2 Position;
        public Vector2 Origin;
        public Vector2 Direction;

        public static float FakeParallaxTimer = 0f;
        public static Random rnd = new Random();
        public static List<MappyTile> MappyTiles = new List<MappyTile>(); //for backgrounds or whatever doesn't really matter, no collisions
        public static List<MappyTile> FarMappyTiles = new List<MappyTile>(); //for backgrounds or whatever doesn't really matter, no collisions
        public static List<MappyTile> NearMappyTiles = new List<MappyTile>(); //for backgrounds or whatever doesn't really matter, no collisions

        public float Speed;
        public bool dead;
        public int tileIndex;
        public int tileWidth;
        public int tileHeight;
        public int layer;
        public static int rndPosX;

        public static Rectangle GetSprite(int TexX, int TexY, int SpriteX, int SpriteY, int SpriteIndex)
        {
            // Cells are read row by row. With a 256x128 texture, 32x32 sprites and index 10, there
            // are 8 per line, so the cell is (2,1) and the rectangle is (64,32,32,32). SpriteX
            // must be between 1 and TexX, or the division or the modulo throws.
            int SpritesPerLine = TexX / (SpriteX);
            int NumberOfLines = TexY / (SpriteY);
            int SpriteCellX = SpriteIndex % SpritesPerLine;
            int SpriteCellY = SpriteIndex / SpritesPerLine;
            int SpriteXOffset = (SpriteCellX * SpriteX);
            int SpriteYOffset = (SpriteCellY * SpriteY);
            Rectangle resultRectangle = new Rectangle(SpriteXOffset, SpriteYOffset, SpriteX, SpriteY);
            return resultRectangle;

        }


        public void MoveY(float amount)
        {
            //Parallax **** AWFUL
            if (layer == 2)
            {
                // Layer 2 moves at half the rate of the others. A shift of 4 moves a far tile 2.
                amount = amount / 2;
            }

            Position.Y += amount;
        }

        public void Move(Vector2 amount)
        {
            //Parallax **** AWFUL
            if (layer == 2)
            {
                // Both axes are halved, the same rule MoveY uses, so far tiles keep the same
                // half-speed ratio in any direction.
                amount.X = amount.X / 2f;
                amount.Y = amount.Y / 2f;
            }
            
            Position.X += amount.X;
            Position.Y += amount.Y;
        }

        public virtual void Update(GameTime gameTime)
        {
    
        }

        public static void Reset()
        {
        }

        public static void UpdateAllTiles(GameTime gameTime)
        {

        }

        public static void UpdateParallaxOnly(GameTime gameTime)
        {
            // The timer grows by elapsed seconds times 60 times Game1.timeStep, so a spawn happens
            // once it passes 1.
            FakeParallaxTimer += (float)gameTime.ElapsedGameTime.TotalSeconds * (Game1.timeStep * 60);
            // Exceptions from Update are caught and ignored, so one failing tile doesn't stop the
            // loop. Only tiles below y = -200 are updated.
            for (int j = FarMappyTiles.Count - 1; j >= 0; j--)
            {
                if (FarMappyTiles[j].Position.Y > -200)
                {
                    try
                    {
                        FarMappyTiles[j].Update(gameTime);
                    }
                    catch
                    {

                    }
                }
            }
            if (FakeParallaxTimer > 1)
            {
                // The random x is in the range 0 to ScreenWidth - 65. The four tiles form a 2x2
                // block, 64 pixels apart on each axis, placed above the top edge in layer 2.
                rndPosX = rnd.Next(Config.ScreenWidth - 64);
                new MappyTile((rndPosX + 32), -32, 128, 2);
                new MappyTile((rndPosX + 96), -32, 130, 2);
                new MappyTile((rndPosX + 32), -96, 96, 2);
                new MappyTile((rndPosX + 96), -96, 98, 2);
                FakeParallaxTimer = 0;
            }

        }              


        public bool CheckOffScreen(MappyTile mytile, int screenBorderPixels)
        {
             // Returns true once the tile is at or past the margin on any side. A margin of 0
             // counts the screen edge itself as off screen.
             if (mytile.Position.X <= -screenBorderPixels)
            {
                 return true;
            }
            else if (mytile.Position.X >= Config.ScreenWidth + screenBorderPixels)
            {
                return true;
            }
            else if (mytile.Position.Y <= -screenBorderPixels)
            {
                return true;
            }
            else if (mytile.Position.Y >= Config.ScreenHeight + screenBorderPixels)
            {
                return true;
            }
            return false;
        }

        public static void CheckExpired(MappyTile mTile)
        {
            // Expires only past the bottom, by more than half a tile height, so tiles scrolling
            // downward are the ones cleaned up.
            if (mTile.Position.Y > Config.ScreenHeight + mTile.Origin.Y)
            {
                mTile.Remove();
            }
        }

        public virtual void Remove()
        {
            // Only flags the tile. The lists are pruned later in RemoveDead, not during any loop
            // over them.
            dead = true;
        }

        public MappyTile(int posX, int posY, int mTileIndex, int lLayer)
        {
            tileWidth = LevelManager.TileWidth;
            tileHeight = LevelManager.TileHeight;
            // Uses integer division, so an odd width of 65 gives an origin x of 32.
            this.Origin = new Vector2(tileWidth / 2, tileHeight / 2);
            Position = new Vector2(posX, posY);
            Speed = 1f;
            dead = false;
            tileIndex = mTileIndex;
            Direction = new Vector2(0, 1);
            layer = lLayer;

            // A layer other than 0, 1 or 2 is stored on the tile but never added to any list.
            if (layer == 2)
            {
                FarMappyTiles.Add(this);
                LevelManager.mnMappyPrlxLayer_UniqueIndex++;
            }
            if (layer == 1)
            {
                MappyTiles.Add(this);
                LevelManager.mnMappyTexLayer_UniqueIndex++;
            }
            if (layer == 0)
            {
                NearMappyTiles.Add(this);
                LevelManager.mnMappyFGLayer_UniqueIndex++;
            }

        }

        public static void RemoveDead()
        {
            // Loops run backward so that RemoveAt doesn't shift unvisited items and cause skips.
            for (int i = MappyTiles.Count - 1; i >= 0; i--)
            {
                if (MappyTiles[i].dead) { MappyTiles.RemoveAt(i); }
            }
            for (int j = FarMappyTiles.Count - 1; j >= 0; j--)
            {
                if (FarMappyTiles[j].dead) { FarMappyTiles.RemoveAt(j); }
            }
            for (int j = NearMappyTiles.Count - 1; j >= 0; j--)
            {
                if (NearMappyTiles[j].dead) { NearMappyTiles.RemoveAt(j); }
            }
        }


    }
}
