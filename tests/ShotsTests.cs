/*
 * Exercises projectile motion and retirement, enemy-bullet hits on a ship, bullet cancel, score
 * granting and hitbox sizes, all through the game's static managers and globals. Every test shares
 * one fixture and resets or restores the global state it touches, so that one test's leftovers do
 * not change another's results. Shots made here are put to sleep and passed to CleanUp so the
 * active list does not grow between tests.
 */
using Chronoblast;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Tests in the same xUnit collection share the GameFixture and never run in parallel, which
    /// matters because every test mutates static game state.
    /// </summary>
    [Collection("Game")]
    public class ShotsTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so this runs before each fact: a fixed 1/60 step,
        /// no pause and no horizontal scroll keep the position arithmetic below predictable.
        /// </summary>
        public ShotsTests(GameFixture lFixture)
        {
            Game1.timeStep = 1f / 60f;
            World.mbPaused = false;
            World.mrHorizontalOffset = 0;
        }

        /// <summary>
        /// Differs from PlayerShot in sprite, caller-chosen speed, hitbox name and the two flag
        /// arguments; the tests rely on these to make the managers treat it as an enemy bullet.
        /// </summary>
        private static ProjectileObj EnemyShot(Vector2 lPos, Vector2 lDir, float lrSpeed)
        {
            return ProjectileObjManager.DoProjectile(eProjectileSprite.redanim1, lPos, lDir, lrSpeed, 5f, Config.nulltexture, false, 0, false, eProjectileBehaviour.NORMAL, 0, eHitBoxName.EnemyBulletSmall, -1);
        }

        private static ProjectileObj PlayerShot(Vector2 lPos, Vector2 lDir)
        {
            return ProjectileObjManager.DoProjectile(eProjectileSprite.plrgun1, lPos, lDir, 10f, 1f, Config.nulltexture, false, PlayerIndex.One, true, eProjectileBehaviour.NORMAL, 0, eHitBoxName.PlayerBullet1, -1);
        }

        [Fact]
        public void Shots_DoProjectileMovesByDirectionAndSpeedAndRetiresOffScreen()
        {
            ProjectileObj lShot = PlayerShot(new Vector2(640, 400), new Vector2(0, -1));
            lShot.Update(Game1.timeStep);
            // A new shot moves at half speed plus one step of its deflect ramp.
            Assert.Equal(640f, lShot.Position.X, 3);
            // Worked number: 10 × (0.5 + 1/60) ≈ 5.167, so after one frame Y ≈ 394.833 while X is
            // unchanged.
            Assert.Equal(400f - 10f * (0.5f + 1f / 60f), lShot.Position.Y, 3);

            ProjectileObj lEnemy = EnemyShot(new Vector2(640, 700), new Vector2(0, 1), 8f);
            Assert.Contains(lEnemy, ProjectileObjManager.ActiveProjectiles);
            // Caps the run at 200 frames and stops early once both shots are asleep, so a shot
            // that never leaves the screen fails the asserts instead of hanging the test.
            for (int i = 0; i < 200 && !(lShot.Asleep && lEnemy.Asleep); i++)
            {
                lShot.Update(Game1.timeStep);
                lEnemy.Update(Game1.timeStep);
            }
            Assert.True(lShot.Asleep);
            Assert.True(lEnemy.Asleep);
            // As the asserts show, CleanUp moves sleeping projectiles from the active list to the
            // inactive list.
            ProjectileObjManager.CleanUp();
            Assert.DoesNotContain(lEnemy, ProjectileObjManager.ActiveProjectiles);
            Assert.Contains(lEnemy, ProjectileObjManager.InactiveProjectiles);
        }

        [Fact]
        public void Shots_EnemyBulletHurtsTheShipItMeetsOnly()
        {
            Player.SpawnShip(PlayerIndex.One);
            PlayerShip lShip = Player.Players[0].Ship;
            try
            {
                // No bomb running and no invincibility: nothing else shields the ship.
                Game1.mBomb.Die(0);
                Game1.mBomb.Die(1);
                lShip.mInvincibilityTimer = 0;
                lShip.mrTempHealth = 0;
                lShip.Health = 100;
                lShip.Position = new Vector2(640, 400);
                // A 16×16 box centred on the ship spans X 632–648 and Y 392–408.
                lShip.Hitbox = new Rectangle(632, 392, 16, 16);

                // Speed 0 keeps this shot at (500, 200), well outside the ship's box.
                ProjectileObj lMiss = EnemyShot(new Vector2(500, 200), new Vector2(0, 1), 0f);
                lMiss.Update(Game1.timeStep);
                lMiss.Update(Game1.timeStep);
                // Marks the grid dirty, then refreshes it, before the collision check, so the
                // check runs against a grid rebuilt after the new shot was added.
                Game1.mEnemyProjGrid.mbDirty = true;
                Game1.mEnemyProjGrid.Refresh();
                lShip.CheckEnemyProjectiles();
                Assert.Equal(100f, lShip.Health);
                Assert.False(lMiss.Asleep);

                ProjectileObj lHit = EnemyShot(new Vector2(640, 400), new Vector2(0, 1), 0f);
                lHit.Update(Game1.timeStep);
                lHit.Update(Game1.timeStep);
                Game1.mEnemyProjGrid.mbDirty = true;
                Game1.mEnemyProjGrid.Refresh();
                lShip.CheckEnemyProjectiles();
                // The shot placed on the ship's centre must lower health and also be put to sleep
                // by the hit.
                Assert.True(lShip.Health < 100f);
                Assert.True(lHit.Asleep);
                lMiss.Die();
                ProjectileObjManager.CleanUp();
            }
            finally
            {
                // Detaches the spawned ship even when an assert fails, so later tests do not
                // collide against it.
                Player.Players[0].Ship = null;
                PlayerShip.PlayerShips.Remove(lShip);
            }
        }

        [Fact]
        public void Shots_BulletCancelConvertsEnemyBulletsAndLeavesPlayerShots()
        {
            ProjectileObj lEnemy = EnemyShot(new Vector2(600, 300), new Vector2(0, 1), 4f);
            ProjectileObj lMine = PlayerShot(new Vector2(600, 500), new Vector2(0, -1));

            // With true, enemy shots become CASH_RETURN shots owned by index 1 (PlayerIndex.Two)
            // and wait for activation, while player shots keep NORMAL behaviour.
            ProjectileObjManager.BulletCancel(true, 1);
            Assert.Equal(eProjectileBehaviour.CASH_RETURN, lEnemy.ProjBehaviour);
            Assert.Equal(PlayerIndex.Two, lEnemy.myPlayerIndex);
            Assert.True(lEnemy.mbAwaitingActivation);
            Assert.Equal(eProjectileBehaviour.NORMAL, lMine.ProjBehaviour);

            ProjectileObj lEnemy2 = EnemyShot(new Vector2(600, 300), new Vector2(0, 1), 4f);
            // With false, enemy shots are simply put to sleep, and the player's shot stays awake.
            ProjectileObjManager.BulletCancel(false, 0);
            Assert.True(lEnemy2.Asleep);
            Assert.False(lMine.Asleep);
            lEnemy.Die();
            lMine.Die();
            ProjectileObjManager.CleanUp();
        }

        [Fact]
        public void Shots_GrantScoreAddsToThatPlayerTimesMultiplier()
        {
            // Copies taken so the finally block can restore the shared arrays.
            bool[] laActive = (bool[])Player.PlayerActive.Clone();
            int[] laMul = (int[])ScoreManager.mnMultiplier.Clone();
            try
            {
                Player.PlayerActive[0] = false;
                Player.PlayerActive[1] = true;
                ScoreManager.mnMultiplier[1] = 3;
                long lnP0 = ScoreManager.mnRealScore[0];
                long lnP1 = ScoreManager.mnRealScore[1];

                // Worked number: 100 × 3 = 300 added to player 1.
                ScoreManager.GrantScore(1, 100);
                Assert.Equal(lnP1 + 300, ScoreManager.mnRealScore[1]);
                ScoreManager.mnMultiplier[1] = 0;
                // A multiplier of 0 still adds the base 100, which brings the total to +400.
                ScoreManager.GrantScore(1, 100);
                Assert.Equal(lnP1 + 400, ScoreManager.mnRealScore[1]);
                // Player 0 is inactive, so its score must not change.
                ScoreManager.GrantScore(0, 100);
                Assert.Equal(lnP0, ScoreManager.mnRealScore[0]);
            }
            finally
            {
                laActive.CopyTo(Player.PlayerActive, 0);
                laMul.CopyTo(ScoreManager.mnMultiplier, 0);
            }
        }

        [Fact]
        public void Shots_HitboxHasTheSizeRegisteredForItsName()
        {
            // Dimensions come back as width × height for the given hitbox name.
            Assert.Equal(new Vector2(64, 128), HitboxManager.GetDimensions(eHitBoxName.EnemySeraphim));
            Assert.Equal(new Vector2(1024, 170), HitboxManager.GetDimensions(eHitBoxName.TB9001Body));
        }
    }
}
