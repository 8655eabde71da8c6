/*
 * Spawn points placed on the scrolling map. Each SpawnBlock drifts along Direction at
 * World.mScrollSpeed until its Y reaches Origin.Y, then fires once. HandleSpawning moves it to an
 * entry point on the screen edge chosen by mSpawnSide and sets its heading. ProcessEntityType then
 * turns the tile index into a bonus, a train or an enemy with scaled health. Every block adds
 * itself to the static SpawnBlocks list when built, and UpdateAllTiles updates it from there; a
 * block that has spawned stays in the list but does nothing more.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
namespace Chronoblast
{
    public partial class SpawnBlock
    {
        public Vector2 Position;
        public Vector2 Origin;
        public Vector2 Direction;

        public int mBaseHealth;
        /// <summary>
        /// Every block constructed is added here; nothing in this class removes one.
        /// </summary>
        public static List<SpawnBlock> SpawnBlocks = new List<SpawnBlock>();
        /// <summary>
        /// Health multiplier for the spawned enemy; ProcessEntityType counts values below 1 as 1.
        /// </summary>
        public int mnHealthMultiplier;
        /// <summary>
        /// Edge code read by HandleSpawning: 12 is bottom, 13 left, 14 right, and anything else
        /// top.
        /// </summary>
        public int mSpawnSide;
        public float Speed;
        public bool HasSpawned;
        public bool dead;
        public int mYRow;
        public int tileIndex;
        public int tileWidth;
        public int tileHeight;
        public int mnMultiplyHealth;
        /// <summary>
        /// 2, 4 or 8 for speed modifiers 1, 2 or 3; 0 for any other modifier.
        /// </summary>
        public float mrModdedSpeed;
        public Rectangle Hitbox;
        public eEnemyBehaviour mIntendedBehaviour;
        public eSpawnSide mEnemySpawnSide;
        public bool mbBehaveOverride;
        /// <summary>
        /// The block starts moving straight down at World.mScrollSpeed. Origin is half the 64 by 60
        /// tile, (32, 30), and Update uses its Y as the spawn line.
        /// </summary>
        public SpawnBlock(int posX, int posY, int SpawnSide, int yRow, eEnemyBehaviour lBehaviour, int lEntityIndex, int lModHealth, int lModSpeed)
        {
            tileWidth = 64;
            tileHeight = 60;
            Origin = new Vector2((tileWidth / 2), (tileHeight / 2));
            Position = new Vector2(posX, posY);
            mnMultiplyHealth = lModHealth;
            Speed = World.mScrollSpeed;
            Direction = new Vector2(0, 1);
            Hitbox = new Microsoft.Xna.Framework.Rectangle();
            mSpawnSide = SpawnSide;
            mYRow = yRow;
            mIntendedBehaviour = lBehaviour;
            tileIndex = lEntityIndex;
            mnHealthMultiplier = lModHealth;
            if (lModSpeed == 1)
            {
                mrModdedSpeed = 2f;
            }
            else if (lModSpeed == 2)
            {
                mrModdedSpeed = 4f;
            }
            else if (lModSpeed == 3)
            {
                mrModdedSpeed = 8f;
            }
            SpawnBlock.SpawnBlocks.Add(this);
        }
        public void Move(Vector2 amount)
        {
            Position += amount;
        }
        /// <summary>
        /// The spawn check comes before the pause test, so a block already past the line still
        /// spawns while World.mbPauseForBattleship holds the scroll.
        /// </summary>
        public virtual void Update(float lrStep)
        {
            if (HasSpawned)
            {
                return;
            }
            // Fires once the block reaches Y = 30. HandleSpawning then replaces the block's
            // position with the spawn point.
            if (Position.Y >= Origin.Y && !HasSpawned)
            {
                Position.Y = Position.Y + Config.ScreenHeight / 2;
                HandleSpawning();
            }
            
            if (World.mbPauseForBattleship)
            {
                return;
            }
            Speed = World.mScrollSpeed;
            // Speed is per 1/60 of a second: at lrStep = 1/60 the block moves Speed pixels, and at
            // 1/30 it moves twice that.
            Move((Direction * Speed) * (lrStep * 60f));
            
        }
        /// <summary>
        /// Walks from the end, so a block added to SpawnBlocks during an update is not visited in
        /// this pass.
        /// </summary>
        public static void UpdateAllTiles(float lrStep)
        {
            for (int i = SpawnBlock.SpawnBlocks.Count - 1; i >= 0; i--)
            {
                SpawnBlock.SpawnBlocks[i].Update(lrStep);
            }
        }
        /// <summary>
        /// A dropin behaviour always spawns from the top. Bottom spawns start 100 pixels below the
        /// screen, heading up. Left and right spawns start 200 pixels outside the vertical borders
        /// at row mYRow, heading inward. Everything else starts at Y = -320, heading down. Top and
        /// bottom spawns keep the block's X.
        /// </summary>
        public void HandleSpawning()
        {
            int lPosY = (int)Position.Y;
            int lPosX = (int)Position.X;
            HasSpawned = true;
            if (mIntendedBehaviour == eEnemyBehaviour.dropin)
            {
                mSpawnSide = 11;
            }
            if (mSpawnSide == 12)
            {
                lPosY = Config.ScreenHeight + 100;
                Direction = new Vector2(0, -1);
                mEnemySpawnSide = eSpawnSide.bottom;
            }
            else if (mSpawnSide == 13)
            {
                if (mYRow <= -1)
                {
                    mYRow = 200;
                }
                // Example: with VertBorderWidth 100, the left spawn is at X = -100 and the right
                // spawn at ScreenWidth + 100.
                lPosX = (int)(-200f + Config.VertBorderWidth);
                Direction = new Vector2(1, 0);
                lPosY = mYRow;
                mEnemySpawnSide = eSpawnSide.left;
            }
            else if (mSpawnSide == 14)
            {
                if (mYRow <= -1)
                {
                    mYRow = 200;
                }
                lPosX = (int)(Config.ScreenWidth - Config.VertBorderWidth + 200f);
                Direction = new Vector2(-1, 0);
                lPosY = mYRow;
                mEnemySpawnSide = eSpawnSide.right;
            }
            else
            {
                // Unlike the side branches, a row of 0 is replaced here too; the top spawn's Y is
                // -320 whatever the row.
                if (mYRow <= 0)
                {
                    mYRow = 200;
                }
                mEnemySpawnSide = eSpawnSide.top;
                lPosY = -320;
                Direction = new Vector2(0, 1);
            }
            Position.X = lPosX;
            Position.Y = lPosY;
            ProcessEntityType(tileIndex);
        }
            /// <summary>
        /// Spawns the tile's enemy or bonus at the spawn point, heading along Direction, with the
        /// modifier's speed and mBaseHealth scaled by mnHealthMultiplier. Gunships, trains and
        /// ground pieces keep their own behaviour (mbBehaveOverride).
        /// </summary>
        public void ProcessEntityType(int lnTileIndex)
        {
            SpriteSheet lSheet = null;
            SpriteSheet lTurret = null;
            bool lbOrganic = false;
            bool lbGround = false;
            eHitBoxName lHitbox = eHitBoxName.Enemy64;
            eEnemyBehaviour lBehaviour = mIntendedBehaviour;
            mbBehaveOverride = false;
            // Multipliers of 0 or below count as 1: a tank with multiplier 3 gets 8 * 3 = 24
            // health, and with 0 it gets 8.
            int lnMultiplier = mnHealthMultiplier < 1 ? 1 : mnHealthMultiplier;
            switch ((MappyTileType)lnTileIndex)
            {
                // Bonus tiles hand off to CashBonusManager and return, so no enemy object is made
                // and mBaseHealth is not changed.
                case MappyTileType.entBonusPowerUp:
                    CashBonusManager.SpawnBonus(true, eBonusType.powerup, Position, false);
                    return;
                case MappyTileType.entBonusStasis:
                    CashBonusManager.SpawnBonus(true, eBonusType.stasis, Position, false);
                    return;
                case MappyTileType.entBonusPhoenix:
                    CashBonusManager.SpawnBonus(true, eBonusType.phoenix, Position, false);
                    return;
                case MappyTileType.entGoldBar:
                    CashBonusManager.SpawnBonus(true, eBonusType.goldbar, Position, false);
                    return;
                case MappyTileType.entEnemyScrapTrain:
                    mBaseHealth = 20;
                    // Trains are built by SpawnTrain and return before the shared enemy setup;
                    // both health arguments get 20 times the multiplier.
                    EnemyObjManager.SpawnTrain(true, 4, Config.EnemyGunTrain, Config.EnemyGunTrain, null, Position, Direction, mBaseHealth * lnMultiplier, mBaseHealth * lnMultiplier, mrModdedSpeed, eEnemyBehaviour.trainMaster, false, eHitBoxName.Enemy64);
                    return;
                case MappyTileType.entEnemyMini:
                case MappyTileType.entEnemyDarkMini:
                    lSheet = Config.EnemyPOPCORNCOLLECTION;
                    lHitbox = eHitBoxName.Enemy32;
                    mBaseHealth = 1;
                    break;
                case MappyTileType.entEnemyTank:
                case MappyTileType.entMechaTank:
                    lSheet = Config.EnemyMechaTank;
                    lTurret = Config.EnemyMechaTankTurret;
                    lbGround = true;
                    mBaseHealth = 8;
                    break;
                case MappyTileType.entMechaTankDark:
                    lSheet = Config.EnemyDarkMechaTank;
                    lTurret = Config.EnemyMechaTankTurret;
                    lbGround = true;
                    mBaseHealth = 8;
                    break;
                case MappyTileType.entEnemyGunship:
                    lSheet = Config.EnemyBigInterceptor;
                    lBehaviour = eEnemyBehaviour.gunship;
                    mbBehaveOverride = true;
                    lHitbox = eHitBoxName.Enemy128;
                    mBaseHealth = 150;
                    break;
                case MappyTileType.entEnemyGunshipNonPersist:
                    lSheet = Config.EnemyBigInterceptor;
                    lBehaviour = eEnemyBehaviour.gunshipnonpersist;
                    mbBehaveOverride = true;
                    lHitbox = eHitBoxName.Enemy128;
                    mBaseHealth = 150;
                    break;
                case MappyTileType.entFighterDARK:
                    lSheet = Config.EnemyFIGHTER_DARK;
                    lHitbox = eHitBoxName.Enemy32;
                    mBaseHealth = 3;
                    break;
                case MappyTileType.entFIGHTERLIGHT:
                    lSheet = Config.EnemyFIGHTER_LIGHT;
                    lHitbox = eHitBoxName.Enemy32;
                    mBaseHealth = 3;
                    break;
                case MappyTileType.entBugMantis:
                case MappyTileType.entBugMoth:
                case MappyTileType.entBugBeetle:
                    // The bugs have no sheet of their own.
                    lSheet = Config.EnemyBumbleBike;
                    lbOrganic = true;
                    lHitbox = eHitBoxName.Enemy32;
                    mBaseHealth = 3;
                    break;
                case MappyTileType.entBumbleBike:
                    lSheet = Config.EnemyBumbleBike;
                    lHitbox = eHitBoxName.Enemy32;
                    mBaseHealth = 3;
                    break;
                case MappyTileType.entBulletBreaker:
                    lSheet = Config.BulletBreaker;
                    mBaseHealth = 20;
                    break;
                case MappyTileType.entSubmarine:
                    lSheet = Config.EnemySubmarine;
                    mBaseHealth = 20;
                    break;
                case MappyTileType.entWaterMiniDARK:
                    lSheet = Config.EnemyWaterMini;
                    lHitbox = eHitBoxName.Enemy32;
                    mBaseHealth = 3;
                    break;
                case MappyTileType.entBigCannonLeft:
                case MappyTileType.entBigCannonRight:
                case MappyTileType.entDarkCannonLeft:
                case MappyTileType.entDarkCannonRight:
                    lSheet = Config.EnemyBigAssCannon;
                    lBehaviour = eEnemyBehaviour.simplescroll;
                    mbBehaveOverride = true;
                    lbGround = true;
                    mBaseHealth = 80;
                    break;
                case MappyTileType.entEnemyTankGarage:
                    // The garage sheet depends on which half of the screen it sits in: left of
                    // centre uses TankSpawnerBG, otherwise TankSpawnerBG_RIGHT.
                    lSheet = Position.X < Config.ScreenWidth / 2 ? Config.TankSpawnerBG : Config.TankSpawnerBG_RIGHT;
                    lBehaviour = eEnemyBehaviour.simplescroll;
                    mbBehaveOverride = true;
                    lbGround = true;
                    lHitbox = eHitBoxName.Enemy128;
                    mBaseHealth = 200;
                    break;
                case MappyTileType.Building_Factory:
                    lSheet = Config.BuildingOne;
                    lBehaviour = eEnemyBehaviour.simplescroll;
                    mbBehaveOverride = true;
                    lbGround = true;
                    lHitbox = eHitBoxName.Enemy128;
                    mBaseHealth = 300;
                    break;
                case MappyTileType.entBattleship:
                    lSheet = Config.EnemyBattleship;
                    lBehaviour = eEnemyBehaviour.simplescroll;
                    mbBehaveOverride = true;
                    lbGround = true;
                    lHitbox = eHitBoxName.Enemy128;
                    mBaseHealth = 2000;
                    break;
                // Any other tile index spawns nothing.
                default:
                    return;
            }

            // Ground pieces roll with the scenery, so they add little speed of their own.
            float lrSpeed = lbGround ? 0f : mrModdedSpeed;
            // Mecha tanks, light or dark, are ground pieces that still move at speed 1.
            if (lSheet == Config.EnemyMechaTank || lSheet == Config.EnemyDarkMechaTank)
            {
                lrSpeed = 1f;
            }
            // Position and Direction are the spawn point and heading that HandleSpawning chose.
            EnemyObj lEnemy = EnemyObjManager.DoNewEnemy(true, lSheet, lTurret, lBehaviour, Position, mBaseHealth * lnMultiplier, lrSpeed, lbOrganic, Direction, lHitbox);
            lEnemy.mSpawnSide = mEnemySpawnSide;
            lEnemy.mbGroundBased = lbGround;
            // Only the BulletBreaker sheet sets this flag.
            lEnemy.mbBulletBreaker = (lSheet == Config.BulletBreaker);
            // Flags the shared setup does not cover are set per tile after creation. The
            // battleship calls SpawnBattleShip only after its flag is set. Right-hand cannons
            // leave mbCannonLeft as the new enemy has it.
            switch ((MappyTileType)lnTileIndex)
            {
                case MappyTileType.entBigCannonLeft:
                case MappyTileType.entDarkCannonLeft:
                    lEnemy.mbCannonLeft = true;
                    break;
                case MappyTileType.entEnemyTankGarage:
                    lEnemy.mbIsBuilding = true;
                    lEnemy.mbSpawnTanks = true;
                    break;
                case MappyTileType.Building_Factory:
                    lEnemy.mbIsBuilding = true;
                    break;
                case MappyTileType.entBattleship:
                    lEnemy.mbIsBattleship = true;
                    lEnemy.SpawnBattleShip();
                    break;
            }
        }
}
}
