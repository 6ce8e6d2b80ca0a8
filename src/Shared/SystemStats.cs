/*
 * Holds machine-wide and process-level CPU, memory, thread and handle figures, plus available
 * thread-pool worker and completion-port threads; no code here computes them.
 */
namespace Shared
{
    public class SystemStats
    {
        public float SystemCpu;
        public ulong SystemFreeMem;
        public float ProcessCpu;
        public ulong ProcessPrivUsedMem;
        public ulong ProcessGCUsedMem;

        public int ProcessThreads;
        public int ProcessHandles;
        public int DotNetHandles;
        public int DotNetPinnedObjects;

        public int AvailableWorkerThreads;
        public int AvailableCompletionPortThreads;
    }
}
