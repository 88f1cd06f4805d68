using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.DLMv2;
using Sydefen.Editors.DLMv2;

namespace Editors.Tests
{
    /// <summary>
    /// The load management's channel dialog (DLMv2): distributions hold stations, and a distribution's reduction
    /// threshold follows the largest minimum current of its stations.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class DlmChannelsEditorTests
    {
        [Test]
        public void AddingAStationBesideOneWithAHigherMinimum_KeepsTheDistributionsThresholdAtThatMinimum()
        {
            ChannelList stored = new ChannelList();
            stored.Add("1", new Channel { ID = 1, Name = "Garage", Type = ChannelTypes.Distribution, ParentId = -1, MaxCurrent = 64, MinCurrent = 24, ReductionThreshold = 10 });
            stored.Add("2", new Channel { ID = 2, Name = "Wallbox", Type = ChannelTypes.Station, ParentId = 1, MinCurrent = 10 });

            using (ChannelsEditorForm dlg = new ChannelsEditorForm())
            {
                dlg.Show();
                dlg.EditValue = stored;
                TreeList channels = (TreeList)dlg.Controls.Find("treeList1", true).Single();
                channels.FocusedNode = channels.Nodes[0].Nodes[0];

                // "Add" on a station adds a station beside it (6 A minimum).
                ToolStripItem add = Descendants(dlg).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).First(i => i.Text == "Add");
                add.PerformClick();

                ChannelList edited = dlg.EditValue;
                Assert.AreEqual(3, edited.Count);
                Assert.AreEqual(10d, edited["1"].ReductionThreshold);
            }
        }

        private static System.Collections.Generic.IEnumerable<Control> Descendants(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandChild in Descendants(child))
                    yield return grandChild;
            }
        }
    }
}
