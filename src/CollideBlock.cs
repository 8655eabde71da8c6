/*
 * Scrolling level tiles that either block, like a force field, or trigger one effect as they move
 * down the screen. Each constructed block adds itself to the static CollideBlocks list, and
 * UpdateAllTiles updates every registered block each frame. The tile index given at construction
 * sets the block's flags. Update reads those flags to fire the matching effect once the block
 * passes the top edge, or the bottom edge for exit tiles. A boss trigger then runs a timed
 * sequence of screen shake, explosions and falling debris through HandleBossTransitionSequence and
 * Level1Transition, and spawns the boss when its countdown ends.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace Chronoblast
{
    public partial class CollideBlock
    {
        /// <summary>
        /// Centre of the block in screen space; Hitbox is laid out around it using Origin.
        /// </summary>
        public Vector2 Position;
        public Vector2 Origin;
        /// <summary>
        /// Set to (0, 1) so blocks scroll down the screen; the force-field particles fly along its
        /// reverse.
        /// </summary>
        public Vector2 Direction;


        public float Speed;
        public bool dead;
        public int tileIndex;
        public int tileWidth;
        public int tileHeight;

        /// <summary>
        /// Refreshed only for collidable tiles; other tiles keep the empty rectangle made in the
        /// constructor.
        /// </summary>
        public Rectangle Hitbox;

        public int mnGridX;
        public int mnGridY;

        /// <summary>
        /// Shared by every block. The fixed seed makes the random sequence the same on every run,
        /// and a boss announcement reseeds it so the transition effects replay identically.
        /// </summary>
        private static Random rnd = new Random(666);

        /// <summary>
        /// Every constructed block adds itself here, and UpdateAllTiles walks this list.
        /// </summary>
        public static List<CollideBlock> CollideBlocks = new List<CollideBlock>();

        public bool mbIsExitTile;


        public float mLevelEndTimer = 5f;
        /// <summary>
        /// Set once a tile's effect has fired. Update returns early on it for every tile kind
        /// except boss-trigger and event tiles.
        /// </summary>
        public bool mbPrimaryEffectDone = false;
        public bool mbIsFastTile;
        public bool mbIsSlowTile;
        public bool mbIsEventTile;
        public bool mbCanCollide;
        public bool mbIsTriggerSubBoss;
        public bool mbIsTriggerBoss;
        public bool mbIsToolTip;

        //hacks
        public bool mbNeverActAgain;
        /// <summary>
        /// Grows only while a collidable tile's hitbox top is below y = 0. Once it passes 0.25 a
        /// particle is emitted and it resets.
        /// </summary>
        private float mrForceFieldTimer = 0;
        /// <summary>
        /// Paces the explosion bursts in Level1Transition; it is reset after each burst.
        /// </summary>
        private float mrTicker = 0;
        /// <summary>
        /// Paces the debris spawns in Level1Transition, which fire once it passes 0.25.
        /// </summary>
        private float mrTicker2 = 0;
        /// <summary>
        /// Counts down from 5 once the boss trigger fires; the boss spawns when it is no longer
        /// above zero.
        /// </summary>
        public float mnBossTimer = 0;
        public bool mbBossFormedHack = false;
        public bool mbBossMusichack = false;
        public bool mbSubBossFormedHack = false;
        
        /// <summary>
        /// The tile index picks the role: 0 collidable, 1 exit, 2 sub-boss trigger, 3 event, 4
        /// slow, 5 fast, 6 boss trigger. Any other index only sets dead, and the setup and
        /// registration below still run.
        /// </summary>
        public CollideBlock(int posX, int posY,int lTileIndex)
        {


            if (lTileIndex == 1)
            {
                mbIsExitTile = true;
                mbCanCollide = false;
                mbIsFastTile = false;
                mbIsSlowTile = false;
                mbIsTriggerBoss = false;
                mbIsTriggerSubBoss = false;
                mbIsEventTile = false;
                mbIsToolTip = false;

                mLevelEndTimer = 5f;
            }
            else if (lTileIndex == 2)
            {
                mbIsExitTile = false;
                mbCanCollide = false;
                mbIsFastTile = false;
                mbIsSlowTile = false;
                mbIsToolTip = false;
                mbIsTriggerBoss = false;
                mbIsTriggerSubBoss = true;
                mbIsEventTile = false;

            }
            else if (lTileIndex == 6)
            {
                mbIsExitTile = false;
                mbCanCollide = false;
                mbIsFastTile = false;
                mbIsSlowTile = false;
                mbIsToolTip = false;
                mbIsTriggerBoss = true;
                mbIsTriggerSubBoss = false;
                mbIsEventTile = false;

                // With the practise flag set, a boss tile acts as a sub-boss trigger instead.
                if (GameModeManager.mbHibachiPractiseHack)
                {
                    mbIsTriggerBoss = false;
                    mbIsTriggerSubBoss = true;
                }
           
            
            }
            else if (lTileIndex == 5)
            {
                mbIsExitTile = false;
                mbCanCollide = false;
                mbIsFastTile = true;
                mbIsSlowTile = false;
                mbIsToolTip = false;
                mbIsTriggerSubBoss = false;
                mbIsTriggerBoss = false;
                mbIsEventTile = false;
            }
            else if (lTileIndex == 4)
            {
                mbIsExitTile = false;
                mbCanCollide = false;
                mbIsFastTile = false;
                mbIsSlowTile = true;
                mbIsToolTip = false;
                mbIsTriggerSubBoss = false;
                mbIsTriggerBoss = false;
                mbIsEventTile = false;
            }
            else if (lTileIndex == 0)
            {

                // mbIsExitTile is not assigned for index 0 or 3, so it keeps its default of false.
                mbCanCollide = true;
                mbIsFastTile = false;
                mbIsSlowTile = false;
                mbIsToolTip = false;
                mbIsTriggerSubBoss = false;
                mbIsTriggerBoss = false;
                mbIsEventTile = false;
            }
            else if (lTileIndex == 3)
            {
                mbCanCollide = false;
                mbIsFastTile = false;
                mbIsSlowTile = false;
                mbIsTriggerSubBoss = false;
                mbIsToolTip = false;
                mbIsTriggerBoss = false;
                mbIsEventTile = true;
            }
            else
            {
                dead = true;

            }







            tileWidth = LevelManager.TileWidth;
            tileHeight = LevelManager.TileHeight;
            // Integer division halves the tile size, so a 64x64 tile gets an origin of (32, 32)
            // and Position becomes its centre.
            Origin = new Vector2(tileWidth / 2, tileHeight / 2);
            Position = new Vector2(posX, posY);
            // Update re-reads World.mScrollSpeed every frame, so this is only the starting speed.
            Speed = World.mScrollSpeed;
            Direction = new Vector2(0, 1);
            Hitbox = new Rectangle();

            // Construction alone is enough for the block to be updated by UpdateAllTiles.
            CollideBlocks.Add(this);
        }

        public void Move(Vector2 amount)  // Create a function that will allow for movement when passed in a new vector
        {
            Position += amount; // Position is the same as Position = Position + amount;
        }
        
       


        public virtual void Update(float lrStep)
        {
            // While a world event runs, every tile freezes, with no movement and no triggers.
            if (World.mbEventInProgress)
            {
                return;
            }
           // Fast, slow, sub-boss and exit tiles stop updating and moving once fired. Boss tiles
           // keep going to run their countdown, and event tiles are held by mbNeverActAgain
           // instead.
           if (mbPrimaryEffectDone && !mbIsTriggerBoss && !mbIsEventTile)
           {
               return;
           }

            if (mbNeverActAgain)
            {
                return;
            }

            if (mbCanCollide)
            {
          
                // The hitbox is centred on Position, so a 64-wide tile at X 100 spans X 68 to 132.
                Hitbox.X = (int)Position.X - (int)Origin.X;
                Hitbox.Y = (int)Position.Y - (int)Origin.Y;
                Hitbox.Width = tileWidth;
                Hitbox.Height = tileHeight;

                if (Hitbox.Y > 0)
                {
                    mrForceFieldTimer += Game1.timeStep * 60f;

                }

                // With a step scale of 1 per frame the timer passes 0.25 on the first frame,
                // giving one particle per frame while the tile is on screen.
                if (mrForceFieldTimer > 0.25f )
                {
                    Vector2 mDirReverse = Direction;
                    mDirReverse = -mDirReverse;

                    // rnd.Next(10, 1000) returns 10 to 999, so the particle speed runs from 1.0 to
                    // 99.9 along the reversed direction, which is upward for the default
                    // Direction.
                    mDirReverse *= rnd.Next(10, 1000) / 10f;
                    Game1.PGParticleSystem.AddDirectionalExpandingParticle(Position, mDirReverse, Config.ParticleSmallSimple.Textures[0], false, true, 1f, 0.25f, new Vector4(0.6f, 0.1f, 1f, 1), 0, 512, 64, 0);
                    mrForceFieldTimer = 0;
                }
            }

            Speed = World.mScrollSpeed;
            // Frame-scaled scroll: at Speed 4 and a timeStep*60 of 1, the block moves 4 pixels
            // down.
            Move(Direction * Speed * (Game1.timeStep * 60f));


            if (mbIsTriggerSubBoss)
            {
                // Firing and spawning happen in the same Update. The next call returns at the
                // mbPrimaryEffectDone check, and mbSubBossFormedHack limits SpawnBoss to one call.
                if (Position.Y > 0 && !mbPrimaryEffectDone)
                {
                    mbPrimaryEffectDone = true;
                }

                if (mbPrimaryEffectDone && !mbSubBossFormedHack)
                {
                    Game1.LevelSubBoss.SpawnBoss(LevelManager.mLevelIndex);
                    mbSubBossFormedHack = true;
                }
            }

            if (mbIsTriggerBoss)
            {
                // On the first frame on screen this raises the max scroll speed, runs the level's
                // boss triggers and explodes every projectile not tagged as the player's.
                if (Position.Y > 0 && !mbPrimaryEffectDone)
                {
                    mnBossTimer = 5f;
                    World.mMaxScrollSpeed = 24f;

                    mbPrimaryEffectDone = true;
                     LevelManager.ProcessSpecialBossTriggers();
                     LevelManager.mbWaterFadeHack = true;

                     for (int i = 0; i < ProjectileObjManager.ActiveProjectiles.Count; i++)
                     {
                         if (!ProjectileObjManager.ActiveProjectiles[i].TaggedAsPlayer)
                         {
                             ProjectileObjManager.ActiveProjectiles[i].Explode(false);
                        }
                     } 
                }

                // The countdown uses lrStep while the transition effects tick on
                // Game1.trueTimeStep, so the two run on separate clocks.
                if (mnBossTimer > 0 && mbPrimaryEffectDone)
                {
                    if (!mbBossMusichack)
                    {
                        AudioManager.PlaySound(SoundType.AnnounceBossAppr);
                        mbBossMusichack = true;
                        LevelManager.mbBossActive = true;

                        // Restarts the shared sequence for all blocks, not just this one.
                        rnd = new Random(666);
                    }

                    HUDOverlay.ShowOverLay(eOverlay.bosswarning);

                               mnBossTimer -= lrStep;

                               HandleBossTransitionSequence(Game1.trueTimeStep);
                }
                else if (mbPrimaryEffectDone && !mbBossFormedHack)
                {
                    Game1.LevelBoss.SpawnBoss(LevelManager.mLevelIndex);
                    mbBossFormedHack = true;
                    World.mbScreenShake = false;
                }

             
            }

          
            // The exit fires only after the block scrolls past the bottom edge, and only if no
            // level end has been triggered yet. Setting mbPrimaryEffectDone then stops further
            // updates.
            if (mbIsExitTile && Position.Y > Config.ScreenHeight && !LevelManager.mbLevelEndTriggered)
            {
                LevelManager.DoLevelComplete();

                mbPrimaryEffectDone = true;
            }

            // mbNeverActAgain makes this fire once, and the tile also stops moving from then on.
            if (mbIsToolTip && Position.Y > 0)
            {
                HUDHowTo.HelpTriggered();
                mbNeverActAgain = true;

            }

            // Fast and slow tiles set the frame delay once, since the mbPrimaryEffectDone check in
            // Update stops any repeat.
            if (mbIsFastTile && Position.Y > 0)
            {
                mbPrimaryEffectDone = true;
                World.SetFrameDelay(1, 1, 30, 125);
            }

            if (mbIsSlowTile && Position.Y > 0)
            {
                World.SetFrameDelay(1, 3, 30, 50);
                mbPrimaryEffectDone = true;
            }

            // Starting the event freezes all tiles through the first check in Update, and this
            // tile then stays inert through mbNeverActAgain.
            if (mbIsEventTile && Position.Y > 0 && !mbPrimaryEffectDone)
            {
                World.mbEventInProgress = true;
                mbNeverActAgain = true;
            }

        }

        public static void UpdateAllTiles(float lrStep)
        {
            // Walks from last to first; the Count check skips the call when the list is empty.
            for (int i = CollideBlocks.Count-1; i >= 0; i--)
            {
                if (CollideBlocks.Count > 0)
                {
                    CollideBlocks[i].Update(lrStep);
                }
            }
        }

        /// <summary>
        /// Advances both tickers by the caller's step before Level1Transition reads them.
        /// </summary>
        public void HandleBossTransitionSequence(float lrStep)
        {
            mrTicker += lrStep;
            mrTicker2 += lrStep;

          

            Level1Transition(lrStep);
        }

      

        public void Level1Transition(float lrStep)
        {
            // A burst happens only once mrTicker reaches 0.025, and the ticker resets after each
            // one.
            if (mrTicker < 0.025f)
            {
                return;
            }

            World.mbScreenShake = true;
            // Next(-5, 5) excludes its upper bound, so the offset on each axis ranges from -5 to
            // 4.
            World.mScreenShakeOffset.X = rnd.Next(-5, 5);
            World.mScreenShakeOffset.Y = rnd.Next(-5, 5);


            mrTicker = 0;
            // Random points fall in a 500 by 500 box around the screen centre; at a width of 1280,
            // X runs from 390 to 889.
            float rxmin = Config.ScreenWidth / 2 - 250;

            float rxmax = Config.ScreenWidth / 2 + 250;

            float rymin = Config.ScreenHeight / 2 - 250;
            float rymax = Config.ScreenHeight / 2 + 250;


            Vector2 mPos = Vector2.Zero;
            mPos.X = rnd.Next((int)rxmin, (int)rxmax);
            mPos.Y = rnd.Next((int)rymin, (int)rymax);
            BossExplosions.DoExplo(mPos);
            AudioManager.PlaySound(SoundType.Explosion);
            mPos.X = rnd.Next((int)rxmin, (int)rxmax);
            mPos.Y = rnd.Next((int)rymin, (int)rymax);
            ParticleObjManager.DoSmoke(mPos);


            // Each time mrTicker2 passes 0.25, a debris enemy spawns above the screen at the smoke
            // point's X. It cannot collide, explodes once and is held at a random angle from 0 to
            // 359.
            if (mrTicker2 > 0.25f)
            {
                EnemyObj mEnemy = EnemyObjManager.DoNewEnemy(true, Config.SpaceStationDebris, null, eEnemyBehaviour.simplescroll, new Vector2(mPos.X, -256f), 1000f, 10f, false, new Vector2(0, 1), eHitBoxName.Enemy128);
                mEnemy.mnNumExplosions = 1;
                mEnemy.mbCanCollide = false;
                mEnemy.mrForcedAngle = rnd.Next(360);
                mEnemy.mbForcedAngle = true;


                mrTicker2 = 0;
            }
        }


    }
}
