/*
 * LRRP document message kinds with fixed values 0 through 3.
 */
namespace TurboVUi
{
    public enum LRRPDocumentMsg
    {
        ImmediateLocation = 0,
        TriggeredLocation = 1,
        TriggeredLocationStop = 2,
        LocationProtocol = 3,
    }
}
