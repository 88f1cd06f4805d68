/*
 * View model for a browser component. It keeps its home site, URL, zoom factor, popup setting and
 * engine choice in the base class property store and exposes them to bindings through change
 * notifications. InitStaticProperties registers the defaults, then sets up styling and initializes
 * CEF once per process with a data folder for each run. Values arrive through TriggerValue or as
 * packets in DataReceivedFromComponentModel. Navigation commands are signalled by flipping a bool
 * and raising its notification, so a repeated command still produces a change. Load events from
 * either the WPF WebBrowser or CefSharp are passed to the model as begin and end document-load
 * commands.
 */
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows;
using System.Windows.Navigation;



using Sydefen.ComponentModel;
using Sydefen.DataModel.Interface;
using Sydefen.DataPackets;
using Sydefen.ComponentProvider.ViewModelVisible;
using Sydefen.ShortcutHandler;
using Sydefen.GroupExecution;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Component.Communication.Facade;
using Sydefen.GroupExecution.Interfaces;
using Sydefen.Definitions.BaseElements;
using Sydefen.Definitions.BaseElements.Text;
using Sydefen.Definitions.BaseElements.Values;
using Sydefen.Definitions.Webbrowser;
using CefSharp;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Paths;
using Sydefen.Utils;
using System.Windows.Forms;
using Sydefen.ComponentModel.Facade;

namespace Sydefen.ComponentProvider.ViewModelVisible.WebBrowser
{
using System;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows;
using System.Windows.Navigation;



using Sydefen.ComponentModel;
using Sydefen.DataModel.Interface;
using Sydefen.DataPackets;
using Sydefen.ComponentProvider.ViewModelVisible;
using Sydefen.ShortcutHandler;
using Sydefen.GroupExecution;
using Sydefen.Definitions;
using Sydefen.Definitions.Graphic;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Component.Communication.Facade;
using Sydefen.GroupExecution.Interfaces;
using Sydefen.Definitions.BaseElements;
using Sydefen.Definitions.BaseElements.Text;
using Sydefen.Definitions.BaseElements.Values;
using Sydefen.Definitions.Webbrowser;
using CefSharp;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Paths;
using Sydefen.Utils;
using System.Windows.Forms;
using Sydefen.ComponentModel.Facade;


    public class WebBrowserViewModel : SydefenVisibleComponentViewModel
    {
        /// <summary>
        /// Holds the style key worked out from BrowserEngine. It is recomputed whenever the engine
        /// is set or the component is loaded.
        /// </summary>
        private string _StyleName = null;
        /// <summary>
        /// For these four trigger flags the value itself has no meaning. Only the flip in
        /// DataReceivedFromComponentModel matters, because it raises the change notification.
        /// </summary>
        private bool _BackTriggered = false;
        private bool _NextTriggered = false;
        private bool _ReloadTriggered = false;
        private bool _PrintTriggered = false;
        private bool _IsLoading = false;
        private bool _Fousable;
        private bool _HitTestVisible;

        /// <summary>
        /// Assigned once in the constructor and exposed so the view can attach it to the browser.
        /// </summary>
        public ILifeSpanHandler LifeSpanHandler { get; private set; }


        public WebBrowserViewModel()
        {
            this.LifeSpanHandler = new CustomLifeSpanHandler();
        }

        /// <summary>
        /// Read from the base property store. The private setter means outside callers can change
        /// the engine only through TriggerBrowserEngine.
        /// </summary>
        public WebbrowserEngine BrowserEngine
        {
            get
            {
                return (WebbrowserEngine)GetValue("BrowserEngine");
            }
            private set
            {
                this.SetValue("BrowserEngine", value);
                this.OnPropertyChanged("BrowserEngine");
            }
        }


        public string StyleName
        {
            get { return this._StyleName; }
            set
            {
                _StyleName = value;
                this.OnPropertyChanged("StyleName");
            }
        }

        #region BrowserViewElements
        /// <summary>
        /// Stored under the key "HomeSite", but the notification uses the C# property name
        /// "_Property_HomeSite", so bindings must target that name. The same pattern applies to Url
        /// and ZoomFactor.
        /// </summary>
        public string _Property_HomeSite
        {
            get
            {
                return (string)GetValue("HomeSite");
            }
            set
            {
                this.SetValue("HomeSite", value);
                this.OnPropertyChanged("_Property_HomeSite");
            }
        }

       
        public string _Property_Url
        {
            get
            {
                return (string)GetValue("Url");
            }
            set
            {
                this.SetValue("Url", value);
                this.OnPropertyChanged("_Property_Url");
            }
        }


        /// <summary>
        /// Unlike the properties around it, the setter only stores the value and raises no change
        /// notification.
        /// </summary>
        public bool _Property_BlockPopUps
        {
            get
            {
                return (bool)GetValue("BlockPopUps");
            }
            set
            {
                this.SetValue("BlockPopUps", value);
            }
        }

       
        public int _Property_ZoomFactor
        {
            get
            {
                return (int)GetValue("ZoomFactor");
            }
            set
            {
                this.SetValue("ZoomFactor", value);
                this.OnPropertyChanged("_Property_ZoomFactor");
            }
        }

#endregion
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

#region BrowserViewElements
            this.AddProperty("HomeSite", typeof(string), (ushort)StaticPropertiesState.NO_SHOW, "about:blank");
            // Url takes the HomeSite value read at this moment as its default, so HomeSite has to
            // be registered first.
            this.AddProperty("Url", typeof(string), (ushort)StaticPropertiesState.NO_SHOW, _Property_HomeSite);
            this.AddProperty("ZoomFactor", typeof(int), (ushort)StaticPropertiesState.NO_SHOW, 100);
            this.AddProperty("BrowserEngine", typeof(WebbrowserEngine), (ushort)StaticPropertiesState.NO_SHOW, WebbrowserEngine.CrossWindowsPlatform);


#endregion

            // Runs after registration because Initialize reads BrowserEngine from the property
            // store.
            this.Initialize();
        }

        private void Initialize()
        {
            this.TextFormat.FontAlignment = TextAlignment.Center;
            this.SetValue("CornerRadius", 10);
            this.SetValue("BorderThicknessSurrogateValue", 3);
            this.SetValue("BorderBrush", SydefenBrushes.Black);

            StyleName = WebbrowserEngineStyles.GetStyleKey(BrowserEngine);

            InitBrowserEngine();
        }


        private void InitBrowserEngine()
        {

            try
            {
                // The returned number is incremented and used as the last folder segment, so a
                // result of 2 gives a folder ending in "3".
                int i = ProcessHelper.AlreadyRunning(System.Windows.Forms.Application.ExecutablePath);

                string sDataFolder = String.Empty;
                string sID;
                // A client uses ClientProjectDataPath, then the solution ID in lower case, then
                // the number. Otherwise the folder is the solution path, then "Temp", then the
                // number.
                if (AppFunctions.IsClient())
                {
                    sID = ComponentModelFacade.Singleton.GetSolutionID().ID.ToString().ToLower();
                    sDataFolder = System.IO.Path.Combine(PathDef.ClientProjectDataPath, sID, ++i + "");
                }
                else
                {
                    string solutionPath = ComponentModelFacade.Singleton.SolutionPath;
                    sDataFolder = System.IO.Path.Combine(solutionPath, "Temp", ++i + "");

                }



                // CEF can be initialized only once per process, so later instances skip this block
                // and the data folder they computed goes unused.
                if (!Cef.IsInitialized)
                {
                    CefSharp.Wpf.CefSettings webcinit = new CefSharp.Wpf.CefSettings
                    {
                        CachePath = System.IO.Path.Combine(sDataFolder, "CefSharp\\Cache"),

                        ChromeRuntime = true
                    };

                    webcinit.LogFile = System.IO.Path.Combine(sDataFolder, "CefDebug.Log");
                    // A log file path is set, but logging is switched off, so normally nothing is
                    // written to it.
                    webcinit.LogSeverity = LogSeverity.Disable;


                    // Perform dependency check to make sure all relevant resources are in our output directory.
                    Cef.Initialize(webcinit, true, null);

                }
            }
            catch (Exception ex)
            {
                // Any failure, including one from the path or solution lookups, is only traced.
                // The view model is still built, but CEF is left uninitialized.
                SimpleTrace.DebugError(ex.ToString());
            }

        }

      


        public override void AfterLoad()
        {
            base.AfterLoad();
            // The engine value loaded from storage may differ from the default used at
            // initialization, so the style key is worked out again.
            StyleName = WebbrowserEngineStyles.GetStyleKey(BrowserEngine);
        }


        public override void TurnOn()
        {
            base.TurnOn();
           
        }

        public override void AfterAllComponentsAreTurnedOn()
        {
            base.AfterAllComponentsAreTurnedOn();
          
            // Once every component is on, the current URL is sent to the model with a Refresh
            // command.
            SendCommandToComponent(WebbrowserToComponentCommands.Refresh, _Property_Url);
        }

        #region MenueElemente

        public bool BackTriggered
        {
            get { return this._BackTriggered; }
            set
            {
                _BackTriggered = value;
                this.OnPropertyChanged("BackTriggered");
            }
        }

        public bool NextTriggered
        {
            get { return this._NextTriggered; }
            set
            {
                _NextTriggered = value;
                this.OnPropertyChanged("NextTriggered");
            }
        }

        public bool ReloadTriggered
        {
            get { return this._ReloadTriggered; }
            set
            {
                _ReloadTriggered = value;
                this.OnPropertyChanged("ReloadTriggered");
            }
        }

        public bool PrintTriggered
        {
            get { return this._PrintTriggered; }
            set
            {
                _PrintTriggered = value;
                this.OnPropertyChanged("PrintTriggered");
            }
        }


        public bool IsLoading
        {
            get { return this._IsLoading; }
            set
            {
                _IsLoading = value;
                this.OnPropertyChanged("IsLoading");
            }
        }

        public bool Fousable
        {
            get { return this._Fousable; }
            set
            {
                _Fousable = value;
                this.OnPropertyChanged("Fousable");
            }
        }

        public bool HitTestVisible
        {
            get { return this._HitTestVisible; }
            set
            {
                _HitTestVisible = value;
                this.OnPropertyChanged("HitTestVisible");
            }
        }


        #endregion

        #region IE_EVents
        public void webBrowser_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            try
            {
                // The WPF event exposes a Uri, and the model receives its original string, or null
                // when the Uri is missing.
                object o = e.Uri != null ? e.Uri.OriginalString : null;
                SendCommandToComponent(WebbrowserToComponentCommands.BeginDocumentLoad, o);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        public void webBrowser_LoadCompleted(object sender, NavigationEventArgs e)
        {
            try
            {
                object o = e.Uri != null ? e.Uri.OriginalString : null;
                SendCommandToComponent(WebbrowserToComponentCommands.EndDocumentLoad, o);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        #endregion

        #region CEFWebBrowsing
        public void WebControl_LoadingFrame(object sender, FrameLoadStartEventArgs e)
        {

            try
            {
                // CefSharp raises this event for each frame, so one page with subframes can send
                // several begin/end pairs. The conditional yields e.Url in both branches.
                object o = e.Url != null ? e.Url : null;
                SendCommandToComponent(WebbrowserToComponentCommands.BeginDocumentLoad, o);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }


        public void WebControl_LoadingFrameComplete(object sender, FrameLoadEndEventArgs e)
        {
            try
            {
                object o = e.Url != null ? e.Url : null;
                SendCommandToComponent(WebbrowserToComponentCommands.EndDocumentLoad, o);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The base class gets the first chance. Browser-specific names are handled only when
            // it reports the value as not executed.
            bool isValExecuted = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);

            if (!isValExecuted)
            {
                switch (sInternalPropertyName)
                {
                    case "HomeSite":
                        _Property_HomeSite = (string)Value;
                        isValExecuted = true;
                        break;


                    case "Url":
                        isValExecuted = this.TriggerSourceUrl(Value, ref ErrorMessage);
                        break;

                    case "BlockPopUps":
                        isValExecuted = this.TriggerBlockPopUps(Value, ref ErrorMessage);
                        break;

                    case "ZoomFactor":
                        isValExecuted = this.TriggerZoomFactor(Value, ref ErrorMessage);
                        break;

                    case "BrowserEngine":
                        isValExecuted = this.TriggerBrowserEngine(Value, ref ErrorMessage);
                        break;


                    default:
                        // An unknown name returns false with this message.
                        ErrorMessage = "Webbrowser - Property not found";
                        break;
                }
            }
            return isValExecuted;
        }

        private bool TriggerBrowserEngine(object value, ref string ErrorMessage)
        {
            bool isValExecuted = false;

            try
            {
                // A value of any other type leaves the engine and style unchanged and still
                // returns true.
                if (value is WebbrowserEngine)
                {
                    BrowserEngine = (WebbrowserEngine)value;
                    StyleName = WebbrowserEngineStyles.GetStyleKey(BrowserEngine);
                }

                isValExecuted = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return isValExecuted;
        }

        private bool TriggerZoomFactor(object value, ref string ErrorMessage)
        {
            bool isValExecuted = false;

            try
            {
                // Convert.ToInt32 accepts strings and numbers, and it rounds halves to even, so
                // "150" gives 150 and 12.5 gives 12. A conversion failure is only traced, leaves
                // ErrorMessage unchanged and returns false.
                _Property_ZoomFactor = Convert.ToInt32(value);

                isValExecuted = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }

            return isValExecuted;
        }

        private bool TriggerBlockPopUps(object value, ref string ErrorMessage)
        {
            bool valExe = false;

            // Values that SydefenValueChecker does not see as boolean return false without setting
            // ErrorMessage.
            if (SydefenValueChecker.IsBoolean(value))
            {
                try
                {
                    _Property_BlockPopUps = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                    valExe = true;
                }
                catch (Exception ex)
                {
                    ErrorMessage = ex.Message;
                }
            }


            return valExe;
        }

        public bool TriggerSourceUrl(object Value, ref string ErrorMessage)
        {
            bool isValExecuted = false;
            try
            {

                this.ChangeUrl(Convert.ToString(Value));
                isValExecuted = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }

            return isValExecuted;
        }


        private void ChangeUrl(string URL)
        {
            try
            {

                System.Text.RegularExpressions.Regex rx = new Regex(@"^[a-zA-Z][a-zA-Z0-9+.\-]*://|^[a-zA-Z]:\\|^\\|^about:|^data:|^mailto:", RegexOptions.IgnoreCase);
                if (!rx.IsMatch(URL))
                {
                    URL = ("http://" + URL);
                    _Property_Url = URL;
                }
                else
                {
                    _Property_Url = URL;
                }

            }
            catch (Exception e)
            {
                // A null URL makes IsMatch throw, and the exception ends here, so the stored URL
                // keeps its old value.
                SimpleTrace.DebugError(e.ToString());
            }
        }


        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            base.DataReceivedFromComponentModel(value);

            try
            {
                // Only WebBrowserTCDP packets are handled, and actions not listed below are
                // ignored.
                if (value != null && value is WebBrowserTCDP)
                {
                    WebBrowserTCDP packet = (WebBrowserTCDP)value;
                    switch (packet.ActionRequest)
                    {
                        case WebbrowserToViewCommands.NavigateUrl:
                            this.ChangeUrl(packet.URL);
                            break;

                        case WebbrowserToViewCommands.GoToItemIndex:
                            // Navigates to the home site, whatever index the packet carries.
                            this.ChangeUrl(_Property_HomeSite);
                            break;

                        case WebbrowserToViewCommands.BlockPopUps:
                            _Property_BlockPopUps = true;
                            break;

                        case WebbrowserToViewCommands.AllowPopUps:
                            _Property_BlockPopUps = false;
                            break;

                        case WebbrowserToViewCommands.Back:
                            // Flipping the flag instead of setting it to true makes each command
                            // raise a notification, even two Back commands in a row.
                            BackTriggered = !BackTriggered;
                            break;

                        case WebbrowserToViewCommands.Next:
                            NextTriggered = !NextTriggered;
                            break;

                        case WebbrowserToViewCommands.Print:
                            PrintTriggered = !PrintTriggered;
                            break;

                        case WebbrowserToViewCommands.Reload:
                            ReloadTriggered = !ReloadTriggered;
                            break;

                        case WebbrowserToViewCommands.SetZoom:
                            // The zoom value goes through the same rounding conversion as
                            // TriggerZoomFactor. A failure is caught by the outer handler.
                            _Property_ZoomFactor = Convert.ToInt32(packet.ZoomFactor);
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        private void SendCommandToComponent(WebbrowserToComponentCommands cmd, object parameter)
        {
            // The packet carries this component's ID so the model can route the command. A failed
            // send is only traced.
            WebBrowserCommandPacket commandPacket = new WebBrowserCommandPacket()
            {
                ID = base.ID,
                Action = cmd,
                Parameter = parameter
            };

            try
            {
                LayerCommunicationFacade.Singleton.SendCommandToModel(commandPacket);
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError("WebBrowser: " + e.ToString());
            }
        }

        public override void Dispose()
        {
            base.Dispose();
        }
    }
}
