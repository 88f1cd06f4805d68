using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;
using Sydefen.WebServer.Definitions.MouseDef;

namespace Sydefen.WebServer.ApplicationManager.Mouse
{
    /// <summary>
    /// Plays a browser's mouse input on a window of the streamed application: the point, given
    /// in the window's picture, is moved to the screen and the left button is pressed there
    /// (user32 calls of Windows).
    /// </summary>
    public class MouseSimulator
    {
        #region Native methods

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool SetCursorPos(int X, int Y);

        [DllImport("user32.dll")]
        private static extern void mouse_event(uint dwFlags, int dx, int dy, uint dwData, UIntPtr dwExtraInfo);

        [DllImport("user32.dll")]
        private static extern uint GetDoubleClickTime();

        private const uint MOUSEEVENTF_LEFTDOWN = 0x0002;
        private const uint MOUSEEVENTF_LEFTUP = 0x0004;

        #endregion

        #region Public methods

        /// <summary>
        /// Brings the window to the front first if asked to, and waits the given time for it to
        /// get there, then plays the action at the point.
        /// </summary>
        public void DoMouseAction(IntPtr windowHandle, eMouseAction mouseAction, Point mouseCoordinates, bool setForeground, int foregroundSleep)
        {
            if (setForeground)
            {
                SetForegroundWindow(windowHandle);
                Thread.Sleep(foregroundSleep);
            }

            RECT windowRect;
            if (!GetWindowRect(windowHandle, out windowRect))
            {
                return;
            }

            SetCursorPos(windowRect.Left + mouseCoordinates.X, windowRect.Top + mouseCoordinates.Y);

            switch (mouseAction)
            {
                case eMouseAction.LeftButtonDown:
                    mouse_event(MOUSEEVENTF_LEFTDOWN, 0, 0, 0, UIntPtr.Zero);
                    break;
                case eMouseAction.LeftButtonUp:
                    mouse_event(MOUSEEVENTF_LEFTUP, 0, 0, 0, UIntPtr.Zero);
                    break;
                case eMouseAction.Click:
                    Click();
                    break;
                case eMouseAction.DoubleClick:
                    // The second click must follow within the system's double-click time.
                    Click();
                    Thread.Sleep((int)Math.Min(50, GetDoubleClickTime() / 4));
                    Click();
                    break;
            }
        }

        #endregion

        #region Private methods

        private void Click()
        {
            mouse_event(MOUSEEVENTF_LEFTDOWN, 0, 0, 0, UIntPtr.Zero);
            mouse_event(MOUSEEVENTF_LEFTUP, 0, 0, 0, UIntPtr.Zero);
        }

        #endregion
    }
}
