using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using DevExpress.XtraBars;
using NUnit.Framework;
using Selvevel.Core.TestSupport;
using Sydefen.Definitions;
using Sydefen.Definitions.Homematic;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.JsonXmlNodes;
using Sydefen.Editors.Homematic;
using Sydefen.Editors.JsonXmlNodes;

namespace Editors.Tests
{
    /// <summary>
    /// The list dialogs the editors open: the list given to EditValue is shown, the tool bar's buttons change it, and
    /// EditValue reads back what the dialog shows (what OK hands to the property).
    /// </summary>
    [TestFixture]
    [IntegrationTest]
    public class ListEditorFormTests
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

        /// <summary>Closes the next other window that opens over the form (a message box).</summary>
        private static Timer CloseMessageOver(Form form, System.Action seen)
        {
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Visible);
                if (box != null)
                {
                    timer.Stop();
                    seen();
                    box.Close();
                }
            };
            timer.Start();
            return timer;
        }

        /// <summary>A local TCP port that nothing listens on.</summary>
        private static int ClosedPort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        [Test]
        public void Homematic_ImportFromAControllerThatDoesNotAnswerKeepsTheChannels()
        {
            HomematicDeviceChannelList list = new HomematicDeviceChannelList();
            list.Connection = new ConnectionConfig { Api = Api.Xml, Ip = "127.0.0.1", Port = ClosedPort(), Timeout = 2 };
            list.Add("1", new HomematicDeviceChannel { ID = 1, Name = "Hall switch", Address = "LEQ0123456", ChannelType = ChannelType.Device, Type = "HM-LC-Sw1-FM" });
            list.Add("2", new HomematicDeviceChannel { ID = 2, Name = "1", Address = "LEQ0123456:1", Parent = "LEQ0123456", ChannelType = ChannelType.Channel });
            using (HomematicDeviceChannelListEditorForm form = new HomematicDeviceChannelListEditorForm())
            {
                form.EditValue = list;
                form.Show();
                Application.DoEvents();

                bool bMessage = false;
                using (CloseMessageOver(form, () => bMessage = true))
                {
                    Click(form, "barButtonItem1");
                }

                Assert.IsTrue(bMessage, "the user is told the controller did not answer");
                HomematicDeviceChannelList read = form.EditValue;
                Assert.That(read.Keys, Is.EquivalentTo(new[] { "1", "2" }), "the configured channels are still there");
                Assert.AreEqual("Hall switch", read["1"].Name);
                Assert.AreEqual("LEQ0123456", read["2"].Parent);
            }
        }

        /// <summary>The JSON/XML nodes list as it was stored: a pasted response and a channel on one of its values.</summary>
        private static JsonXmlNodesChannelList StoredNodes(QueryFormat format, string sResponse, SharedPropertyID spid)
        {
            JsonXmlNodesChannelList list = new JsonXmlNodesChannelList { Type = RequestType.Text, Format = format, LastRequestResponse = sResponse };
            list.Add("4", new JsonXmlNodesChannel { ID = 4, Name = "Temperature", TreePath = "\\temp", SPID = spid });
            return list;
        }

        [Test]
        public void NodeParser_AStoredChannelIsReadBackWithItsSharedPropertyID()
        {
            SharedPropertyID spid = new SharedPropertyID(System.Guid.NewGuid());
            using (NodeParserForm form = new NodeParserForm())
            {
                form.EditValue = StoredNodes(QueryFormat.JSON, "{\"temp\":21.5,\"on\":true}", spid);
                form.Show();
                Application.DoEvents();

                JsonXmlNodesChannelList read = form.EditValue;
                Assert.That(read.Keys, Is.EqualTo(new[] { "4" }));
                Assert.AreEqual("Temperature", read["4"].Name);
                Assert.AreEqual(spid, read["4"].SPID, "the channel keeps its shared property");
            }
        }

        [Test]
        public void NodeParser_AStoredJsonPResponseShowsItsChannelAgain()
        {
            using (NodeParserForm form = new NodeParserForm())
            {
                form.EditValue = StoredNodes(QueryFormat.JSONP, "weather({\"temp\":21.5,\"on\":true});", new SharedPropertyID());
                form.Show();
                Application.DoEvents();

                JsonXmlNodesChannelList read = form.EditValue;
                Assert.That(read.Keys, Is.EqualTo(new[] { "4" }), "the stored channel is still there");
                Assert.AreEqual("Temperature", read["4"].Name);
                Assert.AreEqual("\\temp", read["4"].TreePath);
            }
        }
    }
}
