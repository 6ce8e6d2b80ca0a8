using System.IO;
using CustomSerializer;
using TurboVUi;

namespace ObleRoClient.Serialization
{
    /// <summary>
    /// A history list is a count followed by each event as a length and its CompactSerializer
    /// bytes, so every event keeps its own type.
    /// </summary>
    public class SerializationHelper
    {
        public byte[] SerializeGWHistory(GWHistoryEvent[] events)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write(events.Length);
            foreach (GWHistoryEvent e in events)
            {
                byte[] item = CompactSerializer.Serialize(e);
                w.Write(item.Length);
                w.Write(item);
            }
            return ms.ToArray();
        }

        public GWHistoryEvent[] DeserializeGWHistory(byte[] data)
        {
            BinaryReader r = new BinaryReader(new MemoryStream(data));
            GWHistoryEvent[] events = new GWHistoryEvent[r.ReadInt32()];
            for (int i = 0; i < events.Length; i++)
                events[i] = (GWHistoryEvent)CompactSerializer.Deserialize(r.ReadBytes(r.ReadInt32()));
            return events;
        }
    }
}
