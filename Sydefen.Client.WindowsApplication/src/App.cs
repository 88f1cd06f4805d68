using System;
using System.IO;
using System.Windows;
using Sydefen.Client.UI;
using Sydefen.Client.UI.Communication;
using Sydefen.Client.UI.SplashScreen;
using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Definitions.Paths;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.Settings;

namespace Sydefen.Client.WindowsApplication
{
    /// <summary>
    /// The client program. Reads the client's settings together with its command line (gadget
    /// and tray mode, window size, server addresses and user), registers the type infos of the
    /// components, sets the client's way to the server (ClientCommunicationLayerImpl) as the
    /// layer's strategy, shows the splash screen and then the main window, the gadget window
    /// in gadget or tray mode, or the window with view box when the command line gives a window
    /// size or the window style "none". The window connects to the server itself (its autostart)
    /// and hides the splash screen when it is loaded.
    /// </summary>
    public class App : Application
    {
        #region Main
        [STAThread]
        public static void Main(string[] args)
        {
            ClientConfigSettingsManager settings = (ClientConfigSettingsManager)ClientConfigSettingsManager.Singleton;
            settings.ConfigFile = Path.Combine(PathDef.ProgramDataPath, "SydefenClientSettingsV3.config");
            settings.CommandLineArgs = args;
            settings.Initialize();

            new BaseProviderInitializer().InitializeForClientUIApps();
            LayerCommunicationFacade.Singleton.CommunicationStrategy = new ClientCommunicationLayerImpl();

            App app = new App();
            SplashScreenHandler.Singleton.ShowSplashScreen();

            Window window;
            if (settings.GetGadgetMode() || settings.GetTrayMode())
            {
                window = new GadgetMainWindow();
            }
            else if (AsksForWindowWithViewBox(args))
            {
                window = new MainWindowWithViewBox();
            }
            else
            {
                window = new MainWindow();
            }
            app.Run(window);
        }

        /// <summary>
        /// A window size or the window style "none" on the command line asks for the window with
        /// view box, which takes both from the command line itself (the streamed client of the web
        /// server is started so). A size that is no number (logged by the settings) asks for none.
        /// </summary>
        private static bool AsksForWindowWithViewBox(string[] args)
        {
            try
            {
                ClientStartupArguments csa = ClientStartupArgumentsParser.Parse(args);
                return csa.HasStartupArguments() || csa.WindowStyle == "none";
            }
            catch (FormatException)
            {
                return false;
            }
        }
        #endregion Main
    }
}
