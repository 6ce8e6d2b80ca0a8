/*
 * Runs queued task items one at a time, in queue order, on a single background thread.
 * QueueUserWorkItem enqueues under the queue lock and signals an AutoResetEvent, and Run dequeues
 * until the queue is empty, then waits for that signal. Each finished item reports through its
 * optional callback with a TaskResult, whose Finish rethrows any exception the item raised.
 */
namespace Shared
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public class SingleThreadPool : IThreadPool, IDisposable
    {
        private class CallbackTask
        {
            public ITaskItem TaskItem { get; private set; }

            /// <summary>
            /// May be null, in which case the item's outcome is not reported.
            /// </summary>
            private readonly Action<TaskResult> finishedCallback;

            public CallbackTask(ITaskItem item, Action<TaskResult> finishedCallback)
            {
                if (item == null)
                {
                    throw new ArgumentNullException("Item cannot be null");
                }

                this.TaskItem = item;
                this.finishedCallback = finishedCallback;
            }

            public void FireFinishedCallback(Exception e)
            {
                if (finishedCallback != null)
                {
                    finishedCallback(new TaskResult(TaskItem, e));
                }
            }
        }

        private readonly Thread thread;
        private readonly Queue<CallbackTask> queue;
        private readonly AutoResetEvent resetEvent;

        public SingleThreadPool()
        {
            queue = new Queue<CallbackTask>();
            resetEvent = new AutoResetEvent(false);
            IsDisposed = false;
            thread = new Thread(new ThreadStart(Run));
            // A background thread does not keep the process alive.
            thread.IsBackground = true;
            thread.Name = "SingleThreadPool";
            thread.Start();
        }

        ~SingleThreadPool()
        {
            Dispose(true);
        }

        public void Dispose()
        {
            // Passes false, so Dispose waits for the running item to finish. It must not be called
            // from an item or callback on this pool, since the thread would then wait on itself.
            Dispose(false);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool calledFromFinalizer)
        {
            if (!IsDisposed)
            {
                CallbackTask[] tasks = null;

                lock (queue)
                {
                    // Takes a snapshot under the lock and cancels outside it; cancelled items
                    // never reach their finished callback.
                    tasks = queue.ToArray();
                    queue.Clear();
                }

                foreach (CallbackTask task in tasks)
                {
                    task.TaskItem.Cancel();
                }

                // Setting the flag and then the event wakes a waiting Run loop so it sees the flag
                // and exits; an item that is already running is not interrupted.
                IsDisposed = true;
                resetEvent.Set();
                if (!calledFromFinalizer)
                {
                    thread.Join();
                }
            }
        }

        public void QueueUserWorkItem(ITaskItem item, Action<TaskResult> taskFinishedCallback)
        {
            if (item == null)
            {
                throw new ArgumentNullException("Item cannot be null");
            }

            lock (queue)
            {
                CallbackTask task = new CallbackTask(item, taskFinishedCallback);
                queue.Enqueue(task);
            }

            // The event stays set if no thread is waiting, so a signal sent between Run's empty
            // check and its WaitOne is not lost.
            resetEvent.Set();
        }

        protected bool IsDisposed { get; private set; }

        private void Run()
        {
            while (!IsDisposed)
            {
                CallbackTask item = null;
                lock (queue)
                {
                    if (queue.Count > 0)
                    {
                        item = queue.Dequeue();
                    }
                }

                if (item != null)
                {
                    ExecuteItem(item);
                }
                else
                {
                    resetEvent.WaitOne();
                }
            }
        }

        private void ExecuteItem(CallbackTask item)
        {
            try
            {
                // Any exception is logged and passed to the callback, including one thrown by the
                // callback itself after success, in which case the callback runs twice. The thread
                // keeps going.
                item.TaskItem.AsyncProcessTask();
                item.FireFinishedCallback(null);
            }
            catch (Exception e)
            {
                Console.WriteLine("Exception executing task " + item + ", Exception: " + e);
                item.FireFinishedCallback(e);
            }
        }
    }

    public class TaskResult
    {
        private readonly Exception exception;
        private readonly ITaskItem item;

        public TaskResult(ITaskItem item, Exception e)
        {
            this.item = item;
            this.exception = e;
        }

        public ITaskItem Finish()
        {
            if (exception != null)
            {
                // throw exception rethrows the stored exception object and replaces its stack
                // trace with this point.
                throw exception;
            }

            return item;
        }
    }
}
