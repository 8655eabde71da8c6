using System.Collections.Generic;
using Microsoft.Xna.Framework;
namespace Chronoblast
{
    public partial class SpawnBlock
    {
        public Vector2 Position;
        public Vector2 Origin;
        public Vector2 Direction;

        public int mBaseHealth;
        public static List<SpawnBlock> SpawnBlocks = new List<SpawnBlock>();
        public int mnHealthMultiplier;
        public int mSpawnSide;
        public float Speed;
        public bool HasSpawned;
        public bool dead;
        public int mYRow;
        public int tileIndex;
        public int tileWidth;
        public int tileHeight;
        public int mnMultiplyHealth;
        public float mrModdedSpeed;
        public Rectangle Hitbox;
        public eEnemyBehaviour mIntendedBehaviour;
        public eSpawnSide mEnemySpawnSide;
        public bool mbBehaveOverride;
        /// <summary>
        /// Creates a spawn marker and registers it in SpawnBlocks, so every instance built is
        /// updated by UpdateAllTiles. lModSpeed 1, 2 and 3 map to speeds 2, 4 and 8; any other
        /// value leaves mrModdedSpeed at 0.
        /// </summary>
        public SpawnBlock(int posX, int posY, int SpawnSide, int yRow, eEnemyBehaviour lBehaviour, int lEntityIndex, int lModHealth, int lModSpeed)
        {
            tileWidth = 64;
            tileHeight = 60;
            // Origin is half the tile size, (32, 30) for the 64x60 tile, and Update uses Origin.Y
            // as the line that triggers spawning.
            Origin = new Vector2((tileWidth / 2), (tileHeight / 2));
            Position = new Vector2(posX, posY);
            mnMultiplyHealth = lModHealth;
            Speed = World.mScrollSpeed;
            Direction = new Vector2(0, 1);
            Hitbox = new Microsoft.Xna.Framework.Rectangle();
            mSpawnSide = SpawnSide;
            mYRow = yRow;
            mIntendedBehaviour = lBehaviour;
            tileIndex = lEntityIndex;
            mnHealthMultiplier = lModHealth;
            if (lModSpeed == 1)
            {
                mrModdedSpeed = 2f;
            }
            else if (lModSpeed == 2)
            {
                mrModdedSpeed = 4f;
            }
            else if (lModSpeed == 3)
            {
                mrModdedSpeed = 8f;
            }
            SpawnBlock.SpawnBlocks.Add(this);
        }
        public void Move(Vector2 amount)
        {
            Position += amount;
        }
        public virtual void Update(float lrStep)
        {
            if (HasSpawned)
            {
                return;
            }
            // Once Position.Y reaches Origin.Y the marker spawns. HasSpawned is set inside
            // HandleSpawning, so the early return above skips every later frame.
            if (Position.Y >= Origin.Y && !HasSpawned)
            {
                Position.Y = Position.Y + Config.ScreenHeight / 2;
                HandleSpawning();
            }
            
            // While the battleship pause is on, markers that haven't spawned stay in place instead
            // of scrolling.
            if (World.mbPauseForBattleship)
            {
                return;
            }
            Speed = World.mScrollSpeed;
            // Scaling by lrStep * 60 keeps the speed in pixels per 60 Hz frame. For example,
            // lrStep 1/30 moves the marker two frames' worth.
            Move((Direction * Speed) * (lrStep * 60f));
            
        }
        public static void UpdateAllTiles(float lrStep)
        {
            // Walks backwards so the loop still visits every entry if an Update removes items from
            // the end of the list.
            for (int i = SpawnBlock.SpawnBlocks.Count - 1; i >= 0; i--)
            {
                SpawnBlock.SpawnBlocks[i].Update(lrStep);
            }
        }
        /// <summary>
        /// Moves the marker to its real entry point and sets a travel direction. Side codes: 12 is
        /// bottom, 13 is left, 14 is right, and anything else is top. The dropin behaviour forces
        /// code 11, so it takes the top branch.
        /// </summary>
        public void HandleSpawning()
        {
            int lPosY = (int)Position.Y;
            int lPosX = (int)Position.X;
            HasSpawned = true;
            if (mIntendedBehaviour == eEnemyBehaviour.dropin)
            {
                mSpawnSide = 11;
            }
            if (mSpawnSide == 12)
            {
                lPosY = Config.ScreenHeight + 100;
                Direction = new Vector2(0, -1);
                mEnemySpawnSide = eSpawnSide.bottom;
            }
            else if (mSpawnSide == 13)
            {
                // A negative row on the left or right sides defaults to a y of 200.
                if (mYRow <= -1)
                {
                    mYRow = 200;
                }
                // Starts 200 px outside the left border, so the enemy slides in horizontally.
                lPosX = (int)(-200f + Config.VertBorderWidth);
                Direction = new Vector2(1, 0);
                lPosY = mYRow;
                mEnemySpawnSide = eSpawnSide.left;
            }
            else if (mSpawnSide == 14)
            {
                if (mYRow <= -1)
                {
                    mYRow = 200;
                }
                lPosX = (int)(Config.ScreenWidth - Config.VertBorderWidth + 200f);
                Direction = new Vector2(-1, 0);
                lPosY = mYRow;
                mEnemySpawnSide = eSpawnSide.right;
            }
            else
            {
                // The top branch also treats row 0 as unset, unlike the side branches, which
                // accept 0.
                if (mYRow <= 0)
                {
                    mYRow = 200;
                }
                mEnemySpawnSide = eSpawnSide.top;
                lPosY = -320;
                Direction = new Vector2(0, 1);
            }
            Position.X = lPosX;
            Position.Y = lPosY;
            // ProcessEntityType runs after Position is set, so it sees the final spawn point.
            ProcessEntityType(tileIndex);
        }
    }
}
