/*
 * Serialization protocol selector: CustomSerializer is 0 and Protobuf follows as 1.
 */
namespace TurboVUi
{
    public enum ProtocolVersion : int
    {
        CustomSerializer = 0,
        Protobuf,
    }
}
