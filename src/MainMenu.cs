/*
 * Runs the title-screen main menu: it builds a column of image-and-label entries, reads gamepad
 * and keyboard input on each update to move a highlight, and on confirm switches the game into the
 * chosen mode or screen. Update is the per-frame entry point. It waits out a start-up delay,
 * gathers inputs, sends a fresh confirm to UseMenuItem and held up/down to MoveMenu, then calls
 * UpdateSelectedMenu to mark the highlighted entry. mnChosenMenuItem and mnMenuMax are shared by
 * these methods, and the trial flag decides whether the eighth entry counts and whether some
 * choices open the marketplace instead. Draw renders the background, the logo and the entries,
 * with lock icons in trial.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Chronoblast
{
    public partial class MainMenu
    {
        /// <summary>
        /// Top-left position of the title logo; the constructor centres a logo 288 pixels wide by
        /// offsetting half the screen width by 144.
        /// </summary>
        Vector2 mvBarPos;
        Color baseColor;
        Color selectedColor;

        /// <summary>
        /// Gamepad snapshot from the most recent Update that got past the start-up delay; it is
        /// public, so other code can read it.
        /// </summary>
        public GamePadState lState;

        /// <summary>
        /// Each flag keeps the previous frame's state of its input. Only the OK flag is read back
        /// in this class, to detect a fresh press.
        /// </summary>
        private bool mbWasUpPressed;
        private bool mbWasDownPressed;
        private bool mbWasLeftPressed;
        private bool mbWasRightPressed;
        private bool mbWasOKPressed;
        private bool mbWasCancelPressed;
        private bool mbWasBackPresed;

        /// <summary>
        /// Index of the highlighted entry; it is kept below mnMenuMax by Update's clamp and by
        /// MoveMenu's wrap-around.
        /// </summary>
        public int mnChosenMenuItem;
        /// <summary>
        /// Number of navigable entries: 8 while in trial, and 7 once Update has seen non-trial
        /// mode, which leaves out the BUY NOW entry.
        /// </summary>
        private int mnMenuMax = 8;
        /// <summary>
        /// Holds the full entry count captured in the constructor, so Update can derive the
        /// non-trial count as one less.
        /// </summary>
        private int origMenuMax = -1;
        /// <summary>
        /// Entries in menu order. The array index equals the case number handled in UseMenuItem.
        /// </summary>
        private MenuGraphicItem[] menuItem;

        public Texture2D mBackground;

        private Texture2D mtexLogo;
        private Texture2D mtexCampaign;
        private Texture2D mtexDeathMode;
        private Texture2D mtexArcade;
        private Texture2D mtexOptions;
        private Texture2D mtexExit;
        private Texture2D mtexHighScore;
        private Texture2D mtexBuyNow;
        private Texture2D mtexCredits;
        private Texture2D mtexTrialLock;

        private Game1 mGame;
        private SpriteFont menuFont;

        private KeyboardState mKey;

        /// <summary>
        /// Number of Update calls to skip before input is read; it is 160 after construction and 60
        /// after ResetConditions.
        /// </summary>
        private int initialDelay;
        /// <summary>
        /// Counts 0 to 9 and wraps; a menu move happens only on the calls where it wraps to 0.
        /// </summary>
        private int mnMoveDeBouncer;
        private int mnDebounceSpeed = 10;

        public bool mbTrial = false;

        /// <summary>
        /// Reset to zero whenever the player moves or selects; nothing in this class advances it.
        /// </summary>
        public float mrMenuTimer;

        public MainMenu(ContentManager mcContent, Game1 lGame)
        {
            // The x coordinate centres a 288-pixel-wide logo; the y coordinate is fixed at 100.
            mvBarPos = new Vector2(Config.ScreenWidth / 2 - 144, 100);
            baseColor = Color.White;
            selectedColor = Color.OrangeRed;
            initialDelay = 160;

            mbWasUpPressed = mbWasDownPressed = mbWasLeftPressed = mbWasRightPressed = mbWasOKPressed = mbWasCancelPressed = false;

            mnChosenMenuItem = 0;


            // The trial state is copied once here so the BUY NOW entry can be created. Update
            // re-reads the same global on every call.
            if (Game1.mbTRIAL_MODE_HACK == true)
            {
                mbTrial = true;
            }


            mGame = lGame;
            menuFont = mcContent.Load<SpriteFont>("Tahoma");

            mtexLogo = mcContent.Load<Texture2D>(@"Graphics\Menus\TitleLogo");

            mtexCampaign = mcContent.Load<Texture2D>(@"Graphics\Menus\campaign");
            mtexDeathMode = mcContent.Load<Texture2D>(@"Graphics\Menus\deathmode");
            mtexArcade = mcContent.Load<Texture2D>(@"Graphics\Menus\arcade");
            mtexOptions = mcContent.Load<Texture2D>(@"Graphics\Menus\option");
            mtexHighScore = mcContent.Load<Texture2D>(@"Graphics\Menus\highscores");
            mtexExit = mcContent.Load<Texture2D>(@"Graphics\Menus\exit");
            mtexCredits = mcContent.Load<Texture2D>(@"Graphics\Menus\credits");
            mtexBuyNow = mcContent.Load<Texture2D>(@"Graphics\Menus\buynow");
            mtexTrialLock = mcContent.Load<Texture2D>(@"Graphics\Menus\trial_lock");

            // Captured before the array is sized, so origMenuMax stays 8 even after Update lowers
            // mnMenuMax.
            origMenuMax = mnMenuMax;

            menuItem = new MenuGraphicItem[mnMenuMax];

            // Entries are centred horizontally and stacked 50 pixels apart, from y 250 for RANKED
            // to y 600 for BUY NOW.
            menuItem[0] = new MenuGraphicItem(mtexArcade, "RANKED", menuFont, new Vector2(Config.ScreenWidth / 2, 250), baseColor, selectedColor, false, eMenuTag.main);
            menuItem[1] = new MenuGraphicItem(mtexCampaign, "UNRANKED", menuFont, new Vector2(Config.ScreenWidth / 2, 300), baseColor, selectedColor, false, eMenuTag.main);
            menuItem[2] = new MenuGraphicItem(mtexDeathMode, "PRACTISE", menuFont, new Vector2(Config.ScreenWidth / 2, 350), baseColor, selectedColor, false, eMenuTag.main);
            menuItem[3] = new MenuGraphicItem(mtexOptions, "OPTIONS", menuFont, new Vector2(Config.ScreenWidth / 2, 400), baseColor, selectedColor, false, eMenuTag.main);
            menuItem[4] = new MenuGraphicItem(mtexHighScore, "HIGHSCORES", menuFont, new Vector2(Config.ScreenWidth / 2, 450), baseColor, selectedColor, false, eMenuTag.main);
            menuItem[5] = new MenuGraphicItem(mtexCredits, "CREDITS", menuFont, new Vector2(Config.ScreenWidth / 2, 500), baseColor, selectedColor, false, eMenuTag.main);
            menuItem[6] = new MenuGraphicItem(mtexExit, "QUIT GAME", menuFont, new Vector2(Config.ScreenWidth / 2, 550), baseColor, selectedColor, false, eMenuTag.main);
        

        // Outside trial, slot 7 stays null. Update lowers mnMenuMax to 7, so navigation and
        // UpdateSelectedMenu never index that slot.
        if (mbTrial == true)
            {
                menuItem[7] = new MenuGraphicItem(mtexBuyNow, "BUY NOW", menuFont, new Vector2(Config.ScreenWidth / 2, 600), baseColor, selectedColor, false, eMenuTag.main);
            }
        }

        /// <summary>
        /// Used when returning to the menu: it restarts a shorter input delay and marks OK as
        /// already held.
        /// </summary>
        public void ResetConditions()
        {            
            initialDelay = 60;
            // Because confirm fires only when OK is down and was not down last frame, a button
            // still held from the previous screen must be released before it can select anything.
            mbWasOKPressed = true;
        }

        public void Update(GameTime gameTime, PlayerIndex lnPlayerIndex)
        {
            // Every player's ship is forced into its death state on each menu update so that no
            // game session carries over. Any exception thrown along the way is swallowed so the
            // menu keeps running.
            try
            {
                for (int i = 0; i < Player.Players.Length; i++)
                {
                    if (Player.Players[i].Ship != null)
                    {                        
                        Player.Players[i].Ship.ForceDeathForGameReset();
                    }                    
                }
            }
            catch { }


            if (Game1.mbTRIAL_MODE_HACK == true)
            {
                mbTrial = true;
            }
            else
            {                
                mbTrial = false;
                // Example: origMenuMax 8 gives 7 entries, so indices 0 to 6 run from RANKED to
                // QUIT GAME.
                mnMenuMax = origMenuMax - 1;
            }
            // Pulls the highlight back to the first entry if the count just shrank beneath it, for
            // instance from index 7 to 0 when trial ends.
            if (mnChosenMenuItem >= mnMenuMax)
            {
                mnChosenMenuItem = 0;
            }


            // While the delay runs, no input is read and the highlight is not refreshed. Particles
            // are cleared once, on the call that brings the counter down to 5.
            if (initialDelay > 0)
            {
                initialDelay--;
                if (initialDelay == 5)
                {
                    ParticleObjManager.CleanAll();
                }
                return;
            }

            bool lbUp = false;
            bool lbDown = false;
            bool lbLeft = false;
            bool lbRight = false;
            bool lbOK = false;
            bool lbCancel = false;
            bool lbBack = false;
            // The circular dead zone applies to the stick as a whole rather than per axis before
            // the stick values below are read.
            lState = GamePad.GetState(lnPlayerIndex, GamePadDeadZone.Circular);

            bool lbIsSignedIn;

            // Any stick value past the circular dead zone counts as a direction; a resting stick's
            // drift reads as zero.
            mKey = Keyboard.GetState();
            lbUp = lState.ThumbSticks.Left.Y > 0 || lState.DPad.Up == ButtonState.Pressed || mKey.IsKeyDown(Keys.Up);
            lbDown = lState.ThumbSticks.Left.Y < 0 || lState.DPad.Down == ButtonState.Pressed || mKey.IsKeyDown(Keys.Down);
            lbLeft = lState.ThumbSticks.Left.X < 0 || lState.DPad.Left == ButtonState.Pressed || mKey.IsKeyDown(Keys.Left);
            lbRight = lState.ThumbSticks.Left.X > 0 || lState.DPad.Right == ButtonState.Pressed || mKey.IsKeyDown(Keys.Right);
            // OK is the gamepad A button or the Enter key, and cancel is X on either device. Back
            // is read only from the gamepad.
            lbOK = lState.IsButtonDown(Buttons.A) || mKey.IsKeyDown(Keys.Enter);
            lbCancel = lState.IsButtonDown(Buttons.X) || mKey.IsKeyDown(Keys.X);
            lbBack = lState.IsButtonDown(Buttons.Back);
            if (lbOK && mbWasOKPressed == false)
            {
                lbIsSignedIn = false;

                // If the pad's player has no signed-in profile, confirm opens the sign-in guide
                // for one pane instead of selecting, and it does this only when the guide is not
                // already showing.
                if (Gamer.SignedInGamers[lnPlayerIndex] == null)
                {
                    lbIsSignedIn = true;
                }
                if (lbIsSignedIn == true)
                {
                    if (Guide.IsVisible == false)
                    {
                        Guide.ShowSignIn(1, false);
                    }
                }
                else
                {
                    // A selection stops any replay playback and resets the idle timer before the
                    // chosen entry is acted on.
                    Config.mbPlayBackReplay = false;
                    mrMenuTimer = 0;

                    UseMenuItem(mnChosenMenuItem, lnPlayerIndex);
                    // Clearing this local means this frame is stored as "OK not held".
                    lbOK = false;
                }
            }
            // Up and down are not edge-detected. A held direction keeps calling MoveMenu, and the
            // debouncer limits how often it actually moves. Holding both directions calls Debounce
            // twice in one frame.
            if (lbUp == true)
            {
                MoveMenu(eMenuDirection.Up);
                Game1.mbExitting = false;
            }
            if (lbDown == true)
            {
                MoveMenu(eMenuDirection.Down);
                Game1.mbExitting = false;
            }
            // These must be saved after the checks above, so next frame compares against this
            // frame's input.
            mbWasUpPressed = lbUp;
            mbWasDownPressed = lbDown;
            mbWasLeftPressed = lbLeft;
            mbWasRightPressed = lbRight;
            mbWasOKPressed = lbOK;
            mbWasCancelPressed = lbCancel;
            mbWasBackPresed = lbBack;

            UpdateSelectedMenu();
       }

        /// <summary>
        /// Example: counter 8 goes to 9 (no move), then to 10 % 10 = 0 (move). The counter is never
        /// reset on release, so the wait before the first move of a new press depends on where it
        /// was left.
        /// </summary>
        public void Debounce()
        {
            mnMoveDeBouncer++;
            mnMoveDeBouncer %= mnDebounceSpeed;
        }


        public void MoveMenu(eMenuDirection leMenuDirection)
        {
            Config.mbPlayBackReplay = false;
            mrMenuTimer = 0;
            Debounce();
            // Any non-zero counter skips the move, so a held direction moves once every 10 calls.
            if (mnMoveDeBouncer > 0)
            {
                return;
            }
            switch (leMenuDirection)
            {
                case eMenuDirection.Up:
                    // Moving up wraps around. With 7 entries, up from index 0 jumps to 6 (QUIT
                    // GAME).
                    if (mnChosenMenuItem > 0)
                    {
                        mnChosenMenuItem--;
                    }
                    else
                    {
                        mnChosenMenuItem = mnMenuMax - 1;
                    }
                    break;
                case eMenuDirection.Down:
                    // Down from the last index, mnMenuMax - 1, wraps back to 0.
                    if (mnChosenMenuItem < mnMenuMax - 1)
                    {
                        mnChosenMenuItem++;
                    }
                    else
                    {
                        mnChosenMenuItem = 0;
                    }
                    break;
            }
        }

        /// <summary>
        /// Clears only the first mnMenuMax entries, so slot 7 is touched only when the count is 8,
        /// in trial.
        /// </summary>
        public void UpdateSelectedMenu()
        {
            for (int i = 0; i <= mnMenuMax - 1; i++)
            {
                menuItem[i].Selected = false;
            }

            menuItem[mnChosenMenuItem].Selected = true;
        }

        /// <summary>
        /// The index is the entry's slot number. Each case sets the global mode flags the next
        /// screen relies on, then changes the game state.
        /// </summary>
        public void UseMenuItem(int lnMenuIndex, PlayerIndex lnPlayerIndex)
        {
            Config.DemoMode = false;
            Config.mbPlayBackReplay = false;
        

             int thePlayer = Player.GetFirstAvailablePlayer();
          
          
             switch (lnMenuIndex)
            {
                // RANKED: in trial it opens the marketplace when the guide is hidden. Otherwise it
                // starts a hard arcade run with danmaku on, score attack on and continues off,
                // then goes to character select.
                case 0:
                    if (mbTrial == true)
                    {                        
                        if (Guide.IsVisible == false)
                        {
                            mGame.MarketPlace(lnPlayerIndex);
                        }
                    }
                    else
                    {
                        GameModeManager.mbHibachiPractiseHack = false;
                        ParticleObjManager.CleanAll();
                        Game1.mGameSkill = eSkillSetting.hard;
                        Game1.mbDanmakuEnabled = true;
                        GameModeManager.mbGameIsInPractiseMode = false;
                        GameModeManager.mbBossAttack = false;
                        GameModeManager.SetGameMode(eGameModes.arcade);
                        GameModeManager.mbPractiseModeBossRun = false;
                        GameModeManager.mbContinuesAllowed = false;
                        GameModeManager.mbScoreAttack = true;
                        Config.DemoMode = false;
                        Config.mbPlayBackReplay = false;

                        Game1.CharSelectScreen.Reset();
                        AudioManager.PlaySound(SoundType.chronoblastshouty);
                        mGame.SetGameState(eGameState.CharSelect);
                    }
                    break;
                // UNRANKED uses the same setup as RANKED but turns score attack off and continues
                // on. It is not locked in trial.
                case 1:
                    GameModeManager.mbHibachiPractiseHack = false;
                    ParticleObjManager.CleanAll();
                    Game1.mGameSkill = eSkillSetting.hard;
                    Game1.mbDanmakuEnabled = true;
                    GameModeManager.mbGameIsInPractiseMode = false;
                    GameModeManager.mbBossAttack = false;
                    GameModeManager.mbScoreAttack = false;
                    GameModeManager.mbPractiseModeBossRun = false;
                    GameModeManager.mbContinuesAllowed = true;                    
                    GameModeManager.SetGameMode(eGameModes.arcade);
                    Config.DemoMode = false;
                    Config.mbPlayBackReplay = false;


                    Game1.CharSelectScreen.Reset();
                    AudioManager.PlaySound(SoundType.chronoblastshouty);
                    mGame.SetGameState(eGameState.CharSelect);
                    break;
                // PRACTISE: in trial it opens the marketplace. Otherwise it resets the practise
                // menu and sets practise mode before switching to that menu rather than to
                // character select.
                case 2:
                    if (mbTrial == true)
                    {
                        
                        if (Guide.IsVisible == false)
                        {
                            mGame.MarketPlace(lnPlayerIndex);
                        }
                        break;
                    }
                    else
                    {
                        GameModeManager.mbHibachiPractiseHack = false;
                        Game1.mPractiseMenu.Reset();
                        ParticleObjManager.CleanAll();
                        Game1.mGameSkill = eSkillSetting.hard;
                        Game1.mbDanmakuEnabled = true;
                        GameModeManager.mbGameIsInPractiseMode = true;
                        GameModeManager.mbBossAttack = false;
                        GameModeManager.mbScoreAttack = false;
                        GameModeManager.mbContinuesAllowed = true;                        
                        GameModeManager.SetGameMode(eGameModes.arcade);
                        Config.DemoMode = false;
                        Config.mbPlayBackReplay = false;
                        mGame.SetGameState(eGameState.PractiseMenu);

                    }
                    break;
                // OPTIONS switches to the screen-adjust state and loads its current settings.
                case 3:
                    Config.DemoMode = false;
                    Config.mbPlayBackReplay = false;
                    mGame.SetGameState(eGameState.AdjustScreen);
                    mGame.mScreenAdjust.GetCurrentSettings();
                    // The screen-adjust delay is set after the settings are read, so it ends at 60.
                    mGame.mScreenAdjust.initialDelay = 60;
                    break;
                // CreateFakeScores is called whenever the standard table holds fewer than 50
                // entries.
                case 4:
                    mGame.mHighScoreScreen.Reset();
                    Config.DemoMode = false;
                    Config.mbPlayBackReplay = false;
                    mGame.SetGameState(eGameState.HighScoreScreen);

                    if (mGame.mHighScoreManager.mHighScores_Standard.Count < 50)
                    {
                        mGame.mHighScoreManager.CreateFakeScores();
                    }

                    break;
                case 5:
                    mGame.mCredits.StartCredits();
                    Config.DemoMode = false;
                    Config.mbPlayBackReplay = false;
                    mGame.SetGameState(eGameState.Credits);
                    break;
                // QUIT GAME hands off to Game1.QuitGame with this game instance.
                case 6:
                    Game1.QuitGame(mGame);
                    

                    break;
                // BUY NOW is reachable only while mnMenuMax is 8. It opens the marketplace for the
                // pad's player if the guide is not already showing.
                case 7:
                    if (Guide.IsVisible == false)
                    {
                        mGame.MarketPlace(lnPlayerIndex);
                    }
                    break;
            }
        }

        /// <summary>
        /// Draws from MenuGraphicItem's shared MenuGraphicItems collection rather than from this
        /// menu's array, passing the main tag to each entry's Draw.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            // The title screen's first texture is drawn offset by the configured vertical border
            // width.
            spriteBatch.Draw(Config.mTitleScreen.Textures[0], new Vector2(Config.VertBorderWidth, 0), Color.White);
            spriteBatch.Draw(mtexLogo, mvBarPos, Color.White);
            foreach (MenuGraphicItem lMenuItem in MenuGraphicItem.MenuGraphicItems)
            {
                // The BUY NOW entry is drawn only in trial. Entries are matched by their label
                // text, so changing a label also changes this filter.
                if (mbTrial == true || lMenuItem.mText != "BUY NOW")
                {
                    lMenuItem.Draw(spriteBatch, eMenuTag.main);


                    // In trial, a lock image is drawn over RANKED and PRACTISE. It uses each
                    // entry's own position and origin so it lines up with the entry.
                    if (lMenuItem.mText == "RANKED" || lMenuItem.mText == "PRACTISE")
                    {
                        if (mbTrial == true)
                        {
                            spriteBatch.Draw(mtexTrialLock, lMenuItem.mPosition, null, Color.White, 0, lMenuItem.mOrigin, 1, SpriteEffects.None, 0);
                        }

                    }



                }

            }

            spriteBatch.End();
        }
    }
}
