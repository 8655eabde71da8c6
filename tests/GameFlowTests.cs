using Chronoblast;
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

        public GameFlowTests(GameFixture fixture)
        {
            mFixture = fixture;
            mGame = fixture.Game;
            if (Game1.GameState != eGameState.MainMenu)
            {
                LevelManager.ReturnToLobby();
            }
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.MainMenu, 300));
            mFixture.Hold();
            mFixture.Step(70);
        }

        private void ChooseMenuItem(int lnItem, eGameState lExpected)
        {
            mGame.mMainMenu.mnChosenMenuItem = lnItem;
            mFixture.Tap(Keys.Space);
            Assert.True(mFixture.StepUntil(() => Game1.GameState == lExpected, 60), "state " + Game1.GameState);
        }

        private void BackToMenu(Keys lKey)
        {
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
            Assert.True(mFixture.StepUntil(() => Game1.mPauseMenu.mrTimeSinceUnpause <= 0, 200));
            mFixture.Hold(Keys.P);
            Assert.True(mFixture.StepUntil(() => World.mbPaused, 30));
            mFixture.Hold();
            mFixture.Step(20);
        }

        [Fact]
        public void EachMainMenuItemReachesItsScreenAndBack()
        {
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
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.MainMenu, 12000));
        }

        [Fact]
        public void CharSelectWithOnePlayerReadyStartsLevelOne()
        {
            StartLevelOne();
            mFixture.Step(300);
            Assert.Equal(eGameState.Playing, Game1.GameState);
            Assert.NotNull(Player.Players[0].Ship);
            LevelManager.ReturnToLobby();
        }

        [Fact]
        public void ACompletedLevelShowsTheResultsThenTheNextLevel()
        {
            StartLevelOne();
            mFixture.Step(300);
            LevelManager.DoLevelComplete();
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.ArcadeScoreScreen, 20000), "state " + Game1.GameState);
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.Playing, 20000), "state " + Game1.GameState);
            Assert.Equal(2, Config.CurrentLevel);
            LevelManager.ReturnToLobby();
        }

        [Fact]
        public void LosingTheLastLifeOffersAContinueThenEndsTheGame()
        {
            StartLevelOne();
            mFixture.Step(300);
            Player.PlayerLives[0] = 0;
            Player.Players[0].Ship = null;
            Assert.True(mFixture.StepUntil(() => World.mbPaused, 60));
            Assert.Equal(ePauseType.ContinuePause, Game1.mPauseMenu.mPauseType);
            // Nobody takes the continue: the count runs out, then the game is over.
            Assert.True(mFixture.StepUntil(() => LevelManager.mbGameOver, 20000));
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.MainMenu, 20000), "state " + Game1.GameState);
        }

        [Fact]
        public void PractiseStartsOnTheChosenStageAndRank()
        {
            ChooseMenuItem(2, eGameState.PractiseMenu);
            Game1.mPractiseMenu.mnStage = 4;
            Game1.mPractiseMenu.mnRankLevel = 7;
            Game1.mPractiseMenu.StartSession();
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.CharSelect, 10));
            JoinAndConfirm();
            Assert.Equal(3, Config.CurrentLevel);
            Assert.Equal(7, ScoreManager.mnGameRank);
            LevelManager.ReturnToLobby();
            GameModeManager.mbGameIsInPractiseMode = false;
        }

        [Fact]
        public void PauseResumeAndPauseAgainThenLeaveTheGame()
        {
            StartLevelOne();
            mFixture.Step(300);
            PauseWithStart();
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
        public void OptionsValuesChangeThePresentedPicture()
        {
            ChooseMenuItem(3, eGameState.AdjustScreen);
            mFixture.Step(70);
            int lnWidth = mGame.mViewPortRect.Width;
            int lnHeight = mGame.mViewPortRect.Height;

            mFixture.Tap(Keys.Space, 35);
            Assert.True(mGame.mViewPortRect.Width > lnWidth);
            Assert.True(mGame.mViewPortRect.Height > lnHeight);

            lnWidth = mGame.mViewPortRect.Width;
            lnHeight = mGame.mViewPortRect.Height;
            mFixture.Tap(Keys.L, 35);
            Assert.True(mGame.mViewPortRect.Width > lnWidth);
            Assert.Equal(lnHeight, mGame.mViewPortRect.Height);
            BackToMenu(Keys.Tab);
        }
    }
}
