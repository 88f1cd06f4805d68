using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Sydefen.Utils.OSTools
{
    /// <summary>
    /// Closes the system dialog boxes (open and save file dialogs, message boxes) that the calling
    /// thread shows, as if cancelled. Uses the Win32 window functions; where they are missing,
    /// nothing is closed (traced).
    /// </summary>
    public static class DialogCloser
    {
        private delegate bool EnumThreadWndProc(IntPtr hWnd, IntPtr lp);

        [DllImport("user32.dll")]
        private static extern bool EnumThreadWindows(int tid, EnumThreadWndProc callback, IntPtr lp);

        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder buffer, int buflen);

        [DllImport("user32.dll")]
        private static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Window class of the system's dialog boxes.
        /// </summary>
        private const string DIALOG_CLASS = "#32770";

        private const uint WM_CLOSE = 0x0010;

        public static void Execute()
        {
            try
            {
                EnumThreadWindows(GetCurrentThreadId(), CloseDialog, IntPtr.Zero);
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Warning("DialogCloser: " + ex.Message);
            }
        }

        private static bool CloseDialog(IntPtr hWnd, IntPtr lp)
        {
            StringBuilder sb = new StringBuilder(260);
            GetClassName(hWnd, sb, sb.Capacity);
            if (sb.ToString() == DIALOG_CLASS)
            {
                PostMessage(hWnd, WM_CLOSE, IntPtr.Zero, IntPtr.Zero);
            }
            return true;
        }
    }
}
