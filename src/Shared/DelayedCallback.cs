using System;
using System.Collections.Generic;
using System.Threading;

namespace Shared
{
    //thread timeout invoker
    public class DelayedCallback : IDisposable
    {
        #region private data members
        private System.Threading.Timer timer = null;
        private DelayedCallbackData data;
        private static List<DelayedCallback> callbackList = new List<DelayedCallback>();
        #endregion

        #region public static functions
        //time out invoker
        public static DelayedCallback Invoke(TimeSpan delay, Delegate del, params object[] objs)
        {
            DelayedCallback callback = new DelayedCallback(new DelayedCallbackData(del, objs));
            lock (callbackList)
            {
                callbackList.Add(callback);
            }
            callback.Start(delay);
            return callback;
        }
        #endregion

        #region init/constructors
        private DelayedCallback(DelayedCallbackData data)
        {
            this.data = data;
        }

        ~DelayedCallback()
        {
            this.Dispose();
        }
        #endregion

        #region IDisposable Members
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.Stop();
        }
        #endregion

        #region private methods
        private void Start(TimeSpan delay)
        {
            lock (this)
            {
                timer = new System.Threading.Timer(new TimerCallback(this.Callback), null, delay, TimeSpan.FromMilliseconds(-1));
            }
        }

        private void Callback(object obj)
        {
            this.Stop();
            data.Invoke();
        }
        #endregion

        #region public methods
        public void Stop()
        {
            lock (this)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
            lock (callbackList)
            {
                callbackList.Remove(this);
            }
        }

        #endregion
    }


    //data to be passed to delayed function
    public class DelayedCallbackData
    {
        #region private data members
        private Delegate del;
        private Object[] objs;
        #endregion

        #region init/constructors
        public DelayedCallbackData(Delegate del, params Object[] objs)
        {
            this.del = del;
            this.objs = objs;
        }

        #endregion

        #region public methods
        public void Invoke()
        {
            del.DynamicInvoke(objs);
        }
        #endregion
    }
}
