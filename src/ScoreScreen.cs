/*
 * Runs the result screen between levels and, after the last level, an ending whose text types out
 * one character at a time. While the screen is active, Update adds elapsed time. Once that time
 * passes a short start length, Update either plays the ending (DoText reveals three eight-line
 * paragraphs, followed by a timed hold) or asks the doors to close. When the doors are closed it
 * resets the ending state, clears ships and nodes, grants lives and picks the next game state.
 * Draw renders the cover or ending art, the scores and the revealed lines.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Chronoblast;

namespace Chronoblast
{
    /// <summary>
    /// Update and Draw do nothing while mbScreenActive is false, and this class itself only ever
    /// sets it to false.
    /// </summary>
    public class ScoreScreen
    {
        #region members

        /// <summary>
        /// Used for the door state that gates the level transition in Update.
        /// </summary>
        public Game1 mGame;

        /// <summary>
        /// Cast to an index into Config.mOfficerPics when Draw renders the cover below level 5.
        /// </summary>
        public eOfficer_Emotion mOfficerEmotion;
        /// <summary>
        /// One entry per player, filled with 250 and 500 by DefinePositioning.
        /// </summary>
        public float[] PlayerColumnStart;
        private float mrPlayerNumberPos = 200;
        private float mrHitTitlePos = 260;
        private float mrDamageScorePos = 300;
        /// <summary>
        /// Seconds counted only after the third paragraph is fully written. At 10 the ending panels
        /// are hidden, at 20 the transition code runs, and it is set back to 0 when the screen
        /// closes.
        /// </summary>
        public float mrEndingTimer;

        public Texture2D mScoreScreen;

        /// <summary>
        /// Two entries; Reset copies the values from ScoreManager.mnDamageDone, so later changes
        /// there are not reflected until Reset is called again.
        /// </summary>
        public int[] mDamageCounter;

        /// <summary>
        /// Seconds since the screen became active, compared with rStartLength in Update and zeroed
        /// when the screen closes.
        /// </summary>
        public float mrScreenTimer;
        public bool mbScreenActive;

        /// <summary>
        /// Read by Draw to pick which paragraph panel to show. Update sets the flag for the current
        /// paragraph without clearing earlier ones, so more than one can be true at once, and Draw
        /// then paints later panels over earlier ones.
        /// </summary>
        public bool mbShowEnding0 = false;
        public bool mbShowEnding1 = false;
        public bool mbShowEnding2 = false;

        // Ending Text
        public string[] maEndingText0 = new string[8];
        public string[] maEndingText1 = new string[8];
        public string[] maEndingText2 = new string[8];
        /// <summary>
        /// DoText moves to the next line as soon as textChar reaches 20, so Substring(0, textChar)
        /// stays within the 21-character source lines.
        /// </summary>
        private int maxChar = 20; // Max char on a line
        /// <summary>
        /// Counted down once per DoText step while all eight lines are complete. The first pause
        /// lasts 120 steps; after each paragraph advance it is set to 30, and closing the screen
        /// does not restore 120.
        /// </summary>
        private int endofParagraphDelay = 120; // Pause after a paragraph has closed (only needs to be set in some places)
        /// <summary>
        /// Ranges from 0 to 2 and selects which ending array feeds sourceText; DoText clamps it
        /// back to 2 after the last pause.
        /// </summary>
        private int paragraph = 0;
        private int textLine = 0; //Start line/ record of what line is reaching completion
        private int textChar = 0; // Add a character until max
        private int textTick = 0; // Use to delay the writer
        /// <summary>
        /// DoText advances only on every fifth call. At 60 calls per second that is 12 characters
        /// per second.
        /// </summary>
        private int textMaxTick = 5; // Tick rate for writing new text
        private bool mbTextParagraphDone = false;
        /// <summary>
        /// Rebuilt on each DoText step and drawn line by line by Draw. Starting every entry as an
        /// empty string lets Draw render before DoText has run.
        /// </summary>
        private string[] displayedText = new string[8];
        private string[] sourceText = new string[8];

        // End Timer
        public float mrTimeRemainingDisplay;
        public string timeRemainingSecs;
        /// <summary>
        /// Splitting the number's text at '.' gives its whole and fractional parts, for example
        /// 0.15 gives "0" and "15". A value with no '.' in its text, such as exactly 0, gives a
        /// single element.
        /// </summary>
        public string[] timeRemaining = new string[2];

        #endregion

        /// <summary>
        /// Damage counts and column starts are sized for two players. The three ending paragraphs
        /// hold eight 21-character lines each, matching the eight display lines and the line
        /// indexes 0 to 7 used by DoText.
        /// </summary>
        public ScoreScreen( Game1 lGame )
        {
            mGame = lGame;
            mDamageCounter = new int[2];

            PlayerColumnStart= new float[2];
            DefinePositioning();

            // Ending Text 0
            maEndingText0[0] = "AS YOU CHARGE THROUGH";
            maEndingText0[1] = "DENSE FIELDS OF ENEMY";
            maEndingText0[2] = "FIREPOWER, GATHERING ";
            maEndingText0[3] = "ALL OF YOUR FOCUS FOR";
            maEndingText0[4] = "THE FINAL STRIKE YOU ";
            maEndingText0[5] = "FEEL VICTORY WITHIN  ";
            maEndingText0[6] = "YOUR GRASP. THE LAST ";
            maEndingText0[7] = "MOMENTS ARE NEAR.....";

            // Ending Text 1
            maEndingText1[0] = "YOUR POWERFUL LASER  ";
            maEndingText1[1] = "LASHES OUT AT THE    ";
            maEndingText1[2] = "HUGE ENEMY BATTLESHIP";
            maEndingText1[3] = "AND SHOOTS STRAIGHT  ";
            maEndingText1[4] = "FOR THE CORE SETTING ";
            maEndingText1[5] = "IT ALIGHT IN A BLAZE ";
            maEndingText1[6] = "OF GLORY. YOU HAVE   ";
            maEndingText1[7] = "DONE IT.....         ";

            // Ending Text 2
            maEndingText2[0] = "WITH THE DESTRUCTION ";
            maEndingText2[1] = "OF THE ENEMY ALL THE ";
            maEndingText2[2] = "CITIZENS OF THE GREAT";
            maEndingText2[3] = "CITY CAN ENJOY PEACE ";
            maEndingText2[4] = ".....................";
            maEndingText2[5] = "ALL THEIR BASE ARE   ";
            maEndingText2[6] = "BELONG TO YOU.       ";
            maEndingText2[7] = ".....................";

            for (int i = 0; i < displayedText.Length; i++)
            {
                displayedText[i] = "";
                sourceText[i] = "";
            }
        }

        /// <summary>
        /// Horizontal starts for the two player columns.
        /// </summary>
        public void DefinePositioning()
        {
            PlayerColumnStart[0] = 250;
            PlayerColumnStart[1] = 500;
        }

        /// <summary>
        /// Takes a snapshot of each player's damage total; the array has two entries, so only the
        /// first two ScoreManager entries are read.
        /// </summary>
        public void Reset()
        {
            for( int i=0; i<mDamageCounter.Length; i++ )
            {
                mDamageCounter[i] = ScoreManager.mnDamageDone[i];
            }
        }

        public void DoText()
        {  
            // Text Stuff
            textTick++;
            // textTick resets only when it reaches 5, so the first four calls return early and the
            // fifth advances one character.
            if (textTick < textMaxTick)
                return;
            else
                textTick = 0;

            // Next char
            textChar++;


            #region End of Line check
            // End of Line check
            if (textChar >= maxChar)
            {
                // The wrap happens in the same step that textChar reaches maxChar, so the current
                // line never shows all 20 characters before moving on.
                textChar = 0;
                textLine++;
            }


            // End of paragraph check
            if (textLine > 7)
            {
                // Past the last line, the display is held at all eight lines complete and the
                // pause counts down. Each later step wraps textChar again, lands back here and
                // decrements once more. When the pause drops below 0, the next paragraph starts
                // from its first line.
                textLine = 7;
                textChar = maxChar;
                endofParagraphDelay--;

                if (endofParagraphDelay < 0)
                {
                    paragraph++;
                    textLine = 0;
                    textChar = 0;
                    endofParagraphDelay = 30;
                }
            }

            // After the third paragraph's pause, paragraph would reach 3. It is pinned back to 2
            // with all lines full, so every step ends with textChar equal to maxChar, and that is
            // the condition Update uses to run mrEndingTimer.
            if (paragraph > 2)
            {
                textLine = 7;
                textChar = maxChar;
                paragraph = 2; 
            }

            #endregion

            #region Source Text
            // Copied again on every step so that sourceText always matches the current paragraph.
            for (int i = 0; i < sourceText.Length; i++)
            {
                if (paragraph == 0)
                    sourceText[i] = maEndingText0[i];
                else if (paragraph == 1)
                    sourceText[i] = maEndingText1[i];
                else
                    sourceText[i] = maEndingText2[i];
            }
            #endregion

            for (int i = 0; i < displayedText.Length; i++)
            {
                if (textLine < i)
                    displayedText[i] = "";
                else if (textLine > i)
                    displayedText[i] = sourceText[i];
                else
                    displayedText[i] = sourceText[i].Substring(0, textChar);
            }
            
            
        }

        /// <summary>
        /// Called every frame. Until rStartLength seconds pass, it only updates the countdown text
        /// and, from level 5 on, requests the doors to open. After that it runs the ending sequence
        /// where it applies, then closes the doors and performs the level transition once they
        /// report closed.
        /// </summary>
        public void Update(GameTime lGameTime)
        {
            if (!mbScreenActive)
                return;

            mrScreenTimer += (float)lGameTime.ElapsedGameTime.TotalSeconds;
            
            // The shorter 0.1 second start applies from level 5 on, except on the second loop
            // before the true last boss has been triggered, which keeps 0.25.
            float rStartLength = 0.25f;

            // Set lower rStartLength via level value
            if (Config.CurrentLevel >= 5)
                rStartLength = 0.1f;

            if (GameModeManager.mbSecondLoop && !GameModeManager.mbTrueLastBossTriggered)
            {
                if (Config.CurrentLevel >= 5)
                    rStartLength = 0.25f;
            }

            // Display Remain time
            mrTimeRemainingDisplay = (float)Math.Round(rStartLength - mrScreenTimer, 2);
            timeRemainingSecs = "" + mrTimeRemainingDisplay;
            timeRemaining = timeRemainingSecs.Split('.');

            if (mrScreenTimer > rStartLength)
            {
                // Just for Last Boss
                if (GameModeManager.mbSecondLoop)
                {
                    // On the second loop, the ending plays only when the true last boss was
                    // triggered at level 5 or above; in every other case control falls straight
                    // through to the door and transition code.
                    if (GameModeManager.mbTrueLastBossTriggered && Config.CurrentLevel >= 5)
                    {
                        #region Text
                            if (paragraph == 0)
                                this.mbShowEnding0 = true;
                            if (paragraph == 1)
                                this.mbShowEnding1 = true;
                            if (paragraph == 2)
                                this.mbShowEnding2 = true;

                            // Checked before DoText runs, so the hold starts the frame after the
                            // last paragraph is complete.
                            if ((paragraph == 2) && (textChar == maxChar))
                            {
                                mrEndingTimer += (float)lGameTime.ElapsedGameTime.TotalSeconds;
                            }

                            // Called every frame here; textMaxTick throttles the actual character
                            // rate.
                            DoText();

                            // Delay
                            if (mrEndingTimer < 10.0f)
                                return;

                            // Each later frame sets the current paragraph's flag again above and
                            // then clears all flags here, before Draw runs, so the panels stay
                            // hidden after 10 seconds.
                            this.mbShowEnding0 = false;
                            this.mbShowEnding1 = false;
                            this.mbShowEnding2 = false;
                        #endregion

                        // Between 10 and 20 seconds the screen stays up without panels; after 20
                        // the door and transition code runs.
                        if (mrEndingTimer < 20.0f)
                            return;
                    }
                    
                }
                // display text on last level
                else if (Config.CurrentLevel >= 5)
                {
                    #region Text
                        // The first-loop ending at level 5 or above follows the same sequence as
                        // the second-loop branch.
                        if (paragraph == 0)
                            this.mbShowEnding0 = true;
                        if (paragraph == 1)
                            this.mbShowEnding1 = true;
                        if (paragraph == 2)
                            this.mbShowEnding2 = true;

                        if ((paragraph == 2) && (textChar == maxChar))
                        {
                            mrEndingTimer += (float)lGameTime.ElapsedGameTime.TotalSeconds;
                        }

                        DoText();

                        // Delay
                        if (mrEndingTimer < 10.0f)
                            return;

                        this.mbShowEnding0 = false;
                        this.mbShowEnding1 = false;
                        this.mbShowEnding2 = false;
                    #endregion

                    if (mrEndingTimer < 20.0f)
                        return;
                }

                // if not, send to next level.

                // Make sure we close our door first if we are in mid level
                if (mGame.mDoors.GetState() != eDoorState.closed)
                {
                    // Requested again on every Update until GetState reports closed; only then
                    // does the transition below run.
                    mGame.mDoors.SetState(eDoorState.closing);
                }
                else
                {
                    // we are in the next level

                    mrEndingTimer = 0;
                  
                    // Clearing the timers, the active flag and the typewriter position lets the
                    // next activation start from the countdown and from the first ending line.
                    mrScreenTimer = 0.0f;
                    this.mbScreenActive = false;

                    // Ending Text Stuff
                    mbShowEnding0 = false;
                    mbShowEnding1 = false;
                    mbShowEnding2 = false;
                    paragraph = 0;
                    textChar = 0;
                    textLine = 0;
                    textTick = 0;

                    // Clear out the old ones
                    Player.RemoveShips();

                    // Respawn the players
                    for (int iCounter = 0; iCounter < Player.Players.Length; iCounter++)
                    {
                        // Make sure ship is removed
                        if (Player.Players[iCounter].Ship != null)
                        {
                            // Each player who still has a ship has it removed and gains one life.
                            Player.RemoveShip(Player.Players[iCounter].Ship);
                            // reward 1 life for clearing level
                            ++Player.PlayerLives[iCounter];
                        }                        
                    }

                    // We need to fix it for our next level
                    // We do this here because it is more guaranteed
                    // This prevents it from happening twice, or not before the start
                    // of the next level like it would do if it was while entering popstate.
                    foreach (PlayerShip ship  in PlayerShip.PlayerShips.ToList() )
                    {
                        // Iterating over a ToList copy lets the loop remove entries from
                        // PlayerShips without changing the list being enumerated.
                        PlayerShip.PlayerShips.Remove( ship );
                    }

                    // clear any remaining particles
                    // before the next level puts them on the screen
                    Node.Nodes.Clear();


                    // clear timers and remove doors if in practice mode
                    if( GameModeManager.mbGameIsInPractiseMode )
                    {
                        // Practice mode always ends the session and returns to the main menu with
                        // the doors opening, whatever the level.
                        LevelManager.EndGameSession();
                        Game1.SetGameStateFromStaticClass(eGameState.MainMenu);
                        mGame.mDoors.SetState(eDoorState.opening);
                    }

                    else
                    {
                        // From level 5 on, the second loop without the true last boss moves on to
                        // the next level; every other case ends with full victory.
                        if (Config.CurrentLevel >= 5)
                        {
                            if (GameModeManager.mbSecondLoop && !GameModeManager.mbTrueLastBossTriggered)
                            {
                                LevelManager.GoToNextLevel();
                                Game1.SetGameStateFromStaticClass(eGameState.Playing);
                            }
                            else
                            {
                                LevelManager.EndGameSessionFullVictory();
                            }
                        }
                        // Check for a trial demo over here and set goto next level only if its true
                        // We write our last level / demo level to trial over limitation for now
                        else if (Game1.mbGAMERSERVICES && Game1.mbTRIAL_MODE_HACK && Config.CurrentLevel >= 2)
                        {
                            // With both Game1 flags set, clearing level 2 or later ends the
                            // session and shows the buy screen instead of the next level.
                            LevelManager.EndGameSession();
                            mGame.mDoors.SetState(eDoorState.opening);
                            Game1.mbExitting = false;

                            Game1.SetGameStateFromStaticClass(eGameState.buyme);
                        }
                        else
                        {
                            LevelManager.GoToNextLevel();
                            Game1.SetGameStateFromStaticClass(eGameState.Playing);
                        }
                        
                    }
                }
            }
            else
            {
                // Open our door on the last level
                if (Config.CurrentLevel >= 5)
                {
                    // Requested on every frame of the start period.
                    mGame.mDoors.SetState(eDoorState.opening);
                }

            }

        }

        public void LoadContent(ContentManager lContent)
        {
        }

        // Result - Added Nights Into Dreams style display  
        public void DrawPlayerScores(SpriteBatch lSpriteBatch, PlayerIndex lPlrIndex)
        {
            // Inactive players draw nothing, so an empty slot leaves a gap in the rows.
            if (!Player.PlayerActive[(int)lPlrIndex])
                return;

            int rIndex = (int)lPlrIndex;

            float X = Config.ScreenWidth / 2;
            // Rows are 60 pixels apart starting at 200: player one at 200, player two at 260.
            float Y = 200 + (rIndex * 60);
            
            string Inputline = "";

            Vector2 LineStart = new Vector2(X,Y);
                        
            // For example "P1: 12345", using the index plus one.
            Inputline =  "P" + (rIndex + 1) + ": " + ScoreManager.mnRealScore[rIndex];
            DrawStringWithBox( LineStart, Inputline, Color.White, 2.0f, lSpriteBatch );
        }

        public void DrawStringWithBox(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
        {
            SpriteFont aFont = Game1.font;

            // Half the unscaled text size serves as the draw origin, which DrawString scales, and
            // as the basis for the box size.
            Vector2 rOrigin = aFont.MeasureString(lString) / 2;

            int nBorder = (int)(10 * lrScale);
            int nWidth = (int)(rOrigin.X * lrScale * 2);

            // Worked example: at scale 2 with text measuring 100x20, origin is (50,10), the border
            // is 20 and the width is 200. The box starts at (X-120, Y-25) and measures 240 by 50.
            Rectangle aRect = new Rectangle((int)(lPos.X - nWidth / 2 - nBorder), (int)(lPos.Y - rOrigin.Y / 2) - nBorder, nWidth + nBorder * 2, (int)rOrigin.Y + nBorder * 2);

            // Stretches the first glow texture over the box, tinted black at alpha 80.
            lSpriteBatch.Draw(Config.mSmallGlow.Textures[0], aRect, new Color(0, 0, 0, 80));
            lSpriteBatch.DrawString(aFont, lString, lPos + new Vector2(0, 0), lCol, 0, rOrigin, lrScale, SpriteEffects.None, 0.5f);
        }

        /// <summary>
        /// Draws a copy offset 4*scale down and right, in black at half the text's alpha, then the
        /// text on top; both are centered on lPos.
        /// </summary>
        public static void DrawStringWithShadow(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
		{
			SpriteFont aFont = Game1.font;

			Vector2 rOrigin = aFont.MeasureString(lString) / 2;
            lSpriteBatch.DrawString(aFont, lString, lPos + new Vector2(lrScale * 4, lrScale * 4), new Color( 0, 0, 0, lCol.A / 2 ), 0, rOrigin, lrScale, SpriteEffects.None, 0.5f );
			lSpriteBatch.DrawString(aFont, lString, lPos + new Vector2(0, 0), lCol, 0, rOrigin, lrScale, SpriteEffects.None, 0.5f);
		}

        /// <summary>
        /// Centered on lPos in the arcade font, without a shadow; Draw uses it for the ending
        /// lines.
        /// </summary>
        public static void DrawArcadeString(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
        {
            SpriteFont aFont = Game1.arcadefont;

            Vector2 rOrigin = aFont.MeasureString(lString) / 2;
            lSpriteBatch.DrawString(aFont, lString, lPos + new Vector2(0, 0), lCol, 0, rOrigin, lrScale, SpriteEffects.None, 0.5f);
        }

        /// <summary>
        /// The origin is zero, so lPos is the top-left corner; the shadow is offset by 1*scale.
        /// </summary>
        public void DrawLeftAligned(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
		{
			SpriteFont aFont = Game1.font;

			Vector2 rOrigin = Vector2.Zero;
            lSpriteBatch.DrawString(aFont, lString, lPos + new Vector2(lrScale * 1, lrScale * 1), new Color(0, 0, 0, lCol.A / 2), 0, rOrigin, lrScale, SpriteEffects.None, 0.5f);
            lSpriteBatch.DrawString(aFont, lString, lPos + new Vector2(0, 0), lCol, 0, rOrigin, lrScale, SpriteEffects.None, 0.5f);
		}

        /// <summary>
        /// Opens and closes its own SpriteBatch Begin/End pair, so it must not be called while
        /// another Begin on the same batch is open.
        /// </summary>
        public void Draw(SpriteBatch lSpriteBatch)
        {
            if (mbScreenActive)
            {
                lSpriteBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);


                // Below level 5, the officer picture for mOfficerEmotion is drawn tinted black as
                // a cover.
                if (Config.CurrentLevel < 5)
                {
                    // DRAW BLACK COVER
                    lSpriteBatch.Draw(Config.mOfficerPics[(int)mOfficerEmotion].Textures[0], new Vector2(370, 0), Color.Black);
                }
                else // End of game
                {
                    // Secondary Ending

                    // Prolong it if Credit Feed is available

                    if (GameModeManager.mbContinuesAllowed && GameModeManager.mnCONTINUES < 10)
                    {
                        // Art priority: the credit-feed ending when continues are allowed and
                        // fewer than 10 have been used, then the all-clear art if the true last
                        // boss was triggered, then the normal ending.
                        lSpriteBatch.Draw(Config.mCreditFeedEnding.Textures[0], new Vector2(370, 0), Color.White);
                    }
                    else if (GameModeManager.mbTrueLastBossTriggered)
                    {
                        lSpriteBatch.Draw(Config.mAllClear.Textures[0], new Vector2(370, 0), Color.White);
                    }
                    // Normal Ending
                    else
                    {
                        lSpriteBatch.Draw(Config.mChronoblastEnding.Textures[0], new Vector2(370, 0), Color.White);
                    }                    

                    // SCORE
                    DrawPlayerScores(lSpriteBatch, 0);
                    // The literal 0 converts to PlayerIndex.One, so both players' rows are drawn
                    // when active.
                    DrawPlayerScores(lSpriteBatch, PlayerIndex.Two);

                    // Text stuff (moved to 4:3 area in 4:3 art)
                    if (mbShowEnding0)
                    {
                        // Each active flag draws its paragraph art followed by the frame on top of
                        // it.
                        lSpriteBatch.Draw(Config.mChronoblastEnding0.Textures[0], new Vector2(370, 0), Color.White);
                        lSpriteBatch.Draw(Config.mChronoblastEndingFrame.Textures[0], new Vector2(370, 0), Color.White);
                    }
                    if (mbShowEnding1)
                    {
                        lSpriteBatch.Draw(Config.mChronoblastEnding1.Textures[0], new Vector2(370, 0), Color.White);
                        lSpriteBatch.Draw(Config.mChronoblastEndingFrame.Textures[0], new Vector2(370, 0), Color.White);
                    }
                    if (mbShowEnding2)
                    {
                        lSpriteBatch.Draw(Config.mChronoblastEnding2.Textures[0], new Vector2(370, 0), Color.White);
                        lSpriteBatch.Draw(Config.mChronoblastEndingFrame.Textures[0], new Vector2(370, 0), Color.White);
                    }

                    if( mbShowEnding0 || mbShowEnding1 || mbShowEnding2 )
                    {
                        // Eight lines start at y=467 and are spaced 30 apart, so the last line is
                        // centered at y=677.
                        Vector2 pos = new Vector2((Config.ScreenWidth / 2), 467.00f);

                        for (int i = 0; i < displayedText.Length; i++)
                        {
                            DrawArcadeString(pos, displayedText[i], Color.White, 1.0f, lSpriteBatch);
                            pos.Y += 30;
                        }
                    }

                }


                lSpriteBatch.End();
            }
        }

    }
}
