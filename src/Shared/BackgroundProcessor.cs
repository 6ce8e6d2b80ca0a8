/*
 * Runs queued actions one at a time, in order, on a single background thread. QueueAction adds
 * work and wakes the thread. When the queue is empty the thread waits up to 2 seconds before it
 * checks again. Dispose ends the loop after the current action, and any actions still queued are
 * not run.
 */
using System.Collections.Generic;
using System.Threading;
using System;

namespace Shared {

    public class BackgroundProcessor : IDisposable {

        private Thread thread;
        private bool isDisposed;
        private AutoResetEvent resetEvent = new AutoResetEvent(false);

        private Queue<Action> queue = new Queue<Action>();

        public BackgroundProcessor() {
            this.thread = new Thread(this.ProcessQueue);
            thread.IsBackground = true;
            thread.Start();
        }

        public void Dispose() {
            this.isDisposed = true;
            this.resetEvent.Set();
        }

        public void QueueAction(Action action) {
            lock(queue) {
                queue.Enqueue(action);
            }
            this.resetEvent.Set();
        }

        private void ProcessQueue() {
            while(!this.isDisposed) {
                Action nextTask = GetNextQueuedItem();
                if(nextTask != null) {
                    nextTask();
                } else {
                    this.resetEvent.WaitOne(2000);
                }
            }
        }

        private Action GetNextQueuedItem() {
            lock(queue) {
                if(queue.Count > 0) {

                    return queue.Dequeue();
                }
            }
            return null;
        }
    }
}
