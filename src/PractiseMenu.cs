/*
 * Runs a practice-setup menu: each Update call rebuilds the value text for every row, polls four
 * gamepads and acts on at most one newly pressed input, and Draw then renders the rows using that
 * text. Confirm either advances the selected row's value through a fixed wrapping range or, on the
 * PLAY row, calls StartSession. StartSession copies the chosen values into static state on Config,
 * GameModeManager, Player and ScoreManager and switches the game to character select. Update must
 * run before Draw so the value column reflects the current settings.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace Chronoblast
{
    public class PractiseMenu
    {
        public int mnBombCount = 3;
        public int mnLives = 3;
        public int mnStage = 1;
        /// <summary>
        /// Frames left before MoveUp or MoveDown will act again; set to 10 by each move and lowered
        /// by one per Update.
        /// </summary>
        private int debounce = 0;

        public Game1 mGame;


        public int mnPowerLevel = 0;
        public int mnHyperLevel = 0;
        public int mnRankLevel = 0;

        /// <summary>
        /// Parallel to mrOptions: index i of both is drawn as one row, and SELECTED_MENU indexes
        /// both as well as the Confirm switch (0 to 6, with 6 being PLAY).
        /// </summary>
        private string[] mrStrings = { "Power Level", "Bomb Count", "Super Level", "Lives", "Stage", "Rank Boost", "PLAY" };
        private string[] mrOptions = { "", "", "", "", "", "", "" };

        /// <summary>
        /// Highlighted row, kept in 0 to 6 by MoveUp and MoveDown, which clamp rather than wrap.
        /// </summary>
        public int SELECTED_MENU = 0;

        public PractiseMenu(Game1 lGame)
        {
            mGame = lGame;
        }

        public void Reset()
        {
            mnPowerLevel = 0;
            mnHyperLevel = 0;
            mnRankLevel = 0;
            mnBombCount = 3;
            mnLives = 3;
            mnStage = 0;
            // Marking every input as already held means a button still down when the menu opens is
            // ignored until it is released and pressed again.
            lbWasDown = true;
            lbWasUp = true;
            lbWasOK = true;
            lbWasCancel = true;
            SELECTED_MENU = 0;
        }

        /// <summary>
        /// Input state from the previous Update, used to act only on the frame a press begins.
        /// </summary>
        private bool lbWasDown = false;
        private bool lbWasUp = false;
        private bool lbWasOK = false;
        private bool lbWasCancel = false;

        public void Update()
        {
            if (debounce > 0)
                debounce--;


            // The PLAY row (index 6) shows no value; index 4 is filled by the switch below from
            // mnStage.
            mrOptions[0] = "" + mnPowerLevel;
            mrOptions[1] = "" + mnBombCount;
            mrOptions[2] = "" + mnHyperLevel;
            mrOptions[3] = "" + mnLives;
            mrOptions[5] = "" + mnRankLevel;
            mrOptions[6] = "";

            // Even stage indices are a full level and odd ones its boss; for example 7 shows
            // "Stage 4 - BOSS". Values outside 0 to 10 leave the previous text in place.
            switch (this.mnStage)
            {
                case (0):
                    mrOptions[4] = "Stage 1 - FULL";
                    break;
                case (1):
                    mrOptions[4] = "Stage 1 - BOSS";
                    break;
                case (2):
                    mrOptions[4] = "Stage 2 - FULL";
                    break;
                case (3):
                    mrOptions[4] = "Stage 2 - BOSS";
                    break;
                case (4):
                    mrOptions[4] = "Stage 3 - FULL";
                    break;
                case (5):
                    mrOptions[4] = "Stage 3 - BOSS";
                    break;
                case (6):
                    mrOptions[4] = "Stage 4 - FULL";
                    break;
                case (7):
                    mrOptions[4] = "Stage 4 - BOSS";
                    break;
                case (8):
                    mrOptions[4] = "Stage 5 - FULL";
                    break;
                case (9):
                    mrOptions[4] = "Stage 5 - BOSS";
                    break;
                case (10):
                    mrOptions[4] = "True Last Boss";
                    break;
            }

            bool lbDown = false;
            bool lbUp = false;
            bool lbOK = false;
            bool lbCancel = false;

            // Input from any of the four controllers counts, so whoever holds a pad can drive the
            // menu.
            for (int i = 0; i < 4; i++)
            {
                GamePadState lPadState = GamePad.GetState((PlayerIndex)i);

                // The stick Y is negated, so a stick pushed down (Y below -0.5) reads as Down.
                // Within one pad Down wins over Up, but different pads can set both.
                if ((lPadState.IsButtonDown(Buttons.DPadDown)) || (lPadState.ThumbSticks.Left.Y * -1 > 0.5))
                    lbDown = true;

                else if ((lPadState.IsButtonDown(Buttons.DPadUp)) || (lPadState.ThumbSticks.Left.Y * -1 < -0.5))
                    lbUp = true;

                if ((lPadState.IsButtonDown(Buttons.A)) || lPadState.IsButtonDown(Buttons.Start))
                    lbOK = true;
                else if ((lPadState.IsButtonDown(Buttons.B)) || (lPadState.IsButtonDown(Buttons.Back)))
                    lbCancel = true;

            }

            // Only one action is taken per frame, in the order OK, Down, Up, Cancel, and each
            // fires only on the frame its input goes from released to pressed.
            if (lbOK && !lbWasOK)
                Confirm();
            else if (lbDown && !lbWasDown)
                MoveDown();
            else if (lbUp && !lbWasUp)
                MoveUp();
            else if (lbCancel && !lbWasCancel)
                GoBack();

            // These are stored even when debounce blocks a move, so a press made during the
            // debounce window is used up and not repeated later.
            this.lbWasDown = lbDown;
            this.lbWasUp = lbUp;
            this.lbWasOK = lbOK;
            this.lbWasCancel = lbCancel;

        }


        public void Confirm()
        {
            switch (SELECTED_MENU)
            {
                case (0):
                    ChangePowerLevel();
                    break;
                case (1):
                    ChangeBombLevel();
                    break;
                case (2):
                    ChangeHyperLevel();
                    break;
                case (3):
                    ChangeLives();
                    break;
                case (4):
                    ChangeStage();
                    break;
                case (5):
                    ChangeRank();
                    break;
                case (6):
                    StartSession();
                    break;
            }
        }


        /// <summary>
        /// Each Change method adds one and wraps past its maximum; power runs 0 to 5, so 5 becomes
        /// 0.
        /// </summary>
        public void ChangePowerLevel()
        {
            mnPowerLevel += 1;
            if (mnPowerLevel > 5)
                mnPowerLevel = 0;
        }
        public void ChangeBombLevel()
        {
            mnBombCount += 1;
            if (mnBombCount > 6)
                mnBombCount = 0;
        }

        public void ChangeHyperLevel()
        {
            mnHyperLevel += 1;
            if (mnHyperLevel > 3)
                mnHyperLevel = 0;
        }
        /// <summary>
        /// Lives wrap to 1 rather than 0, giving the range 1 to 6.
        /// </summary>
        public void ChangeLives()
        {
            mnLives += 1;
            if (mnLives > 6)
                mnLives = 1;
        }
        /// <summary>
        /// Stage index runs 0 to 10, matching the eleven labels in Update and the branches in
        /// StartSession.
        /// </summary>
        public void ChangeStage()
        {
            mnStage += 1;
            if (mnStage > 10)
                mnStage = 0;
          
        }

        /// <summary>
        /// Rank runs 0 to 25 and is passed to Config.PRACTISE_RANK by StartSession.
        /// </summary>
        public void ChangeRank()
        {
            mnRankLevel += 1;
            if (mnRankLevel > 25)
                mnRankLevel = 0;
        }

        /// <summary>
        /// Maps the stage index to a level and a boss-run flag: index 2k selects level k+1 from the
        /// start and 2k+1 its boss run, for example 5 gives level 3 with the boss run set. Indices
        /// 9 and 10 both select level 5 boss run and differ only in mbHibachiPractiseHack. An index
        /// outside 0 to 10 matches no branch and leaves these settings as they were.
        /// </summary>
        public void StartSession()
        {

            if (mnStage == 0)
            {
                Config.PRACTISE_LEVEL = 1;
                GameModeManager.mbHibachiPractiseHack = false;
                GameModeManager.mbPractiseModeBossRun = false;
                GameModeManager.mbGameIsInPractiseMode = true;
            }
            else if (mnStage == 1)
            {
                Config.PRACTISE_LEVEL = 1;
                GameModeManager.mbHibachiPractiseHack = false;
                GameModeManager.mbPractiseModeBossRun = true;
                GameModeManager.mbGameIsInPractiseMode = true;
            }
            else if (mnStage == 2)
            {
                Config.PRACTISE_LEVEL = 2;
                GameModeManager.mbHibachiPractiseHack = false;
                GameModeManager.mbPractiseModeBossRun = false;
                GameModeManager.mbGameIsInPractiseMode = true;
            }
            else if (mnStage == 3)
            {
                Config.PRACTISE_LEVEL = 2;
                GameModeManager.mbHibachiPractiseHack = false;
                GameModeManager.mbPractiseModeBossRun = true;
                GameModeManager.mbGameIsInPractiseMode = true;
            }
            else if (mnStage == 4)
            {
                Config.PRACTISE_LEVEL = 3;
                GameModeManager.mbHibachiPractiseHack = false;
                GameModeManager.mbPractiseModeBossRun = false;
                GameModeManager.mbGameIsInPractiseMode = true;
            }
            else if (mnStage == 5)
            {
                Config.PRACTISE_LEVEL = 3;
                GameModeManager.mbHibachiPractiseHack = false;
                GameModeManager.mbPractiseModeBossRun = true;
                GameModeManager.mbGameIsInPractiseMode = true;
            }
            else if (mnStage == 6)
            {
                Config.PRACTISE_LEVEL = 4;
                GameModeManager.mbHibachiPractiseHack = false;
                GameModeManager.mbPractiseModeBossRun = false;
                GameModeManager.mbGameIsInPractiseMode = true;
            }
            else if (mnStage == 7)
            {
                Config.PRACTISE_LEVEL = 4;
                GameModeManager.mbHibachiPractiseHack = false;
                GameModeManager.mbPractiseModeBossRun = true;
                GameModeManager.mbGameIsInPractiseMode = true;
            }
            else if (mnStage == 8)
            {
                Config.PRACTISE_LEVEL = 5;
                GameModeManager.mbHibachiPractiseHack = false;
                GameModeManager.mbPractiseModeBossRun = false;
                GameModeManager.mbGameIsInPractiseMode = true;
            }
            else if (mnStage == 9)
            {
                Config.PRACTISE_LEVEL = 5;
                GameModeManager.mbHibachiPractiseHack = true;                
                GameModeManager.mbPractiseModeBossRun = true;
                GameModeManager.mbGameIsInPractiseMode = true;
            }
            else if (mnStage == 10)
            {
                Config.PRACTISE_LEVEL = 5;
                GameModeManager.mbHibachiPractiseHack = false;
                GameModeManager.mbPractiseModeBossRun = true;
                GameModeManager.mbGameIsInPractiseMode = true;
            }

            // The remaining settings apply to every stage choice.
            Config.PRACTISE_RANK = mnRankLevel;

            GameModeManager.mnPRACTISE_LIVES = mnLives;
            GameModeManager.mnPRACTISE_BOMBS = mnBombCount;
            
            Player.ResetCarryOver();
            Player.ResetGuns();
            // Both player slots receive the same values; gun and laser both take the power level,
            // the bomb cap and current bombs both take the bomb count, and the super level goes
            // into ScoreManager while the hyper carryover is zeroed. These writes come after the
            // two reset calls, so they are the values the session begins with.
            for (int i = 0; i < 2; i++)
            {
                Player.CARRYOVER_GUN[i] = mnPowerLevel;
                Player.CARRYOVER_LASER[i] = mnPowerLevel;
                Player.CARRYOVER_MAX[i] = false;
                Player.CARRYOVER_HYPER[i] = 0;
                Player.CARRYOVER_BOMBCAP[i] = mnBombCount;
                Player.CARRYOVER_BOMBS[i] = mnBombCount;

                ScoreManager.mnHyperLevel[i] = mnHyperLevel;

            }

            // Sets the session to hard skill, arcade mode with continues, boss attack and score
            // attack off, and no demo or replay playback before leaving for character select.
            ParticleObjManager.CleanAll();
               Game1.mGameSkill = eSkillSetting.hard;
                 Game1.mbDanmakuEnabled = true;
                 GameModeManager.mbGameIsInPractiseMode = true;
                GameModeManager.mbBossAttack = false;
                GameModeManager.mbScoreAttack = false;
                GameModeManager.mbContinuesAllowed = false; //Disables continues
                GameModeManager.SetGameMode(eGameModes.arcade);

                Config.DemoMode = false;
                Config.mbPlayBackReplay = false;

                Game1.LevelBoss.shieldAlpha = 0;

                Game1.CharSelectScreen.Reset();

                // The practice run begins from character select, whose screen is reset just above.
                Game1.SetGameStateFromStaticClass(eGameState.CharSelect);
        }


        public void MoveUp()
        {
            // While debounce is above zero the move is dropped, spacing menu moves at least 10
            // Update calls apart.
            if (debounce > 0)
                return;

            SELECTED_MENU -= 1;
            if (SELECTED_MENU < 0)
                SELECTED_MENU = 0;
            debounce = 10;
        }

        public void MoveDown()
        {
            if (debounce > 0)
                return;

            SELECTED_MENU += 1;
            // Clamped at the PLAY row; moving down from it does nothing.
            if (SELECTED_MENU > 6)
                SELECTED_MENU = 6;

            debounce = 10;
        }

        public void GoBack()
        {
            Game1.SetGameStateFromStaticClass(eGameState.MainMenu);
        }

        public void Draw(SpriteBatch lBatch)
        {
            // Rows start 32 pixels right of the vertical border and 32 down, each 32 pixels below
            // the last, so seven rows end by y 224.
            Vector2 Pos = new Vector2(Config.VertBorderWidth + 32, 32);

            // Draw opens and closes the batch itself, so the caller must not already have it
            // begun.
            lBatch.Begin();
            lBatch.Draw(mGame.mBackdrop.mCityFar, Vector2.Zero, Color.White);
           
            for (int i = 0; i < this.mrStrings.Length; i++)
            {
                if (this.SELECTED_MENU == i)
                    DrawLeftAlignedString(Game1.font, Pos, this.mrStrings[i], Color.Red, 1.0f, lBatch);
                else
                    DrawLeftAlignedString(Game1.font, Pos, this.mrStrings[i], Color.White, 1.0f, lBatch);

                // Values sit 232 pixels right of their labels, and the selected label is red while
                // the others are white.
                DrawLeftAlignedString(Game1.font, Pos + new Vector2(232, 0), this.mrOptions[i], Color.Yellow, 1.0f, lBatch);

                Pos.Y += 32;
            }

            //Instructions for use
            DrawLeftAlignedString(Game1.font, new Vector2(Config.VertBorderWidth + 32, 528), "DPAD/LS TO MOVE", Color.Red, 1.0f, lBatch);
            // The instruction lines sit at fixed heights well below the seven menu rows.
            DrawLeftAlignedString(Game1.font, new Vector2(Config.VertBorderWidth + 32, 560), "A TO ADJUST/SELECT", Color.Red, 1.0f, lBatch);
            DrawLeftAlignedString(Game1.font, new Vector2(Config.VertBorderWidth + 32, 592), "B FOR MAIN MENU", Color.Red, 1.0f, lBatch);

            
            
            lBatch.End();
        }

        public void DrawLeftAlignedString(SpriteFont lFont, Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch mSpriteBatch)
        {
            if (lString == null)
                return;

            if (lFont == null)
                return;
            // A zero origin makes the position the text's top-left corner, which gives the left
            // alignment; a null string or font draws nothing.
            mSpriteBatch.DrawString(lFont, lString, lPos + new Vector2(0), lCol, 0, Vector2.Zero, lrScale, SpriteEffects.None, 0.5f);

        }
        


    }
}
