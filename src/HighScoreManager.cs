using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

#if WINDOWS_STOREAPP
using Windows.UI.Popups;
#else
using Microsoft.Xna.Framework.GamerServices;
#endif
using Microsoft.Xna.Framework.Graphics;
namespace Chronoblast
{
	public class HighScoreManager
	{
		Game1 mGame;
		public List<ScoreEntry> mHighScores_Easy;
		public List<ScoreEntry> mHighScores_Easy_Super;
		public List<ScoreEntry> mHighScores_Standard;
		public List<ScoreEntry> mHighScores_Standard_Super;
		public List<ScoreEntry> mHighScores_Hard;
		public List<ScoreEntry> mHighScores_Hard_Super;
		public List<ScoreEntry> mHighScores_Expert;
		public List<ScoreEntry> mHighScores_Expert_Super;
		public bool mbWriting = false;
		bool mbNewScoreReceived = false;
		bool mbLockedBySaveManager = false;
		
		public int mnLastCount = 0;
		public int mnHackyTimer = 0;
		public bool mbScoresLocked = false;
		
		public int TheNaughtyMenuIndex = 6;
		
		private int MN_MAXSCORES = 200;
		public List<ScoreEntry> maOverFlow = new List<ScoreEntry>();
		bool mbOverFlowLocked = false;
		
		public HighScoreManager (Game1 lGame)
		{
			mGame = lGame;
			
			mHighScores_Easy = new List<ScoreEntry>();
			mHighScores_Easy_Super = new List<ScoreEntry>();
			mHighScores_Standard = new List<ScoreEntry>();
			mHighScores_Standard_Super = new List<ScoreEntry>();
			mHighScores_Hard = new List<ScoreEntry>();
			mHighScores_Hard_Super = new List<ScoreEntry>();
			mHighScores_Expert = new List<ScoreEntry>();
			mHighScores_Expert_Super = new List<ScoreEntry>();
		}
		
		public void LockForDiskIO() { mbLockedBySaveManager = true; }
		public void UnlockForDiskIO() { mbLockedBySaveManager = false; }
		
		public void Update ()
		{
			if(Game1.mbTRIAL_MODE_HACK) {
				return;
			}
			
			if(!mbScoresLocked && mbNewScoreReceived)
			{
				mbNewScoreReceived = false;
				mnHackyTimer = 300;
			}
			
			if(mnHackyTimer > 0
			   && Game1.GameState != eGameState.Playing 
			   && Game1.GameState == eGameState.MainMenu 
			   && mGame.mMainMenu.mnChosenMenuItem != TheNaughtyMenuIndex 
			   && mGame.mMainMenu.mnChosenMenuItem != TheNaughtyMenuIndex+1 )
			{
				mnHackyTimer--;
				if(mnHackyTimer == 1)
				{
					mbOverFlowLocked = true;
					for(int i = maOverFlow.Count-1 ; i >= 0 ; --i) {
						InsertScore(maOverFlow[i]);
						maOverFlow.RemoveAt(i);
					}
					
					mGame.mSaveManager.SaveHighScores();
				}
				
				mbOverFlowLocked = false;
			}
		}
		
		public int GetNumScores() { return mHighScores_Standard.Count; }
		
		public void PruneExcessEntries()
		{
			if(mHighScores_Easy.Count > MN_MAXSCORES) {
				for(int i = mHighScores_Easy.Count-1 ; i >= MN_MAXSCORES ; --i) {
					mHighScores_Easy.RemoveAt(i);
				}
			}
			if(mHighScores_Easy_Super.Count > MN_MAXSCORES) {
				for(int i = mHighScores_Easy_Super.Count-1 ; i >= MN_MAXSCORES ; --i) {
					mHighScores_Easy_Super.RemoveAt(i);
				}
			}
			if(mHighScores_Standard.Count > MN_MAXSCORES) {
				for(int i = mHighScores_Standard.Count-1 ; i >= MN_MAXSCORES ; --i) {
					mHighScores_Standard.RemoveAt(i);
				}
			}
			if(mHighScores_Standard_Super.Count > MN_MAXSCORES) {
				for(int i = mHighScores_Standard_Super.Count-1 ; i >= MN_MAXSCORES ; --i) {
					mHighScores_Standard_Super.RemoveAt(i);
				}
			}
			if(mHighScores_Hard.Count > MN_MAXSCORES) {
				for(int i = mHighScores_Hard.Count-1 ; i >= MN_MAXSCORES ; --i) {
					mHighScores_Hard.RemoveAt(i);
				}
			}
			if(mHighScores_Hard_Super.Count > MN_MAXSCORES) {
				for(int i = mHighScores_Hard_Super.Count-1 ; i >= MN_MAXSCORES ; --i) {
					mHighScores_Hard_Super.RemoveAt(i);
				}
			}
			if(mHighScores_Expert.Count > MN_MAXSCORES) {
				for(int i = mHighScores_Expert.Count-1 ; i >= MN_MAXSCORES ; --i) {
					mHighScores_Expert.RemoveAt(i);
				}
			}
			if(mHighScores_Expert_Super.Count > MN_MAXSCORES) {
				for(int i = mHighScores_Expert_Super.Count-1 ; i >= MN_MAXSCORES ; --i) {
					mHighScores_Expert_Super.RemoveAt(i);
				}
			}
		}
		
		public void AddLocalPlayerInfo(ScoreEntry lEntry) { InsertScore(lEntry); }
		
		public ScoreEntry GetData(int i, ePlayDifficulty lDifficulty)
		{
			switch(lDifficulty)
			{
				case ePlayDifficulty.easy:
					if(i >= mHighScores_Easy.Count) { return null; }
					return mHighScores_Easy[i];
				case ePlayDifficulty.normal:
					if(i >= mHighScores_Standard.Count) { return null; }
					return mHighScores_Standard[i];
				case ePlayDifficulty.hard:
					if(i >= mHighScores_Hard.Count) { return null; }
					return mHighScores_Hard[i];
				case ePlayDifficulty.expert:
					if(i >= mHighScores_Expert.Count) { return null; }
					return mHighScores_Expert[i];
				default:
					if(i >= mHighScores_Standard.Count) { return null; }
					return mHighScores_Standard[i];
			}
		}
		
		public int GetWorldRankingForScore(long lnScore)
		{
			for(int i = 0 ; i < mHighScores_Standard.Count ; ++i) {
				if(lnScore >= mHighScores_Standard[i].mnRealScore) {
					return i;
				}
			}
			return mHighScores_Standard.Count-1;
		}

		public int GetPlayerPosition(int plr, string entrantName, eHighScoreFilter lFilter)
		{
            try
            {
                string[] entrantNames = new string[2];
                entrantNames[0] = "";
                entrantNames[1] = "";
                switch (lFilter)
                {
                    case eHighScoreFilter.beginner_coop:
                        for (int i = 0; i < mHighScores_Easy.Count; ++i)
                        {
                            entrantNames = mHighScores_Easy[i].mGamerTag.Split(',');
                            if (entrantNames[0] == entrantName || entrantNames[1] == entrantName) return i;
                        }
                        break;

                    case eHighScoreFilter.beginner_solo:
                        for (int i = 0; i < mHighScores_Easy_Super.Count; ++i)
                        {
                            if (mHighScores_Easy_Super[i].mGamerTag == entrantName)
                                return i;
                        }
                        break;

                    case eHighScoreFilter.veteran_coop:
                        for (int i = 0; i < mHighScores_Standard.Count; ++i)
                        {
                            entrantNames = mHighScores_Standard[i].mGamerTag.Split(',');
                            if (entrantNames[0] == entrantName || entrantNames[1] == entrantName) return i;
                        }
                        break;

                    case eHighScoreFilter.veteran_solo:
                        for (int i = 0; i < mHighScores_Standard_Super.Count; ++i)
                        {
                            if (mHighScores_Standard_Super[i].mGamerTag == entrantName)
                                return i;
                        }
                        break;

                    case eHighScoreFilter.demon_coop:
                        for (int i = 0; i < mHighScores_Hard.Count; ++i)
                        {
                            entrantNames = mHighScores_Hard[i].mGamerTag.Split(',');
                            if (entrantNames[0] == entrantName || entrantNames[1] == entrantName) return i;
                        }
                        break;

                    case eHighScoreFilter.demon_solo:
                        for (int i = 0; i < mHighScores_Hard_Super.Count; ++i)
                        {
                            if (mHighScores_Hard_Super[i].mGamerTag == entrantName)
                                return i;
                        }
                        break;

                    case eHighScoreFilter.arrange_coop:
                        for (int i = 0; i < mHighScores_Expert.Count; ++i)
                        {
                            entrantNames = mHighScores_Expert[i].mGamerTag.Split(',');
                            if (entrantNames[0] == entrantName || entrantNames[1] == entrantName) return i;
                        }
                        break;

                    case eHighScoreFilter.arrange_solo:
                        for (int i = 0; i < mHighScores_Expert_Super.Count; ++i)
                        {
                            if (mHighScores_Expert_Super[i].mGamerTag == entrantName)
                                return i;
                        }
                        break;
                }

                var obj = new Object();
#if WINDOWS_STOREAPP

#else
                Guide.BeginShowMessageBox(mGame.mActivePlayerIndex, "Oops!", "No score found! ", new[] { "Time to set one!" }, plr, MessageBoxIcon.Warning, null, obj);
#endif
                return -1;
            }
            catch
            {
                mGame.mConsole.SubmitMessage("ERR-0004GPP");
                return -1;
            }
		}
		
		public void InsertScore(ScoreEntry lEntry)
		{
			if(mbScoresLocked)
			{
				if(mbOverFlowLocked) { return; }
				
				bool bFound = false;
				if(maOverFlow.Count < 1400) {
					for(int i = 0 ; i < maOverFlow.Count ; ++i) {
						if(lEntry == maOverFlow[i]) {
							bFound = true;
							break;
						}
					}
				
					if(!bFound) {
						maOverFlow.Add(lEntry);
					}
				}
				return;
			}
			
			if(mbLockedBySaveManager) { return; }
			
			if(Game1.mbTRIAL_MODE_HACK) {
				return;
			}
			
			switch(lEntry.mDifficulty)
			{
				case (int)ePlayDifficulty.easy:
					if(lEntry.mSuperStyle == (int)eSuperStyle.coop) { InsertINTO_Easy(lEntry); }
					else { InsertINTO_Easy_Super(lEntry); }
				break;
				
				case (int)ePlayDifficulty.normal:
					if(lEntry.mSuperStyle == (int)eSuperStyle.coop) { InsertINTO_Standard(lEntry); }
					else { InsertINTO_Standard_Super(lEntry); }
				break;
				
				case (int)ePlayDifficulty.hard:
					if(lEntry.mSuperStyle == (int)eSuperStyle.coop) { InsertINTO_Hard(lEntry); }
					else { InsertINTO_Hard_Super(lEntry); }
				break;
				
				case (int)ePlayDifficulty.expert:
					if(lEntry.mSuperStyle == (int)eSuperStyle.coop) { InsertINTO_Expert(lEntry); }
					else { InsertINTO_Expert_Super(lEntry); }
				break;
			}
		}
		
		public void InsertINTO_Easy(ScoreEntry lEntry)
		{
			for(int i = 0 ; i < mHighScores_Easy.Count ; ++i)
			{
				if(mHighScores_Easy[i].mGamerTag == lEntry.mGamerTag)
				{
					if(mHighScores_Easy[i].mnRealScore < lEntry.mnRealScore) {
						mHighScores_Easy.RemoveAt(i);
						break;
					}
					else if(mHighScores_Easy[i].mnRealScore == lEntry.mnRealScore) {
						return;
					}
				}
			}
			
			for(int i = 0 ; i < mHighScores_Easy.Count ; ++i) {
				if(lEntry.mnRealScore >= mHighScores_Easy[i].mnRealScore) {
					mHighScores_Easy.Insert(i, lEntry);
					CleanUpEasyForGamerTag(lEntry.mGamerTag);
					mbNewScoreReceived = true;
					return;
				}
			}
			
			mbNewScoreReceived = true;
			mHighScores_Easy.Add(lEntry);
			CleanUpEasyForGamerTag(lEntry.mGamerTag);
			PruneExcessEntries();
			mbScoresLocked = false;
		}
		
		public void InsertINTO_Easy_Super(ScoreEntry lEntry)
		{
			for(int i = 0 ; i < mHighScores_Easy_Super.Count ; ++i)
			{
				if(mHighScores_Easy_Super[i].mGamerTag == lEntry.mGamerTag)
				{
					if(mHighScores_Easy_Super[i].mnRealScore < lEntry.mnRealScore) {
						mHighScores_Easy_Super.RemoveAt(i);
						break;
					}
					else if(mHighScores_Easy_Super[i].mnRealScore == lEntry.mnRealScore) {
						return;
					}
				}
			}
			
			for(int i = 0 ; i < mHighScores_Easy_Super.Count ; ++i) {
				if(lEntry.mnRealScore >= mHighScores_Easy_Super[i].mnRealScore) {
					mHighScores_Easy_Super.Insert(i, lEntry);
					CleanUpEasySuperForGamerTag(lEntry.mGamerTag);
					mbNewScoreReceived = true;
					return;
				}
			}
			
			mbNewScoreReceived = true;
			mHighScores_Easy_Super.Add(lEntry);
			CleanUpEasySuperForGamerTag(lEntry.mGamerTag);
			PruneExcessEntries();
			mbScoresLocked = false;
		}
		
		public void InsertINTO_Standard(ScoreEntry lEntry)
		{
			for(int i = 0 ; i < mHighScores_Standard.Count ; ++i)
			{
				if(mHighScores_Standard[i].mGamerTag == lEntry.mGamerTag)
				{
					if(mHighScores_Standard[i].mnRealScore < lEntry.mnRealScore) {
						mHighScores_Standard.RemoveAt(i);
						break;
					}
					else if(mHighScores_Standard[i].mnRealScore == lEntry.mnRealScore) {
						return;
					}
				}
			}
			
			for(int i = 0 ; i < mHighScores_Standard.Count ; ++i) {
				if(lEntry.mnRealScore >= mHighScores_Standard[i].mnRealScore) {
					mHighScores_Standard.Insert(i, lEntry);
					CleanUpStandardForGamerTag(lEntry.mGamerTag);
					mbNewScoreReceived = true;
					return;
				}
			}
			
			mbNewScoreReceived = true;
			mHighScores_Standard.Add(lEntry);
			CleanUpStandardForGamerTag(lEntry.mGamerTag);
			PruneExcessEntries();
			mbScoresLocked = false;
		}
		
		public void InsertINTO_Standard_Super(ScoreEntry lEntry)
		{
			for(int i = 0 ; i < mHighScores_Standard_Super.Count ; ++i)
			{
				if(mHighScores_Standard_Super[i].mGamerTag == lEntry.mGamerTag)
				{
					if(mHighScores_Standard_Super[i].mnRealScore < lEntry.mnRealScore) {
						mHighScores_Standard_Super.RemoveAt(i);
						break;
					}
					else if(mHighScores_Standard_Super[i].mnRealScore == lEntry.mnRealScore) {
						return;
					}
				}
			}
			
			for(int i = 0 ; i < mHighScores_Standard_Super.Count ; ++i) {
				if(lEntry.mnRealScore >= mHighScores_Standard_Super[i].mnRealScore) {
					mHighScores_Standard_Super.Insert(i, lEntry);
					CleanUpStandardSuperForGamerTag(lEntry.mGamerTag);
					mbNewScoreReceived = true;
					return;
				}
			}
			
			mbNewScoreReceived = true;
			mHighScores_Standard_Super.Add(lEntry);
			CleanUpStandardSuperForGamerTag(lEntry.mGamerTag);
			PruneExcessEntries();
			mbScoresLocked = false;
		}
		
		public void InsertINTO_Hard(ScoreEntry lEntry)
		{
			for(int i = 0 ; i < mHighScores_Hard.Count ; ++i)
			{
				if(mHighScores_Hard[i].mGamerTag == lEntry.mGamerTag)
				{
					if(mHighScores_Hard[i].mnRealScore < lEntry.mnRealScore) {
						mHighScores_Hard.RemoveAt(i);
						break;
					}
					else if(mHighScores_Hard[i].mnRealScore == lEntry.mnRealScore) {
						return;
					}
				}
			}
			
			for(int i = 0 ; i < mHighScores_Hard.Count ; ++i) {
				if(lEntry.mnRealScore >= mHighScores_Hard[i].mnRealScore) {
					mHighScores_Hard.Insert(i, lEntry);
					CleanUpHardForGamerTag(lEntry.mGamerTag);
					mbNewScoreReceived = true;
					return;
				}
			}
			
			mbNewScoreReceived = true;
			mHighScores_Hard.Add(lEntry);
			CleanUpHardForGamerTag(lEntry.mGamerTag);
			PruneExcessEntries();
			mbScoresLocked = false;
		}
		
		public void InsertINTO_Hard_Super(ScoreEntry lEntry)
		{
			for(int i = 0 ; i < mHighScores_Hard_Super.Count ; ++i)
			{
				if(mHighScores_Hard_Super[i].mGamerTag == lEntry.mGamerTag)
				{
					if(mHighScores_Hard_Super[i].mnRealScore < lEntry.mnRealScore) {
						mHighScores_Hard_Super.RemoveAt(i);
						break;
					}
					else if(mHighScores_Hard_Super[i].mnRealScore == lEntry.mnRealScore) {
						return;
					}
				}
			}
			
			for(int i = 0 ; i < mHighScores_Hard_Super.Count ; ++i) {
				if(lEntry.mnRealScore >= mHighScores_Hard_Super[i].mnRealScore) {
					mHighScores_Hard_Super.Insert(i, lEntry);
					CleanUpHardSuperForGamerTag(lEntry.mGamerTag);
					mbNewScoreReceived = true;
					return;
				}
			}
			
			mbNewScoreReceived = true;
			mHighScores_Hard_Super.Add(lEntry);
			CleanUpHardSuperForGamerTag(lEntry.mGamerTag);
			PruneExcessEntries();
			mbScoresLocked = false;
		}
		
		public void InsertINTO_Expert(ScoreEntry lEntry)
		{
			for(int i = 0 ; i < mHighScores_Expert.Count ; ++i)
			{
				if(mHighScores_Expert[i].mGamerTag == lEntry.mGamerTag)
				{
					if(mHighScores_Expert[i].mnRealScore < lEntry.mnRealScore) {
						mHighScores_Expert.RemoveAt(i);
						break;
					}
					else if(mHighScores_Expert[i].mnRealScore == lEntry.mnRealScore) {
						return;
					}
				}
			}
			
			for(int i = 0 ; i < mHighScores_Expert.Count ; ++i) {
				if(lEntry.mnRealScore >= mHighScores_Expert[i].mnRealScore) {
					mHighScores_Expert.Insert(i, lEntry);
					CleanUpExpertForGamerTag(lEntry.mGamerTag);
					mbNewScoreReceived = true;
					return;
				}
			}
			
			mbNewScoreReceived = true;
			mHighScores_Expert.Add(lEntry);
			CleanUpExpertForGamerTag(lEntry.mGamerTag);
			PruneExcessEntries();
			mbScoresLocked = false;
		}
		
		public void InsertINTO_Expert_Super(ScoreEntry lEntry)
		{
			for(int i = 0 ; i < mHighScores_Expert_Super.Count ; ++i)
			{
				if(mHighScores_Expert_Super[i].mGamerTag == lEntry.mGamerTag)
				{
					if(mHighScores_Expert_Super[i].mnRealScore < lEntry.mnRealScore) {
						mHighScores_Expert_Super.RemoveAt(i);
						break;
					}
					else if(mHighScores_Expert_Super[i].mnRealScore == lEntry.mnRealScore) {
						return;
					}
				}
			}
			
			for(int i = 0 ; i < mHighScores_Expert_Super.Count ; ++i) {
				if(lEntry.mnRealScore >= mHighScores_Expert_Super[i].mnRealScore) {
					mHighScores_Expert_Super.Insert(i, lEntry);
					CleanUpExpertSuperForGamerTag(lEntry.mGamerTag);
					mbNewScoreReceived = true;
					return;
				}
			}
			
			mbNewScoreReceived = true;
			mHighScores_Expert_Super.Add(lEntry);
			CleanUpExpertSuperForGamerTag(lEntry.mGamerTag);
			PruneExcessEntries();
			mbScoresLocked = false;
		}
		
		
		public void CleanUpEasyForGamerTag(string lGamerTag)
		{
			// We need to be thread-safe.
			mbScoresLocked = true;
			
			// Find the highest score for this gamer
			long nLargestForGT = 0;
			List<int> maScoresToClean = new List<int>();
			for(int i = 0 ; i < mHighScores_Easy.Count ; ++i) {
				if(mHighScores_Easy[i].mGamerTag == lGamerTag) {
					if(mHighScores_Easy[i].mnRealScore > nLargestForGT) {
						nLargestForGT = mHighScores_Easy[i].mnRealScore;
						continue;
					}
					
					if(mHighScores_Easy[i].mnRealScore <= nLargestForGT) { maScoresToClean.Add(i); }
				}
			}
			
			for(int i = maScoresToClean.Count-1 ; i >= 0 ; --i) {
				int idToRemove = maScoresToClean[i];
				mHighScores_Easy.RemoveAt(idToRemove);
			}
			
			PruneExcessEntries();
			mbScoresLocked = false;
			mbWriting = false;
		}
		
		public void CleanUpEasySuperForGamerTag(string lGamerTag)
		{
			// We need to be thread-safe.
			mbScoresLocked = true;
			
			// Find the highest score for this gamer
			long nLargestForGT = 0;
			List<int> maScoresToClean = new List<int>();
			for(int i = 0 ; i < mHighScores_Easy_Super.Count ; ++i) {
				if(mHighScores_Easy_Super[i].mGamerTag == lGamerTag) {
					if(mHighScores_Easy_Super[i].mnRealScore > nLargestForGT) {
						nLargestForGT = mHighScores_Easy_Super[i].mnRealScore;
						continue;
					}
					
					if(mHighScores_Easy_Super[i].mnRealScore <= nLargestForGT) { maScoresToClean.Add(i); }
				}
			}
			
			for(int i = maScoresToClean.Count-1 ; i >= 0 ; --i) {
				int idToRemove = maScoresToClean[i];
				mHighScores_Easy_Super.RemoveAt(idToRemove);
			}
			
			PruneExcessEntries();
			mbScoresLocked = false;
			mbWriting = false;
		}
		
		public void CleanUpStandardForGamerTag(string lGamerTag)
		{
			// We need to be thread-safe.
			mbScoresLocked = true;
			
			// Find the highest score for this gamer
			long nLargestForGT = 0;
			List<int> maScoresToClean = new List<int>();
			for(int i = 0 ; i < mHighScores_Standard.Count ; ++i) {
				if(mHighScores_Standard[i].mGamerTag == lGamerTag) {
					if(mHighScores_Standard[i].mnRealScore > nLargestForGT) {
						nLargestForGT = mHighScores_Standard[i].mnRealScore;
						continue;
					}
					
					if(mHighScores_Standard[i].mnRealScore <= nLargestForGT) { maScoresToClean.Add(i); }
				}
			}
			
			for(int i = maScoresToClean.Count-1 ; i >= 0 ; --i) {
				int idToRemove = maScoresToClean[i];
				mHighScores_Standard.RemoveAt(idToRemove);
			}
			
			PruneExcessEntries();
			mbScoresLocked = false;
			mbWriting = false;
		}
		
		public void CleanUpStandardSuperForGamerTag(string lGamerTag)
		{
			// We need to be thread-safe.
			mbScoresLocked = true;
			
			// Find the highest score for this gamer
			long nLargestForGT = 0;
			List<int> maScoresToClean = new List<int>();
			for(int i = 0 ; i < mHighScores_Standard_Super.Count ; ++i) {
				if(mHighScores_Standard_Super[i].mGamerTag == lGamerTag) {
					if(mHighScores_Standard_Super[i].mnRealScore > nLargestForGT) {
						nLargestForGT = mHighScores_Standard_Super[i].mnRealScore;
						continue;
					}
					
					if(mHighScores_Standard_Super[i].mnRealScore <= nLargestForGT) { maScoresToClean.Add(i); }
				}
			}
			
			for(int i = maScoresToClean.Count-1 ; i >= 0 ; --i) {
				int idToRemove = maScoresToClean[i];
				mHighScores_Standard_Super.RemoveAt(idToRemove);
			}
			
			PruneExcessEntries();
			mbScoresLocked = false;
			mbWriting = false;
		}
		
		public void CleanUpHardForGamerTag(string lGamerTag)
		{
			// We need to be thread-safe.
			mbScoresLocked = true;
			
			// Find the highest score for this gamer
			long nLargestForGT = 0;
			List<int> maScoresToClean = new List<int>();
			for(int i = 0 ; i < mHighScores_Hard.Count ; ++i) {
				if(mHighScores_Hard[i].mGamerTag == lGamerTag) {
					if(mHighScores_Hard[i].mnRealScore > nLargestForGT) {
						nLargestForGT = mHighScores_Hard[i].mnRealScore;
						continue;
					}
					
					if(mHighScores_Hard[i].mnRealScore <= nLargestForGT) { maScoresToClean.Add(i); }
				}
			}
			
			for(int i = maScoresToClean.Count-1 ; i >= 0 ; --i) {
				int idToRemove = maScoresToClean[i];
				mHighScores_Hard.RemoveAt(idToRemove);
			}
			
			PruneExcessEntries();
			mbScoresLocked = false;
			mbWriting = false;
		}
		
		public void CleanUpHardSuperForGamerTag(string lGamerTag)
		{
			// We need to be thread-safe.
			mbScoresLocked = true;
			
			// Find the highest score for this gamer
			long nLargestForGT = 0;
			List<int> maScoresToClean = new List<int>();
			for(int i = 0 ; i < mHighScores_Hard_Super.Count ; ++i) {
				if(mHighScores_Hard_Super[i].mGamerTag == lGamerTag) {
					if(mHighScores_Hard_Super[i].mnRealScore > nLargestForGT) {
						nLargestForGT = mHighScores_Hard_Super[i].mnRealScore;
						continue;
					}
					
					if(mHighScores_Hard_Super[i].mnRealScore <= nLargestForGT) { maScoresToClean.Add(i); }
				}
			}
			
			for(int i = maScoresToClean.Count-1 ; i >= 0 ; --i) {
				int idToRemove = maScoresToClean[i];
				mHighScores_Hard_Super.RemoveAt(idToRemove);
			}
			
			PruneExcessEntries();
			mbScoresLocked = false;
			mbWriting = false;
		}
		
		public void CleanUpExpertForGamerTag(string lGamerTag)
		{
			// We need to be thread-safe.
			mbScoresLocked = true;
			
			// Find the highest score for this gamer
			long nLargestForGT = 0;
			List<int> maScoresToClean = new List<int>();
			for(int i = 0 ; i < mHighScores_Expert.Count ; ++i) {
				if(mHighScores_Expert[i].mGamerTag == lGamerTag) {
					if(mHighScores_Expert[i].mnRealScore > nLargestForGT) {
						nLargestForGT = mHighScores_Expert[i].mnRealScore;
						continue;
					}
					
					if(mHighScores_Expert[i].mnRealScore <= nLargestForGT) { maScoresToClean.Add(i); }
				}
			}
			
			for(int i = maScoresToClean.Count-1 ; i >= 0 ; --i) {
				int idToRemove = maScoresToClean[i];
				mHighScores_Expert.RemoveAt(idToRemove);
			}
			
			PruneExcessEntries();
			mbScoresLocked = false;
			mbWriting = false;
		}
		
		public void CleanUpExpertSuperForGamerTag(string lGamerTag)
		{
			// We need to be thread-safe.
			mbScoresLocked = true;
			
			// Find the highest score for this gamer
			long nLargestForGT = 0;
			List<int> maScoresToClean = new List<int>();
			for(int i = 0 ; i < mHighScores_Expert_Super.Count ; ++i) {
				if(mHighScores_Expert_Super[i].mGamerTag == lGamerTag) {
					if(mHighScores_Expert_Super[i].mnRealScore > nLargestForGT) {
						nLargestForGT = mHighScores_Expert_Super[i].mnRealScore;
						continue;
					}
					
					if(mHighScores_Expert_Super[i].mnRealScore <= nLargestForGT) { maScoresToClean.Add(i); }
				}
			}
			
			for(int i = maScoresToClean.Count-1 ; i >= 0 ; --i) {
				int idToRemove = maScoresToClean[i];
				mHighScores_Expert_Super.RemoveAt(idToRemove);
			}
			
			PruneExcessEntries();
			mbScoresLocked = false;
			mbWriting = false;
		}
		
		
		public void CreateAndInsertScore(string lGamerTag, long lScore, ePlayDifficulty lPlayStyle, ePilotClass lPilot, eSuperStyle lSuper)
		{
			if(Game1.mbTRIAL_MODE_HACK) {
				return;
			}
			
			ScoreEntry entry = new ScoreEntry();
			entry.mGamerTag = lGamerTag;
			entry.mnRealScore = lScore;
			entry.mDifficulty = (int)lPlayStyle;
			entry.mPilot = (int)lPilot;
			entry.mSuperStyle = (int)lSuper;
			entry.mGameVersion = Config.mVersion;
			
			InsertScore(entry);
			PruneExcessEntries();
		}

		public void CreateAndInsertCoopScore(string lGamerTag, long lScore, ePlayDifficulty lPlayStyle, ePilotClass lPilot, ePilotClass lP2Pilot, eSuperStyle lSuper)
		{
			if (Game1.mbTRIAL_MODE_HACK) {
				return;
			}
			
			ScoreEntry entry = new ScoreEntry();
			entry.mGamerTag = lGamerTag;
			entry.mnRealScore = lScore;
			entry.mDifficulty = (int)lPlayStyle;
			entry.mPilot = (int)lPilot;
			entry.mSuperStyle = (int)lSuper;
			entry.mGameVersion = Config.mVersion;

			switch (lPilot)
			{
				case ePilotClass.Grace:
					if (lP2Pilot == (ePilotClass.Grace))
						entry.mPilot = (int)ePilotClass.GraceGrace;
					if (lP2Pilot == ePilotClass.Sacha)
						entry.mPilot = (int)ePilotClass.GraceSacha;
					if (lP2Pilot == ePilotClass.Akane)
						entry.mPilot = (int)ePilotClass.GraceAkane;
					if (lP2Pilot == ePilotClass.Valeria)
						entry.mPilot = (int)ePilotClass.GraceValeria;
					break;
				case ePilotClass.Sacha:
					if (lP2Pilot == (ePilotClass.Grace))
						entry.mPilot = (int)ePilotClass.SachaGrace;
					if (lP2Pilot == ePilotClass.Sacha)
						entry.mPilot = (int)ePilotClass.SachaSacha;
					if (lP2Pilot == ePilotClass.Akane)
						entry.mPilot = (int)ePilotClass.SachaAkane;
					if (lP2Pilot == ePilotClass.Valeria)
						entry.mPilot = (int)ePilotClass.SachaValeria;
					break;
				case ePilotClass.Akane:
					if (lP2Pilot == (ePilotClass.Grace))
						entry.mPilot = (int)ePilotClass.AkaneGrace;
					if (lP2Pilot == ePilotClass.Sacha)
						entry.mPilot = (int)ePilotClass.AkaneSacha;
					if (lP2Pilot == ePilotClass.Akane)
						entry.mPilot = (int)ePilotClass.AkaneAkane;
					if (lP2Pilot == ePilotClass.Valeria)
						entry.mPilot = (int)ePilotClass.AkaneValeria;
					break;
				case ePilotClass.Valeria:
					if (lP2Pilot == (ePilotClass.Grace))
						entry.mPilot = (int)ePilotClass.ValeriaGrace;
					if (lP2Pilot == ePilotClass.Sacha)
						entry.mPilot = (int)ePilotClass.ValeriaSacha;
					if (lP2Pilot == ePilotClass.Akane)
						entry.mPilot = (int)ePilotClass.ValeriaAkane;
					if (lP2Pilot == ePilotClass.Valeria)
						entry.mPilot = (int)ePilotClass.ValeriaValeria;
					break;
			}
			
			InsertScore(entry);
			PruneExcessEntries();
		}
		
		
		public void CreateFakeScores()
		{
			for(int i = 0 ; i < 4 ; ++i) {
				CreateAndInsertCoopScore("  ixmelio   ,  sincerely    ", 9000, (ePlayDifficulty)i, (ePilotClass)i, (ePilotClass)(4-i), eSuperStyle.coop );
				CreateAndInsertCoopScore("  thanks you   ,  for playing  ", 8000, (ePlayDifficulty)i, (ePilotClass)i, (ePilotClass)(4-i), eSuperStyle.coop );
				CreateAndInsertCoopScore("  Chronoblast  ,               ", 7000, (ePlayDifficulty)i, (ePilotClass)i, (ePilotClass)(4-i), eSuperStyle.coop );
				CreateAndInsertCoopScore("  Can          ,  you          ", 6000, (ePlayDifficulty)i, (ePilotClass)i, (ePilotClass)(4-i), eSuperStyle.coop );
				CreateAndInsertCoopScore("  set          ,  a            ", 5000, (ePlayDifficulty)i, (ePilotClass)i, (ePilotClass)(4-i), eSuperStyle.coop );
				CreateAndInsertCoopScore("  new          ,  world        ", 4000, (ePlayDifficulty)i, (ePilotClass)i, (ePilotClass)(4-i), eSuperStyle.coop );
				CreateAndInsertCoopScore("  record       ,  today?       ", 3000, (ePlayDifficulty)i, (ePilotClass)i, (ePilotClass)(4-i), eSuperStyle.coop );
				CreateAndInsertCoopScore("  Good         ,  Luck!        ", 2000, (ePlayDifficulty)i, (ePilotClass)i, (ePilotClass)(4-i), eSuperStyle.coop );

				CreateAndInsertScore("  ixmelio   ", 9000, (ePlayDifficulty)i, (ePilotClass)i, eSuperStyle.soloplay );
				CreateAndInsertScore("  thanks       ", 8000, (ePlayDifficulty)i, (ePilotClass)i, eSuperStyle.soloplay );
				CreateAndInsertScore("  you          ", 7000, (ePlayDifficulty)i, (ePilotClass)i, eSuperStyle.soloplay );
				CreateAndInsertScore("  for          ", 6000, (ePlayDifficulty)i, (ePilotClass)i, eSuperStyle.soloplay );
				CreateAndInsertScore("  playing      ", 5000, (ePlayDifficulty)i, (ePilotClass)i, eSuperStyle.soloplay );
				CreateAndInsertScore("  Chronoblast  ", 4000, (ePlayDifficulty)i, (ePilotClass)i, eSuperStyle.soloplay );
				CreateAndInsertScore("  good         ", 3000, (ePlayDifficulty)i, (ePilotClass)i, eSuperStyle.soloplay );
				CreateAndInsertScore("  luck!        ", 2000, (ePlayDifficulty)i, (ePilotClass)i, eSuperStyle.soloplay );
			}
		}
	}
}
