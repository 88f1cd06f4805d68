using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Sydefen.ComponentProvider.Components.JsonXmlNodes;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.JsonXmlNodes;
using Sydefen.Utils.JsonTools;

namespace Component.Tests
{
    /// <summary>
    /// The JSON/XML nodes component as the runtime drives it: on "Update" it fetches a document
    /// from a web server on this machine and sends the values of its channels' nodes.
    /// </summary>
    [TestFixture]
    public class JsonXmlNodesTests
    {
        private const string Document = "{\"sensor\": {\"temp\": 21.5, \"ok\": true}, \"name\": \"hall\"}";

        /// <summary>
        /// A web server answering every GET with the document; counts the requests.
        /// </summary>
        private sealed class DocumentServer : IDisposable
        {
            private readonly HttpListener _Listener = new HttpListener();
            public int Requests;

            public DocumentServer(int port)
            {
                _Listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
                _Listener.Start();
                new Thread(Serve) { IsBackground = true }.Start();
            }

            private void Serve()
            {
                try
                {
                    while (true)
                    {
                        HttpListenerContext context = _Listener.GetContext();
                        Interlocked.Increment(ref Requests);
                        byte[] body = Encoding.UTF8.GetBytes(Document);
                        context.Response.ContentType = "application/json";
                        context.Response.OutputStream.Write(body, 0, body.Length);
                        context.Response.Close();
                    }
                }
                catch (Exception)
                {
                    // Stopped.
                }
            }

            public void Dispose()
            {
                _Listener.Close();
            }
        }

        /// <summary>
        /// The path of the node of the given name, as the editor takes it from the tree it shows.
        /// </summary>
        private static string PathOf(string nodeName)
        {
            TreeView tree = new TreeView();
            new JsonParser().ParseJSON_DoubleValueKeyAware(Document, ref tree, true);
            TreeNode[] found = tree.Nodes.Find(nodeName, true);
            Assert.That(found.Length, Is.EqualTo(1));
            return HelperFunctions.GetTreePath(found[0]);
        }

        [Test]
        public void UpdateFetchesTheDocumentAndSendsTheValuesOfTheChannelNodes()
        {
            int port = HttpListenerTests.FreePort();
            using (DocumentServer server = new DocumentServer(port))
            using (TempConfigStore store = new TempConfigStore())
            {
                RecordingFacade facade = new RecordingFacade();
                JsonXmlNodesComponent nodes = new JsonXmlNodesComponent();
                nodes.ID = new PPCID(1, 2, 9);
                nodes.AutoIncrementID = 9;
                nodes.CommunicationFacade = facade;
                nodes.RTValueStore = new MemoryRTValueStore();
                nodes.ConnectToRTConfigDataStore(store.Manager);
                nodes.InitStaticProperties();
                JsonXmlNodesChannelList channels = new JsonXmlNodesChannelList();
                channels.Type = RequestType.WebRequest;
                channels.Url = "http://127.0.0.1:" + port + "/data.json";
                channels.Format = QueryFormat.JSON;
                channels.Add("1", new JsonXmlNodesChannel { ID = 1, Name = "Temperature", TreePath = PathOf("temp"), SpTypeSending = TypeSurrogate.Create(typeof(double).FullName) });
                channels.Add("2", new JsonXmlNodesChannel { ID = 2, Name = "Ok", TreePath = PathOf("ok"), SpTypeSending = TypeSurrogate.Create(typeof(bool).FullName) });
                nodes._Property_Channels = channels;
                nodes.InitDynamicProperties();
                nodes.AfterLoad();
                nodes.TurnOn();
                try
                {
                    nodes.SharedProperties.GetSharedPropertyByInternalName("Update").ReceiveValue(true, DateTime.Now);

                    Assert.That(server.Requests, Is.EqualTo(1));
                    Assert.That(facade.SentOn("Temperature"), Is.EqualTo(new object[] { 21.5 }));
                    Assert.That(facade.SentOn("Ok"), Is.EqualTo(new object[] { true }));

                    // An unchanged value is not sent again.
                    nodes.SharedProperties.GetSharedPropertyByInternalName("Update").ReceiveValue(true, DateTime.Now);
                    Assert.That(server.Requests, Is.EqualTo(2));
                    Assert.That(facade.SentOn("Temperature").Count, Is.EqualTo(1));
                }
                finally
                {
                    nodes.TurnOff();
                    nodes.Dispose();
                    nodes.DisconnectFromRTConfigDataStore();
                }
            }
        }
    }
}
