/*
 * Loads and saves high scores, screen settings and control bindings as XML files in an XNA storage
 * container. HandleStorage is polled until a storage device is chosen, then reads all three files
 * once and starts a background saving thread. The public Save methods only raise flags; the thread
 * checks them every 50 ms and writes each requested file. mDiskLock keeps a load and a save from
 * overlapping, and mbSafeToAccessDisk is false while either uses the disk. On exit, handlers
 * registered in the constructor wait briefly for disk work to end, then stop the thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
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
        /// The version is part of the name, so each Config.mVersion reads and writes its own high
        /// score file.
        /// </summary>
        private string HSFileName = "highscore.sav" + Config.mVersion;
        private string ControlsFileName = "controls.sav";
        private string ScreenSettingsFile = "screensettings.sav";
        public Thread mSavingThread;
        /// <summary>
        /// False while LoadAll or a save pass is using the container; the exit handlers wait on it.
        /// </summary>
        public bool mbSafeToAccessDisk = true;
        /// <summary>
        /// Request flags: the public Save methods raise them, and the saving thread clears each one
        /// just before it writes that file.
        /// </summary>
        public bool mbControlSaveRequested;
        public bool mbResolutionSaveRequested;
        public bool mbSaveRequested;
        private StorageDevice mDevice;
        /// <summary>
        /// The saving thread runs while this is true; the exit handlers clear it to stop the thread.
        /// </summary>
        private bool mbSavingThreadRunning;
        /// <summary>
        /// Held for a whole load or save pass, so the two never use the container at the same time.
        /// </summary>
        private readonly object mDiskLock = new object();
        private const string ContainerName = "SaveData";
        /// <summary>
        /// The Constructor
        /// </summary>
        public SaveGameManager(Game1 lGame)
        {
            mGame = lGame;
            mbStorageEnabled = true;
            // These bind the private (object, EventArgs) overloads, which stop the saving thread;
            // the public overloads only raise flags.
            mGame.Exiting += SaveScreenSettings;
            mGame.Exiting += SaveControls;
            mGame.Exiting += SaveHighScores;
        }
        /// <summary>
        /// Only raises a flag. The write happens later on the saving thread, and not at all until a
        /// device is chosen and the files are loaded.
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
        /// <summary>
        /// Dropping the pending selector result makes the next HandleStorage call without a device
        /// begin a new selection.
        /// </summary>
        public void Reset()
        {
            mAsyncResult = null;
        }
        /// <summary>
        /// While mDevice is null, HandleStorage selects a device again and the saving thread holds
        /// its requests.
        /// </summary>
        public void NullifyStorage()
        {
            mDevice = null;
            mbStorageSelectionIssued = false;
            }
        /// <summary>
        /// Called by Game1.HandleStorageDevice while the game prepares. Selects the storage device
        /// once, then loads the three save files once and hands over to Game1.ParseLoadedData.
        /// Returns true once storage is ready (or disabled). After NullifyStorage and a cleared
        /// mbLoadDone it selects and loads again, for whoever signs in next.
        /// </summary>
        public bool HandleStorage(PlayerIndex lPlayer)
        {
            if (!mbStorageEnabled)
            {
                return true;
            }
            if (mDevice == null)
            {
                // Begins the selector only when none is outstanding; while one is, later calls
                // just poll it.
                if (!mbStorageSelectionIssued || mAsyncResult == null)
                {
                    mbStorageSelectionIssued = true;
                    mAsyncResult = StorageDevice.BeginShowSelector(lPlayer, null, mStateObj);
                }
                if (!mAsyncResult.IsCompleted)
                {
                    return false;
                }
                mDevice = StorageDevice.EndShowSelector(mAsyncResult);
                mAsyncResult = null;
            }
            if (!mbLoadDone)
            {
                LoadAll();
                // mbLoadDone is set before ParseLoadedData runs, so the files are read once even
                // if that call throws.
                mbLoadDone = true;
                mGame.ParseLoadedData(lPlayer);
                // The saving thread is started only the first time; later loads reuse it.
                if (mSavingThread == null)
                {
                    mbSavingThreadRunning = true;
                    mSavingThread = new Thread(SavingThreadLoop);
                    mSavingThread.IsBackground = true;
                    mSavingThread.Start();
                }
            }
            return true;
        }
        /// <summary>
        /// Reads highscore.sav, screensettings.sav and controls.sav. A file that is missing or
        /// cannot be read leaves what it would have set as it was.
        /// </summary>
        private void LoadAll()
        {
            lock (mDiskLock)
            {
                mbSafeToAccessDisk = false;
                StorageContainer lContainer = OpenContainer(mDevice);
                // Each file is read in its own try block, so one unreadable file does not stop the
                // others from loading.
                try
                {
                    HighScoreSaveData lScores = (HighScoreSaveData)ReadFile(lContainer, HSFileName, typeof(HighScoreSaveData));
                    if (lScores != null)
                    {
                        // Loaded entries are merged through InsertScore one at a time, not swapped
                        // in as whole tables.
                        foreach (ScoreEntry lEntry in lScores.mEntries)
                        {
                            mGame.mHighScoreManager.InsertScore(lEntry);
                        }
                    }
                }
                catch
                {
                }
                try
                {
                    ResolutionSaveData lScreen = (ResolutionSaveData)ReadFile(lContainer, ScreenSettingsFile, typeof(ResolutionSaveData));
                    if (lScreen != null)
                    {
                        // A file without the newer scale elements leaves them at
                        // ResolutionSaveData's default of 1, and that is what is copied into
                        // Config.
                        Config.mrScreenRotation = lScreen.mrScreenRotate;
                        Config.mnCRAPTV_ScreenWidth = lScreen.mnCRAPTV_ScreenWidth;
                        Config.mnCRAPTV_ScreenHeight = lScreen.mnCRAPTV_ScreenHeight;
                        Config.UseClearSprites = lScreen.mbClearSprites;
                        Config.mrScreenScale = lScreen.mrScreenScale;
                        Config.mrScreenScaleX = lScreen.mrScreenScaleX;
                        Config.mrScreenScaleY = lScreen.mrScreenScaleY;
                    }
                }
                catch
                {
                }
                try
                {
                    ControlSaveData lControls = (ControlSaveData)ReadFile(lContainer, ControlsFileName, typeof(ControlSaveData));
                    if (lControls != null)
                    {
                        ButtonManagerMasterSettingsList lList = new ButtonManagerMasterSettingsList();
                        foreach (ControlSaveDataEntry lEntry in lControls.maEntries)
                        {
                            ButtonManagerSettings lSettings = new ButtonManagerSettings();
                            lSettings.mGamerTag = lEntry.gamertag;
                            lSettings.maInputs[ButtonInstruction.laser] = lEntry.laser;
                            lSettings.maInputs[ButtonInstruction.shot] = lEntry.shot;
                            lSettings.maInputs[ButtonInstruction.bomb] = lEntry.bomb;
                            lList.maSavedSettings.Add(lSettings);
                        }
                        // The loaded bindings replace mButtonSettingsList as a whole.
                        mGame.mButtonSettingsList = lList;
                    }
                }
                catch
                {
                }
                lContainer.Dispose();
                mbSafeToAccessDisk = true;
            }
        }
        /// <summary>
        /// The saving thread. It carries out the raised requests while a device is selected and the
        /// saves have been loaded; until then the requests stay raised.
        /// </summary>
        private void SavingThreadLoop()
        {
            while (mbSavingThreadRunning)
            {
                // mDevice is read once per pass, so NullifyStorage in the middle of a pass does
                // not affect the pass already begun.
                StorageDevice lDevice = mDevice;
                if (lDevice != null && mbLoadDone && (mbSaveRequested || mbResolutionSaveRequested || mbControlSaveRequested))
                {
                    lock (mDiskLock)
                    {
                        mbSafeToAccessDisk = false;
                        try
                        {
                            StorageContainer lContainer = OpenContainer(lDevice);
                            if (mbSaveRequested)
                            {
                                // Each flag is cleared before its file is built, so a request
                                // raised during the write stays set for the next pass.
                                mbSaveRequested = false;
                                HighScoreSaveData lScores = new HighScoreSaveData();
                                lScores.mEntries = new List<ScoreEntry>();
                                HighScoreManager lManager = mGame.mHighScoreManager;
                                // The tables stay locked only while they are copied.
                                lManager.LockForDiskIO();
                                try
                                {
                                    // All eight tables go into one flat list in this order;
                                    // loading puts each entry back through InsertScore.
                                    lScores.mEntries.AddRange(lManager.mHighScores_Easy);
                                    lScores.mEntries.AddRange(lManager.mHighScores_Easy_Super);
                                    lScores.mEntries.AddRange(lManager.mHighScores_Standard);
                                    lScores.mEntries.AddRange(lManager.mHighScores_Standard_Super);
                                    lScores.mEntries.AddRange(lManager.mHighScores_Hard);
                                    lScores.mEntries.AddRange(lManager.mHighScores_Hard_Super);
                                    lScores.mEntries.AddRange(lManager.mHighScores_Expert);
                                    lScores.mEntries.AddRange(lManager.mHighScores_Expert_Super);
                                }
                                finally
                                {
                                    lManager.UnlockForDiskIO();
                                }
                                WriteFile(lContainer, HSFileName, typeof(HighScoreSaveData), lScores);
                            }
                            if (mbResolutionSaveRequested)
                            {
                                mbResolutionSaveRequested = false;
                                ResolutionSaveData lScreen = new ResolutionSaveData();
                                lScreen.mrScreenRotate = Config.mrScreenRotation;
                                lScreen.mnCRAPTV_ScreenWidth = Config.mnCRAPTV_ScreenWidth;
                                lScreen.mnCRAPTV_ScreenHeight = Config.mnCRAPTV_ScreenHeight;
                                lScreen.mbClearSprites = Config.UseClearSprites;
                                lScreen.mrScreenScale = Config.mrScreenScale;
                                lScreen.mrScreenScaleX = Config.mrScreenScaleX;
                                lScreen.mrScreenScaleY = Config.mrScreenScaleY;
                                WriteFile(lContainer, ScreenSettingsFile, typeof(ResolutionSaveData), lScreen);
                            }
                            if (mbControlSaveRequested)
                            {
                                mbControlSaveRequested = false;
                                ControlSaveData lControls = new ControlSaveData();
                                lControls.maEntries = new List<ControlSaveDataEntry>();
                                // Walks a copy made by ToArray rather than the list itself, so the
                                // game thread adding settings cannot break the enumeration.
                                foreach (ButtonManagerSettings lSettings in mGame.mButtonSettingsList.maSavedSettings.ToArray())
                                {
                                    ControlSaveDataEntry lEntry = new ControlSaveDataEntry();
                                    lEntry.gamertag = lSettings.mGamerTag;
                                    lEntry.laser = lSettings.maInputs[ButtonInstruction.laser];
                                    lEntry.shot = lSettings.maInputs[ButtonInstruction.shot];
                                    lEntry.bomb = lSettings.maInputs[ButtonInstruction.bomb];
                                    lControls.maEntries.Add(lEntry);
                                }
                                WriteFile(lContainer, ControlsFileName, typeof(ControlSaveData), lControls);
                            }
                            lContainer.Dispose();
                        }
                        catch
                        {
                            // An exception on this thread would end the program; a failed save is dropped.
                        }
                        finally
                        {
                            mbSafeToAccessDisk = true;
                        }
                    }
                }
                // Raised requests are picked up within about 50 ms. The loop ends at its next
                // check after mbSavingThreadRunning is cleared.
                Thread.Sleep(50);
            }
        }
        /// <summary>
        /// EndOpenContainer blocks until the open finishes, so this opens the SaveData container
        /// synchronously. The caller disposes what it returns.
        /// </summary>
        private StorageContainer OpenContainer(StorageDevice lDevice)
        {
            IAsyncResult lResult = lDevice.BeginOpenContainer(ContainerName, null, null);
            return lDevice.EndOpenContainer(lResult);
        }
        /// <summary>
        /// Returns null when the file does not exist. A file that is not a valid save throws.
        /// </summary>
        private object ReadFile(StorageContainer lContainer, string lFileName, Type lType)
        {
            if (!lContainer.FileExists(lFileName))
            {
                return null;
            }
            using (Stream lStream = lContainer.OpenFile(lFileName, FileMode.Open))
            {
                // XmlSerializer builds the object from its public fields; elements missing from
                // the file keep the class's default values.
                return new XmlSerializer(lType).Deserialize(lStream);
            }
        }
        /// <summary>
        /// Deletes any existing file and then writes a new one. Any exception is swallowed, so the
        /// caller carries on as if the write had succeeded.
        /// </summary>
        private void WriteFile(StorageContainer lContainer, string lFileName, Type lType, object lData)
        {
            try
            {
                if (lContainer.FileExists(lFileName))
                {
                    lContainer.DeleteFile(lFileName);
                }
                using (Stream lStream = lContainer.CreateFile(lFileName))
                {
                    new XmlSerializer(lType).Serialize(lStream, lData);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Waits for mbSafeToAccessDisk to go true, giving up after 1000 spins, then stops any
        /// saving thread. The thread is stopped whether or not the wait succeeded.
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
                            mbSavingThreadRunning = false;
                        }
                        break;
                    }
                }
                // Clearing mbSavingThreadRunning does not interrupt a pass in progress; the thread
                // sees it at its next loop check. This handler writes none of the requests still
                // raised.
                if (mSavingThread != null)
                {
                    mbSavingThreadRunning = false;
                }
            }
        }
        /// <summary>
        /// Same wait-then-stop sequence as SaveScreenSettings(object, EventArgs).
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
                            mbSavingThreadRunning = false;
                        }
                        break;
                    }
                }
                if (mSavingThread != null)
                {
                    mbSavingThreadRunning = false;
                }
            }
        }
        /// <summary>
        /// Same wait-then-stop sequence as SaveScreenSettings(object, EventArgs).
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
                            mbSavingThreadRunning = false;
                        }
                        break;
                    }
                }
                if (mSavingThread != null)
                {
                    mbSavingThreadRunning = false;
                }
            }
        }
        /// <summary>
        /// Serialized by XmlSerializer, so every public field here becomes a saved element.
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
        public class ControlSaveData
        {
            public List<ControlSaveDataEntry> maEntries;
        }
        /// <summary>
        /// One entry per saved settings set: its gamer tag and the buttons bound to laser, shot and
        /// bomb.
        /// </summary>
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
