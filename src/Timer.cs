/*
 * Repeating countdown timers: Start registers a timer in a shared static list and Stop removes it,
 * and the static Update counts every listed timer down by Game1.trueTimeStep and raises Fire when
 * one reaches zero.
 */
using System.Collections.Generic;

namespace Chronoblast
{
    public class Timer
    {
        private float timeRemaining, interval;
        private bool running;
        static List<Timer> Timers = new List<Timer>();
        public event NotifyHandler Fire;

        /// <summary>
        /// Update does not read this flag; only membership in the list decides whether a timer
        /// counts down.
        /// </summary>
        public bool Running { 
            get 
            {
                return running;
            }
            set 
            {
                running = value;
            }
           }
        
        public void Start(float interval){
            // Removing before adding keeps a restarted timer from appearing in the list twice.
            Timers.Remove(this);
            Timers.Add(this);
            running = true;
            this.interval = interval;
            timeRemaining = interval;
        }

        public void Stop()
        {
            running = false;
            Timers.Remove(this);
        }

        public static void Update(float lrStep)
        {
            // Iterating from the end lets a Fire handler call Stop on its own timer without
            // skipping the remaining entries.
            for (int i = Timers.Count - 1; i >= 0; i--)
            {
                Timer timer = Timers[i];

                timer.timeRemaining -= Game1.trueTimeStep;
                if (timer.timeRemaining <= 0)
                {
                    timer.Fire();
                    // The remainder is dropped: with interval 1 and a step of 0.4, the timer goes
                    // 0.6, 0.2, -0.2, fires, and then restarts from 1, firing at most once per
                    // Update.
                    timer.timeRemaining = timer.interval;
                }
            }
        }
    }

}
