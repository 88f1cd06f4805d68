/*
 * Runs the client's main window, which hosts a zoom container control. The constructor binds the
 * window to itself, builds the markup, applies command-line size and style, hands the window to
 * the zoom container and connects the program settings editor to the client configuration
 * singleton. On load, the window starts the container's autostart and scales it to fit, then hides
 * and disposes the splash screen. Child controls report UI updates through handlers that mostly
 * change the window title. The Options dialog writes edited values back to the configuration and
 * saves them to file. Closing tells the container to exit and disposes the splash screen.
 */
using System;
using System.Collections;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using Settings = Sydefen.Utils.Settings;
using Sydefen.Client.Controls.WPF;
using Sydefen.UI;
using Sydefen.UI.ProgramSettings;
using Sydefen.Client.UI.SplashScreen;
using Sydefen.Client.UI.ProgramSettings;

using DevExpress.Xpf.Core;
using Sydefen.ComponentProvider.BasicControls.WPF;
using System.Windows.Interop;

namespace Sydefen.Client.UI
{
  /// <summary>
  /// Interaction logic for MainWindowWithViewBox.xaml
  /// </summary>
  public partial class MainWindowWithViewBox : Window
  {
    /// <summary>
    /// Registers CurrentTheme with XpfThemeManager.DefaultTheme as its default value.
    /// </summary>
    public static readonly DependencyProperty CurrentThemeProperty = DependencyProperty.Register("CurrentTheme", typeof(Theme), typeof(DevExpress.Xpf.Core.DXWindow), new FrameworkPropertyMetadata(XpfThemeManager.DefaultTheme));

    IProgramSettingsEditor _ProgSettings = new ClientProgramSettingsEditor();

    public MainWindowWithViewBox()
    {
      // Set before InitializeComponent so bindings created from the markup resolve against this
      // window from the start.
      this.DataContext = this;

      InitializeComponent();

      // Runs after InitializeComponent, so size and style given on the command line replace the
      // values set in markup.
      this.HandleCommandLineArgs();

      this.ZoomContainerControl.Initialize(this);

      // Options_Click later writes edited values back through this same singleton manager.
      _ProgSettings.SettingsManager = (ISettingsManager)Settings.ClientConfigSettingsManager.Singleton;
        _ProgSettings.OnUpdateUI += new UICommandDelegate(_ProgSettings_OnUpdateUI);
 
    }

    private void ZoomContainerControl_UpdateUI(UIUpdateCommand uuc, object Value)
    {
      try
      {
        switch (uuc)
        {
          case UIUpdateCommand.UpdateChangedResource:
            {
              // A non-string Value gives null, and null or empty titles are skipped, so the
              // current title stays.
              string newTitle = Value as string;
              if (!string.IsNullOrEmpty(newTitle))
              {
                this.Title = newTitle;
              }
            }
            break;
          case UIUpdateCommand.UpdateWindowTitle:
            {
              string newTitle = Value as string;
              if (!string.IsNullOrEmpty(newTitle))
              {
                this.Title = newTitle;
              }
            }
            break;
          // The layout commands are accepted and deliberately left without effect.
          case UIUpdateCommand.CanBreakDownLayout:
            break;

          case UIUpdateCommand.CanInitializeLayout:
            break;

          case UIUpdateCommand.CanLoadLayout:
            break;

          case UIUpdateCommand.CanSaveLayout:
            break;
        }
      }
      catch (Exception ex)
      {
        // Errors from title updates are only logged, with no message box, unlike the menu
        // handlers.
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void clientPageContainerControl_UpdateUI(UIUpdateCommand uuc, object Value)
    {
      try
      {
        switch (uuc)
        {
          case UIUpdateCommand.UpdateChangedResource:
            {
              // Same title rule as the zoom container handler: only a non-empty string replaces
              // the title.
              string newTitle = Value as string;
              if (!string.IsNullOrEmpty(newTitle))
              {
                this.Title = newTitle;
              }
            }
            break;

          case UIUpdateCommand.UpdateWindowTitle:
            {
              string newTitle = Value as string;
              if (!string.IsNullOrEmpty(newTitle))
              {
                this.Title = newTitle;
              }
            }
            break;
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    void HandleCommandLineArgs()
    {
      ClientStartupArguments sa = ClientStartupArgumentsParser.Parse(Environment.GetCommandLineArgs());

      // Height and Width change only when the parser reports startup arguments; otherwise the
      // markup size stays.
      if (sa.HasStartupArguments())
      {
        this.Height = sa.Height;
        this.Width = sa.Width;
      }

      // The parser gives the window style in lower case, so "none" and the web server's "None"
      // both match.
      if (sa.WindowStyle == "None".ToLower())
      {
        this.WindowStyle = WindowStyle.None;
      }
    }

    #region Menu and Ribbon
    /// <summary>
    /// Menüeintrag "Öffnen"
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Open_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        this.Focus();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        MsgBoxes.Error(ex.Message);
      }
    }

    /// <summary>
    /// Optionen-Dialog
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Options_Click(object sender, RoutedEventArgs e)
    {
      try
      {
        Hashtable ht = this._ProgSettings.EditProgramSettings();
        // An empty table leaves the configuration and its file untouched; otherwise values are set
        // first and then saved, so the file holds the new values.
        if (ht.Count > 0)
        {
          ((ISettingsManager)Settings.ClientConfigSettingsManager.Singleton).SetConfigValues(ht);
          ((ISettingsManager)Settings.ClientConfigSettingsManager.Singleton).SaveConfigValuesToFile();
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        MsgBoxes.Error(ex.Message);
      }
    }

    /// <summary>
    /// Updates raised by the settings editor are received here and ignored.
    /// </summary>
    void _ProgSettings_OnUpdateUI(UIUpdateCommand uuc, object Value)
    {
    }

    /// <summary>
    /// Schließen Click Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Close_Click(object sender, RoutedEventArgs e)
    {
      // Delegates to the zoom container rather than closing the window.
      this.ZoomContainerControl.Close();
    }

    /// <summary>
    /// Beenden Click Event
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Exit_Click(object sender, RoutedEventArgs e)
    {
      // The window closes first, and the splash screen handler is disposed afterwards.
      this.Close();
      SplashScreenHandler.Singleton.Dispose();
    }
    #endregion

    #region UI Controll
    private void TheMainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      try
      {
        // Close down the refresh
        this.ZoomContainerControl.Exit();
        // The catch shows an error but leaves e.Cancel unset, so the window still closes after a
        // failed shutdown step.
        SplashScreenHandler.Singleton.Dispose();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        MsgBoxes.Error(ex.Message);
      }
    }


    /// <summary>
    /// Startet nach dem Laden des Fensters den Autostart und passt
    /// die Ansicht an die Fenstergröße an.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void TheMainWindow_Loaded(object sender, RoutedEventArgs e)
    {
      try
      {
        // Autostart runs before the animated scale to fit.
        this.ZoomContainerControl.Autostart();
        this.ZoomContainerControl.AnimatedScaleToFit();
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        MsgBoxes.Error(ex.Message);
      }
    finally
      {
        // Hide splash screen after startup
        SplashScreenHandler.Singleton.HideSplashScreen();
        // In the finally block, so the splash screen is hidden and disposed even when autostart or
        // scaling throws.
        SplashScreenHandler.Singleton.Dispose();
      }
    }

    #endregion
  }
}
