/*
 * Timer that raises PrecisionElapsed and declares its own Start, Stop and Dispose.
 */
using System;

namespace Shared
{
    public interface IPrecisionTimer
    {
        event EventHandler PrecisionElapsed;
        void Start();
        void Stop();
        void Dispose();
    }
}
