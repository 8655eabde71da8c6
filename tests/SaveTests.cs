/*
 * Checks that high scores, screen settings and control mappings come back after a save and reload,
 * and that unreadable save files are ignored. StartGame models a restart: it gives the shared game
 * new score, button settings and save managers, and HandleStorage must select storage and finish
 * loading before anything is read. Saves are requested through flags and finish later, so
 * WaitForSaves polls those flags and the disk access flag before the second StartGame reads the
 * files back. The constructor points SAVE_DIR at a folder for this test; Dispose points it back at
 * the fixture's folder and deletes the test's folder.
 */
using System;
using System.IO;
using System.Threading;
using Chronoblast;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace Tests
{
    // Each test gets its own save folder through SAVE_DIR, and a "restart" gives the game new
    // managers whose SaveGameManager selects storage and loads, as Game1.HandleStorageDevice does.
    [Collection("Game")]
    public class SaveTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own GUID-named folder.
        /// </summary>
        private readonly string mDir = Path.Combine(Path.GetTempPath(), "savetests_" + Guid.NewGuid().ToString("N"));

        private readonly GameFixture mFixture;

        public SaveTests(GameFixture fixture)
        {
            mFixture = fixture;
            Environment.SetEnvironmentVariable("SAVE_DIR", mDir);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SAVE_DIR", mFixture.SaveDir);
            // A failed delete is swallowed so cleanup cannot fail a test.
            try { Directory.Delete(mDir, true); } catch { }
        }

        private Game1 StartGame()
        {
            Game1 lGame = mFixture.Game;
            lGame.mHighScoreManager = new HighScoreManager(lGame);
            lGame.mButtonSettingsList = new ButtonManagerMasterSettingsList();
            lGame.mSaveManager = new SaveGameManager(lGame);
            // Storage selection and the load must both have finished before the test reads any
            // manager.
            Assert.True(lGame.mSaveManager.HandleStorage(PlayerIndex.One));
            Assert.True(lGame.mSaveManager.mbLoadDone);
            return lGame;
        }

        private static void WaitForSaves(SaveGameManager lSave)
        {
            // Waits up to 400 × 25 ms = 10 s while any save is pending or the disk is busy. The
            // assertion after the loop fails if a save request is still set.
            for (int i = 0; i < 400 && (lSave.mbSaveRequested || lSave.mbResolutionSaveRequested || lSave.mbControlSaveRequested || !lSave.mbSafeToAccessDisk); i++)
            {
                Thread.Sleep(25);
            }
            Assert.False(lSave.mbSaveRequested || lSave.mbResolutionSaveRequested || lSave.mbControlSaveRequested);
        }

        [Fact]
        public void SaveScore_RecordedScoreIsInItsTableInOrderAfterReload()
        {
            {
                Game1 lGame = StartGame();
                // As LevelManager.EndGameSession records solo and co-op runs, then ReturnToLobby saves.
                lGame.mHighScoreManager.CreateAndInsertScore("Alice", 500, ePlayDifficulty.hard, ePilotClass.Sacha, eSuperStyle.soloplay);
                lGame.mHighScoreManager.CreateAndInsertScore("Bob", 900, ePlayDifficulty.hard, ePilotClass.Grace, eSuperStyle.soloplay);
                // A lower score than every entry keeps only the gamer's best.
                lGame.mHighScoreManager.CreateAndInsertScore("Alice", 300, ePlayDifficulty.hard, ePilotClass.Sacha, eSuperStyle.soloplay);
                // The co-op run is at normal difficulty, so it is expected in the Standard table,
                // with Grace and Akane stored as the single pilot value GraceAkane.
                lGame.mHighScoreManager.CreateAndInsertCoopScore("Alice,Bob", 700, ePlayDifficulty.normal, ePilotClass.Grace, ePilotClass.Akane, eSuperStyle.coop);
                lGame.mSaveManager.SaveHighScores();
                WaitForSaves(lGame.mSaveManager);
            }

            {
                Game1 lGame = StartGame();
                HighScoreManager lScores = lGame.mHighScoreManager;
                // Highest first: Bob's 900 comes before Alice, and Alice's entry is the 500, not
                // the later 300.
                Assert.Equal(new[] { "Bob", "Alice" }, lScores.mHighScores_Hard_Super.ConvertAll(e => e.mGamerTag));
                Assert.Equal(900L, lScores.mHighScores_Hard_Super[0].mnRealScore);
                Assert.Equal((int)ePilotClass.Sacha, lScores.mHighScores_Hard_Super[1].mPilot);
                // Solo runs went only to the Super table, so the plain Hard table stays empty.
                Assert.Empty(lScores.mHighScores_Hard);
                Assert.Single(lScores.mHighScores_Standard);
                Assert.Equal((int)ePilotClass.GraceAkane, lScores.mHighScores_Standard[0].mPilot);
                Assert.Empty(lScores.mHighScores_Easy_Super);
            }
        }

        [Fact]
        public void SaveScreenSettings_OptionsValuesComeBackAfterLoad()
        {
            try
            {
                {
                    Game1 lGame = StartGame();
                    // What OptionsMenu.ApplySettings and the sprite toggle leave in Config before cancel saves.
                    Config.mrScreenScale = 1.25f;
                    Config.mrScreenRotation = 1.5f;
                    Config.UseClearSprites = true;
                    lGame.mSaveManager.SaveScreenSettings();
                    WaitForSaves(lGame.mSaveManager);
                }
                // Config is static, so overwriting it before the reload means only the saved file
                // can bring back 1.25, 1.5 and true.
                Config.mrScreenScale = 0.8f;
                Config.mrScreenRotation = 0f;
                Config.UseClearSprites = false;

                {
                    Game1 lGame = StartGame();
                    Assert.Equal(1.25f, Config.mrScreenScale);
                    Assert.Equal(1.5f, Config.mrScreenRotation);
                    Assert.True(Config.UseClearSprites);
                }
            }
            finally
            {
                // Restores the same values set before the reload, even if an assertion fails.
                Config.mrScreenScale = 0.8f;
                Config.mrScreenRotation = 0f;
                Config.UseClearSprites = false;
            }
        }

        [Fact]
        public void SaveControls_MappingComesBackForItsGamertagOnly()
        {
            {
                Game1 lGame = StartGame();
                ButtonManager lButtons = new ButtonManager(lGame, PlayerIndex.One, "Alice");
                // Only Alice's laser button is changed, to X.
                lButtons.SetCustomButton(ButtonInstruction.laser, Buttons.X);
                lButtons.SaveSettings();
                WaitForSaves(lGame.mSaveManager);
            }

            {
                Game1 lGame = StartGame();
                ButtonManager lAlice = new ButtonManager(lGame, PlayerIndex.One, "Alice");
                lAlice.LoadSettings();
                ButtonManager lBob = new ButtonManager(lGame, PlayerIndex.Two, "Bob");
                lBob.LoadSettings();
                Assert.Equal(Buttons.X, lAlice.maInputs[ButtonInstruction.laser]);
                // Bob had nothing saved and keeps laser on A, so a saved mapping is found by
                // gamertag, not by player index.
                Assert.Equal(Buttons.A, lBob.maInputs[ButtonInstruction.laser]);
            }
        }

        [Fact]
        public void SaveLoad_MissingOrUnreadableFilesLeaveDefaults()
        {
            // Writes into the SaveData folder under the test's save folder: a versioned high score
            // file holding plain text, and a screen settings file cut off in the middle of its
            // XML.
            string lContainer = Path.Combine(mDir, "SaveData");
            Directory.CreateDirectory(lContainer);
            File.WriteAllText(Path.Combine(lContainer, "highscore.sav" + Config.mVersion), "not a save");
            File.WriteAllText(Path.Combine(lContainer, "screensettings.sav"), "<ResolutionSaveData><mrScreenScale>x");
            float lrScale = Config.mrScreenScale;

            {
                Game1 lGame = StartGame();
                // The load in StartGame still succeeds. No scores, an unchanged scale and no saved
                // button settings show that the bad files were dropped and defaults kept.
                Assert.Equal(0, lGame.mHighScoreManager.GetNumScores());
                Assert.Empty(lGame.mHighScoreManager.mHighScores_Hard_Super);
                Assert.Equal(lrScale, Config.mrScreenScale);
                Assert.Empty(lGame.mButtonSettingsList.maSavedSettings);
            }
        }
    }
}
