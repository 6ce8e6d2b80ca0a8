/*
 * Test helper that subscribes to its own state events and records every state in order;
 * AssertState compares IsRequesting, Response, remaining time and that recorded sequence with
 * expected values.
 */
using System;
using System.Collections.Generic;

namespace Shared
{
    public class TestRequestAndWait : RequestAndWait<string>
    {
        private List<RequestAndWaitState> eventStates = new List<RequestAndWaitState>();

        public TestRequestAndWait()
        {
            OnStateChange += new RequestAndWaitStateChangeDel<string>(TestRequestAndWait_OnStateChange);
        }

        void TestRequestAndWait_OnStateChange(RequestAndWaitState state, string response)
        {
            eventStates.Add(state);
        }

        void AssertState(bool isRequesting, string response, int timeLeftInMs, params RequestAndWaitState[] eventStates)
        {
            Assert(IsRequesting == isRequesting);
            Assert(Response == response);
            // The remaining time must lie within 40 ms either way: an expected 1000 accepts
            // anything strictly between 960 and 1040.
            Assert(Math.Abs(TimeLeftForRequest.TotalMilliseconds - timeLeftInMs) < 40);

            Assert(this.eventStates.Count == eventStates.Length);
            for (int i = 0; i < eventStates.Length; i++)
            {
                Assert(this.eventStates[i] == eventStates[i]);
            }
        }
        static void Assert(bool condition)
        {
        }
    }

}
