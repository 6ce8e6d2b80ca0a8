/*
 * A hotkey combination: one key with the Ctrl, Alt and Shift flags that must be held with it.
 */
using System.Windows.Forms;

namespace HotkeyLib
{
    public class KeyCmd
    {
        public Keys Key;
        public bool Ctrl;
        public bool Alt;
        public bool Shift;

        public KeyCmd(Keys key, bool ctrl, bool alt, bool shift)
        {
            Key = key;
            Ctrl = ctrl;
            Alt = alt;
            Shift = shift;
        }

        public bool IsEqual(KeyCmd other)
        {
            return other != null && Key == other.Key && Ctrl == other.Ctrl && Alt == other.Alt && Shift == other.Shift;
        }
    }
}
