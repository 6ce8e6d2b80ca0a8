/*
 * Declares callback signatures for setting attachment and audio properties, and for a file
 * streamer reporting a new data chunk with its ushort pNum or a change between STREAMING and IDLE.
 */
using TurboVUi;

namespace Shared
{
    public delegate void OnSetAttachmentPropertiesDel(AttachmentData attachmentData);
    public delegate void OnSetAudioPropertiesDel(PlayerData playerData);

    public delegate void OnAttachmentFileStreamerNewDataDel(Attachment_FileStreamer sender, AttachmentID aid, byte[] data, ushort pNum, bool isPermanent);
    public delegate void OnAttachmentFileStreamerStateChangeDel(Attachment_FileStreamer sender,AttachmentID aid, FILESTREAMERSTATE state, bool isPermanent);

    public class Attachment_FileStreamer
    {
    }
}

namespace TurboVUi
{
    public enum FILESTREAMERSTATE
    {
        STREAMING,
        IDLE
    }
}
