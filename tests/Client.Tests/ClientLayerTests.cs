using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;
using ComponentModel.Tests;
using ComponentModel.Tests.Views;
using Sydefen.Client.UI.Communication;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.DataPackets;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Rights;
using Sydefen.Definitions.WCF;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.UserManagement;

namespace Client.Tests
{
    /// <summary>
    /// The client's way to its server (ClientCommunicationLayerImpl) as the client's controller
    /// uses it, against the server console (SydeFenServerConsole.exe, a process of its own)
    /// running a saved solution: a button with a recording view model, users with passwords (the
    /// administrator's is empty).
    /// </summary>
    [TestFixture]
    public class ClientLayerTests
    {
        private string _ServerFolder;
        private Process _Server;
        private int _DownloadPort;
        private int _CommunicationPort;
        private PPCID _ButtonID;
        private string _ClientFolder;
        private ClientCommunicationLayerImpl _Client;

        #region Server
        [OneTimeSetUp]
        public void StartServer()
        {
            _ServerFolder = Path.Combine(Path.GetTempPath(), "ClientLayerServer_" + Guid.NewGuid().ToString("N"));
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            Assert.That(cmf.LoadSolution(TestSolution.Create(_ServerFolder), null, new SolutionHandlingInfo()), Is.True);
            _ButtonID = cmf.AddNewComponentConglomerate(TestSolution.Page, Recorded("ButtonComponent", "Sydefen.ComponentProvider.Components.Button"));
            UserManagerInfo umi = cmf.GetUserInfos(TestSolution.Project);
            umi.FullAccess = false;
            umi.Users.Find(u => u.Name == UserManagerDef.UM_USER_ADMIN).StartPage = TestSolution.Page;
            cmf.UserManager.SetUserManagerInfo(umi);
            Assert.That(cmf.SavePage(_ServerFolder, TestSolution.Page, null), Is.True);
            cmf.UnloadSolution(false);

            _CommunicationPort = FreePort();
            _DownloadPort = FreePort();
            string sSettings = _ServerFolder + ".config";
            File.WriteAllText(sSettings, string.Format("<Settings><Startup><ServerIP>127.0.0.1</ServerIP><ServerPort>{0}</ServerPort><ServerDownloadPort>{1}</ServerDownloadPort>"
                + "<ServerRestPortOpen>False</ServerRestPortOpen><ServerWebsocketPortOpen>False</ServerWebsocketPortOpen></Startup></Settings>", _CommunicationPort, _DownloadPort));

            ProcessStartInfo psi = new ProcessStartInfo(Path.Combine(TestContext.CurrentContext.TestDirectory, "SydeFenServerConsole.exe"),
                string.Format("\"{0}\" \"{1}\"", _ServerFolder, sSettings));
            psi.UseShellExecute = false;
            psi.RedirectStandardInput = true;
            psi.RedirectStandardOutput = true;
            _Server = Process.Start(psi);
            ManualResetEvent running = new ManualResetEvent(false);
            new Thread(() =>
            {
                string sLine;
                while ((sLine = _Server.StandardOutput.ReadLine()) != null)
                {
                    if (sLine.StartsWith("Running."))
                    {
                        running.Set();
                    }
                }
            }) { IsBackground = true }.Start();
            Assert.That(running.WaitOne(60000), Is.True, "The server console did not start.");
        }

        [OneTimeTearDown]
        public void StopServer()
        {
            if (_Server != null)
            {
                _Server.StandardInput.WriteLine();
                if (!_Server.WaitForExit(30000))
                {
                    _Server.Kill();
                }
            }
            File.Delete(_ServerFolder + ".config");
            DeleteFolder(_ServerFolder);
        }

        /// <summary>
        /// The component's type info with a view model that records what arrives (034's view
        /// models need WPF, which Mono lacks); one of them is registered, as the client loads the
        /// view models of the downloaded pages by their type.
        /// </summary>
        private static IComponentTypeInfo Recorded(string sType, string sNamespace)
        {
            ComponentTypeInfo cti = new ComponentTypeInfo()
            {
                ComponentTypeVisibleName = sType + " (recorded)",
                ComponentTypeName = sType,
                ComponentTypeNamespace = sNamespace,
                ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll",
                ViewModelTypeName = "RecordingViewModel",
                ViewModelTypeNamespace = "ComponentModel.Tests.Views",
                ViewModelTypeAssemblyFile = "ComponentModel.Tests.Views.dll"
            };
            if (ItemsProvider.Singleton.GetViewModelTypeInfo("ComponentModel.Tests.Views.RecordingViewModel") == null)
            {
                ItemsProvider.Singleton.RegisterComponentType(cti);
            }
            return cti;
        }
        #endregion Server

        [SetUp]
        public void SetUp()
        {
            _ClientFolder = Path.Combine(Path.GetTempPath(), "ClientLayerClient_" + Guid.NewGuid().ToString("N"));
            _Client = new ClientCommunicationLayerImpl(_ClientFolder);
            LayerCommunicationFacade.Singleton.CommunicationStrategy = _Client;
        }

        [TearDown]
        public void TearDown()
        {
            LayerCommunicationFacade.Singleton.Close();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = null;
            ComponentModelFacade.Singleton.UnloadSolution(false);
            DeleteFolder(_ClientFolder);
        }

        private SydefenServerInfo Server(string sPassword)
        {
            SydefenServerInfo esi = new SydefenServerInfo();
            esi.DiscoveryPacket = new DiscoveryDataPacket()
            {
                DownloadServerAddress = "net.tcp://127.0.0.1:" + _DownloadPort + "/Sydefen.DownloadService",
                DownloadBindingType = WCFDef.NET_TCP_BINDING,
                CommunicationServerAddress = "net.tcp://127.0.0.1:" + _CommunicationPort + "/Sydefen.Services",
                CommunicationBindingType = WCFDef.NET_TCP_BINDING
            };
            esi.UserPackage = UMUtils.ToUserPackage(UserManagerDef.UM_USER_ADMIN, sPassword);
            return esi;
        }

        [Test]
        public void ClientLoadsTheServersSolutionAndGetsTheAnswerToItsCommand()
        {
            // As the client's controller does: open, load the downloaded solution, register.
            ComponentModelFacade cmf = ComponentModelFacade.Singleton;
            Assert.That(LayerCommunicationFacade.Singleton.Open(Server(string.Empty), null), Is.True);
            string sSolution = LayerCommunicationFacade.Singleton.LocalSolutionFile;
            Assert.That(sSolution, Does.StartWith(_ClientFolder));
            Assert.That(File.Exists(sSolution), Is.True);
            string sPage = Path.Combine(Path.GetDirectoryName(sSolution), "PRJ0001", "PAG0001");
            Assert.That(File.Exists(Path.Combine(sPage, "Page.SydefenViewModels")), Is.True);
            Assert.That(File.Exists(Path.Combine(sPage, "Page.SydefenComponents")), Is.False);
            Assert.That(cmf.LoadSolution(sSolution, null, new SolutionHandlingInfo()), Is.True);
            // The client loads the view models of the page, not its components.
            Assert.That(cmf.GetComponent(_ButtonID), Is.Null);
            RecordingViewModel button = (RecordingViewModel)cmf.GetViewModel(_ButtonID);
            LayerCommunicationFacade.Singleton.RegisterClient(cmf.GetSolutionID(), TestSolution.Project, Environment.MachineName);

            // A command of the button's view reaches the button, which tells its views its state.
            LayerCommunicationFacade.Singleton.SendCommandToModel(new ButtonCommandPacket() { ID = _ButtonID, Push = true });
            Assert.That(WaitFor(() => button.Packets.OfType<SwitchButtonTCDP>().Any()), Is.True);
        }

        /// <summary>
        /// The client started with a server and a user on its command line (ip= cp= dp= user= pwd=):
        /// the addresses, bindings and user package ClientConfigSettingsManager keeps from it, as
        /// the controller's autostart hands them to the layer. (The settings manager needs WPF,
        /// which Mono lacks, so they are written here as it writes them.)
        /// </summary>
        [Test]
        public void ClientStartedWithAServerAndUserOnItsCommandLineReachesTheServer()
        {
            ClientStartupArguments csa = ClientStartupArgumentsParser.Parse(new[] { "ip=127.0.0.1", "cp=" + _CommunicationPort, "dp=" + _DownloadPort, "user=" + UserManagerDef.UM_USER_ADMIN, "pwd=" });
            SydefenServerInfo esi = new SydefenServerInfo()
            {
                AutostartDownloadServerAddress = "net.tcp://" + csa.IP + ":" + csa.DP + "/Sydefen.DownloadService",
                AutostartDownloadBindingType = WCFDef.NET_TCP_BINDING,
                AutostartServerCommunicationAddress = "net.tcp://" + csa.IP + ":" + csa.CP + "/Sydefen.Services",
                AutostartServerCommunicationBindingType = WCFDef.NET_TCP_BINDING,
                UserPackage = UMUtils.ToUserPackage(csa.User, csa.Pwd)
            };

            Assert.That(LayerCommunicationFacade.Singleton.Open(esi, null), Is.True);
            Assert.That(File.Exists(LayerCommunicationFacade.Singleton.LocalSolutionFile), Is.True);
        }

        [Test]
        public void AWrongPasswordIsRefused()
        {
            Assert.That(LayerCommunicationFacade.Singleton.Open(Server("wrong"), null), Is.False);
            Assert.That(LayerCommunicationFacade.Singleton.LocalSolutionFile, Is.Empty);
            Assert.That(Directory.Exists(_ClientFolder), Is.False);
        }

        #region Helpers
        private static bool WaitFor(Func<bool> condition)
        {
            DateTime until = DateTime.Now.AddSeconds(30);
            while (!Holds(condition))
            {
                if (DateTime.Now > until)
                {
                    return false;
                }
                Thread.Sleep(50);
            }
            return true;
        }

        /// <summary>
        /// The condition, false while the list it reads is being written (by the callback).
        /// </summary>
        private static bool Holds(Func<bool> condition)
        {
            try
            {
                return condition();
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        private static int FreePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static void DeleteFolder(string sFolder)
        {
            try
            {
                Directory.Delete(sFolder, true);
            }
            catch (IOException)
            {
            }
        }
        #endregion Helpers
    }
}
