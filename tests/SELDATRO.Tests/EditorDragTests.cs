using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Definitions;
using LorviTor;
using OutlookBar;
using SELDATRO.Editor;
using SydefenSELDATRO;
using TestHelpers;

namespace SELDATRO.Tests
{
    /// <summary>
    /// The layout editor opened as its host opens it (Access.EditLayout), driven with the X server's own pointer
    /// (XTest), so the editor sees the mouse as a user's: the toolbox's drag detection and the drop on the layout.
    /// </summary>
    [TestFixture]
    public class EditorDragTests
    {
        private const int TimeoutMs = XInput.TimeoutMs;

        [Test]
        public void ToolboxItemDraggedOntoTheLayout_IsInTheLayoutThatOkReturns()
        {
            XInput input = new XInput();
            Access access = new Access();
            Exception driverError = null;
            Thread driver = new Thread(() =>
            {
                try
                {
                    DragInputOntoLayoutAndPressOk(input);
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
                input.Dispose();
            }

            // The layout that OK returned holds the dropped input, and only that element.
            Assert.AreEqual(1, access.ListOfInputs.Count);
            Assert.AreEqual(0, access.ListOfOutputs.Count);
            StringAssert.Contains(TemplateDefinitions.TemplateIdInput.ToString(), access.GetLayout());
        }

        [Test]
        public void TwoCategoriesClickedInQuickSuccession_LeaveOneCategoryOpen()
        {
            using (Form form = new Form())
            {
                form.ClientSize = new Size(200, 400);
                OutlookBar.OutlookBar bar = new OutlookBar.OutlookBar();
                bar.Dock = DockStyle.Fill;
                form.Controls.Add(bar);
                form.Show();
                OutlookBarCategory[] categories = { new OutlookBarCategory("A", null), new OutlookBarCategory("B", null), new OutlookBarCategory("C", null) };
                foreach (OutlookBarCategory category in categories)
                    bar.AddCategory(category);

                // C, added last, is open; the second click comes while the first one's animation still runs.
                CategoryButton(categories[0]).PerformClick();
                CategoryButton(categories[1]).PerformClick();
                // Each animation takes a few steps of 40 ms.
                Stopwatch watch = Stopwatch.StartNew();
                while (watch.ElapsedMilliseconds < 2000 || (!categories[0].Active && watch.ElapsedMilliseconds < 10000))
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }

                Assert.IsTrue(categories[0].Active, "the first click's category is open");
                Assert.AreEqual(1, categories.Count(c => c.Active));
            }
        }

        private static Button CategoryButton(OutlookBarCategory category)
        {
            object control = typeof(OutlookBarCategory).GetField("_control", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(category);
            return (Button)control.GetType().GetProperty("Button").GetValue(control);
        }

        /// <summary>
        /// Presses on the toolbox's input item, moves a few pixels (the drag starts), moves onto the layout and
        /// releases there; once the element is on the layout, presses OK.
        /// </summary>
        private static void DragInputOntoLayoutAndPressOk(XInput input)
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

            input.MoveTo(from);
            input.LeftButton(true);
            // Past the drag rectangle in small steps, then across to the layout.
            for (int step = 1; step <= 20; step++)
                input.MoveTo(new Point(from.X + (to.X - from.X) * step / 20, from.Y + (to.Y - from.Y) * step / 20));
            input.LeftButton(false);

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
