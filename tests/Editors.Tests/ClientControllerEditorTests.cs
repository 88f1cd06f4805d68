using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.ClientController;
using Sydefen.Editors.ClientController;

namespace Editors.Tests
{
    /// <summary>
    /// The client controller's channel dialog: channels are added and deleted in its list, and EditValue gives
    /// every listed channel back, keyed by its ID.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class ClientControllerEditorTests
    {
        [Test]
        public void AChannelAddedAfterADeleteIsGivenBackWithTheOthers()
        {
            using (ClientControllerChannelEditorForm dlg = new ClientControllerChannelEditorForm(new List<string> { "PC1" }))
            {
                dlg.Show();
                dlg.EditValue = new ClientControllerChannelList();
                List<ToolStripItem> items = Descendants(dlg).OfType<ToolStrip>().SelectMany(t => t.Items.Cast<ToolStripItem>()).ToList();
                ToolStripItem add = items.First(i => i.Text == "Add");
                ToolStripItem delete = items.First(i => i.Text == "Delete");
                TreeList channels = (TreeList)dlg.Controls.Find("treeList1", true).Single();

                add.PerformClick();
                add.PerformClick();
                add.PerformClick();
                channels.FocusedNode = channels.Nodes[1];
                delete.PerformClick();
                add.PerformClick();

                Assert.AreEqual(3, channels.Nodes.Count);
                Assert.AreEqual(3, dlg.EditValue.Count);
            }
        }

        private static IEnumerable<Control> Descendants(Control control)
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
