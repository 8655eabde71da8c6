/*
 * Holds per-player scoring, rage, heat and rank state, mostly as two-element arrays indexed by
 * player slot 0 or 1, beside a few shared values such as the rank meter. ResetScores clears
 * run-wide values and then calls TrueReset, which first calls ResetTempScores; CashIn pays the
 * stage-end bonuses and then also calls ResetTempScores. In this class, score is added only
 * through GrantScore, which applies the multiplier and skips inactive players. RankDown lowers the
 * rank inputs, CheckRankUp rebuilds World.RANK from them, and Draw renders the end-of-stage tally.
 */
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    public static partial class ScoreManager
    {
        public static Vector2 mBossSeqAnim, mBossSeqAnim2;

        public static float mrSpeedBoost;
        public static int mnGameRank;
        public static int mnRankMeter;
        public static int mnMaxRankMeter;
        /// <summary>
        /// Each two-element array here and below is indexed by player slot, 0 or 1, which is also
        /// (int) of PlayerIndex.One and PlayerIndex.Two.
        /// </summary>
        public static int[] mnHyperLevel = new int[2];
        public static int[] mnKillStreakCounter = new int[2];
        public static int[] mnKillStreakLastPlayed = new int[2];
        public static int[] mKillStreakStages = new int[2];
        public static int[] mnShieldBombEnergyBlocks = new int[2];
        public static int[] mnMushiGemCounter = new int[2];
        public static bool[] mbMushiAltFire = new bool[2];
        public static bool[] mbLastMushiState = new bool[2];
        public static bool[] mbMaxMode = new bool[2];
        public static int mnComboChainAmount;
        public static bool mbShowScreen;
        public static Rectangle ScoreRect;

        public static int[] mnBossHits = new int[2];
        public static int[] mnBossHitMeter = new int[2];
        public static int[] mnBossHitTicker = new int[2];
        public static bool[] mbLostLife = new bool[2];
        public static int[] mbHyperActivated = new int[2];

        public static float[] mrGP_Meter = new float[2];
        public static float[] mHyperCollected = new float[2];
        public static float[] mrShieldEnergy = new float[2];
        public static float mrHeatMax;

        public static bool[] mbHeatAltMode = new bool[2];
        public static int[] mnKillChainAmount = new int[2];
        public static int[] mnKillChainReward = new int[2];
        public static int[] mnReceivedComboAwards = new int[2];
        public static int[] mnMultiplier = new int[2];
        public static int[] mnLastHeatChange = new int[2];
        public static int[] mnHeatMeter = new int[2];
        public static int[] mnHyperKills = new int[2];
        public static int[] mnStageCounter = new int[2];
        public static float[] mrHeatTimer = new float[2];
        public static int[] mnMaxChain = new int[2];
        public static int[] mnGrazeCounter = new int[2];
        /// <summary>
        /// Score is a long, so amount times multiplier in GrantScore is done in 64-bit arithmetic.
        /// </summary>
        public static long[] mnRealScore = new long[2];
        public static int[] mBonusCashCollected = new int[2];
        public static int[] mGoldBarCollected = new int[2];

        public static int[] mnStasisUsed = new int[2];

        public static float[] mrRageMeter = new float[2];
        public static float[] mrRageMax = new float[2];
        public static float[] mrRageBombThreshhold = new float[2];
        public static float[] mrRageHyperThreshhold = new float[2];

        public static int[] mnGemRank = new int[2];
        /// <summary>
        /// A single shared value rather than per player; ResetTempScores sets it back to 0.
        /// </summary>
        public static int mnCashAvailable = 0;
        public static int[] mnDamageDone = new int[2];
        public static float mrGPTIMER;

        public static Sprite[] mGemSprite = { new Sprite(Config.nulltexture), new Sprite(Config.nulltexture) };
        public static int[] mnSpriteIndexes = new int[2];

        public static bool mbBossSeqAnimTriggered;
        public static bool[] mbLastPowerupWasLaser = new bool[2];

        public static float[] GP_Timeout = new float[2];
        public static int mnMaxRankTicker = 0;
        public static int mnBossModeTicks = 0;

        // This holds back the queue that delays the game from moving to a Rank
        // A when the player is already playing at the max Rank
        public static bool mbRankWasMaxed = false;


        public static void ResetHyperAnim()
        {
            // Places the two animation positions 720 units above and below the origin at the
            // vertical border's x, and clears the triggered flag.
            mBossSeqAnim = new Vector2(Config.VertBorderWidth, -720);
            mBossSeqAnim2 = new Vector2(Config.VertBorderWidth, 720);
            mbBossSeqAnimTriggered = false;
        }

        public static void ResetScores()
        {
            for (int lnIDX = 0; lnIDX < mnRealScore.Length; lnIDX++)
            {
                mnRealScore[lnIDX] = 0;
                mbLastPowerupWasLaser[lnIDX] = true;
            }
            // In practise mode the hyper levels survive a score reset; otherwise both go back to
            // 0.
            if (!GameModeManager.mbGameIsInPractiseMode) { 
                mnHyperLevel[0] = 0;
                mnHyperLevel[1] = 0;
            }

            // Rage max returns to 100 for both slots, which puts AwardRage on its 3-point branch
            // rather than the 6-point one.
            mrRageMax[0] = 100;
            mrRageMax[1] = 100;

            CashBonusManager.HypersSpawned = 0;
            CashBonusManager.MaxHypers = 0;

            ResetHyperAnim();

            // TrueReset runs last and itself calls ResetTempScores, so one ResetScores call clears
            // the run-wide, per-player and per-stage values.
            TrueReset();
        }

        /// <summary>
        /// Adds to the player's score, times that player's multiplier (at least 1). Bosses grant
        /// to both slots, so a player who is not in the game gets nothing.
        /// </summary>
        public static void GrantScore(int lnIDX, long amount)
        {
            if (!Player.PlayerActive[lnIDX])
                return;
            int lnMultiplier = mnMultiplier[lnIDX];
            // A multiplier below 1, including the 0 a fresh array holds, counts as 1. Example:
            // amount 500 with multiplier 3 gives 1500; with multiplier 0 it gives 500.
            if (lnMultiplier < 1)
                lnMultiplier = 1;
            mnRealScore[lnIDX] += amount * lnMultiplier;
        }

        /// <summary>
        /// A combo kill adds one unit of hyper crystal power (0 to 500, see PlayerShip.ChronoBlast)
        /// and counts as a hyper kill.
        /// </summary>
        public static void AwardHyper(PlayerIndex lPlayer)
        {
            int lnIDX = (int)lPlayer;
            mnHyperKills[lnIDX]++;
            mHyperCollected[lnIDX] += 1;
            // The collected amount is clamped at 500, so further combo kills still count as hyper
            // kills but add no power.
            if (mHyperCollected[lnIDX] > 500f)
                mHyperCollected[lnIDX] = 500f;
        }

        /// <summary>
        /// End-of-stage tally: score and chain of each active player, above the STAGE COMPLETE
        /// banner. In co-op player 1 stands left of centre and player 2 right, as the level's
        /// Counter and Survive columns below do. It opens its own batch.
        /// </summary>
        public static void Draw(SpriteBatch lBatch)
        {
            // Begin is called here, so the caller must not already have lBatch open; SpriteBatch
            // throws when Begin is called twice.
            lBatch.Begin(SpriteSortMode.Deferred, BlendState.AlphaBlend);
            bool lbCoop = Player.PlayerActive[0] && Player.PlayerActive[1];
            float lrY = 185;
            for (int lnIDX = 0; lnIDX < mnRealScore.Length; lnIDX++)
            {
                if (!Player.PlayerActive[lnIDX])
                    continue;
                // ScreenWidth / 2 is integer division. When only one player is active that player
                // is centred; in co-op slot 0 sits 130 left of centre and slot 1 sits 130 right.
                // Rows fall at y 185, 220 and 255.
                float lrX = Config.ScreenWidth / 2 + (lbCoop ? (lnIDX == 0 ? -130 : 130) : 0);
                DrawStringWithShadow(new Vector2(lrX, lrY), "PLAYER " + (lnIDX + 1), Color.White, 1f, lBatch);
                DrawStringWithShadow(new Vector2(lrX, lrY + 35), "SCORE " + mnRealScore[lnIDX], Color.White, 1f, lBatch);
                DrawStringWithShadow(new Vector2(lrX, lrY + 70), "CHAIN " + mnKillChainAmount[lnIDX], Color.White, 1f, lBatch);
            }
            lBatch.End();
        }

        public static void GrantGPBonus(int lnIDX, float amount)
        {

        }

        public static void MushiGemIncrease(int lnIDX, int amount)
        {
            if (Player.Players[lnIDX].Ship != null)
            {
                // Score and combo energy are granted only while the ship's rage timer runs or a
                // boss is active. The amount picks the base score (5 gives 1200, 6 gives 2000, 8
                // gives 4000), which is multiplied by the rage level in use; any other amount
                // grants no score.
                if (Player.Players[lnIDX].Ship.mrRageTimer > 0 || Game1.LevelBoss.mbBossActive == true)
                {
                    Player.Players[lnIDX].Ship.ComboEnergyGrantPercent(0.1f);
                    if (amount == 5)
                        GrantScore(lnIDX, 1200 * Player.Players[lnIDX].Ship.RAGE_LEVEL_IN_USE);
                    else if (amount == 6)
                        GrantScore(lnIDX, 2000 * Player.Players[lnIDX].Ship.RAGE_LEVEL_IN_USE);
                    else if (amount == 8)
                        GrantScore(lnIDX, 4000 * Player.Players[lnIDX].Ship.RAGE_LEVEL_IN_USE);
                }

                //Instead of granting chain amounts, I want to toss it onto the stage counter total.
                mnStageCounter[lnIDX] += amount;
                // The stage counter stops at 9999 and the excess spills into the kill chain.
                // Example: a counter of 9997 plus 5 is 10002, so the chain gains 3 and the counter
                // is set to 9999.
                if (mnStageCounter[lnIDX] > 9999)
                {
                    int overflow = mnStageCounter[lnIDX] - 9999;
                    if (overflow < 1) { overflow = 1; }
                    mnKillChainAmount[lnIDX] += overflow;
                    mnStageCounter[lnIDX] = 9999;
                }
            }
        }

        public static void AwardRage(int lnIDX, float amount)
        {
            if (Player.Players[lnIDX].Ship == null)
                return;

            // In boss attack mode a ship that has used its death-mode hyper gains no rage.
            if (GameModeManager.mbBossAttack && Player.Players[lnIDX].Ship.mbDeathModeHyperUsed)
                return;
            int expectedDivisor = 100;
            float newAmount = 0;
            // The cap starts at 6 when rage max is below 50, otherwise at 3.
            if (mrRageMax[lnIDX] < 50)
            {
                newAmount = 6f;
            }
            else
            {
                newAmount = 3f;
            }
            //Taking a different approach, since the chain variant was able to cripple
            //the rage bar when other conditions were not true.
            if (Player.Players[lnIDX].Ship != null)
            {
                if (newAmount < 0.1f)
                {
                    newAmount = 0.1f;
                }
                // While the ship's rage timer runs or a boss is active, the cap drops to 0.1.
                if (Player.Players[lnIDX].Ship.mrRageTimer > 0 || Game1.LevelBoss.mbBossActive == true)
                {
                    newAmount = 0.1f;
                }
                // The cap is also limited to the kill chain divided by 100, so a chain of 0 allows
                // no gain. The 9999 stage counter bonus then adds 0.5, and the result is capped at
                // 2. Example: rage max 100 gives 3, a chain of 150 lowers it to 1.5, a full
                // counter raises it to 2.0, and a requested 5 is cut to 2.
                if (newAmount > (float)(mnKillChainAmount[lnIDX]) / (float)expectedDivisor)
                {
                    newAmount = (float)(mnKillChainAmount[lnIDX]) / (float)expectedDivisor;
                }
                
                if (mnStageCounter[lnIDX] >= 9999)
                {
                    newAmount = newAmount + 0.5f;
                }
                if (newAmount > 2f)
                {
                    newAmount = 2;
                }
                if (amount > newAmount)
                {
                    amount = newAmount;
                }
            }
            if (amount > newAmount)
            {
                amount = newAmount;
            }

            // Only the upper side is clamped, so a negative amount reduces the meter unchanged.
            mrRageMeter[lnIDX] += amount;
        }

        public static void GemRankUp(int lnIDX, int amount)
        {
            // Only the given player's rank is raised, but both slots are then capped at 5. No
            // lower bound is applied here.
            mnGemRank[lnIDX] += amount;

            if (mnGemRank[0] > 5)
                mnGemRank[0] = 5;
            if (mnGemRank[1] > 5)
                mnGemRank[1] = 5;
        }

        public static void RankDown()
        {
            // The death count is only floored at 0 here, never decremented.
            if (GameModeManager.mnRANK_DEATH_COUNT < 0)
            {
                GameModeManager.mnRANK_DEATH_COUNT = 0;
            }
            GameModeManager.mnHYPER_RANK_BOOST -= 1;
            GameModeManager.mnNoMisses -= 1;

            if (GameModeManager.mnHYPER_RANK_BOOST < 0)
                GameModeManager.mnHYPER_RANK_BOOST = 0;

            if (GameModeManager.mnNoMisses < 0)
                GameModeManager.mnNoMisses = 0;

            // Each call removes 2000 from the meter. When that takes it to 0 or below, the meter
            // is set to 0 and both gem ranks drop by one, floored at 0. Example: a meter of 1500
            // goes to -500, then 0, and the gems drop.
            mnRankMeter -= 2000;


            if (mnRankMeter <= 0)
            {
                mnRankMeter = 0;
                mnGemRank[0] -= 1;
                mnGemRank[1] -= 1;

            if (mnGemRank[0] < 0)
                mnGemRank[0] = 0;

            if (mnGemRank[1] < 0)
                mnGemRank[1] = 0;
            }

            mrSpeedBoost = 0;
        }

        /// <summary>
        /// World.RANK counts each 40000 of the rank meter, as the HUD's rank meter adds it up with
        /// 40000 for each no-miss stage, each hyper rank boost, levels 3 to 5 (1 to 3) and the
        /// pilots' difficulty (the last ship's: easy 0, normal and hard 1, expert 7). Practise
        /// adds its Rank Boost; the rank stops at World.MAXRANK.
        /// </summary>
        public static void CheckRankUp()
        {
            // Example: a meter of 85000 gives 2, one no-miss stage makes 3, and a
            // normal-difficulty last ship makes 4, before the practise bonus and the MAXRANK cap.
            int lnRank = mnRankMeter / 40000 + GameModeManager.mnNoMisses + GameModeManager.mnHYPER_RANK_BOOST;
            if (Config.CurrentLevel >= (int)eLevels.LEVEL_3)
                lnRank += Config.CurrentLevel - (int)eLevels.LEVEL_2;
            int lnDifficulty = 0;
            foreach (Player lPlayer in Player.Players)
            {
                if (lPlayer.Ship != null)
                    lnDifficulty = lPlayer.Ship.mPlayStyle == ePlayDifficulty.expert ? 7 : (lPlayer.Ship.mPlayStyle == ePlayDifficulty.easy ? 0 : 1);
            }
            lnRank += lnDifficulty;
            if (GameModeManager.mbGameIsInPractiseMode)
                lnRank += Config.PRACTISE_RANK;
            World.RANK = System.Math.Min(lnRank, World.MAXRANK);
        }

        private static void CapMushiCounter(int lnPLR)
        {
            // Every 1500 gem counter points turn into one gem rank, and the counter restarts at 0.
            if (mnMushiGemCounter[lnPLR] >= 1500)
            {
                mnGemRank[lnPLR]++;
                mnMushiGemCounter[lnPLR] = 0;
            }
            if (mnMushiGemCounter[lnPLR] > 99999)
            {
                mnMushiGemCounter[lnPLR] = 99999;
            }
        }

        public static void IncreaseHeat(PlayerIndex lPlayer)
        {
            int loc_idx = (int)lPlayer;
            // The threshold is the previous switch point plus the current combo chain amount. It
            // is computed before the ship check, but it is used only when a ship exists.
            int lModifiedHeat = mnLastHeatChange[loc_idx] + mnComboChainAmount;

            if (Player.Players[loc_idx].Ship == null)
                return;

            mnHeatMeter[loc_idx] += 1;
            // Each heat gain refills the heat timer to mrHeatMax.
            mrHeatTimer[loc_idx] = mrHeatMax;

            // Reaching the threshold toggles alt mode and makes the threshold the new base.
            // Example: base 0 and combo 10 toggle on the 10th call; the next toggle needs a meter
            // of 20. With base 0 and combo 0 the first call toggles.
            if (mnHeatMeter[loc_idx] >= (lModifiedHeat))
            {
                mnLastHeatChange[loc_idx] = lModifiedHeat;
                mbHeatAltMode[loc_idx] = !mbHeatAltMode[loc_idx];
            }
        }

        public static void TrueReset()
        {
            // The per-stage counters are cleared first; the loop below then resets the run-level
            // values.
            ResetTempScores();
            // The loop runs over Player.Players, so that array must not be longer than these
            // two-element arrays.
            for (int lnIDX = 0; lnIDX < Player.Players.Length; lnIDX++)
            {
                mnKillChainAmount[lnIDX] = 0;
                mHyperCollected[lnIDX] = 0;
                // Shield bomb energy starts at the player's bomb count rather than at 0.
                mnShieldBombEnergyBlocks[lnIDX] = Player.PlayerBombCount[lnIDX];

                mnMushiGemCounter[lnIDX] = 0;
                mbMaxMode[lnIDX] = false;
                
                mrRageMeter[lnIDX] = 0;

                mrShieldEnergy[lnIDX] = 100;

                mnGemRank[lnIDX] = 0;
                mnSpriteIndexes[lnIDX] = 0;
                // The gem sprite goes back to the first gem sheet only once AudioManager reports
                // that audio is loaded.
                if (AudioManager.mbAudio_is_loaded == true)
                    mGemSprite[lnIDX].SetSpriteSheet(Config.Gems[mnSpriteIndexes[lnIDX]]);
                mrGP_Meter[lnIDX] = 0;
            }

            mrSpeedBoost = 0;
            mnRankMeter = 0;
            World.RANK = 0;
        }

        public static void ResetTempScores()
        {
            mnBossModeTicks = 0;
            for (int lnIDX = 0; lnIDX < mHyperCollected.Length; lnIDX++)
            {
                // Only in boss attack mode do the per-stage resets also clear rage and hyper
                // level.
                if (GameModeManager.mbBossAttack)
                {
                    mrRageMeter[lnIDX] = 0;
                    mnHyperLevel[lnIDX] = 0;
                }

                mnKillStreakLastPlayed[lnIDX] = 0;
                mnKillStreakCounter[lnIDX] = 0;
                mHyperCollected[lnIDX] = 0;
                mBonusCashCollected[lnIDX] = 0;
                mGoldBarCollected[lnIDX] = 0;
                mnDamageDone[lnIDX] = 0;
                mnLastHeatChange[lnIDX] = 0;
                mnHeatMeter[lnIDX] = 0;
                mrHeatTimer[lnIDX] = 0;
                mbHeatAltMode[lnIDX] = false;
                mnGrazeCounter[lnIDX] = 0;
                mnHyperKills[lnIDX] = 0;
                mnReceivedComboAwards[lnIDX] = 0;
                mnBossHits[lnIDX] = 0;
                mbLostLife[lnIDX] = false;
                mbHyperActivated[lnIDX] = 0;
                // The kill chain amount is not cleared here; it carries across stages until
                // TrueReset.
                mnMaxChain[lnIDX] = 0;
            }

            mnCashAvailable = 0;

            mbShowScreen = false;
        }

        public static void CashIn()
        {
            for (int lnIDX = 0; lnIDX < mnKillChainAmount.Length; lnIDX++)
            {
                if (mnKillChainAmount[lnIDX] > 0 && Player.PlayerActive[lnIDX] == true)
                {
                    // Each chain link is worth 500 before the multiplier, so a chain of 40 grants
                    // 20000.
                    GrantScore(lnIDX, (mnKillChainAmount[lnIDX] * 500));
                }
            }
            for (int lnIDX = 0; lnIDX < mbLostLife.Length; lnIDX++)
            {
                // A player who lost no life this stage gets 10,000,000 times the current level.
                // The shared no-miss count rises once for each such player, so two clean players
                // in co-op add 2 to the rank.
                if (Player.PlayerActive[lnIDX] == true && mbLostLife[lnIDX] == false)
                {
                    GrantScore(lnIDX, 10000000 * Config.CurrentLevel);
                    GameModeManager.mnNoMisses += 1;
                }
            }
            // The reset must come after the checks above, because it clears mbLostLife.
            ResetTempScores();
        }

        public static string GetPercentageString(double ratio)
        {
            // The "0.0%" format multiplies by 100 and keeps one decimal, so 0.456 becomes 45.6
            // with the culture's percent sign.
            return ratio.ToString("0.0%");
        }

        public static void DrawStringWithShadow(Vector2 lPos, string lString, Color lCol, float lrScale, SpriteBatch lSpriteBatch)
        {
            SpriteFont loc_font = Game1.font;
            // Both draws use half the measured size as the origin, so lPos is the text centre.
            Vector2 FontOrigin = loc_font.MeasureString(lString) / 2.0f;
            // The shadow is drawn first in black at half the colour's alpha, offset by 4 times the
            // scale on both axes, for example (4, 4) at scale 1. Both draws share layer depth 0.5,
            // so a Deferred batch keeps the shadow under the text.
            lSpriteBatch.DrawString(loc_font, lString, lPos + new Vector2(lrScale*4),
                new Color(0, 0, 0, lCol.A / 2), 0, FontOrigin, lrScale, SpriteEffects.None, 0.5f);
            lSpriteBatch.DrawString(loc_font, lString, lPos + new Vector2(0),
                lCol, 0, FontOrigin, lrScale, SpriteEffects.None, 0.5f);
        }
    }
}
