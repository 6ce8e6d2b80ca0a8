using System.Collections.Generic;
using System.Windows.Forms;
using HotkeyLib;
using Xunit;

namespace Tests
{
    public class HotkeyTests
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_KEYUP = 0x0101;

        private static void Key(HotkeyManager hotKeys, int message, Keys key)
        {
            keyboardHookStruct lParam = new keyboardHookStruct { vkCode = (int)key };
            hotKeys.CheckHotkey(0, message, ref lParam);
        }

        private static List<string> Watch(Control control)
        {
            List<string> seen = new List<string>();
            control.MouseDown += (s, e) => seen.Add("down " + e.Button);
            control.MouseUp += (s, e) => seen.Add("up " + e.Button);
            return seen;
        }

        [Fact]
        public void CtrlCombinationOnlyMatchesWithCtrlHeld()
        {
            HotkeyManager hotKeys = new HotkeyManager();
            Button button = new Button();
            List<string> seen = Watch(button);
            hotKeys.SetHotkey(new KeyCmd(Keys.F5, true, false, false), button, HOTKEY_EVENTS.MOUSE_UP_DOWN, "PTT");

            Key(hotKeys, WM_KEYDOWN, Keys.F5);
            Key(hotKeys, WM_KEYUP, Keys.F5);
            Assert.Empty(seen);

            Key(hotKeys, WM_KEYDOWN, Keys.LControlKey);
            Key(hotKeys, WM_KEYDOWN, Keys.F5);
            Assert.Equal(new[] { "down Left" }, seen);
        }

        [Fact]
        public void RegisteredHotkeyPressesAndReleasesTheControl()
        {
            HotkeyManager hotKeys = new HotkeyManager();
            int activated = 0;
            hotKeys.OnHotkeyActivated += () => activated++;
            Button button = new Button();
            List<string> seen = Watch(button);
            hotKeys.SetHotkey(new KeyCmd(Keys.Space, false, false, false), button, HOTKEY_EVENTS.MOUSE_UP_DOWN, "PTT");

            Key(hotKeys, WM_KEYDOWN, Keys.Space);
            Key(hotKeys, WM_KEYDOWN, Keys.Space);
            Assert.Equal(new[] { "down Left" }, seen);
            Key(hotKeys, WM_KEYUP, Keys.Space);
            Assert.Equal(new[] { "down Left", "up Left" }, seen);
            Assert.Equal(1, activated);
        }
    }
}
