using System;
using System.Threading;
using System.Windows.Forms;

namespace Shared
{
    /// <summary>
    /// Runs delegates on the UI thread and waits for them. The UI thread is the one that first
    /// calls SetSynchronizationContextOnKnownUIThread (a later one only once that thread has
    /// ended); calls made on it run inline.
    /// </summary>
    public class UIHandler
    {
        public static UIHandler Instance { get; } = new UIHandler();

        private SynchronizationContext context;
        private Thread uiThread;

        public void SetSynchronizationContextOnKnownUIThread()
        {
            if (context != null && uiThread.IsAlive)
            {
                return;
            }
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }
            uiThread = Thread.CurrentThread;
            context = SynchronizationContext.Current;
        }

        public void Invoke(Delegate method)
        {
            if (context == null || Thread.CurrentThread == uiThread)
            {
                Run(method);
                return;
            }
            context.Send(state => Run(method), null);
        }

        private static void Run(Delegate method)
        {
            MethodInvoker invoker = method as MethodInvoker;
            if (invoker != null)
            {
                invoker();
            }
            else
            {
                method.DynamicInvoke();
            }
        }
    }
}
