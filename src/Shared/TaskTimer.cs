/*
 * Runs a delegate on a System.Threading.Timer, first immediately and then every interval, and
 * TryInvoke allows a manual run. The lockCallback flag skips any run that would overlap one in
 * progress. Exceptions thrown by the delegate are logged rather than left to escape.
 */
using System;
using System.Threading;
using FileLogLib;

namespace Shared
{
    public delegate void TaskTimerDelegate();
    public class TaskTimer : IDisposable
    {
        Timer timer;
        TaskTimerDelegate taskTimerDelegate;
        int lockCallback = 0;
        public TaskTimer(TaskTimerDelegate taskTimerDelegate, int milliseconds)
            : this(taskTimerDelegate, TimeSpan.FromMilliseconds(milliseconds))
        {
        }
        public TaskTimer(TaskTimerDelegate taskTimerDelegate, TimeSpan interval)
        {
            this.taskTimerDelegate = taskTimerDelegate;
            // A due time of zero makes the first run start right away.
            timer = new Timer(Callback, null, TimeSpan.Zero, interval);
        }
        ~TaskTimer()
        {
            Dispose();
        }
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            if (timer != null)
            {
                timer.Dispose();
                timer = null;
            }
        }
        /// <summary>
        /// Runs on the caller's thread and does nothing if a run is already in progress.
        /// </summary>
        public void TryInvoke()
        {
            Callback(null);
        }
        void Callback(object obj)
        {
            // Taken atomically, so a tick and TryInvoke never run the task at the same time.
            if (taskTimerDelegate != null && Interlocked.CompareExchange(ref lockCallback, 1, 0) == 0)
            {
                try
                {
                    taskTimerDelegate();
                    
                }
                catch (Exception ex)
                {
                    FileLog.Error(ex.ToString());
                }
                finally
                {
                    // Cleared in finally, so a throwing delegate does not block later runs.
                    Interlocked.Exchange(ref lockCallback, 0);
                }
            }
        }
    }
}
