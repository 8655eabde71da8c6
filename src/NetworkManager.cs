/*
 * Runs matchmaking and high-score sharing over XNA network sessions on a background thread. The
 * loop acts on meStatus: from Prepared it begins a search for a not-full session of the same
 * NETWORK_VERSION. The search, join and create callbacks run outside the loop and set Joining,
 * CreateSessionNow, Connected or Hosting for its next pass. While Hosting or Connected it pumps
 * the session, feeds incoming score packets to the high score manager, and every 24th pass sends
 * one entry from a list rebuilt every 600th pass. Prepare starts the thread; ABORTFORSIGNOUT stops
 * it and returns to NotStarted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

using System.Diagnostics;

namespace Chronoblast
{
    public class NetworkManager
    {
        /// <summary>
        /// The owning game, used for console output, the active player's gamertag and index, and
        /// the high score manager.
        /// </summary>
        Game1 mGame;

        /// <summary>
        /// Written into the session properties on both search and create, so only sessions made
        /// with the same value are found.
        /// </summary>
        public const int NETWORK_VERSION = 1;
        public static int MAX_NETWORK_PLAYERS = 256;


        /// <summary>
        /// Keeps the latest status text and echoes it to the game console; it is called from the
        /// loop thread and from the async callbacks alike.
        /// </summary>
        public void SetStatus(string lString)
        {
            mNetworkStatus = lString;
            mGame.mConsole.SubmitMessage("New NetStatus : " + lString);
        }

        /// <summary>
        /// Set before PopulateScoreList runs and cleared at its end; SendGamePlayerPackets sends
        /// nothing while it is true.
        /// </summary>
        public bool mbScoreListIsPopulating = false;

        /// <summary>
        /// Entries scoring over 9000 from the six local score tables, rebuilt by PopulateScoreList
        /// and sent one per send round in rotation.
        /// </summary>
        public List<ScoreEntry> mScoreTransmissionList = new List<ScoreEntry>();

        public string mNetworkStatus;
        /// <summary>
        /// Drives the update loop; mNetworkStatus is only display text.
        /// </summary>
        public NetworkManager.eStatus meStatus;

        public List<ePlayerSend> mPlayerJoinData;

        public class ePlayerSend
        {
            public NetworkGamer mGamer;
            public int mnRow;
        }

        public int sendUpdates;

        public string mUniqueGameName;

        public bool mNetworkSessionDisabled = false;

        /// <summary>
        /// The loop keeps running only while this still refers to the loop's own thread, so
        /// clearing it also ends the loop.
        /// </summary>
        public Thread mUpdateThread;
        /// <summary>
        /// Hooked to the game's Exiting event in Prepare; Exiting sets mbQuit.
        /// </summary>
        private EventHandler<ExitingEventArgs> exiting_handler;

        /// <summary>
        /// One writer and one reader serve every send and receive, all of which happen on the loop
        /// thread.
        /// </summary>
        public PacketWriter mPacketWriter;
        public PacketReader mPacketReader;

        /// <summary>
        /// Only builds state and sets NotStarted; no thread runs and no network call is made until
        /// Prepare.
        /// </summary>
        public NetworkManager(Game1 lGame)
        {
            mGame = lGame;

            SetStatus("Unprepared");
            meStatus = NetworkManager.eStatus.NotStarted;

            mPacketReader = new PacketReader();
            mPacketWriter = new PacketWriter();

            mPlayerJoinData = new List<ePlayerSend>();
        }

        /// <summary>
        /// Normal paths are Prepared, Searching, Joining, AwaitingJoin, Connected, or Searching,
        /// CreateSessionNow, AwaitingSessionCreation, Hosting. Searching, AwaitingJoin and
        /// AwaitingSessionCreation are set before their async calls so the loop does not start the
        /// same call twice; Resetting only spans SafelyReset's dispose.
        /// </summary>
        public enum eStatus
        {
            NotStarted = 0,
            Prepared,
            Searching,
            Connected,
            Hosting,
            Resetting,
            Joining,
            AwaitingJoin,
            AwaitingSearchResults,
            CreateSessionNow,
            AwaitingSessionCreation
        }

        /// <summary>
        /// Stored as a session property; BeginSearch asks only for sessions marked
        /// JoinStateNotFull.
        /// </summary>
        public enum SessionJoinState
        {
            JoinStateFull = 0,
            JoinStateNotFull = 1,
        }

        /// <summary>
        /// Handles returned by the Begin calls; results are collected in the callbacks, not by
        /// polling these.
        /// </summary>
        private IAsyncResult mSessionSearchResult;
        public object mSessionSearchObject;

        private IAsyncResult mSessionJoinResult;
        private Object mSessionJoinObject;

        private IAsyncResult mSessionCreateResult;
        private Object mSessionCreateObject;

        /// <summary>
        /// Created by EndJoin or EndCreate in a callback; disposed and set to null on reset, abort,
        /// or loss of the host.
        /// </summary>
        public NetworkSession mNetworkSession;
        /// <summary>
        /// Results of the last search, disposed when the next search begins; a join always takes
        /// entry 0.
        /// </summary>
        public AvailableNetworkSessionCollection mSessionList;
        public List<AvailableNetworkSession> mFilteredSessionList;

        public Stopwatch mNetworkUpdateTimer;
        /// <summary>
        /// Filled by ReceiveData with the sender of the packet just read.
        /// </summary>
        NetworkGamer mIncomingSender;

        /// <summary>
        /// Used for both finding and creating, so instances search for the same kind of session
        /// they host.
        /// </summary>
        public NetworkSessionType mSessionType = NetworkSessionType.PlayerMatch;

        /// <summary>
        /// Returns without effect in trial mode or when not in NotStarted, so only the first call
        /// after construction or an abort does anything.
        /// </summary>
        public void Prepare()
        {
            if (Game1.mbTRIAL_MODE_HACK == true)
            {
                return;
            }

            if (meStatus != NetworkManager.eStatus.NotStarted)
            {
                return;
            }

            // Set before the thread starts so its first pass begins a search.
            meStatus = NetworkManager.eStatus.Prepared;

            SetStatus("Preparing");

            exiting_handler = new EventHandler<ExitingEventArgs>(Exiting);
            mGame.Exiting += exiting_handler;            

            // ABORTFORSIGNOUT clears this reference; a thread still recorded here throws.
            if (mUpdateThread != null)
            {
                throw new Exception("!");
            }

            mUpdateThread = new Thread(UpdateInternal);
            // A background thread does not keep the process alive when the game exits.
            mUpdateThread.IsBackground = true;
            // A previous abort leaves mbQuit true; without this reset the do-while loop would stop
            // after one pass.
            mbQuit = false;

            mUpdateThread.Start();

            SetStatus("Prepared");

        }

        /// <summary>
        /// Called by the loop on Prepared. Sets Searching first so the loop does not start a second
        /// search, drops the previous results, and starts an async find whose callback is
        /// searchCompleteResult.
        /// </summary>
        private void BeginSearch()
        {
            SetStatus("Searching for sessions (was " + meStatus.ToString() + ")");

            meStatus = NetworkManager.eStatus.Searching;

            if (mSessionList != null)
            {
                mSessionList.Dispose();
                mSessionList = null;
            }

            mFilteredSessionList = null;

            NetworkSessionProperties lNetworkSessionProperties = new NetworkSessionProperties();

            // Search filter: only sessions whose properties hold these values are returned,
            // matching what createCompleteResult writes into a hosted session.
            lNetworkSessionProperties[(int)eSessionProperties.eJoinState] = (int)SessionJoinState.JoinStateNotFull;
            lNetworkSessionProperties[(int)eSessionProperties.eVersion] = NETWORK_VERSION;

            SetStatus("Beginning search");

            if (mSessionList != null)
            {
                throw new Exception("!");
            }

            // The loop disposes any session before calling here, so a live session at this point
            // means the states are out of step.
            if (mNetworkSession != null)
            {
                throw new Exception("!");
            }            

            AsyncCallback lAsyncCallback = new AsyncCallback(searchCompleteResult);
            try
            {
                // The 1 is the number of local gamers that will join a found session.
                mSessionSearchResult = NetworkSession.BeginFind(mSessionType, 1, lNetworkSessionProperties, lAsyncCallback, mSessionSearchObject);
            }
            catch (Exception e)
            {
                // On failure only the status text changes; meStatus stays Searching.
                SetStatus("Failed to do BeginFind" + e.Message);
            }

            SetStatus("Waiting for search to finish...");
        }

        /// <summary>
        /// Returns the signed-in gamers whose privileges allow online sessions; the list is empty
        /// when none do.
        /// </summary>
        private List<SignedInGamer> GetOnlineSessionsAllowedGamers()
        {
            List<SignedInGamer> lGamerList = new List<SignedInGamer>();

            foreach (SignedInGamer lGamer in Gamer.SignedInGamers)
            {
                if (lGamer.Privileges.AllowOnlineSessions == true)
                {
                    lGamerList.Add(lGamer);
                }
            }

            return lGamerList;
        }

        /// <summary>
        /// Join callback. On success the session is kept, its events are hooked and Connected lets
        /// the loop begin pumping and exchanging packets. Any exception, from EndJoin or the hooks,
        /// goes to ABORTEVERYTHING, which ends at NotStarted, so matchmaking does not resume until
        /// Prepare is called again.
        /// </summary>
        private void joinCompleteResult(IAsyncResult ar)
        {
            try
            {
                mNetworkSession = NetworkSession.EndJoin(ar);
                mSessionJoinResult = null;

                meStatus = NetworkManager.eStatus.Connected;
                SetStatus("Session successfully joined");
                mNetworkSession.GamerJoined += new EventHandler<GamerJoinedEventArgs>(session_GamerJoined);
                mNetworkSession.GamerLeft += new EventHandler<GamerLeftEventArgs>(session_GamerLeft);
                mNetworkSession.HostChanged += new EventHandler<HostChangedEventArgs>(session_HostLeft);
            }
            catch (Exception e)
            {               
                SetStatus("Failed to join session" + e.Message);
                ABORTEVERYTHING();
            }
        }

        /// <summary>
        /// Disposes the session and tears down the thread; the Prepared set here is overwritten,
        /// since ABORTFORSIGNOUT ends with NotStarted.
        /// </summary>
        private void ABORTEVERYTHING()
        {
            Thread.Sleep(1);

            if (mNetworkSession != null)
            {
                mNetworkSession.Dispose();
                mNetworkSession = null;
            }

            meStatus = NetworkManager.eStatus.Prepared;

            ABORTFORSIGNOUT();
        }

        /// <summary>
        /// Sets mbQuit, waits for the loop thread to end and disposes the session, leaving
        /// NotStarted with no thread so Prepare can start again.
        /// </summary>
        public void ABORTFORSIGNOUT()
        {
            Thread.Sleep(1);

            if (mUpdateThread != null)
            {
                mbQuit = true;
                // A thread joining itself would block forever, so when reached from the loop
                // thread, as through CreateSession's failure path, this only flags the quit; the
                // cleared reference then ends the loop.
                if (mUpdateThread != Thread.CurrentThread)
                {
                    mUpdateThread?.Join();
                }
                mUpdateThread = null;
            }

            if (mNetworkSession != null)
            {
                mNetworkSession.Dispose();
                mNetworkSession = null;
            }

            meStatus = NetworkManager.eStatus.NotStarted;
        }

        /// <summary>
        /// Search callback: with at least one session found the loop joins the first one, otherwise
        /// it creates a session; for example a Count of 0 gives CreateSessionNow.
        /// </summary>
        private void searchCompleteResult(IAsyncResult ar)
        {            
            try
            {                
                mSessionList = NetworkSession.EndFind(ar);
                SetStatus("Search complete! Found " + mSessionList.Count + " sessions");
            }
            catch (Exception e)
            {
                SetStatus("Failed to join session" + e.Message);
                ABORTEVERYTHING();
                // Stop here, because a failed EndFind leaves mSessionList null and it must not be
                // read below.
                return;
            }

            if (mSessionList.Count != 0)
            {
                SetStatus("Joining session...");
                meStatus = NetworkManager.eStatus.Joining;
            }
            else
            {
                meStatus = NetworkManager.eStatus.CreateSessionNow;
            }
        }
      
        /// <summary>
        /// Create callback: keeps the new session and marks it joinable with this NETWORK_VERSION
        /// so other instances' searches match it. It then hooks the events and caps players at 31
        /// before setting Hosting.
        /// </summary>
        private void createCompleteResult(IAsyncResult ar)
        {           
            SetStatus("Creation Complete; Now configuring");

            try
            {                
                mNetworkSession = NetworkSession.EndCreate(ar);

                mNetworkSession.SessionProperties[(int)eSessionProperties.eJoinState] = (int)SessionJoinState.JoinStateNotFull;
                mNetworkSession.SessionProperties[(int)eSessionProperties.eVersion] = NETWORK_VERSION;

                mNetworkSession.GamerJoined += new EventHandler<GamerJoinedEventArgs>(session_GamerJoined);
                mNetworkSession.GamerLeft += new EventHandler<GamerLeftEventArgs>(session_GamerLeft);
                mNetworkSession.HostChanged += new EventHandler<HostChangedEventArgs>(session_HostLeft);

                SetMaxPlayers(31);

                meStatus = NetworkManager.eStatus.Hosting;

                SetStatus("Successfully created session");
            }
            catch (Exception e)
            {
                SetStatus("Failed to create session" + e.Message);
                ABORTEVERYTHING();
            }
        }

        /// <summary>
        /// Called by the loop on CreateSessionNow. AwaitingSessionCreation is set before
        /// BeginCreate so the next pass does not create again; the arguments ask for 1 local gamer
        /// and at most 31 gamers.
        /// </summary>
        private void CreateSession()
        {
            try
            {
                SetStatus("Creating new session");
                meStatus = NetworkManager.eStatus.AwaitingSessionCreation;
                mSessionCreateResult = NetworkSession.BeginCreate(mSessionType, 1, 31, new AsyncCallback(createCompleteResult), mSessionCreateObject);
            }
            catch (Exception e)
            {
                SetStatus("Failed to create session" + e.Message);
                ABORTEVERYTHING();
            }
        }

        /// <summary>
        /// Clamps to the range 1 to 31 before applying, so 40 becomes 31 and 0 becomes 1;
        /// mNetworkSession must be set.
        /// </summary>
        public void SetMaxPlayers(int lnMaxPlayers)
        {
            if (lnMaxPlayers > 31)
            {
                lnMaxPlayers = 31;
            }
            if (lnMaxPlayers < 1)
            {
                lnMaxPlayers = 1;
            }

            mNetworkSession.MaxGamers = lnMaxPlayers;
        }

        /// <summary>
        /// Turns off voice from every local gamer to the newcomer, and reports the join unless the
        /// newcomer's gamertag is the active player's.
        /// </summary>
        private void session_GamerJoined(object sender, GamerJoinedEventArgs e)
        {
            for (int i = 0; i < mNetworkSession.LocalGamers.Count; i++)
            {                
                mNetworkSession.LocalGamers[i].EnableSendVoice(e.Gamer, false);
            }

            if (e.Gamer.Gamertag != mGame.mActivePlayerGamerTag) 
            {
                SetStatus(e.Gamer + " joined!");
            }
        }

        private void session_GamerLeft(object sender, GamerLeftEventArgs e)
        {
            SetStatus(e.Gamer + " left!");
        }

        /// <summary>
        /// Any host change counts as losing the game: Prepared makes the loop dispose this session
        /// and search again.
        /// </summary>
        private void session_HostLeft(object sender, HostChangedEventArgs e)
        {            
            SetStatus("Host has left the game!");
            meStatus = NetworkManager.eStatus.Prepared;
        }

        /// <summary>
        /// Looks only at the signed-in gamer on the active player index. Returns true when that
        /// gamer is on Live and a friend entry has the host's gamertag with FriendRequestSentTo
        /// false; every other case returns false, including when no gamer matches.
        /// </summary>
        public bool IsSessionRunByFriend(AvailableNetworkSession session)
        {
            bool lbWasFriend = false;

            for (int i = 0; i < Gamer.SignedInGamers.Count; ++i)
            {
                SignedInGamer gamer = Gamer.SignedInGamers[i];

                if (gamer.PlayerIndex == mGame.mActivePlayerIndex)
                {
                    if (gamer.IsSignedInToLive == false)
                    {
                        break;
                    }

                    FriendCollection lFriends = gamer.GetFriends();

                    foreach (FriendGamer lFriendGamer in lFriends)
                    {
                        if (lFriendGamer.Gamertag == session.HostGamertag)
                        {
                            if (lFriendGamer.FriendRequestSentTo == false)
                            {
                                lbWasFriend = true;
                                break;
                            }
                        }
                    }


                    // Only one gamer matches the active index, so stop after it.
                    break;
                }
            }

            return lbWasFriend;
        }

        /// <summary>
        /// Set by Exiting and ABORTFORSIGNOUT; checked by the loop condition and between local
        /// gamers in ReadPackets.
        /// </summary>
        public bool mbQuit = false;

        /// <summary>
        /// Written as the first byte of each packet. eHighScoreEntry is the only type sent or
        /// parsed here; for any other type only that byte is read.
        /// </summary>
        private enum ePacketType
        {
            eUNKNOWN = 0,
            eServerInfo = 1,
            ePlayerInfo,
            eHighScoreEntry
        }

        /// <summary>
        /// Indices into NetworkSessionProperties, shared by the search filter and by created
        /// sessions.
        /// </summary>
        private enum eSessionProperties
        {
            eJoinState = 0,
            eVersion,
        }


        public string mNetworkLog;
        
        bool[] mabGlobalNetworkIDInUse;
        NetworkGamer[] mabGlobalIDOwner;
        int[] manUnwantedIDs;

        /// <summary>
        /// The loop sees this at its next condition check and ends.
        /// </summary>
        public void Exiting(object sender, EventArgs e)
        {
            mbQuit = true;
        }

        private EventHandler<GamerJoinedEventArgs> session_GamerJoined_handler = null;
        private EventHandler<GamerLeftEventArgs> session_GamerLeft_handler = null;
        private EventHandler<HostChangedEventArgs> session_HostLeft_handler = null;        

        /// <summary>
        /// Counts loop passes: multiples of 600 rebuild the score list and multiples of 24 send
        /// while connected. Each pass sleeps at least 1 ms, so 24 passes take at least 24 ms.
        /// </summary>
        int mnUpdates = 0;

        int mnDataPacketsReceived = 0;

        /// <summary>
        /// Collects non-null entries with mnRealScore above 9000 from each table in turn: easy,
        /// easy super, hard, hard super, expert, expert super. A score of exactly 9000 is left out.
        /// Clears mbScoreListIsPopulating when done.
        /// </summary>
        private void PopulateScoreList()
        {
            mScoreTransmissionList.Clear();


            for (int i = 0; i < mGame.mHighScoreManager.mHighScores_Easy.Count; ++i)
            {
                if (i < mGame.mHighScoreManager.mHighScores_Easy.Count)
                {
                    if (mGame.mHighScoreManager.mHighScores_Easy[i] != null)
                    {
                        if (mGame.mHighScoreManager.mHighScores_Easy[i].mnRealScore > 9000)
                        {
                            mScoreTransmissionList.Add(mGame.mHighScoreManager.mHighScores_Easy[i]);
                        }
                    }
                }
            }

            for (int i = 0; i < mGame.mHighScoreManager.mHighScores_Easy_Super.Count; ++i)
            {
                if (i < mGame.mHighScoreManager.mHighScores_Easy_Super.Count)
                {
                    if (mGame.mHighScoreManager.mHighScores_Easy_Super[i] != null)
                    {
                        if (mGame.mHighScoreManager.mHighScores_Easy_Super[i].mnRealScore > 9000)
                        {
                            mScoreTransmissionList.Add(mGame.mHighScoreManager.mHighScores_Easy_Super[i]);
                        }
                    }
                }
            }

            for (int i = 0; i < mGame.mHighScoreManager.mHighScores_Hard.Count; ++i)
            {
                if (i < mGame.mHighScoreManager.mHighScores_Hard.Count)
                {
                    if (mGame.mHighScoreManager.mHighScores_Hard[i] != null)
                    {
                        if (mGame.mHighScoreManager.mHighScores_Hard[i].mnRealScore > 9000)
                        {
                            mScoreTransmissionList.Add(mGame.mHighScoreManager.mHighScores_Hard[i]);
                        }
                    }
                }
            }

            for (int i = 0; i < mGame.mHighScoreManager.mHighScores_Hard_Super.Count; ++i)
            {
                if (i < mGame.mHighScoreManager.mHighScores_Hard_Super.Count)
                {
                    if (mGame.mHighScoreManager.mHighScores_Hard_Super[i] != null)
                    {
                        if (mGame.mHighScoreManager.mHighScores_Hard_Super[i].mnRealScore > 9000)
                        {
                            mScoreTransmissionList.Add(mGame.mHighScoreManager.mHighScores_Hard_Super[i]);
                        }
                    }
                }
            }

            for (int i = 0; i < mGame.mHighScoreManager.mHighScores_Expert.Count; ++i)
            {
                if (i < mGame.mHighScoreManager.mHighScores_Expert.Count)
                {
                    if (mGame.mHighScoreManager.mHighScores_Expert[i] != null)
                    {
                        if (mGame.mHighScoreManager.mHighScores_Expert[i].mnRealScore > 9000)
                        {
                            mScoreTransmissionList.Add(mGame.mHighScoreManager.mHighScores_Expert[i]);
                        }
                    }
                }
            }

            for (int i = 0; i < mGame.mHighScoreManager.mHighScores_Expert_Super.Count; ++i)
            {
                if (i < mGame.mHighScoreManager.mHighScores_Expert_Super.Count)
                {
                    if (mGame.mHighScoreManager.mHighScores_Expert_Super[i] != null)
                    {
                        if (mGame.mHighScoreManager.mHighScores_Expert_Super[i].mnRealScore > 9000)
                        {
                            mScoreTransmissionList.Add(mGame.mHighScoreManager.mHighScores_Expert_Super[i]);
                        }
                    }
                }
            }


            mbScoreListIsPopulating = false;
        }

        Stopwatch mLoadTimer = new Stopwatch();

        Timer mTimer;

        /// <summary>
        /// Loop body of the dedicated thread. After its 1 ms sleep, each pass does the periodic
        /// list rebuild, then the session pump or teardown, then the state actions. This order lets
        /// one pass carry a lost session straight into a new search.
        /// </summary>
        private void UpdateInternal()
        {

            // Pins this thread to hardware thread 5.
            mUpdateThread.SetProcessorAffinity(new int[] { 5 });

            do
            {
                System.Threading.Thread.Sleep(1);

                Stopwatch lInternalPacketSendTimer = new Stopwatch();
                lInternalPacketSendTimer.Start();

                mnUpdates++;

                // PopulateScoreList runs on this same thread, so the flag is clear again by the
                // time this pass reaches the send below.
                if ((mnUpdates % 600) == 0)
                {                     
                    if (mbScoreListIsPopulating == false)
                    {
                        mbScoreListIsPopulating = true;
                        PopulateScoreList();
                    }                    
                }


                if (mNetworkSession != null)
                {
                    if ((meStatus == NetworkManager.eStatus.Hosting) || (meStatus == NetworkManager.eStatus.Connected))
                    {
                        // No host means the session is gone: dispose it and set Prepared, which
                        // the branch below turns into a new search in this same pass.
                        if (mNetworkSession.Host == null)
                        {
                            lInternalPacketSendTimer.Stop();

                            Thread.Sleep(1);

                            if (mNetworkSession != null)
                            {
                                mNetworkSession.Dispose();
                                mNetworkSession = null;
                            }

                            meStatus = NetworkManager.eStatus.Prepared;

                        }
                        else
                        {
                            // Pumps the session; the GamerJoined, GamerLeft and HostChanged
                            // handlers are raised from here.
                            mNetworkSession.Update();
                        }
                       
                    }
                }


                // Disposes any leftover session before searching, since BeginSearch throws if one
                // exists; BeginSearch sets Searching, so this runs once per search.
                if ((meStatus == eStatus.Prepared))
                {
                    Stopwatch lSearchTimer = new Stopwatch();

                    lSearchTimer.Start();

                    if (mNetworkSession != null)
                    {
                        mNetworkSession.Dispose();
                        mNetworkSession = null;
                    }

                    BeginSearch();

                    // Writes to the console only when starting the search took over 1 ms.
                    if (lSearchTimer.Elapsed.TotalMilliseconds > 1)
                    {
                        mGame.mConsole.SubmitMessage("Search:" + (float)lInternalPacketSendTimer.Elapsed.TotalMilliseconds);
                    }
                }

                if (meStatus == eStatus.Searching)
                {
                    if ((mnUpdates % 600) == 0)
                    {
                        mGame.mConsole.SubmitMessage("Searching...");
                    }
                }

                if (meStatus == eStatus.CreateSessionNow)
                {
                    CreateSession();
                }

                // AwaitingJoin is set before BeginJoin so the next pass does not join again; the
                // first search result is the one joined.
                if (meStatus == eStatus.Joining)
                {
                    SetStatus("Awaiting join!");

                    meStatus = NetworkManager.eStatus.AwaitingJoin;                    

                    NetworkSession.BeginJoin(mSessionList[0], new AsyncCallback(joinCompleteResult), mSessionJoinObject);
                }

                if ((meStatus == NetworkManager.eStatus.Hosting) || (meStatus == NetworkManager.eStatus.Connected))
                {

                    // Sends one score every 24th pass, so passes 24 and 48 send and pass 30 does
                    // not; reading still happens on every pass.
                    int lnSendEvery = 24;

                    if ((mnUpdates % lnSendEvery) == 0)
                    {
                        Stopwatch lSendGamePlayerPacketsTimer = new Stopwatch();
                        lSendGamePlayerPacketsTimer.Start();

                        SendGamePlayerPackets();

                        lInternalPacketSendTimer.Stop();
                        lSendGamePlayerPacketsTimer.Stop();

                        if (lSendGamePlayerPacketsTimer.Elapsed.TotalMilliseconds > 1)
                        {
                            mGame.mConsole.SubmitMessage("T:" + (float)lInternalPacketSendTimer.Elapsed.TotalMilliseconds);
                        }
                    }

                    ReadPackets();
                }



                lInternalPacketSendTimer.Stop();

            }
            while (mbQuit == false && mUpdateThread == Thread.CurrentThread);
        }

        /// <summary>
        /// Drains every queued packet for each local gamer and hands each to ReadDataPacket with
        /// the sender's round-trip time; quits between gamers once mbQuit is set.
        /// </summary>
        private void ReadPackets()
        {
            Stopwatch lPacketReceivedsTimer = new Stopwatch();
            lPacketReceivedsTimer.Start();

            for (int i = 0; i < mNetworkSession.LocalGamers.Count; i++)
            {
                if (mbQuit == true)
                {
                    break;
                }
                
                while (mNetworkSession.LocalGamers[i].IsDataAvailable == true)
                {
                    mNetworkSession.LocalGamers[i].ReceiveData(mPacketReader, out mIncomingSender);                    

                    // A packet without a sender is not parsed; the next ReceiveData replaces the
                    // reader's contents.
                    if (mIncomingSender != null)
                    {
                        ReadDataPacket((float)mIncomingSender.RoundtripTime.TotalMilliseconds, mIncomingSender);
                    }
                    
                }                
            }

            lPacketReceivedsTimer.Stop();

            if (lPacketReceivedsTimer.Elapsed.TotalMilliseconds > 1)
            {
                mGame.mConsole.SubmitMessage("RDP:" + (float)lPacketReceivedsTimer.Elapsed.TotalMilliseconds);
            }
        }

        /// <summary>
        /// Reads the type byte. For a score entry it reads the fields in the exact order
        /// SendGamePlayerPackets writes them (string, Int64, three Int32, string) and inserts the
        /// entry into the high score manager. Both sides must change together.
        /// </summary>
        private void ReadDataPacket(float lrLag, NetworkGamer sender)
        {
            mnDataPacketsReceived++;

            ePacketType lPacketType = ePacketType.eUNKNOWN;

            lPacketType = (ePacketType)mPacketReader.ReadByte();            


            if (lPacketType == ePacketType.eHighScoreEntry)
            {
                ScoreEntry lEntry = new ScoreEntry();

                lEntry.mGamerTag = mPacketReader.ReadString();
                lEntry.mnRealScore = mPacketReader.ReadInt64();
                lEntry.mPilot = mPacketReader.ReadInt32();
                lEntry.mDifficulty = mPacketReader.ReadInt32();
                lEntry.mSuperStyle = mPacketReader.ReadInt32();
                lEntry.mGameVersion = mPacketReader.ReadString();

                mGame.mConsole.SubmitMessage("NetworkManager.cs -RCV- " + lEntry.mGamerTag + "(" + lEntry.mnRealScore + ")");

                mGame.mHighScoreManager.InsertScore(lEntry);
            }
        }

        /// <summary>
        /// mnNextEasyHighScoreEntry is the rotating cursor into the whole transmission list, not
        /// only easy scores.
        /// </summary>
        int mnNextEasyHighScoreEntry = 0;
        int mnNextStandardHighScoreEntry = 0;
        int mnNextHardHighScoreEntry = 0;

        /// <summary>
        /// Sends one list entry per call, from each local gamer to every remote gamer still in the
        /// session, then advances the cursor.
        /// </summary>
        private void SendGamePlayerPackets()
        {
            if (mbScoreListIsPopulating == true)
            {
                return;
            }

            if (mScoreTransmissionList.Count <= 0)
            {
                return;
            }

            ScoreEntry lEntry = null;

            try
            {
                // A cursor past the end, as after the list shrinks on a rebuild, throws here. The
                // catch resets it to 0, and with lEntry still null this round sends nothing.
                lEntry = mScoreTransmissionList[mnNextEasyHighScoreEntry];
            }
            catch
            {
                mnNextEasyHighScoreEntry = 0;
            }

            if (lEntry == null)
            {
                return;
            }

            mnNextEasyHighScoreEntry++;
            // Wraps the cursor: with 3 entries, a cursor of 2 becomes 3 and then 0.
            mnNextEasyHighScoreEntry %= mScoreTransmissionList.Count;

            foreach (LocalNetworkGamer LocalGamer in mNetworkSession.LocalGamers)
            {
                foreach (NetworkGamer RemoteGamer in mNetworkSession.RemoteGamers)
                {
                    if (RemoteGamer.HasLeftSession == false)
                    {                    
                        // The packet is written again for each recipient because SendData sends
                        // the writer's contents and resets it.
                        mPacketWriter.Write((byte)ePacketType.eHighScoreEntry);
                        mPacketWriter.Write(lEntry.mGamerTag);
                        mPacketWriter.Write(lEntry.mnRealScore);
                        mPacketWriter.Write(lEntry.mPilot);
                        mPacketWriter.Write(lEntry.mDifficulty);
                        mPacketWriter.Write(lEntry.mSuperStyle);
                        mPacketWriter.Write(lEntry.mGameVersion);

                        // None gives no delivery or order guarantee; a lost score comes around
                        // again on a later rotation.
                        LocalGamer.SendData(mPacketWriter, SendDataOptions.None, RemoteGamer);
                    }
                }
            }


        }

        /// <summary>
        /// Does nothing before Prepare. Otherwise it disposes the session under Resetting and sets
        /// Prepared, so the still-running loop starts a fresh search; the thread itself is left
        /// alone.
        /// </summary>
        internal void SafelyReset()
        {
            if (meStatus == NetworkManager.eStatus.NotStarted)
            {
                return;
            }

            SetStatus("Network session resetting...");
            meStatus = NetworkManager.eStatus.Resetting;
            Thread.Sleep(1);

            if (mNetworkSession != null)
            {
                mNetworkSession.Dispose();
                mNetworkSession = null;
            }

            meStatus = NetworkManager.eStatus.Prepared;
        }

        public void ShutDown()
        {    
        }

        public void SetNetworkingEnabled(bool lbNetworkingEnabled)
        {
            // Stored inverted: disabling networking sets this to true.
            mNetworkSessionDisabled = !lbNetworkingEnabled;
        }

        public bool mbCleanupComplete = false;
        
        /// <summary>
        /// Only sets the flag; the thread and session are untouched.
        /// </summary>
        public void CleanUp()
        {
            mbCleanupComplete = true;            
        }
    }
}
