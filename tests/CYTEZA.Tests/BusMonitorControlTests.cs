using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using NUnit.Framework;
using Sydefen.CYTEZA;
using Sydefen.CYTEZA.BusMonitor;

namespace CYTEZA.Tests
{
    /// <summary>
    /// The bus monitor control as a bus connection feeds it: a telegram received is queued, the
    /// control takes the queue in and shows the telegram as a row (source, destination, action,
    /// data), and an acknowledgement shows only while "show IACK" is on; the rows fill the control below its tool bar.
    /// </summary>
    [TestFixture]
    public class BusMonitorControlTests
    {
        [Test]
        public void AReceivedTelegramBecomesARow()
        {
            using (EIBBusMonitorControl monitor = new EIBBusMonitorControl(new EIBBusMonitorComponent()))
            {
                // 1.1.5 writes 1 to group 1/2/3.
                BusmonitorMessageEibnet telegram = new BusmonitorMessageEibnet(true, new byte[] { 0x11, 0x05 }, new byte[] { 0x0A, 0x03 }, new byte[] { 0x01 });
                monitor.PacketQueue.Enqueue(new EIBBusmonitorMessageImpl(telegram));
                monitor.PacketQueue.Enqueue(new EIBBusmonitorMessageImplOutgoing(true));
                monitor.AddPackets();

                TreeList rows = (TreeList)monitor.Controls.Find("treeList1", true)[0];
                Assert.That(rows.Nodes.Count, Is.EqualTo(2));
                TreeListNode row = rows.Nodes[0];
                Assert.That(row.GetValue(0), Is.EqualTo("01.01.005"));
                Assert.That(row.GetValue(1), Is.EqualTo(telegram.getDestAddString(false)));
                Assert.That(row.GetValue(2), Is.EqualTo(telegram.getAPCIString()));
                Assert.That(row.GetValue(3), Is.EqualTo(telegram.getDataStringHex()));
                Assert.That(row.StateImageIndex, Is.EqualTo(0));
                Assert.That(rows.Nodes[1].StateImageIndex, Is.EqualTo(1));

                // Settings without acknowledgements rebuild the view from the packets kept.
                monitor.Settings = new EIBBusMonitorSettings() { ShowIACK = false };
                Assert.That(rows.Nodes.Count, Is.EqualTo(1));
                Assert.That(rows.Nodes[0].GetValue(0), Is.EqualTo("01.01.005"));
            }
        }

        [Test]
        public void TwoTelegramsShowAsRowsThatFillTheControlBelowItsToolBar()
        {
            using (Form form = new Form { ClientSize = new Size(640, 320) })
            {
                EIBBusMonitorControl monitor = new EIBBusMonitorControl(new EIBBusMonitorComponent()) { Dock = DockStyle.Fill };
                form.Controls.Add(monitor);
                form.Show();
                BusmonitorMessageEibnet telegram = new BusmonitorMessageEibnet(true, new byte[] { 0x11, 0x05 }, new byte[] { 0x0A, 0x03 }, new byte[] { 0x01 });
                monitor.PacketQueue.Enqueue(new EIBBusmonitorMessageImpl(telegram));
                monitor.PacketQueue.Enqueue(new EIBBusmonitorMessageImpl(telegram));
                monitor.AddPackets();
                Application.DoEvents();

                TreeView rows = (TreeView)monitor.Controls.Find("treeList1", true)[0];
                ToolStrip bar = monitor.Controls.OfType<Control>().SelectMany(c => c.Controls.OfType<ToolStrip>()).Single();
                Assert.That(bar.Parent.Bounds.Bottom, Is.EqualTo(rows.Top).And.GreaterThan(0), "the tool bar above the rows");
                Assert.That(rows.Width, Is.GreaterThan(monitor.Width - 5));
                Assert.That(rows.Bottom, Is.GreaterThan(monitor.Height - 5));
                Assert.That(monitor.Controls.OfType<Control>().Where(c => c.Visible && c != rows && c.Bounds.IntersectsWith(rows.Bounds)), Is.Empty, "nothing covers the rows");
                Assert.That(rows.Nodes.Count, Is.EqualTo(2));
                foreach (TreeNode row in rows.Nodes)
                    Assert.That(rows.ClientRectangle.Contains(row.Bounds), row.Bounds.ToString());
            }
        }

        [Test]
        public void AnAddressFilterThatIsNoRegularExpressionIsMatchedAsText()
        {
            using (EIBBusMonitorControl monitor = new EIBBusMonitorControl(new EIBBusMonitorComponent()))
            {
                // 1.1.5 writes 1 to group 1/2/3.
                BusmonitorMessageEibnet telegram = new BusmonitorMessageEibnet(true, new byte[] { 0x11, 0x05 }, new byte[] { 0x0A, 0x03 }, new byte[] { 0x01 });
                EIBBusmonitorMessageImpl msg = new EIBBusmonitorMessageImpl(telegram);

                // "(" opens a group that is never closed: the filter is taken as text.
                monitor.Settings.SourceFilter = "01.01.(";
                Assert.That(monitor.PacketVisible(msg), Is.False);
                monitor.Settings.SourceFilter = "01.01.*";
                Assert.That(monitor.PacketVisible(msg), Is.True);
            }
        }
    }
}
