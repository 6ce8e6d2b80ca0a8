/*
 * Lists the mouse event kinds that the library distinguishes.
 */
using System.Windows.Forms;

namespace HotkeyLib
{
	#region Enums
	public enum HOTKEY_EVENTS
	{
		MOUSE_CLICK=0,
		MOUSE_UP_DOWN,
	}
	#endregion
}
