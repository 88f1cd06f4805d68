/*
 * Thin wrappers around Win32 calls: one gives a window a rounded-rectangle shape, and the others
 * expose keybd_event, RegisterWindowMessage and SendMessage directly to other code in the
 * assembly.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace Sydefen.Utils.EisTouchRgb
{
        internal class User32DLL
        {
                [DllImport("user32.dll")]
                private static extern int SetWindowRgn(IntPtr hWnd, IntPtr hRgn, bool bRedraw);

                [DllImport("gdi32.dll")]
                private static extern IntPtr CreateRoundRectRgn
                (
                        int x1, int y1, //top left
                        int x2, int y2, //bottom right    
                        int cx, int cy  //corner radius
                );

                [DllImport("user32.dll")]
                public static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, int dwExtraInfo);

                /// <summary>
                /// Builds the region from (0,0) to (width+1, height+1) with a corner ellipse of cx
                /// by cy and applies it with redraw. For example, a 200×100 window gets corners
                /// (0,0) and (201,101). The region handle is handed to SetWindowRgn and is not
                /// deleted here.
                /// </summary>
                public static void SetWindowRgn(
                        IntPtr hWnd,
                        int width,
                        int height,
                        int cx,
                        int cy
                )
                {
                        SetWindowRgn(hWnd, CreateRoundRectRgn(0, 0, width + 1, height + 1, cx, cy), true);
                }



                [DllImport("user32")]
                [SuppressUnmanagedCodeSecurity]
                public static extern int RegisterWindowMessage(string lpString);

                [DllImport("user32")]
                [SuppressUnmanagedCodeSecurity]
                public static extern int SendMessage(int hWnd, int wMsg, int wParam, int lParam);
        }
}
