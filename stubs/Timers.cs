/*
 * Stand-in for the Timers part of the runtime library that Little Adventure was written against;
 * only the members that the game calls. Built on System.Timers.Timer: it ticks on a background
 * thread, never runs two ticks of one timer at once (a tick that comes while the last one runs is
 * skipped), and Stop inside the handler ends the ticks. An exception in a handler is dropped, as
 * System.Timers.Timer drops it.
 */
using System.Threading;

namespace Timers
{
    public delegate void ElapsedHandler();

    public class Timer
    {
        readonly System.Timers.Timer timer;
        readonly ElapsedHandler handler;
        readonly object tickLock = new object();

        public Timer(int ms, ElapsedHandler handler)
        {
            this.handler = handler;
            timer = new System.Timers.Timer(ms);
            timer.Elapsed += (s, e) => Tick();
        }

        void Tick()
        {
            if (!Monitor.TryEnter(tickLock)) return;
            try
            {
                // A tick already queued when Stop was called does not run.
                if (timer.Enabled) handler();
            }
            finally
            {
                Monitor.Exit(tickLock);
            }
        }

        public void Start() => timer.Start();

        public void Stop() => timer.Stop();

        public bool Enabled => timer.Enabled;

        /// <summary>
        /// Milliseconds; a change while running starts the wait anew.
        /// </summary>
        public int Interval
        {
            get => (int)timer.Interval;
            set => timer.Interval = value;
        }
    }
}
