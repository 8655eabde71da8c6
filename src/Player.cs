/*
 * Holds the two player slots and the static per-slot game state (lives, scores, bombs, combo
 * counters, carry-over upgrades), and turns each frame's pad and keyboard input into ship actions.
 * Update advances the combo timers and then calls ProcessInput, which runs ProcessPlrInput for
 * both slots. That method reads pad, keyboard and button-manager state, can replay or record slot
 * One's inputs, and respawns or lets a player join when the slot has no ship. Otherwise it drives
 * firing, laser, bomb, slow, pause and movement on the slot's PlayerShip. Respawning goes through
 * Respawn, which applies arcade or campaign rules and calls SpawnShip, and every press and release
 * check relies on the mbWas fields saved at the end of ProcessPlrInput.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    public class Player
    {
        //Input Stuff
        public static Player[] Players = new Player[2];

        /// <summary>
        /// Pad read for this slot's input; the Start join check in ProcessPlrInput refuses a join
        /// when another slot reads the same pad.
        /// </summary>
        public PlayerIndex ControllerIndex;
        /// <summary>
        /// Which of the two slots this instance occupies, set once in the static constructor; it
        /// indexes the static per-slot arrays, separately from ControllerIndex.
        /// </summary>
        public PlayerIndex slotIndex;

        public PlayerShip Ship;

        public PlayerInventory Inventory;

        public static Game mGame;

        /// <summary>
        /// Source of laser, bomb and shot presses; when null, ProcessPlrInput returns at once
        /// unless demo mode is on, and then only the A, S and D keys are read.
        /// </summary>
        public ButtonManager mButtMan;
        KeyboardState keyState;
        GamePadState padState;
        /// <summary>
        /// Pad state from the previous call; Start counts for joining only on a call where the pad
        /// state differs from this one.
        /// </summary>
        GamePadState lastPadState;

        Random random = new Random();

        /// <summary>
        /// Set on the first frame the laser button is held and cleared on its release or on death;
        /// while set, pilots other than Valeria, Grace and Akane do not start gun fire.
        /// </summary>
        public bool mbLaserActivated;
        public bool mbStasisActivated = false;
        /// <summary>
        /// Hold timers are zeroed on laser release and on death; RapidGunFire compares
        /// mRapidFireHoldTime against mRapidFireActivateTime.
        /// </summary>
        public float mFireButtonHoldTime = 0.0f;
        public float mLaserActivateTime = 0.2f;
        public float mRapidFireHoldTime = 0.0f;
        public float mRapidFireActivateTime = 0.05f;
        public float mAutoFireTimeTrigger = 0.005f;
        public float mTimeSinceLastPress = 0.0f;
        private int demoSwitcher;

        /// <summary>
        /// Only element 0 is written, by slot One while recording a replay; each recorded call
        /// stores a new instance in Game1.maFrameInputs.
        /// </summary>
        public static FrameInputs[] mThisFrameInput = new FrameInputs[2];

        //Static Player Data
        public static int PlayerCredits = 1;

        public static void ResetGuns()
        {
            // Both arrays have four entries, so the bound taken from one covers the other.
            for (int i = 0; i < mnLastGunLevel.Length; i++)
            {
                mnLastGunLevel[i] = 0;
                mnLastLaserLevel[i] = 0;
            }
        }

        /// <summary>
        /// The carry-over arrays stay null until ResetCarryOver allocates them, so that call must
        /// come before any read.
        /// </summary>
        public static int[] CARRYOVER_BOMBCAP;
            public static int[] CARRYOVER_BOMBS;
        
         public static int[] CARRYOVER_GUN;

         public static int[] CARRYOVER_LASER;

         public static bool[] CARRYOVER_MAX;

          public static float[] CARRYOVER_HYPER;
        public static float[] CARRYOVER_RAGETIMER;
        public static int[] PlayerBombCapacity;
        public static int[] PlayerBombCount;
        public static int[] PlayerLives;
        public static int[] PlayerStasis;
        public static int[] PlayerScores;
        public static int[] PlayerSidearms;
        public static int[] ComboCount;
        public static float[] ComboTimer;
        public static bool[] PlayerHasFrontWaveGun;
        public static bool[] PlayerHasRearGun;
        public static bool[] PlayerHasSideGun;
        public static bool[] PlayerHasTurret;
        public static bool[] LaserPlayed;

        //Ship Stuff
        public static int[] PlayerShipFirePower;
        public static float[] PlayerShipRateOfFire;

        /// <summary>
        /// Previous-call button states, saved at the end of ProcessPlrInput and compared against
        /// the current call to find fresh presses and releases; the early returns in that method
        /// skip the save and leave the older values in place.
        /// </summary>
        private bool mbWasUpPressed;
        private bool mbWasDownPressed;
        private bool mbWasLeftPressed;
        private bool mbWasRightPressed;
        private bool mbWasLeftTriggerPressed;
        private bool mbWasRightTriggerPressed;
        private bool mbWasStasisPressed;
        private bool mbWasShoulderPressed;
        private bool mbWasLeftShoulderPressed;
        private bool mbWasRightShoulderPressed;
        private bool mbWasStartPressed;
        private bool mbWasBluePressed;
        private bool mbWasRedPressed;
        private bool mbWasGreenPressed;
        private bool mbWasYellowPressed;

        /// <summary>
        /// Four entries, unlike the two-entry per-slot arrays.
        /// </summary>
        public static int[] mnLastGunLevel = new int[4];
        public static int[] mnLastLaserLevel = new int[4];

        //Profile Pictures
        public static bool[] GamerPicSet;
        public static Texture2D[] GamerPic;
        public static string[] GamerTag;

        public static bool[] PlayingWithNoProfile;
        
        /// <summary>
        /// PlayerActive marks a slot that has joined; AllPlayersDead, GetFirstAvailablePlayer and
        /// the arcade respawn rules all key off it.
        /// </summary>
        public static bool[] PlayerActive;
        public static bool[] PlayerHasDied;
        public static ePlayDifficulty[] mDifficulty;
        public static eSuperStyle[] mSuperStyle;

        //Methods

        public void Init(Game1 lGame)
        {
            // Initializes both slots' inventories, whichever instance this is called on.
            Players[0].Inventory.Init(lGame);
            Players[1].Inventory.Init(lGame);
        }
        //Constructor
        static Player()
        {
            // Runs once before Player is first used, so the game mode read below is whatever
            // GameModeManager reports at that moment; arcade goes through SetClass, other modes
            // only set the class field.
            Players[0] = new Player();
            Players[0].Inventory = new PlayerInventory(0);
            Players[1] = new Player();
            Players[1].Inventory = new PlayerInventory(1);

            Players[0].slotIndex = PlayerIndex.One;
            Players[1].slotIndex = PlayerIndex.Two;

            if (GameModeManager.GetGameMode() == eGameModes.arcade)
            {
                Players[0].Inventory.SetClass(eChosenShip.type1);
                Players[1].Inventory.SetClass(eChosenShip.type1);
            }
            else
            {
                Players[0].Inventory.mClass = eChosenShip.type1;
                Players[1].Inventory.mClass = eChosenShip.type1;
            }

            // Every per-slot array starts as two zeroed entries: no lives, no score, inactive, not
            // died.
            PlayerBombCapacity = new int[2];
            PlayerBombCount = new int[2];
            PlayerSidearms = new int[2];
            PlayerScores = new int[2];
            PlayerStasis = new int[2];
            PlayerLives = new int[2];
            PlayerHasRearGun = new bool[2];
            PlayerHasFrontWaveGun = new bool[2];
            PlayerHasSideGun = new bool[2];
            PlayerHasTurret = new bool[2];
            mDifficulty = new ePlayDifficulty[2];
            mSuperStyle = new eSuperStyle[2];

            PlayerShipFirePower = new int[2];
            PlayerShipRateOfFire = new float[2];
            LaserPlayed = new bool[2];
            for (int i = 0; i < LaserPlayed.Length; i++)
            {
                LaserPlayed[i] = false;
            }
            ComboCount = new int[2];
            ComboTimer = new float[2];
            PlayerHasDied = new bool[2];
            PlayerActive = new bool[2];
        }

        //Static Methods
        public static void ResetCarryOver()
        {
            // Replaces the carry-over arrays with fresh zeroed two-entry arrays, dropping any
            // values kept from before.
            CARRYOVER_GUN = new int[2];
            CARRYOVER_LASER = new int[2];
            CARRYOVER_MAX = new bool[2];
            CARRYOVER_HYPER = new float[2];
            CARRYOVER_BOMBCAP = new int[2];
            CARRYOVER_BOMBS = new int[2];
            CARRYOVER_RAGETIMER = new float[2];
        }
        public static int GetFirstAvailablePlayer()
        {
                 // Returns the first slot not yet active, or -1 when both are active; e.g. P1
                 // active and P2 inactive gives 1.
                 int availablePlayer = -1;
                for (int i = 0; i < PlayerActive.Length; i++)
                {
                    if (PlayerActive[i] == false)
                    {
                        availablePlayer = i;
                        break;
                    }
                }
            return availablePlayer;
        }
        
        public static void RemoveShips()
        {
            // Takes each existing ship out of the global PlayerShips list and out of its slot;
            // when the level end has been triggered, each removed ship also adds one life to its
            // slot.
            for (int i = 0; i < Players.Length; i++)
            {
                if(Players[i].Ship != null)
                {
                    if (LevelManager.mbLevelEndTriggered)
                    {
                        PlayerLives[i]++;
                    }
                    PlayerShip.PlayerShips.Remove(Players[i].Ship);
                    Players[i].Ship = null;
                }
            }
        }

        public static void SetGame(Game lGame)
        {
            mGame = lGame;
        }
        public static void AddScore(int amount, PlayerIndex playerIndex)
        {//Adds "amount" to the player's score.
            int index = (int)playerIndex;
            PlayerScores[index] += amount;
        }

        public static void AddComboPoint(PlayerIndex mPlrIndex)
        {
            int index = (int)mPlrIndex;
            // Each point restarts the 0.75 s window checked in Update, so a chain keeps growing
            // while points arrive less than 0.75 s apart.
            ComboCount[index]++;
            ComboTimer[index] = 0.0f;
        }

        public static void SpawnShip(PlayerIndex playerIndex)
        {
                int index = (int)playerIndex;
                
                // Does nothing when the slot already has a ship, so repeated calls never replace a
                // live ship.
                if (Players[index].Ship == null)
                {
                    eChosenShip lShip = Players[index].Inventory.mClass;
                // The null texture stays when the pilot class matches none of the cases below.
                SpriteSheet cs = Config.nulltexture;
                SpriteSheet alt_cs = Config.nulltexture;
                ePilotClass pC = Players[index].Inventory.mPilotClass;

                // Each pilot gets a normal sheet and a mecha sheet, picked by slot so slot 0 and
                // slot 1 use different art.
                switch(pC)
                {
                    case ePilotClass.Grace:
                        if (index == 0) { cs = Config.GRACE_P1; alt_cs = Config.GRACE_MECHA_P1; }
                        else { cs = Config.GRACE_P2; alt_cs = Config.GRACE_MECHA_P2; }
                        break;
                    case ePilotClass.Sacha:
                        if (index == 0) { cs = Config.SASHA_P1; alt_cs = Config.SACHA_MECHA_P1; }
                        else { cs = Config.SASHA_P2; alt_cs = Config.SACHA_MECHA_P2; }
                        break;
                    case ePilotClass.Akane:
                        if (index == 0) {
                            cs = Config.AKANE_P1;
                            alt_cs = Config.AKANE_MECHA_P1;
                        }
                        else { cs = Config.AKANE_P2;
                            alt_cs = Config.AKANE_MECHA_P2;
                        } break;
                    case ePilotClass.Valeria:
                        if (index == 0) {
                            cs = Config.VAL_P1;
                            alt_cs = Config.VAL_MECHA_P1;
                        }
                        else { cs = Config.VAL_P2;
                            alt_cs = Config.VAL_MECHA_P2;
                        } break;
                }
                    // The ship is built with the normal sheet; the mecha sheet goes into
                    // mAltSheet.
                    Players[index].Ship = new PlayerShip(cs, playerIndex);
                
                    Players[index].Ship.mAltSheet = alt_cs;
                Players[index].Ship.MyPlayerIndex = playerIndex;
                    Players[index].Ship.ResetToSpawnPosition();
                    Players[index].Ship.SetWeapon(Players[index].Ship);

                    // On each spawn shield-bomb blocks are raised to at least 3 and shield energy
                    // refilled to 100; a player holding more than 3 blocks keeps them.
                    if (ScoreManager.mnShieldBombEnergyBlocks[index] < 3)
                    {
                        ScoreManager.mnShieldBombEnergyBlocks[index] = 3;
                    }
                    if (GameModeManager.mbCoopMode && ScoreManager.mnShieldBombEnergyBlocks[index] < 2)
                    {
                        ScoreManager.mnShieldBombEnergyBlocks[index] = 2;
                    }
                    ScoreManager.mrShieldEnergy[index] = 100;
        }
            }
        public static void CashCombo(int pIndex, int score)
        {
        }

        public static void Update(GameTime gameTime)
        {

            for (int i = 0; i < Players.Length; i++)
            {
                // Seconds since the last combo point, since AddComboPoint zeroes it.
                ComboTimer[i] += (float)gameTime.ElapsedGameTime.TotalSeconds;
                // After 0.75 s without a point, a chain above 3 goes to CashCombo and the count
                // drops to 0; e.g. points at 0.0, 0.2, 0.4, 0.6 and 0.8 s make 5, cashed once the
                // timer passes 0.75 near 1.55 s.
                if (ComboTimer[i] > 0.75)
                {
                    if (ComboCount[i] > 3)
                    {
                        CashCombo(i, ComboCount[i]);
                    }
                    ComboCount[i] = 0;
                }
            }
            // Input runs after combo timing, once per Update.
            ProcessInput(gameTime);
        }

        public static bool AllPlayersDead()
        {
            // Only active slots count: true when at least one is active and every active slot has
            // no ship, e.g. P1 active without a ship and P2 inactive gives true; no active slot
            // gives false.
            int actualPlayers = 0;
            int deadPlayers = 0;
            for (int i = 0; i < PlayerActive.Length; i++)
            {
                if (PlayerActive[i])
                {
                    actualPlayers++;

                    if (Players[i].Ship == null)
                    {
                        deadPlayers++;
                    }
                }
            }
            if(actualPlayers > 0 && actualPlayers == deadPlayers){
                return true;
            }
            else if (actualPlayers > 0 && actualPlayers != deadPlayers)
            {
                return false;
            }
            return false;
        }

        public static void RemoveShip(PlayerShip ship)
        {
            // Only clears the slot reference; unlike RemoveShips it leaves the PlayerShips list
            // and lives untouched.
            for(int i = 0; i < Players.Length; i++)
            {
                if (Players[i].Ship == ship)
                {
                    Players[i].Ship = null;
                }
            }
        }

        public static void ProcessInput(GameTime lGameTime)
        {
            // Input is ignored during the first 1.5 s of the level intro.
            if (LevelManager.mrLevelIntroTime < 1.5f) return;
            
            if (Config.DemoMode)
            {
                // In demo mode Start on any of the four pads ends the session, yet both slots
                // still process input below in the same call.
                for (int j = 0; j < 4; j++)
                {
                    if (GamePad.GetState((PlayerIndex)j).IsButtonDown(Buttons.Start))
                    {
                        LevelManager.EndGameSession();
                    }
                }
            }
            // Each slot reads its own ControllerIndex pad but the same keyboard, so keyboard keys
            // drive both slots at once.
            for (int i = 0; i < 2; i++)
            {
                Players[i].ProcessPlrInput(Players[i].ControllerIndex, Players[i].slotIndex, lGameTime);
            }
        }

        public void Respawn(PlayerIndex lpIndex)
        {
            // Modes other than campaign and arcade never respawn here.
            if (GameModeManager.GetGameMode() == eGameModes.campaign)
            {
                CampaignRespawnRules(lpIndex);
            }
            if (GameModeManager.GetGameMode() == eGameModes.arcade)
            {
                ArcadeRespawnRules(lpIndex);
            }
        }

        private void ArcadeRespawnRules(PlayerIndex lpIndex)
        {
            // An active slot with lives spawns and spends one; an inactive slot joins by spending
            // a shared credit and gets 3 lives and a ship at once, that first spawn costing no
            // life. An active slot at 0 lives matches neither branch, e.g. 1 life: spawn, lives 0;
            // next death: no ship.
            if (PlayerLives[(int)lpIndex] > 0 && PlayerActive[(int)lpIndex])
            {
                SpawnShip(lpIndex);
                --PlayerLives[(int)lpIndex];
            }
            else if (!PlayerActive[(int)lpIndex] && PlayerCredits > 0)
            {
                PlayerActive[(int)lpIndex] = true;
                PlayerLives[(int)lpIndex] = 3;
                SpawnShip(lpIndex);
                PlayerCredits--;
            }
        }

        private void CampaignRespawnRules(PlayerIndex lpIndex)
        {
            // Campaign spawns whenever a life is left, with no active check; ProcessPlrInput calls
            // this on each call where the slot has no ship, so a new ship follows on the next call
            // after the old one is cleared.
            if (PlayerLives[(int)lpIndex] > 0)
            {
                PlayerLives[(int)lpIndex]--;
                SpawnShip(lpIndex);
            }

            int loobleLoobs = 0;
            for(int i = 0; i < PlayerLives.Length; i++)
            {
                loobleLoobs += PlayerLives[i];
            }
        }

        public void NotifyPlayerDeath()
        {
            //PER PLAYER NOTIFY DEATH, 
                    mRapidFireHoldTime = 0.0f;
                    mFireButtonHoldTime = 0.0f;
                    mbLaserActivated = false;
                    mbLaserActivated = false;
                    
                    mbWasBluePressed = false;
                    mbWasGreenPressed = false;
                    mbWasRedPressed = false;
                    mbWasYellowPressed = false;
                    mbWasRightTriggerPressed = false;
        }
        void ProcessPlrInput(PlayerIndex controllerIndex, PlayerIndex actualSlotIndex, GameTime lGametime)
        {
            // Without a button manager only demo mode continues, reading keys alone.
            if (mButtMan == null && !Config.DemoMode)
            {
                return;
            }

            // Six seconds after the level end is triggered input stops; like the return above,
            // this skips saving the previous-call states at the bottom.
            if (LevelManager.mbLevelEndTriggered && LevelManager.mrLevelEndTimer > 6)
            {
                return;
            }
            #region Variables to store button presses
            bool upPressed = false;
            bool downPressed = false;
            bool leftPressed = false;
            bool rightPressed = false;
            bool shotPressed = false;
            bool leftTriggerPressed = false;
            bool stasisPressed = false;
            bool rightShoulderPressed = false;
            bool startPressed = false;
            bool bluePressed = false;
            bool redPressed = false;
            bool greenPressed = false;
            bool yellowPressed = false;
            #endregion

            // The circular dead zone reads a resting stick's drift as zero, so the D-pad path
            // further down still steers the ship.
            padState = GamePad.GetState(controllerIndex, GamePadDeadZone.Circular);

            #region Assign button presses to variables
            keyState = Keyboard.GetState();
            upPressed = padState.IsButtonDown(Buttons.DPadUp) || keyState.IsKeyDown(Keys.Up);

            downPressed = padState.IsButtonDown(Buttons.DPadDown) || keyState.IsKeyDown(Keys.Down);

            leftPressed = padState.IsButtonDown(Buttons.DPadLeft) || keyState.IsKeyDown(Keys.Left);

            rightPressed = padState.IsButtonDown(Buttons.DPadRight) || keyState.IsKeyDown(Keys.Right);
            // The left trigger counts from half travel, 0.5, upward; it drives slow mode below.
            leftTriggerPressed = padState.Triggers.Left >= 0.5f;
           
            if (mButtMan != null)
            {
                // The button manager is updated before its flags are read, so they reflect this
                // call.
                mButtMan.Update();
                greenPressed = mButtMan.mbLaserPressed || keyState.IsKeyDown(Keys.A);
                redPressed = mButtMan.mbBombPressed || keyState.IsKeyDown(Keys.S);
                shotPressed = mButtMan.mbShotPressed || keyState.IsKeyDown(Keys.D);
            }
            else
            {
                greenPressed = keyState.IsKeyDown(Keys.A);
                redPressed = keyState.IsKeyDown(Keys.S);
                shotPressed = keyState.IsKeyDown(Keys.D);
            }
            // While the ship is dying, its death is triggered or the level is ending, direction
            // and fire inputs are blanked; Start and the left trigger are still read.
            bool lbShipIsDying = false;
            if (Ship != null)
            {
                if (Ship.mbDying || Ship.mbDeathTriggered|| LevelManager.mbLevelEndTriggered)
                {
                    lbShipIsDying = true;
                }
            }
            if (lbShipIsDying)
            {
                greenPressed = false;
                bluePressed = false;
                redPressed = false;
                shotPressed = false;
                upPressed = false;
                leftPressed = false;
               
                rightPressed = false;
                downPressed = false;
            }
            startPressed = padState.IsButtonDown(Buttons.Start) || keyState.IsKeyDown(Keys.Enter);
            // Playback replaces slot One's inputs with recorded frame lFrame in single player
            // only, once the level timer passes 2 s and while frames remain; blue and yellow are
            // neither recorded nor replayed, and the frame counter is read here, not advanced.
            int lFrame = Game1.mnReplayFrame;
            if (Config.mbPlayBackReplay && GameModeManager.mbCoopMode == false && actualSlotIndex == PlayerIndex.One)
            {
                if (Game1.mnReplayFrame < Game1.maFrameInputs.Count && LevelManager.mrLevelTimer > 2)
                {
                    upPressed = Game1.maFrameInputs[lFrame].IsUpPressed;
                    downPressed = Game1.maFrameInputs[lFrame].IsDownPressed;
                    leftPressed = Game1.maFrameInputs[lFrame].IsLeftPressed;
                    rightPressed = Game1.maFrameInputs[lFrame].IsRightPressed;
                    greenPressed = Game1.maFrameInputs[lFrame].IsGreenPressed;
                    redPressed = Game1.maFrameInputs[lFrame].IsRedPressed;
                    shotPressed = Game1.maFrameInputs[lFrame].IsRightTriggerPressed;
                }
            }
            if (Config.mbRecordReplay && GameModeManager.mbCoopMode == false && actualSlotIndex == PlayerIndex.One)
            {
                // For the first 2 s of a recorded level movement and coloured buttons are forced
                // off and nothing is stored; after that each call appends one frame.
                if (LevelManager.mrLevelTimer < 2)
                {
                    upPressed = false;
                    rightPressed = false;
                    downPressed = false;
                    leftPressed = false;
                    greenPressed = false;
                    redPressed = false;
                    bluePressed = false;
                }
                else
                {
                    mThisFrameInput[0] = new FrameInputs();
                    mThisFrameInput[0].IsUpPressed = upPressed;
                    mThisFrameInput[0].IsDownPressed = downPressed;
                    mThisFrameInput[0].IsLeftPressed = leftPressed;
                    mThisFrameInput[0].IsRightPressed = rightPressed;
                    mThisFrameInput[0].IsGreenPressed = greenPressed;
                    mThisFrameInput[0].IsRedPressed = redPressed;
                    mThisFrameInput[0].IsRightTriggerPressed = shotPressed;
                    Game1.maFrameInputs.Add(mThisFrameInput[0]);
                }
            }
            if (Config.StressTest)
            {
                // Stress test forces hard difficulty on both slots on each call that gets this
                // far.
                mDifficulty[0] = ePlayDifficulty.hard;
                mDifficulty[1] = ePlayDifficulty.hard;
            }
            #endregion
            //Respawning
            if (Ship == null)
            {
                // Stress test spawns at once and keeps both slots at 9 lives.
                if (Config.StressTest)
                {
                    SpawnShip(actualSlotIndex);

                    Player.PlayerLives[0] = 9;
                    Player.PlayerLives[1] = 9;
                }

                // Campaign respawns any slot without a ship, arcade only active slots, so an
                // inactive arcade slot needs the Start join below.
                if (GameModeManager.GetGameMode() == eGameModes.campaign) {
                    Respawn(actualSlotIndex);
                }
                else if(GameModeManager.GetGameMode() == eGameModes.arcade && PlayerActive[(int)actualSlotIndex])
                {
                        Respawn(actualSlotIndex);
                }

                // A Start press joins an inactive slot only when the pad state changed since the
                // last call and no other slot uses the same controller; Respawn then applies the
                // mode's rules, in arcade spending a credit.
                if (padState.IsButtonDown(Buttons.Start) && padState != lastPadState)
                {
                    bool lAlreadyExists = false;
                    for (int i = 0; i < Players.Length; i++)
                    {
                        if (Players[i] != this && Players[i].ControllerIndex == this.ControllerIndex)
                        {
                            lAlreadyExists = true;
                            break;
                        }
                    }
                    if (PlayerActive[(int)this.slotIndex] == false && !lAlreadyExists)
                    {
                        Respawn(this.slotIndex);
                    }
                }
            }
            //UPDATE
            else
            {
                // Direction is zeroed each call before input sets DesiredDirection.
                Ship.Direction = Vector2.Zero;

                if (Config.StressTest)
                {
                    // Stress test forces top gun and laser levels and holds every fire button;
                    // clearing mbWasRedPressed makes the bomb toggle on every call.
                    Ship.mnGunLevel = 5;
                    Ship.mnLaserLevel = 5;
                    mbWasRedPressed = false;
                    greenPressed = true;
                    yellowPressed = true;
                    bluePressed = true;
                    redPressed = true;
                    shotPressed = true;
                }

                // A ship whose slot is inactive gets no firing or movement updates, and the
                // previous-call states are not saved.
                if (PlayerActive[(int)Ship.MyPlayerIndex] == false)
                {
                    return;
                }
                #region Firing and Specials


                // FramesForLaser counts calls the green (laser) button is held; releasing it under
                // 10 with the shot button up fires a narrow shot, e.g. green held 6 calls gives 6
                // < 10. Holding shot alongside sets the count to 999, so that release is never
                // taken as a tap.
                if (greenPressed == false)
                {
                    if (Ship.TapFireMode == true && !Ship.mbDying && shotPressed == false && Ship.FramesForLaser < 10)
                    {
                        Ship.NARROW_SHOT(Ship.mnGunLevel);
                    }

                    Ship.TapFireMode = false;
                    Ship.FramesForLaser = 0;
                    Ship.mbAltFireMode = false;
                    if (shotPressed == false)
                    {
                        Ship.Perform(RecursiveShipFire.StopFire, EventArgs.Empty);
                    }
                }
                else
                {//SHOT PRESSED
                    if (shotPressed)
                    {
                        Ship.FramesForLaser = 999;
                    }
                    Ship.TapFireMode = true;
                    Ship.FramesForLaser++;
                }

                if (shotPressed == true)
                {
                    // Gun fire starts while shot is held unless the laser is active; Valeria,
                    // Grace and Akane fire regardless.
                    if (mbLaserActivated == false || Ship.GetPilotClass() == ePilotClass.Valeria || Ship.GetPilotClass() == ePilotClass.Grace || Ship.GetPilotClass() == ePilotClass.Akane)
                    {
                        Ship.Perform(RecursiveShipFire.StartFire, EventArgs.Empty);
                    }
                    Ship.mbFirePressed = true;
                }
                else//if firePressed ==false
                {
                    Ship.mbFirePressed = false;
                    if (!greenPressed)
                    {
                        Ship.ResetLaser();
                    }
                    else
                    {
                        // Grace keeps her gun firing while holding only the laser button, once it
                        // has been held 10 calls.
                        if (Ship.GetPilotClass() == ePilotClass.Grace && Ship.FramesForLaser >= 10)
                        {
                            Ship.Perform(RecursiveShipFire.StartFire, EventArgs.Empty);
                        }
                    }
                }

                //stop shooting laser
                if (shotPressed == false && mbWasRightTriggerPressed == true)
                {
                    // On the call the shot button is released fire stops, except for Grace while
                    // the laser button is still held.
                    if (Ship.GetPilotClass() == ePilotClass.Grace)
                    {
                        if (greenPressed == false)
                        {
                            Ship.Perform(RecursiveShipFire.StopFire, EventArgs.Empty);
                        }
                    }
                    else
                    {
                        Ship.Perform(RecursiveShipFire.StopFire, EventArgs.Empty);
                    }
                }
                #endregion //END FIRING + SPECIALS
                #region Rage/Over drive
                // yellowPressed only becomes true in the stress-test block above, which then sets
                // the rage timer to 10 on each call.
                if (yellowPressed)
                {
                    Ship.mrRageTimer = 10.0f;
                }
                #endregion //END RAGE/OVERDRIVE
                #region Laser Handling
                // A fresh laser press resets the laser; the first held call also activates it,
                // stopping gun fire for pilots other than Grace and Sacha. From the fifth held
                // call the laser fires, e.g. calls 1 to 4 charge and call 5 reaches DoLaser;
                // LaserPlayed limits the start sound to once per hold and slot.
                if (greenPressed)
                {
                    if(mbWasGreenPressed == false)
                    {
                        Ship.ResetLaser();
                    }
                    if (mbLaserActivated == false)
                    {
                        
                        if (Ship.GetPilotClass() != ePilotClass.Grace && Ship.GetPilotClass() != ePilotClass.Sacha)
                        {
                            Ship.Perform(RecursiveShipFire.StopFire, EventArgs.Empty);
                        }
                        
                        mbLaserActivated = true;
                        Ship.ResetLaser();
                    }

                    if (Ship.FramesForLaser >= 5)
                    {
                        if(LaserPlayed[(int)actualSlotIndex] == false)
                        {
                            LaserPlayed[(int)actualSlotIndex] = true;
                            AudioManager.PlaySound(SoundType.laserstart);
                        }
                        Ship.mbAltFireMode = true;
                        Ship.DoLaser();
                    }
                }
                else
                {
                    // Releasing the laser button resets the laser and rearms the start sound.
                    if (mbWasGreenPressed == true)
                    {
                        Ship.ResetLaser();
                    }
                    LaserPlayed[(int)actualSlotIndex] = false;
                }
                #endregion //END LASER HANDLING
                #region Start Game Pause
                if (startPressed == true)
                {
                    // Pause needs Start down on this and the previous call, so it triggers on the
                    // second consecutive call; it is skipped during a continue pause, while
                    // already paused and until the unpause cooldown has run out.
                    if (mbWasStartPressed == true)
                    {
                        if (Game1.mPauseMenu.mPauseType != ePauseType.ContinuePause)
                        {
                            if (World.mbPaused == false && Game1.mPauseMenu.mrTimeSinceUnpause <= 0)
                            {
                                Game1.mPauseMenu.mPauseType = ePauseType.LegitimatePause;
                                World.mbPaused = true;
                                AudioManager.sfx_Pause.Play();
                                for (int i = 0; i < 4; i++)
                                {
                                    Game1.mPauseMenu.mbWasOkayPressed[i] = true;
                                }
                                AudioManager.GoQuiet();
                            }
                        }
                    }
                }
                #endregion //END GAMEPAUSE
                #region Reset Autofire Cooldown
                // With neither fire button held, the gun fire timer restarts from zero.
                if (greenPressed == false && shotPressed == false)
                {
                    Ship.mrGunFireTimer = 0;
                }
                //reset hold down autofire laser timer
                if (greenPressed == false)
                {
                    // On the call the laser button is released, hold timers, laser activation, alt
                    // fire and shield state are cleared and missiles are released.
                    if (mbWasGreenPressed == true)
                    {
                        mRapidFireHoldTime = 0.0f;
                        mFireButtonHoldTime = 0.0f;
                        mbLaserActivated = false;
                        stasisPressed = false;
                        Ship.mbAltFireMode = false;
                        Ship.mrShieldTimer = -1.0f;
                        Ship.mnShieldLevel = 0;
                        Ship.ReleaseMissiles();
                    }
                }

                    // The auto cooldown restarts when both buttons are up or the laser button is
                    // freshly pressed.
                    if ((greenPressed == false && shotPressed == false) || (greenPressed == true && mbWasGreenPressed == false))
                    {
                        if (Ship != null)
                        {
                            Ship.mrAutoCooldown = 0.0f;
                        }
                    }
                

                // Forcing green after the laser logic only changes the state saved at the bottom,
                // so the next call sees the laser button as already held.
                if(Ship.mbLaserCancelBombActive == true)
                {
                    greenPressed = true;
                }
                #endregion //END RESET AUTOFIRE COOL DOWN
                #region Stasis
                //Bomb Handling
                if (redPressed)
                {
                        // The shield bomb toggles once per press, on the press edge.
                        if (mbWasRedPressed == false)
                        {
                            Ship.ToggleShieldBomb();
                        }
                }

                //Slow

                if (leftTriggerPressed == true || stasisPressed == true)
                {

                    // Slow mode follows the left trigger on each call; stasisPressed is never set
                    // true in this method.
                    Ship.mbSlowPressed = true;
                }
                else
                {
                    Ship.mbSlowPressed = false;
                }
                #endregion //End stasis

                #region Move Ships
                GamePadThumbSticks lThumbsticks = padState.ThumbSticks;
                float  lX = lThumbsticks.Left.X;
                // Stick Y is negated because pad up is positive while screen Y grows downward.
                float lY = padState.ThumbSticks.Left.Y * -1;

                int lSticksUsed = 0;

                float lMinSticksMove = 0.6f;
                float lStickMul = 1.0f;

                Vector2 lPlayerFacingVector2 = new Vector2(lX,lY);
                // A stick past the dead zone gives a unit direction whatever its tilt, e.g. (0.3,
                // 0.4) becomes (0.6, -0.8) after flipping Y, so partial tilt still moves at full
                // speed.
                if (lPlayerFacingVector2 != Vector2.Zero)
                {
                    lPlayerFacingVector2.Normalize();
                }
                if (lPlayerFacingVector2 != Vector2.Zero)
                {
                    if (lPlayerFacingVector2.X != 0)
                    {
                        Ship.DesiredDirection.X = lPlayerFacingVector2.X;
                    }
                    else
                    {
                        Ship.DesiredDirection.X = 0;
                    }

                    if (lPlayerFacingVector2.Y != 0)
                    {
                            Ship.DesiredDirection.Y = lPlayerFacingVector2.Y;
                    }
                    else
                    {
                        Ship.DesiredDirection.Y = 0;
                    }
                    Ship.UpdateSideGuns(lPlayerFacingVector2);
                }
                else
                {
                    if (lX < -0.50f)
                    {
                        leftPressed = true;
                    }
                    else if (lX > 0.50f)
                    {
                        rightPressed = true;
                    }

                    if (lY < -0.50f)
                    {
                        upPressed = true;
                    }
                    else if (lY > 0.50f)
                    {
                        downPressed = true;
                    }


                    // When both axes are pressed on D-pad or keys, each axis is scaled to 0.6,
                    // e.g. up and right give (0.6, -0.6), length about 0.85, instead of (1, -1).
                    if (leftPressed || rightPressed)
                    {
                        lSticksUsed++;
                    }
                    if (upPressed || downPressed)
                    {
                        lSticksUsed++;
                    }
                    if (lSticksUsed > 1)
                    {
                        lStickMul = lMinSticksMove;
                    }

                    // Side guns angle toward the horizontal direction of travel and upward.
                    if (leftPressed == true)
                    {
                            Ship.DesiredDirection.X = -lStickMul;
                            Ship.UpdateSideGuns(new Vector2(-1, -1));
                    }
                    else if (rightPressed == true)
                    {
                        Ship.DesiredDirection.X = lStickMul;
                        Ship.UpdateSideGuns(new Vector2(1, -1));
                    }

                    if (upPressed == true)
                    {
                            Ship.DesiredDirection.Y = -lStickMul;
                    }
                    else if (downPressed == true)
                    {
                        Ship.DesiredDirection.Y = lStickMul;
                    }

                    // No directional input stops the ship and passes a zero vector to the side
                    // guns.
                    if (lSticksUsed == 0)
                    {
                        Ship.DesiredDirection = Vector2.Zero;
                        Ship.UpdateSideGuns(Vector2.Zero);
                    }
                }
                #endregion //END MOVEMENT
            }
            // Saving this call's states lets the next call for this slot detect presses and
            // releases.
            lastPadState = padState;
            mbWasStartPressed = startPressed;
            mbWasUpPressed = upPressed;
            mbWasDownPressed = downPressed;
            mbWasLeftPressed = leftPressed;
            mbWasRightPressed = rightPressed;
            mbWasLeftTriggerPressed = leftTriggerPressed;
            mbWasRightTriggerPressed = shotPressed;
            mbWasStasisPressed = stasisPressed;
            mbWasBluePressed = bluePressed;
            mbWasRedPressed = redPressed;
            mbWasGreenPressed = greenPressed;
            mbWasYellowPressed = yellowPressed;
            mbWasLeftShoulderPressed = stasisPressed;
            mbWasRightShoulderPressed = rightShoulderPressed;
        }

        void RapidGunFire()
        {
            // Fires once the rapid-fire hold time reaches mRapidFireActivateTime (0.05) while the
            // laser is off, then restarts the hold time and adds one true time step to the gun
            // fire timer.
            if (mRapidFireHoldTime >= mRapidFireActivateTime && !mbLaserActivated)
            {
                Ship.Perform(RecursiveShipFire.StartFire, EventArgs.Empty);
                Ship.mbAltFireMode = false;
                mRapidFireHoldTime = 0;
                Ship.mrGunFireTimer += Game1.trueTimeStep;
            }
        }
    }
}
