/*
 * Tracks one outstanding request. Request enters Requesting and starts a background wait, which
 * SetResponse or CancelRequest ends early by setting waitForResponseSignal, or which ends on
 * timeout. asyncNotRunningSignal is reset while that wait runs, so CancelRequest can wait for it
 * to finish. Every state change goes through SetState, which raises OnStateChange.
 */
using System;
using System.Threading;

namespace Shared
{
    public enum RequestAndWaitState
    {
        Canceled,
        Requesting,
        TimedOut,
        Success
    }

    public delegate void RequestAndWaitStateChangeDel<T>(RequestAndWaitState state, T response);
    
    public class RequestAndWait<T>
    {
        public event RequestAndWaitStateChangeDel<T> OnStateChange;
        
        /// <summary>
        /// Signaled means no background wait is running; it starts signaled because no wait has
        /// begun.
        /// </summary>
        ManualResetEvent asyncNotRunningSignal = new ManualResetEvent(true);
        AutoResetEvent waitForResponseSignal = new AutoResetEvent(false);
        TimeSpan timeout = TimeSpan.Zero;
        public T Response
        {
            get;
            private set;
        }

        public bool IsRequesting
        {
            get { return State == RequestAndWaitState.Requesting; }
        }
        private RequestAndWaitState State { get; set; }

        public TimeSpan TimeLeftForRequest
        {
            get
            {
                if (IsRequesting)
                {
                    // Remaining time is the timeout minus the elapsed time: with a 5 s timeout and
                    // 2 s elapsed this gives 3 s, clamped to between zero and the timeout.
                    TimeSpan timeRemaining = timeout - (DateTime.UtcNow - startRequesting);
                    if (timeRemaining >= timeout)
                        timeRemaining = timeout;
                    
                    if (timeRemaining.TotalSeconds < 0)
                        timeRemaining = TimeSpan.Zero;
                    
                    return timeRemaining;
                }
                return TimeSpan.Zero;
            }
        }

        public void CancelRequest()
        {
            bool requesting = false;
            // Under the lock, a 1 ms probe finds a running wait, wakes it, and gives it up to 5 s
            // to finish.
            lock (this)
            {
                // See if the wait for responce signal is in progress.
                if (!asyncNotRunningSignal.WaitOne(1, false))
                {
                    // Cancel any existing wait.
                    waitForResponseSignal.Set();
                    asyncNotRunningSignal.WaitOne(5000);
                    requesting = true;
                }
            }
            if (requesting)
            {
                // Raised outside the lock, and only when a wait was running, so cancelling an idle
                // instance fires no event.
                SetState(RequestAndWaitState.Canceled, default(T));
            }
        }

        DateTime startRequesting;
        public void Request(TimeSpan timeout)
        {
            this.timeout = timeout;
            CancelRequest();

            startRequesting = DateTime.UtcNow;
            SetState(RequestAndWaitState.Requesting, default(T));

            InvokeWaitForResponse();
        }

        public bool SetResponse(T response)
        {
            // Accepted only while Requesting; after a timeout, a cancel or an earlier success this
            // returns false and drops the response.
            if (IsRequesting)
            {
                waitForResponseSignal.Set();
                SetState(RequestAndWaitState.Success, response);
                return true;
            }
            else
            {
                return false;
            }
        }

        void InvokeWaitForResponse()
        {
            // Start the wait for response thread.
            asyncNotRunningSignal.Reset();
            Action<object> beginAct = new Action<object>(WaitForResponse_Begin);
            // BeginInvoke runs WaitForResponse_Begin on a pool thread and calls
            // WaitForResponse_End when it returns.
            beginAct.BeginInvoke(null, new AsyncCallback(WaitForResponse_End), null);
        }
        void WaitForResponse_Begin(object obj)
        {
            // Wait for acknowledgement. (or timeout expiration)
            if (!waitForResponseSignal.WaitOne(timeout, false))
            {
                // Timed out
                SetState(RequestAndWaitState.TimedOut, default(T));
            }
        }
        void WaitForResponse_End(IAsyncResult ar)
        {
            // Just let anyone know that this process ended.
            asyncNotRunningSignal.Set();
        }

        void SetState(RequestAndWaitState state, T response)
        {
            lock (this)
            {
                // Change the current priority string.
                State = state;
                Response = response;
            }
            // Handlers run on the calling thread outside the lock; for TimedOut, that is the
            // background wait thread.
            if (OnStateChange != null) OnStateChange(state, response);
        }
    }
}
