/*
 * Runs the game through its main flows: menus, joining, levels, deaths and continues, co-op,
 * practise, pause, bombs and screen adjustment. Each test steers through the shared GameFixture by
 * holding keys that the virtual pads turn into buttons, and some also set game statics or private
 * fields directly. All tests share one game and its static state, so each starts from the main
 * menu via the constructor and most end by calling LevelManager.ReturnToLobby or by going back to
 * the menu. The helpers build on each other: StartLevelOne uses ChooseMenuItem and JoinAndConfirm,
 * and the pause tests use PauseWithStart before picking a pause menu item.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using Chronoblast;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The jobs a player reaches from the main menu, driven through the stand-in controller.
    /// </summary>
    [Collection("Game")]
    public class GameFlowTests
    {
        private readonly GameFixture mFixture;
        private readonly Game1 mGame;

        /// <summary>
        /// xUnit makes a new instance for every test and passes in the one shared fixture, so this
        /// constructor is the reset between tests.
        /// </summary>
        public GameFlowTests(GameFixture fixture)
        {
            mFixture = fixture;
            mGame = fixture.Game;
            // A test that failed or stopped mid-game can leave the game outside the menu, so this
            // returns to the lobby before the wait below.
            if (Game1.GameState != eGameState.MainMenu)
            {
                LevelManager.ReturnToLobby();
            }
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.MainMenu, 300));
            // Releases every key, then waits the same 70 frames BackToMenu waits, so no press
            // carries over from the previous test.
            mFixture.Hold();
            mFixture.Step(70);
        }

        [DllImport("libSDL2-2.0.so.0")] static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport("libSDL2-2.0.so.0")] static extern int SDL_JoystickSetVirtualAxis(IntPtr joystick, int axis, short value);

        /// <summary>
        /// Rests pad one's left stick this far off centre (SDL units, of 32767), as a worn stick
        /// drifts.
        /// </summary>
        private static void Drift(short lnX, short lnY)
        {
            // Opens SDL device index 0, which is pad one's virtual controller only when it was the
            // first joystick SDL attached; axes 0 and 1 are the left stick's X and Y in SDL's
            // controller axis order.
            IntPtr lPad = SDL_JoystickOpen(0);
            SDL_JoystickSetVirtualAxis(lPad, 0, lnX);
            SDL_JoystickSetVirtualAxis(lPad, 1, lnY);
        }

        private void ChooseMenuItem(int lnItem, eGameState lExpected)
        {
            // Sets the menu cursor directly instead of stepping to it, then presses A; a default
            // Tap is 4 frames held and 4 released, after which the new state has 60 frames to
            // appear.
            mGame.mMainMenu.mnChosenMenuItem = lnItem;
            mFixture.Tap(Keys.Space);
            Assert.True(mFixture.StepUntil(() => Game1.GameState == lExpected, 60), "state " + Game1.GameState);
        }

        private void BackToMenu(Keys lKey)
        {
            // The key stays held until the menu appears, up to 300 frames, rather than being
            // tapped once.
            mFixture.Hold(lKey);
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.MainMenu, 300), "state " + Game1.GameState);
            mFixture.Hold();
            mFixture.Step(70);
        }

        /// <summary>
        /// Joins with Start and confirms every step with A until play begins.
        /// </summary>
        private void StartLevelOne()
        {
            ChooseMenuItem(1, eGameState.CharSelect);
            JoinAndConfirm();
            Assert.Equal(1, Config.CurrentLevel);
        }

        private void JoinAndConfirm()
        {
            // Waits 100 frames on the select screen, then Start (P) joins pad one. Each A tap
            // below takes 12 frames, so up to 40 taps allow 480 frames before play must have
            // begun.
            mFixture.Step(100);
            mFixture.Tap(Keys.P);
            for (int i = 0; i < 40 && Game1.GameState == eGameState.CharSelect; i++)
            {
                mFixture.Tap(Keys.Space, 6);
            }
            Assert.Equal(eGameState.Playing, Game1.GameState);
            Assert.True(Player.PlayerActive[0]);
        }

        private void PauseWithStart()
        {
            // Start is pressed only once the pause menu's time since unpause has counted down to
            // zero or below, then held until the world pauses, within 30 frames.
            Assert.True(mFixture.StepUntil(() => Game1.mPauseMenu.mrTimeSinceUnpause <= 0, 200));
            mFixture.Hold(Keys.P);
            Assert.True(mFixture.StepUntil(() => World.mbPaused, 30));
            mFixture.Hold();
            mFixture.Step(20);
        }

        [Fact]
        public void EachMainMenuItemReachesItsScreenAndBack()
        {
            // A slightly drifting stick does not move the menu.
            int lnItem = mGame.mMainMenu.mnChosenMenuItem;
            // 1500 of 32767 is about 4.6% of full travel downward; after 40 frames the chosen item
            // must be unchanged.
            Drift(0, 1500);
            mFixture.Step(40);
            Drift(0, 0);
            Assert.Equal(lnItem, mGame.mMainMenu.mnChosenMenuItem);

            ChooseMenuItem(0, eGameState.CharSelect);
            mFixture.Step(100);
            BackToMenu(Keys.Tab);
            ChooseMenuItem(2, eGameState.PractiseMenu);
            BackToMenu(Keys.B);
            ChooseMenuItem(3, eGameState.AdjustScreen);
            BackToMenu(Keys.Tab);
            ChooseMenuItem(4, eGameState.HighScoreScreen);
            BackToMenu(Keys.B);
            ChooseMenuItem(5, eGameState.Credits);
            // Credits get up to 12000 frames to return to the menu with no key held.
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.MainMenu, 12000));
        }

        [Fact]
        public void CharSelectWithOnePlayerReadyStartsLevelOne()
        {
            StartLevelOne();
            mFixture.Step(300);
            Assert.Equal(eGameState.Playing, Game1.GameState);
            PlayerShip lShip = ShipInControl();
            // The D-pad steers while the stick rests with a little drift the other way.
            float lrX = lShip.Position.X;
            // The stick drifts right while J holds the D-pad left, so the ship's X must still fall
            // within 10 frames.
            Drift(1500, 0);
            mFixture.Hold(Keys.J);
            mFixture.Step(10);
            Assert.True(lShip.Position.X < lrX, "moved from " + lrX + " to " + lShip.Position.X);
            Drift(0, 0);
            mFixture.Hold();
            LevelManager.ReturnToLobby();
        }

        [Fact]
        public void ACompletedLevelShowsTheResultsThenTheNextLevel()
        {
            StartLevelOne();
            mFixture.Step(300);
            // A stage count of 500 must be back at 0 once the results screen shows, and play must
            // then resume on level 2.
            ScoreManager.mnStageCounter[0] = 500;
            LevelManager.DoLevelComplete();
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.ArcadeScoreScreen, 20000), "state " + Game1.GameState);
            Assert.Equal(0, ScoreManager.mnStageCounter[0]);
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.Playing, 20000), "state " + Game1.GameState);
            Assert.Equal(2, Config.CurrentLevel);
            LevelManager.ReturnToLobby();
        }

        /// <summary>
        /// Runs frames until player one's ship has flown in and its spawn invincibility is over.
        /// </summary>
        private PlayerShip ShipInControl()
        {
            // A new ship may take many frames to fly in, hence the limit of 20000.
            Assert.True(mFixture.StepUntil(() => Player.Players[0].Ship != null && !Player.Players[0].Ship.mbSpawning, 20000));
            return Player.Players[0].Ship;
        }

        /// <summary>
        /// Hits the ship each frame, with no bomb blocks or extra health left, until a hit lands
        /// after its invincibility.
        /// </summary>
        private void Kill(PlayerShip lShip)
        {
            Assert.True(mFixture.StepUntil(() =>
            {
                // Each frame clears the bomb blocks and temporary health before the hit, so
                // neither absorbs it; hits made during invincibility do not lower health, so the
                // loop runs until one lands.
                ScoreManager.mnShieldBombEnergyBlocks[0] = 0;
                lShip.mrTempHealth = 0;
                lShip.TakeDamage(1f);
                return lShip.Health <= 0;
            }, 5000));
        }

        [Fact]
        public void AShipKilledInPlayRespawnsWithALifeFewerAndTheLastOffersAContinue()
        {
            StartLevelOne();
            PlayerShip lShip = ShipInControl();
            int lnLives = Player.PlayerLives[0];
            Kill(lShip);
            // The ship counts as respawned once player one holds a ship object other than the one
            // that died.
            Assert.True(mFixture.StepUntil(() => Player.Players[0].Ship != lShip && Player.Players[0].Ship != null, 20000));
            Assert.Equal(lnLives - 1, Player.PlayerLives[0]);
            Assert.DoesNotContain(lShip, PlayerShip.PlayerShips);

            // With no lives left, the next death opens the continue pause instead of respawning.
            Player.PlayerLives[0] = 0;
            Kill(ShipInControl());
            Assert.True(mFixture.StepUntil(() => World.mbPaused, 20000));
            Assert.Equal(ePauseType.ContinuePause, Game1.mPauseMenu.mPauseType);
            // Nobody takes the continue: the count runs out, then the game is over.
            Assert.True(mFixture.StepUntil(() => LevelManager.mbGameOver, 20000));
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.MainMenu, 20000), "state " + Game1.GameState);
        }

        [Fact]
        public void TwoStandInPadsJoinAndPlayStartsInCoop()
        {
            ChooseMenuItem(1, eGameState.CharSelect);
            mFixture.Step(100);
            // P is pad one's Start and keypad * is pad two's, so both players join and player two
            // is bound to PlayerIndex.Two.
            mFixture.Tap(Keys.P);
            mFixture.Tap(Keys.Multiply);
            Assert.True(Player.PlayerActive[1]);
            Assert.Equal(PlayerIndex.Two, Player.Players[1].ControllerIndex);
            // Pad two (keypad 0 = A) picks its pilot; pad one then confirms until play starts.
            for (int i = 0; i < 40 && Game1.CharSelectScreen.mPlayerSelectionProgress[1] < 2; i++)
            {
                mFixture.Tap(Keys.NumPad0, 6);
            }
            JoinAndConfirm();
            Assert.True(GameModeManager.mbCoopMode);
            mFixture.Step(300);
            Assert.NotNull(Player.Players[0].Ship);
            Assert.NotNull(Player.Players[1].Ship);
            LevelManager.ReturnToLobby();
        }

        [Fact]
        public void PractiseStartsOnTheChosenStageAndRank()
        {
            ChooseMenuItem(2, eGameState.PractiseMenu);
            // Stage 4 in the practise menu must give Config.CurrentLevel 3, as checked after
            // joining.
            Game1.mPractiseMenu.mnStage = 4;
            Game1.mPractiseMenu.mnRankLevel = 7;
            Game1.mPractiseMenu.StartSession();
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.CharSelect, 10));
            JoinAndConfirm();
            Assert.Equal(3, Config.CurrentLevel);
            // Rank Boost 7 plus level 3's own rank once the level runs; the rank sets the pace of
            // the level's sub-boss attacks.
            Assert.True(mFixture.StepUntil(() => World.RANK == 8, 600), "rank " + World.RANK);
            // mnNumAttacks is private, so it is read by reflection each frame until the level's
            // sub-boss has made more than 10 attacks.
            FieldInfo lAttacks = typeof(SubBossObj).GetField("mnNumAttacks", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.True(mFixture.StepUntil(() => (int)lAttacks.GetValue(Game1.LevelSubBoss) > 10, 20000));
            LevelManager.ReturnToLobby();
            // The practise flag is reset so later tests run in normal mode.
            GameModeManager.mbGameIsInPractiseMode = false;
        }

        [Fact]
        public void PauseResumeAndPauseAgainThenLeaveTheGame()
        {
            StartLevelOne();
            mFixture.Step(300);
            PauseWithStart();
            // A on the first pause item resumes the game at once.
            mFixture.Tap(Keys.Space);
            Assert.False(World.mbPaused);
            PauseWithStart();

            // RESUME, RESTART, LEAVE GAME: down twice, then A.
            mFixture.Tap(Keys.K, 12);
            mFixture.Tap(Keys.K, 12);
            mFixture.Tap(Keys.Space);
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.MainMenu, 60));
            Assert.False(Player.PlayerActive[0]);
        }

        [Fact]
        public void PauseRestartRespawnsTheShipAndANewGameFollowsTheLeave()
        {
            StartLevelOne();
            PlayerShip lShip = ShipInControl();
            PauseWithStart();
            // Puts the private pause cursor on item 1, RESTART, by reflection; A then restarts and
            // player one gets a new ship.
            typeof(PauseMenu).GetField("mnChosenMenuItem", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(Game1.mPauseMenu, 1);
            mFixture.Tap(Keys.Space);
            Assert.True(mFixture.StepUntil(() => Player.Players[0].Ship != lShip && Player.Players[0].Ship != null, 20000));

            PauseWithStart();
            mFixture.Tap(Keys.K, 12);
            mFixture.Tap(Keys.K, 12);
            mFixture.Tap(Keys.Space);
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.MainMenu, 60));
            mFixture.Step(70);
            // A fresh game must start and give a controllable ship after leaving through the pause
            // menu.
            StartLevelOne();
            Assert.NotNull(ShipInControl());
            LevelManager.ReturnToLobby();
        }

        [Fact]
        public void ABombDamagesTheEnemyBesideItAndSleepsAfterItsTime()
        {
            StartLevelOne();
            PlayerShip lShip = ShipInControl();
            // Spawns an enemy 100 units up the Y axis from the ship, with health 100000 so the
            // bomb damages it without killing it.
            EnemyObj lEnemy = EnemyObjManager.DoNewEnemy(true, Config.EnemyFIGHTER_DARK, null, eEnemyBehaviour.simplescroll, lShip.Position - new Vector2(0, 100), 100000f, 0f, false, new Vector2(0, 1), eHitBoxName.Enemy32);
            lEnemy.mrActivityTimer = 1f;
            // One bomb block lets B fire the bomb, whose entry 0 for player one must wake within
            // 10 frames.
            ScoreManager.mnShieldBombEnergyBlocks[0] = 1;
            mFixture.Hold(Keys.B);
            Assert.True(mFixture.StepUntil(() => !Game1.mBomb.mbAsleep[0], 10));
            mFixture.Hold();
            float lrHealth = lEnemy.Health;
            Assert.True(mFixture.StepUntil(() => lEnemy.Health < lrHealth, 3000));
            Assert.True(mFixture.StepUntil(() => Game1.mBomb.mbAsleep[0], 3000));
            LevelManager.ReturnToLobby();
        }

        [Fact]
        public void OptionsValuesChangeThePresentedPicture()
        {
            ChooseMenuItem(3, eGameState.AdjustScreen);
            mFixture.Step(70);
            int lnWidth = mGame.mViewPortRect.Width;
            int lnHeight = mGame.mViewPortRect.Height;

            // A is held 35 frames and released 35; the viewport must grow in both width and
            // height.
            mFixture.Tap(Keys.Space, 35);
            Assert.True(mGame.mViewPortRect.Width > lnWidth);
            Assert.True(mGame.mViewPortRect.Height > lnHeight);

            lnWidth = mGame.mViewPortRect.Width;
            lnHeight = mGame.mViewPortRect.Height;
            // Holding D-pad right for 35 frames must widen the viewport and leave its height as it
            // was.
            mFixture.Tap(Keys.L, 35);
            Assert.True(mGame.mViewPortRect.Width > lnWidth);
            Assert.Equal(lnHeight, mGame.mViewPortRect.Height);
            BackToMenu(Keys.Tab);
        }
    }
}
