/*
 * Hides or shows the console window by finding a top-level window whose title equals the console
 * title and passing its handle to the Win32 ShowWindow call. If no such window is found, both
 * methods do nothing.
 */
using System.Runtime.CompilerServices;

namespace SelvoRix
{

    class ConsoleWindow
    {
        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "FindWindow")]
        public static extern System.IntPtr FindWindow(string lpClassName, string lpWindowName);

        [System.Runtime.InteropServices.DllImport("user32.dll", EntryPoint = "ShowWindow")]
        static extern bool ShowWindow(System.IntPtr hWnd, int nCmdShow);

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Hide()
        {
            // A null class name lets FindWindow match any window class, so only the title decides
            // which window is found.
            System.IntPtr h = FindWindow(null, System.Console.Title);
            if (h != System.IntPtr.Zero)
                ShowWindow(h, 0);

        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void Show()
        {
            System.IntPtr h = FindWindow(null, System.Console.Title);
            if (h != System.IntPtr.Zero)
                ShowWindow(h, 1);
        }
    }
}
