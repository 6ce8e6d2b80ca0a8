using System;
using CustomSerializer;

namespace TurboVUi
{
    /// <summary>
    /// Names one audio stream by the sending user, the sender's stream number and the sender's
    /// device. Two instances with the same values are the same stream, so a deserialized copy finds
    /// the entry another copy made in a dictionary.
    /// </summary>
    [Serializable]
    public class AudioID
    {
        [FieldOrder(0)]public ulong SourceUserId;
        [FieldOrder(1)]public ushort SourceStreamId;
        [FieldOrder(2)]public ulong SourceMAC;

        public AudioID() { }

        public AudioID(User user, ushort streamId, ulong sourceMAC)
        {
            SourceUserId = user == null ? 0 : user.id;
            SourceStreamId = streamId;
            SourceMAC = sourceMAC;
        }

        public bool IsEqualTo(AudioID aid)
        {
            return !(aid is null) && SourceUserId == aid.SourceUserId && SourceStreamId == aid.SourceStreamId && SourceMAC == aid.SourceMAC;
        }

        public static bool operator ==(AudioID a, AudioID b)
        {
            return a is null ? b is null : a.IsEqualTo(b);
        }

        public static bool operator !=(AudioID a, AudioID b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return IsEqualTo(obj as AudioID);
        }

        public override int GetHashCode()
        {
            return (SourceUserId ^ SourceMAC).GetHashCode() * 31 + SourceStreamId;
        }

        public override string ToString()
        {
            return SourceMAC.ToString("X") + "_" + SourceUserId + "_" + SourceStreamId;
        }
    }

    /// <summary>
    /// Names one attachment; empty until the gateway assigns it. Compares by value like AudioID.
    /// </summary>
    [Serializable]
    public class AttachmentID
    {
        [FieldOrder(0)]public string id = "";

        public AttachmentID() { }

        public bool isValid()
        {
            return !string.IsNullOrEmpty(id);
        }

        public static bool operator ==(AttachmentID a, AttachmentID b)
        {
            return a is null ? b is null : !(b is null) && a.id == b.id;
        }

        public static bool operator !=(AttachmentID a, AttachmentID b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return this == (obj as AttachmentID);
        }

        public override int GetHashCode()
        {
            return (id ?? "").GetHashCode();
        }

        public override string ToString()
        {
            return id;
        }
    }
}
