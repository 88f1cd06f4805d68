using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid.Rows;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.ComponentUtils.PushNotificationSender.redOne;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.Profibus;
using Sydefen.Definitions.PushNotificationSender;
using Sydefen.Definitions.ServerChecker;
using Sydefen.Editors;
using Sydefen.Editors.Profibus;
using Sydefen.Editors.WagoPfcNew;
using Sydefen.Editors.PushNotificationSender;
using Sydefen.Editors.ServerChecker;
using OcppChannel = Sydefen.Definitions.OcppClient.Channel;
using OcppChannelList = Sydefen.Definitions.OcppClient.ChannelList;

namespace Editors.Tests
{
    /// <summary>
    /// Channel list dialogs opened from their property's cell: what the dialog holds when OK closes it, after the
    /// user's steps there (import of an exported file, new rows), goes back into the row with every channel.
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class ChannelListEditorTests
    {
        private static T Find<T>(Control form, string sName) where T : Control
        {
            return (T)form.Controls.Find(sName, true).Single();
        }

        /// <summary>
        /// Answers the next open-file dialog with the given file, as a user typing its path and pressing Open.
        /// </summary>
        private static Timer ChooseFileWhenAsked(string sPath)
        {
            // Mono's file dialog opens on the desktop folder and stops on a message box where that folder is missing.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form dlg = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.GetType().Name == "DialogForm");
                if (dlg != null)
                {
                    timer.Stop();
                    ChannelImportTests.TypeFileAndOpen(dlg, sPath);
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>Clicks the bar button that shows the form's bar item of that name.</summary>
        private static void ClickBarItem(Control form, string sName)
        {
            foreach (Control c in form.Controls)
            {
                if (c is ToolStrip strip)
                {
                    ToolStripItem item = strip.Items.Cast<ToolStripItem>().FirstOrDefault(i => (i.Tag as BarItemLink)?.Item.Name == sName);
                    if (item != null)
                    {
                        item.PerformClick();
                        return;
                    }
                }
                ClickBarItem(c, sName);
            }
        }

        private static string WriteFile<T>(T list)
        {
            string sPath = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            using (StreamWriter sw = new StreamWriter(sPath))
                new XmlSerializer(typeof(T)).Serialize(sw, list);
            return sPath;
        }

        [Test]
        public void OcppClientChannels_ImportedChildrenStayWithTheirRenumberedParent()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("OcppClientComponent.Channels", typeof(Sydefen.Editors.OcppClient.ChannelsEditorDescriptor), null);
            OcppChannelList channels = new OcppChannelList();
            channels.Add("1", new OcppChannel { ID = 1, Name = "Meter" });
            channels.Add("2", new OcppChannel { ID = 2, Name = "Voltage", ParentId = 1, Address = 10 });
            OcppChannelList file = new OcppChannelList();
            file.Add("1", new OcppChannel { ID = 1, Name = "Charger" });
            file.Add("2", new OcppChannel { ID = 2, Name = "Energy", ParentId = 1, Address = 20 });
            string sFile = WriteFile(file);
            try
            {
                using (PropertyGrid pg = new PropertyGrid())
                {
                    EditorRow row = pg.Add("OcppClientComponent", "Channels", typeof(OcppChannelList), channels);
                    ButtonEdit cell = (ButtonEdit)pg.Open(row);

                    using (FormEditorTests.AnswerWhenOpen<Sydefen.Editors.OcppClient.ChannelListEditorForm>(dlg =>
                    {
                        using (ChooseFileWhenAsked(sFile))
                            ClickBarItem(dlg, "barButtonItem1");
                        Find<SimpleButton>(dlg, "btnOkay").PerformClick();
                    }))
                    {
                        cell.PerformClick(cell.Properties.Buttons[0]);
                    }

                    OcppChannelList posted = (OcppChannelList)row.Properties.Value;
                    Assert.AreEqual(2, posted.Count);
                    OcppChannel parent = posted.Values.Single(c => c.Name == "Charger");
                    OcppChannel child = posted.Values.Single(c => c.Name == "Energy");
                    Assert.AreEqual(-1, parent.ParentId);
                    Assert.AreEqual(parent.ID, child.ParentId);
                    Assert.AreEqual(20, child.Address);
                }
            }
            finally
            {
                File.Delete(sFile);
            }
        }

        [Test]
        public void ProfibusChannels_AnImportedChannelDoesNotTakeTheIdOfAMatchedOne()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("ProfibusComponent.Channels", typeof(EditorDescriptorChannels), null);
            ProfibusChannelList channels = new ProfibusChannelList();
            channels.Add("5", new ProfibusChannel { ID = 5, Name = "Pump", DatenBaustein = 1, RegisterAddress = 4 });
            ProfibusChannelList file = new ProfibusChannelList();
            file.Add("1", new ProfibusChannel { ID = 1, Name = "Pump", DatenBaustein = 1, RegisterAddress = 4 });
            file.Add("4", new ProfibusChannel { ID = 4, Name = "Valve", DatenBaustein = 2, RegisterAddress = 8 });
            string sFile = WriteFile(file);
            try
            {
                using (PropertyGrid pg = new PropertyGrid())
                {
                    EditorRow row = pg.Add("ProfibusComponent", "Channels", typeof(ProfibusChannelList), channels);
                    ButtonEdit cell = (ButtonEdit)pg.Open(row);

                    using (FormEditorTests.AnswerWhenOpen<ProfibusChannelListEditorForm>(dlg =>
                    {
                        using (ChooseFileWhenAsked(sFile))
                            ClickBarItem(dlg, "barButtonItem1");
                        Find<SimpleButton>(dlg, "btnOkay").PerformClick();
                    }))
                    {
                        cell.PerformClick(cell.Properties.Buttons[0]);
                    }

                    ProfibusChannelList posted = (ProfibusChannelList)row.Properties.Value;
                    Assert.AreEqual(2, posted.Count);
                    Assert.AreEqual(5, posted.Values.Single(c => c.Name == "Pump").ID, "the matched channel keeps its ID");
                    Assert.AreNotEqual(5, posted.Values.Single(c => c.Name == "Valve").ID);
                }
            }
            finally
            {
                File.Delete(sFile);
            }
        }

        [Test]
        public void PushNotificationChannels_ARedOneChannelWithoutPriorityComesBackWithItsChannel()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("PushNotificationSenderComponent.Channels", typeof(Sydefen.Editors.PushNotificationSender.EditorDescriptorConnections), null);
            PushNotificationSenderChannelList channels = new PushNotificationSenderChannelList { ServiceType = ServiceType.RED_ONE };
            channels.Add("4", new PushNotificationSenderChannel { ID = 4, Name = "Alarm", Priority = (int)redOneNotificationPriority.unknown });
            using (PropertyGrid pg = new PropertyGrid())
            {
                EditorRow row = pg.Add("PushNotificationSenderComponent", "Channels", typeof(PushNotificationSenderChannelList), channels);
                ButtonEdit cell = (ButtonEdit)pg.Open(row);

                using (FormEditorTests.AnswerWhenOpen<PushNotificationSenderChannelEditorForm>(dlg => Find<SimpleButton>(dlg, "btnOkay").PerformClick()))
                {
                    cell.PerformClick(cell.Properties.Buttons[0]);
                }

                PushNotificationSenderChannelList posted = (PushNotificationSenderChannelList)row.Properties.Value;
                Assert.AreEqual(new[] { "4" }, posted.Keys.ToArray());
                Assert.AreEqual("Alarm", posted["4"].Name);
                Assert.AreEqual((int)redOneNotificationPriority.unknown, posted["4"].Priority, "the priority the redOne server gets none for");
            }
        }

        [Test]
        public void ServerCheckerChannels_ANewChannelAfterAnImportDoesNotTakeAnImportedId()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("ServerCheckerComponent.Channels", typeof(Sydefen.Editors.ServerChecker.EditorDescriptorConnections), null);
            ServerCheckerChannelList channels = new ServerCheckerChannelList();
            channels.Add("1", new ServerCheckerChannel { ID = 1, Name = "Router", Address = "10.0.0.1" });
            ServerCheckerChannelList file = new ServerCheckerChannelList();
            file.Add("1", new ServerCheckerChannel { ID = 1, Name = "Router", Address = "10.0.0.1" });
            file.Add("2", new ServerCheckerChannel { ID = 2, Name = "Printer", Address = "10.0.0.2" });
            string sFile = WriteFile(file);
            try
            {
                using (PropertyGrid pg = new PropertyGrid())
                {
                    EditorRow row = pg.Add("ServerCheckerComponent", "Channels", typeof(ServerCheckerChannelList), channels);
                    ButtonEdit cell = (ButtonEdit)pg.Open(row);

                    using (FormEditorTests.AnswerWhenOpen<ServerCheckerChannelListEditorForm>(dlg =>
                    {
                        using (ChooseFileWhenAsked(sFile))
                            ClickBarItem(dlg, "barButtonItem1");
                        ClickBarItem(dlg, "btnNew");
                        Find<SimpleButton>(dlg, "btnOkay").PerformClick();
                    }))
                    {
                        cell.PerformClick(cell.Properties.Buttons[0]);
                    }

                    ServerCheckerChannelList posted = (ServerCheckerChannelList)row.Properties.Value;
                    Assert.AreEqual(3, posted.Count);
                    Assert.AreEqual("Printer", posted["2"].Name);
                    Assert.AreEqual(new[] { 1, 2, 3 }, posted.Values.Select(c => c.ID).OrderBy(i => i).ToArray());
                }
            }
            finally
            {
                File.Delete(sFile);
            }
        }

        [Test]
        public void WagoPfcNewChannels_TheStoredChannelsComeBackOnOk()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("WagoPfcNewComponent.Channels", typeof(WagoPfcNewChannelListEditorDescriptor), null);
            ModbusChannelList channels = new ModbusChannelList();
            channels.Add("1", new ModbusChannel { ID = 1, Name = "Pump", Address = 10 });
            channels.Add("2", new ModbusChannel { ID = 2, Name = "Valve", Address = 11 });
            using (PropertyGrid pg = new PropertyGrid())
            {
                EditorRow row = pg.Add("WagoPfcNewComponent", "Channels", typeof(ModbusChannelList), channels);
                ButtonEdit cell = (ButtonEdit)pg.Open(row);

                using (FormEditorTests.AnswerWhenOpen<WagoPfcNewChannelListEditorForm>(dlg => Find<SimpleButton>(dlg, "btnOkay").PerformClick()))
                {
                    cell.PerformClick(cell.Properties.Buttons[0]);
                }

                ModbusChannelList posted = (ModbusChannelList)row.Properties.Value;
                Assert.AreEqual(new[] { "Pump", "Valve" }, posted.Values.Select(c => c.Name).OrderBy(n => n).ToArray());
                Assert.AreEqual(11, posted["2"].Address);
            }
        }

        [Test]
        public void ZWaveRooms_TheShowChannelEditorCommandOpensTheRoomDialog()
        {
            // The editor's show-channel-editor command calls the descriptor through the base type.
            bool bOpened = false;
            using (Sydefen.Definitions.EditorDescriptor descriptor = new Sydefen.Editors.ZWave.ZWaveRoomListEditorDescriptor())
            using (FormEditorTests.AnswerWhenOpen<Sydefen.Editors.ZWave.ZWaveRoomListEditorForm>(dlg => { bOpened = true; dlg.Close(); }))
            {
                descriptor.InvokeEditorForm(new Sydefen.Definitions.ZWave.ZWaveRoomList());
            }
            Assert.IsTrue(bOpened);
        }
    }
}
