// Stands in for the global low-level keyboard hook (WH_KEYBOARD_LL on Windows), which this host does not
// have: it passes on the program's own key messages (WM_KEYDOWN/WM_KEYUP, and the SYS ones) while one of
// its windows has the focus, through an application message filter.
using System.Windows.Forms;

namespace HotkeyLib
{
    public delegate bool KeyboardHookProc(int code, int wParam, ref keyboardHookStruct lParam);

    public class KeyboardHook : IMessageFilter
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;
        private readonly KeyboardHookProc hookProc;

        public KeyboardHook(KeyboardHookProc hookProc)
        {
            this.hookProc = hookProc;
            Application.AddMessageFilter(this);
        }

        public bool PreFilterMessage(ref Message m)
        {
            if (m.Msg != WM_KEYDOWN && m.Msg != WM_KEYUP && m.Msg != WM_SYSKEYDOWN && m.Msg != WM_SYSKEYUP)
                return false;
            Keys key = (Keys)((int)m.WParam.ToInt64() & 0xFFFF);
            // The hook reports which Shift/Ctrl/Alt it was; window messages name them without a side.
            if (key == Keys.ShiftKey) key = Keys.LShiftKey;
            else if (key == Keys.ControlKey) key = Keys.LControlKey;
            else if (key == Keys.Menu) key = Keys.LMenu;
            keyboardHookStruct lParam = new keyboardHookStruct { vkCode = (int)key };
            return hookProc(0, m.Msg, ref lParam);
        }
    }
}
