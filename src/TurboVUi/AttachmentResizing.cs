/*
 * Byte resizing modes: keep the original, resize, or scale using width or height alone.
 */
namespace TurboVUi
{
    /*
	* Attachment related enumerations
	*/
    public enum AttachmentResizing : byte
    {
        OriginalDocument = 0,

        ResizeImage = 1,
        ScaleImageUseWidthOnly = 2,
        ScaleImageUseHeightOnly = 3,
    }
}
