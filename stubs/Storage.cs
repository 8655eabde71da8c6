// Stand-in for XNA's storage service (Microsoft.Xna.Framework.Storage), over a folder on this machine.
// Only the members the save code calls are here. The device is the folder named by the SAVE_DIR
// environment variable (read each time a device is selected), or by default a "Chronoblast" folder
// under the user's data directory. Selecting the device completes at once, a container is a
// sub-folder of the device folder, and files are opened, created, tested and deleted in it.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    public sealed class StorageDevice
    {
        private readonly string mRoot;

        private StorageDevice(string lRoot)
        {
            mRoot = lRoot;
        }

        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            string lRoot = Environment.GetEnvironmentVariable("SAVE_DIR");
            if (string.IsNullOrEmpty(lRoot))
            {
                lRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Chronoblast");
            }
            return CompletedResult.Complete(new StorageDevice(lRoot), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).mValue;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string lFolder = Path.Combine(mRoot, displayName);
            Directory.CreateDirectory(lFolder);
            return CompletedResult.Complete(new StorageContainer(lFolder), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).mValue;
        }

        /// <summary>
        /// Every operation here finishes before Begin* returns, so the result is already complete.
        /// </summary>
        private sealed class CompletedResult : IAsyncResult
        {
            public object mValue;
            private object mState;
            private ManualResetEvent mWaitHandle;

            public static CompletedResult Complete(object lValue, AsyncCallback callback, object state)
            {
                CompletedResult lResult = new CompletedResult();
                lResult.mValue = lValue;
                lResult.mState = state;
                if (callback != null)
                {
                    callback(lResult);
                }
                return lResult;
            }

            public object AsyncState { get { return mState; } }
            public WaitHandle AsyncWaitHandle { get { return mWaitHandle ?? (mWaitHandle = new ManualResetEvent(true)); } }
            public bool CompletedSynchronously { get { return true; } }
            public bool IsCompleted { get { return true; } }
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        private readonly string mFolder;

        internal StorageContainer(string lFolder)
        {
            mFolder = lFolder;
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(mFolder, file));
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(mFolder, file), fileMode);
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(mFolder, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(mFolder, file));
        }

        public void Dispose()
        {
        }
    }
}
