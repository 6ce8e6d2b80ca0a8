/*
 * Abstracts attachment file access: creates readers and writers for a path and scales or rotates
 * an image into another file.
 */
namespace Shared
{
    public interface IAttachment
    {
        IAttachmentWriter CreateAttachmentFileWriter(string file);
        IAttachmentReader CreateAttachmentFileReader(string file);
        bool ScaleAndRotateImage(string originalFilePath, string tempFilePath, bool exifRotate, TurboVUi.AttachmentResizing attachmentScaling, float width, float height);
    }
}
