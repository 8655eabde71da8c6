// Stand-in for the online session service (XNA's Microsoft.Xna.Framework.Net), kept inside the process.
// Sessions made with BeginCreate are held in one list that BeginFind searches and BeginJoin joins; each
// NetworkSession object is one member's view of a shared session. Data sent to a gamer waits in its queue.
// There is no host migration: when the host leaves, the session ends and the others see no Host.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using Microsoft.Xna.Framework.GamerServices;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Tests")]

namespace Microsoft.Xna.Framework.Net
{
    public enum NetworkSessionType
    {
        Local,
        SystemLink,
        PlayerMatch,
        Ranked,
    }

    public enum SendDataOptions
    {
        None,
        Reliable,
        InOrder,
        ReliableInOrder,
        Chat,
    }

    public class NetworkSessionProperties
    {
        private readonly int?[] maValues = new int?[8];

        public int? this[int index]
        {
            get { return maValues[index]; }
            set { maValues[index] = value; }
        }
    }

    public class NetworkGamer : Gamer
    {
        internal SharedSession mSession;
        /// <summary>
        /// Always zero in this stub; in XNA it reports the measured round-trip latency to that
        /// gamer.
        /// </summary>
        public TimeSpan RoundtripTime { get { return TimeSpan.Zero; } }
        public bool HasLeftSession { get; internal set; }
    }

    public class LocalNetworkGamer : NetworkGamer
    {
        internal readonly Queue<KeyValuePair<NetworkGamer, byte[]>> mInbox = new Queue<KeyValuePair<NetworkGamer, byte[]>>();

        public bool IsDataAvailable
        {
            get { lock (mSession) { return mInbox.Count > 0; } }
        }

        /// <summary>
        /// An empty body in this stub, so voice is never sent or blocked; in XNA this turns voice
        /// from this gamer to that remote gamer on or off.
        /// </summary>
        public void EnableSendVoice(NetworkGamer remoteGamer, bool enable)
        {
        }

        /// <summary>
        /// The options argument is ignored in this stub: every packet is queued and arrives
        /// complete and in order. In XNA, the unreliable or unordered options may drop packets or
        /// deliver them out of order.
        /// </summary>
        public void SendData(PacketWriter data, SendDataOptions options, NetworkGamer recipient)
        {
            byte[] lBytes = data.TakeBytes();
            LocalNetworkGamer lTarget = recipient as LocalNetworkGamer;
            if (lTarget == null || lTarget.HasLeftSession)
            {
                return;
            }
            lock (mSession)
            {
                lTarget.mInbox.Enqueue(new KeyValuePair<NetworkGamer, byte[]>(this, lBytes));
            }
        }

        public int ReceiveData(PacketReader data, out NetworkGamer sender)
        {
            KeyValuePair<NetworkGamer, byte[]> lPacket;
            lock (mSession)
            {
                lPacket = mInbox.Dequeue();
            }
            sender = lPacket.Key;
            data.Fill(lPacket.Value);
            return lPacket.Value.Length;
        }
    }

    public class GamerCollection<T> : ReadOnlyCollection<T> where T : Gamer
    {
        public GamerCollection(IList<T> list) : base(list) { }
    }

    public class GamerJoinedEventArgs : EventArgs
    {
        public GamerJoinedEventArgs(NetworkGamer gamer) { Gamer = gamer; }
        public NetworkGamer Gamer { get; private set; }
    }

    public class GamerLeftEventArgs : EventArgs
    {
        public GamerLeftEventArgs(NetworkGamer gamer) { Gamer = gamer; }
        public NetworkGamer Gamer { get; private set; }
    }

    public class HostChangedEventArgs : EventArgs
    {
    }

    public class AvailableNetworkSession
    {
        internal SharedSession mSession;
        public string HostGamertag { get { return mSession.mHost.Gamertag; } }
    }

    public class AvailableNetworkSessionCollection : ReadOnlyCollection<AvailableNetworkSession>, IDisposable
    {
        public AvailableNetworkSessionCollection(IList<AvailableNetworkSession> list) : base(list) { }
        public void Dispose() { }
    }

    public class PacketWriter : BinaryWriter
    {
        public PacketWriter() : base(new MemoryStream()) { }

        public int Length { get { return (int)BaseStream.Length; } }

        // What has been written, leaving the writer empty as a send does.
        internal byte[] TakeBytes()
        {
            Flush();
            MemoryStream lStream = (MemoryStream)BaseStream;
            byte[] lBytes = lStream.ToArray();
            lStream.SetLength(0);
            return lBytes;
        }
    }

    public class PacketReader : BinaryReader
    {
        public PacketReader() : base(new MemoryStream()) { }

        public int Length { get { return (int)BaseStream.Length; } }

        internal void Fill(byte[] lBytes)
        {
            MemoryStream lStream = (MemoryStream)BaseStream;
            lStream.SetLength(0);
            lStream.Write(lBytes, 0, lBytes.Length);
            lStream.Position = 0;
        }
    }

    // One session as the service holds it; every member's NetworkSession looks at it.
    internal class SharedSession
    {
        internal static readonly List<SharedSession> mSessions = new List<SharedSession>();

        internal NetworkSessionType mType;
        internal NetworkSessionProperties mProperties = new NetworkSessionProperties();
        internal int mnMaxGamers;
        internal LocalNetworkGamer mHost;
        internal readonly List<LocalNetworkGamer> mGamers = new List<LocalNetworkGamer>();
        internal readonly List<NetworkSession> mViews = new List<NetworkSession>();
    }

    public class NetworkSession : IDisposable
    {
        private readonly SharedSession mShared;
        private readonly LocalNetworkGamer mLocal;

        public event EventHandler<GamerJoinedEventArgs> GamerJoined;
        public event EventHandler<GamerLeftEventArgs> GamerLeft;
        public event EventHandler<HostChangedEventArgs> HostChanged;

        private NetworkSession(SharedSession shared)
        {
            mShared = shared;
            mLocal = new LocalNetworkGamer { Gamertag = Gamer.SignedInGamers[0].Gamertag, mSession = shared };
            lock (shared)
            {
                List<NetworkSession> lOthers = new List<NetworkSession>(shared.mViews);
                shared.mGamers.Add(mLocal);
                shared.mViews.Add(this);
                if (shared.mHost == null)
                {
                    shared.mHost = mLocal;
                }
                foreach (NetworkSession lView in lOthers)
                {
                    if (lView.GamerJoined != null)
                    {
                        lView.GamerJoined(lView, new GamerJoinedEventArgs(mLocal));
                    }
                }
            }
        }

        public NetworkSessionProperties SessionProperties { get { return mShared.mProperties; } }

        public int MaxGamers
        {
            get { return mShared.mnMaxGamers; }
            set { mShared.mnMaxGamers = value; }
        }

        public NetworkGamer Host { get { lock (mShared) { return mShared.mHost; } } }

        public GamerCollection<LocalNetworkGamer> LocalGamers
        {
            get { return new GamerCollection<LocalNetworkGamer>(new List<LocalNetworkGamer> { mLocal }); }
        }

        public GamerCollection<NetworkGamer> RemoteGamers
        {
            get
            {
                lock (mShared)
                {
                    return new GamerCollection<NetworkGamer>(mShared.mGamers.FindAll(g => g != mLocal).ConvertAll(g => (NetworkGamer)g));
                }
            }
        }

        /// <summary>
        /// Does nothing in this stub. Joins and leaves take effect at once and raise GamerJoined
        /// and GamerLeft on the caller's thread, inside the joining constructor or Dispose. XNA
        /// pumps the network and raises these events during Update.
        /// </summary>
        public void Update()
        {
        }

        // Leaving: the others are told; when the host leaves, the session ends for everyone.
        public void Dispose()
        {
            lock (SharedSession.mSessions)
            {
                if (mShared.mHost == mLocal)
                {
                    SharedSession.mSessions.Remove(mShared);
                }
            }
            lock (mShared)
            {
                if (mLocal.HasLeftSession)
                {
                    return;
                }
                mLocal.HasLeftSession = true;
                mShared.mGamers.Remove(mLocal);
                mShared.mViews.Remove(this);
                bool lbHostLeft = mShared.mHost == mLocal;
                if (lbHostLeft)
                {
                    mShared.mHost = null;
                }
                foreach (NetworkSession lView in mShared.mViews)
                {
                    if (lView.GamerLeft != null)
                    {
                        lView.GamerLeft(lView, new GamerLeftEventArgs(mLocal));
                    }
                }
            }
        }

        // What the service answers to every find or join while set, as when the network is lost (tests set it).
        internal static Exception mFindFailure;
        internal static Exception mJoinFailure;

        /// <summary>
        /// Every Begin call in this stub finishes before it returns and runs the callback on the
        /// caller's thread. XNA completes these operations asynchronously.
        /// </summary>
        private static IAsyncResult Complete(object result, AsyncCallback callback, object state)
        {
            CompletedResult lResult = new CompletedResult(state, result);
            if (callback != null)
            {
                callback(lResult);
            }
            return lResult;
        }

        private static T Result<T>(IAsyncResult result)
        {
            Exception lError = ((CompletedResult)result).Result as Exception;
            if (lError != null)
            {
                throw lError;
            }
            return (T)((CompletedResult)result).Result;
        }

        public static IAsyncResult BeginCreate(NetworkSessionType sessionType, int maxLocalGamers, int maxGamers, AsyncCallback callback, object asyncState)
        {
            SharedSession lShared = new SharedSession { mType = sessionType, mnMaxGamers = maxGamers };
            NetworkSession lSession = new NetworkSession(lShared);
            lock (SharedSession.mSessions)
            {
                SharedSession.mSessions.Add(lShared);
            }
            return Complete(lSession, callback, asyncState);
        }

        public static NetworkSession EndCreate(IAsyncResult result)
        {
            return Result<NetworkSession>(result);
        }

        // Open sessions of the type whose properties match every property the searcher gave.
        public static IAsyncResult BeginFind(NetworkSessionType sessionType, int maxLocalGamers, NetworkSessionProperties searchProperties, AsyncCallback callback, object asyncState)
        {
            List<AvailableNetworkSession> lFound = new List<AvailableNetworkSession>();
            if (mFindFailure != null)
            {
                return Complete(mFindFailure, callback, asyncState);
            }
            lock (SharedSession.mSessions)
            {
                foreach (SharedSession lShared in SharedSession.mSessions)
                {
                    bool lbMatch = lShared.mType == sessionType && lShared.mGamers.Count + maxLocalGamers <= lShared.mnMaxGamers;
                    for (int i = 0; i < 8 && lbMatch && searchProperties != null; i++)
                    {
                        lbMatch = searchProperties[i] == null || searchProperties[i] == lShared.mProperties[i];
                    }
                    if (lbMatch)
                    {
                        lFound.Add(new AvailableNetworkSession { mSession = lShared });
                    }
                }
            }
            return Complete(new AvailableNetworkSessionCollection(lFound), callback, asyncState);
        }

        public static AvailableNetworkSessionCollection EndFind(IAsyncResult result)
        {
            return Result<AvailableNetworkSessionCollection>(result);
        }

        public static IAsyncResult BeginJoin(AvailableNetworkSession availableSession, AsyncCallback callback, object asyncState)
        {
            object lResult;
            lock (SharedSession.mSessions)
            {
                SharedSession lShared = availableSession.mSession;
                if (mJoinFailure != null)
                {
                    lResult = mJoinFailure;
                }
                else if (!SharedSession.mSessions.Contains(lShared) || lShared.mGamers.Count >= lShared.mnMaxGamers)
                {
                    lResult = new InvalidOperationException("The session is no longer available");
                }
                else
                {
                    lResult = new NetworkSession(lShared);
                }
            }
            return Complete(lResult, callback, asyncState);
        }

        public static NetworkSession EndJoin(IAsyncResult result)
        {
            return Result<NetworkSession>(result);
        }
    }
}
