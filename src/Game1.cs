/*
 * Holds the game's global state and shared services, mostly as static fields, and provides the
 * instance helpers for state changes, sign-out, safe-area adjustment, render timing and drawing.
 * Because GameState, RequestedGameState, the collision grids, particle systems and effects are
 * static, other classes read them without a Game1 reference. A state change goes through
 * SetGameState, which switches GameState at once, or SetGameStateFromStaticClass, which only
 * records RequestedGameState; both reset screen shake and the debounce counter. Initialize
 * prepares Config and the node graphics device before base.Initialize, and initialises both
 * players after it.
 */
using System;
using System.Collections.Generic;

namespace Chronoblast
{
    public partial class Game1 : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Set to true by QuitGame before it either requests the buyme state or exits.
        /// </summary>
        public static bool mbExitting = false;
        public static PractiseMenu mPractiseMenu;
        public Credits mCredits;
        public static bool MB_DISABLE_NORMAL_COLLECTOR = false;
        public static bool MB_RELEASE_MODE = true;
        public static Analyser mAnalyser = null;
        public static Microsoft.Xna.Framework.Graphics.Effect mHeatMapFX;
        public static Microsoft.Xna.Framework.Graphics.Effect mHeatFadeFX;
        public static Microsoft.Xna.Framework.Graphics.Effect mPalletteShift;
        public static Game1 mGameRef;

        /// <summary>
        /// Recorded per-frame inputs shared by every instance; ClearReplay empties the list and
        /// rewinds mnReplayFrame to 0.
        /// </summary>
        public static System.Collections.Generic.List<FrameInputs> maFrameInputs = new System.Collections.Generic.List<FrameInputs>();
        public static int mnReplayFrame = 0;

        public static Microsoft.Xna.Framework.Graphics.Texture2D mThermalStrip;


        public static bool mbGAMERSERVICES = true;

        public static bool mbPC_MODE = false;

        private byte SPLASHALPHA;
        public float mrSplashTimer;
        public int mnSplashPhase;
        public Microsoft.Xna.Framework.Graphics.Texture2D[] mSplashScreens;

        public bool mbSplashDone;
        private float lrSplashSpinSpeed;

        /// <summary>
        /// Reset to 60 by both state setters on every state change.
        /// </summary>
        public static int BUYMEDEBOUNCE = 0;

        public ButtonManagerMasterSettingsList mButtonSettingsList;
        public NetworkManager mNetworkManager;
        public SaveGameManager mSaveManager;
        public string mActivePlayerGamerTag;
        public Microsoft.Xna.Framework.PlayerIndex mActivePlayerIndex;
        public byte BLOODFXALPHA;

        public int mnSaveUpdates;

        private bool mbGameRunning = false;


        public int FrameCounter;

        public int ExpensiveCleanup = 0;

        public static Microsoft.Xna.Framework.Graphics.Effect mHueShiftFX;
        public static Microsoft.Xna.Framework.Graphics.Effect mScanLineFX;

        /// <summary>
        /// One shared generator for all callers, seeded once when Game1's statics initialise.
        /// </summary>
        public static System.Random random = new System.Random();

        public static float timeStep = 0;
        public static float trueTimeStep = 0f;

        /// <summary>
        /// Three separate particle systems, each created with the type and living for the whole
        /// run.
        /// </summary>
        public static PG2DParticleSystem PGParticleSystem = new PG2DParticleSystem();
        public static PG2DParticleSystem PGPBlobs = new PG2DParticleSystem();
        public static PG2DParticleSystem PGPExplosions = new PG2DParticleSystem();

        #region ProjectileThreadPool_VARIABLES
        /// <summary>
        /// Pools 1 to 3 each own a started or finished flag, a lock object, a wait handle and a
        /// thread, all unset at construction.
        /// </summary>
        private bool mbProjectileThreadsStarted = false;
        private bool mbWaitingForProjectiles = false;
        private bool mbPool1Finished = false;
        private bool mbPool2Finished = false;
        private bool mbPool3Finished = false;
        private readonly object pool1lock = new object();
        private readonly object pool2lock = new object();
        private readonly object pool3lock = new object();
        private System.Threading.EventWaitHandle pool1_ewh = null;
        private System.Threading.EventWaitHandle pool2_ewh = null;
        private System.Threading.EventWaitHandle pool3_ewh = null;
        private System.Threading.Thread t_projPool1 = null;
        private System.Threading.Thread t_projPool2 = null;
        private System.Threading.Thread t_projPool3 = null;
        #endregion

        private Microsoft.Xna.Framework.Graphics.SpriteFont mConsoleFont;

        #region GRAPHICS_ALPHABITCHKIDNEYSTUFF

        public static GameHUD mGameHud = new GameHUD();

        public bool mbGAME_PREPARED = false;
        public int mnGAME_PREP_DELAY_UPDATES = 0;

        public HighScoreManager mHighScoreManager;

        public Microsoft.Xna.Framework.Rectangle mMenuBackgroundrect;
        public int mMenuBackgroundscroll = 0;

        /// <summary>
        /// Defaults: easy skill and a speed of 75, used until something else assigns them.
        /// </summary>
        public static eSkillSetting mGameSkill = eSkillSetting.easy;
        public static float mGameSpeedPercent = 75;

        public garrovanConsole mConsole;

        public LoadingScreen mLoadScreen;

        public static bool mbDanmakuEnabled = true;

        private float mrTestRot = 0;

        public NewLevelTiles mLevelGrid;

        private Microsoft.Xna.Framework.Rectangle mSourceRect;
        public static Microsoft.Xna.Framework.GameTime mGameTime;

        public float mrHorizontalChanger = 0;
        public float mrHorizontalChangerInc = 1f;

        public SlidingDoors mDoors;

        public static Microsoft.Xna.Framework.Graphics.SpriteFont font;
        public static Microsoft.Xna.Framework.Graphics.SpriteFont arcadefont;
        public static Microsoft.Xna.Framework.Graphics.SpriteFont font_Coll;

        public static Microsoft.Xna.Framework.Graphics.Texture2D fillTexture;
        public static Microsoft.Xna.Framework.Graphics.Texture2D hitboxTexture;

        private Microsoft.Xna.Framework.Graphics.Texture2D GuestGamerPic;


        //rendertargets for post processing and rendering
        public Microsoft.Xna.Framework.Graphics.RenderTarget2D mRT_GAMEDRAW;
        public Microsoft.Xna.Framework.Graphics.RenderTarget2D mRT_NORMALCOMBINED;
        public Microsoft.Xna.Framework.Graphics.RenderTarget2D mRT_SAFEAREA;
        public Microsoft.Xna.Framework.Graphics.RenderTarget2D mRT_PostPro;
        public Microsoft.Xna.Framework.Graphics.RenderTarget2D mRT_LastFrame;
        public Microsoft.Xna.Framework.Graphics.RenderTarget2D feedbackTex;
        private SpaceClouds mSpaceClouds;
        public Microsoft.Xna.Framework.Graphics.RenderTarget2D mRT_ResolveNormTex;


        public NewBackground mBackdrop;

        private ActionLines actionLines;

        public System.Random randomfoo;

        private Microsoft.Xna.Framework.Rectangle SafeAreaRectangle;
        private Microsoft.Xna.Framework.Graphics.Texture2D safeAreaCallibrator;
        private Microsoft.Xna.Framework.Rectangle NonSafeAreaRectangle;


        private Microsoft.Xna.Framework.Rectangle ViewPortRect;

        private System.Threading.Thread tLoader;
        public static Bomb mBomb;

        private int mnNumSamples = 0;
        private float[] mrPreviousUpdateTimes;
        private float[] mrPreviousRenderTimes;

        public static CharacterSelectionScreen CharSelectScreen = null;

        private Microsoft.Xna.Framework.Rectangle rFullScreenRect;

        public bool mbUseGamerServices = false;


        private Microsoft.Xna.Framework.Graphics.RenderTarget2D mRT_RippleNormalTarget;
        private Microsoft.Xna.Framework.Graphics.Effect bloomatic;
        private double alphaFrame;

        private Microsoft.Xna.Framework.Graphics.RenderTarget2D _CRITICAL_RENDER_TARGET;
        private bool Additive;
        private bool HiRange;
        private Microsoft.Xna.Framework.Graphics.Effect FX_invert;

        public static ScoreScreen mArcadeScoreScreen;
        private float gameTimer;
        private Microsoft.Xna.Framework.Graphics.Effect mEffectRipple;
        public Microsoft.Xna.Framework.Graphics.Effect mEffectPerlinNoise;
        public Microsoft.Xna.Framework.Rectangle mViewPortRect;

        //BG SPRITESHEETS
        public Microsoft.Xna.Framework.Graphics.Texture2D mBackgroundArt;

        private TrialModeCounter trialModeCounter;

        private bool mbExperimentalSlowdown = false;
        private int experimentalSlowdownTicks = 0;
        private float mrExperimentalFadeInSlowDown = 0;

        public string loadingText;

        public MainMenu mMainMenu;

        public OptionsMenu mScreenAdjust;

        public HighScoreScreen mHighScoreScreen;

        public static PauseMenu mPauseMenu;

        /// <summary>
        /// The state most recently asked for; SetGameStateFromStaticClass changes only this, while
        /// SetGameState sets it together with GameState.
        /// </summary>
        public static eGameState RequestedGameState = eGameState.Loading;

        private float mrLastUpdateTime;
        private float mrLastRenderTime;
        private float mrLastNormalisedDist;

        private System.Diagnostics.Stopwatch mTotalRenderTime;
        private System.Diagnostics.Stopwatch mTotalUpdateTime;

        private bool LoadComplete;
        private float diskRotate;
        private Microsoft.Xna.Framework.Graphics.Texture2D loadDisk;
        public Microsoft.Xna.Framework.Graphics.Texture2D LOADING_SCROLLER;

        private int mFL_Count;
        private int mFL_Passes ;



        private bool mbWeWereFrameWaiting = false;
        private int WeWereWaitingTicks = 0;
        private int mFrameLimiter;
        private float mrLocalTimeStep;
        private int frameRate;
        private int frameCounter;
        private System.TimeSpan elapsedTime;

        private int screenWipeTicker = 0;

        public System.Threading.Thread mSpriteThread;
        public bool mbSprites_Are_Loaded = false;

        public static Microsoft.Xna.Framework.Graphics.Texture2D BUYME_SCREEN;



        #region mFixedTimestepFramerate
        public float loadscrollX;
        private float hueShifter;
        private Microsoft.Xna.Framework.Graphics.RenderTarget2D mResolveTex;
        private Microsoft.Xna.Framework.Graphics.Texture2D mRippleNormalTex;
        private Microsoft.Xna.Framework.Graphics.RenderTarget2D mRippleNormalTarget;
        /// <summary>
        /// A signed-out gamer is handled exactly like a forced sign-out.
        /// </summary>
        private void SignedInGamer_SignedOut(object sender, Microsoft.Xna.Framework.GamerServices.SignedOutEventArgs e)
        {
            ForceSignOut();
        }

        /// <summary>
        /// Returns the game to a fresh pre-load state: no active players, network aborted, storage
        /// dropped and Loading set. Any exception is swallowed, so the steps after the one that
        /// threw are skipped without notice.
        /// </summary>
        public void ForceSignOut()
        {
            try
            {
                // Marks every player slot inactive so no one stays signed in to play.
                for (int i=0;i< Player.PlayerActive.Length;i++) 
                {
                    Player.PlayerActive[i] = false;
                }
                mNetworkManager.ABORTFORSIGNOUT();
                mSaveManager.NullifyStorage();
                // Cleared after the storage is nulled, so the storage selection can be issued
                // again for the next gamer.
                mSaveManager.mbStorageSelectionIssued = false;
                SetGameState(eGameState.Loading);
                // The prepared flag and delay counter go back to their starting values, so game
                // preparation runs again from the beginning.
                mbGAME_PREPARED = false;
                mnGAME_PREP_DELAY_UPDATES=0;
                mSaveManager.mbLoadDone = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Config must be ready and Node must hold the device before base.Initialize, because XNA
        /// calls LoadContent from base.Initialize and loading code may need both.
        /// </summary>
        protected override void Initialize()
        {
            Config.Initialize();
            Node.GraphicsDevice = base.GraphicsDevice;
            base.Initialize();


            mrPreviousUpdateTimes = new float[mnNumSamples];
            mrPreviousRenderTimes = new float[mnNumSamples];

            // Both player slots are initialised with this game after base.Initialize, so content
            // loaded there exists when they start.
            Player.Players[0].Init(this);
            Player.Players[1].Init(this);


        }

        public void LoadHud(Microsoft.Xna.Framework.Content.ContentManager content)
        {
        }
        /// <summary>
        /// Matches the thread-pool callback shape; the argument is not used. The Loading state is
        /// set first, then the projectile manager is initialised before LoadGame runs.
        /// </summary>
        private void LoadGameViaThreadPool(object a)
        {
            SetGameState( eGameState.Loading);

            ProjectileObjManager.Initialize(this);

            LoadGame();
        }

      
        protected override void UnloadContent()
        {
        }

        protected override void BeginRun()
        {
            base.BeginRun();
        }

        /// <summary>
        /// Takes the game as a parameter because it is static. In trial mode it only requests the
        /// buyme state and the game keeps running; otherwise the four projectile pools are disposed
        /// before Exit is called.
        /// </summary>
        public static void QuitGame(Game1 lGame)
        {
            mbExitting = true;
            if (mbTRIAL_MODE_HACK) {
                SetGameStateFromStaticClass( eGameState.buyme);
            }
            else
            {
                ProjectileObjManager.mPool1.Dispose();
                ProjectileObjManager.mPool2.Dispose();
                ProjectileObjManager.mPool3.Dispose();
                ProjectileObjManager.mPool4.Dispose();
                lGame.Exit();
            }
        }
        /// <summary>
        /// Slides a source window across half the width of the far city texture, one pixel per
        /// call. For a 2048-wide texture the window is 1024 wide, and X climbs from 0 to 1024
        /// before the 1025th step resets it to 0.
        /// </summary>
        public void ScrollMenuBackdrop()
        {
            mMenuBackgroundrect.Width = mBackdrop.mCityFar.Width/2;
            mMenuBackgroundrect.Height = mBackdrop.mCityFar.Height;
            
            mMenuBackgroundscroll++;

            if (mMenuBackgroundscroll > mMenuBackgroundrect.Width)
            {
                mMenuBackgroundscroll = 0;
            }
            mMenuBackgroundrect.X = mMenuBackgroundscroll;
            mMenuBackgroundrect.Y = 0;
        }

        /// <summary>
        /// Releases the enemies, projectiles, particles, player ship, cash bonuses and nodes in
        /// that order.
        /// </summary>
        private static void Cleanup()
        {
            EnemyObjManager.CleanUp();
            ProjectileObjManager.CleanUp();
            NormPartObjManager.CleanUp();
            PlayerShip.CleanUp();
            CashBonusManager.CleanUp();
            Node.CleanUp();
        }



        /// <summary>
        /// mbSprites_Are_Loaded turns true only after LoadContent returns, and the mSpriteThread
        /// reference is cleared at the same point.
        /// </summary>
        private void LoadSpriteTextures()
        {
            SpriteSheet.LoadContent(this, this.Content, base.GraphicsDevice);

            mbSprites_Are_Loaded = true;
            mSpriteThread = null;
        }
        #endregion

        /// <summary>
        /// Covers every entry in Player.Players, not just active ones.
        /// </summary>
        public void PrepareAndSaveAllPlayers()
        {
            for (int i = 0; i < Player.Players.Length; i++)
            {
                PrepareAndSavePlayer(i);
            }
        }
        /// <summary>
        /// The only work per player is preparing the inventory for saving.
        /// </summary>
        public void PrepareAndSavePlayer(int i)
        {
            Player.Players[i].Inventory.PrepareSave();
        }
        

        /// <summary>
        /// Switches state at once and also records it as requested, so both fields agree. Screen
        /// shake is stopped and its offset zeroed so a shake does not carry into the new state.
        /// Entering LobbyMenu also prepares every player's inventory for saving.
        /// </summary>
        public void SetGameState(eGameState mState)
        {
            BUYMEDEBOUNCE = 60;
            GameState = mState;
            RequestedGameState = mState;
            World.mbScreenShake = false;
            World.mScreenShakeOffset.X = 0;
            World.mScreenShakeOffset.Y = 0;

            if (mState == eGameState.LobbyMenu) {
                PrepareAndSaveAllPlayers();
            }
        }

        /// <summary>
        /// Unlike SetGameState, this leaves GameState as it is and does not prepare saves on
        /// LobbyMenu; only the request, the debounce and the screen shake reset are applied.
        /// </summary>
        public static void SetGameStateFromStaticClass(eGameState mState)
        {
            BUYMEDEBOUNCE = 60;
            World.mbScreenShake = false;
            World.mScreenShakeOffset.X = 0;
            World.mScreenShakeOffset.Y = 0;
            RequestedGameState =  mState;
        }

        public static void SaveReplay()
        {
        }
        /// <summary>
        /// Empties the recorded inputs and rewinds playback to the first frame.
        /// </summary>
        public void ClearReplay()
        {
            maFrameInputs.Clear() ;
            mnReplayFrame = 0;
        }

        #region ABSDCOlorStuff
        private void CheckIdiotSignedOut()
        {
        }
        #endregion

        #region ABSDEGBFHTHNGSStuff


        /// <summary>
        /// Returns whatever the save manager reports for the active player's index.
        /// </summary>
        private bool HandleStorageDevice()
        {
            return mSaveManager.HandleStorage(mActivePlayerIndex);
        }
        #endregion


        /// <summary>
        /// Moves the left edge out by amount and widens by twice it, so the rectangle grows or
        /// shrinks evenly on both sides. From X 64 and width 1152, amount 8 gives X 56 and width
        /// 1168, and -8 gives X 72 and width 1136.
        /// </summary>
        private void AdjustSafeAreaX(int amount)
        {
            SafeAreaRectangle.X += -(amount / 1);
            SafeAreaRectangle.Width += amount * 2;

            // Past 128 the rectangle snaps to X 128 and width 1024; below 0 it snaps to the full
            // 1280 width at X 0.
            if (SafeAreaRectangle.X > 128)
            {
                SafeAreaRectangle.X = 128;
                SafeAreaRectangle.Width = 1024;
            }

            if (SafeAreaRectangle.X < 0)
            {
                SafeAreaRectangle.X = 0;
                SafeAreaRectangle.Width = 1280;
            }
        }
        /// <summary>
        /// The vertical counterpart: Y moves by amount and Height by twice it, snapping to Y 72
        /// with height 576, or to Y 0 with the full 720.
        /// </summary>
        private void AdjustSafeAreaY(int amount)
        {
            SafeAreaRectangle.Y += -(amount / 1);
            SafeAreaRectangle.Height += amount * 2;

            if (SafeAreaRectangle.Y > 72)
            {
                SafeAreaRectangle.Y = 72;
                SafeAreaRectangle.Height = 576;
            }

            if (SafeAreaRectangle.Y < 0)
            {
                SafeAreaRectangle.Y = 0;
                SafeAreaRectangle.Height = 720;
            }
        }

        /// <summary>
        /// Grows both axes by amount, moving X and Y back by half of it. Integer division makes odd
        /// amounts uneven: amount 3 moves X and Y by 1 but adds 3 to width and height. No limits
        /// are applied here.
        /// </summary>
        private void AdjustSafeAreaTotal(int amount)
        {
            SafeAreaRectangle.X += -(amount / 2);
            SafeAreaRectangle.Y += -(amount / 2);

            SafeAreaRectangle.Width += amount;
            SafeAreaRectangle.Height += amount;
        }

        /// <summary>
        /// Times the interval since the previous call, since the stopwatch is reset and restarted
        /// at the end.
        /// </summary>
        private void StartRenderProfile()
        {
            // Dividing elapsed ticks by the tick frequency gives seconds; the two divisions by 100
            // cancel out.
            var partialRenderTime = ((float) (mTotalRenderTime.ElapsedTicks/100.0f) / (float)(System.Diagnostics.Stopwatch.Frequency / 100.0f));

            // Moves the average a tenth of the way toward the new sample: from 0.010 with a 0.020
            // sample it becomes 0.011.
            mrLastRenderTime += (partialRenderTime - mrLastRenderTime) / 10;
            // Stored multiplied by 60, in units of a sixtieth of a second, so 0.011 seconds is
            // recorded as 0.66; the slot is chosen from NumUpdates.
            mrPreviousRenderTimes[NumUpdates%mnNumSamples] = mrLastRenderTime*60;
            mTotalRenderTime.Reset();
            mTotalRenderTime.Start();
        }
        /// <summary>
        /// Draws the action lines in their own alpha-blended batch at 1280 by 720, then the ground,
        /// then the score screen on top when it is shown.
        /// </summary>
        private void GameDraw(Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch,Microsoft.Xna.Framework.GameTime gameTime)
        {
            spriteBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Deferred, Microsoft.Xna.Framework.Graphics.BlendState.AlphaBlend);

            actionLines.Draw(spriteBatch, gameTime, 1280, 720);
            spriteBatch.End();


            // The ground is not drawn while Config.CurrentLevel is 4.
            if (Config.CurrentLevel != 4)
            {
            this.DrawGround(spriteBatch);
            }
            if (ScoreManager.mbShowScreen)
            {
                ScoreManager.Draw(spriteBatch);
            }
        }

        /// <summary>
        /// Returns the target rectangle with only Width and Height replaced; Rectangle is a struct,
        /// so the caller's copy is untouched. The flags are checked in order 576p, 4:3, 5:4, so the
        /// first one set wins; with none set the size is simply scaled.
        /// </summary>
        private static Microsoft.Xna.Framework.Rectangle TryToGuessAspect(float lrRotate,float lrScale,Microsoft.Xna.Framework.Rectangle ScaledTargetRect,float lrWidth,float lrHeight,float lrDiv,bool lb576p,bool lb4to3,bool lb5to4)
        {
            if (lb576p)
            {
                // For 576p both cases divide width by lrDiv, but the height is multiplied by lrDiv
                // only when the rotation is neither 90 nor 180.
                if (lrRotate == 90 || lrRotate == 180)
                {
                    ScaledTargetRect.Width = (int)((float)lrWidth * lrScale / lrDiv);
                    ScaledTargetRect.Height = (int)((float)lrHeight * lrScale);
                }
                else
                {
                    ScaledTargetRect.Width = (int)((float)lrWidth * lrScale / lrDiv);
                    ScaledTargetRect.Height = (int)((float)lrHeight * lrScale * lrDiv);
                }
            }
            else if (lb4to3)
            {
                // For 4:3 without a 90 or 180 rotation, width 1280, height 720, scale 1 and lrDiv
                // 1.2 give width 1066 after truncation and height 864; with those rotations the
                // factors swap.
                if (lrRotate == 90 || lrRotate == 180)
                {
                    ScaledTargetRect.Width = (int)((float)lrWidth * lrScale * lrDiv);
                    ScaledTargetRect.Height = (int)((float)lrHeight * lrScale / lrDiv);
                }
                else
                {
                    ScaledTargetRect.Width = (int)((float)lrWidth * lrScale / lrDiv);
                    ScaledTargetRect.Height = (int)((float)lrHeight * lrScale * lrDiv);
                }
            }
            else if (lb5to4)
            {
                // 5:4 widens and shortens by lrDiv whatever the rotation.
                ScaledTargetRect.Width = (int)((float)lrWidth * lrScale*lrDiv);
                ScaledTargetRect.Height = (int)((float)lrHeight * lrScale / lrDiv);
            }
            else
            {
                //16:9 ratio
                ScaledTargetRect.Width = (int)((float)lrWidth * lrScale);
                ScaledTargetRect.Height = (int)((float)lrHeight * lrScale);
            }
            return ScaledTargetRect;
        }


        #region DRAWSTUFF
        /// <summary>
        /// Backdrop first, then the level tiles, so the tiles draw over it.
        /// </summary>
        public void DrawBackground(Microsoft.Xna.Framework.GameTime gameTime, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            mBackdrop.Draw(spriteBatch);  
            mLevelGrid.DrawTheLevel(spriteBatch);
        }

        /// <summary>
        /// Draws with a zero origin, so lPos is the top-left corner of the text, at layer depth
        /// 0.5; a missing string or font draws nothing.
        /// </summary>
        public void DrawLeftAlignedString(Microsoft.Xna.Framework.Graphics.SpriteFont lFont, Microsoft.Xna.Framework.Vector2 lPos, string lString, Microsoft.Xna.Framework.Color lCol, float lrScale, Microsoft.Xna.Framework.Graphics.SpriteBatch mSpriteBatch)
        {
            if (lString == null || lFont == null)
            {
                return;
            }

            mSpriteBatch.DrawString(lFont, lString, lPos + new Microsoft.Xna.Framework.Vector2(0), lCol, 0, Microsoft.Xna.Framework.Vector2.Zero, lrScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0.5f);

        }


        /// <summary>
        /// Centres the text on lPos by using half its measured size as the origin. A missing font
        /// falls back to the shared font field.
        /// </summary>
        public void DrawStringWithShadow(Microsoft.Xna.Framework.Graphics.SpriteFont lFont, Microsoft.Xna.Framework.Vector2 lPos, string lString, Microsoft.Xna.Framework.Color lCol, float lrScale, Microsoft.Xna.Framework.Graphics.SpriteBatch mSpriteBatch)
        {
            if (lFont == null) { lFont = font; }
           Microsoft.Xna.Framework.Vector2 lMidPoint = lFont.MeasureString(lString) / 2;
            // The black shadow is offset by twice the scale on both axes and submitted first, so a
            // batch that keeps submission order puts the coloured text on top.
            mSpriteBatch.DrawString(lFont, lString, lPos + new Microsoft.Xna.Framework.Vector2(lrScale * 2), new Microsoft.Xna.Framework.Color(0f, 0f, 0f, 1f), 0, lMidPoint, lrScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0.5f);
            mSpriteBatch.DrawString(lFont, lString, lPos + new Microsoft.Xna.Framework.Vector2(0), lCol, 0, lMidPoint, lrScale, Microsoft.Xna.Framework.Graphics.SpriteEffects.None, 0.5f);

        }




        /// <summary>
        /// Draws only in the SafeAreaCalibrate state: the calibration image stretched into
        /// SafeAreaRectangle, which the Adjust methods change, plus the two instruction lines.
        /// </summary>
        public void DrawHud(Microsoft.Xna.Framework.GameTime gameTime, Microsoft.Xna.Framework.Graphics.SpriteBatch spriteBatch)
        {
            if (GameState == eGameState.SafeAreaCalibrate)
            {
                spriteBatch.Begin(Microsoft.Xna.Framework.Graphics.SpriteSortMode.Texture, Microsoft.Xna.Framework.Graphics.BlendState.Additive);
                spriteBatch.Draw(safeAreaCallibrator, SafeAreaRectangle, Microsoft.Xna.Framework.Color.White);
                spriteBatch.DrawString(font, "Please use the DPAD to set screen size until you can see no border", new Microsoft.Xna.Framework.Vector2(330, 400), Microsoft.Xna.Framework.Color.LightBlue);
                spriteBatch.DrawString(font, "Press the START button when ready", new Microsoft.Xna.Framework.Vector2(450, 420), Microsoft.Xna.Framework.Color.LightBlue);
                spriteBatch.End();
            }
        }

        /// <summary>
        /// Draws with the spriteBatch field, so it must be called between that batch's Begin and
        /// End.
        /// </summary>
        private void DebugDraw(Microsoft.Xna.Framework.Rectangle collisionRect)
        {
            spriteBatch.Draw(fillTexture, collisionRect , Microsoft.Xna.Framework.Color.Red);
        }
        #endregion



        /// <summary>
        /// Set together by BeginPause and cleared together by EndPause; pausedForGuide records
        /// whether the guide caused the pause.
        /// </summary>
        private bool paused = false;
        private bool pausedForGuide = false;

        private Microsoft.Xna.Framework.Input.GamePadState[] gPadState;
        private Microsoft.Xna.Framework.Input.GamePadState[] gPadLastState;

        private int NumUpdates = 0;
        private void checkPauseGuide()
        {
        }

        private void BeginPause(bool guideInitiated)
        {
            paused = true;
            pausedForGuide = guideInitiated;
        }

        private void EndPause()
        {
            pausedForGuide = false;
            paused = false;
        }

        

        /// <summary>
        /// Each list starts with room for 512 nodes, so it does not need to grow until it holds
        /// more.
        /// </summary>
        List<Node> renderListAlphaBlendNodes=new List<Node>(512);
        List<Node> renderListAdditiveBlendNodes = new List<Node>(512);
        List<Node> renderListNonBlendedNodes = new List<Node>(512);
        List<Node> renderListNormaledNodes =new List<Node>(512);

        public List<int> mSubmergedLayer = new List<int>();
        public List<int> mGroundBGLayer = new List<int>();
        public List<int> mGroundBasedEnemies = new List<int>();
        public List<int> mGroundFGLayer = new List<int>();
        public List<int> mGroundLayer3 = new List<int>();
        public List<int> mAirBasedEnemies = new List<int>();
        public List<int> mTurretEnemies = new List<int>();
        public List<int> mTurretEnemiesLayer3 = new List<int>();






        private void ProcessGamerPics()
        {
        }

        /// <summary>
        /// Static collision grids shared by the whole game, each spanning the rectangle from the
        /// origin to Config.ScreenWidth by Config.ScreenHeight. Those sizes are read when Game1's
        /// statics initialise, so a later change to Config does not resize the grids.
        /// </summary>
        public static CollideBlockCollisionGrid mCollideBlockCollGrid = new CollideBlockCollisionGrid(64, new Microsoft.Xna.Framework.Rectangle(0, 0, Config.ScreenWidth, Config.ScreenHeight), null);
        public static EnemyCollisionGrid mEnemyCollGrid = new EnemyCollisionGrid(72, new Microsoft.Xna.Framework.Rectangle(0, 0, Config.ScreenWidth, Config.ScreenHeight), null);
        public static EnemyProjectileGrid mEnemyProjGrid = new EnemyProjectileGrid(18f, new Microsoft.Xna.Framework.Rectangle(0, 0, Config.ScreenWidth, Config.ScreenHeight), null);
        public static InefficientEnemyProjectileGrid mLargeEnemyProjGrid = new InefficientEnemyProjectileGrid(128, new Microsoft.Xna.Framework.Rectangle(0, 0, Config.ScreenWidth, Config.ScreenHeight), null);
        public static PlayerProjectileGrid mPlayerProjGrid = new PlayerProjectileGrid(36f, new Microsoft.Xna.Framework.Rectangle(0, 0, Config.ScreenWidth, Config.ScreenHeight), null);
        public static CashTokenCollisionGrid mCashCollGrid = new CashTokenCollisionGrid(36, new Microsoft.Xna.Framework.Rectangle(0, 0, Config.ScreenWidth, Config.ScreenHeight), null);

        public Microsoft.Xna.Framework.Graphics.Texture2D mTEX_FetchData;

        /// <summary>
        /// Starts in Loading until a setter changes it.
        /// </summary>
        public static eGameState GameState = eGameState.Loading;
        public static BossObj LevelBoss = new BossObj();
        public static SubBossObj LevelSubBoss = new SubBossObj();
        public static Fader mScreenFader = new Fader();

        /// <summary>
        /// When true, QuitGame requests the buyme state instead of exiting.
        /// </summary>
        public static bool mbTRIAL_MODE_HACK = false;
        #endregion

        /// <summary>
        /// The Options screen writes its values back every frame, so it takes the loaded ones.
        /// </summary>
        public void ParseLoadedData(Microsoft.Xna.Framework.PlayerIndex lPlayerLoaded)
        {
            // Nothing is copied when the options screen has not been created yet; the loaded
            // player index is not used.
            if (mScreenAdjust != null)
            {
                mScreenAdjust.GetCurrentSettings();
            }
        }
    }
}
