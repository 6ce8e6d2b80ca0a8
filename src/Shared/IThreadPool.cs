/*
 * Disposable pool that queues task items and hands a TaskResult to the given callback.
 */
using System;

namespace Shared
{
    public interface IThreadPool : IDisposable
    {
        void QueueUserWorkItem(ITaskItem taskItem, Action<TaskResult> taskFinishedCallback);
    }
}
