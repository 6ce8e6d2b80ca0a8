/*
 * LRRP document kinds (request, report or answer) fixed at 0 to 2.
 */
namespace TurboVUi
{
    public enum LRRPDocumentType
    {
        Request = 0,
        Report = 1,
        Answer = 2,
    }
}
