using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;

namespace Chronoblast
{
    public partial class SaveGameManager
    {
        public bool mbLoadDone;
        public bool mbStorageEnabled = true;
        private Game1 mGame;
        private IAsyncResult mAsyncResult;
        private object mStateObj;
        public bool mbStorageSelectionIssued;
        public int numUpdates;
        /// <summary>
        /// The high-score file name includes Config.mVersion, so each version reads and writes its
        /// own file.
        /// </summary>
        private string HSFileName = "highscore.sav" + Config.mVersion;
        private string ControlsFileName = "controls.sav";
        private string ScreenSettingsFile = "screensettings.sav";
        public Thread mSavingThread;
        public bool mbSafeToAccessDisk = true;
        public bool mbControlSaveRequested;
        public bool mbResolutionSaveRequested;
        public bool mbSaveRequested;
        /// <summary>
        /// The Constructor
        /// </summary>
        public SaveGameManager(Game1 lGame)
        {
            mGame = lGame;
            mbStorageEnabled = true;
        }
        /// <summary>
        /// These public Save methods only raise request flags; the actual write happens wherever
        /// the flags are consumed.
        /// </summary>
        public void SaveScreenSettings()
        {
            mbResolutionSaveRequested = true;
        }
        public void SaveHighScores()
        {
            mbSaveRequested = true;
        }
        
        public void SaveControls()
        {
            mbControlSaveRequested = true;
        }
        public void Reset()
        {
            mAsyncResult = null;
        }
        /// <summary>
        /// Clears mbStorageSelectionIssued so that a new storage device selection can be issued.
        /// </summary>
        public void NullifyStorage()
        {
            mDevice = null;
            mbStorageSelectionIssued = false;
            }
        /// <summary>
        /// Waits for mbSafeToAccessDisk to go true, giving up after 1000 spins, then aborts any
        /// saving thread. The thread is aborted whether or not the wait succeeded.
        /// </summary>
        private void SaveScreenSettings(object lStuff, EventArgs e)
        {
            if(mSavingThread != null)
            {
                int lnPen = 0;
                while (!mbSafeToAccessDisk)
                {
                    lnPen++;
                    if (lnPen > 1000)
                    {
                        if (mSavingThread != null)
                        {
                            mSavingThread.Abort();
                        }
                        break;
                    }
                }
                if (mSavingThread != null)
                {
                    mSavingThread.Abort();
                }
            }
        }
        /// <summary>
        /// Same wait-then-abort sequence as SaveScreenSettings(object, EventArgs).
        /// </summary>
        private void SaveControls(object lStuff, EventArgs e)
        {
            if (mSavingThread != null)
            {
                int lnPen = 0;
                while (!mbSafeToAccessDisk)
                {
                    lnPen++;
                    if (lnPen > 1000)
                    {
                        if (mSavingThread != null)
                        {
                            mSavingThread.Abort();
                        }
                        break;
                    }
                }
                if (mSavingThread != null)
                {
                    mSavingThread.Abort();
                }
            }
        }
        /// <summary>
        /// Same wait-then-abort sequence as SaveScreenSettings(object, EventArgs).
        /// </summary>
        private void SaveHighScores(object lStuff, EventArgs e)
        {
            if (mSavingThread != null)
            {
                int lnPen = 0;
                while (!mbSafeToAccessDisk)
                {
                    lnPen++;
                    if (lnPen > 1000)
                    {
                        if (mSavingThread != null)
                        {
                            mSavingThread.Abort();
                        }
                        break;
                    }
                }
                if (mSavingThread != null)
                {
                    mSavingThread.Abort();
                }
            }
        }
        /// <summary>
        /// Serialised screen settings. mrScreenScale is still read from old files, and the X and Y
        /// scales replace it in new ones.
        /// </summary>
        public class ResolutionSaveData
        {
            public float mrScreenRotate;
            public int mnCRAPTV_ScreenWidth;
            public int mnCRAPTV_ScreenHeight;
            public bool mbClearSprites;
            public float mrScreenScale = 1f;     // old format
            public float mrScreenScaleX = 1f;    // new format
            public float mrScreenScaleY = 1f;    // new format
        }
        /// <summary>
        /// One entry per gamertag, holding the buttons bound to laser, shot and bomb.
        /// </summary>
        public class ControlSaveData
        {
            public List<ControlSaveDataEntry> maEntries;
        }
        public class ControlSaveDataEntry
        {
            public string gamertag;
            public Buttons laser;
            public Buttons shot;
            public Buttons bomb;
        }
        /// <summary>
        /// This class stores all the highscores and the values that are checked to prevent cheating
        /// </summary>
        public class HighScoreSaveData
        {
            public List<ScoreEntry> mEntries;
            public List<string> mCheckSums;

        }
    }
}
