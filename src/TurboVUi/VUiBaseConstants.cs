/*
 * Byte-sized enums for text alignment and size, defaulting to Left and Small.
 */
namespace TurboVUi {
	public enum TextAlign : byte {
		Left, Right, Center
	}

	public enum TextSize : byte {
		Small, Medium, Large
	}

}
