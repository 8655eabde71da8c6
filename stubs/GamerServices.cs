// Stand-in for the console's sign-in service and billing (XNA's Microsoft.Xna.Framework.GamerServices).
// Every pad has a signed-in local profile; its gamertag comes from the environment variable GAMER_TAG
// (GAMER_TAG_2 .. GAMER_TAG_4 for the other pads), defaulting to the system user name. Nothing is ever bought.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class Gamer
    {
        public string Gamertag { get; set; }

        // Built on each access so that a changed setting is seen by the next caller.
        public static SignedInGamerCollection SignedInGamers
        {
            get
            {
                List<SignedInGamer> lGamers = new List<SignedInGamer>();
                for (int i = 0; i < 4; i++)
                {
                    string lTag = Environment.GetEnvironmentVariable(i == 0 ? "GAMER_TAG" : "GAMER_TAG_" + (i + 1));
                    if (string.IsNullOrEmpty(lTag))
                    {
                        lTag = i == 0 ? Environment.UserName : Environment.UserName + " " + (i + 1);
                    }
                    lGamers.Add(new SignedInGamer { Gamertag = lTag, PlayerIndex = (PlayerIndex)i });
                }
                return new SignedInGamerCollection(lGamers);
            }
        }

        public override string ToString()
        {
            return Gamertag;
        }
    }

    public class SignedInGamer : Gamer
    {
        public PlayerIndex PlayerIndex { get; set; }
        public bool IsSignedInToLive { get { return false; } }
        public GamerPrivileges Privileges { get; } = new GamerPrivileges();
        public static event EventHandler<SignedOutEventArgs> SignedOut;

        public FriendCollection GetFriends()
        {
            return new FriendCollection(new List<FriendGamer>());
        }
    }

    public class SignedInGamerCollection : ReadOnlyCollection<SignedInGamer>
    {
        public SignedInGamerCollection(IList<SignedInGamer> list) : base(list) { }

        public SignedInGamer this[PlayerIndex index]
        {
            get
            {
                foreach (SignedInGamer lGamer in this)
                {
                    if (lGamer.PlayerIndex == index)
                    {
                        return lGamer;
                    }
                }
                return null;
            }
        }
    }

    public class GamerPrivileges
    {
        public bool AllowOnlineSessions { get { return true; } }
    }

    public class FriendGamer : Gamer
    {
        public bool FriendRequestSentTo { get { return false; } }
    }

    public class FriendCollection : ReadOnlyCollection<FriendGamer>, IDisposable
    {
        public FriendCollection(IList<FriendGamer> list) : base(list) { }
        public void Dispose() { }
    }

    public class SignedOutEventArgs : EventArgs
    {
    }

    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert,
    }

    public static class Guide
    {
        public static bool IsVisible { get { return false; } }

        // Every pad already has a local profile: there is nothing more to sign in.
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        // The billing stand-in: the store never opens and no purchase is ever made.
        public static void ShowMarketplace(PlayerIndex player)
        {
        }

        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            Console.WriteLine(title + ": " + text);
            CompletedResult lResult = new CompletedResult(state, null);
            if (callback != null)
            {
                callback(lResult);
            }
            return lResult;
        }
    }

    // An asynchronous call that has already finished; Net's stand-in uses it too.
    public class CompletedResult : IAsyncResult
    {
        public CompletedResult(object state, object result)
        {
            AsyncState = state;
            Result = result;
        }

        public object Result { get; private set; }
        public object AsyncState { get; private set; }
        public WaitHandle AsyncWaitHandle { get { return new ManualResetEvent(true); } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }
}
