using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid.Rows;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions.ZigbeeLightLink;
using Sydefen.Editors;
using Sydefen.Editors.ZigbeeLightLink;
using TestHelpers;

namespace Editors.Tests
{
    /// <summary>
    /// Editor descriptors in the property grid: the cell's editor comes from the descriptor, shows the value, and a
    /// changed value is posted back into the row (and reported by the grid), converted by the descriptor.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class PropertyGridEditorTests
    {
        [OneTimeSetUp]
        public void RegisterProperties()
        {
            // As the property descriptions of a component register their editors.
            EditorsProvider.Singleton.RegisterEditorDescriptor("GridTestComponent.Group", typeof(EditorDescriptorIntRangeIgs), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("ZigbeeLightLinkComponent.Channels", typeof(ZigbeeLightLinkLampListEditorDescriptor), null);
        }

        [Test]
        public void EnumEditor_ShowsTheDisplayNameAndPostsThePickedValueAtOnce()
        {
            using (PropertyGrid pg = new PropertyGrid())
            {
                EditorRow row = pg.Add("GridTestComponent", "BorderStyle", typeof(BorderStyle), BorderStyle.None);

                BaseEdit cell = pg.Open(row);
                Assert.AreEqual("Kein", cell.EditValue);

                // The user picks another entry of the list: no further step is needed to post it.
                cell.EditValue = "Einfach";

                Assert.AreEqual(BorderStyle.FixedSingle, row.Properties.Value);
                Assert.AreEqual(BorderStyle.FixedSingle, pg.Posted);
            }
        }

        [Test]
        public void RangeEditor_PostsOnlyWhenTheCellIsPosted_ClampedToItsRange()
        {
            using (PropertyGrid pg = new PropertyGrid())
            {
                EditorRow row = pg.Add("GridTestComponent", "Group", typeof(int), 10);

                BaseEdit cell = pg.Open(row);
                cell.EditValue = 300m;
                Assert.AreEqual(10, row.Properties.Value, "posted before the cell was left");

                pg.Grid.PostEditor();

                Assert.AreEqual(255, row.Properties.Value);
                Assert.AreEqual(1, pg.PostCount);
            }
        }

        [Test]
        public void DescriptorsSharingTheGrid_ConvertOnlyTheValuesOfTheirOwnRows()
        {
            using (PropertyGrid pg = new PropertyGrid())
            {
                pg.Add("GridTestComponent", "Group", typeof(int), 10);
                EditorRow text = pg.Add("GridTestComponent", "Name", typeof(string), "a");

                BaseEdit cell = pg.Open(text);
                cell.EditValue = "300";
                pg.Grid.PostEditor();

                Assert.AreEqual("300", text.Properties.Value);
            }
        }

        [Test]
        public void LampListEditor_KeysTypedIntoTheCellLeaveTheListInPlace()
        {
            using (PropertyGrid pg = new PropertyGrid())
            using (XInput input = new XInput())
            {
                ZigbeeLightLinkChannelList lamps = new ZigbeeLightLinkChannelList();
                EditorRow row = pg.Add("ZigbeeLightLinkComponent", "Channels", typeof(ZigbeeLightLinkChannelList), lamps);
                BaseEdit cell = pg.Open(row);

                // The user clicks into the cell's text and types.
                TextBox text = cell.Controls.OfType<TextBox>().Single();
                input.Click(text.PointToScreen(new Point(text.Width / 2, text.Height / 2)));
                Pump();
                input.Type("x", "y");
                Pump();

                Assert.AreSame(lamps, row.Properties.Value);
                Assert.AreEqual(0, pg.PostCount);
            }
        }

        private static void Pump()
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.ElapsedMilliseconds < 500)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(20);
            }
        }
    }
}
