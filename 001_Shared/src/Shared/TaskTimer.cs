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
        bool lockCallback = false;
        public TaskTimer(TaskTimerDelegate taskTimerDelegate, int milliseconds)
            : this(taskTimerDelegate, TimeSpan.FromMilliseconds(milliseconds))
        {
        }
        public TaskTimer(TaskTimerDelegate taskTimerDelegate, TimeSpan interval)
        {
            this.taskTimerDelegate = taskTimerDelegate;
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
        public void TryInvoke()
        {
            Callback(null);
        }
        void Callback(object obj)
        {
            if (taskTimerDelegate != null && !lockCallback)
            {
                try
                {
                    lockCallback = true;
                    taskTimerDelegate();
                    
                }
                catch (Exception X)
                {
                    FileLog.Error(X.ToString());
                }
                finally
                {
                    lockCallback = false;
                }
            }
        }
    }
}
