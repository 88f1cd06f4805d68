using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid.Rows;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions;
using Sydefen.Definitions.BacNetCommon;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Snmp;
using Sydefen.Editors;
using Sydefen.Editors.BacNet;
using Sydefen.Editors.DataPoint;
using Sydefen.Editors.Loxone;
using Sydefen.Editors.Sequence;
using Sydefen.Editors.SnmpCommon;
using TestHelpers;

namespace Editors.Tests
{
    /// <summary>
    /// Editors whose cell drops down a user control: the control shows the cell's value, and what it holds when
    /// its OK closes the drop-down goes back into the property's row.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class PopupEditorTests
    {
        [OneTimeSetUp]
        public void RegisterProperties()
        {
            // As the SNMP MIB agent's property descriptions register its identity editor.
            EditorsProvider.Singleton.RegisterEditorDescriptor("SnmpMibAgentComponent.Identity", typeof(SnmpIdentityEditorDescriptor));
            // As the button's editor infos register its value editors.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ButtonComponent.EIBValueOn", typeof(EditorDescriptorDataPoint));
            EditorsProvider.Singleton.RegisterEditorDescriptor("ButtonComponent.EIBValueOff", typeof(EditorDescriptorDataPoint));
        }

        [Test]
        public void SnmpIdentityEditor_TheDropDownsEditsArePostedAsANewIdentity_TheOldOneStaysAsItWas()
        {
            MibModuleIdentity identity = new MibModuleIdentity { name = "SYDEFEN-MIB", organization = "Plant", objectId = "1.3.6.1.4.1.99" };
            using (PropertyGrid pg = new PropertyGrid())
            {
                EditorRow row = pg.Add("SnmpMibAgentComponent", "Identity", typeof(MibModuleIdentity), identity);
                PopupContainerEdit cell = (PopupContainerEdit)pg.Open(row);

                cell.ShowPopup();
                Application.DoEvents();
                SnmpIdentityUserControl control = cell.Properties.PopupControl.Controls.OfType<SnmpIdentityUserControl>().Single();
                TextEdit name = (TextEdit)control.Controls.Find("textBox_Name", true).Single();
                Assert.AreEqual("SYDEFEN-MIB", name.Text, "the drop-down shows the cell's identity");

                name.Text = "PLANT-MIB";
                // OK clicked with the X pointer: it is only reached where the drop-down shows it.
                Control ok = control.Controls.Find("button_OK", true).Single();
                using (XInput input = new XInput())
                    input.Click(ok.PointToScreen(new Point(ok.Width / 2, ok.Height / 2)));
                for (int i = 0; i < 50 && cell.IsPopupOpen; i++)
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                }

                MibModuleIdentity posted = (MibModuleIdentity)row.Properties.Value;
                Assert.AreEqual("PLANT-MIB", posted.name);
                Assert.AreEqual("Plant", posted.organization);
                Assert.AreEqual("1.3.6.1.4.1.99", posted.objectId);
                Assert.AreSame(posted, pg.Posted);
                Assert.AreEqual("SYDEFEN-MIB", identity.name, "the property's old value is not changed in place");
            }
        }

        /// <summary>Opens the data point value cell's drop-down and gives its value editor.</summary>
        private static DataPointValueEditorForm OpenValueEditor(PropertyGrid pg, EditorRow row)
        {
            PopupContainerEdit cell = (PopupContainerEdit)pg.Open(row);
            cell.ShowPopup();
            Application.DoEvents();
            return cell.Properties.PopupControl.Controls.OfType<DataPointValueEditorForm>().Single();
        }

        private static T Find<T>(Control control, string sName) where T : Control
        {
            return (T)control.Controls.Find(sName, true).Single();
        }

        [Test]
        public void DataPointValueEditor_APercentTypedAfterARawStepWithTheSamePercentIsPosted()
        {
            DataPointDataEdit value = new DataPointDataEdit(new DataPoint8BitUnsignedValue(128));
            value.AllowAllTypes();
            using (PropertyGrid pg = new PropertyGrid())
            {
                EditorRow row = pg.Add("ButtonComponent", "EIBValueOn", typeof(DataPointDataEdit), value);
                DataPointValueEditorForm editor = OpenValueEditor(pg, row);
                SpinEdit raw = Find<SpinEdit>(editor, "bit8UnsignedSpin");
                SpinEdit percent = Find<SpinEdit>(editor, "bit8UnsignedSpinPercent");
                Assert.AreEqual(50m, percent.Value);

                // 129 is 50 % as well, so the percent box keeps its value; then the user types 60 %.
                raw.Value = 129;
                percent.Value = 60;
                Find<SimpleButton>(editor, "simpleButton1").PerformClick();

                DataPointDataEdit posted = (DataPointDataEdit)row.Properties.Value;
                Assert.AreEqual(154, ((DataPoint8BitUnsignedValue)posted.DataPointValue).GetBit8UnsignedValue());
            }
        }

        [Test]
        public void DataPointValueEditor_TheMonthOfA31stSwitchedToFebruaryIsTakenOnceTheDayFits()
        {
            DataPointDataEdit value = new DataPointDataEdit(new DataPointDateValue(new DateTime(2024, 1, 31)));
            value.AllowAllTypes();
            using (PropertyGrid pg = new PropertyGrid())
            {
                EditorRow row = pg.Add("ButtonComponent", "EIBValueOff", typeof(DataPointDataEdit), value);
                DataPointValueEditorForm editor = OpenValueEditor(pg, row);

                Find<SpinEdit>(editor, "dateMonthSpin").Value = 2;
                Find<SpinEdit>(editor, "dateDaySpin").Value = 29;
                Find<SimpleButton>(editor, "simpleButton1").PerformClick();

                DataPointDataEdit posted = (DataPointDataEdit)row.Properties.Value;
                Assert.AreEqual(new DateTime(2024, 2, 29), ((DataPointDateValue)posted.DataPointValue).GetDate());
            }
        }

        [Test]
        public void BacNetCommunicationSettings_TheStoredMaxPayloadIsShownAndAnEditedOneIsPosted()
        {
            // As CommunicationSettingsEditorDescriptor fills its drop-down (its QueryPopUp reads the editor's
            // settings, which hold WPF types that Mono does not load): the control in the drop-down of the cell's
            // editor gets the cell's value, and what it holds when OK closes the drop-down is the cell's new value.
            using (PopupContainerEdit cell = new PopupContainerEdit())
            using (CommunicationSettingsUC control = new CommunicationSettingsUC())
            using (ShowOnForm(control))
            {
                control.OwnerEdit = cell;
                control.EditValue = new BacNetCommunicationSettings();
                SpinEdit payload = Find<SpinEdit>(control, "spinEdit_MaxPayload");
                Assert.AreEqual(1472m, payload.Value, "the drop-down shows the stored payload");

                payload.Value = 480;
                Find<SimpleButton>(control, "button_OK").PerformClick();

                Assert.AreEqual(480, control.EditValue.MaxPayload);
            }
        }

        [Test]
        public void LoxoneAndMqttBridgeConnections_APortAbove32767IsTakenOnOk()
        {
            // As EditorDescriptorConnection fills its drop-down (its QueryPopUp reads the editor's settings too).
            using (PopupContainerEdit cell = new PopupContainerEdit())
            using (ConnectionUserControl control = new ConnectionUserControl())
            using (ShowOnForm(control))
            {
                control.OwnerEdit = cell;
                control.EditValue = new Sydefen.Definitions.Loxone.ConnectionConfig { Server = "192.168.1.77" };

                Find<SpinEdit>(control, "spinEdit_Port").Value = 50000;
                // The OK button (simpleButton1, its click is button_OK_Click).
                Find<SimpleButton>(control, "simpleButton1").PerformClick();

                Assert.AreEqual(50000, control.EditValue.Port);
            }

            using (PopupContainerEdit cell = new PopupContainerEdit())
            using (Sydefen.Editors.MqttBroker.BridgeClientConnectionUserControl control = new Sydefen.Editors.MqttBroker.BridgeClientConnectionUserControl())
            using (ShowOnForm(control))
            {
                control.OwnerEdit = cell;
                control.EditValue = new Sydefen.Definitions.MqttClient.MqttClientConnectionConfig { Server = "192.168.1.77", EnableClient = true };

                Find<SpinEdit>(control, "spinEdit_Port").Value = 50000;
                // The OK button (simpleButton1, its click is button_OK_Click).
                Find<SimpleButton>(control, "simpleButton1").PerformClick();

                Assert.AreEqual(50000, control.EditValue.Port);
            }
        }

        /// <summary>Shows the control filling a window, as a cell's drop-down shows it.</summary>
        private static Form ShowOnForm(Control control)
        {
            Form form = new Form();
            control.Dock = DockStyle.Fill;
            form.Controls.Add(control);
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>The property grid's drop-down service: shows the control in a window and hands it to the user.</summary>
        private sealed class DropDownService : IServiceProvider, IWindowsFormsEditorService
        {
            private readonly Action<Control> _User;

            public DropDownService(Action<Control> user) { _User = user; }

            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;

            public void DropDownControl(Control control)
            {
                using (Form form = ShowOnForm(control))
                {
                    _User(control);
                    form.Controls.Remove(control);
                }
            }

            public void CloseDropDown() { }

            public DialogResult ShowDialog(Form dialog) => dialog.ShowDialog();
        }

        [Test]
        public void SequenceEditor_OutputsLeftAsTheyWereComeBackAsTheyWere()
        {
            SequenceCommandSimple command = new SequenceCommandSimple();
            for (int i = 0; i < 10; i++)
                command.Values[i] = new DataPointBooleanValue(i < 3);

            // The user closes the drop-down without an edit.
            SequenceCommandSimpleList result = (SequenceCommandSimpleList)new SequenceEditor().EditValue(null, new DropDownService(control => { }), new SequenceCommandSimpleList { command });

            Assert.AreEqual(new[] { true, true, true, false, false, false, false, false, false, false },
                result.Single().Values.Select(value => ((DataPointBooleanValue)value).GetBoolean()));
        }

        [Test]
        public void SequenceEditor_ATimeFactorTypedIntoItsCellComesBack()
        {
            SequenceCommandSimpleList list = new SequenceCommandSimpleList { new SequenceCommandSimple() };

            SequenceCommandSimpleList result = (SequenceCommandSimpleList)new SequenceEditor().EditValue(null, new DropDownService(control =>
            {
                // The user opens the step's time factor cell, types 2.5 and leaves the cell.
                DevExpress.XtraTreeList.TreeList tree = control.Controls.OfType<DevExpress.XtraTreeList.TreeList>().Single();
                tree.FocusedNode = tree.Nodes[0];
                tree.FocusedColumn = tree.Columns[10];
                tree.ShowEditor();
                tree.ActiveEditor.Text = 2.5m.ToString();
                tree.CloseEditor();
            }), list);

            Assert.AreEqual(2.5, result.Single().TimeFactor);
        }
    }
}
