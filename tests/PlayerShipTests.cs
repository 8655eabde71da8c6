/*
 * Checks player ship movement limits, damage and death, laser heat and burst fire by driving the
 * ship one frame at a time. Spawn resets timing, bombs, the level intro and end flags, the game
 * mode and player one's inventory, then spawns the ship and runs frames until its fly-in ends.
 * Frame then sets alt fire and direction, runs DoLaser when the laser is held, and updates the
 * ship. Dispose puts player ships to sleep, removes every Ship from the static node and ship
 * lists, and restores the game mode read when the test object was built.
 */
using System;
using System.Linq;
using Chronoblast;
using Microsoft.Xna.Framework;
using Xunit;

namespace Tests
{
    // Player drives its ship once a frame: it sets DesiredDirection (and clears alt fire while the
    // laser button is up), calls DoLaser while the laser is held, then the ship updates.
    [Collection("Game")]
    public class PlayerShipTests : IDisposable
    {
        const float Step = 1f / 60f;
        /// <summary>
        /// Read at construction, before Spawn switches the mode to arcade, so Dispose can put it
        /// back.
        /// </summary>
        readonly eGameModes mMode = GameModeManager.GetGameMode();

        public PlayerShipTests(GameFixture lFixture)
        {
        }

        // The game sits in its menu meanwhile: take the test's ships out of the game again.
        public void Dispose()
        {
            // ToList takes a copy because the loop removes ships from Node.Nodes while iterating.
            foreach (Ship ship in Node.Nodes.OfType<Ship>().ToList())
            {
                if (ship is PlayerShip playerShip) playerShip.Asleep = true;
                PlayerShip.PlayerShips.Remove(ship);
                Node.Nodes.Remove(ship);
            }
            Player.Players[0].Ship = null;
            Player.PlayerActive[0] = false;
            GameModeManager.SetGameMode(mMode);
        }

        static PlayerShip Spawn(eChosenShip shipClass)
        {
            Game1.timeStep = Game1.trueTimeStep = Step;
            Game1.mBomb.mbAsleep[0] = Game1.mBomb.mbAsleep[1] = true;
            LevelManager.mnIntroTime = LevelManager.mnIntroTimeMax;
            LevelManager.mbLevelEndTriggered = false;
            GameModeManager.SetGameMode(eGameModes.arcade);
            Player.ResetCarryOver();
            Player.PlayerActive[0] = true;
            Player.PlayerLives[0] = 3;
            Player.Players[0].Ship = null;
            Player.Players[0].Inventory.mPilotClass = ePilotClass.Grace;
            Player.Players[0].Inventory.mShipClass = shipClass;
            Player.SpawnShip(PlayerIndex.One);
            PlayerShip ship = Player.Players[0].Ship;
            // The ship flies in from below the screen before the player gets control.
            for (int i = 0; i < 200 && ship.mbSpawning; i++) Frame(ship, Vector2.Zero);
            // Fails the test if 200 frames were not enough for the fly-in.
            Assert.False(ship.mbSpawning);
            return ship;
        }

        static void Frame(PlayerShip ship, Vector2 input, bool laser = false)
        {
            // Alt fire follows the laser flag every frame, so a frame without the laser clears it,
            // as Player does while the button is up.
            ship.mbAltFireMode = laser;
            ship.DesiredDirection = input;
            if (laser) ship.DoLaser();
            ship.Update(Step);
        }

        [Fact]
        public void ShipMovesByInputAndStaysInsideThePlayfield()
        {
            PlayerShip ship = Spawn(eChosenShip.type1);
            Vector2 start = ship.Position;
            Frame(ship, new Vector2(1, 0));
            // A single frame of full right input moves the type1 ship exactly 7 units, with no
            // vertical drift.
            Assert.Equal(start.X + 7f, ship.Position.X, 3);
            Assert.Equal(start.Y, ship.Position.Y, 3);

            // 200 frames at 7 units is far more than the screen, so the ship ends pinned at the
            // bottom-right limits: ScreenWidth less the hitbox width and the vertical border, and
            // ScreenHeight less the hitbox width and 72.
            for (int i = 0; i < 200; i++) Frame(ship, new Vector2(1, 1));
            Assert.Equal((float)(Config.ScreenWidth - ship.Hitbox.Width - Config.VertBorderWidth), ship.Position.X);
            Assert.Equal((float)(Config.ScreenHeight - ship.Hitbox.Width - 72), ship.Position.Y);

            for (int i = 0; i < 200; i++) Frame(ship, new Vector2(-1, -1));
            // The top limit is the sprite's origin Y, while the left limit uses the hitbox width
            // plus the border.
            Assert.Equal((float)(ship.Hitbox.Width + Config.VertBorderWidth), ship.Position.X);
            Assert.Equal(ship.Sprite.Origin.Y, ship.Position.Y);
        }

        [Fact]
        public void HitCostsShieldThenLifeThroughTheDeathSequence()
        {
            PlayerShip ship = Spawn(eChosenShip.type1);
            ship.TakeDamage(5f);                       // spawn invincibility: no cost
            Assert.Equal(1f, ship.Health);
            // Runs frames until spawn invincibility runs out, up to 200 frames.
            for (int i = 0; i < 200 && ship.mInvincibilityTimer > 0; i++) Frame(ship, Vector2.Zero);

            ship.mrTempHealth = 30f;                   // extra health soaks a fixed 25 per hit
            Player.PlayerBombCount[0] = 2;
            // 30 - 25 leaves 5 of extra health, and the hit also empties both bombs and the
            // shield-bomb energy blocks while Health stays 1.
            ship.TakeDamage(1f);
            Assert.Equal(5f, ship.mrTempHealth);
            Assert.Equal(1f, ship.Health);
            Assert.Equal(0, Player.PlayerBombCount[0]);
            Assert.Equal(0, ScoreManager.mnShieldBombEnergyBlocks[0]);

            ship.TakeDamage(1f);                       // 20 passes through and kills
            Assert.True(ship.Health <= 0f);
            Frame(ship, Vector2.Zero);
            Assert.True(ship.mbDying && ship.mbDeathTriggered);
            // The death sequence gets up to 400 frames to put the ship to sleep.
            for (int i = 0; i < 400 && !ship.Asleep; i++) Frame(ship, Vector2.Zero);
            Assert.True(ship.Asleep);                  // exploded, sank, and removed after 2 s
            Assert.True(Player.PlayerHasDied[0]);
            // The dead ship's index is queued in PruneIndexes, and the queue is cleared so the
            // index does not carry into later tests.
            Assert.Contains(PlayerShip.PlayerShips.IndexOf(ship), PlayerShip.PruneIndexes);
            PlayerShip.PruneIndexes.Clear();
        }

        [Fact]
        public void LaserHeatRisesWhileHeldAndCoolsAQuarterSecondAfterRelease()
        {
            // The gundam frame has no beam for Grace, so DoLaser only runs the heat rule.
            PlayerShip ship = Spawn(eChosenShip.gundam);
            // Forty held frames give 40 heat, one point per frame.
            for (int i = 0; i < 40; i++) Frame(ship, Vector2.Zero, laser: true);
            Assert.Equal(40f, ship.mrLaserHeat);

            for (int i = 0; i < 10; i++) Frame(ship, Vector2.Zero);
            Assert.Equal(40f, ship.mrLaserHeat);       // still inside the 0.25 s hold
            for (int i = 0; i < 10; i++) Frame(ship, Vector2.Zero);
            // The 0.25 s hold lasts 15 frames, so frames 16 to 20 cool about five points: 40 - 5 =
            // 35, and the range allows for the boundary frame.
            Assert.InRange(ship.mrLaserHeat, 34f, 35f); // then one point per frame
            for (int i = 0; i < 60; i++) Frame(ship, Vector2.Zero);
            // Sixty more frames cover the remaining 35 or so points, and heat stops at 0.
            Assert.Equal(0f, ship.mrLaserHeat);

            // 150 held frames would reach 150 at one point per frame.
            for (int i = 0; i < 150; i++) Frame(ship, Vector2.Zero, laser: true);
            Assert.Equal(100f, ship.mrLaserHeat);      // capped
        }

        [Fact]
        public void WeaponBurstFiresItsBurstIntervalApartAndStops()
        {
            Game1.trueTimeStep = Step;
            Ship ship = new Ship(Config.nulltexture);
            int shots = 0;
            // FireAction only counts shots, so the test sees how many the burst fires without
            // creating bullets.
            ship.FireAction = (direction, position) => shots++;
            // Interval 0.05 s, 3 shots. StartFire fires the first at once. After 2 frames (0.033
            // s) there is still one shot, after 4 frames (0.067 s) the second has fired, and the
            // burst stops at three however long Timer keeps running.
            WeaponBurst weapon = new WeaponBurst(ship, 0.05f, 3);

            weapon.StartFire();
            Assert.Equal(1, shots);
            for (int i = 0; i < 2; i++) Timer.Update(Step);
            Assert.Equal(1, shots);
            for (int i = 0; i < 2; i++) Timer.Update(Step);
            Assert.Equal(2, shots);
            for (int i = 0; i < 60; i++) Timer.Update(Step);
            Assert.Equal(3, shots);
        }
    }
}
