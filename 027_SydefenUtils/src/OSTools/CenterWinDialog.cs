using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace Sydefen.Utils.OSTools
{
    /// <summary>
    /// Centres the next dialog box that opens on the owner's thread (a message box shown inside
    /// the using block) over the owner window. Uses the Win32 window functions; where they are
    /// missing, the box stays where the system puts it.
    /// </summary>
    public class CenterWinDialog : IDisposable
    {
        private delegate bool EnumThreadWndProc(IntPtr hWnd, IntPtr lp);

        [DllImport("user32.dll")]
        private static extern bool EnumThreadWindows(int tid, EnumThreadWndProc callback, IntPtr lp);

        [DllImport("kernel32.dll")]
        private static extern int GetCurrentThreadId();

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetClassName(IntPtr hWnd, StringBuilder buffer, int buflen);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rc);

        [DllImport("user32.dll")]
        private static extern bool MoveWindow(IntPtr hWnd, int x, int y, int w, int h, bool repaint);

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT { public int Left; public int Top; public int Right; public int Bottom; }

        /// <summary>
        /// Window class of the system's dialog boxes.
        /// </summary>
        private const string DIALOG_CLASS = "#32770";

        private int _Tries = 0;
        private readonly Form _Owner;

        public CenterWinDialog(Form owner)
        {
            _Owner = owner;
            if ((_Owner != null) && _Owner.IsHandleCreated)
            {
                // The box is shown after this returns; the owner's message loop runs the search.
                _Owner.BeginInvoke(new MethodInvoker(FindDialog));
            }
        }

        private void FindDialog()
        {
            // Set to a negative value by Dispose: the box was closed already.
            if (_Tries < 0) return;
            try
            {
                EnumThreadWndProc callback = new EnumThreadWndProc(CheckWindow);
                if (EnumThreadWindows(GetCurrentThreadId(), callback, IntPtr.Zero))
                {
                    // Not open yet: look again, a few times.
                    if (++_Tries < 10) _Owner.BeginInvoke(new MethodInvoker(FindDialog));
                }
            }
            catch (Exception e)
            {
                // No Win32 window functions on this system.
                Sydefen.Definitions.SimpleTrace.DebugError(e.ToString());
            }
        }

        private bool CheckWindow(IntPtr hWnd, IntPtr lp)
        {
            StringBuilder sb = new StringBuilder(260);
            GetClassName(hWnd, sb, sb.Capacity);
            if (sb.ToString() != DIALOG_CLASS) return true;

            RECT dlgRect;
            GetWindowRect(hWnd, out dlgRect);
            System.Drawing.Rectangle frmRect = new System.Drawing.Rectangle(_Owner.Location, _Owner.Size);
            int nWidth = dlgRect.Right - dlgRect.Left;
            int nHeight = dlgRect.Bottom - dlgRect.Top;
            MoveWindow(hWnd,
                       frmRect.Left + (frmRect.Width - nWidth) / 2,
                       frmRect.Top + (frmRect.Height - nHeight) / 2,
                       nWidth, nHeight, true);
            return false;
        }

        public void Dispose()
        {
            _Tries = -1;
        }
    }
}
