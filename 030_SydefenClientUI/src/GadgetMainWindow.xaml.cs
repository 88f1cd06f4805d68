/*
 * Hosts the client's main window either as a small gadget icon or as a tray-driven window, chosen
 * once in the constructor from the client configuration. After the window first renders, it polls
 * ZoomContainerControl.CheckConnect on a BackgroundWorker up to 40 times and shows each failed
 * attempt in the icon tooltip; on success it calls AutoStartAsync, otherwise it closes the window.
 * ZoomContainerControl then sends UpdateUI commands that refit the content, set the title, or mark
 * a solution as loaded. LoadedState decides whether a click on the icon toggles the content grids
 * or drags the window, and the window position is read from and written to the current user's
 * registry.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Controls;
using System.IO;
using System.Threading;
using Microsoft.Win32;
using Sydefen.Definitions;
using Sydefen.Client.UI.ProgramSettings;
using Sydefen.UI.ProgramSettings;
using Sydefen.Resources;
using Sydefen.Utils.Settings;
using GadgetAppFunctions = Sydefen.Definitions.AppFunctions;

namespace Sydefen.Client.UI
{
    /// <summary>
    /// Interaktionslogik für GadgetMainWindow.xaml
    /// </summary>
    public partial class GadgetMainWindow : Window, IClientMainWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Only SolutionLoaded lets icon clicks and a null call of GadgetIconMouseDoubleClick
        /// toggle the content; Reconnection is entered when the title shows the reconnect message
        /// and blocks toggling until the next SolutionLoaded command.
        /// </summary>
        enum SolutionLoadedState
        {
            NoSolutionLoaded,
            SolutionLoaded,
            Reconnection
        }

        #region Fields

        FrameworkElement content;        
        IProgramSettingsEditor _ProgSettings = new ClientProgramSettingsEditor();
        string _LoadingText = String.Empty;
        /// <summary>
        /// Created only in tray mode, so it stays null in gadget mode, which Window_Closed checks
        /// before disposing it.
        /// </summary>
        TaskbarIconCreator TrayModeManager;
        /// <summary>
        /// Icon whose tooltip shows connection attempts and the loaded solution; it is assigned
        /// only in gadget mode, starting as the bottom icon until LoadGadgetImage may switch it to
        /// the top one.
        /// </summary>
        Image Img;
        SolutionLoadedState LoadedState = SolutionLoadedState.NoSolutionLoaded;

        /// <summary>
        /// Snapshot of offset, viewport size and scale taken by SavePrevZoomRect before each
        /// fit-to-size; prevZoomRectSet marks that one exists.
        /// </summary>
        Rect prevZoomRect;
        double prevZoomScale;
        bool prevZoomRectSet = false;

        System.ComponentModel.BackgroundWorker bw;
        /// <summary>
        /// Written on the worker thread in bw_DoWork and read in bw_RunWorkerCompleted, which runs
        /// only after DoWork has returned.
        /// </summary>
        bool bConnectOk = false;
        bool IsTrayMode = false;
        #endregion

        #region Public Stuff
        public string LoadingText
        {
            get
            {
                return _LoadingText;
            }
            set
            {
                _LoadingText = value;
                // The window is its own DataContext, so bindings to LoadingText refresh through
                // this notification.
                OnPropertyChanged("LoadingText");
            }
        }

        public DateTime LastAction { get; }

        #endregion

        #region Constructors

        public GadgetMainWindow()
        {
            // Set before InitializeComponent so bindings in the XAML resolve against this window
            // from the start.
            this.DataContext = this;
            InitializeComponent();

            // Define if tray mode or gadget mode
            if (ClientConfigSettingsManager.Singleton.GetTrayMode())
            {
                SetTrayMode();
                GadgetAppFunctions.SetTrayMode(true);
            }
            else
            {
                // Default icon before LoadGadgetImage, which replaces it with the top icon when
                // the configured vertical alignment is Top.
                Img = this.imgGadgetIconBottom;
                LoadGadgetImage();
                GadgetAppFunctions.SetGadgetMode(true);
            }

            this.Title = "EisBär SCADA 3.0";

            // Only left and top are restored from the registry; the content size comes from the
            // configuration below.
            GetWindowSizeAndPosition();

            // register alarm indicator event to switch window visibility in tray mode
            GlobalEvents.AlarmIndicatorAlarm -= GlobalEvents_AlarmIndicatorAlarm;
            // Removing first keeps the handler attached once even if the event already held it.
            GlobalEvents.AlarmIndicatorAlarm += GlobalEvents_AlarmIndicatorAlarm;

            ZoomContainerControl.Initialize(this);
            ZoomContainerControl.UpdateUI += this.ZoomContainerControl_UpdateUI;
            // The configured gadget size is applied to the zoom container, not to the window
            // itself.
            ZoomContainerControl.Height = ClientConfigSettingsManager.Singleton.GetGadgetWindowHeight();
            ZoomContainerControl.Width = ClientConfigSettingsManager.Singleton.GetGadgetWindowWidth();

            this._ProgSettings.SettingsManager = ClientConfigSettingsManager.Singleton;

            // Register for scrollbar visibility
            ClientConfigSettingsManager.Singleton.ScrollbarsVisibleChangedEvent += SetScrollBarVisibility;

            // The language setting is cast to int and used as a Windows culture identifier for the
            // localized UI.
            Infralution.Localization.Wpf.CultureManager.UICulture =
                new System.Globalization.CultureInfo((int)((Sydefen.Utils.ISettingsManager)ClientConfigSettingsManager.Singleton).GetConfigValue("UserInterface/Language"));
            content = (FrameworkElement)ZoomContainerControl.Content;
            // Applies the current setting once, because the change event above only covers later
            // changes.
            SetScrollBarVisibility(ClientConfigSettingsManager.Singleton.GetScrollBarsEnabled());
        }

        private void GlobalEvents_AlarmIndicatorAlarm()
        {
            // The event can be raised on any thread. Visibility can only be set on the UI thread,
            // so a call from another thread is passed on to the dispatcher.
            if (!Dispatcher.CheckAccess())
            {
                Dispatcher.BeginInvoke(new Action(GlobalEvents_AlarmIndicatorAlarm));
                return;
            }
            // Tray mode reveals the whole window layer; gadget mode only shows content and top bar
            // and leaves the icon grids as they are.
            if (IsTrayMode)
                ShowWindow();
            else
            {
                grdContent.Visibility = Visibility.Visible;
                grdTop.Visibility = Visibility.Visible;
            }
        }

        void LoadGadgetImage()
        {
            try
            {
                var vAlign = ClientConfigSettingsManager.Singleton.GetGadgetImageVerticalAlign();
                var hAlign = ClientConfigSettingsManager.Singleton.GetGadgetImageHorizontalAlign();

                // Top moves the icon to the top grid and hides the bottom one; any other vertical
                // value keeps the bottom icon.
                if ( vAlign == VerticalAlignment.Top)
                {
                    Img = this.imgGadgetIconTop;
                    this.grdBottom.Visibility = Visibility.Hidden;
                    this.grdIconTop.Visibility = Visibility.Visible;
                }
                else
                {
                    this.grdBottom.Visibility = Visibility.Visible;
                    this.grdIconTop.Visibility = Visibility.Hidden;
                }

                // Only Right is applied; any other horizontal value keeps the alignment from the
                // XAML.
                if (hAlign == HorizontalAlignment.Right)
                {
                    Img.HorizontalAlignment = HorizontalAlignment.Right;
                }                

                Img.ToolTip = "DoubleClick to expand ...";

                // An optional gadget.png beside the executable replaces the icon; without it the
                // XAML image stays, and any error here is only traced so the window still opens.
                string GadgetIconPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gadget.png");
                if (File.Exists(GadgetIconPath))
                {
                    Img.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(GadgetIconPath, UriKind.Absolute));
                }                
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// AutoFit refits the content, SetTitle updates the title and may enter reconnection, and
        /// SolutionLoaded records the loaded state and names the solution in the tooltip; other
        /// commands are ignored.
        /// </summary>
        void ZoomContainerControl_UpdateUI(UIUpdateCommand uuc, object Value)
        {
            try
            {
                switch (uuc)
                {
                    case UIUpdateCommand.AutoFit:
                        this.Fill_Executed(this, null);
                        break;

                    case UIUpdateCommand.SetTitle:

                        string Text = Value as string;
                        if (!String.IsNullOrEmpty(Text))
                        {
                            this.Title = Text;

                            if (Text.Equals(UserMessages.MSG_CLIENT_RECONNECT))
                            {
                                // Workaround if the client comes from Other_CommunicationState and the first message
                                // is the reconnection text, the ZoomContainer's Content is the LoginControl with its Color!
                                System.Windows.Forms.Application.DoEvents();

                                ZoomContainerControl.ClearCache(true);

                                // Passing false hides content and top bar if they are visible, so
                                // only the icon shows while the client reconnects.
                                GadgetIconMouseDoubleClick(false);
                                LoadedState = SolutionLoadedState.Reconnection;
                            }
                        }
                        break;

                    case UIUpdateCommand.SolutionLoaded:

                        LoadedState = SolutionLoadedState.SolutionLoaded;
                        
                        if (Value != null)
                        {
                            // For example a Value of Plant1 gives the tooltip "Solution Plant1
                            // loaded ".
                            this.Img.ToolTip = String.Format("Solution {0} loaded ", Value.ToString());
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        void SetScrollBarVisibility(bool bEnabled)
        {
            // Auto shows scrollbars only when the content overflows, and PanningMode.Both allows
            // touch panning; disabling turns both off.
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

        async void ConnectAsync()
        {
            try
            {
                bool bOk = ZoomContainerControl.CheckConnect();
                if (bOk)
                    await ZoomContainerControl.AutoStartAsync();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Called with a null event argument from several places, so e must not be used here; the
        /// previous view is saved before the animated fit starts.
        /// </summary>
        private void Fill_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            SavePrevZoomRect();
            ZoomContainerControl.AnimatedScaleToFit();
            ZoomContainerControl.IsFitToSize = true;
        }

        void SavePrevZoomRect()
        {
            // Combines the current content offset with the viewport size so the view before
            // fitting can be described as one rectangle.
            prevZoomRect = new Rect(ZoomContainerControl.ContentOffsetX,
                                    ZoomContainerControl.ContentOffsetY,
                                    ZoomContainerControl.ContentViewportWidth,
                                    ZoomContainerControl.ContentViewportHeight);
            prevZoomScale = ZoomContainerControl.ContentScale;
            prevZoomRectSet = true;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            try
            {
                // The zoom container is closed first, then the handler is removed so the static
                // GlobalEvents no longer references this window.
                ZoomContainerControl.Close();

                GlobalEvents.AlarmIndicatorAlarm -= GlobalEvents_AlarmIndicatorAlarm;

                this.Close();

                if (TrayModeManager != null)
                    TrayModeManager.Dispose();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }            
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            try
            {
                // Connecting starts only after the first render; TryConnect blocks the UI thread
                // for two seconds before starting the worker.
                TryConnect();
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // While Alt is held WPF reports the pressed key in SystemKey rather than Key,
                // which is why Alt+X is detected this way.
                if (Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt))
                {
                    if (e.SystemKey == Key.X)
                    {
                        this.Close();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }

        /// <summary>
        /// A null argument toggles the content, but only once a solution is loaded, and refits when
        /// showing; a bool forces visible or hidden regardless of LoadedState and changes nothing
        /// if already in that state; any other type fails the cast and is traced.
        /// </summary>
        public void GadgetIconMouseDoubleClick(object bVisibility)
        {
            try
            {
                if (bVisibility != null)
                {
                    bool bVis = (bool)bVisibility;

                    if (!bVis && grdContent.Visibility == Visibility.Visible)
                    {
                        grdContent.Visibility = Visibility.Hidden;
                        grdTop.Visibility = Visibility.Hidden;
                    }
                    else if (bVis && grdContent.Visibility != Visibility.Visible)
                    {
                        grdContent.Visibility = Visibility.Visible;
                        grdTop.Visibility = Visibility.Visible;
                    }

                    return;
                }

                if (LoadedState != SolutionLoadedState.SolutionLoaded)
                    return;

                if (grdContent.Visibility != Visibility.Visible)
                {
                    grdContent.Visibility = Visibility.Visible;
                    grdTop.Visibility = Visibility.Visible;
                    this.Fill_Executed(this, null);
                }
                else
                {
                    grdContent.Visibility = Visibility.Hidden;
                    grdTop.Visibility = Visibility.Hidden;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        void GetWindowSizeAndPosition()
        {
            RegistryKey regKey = null;
            try
            {
                // Opened read-only; when the key is absent the position from the XAML stays.
                regKey = Registry.CurrentUser.OpenSubKey("Software\\Example Automation GmbH\\EisBär SCADA 3.0\\ClientSettings\\", false);
                if (regKey != null)
                {                    
                    // Missing values default to 100; a negative stored coordinate, for example a
                    // Left of -20, is also reset to 100.
                    this.Left = Convert.ToDouble(regKey.GetValue("GadgetLeft", 100));
                    this.Top = Convert.ToDouble(regKey.GetValue("GadgetTop", 100));

                    if (Top < 0)
                        Top = 100;

                    if (Left < 0)
                        Left = 100;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                    regKey.Dispose();
                    regKey = null;
                }
            }
        }

        void SetWindowSizeAndPosition()
        {
            RegistryKey regKey = null;
            try
            {
                // Opened writable and created if absent, so the first close stores the position.
                regKey = Registry.CurrentUser.OpenSubKey("Software\\Example Automation GmbH\\EisBär SCADA 3.0\\ClientSettings\\", true);

                if (regKey == null)
                    regKey = Registry.CurrentUser.CreateSubKey("Software\\Example Automation GmbH\\EisBär SCADA 3.0\\ClientSettings\\", RegistryKeyPermissionCheck.ReadWriteSubTree);

                if (regKey != null)
                {
                    regKey.SetValue("GadgetLeft", this.Left);
                    regKey.SetValue("GadgetTop", this.Top);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                if (regKey != null)
                {
                    regKey.Close();
                    regKey.Dispose();
                    regKey = null;
                }
            }
        }

        private void WndGadgetWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Runs for every close, including Alt+X and a failed connection, so the last position
            // is always written.
            SetWindowSizeAndPosition();            
        }
        
        private void WndGadgetWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {            
            // Every resize refits the content to the new size.
            this.Fill_Executed(this, null);
        }

        #endregion

        #region Loader
        public void HideLoadingAdorner()
        {
        }

        public void ShowLoadingAdorner(string Text = "")
        {
        }
        #endregion

        #region Connection stuff

        void TryConnect()
        {
            Thread.Sleep(2000);
            // Handlers are attached before RunWorkerAsync so no progress or completion event is
            // missed.
            bw = new BackgroundWorker();
            bw.WorkerSupportsCancellation = true;
            bw.WorkerReportsProgress = true;
            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
            bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Created on the UI thread, the worker raises this on the UI thread, so the tooltip can be
        /// set directly; UserState is the zero-based attempt index, so the first failure reads "0th
        /// of 40 tries".
        /// </summary>
        void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                if (e.UserState != null)
                {
                    this.Img.ToolTip = String.Format("Connect failed - {0}th of 40 tries", e.UserState.ToString());
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Tries up to 40 times with a four-second pause after each failure, about 160 seconds at
        /// most; success sets bConnectOk and returns without reporting progress.
        /// </summary>
        void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;

            bool bOk = false;
            for (int i = 0; i < 40; i++)
            {
                // Cancellation is checked before each attempt, so a cancel ends the loop within
                // one pause.
                if (worker.CancellationPending == true)
                {
                    e.Cancel = true;
                    break;
                }
                else
                {
                    bOk = ZoomContainerControl.CheckConnect();
                    if (bOk)
                    {
                        bConnectOk = true;
                        return;
                    }

                    worker.ReportProgress(i, i);
                    Thread.Sleep(4000);
                }
            }
        }

        /// <summary>
        /// Any outcome other than a successful check, whether all attempts failed, the worker was
        /// cancelled or DoWork threw, leaves bConnectOk false and closes the window.
        /// </summary>
        async void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (bConnectOk)
            {
                await ZoomContainerControl.AutoStartAsync();
            }
            else
                this.Close();
        }

        #endregion

        #region Custom Drag support
        private void ImgGadgetIcon_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Once a solution is loaded a click toggles the content; before that, pressing the
            // icon drags the window, which DragMove allows while the left button is down.
            if (this.LoadedState == SolutionLoadedState.SolutionLoaded)
            {
                GadgetIconMouseDoubleClick(null);
            }
            else
                this.DragMove();
        }

        private void Border_PreviewMouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #endregion

        #region Tray support
        void SetTrayMode()
        {
            try
            {
                // Set before creating the taskbar icon, so alarms use ShowWindow even if that
                // creation throws.
                IsTrayMode = true;
                this.TrayModeManager = new TaskbarIconCreator(this);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void ShowWindow()
        {
            // Both icon grids are hidden, so in tray mode only the top bar and content appear.
            grdBottom.Visibility = Visibility.Hidden;
            grdIconTop.Visibility = Visibility.Hidden;

            grdTop.Visibility = Visibility.Visible;
            grdContent.Visibility = Visibility.Visible;

            grdGadgetMain.Visibility = Visibility.Visible;            
        }

        public void HideWindow()
        {
            grdBottom.Visibility = Visibility.Hidden;
            grdIconTop.Visibility = Visibility.Hidden;

            grdTop.Visibility = Visibility.Hidden;
            grdContent.Visibility = Visibility.Hidden;
            
            grdGadgetMain.Visibility = Visibility.Hidden;
        }

        public void ToggleWindow()
        {
            try
            {
                // The decision rests on grdContent alone, so visible content always leads to
                // HideWindow even if other grids differ.
                if (grdContent.Visibility == Visibility.Visible)
                {
                    HideWindow();
                }
                else
                {
                    ShowWindow();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion
    }
}
