/*
 * Runs one level of a two-player vertical scroller: it picks and loads a Mappy map by game mode
 * and index, resets the world, boss, score and audio state, and turns the map layers into grid
 * cells, collide blocks and spawn blocks. LoadMappyLevel clears the level, loads the map and then
 * calls Restart, which must run after the map is loaded because the Process* methods read
 * thisLevel. Each frame Update is inert until Restart clears mbWaitingForLoad. After that it runs
 * the intro, scroll speed, the end-of-level tally, game-over checks and the hand-off to the arcade
 * score screen, lobby or credits. Nearly all state is public static and shared with World,
 * ScoreManager, Player and Game1, and Init must store the game before any method that touches
 * mGame.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    public static class LevelManager
    {
        /// <summary>
        /// Cleared by Restart at the start of every level.
        /// </summary>
        public static bool mbWaterFadeHack = false;

        /// <summary>
        /// Pixel size of one map cell; the Add* methods use these to turn grid coordinates into
        /// screen positions.
        /// </summary>
        public static int TileWidth = 64;
        public static int TileHeight = 64;

        /// <summary>
        /// Set by Init; Restart, Update, the transitions and the map processing all dereference it.
        /// </summary>
        public static Game1 mGame;
        public static int mLevelIndex = 0;
        /// <summary>
        /// The intro ends once mrLevelIntroTime passes 4 s. The intro timer then stops growing, so
        /// later checks against it stay true for the rest of the level.
        /// </summary>
        public static bool mbLevelIntroDone = false;
        public static float mrLevelIntroTime = 0f;
        /// <summary>
        /// Total seconds of Update calls since loading finished, counted even during the intro.
        /// </summary>
        public static float mrLevelTimer = 0f;

        /// <summary>
        /// True from the end of LoadMappyLevel until the end of Restart. Restart reloads the map
        /// only when this is false.
        /// </summary>
        public static bool mbLevelLoaded = false;

        /// <summary>
        /// Counted down by Update while positive, so it can end slightly below zero.
        /// </summary>
        public static float mrBossTimer = 0f;
        /// <summary>
        /// While true, Update stops resetting mMaxScrollSpeed and steers the scroll speed toward
        /// World.mBossScrollEffect.
        /// </summary>
        public static bool mbBossActive = false;

        /// <summary>
        /// Starts true so Update does nothing before the first Restart. Restart sets it to false.
        /// </summary>
        public static bool mbWaitingForLoad = true;

        /// <summary>
        /// Starts true and is cleared by Restart. Once it is set again, Update shows the game-over
        /// overlay each frame and EndGameSession runs after 5 s.
        /// </summary>
        public static bool mbGameOver = true;
        /// <summary>
        /// Set once per level by DoLevelComplete. It gates the tally, the completion check and
        /// Draw, and ReturnToLobby clears it.
        /// </summary>
        public static bool mbLevelEndTriggered = false;
        public static bool mbEnd = false;
        public static float mrLevelEndTimer = 0f;
        /// <summary>
        /// Seconds of play, counted during the intro and then only while not game over.
        /// </summary>
        public static float mnLevelTime = 0f;
        public static float mnGameOverTimer = 0f;
        private static float mrLevelSpeedupTimer = 0f;

        // Intro stuff
        public static float mnIntroTime = 0f;
        /// <summary>
        /// The intro clock that Update compares with mnIntroTimeStartScrolling. Restart leaves it
        /// at 4 and DoIntroSequence lifts it to 9.
        /// </summary>
        public static float mnIntroTimeMax = 8f;
        public static float mnIntroTimeStartScrolling = 4f;

        /// <summary>
        /// Holds the parsed map. LoadMappyLevel replaces it, and the Process* methods read cells
        /// from it by layer number.
        /// </summary>
        public static XNAMappyLoader thisLevel = new XNAMappyLoader();
        /// <summary>
        /// Reseeded from the level number in Restart, so a given level replays the same random
        /// sequence.
        /// </summary>
        public static Random mRnd;


        /// <summary>
        /// Written by CheckGameOverConditions, which then compares these two counts to decide
        /// whether every active player is out.
        /// </summary>
        public static int mnDebugActivePlayers = 0;
        public static int mnDebugLifeZeroPlayers = 0;

        /// <summary>
        /// Half the screen width, computed once when the class is first used.
        /// </summary>
        public static int ViewCenter = Config.ScreenWidth / 2;

        /// <summary>
        /// Kept so Update can tell when the boss-run map is loaded and hold its scroll speed.
        /// </summary>
        private static string levelPath = "";

        //Rank Randomness
        private static int mnRankRandomnessTicker = 0;
        private static bool mbLeftSide = false;

        /// <summary>
        /// The Y positions of each tile layer, copied by InitTileArrays. Each array is sized by the
        /// matching TileCount that ProcessMapTextureTiles counts up.
        /// </summary>
        public static float[] maMappyFGLayer_PosArray;
        public static int mnMappyFGLayer_UniqueIndex = 0;
        public static int mnMappyFGLayer_TileCount = 0;
        public static int mnMappyFGLayer_StartTileLoopAt = 0;

        public static float[] maMappyTexLayer_PosArray;
        public static int mnMappyTexLayer_UniqueIndex = 0;
        public static int mnMappyTexLayer_TileCount = 0;
        public static int mnMappyTexLayer_StartTileLoopAt = 0;

        public static float[] maMappyPrlxLayer_PositionArray;
        public static int mnMappyPrlxLayer_UniqueIndex = 0;
        public static int mnMappyPrlxLayer_TileCount = 0;
        public static int mnMappyPrlxLayer_StartTileLoopAt = 0;


        #region LevelStuff
        /// <summary>
        /// Chooses the map path from the game mode. Campaign index 3 gives "Levels/campaign3.XMP"
        /// and arcade index 3 gives "Levels/arcade3.XMP". Any other mode keeps the default path.
        /// </summary>
        public static void LoadMappyLevel(int lvlIndex)
        {
            // Enemies, projectiles, tiles and blocks from the previous level are removed before
            // the new map is read.
            ClearLevel();
            
            levelPath = "Levels/campaign/campaign1.xmp";

            if (GameModeManager.GetGameMode() == eGameModes.campaign)
            {
                levelPath = "Levels/campaign" + lvlIndex + ".XMP";
            }
            else if (GameModeManager.GetGameMode() == eGameModes.arcade)
            {
                levelPath = "Levels/arcade" + lvlIndex + ".XMP";

                // boss run loads special bosstest.xmp
                if (GameModeManager.mbGameIsInPractiseMode && GameModeManager.mbPractiseModeBossRun)
                {
                    levelPath = "Levels/bosstest.XMP";
                }
            }

            thisLevel = new XNAMappyLoader();
            thisLevel.Load(levelPath, 8, 1);
            mLevelIndex = lvlIndex;

            // The layer counters restart from zero because ProcessMapTextureTiles only adds to
            // them.
            mnMappyFGLayer_TileCount = 0;
            mnMappyFGLayer_StartTileLoopAt = 0;
            mnMappyFGLayer_UniqueIndex = 0;

            mnMappyTexLayer_TileCount = 0;
            mnMappyTexLayer_StartTileLoopAt = 0;
            mnMappyTexLayer_UniqueIndex = 0;

            mnMappyPrlxLayer_TileCount = 0;
            mnMappyPrlxLayer_StartTileLoopAt = 0;
            mnMappyPrlxLayer_UniqueIndex = 0;


            // Setting this before Restart stops Restart from calling back into LoadMappyLevel.
            mbLevelLoaded = true;
            World.mbEventInProgress = false;

            // Restart does the rest of the setup, including building tiles, collide blocks and
            // spawn blocks from the map just loaded.
            Restart();

        }

        /// <summary>
        /// Resets every per-level system and rebuilds the level from thisLevel. If it is called
        /// directly while mbLevelLoaded is false, it first processes the current map and then calls
        /// LoadMappyLevel, which runs Restart a second time on the fresh map.
        /// </summary>
        public static void Restart()
        {
            mbWaterFadeHack = false;
            // The seed depends only on Config.CurrentLevel, so each attempt at a level draws the
            // same random numbers.
            mRnd = new Random( Config.CurrentLevel * 666 );
            mnRankRandomnessTicker = 0;
            mbLeftSide = false;

            HUDOverlay.mbBossMusicTriggered = false;
            HUDOverlay.mbBossMusicQueued = false;
            SuicideBulletSpawners.Reset();

            AudioManager.StopBGM();
            AudioManager.StartBGM();

            World.mTotalDistanceScrolled = 0f;
            World.mMaxScrollSpeed = 0f;
            World.mbEventInProgress = false;

            // Boss stuff
            Game1.LevelSubBoss.ClearBoss();
            Game1.LevelSubBoss.mbBossActive = false;
            Game1.LevelBoss.mbBossActive = false;
            ScoreManager.ResetTempScores();

            Game1.mGameHud.ResetSubBossPos();
            Game1.mGameHud.ResetToasty();

            // Clears both players' stage counters; ShowScoreScreen later moves whatever builds up
            // here into the kill chain.
            ScoreManager.mnStageCounter[0] = 0;
            ScoreManager.mnStageCounter[1] = 0;

            // Hack to stop bullshit tagging going on
            ClearLevel();


            // Gameover stuff
            mbGameOver = false;
            mbEnd = false;

            // Level counters etc
            mbLevelIntroDone = false;
            mrLevelIntroTime = 0f;
            mbLevelEndTriggered = false;
            mrLevelEndTimer = 0f;

            mnLevelTime = 0f;
            mnGameOverTimer = 0f;

            mnIntroTime = 0f;
            mrLevelTimer = 0f;

            // The earlier assignment of 0 is overwritten here, so the intro clock starts at 4.
            mnIntroTime = 4f;

            mbBossActive = false;

            World.mScrollSpeed = 0f;

            // Easy and normal run at 100 percent and hard at 125. Any other skill value leaves
            // mGameSpeedPercent as it was.
            if (Game1.mGameSkill == eSkillSetting.easy)
            {
                Game1.mGameSpeedPercent = 100f;
            }

            if (Game1.mGameSkill == eSkillSetting.normal)
            {
                Game1.mGameSpeedPercent = 100f;
            }

            if (Game1.mGameSkill == eSkillSetting.hard)
            {
                Game1.mGameSpeedPercent = 125f;
            }

            // The tile sheet is keyed on Config.CurrentLevel, not on the index passed to
            // LoadMappyLevel.
            mGame.mLevelGrid.LoadTileSheet(Config.CurrentLevel);

            // These three must follow the map load because each walks thisLevel's layers.
            // ProcessMapTex fills the grid, then the collide blocks and spawn blocks are created.
            ProcessMapTex();
            ProcessMapCollisionTiles();
            ProcessMapEntityTiles();

            World.mScrollDist = Vector2.Zero;

        

            // Only true on a direct Restart, because LoadMappyLevel sets the flag before it calls
            // here.
            if( !mbLevelLoaded )
                LoadMappyLevel(Config.CurrentLevel);

            
            //A little hack for loading scene
            mbLevelLoaded = false;
            // From here on Update starts running.
            mbWaitingForLoad = false;

            Game1.LevelSubBoss.mbHibachiFirstRun = true;

            Game1.mArcadeScoreScreen.Reset();

           
        }// Restart

        /// <summary>
        /// Moves the intro clock straight to at least 9 instead of counting it up with the step.
        /// </summary>
        public static void DoIntroSequence(float lrStep)
        {
            if (mnIntroTime < 9f)
                mnIntroTime = 9f;

        }// DoIntroSequence

        /// <summary>
        /// Moves to the next level number. Past Config.LevelMax it wraps to level 1 only on a
        /// second loop whose true last boss has not been triggered. Otherwise it ends the session
        /// as a full victory and loads nothing.
        /// </summary>
        public static void GoToNextLevel()
        {
            Config.CurrentLevel++;
            if (Config.CurrentLevel > Config.LevelMax)
            {
                if (GameModeManager.mbSecondLoop && !GameModeManager.mbTrueLastBossTriggered)
                {
                    // cycle back through level 1 again:
                    Config.CurrentLevel = 1;
                }
                else
                {
                    EndGameSessionFullVictory();
                    return;
                }
            }

            // Kill chains start at zero on each new level, so the next tally counts only that
            // level.
            ScoreManager.mnKillChainAmount[0] = 0;
            ScoreManager.mnKillChainAmount[1] = 0;

            LoadMappyLevel(Config.CurrentLevel);
            // restart/player reset stuff

        }// GoToNextLevel

        /// <summary>
        /// Runs at most once per level, and never after game over, because of the flag guard. Each
        /// projectile not tagged as the player's is exploded with Explode(true), and player shots
        /// are left alone.
        /// </summary>
        public static void DoLevelComplete()
        {
            if (!mbGameOver && !mbLevelEndTriggered)
            {
                mbLevelEndTriggered = true;

                if (ProjectileObjManager.ActiveProjectiles.Count > 0)
                {
                    bool lbLeaveOne = false;
                    // tell projectiles to save point value and do the death animation
                    for (int i = 0; i <= ProjectileObjManager.ActiveProjectiles.Count - 1; i++)
                    {

                        lbLeaveOne = (!ProjectileObjManager.ActiveProjectiles[i].TaggedAsPlayer);
                        if (lbLeaveOne)
                            ProjectileObjManager.ActiveProjectiles[i].Explode(true);
                    }

                }

            }// if not already ending

        }// DoLevelComplete

        /// <summary>
        /// Called each frame once scrolling runs; it only asks ScoreManager to check for a rank up.
        /// </summary>
        public static void ProcessRandomRankShit(float lrStep)
        {
            ScoreManager.CheckRankUp();
        } //ProcessRandomRankShit

        /// <summary>
        /// Spawns a dragon head with its tail only on level 5, and only while neither boss nor
        /// sub-boss is active.
        /// </summary>
        public static void SpawnADragonToday(bool lbLeftSide)
        {
           
            if (Config.CurrentLevel != 5)
                return;
            if (Game1.LevelBoss.mbBossActive) return;
            if (Game1.LevelSubBoss.mbBossActive) return;

            Vector2 lPos = Vector2.Zero;
            EnemyObj lEnemy;

            if (lbLeftSide)
            {
                // The left-side head starts at x = -128, off screen, and moves in +X; it is ground
                // based and breaks bullets.
                lEnemy = EnemyObjManager.DoNewEnemy(true, Config.mChronoDragonHead, null, eEnemyBehaviour.dragonhead, new Vector2(-128, 0), 140, 6.0f, false, new Vector2(1, 0), eHitBoxName.Enemy32);
                lEnemy.mbGroundBased = true;
                lEnemy.SpawnDragonTail();
                lEnemy.mbBulletBreaker = true;
                
            }
            else
            {
                // The right-side head starts 128 px past the right edge less the border, at 1280 -
                // VertBorderWidth + 128, and moves in -X.
                lEnemy = EnemyObjManager.DoNewEnemy(true, Config.mChronoDragonHead, null, eEnemyBehaviour.dragonhead, new Vector2(1280 - Config.VertBorderWidth + 128, 0), 140, 6.0f, false, new Vector2(-1, 0), eHitBoxName.Enemy32);
                lEnemy.mbGroundBased = true;
                lEnemy.SpawnDragonTail();
                lEnemy.mbBulletBreaker = true;
                
            }


        }

        /// <summary>
        /// Update the world (all objects)
        /// </summary>
        public static void Update(float lrStep)
        {
            // Nothing runs until Restart has finished.
            if (mbWaitingForLoad)
                return;

            mrLevelTimer += lrStep;

            if (mrBossTimer > 0)
                mrBossTimer -= lrStep;

            // The level grid updates even during the intro and the first 3 s.
            mGame.mLevelGrid.Update(lrStep);

            // During the intro the scroll speed is floored and then forced to 1, so the camera
            // creeps at 1 unit per 60 Hz frame.
            if (!mbLevelIntroDone)
            {
                World.mScrollSpeed = (float)Math.Floor(World.mScrollSpeed);
                World.mScrollDist.Y = 0;

                float lScroller = World.mScrollSpeed;

                // Camera movement per frame is capped at mLevelNormalScrollSpeed, while the
                // distance totals below use the uncapped speed.
                if (lScroller > World.mLevelNormalScrollSpeed)
                    lScroller = World.mLevelNormalScrollSpeed;

                // Game1.timeStep * 60 turns speed per 60 Hz frame into distance for this step. At
                // speed 1 and a step of 1/60 s that is exactly 1 unit; at 1/30 s it is 2.
                World.mScrollDist.Y += lScroller * (Game1.timeStep * 60f);
                World.mTotalDistanceScrolled += World.mScrollSpeed * (Game1.timeStep * 60f);
                World.mBGDistanceScrolled += World.mScrollSpeed * (Game1.timeStep * 60f);

                Game1.PGParticleSystem.MoveCam(World.mScrollDist);

                // The delta is zeroed after MoveCam so nothing else in the frame can apply it a
                // second time.
                World.mScrollDist.Y = 0;
                
                
                World.mScrollSpeed = 1;

                mrLevelIntroTime += lrStep;
                mnLevelTime += lrStep;

                if (mrLevelIntroTime > 4f)
                    mbLevelIntroDone = true;
            }
            // After 1.5 s of intro the doors are told to open on every frame until they report
            // open. This keeps holding after the intro because the intro timer stays above 4.
            if (mrLevelIntroTime > 1.5f && mGame.mDoors.GetState() != eDoorState.open)
            {
                mGame.mDoors.SetState(eDoorState.opening);
            }

            // For the first 3 s of the intro nothing below runs: no tile or spawn updates, no end
            // or game-over checks, no scrolling.
            if (mrLevelIntroTime < 3f)
                return;

            
            CollideBlock.UpdateAllTiles(lrStep);
            SpawnBlock.UpdateAllTiles(lrStep);

            // With no enemies left the current event counts as finished.
            if (EnemyObjManager.ActiveEnemies.Count <= 0)
            {
                World.mbEventInProgress = false;
            }

            int xx = 0;

            // Counts enemies whose Y is above ScreenHeight - 150. Enemies at or below that line
            // don't hold the event open, unless the sub-boss is active.
            for (int i = 0; i < EnemyObjManager.ActiveEnemies.Count; i++)
            {
                if( EnemyObjManager.ActiveEnemies[i].mPosition.Y < (Config.ScreenHeight - 150)  )
                {
                    xx++;
                }
            }

            if (xx <= 0)
            {
                if( !Game1.LevelSubBoss.mbBossActive)
                    World.mbEventInProgress = false;
            }

            // While the level end is pending, the tally runs each frame. Once
            // CheckCompletionConditions passes, after more than 15 s with every active ship off
            // the top, the doors close and HandleGameEnd runs.
            if (mbLevelEndTriggered)
            {
                ShowScoreScreen();

                mrLevelEndTimer += lrStep;

                if (CheckCompletionConditions())
                {
                    if (mGame.mDoors.GetState() != eDoorState.closed)
                    {
                        if (Game1.GameState == eGameState.Playing)
                            mGame.mDoors.SetState(eDoorState.closing);
                    }

                    HandleGameEnd();
                }
            }//Level end

            // Before game over the conditions are checked each frame. After it, the overlay is
            // shown each frame and the timer below counts toward 5 s.
            if (!mbGameOver)
            {
                CheckGameOverConditions();
            }
            else
            {
                mbGameOver = true;
                HUDOverlay.ShowOverLay(eOverlay.gameover);
            }



            if (mbGameOver)
            {
                mnGameOverTimer += lrStep;
            }

            // Five seconds after game over the session ends and the game returns to the lobby.
            if (mnGameOverTimer >= 5f)
            {
                EndGameSession();
            }

            //////////////////////////

            if (!mbBossActive)
            {
                // Without a boss the target speed is 2, or 0 while the battleship pause holds.
                if (World.mbPauseForBattleship)
                {
                    World.mMaxScrollSpeed = 0;
                }
                else
                {
                    World.mMaxScrollSpeed = 2f;
                }
            }
           
            
            if (mnIntroTime < 15)
                DoIntroSequence(lrStep);

            if (mnIntroTime < mnIntroTimeStartScrolling)
            {
                World.mbEventInProgress = true;
                return;
            }

            // The speed moves 0.1 per Update toward the target, so it depends on frame count
            // rather than time: going from 0 to 2 takes 20 updates. Nothing snaps it to the
            // target, so it settles within 0.1 of it.
            if (World.mScrollSpeed < World.mMaxScrollSpeed)
            {
                World.mScrollSpeed += 0.1f;
            }
            else if (World.mScrollSpeed > World.mMaxScrollSpeed)
            {
                World.mScrollSpeed -= 0.1f;
            }

            // With a boss active this second step also pulls toward mBossScrollEffect, so both
            // adjustments can apply in the same frame.
            if (mbBossActive && World.mScrollSpeed < World.mBossScrollEffect)
            {
                World.mScrollSpeed += 0.1f;
            }
            else if (mbBossActive && World.mScrollSpeed > World.mBossScrollEffect)
            {
                World.mScrollSpeed -= 0.1f;
            }

            // The battleship pause overrides both ramps and stops scrolling outright.
            if (World.mbPauseForBattleship)
            {
                World.mScrollSpeed = 0;
            }

            // The boss-run map holds the speed at 10. The camera move is still capped at
            // mLevelNormalScrollSpeed, but the distance totals grow by 10 per frame.
            if (levelPath == "Levels/bosstest.XMP")
            {
                //Keep this fuck at a Watarase boss fight
                World.mScrollSpeed = 10f;
            }

            ProcessRandomRankShit(lrStep);
            
            // Same scrolling step as the intro, but the speed is neither floored nor reset
            // afterwards.
            if (!mbGameOver)
            {

                World.mScrollDist.Y = 0;

                float lScroller = World.mScrollSpeed;

                if (lScroller > World.mLevelNormalScrollSpeed)
                    lScroller = World.mLevelNormalScrollSpeed;

                World.mScrollDist.Y += lScroller * (Game1.timeStep * 60f);

                World.mTotalDistanceScrolled += World.mScrollSpeed * (Game1.timeStep * 60f);
                World.mBGDistanceScrolled += World.mScrollSpeed * (Game1.timeStep * 60f);

                Game1.PGParticleSystem.MoveCam(World.mScrollDist);

               World.mScrollDist.Y = 0;


                // Level time only advances while scrolling. Game over and the start-scrolling gate
                // both skip it.
                mnLevelTime += lrStep;
            }

        }// update
        #endregion

        #region Drawing
        public static void DrawParallax(SpriteBatch spriteBatch)
        {
            


        }//Level DRaw

        public static void DrawFGTiles(SpriteBatch spriteBatch)
        {
            
        }

        public static void DrawTexTiles(SpriteBatch spriteBatch)
        {
            
        }

        #endregion

        #region Completion And Misc

        /// <summary>
        /// If all ships are offscreen, level is over
        /// </summary>
        public static bool CheckCompletionConditions()
        {
            // Ships may only leave after more than 15 s of the level-end phase.
            if (!mbLevelEndTriggered) return false;
            if (mrLevelEndTimer <= 15f) return false;

            int lnActiveShips = 0;
            int lnOffScreenShips = 0;

            // Only slots 0 and 1 are checked, and a slot counts only if it is active and has a
            // ship. A ship counts as gone once its Y is at or above -128.
            for (int i = 0; i < 2; i++)
            {
                if (Player.PlayerActive[i] && Player.Players[i].Ship != null)
                {
                    lnActiveShips++;

                    if (Player.Players[i].Ship.Position.Y <= -128f)
                        lnOffScreenShips++;
                }
            }// Each player

            // With no active ships both counts are 0 and this returns true. With two ships, one at
            // -200 and one at 50, it returns false.
            if (lnOffScreenShips >= lnActiveShips)
                return true;
            else return false;
        }// CheckCompletionConditions

        /// <summary>
        /// Shows the tally and runs each active player's stage counter into the kill chain, which
        /// CashIn pays at 500 a link ("Counter x500"). A full counter of 9999 is run down within
        /// the 10 s after which the ships may leave.
        /// </summary>
        public static void ShowScoreScreen()
        {
            // Called every frame of the level-end phase. It raises the score screen flag and
            // drains counters into the kill chain.
            ScoreManager.mbShowScreen = true;
            // The per-frame amount scales with the step so the drain runs at about 1000 a second.
            // At 1/60 s, 1000/60 = 16.67 rounds up to 17.
            int lnStep = (int)Math.Ceiling(1000f * Game1.timeStep);
            for (int i = 0; i < 2; i++)
            {
                if (Player.PlayerActive[i] && ScoreManager.mnStageCounter[i] > 0)
                {
                    // The amount moved is clamped to what is left, so a counter of 40 drains as
                    // 17, 17, then 6 and never goes negative.
                    int lnMove = Math.Min(lnStep, ScoreManager.mnStageCounter[i]);
                    ScoreManager.mnStageCounter[i] -= lnMove;
                    ScoreManager.mnKillChainAmount[i] += lnMove;
                }
            }
        }// ShowScoreScreen

        /// <summary>
        /// Practise sessions go straight back to the lobby and record no scores.
        /// </summary>
        public static void EndGameSession()
        {
            if (GameModeManager.mbGameIsInPractiseMode)
            {
                ReturnToLobby();
                return;
            }

            // With auto-bomb on, scores are always filed under easy difficulty, whatever
            // difficulty was chosen.
            ePlayDifficulty lDif = GameModeManager.mDifficulty;
            if (GameModeManager.mbAutoBomb)
                lDif = ePlayDifficulty.easy;

			// Scores are recorded only in score attack and never in demo mode. Co-op files one
			// entry: both scores summed under the two gamer tags joined by a comma, with player
			// 0's super style. Otherwise each active player is filed separately.
			if (GameModeManager.mbScoreAttack && !Config.DemoMode)
			{
				if (GameModeManager.mbCoopMode)
				{
					long lnFinalCoop = ScoreManager.mnRealScore[0] + ScoreManager.mnRealScore[1];
					mGame.mHighScoreManager.CreateAndInsertCoopScore(Player.GamerTag[0] + "," + Player.GamerTag[1],
						lnFinalCoop, lDif,
						Player.Players[0].Inventory.mPilotClass,
						Player.Players[1].Inventory.mPilotClass,
						Player.mSuperStyle[0]);
				}
				else
				{
					if (Player.PlayerActive[0])
						mGame.mHighScoreManager.CreateAndInsertScore(
							Player.GamerTag[0], ScoreManager.mnRealScore[0], lDif, Player.Players[0].Inventory.mPilotClass, Player.mSuperStyle[0]);

					if (Player.PlayerActive[1])
						mGame.mHighScoreManager.CreateAndInsertScore(
							Player.GamerTag[1], ScoreManager.mnRealScore[1], lDif, Player.Players[1].Inventory.mPilotClass, Player.mSuperStyle[1]);
				}
			}
			// Replay playback and demo mode are both switched off before leaving, so the next
			// session starts as a live one.
			Config.mbPlayBackReplay = false;

			Config.DemoMode = false;
            ReturnToLobby();
        }// EndSession

        /// <summary>
        /// Records scores like EndGameSession but has no practise or demo checks, then goes to the
        /// credits rather than the menu.
        /// </summary>
        public static void EndGameSessionFullVictory()
        {
            ePlayDifficulty lDif = GameModeManager.mDifficulty;
            if (GameModeManager.mbAutoBomb)
                lDif = ePlayDifficulty.easy;

            if (GameModeManager.mbScoreAttack)
            {
                if (GameModeManager.mbCoopMode)
                {
                    long lnFinalCoop = ScoreManager.mnRealScore[0] + ScoreManager.mnRealScore[1];
                    mGame.mHighScoreManager.CreateAndInsertCoopScore(Player.GamerTag[0] + "," + Player.GamerTag[1],
                        lnFinalCoop, lDif,
                        Player.Players[0].Inventory.mPilotClass,
                        Player.Players[1].Inventory.mPilotClass,
                        Player.mSuperStyle[0]);
                }
                else
                {
                    if (Player.PlayerActive[0])
                        mGame.mHighScoreManager.CreateAndInsertScore(
                            Player.GamerTag[0], ScoreManager.mnRealScore[0], lDif, Player.Players[0].Inventory.mPilotClass, Player.mSuperStyle[0]);

                    if (Player.PlayerActive[1])
                        mGame.mHighScoreManager.CreateAndInsertScore(
                            Player.GamerTag[1], ScoreManager.mnRealScore[1], lDif, Player.Players[1].Inventory.mPilotClass, Player.mSuperStyle[1]);
                }
            }
            ReturnToLobbyFullVictory();
        }// EndSession

        /// <summary>
        /// All players are out of lives, game over.
        /// </summary>
        public static void CheckGameOverConditions()
        {
            // A player is out only with no lives left and no ship. Someone on their last life who
            // still has a ship keeps the game going.
            int lnNumActivePlayers = 0;
            int lnNumPlayersOutOfLives = 0;

            for (int i = 0; i < Player.Players.Length; i++)
            {
                if (Player.PlayerActive[i])
                {
                    lnNumActivePlayers++;

                    if ((Player.PlayerLives[i] <= 0)
                        && (Player.Players[i].Ship == null))
                    {
                        lnNumPlayersOutOfLives++;
                    }
                } //if player is active
            }//each player

            mnDebugActivePlayers = lnNumActivePlayers;
            mnDebugLifeZeroPlayers = lnNumPlayersOutOfLives;

            // With no active players both counts are 0, so this branch also runs.
            if (mnDebugLifeZeroPlayers >= mnDebugActivePlayers)
            {
                int lnContinues = 0;

                // A continue is offered only if continues are allowed and
                // GameModeManager.mnCONTINUES is above zero. Nothing here reduces that count.
                if (GameModeManager.mbContinuesAllowed)
                {
                    lnContinues = GameModeManager.mnCONTINUES;
                    if (lnContinues > 0)
                    {
                        AudioManager.GoQuiet();
                        AudioManager.sfx_announce_Continue.Play();

                        Game1.mPauseMenu.mnContinueCounter = 11;
                        Game1.mPauseMenu.mnContinueTimer = 50;
                        Game1.mPauseMenu.mContinueTicker = 3;

                        Game1.mPauseMenu.mPauseType = ePauseType.ContinuePause;

                        // The cash bonuses on screen are removed, then ten powerup bonuses are
                        // spawned in a row at y 592, 54 px apart. The first is at x =
                        // VertBorderWidth + 20 and the tenth at VertBorderWidth + 506.
                        for (int i = 0; i < CashBonusManager.ActiveParticles.Count; i++)
                        {
                            CashBonusManager.ActiveParticles[i].Die();
                        }

                        for (int i = 0; i < 10; i++)
                        {
                            CashBonusManager.SpawnBonus(false, eBonusType.powerup, new Vector2(Config.VertBorderWidth + 20 + (i * 54), 592), false);
                        }

                        for (int i = 0; i < 4; i++)
                        {
                            // The okay-pressed flag is set for all four pause menu slots before
                            // the continue pause starts.
                            Game1.mPauseMenu.mbWasOkayPressed[i] = true;
                        }

                        // The world is paused and the pause menu takes over as a continue prompt.
                        World.mbPaused = true;
                    }
                }

                // With no continue offered, game over is set. The music stop and announcement play
                // only on the first frame it becomes true.
                if (lnContinues <= 0)
                {
                    if (!mbGameOver)
                    {
                        AudioManager.StopBGM();
                        AudioManager.PlaySound(SoundType.AnnounceGameOver);
                    }

                    mbGameOver = true;
                }
            }//if all ships are at 0 lives

        }// CheckGameOverConditions

        #region Level Five Bullshit

        /// <summary>
        /// Acts on level 1 only: it tells the backdrop to fade out its front and mid layers.
        /// </summary>
        public static void ProcessSpecialBossTriggers()
        {

            int lnLevel = Config.CurrentLevel;
            if (lnLevel != 1)
                return;

            mGame.mBackdrop.SetLayerAction(eLayerName.front, eLayerInstruction.FadeOut);
            mGame.mBackdrop.SetLayerAction(eLayerName.mid, eLayerInstruction.FadeOut);


        }// ProcessSpecialBossTriggers()

        #endregion
        #endregion
        #region Drawing
        /// <summary>
        /// Draws the end-of-level tally only while the level end is pending. It opens and closes
        /// its own SpriteBatch, so the caller must not have one open.
        /// </summary>
        public static void Draw(SpriteBatch lSpriteBatch)
        {
            if (!mbLevelEndTriggered)
                return;

            Vector2 lPos = Vector2.Zero;
            string lString = "";

            lSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            lPos = new Vector2(380, 0f);

            lPos = new Vector2(Config.ScreenWidth / 2 - 210, 450);

            // Player 0's column is right-aligned at 210 px left of centre, and player 1's is
            // left-aligned at 70 px right of centre. Both use rows 420, 450, 500 and 530.
            if (Player.PlayerActive[0])
            {
                lPos = new Vector2(Config.ScreenWidth / 2 - 210, 420);
                DrawRightAligned(lPos, "Counter x500", Color.Red, 1f, lSpriteBatch);

                lPos = new Vector2(Config.ScreenWidth / 2 - 210, 450);

                // The reward is recomputed on every draw from the draining kill chain, so it
                // climbs as the tally runs. A chain of 37 shows 18500.
                ScoreManager.mnKillChainReward[0] = ScoreManager.mnKillChainAmount[0] * 500;
                lString = "" + ScoreManager.mnKillChainReward[0];
                DrawRightAligned(lPos, lString, Color.White, 1f, lSpriteBatch);

                lPos = new Vector2(Config.ScreenWidth / 2 - 210, 500);
                DrawRightAligned(lPos, "Survive Bonus", Color.Red, 1f, lSpriteBatch);

                lPos = new Vector2(Config.ScreenWidth / 2 - 210, 530);

                // Shows "MISS" if the player lost a life this level. Otherwise it shows 10,000,000
                // times the level, which is 30000000 on level 3 and fits in an int up to level
                // 214.
                if (ScoreManager.mbLostLife[0])
                {
                    lString = "MISS";
                }
                else
                {
                    int lSurviveBonus = 10000000 * Config.CurrentLevel;
                    lString = "No Miss!\n" + lSurviveBonus;
                }
                DrawRightAligned(lPos, lString, Color.White, 1f, lSpriteBatch);
            }

            if (Player.PlayerActive[1])
            {
                lPos = new Vector2(Config.ScreenWidth / 2 + 70, 420);
                DrawLeftAligned(lPos, "Counter x500", Color.Red, 1f, lSpriteBatch);

                lPos = new Vector2(Config.ScreenWidth / 2 + 70, 450);

                // Same computation for player 1, mirrored on the right-hand side.
                ScoreManager.mnKillChainReward[1] = ScoreManager.mnKillChainAmount[1] * 500;
                lString = "" + ScoreManager.mnKillChainReward[1];
                DrawLeftAligned(lPos, lString, Color.White, 1f, lSpriteBatch);


                lPos = new Vector2(Config.ScreenWidth / 2 + 70, 500);
                DrawLeftAligned(lPos, "Survive Bonus", Color.Red, 1f, lSpriteBatch);

                lPos = new Vector2(Config.ScreenWidth / 2 + 70, 530);

                if (ScoreManager.mbLostLife[1])
                {
                    lString = "MISS";
                }
                else
                {
                    int lSurviveBonus = 10000000 * Config.CurrentLevel;
                    lString = "No Miss!\n" + lSurviveBonus;
                }

                DrawLeftAligned(lPos, lString, Color.White, 1f, lSpriteBatch);
            }

            lSpriteBatch.End();
        }

        /// <summary>
        /// Draws a drop shadow first, offset by the scale in both axes, in black at half the text's
        /// alpha, then the text at lPos. A zero origin makes lPos the top-left corner.
        /// </summary>
        public static void DrawLeftAligned(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
        {
            SpriteFont lf = Game1.font;
            Vector2 Origin = Vector2.Zero;

            lSpriteBatch.DrawString(lf, lString, lPos + new Vector2(lrScale * 1), new Color(0, 0, 0, lCol.A / 2),
            0, Origin, lrScale, SpriteEffects.None, 0.5f);

            lSpriteBatch.DrawString(lf, lString, lPos + new Vector2(0), lCol,
            0, Origin, lrScale, SpriteEffects.None, 0.5f);
        }

        /// <summary>
        /// The origin is half the measured size, so the string is centred on lPos in both axes.
        /// </summary>
        public static void DrawCenterAligned(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
        {
            SpriteFont lf = Game1.font;
            Vector2 Origin = lf.MeasureString(lString) / 2;

            lSpriteBatch.DrawString(lf, lString, lPos + new Vector2(lrScale * 1), new Color(0, 0, 0, lCol.A / 2),
            0, Origin, lrScale, SpriteEffects.None, 0.5f);

            lSpriteBatch.DrawString(lf, lString, lPos + new Vector2(0), lCol,
            0, Origin, lrScale, SpriteEffects.None, 0.5f);
        }

        /// <summary>
        /// The origin is the full measured width with Y set to 0, so lPos marks the top-right
        /// corner of the text.
        /// </summary>
        public static void DrawRightAligned(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
        {
            SpriteFont lf = Game1.font;
            Vector2 Origin = lf.MeasureString(lString);
            Origin.Y = 0f;

            lSpriteBatch.DrawString(lf, lString, lPos + new Vector2(lrScale * 1), new Color(0, 0, 0, lCol.A / 2),
            0, Origin, lrScale, SpriteEffects.None, 0.5f);

            lSpriteBatch.DrawString(lf, lString, lPos + new Vector2(0), lCol,
            0, Origin, lrScale, SpriteEffects.None, 0.5f);
        }

        public static void DrawScores(SpriteBatch lSpriteBatch)
        {

        }// DrawScores


        #endregion
        #region Transitions

        /// <summary>
        /// Arcade opens the score screen, cashes in scores and saves each surviving ship's weapon
        /// levels, meters and bombs for the next level. Campaign cashes in and returns to the
        /// lobby. Any other mode does nothing here.
        /// </summary>
        public static void HandleGameEnd()
        {
            if (GameModeManager.GetGameMode() == eGameModes.arcade)
            {
                Game1.mArcadeScoreScreen.mbScreenActive = true;
                Game1.SetGameStateFromStaticClass(eGameState.ArcadeScoreScreen);

                ScoreManager.CashIn();

                for (int i = 0; i < Player.Players.Length; i++)
                {
                    // Only players who still have a ship get their carry-over values updated. A
                    // player without one keeps whatever was stored before.
                    if (Player.Players[i].Ship != null)
                    {
                        Player.CARRYOVER_GUN[i] = Player.Players[i].Ship.mnGunLevel;
                        Player.CARRYOVER_LASER[i] = Player.Players[i].Ship.mnLaserLevel;

                        Player.CARRYOVER_MAX[i] = ScoreManager.mbMaxMode[i];

                        Player.CARRYOVER_HYPER[i] = ScoreManager.mrRageMeter[i];
                        Player.CARRYOVER_BOMBCAP[i] = Player.PlayerBombCapacity[i];
                        Player.CARRYOVER_BOMBS[i] = ScoreManager.mnShieldBombEnergyBlocks[i];
                        Player.CARRYOVER_RAGETIMER[i] = Player.Players[i].Ship.mrRageTimer;
                    }
                }

            }
            else if (GameModeManager.GetGameMode() == eGameModes.campaign)
            {
                ScoreManager.CashIn();
                ReturnToLobby();
            }
            
        }//HandleGameEnd

        /// <summary>
        /// Ends the session: switches to menu music, removes all ships, clears the level-end state
        /// and deactivates every player. It then goes to the buy screen in trial mode with gamer
        /// services, or to the main menu otherwise.
        /// </summary>
        public static void ReturnToLobby()
        {
            AudioManager.StopBGM();
            AudioManager.PlayMainMenuMusic();

            Player.RemoveShips();

            mbLevelEndTriggered = false;
            mrLevelEndTimer = 0f;

            for (int i = 0; i < Player.Players.Length; i++)
            {
                Player.PlayerActive[i] = false;
            }

            mGame.mMainMenu.ResetConditions();

            if (Game1.mbTRIAL_MODE_HACK && Game1.mbGAMERSERVICES)
            {
                Game1.SetGameStateFromStaticClass(eGameState.buyme);
            }
            else
            {
                Game1.SetGameStateFromStaticClass(eGameState.MainMenu);
            }

            // High scores are saved only outside trial mode.
            if (!Game1.mbTRIAL_MODE_HACK)
            {
                mGame.mSaveManager.SaveHighScores();
            }
               
        }//ReturnToLobby

        /// <summary>
        /// Same tear-down as ReturnToLobby, but it plays the victory track, always skips the buy
        /// screen, opens the doors and starts the credits.
        /// </summary>
        public static void ReturnToLobbyFullVictory()
        {
            AudioManager.StopBGM();
            AudioManager.PlayDDP();
            
            Player.RemoveShips();

            mbLevelEndTriggered = false;
            mrLevelEndTimer = 0f;

            for (int i = 0; i < Player.Players.Length; i++)
            {
                Player.PlayerActive[i] = false;
            }

            mGame.mMainMenu.ResetConditions();

            // Scores are saved before the credits start, except in trial mode.
            if (!Game1.mbTRIAL_MODE_HACK)
            {
                mGame.mSaveManager.SaveHighScores();
            }

            mGame.mDoors.SetState(eDoorState.opening);
            mGame.mCredits.StartCredits();

            Game1.SetGameStateFromStaticClass(eGameState.Credits);

        }// ReturnToLobby

        #endregion

        #region Boilerplate/Setup/Interaction

        /// <summary>
        /// Removes everything a level leaves behind and resets screen shake, the battleship pause,
        /// both bosses, the enemy tag counter and the backdrop. Both LoadMappyLevel and Restart
        /// call it.
        /// </summary>
        public static void ClearLevel()
        {
            World.mbScreenShake = false;
            World.mScreenShakeOffset.X = 0f;
            World.mScreenShakeOffset.Y = 0f;
            World.mbPauseForBattleship = false;
            World.mrAmountBattleShipHasMoved = 0f;

            // Clear out on-screen enemies
            if (EnemyObjManager.ActiveEnemies.Count > 0)
            {
                for (int i = 0; i < EnemyObjManager.ActiveEnemies.Count; i++)
                {
                    // Each enemy's Children list is emptied before the enemy is forced to die.
                    EnemyObjManager.ActiveEnemies[i].Children.Clear();
                    EnemyObjManager.ActiveEnemies[i].ForceDie_ONLY_USE_WHEN_CLEARING_LEVEL();
                }
            }

            // boss stuff
            Game1.LevelBoss.mbBossActive = false;
            Game1.LevelSubBoss.ClearBoss();
            Game1.LevelSubBoss.mbBossActive = false;

            if (ProjectileObjManager.ActiveProjectiles.Count > 0)
            {
                for (int i = 0; i < ProjectileObjManager.ActiveProjectiles.Count; i++)
                {
                    ProjectileObjManager.ActiveProjectiles[i].Die();
                }
            }

            if (CashBonusManager.ActiveParticles.Count > 0)
            {
                for (int i = 0; i < CashBonusManager.ActiveParticles.Count; i++)
                {
                    CashBonusManager.ActiveParticles[i].Die();
                }

            }

            // The tile, collide and spawn lists must be empty before the Process* methods run, or
            // the new level's objects would pile onto the old ones.
            MappyTile.MappyTiles.Clear();
            MappyTile.NearMappyTiles.Clear();
            MappyTile.FarMappyTiles.Clear();

            CollideBlock.CollideBlocks.Clear();
            SpawnBlock.SpawnBlocks.Clear();

            Config.mnEnemyTagCounter = 0;

            mGame.mBackdrop.Reset();

        }//ClearLevel


        /// <summary>
        /// Sizes the level grid to the map and copies map layer 1 into mnL0_Grid cell by cell.
        /// Unlike the other passes, it keeps the map's own y rather than flipping rows.
        /// </summary>
        public static void ProcessMapTex()
        {
            int lMapX = thisLevel.GetMapX();
            int lMapY = thisLevel.GetMapY();
            mGame.mLevelGrid.InitializeGrid(lMapX, lMapY);
            mGame.mLevelGrid.InitializeCamera();

            for (int y = lMapY - 1; y >= 0; y--)
            {
                for (int x = lMapX - 1; x >= 0; x--)
                {
                    mGame.mLevelGrid.mnL0_Grid[x, y] = thisLevel.GetZeroBasedTileIndex(x, y, 1);
                }
            }

        }// ProcessMapTex

        /// <summary>
        /// Builds tile objects for map layers 2, 1 and 0, with the rows flipped so the map's bottom
        /// row becomes row 0. It also counts tiles per layer and then fills the position arrays.
        /// </summary>
        public static void ProcessMapTextureTiles()
        {
            int lAnim;

            // The scroll limit is the map height in pixels less 12 rows. A 200-row map gives 12800
            // - 768 = 12032.
            World.mMaxScrollDistance = (thisLevel.GetMapY() * 64) - (12 * 64);

            int lRow = 0;

            for (int y = thisLevel.GetMapY() - 1; y >= 0; y--)
            {
                for (int x = 0; x < thisLevel.GetMapX(); x++)
                {
                    // Flips the row so it counts up from the map's bottom. With 200 rows, map y
                    // 199 becomes row 0 and y 0 becomes row 199.
                    lRow = (thisLevel.GetMapY() - 1) - y;

                    lAnim = thisLevel.GetZeroBasedTileIndex(x, y, 2);

                    // A value of -1 marks an empty cell, and no tile is made for it. Map layer 2
                    // becomes tile layer 0 (foreground), 1 becomes 1 (texture) and 0 becomes 2
                    // (parallax).
                    if (lAnim != -1)
                    {
                        AddMappyTile(lAnim, x, lRow, 0);
                        mnMappyFGLayer_TileCount++;
                    }

                    lAnim = thisLevel.GetZeroBasedTileIndex(x, y, 1);

                    if (lAnim != -1)
                    {
                        AddMappyTile(lAnim, x, lRow, 1);
                        mnMappyTexLayer_TileCount++;
                    }

                    lAnim = thisLevel.GetZeroBasedTileIndex(x, y, 0);

                    if (lAnim != -1)
                    {
                        AddMappyTile(lAnim, x, lRow, 2);
                        mnMappyPrlxLayer_TileCount++;
                    }
                }//Each X

            }// Each Y

            InitTileArrays();

        }//ProcessMapTextureTiles

        /// <summary>
        /// Must be called before any method that uses mGame.
        /// </summary>
        public static void Init(Game1 lGame)
        {
            mGame = lGame;

        }// Init

        /// <summary>
        /// Sizes each position array from its counter and copies Y values in list order. The
        /// texture array reads MappyTiles, the foreground array NearMappyTiles and the parallax
        /// array FarMappyTiles, and no list may hold more entries than its counter or the copy
        /// throws IndexOutOfRangeException.
        /// </summary>
        static void InitTileArrays()
        {
            mnMappyTexLayer_StartTileLoopAt = 0;
            maMappyTexLayer_PosArray = new float[mnMappyTexLayer_TileCount];

            for (int i = 0; i < MappyTile.MappyTiles.Count; i++)
            {
                maMappyTexLayer_PosArray[i] = MappyTile.MappyTiles[i].Position.Y;
            }

            //////////////////////////
            
            mnMappyFGLayer_StartTileLoopAt = 0;
            maMappyFGLayer_PosArray = new float[mnMappyFGLayer_TileCount];

            for (int i = 0; i < MappyTile.NearMappyTiles.Count; i++)
            {
                    maMappyFGLayer_PosArray[i] = MappyTile.NearMappyTiles[i].Position.Y;
            }

            //////////////////////////

            mnMappyPrlxLayer_StartTileLoopAt = 0;
            maMappyPrlxLayer_PositionArray = new float[mnMappyPrlxLayer_TileCount];

            for (int i = 0; i < MappyTile.FarMappyTiles.Count; i++)
            {
                maMappyPrlxLayer_PositionArray[i] = MappyTile.FarMappyTiles[i].Position.Y;
            }
        }

        /// <summary>
        /// Creates a collide block for every non-empty cell of map layer 7, passing the cell's
        /// value as its tile index. Rows are flipped as in the other passes.
        /// </summary>
        public static void ProcessMapCollisionTiles()
        {
            int lState;

            int lRow = 0;

            for (int y = thisLevel.GetMapY() - 1; y >= 0; y--)
            {
                for (int x = 0; x < thisLevel.GetMapX(); x++)
                {
                    lRow = (thisLevel.GetMapY() - 1) - y;

                    lState = thisLevel.GetZeroBasedTileIndex(x, y, 7);

                    if (lState != -1)
                    {
                        AddCollideBlock(x, lRow, lState);
                    }
                }//Each X
            }// Each Y
        }//ProcessMapCollisionTiles

        /// <summary>
        /// For each non-empty cell in map layer 3 it creates a spawn block. Layers 4, 5 and 6
        /// supply the spawn side, the row and the behaviour tile, and layer 7 supplies the
        /// modifier.
        /// </summary>
        public static void ProcessMapEntityTiles()
        {
            int lEntity, lNArg0, lNArg1, lNArg2, lBehaviour;

            int lRow = 0;

            for (int y = thisLevel.GetMapY() - 1; y >= 0; y--)
            {
                for (int x = 0; x < thisLevel.GetMapX(); x++)
                {
                    lRow = (thisLevel.GetMapY() - 1) - y;

                    lEntity = thisLevel.GetZeroBasedTileIndex(x, y, 3);
                    lNArg0 = thisLevel.GetZeroBasedTileIndex(x, y, 4);
                    lNArg1 = thisLevel.GetZeroBasedTileIndex(x, y, 5);
                    lNArg2 = thisLevel.GetZeroBasedTileIndex(x, y, 6);
                    // Layer 7 is the same layer that creates collide blocks, so one cell value
                    // serves both purposes. It reaches AddEntityBlock as the modifier, while the
                    // behaviour comes from layer 6.
                    lBehaviour = thisLevel.GetZeroBasedTileIndex(x, y, 7);

                    if (lEntity != -1)
                    {
                        AddEntityBlock(x, lRow, lNArg0, lNArg1, lNArg2, lEntity, lBehaviour);
                    }
                }//Each X
            }// Each Y   
        }//ProcessMapEntityTiles

        #region ObjectInstancing
        /// <summary>
        /// Add an instance to the correct array/active and make sure its 
        /// ready for update
        /// </summary>
        public static void AddMappyTile(int lTileIndex, int lnX, int lnY, int layer)
        {
            // Converts the column to the tile's centre X and the row to a Y that rises up the map
            // from the screen bottom. Column 3 gives 3*64 + 32 = 224, and row 10 gives
            // ScreenHeight - 640.
            lnX = lnX * TileWidth + TileWidth / 2;
            lnY = Config.ScreenHeight + (lnY * -TileHeight);

            // The result is not stored here; whatever the MappyTile constructor does with the new
            // tile decides where it ends up.
            MappyTile lTile = new MappyTile(lnX, lnY, lTileIndex, layer);
        }//AddMappyTile

        public static void AddCollideBlock(int lnX, int lnY, int lTileIndex)
        {
            lnX = lnX * TileWidth + TileWidth / 2;
            lnY = Config.ScreenHeight + (lnY * -TileHeight);

            CollideBlock lCollideBlock = new CollideBlock(lnX, lnY, lTileIndex);
        }//AddCollideBlock

        public static void AddEntityBlock(int lnX, int lnY, int SpawnSide, int yRow, int lnBehaveTileIndex,
            int lnEntityTileIndex, int lnModTileIndex)
        {
            // Same grid-to-pixel conversion as AddMappyTile: column centre for X and rows counted
            // up from the screen bottom for Y.
            lnX = lnX * TileWidth + TileWidth / 2;
            lnY = Config.ScreenHeight + (lnY * -TileHeight);

            // The row value becomes a signed offset of half-tile steps around 19. A value of 25
            // gives (25 - 19) * 32 = 192, and 10 gives -288.
            yRow = yRow - 19;
            yRow = yRow * TileHeight / 2;

            int lnModQuantity, lnModCluster;

            // The modifier cell picks a cluster (slow 1, normal 2, fast 3) and a quantity (2, 4 or
            // 10). The num1, num2 and num3 tiles pick a cluster with quantity 1.
            MappyTileType lMapType = (MappyTileType)lnModTileIndex;

            if (lMapType == MappyTileType.Mod_normx2)
            {
                lnModCluster = 2;
                lnModQuantity = 2;
            }
            else if (lMapType == MappyTileType.Mod_normx4)
            {
                lnModCluster = 2;
                lnModQuantity = 4;
            }
            else if (lMapType == MappyTileType.mod_normx10)
            {
                lnModCluster = 2;
                lnModQuantity = 10;
            }
            else if (lMapType == MappyTileType.Mod_slowx2)
            {
                lnModCluster = 1;
                lnModQuantity = 2;
            }
            else if (lMapType == MappyTileType.Mod_slowx4)
            {
                lnModCluster = 1;
                lnModQuantity = 4;
            }
            else if (lMapType == MappyTileType.Mod_slowx10)
            {
                lnModCluster = 1;
                lnModQuantity = 10;
            }
            else if (lMapType == MappyTileType.Mod_fastx2)
            {
                lnModCluster = 3;
                lnModQuantity = 2;
            }
            else if (lMapType == MappyTileType.Mod_fastx4)
            {
                lnModCluster = 3;
                lnModQuantity = 4;
            }
            else if (lMapType == MappyTileType.mod_fastx10)
            {
                lnModCluster = 3;
                lnModQuantity = 10;
            }
            else if (lMapType == MappyTileType.num1)
            {
                lnModCluster = 1;
                lnModQuantity = 1;
            }
            else if (lMapType == MappyTileType.num2)
            {
                lnModCluster = 2;
                lnModQuantity = 1;
            }
            else if (lMapType == MappyTileType.num3)
            {
                lnModCluster = 3;
                lnModQuantity = 1;
            }
            else
            {
                // Any other value, including an empty cell's -1 unless the enum maps it, falls
                // back to cluster 2 with quantity 1.
                lnModCluster = 2;
                lnModQuantity = 1;
            }

            eEnemyBehaviour BehaveIntended = IntendedBehaviour(lnBehaveTileIndex);

            SpawnBlock lSpawnBlock = new SpawnBlock(lnX, lnY, SpawnSide, yRow, BehaveIntended, lnEntityTileIndex, lnModQuantity, lnModCluster);
        }//AddEntityBlock

        /// <summary>
        /// Maps a behaviour tile to an enemy behaviour. A few names differ: SnakeVertical gives
        /// swayleftright, HairPinRight gives hairpin_side, SpaceInvaders gives dropin and
        /// triggersubboss gives trainMaster. Horiz, Vertical and any unlisted value give
        /// simplescroll.
        /// </summary>
        public static eEnemyBehaviour IntendedBehaviour(int lnTile)
        {
            MappyTileType IntendedBehave = (MappyTileType)lnTile;

            eEnemyBehaviour BehaveIntended = eEnemyBehaviour.simplescroll;

            if (IntendedBehave == MappyTileType.Behaviour_SnakeVertical)
            {
                BehaveIntended = eEnemyBehaviour.swayleftright;
            }
            else if (IntendedBehave == MappyTileType.Behaviour_SnakeHoriz)
            {
                BehaveIntended = eEnemyBehaviour.snakehoriz;
            }
            else if (IntendedBehave == MappyTileType.Behaviour_HairPinUp)
            {
                BehaveIntended = eEnemyBehaviour.hairpinup;
            }
            else if (IntendedBehave == MappyTileType.Behaviour_HairPinDown)
            {
                BehaveIntended = eEnemyBehaviour.hairpindown;
            }
            else if (IntendedBehave == MappyTileType.Behaviour_HairPinRight)
            {
                BehaveIntended = eEnemyBehaviour.hairpin_side;
            }
            else if (IntendedBehave == MappyTileType.Behaviour_HairPinLeft)
            {
                BehaveIntended = eEnemyBehaviour.hairpinleft;
            }
            else if (IntendedBehave == MappyTileType.Behaviour_Horiz)
            {
                BehaveIntended = eEnemyBehaviour.simplescroll;
            }
            else if (IntendedBehave == MappyTileType.Behaviour_Vertical)
            {
                BehaveIntended = eEnemyBehaviour.simplescroll;
            }
            else if (IntendedBehave == MappyTileType.Behaviour_SpaceInvaders)
            {
                BehaveIntended = eEnemyBehaviour.dropin;
            }
            else if (IntendedBehave == MappyTileType.triggersubboss)
            {
                BehaveIntended = eEnemyBehaviour.trainMaster;
            }
            else
                BehaveIntended = eEnemyBehaviour.simplescroll;

            return BehaveIntended;
        }//IntendedBehaviour

        #endregion
        #endregion
    }// LevelManager
}// namespace Chronoblast
