/*
 * Runs the game's LoadGame on a separate thread. Init must be called before Update, because Update
 * reads the thread that Init creates. Update starts it the first time it sees it unstarted while
 * mbGameLoaded is false; after Start its state is no longer Unstarted, so it starts only once.
 */
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Chronoblast
{
    public class LoadingScreen
    {
        #region Fields

        public bool mbGameLoaded;
        private Thread loadingThread;
        private Game1 mGame;

        #endregion Fields

        #region Constructors

        public LoadingScreen()
        {
        }

        #endregion Constructors

        #region Methods

        public void Update(GameTime gameTime)
        {
            if (loadingThread.ThreadState == ThreadState.Unstarted && !mbGameLoaded)
                loadingThread.Start();
        }

        public void Init(Game1 lGame)
        {
            mGame = lGame;
            loadingThread = new System.Threading.Thread(new ThreadStart(JobThread));
        }

        private void JobThread()
        {
            mGame.LoadGame();
            Thread.Sleep(100);
        }

        #endregion Methods
    }
}
