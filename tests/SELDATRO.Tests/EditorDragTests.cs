using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Definitions;
using LorviTor;
using OutlookBar;
using SELDATRO.Editor;
using SydefenSELDATRO;

namespace SELDATRO.Tests
{
    /// <summary>
    /// The layout editor opened as its host opens it (Access.EditLayout), driven with the X server's own pointer
    /// (XTest), so the editor sees the mouse as a user's: the toolbox's drag detection and the drop on the layout.
    /// </summary>
    [TestFixture]
    public class EditorDragTests
    {
        [DllImport("libX11.so.6")]
        private static extern IntPtr XOpenDisplay(string name);
        [DllImport("libX11.so.6")]
        private static extern int XCloseDisplay(IntPtr display);
        [DllImport("libX11.so.6")]
        private static extern int XFlush(IntPtr display);
        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeMotionEvent(IntPtr display, int screen, int x, int y, ulong delay);
        [DllImport("libXtst.so.6")]
        private static extern int XTestFakeButtonEvent(IntPtr display, uint button, bool isPress, ulong delay);

        private const int TimeoutMs = 30000;

        [Test]
        public void ToolboxItemDraggedOntoTheLayout_IsInTheLayoutThatOkReturns()
        {
            IntPtr display = XOpenDisplay(null);
            Assert.AreNotEqual(IntPtr.Zero, display, "no X display");
            Access access = new Access();
            Exception driverError = null;
            Thread driver = new Thread(() =>
            {
                try
                {
                    DragInputOntoLayoutAndPressOk(display);
                }
                catch (Exception e)
                {
                    driverError = e;
                    // Leave no dialog open: the test fails instead of hanging.
                    Form open = Application.OpenForms.OfType<TeldeDor.LayoutForm>().FirstOrDefault();
                    if (open != null)
                        open.BeginInvoke(new MethodInvoker(open.Close));
                }
            });
            driver.IsBackground = true;
            driver.Start();
            try
            {
                DialogResult result = access.EditLayout(false);
                Assert.IsTrue(driver.Join(TimeoutMs));
                if (driverError != null)
                    throw new Exception("driving the editor failed", driverError);
                Assert.AreEqual(DialogResult.OK, result);
            }
            finally
            {
                XCloseDisplay(display);
            }

            // The layout that OK returned holds the dropped input, and only that element.
            Assert.AreEqual(1, access.ListOfInputs.Count);
            Assert.AreEqual(0, access.ListOfOutputs.Count);
            StringAssert.Contains(TemplateDefinitions.TemplateIdInput.ToString(), access.GetLayout());
        }

        /// <summary>
        /// Presses on the toolbox's input item, moves a few pixels (the drag starts), moves onto the layout and
        /// releases there; once the element is on the layout, presses OK.
        /// </summary>
        private static void DragInputOntoLayoutAndPressOk(IntPtr display)
        {
            TeldeDor.LayoutForm form = WaitFor(() => Application.OpenForms.OfType<TeldeDor.LayoutForm>().FirstOrDefault(f => f.Visible && f.IsHandleCreated));
            Point from = Point.Empty, to = Point.Empty;
            LayoutGraphic graphic = null;
            form.Invoke(new MethodInvoker(() =>
            {
                Toolbox toolbox = Find<Toolbox>(form);
                OutlookBarCategory category = toolbox.Categories.Cast<OutlookBarCategory>().First(c => c.Active);
                OutlookBarCategoryItem item = category.Items.Cast<OutlookBarCategoryItem>()
                    .First(i => toolbox.GetElementTemplateFromItem(i)?.GetId() == TemplateDefinitions.TemplateIdInput);
                // The item's place on the category's item panel (internal to the OutlookBar).
                Rectangle bounds = (Rectangle)typeof(OutlookBarCategoryItem).GetProperty("Bounds", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(item);
                Control itemPanel = (Control)category.GetType().Assembly.GetType("OutlookBar.OutlookBarCategory+CategoryControl")
                    .GetProperty("ItemControl", BindingFlags.Instance | BindingFlags.NonPublic)
                    .GetValue(typeof(OutlookBarCategory).GetField("_control", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(category));
                from = itemPanel.PointToScreen(new Point(bounds.Left + bounds.Width / 2, bounds.Top + bounds.Height / 2));
                // The drop goes to the middle of the visible layout.
                EditPanel editPanel = Find<EditPanel>(form);
                to = editPanel.PointToScreen(new Point(editPanel.ClientSize.Width / 2, editPanel.ClientSize.Height / 2));
                graphic = editPanel.LayoutGraphic;
            }));

            XTestFakeMotionEvent(display, -1, from.X, from.Y, 0);
            XFlush(display);
            Thread.Sleep(300);
            XTestFakeButtonEvent(display, 1, true, 0);
            XFlush(display);
            Thread.Sleep(300);
            // Past the drag rectangle in small steps, then across to the layout.
            for (int step = 1; step <= 20; step++)
            {
                XTestFakeMotionEvent(display, -1, from.X + (to.X - from.X) * step / 20, from.Y + (to.Y - from.Y) * step / 20, 0);
                XFlush(display);
                Thread.Sleep(100);
            }
            XTestFakeButtonEvent(display, 1, false, 0);
            XFlush(display);

            WaitFor(() => (bool)form.Invoke(new Func<bool>(() => graphic.GraphicElements.Count > 0)) ? form : null);
            form.BeginInvoke(new MethodInvoker(() => form.AcceptButton.PerformClick()));
        }

        private static T Find<T>(Control parent) where T : Control
        {
            foreach (Control child in parent.Controls)
            {
                T found = child as T ?? Find<T>(child);
                if (found != null)
                    return found;
            }
            return null;
        }

        private static T WaitFor<T>(Func<T> probe) where T : class
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < TimeoutMs)
            {
                T value = probe();
                if (value != null)
                    return value;
                Thread.Sleep(50);
            }
            throw new TimeoutException("the editor did not get there in time");
        }
    }
}
