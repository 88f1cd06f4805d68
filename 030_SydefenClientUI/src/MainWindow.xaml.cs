/*
 * Code-behind for the client's main WPF window: it makes itself the DataContext for its own
 * notifying properties, zooms and pans the page shown in ZoomContainerControl, and reacts to
 * messages that control raises through its UpdateUI callback. At construction it restores window
 * geometry and style from the current user's registry, applies the language and scroll-bar
 * settings and arms auto-logoff. Once content is rendered, it polls the server on a
 * BackgroundWorker up to 40 times and, on success, auto-starts the page, unless a right click or
 * the Open command comes first. Menu handlers edit and reapply program settings, open or close
 * pages, and show help, about and update dialogs. An optional System.Timers timer saves periodic
 * PNG snapshots of the window to the desktop. On closing, the window writes its geometry back to
 * the registry and releases the zoom control, splash screen and logging.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using Sydefen.Client.UI.AboutBoxForm;
using Sydefen.Client.UI.BusyIndicator;
using Sydefen.Client.UI.LoadingControl;
using Sydefen.Client.UI.ProgramSettings;
using Sydefen.Client.UI.SplashScreen;
using Sydefen.Client.UI.ZoomControl;
using Sydefen.Client.Utils;
using Sydefen.Definitions;
using Sydefen.Resources;
using Sydefen.UI.ProgramSettings;
using Sydefen.UI.UpdateForm;
using Sydefen.Utils;
using Sydefen.Utils.HelpSystem;
using Sydefen.Utils.Settings;
using Sydefen.Utils.WpfUtils;
using Infralution.Localization.Wpf;
using Microsoft.Win32;

namespace Sydefen.Client.UI;

/// <summary>
///     Interaktionslogik für MainWindow.xaml
/// </summary>
public partial class MainWindow : Window, IClientMainWindow, INotifyPropertyChanged
{
    #region SetZoomValue

    /// <summary>
    /// State shared by the mouse handlers: MouseDown sets the mode, the pressed button and the two
    /// press positions; MouseMove reads them while panning, and MouseUp reads them to zoom and then
    /// resets the mode to None.
    /// </summary>
    private MouseHandlingMode mouseHandlingMode;
    private Point origZoomAndPanControlMouseDownPoint;
    private Point origContentMouseDownPoint;
    private MouseButton mouseButtonDown;
    /// <summary>
    /// Single-level zoom memory, written by SavePrevZoomRect before Fill or 100% and consumed by
    /// JumpBackToPrevZoom; prevZoomRectSet also decides whether the jump-back command can execute.
    /// </summary>
    private Rect prevZoomRect;
    private double prevZoomScale;
    private bool prevZoomRectSet;

    /// <summary>
    /// Element currently hosted in ZoomContainerControl; set in the constructor and refreshed by
    /// ZoomContainerControl_MouseDown, it is the coordinate space for pan distances and zoom
    /// centres.
    /// </summary>
    private FrameworkElement
        content;

    #endregion

    #region ZoomAndPan

    /// <summary>
    /// Same press handling as ZoomContainerControl_MouseDown, but it relies on the content field
    /// already being set instead of rereading it from the control.
    /// </summary>
    private void zoomAndPanControl_MouseDown(object sender, MouseButtonEventArgs e)
    {
        ((FrameworkElement)ZoomContainerControl.Content).Focus();
        Keyboard.Focus(content);

        mouseButtonDown = e.ChangedButton;
        origZoomAndPanControlMouseDownPoint = e.GetPosition(ZoomContainerControl);
        origContentMouseDownPoint = e.GetPosition(content);

        // Shift with the left or right button chooses zoom-on-release (left zooms in, right zooms
        // out) and a plain left press pans; any other press leaves the mode as it was, which is
        // None after a completed gesture.
        if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 &&
            (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right))
        {
            mouseHandlingMode = MouseHandlingMode.Zooming;
        }
        else if (mouseButtonDown == MouseButton.Left)
        {
            mouseHandlingMode = MouseHandlingMode.Panning;
        }

        if (mouseHandlingMode != MouseHandlingMode.None)
        {
            // Capturing the mouse keeps MouseMove and MouseUp arriving at the control even when
            // the pointer leaves it, so the gesture can finish and reset the mode.
            ZoomContainerControl.CaptureMouse();
            e.Handled = true;
        }
    }

    private void ZoomIn_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Keyboard or menu zoom steps about the control's current zoom focus point rather than a
        // mouse position; clearing IsFitToSize records that the view no longer fits the window.
        ZoomIn(new Point(ZoomContainerControl.ContentZoomFocusX, ZoomContainerControl.ContentZoomFocusY));
        ZoomContainerControl.IsFitToSize = false;
    }

    private void ZoomOut_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ZoomOut(new Point(ZoomContainerControl.ContentZoomFocusX, ZoomContainerControl.ContentZoomFocusY));
        ZoomContainerControl.IsFitToSize = false;
    }

    private void JumpBackToPrevZoom_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        JumpBackToPrevZoom();
    }

    private void Fill_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // The current view is saved before the animated fit so the jump-back command can return to
        // it.
        SavePrevZoomRect();
        ZoomContainerControl.AnimatedScaleToFit();
        ZoomContainerControl.IsFitToSize = true;
    }

    private void OneHundredPercent_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        SavePrevZoomRect();
        // Animates to scale 1.0, the content's natural size, after saving the view for jump-back.
        ZoomContainerControl.AnimatedZoomTo(1.0);
        ZoomContainerControl.IsFitToSize = false;
    }

    private void JumpBackToPrevZoom_CanExecuted(object sender, CanExecuteRoutedEventArgs e)
    {
        // The jump-back command is enabled only while a saved view exists, so it is disabled at
        // start and again after each jump.
        e.CanExecute = prevZoomRectSet;
    }

    private void JumpBackToPrevZoom()
    {
        // Restores both the saved scale and the saved content rectangle, then clears the flag, so
        // each save allows exactly one jump back.
        ZoomContainerControl.AnimatedZoomTo(prevZoomScale, prevZoomRect);

        ClearPrevZoomRect();

        ZoomContainerControl.IsFitToSize = false;
    }

    private void ZoomOut(Point contentZoomCenter)
    {
        // Zoom-out stops once the scale is below 0.5: from 1.0 each step subtracts 0.1 (0.9, 0.8,
        // …), the step from about 0.5 lands near 0.4, and later calls then return at once.
        if (ZoomContainerControl.ContentScale < 0.5)
        {
            return;
        }

        ZoomContainerControl.ZoomAboutPoint(ZoomContainerControl.ContentScale - 0.1, contentZoomCenter);
        ZoomContainerControl.IsFitToSize = false;
    }

    private void ZoomIn(Point contentZoomCenter)
    {
        // Adds 0.1 to the current scale around the given point, e.g. 1.0 becomes 1.1; no bound is
        // checked here.
        ZoomContainerControl.ZoomAboutPoint(ZoomContainerControl.ContentScale + 0.1, contentZoomCenter);
        ZoomContainerControl.IsFitToSize = false;
    }

    private void ClearPrevZoomRect()
    {
        prevZoomRectSet = false;
    }

    private void SavePrevZoomRect()
    {
        // Records the visible part of the content as offset plus viewport size in content
        // coordinates, together with the scale, so AnimatedZoomTo can later restore the same view.
        prevZoomRect = new Rect(ZoomContainerControl.ContentOffsetX, ZoomContainerControl.ContentOffsetY,
                                ZoomContainerControl.ContentViewportWidth, ZoomContainerControl.ContentViewportHeight);
        prevZoomScale = ZoomContainerControl.ContentScale;
        prevZoomRectSet = true;
    }

    private void ZoomContainerControl_MouseMove(object sender, MouseEventArgs e)
    {
        if (mouseHandlingMode == MouseHandlingMode.Panning)
        {
            // The drag is measured in content coordinates, and those coordinates move with the
            // offset being changed. Subtracting the difference from the offset therefore keeps the
            // point first grabbed under the cursor without updating origContentMouseDownPoint.
            Point curContentMousePoint = e.GetPosition(content);
            Vector dragOffset = curContentMousePoint - origContentMouseDownPoint;

            ZoomContainerControl.ContentOffsetX -= dragOffset.X;
            ZoomContainerControl.ContentOffsetY -= dragOffset.Y;

            e.Handled = true;
        }
    }

    private void ZoomContainerControl_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // The hosted element is reread on every press because opening pages can change the
        // control's content; with no content there is nothing to focus or pan, so the press is
        // left unhandled.
        content = (FrameworkElement)ZoomContainerControl.Content;

        if (content == null)
        {
            return;
        }

        // Gives the content both logical and keyboard focus.
        content.Focus();
        Keyboard.Focus(content);

        mouseButtonDown = e.ChangedButton;
        origZoomAndPanControlMouseDownPoint = e.GetPosition(ZoomContainerControl);
        origContentMouseDownPoint = e.GetPosition(content);

        if ((Keyboard.Modifiers & ModifierKeys.Shift) != 0 &&
            (e.ChangedButton == MouseButton.Left || e.ChangedButton == MouseButton.Right))
        {
            mouseHandlingMode = MouseHandlingMode.Zooming;
        }
        else if (mouseButtonDown == MouseButton.Left)
        {
            mouseHandlingMode = MouseHandlingMode.Panning;
        }

        if (mouseHandlingMode != MouseHandlingMode.None)
        {
            ZoomContainerControl.CaptureMouse();
            e.Handled = true;
        }
    }

    private void ZoomContainerControl_MouseUp(object sender, MouseButtonEventArgs e)
    {
        if (mouseHandlingMode != MouseHandlingMode.None)
        {
            // Zooming happens only on release, about the content point where the button was
            // pressed; a release after panning just ends the drag.
            if (mouseHandlingMode == MouseHandlingMode.Zooming)
            {
                if (mouseButtonDown == MouseButton.Left)
                {
                    ZoomIn(origContentMouseDownPoint);
                }
                else if (mouseButtonDown == MouseButton.Right)
                {
                    ZoomOut(origContentMouseDownPoint);
                }
            }

            // Releasing capture and resetting the mode to None ends the gesture; MouseMove ignores
            // events until the next qualifying press.
            ZoomContainerControl.ReleaseMouseCapture();
            mouseHandlingMode = MouseHandlingMode.None;
            e.Handled = true;
        }
    }

    #endregion

    #region GetAndSaveWindowSettingsAnd Rights

    /// <summary>
    /// Zoom step and bounds in whole percent: 10 to 200 in steps of 10.
    /// </summary>
    private const int ZOOM_INCREMENT = 10;
    private const int ZOOM_MIN_VALUE = 10;
    private const int ZOOM_MAX_VALUE = 200;

    #endregion

    #region TryConnectStuff

    /// <summary>
    /// Number of connection attempts made by bw_DoWork; also shown as the total in the progress
    /// message.
    /// </summary>
    private const int TRY_TO_CONNECT_COUNT = 40;

    #endregion

    private bool _IsBusyWithPageSwitch;

    /// <summary>
    /// Like every property here, the setter raises PropertyChanged each time it is called, even
    /// when the value is unchanged.
    /// </summary>
    public bool IsBusyWithPageSwitch
    {
        get { return _IsBusyWithPageSwitch; }
        set
        {
            _IsBusyWithPageSwitch = value;
            OnPropertyChanged("IsBusyWithPageSwitch");
        }
    }

    /// <summary>
    /// Settings editor used by Options_Click; the constructor attaches it to the shared client
    /// settings manager before any edit can run.
    /// </summary>
    private IProgramSettingsEditor _ProgSettings = new ClientProgramSettingsEditor();

    private ScrollBarVisibility _ScrollbarVisible = ScrollBarVisibility.Hidden;

    /// <summary>
    /// Toggled by ToggleScrollBarVisibility_Executed; it is separate from the scroller's own
    /// settings, which SetScrollBarVisibility changes directly.
    /// </summary>
    public ScrollBarVisibility ScrollbarVisible
    {
        get { return _ScrollbarVisible; }
        private set
        {
            _ScrollbarVisible = value;
            OnPropertyChanged("ScrollbarVisible");
        }
    }

    /// <summary>
    /// The spelling of this property, and of SvrConGridVisiblity, must match the name passed to
    /// OnPropertyChanged, so renaming one means changing both.
    /// </summary>
    private bool _ScaleBarVisibilty = false;

    public bool ScaleBarVisibilty
    {
        get { return _ScaleBarVisibilty; }
        set
        {
            _ScaleBarVisibilty = value;
            OnPropertyChanged("ScaleBarVisibilty");
        }
    }

    private bool _MenuVisibility = true;

    public bool MenuVisibility
    {
        get { return _MenuVisibility; }
        set
        {
            _MenuVisibility = value;
            OnPropertyChanged("MenuVisibility");
        }
    }

    /// <summary>
    /// Window state, style and resize mode live in notifying properties. The registry load and save
    /// and the toggle commands go through them, while ToogleFullScreenMode sets the Window's own
    /// properties directly.
    /// </summary>
    private WindowState _MainWindowState = WindowState.Normal;

    public WindowState MainWindowState
    {
        get { return _MainWindowState; }
        set
        {
            _MainWindowState = value;
            OnPropertyChanged("MainWindowState");
        }
    }

    private WindowStyle _MainWindowStyle;

    public WindowStyle MainWindowStyle
    {
        get { return _MainWindowStyle; }
        set
        {
            _MainWindowStyle = value;
            OnPropertyChanged("MainWindowStyle");
        }
    }

    private ResizeMode _MainWindowResizeMode = ResizeMode.CanResize;

    public ResizeMode MainWindowResizeMode
    {
        get { return _MainWindowResizeMode; }
        set
        {
            _MainWindowResizeMode = value;
            OnPropertyChanged("MainWindowResizeMode");
        }
    }

    private int _CurrentZoomFactor = 100;

    public int CurrentZoomFactor
    {
        get { return _CurrentZoomFactor; }
        set
        {
            _CurrentZoomFactor = value;
            OnPropertyChanged("CurrentZoomFactor");
        }
    }

    /// <summary>
    /// Created in TheMainWindow_Loaded only when snapshot mode is on; otherwise it stays null.
    /// </summary>
    private System.Timers.Timer SnapshotTimer;

    private Visibility _SvrConGridVisiblity = Visibility.Visible;

    /// <summary>
    /// Worker that polls for a server connection; null until TryConnect creates it, and never
    /// created if auto-start was suppressed first.
    /// </summary>
    private BackgroundWorker bw;
    /// <summary>
    /// Set when the user opens a page by hand, which stops the connection-failed warning from
    /// appearing.
    /// </summary>
    private bool _IsOpenClicked = false;
    /// <summary>
    /// Written on the worker thread after a successful check and read in bw_RunWorkerCompleted.
    /// </summary>
    private bool bConnectOk = false;
    /// <summary>
    /// Set by a right click on the window during start-up; TryConnect and bw_DoWork check it after
    /// their delays.
    /// </summary>
    private bool bSuppressAutoStart = false;

    public MainWindow()
    {
        // DataContext is set to the window itself before InitializeComponent so the XAML bindings
        // resolve against these properties.
        DataContext = this;
        Icon = GetIcon();

        InitializeComponent();

        #region SetWindowProperties

        // A right click during start-up cancels the automatic connect and page start;
        // bw_RunWorkerCompleted detaches this handler again.
        TheMainWindow.MouseRightButtonDown += TheMainWindow_MouseRightButtonDown;

        Title = "EisBär SCADA 3.0";

        // Window geometry and style are restored from the registry after InitializeComponent,
        // replacing the field defaults where stored values exist.
        GetWindowSizeAndPosition();

        #endregion

        // The zoom control is initialised with this window, and its UpdateUI messages are routed
        // to ZoomContainerControl_UpdateUI.
        ZoomContainerControl.Initialize(TheMainWindow);
        ZoomContainerControl.UpdateUI += ZoomContainerControl_UpdateUI;

        _ProgSettings.SettingsManager = ClientConfigSettingsManager.Singleton;

        ClientConfigSettingsManager.Singleton.ScrollbarsVisibleChangedEvent += SetScrollBarVisibility;

        // The language setting is stored as a culture identifier; it is cast to int and turned
        // into a CultureInfo for the localization culture manager.
        CultureManager.UICulture = new CultureInfo((int)ClientConfigSettingsManager.Singleton.GetConfigValue("UserInterface/Language"));

        content = (FrameworkElement)ZoomContainerControl.Content;

        // Applies the current scroll-bar setting once; the subscription above keeps the scroller
        // in step with later changes.
        SetScrollBarVisibility(ClientConfigSettingsManager.Singleton.GetScrollBarsEnabled());

        // Attaches or detaches click tracking according to the configured auto-logoff timeout.
        CheckAutoLogoff();
    }

    /// <summary>
    /// Loads the window icon from the application's resources; on failure the error is debug-logged
    /// and null is returned, so the window gets no custom icon.
    /// </summary>
    private System.Windows.Media.Imaging.BitmapSource GetIcon()
    {
        System.Windows.Media.Imaging.BitmapSource imgSrc = null;
        try
        {
            imgSrc = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/Sydefen.Client.UI;component/Images/Clientv3.ico"));
        }
        catch (Exception e)
        {
            SimpleTrace.DebugError(e.ToString());
        }

        return imgSrc;
    }

    /// <summary>
    /// When enabled, scroll bars appear as needed and touch panning works in both directions; when
    /// disabled, both scroll bars and panning are switched off.
    /// </summary>
    private void SetScrollBarVisibility(bool bEnabled)
    {
        if (bEnabled)
        {
            scroller.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            scroller.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;

            scroller.PanningMode = PanningMode.Both;
        }
        else
        {
            scroller.HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled;
            scroller.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;

            scroller.PanningMode = PanningMode.None;
        }
    }

    private void Help_Click(object sender, RoutedEventArgs e)
    {
        HelpSystemUtils.Singleton.ShowHelpFile(Thread.CurrentThread.CurrentUICulture.LCID);
    }

    /// <summary>
    /// Dispatches messages raised by the zoom control. Each case checks the type of Value, and any
    /// exception, including a failed cast, is logged instead of being passed back to the control.
    /// </summary>
    private void ZoomContainerControl_UpdateUI(UIUpdateCommand uuc, object Value)
    {
        try
        {
            switch (uuc)
            {
                case UIUpdateCommand.ShowErrorMessage:
                {
                    var s = Value as string;

                    if (!string.IsNullOrEmpty(s))
                    {
                        Title = s;

                        // A reconnect message also clears the page cache, with the flag set to
                        // true.
                        if (s.Equals(UserMessages.MSG_CLIENT_RECONNECT))
                        {
                            ZoomContainerControl.ClearCache(true);
                        }
                    }
                }
                    break;

                case UIUpdateCommand.ShutDownClient:
                {
                    var s = Value as string;

                    // A non-empty message is shown in the title and starts the countdown that
                    // closes the window; an empty one is ignored.
                    if (!string.IsNullOrEmpty(s))
                    {
                        Title = s;

                        ShutDownClientApplication();
                    }
                }
                    break;

                case UIUpdateCommand.AUTOSTART_WINDOW_SETTINGS:
                case UIUpdateCommand.ClientInvokedWithParameters:
                {
                    // Both commands carry the same settings object; any other Value type is
                    // ignored.
                    if (Value is AutoStartWindowStyleSettings)
                    {
                        SetMainWindowAutoStartProperties((AutoStartWindowStyleSettings)Value);
                    }
                }
                    break;

                case UIUpdateCommand.WaitForUpdate:
                    {
                        // Switches to the update view, then sets the state to minimized and back
                        // to its previous value, which raises two change notifications for the
                        // bound state.
                        UpdateGrid.Visibility = System.Windows.Visibility.Visible;
                        MainGrid.Visibility = System.Windows.Visibility.Collapsed;
                        var windowState = MainWindowState;
                        MainWindowState = WindowState.Minimized;
                        MainWindowState = windowState;
                        // Value must be an int number of milliseconds, and the calling thread is
                        // blocked for that long; for example, 5000 blocks it for five seconds.
                        Thread.Sleep((int)Value);
                    }
                    break;

            }
        }
        catch (Exception e)
        {
            SimpleTrace.Error(e.ToString());
        }
    }

    /// <summary>
    /// Replaces the main view with the shutdown view and starts a one-second countdown that closes
    /// the window.
    /// </summary>
    private void ShutDownClientApplication()
    {
        MainGrid.Visibility = System.Windows.Visibility.Collapsed;
        ShutdownGrid.Visibility = System.Windows.Visibility.Visible;
        counter.Interval = TimeSpan.FromMilliseconds(1000);
        counter.Tick += counter_Tick;
        counter.Start();
    }

    /// <summary>
    /// Countdown state: each tick shows count and then decrements it, so the display runs from 15
    /// down to 1 and the window closes on the fifteenth tick, about fifteen seconds after the
    /// start.
    /// </summary>
    DispatcherTimer counter = new DispatcherTimer();
    int count = 15;
    private void counter_Tick(object sender, EventArgs e)
    {
        txtCounter.Text = count.ToString();
        count -= 1;
        if (count <= 0)
        {
            this.Close();
        }
    }

    /// <summary>
    /// Applies start-up display options: hidden menu and scale bar, a borderless non-resizable or
    /// bordered resizable window, maximized or normal state, and an optional fit of the page to the
    /// window.
    /// </summary>
    private void SetMainWindowAutoStartProperties(AutoStartWindowStyleSettings Value)
    {
        MenuVisibility = !Value.HideMenu;

        ScaleBarVisibilty = !Value.HideScaleBar;

        if (Value.WindowStyleNone)
        {
            MainWindowStyle = WindowStyle.None;

            MainWindowResizeMode = ResizeMode.NoResize;
        }
        else
        {
            MainWindowStyle = WindowStyle.SingleBorderWindow;

            MainWindowResizeMode = ResizeMode.CanResize;
        }

        if (Value.Maximize)
        {
            MainWindowState = WindowState.Maximized;
        }
        else
        {
            MainWindowState = WindowState.Normal;
        }

        if (Value.FitPageToWindow)
        {
            // Fill_Executed does not read its arguments, so null is passed for them.
            Fill_Executed(this, null);
        }
    }

    /// <summary>
    /// Opens a page chosen by the user. The connection overlay is hidden, the flag stops the later
    /// connection-failed warning, and a running connect worker is asked to cancel. The current page
    /// is then closed before the new one opens, and errors are logged and shown.
    /// </summary>
    public async void Open_Click_Async(object sender, RoutedEventArgs e)
    {
        try
        {
            SvrConGridVisiblity = Visibility.Collapsed;

            _IsOpenClicked = true;

            if (bw != null && bw.IsBusy)
            {
                bw.CancelAsync();
            }

            ZoomContainerControl.Close();
            await ZoomContainerControl.OpenAsync();
            this.Focus();
        }
        catch (Exception? ex)
        {
            SimpleTrace.Error(ex.ToString());
            MsgBoxes.Error(ex.Message);
        }
    }

    private void Options_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // An empty result means no settings came back, so nothing is saved or reapplied.
            var settings = _ProgSettings.EditProgramSettings();

            if (settings.Count > 0)
            {
                // Saves the changed values, then reapplies everything that depends on them:
                // interface language, page caching, graphic disposal and auto-logoff.
                ClientConfigSettingsManager.Singleton.SetConfigValues(settings);
                ClientConfigSettingsManager.Singleton.SaveConfigValuesToFile();

                Infralution.Localization.Wpf.CultureManager.UICulture = new CultureInfo((int)ClientConfigSettingsManager.Singleton.GetConfigValue("UserInterface/Language"));

                ZoomContainerControl.SetCachingSettings(new PageCachingParams((bool)ClientConfigSettingsManager.Singleton.GetConfigValue("PerformanceOptimization/PageCaching"),
                                                                          (int)ClientConfigSettingsManager.Singleton.GetConfigValue("PerformanceOptimization/CacheSize")));

                ZoomContainerControl.SetDisposeGraphicOption(ClientConfigSettingsManager.Singleton.GetDisposeGraphicSetting());

                CheckAutoLogoff();
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            MsgBoxes.Error(ex.Message);
        }
    }

    private void CheckAutoLogoff()
    {
        // Removing the handler before adding it keeps exactly one subscription, since this runs in
        // the constructor and after every saved settings change; a timeout of zero or less
        // detaches it and turns auto-logoff off in the zoom control.
        if (ClientConfigSettingsManager.Singleton.GetAutoLogoffTimeOut() > 0)
        {
            this.PreviewMouseDown -= MainWindow_OnPreviewMouseDown;
            this.PreviewMouseDown += MainWindow_OnPreviewMouseDown;
            ZoomContainerControl.InitAutoLogoff();
        }
        else
        {
            this.PreviewMouseDown -= MainWindow_OnPreviewMouseDown;
            ZoomContainerControl.DeInitAutoLogoff();
        }
    }

    private async void Close_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Awaiting the dispatcher operation lets the page close first; the loading overlay is
            // hidden afterwards.
            await this.Dispatcher.BeginInvoke(new Action(() =>
            {
                ZoomContainerControl.Close();
            }));

            HideLoadingAdorner();
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            System.Windows.MessageBox.Show(ex.Message);
        }
    }

    private void Exit_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Close raises Closing, whose handler saves the window settings and releases
            // resources; the splash screen is then disposed again.
            this.Close();
            SplashScreenHandler.Singleton.Dispose();
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
    }

    private void ClearCache_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Clears the page cache with the flag set to false, unlike the reconnect path, and
            // confirms with a message box.
            ZoomContainerControl.ClearCache(false);

            System.Windows.MessageBox.Show("fertig");
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
    }

    private void ClearDictionary_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Disposes the shared page resource dictionary and confirms with a message box; errors
            // are only logged.
            PageResourceDictionary.Dispose();

            System.Windows.MessageBox.Show("fertig");
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
    }

    private void LoadDictionary_Click(object sender, RoutedEventArgs e)
    {
    }

    private void RunGarbageCollection_Click(object sender, RoutedEventArgs e)
    {
    }

    private void About_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            AboutBoxWindow a = new AboutBoxWindow();
            a.ShowDialog();
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            System.Windows.MessageBox.Show(ex.Message);
        }
    }

    /// <summary>
    /// The menu's visibility serves as the full-screen flag. A collapsed menu means full screen is
    /// on, so the call restores a bordered normal window; otherwise it goes borderless and
    /// maximized. It sets the Window properties directly, not MainWindowStyle or MainWindowState.
    /// </summary>
    private void ToogleFullScreenMode()
    {
        if (menu2.Visibility == Visibility.Collapsed)
        {
            WindowStyle = WindowStyle.SingleBorderWindow;
            WindowState = WindowState.Normal;
            menu2.Visibility = Visibility.Visible;
        }
        else
        {
            WindowStyle = WindowStyle.None;
            WindowState = WindowState.Maximized;
            menu2.Visibility = Visibility.Collapsed;
        }
    }

    private void TheMainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        try
        {
            // Shutdown order: stop the zoom control, save the window geometry while the properties
            // still hold it, dispose the splash screen, and dispose logging last. Any exception is
            // logged and shown without cancelling the close.
            ZoomContainerControl.Exit();

            SetWindowSizeAndPosition();

            SplashScreenHandler.Singleton.Dispose();

            InternalLogging.Instance.Dispose();
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
            MsgBoxes.Error(ex.Message);
        }
    }

    private void TheMainWindow_Loaded(object sender, RoutedEventArgs e)
    {
        // The splash screen stays up until the window has loaded.
        SplashScreenHandler.Singleton.HideSplashScreen();

        if (ClientConfigSettingsManager.Singleton.GetTakeClientSnapshotMode())
        {
            // The interval setting is multiplied by 60000 ms, so a setting of 5 takes a snapshot
            // every 300000 ms, that is every five minutes.
            SnapshotTimer = new System.Timers.Timer(ClientConfigSettingsManager.Singleton.GetTakeClientSnapshotIntervall() * 60000);
            SnapshotTimer.Elapsed -= SnapshotTimer_Elapsed;
            SnapshotTimer.Elapsed += SnapshotTimer_Elapsed;
            SnapshotTimer.Start();
        }
    }

    private void SnapshotTimer_Elapsed(object sender, ElapsedEventArgs e)
    {
        // System.Timers.Timer raises Elapsed on a pool thread, so the capture is marshalled to the
        // UI thread with Invoke. Stopping first and restarting after the synchronous capture keeps
        // two captures from overlapping.
        SnapshotTimer.Stop();

        this.Dispatcher.Invoke(new Action(() =>
        {
            CaptureScreen();
        }));

        SnapshotTimer.Start();
    }

    public void CaptureScreen()
    {
        try
        {
            // Snapshots go into a folder on the current user's desktop, which is created on first
            // use.
            if (!System.IO.Directory.Exists(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "SydeFen Client Snapshots")))
            {
                System.IO.Directory.CreateDirectory(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "SydeFen Client Snapshots"));
            }

            // The file name carries the local time as day, month, year, hour, minute and second;
            // FileMode.Create below replaces any file with the same name.
            Uri filename = new Uri(System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), "SydeFen Client Snapshots", "ScreenCapture-" + DateTime.Now.ToString("ddMMyyyy-HHmmss") + ".png"));

            //get some info about the control
            double height = this.RenderSize.Height;
            // The bitmap is sized from the window's render size, truncated to whole pixels, at 96
            // dpi.
            double width = this.RenderSize.Width;

            //create a render bitmap and push the surface to it
            RenderTargetBitmap renderBitmap = new RenderTargetBitmap((int)width, (int)height, 96d, 96d, System.Windows.Media.PixelFormats.Pbgra32);

            // Drawing the window through a VisualBrush into a rectangle at 0,0 places its whole
            // image at the bitmap origin.
            VisualBrush sourceBrush = new VisualBrush(this);

            DrawingVisual drawingVisual = new DrawingVisual();

            using (DrawingContext drawingContext = drawingVisual.RenderOpen())
            {
                drawingContext.DrawRectangle(sourceBrush, null,
                  new Rect(new System.Windows.Point(0, 0),
                  new System.Windows.Point(width, height)));
            }

            renderBitmap.Render(drawingVisual);

            //create a png bitmap encoder which knows how to save a .png file
            System.Windows.Media.Imaging.PngBitmapEncoder pngImage = new System.Windows.Media.Imaging.PngBitmapEncoder();

            //create frame from the render bitmap and add to encoder
            pngImage.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(renderBitmap));

            using (System.IO.FileStream fileStream = new FileStream(filename.LocalPath, System.IO.FileMode.Create, System.IO.FileAccess.Write))
            {
                pngImage.Save(fileStream);
            }
        }
        catch (Exception ex)
        {
            // Any failure is only debug-logged, and no message is shown.
            SimpleTrace.DebugError(ex.ToString());
        }
    }

    /// <summary>
    /// Bound visibility of the server-connection overlay; Open_Click_Async collapses it through
    /// this property, while bw_RunWorkerCompleted sets SvrConGrid.Visibility directly.
    /// </summary>
    public Visibility SvrConGridVisiblity
    {
        get { return _SvrConGridVisiblity; }
        set
        {
            _SvrConGridVisiblity = value;
            OnPropertyChanged("SvrConGridVisiblity");
        }
    }

    private string _SvrConGridMsg = string.Empty;

    /// <summary>
    /// Progress text for the connection overlay, filled in by bw_ProgressChanged.
    /// </summary>
    public string SvrConGridMsg
    {
        get { return _SvrConGridMsg; }
        set
        {
            _SvrConGridMsg = value;
            OnPropertyChanged("SvrConGridMsg");
        }
    }

    private string _LoadingText = string.Empty;

    /// <summary>
    /// Text for the loading overlay; ShowLoadingAdorner replaces it only when given a non-empty
    /// string.
    /// </summary>
    public string LoadingText
    {
        get
        {
            return _LoadingText;
        }
        set
        {
            _LoadingText = value;
            OnPropertyChanged("LoadingText");
        }
    }

    /// <summary>
    /// Runs on the UI thread from ContentRendered. It blocks that thread for two seconds, then
    /// returns without starting the worker if auto-start was already suppressed.
    /// </summary>
    private void TryConnect()
    {
        Thread.Sleep(2000);

        if (bSuppressAutoStart)
        {
            return;
        }

        // The worker is created on the UI thread, so its ProgressChanged and RunWorkerCompleted
        // handlers run back on that thread and may touch controls.
        bw = new BackgroundWorker();
        bw.WorkerSupportsCancellation = true;
        bw.WorkerReportsProgress = true;

        bw.DoWork += bw_DoWork;
        bw.ProgressChanged += bw_ProgressChanged;
        bw.RunWorkerCompleted += bw_RunWorkerCompleted;

        bw.RunWorkerAsync();
    }

    private async void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        // Right-click suppression applies only during start-up, so its handler is removed once
        // polling ends, whatever the outcome.
        this.MouseRightButtonDown -= TheMainWindow_MouseRightButtonDown;

        // On success the overlay is hidden and the page auto-starts, and on suppression the
        // overlay is just hidden. Otherwise, including a user cancel or 40 failed checks, a
        // warning is shown unless a page was opened by hand.
        if (bConnectOk)
        {
            SvrConGrid.Visibility = Visibility.Collapsed;

            await ZoomContainerControl.AutoStartAsync();
        }
        else if (bSuppressAutoStart)
        {
            SvrConGrid.Visibility = Visibility.Collapsed;
        }
        else
        {
            if (!_IsOpenClicked)
            {
                MsgBoxesWpf.Warning(this, VisualRes.MAINWINDOW_CONNECTIONFAILED_MSG);
            }
        }
    }

    private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
    {
        // Fills in the attempt index reported by the worker and the total of 40; the index starts
        // at 0 for the first failed check.
        SvrConGridMsg = string.Format(VisualRes.MAINWINDOW_TRYCONNECT_MSG, e.ProgressPercentage, TRY_TO_CONNECT_COUNT);
    }

    /// <summary>
    /// Runs on a pool thread: after a one-second pause it calls CheckConnect up to 40 times, four
    /// seconds apart, so a server that never answers keeps it busy for about 160 seconds plus the
    /// time the checks take.
    /// </summary>
    private void bw_DoWork(object sender, DoWorkEventArgs e)
    {
        Thread.Sleep(1000);

        if (bSuppressAutoStart)
        {
            return;
        }

        BackgroundWorker bw = sender as BackgroundWorker;

        var connectOk = false;

        for (int ii = 0; ii < TRY_TO_CONNECT_COUNT; ii++)
        {
            // Cancellation is noticed only at the start of an attempt, so a request can wait up to
            // one four-second pause.
            if (bw.CancellationPending)
            {
                e.Cancel = true;
                break;
            }

            connectOk = ZoomContainerControl.CheckConnect();

            if (connectOk)
            {
                // Success reaches the completion handler through the field, not through e.Result.
                bConnectOk = true;
                break;
            }

            bw.ReportProgress(ii);
            Thread.Sleep(4000);
        }
    }

    private void TheMainWindow_Closed(object sender, EventArgs e)
    {
        // After the window has closed, the zoom control is closed and the snapshot timer's handler
        // is detached.
        ZoomContainerControl.Close();

        this.Close();

        if (SnapshotTimer != null)
        {
            SnapshotTimer.Elapsed -= SnapshotTimer_Elapsed;
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises PropertyChanged for the named property; the name must match the property's spelling
    /// exactly, or bindings are not refreshed.
    /// </summary>
    private void OnPropertyChanged(string Name)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(Name));
        }
    }

    private void ToggleZoomAndPanBar_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        ScaleBarVisibilty = !ScaleBarVisibilty;
    }

    private void ToggleScrollBarVisibility_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // Any value other than Hidden becomes Hidden, so starting from Hidden the value alternates
        // between Hidden and Visible.
        ScrollbarVisible = ScrollbarVisible == ScrollBarVisibility.Hidden ? ScrollBarVisibility.Visible : ScrollBarVisibility.Hidden;
    }

    private void ToggleMenuBarVisibility_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        MenuVisibility = !MenuVisibility;
    }

    private void ToggleWindowStyleNone_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        // A borderless window is also made non-resizable, and a bordered one resizable again,
        // matching the auto-start settings.
        if (MainWindowStyle == WindowStyle.None)
        {
            MainWindowStyle = WindowStyle.SingleBorderWindow;
            MainWindowResizeMode = ResizeMode.CanResize;
        }
        else
        {
            MainWindowStyle = WindowStyle.None;
            MainWindowResizeMode = ResizeMode.NoResize;
        }
    }

    private void ToggleMaximized_Executed(object sender, ExecutedRoutedEventArgs e)
    {
        if (MainWindowState == WindowState.Maximized)
        {
            MainWindowState = WindowState.Normal;
        }
        else
        {
            MainWindowState = WindowState.Maximized;
        }
    }

    private void TheMainWindow_SizeChanged(object sender, SizeChangedEventArgs e)
    {
    }

    #region ProgramSettingsOperations

    private void btnClose_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    /// <summary>
    /// Registry codes map back to enums: style 0 is borderless and anything else bordered; state 0
    /// is normal and anything else maximized; resize 0 is NoResize and anything else CanResize;
    /// menu 0 is hidden.
    /// </summary>
    private void SetMainWindowStyle(int Style)
    {
        MainWindowStyle = Style == 0 ? System.Windows.WindowStyle.None : System.Windows.WindowStyle.SingleBorderWindow;
    }

    private void SetMainWindowState(int State)
    {
        MainWindowState = State == 0 ? System.Windows.WindowState.Normal : System.Windows.WindowState.Maximized;
    }

    private void SetMainWindowResize(int Resize)
    {
        MainWindowResizeMode = Resize == 0 ? ResizeMode.NoResize : ResizeMode.CanResize;
    }

    private void SetMenueVisibility(int Visibility)
    {
        MenuVisibility = Visibility == 0 ? false : true;
    }

    #endregion

    #region Load/SaveWindowSettings

    /// <summary>
    /// Reads the client-settings key under the current user's hive without write access. With no
    /// stored values the defaults are style 0 (borderless), resize CanResize and state normal and,
    /// when not maximized, left and top 100 with a 1024 by 768 size.
    /// </summary>
    private void GetWindowSizeAndPosition()
    {
        RegistryKey key = null;

        try
        {
            key = Registry.CurrentUser.OpenSubKey("Software\\Sample Vendor\\EisBär SCADA 3.0\\ClientSettings\\", false);

            if (key != null)
            {
                SetMainWindowStyle((int)key.GetValue("ClientWindowStyle", 0));
                SetMainWindowResize((int)key.GetValue("ClientWindowResizeMode", (int)ResizeMode.CanResize));
                SetMainWindowState((int)key.GetValue("ClientWindowState", 0));
                SetMenueVisibility((int)key.GetValue("ClientMenueVisibility"));

                // Position and size are applied only to a window that is not maximized.
                if (MainWindowState != WindowState.Maximized)
                {
                    Left = System.Convert.ToDouble(key.GetValue("ClientWindowLeft", 100));
                    Top = System.Convert.ToDouble(key.GetValue("ClientWindowTop", 100));
                    Width = System.Convert.ToDouble(key.GetValue("ClientWindowWidth", 1024));
                    Height = System.Convert.ToDouble(key.GetValue("ClientWindowHeight", 768));
                }
            }
            else
            {
                // check if EisBär key exists and create subkey ClientSettings

                key = Registry.CurrentUser.OpenSubKey("Software\\Sample Vendor\\EisBär SCADA 3.0", true);

                // If the parent key exists but the client-settings subkey does not, the subkey is
                // created writable so SetWindowSizeAndPosition can fill it on close; nothing is
                // applied on this run.
                if (key != null)
                {
                    key.CreateSubKey("ClientSettings", RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.Error(ex.ToString());
        }
        finally
        {
            // Whichever key was opened is closed here, whether or not reading succeeded.
            if (key != null)
            {
                key.Close();
                key.Dispose();
                key = null;
            }
        }
    }

    /// <summary>
    /// Writes the current geometry and codes when the window closes; if the subkey does not exist,
    /// nothing is saved. Position and size are doubles and are stored as strings, while the codes
    /// are stored as integers.
    /// </summary>
    private void SetWindowSizeAndPosition()
    {
        using (RegistryKey? key = Registry.CurrentUser.OpenSubKey("Software\\Sample Vendor\\EisBär SCADA 3.0\\ClientSettings\\", true))
        {
            if (key == null)
            {
                return;
            }

            key.SetValue("ClientWindowLeft", Left);
            key.SetValue("ClientWindowTop", Top);
            key.SetValue("ClientWindowWidth", Width);
            key.SetValue("ClientWindowHeight", Height);
            // Maximized is written as 2, bordered style as 1 and CanResize as 2; the reader treats
            // any nonzero code as the second option, so these values round-trip.
            key.SetValue("ClientWindowState", MainWindowState == WindowState.Maximized ? 2 : 0);
            key.SetValue("ClientWindowStyle", MainWindowStyle == WindowStyle.SingleBorderWindow ? 1 : 0);
            key.SetValue("ClientWindowResizeMode", MainWindowResizeMode == ResizeMode.CanResize ? 2 : 0);
            key.SetValue("ClientMenueVisibility", MenuVisibility ? 1 : 0);
        }
    }

    #endregion
    /// <summary>
    /// Command-bound overload of the help handler; both open help for the LCID of the current UI
    /// culture.
    /// </summary>
    private void Help_Click(object sender, ExecutedRoutedEventArgs e)
    {
        HelpSystemUtils.Singleton.ShowHelpFile(Thread.CurrentThread.CurrentUICulture.LCID);
    }

    private void BtnSvrConGridCancel_OnClick(object sender, RoutedEventArgs e)
    {
        // Asks the worker to stop; it reacts at the start of its next attempt.
        if (bw.WorkerSupportsCancellation)
        {
            bw.CancelAsync();
        }
    }

    #region WindowStart

    /// <summary>
    /// Connection polling starts only after the window's content has first been rendered.
    /// </summary>
    private void MainWindow_OnContentRendered(object sender, EventArgs e)
    {
        TryConnect();
    }

    #endregion
    #region FillExecute

    /// <summary>
    /// Same fit-to-window action as the Fill command, run on the button's preview press before the
    /// button itself handles it.
    /// </summary>
    private void BtnEditFill_OnPreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
    {
        SavePrevZoomRect();
        ZoomContainerControl.AnimatedScaleToFit();
        ZoomContainerControl.IsFitToSize = true;
    }

    #endregion
    #region LoadAdorneringFromOutside

    /// <summary>
    /// A fresh loading control is placed in the adorner on each call, and an empty argument keeps
    /// the previous text.
    /// </summary>
    public void ShowLoadingAdorner(string LoadingText = "")
    {
        if (!string.IsNullOrEmpty(LoadingText))
        {
            this.LoadingText = LoadingText;
        }

        LoadingAdorner.AdornerContent = new LoadingPageControl_II();
        LoadingAdorner.IsAdornerVisible = true;
    }

    public void HideLoadingAdorner()
    {
        // Hiding first and then dropping the content releases the control that ShowLoadingAdorner
        // created.
        LoadingAdorner.IsAdornerVisible = false;
        LoadingAdorner.AdornerContent = null;
    }

    #endregion
    #region LoadingPageControlAutoLogoff

    /// <summary>
    /// Time of the last mouse press anywhere in the window, updated only while auto-logoff is
    /// active and exposed read-only through LastAction.
    /// </summary>
    public DateTime _LastAction = DateTime.Now;

    public DateTime LastAction
    {
        get { return _LastAction; }
    }

    /// <summary>
    /// A preview (tunnelling) mouse-down fires before child controls handle the press, so every
    /// click in the window counts as activity.
    /// </summary>
    private void MainWindow_OnPreviewMouseDown(object sender, MouseButtonEventArgs e)
    {
        _LastAction = DateTime.Now;
    }

    #endregion
    private void TheMainWindow_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
    {
        bSuppressAutoStart = true;
    }

    private void ZoomContainerControl_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
    {
        try
        {
            // Only Ctrl on its own zooms; with other modifiers or none, the wheel keeps its normal
            // behaviour.
            if (Keyboard.Modifiers != ModifierKeys.Control)
            {
                return;
            }

            e.Handled = true;

            // The zoom centre is the mouse position relative to the zoom control, not to the
            // content; a delta of zero does nothing.
            Point curContentMousePoint = e.GetPosition(ZoomContainerControl);

            if (e.Delta > 0)
            {
                ZoomIn(curContentMousePoint);
            }
            else if (e.Delta < 0)
            {
                ZoomOut(curContentMousePoint);
            }
        }
        catch (Exception ex)
        {
            SimpleTrace.DebugError(ex.ToString());
        }
    }

    private void MenuItemUpdate_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // Shows the update dialog modally; errors are only debug-logged.
            Update update = new();
            update.ShowDialog();
        }
        catch (Exception ex)
        {
            SimpleTrace.DebugError(ex.ToString());
        }
    }
}
