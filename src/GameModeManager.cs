/*
 * Holds global game-mode settings as static fields and, through InitPlayingConditions, resets
 * lives, bombs, credits, continues, extends and counters at the start of play. The mode,
 * boss-attack, score-attack, co-op and practice flags must be set before InitPlayingConditions
 * runs, since it reads them to choose the starting values. ClearPlayingField empties the front-gun
 * registry.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Storage;

namespace Chronoblast
{
    public static class GameModeManager
    {
        //GAME SETTINGS
        public static bool mbGameIsInPractiseMode = false;
        public static bool mbPractiseModeBossRun = false;
        public static bool mbHibachiPractiseHack = false;


        public static bool mbPracticeMode = false;
        /// <summary>
        /// Starts true; while it stays true, an arcade game gets no continues, one life and three
        /// bombs, unless practice mode overrides them.
        /// </summary>
        public static bool mbBossAttack = true;
        public static bool mbCoopMode = false;
        public static eGameModes mGameMode;
        public static bool mbContinuesAllowed = true;
        public static int mnCONTINUES = 5;
        public static eSkillSetting mSkillSetting;
        /// <summary>
        /// Per-player extend arrays sized for two players, while the trial branch writes at least
        /// four life entries.
        /// </summary>
        public static int[] mnEXTENDS_OBTAINED = new int[2];
        public static int[] mnEXTEND = new int[2];
        public static bool[] mbEXTEND_OBTAINED = new bool[2];
        public static int mnDEATHCOUNT = 0;
        public static int mnNoMisses = 0;
        public static int mnRANK_DEATH_COUNT = 0;
        public static int mnHYPER_RANK_BOOST = 0;
        public static ePlayDifficulty mDifficulty = ePlayDifficulty.easy;
        public static bool mbSecondLoop = false;

        /// <summary>
        /// Lives and bombs given to each active player in an arcade game when
        /// mbGameIsInPractiseMode is set.
        /// </summary>
        public static int mnPRACTISE_LIVES = 0;
        public static int mnPRACTISE_BOMBS = 0;
        public static bool mbAutoBomb = false;
        public static bool mbTrueLastBossTriggered = false;
        public static bool mbScoreAttack = false;


        public static eSkillSetting GetSkill()
        {
            return mSkillSetting;
        }
        public static void SetSkill(eSkillSetting lSkill)
        {
            mSkillSetting = lSkill;
        }
        public static eGameModes GetGameMode()
        {
            return mGameMode;
        }

        public static void SetGameMode(eGameModes lMode)
        {
            mGameMode = lMode;
        }

        /// <summary>
        /// Only empties the static Frontgun registry; nothing here removes the guns from their
        /// ships.
        /// </summary>
        public static void ClearPlayingField()
        {

            Frontgun.ActiveFrontGuns.Clear();

        }



        public static void InitPlayingConditions()
        {

            // Trial play gives four lives to each of four player slots, active or not, and changes
            // nothing else apart from the final score reset.
            if (GameModeManager.mGameMode == eGameModes.trial)
            {
                Frontgun.ActiveFrontGuns.Clear();


                Player.PlayerLives[0] = 4;
                Player.PlayerLives[1] = 4;
                Player.PlayerLives[2] = 4;
                Player.PlayerLives[3] = 4;
            }



            if (GameModeManager.mGameMode == eGameModes.arcade)
            {
                //Set number of credits
                Player.PlayerCredits = 5;




                // Any of these special modes turns continues off; normal arcade play allows 2.
                if ((GameModeManager.mbScoreAttack) || (GameModeManager.mbBossAttack) || (GameModeManager.mbGameIsInPractiseMode == true))
                {
                    GameModeManager
                    .mnCONTINUES = 0;
                    GameModeManager.mbContinuesAllowed = false;
                }
                else
                {
                    GameModeManager
                    .mnCONTINUES = 2;
                    GameModeManager.mbContinuesAllowed = true;
                }
                ScoreManager.ResetScores();

                ClearPlayingField();

                for (int lnIndex = 0; lnIndex < Player.PlayerActive.Length; lnIndex++)
                {

                    int lnInitialBombs = 0;

                    if (Player.PlayerActive[lnIndex] == true)
                    {
                        // Every listed pilot starts with 3 bombs and any other pilot value with 0;
                        // co-op then takes one away, giving 2 for listed pilots.
                        switch (Player.Players[lnIndex].Inventory.mPilotClass)
                        {
                            case ePilotClass.Grace:
                                lnInitialBombs = lnInitialBombs + 3;
                                break;
                            case ePilotClass.Sacha:
                                lnInitialBombs = lnInitialBombs + 3;
                                break;
                            case ePilotClass.Valeria:
                                lnInitialBombs = lnInitialBombs + 3;
                                break;
                            case ePilotClass.Akane:
                                lnInitialBombs = lnInitialBombs + 3;
                                break;
                        }
                        if (GameModeManager.mbCoopMode)
                        {
                            lnInitialBombs = lnInitialBombs - 1;
                        }


                        // Later assignments override earlier ones: base 3 lives and capacity 6,
                        // co-op 2 lives, boss attack 1 life with 3 of 3 bombs, and practice last.
                        // Practice values therefore win over boss attack.
                        Player.PlayerBombCapacity[lnIndex] = 6;
                        Player.PlayerBombCount[lnIndex] = lnInitialBombs;

                        

                        Player.PlayerLives[lnIndex] = 3;
                        // Reset inside the loop, so it only happens when at least one player is
                        // active.
                        GameModeManager.mnHYPER_RANK_BOOST = 0;


                        if (GameModeManager.mbCoopMode)
                        {
                            Player.PlayerLives[lnIndex] = 2;
                        }

                        if (GameModeManager.mbBossAttack)
                        {
                            Player.PlayerLives[lnIndex] = 1;
                            Player.PlayerBombCapacity[lnIndex] = 3;
                            Player.PlayerBombCount[lnIndex] = 3;
                        }

                        if (GameModeManager.mbGameIsInPractiseMode == true)
                        {
                            Player.PlayerBombCapacity[lnIndex] = 6;
                            Player.PlayerBombCount[lnIndex] = GameModeManager
                            .mnPRACTISE_BOMBS;
                            Player.PlayerLives[lnIndex] = GameModeManager
                            .mnPRACTISE_LIVES;
                        }

                    }
                }

                //Set the first extend
                if ((GameModeManager.mDifficulty == ePlayDifficulty.easy) ||
                    (GameModeManager.mDifficulty == ePlayDifficulty.normal))
                {
                    // Both difficulty branches set the same 100,000,000-point first extend for
                    // both players.
                    GameModeManager.mnEXTEND[0] = 100000000;
                    GameModeManager.mnEXTEND[1] = 100000000;
                }
                else
                {
                    GameModeManager.mnEXTEND[0] = 100000000;
                    GameModeManager.mnEXTEND[1] = 100000000;
                }
                // Clears extend progress, the miss and death counters, and the true-last-boss and
                // second-loop flags for a fresh run.
                GameModeManager
                .mnEXTENDS_OBTAINED[0] = 0;
                GameModeManager
                .mnEXTENDS_OBTAINED[1] = 0;
                GameModeManager
                .mbEXTEND_OBTAINED[0] = false;
                GameModeManager
                .mbEXTEND_OBTAINED[1] = false;
                GameModeManager
                .mnNoMisses = 0;
                GameModeManager
                .mnDEATHCOUNT = 0;
                GameModeManager
                .mnRANK_DEATH_COUNT = 0;
                GameModeManager
                .mbTrueLastBossTriggered = false;
                GameModeManager.mbSecondLoop = false;

            }

            // Runs for every mode, so an arcade start resets scores twice: before and after the
            // per-player setup.
            ScoreManager.ResetScores();

        }



    }
}
