/*
 * Runs the web server as a desktop application that allows only one running instance; a second
 * launch just brings the existing window to the front. On startup it installs a UI exception
 * handler, loads config and runtime settings from the program data folder, turns on verbose
 * logging, then initializes the main view model, starts the server and shows the window bound to
 * that view model. Changes to the view model's logging flag are passed on to the internal logger.
 * On exit the handler is detached, the server is shut down and the view model is disposed.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using Sydefen.Utils;
using Sydefen.Utils.ApplicationTools;
using Sydefen.Utils.Settings;
using System;
using System.IO;
using System.Windows;
using WebServerBase = Sydefen.WebServer.ApplicationManager;

namespace Sydefen.Webserver.Application
{
  /// <summary>
  /// Interaktionslogik für "App.xaml"
  /// </summary>
  public partial class App : System.Windows.Application
  {
    WebServerBase.MainWindowViewModel ApplicationManagerMainViewModel;

    [STAThread]
    [global::System.Diagnostics.DebuggerNonUserCode()]
    public static void Main()
    {
      // The application is created and run only when this process is the first instance; otherwise
      // no App object exists.
      bool FirstTimeStartup = ApplicationStartUpTools.EnsureSingleInstance();

      if (FirstTimeStartup)
      {
        App app = new App();
        app.InitializeComponent();
        app.Run();
      }
      else
      {
        int DelayInMs = 1;
        // A later launch looks for the running window by its title and waits 1 ms before bringing
        // it forward. Main then returns without running an App.
        ApplicationStartUpTools.BringApplicationWindowToForground(null, "SydeFen Webserver", DelayInMs);
      }
    }

    protected override void OnStartup(StartupEventArgs e)
    {
      base.OnStartup(e);

      ICustomExceptionHandler customHandler = new CustomExceptionHandlerWithUI();
      AppDomain.CurrentDomain.UnhandledException += customHandler.OnUnhandledException;

      // Settings and logging are set up before the view model is created, so the view model is
      // built only after both settings managers are initialized.
      InitConfigSettings();
      InitLogging();
      

      ApplicationManagerMainViewModel = new WebServerBase.MainWindowViewModel();
      ApplicationManagerMainViewModel.PropertyChanged += ApplicationManagerMainViewModel_PropertyChanged;

      // Initialize runs before StartUpServer and before the window receives the view model.
      ApplicationManagerMainViewModel.Initialize();

      ApplicationManagerMainViewModel.StartUpServer();

      Sydefen.Webserver.UI.MainWindow window = new Sydefen.Webserver.UI.MainWindow(ApplicationManagerMainViewModel);
      window.Show();

      SimpleTrace.Info(string.Format("Starting the Sydefen Webserver: {0}", DateTime.Now.ToString()));
    }


    private void ApplicationManagerMainViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(ApplicationManagerMainViewModel.ActivateLogging))
      {
        // Only ActivateLogging changes switch the logger on or off; other property names are
        // ignored.
        InternalLogging.Instance.Enable = ((WebServerBase.MainWindowViewModel)sender).ActivateLogging;
      }
    }

    protected override void OnExit(ExitEventArgs e)
    {
      // The field is still null if OnStartup threw before the view model was assigned, for example
      // during settings setup.
      if (ApplicationManagerMainViewModel != null)
      {
        ApplicationManagerMainViewModel.PropertyChanged -= ApplicationManagerMainViewModel_PropertyChanged;
        ApplicationManagerMainViewModel.ShutDownServer();

        ApplicationManagerMainViewModel.Dispose();
      }
    }


    static void InitConfigSettings()
    {
      //Init Settings
      WebServerConfigSettingsManager.Singleton.ConfigFile = Path.Combine(PathDef.ProgramDataPath, "SydefenWebserverSettingsV3.config");
      // The file's existence is checked before Initialize, so only a config that existed before
      // this start gets patched.
      bool isUpgrading = File.Exists(WebServerConfigSettingsManager.Singleton.ConfigFile );

      //Initialize must be called here!
      WebServerConfigSettingsManager.Singleton.Initialize();
      if (isUpgrading)
      {
        PatchConfigTo2_1();
      }


      WebServerRuntimeSettingsManager.Singleton.ConfigFile = Path.Combine(PathDef.ProgramDataPath, "SydefenWebserverRuntimeSettingsV3.config");
      //Initialize must be called here!
      WebServerRuntimeSettingsManager.Singleton.Initialize();
    }

    static void PatchConfigTo2_1()
    {
      string RemoteApplication = WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/RemoteApplication") as string;
      string WebRoot = WebServerConfigSettingsManager.Singleton.GetConfigValue("Startup/Webserver/Webroot") as string;

      //Replace 2.0 -> 2.1
      if (RemoteApplication != null)
      {
        // Every occurrence is replaced. For example, "...\2.0\Client\app" becomes "...\2.1\app".
        RemoteApplication = RemoteApplication.Replace("2.0", "2.1");
        RemoteApplication = RemoteApplication.Replace(@"\Client\", @"\");

        WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/RemoteApplication", RemoteApplication);
      }

      if ( WebRoot != null )
      {
        WebRoot = WebRoot.Replace("2.0", "2.1");
        WebRoot = WebRoot.Replace(@"\WebServer\", @"\");

        WebServerConfigSettingsManager.Singleton.SetConfigValue("Startup/Webserver/Webroot", WebRoot);
      }

    }

    static void InitLogging()
    {
      try
      {
        InternalLogging.Instance.Filename = Path.Combine(PathDef.ProgramDataPath, "SydefenWebserverConfigAppSettingsV3.log");
        InternalLogging.Instance.TraceLogLevel = System.Diagnostics.TraceLevel.Verbose;
        InternalLogging.Instance.Enable = true;
      }
      catch (Exception)
      {
        // The exception is rethrown unchanged, so a logging setup failure ends OnStartup before
        // the view model is created.
        throw;
      }
    }

    static void InitSingletonObjects()
    {
    }
  }
}
