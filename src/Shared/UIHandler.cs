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

        /// <summary>
        /// A window made on the UI thread; invoking through it runs code on that thread.
        /// </summary>
        private Control uiControl;
        private Thread uiThread;

        public void SetSynchronizationContextOnKnownUIThread()
        {
            if (uiControl != null && uiThread.IsAlive)
            {
                return;
            }
            Control control = new Control();
            IntPtr handle = control.Handle;
            uiThread = Thread.CurrentThread;
            uiControl = control;
        }

        public void Invoke(Delegate method)
        {
            Control control = uiControl;
            if (control == null || Thread.CurrentThread == uiThread)
            {
                Run(method);
                return;
            }
            control.Invoke(new MethodInvoker(() => Run(method)));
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
