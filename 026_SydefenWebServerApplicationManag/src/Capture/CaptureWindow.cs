using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Sydefen.WebServer.ApplicationManager.Capture
{
    /// <summary>
    /// Finds the windows of the streamed application and takes pictures of them, with the GDI
    /// calls of Windows (user32, gdi32).
    /// </summary>
    public static class CaptureWindow
    {
        #region Native methods

        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool EnumWindows(EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        [DllImport("user32.dll")]
        private static extern bool IsWindowVisible(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT lpRect);

        [DllImport("user32.dll")]
        private static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

        [DllImport("user32.dll")]
        private static extern bool PrintWindow(IntPtr hWnd, IntPtr hdcBlt, uint nFlags);

        [DllImport("gdi32.dll")]
        private static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);

        private const int SRCCOPY = 0x00CC0020;
        private const int CAPTUREBLT = 0x40000000;

        #endregion

        #region Public methods

        /// <summary>
        /// The visible top-level windows of the process, in the order of the screen from the
        /// topmost down: pop-ups and menus come first, the main window beneath them last.
        /// </summary>
        public static List<IntPtr> GetAllWindows(int processId)
        {
            List<IntPtr> handles = new List<IntPtr>();

            EnumWindows(delegate(IntPtr hWnd, IntPtr lParam)
            {
                uint windowProcessId;
                GetWindowThreadProcessId(hWnd, out windowProcessId);
                if ((windowProcessId == (uint)processId) && IsWindowVisible(hWnd))
                {
                    handles.Add(hWnd);
                }
                return true;
            }, IntPtr.Zero);

            return handles;
        }

        /// <summary>
        /// Position and size of the window on the screen; empty if the handle is no window.
        /// </summary>
        public static Rectangle GetWindowPlacement(IntPtr windowHandle)
        {
            RECT rect;
            if (GetWindowRect(windowHandle, out rect))
            {
                return Rectangle.FromLTRB(rect.Left, rect.Top, rect.Right, rect.Bottom);
            }

            return Rectangle.Empty;
        }

        /// <summary>
        /// Copies the window's area of the screen (BitBlt from the screen's device context, with
        /// layered windows), so it also catches menus and pop-ups that do not draw themselves into
        /// another context. Null if the window is hidden or has no area.
        /// </summary>
        public static Bitmap GetWindowCaptureBB(IntPtr windowHandle, Rectangle windowRect)
        {
            if ((windowRect.Width <= 0) || (windowRect.Height <= 0) || !IsWindowVisible(windowHandle))
            {
                return null;
            }

            Bitmap bitmap = new Bitmap(windowRect.Width, windowRect.Height, PixelFormat.Format32bppArgb);
            bool copied = false;

            IntPtr screenDC = GetDC(IntPtr.Zero);
            if (screenDC != IntPtr.Zero)
            {
                try
                {
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        IntPtr bitmapDC = g.GetHdc();
                        try
                        {
                            copied = BitBlt(bitmapDC, 0, 0, windowRect.Width, windowRect.Height, screenDC, windowRect.Left, windowRect.Top, SRCCOPY | CAPTUREBLT);
                        }
                        finally
                        {
                            g.ReleaseHdc(bitmapDC);
                        }
                    }
                }
                finally
                {
                    ReleaseDC(IntPtr.Zero, screenDC);
                }
            }

            if (!copied)
            {
                bitmap.Dispose();
                bitmap = null;
            }

            return bitmap;
        }

        /// <summary>
        /// Lets the window draw itself into a bitmap (PrintWindow), so it is captured even where
        /// other windows cover it. Null if the window has no area or refuses to draw itself, as
        /// menus do.
        /// </summary>
        public static Bitmap GetWindowCapturePW(IntPtr windowHandle, Rectangle windowRect)
        {
            if ((windowRect.Width <= 0) || (windowRect.Height <= 0))
            {
                return null;
            }

            Bitmap bitmap = new Bitmap(windowRect.Width, windowRect.Height, PixelFormat.Format32bppArgb);
            bool printed;

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                IntPtr bitmapDC = g.GetHdc();
                try
                {
                    printed = PrintWindow(windowHandle, bitmapDC, 0);
                }
                finally
                {
                    g.ReleaseHdc(bitmapDC);
                }
            }

            if (!printed)
            {
                bitmap.Dispose();
                bitmap = null;
            }

            return bitmap;
        }

        #endregion
    }
}
