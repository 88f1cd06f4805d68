using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using NUnit.Framework;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.DataPackets;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Serialization;
using Sydefen.Layer.Communication.Facade;
using SydeFenServerConsole;
using SydefenWebServerService;

namespace Server.Tests
{
    /// <summary>
    /// The server's start: a saved solution loaded and its project started by the server console's
    /// runtime, with the server communication (033) between the clients and the component model.
    /// </summary>
    [TestFixture]
    public class ServerStartTests
    {
        internal static readonly PPCID Project = new PPCID(1, 0, 0);
        private static readonly PPCID Page = new PPCID(1, 1, 0);

        private string _Folder;
        private ServerRuntime _Runtime;

        [SetUp]
        public void SetUp()
        {
            _Folder = Path.Combine(Path.GetTempPath(), "ServerTests_" + Guid.NewGuid().ToString("N"));
            _Runtime = new ServerRuntime();
            ServerRuntime.ReadSettings(_Folder + ".config");
        }

        [TearDown]
        public void TearDown()
        {
            _Runtime.Stop();
            File.Delete(_Folder + ".config");
            try
            {
                Directory.Delete(_Folder, true);
            }
            catch (IOException)
            {
            }
        }

        /// <summary>
        /// A new solution on disk as the editor's new-solution step leaves it (one project, one
        /// empty page), with a text edit field placed and saved on the page.
        /// </summary>
        internal static PPCID SaveSolutionWithTextEdit(string _Folder)
        {
            Directory.CreateDirectory(_Folder);
            File.WriteAllText(Path.Combine(_Folder, "Test.SydefenV3Solution"), string.Empty);
            new XDocument(new XElement("SLN",
                new XElement("SerV", SerializationVersion.Singleton.ActualVersion),
                new XElement("CurV", "1.0.0.0"),
                new XElement("ID", new XAttribute("ID", Guid.NewGuid().ToString())),
                new XElement("Name", "Test"),
                new XElement("PRJ",
                    new XElement("ID", Project.ToString()),
                    new XElement("Name", "Project"),
                    new XElement("MainPage", Page.ToString()),
                    new XElement("PAG",
                        new XElement("ID", Page.ToString()),
                        new XElement("Name", "Page"),
                        new XElement("IsMasterPage", "false"),
                        new XElement("MasterPageID", "0")))))
                .Save(Path.Combine(_Folder, "Solution.SydefenSolutionInfo"));

            // The server start registers the type infos; the solution is made with them too.
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            ServerRuntime.RegisterTypeInfos();
            Assert.That(cmf.LoadSolution(Path.Combine(_Folder, "Test.SydefenV3Solution"), null, new SolutionHandlingInfo()), Is.True);
            PPCID textEditID = cmf.AddNewComponentConglomerate(Page, RecordedTextEdit());
            Assert.That(cmf.SavePage(_Folder, Page, null), Is.True);
            cmf.UnloadSolution(false);
            return textEditID;
        }

        /// <summary>
        /// The text edit's type info with a view model that records what arrives: 034's view
        /// models need WPF, which Mono lacks (tests/ComponentModel.Views).
        /// </summary>
        private static IComponentTypeInfo RecordedTextEdit()
        {
            IComponentTypeInfo cti = ItemsProvider.Singleton.GetViewModelTypeInfo("ComponentModel.Tests.Views.RecordingViewModel");
            if (cti == null)
            {
                cti = new ComponentTypeInfo()
                {
                    ComponentTypeVisibleName = "Text edit (recorded)",
                    ComponentTypeName = "TextEditComponent",
                    ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.TextEdit",
                    ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll",
                    ViewModelTypeName = "RecordingViewModel",
                    ViewModelTypeNamespace = "ComponentModel.Tests.Views",
                    ViewModelTypeAssemblyFile = "ComponentModel.Tests.Views.dll"
                };
                ItemsProvider.Singleton.RegisterComponentType(cti);
            }
            return cti;
        }

        [Test]
        public void TextAClientSendsReachesTheTextEditOfTheStartedSolution()
        {
            PPCID textEditID = SaveSolutionWithTextEdit(_Folder);

            Assert.That(_Runtime.Start(_Folder, false), Is.True);
            Assert.That(LayerCommunicationFacade.Singleton.CommunicationStrategy, Is.SameAs(_Runtime.Layer));
            Assert.That(_Runtime.RunningProject, Is.EqualTo(Project));

            // As a WebSocket client's packet arrives (ClientConnection hands it on this way).
            _Runtime.Layer.WsSendDataToModel(new TextEditTCDP(textEditID) { Text = "from the client" });

            Assert.That(ComponentModelFacade.Singleton.GetComponent(textEditID).SharedProperties.GetSharedPropertyByInternalName("Text").LastValue, Is.EqualTo("from the client"));
        }

        [Test]
        public void AMissingSolutionIsNotStarted()
        {
            Assert.That(_Runtime.Start(Path.Combine(_Folder, "Missing"), false), Is.False);
            Assert.That(_Runtime.Layer, Is.Null);
        }

        [Test]
        public void WebSocketServerStartsOnAnIPv6Address()
        {
            int port = CommunicationServiceTests.FreePort();
            WebServerHost.Singleton.Initialize("::1:" + port, false, string.Empty, true, string.Empty);
            try
            {
                using (TcpClient client = new TcpClient(AddressFamily.InterNetworkV6))
                {
                    client.Connect(IPAddress.IPv6Loopback, port);
                    Assert.That(client.Connected, Is.True);
                }
            }
            finally
            {
                WebServerHost.Singleton.Stop();
            }
        }
    }
}
