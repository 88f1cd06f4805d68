using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.MultiIO;
using Sydefen.Editors;

namespace Editors.Tests
{
    /// <summary>
    /// The MultiIO TCP/UDP entry list dialog: entries added with New can be chosen as another
    /// entry's route, and EditValue reads the route back as that entry's ID.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class MultiIOEntryListTcpEditorFormTests
    {
        /// <summary>Clicks the tool bar button that shows the bar item of that name, as the user does.</summary>
        private static void Click(Form form, string sItemName)
        {
            ToolStripItem button = Descendants(form).OfType<ToolStrip>()
                .SelectMany(bar => bar.Items.Cast<ToolStripItem>())
                .First(item => item.Tag is BarItemLink link && link.Item.Name == sItemName);
            button.PerformClick();
            Application.DoEvents();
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

        [Test]
        public void AnEntryAddedWithNewIsKeptAsRouteTarget()
        {
            MultiIOEntryList list = new MultiIOEntryList { TransportType = MultiIOTransportTypes.Tcp };
            list.Add("1", new MultiIOEntry { ID = 1, Name = "Query", Request = "GET" });
            list.Add("2", new MultiIOEntry { ID = 2, Name = "Status", Request = "STAT" });
            using (MultiIOEntryListTcpEditorForm form = new MultiIOEntryListTcpEditorForm(MultiIOTransportTypes.Tcp))
            {
                // As the entries' property editor hands them over.
                form.Settings = list.Settings;
                form.PrePostfixList = list.PrePostfixList;
                form.DataFilterEntryList = list.FilterList;
                form.EditValue = list;
                form.Show();
                Application.DoEvents();

                Click(form, "btnNew");

                TreeList tree = (TreeList)form.Controls.Find("treeList1", true).Single();
                TreeListNode added = tree.FocusedNode;
                string sAddedName = (string)added.GetValue(tree.Columns["treeListColumn1"]);
                int nAddedId = (int)added.GetValue(tree.Columns["ID"]);
                // The first entry's answers are routed to the new one, as picked in its route cell.
                TreeListNode query = tree.Nodes.Cast<TreeListNode>().First(n => (string)n.GetValue(tree.Columns["treeListColumn1"]) == "Query");
                query.SetValue(tree.Columns["tcRouteName"], sAddedName);

                MultiIOEntryList read = form.EditValue;
                Assert.AreEqual(nAddedId, read["1"].RedirectAnswerToEntryID);
                Assert.AreEqual(-1, read["2"].RedirectAnswerToEntryID);
            }
        }
    }
}
