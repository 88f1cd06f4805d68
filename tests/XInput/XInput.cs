using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;

namespace TestHelpers
{
    /// <summary>
    /// The X server's own pointer and keyboard, moved through the XTest extension, for tests that use a WinForms
    /// program the way a user does (under Xvfb); windows are found by their names (Mono names each control's X
    /// window after its text). Linked into the test projects that need it.
    /// </summary>
    internal sealed class XInput : IDisposable
    {
        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")]
        private static extern int XFlush(IntPtr display);
        [DllImport("libX11.so.6")]
        private static extern IntPtr XDefaultRootWindow(IntPtr display);
        [DllImport("libX11.so.6")]
        private static extern int XQueryTree(IntPtr display, IntPtr window, out IntPtr root, out IntPtr parent, out IntPtr children, out int count);
        [DllImport("libX11.so.6")]
        private static extern int XFetchName(IntPtr display, IntPtr window, out IntPtr name);
        [DllImport("libX11.so.6")]
        private static extern int XFree(IntPtr data);
        [DllImport("libX11.so.6")]
        private static extern int XGetGeometry(IntPtr display, IntPtr window, out IntPtr root, out int x, out int y, out uint width, out uint height, out uint border, out uint depth);
        [DllImport("libX11.so.6")]
        private static extern bool XTranslateCoordinates(IntPtr display, IntPtr from, IntPtr to, int x, int y, out int toX, out int toY, out IntPtr child);
        [DllImport("libX11.so.6")]
        private static extern int XGetWindowAttributes(IntPtr display, IntPtr window, byte[] attributes);
        [DllImport("libX11.so.6")]
        private static extern IntPtr XStringToKeysym(string name);
        [DllImport("libX11.so.6")]
        private static extern byte XKeysymToKeycode(IntPtr display, IntPtr keysym);
        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool isPress, ulong delay);
        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeKeyEvent(IntPtr display, uint keycode, bool isPress, ulong delay);

        public const int TimeoutMs = 30000;

        private readonly IntPtr _display;

        public XInput()
        {
            _display = XOpenDisplay(null);
            if (_display == IntPtr.Zero)
                throw new InvalidOperationException("no X display");
        }

        public void MoveTo(Point point)
        {
            XTestFakeMotionEvent(_display, -1, point.X, point.Y, 0);
            XFlush(_display);
            Thread.Sleep(100);
        }

        public void LeftButton(bool down)
        {
            XTestFakeButtonEvent(_display, 1, down, 0);
            XFlush(_display);
            Thread.Sleep(100);
        }

        public void Click(Point point)
        {
            MoveTo(point);
            LeftButton(true);
            LeftButton(false);
        }

        /// <summary>Presses and releases each key, named by its X keysym ("a", "period", "Return").</summary>
        public void Type(params string[] keysyms)
        {
            foreach (string keysym in keysyms)
            {
                uint keycode = XKeysymToKeycode(_display, XStringToKeysym(keysym));
                XTestFakeKeyEvent(_display, keycode, true, 0);
                XTestFakeKeyEvent(_display, keycode, false, 0);
                XFlush(_display);
                Thread.Sleep(50);
            }
        }

        /// <summary>The screen rectangles of the shown windows of that name, top to bottom.</summary>
        public List<Rectangle> FindWindows(string name)
        {
            List<Rectangle> found = new List<Rectangle>();
            Collect(XDefaultRootWindow(_display), name, found);
            return found.OrderBy(r => r.Top).ToList();
        }

        /// <summary>Waits until a window of that name is there; its rectangle (the topmost of them).</summary>
        public Rectangle WaitForWindow(string name)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < TimeoutMs)
            {
                List<Rectangle> found = FindWindows(name);
                if (found.Count > 0)
                    return found[0];
                Thread.Sleep(100);
            }
            throw new TimeoutException("no window '" + name + "' came up");
        }

        /// <summary>Waits until no window of that name is shown.</summary>
        public void WaitUntilGone(string name)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (FindWindows(name).Count > 0)
            {
                if (watch.ElapsedMilliseconds > TimeoutMs)
                    throw new TimeoutException("the window '" + name + "' stayed");
                Thread.Sleep(100);
            }
        }

        public static Point Center(Rectangle rectangle)
        {
            return new Point(rectangle.Left + rectangle.Width / 2, rectangle.Top + rectangle.Height / 2);
        }

        private void Collect(IntPtr window, string name, List<Rectangle> found)
        {
            IntPtr text;
            if (XFetchName(_display, window, out text) != 0 && text != IntPtr.Zero)
            {
                bool match = Marshal.PtrToStringAnsi(text) == name;
                XFree(text);
                IntPtr root, child;
                int x, y, screenX, screenY;
                uint width, height, border, depth;
                if (match && IsViewable(window) && XGetGeometry(_display, window, out root, out x, out y, out width, out height, out border, out depth) != 0
                    && XTranslateCoordinates(_display, window, root, 0, 0, out screenX, out screenY, out child))
                    found.Add(new Rectangle(screenX, screenY, (int)width, (int)height));
            }
            IntPtr rootWindow, parent, children;
            int count;
            if (XQueryTree(_display, window, out rootWindow, out parent, out children, out count) == 0)
                return;
            for (int i = 0; i < count; i++)
                Collect(Marshal.ReadIntPtr(children, i * IntPtr.Size), name, found);
            if (children != IntPtr.Zero)
                XFree(children);
        }

        /// <summary>
        /// Mapped with all its parents (map_state IsViewable, at offset 92 of XWindowAttributes on 64-bit systems).
        /// </summary>
        private bool IsViewable(IntPtr window)
        {
            byte[] attributes = new byte[256];
            return XGetWindowAttributes(_display, window, attributes) != 0 && BitConverter.ToInt32(attributes, 92) == 2;
        }

        public void Dispose()
        {
            XCloseDisplay(_display);
        }
    }
}
