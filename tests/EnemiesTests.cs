/*
 * Exercises enemy spawning from map tiles, enemy damage and death, and the boss trigger and boss
 * fight against the game's static state, in the "Game" collection so the tests never run alongside
 * the other collection tests. The constructor resets frame timing, pause and event flags, scroll
 * state and game-over before each test, and Dispose sets game-over again afterwards. Each test
 * calls ClearEnemies at its start and again at its end or in a finally block, because the enemy
 * pools and block lists are static and outlive a test. Objects are advanced by calling their own
 * Update methods with Game1.timeStep instead of stepping the whole game.
 */
using Chronoblast;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    [Collection("Game")]
    public class EnemiesTests : System.IDisposable
    {
        public EnemiesTests(GameFixture lFixture)
        {
            // A fixed 1/60 s step makes frame counts in these tests map to time: 60 Update calls
            // are one second.
            Game1.timeStep = 1f / 60f;
            Game1.trueTimeStep = 1f / 60f;
            World.mbPaused = false;
            World.mbPauseForBattleship = false;
            World.mbEventInProgress = false;
            World.mrHorizontalOffset = 0;
            // Scroll speed and horizontal offset are reset because they are statics that earlier
            // tests or the running game may have changed.
            World.mScrollSpeed = 2f;
            LevelManager.mbGameOver = false;
        }

        public void Dispose()
        {
            // Leaves LevelManager's game-over flag set after each test, undoing the false that the
            // constructor set.
            LevelManager.mbGameOver = true;
        }

        /// <summary>
        /// Empties the enemy manager: CleanUp runs before and after PurgeAll, and then every enemy
        /// left in the inactive pool is marked Asleep.
        /// </summary>
        private static void ClearEnemies()
        {
            EnemyObjManager.CleanUp();
            EnemyObjManager.PurgeAll();
            EnemyObjManager.CleanUp();
            for (int i = 0; i < EnemyObjManager.InactiveEnemies.Count; i++)
            {
                EnemyObjManager.InactiveEnemies[i].Asleep = true;
            }
        }

        [Fact]
        public void Enemies_MapFileLoadsIntoSpawnAndCollideBlocks()
        {
            // The block lists are static, so they are cleared first and the Find calls below see
            // only blocks from this map.
            SpawnBlock.SpawnBlocks.Clear();
            CollideBlock.CollideBlocks.Clear();
            LevelManager.thisLevel = new XNAMappyLoader();
            LevelManager.thisLevel.Load("Levels/arcade1.XMP", 8, 1);
            // Entity tiles fill SpawnBlocks and collision tiles fill CollideBlocks, and the
            // assertions below read both lists.
            LevelManager.ProcessMapEntityTiles();
            LevelManager.ProcessMapCollisionTiles();

            // Row 15, columns 8 to 12 hold dark fighters; row 50, column 10 the boss trigger.
            SpawnBlock lFighter = SpawnBlock.SpawnBlocks.Find(b => b.Position == new Vector2(8 * 64 + 32, 720 - 15 * 64));
            // Expected positions use the tile centre x = column * 64 + 32 and y = 720 - row * 64,
            // so column 8, row 15 gives (544, -240), and higher rows give more negative y.
            Assert.NotNull(lFighter);
            Assert.Equal((int)MappyTileType.entFighterDARK, lFighter.tileIndex);
            CollideBlock lBoss = CollideBlock.CollideBlocks.Find(b => b.mbIsTriggerBoss);
            // Column 10, row 50 works out to (672, 720 - 3200) = (672, -2480).
            Assert.Equal(new Vector2(10 * 64 + 32, 720 - 50 * 64), lBoss.Position);
            // Only Y is checked for the sub-boss trigger: 720 - 36 * 64 = -1584.
            Assert.Contains(CollideBlock.CollideBlocks, b => b.mbIsTriggerSubBoss && b.Position.Y == 720 - 36 * 64);
            // The lists are cleared again so later tests that search them do not find this map's
            // blocks.
            SpawnBlock.SpawnBlocks.Clear();
            CollideBlock.CollideBlocks.Clear();
        }

        [Fact]
        public void Enemies_SpawnBlockPastItsLineSpawnsItsEnemy()
        {
            ClearEnemies();
            // Ten updates leave the block short of spawning and thirty put it past its line, so
            // the spawn happens somewhere between the 11th and 30th frame under the scroll
            // settings set in the constructor.
            SpawnBlock lBlock = new SpawnBlock(544, 0, 0, -640, eEnemyBehaviour.simplescroll, (int)MappyTileType.entFighterDARK, 1, 2);
            for (int i = 0; i < 10; i++)
            {
                lBlock.Update(Game1.timeStep);
            }
            Assert.False(lBlock.HasSpawned);
            Assert.Empty(EnemyObjManager.ActiveEnemies);
            for (int i = 0; i < 20; i++)
            {
                lBlock.Update(Game1.timeStep);
            }
            Assert.True(lBlock.HasSpawned);
            EnemyObj lEnemy = Assert.Single(EnemyObjManager.ActiveEnemies);
            Assert.Same(Config.EnemyFIGHTER_DARK, lEnemy.Sprite.sheet);
            // The enemy's x is the block's 544.
            Assert.Equal(new Vector2(544, -320), lEnemy.mPosition);

            // A fresh top spawn survives its frames above the screen and flies down.
            lEnemy.Update(Game1.timeStep);
            Assert.False(lEnemy.Asleep);
            Assert.True(lEnemy.mPosition.Y > -320);
            // Removes the block from the static list so later searches of SpawnBlocks do not see
            // it.
            SpawnBlock.SpawnBlocks.Remove(lBlock);
            ClearEnemies();
        }

        [Fact]
        public void Enemies_HealthFallsWithHitsAndExplodesWithScoreAndCash()
        {
            ClearEnemies();
            Player.SpawnShip(PlayerIndex.One);
            PlayerShip lShip = Player.Players[0].Ship;
            Player.PlayerActive[0] = true;
            try
            {
                lShip.Position = new Vector2(640, 650);
                EnemyObj lEnemy = EnemyObjManager.DoNewEnemy(true, Config.EnemyFIGHTER_DARK, null, eEnemyBehaviour.simplescroll, new Vector2(640, 300), 10f, 0f, false, new Vector2(0, 1), eHitBoxName.Enemy32);
                lEnemy.mrActivityTimer = 1f;
                float lrHealth = lEnemy.Health;
                // The cash particle count is taken before any damage, so the last assertion
                // measures only what this death adds.
                int lnCash = CashBonusManager.ActiveParticles.Count;

                // One point of damage must take exactly one off Health and leave the enemy awake.
                lEnemy.TakeDamage(1f, lEnemy.mPosition, PlayerIndex.One, true, false, false);
                Assert.Equal(lrHealth - 1f, lEnemy.Health);
                Assert.False(lEnemy.Asleep);

                long lnScore = ScoreManager.mnRealScore[0];
                // 1000 is far beyond the fighter's remaining health, and the kill is credited to
                // player one, whose real score must rise.
                lEnemy.TakeDamage(1000f, lEnemy.mPosition, PlayerIndex.One, true, false, false);
                Assert.True(lEnemy.Asleep);
                Assert.True(lEnemy.mbDying);
                Assert.True(ScoreManager.mnRealScore[0] > lnScore);
                Assert.True(CashBonusManager.ActiveParticles.Count > lnCash);
            }
            finally
            {
                // Runs even when an assertion fails, so later tests never see an active player one
                // or a leftover ship in the ship list.
                Player.PlayerActive[0] = false;
                Player.Players[0].Ship = null;
                PlayerShip.PlayerShips.Remove(lShip);
                ClearEnemies();
            }
        }

        [Fact]
        public void Enemies_BossTriggerSpawnsTheLevelBoss()
        {
            ClearEnemies();
            // Both the configured level and the level index are set to 2, and the boss type
            // expected below is the one for level 2.
            Config.CurrentLevel = 2;
            LevelManager.mLevelIndex = 2;
            Game1.LevelBoss.mbBossActive = false;
            CollideBlock lTrigger = new CollideBlock(672, 10, 6);
            try
            {
                // Five seconds of warning, then the level's boss (level 2: the tank).
                for (int i = 0; i < 320 && !Game1.LevelBoss.mbBossActive; i++)
                {
                    // The loop allows up to 320 frames, 20 more than five seconds at 60 frames a
                    // second, and it stops as soon as the boss becomes active.
                    lTrigger.Update(Game1.timeStep);
                }
                Assert.True(Game1.LevelBoss.mbBossActive);
                Assert.Equal(eBossType.TANKBOSS, Game1.LevelBoss.mBossType);
            }
            finally
            {
                // Undoes what the trigger and the boss may have changed: the trigger leaves the
                // collide list, the boss flags go false, screen shake stops and the maximum scroll
                // speed goes back to 2.
                CollideBlock.CollideBlocks.Remove(lTrigger);
                Game1.LevelBoss.mbBossActive = false;
                World.mbScreenShake = false;
                World.mMaxScrollSpeed = 2f;
                LevelManager.mbBossActive = false;
                ClearEnemies();
            }
        }

        [Fact]
        public void Enemies_BossEnragesAtItsThresholdAndItsDeathCompletesTheLevel()
        {
            ClearEnemies();
            Config.CurrentLevel = 2;
            LevelManager.mbLevelEndTriggered = false;
            BossObj lBoss = Game1.LevelBoss;
            lBoss.SpawnBoss(2);
            // The intro flag is forced on so the test does not step through the intro.
            lBoss.mbBossIntroDone = true;
            // A copy of the ship list is kept, so the list can be emptied below and filled again
            // afterwards.
            System.Collections.Generic.List<GameNode> lShips = new System.Collections.Generic.List<GameNode>(PlayerShip.PlayerShips);
            try
            {
                // With no ship to aim at, as between a death and the respawn, the first form
                // reaches its rear guns (past 400 attacks) and goes on.
                PlayerShip.PlayerShips.Clear();
                for (int i = 0; i < 420; i++)
                {
                    lBoss.UpdateEntireBoss(Game1.timeStep);
                }
                // The ships are put back before the health checks, so the enrage and death below
                // run with the player ships present.
                PlayerShip.PlayerShips.AddRange(lShips);

                // Tank: 10000 health, enrage every 6000.
                lBoss.mHealth = 4500f;
                lBoss.UpdateEntireBoss(Game1.timeStep);
                Assert.Equal(0, lBoss.mnBossForm);
                // 4500 is still above 10000 - 6000 = 4000, so the update before this kept form 0.
                // Exactly 4000 moves the boss to form 1 on the next update, so the threshold is
                // inclusive.
                lBoss.mHealth = 4000f;
                lBoss.UpdateEntireBoss(Game1.timeStep);
                Assert.Equal(1, lBoss.mnBossForm);

                lBoss.mHealth = 0f;
                // From zero health the death gets up to 120 frames (two seconds) to finish and
                // clear mbBossActive.
                for (int i = 0; i < 120 && lBoss.mbBossActive; i++)
                {
                    lBoss.UpdateEntireBoss(Game1.timeStep);
                }
                Assert.False(lBoss.mbBossActive);
                // The boss's death is what sets the level end flag.
                Assert.True(LevelManager.mbLevelEndTriggered);
            }
            finally
            {
                // The list is cleared before the ships are added back, so it holds exactly the
                // saved ships whether or not the try block already put them back.
                PlayerShip.PlayerShips.Clear();
                PlayerShip.PlayerShips.AddRange(lShips);
                lBoss.mbBossActive = false;
                LevelManager.mbLevelEndTriggered = false;
                ClearEnemies();
            }
        }
    }
}
