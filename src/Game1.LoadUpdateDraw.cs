/*
 * Runs the game's frame loop. The constructor sets the back-buffer size and the fixed rectangles.
 * LoadContent loads what the loading screen needs and starts a background thread for the sprite
 * textures, while LoadGame builds every screen and manager and then raises
 * mLoadScreen.mbGameLoaded. Update applies any requested state change and runs the current
 * eGameState's screen; the Loading state waits on the sprites, the loaded flag and profile
 * preparation before moving to the main menu. Draw renders the current state into mRT_GAMEDRAW,
 * adds the HUD and console, and PresentGameDraw then places that render target on the back buffer.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Chronoblast
{
    public partial class Game1
    {
        public GraphicsDeviceManager graphics;
        public SpriteBatch spriteBatch;

        /// <summary>
        /// Seconds of instruction pages at character select before play starts; A skips them.
        /// </summary>
        const float START_GAME_DELAY = 10f;
        /// <summary>
        /// Updates to wait on the loading screen after loading before the profile's saves are read.
        /// </summary>
        const int GAME_PREP_DELAY_UPDATES = 30;

        /// <summary>
        /// The game draws at 1280x720 into mRT_GAMEDRAW; the Options values then place that picture
        /// on the back buffer.
        /// </summary>
        public Game1()
        {
            // The back buffer asks for Config.ScreenWidth by Config.ScreenHeight, the same size as
            // mRT_GAMEDRAW, so at scale 1 with no stretch or rotation the picture maps onto it
            // pixel for pixel.
            graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = Config.ScreenWidth;
            graphics.PreferredBackBufferHeight = Config.ScreenHeight;
            Content.RootDirectory = "Content";
            mGameRef = this;

            mnNumSamples = 60;
            mTotalRenderTime = new Stopwatch();
            // mTotalUpdateTime is restarted at the top of each Update and read at its end, so
            // mrLastUpdateTime holds that call's duration in seconds, base.Update included.
            mTotalUpdateTime = new Stopwatch();

            // A 5% inset on each side of a 1280x720 screen: 64 is 5% of 1280 and 36 is 5% of 720,
            // which leaves 1152 by 648.
            SafeAreaRectangle = new Rectangle(64, 36, 1152, 648);
            rFullScreenRect = new Rectangle(0, 0, Config.ScreenWidth, Config.ScreenHeight);
            // ViewPortRect starts as the full screen and is passed into TryToGuessAspect on every
            // PresentGameDraw.
            ViewPortRect = rFullScreenRect;

            SignedInGamer.SignedOut += SignedInGamer_SignedOut;
        }

        protected override void LoadContent()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            VirtualGamePad.AttachIfNoController();

            font = Content.Load<SpriteFont>("Tahoma");
            // One Tahoma font is loaded and shared by all four font fields.
            arcadefont = font;
            font_Coll = font;
            mConsoleFont = font;

            // A 1x1 white pixel: drawn into a rectangle with a tint, it fills that rectangle with
            // the tint colour, which is how DrawStringWithBox makes its translucent black box. The
            // hitbox and safe-area textures reuse it.
            fillTexture = new Texture2D(GraphicsDevice, 1, 1);
            fillTexture.SetData(new[] { Color.White });
            hitboxTexture = fillTexture;
            safeAreaCallibrator = fillTexture;
            loadDisk = Content.Load<Texture2D>(@"Graphics\Loading\loaddisk");
            // One splash image only; DrawLoading draws index 0 over the full screen.
            mSplashScreens = new Texture2D[] { Content.Load<Texture2D>(@"Graphics\Loading\splash") };
            BUYME_SCREEN = Content.Load<Texture2D>(@"Graphics\Menus\buyme");

            // Every Draw renders into this target at game resolution first; only PresentGameDraw
            // touches the back buffer.
            mRT_GAMEDRAW = new RenderTarget2D(GraphicsDevice, Config.ScreenWidth, Config.ScreenHeight);

            mConsole = new garrovanConsole(this, mConsoleFont, Config.ScreenWidth, Config.ScreenHeight, 20, 0.5f);
            mButtonSettingsList = new ButtonManagerMasterSettingsList();
            mSaveManager = new SaveGameManager(this);
            mHighScoreManager = new HighScoreManager(this);
            mNetworkManager = new NetworkManager(this);

            mLoadScreen = new LoadingScreen();
            mLoadScreen.Init(this);

            // The sprite textures load on a background thread so the loading screen keeps
            // animating. UpdateLoading returns early until mbSprites_Are_Loaded is set.
            // IsBackground lets the process exit without waiting for the thread.
            mSpriteThread = new Thread(LoadSpriteTextures);
            mSpriteThread.IsBackground = true;
            mSpriteThread.Start();
        }

        /// <summary>
        /// Runs once on the loading screen's thread: builds every screen and manager, loads the
        /// audio, and only then reports the game loaded.
        /// </summary>
        public void LoadGame()
        {
            // DrawLoading shows loadingText after "LOADING", so each assignment names the stage
            // LoadGame has reached.
            loadingText = "Screens";
            mBackdrop = new NewBackground(GraphicsDevice, Content, this);
            mBackdrop.LoadContent(Content);
            mLevelGrid = new NewLevelTiles(this);
            mDoors = new SlidingDoors(this);
            mDoors.LoadContent(Content);
            mMainMenu = new MainMenu(Content, this);
            mScreenAdjust = new OptionsMenu(Content, this);
            mHighScoreScreen = new HighScoreScreen(this);
            mPauseMenu = new PauseMenu(Content, this);
            mPractiseMenu = new PractiseMenu(this);
            CharSelectScreen = new CharacterSelectionScreen(Content, this);
            CharSelectScreen.LoadContent();
            mArcadeScoreScreen = new ScoreScreen(this);
            mArcadeScoreScreen.LoadContent(Content);
            mCredits = new Credits(this);
            mAnalyser = new Analyser(this, GraphicsDevice);
            mBomb = new Bomb(this);
            actionLines = new ActionLines(GraphicsDevice, Content, 1f);

            loadingText = "Game";
            LevelManager.Init(this);
            Player.GamerTag = new string[2];
            Player.ResetCarryOver();
            World.Initialize();
            HitboxManager.Initialize();
            EnemyObjManager.Initialize();
            ParticleObjManager.Initialize();
            NormPartObjManager.Initialize();
            CashBonusManager.Initialize();
            TextParticleManager.Init();
            BossExplosions.init();
            SuicideBulletSpawners.Reset();
            ShopItemsList.InitItems();
            AudioContent.Initialize();
            ProjectileObjManager.Initialize(this);
            // These particle systems are handed the spriteBatch created in LoadContent, so
            // LoadGame has to run after LoadContent.
            PGParticleSystem.Init(1f, Content, spriteBatch, 2000);
            PGParticleSystem.Load();
            PGPBlobs.Init(1f, Content, spriteBatch, 1000);
            PGPBlobs.Load();
            PGPExplosions.Init(1f, Content, spriteBatch, 1000);
            PGPExplosions.Load();

            loadingText = "Audio";
            AudioManager.mGame = this;
            AudioManager.Initialize();
            AudioManager.LoadContent(Content);

            // Set last, after the audio has loaded. Both UpdateLoading and the per-frame
            // AudioManager and high-score updates in Update wait on this flag, so they only start
            // once every object above exists.
            mLoadScreen.mbGameLoaded = true;
        }

        /// <summary>
        /// Starts a run from the current stage settings: level 1, or the practise stage and rank.
        /// Joined players and their controllers stay as they are, so the pause menu's restart can
        /// respawn them.
        /// </summary>
        public void ResetNewGame(Game1 lGame)
        {
            Cleanup();
            ClearReplay();
            // Practise mode starts at Config.PRACTISE_LEVEL and any other mode at level 1.
            // CurrentLevel is set before InitPlayingConditions runs and before the level is
            // loaded.
            Config.CurrentLevel = GameModeManager.mbGameIsInPractiseMode ? Config.PRACTISE_LEVEL : 1;
            GameModeManager.InitPlayingConditions();
            // Practise mode takes its rank from Config.PRACTISE_RANK and leaves the player
            // carry-over alone. A normal run resets the carry-over instead and keeps World.RANK as
            // InitPlayingConditions left it.
            if (GameModeManager.mbGameIsInPractiseMode)
            {
                World.RANK = Config.PRACTISE_RANK;
            }
            else
            {
                Player.ResetCarryOver();
            }
            World.mbPaused = false;
            // The doors start closed, and the level is loaded last, after the rank and playing
            // conditions are set.
            mDoors.SetState(eDoorState.closed);
            LevelManager.LoadMappyLevel(Config.CurrentLevel);
        }

        /// <summary>
        /// Opens the store for the pad; the billing service never completes a purchase here.
        /// </summary>
        public void MarketPlace(PlayerIndex lPlayerIndex)
        {
            Guide.ShowMarketplace(lPlayerIndex);
        }

        /// <summary>
        /// Centred text over a translucent box, inside a batch the caller has begun.
        /// </summary>
        public void DrawStringWithBox(SpriteBatch lBatch, SpriteFont lFont, Vector2 lPos, string lString, Color lCol, float lrScale)
        {
            // The box is the scaled text size plus 8 pixels of padding on each side horizontally
            // and 4 vertically, centred on lPos. For example, text measuring 100x20 at scale 1
            // drawn at (640,360) gives a box at (582,346) sized 116x28.
            Vector2 lSize = lFont.MeasureString(lString) * lrScale;
            lBatch.Draw(fillTexture, new Rectangle((int)(lPos.X - lSize.X / 2 - 8), (int)(lPos.Y - lSize.Y / 2 - 4), (int)lSize.X + 16, (int)lSize.Y + 8), new Color(0, 0, 0, 80));
            // The origin is half the unscaled size because SpriteBatch applies the origin before
            // scaling, so the text centres on lPos just as the box does.
            lBatch.DrawString(lFont, lString, lPos, lCol, 0, lFont.MeasureString(lString) / 2, lrScale, SpriteEffects.None, 0.5f);
        }

        /// <summary>
        /// The ground layers, in a batch of their own.
        /// </summary>
        public void DrawGround(SpriteBatch lBatch)
        {
            lBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // Parallax, then texture tiles, then foreground tiles: in a Deferred batch each is
            // drawn over the one before.
            LevelManager.DrawParallax(lBatch);
            LevelManager.DrawTexTiles(lBatch);
            LevelManager.DrawFGTiles(lBatch);
            lBatch.End();
        }

        protected override void Update(GameTime gameTime)
        {
            mTotalUpdateTime.Restart();
            NumUpdates++;
            mGameTime = gameTime;
            trueTimeStep = (float)gameTime.ElapsedGameTime.TotalSeconds;
            // Each frame timeStep starts as the real elapsed seconds. Only UpdatePlaying scales it
            // by mGameSpeedPercent, so the menus, the debounce and the unpause countdown run in
            // real time.
            timeStep = trueTimeStep;
            VirtualGamePad.Update();

            // A state asked for through RequestedGameState is applied here, before the switch, so
            // the new screen gets this frame's update.
            if (GameState != RequestedGameState)
            {
                SetGameState(RequestedGameState);
            }
            // Counts down once per update in every state. UpdateBuyMe ignores input until it
            // reaches zero.
            if (BUYMEDEBOUNCE > 0)
            {
                BUYMEDEBOUNCE--;
            }
            // Counts down in real seconds in any state and stops once it is at or below zero, so
            // it can end slightly negative.
            if (mPauseMenu != null && mPauseMenu.mrTimeSinceUnpause > 0)
            {
                mPauseMenu.mrTimeSinceUnpause -= trueTimeStep;
            }

            switch (GameState)
            {
                case eGameState.Loading:
                    UpdateLoading(gameTime);
                    break;
                case eGameState.MainMenu:
                    ScrollMenuBackdrop();
                    MenuEmitter.Update(gameTime);
                    mMainMenu.Update(gameTime, mActivePlayerIndex);
                    break;
                case eGameState.AdjustScreen:
                    ScrollMenuBackdrop();
                    mScreenAdjust.Update(gameTime, mActivePlayerIndex);
                    break;
                case eGameState.HighScoreScreen:
                    mHighScoreScreen.Update(trueTimeStep);
                    break;
                case eGameState.PractiseMenu:
                    ScrollMenuBackdrop();
                    mPractiseMenu.Update();
                    break;
                case eGameState.CharSelect:
                    ScrollMenuBackdrop();
                    CharSelectScreen.Update(gameTime);
                    // The start also requires that no state change is pending, so a request to
                    // leave CharSelect made this frame is not overridden by starting play. With a
                    // delay of 10, play starts on the first update after the timer passes 10
                    // seconds.
                    if (CharSelectScreen.mrStartGameTimer > START_GAME_DELAY && GameState == RequestedGameState)
                    {
                        // The run is reset and its level loaded before the state becomes Playing,
                        // so the first UpdatePlaying finds the level ready.
                        ResetNewGame(this);
                        SetGameState(eGameState.Playing);
                    }
                    break;
                case eGameState.Credits:
                    mCredits.Update();
                    mDoors.Update();
                    break;
                case eGameState.ArcadeScoreScreen:
                    mArcadeScoreScreen.Update(gameTime);
                    mDoors.Update();
                    break;
                case eGameState.Playing:
                    UpdatePlaying(gameTime);
                    break;
                case eGameState.buyme:
                    UpdateBuyMe();
                    break;
            }

            // Gated because AudioManager and the high-score manager are only ready once LoadGame
            // has finished. The console updates from the first frame.
            if (mLoadScreen.mbGameLoaded)
            {
                AudioManager.Update(gameTime);
                mHighScoreManager.Update();
            }
            mConsole.Update(trueTimeStep);

            base.Update(gameTime);
            mrLastUpdateTime = (float)mTotalUpdateTime.Elapsed.TotalSeconds;
        }

        /// <summary>
        /// Waits for the sprites, the game and the audio, then prepares the signed-in profile
        /// (its saves) and goes to the main menu with its music.
        /// </summary>
        private void UpdateLoading(GameTime gameTime)
        {
            // The disk turns 4 radians per second and the scroll moves 120 pixels left per second,
            // both in real time and even while the sprites are still loading.
            diskRotate += trueTimeStep * 4f;
            loadscrollX -= trueTimeStep * 120f;
            // The game's loads start once the sprites' are done: both use the one ContentManager.
            if (!mbSprites_Are_Loaded)
            {
                return;
            }
            mLoadScreen.Update(gameTime);
            if (!mLoadScreen.mbGameLoaded)
            {
                return;
            }
            // Preparation runs only once. After mbGAME_PREPARED is set, any later Loading update
            // goes straight on to the menu.
            if (!mbGAME_PREPARED)
            {
                mActivePlayerIndex = PlayerIndex.One;
                mActivePlayerGamerTag = Gamer.SignedInGamers[mActivePlayerIndex].Gamertag;
                // The counter only advances while the game is unprepared. With a limit of 30,
                // HandleStorageDevice is first called on the 30th such update, when the count
                // reaches 30. If it returns false, it is retried on every later update.
                mnGAME_PREP_DELAY_UPDATES++;
                if (mnGAME_PREP_DELAY_UPDATES < GAME_PREP_DELAY_UPDATES || !HandleStorageDevice())
                {
                    return;
                }
                mbGAME_PREPARED = true;
                // The network manager is prepared once, only after the storage check has passed.
                mNetworkManager.Prepare();
            }
            mMainMenu.ResetConditions();
            AudioManager.PlayMainMenuMusic();
            SetGameState(eGameState.MainMenu);
        }

        private void UpdatePlaying(GameTime gameTime)
        {
            // While paused, only the pause menu updates: the world, timers, HUD and doors all
            // freeze.
            if (World.mbPaused)
            {
                mPauseMenu.Update(gameTime, mActivePlayerIndex);
                return;
            }
            // At 100 this is real time; at 50 a 1/60 s frame becomes a 1/120 s step. Player.Update
            // and the HUD updates receive gameTime rather than timeStep.
            timeStep = trueTimeStep * mGameSpeedPercent / 100f;

            RefreshCollisionGrids();
            Player.Update(gameTime);
            LevelManager.Update(timeStep);
            Timer.Update(timeStep);
            EnemyObjManager.Update(timeStep);
            LevelSubBoss.UpdateEntireBoss(timeStep);
            LevelBoss.UpdateEntireBoss(timeStep);
            mBomb.Update(timeStep);
            ProjectileObjManager.Update(timeStep);
            // WaitForThreadsToComplete sits between the threaded projectile update and the cancel
            // pass, so bullet cancels are processed only after the threaded work has returned.
            ProjectileObjManager.UpdateWithThreading();
            ProjectileObjManager.WaitForThreadsToComplete();
            ProjectileObjManager.ProcessNecessaryBulletCancels();
            ParticleObjManager.Update(timeStep);
            NormPartObjManager.Update(timeStep);
            CashBonusManager.Update(timeStep);
            TextParticleManager.UpdateActives(timeStep);
            // The active text particles are updated first, then CleanUp runs on them.
            TextParticleManager.CleanUp();
            PGParticleSystem.Update(timeStep, Vector2.Zero);
            PGPBlobs.Update(timeStep, Vector2.Zero);
            PGPExplosions.Update(timeStep, Vector2.Zero);
            BossExplosions.Update(timeStep);
            SuicideBulletSpawners.Update();
            Node.UpdateNodes(timeStep);
            // The pools are pruned once everything that reads this frame's grids has run.
            Cleanup();
            // The HUD, fader and doors update after Cleanup has pruned the pools.
            mGameHud.Update(gameTime);
            HUDOverlay.Update(gameTime);
            HUDHowTo.Update(gameTime);
            mScreenFader.Update(timeStep);
            mDoors.Update();
        }

        /// <summary>
        /// The grids are rebuilt from this frame's positions before anything asks them.
        /// </summary>
        private static void RefreshCollisionGrids()
        {
            // The grids are static and shared. Each of the six is flagged dirty immediately before
            // its Refresh on every unpaused playing frame.
            mCollideBlockCollGrid.mbDirty = true;
            mCollideBlockCollGrid.Refresh();
            mEnemyCollGrid.mbDirty = true;
            mEnemyCollGrid.Refresh();
            mEnemyProjGrid.mbDirty = true;
            mEnemyProjGrid.Refresh();
            mLargeEnemyProjGrid.mbDirty = true;
            mLargeEnemyProjGrid.Refresh();
            mPlayerProjGrid.mbDirty = true;
            mPlayerProjGrid.Refresh();
            mCashCollGrid.mbDirty = true;
            mCashCollGrid.Refresh();
        }

        /// <summary>
        /// The buy screen (trial only): after the debounce, A opens the store and B goes back to
        /// the menu, or quits when the player was leaving the game.
        /// </summary>
        private void UpdateBuyMe()
        {
            // Update decrements BUYMEDEBOUNCE before this runs. After A sets it to 60, the next 59
            // updates return here and input is read again on the 60th.
            if (BUYMEDEBOUNCE > 0)
            {
                return;
            }
            GamePadState lPad = GamePad.GetState(mActivePlayerIndex);
            // A is checked first, so if A and B are both held, only A acts. B has no debounce of
            // its own.
            if (lPad.IsButtonDown(Buttons.A))
            {
                MarketPlace(mActivePlayerIndex);
                BUYMEDEBOUNCE = 60;
            }
            else if (lPad.IsButtonDown(Buttons.B))
            {
                if (mbExitting)
                {
                    Exit();
                }
                else
                {
                    mMainMenu.ResetConditions();
                    SetGameState(eGameState.MainMenu);
                }
            }
        }

        protected override void Draw(GameTime gameTime)
        {
            // Every state draws into the game-size target, which is cleared black first.
            GraphicsDevice.SetRenderTarget(mRT_GAMEDRAW);
            GraphicsDevice.Clear(Color.Black);

            switch (GameState)
            {
                case eGameState.Loading:
                    DrawLoading();
                    break;
                case eGameState.MainMenu:
                    mMainMenu.Draw(spriteBatch);
                    break;
                case eGameState.AdjustScreen:
                    mScreenAdjust.Draw(spriteBatch);
                    break;
                case eGameState.HighScoreScreen:
                    mHighScoreScreen.Draw(spriteBatch);
                    break;
                case eGameState.PractiseMenu:
                    mPractiseMenu.Draw(spriteBatch);
                    break;
                case eGameState.CharSelect:
                    CharSelectScreen.Draw(spriteBatch);
                    break;
                case eGameState.Credits:
                    mCredits.Draw(spriteBatch, font);
                    mDoors.Draw(spriteBatch);
                    break;
                case eGameState.ArcadeScoreScreen:
                    // The score screen is drawn over the play scene, which gets no update in this
                    // state, and the doors go on top.
                    DrawPlaying(gameTime);
                    mArcadeScoreScreen.Draw(spriteBatch);
                    mDoors.Draw(spriteBatch);
                    break;
                case eGameState.Playing:
                    DrawPlaying(gameTime);
                    mDoors.Draw(spriteBatch);
                    // The pause menu is drawn last, over the play scene and the doors.
                    if (World.mbPaused)
                    {
                        mPauseMenu.Draw(spriteBatch);
                    }
                    break;
                case eGameState.buyme:
                    spriteBatch.Begin();
                    spriteBatch.Draw(BUYME_SCREEN, rFullScreenRect, Color.White);
                    spriteBatch.End();
                    break;
            }
            // The HUD and console are drawn into the same target in every state, after the state's
            // own drawing, so they sit on top and are scaled and rotated along with it.
            DrawHud(gameTime, spriteBatch);
            if (mConsole != null)
            {
                mConsole.Draw(spriteBatch);
            }

            // With the back buffer selected again and cleared black, any area the placed picture
            // does not cover, because of scale, stretch or rotation, stays black.
            GraphicsDevice.SetRenderTarget(null);
            GraphicsDevice.Clear(Color.Black);
            PresentGameDraw();

            base.Draw(gameTime);
            StartRenderProfile();
        }

        private void DrawLoading()
        {
            spriteBatch.Begin();
            spriteBatch.Draw(mSplashScreens[0], rFullScreenRect, Color.White);
            // Half the texture size is used as the origin, so the disk spins about its centre at
            // (1180,620).
            spriteBatch.Draw(loadDisk, new Vector2(1180, 620), null, Color.White, diskRotate, new Vector2(loadDisk.Width / 2, loadDisk.Height / 2), 1f, SpriteEffects.None, 0f);
            spriteBatch.DrawString(font, "LOADING " + loadingText + " " + AudioManager.internalLoadText, new Vector2(60, 640), Color.White);
            spriteBatch.End();
        }

        private void DrawPlaying(GameTime gameTime)
        {
            // Layers are drawn back to front across separate batches: background, GameDraw, the
            // bosses, then one alpha batch of enemies, nodes, player shots, other projectiles and
            // text, then lasers, cash, three additive particle systems, boss explosions, the bomb,
            // and finally the HUD batch. Moving a call changes what is drawn over what.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            DrawBackground(gameTime, spriteBatch);
            spriteBatch.End();
            GameDraw(spriteBatch, gameTime);

            // These are called between batches rather than inside one, so they begin and end their
            // own, as the lasers, cash and particle renders below do.
            LevelSubBoss.Draw(spriteBatch);
            LevelBoss.Draw(spriteBatch);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            for (int i = 0; i < EnemyObjManager.ActiveEnemies.Count; i++)
            {
                EnemyObjManager.ActiveEnemies[i].Draw(spriteBatch);
            }
            for (int i = 0; i < Node.Nodes.Count; i++)
            {
                Node.Nodes[i].Draw(spriteBatch);
            }
            for (int i = 0; i < ProjectileObjManager.ActivePlayer.Count; i++)
            {
                ProjectileObjManager.ActivePlayer[i].Draw(spriteBatch);
            }
            for (int i = 0; i < ProjectileObjManager.ActiveProjectiles.Count; i++)
            {
                ProjectileObjManager.ActiveProjectiles[i].Draw(spriteBatch);
            }
            TextParticleManager.Draw(spriteBatch);
            spriteBatch.End();
            ProjectileObjManager.DrawEnemyLasers(spriteBatch);
            CashBonusManager.Draw(spriteBatch);
            PGParticleSystem.Render(BlendState.Additive, SpriteSortMode.Deferred, 1f);
            PGPBlobs.Render(BlendState.Additive, SpriteSortMode.Deferred, 1f);
            PGPExplosions.Render(BlendState.Additive, SpriteSortMode.Deferred, 1f);
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Additive);
            BossExplosions.Draw(spriteBatch, true);
            spriteBatch.End();
            mBomb.Draw(spriteBatch, false);

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            mGameHud.DrawHuds(spriteBatch);
            HUDOverlay.Draw(spriteBatch);
            HUDHowTo.Draw(spriteBatch);
            mScreenFader.Draw(spriteBatch);
            spriteBatch.End();
            // Called after the HUD batch, so whatever LevelManager draws here lands above the HUD.
            LevelManager.Draw(spriteBatch);
        }

        /// <summary>
        /// Places the 1280x720 picture on the back buffer with the Options values: the overall
        /// scale, the X and Y stretch and the rotation, about the screen's centre. mViewPortRect
        /// holds the placed rectangle.
        /// </summary>
        private void PresentGameDraw()
        {
            Rectangle lTarget = TryToGuessAspect(Config.mrScreenRotation, Config.mrScreenScale, ViewPortRect, Config.ScreenWidth, Config.ScreenHeight, 1f, false, false, false);
            // The rectangle from TryToGuessAspect is then stretched on each axis. For example, a
            // 1280x720 result with ScaleX 0.95 and ScaleY 1 becomes 1216x720.
            lTarget.Width = (int)(lTarget.Width * Config.mrScreenScaleX);
            lTarget.Height = (int)(lTarget.Height * Config.mrScreenScaleY);
            // X and Y are set to the viewport centre, not the top-left corner. The draw below uses
            // the target's centre as its origin, and a destination's position is where that origin
            // lands, so the picture is centred and rotates about the screen centre. mViewPortRect
            // therefore stores a centre point, not a corner.
            lTarget.X = GraphicsDevice.Viewport.Width / 2;
            lTarget.Y = GraphicsDevice.Viewport.Height / 2;
            mViewPortRect = lTarget;

            // Opaque blending ignores the target's alpha, so the picture replaces the cleared
            // black. LinearClamp smooths the scaling and keeps samples at the edges from wrapping
            // to the opposite side.
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.Opaque, SamplerState.LinearClamp, null, null);
            // Config holds the rotation in degrees; SpriteBatch takes radians.
            spriteBatch.Draw(mRT_GAMEDRAW, lTarget, null, Color.White, MathHelper.ToRadians(Config.mrScreenRotation), new Vector2(Config.ScreenWidth / 2, Config.ScreenHeight / 2), SpriteEffects.None, 0f);
            spriteBatch.End();
        }
    }
}
