/*
 * Runs the in-game pause screen in two modes chosen by mPauseType. In a legitimate pause it reads
 * keyboard and gamepad, moves a three-entry selection (resume, restart, leave) and acts on a fresh
 * confirm press. In a continue pause it runs a countdown instead: a confirm press spends a
 * continue and refills the active players' lives and bombs, and running out of time disables
 * continues. Both modes unpause by clearing World.mbPaused, and Draw uses the same mPauseType to
 * pick which screen to show.
 */
#region Using Statements

using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.GamerServices;
#endregion
namespace Chronoblast
{
    public partial class PauseMenu
    {
        Vector2 mvBarPos;
        Color baseColor;
        Color selectedColor;

        /// <summary>
        /// Gamepad state read on each update for the player passed in.
        /// </summary>
        public GamePadState lState;
        bool mbWasUpPressed;
        bool mbWasDownPressed;
        bool mbWasLeftPressed;
        bool mbWasRightPressed;
        bool mbWasOKPressed;
        bool mbWasCancelPressed;

        int mnChosenMenuItem;

        int mnMenuMax = 3;

        MenuItem[] menuItem;
        private Texture2D mtexRightBar;
        private Game1 mGame;
        private SpriteFont menuFont;

        /// <summary>
        /// The ticker must exceed this value, so with 3 mnContinueTimer rises once every 4 calls.
        /// </summary>
        public int mnContinueTimerDelay;
        public int mContinueTicker;
        /// <summary>
        /// Runs from 0 to 100 between counter drops; DrawContinue shows 99 minus this value after
        /// the counter.
        /// </summary>
        public int mnContinueTimer;
        /// <summary>
        /// Starts at 11, so the first drop announces 10; confirm is accepted only once the counter
        /// is 10 or less.
        /// </summary>
        public int mnContinueCounter;
        /// <summary>
        /// Set to 1 each time this menu unpauses the game.
        /// </summary>
        public float mrTimeSinceUnpause;
        /// <summary>
        /// Cycled by Debounce to pace held up/down movement.
        /// </summary>
        int mnMoveDeBouncer;
        int mnDebounceSpeed;

        public ePauseType mPauseType;
        /// <summary>
        /// Last confirm state for each PlayerIndex; the array holds four entries, for players One
        /// to Four, so a held confirm acts once. Both pause modes share it.
        /// </summary>
        public bool[] mbWasOkayPressed;

        public PauseMenu(ContentManager mcContent, Game1 lGame)
        {
            

            mvBarPos = new Vector2(Config.ScreenWidth / 2, 250);

            baseColor = Color.White;
            selectedColor = Color.Red;

            mnContinueTimerDelay = 3;
            mnContinueCounter = 11;
            mnDebounceSpeed = 10;
            mbWasOkayPressed = new bool[4];

            mbWasUpPressed = false;
            mbWasDownPressed = false;
            mbWasLeftPressed = false;
            mbWasRightPressed = false;
            mbWasOKPressed = false;
            mbWasCancelPressed = false;

            mnChosenMenuItem = 0;

            mGame = lGame;
            menuFont = mcContent.Load<SpriteFont>("Tahoma");
            mtexRightBar = mcContent.Load<Texture2D>(@"Graphics\Menus\rightbar");
            
            menuItem = new MenuItem[mnMenuMax];
            // The three entries sit 50 pixels apart from y 250, in the index order that
            // UseMenuItem handles.
            menuItem[0] = new MenuItem("MenuItem1", "RESUME GAME", menuFont, new Vector2(Config.ScreenWidth / 2, 250), baseColor, selectedColor, true, eMenuTag.pause);
            menuItem[1] = new MenuItem("MenuItem2", "RESTART", menuFont, new Vector2(Config.ScreenWidth / 2, 300), baseColor, selectedColor, false, eMenuTag.pause);
            menuItem[2] = new MenuItem("MenuItem3", "LEAVE GAME", menuFont, new Vector2(Config.ScreenWidth / 2, 350), baseColor, selectedColor, false, eMenuTag.pause);
        }

        public void ContinueUpdate(GameTime gameTime, PlayerIndex lnPlayerIndex)
        {
            bool okPressed = false;
            // Debug Pause Exiting
            KeyboardState keystate = Keyboard.GetState();
            // Delete unpauses directly, leaving the pause type and the audio as they are.
            if (keystate.IsKeyDown(Keys.Delete))
            {
                World.mbPaused = false;
            }

            lState = GamePad.GetState(lnPlayerIndex, GamePadDeadZone.Circular);
            // Check for Keyboard Inputs
            keystate = Keyboard.GetState();
            bool UpRequest = keystate.IsKeyDown(Keys.W);
            UpRequest |= (lState.ThumbSticks.Left.Y > 0) |
                (lState.DPad.Up == ButtonState.Pressed);

            // Check for Keyboard Inputs
            keystate = Keyboard.GetState();
            bool DownRequest = keystate.IsKeyDown(Keys.S);
            DownRequest |= (lState.ThumbSticks.Left.Y < 0) |
                (lState.DPad.Down == ButtonState.Pressed);

            // Check for Keyboard Inputs
            keystate = Keyboard.GetState();
            bool LeftRequest = keystate.IsKeyDown(Keys.A);
            LeftRequest |= (lState.ThumbSticks.Left.X < 0) |
                (lState.DPad.Left == ButtonState.Pressed);

            // Check for Keyboard Inputs
            keystate = Keyboard.GetState();
            bool RightRequest = keystate.IsKeyDown(Keys.D);
            RightRequest |= (lState.ThumbSticks.Left.X > 0) |
                (lState.DPad.Right == ButtonState.Pressed);

            // Check for Keyboard Inputs
            keystate = Keyboard.GetState();
            okPressed = (keystate.IsKeyDown(Keys.Enter)) | (lState.IsButtonDown(Buttons.A) == true);

            // Check for Keyboard Inputs
            keystate = Keyboard.GetState();
            bool cancelPressed = (keystate.IsKeyDown(Keys.Escape)) | (lState.IsButtonDown(Buttons.B) == true);

            // Continue Timer
            mContinueTicker++;
            if (mContinueTicker > mnContinueTimerDelay)
            {
                mnContinueTimer++;
                mContinueTicker = 0;
            }

            // Each time the timer passes 99 the counter drops by one and plays its announcement;
            // starting from 11, about 400 calls pass before continuing is allowed.
            if (mnContinueTimer > 99)
            {
                mnContinueCounter--;
                
                // Out of time: no more continues
                if (mnContinueCounter <= 0)
                {
                    // At zero the offer ends: continues are disabled and zeroed, and the game
                    // unpauses as a legitimate pause, returning before the timer reset.
                    GameModeManager.mbContinuesAllowed = false;
                    GameModeManager.mnCONTINUES = 0;
                    mPauseType = ePauseType.LegitimatePause;
                    World.mbPaused = false;
                    return;
                }

                if (mnContinueCounter == 10)
                {
                    AudioManager.sfx_announce_Hyper10.Play();
                }
                else if (mnContinueCounter == 9)
                {
                    AudioManager.sfx_announce_Hyper9.Play();
                }
                else if (mnContinueCounter == 8)
                {
                    AudioManager.sfx_announce_Hyper8.Play();
                }
                else if (mnContinueCounter == 7)
                {
                    AudioManager.sfx_announce_Hyper7.Play();
                }
                else if (mnContinueCounter == 6)
                {
                    AudioManager.sfx_announce_Hyper6.Play();
                }
                else if (mnContinueCounter == 5)
                {
                    AudioManager.sfx_announce_Hyper5.Play();
                }
                else if (mnContinueCounter == 4)
                {
                    AudioManager.sfx_announce_Hyper4.Play();
                }
                else if (mnContinueCounter == 3)
                {
                    AudioManager.sfx_announce_Hyper3.Play();
                }
                else if (mnContinueCounter == 2)
                {
                    AudioManager.sfx_announce_Hyper2.Play();
                }
                else if (mnContinueCounter == 1)
                {
                    AudioManager.sfx_announce_Hyper1.Play();
                }


                // Reset only after a drop, so the displayed fraction restarts at 99.
                mnContinueTimer = 0;
            }

            // Continue input to keep Playing
            if ((okPressed) && (mnContinueCounter<=10) && (!mbWasOkayPressed[(int)lnPlayerIndex]))
            {
                // Needs the counter at 10 or below and a confirm that was up on this player's
                // previous call, so holding A from before the countdown does not spend a continue.
                DoContinue();
            }
            // Stored on every call, including calls where no continue was possible.
            mbWasOkayPressed[(int)lnPlayerIndex] = okPressed;

        }

        public void DoContinue()
        {
            GameModeManager.mnCONTINUES--;
            
            World.mbPaused = false;

            bool CP;

            for (int i = 0; i < Player.PlayerActive.Length; i++)
            {
                CP = Player.PlayerActive[i];
                if (CP)
                {
                    // Each active player gets a bomb capacity of 6; coop gives 2 lives and 2 bombs
                    // each, single play 3 and 3.
                    if (GameModeManager.mbCoopMode)
                    {
                        Player.PlayerBombCapacity[i] = 6;
                        Player.PlayerBombCount[i] = 2;
                        Player.PlayerLives[i] = 2;
                    }
                    else
                    {
                        Player.PlayerBombCapacity[i] = 6;
                        Player.PlayerBombCount[i] = 3;
                        Player.PlayerLives[i] = 3;
                    }
                }
            }

            // Same unpause bookkeeping as resuming from the menu: time since unpause 1, legitimate
            // pause type, then AudioManager.GoLoud.
            mrTimeSinceUnpause = 1;
            mPauseType = ePauseType.LegitimatePause;

            AudioManager.GoLoud();
        }

        public void Update(GameTime gameTime, PlayerIndex lnPlayerIndex)
        {
            // While the platform guide overlay is visible, no input is read and no timers advance.
            if (Guide.IsVisible)
            {
                return;
            }

            // Decide between a legitimate Pause and a Continue Pause
            if (mPauseType == ePauseType.ContinuePause)
            {
                // Continue mode has its own input and countdown and skips the menu logic below.
                ContinueUpdate(gameTime, lnPlayerIndex);
                return;
            }

            bool UpRequest = false;
            bool DownRequest = false;
            bool LeftRequest = false;
            bool RightRequest = false;
            bool okPressed = false;
            bool cancelPressed = false;

            // Debug Pause Exiting
            KeyboardState keystate = Keyboard.GetState();
            if (keystate.IsKeyDown(Keys.Delete))
            {
                World.mbPaused = false;
            }

            lState = GamePad.GetState(lnPlayerIndex, GamePadDeadZone.Circular);
            // Check for Keyboard Inputs
            keystate = Keyboard.GetState();
            // The normal pause uses arrow keys, unlike the WASD keys read in continue mode; any
            // stick deflection past the circular dead zone counts.
            UpRequest = keystate.IsKeyDown(Keys.Up);
            UpRequest |=  (lState.ThumbSticks.Left.Y > 0) |
                (lState.DPad.Up == ButtonState.Pressed);

            // Check for Keyboard Inputs
            keystate = Keyboard.GetState();
            DownRequest = keystate.IsKeyDown(Keys.Down);
                DownRequest |=  (lState.ThumbSticks.Left.Y < 0) |
                (lState.DPad.Down == ButtonState.Pressed);

            // Check for Keyboard Inputs
            keystate = Keyboard.GetState();
            LeftRequest = keystate.IsKeyDown(Keys.Left);
                LeftRequest |= (lState.ThumbSticks.Left.X < 0) |
                (lState.DPad.Left == ButtonState.Pressed);

            // Check for Keyboard Inputs
            keystate = Keyboard.GetState();
            RightRequest = keystate.IsKeyDown(Keys.Right);
                RightRequest |=  (lState.ThumbSticks.Left.X > 0) |
                (lState.DPad.Right == ButtonState.Pressed);

            // Check for Keyboard Inputs
            keystate = Keyboard.GetState();
            okPressed = (keystate.IsKeyDown(Keys.Enter)) | (lState.IsButtonDown(Buttons.A) == true);

            // Check for Keyboard Inputs
            keystate = Keyboard.GetState();
            cancelPressed = (keystate.IsKeyDown(Keys.Escape)) | (lState.IsButtonDown(Buttons.B) == true);

            if (okPressed)
            {
                // Confirm is edge-triggered per player, so a held A or Enter uses the menu item
                // once.
                if (!mbWasOkayPressed[(int)lnPlayerIndex])
                {
                    UseMenuItem(mnChosenMenuItem);
                }
            }

            if (UpRequest)
            {
                // A held direction moves when the pacing counter is zero and then once per 10
                // calls. The counter is not reset on release, so a new press may wait up to 9
                // calls, and holding up and down together advances it twice per call.
                if (mnMoveDeBouncer == 0)
                {
                    MoveMenu(eMenuDirection.Up);
                }
                Debounce();
            }

            if (DownRequest)
            {
                if (mnMoveDeBouncer == 0)
                {
                    MoveMenu(eMenuDirection.Down);
                }
                Debounce();
            }

            mbWasUpPressed = UpRequest;
            mbWasDownPressed = DownRequest;
            mbWasLeftPressed = LeftRequest;
            mbWasRightPressed = RightRequest;
            mbWasOKPressed = okPressed;
            mbWasCancelPressed = cancelPressed;

            // Refreshed after movement so the highlight matches mnChosenMenuItem on this frame.
            UpdateSelectedMenu();

            // Press debounce
            mbWasOkayPressed[(int)lnPlayerIndex] = okPressed;
        }

        public void Debounce()
        {
            mnMoveDeBouncer++;
            mnMoveDeBouncer %= mnDebounceSpeed;
        }

        public void MoveMenu(eMenuDirection leMenuDirection)
        {
            
            // In practice mode index 1 (RESTART) is skipped: Up from 2 lands on 0 and Down from 0
            // lands on 2, matching DrawPaused, which hides that entry.
            switch (leMenuDirection)
            {
                case eMenuDirection.Up:
                    {
                        if (mnChosenMenuItem > 0)
                        {
                            mnChosenMenuItem -= 1;

                            if (GameModeManager.mbGameIsInPractiseMode)
                            {
                                if (mnChosenMenuItem == 1)
                                {
                                    mnChosenMenuItem -= 1;
                                }
                            }
                        }
                        break;

                    }

                case eMenuDirection.Down:
                    {
                        if (mnChosenMenuItem < (mnMenuMax - 1))
                        {
                            mnChosenMenuItem += 1;
                            
                            if (GameModeManager.mbGameIsInPractiseMode)
                            {
                                if (mnChosenMenuItem == 1)
                                {
                                    mnChosenMenuItem += 1;
                                }
                            }
                        }
                        break;

                    }
            }
        }

        public void UpdateSelectedMenu()
        {
            // Clears every entry and then marks the chosen one, so exactly one is selected;
            // mnChosenMenuItem must stay below mnMenuMax.
            for (int i = 0; i <= (mnMenuMax - 1); i += 1)
            {
                menuItem[i].Selected = false;
            }
            menuItem[mnChosenMenuItem].Selected = true;
        }

        public void UseMenuItem(int lnMenuIndex)
        {
            switch (lnMenuIndex)
            {
                case 0:
                    // Continue Game
                    mrTimeSinceUnpause = 1;
                    World.mbPaused = false;
                    AudioManager.GoLoud();

                    break;
                    
                case 1:
                    // Restart
                    mGame.ResetNewGame(mGame);

                    mrTimeSinceUnpause = 1;
                    for (int i = 0; i < Player.Players.Length; i++)
                    {
                        if (Player.Players[i].Ship != null)
                        {
                            Player.Players[i].Ship.ForceDeathForGameReset();
                        }
                    }
                    World.mbPaused = false;
                    mnChosenMenuItem = 0;
                    
                    break;

                case 2:


                    // Leave unpauses and resets the selection before LevelManager.ReturnToLobby
                    // runs.
                    mrTimeSinceUnpause = 1;
                    World.mbPaused = false;
                    mnChosenMenuItem = 0;

                     LevelManager.ReturnToLobby();

                    break;

            }
        }

        public void Draw(SpriteBatch spriteBatch)
        {
            // Any pause type other than LegitimatePause draws the continue screen.
            switch (mPauseType)
            {
                case ePauseType.LegitimatePause:
                    {
                        DrawPaused(spriteBatch);
                        break;
                    }
                default:
                    {
                        DrawContinue(spriteBatch);
                        break;
                    }

            }
            
        }

        public void DrawPaused(SpriteBatch spriteBatch)
        {
            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            // Drawn centred on mvBarPos, using half the texture size as the origin.
            spriteBatch.Draw(mtexRightBar, mvBarPos, new Rectangle(0, 0, mtexRightBar.Width, mtexRightBar.Height), Color.White, 0.0f, new Vector2(mtexRightBar.Width / 2, mtexRightBar.Height / 2), 1.0f, SpriteEffects.None, 0);

            // Iterates the static MenuItem.MenuItems collection, not this class's menuItem array,
            // and hides RESTART in practice mode by matching its text.
            foreach (MenuItem item in MenuItem.MenuItems)
            {
                if (GameModeManager.mbGameIsInPractiseMode)
                {
                    if (item.mText == "RESTART")
                    {
                        continue;
                    }
                }
                item.Draw(spriteBatch, eMenuTag.pause);
            }


            spriteBatch.End();
        }

        public void DrawContinue(SpriteBatch spriteBatch)
        {
            Vector2 tempOrigin;
            Vector2 tempPos;
            String tempString;

            spriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);

            spriteBatch.Draw(mtexRightBar, mvBarPos, new Rectangle(0, 0, mtexRightBar.Width, mtexRightBar.Height), Color.White, 0.0f, new Vector2(mtexRightBar.Width / 2, mtexRightBar.Height / 2), 1.0f, SpriteEffects.None, 0);

            tempString = "CONTINUE?";
            tempPos = new Vector2(Config.ScreenWidth / 2, 210);

            // Each string is centred on its position by using half its measured size as the
            // origin, then scaled.
            tempOrigin = MenuItem.mFont.MeasureString(tempString) / 2;
            spriteBatch.DrawString(MenuItem.mFont, tempString, tempPos, Color.White, 0.0f, tempOrigin, 1.5f, SpriteEffects.None, 0);

            // The A button icon sits 32 pixels below the prompt and is centred the same way.
            spriteBatch.Draw(Game1.CharSelectScreen.mTex_Button_A, tempPos + new Vector2(0,32), null, Color.White, 0.0f, new Vector2(Game1.CharSelectScreen.mTex_Button_A.Width / 2, Game1.CharSelectScreen.mTex_Button_A.Height / 2), 1.0f, SpriteEffects.None, 0);


            if (mnContinueCounter <= 10)
            {
                if (mnContinueCounter > 0)
                {
                    // Shows the counter followed by 99 minus the timer, so counter 7 with timer 40
                    // gives "7.59"; nothing is shown while the counter is 11 or 0.
                    tempString = "" + mnContinueCounter + "." + (99 - mnContinueTimer);
                    tempPos = new Vector2(Config.ScreenWidth / 2, 320);

                    tempOrigin = MenuItem.mFont.MeasureString(tempString) / 2;
                    spriteBatch.DrawString(MenuItem.mFont, tempString, tempPos, Color.OrangeRed, 0.0f, tempOrigin, 2.0f, SpriteEffects.None, 0);
                }
            }

            // The number of continues left is shown as credits.
            tempString = "CREDITS: " + GameModeManager.mnCONTINUES;
            tempPos = new Vector2(Config.ScreenWidth / 2, 350);

            tempOrigin = MenuItem.mFont.MeasureString(tempString) / 2;
            spriteBatch.DrawString(MenuItem.mFont, tempString, tempPos, Color.White, 0.0f, tempOrigin, 1.0f, SpriteEffects.None, 0);


            spriteBatch.End();
        }
    }   
}
