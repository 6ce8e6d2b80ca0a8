/*
 * Turns low-level keyboard hook messages into hotkey press and release events that carry caller
 * data. CheckHotkey reads each message and updates the Shift, Ctrl and Alt flags when a modifier
 * key changes. For any other key in ValidKeyList, it builds a KeyCmd from that key and the current
 * modifiers. On key-down it raises a press for a matching entry that is not yet pressed, and on
 * key-up it releases pressed entries with the same key. The modifier flags persist between calls,
 * so messages must arrive in the order they happened.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace HotkeyLib
{
    /// <summary>
    /// The field layout mirrors the record a low-level keyboard hook passes as lParam, and only
    /// vkCode is read here.
    /// </summary>
    public struct keyboardHookStruct
    {
        public int vkCode;
        public int scanCode;
        public int flags;
        public int time;
        public int dwExtraInfo;
    }

    #region HotKey EventArgs

    public class HotKeyEventArgs<T> : EventArgs
    {
        public KeyCmd keyCmd { get; set; }
        public T data { get; set; }

        public HotKeyEventArgs(KeyCmd keyCmd, T data)
        {
            this.keyCmd = keyCmd;
            this.data = data;
        }
    }
    #endregion

    #region HotKeyProcessor
    #region HotkeyItem and delegate
    /// <summary>
    /// IsPressed stays true from a raised press until the matching release, which stops an
    /// auto-repeating held key from raising further press events.
    /// </summary>
    public class HotkeyItem<T>
    {
        public KeyCmd keyCmd;
        public bool IsPressed;
        public T data;

        public HotkeyItem(KeyCmd keyCmd, T data)
        {
            this.keyCmd = keyCmd;
            this.data = data;
            this.IsPressed = false;
        }
    }

    public delegate void OnHotkeyActivatedDel();
    #endregion

    public class HotKeyProcessor<T>
    {
        /// <summary>
        /// This list is searched in order on every key message, and registering through SetHotkey
        /// keeps each combination in it once.
        /// </summary>
        public List<HotkeyItem<T>> hotKeyList = new List<HotkeyItem<T>>();
        /// <summary>
        /// Non-modifier keys missing from this list are ignored entirely, so an empty list means no
        /// hotkey ever fires.
        /// </summary>
        public List<Keys> ValidKeyList = new List<Keys>();
        // Events
        public event EventHandler<HotKeyEventArgs<T>> HotkeyPressed;
        public event EventHandler<HotKeyEventArgs<T>> HotkeyReleased;
        /// <summary>
        /// It guards the test-and-set of IsPressed, and events are raised only after the lock is
        /// left.
        /// </summary>
        object keyChangeLockObject = new object();

        private void OnHotkeyPressed(KeyCmd keyCmd, T data)
        {
            var handler = HotkeyPressed;
            if (handler != null) handler(this, new HotKeyEventArgs<T>(keyCmd, data));
        }
        private void OnHotkeyReleased(KeyCmd keyCmd, T data)
        {
            var handler = HotkeyReleased;
            if (handler != null) handler(this, new HotKeyEventArgs<T>(keyCmd, data));
        }

        /// <summary>
        /// Adds a new entry, or, when an entry already matches by KeyCmd.IsEqual, replaces only its
        /// data and keeps its IsPressed state.
        /// </summary>
        public void SetHotkey(KeyCmd keyCmd, T data)
        {
            HotkeyItem<T> item = hotKeyList
                .Where(k => k.keyCmd.IsEqual(keyCmd))
                .FirstOrDefault();

            if (item == null)
            {
                HotkeyItem<T> newItem = new HotkeyItem<T>(keyCmd, data);
                hotKeyList.Add(newItem);
            }
            else
            {
                item.data = data;
            }
        }

        #region Constants and Data
        private const int WH_KEYBOARD_LL = 13;

        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;
        private const int WM_SYSKEYDOWN = 0x0104;
        private const int WM_SYSKEYUP = 0x0105;
        private const int WM_LBUTTONDOWN = 0x0201;
        private const int WM_LBUTTONUP = 0x0202;

        // Data

        private bool ctrl;
        /// <summary>
        /// Together with ctrl, these modifier flags persist across calls and change only on
        /// modifier key-down and key-up messages.
        /// </summary>
        private bool alt;
        private bool shift;
        private int state;
        private bool isStateDown;
        private bool isStateUp;

        private Keys key;
        /// <summary>
        /// The down and up helpers set this when they raise an event, and CheckHotkey returns it to
        /// the caller.
        /// </summary>
        private bool isHandled;
        #endregion
        private bool IsKeyValid()
        {
            return ValidKeyList.Contains(key);
        }

        /// <summary>
        /// A fresh KeyCmd is built on every read from the current key and modifier flags.
        /// </summary>
        private KeyCmd CurrentKeyCmd
        {
            get
            {
                return new KeyCmd(key, ctrl, alt, shift);
            }
        }

        // Checks if the pressed keys are inside the registered HotKeys list
        public bool CheckHotkey(int code, int wParam, ref keyboardHookStruct lParam)
        {
            // It is reset first so that a call which raises nothing returns false.
            isHandled = false;
            key = (Keys)lParam.vkCode;
            state = wParam;
            // A message that is neither a down nor an up leaves both flags false, so no state
            // changes and nothing is raised.
            isStateDown = (state == WM_KEYDOWN || state == WM_SYSKEYDOWN);
            isStateUp = (state == WM_KEYUP || state == WM_SYSKEYUP);

            bool isModifierKey;
            // These checks stop at the first modifier that matches, and a modifier key never
            // reaches the hotkey checks itself.
            isModifierKey = CheckShift();
            if (!isModifierKey) isModifierKey = CheckCtrl();
            if (!isModifierKey) isModifierKey = CheckAlt();

            // If not an special key (ALT, CTRL, SHIFT), then we must process it
            if (isModifierKey == false && IsKeyValid())
            {
                // For example, Ctrl down sets ctrl, then F5 down builds KeyCmd(F5, true, false,
                // false) and raises a press for the entry matching it; held-key repeats find
                // IsPressed set and return false.
                if (isStateDown) { checkProcessKeysDown(); }
                else if (isStateUp) { checkProcessKeysUp(); }
            }
            return isHandled;
        }

        private bool CheckShift()
        {
            if (key == Keys.LShiftKey || key == Keys.RShiftKey)
            {
                if (isStateDown) shift = true;
                else if (isStateUp) shift = false;
                return true;
            }
            return false;
        }

        private bool CheckCtrl()
        {
            if (key == Keys.LControlKey || key == Keys.RControlKey)
            {
                if (isStateDown) ctrl = true;
                else if (isStateUp) ctrl = false;
                return true;
            }
            return false;
        }

        private bool CheckAlt()
        {
            if (key == Keys.LMenu || key == Keys.RMenu)
            {
                if (isStateDown) alt = true;
                else if (isStateUp) alt = false;
                return true;
            }
            return false;
        }

        private void checkProcessKeysDown()
        {
            foreach (HotkeyItem<T> hotKey in this.hotKeyList)
            {
                    KeyCmd pressedCmd = CurrentKeyCmd;
                    // IsPressed is tested outside the lock to skip it in the common case, then
                    // tested again inside so only one caller flips the flag and raises the event.
                    if (pressedCmd.IsEqual(hotKey.keyCmd) && !hotKey.IsPressed)
                    {
                        bool raisePress = false;
                        lock (keyChangeLockObject)
                        {
                            if (!hotKey.IsPressed)
                            {
                                raisePress = true;
                                hotKey.IsPressed = true;
                            }
                        }
                        if (raisePress)
                        {
                            OnHotkeyPressed(hotKey.keyCmd, hotKey.data);
                            isHandled = true;
                        }
                }
            }
        }

        private void checkProcessKeysUp()
        {
            foreach (HotkeyItem<T> hotKey in this.hotKeyList)
            {
                // Release matches on the key alone and ignores modifiers, so letting go of Ctrl
                // before F5 still releases a Ctrl+F5 entry.
                if (hotKey.keyCmd.Key == key && hotKey.IsPressed)
                {
                    bool raiseRelease = false;
                    lock (keyChangeLockObject)
                    {
                        if (hotKey.IsPressed)
                        {
                            raiseRelease = true;
                            hotKey.IsPressed = false;
                        }
                    }
                    if (raiseRelease)
                    {
                        OnHotkeyReleased(hotKey.keyCmd, hotKey.data);
                        isHandled = true;
                    }
                }
            }
        }
    }
    #endregion
}
