/*
 * Binds hotkeys to controls. SetHotkey asks for the key and registers it for the control; from then on
 * the key's press and release reach the control as a left-button MouseDown and MouseUp (MOUSE_UP_DOWN;
 * a button is then clicked, as by the mouse) or as a click on press (MOUSE_CLICK), and each press raises
 * OnHotkeyActivated. Key messages come from the keyboard hook and are matched by a HotKeyProcessor.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace HotkeyLib
{
    public class HotkeyManager
    {
        private class HotkeyTarget
        {
            public Control control;
            public HOTKEY_EVENTS hotkeyEvent;
            public string name;
        }

        public event OnHotkeyActivatedDel OnHotkeyActivated;

        private readonly HotKeyProcessor<HotkeyTarget> processor = new HotKeyProcessor<HotkeyTarget>();
        private readonly KeyboardHook keyboardHook;
        /// <summary>
        /// While the key is being asked for, key messages are left to the dialog.
        /// </summary>
        private bool askingForKey;

        public HotkeyManager()
        {
            processor.HotkeyPressed += processor_HotkeyPressed;
            processor.HotkeyReleased += processor_HotkeyReleased;
            keyboardHook = new KeyboardHook(CheckHotkey);
        }

        public void SetHotkey(Control ctrl, HOTKEY_EVENTS hotkeyEvent, string name)
        {
            askingForKey = true;
            try
            {
                using (SetHotkeyForm form = new SetHotkeyForm(name))
                {
                    if (form.ShowDialog(ctrl.FindForm()) == DialogResult.OK)
                        SetHotkey(form.KeyCmd, ctrl, hotkeyEvent, name);
                }
            }
            finally
            {
                askingForKey = false;
            }
        }

        /// <summary>
        /// A control keeps one hotkey: its earlier one is dropped.
        /// </summary>
        public void SetHotkey(KeyCmd keyCmd, Control ctrl, HOTKEY_EVENTS hotkeyEvent, string name)
        {
            processor.hotKeyList.RemoveAll(h => h.data.control == ctrl);
            processor.SetHotkey(keyCmd, new HotkeyTarget { control = ctrl, hotkeyEvent = hotkeyEvent, name = name });
            if (!processor.ValidKeyList.Contains(keyCmd.Key))
                processor.ValidKeyList.Add(keyCmd.Key);
        }

        /// <summary>
        /// Called by the keyboard hook for every key message; true when a hotkey took it.
        /// </summary>
        public bool CheckHotkey(int code, int wParam, ref keyboardHookStruct lParam)
        {
            if (askingForKey) return false;
            return processor.CheckHotkey(code, wParam, ref lParam);
        }

        private void processor_HotkeyPressed(object sender, HotKeyEventArgs<HotkeyTarget> e)
        {
            if (e.data.hotkeyEvent == HOTKEY_EVENTS.MOUSE_CLICK)
                RaiseOnControl(e.data.control, "OnClick", EventArgs.Empty);
            else
                RaiseOnControl(e.data.control, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));

            OnHotkeyActivated?.Invoke();
        }

        private void processor_HotkeyReleased(object sender, HotKeyEventArgs<HotkeyTarget> e)
        {
            if (e.data.hotkeyEvent != HOTKEY_EVENTS.MOUSE_UP_DOWN)
                return;
            RaiseOnControl(e.data.control, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
            // A press and release on a button clicks it, as with the mouse.
            if (e.data.control is ButtonBase)
                RaiseOnControl(e.data.control, "OnClick", EventArgs.Empty);
        }

        /// <summary>
        /// Runs the control's protected On* method, so its handlers run as for a real mouse action.
        /// </summary>
        private static void RaiseOnControl(Control control, string method, EventArgs args)
        {
            MethodInfo onEvent = typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { args.GetType() }, null);
            MethodInvoker raise = () => onEvent.Invoke(control, new object[] { args });
            if (control.InvokeRequired)
                control.Invoke(raise);
            else
                raise();
        }
    }
}
