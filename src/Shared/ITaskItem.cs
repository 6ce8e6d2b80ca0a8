/*
 * Unit of work that can be processed asynchronously or cancelled.
 */
namespace Shared
{
    public interface ITaskItem
    {
        void Cancel();
        void AsyncProcessTask();
    }
}
