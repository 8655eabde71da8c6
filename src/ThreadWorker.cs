/*
 * Workers that update ranges of ProjectileObjManager.ActiveProjectiles on their own threads,
 * alongside the game thread. Each worker owns a thread blocked on a manual-reset event. Go marks
 * the worker busy and signals; the thread updates indices from startIdx up to endIdx, stopping
 * early at the end of the list, then resets the event and clears IsWorking, which
 * WaitForThreadsToComplete polls. Dispose wakes the thread, waits for it to leave its loop and
 * releases the event. RenderWorker repeats the same loop without the slow-motion step and without
 * init, and its thread is not marked background.
 */
using System;
using System.Linq;
using System.Threading;

namespace Chronoblast
{
    public class ThreadWorker
    {
        /// <summary>
        /// An exception from any projectile's Update ends this pass and is discarded, so the rest
        /// of the range is not updated that frame.
        /// </summary>
        public void Worker()
        {
            while (!m_Disposed)
            {
                // Manual-reset event: Go sets it, and the finally block resets it after one pass,
                // before IsWorking clears, so each Go triggers one pass and a Go made once
                // IsWorking reads false is kept for the next.
                m_Todo.WaitOne();
                int i = startIdx;
                try
                {
                    IsWorking = true;

                    while (i < endIdx)
                    {

                        // A negative start is walked up to 0 one step at a time.
                        if (i < 0)
                        {
                            i++;
                        }
                        else
                        {
                            // Count is read again on every step, so the pass ends at the list's
                            // current end even when that is below endIdx.
                            if (i > ProjectileObjManager.ActiveProjectiles.Count-1)
                            {
                                break;
                            }
                            
                            // While mbSlowMo is set, each enemy projectile's mrDeflectTimer
                            // shrinks by 1% per pass.
                            if (ProjectileObjManager.mbSlowMo && !ProjectileObjManager.ActiveProjectiles[i].TaggedAsPlayer)
                            {
                                ProjectileObjManager.ActiveProjectiles[i].mrDeflectTimer *= 0.99f;
                            }
                            ProjectileObjManager.ActiveProjectiles[i].Update(Game1.timeStep);
                            
                            i++;
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    m_Todo.Reset();
                    IsWorking = false;

                }
            }
        }
        public System.Threading.Thread m_Thread;
        private System.Threading.ManualResetEvent m_Todo;
        private bool m_Disposed;
        private Game1 mGame;
        public int startIdx;
        public int endIdx;
        private int cpu_Affinity = 5;
        public ThreadWorker()
        {
            m_Todo = new ManualResetEvent(false);
            m_Thread = new Thread(new ThreadStart(Worker));
            // A background thread cannot keep the process alive if the game ends without Dispose.
            m_Thread.IsBackground = true;
            m_Thread.Start();

        }
        /// <summary>
        /// Sets the index range this worker updates. The affinity is only stored: the desktop
        /// runtime schedules threads itself.
        /// </summary>
        public void init(Game1 lGame, int lnStartIdx, int lnEndIdx, int lnCpuAffinity)
        {
            mGame = lGame;
            startIdx = lnStartIdx;
            endIdx = lnEndIdx;
            cpu_Affinity = lnCpuAffinity;
        }
        public bool IsWorking { get; protected set;  }
        /// <summary>
        /// Setting the event wakes the thread so it can see m_Disposed. It runs one more pass over
        /// its range before leaving the loop, and Join waits for that pass. The disposing argument
        /// is not used.
        /// </summary>
        public void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                m_Disposed = true;
                m_Todo.Set();
                m_Thread.Join();
                m_Todo.Close();
                m_Thread = null;
                m_Todo = null;
            }
        }
        public void Dispose()
        {
            if (!m_Disposed)
            {
                m_Disposed = true;
                m_Todo.Set();
                m_Thread.Join();
                m_Todo.Close();
                m_Thread = null;
                m_Todo = null;
            }
        }
        public void Go()
        {
            // IsWorking is set here, before the thread wakes, so a WaitForThreadsToComplete call
            // made right after Go cannot miss the pass.
            IsWorking = true;
            m_Todo.Set();
        }
        
    }
    /// <summary>
    /// There is no init method, so startIdx and endIdx are set through the public fields. Both
    /// start at 0, so Go does nothing until they are set. The thread is a foreground thread, so it
    /// keeps the process running until Dispose ends it.
    /// </summary>
    public class RenderWorker
    {
        public System.Threading.Thread m_Thread;
        private System.Threading.ManualResetEvent m_Todo;
        private bool m_Disposed;
        private Game1 mGame;
        public int startIdx;
        public int endIdx;
        private int cpu_Affinity = 5;
        public RenderWorker()
        {
            m_Todo = new ManualResetEvent(false);
            m_Thread = new Thread(new ThreadStart(Worker));
            m_Thread.Start();

        }
        public bool IsWorking { get; protected set; }
        public void Dispose(bool disposing)
        {
            if (!m_Disposed)
            {
                m_Disposed = true;
                m_Todo.Set();
                m_Thread.Join();
                m_Todo.Close();
                m_Thread = null;
                m_Todo = null;
            }
        }
        public void Worker()
        {
            while (!m_Disposed)
            {
                m_Todo.WaitOne();
                int i = startIdx;
                try
                {
                    IsWorking = true;

                    while (i < endIdx)
                    {

                        if (i < 0)
                        {
                            i++;
                        }
                        else
                        {
                            if (i > ProjectileObjManager.ActiveProjectiles.Count - 1)
                            {
                                break;
                            }
                            ProjectileObjManager.ActiveProjectiles[i].Update(Game1.timeStep);

                            i++;
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    m_Todo.Reset();
                    IsWorking = false;

                }
            }
        }
        public void Dispose()
        {
            if (!m_Disposed)
            {
                m_Disposed = true;
                m_Todo.Set();
                m_Thread.Join();
                m_Todo.Close();
                m_Thread = null;
                m_Todo = null;
            }
        }
        public void Go()
        {
            IsWorking = true;
            m_Todo.Set();
        }

    }
}
