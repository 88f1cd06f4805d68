using System;
using System.Data;
using System.Linq;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.LookUpEditorOrg;
using Sydefen.ComponentProvider.ViewModelVisible.LookUpEditorOrg;
using Sydefen.DataPackets.LookupEditor;
using Sydefen.Definitions.FileLogger;
using Sydefen.Definitions.IDs;

namespace Component.Tests
{
    /// <summary>
    /// The lookup editor with a data source as the runtime drives it: a table received as text
    /// becomes the view's data source (header row as columns), and the value the view confirms or
    /// preselects goes out on its outputs.
    /// </summary>
    [TestFixture]
    public class LookUpEditorOrgTests
    {
        [Test]
        public void ATableReceivedAsTextIsTheViewsSourceAndTheViewsChoiceGoesOut()
        {
            RecordingFacade facade = new RecordingFacade();
            RecordingViews views = new RecordingViews();
            LookUpEditorOrgComponent editor = ComponentRun.Start(new LookUpEditorOrgComponent(), facade, views, configure: c =>
            {
                c.SetValue("StoreTableData", false);
                c.SetValue("SeparatorChar", FileLoggerSepartor.Semikolon);
            });
            try
            {
                string csv = string.Join(Environment.NewLine, "Room name;Temp-%", "Kitchen;21", "Hall;19");
                ComponentRun.Receive(editor, "SPInImportDataSourceAsText", csv);

                LookupEditorDataPacket source = views.Data.OfType<LookupEditorDataPacket>().Last();
                Assert.That(source.ActionFromServer, Is.EqualTo(LookupDataPacketAction.NewDataSource));
                DataTable table = source.DataSource;
                Assert.That(table.Columns.Cast<DataColumn>().Select(c => c.ColumnName), Is.EqualTo(new[] { "Room_name", "Temp" }));
                Assert.That(table.Rows.Cast<DataRow>().Select(r => (string)r[0]), Is.EqualTo(new[] { "Kitchen", "Hall" }));

                // The view's names: SendSelection preselects, Send confirms.
                editor.CommandReceivedFromViewModel(new LookupEditorCommandPacket(editor.ID) { Action = LookUpEditorAction.SendSelection, Parameter = "Kitchen" });
                Assert.That(facade.SentOn("SPOutPreselectedValue"), Is.EqualTo(new object[] { "Kitchen" }));
                Assert.That(facade.SentOn("SPOutSelectedValue"), Is.Empty);

                editor.CommandReceivedFromViewModel(new LookupEditorCommandPacket(editor.ID) { Action = LookUpEditorAction.Send, Parameter = "Hall" });
                Assert.That(facade.SentOn("SPOutSelectedValue"), Is.EqualTo(new object[] { "Hall" }));
                LookupEditorDataPacket selected = views.Data.OfType<LookupEditorDataPacket>().Last();
                Assert.That(selected.ActionFromServer, Is.EqualTo(LookupDataPacketAction.SelectedValue));
                Assert.That(selected.SelectedValue, Is.EqualTo("Hall"));
            }
            finally
            {
                ComponentRun.Stop(editor);
            }
        }

        [Test]
        public void ARestoredSelectionIsSentWithTheDataSource()
        {
            MemoryRTValueStore store = new MemoryRTValueStore();
            store.SetValue(9, "SelectedValue", "Hall");
            RecordingViews views = new RecordingViews();
            LookUpEditorOrgComponent editor = ComponentRun.Start(new LookUpEditorOrgComponent(), new RecordingFacade(), views, store, c => c.SetValue("StoreTableData", false));
            try
            {
                editor.SendValuesAfterAllComponentsAreTurnedOn();

                LookupEditorDataPacket source = views.Data.OfType<LookupEditorDataPacket>().Last();
                Assert.That(source.ActionFromServer, Is.EqualTo(LookupDataPacketAction.SendDataSource));
                Assert.That(source.SelectedValue, Is.EqualTo("Hall"));
            }
            finally
            {
                ComponentRun.Stop(editor);
            }
        }

        [Test]
        public void ANewClientGetsTheTableReceivedAsText()
        {
            LookUpEditorOrgComponent editor = ComponentRun.Start(new LookUpEditorOrgComponent(), new RecordingFacade(), configure: c =>
            {
                c.SetValue("StoreTableData", false);
                c.SetValue("SeparatorChar", FileLoggerSepartor.Semikolon);
            });
            try
            {
                ComponentRun.Receive(editor, "SPInImportDataSourceAsText", string.Join(Environment.NewLine, "Room;Temp", "Kitchen;21", "Hall;19"));

                DataTable table = ((LookupEditorDataPacket)editor.GetActualValue(1)).DataSource;
                Assert.That(table.Rows.Cast<DataRow>().Select(r => (string)r[0]), Is.EqualTo(new[] { "Kitchen", "Hall" }));
            }
            finally
            {
                ComponentRun.Stop(editor);
            }
        }

        /// <summary>
        /// A data source whose keys (its last column) are numbers: the row of the value the
        /// component names is selected in the view.
        /// </summary>
        [Test]
        public void TheNamedValueIsSelectedInTheViewAlsoWhenTheKeysAreNumbers()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Room", typeof(string));
            table.Columns.Add("Number", typeof(int));
            table.Rows.Add("Kitchen", 21);
            table.Rows.Add("Hall", 19);
            LookUpEditorOrgViewModel view = new LookUpEditorOrgViewModel();
            view.InitStaticProperties();

            view.DataReceivedFromComponentModel(new LookupEditorDataPacket(new PPCID(1, 2, 9)) { ActionFromServer = LookupDataPacketAction.NewDataSource, DataSource = table, SelectedValue = "19" });

            Assert.That(view.SelectedIndex, Is.EqualTo(1));
        }
    }
}
