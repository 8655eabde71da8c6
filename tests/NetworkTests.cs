/*
 * Tests NetworkManager's session thread against the game's in-process NetworkSession: hosting when
 * no session exists, joining one that does, exchanging high score packets, and stopping on
 * failures, on sign-out and on exit. Gamer identity comes from the GAMER_TAG environment variable,
 * so the tests switch it between the host, peer and other tags around each create, find and join,
 * and Dispose restores the value saved at construction. Start resets the manager with
 * ABORTFORSIGNOUT before Prepare. WaitFor polls from the test thread, because the manager changes
 * status on its own thread. Dispose also clears the injected find and join failures and disposes
 * every session the test opened.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Microsoft.Xna.Framework.Net;
using Xunit;

namespace Chronoblast.Tests
{
    // NetworkManager as the game starts it, on the in-process session stand-in. A second gamer
    // (another GAMER_TAG) finds and joins the game's session through the stand-in.
    [Collection("Game")]
    public class NetworkTests : IDisposable
    {
        private const string HOST_TAG = "NetHost";
        private const string PEER_TAG = "NetPeer";
        /// <summary>
        /// Ten seconds bounds every wait on the manager's thread, so WaitFor returns false instead
        /// of hanging.
        /// </summary>
        private static readonly TimeSpan TIMEOUT = TimeSpan.FromSeconds(10);

        private readonly Game1 mGame;
        private readonly GameFixture mFixture;
        /// <summary>
        /// Read when the test object is built, before the constructor overwrites GAMER_TAG, so
        /// Dispose can restore it.
        /// </summary>
        private readonly string mSavedTag = Environment.GetEnvironmentVariable("GAMER_TAG");
        private NetworkManager mNet;
        private NetworkSession mPeer;
        private NetworkSession mOther;

        public NetworkTests(GameFixture fixture)
        {
            mFixture = fixture;
            mGame = fixture.Game;
            // A new HighScoreManager keeps score tables left by earlier tests on the shared game
            // from affecting this test's counts.
            mGame.mHighScoreManager = new HighScoreManager(mGame);
            Environment.SetEnvironmentVariable("GAMER_TAG", HOST_TAG);
        }

        public void Dispose()
        {
            // The failure hooks are static fields, so leaving one set would make the next test's
            // find or join fail as well.
            NetworkSession.mFindFailure = null;
            NetworkSession.mJoinFailure = null;
            if (mNet != null)
            {
                mNet.ABORTFORSIGNOUT();
            }
            if (mPeer != null)
            {
                mPeer.Dispose();
            }
            if (mOther != null)
            {
                mOther.Dispose();
            }
            Environment.SetEnvironmentVariable("GAMER_TAG", mSavedTag);
        }

        // As Game1 does once the game is loaded and a profile is signed in.
        private void Start()
        {
            mNet = mGame.mNetworkManager;
            // Aborting first means Prepare always starts from NotStarted, whether or not the game
            // had already started the manager.
            mNet.ABORTFORSIGNOUT();
            mNet.Prepare();
        }

        private static bool WaitFor(Func<bool> condition)
        {
            // Polls every 5 ms until the condition holds or TIMEOUT passes.
            Stopwatch lTimer = Stopwatch.StartNew();
            while (!condition())
            {
                if (lTimer.Elapsed > TIMEOUT)
                {
                    return false;
                }
                Thread.Sleep(5);
            }
            return true;
        }

        private static AvailableNetworkSessionCollection Find()
        {
            NetworkSessionProperties lProperties = new NetworkSessionProperties();
            // The search matches the two session properties the manager's sessions carry: property
            // 0 must be the not-full join state and property 1 must be this NETWORK_VERSION.
            lProperties[0] = (int)NetworkManager.SessionJoinState.JoinStateNotFull;
            lProperties[1] = NetworkManager.NETWORK_VERSION;
            // EndFind is called straight after BeginFind, so Find blocks until the search for one
            // local gamer returns.
            return NetworkSession.EndFind(NetworkSession.BeginFind(NetworkSessionType.PlayerMatch, 1, lProperties, null, null));
        }

        // The second gamer finds the one session there is (the game's) and joins it.
        private NetworkSession JoinAsPeer()
        {
            // The tag is switched before the find and the join, so the joined session's local
            // gamer is the peer. The tag stays switched until Dispose restores it.
            Environment.SetEnvironmentVariable("GAMER_TAG", PEER_TAG);
            AvailableNetworkSessionCollection lFound = Find();
            // Exactly one session must exist, and it must be hosted by the game under HOST_TAG.
            Assert.Single(lFound);
            Assert.Equal(HOST_TAG, lFound[0].HostGamertag);
            mPeer = NetworkSession.EndJoin(NetworkSession.BeginJoin(lFound[0], null, null));
            Assert.Equal(PEER_TAG, mPeer.LocalGamers[0].Gamertag);
            return mPeer;
        }

        private static ScoreEntry Score(string tag, long score, int pilot, ePlayDifficulty difficulty, eSuperStyle style)
        {
            return new ScoreEntry { mGamerTag = tag, mnRealScore = score, mPilot = pilot, mDifficulty = (int)difficulty, mSuperStyle = (int)style, mGameVersion = "1.01" };
        }

        [Fact]
        public void WithNoOtherPeerTheGameHostsASessionAlone()
        {
            // A sign-out stops it; the game starts it again for whoever signs in next.
            mGame.ForceSignOut();
            mNet = mGame.mNetworkManager;
            Assert.Equal(NetworkManager.eStatus.NotStarted, mNet.meStatus);
            Assert.True(mFixture.StepUntil(() => Game1.GameState == eGameState.MainMenu, 600));

            Assert.True(WaitFor(() => mNet.meStatus == NetworkManager.eStatus.Hosting), "status " + mNet.meStatus);
            Assert.Equal(HOST_TAG, mNet.mNetworkSession.Host.Gamertag);
            Assert.Empty(mNet.mNetworkSession.RemoteGamers);
            // Thirty-one is the session's gamer limit, the same maximum the failed-join test uses
            // when it creates a session by hand.
            Assert.Equal(31, mNet.mNetworkSession.MaxGamers);
        }

        [Fact]
        public void AHeldScoreReachesTheJoinedGamerInTheGamesPacketLayout()
        {
            HighScoreManager lScores = mGame.mHighScoreManager;
            lScores.InsertScore(Score("Ace", 123456, 2, ePlayDifficulty.hard, eSuperStyle.coop));
            // Not sent: the standard tables are not shared, and scores of 9000 or less never are.
            lScores.InsertScore(Score("Standard", 777777, 1, ePlayDifficulty.normal, eSuperStyle.coop));
            lScores.InsertScore(Score("Low", 9000, 1, ePlayDifficulty.easy, eSuperStyle.coop));
            // Only the hard table is checked: Ace is its single entry, and every packet read below
            // must carry Ace.
            Assert.Single(lScores.mHighScores_Hard);

            Start();
            Assert.True(WaitFor(() => mNet.meStatus == NetworkManager.eStatus.Hosting), "status " + mNet.meStatus);
            LocalNetworkGamer lPeer = JoinAsPeer().LocalGamers[0];
            // The manager's status text reports the peer's join.
            Assert.Equal(PEER_TAG + " joined!", mNet.mNetworkStatus);

            PacketReader lReader = new PacketReader();
            // Three identical packets are read, so the held score has to arrive at the peer at
            // least three times.
            for (int i = 0; i < 3; i++)
            {
                Assert.True(WaitFor(() => lPeer.IsDataAvailable), "no packet " + i);
                NetworkGamer lSender;
                // ReceiveData returns the packet length, which is compared with how far the reader
                // got.
                int lnLength = lPeer.ReceiveData(lReader, out lSender);

                Assert.Equal(HOST_TAG, lSender.Gamertag);
                // The layout is a type byte of 3, the gamertag string, the score as Int64, then
                // pilot, difficulty and super style as Int32, then the version string.
                Assert.Equal(3, lReader.ReadByte());
                Assert.Equal("Ace", lReader.ReadString());
                Assert.Equal(123456L, lReader.ReadInt64());
                Assert.Equal(2, lReader.ReadInt32());
                Assert.Equal((int)ePlayDifficulty.hard, lReader.ReadInt32());
                Assert.Equal((int)eSuperStyle.coop, lReader.ReadInt32());
                Assert.Equal("1.01", lReader.ReadString());
                // The reader must end exactly at the packet length, which shows no field is
                // missing or extra.
                Assert.Equal(lnLength, (int)lReader.BaseStream.Position);
            }
        }

        [Fact]
        public void AScorePacketFromTheJoinedGamerEndsUpInTheHighScoreTable()
        {
            Start();
            Assert.True(WaitFor(() => mNet.meStatus == NetworkManager.eStatus.Hosting), "status " + mNet.meStatus);
            NetworkSession lPeerSession = JoinAsPeer();

            PacketWriter lWriter = new PacketWriter();
            // Writes the same layout the host sends: type byte 3, tag, score, pilot, difficulty,
            // style and version.
            lWriter.Write((byte)3);
            lWriter.Write(PEER_TAG);
            lWriter.Write(98765L);
            lWriter.Write(1);
            lWriter.Write((int)ePlayDifficulty.expert);
            lWriter.Write((int)eSuperStyle.soloplay);
            lWriter.Write("1.01");
            // The packet goes to the host only.
            lPeerSession.LocalGamers[0].SendData(lWriter, SendDataOptions.None, lPeerSession.Host);
            // Sending empties the writer, so its length is 0 afterwards.
            Assert.Equal(0, lWriter.Length);

            HighScoreManager lScores = mGame.mHighScoreManager;
            // An expert solo score of 98765, above 9000, is expected in the Expert Super table.
            // The wait covers the manager's thread reading the packet.
            Assert.True(WaitFor(() => lScores.mHighScores_Expert_Super.Count == 1), "score not received");
            ScoreEntry lEntry = lScores.mHighScores_Expert_Super[0];
            Assert.Equal(PEER_TAG, lEntry.mGamerTag);
            Assert.Equal(98765L, lEntry.mnRealScore);
            Assert.Equal(1, lEntry.mPilot);
            Assert.Equal((int)ePlayDifficulty.expert, lEntry.mDifficulty);
            Assert.Equal((int)eSuperStyle.soloplay, lEntry.mSuperStyle);
            Assert.Equal("1.01", lEntry.mGameVersion);
        }

        [Fact]
        public void AFailedSearchStopsTheThreadAndTheGameGoesOn()
        {
            NetworkSession.mFindFailure = new InvalidOperationException("The network is not available");
            Start();

            // The failure must leave the manager NotStarted, with its thread reference cleared and
            // no session, while the test thread carries on.
            Assert.True(WaitFor(() => mNet.meStatus == NetworkManager.eStatus.NotStarted && mNet.mUpdateThread == null), "status " + mNet.meStatus);
            Assert.Null(mNet.mNetworkSession);

            // Started again once the network is back, it hosts.
            NetworkSession.mFindFailure = null;
            // With the failure cleared, a second Prepare on the same manager must reach Hosting.
            mNet.Prepare();
            Assert.True(WaitFor(() => mNet.meStatus == NetworkManager.eStatus.Hosting), "status " + mNet.meStatus);
        }

        [Fact]
        public void AFailedJoinStopsTheThreadAndTheGameGoesOn()
        {
            // Another gamer already hosts, so the game finds that session and tries to join it.
            Environment.SetEnvironmentVariable("GAMER_TAG", "NetOther");
            // Made under the NetOther tag with one local gamer and at most 31 gamers, so its host
            // is a different gamer from the game.
            mOther = NetworkSession.EndCreate(NetworkSession.BeginCreate(NetworkSessionType.PlayerMatch, 1, 31, null, null));
            // These values match what Find searches for, so the game's own search finds this
            // session.
            mOther.SessionProperties[0] = (int)NetworkManager.SessionJoinState.JoinStateNotFull;
            mOther.SessionProperties[1] = NetworkManager.NETWORK_VERSION;
            // The tag goes back to HOST_TAG before Start, so the manager searches and joins as the
            // game's gamer.
            Environment.SetEnvironmentVariable("GAMER_TAG", HOST_TAG);
            NetworkSession.mJoinFailure = new InvalidOperationException("The session is no longer available");
            Start();

            Assert.True(WaitFor(() => mNet.meStatus == NetworkManager.eStatus.NotStarted && mNet.mUpdateThread == null), "status " + mNet.meStatus);
            Assert.Null(mNet.mNetworkSession);
            // The failed join must leave the other session with no remote gamers.
            Assert.Empty(mOther.RemoteGamers);

            // Started again, the join goes through.
            NetworkSession.mJoinFailure = null;
            mNet.Prepare();
            // A session already exists, so the manager ends Connected as a joiner instead of
            // Hosting.
            Assert.True(WaitFor(() => mNet.meStatus == NetworkManager.eStatus.Connected), "status " + mNet.meStatus);
            Assert.Equal("NetOther", mNet.mNetworkSession.Host.Gamertag);
            Assert.Single(mOther.RemoteGamers);
        }

        [Fact]
        public void SignOutAndExitStopTheThread()
        {
            Start();
            Assert.True(WaitFor(() => mNet.meStatus == NetworkManager.eStatus.Hosting), "status " + mNet.meStatus);
            Thread lThread = mNet.mUpdateThread;
            // A background thread cannot keep the process alive by itself.
            Assert.True(lThread.IsBackground);

            mNet.ABORTFORSIGNOUT();
            // ABORTFORSIGNOUT has finished with the thread by the time it returns, so IsAlive is
            // checked with no wait.
            Assert.False(lThread.IsAlive);
            Assert.Equal(NetworkManager.eStatus.NotStarted, mNet.meStatus);
            // After sign-out the game's session can no longer be found.
            Assert.Empty(Find());

            mNet.Prepare();
            Assert.True(WaitFor(() => mNet.meStatus == NetworkManager.eStatus.Hosting), "status " + mNet.meStatus);
            lThread = mNet.mUpdateThread;
            // Exiting is called with the game as sender, and Join with the timeout checks that the
            // new thread then ends.
            mNet.Exiting(mGame, EventArgs.Empty);
            Assert.True(lThread.Join(TIMEOUT));
        }
    }
}
