using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions;
using Sydefen.Definitions.AzureIotHubService;
using Sydefen.Definitions.BacNet;
using Sydefen.Definitions.BacNetClient;
using Sydefen.Definitions.BacNetServer;
using Sydefen.Definitions.CanBus;
using Sydefen.Definitions.SerializableKeyValuePairs;
using Sydefen.Editors.AzureIotHubService;
using Sydefen.Editors.BacNetClient;
using Sydefen.Editors.BacNetCommon;
using Sydefen.Editors.BacNetServer;
using Sydefen.Editors.CanBus;

namespace Editors.Tests
{
    /// <summary>
    /// Channel list dialogs whose channels come from files (their own export, an EDE file) and from the tool bar:
    /// what EditValue reads back when the user is done (what OK hands to the property) holds every channel.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class ChannelImportTests
    {
        /// <summary>Clicks the tool bar button that shows the bar item of that name, as the user does.</summary>
        private static void Click(Control form, string sItemName)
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

        /// <summary>
        /// Types the path into Mono's open-file dialog form and presses Open.
        /// </summary>
        internal static void TypeFileAndOpen(Form dlg, string sPath)
        {
            FileDialog fd = (FileDialog)dlg.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                .First(f => typeof(CommonDialog).IsAssignableFrom(f.FieldType)).GetValue(dlg);
            ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fd)).Text = sPath;
            ((Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fd)).PerformClick();
        }

        /// <summary>
        /// Answers the next open-file dialog with the given file, as a user typing its path and pressing Open; a
        /// message box opening over the form afterwards is closed and counted.
        /// </summary>
        private sealed class FileChooser : IDisposable
        {
            private readonly Timer _Timer = new Timer { Interval = 50 };
            private bool _Chosen;

            public FileChooser(Form form, string sPath)
            {
                // Mono's file dialog opens on the desktop folder and stops on a message box where that folder is missing.
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                _Timer.Tick += (s, e) =>
                {
                    Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible);
                    if (dlg == null)
                        return;
                    if (!_Chosen && dlg.GetType().Name == "DialogForm")
                    {
                        _Chosen = true;
                        TypeFileAndOpen(dlg, sPath);
                    }
                    else if (dlg.GetType().Name != "DialogForm")
                    {
                        Messages++;
                        dlg.Close();
                    }
                };
                _Timer.Start();
            }

            public int Messages { get; private set; }

            public void Dispose()
            {
                _Timer.Dispose();
            }
        }

        private static string WriteXml<T>(T list)
        {
            string sPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            using (StreamWriter sw = new StreamWriter(sPath))
                new XmlSerializer(typeof(T)).Serialize(sw, list);
            return sPath;
        }

        [Test]
        public void AzureCommands_ANewCommandAfterAnImportDoesNotTakeAnImportedId()
        {
            CommandChannelList list = new CommandChannelList();
            list.Add("1", new CommandChannel { ID = 1, Name = "Start" });
            CommandChannelList file = new CommandChannelList();
            file.Add("1", new CommandChannel { ID = 1, Name = "Start" });
            file.Add("2", new CommandChannel { ID = 2, Name = "Stop" });
            string sFile = WriteXml(file);
            try
            {
                using (CommandChannelListEditorForm form = new CommandChannelListEditorForm())
                {
                    form.EditValue = list;
                    form.Show();
                    Application.DoEvents();

                    using (new FileChooser(form, sFile))
                        Click(form, "barButtonItem1");
                    Click(form, "btnNew");

                    CommandChannelList read = form.EditValue;
                    Assert.AreEqual(3, read.Count, "the imported commands and the new one");
                    Assert.AreEqual("Stop", read["2"].Name);
                    Assert.That(read.Values.Select(c => c.ID), Is.EquivalentTo(new[] { 1, 2, 3 }));
                }
            }
            finally
            {
                File.Delete(sFile);
            }
        }

        [Test]
        public void AzureDeviceStructure_ANewDeviceAfterAnImportDoesNotTakeAnImportedId()
        {
            DeviceStructureChannelList list = new DeviceStructureChannelList();
            list.Add("1", new DeviceStructureChannel { ID = 1, Name = "Pump", ChannelType = DeviceStructureChannelType.Device, ParentId = -1, RootId = 1 });
            DeviceStructureChannelList file = new DeviceStructureChannelList();
            file.Add("1", new DeviceStructureChannel { ID = 1, Name = "Pump", ChannelType = DeviceStructureChannelType.Device, ParentId = -1, RootId = 1 });
            file.Add("2", new DeviceStructureChannel { ID = 2, Name = "Fan", ChannelType = DeviceStructureChannelType.Device, ParentId = -1, RootId = 2 });
            file.Add("3", new DeviceStructureChannel { ID = 3, Name = "Speed", ChannelType = DeviceStructureChannelType.Float, ParentId = 2, RootId = 2 });
            string sFile = WriteXml(file);
            try
            {
                using (DeviceStructureChannelsEditorForm form = new DeviceStructureChannelsEditorForm())
                {
                    form.EditValue = list;
                    form.Show();
                    Application.DoEvents();

                    using (new FileChooser(form, sFile))
                        Click(form, "barButtonItem1");
                    Click(form, "btnAddSite");

                    DeviceStructureChannelList read = form.EditValue;
                    Assert.AreEqual(4, read.Count, "the imported devices with their item and the new device");
                    Assert.AreEqual("Speed", read["3"].Name);
                    Assert.That(read.Values.Select(c => c.ID), Is.EquivalentTo(new[] { 1, 2, 3, 4 }));
                }
            }
            finally
            {
                File.Delete(sFile);
            }
        }

        [Test]
        public void CanBusMessages_ANewMessageAfterIdentifier255IsReadBack()
        {
            CanBusChannelList list = new CanBusChannelList();
            list.Add("1", new CanBusChannel { ID = 1, Name = "Status", Identifier = 255 });
            using (CanBusChannelListEditorForm form = new CanBusChannelListEditorForm())
            {
                form.EditValue = list;
                form.Show();
                Application.DoEvents();

                TreeList tree = (TreeList)form.Controls.Find("treeList1", true).Single();
                tree.FocusedNode = tree.Nodes[0];
                Click(form, "btnNew");

                CanBusChannelList read = form.EditValue;
                Assert.AreEqual(2, read.Count, "the stored message and the new one");
                Assert.That(read.Values.Select(c => c.Identifier), Is.EquivalentTo(new uint[] { 255, 256 }));
            }
        }

        /// <summary>
        /// A BACnet client's channel list as the component hands it to the editor: with its table of object type
        /// numbers (as an EDE file writes them).
        /// </summary>
        private static BacNetClientChannelList BacNetChannels(params BacNetClientChannel[] channels)
        {
            BacNetClientChannelList list = new BacNetClientChannelList();
            list.ObjectTypeIds = new Dictionary<BacnetObjectTypes, int> { { BacnetObjectTypes.OBJECT_ANALOG_INPUT, 0 }, { BacnetObjectTypes.OBJECT_DEVICE, 8 } };
            foreach (BacNetClientChannel channel in channels)
                list.Add(channel.ID.ToString(), channel);
            return list;
        }

        /// <summary>An EDE file of device 1 with one analog input a line: key name, then the object-type cell.</summary>
        private static string WriteEde(params string[] rows)
        {
            string sPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            File.WriteAllLines(sPath, new[] { "PROJECT_NAME;Plant", "#mandatory;mandatory;mandatory;mandatory;mandatory", "# keyname;device obj.-instance;object-name;object-type;object-instance" }
                .Concat(rows.Select((row, i) => row.Replace(";", ";1;" + row.Split(';')[0] + ";") + ";" + i)));
            return sPath;
        }

        [Test]
        public void BacNetClientEde_ObjectTypesInQuotesAreImported()
        {
            string sFile = WriteEde("Temp;\"0\"", "Humidity;\"0\"");
            try
            {
                using (BacNetClientChannelListEditorForm form = new BacNetClientChannelListEditorForm())
                {
                    form.EditValue = BacNetChannels();
                    form.Show();
                    Application.DoEvents();

                    using (FileChooser chooser = new FileChooser(form, sFile))
                    {
                        Click(form, "barButtonItem_ImportEde");
                        Assert.AreEqual(0, chooser.Messages, "the import reports no error");
                    }

                    BacNetClientChannelList read = form.EditValue;
                    Assert.That(read.Values.Select(c => c.Name), Is.EquivalentTo(new[] { "Temp (1)", "Humidity (1)" }));
                    Assert.That(read.Values.Select(c => c.ObjectType), Is.All.EqualTo(BacnetObjectTypes.OBJECT_ANALOG_INPUT));
                }
            }
            finally
            {
                File.Delete(sFile);
            }
        }

        [Test]
        public void BacNetClientEde_ChannelsFoundAgainKeepTheirFactors()
        {
            BacNetClientChannelList list = BacNetChannels(
                new BacNetClientChannel { ID = 1, Name = "Flow (1)", KeyName = "Flow", DeviceID = 1, ObjectType = BacnetObjectTypes.OBJECT_ANALOG_INPUT, ObjectInstance = 0, Factor = 10 },
                new BacNetClientChannel { ID = 2, Name = "Power (1)", KeyName = "Power", DeviceID = 1, ObjectType = BacnetObjectTypes.OBJECT_ANALOG_INPUT, ObjectInstance = 1, Factor = 0.5 });
            string sFile = WriteEde("Flow;0", "Power;0");
            try
            {
                using (BacNetClientChannelListEditorForm form = new BacNetClientChannelListEditorForm())
                {
                    form.EditValue = list;
                    form.Show();
                    Application.DoEvents();

                    using (new FileChooser(form, sFile))
                        Click(form, "barButtonAddEDE");

                    BacNetClientChannelList read = form.EditValue;
                    Assert.AreEqual(2, read.Count);
                    Assert.AreEqual(10, read["1"].Factor, "Flow keeps its factor");
                    Assert.AreEqual(0.5, read["2"].Factor, "Power keeps its factor");
                }
            }
            finally
            {
                File.Delete(sFile);
            }
        }

        [Test]
        public void BacNetMultiStateTexts_ANewRowAfterImportingTheNextFreeIdGetsAnotherId()
        {
            SerializableIntStringListKeyValuePairList list = new SerializableIntStringListKeyValuePairList();
            list.Add(new SerializableIntStringListKeyValuePair(new KeyValuePair<int, List<string>>(1, new List<string> { "Off", "On" })));
            // Reference id 2 is the one a new row would take after the stored id 1.
            string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            File.WriteAllLines(sFile, new[] { "2;Closed;Open" });
            try
            {
                using (BacNetMultiStateValueForm form = new BacNetMultiStateValueForm())
                {
                    form.EditValue = list;
                    form.Show();
                    Application.DoEvents();

                    using (FileChooser chooser = new FileChooser(form, sFile))
                    {
                        Click(form, "barButton_Import");
                        Assert.AreEqual(0, chooser.Messages, "the import reports no error");
                    }
                    Click(form, "barButtonItem1");

                    Assert.That(form.EditValue.Select(pair => pair.Key), Is.EquivalentTo(new[] { 2, 3 }));
                }
            }
            finally
            {
                File.Delete(sFile);
            }
        }

        [Test]
        public void BacNetServerSpecialImport_ACancelledFileDialogKeepsTheChannels()
        {
            BacNetServerChannelList list = new BacNetServerChannelList();
            list.Add("1", new BacNetServerChannel { ID = 1, Name = "Temp", BacNetObjectName = "Temp", ObjectType = BacnetObjectTypes.OBJECT_ANALOG_VALUE, ObjectInstanceNumber = 1 });
            using (BacNetServerChannelListEditorForm form = new BacNetServerChannelListEditorForm())
            {
                form.EditValue = list;
                form.Show();
                Application.DoEvents();

                // The user picks the Modbus source in the tool bar's combo, then cancels the file dialog.
                DevExpress.XtraEditors.BaseEdit source = (DevExpress.XtraEditors.BaseEdit)Descendants(form).OfType<ToolStrip>()
                    .SelectMany(bar => bar.Items.OfType<ToolStripControlHost>())
                    .First(host => host.Tag is BarItemLink link && link.Item.Name == "barEditItem_ComboBoxSpecialImport").Control;
                source.EditValue = "Modbus";
                Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
                using (Timer cancel = new Timer { Interval = 50 })
                {
                    cancel.Tick += (s, e) =>
                    {
                        Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
                        if (dlg == null)
                            return;
                        cancel.Stop();
                        FileDialog fd = (FileDialog)dlg.GetType().GetFields(BindingFlags.NonPublic | BindingFlags.Instance)
                            .First(f => typeof(CommonDialog).IsAssignableFrom(f.FieldType)).GetValue(dlg);
                        ((Button)typeof(FileDialog).GetField("cancelButton", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fd)).PerformClick();
                    };
                    cancel.Start();
                    Click(form, "barButtonItem_SpecialImport");
                }

                Assert.That(form.EditValue.Values.Select(c => c.Name), Is.EquivalentTo(new[] { "Temp" }));
            }
        }
    }
}
