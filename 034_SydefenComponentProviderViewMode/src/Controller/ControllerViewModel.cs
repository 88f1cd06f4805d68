/*
 * Drives a controller component (slider, knob or similar style) between its view and the component
 * model. Its settings live in the base class property store: InitStaticProperties registers them
 * with defaults, and at runtime TriggerValue routes each incoming property value to a matching
 * Trigger method that converts and stores it. Values from the model arrive through
 * DataReceivedFromComponentModel and update CValue, ValueDefined, IsEnabled and visibility. While
 * the mouse is held, a repeating timer sends CValue every CInterval milliseconds, and releasing
 * the mouse stops it and sends once more. TurnOn attaches the timer handler and Dispose detaches
 * and frees it.
 */
using DevExpress.Mvvm;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.Controller;
using Sydefen.Definitions.Graphic;
using Sydefen.DataPackets;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sydefen.ComponentProvider.ViewModelVisible.Controller
{
    /// <summary>
    /// Model für Anzeige eines Reglers.
    /// </summary>
    public class ControllerViewModel : SydefenVisibleComponentViewModel
    {
        #region Member

        /// <summary>
        /// Gates SendActualValue. It is set from CDisplayOnly during InitStaticProperties and later
        /// from the LockUsage field of incoming packets.
        /// </summary>
        private bool _IsEnabled = true;
        private ControllerUiStyle _UiStyle;
        private string _StyleName;
        private bool _ValueDefined;
        private Brush _Background;
        /// <summary>
        /// A System.Timers.Timer raises Elapsed on a thread-pool thread unless a synchronizing
        /// object is set, so the tick handler, the ValueDefined change and the send run off the UI
        /// thread.
        /// </summary>
        private System.Timers.Timer _SendTimer = new System.Timers.Timer();
        /// <summary>
        /// The increment/decrement buttons start hidden and become visible only when CEnableToggle
        /// is applied as true.
        /// </summary>
        private Visibility _IncrementDecrementVisible = Visibility.Hidden;
        private double _IncrementDecrementSpeed = 1;

        private System.Drawing.Color? _DefaultStyleColor;
        private System.Drawing.Color? _DefaultStyleColor2;

        #endregion

        #region Public Methods
        public ControllerUiStyle UiStyle
        {
            get { return (ControllerUiStyle)GetValue("UiStyle"); }
            // UiStyle is read from and written to the property store. The setter notifies on every
            // set but does not update StyleName; the trigger path and AfterLoad do that.
            set { SetValue("UiStyle", value); OnPropertyChanged(nameof(UiStyle)); }
        }

        public string StyleName
        {
            get { return _StyleName; }
            set { _StyleName = value; OnPropertyChanged(nameof(StyleName)); }
        }

        /// <summary>
        /// When true, incoming packets without a state input are ignored, and sending a value does
        /// not mark ValueDefined.
        /// </summary>
        public bool ShowOnlyOnState
        {
            get { return (bool)GetValue("ShowOnlyOnState"); }
            set { SetValue("ShowOnlyOnState", value); OnPropertyChanged(nameof(ShowOnlyOnState)); }
        }

        #endregion

        #region SydefenVisibleComponentViewModel
        /// <summary>
        /// Initialisieren der statischen Eigenschaften eines Reglers
        /// Die werden vom Designer eines Mandanten zu Verfügung gestellt werden und sind dann im standard Fenster "Eigenschaften"
        /// zu sehen
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // CMax defaults to 255 and CMin to 0. CInterval defaults to 2000, used as the timer
            // period in milliseconds.
            AddProperty("CMax", typeof(double), 0, 255.0);
            AddProperty("CMin", typeof(double), 0, 0.0);
            AddProperty("CInterval", typeof(int), 0, 2000);
            // CValue starts at double.MinValue, which this class treats as "no value". The CValue
            // setter ignores it and WindowsSliderViewport returns a fixed rectangle for it.
            AddProperty("CValue", typeof(double), 64, double.MinValue);
            AddProperty("CDisplayOnly", typeof(bool), 0, false);
            AddProperty("CSensitivity", typeof(int), 0, 1);
            AddProperty("UiStyle", typeof(ControllerUiStyle), 0, ControllerUiStyle.Default);
            AddProperty("CEnableToggle", typeof(bool), 0, false);
            AddProperty("CIndicatorColor", typeof(GraphicInfo), 0, SydefenBrushes.Yellow);
            AddProperty("ShowOnlyOnState", typeof(bool), 0, false);

            SetRightsActivationFlags();
            ValueDefined = false;
            // CDisplayOnly has just been registered with default false, so a freshly initialised
            // controller is enabled.
            IsEnabled = !CDisplayOnly;
        }

        /// <summary>
        /// Nach dem Laden: Rechte, Sperranzeige, Style und Toggle-Tasten setzen
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            SetRightsActivationFlags();
            // Reapplies the lock indicator and style from the loaded property values.
            // TriggerCEnableToggle is called so the increment/decrement buttons match the stored
            // CEnableToggle.
            IsLockedBySp = CDisplayOnly ? Visibility.Visible : Visibility.Collapsed;
            StyleName = ControllerStyles.GetStyleKey(UiStyle);
            string ErrorMessage = string.Empty;
            TriggerCEnableToggle((bool)GetValue("CEnableToggle"), ref ErrorMessage);
            if (ErrorMessage != string.Empty)
            {
                SimpleTrace.Error(ErrorMessage);
            }
        }

        public override void TurnOn()
        {
            // The style and timer subscription are set up only when the component is turned on,
            // not at construction.
            InitController();
        }

        private void SetRightsActivationFlags()
        {
            Rights.ActivationFlags = 3;
        }

        /// <summary>
        /// Style setzen und Timer-Ereignis anmelden (nicht im Designmodus)
        /// </summary>
        private void InitController()
        {
            try
            {
                // The style key is set before the design-mode check, so the designer still shows
                // the right style even though no timer handler is attached there.
                StyleName = ControllerStyles.GetStyleKey(UiStyle);
                if (DesignerProperties.GetIsInDesignMode(new DependencyObject()))
                {
                    return;
                }
                // Removing the handler before adding it keeps exactly one subscription, even if
                // TurnOn runs several times.
                _SendTimer.Elapsed -= _SendTimer_Elapsed;
                _SendTimer.Elapsed += _SendTimer_Elapsed;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Hier laufen die Trigger im Laufbetrieb ab
        /// Eine Trigger Methode muss es zu jeder statischen Eigenschaft geben
        /// Üblich: Holen des Wertes der Eigenschaft und speichern als öffentliche Property.
        /// Später in Verwendung im User Interface View via Databinding
        /// </summary>
        /// <param name="sInternalPropertyName">Name der statischen Eigenschaft</param>
        /// <param name="Value">enthalten der Wert der Eigenschaft</param>
        /// <param name="ErrorMessage">Falls Holen des Eigenschaftwertes nicht geklappt hat, kann hier Meldung hinterlegt werden.
        /// </param>
        /// <returns></returns>
        public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
        {
            // The base class gets the first chance. Only when it returns false does the
            // controller-specific switch run, and a name not listed here leaves bOk false.
            bool bOk = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
            if (bOk == false)
            {
                switch (sInternalPropertyName)
                {
                    case "UiStyle":
                        {
                            bOk = TriggerUiStyleValue(Value, ref ErrorMessage);
                            break;
                        }
                    case "CMax":
                        {
                            bOk = TriggerCMax(Value, ref ErrorMessage);
                            break;
                        }
                    case "CMin":
                        {
                            bOk = TriggerCMin(Value, ref ErrorMessage);
                            break;
                        }
                    case "CInterval":
                        {
                            bOk = TriggerCInterval(Value, ref ErrorMessage);
                            break;
                        }
                    case "CValue":
                        {
                            bOk = TriggerCValue(Value, ref ErrorMessage);
                            break;
                        }
                    case "CDisplayOnly":
                        {
                            bOk = TriggerCDisplayOnly(Value, ref ErrorMessage);
                            break;
                        }
                    case "CSensitivity":
                        {
                            bOk = TriggerCSensitivity(Value, ref ErrorMessage);
                            break;
                        }
                    case "CIndicatorColor":
                        {
                            bOk = TriggerCIndicatorColor(Value, ref ErrorMessage);
                            break;
                        }
                    case "CEnableToggle":
                        {
                            bOk = TriggerCEnableToggle(Value, ref ErrorMessage);
                            break;
                        }
                    case "ShowOnlyOnState":
                        {
                            bOk = TriggerShowOnlyOnState(Value, ref ErrorMessage);
                            break;
                        }
                    default:
                        break;
                }
            }
            return bOk;
        }

        private bool TriggerShowOnlyOnState(object value, ref string ErrorMessage)
        {
            bool bOk = true;
            try
            {
                // A non-bool value leaves ShowOnlyOnState unchanged and still returns true; false
                // is returned only if an exception occurs.
                bool? ShowOnlyOnState = value as bool?;
                if (ShowOnlyOnState != null)
                {
                    this.ShowOnlyOnState = ShowOnlyOnState.Value;
                }
            }
            catch (Exception ex)
            {
                bOk = false;
                ErrorMessage = ex.ToString();
            }
            return bOk;
        }

        private bool TriggerCEnableToggle(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                // A non-bool value is skipped but still reported as success. When the value is
                // false, the buttons become Hidden, so they keep their layout space. An exception
                // is only logged, and ErrorMessage is left as it was.
                bool? enableToggle = Value as bool?;
                if (enableToggle != null)
                {
                    this.CEnableToggle = enableToggle.Value;
                    this.IncrementDecrementVisible = enableToggle.Value ? Visibility.Visible : Visibility.Hidden;
                }
                bOk = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bOk;
        }

        private bool TriggerCIndicatorColor(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                // A direct cast: a value of another type throws, which is logged, and false is
                // returned without setting ErrorMessage.
                this.CIndicatorColor = (GraphicInfo)Value;

                bOk = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bOk;
        }
        /// <summary>
        /// Holen der UI-Style Eigenschaft des Reglers durch den Trigger UiStyle
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        private bool TriggerUiStyleValue(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                // The raw value is stored first, then a style key is chosen. Five styles have
                // fixed keys here (DefaultStyleColor2 maps to "DefaultStyle"), and every other
                // style is looked up through ControllerStyles.GetStyleKey.
                SetValue("UiStyle", Value);
                if ((ControllerUiStyle)Value == ControllerUiStyle.DefaultStyleColor2)
                {
                    StyleName = "DefaultStyle";
                }
                else if ((ControllerUiStyle)Value == ControllerUiStyle.VolumeStyle)
                {
                    StyleName = "VolumeDisplayStyle";
                }
                else if ((ControllerUiStyle)Value == ControllerUiStyle.Thermometer2Style)
                {
                    StyleName = "Thermometer2Style";
                }
                else if ((ControllerUiStyle)Value == ControllerUiStyle.LightBulbStyle)
                {
                    StyleName = "LightBulbStyle";
                }
                else if ((ControllerUiStyle)Value == ControllerUiStyle.BubKnobStyle)
                {
                    StyleName = "BubKnobStyle";
                }
                else
                {
                    StyleName = ControllerStyles.GetStyleKey((ControllerUiStyle)Value);
                }
                bOk = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

            return bOk;
        }
        /// <summary>
        /// Holen der Maximalwert-Eigenschaft des Reglers durch den Trigger CMax
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool TriggerCMax(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                this.CMax = Convert.ToDouble(Value);

                bOk = true;
            }
            catch (System.FormatException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            catch (System.InvalidCastException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bOk;
        }
        /// <summary>
        /// Maximalwert in den Regler setzen. Benachrichtigungen auslösen, damit Änderung an der View (Fenster) übermittelt wird
        /// </summary>
        public double CMax
        {
            get { return (double)GetValue("CMax"); }
            set
            {
                // The equality check skips notification when nothing changed. IsMaxSmallerThanMin
                // is notified too, because it is computed from CMax and CMin.
                if (CMax != value)
                {
                    SetValue("CMax", value);
                    OnPropertyChanged("CMax");
                    OnPropertyChanged("IsMaxSmallerThanMin");
                }
            }
        }

        /// <summary>
        /// Holen der Minimalwert-Eigenschaft des Reglers durch den Trigger CMin
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool TriggerCMin(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                // Same conversion and error handling as TriggerCMax.
                CMin = Convert.ToDouble(Value);

                bOk = true;
            }
            catch (System.FormatException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            catch (System.InvalidCastException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bOk;
        }
        /// <summary>
        /// Minimalwert in den Regler setzen. Benachrichtigungen auslösen, damit Änderung an der View (Fenster) übermittelt wird
        /// </summary>
        public double CMin
        {
            get { return (double)GetValue("CMin"); }
            set
            {
                if (CMin != value)
                {
                    SetValue("CMin", value);
                    OnPropertyChanged("CMin");
                    OnPropertyChanged("IsMaxSmallerThanMin");
                }
            }
        }
        /// <summary>
        /// Flag um zu signalisieren das MaxSmallerThanMin ist
        /// </summary>
        public bool IsMaxSmallerThanMin
        {
            get
            {
                // Only a strictly greater CMin counts, so CMin equal to CMax yields false.
                return CMin > CMax;
            }
        }

        /// <summary>
        /// Indikatorfarbe
        /// </summary>
        public GraphicInfo CIndicatorColor
        {
            get { return (GraphicInfo)GetValue("CIndicatorColor"); }
            set
            {
                if (CIndicatorColor != value)
                {
                    SetValue("CIndicatorColor", value);
                    OnPropertyChanged("CIndicatorColor");
                }
            }
        }

        /// <summary>
        /// Holt die Intervall-Eigenschaft des Reglers durch den Trigger CInterval
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool TriggerCInterval(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                // Convert.ToInt32 rounds non-integers to the nearest even number at a midpoint, so
                // 2.5 becomes 2 and 3.5 becomes 4. The result is copied into the timer interval on
                // the next MouseDown.
                this.CInterval = Convert.ToInt32(Value);

                bOk = true;
            }
            catch (System.FormatException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            catch (System.InvalidCastException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bOk;
        }
        /// <summary>
        /// Generische Eigenschaft CInterval muss in dieser Klasse ausgestaltet sein
        /// </summary>
        public int CInterval
        {
            get { return (int)GetValue("CInterval"); }
            set
            {
                if (CInterval != value)
                {
                    SetValue("CInterval", value);
                    OnPropertyChanged("CInterval");
                }
            }
        }

        /// <summary>
        /// Holt die Wert-Eigenschaft des Reglers durch den Trigger CValue
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool TriggerCValue(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                // A string that does not parse leaves CValue unchanged and puts the exception text
                // in ErrorMessage.
                this.CValue = Convert.ToDouble(Value);

                bOk = true;
            }
            catch (System.FormatException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            catch (System.InvalidCastException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bOk;
        }
        /// <summary>
        ///  Wert des Reglers. Neuer Wert kommt via globalem Datenbereich (DataIn) ins Fenster
        /// </summary>
        public double CValue
        {
            get { return (double)GetValue("CValue"); }
            set
            {
                // Assigning the double.MinValue sentinel is ignored and keeps the previous value.
                // Any other value, even an equal one, is stored and notified.
                // WindowsSliderViewport is notified as well because it is computed from CValue.
                if (value != double.MinValue)
                {
                    SetValue("CValue", value);
                    OnPropertyChanged("CValue");
                    OnPropertyChanged("WindowsSliderViewport");
                }
            }
        }

        /// <summary>
        ///  Flag der aussagt, dass ein gueltiger Wert vorliegt
        /// </summary>
        public bool ValueDefined
        {
            get { return _ValueDefined; }
            set
            {
                // Notifies only on an actual change of the valid-value flag.
                if (_ValueDefined != value)
                {
                    _ValueDefined = value;
                    OnPropertyChanged("ValueDefined");
                }
            }
        }

        /// <summary>
        /// Holt die DisplayOnly-Eigenschaft des Reglers durch den Trigger CDisplayOnly
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool TriggerCDisplayOnly(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                // Updates only the lock indicator. IsEnabled is not changed here, so sending is
                // still blocked by the CDisplayOnly checks in MouseDown and MouseUp.
                CDisplayOnly = Convert.ToBoolean(Value);
                IsLockedBySp = CDisplayOnly ? Visibility.Visible : Visibility.Collapsed;
                bOk = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            return bOk;
        }
        /// <summary>
        /// Anzeige Modus gesetzt. Regler kann nur dargestellt aber nicht bedient werden
        /// </summary>
        public bool CDisplayOnly
        {
            get { return (bool)GetValue("CDisplayOnly"); }
            // Stores and notifies on every set, with no equality check.
            set { SetValue("CDisplayOnly", value); OnPropertyChanged("CDisplayOnly"); }
        }

        public bool CEnableToggle
        {
            get { return (bool)GetValue("CEnableToggle"); }
            set { SetValue("CEnableToggle", value); OnPropertyChanged("CEnableToggle"); }
        }

        /// <summary>
        /// Regler kann bedient werden
        /// </summary>
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            // Notifies on every set. SendActualValue reads this flag to decide whether anything is
            // sent.
            set { _IsEnabled = value; OnPropertyChanged("IsEnabled"); }
        }

        /// <summary>
        /// Holt die Intervall-Sensitivity des Reglers durch den Trigger CSensitivity
        /// </summary>
        /// <param name="Value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool TriggerCSensitivity(object Value, ref string ErrorMessage)
        {
            bool bOk = false;
            try
            {
                // Same conversion rules as CInterval: doubles are rounded to the nearest even
                // number at a midpoint, and a null becomes 0.
                this.CSensitivity = Convert.ToInt32(Value);

                bOk = true;
            }
            catch (System.FormatException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            catch (System.InvalidCastException ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bOk;
        }

        /// <summary>
        /// Generische Eigenschaft CSensitivity muss in dieser Klasse ausgestaltet sein
        /// </summary>
        public int CSensitivity
        {
            get { return (int)GetValue("CSensitivity"); }
            set { SetValue("CSensitivity", value); OnPropertyChanged("CSensitivity"); }
        }

        /// <summary>
        /// Timer der verwendet wird um, wenn die Maus weiterhin gedrueckt ist, einzustellen, wann die Werte wieder gesendet
        /// werden sollen
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void _SendTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // Each tick marks the value as defined unless the controller shows only state
                // input values, then sends the current CValue.
                if (!this.ShowOnlyOnState)
                {
                    ValueDefined = true;
                }
                SendActualValue();
            }
            catch (ThreadAbortException)
            {
                // A thread abort during a tick is cancelled with Thread.ResetAbort; every other
                // exception is only logged, so the timer keeps ticking.
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Regler erhaelt kein Wert mehr, Timer wird gestoppt
        /// </summary>
        public void StopSendTimer()
        {
            try
            {
                // Stops the timer without detaching the handler, so a later MouseDown can start it
                // again.
                _SendTimer.Stop();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Maus losgelassen, Timer gestoppt, aktueller Wert wird gesendet
        /// </summary>
        public void MouseUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid grid = sender as Grid;
                if (grid != null)
                {
                    // The timer is stopped before the final send, so no further ticks start after
                    // the release. The final value goes out only when the controller is not
                    // display-only.
                    _SendTimer.Stop();
                    if (!CDisplayOnly)
                    {
                        if (!this.ShowOnlyOnState)
                        {
                            ValueDefined = true;
                        }
                        SendActualValue();
                    }

                }

            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
        /// <summary>
        /// Maus im Regler gedrückt. Der Timer wird konfiguriert und
        /// Interval und Flag, ab wann etwas geschickt werden soll.
        /// </summary>
        public void MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                Grid grid = sender as Grid;
                // Only a press on a Grid in an operable controller starts sending.
                if (grid != null && !CDisplayOnly)
                {
                    // Restarting on every press picks up the current CInterval. With AutoReset
                    // true the timer repeats, and the first send happens one full interval after
                    // the press; with the default 2000 that is 2 seconds. A non-positive interval
                    // makes the Interval setter throw, and the exception is caught and logged
                    // below.
                    _SendTimer.Stop();
                    _SendTimer.Interval = CInterval;
                    _SendTimer.AutoReset = true;
                    _SendTimer.Start();
                }
            }
            catch(Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        public void slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
        }

        /// <summary>
        /// Packen des Wertes in ein Datenpaket, der an das Model gesendet werden soll
        /// </summary>
        /// <param name="Data"></param>
        private void SendDataToModel(double Data)
        {
            try
            {
                // The packet carries this component's ID and the value. StateInputReceived is
                // false, which marks it as a normal value rather than a state input.
                ControllerTCDP Value = new ControllerTCDP(ID);
                Value.Value = Data;
                Value.StateInputReceived = false;
                // The logged value is rounded to two decimals, so 12.3456 is logged as "12.35",
                // formatted with the current culture.
                LogUserAction("ValueChanged", Math.Round(Data, 2).ToString());
                //Daten senden:
                LayerCommunicationFacade.Singleton.SendDataToModel(Value);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }

        }
        /// <summary>
        ///  Ausloesen des Senden an das Model (Benachrichtigung) bei Maus-nichtmehr-gedrueckt-Situation
        /// </summary>
        public void SendActualValue()
        {
            // IsEnabled is the only check here; CDisplayOnly is checked by the mouse handlers
            // before they call this.
            if (IsEnabled)
            {
                SendDataToModel(CValue);
            }
        }
        /// <summary>
        /// View des Reglers wird geschlossen, Timer gestoppt
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            // The handler is detached and the timer stopped and disposed. The field is set to
            // null, so Dispose must come after the last MouseDown, MouseUp or StopSendTimer. Those
            // methods would otherwise hit the null timer and only log the exception.
            _SendTimer.Elapsed -= _SendTimer_Elapsed;
            _SendTimer.Stop();
            _SendTimer.Dispose();
            _SendTimer = null;
        }

        #endregion
        /// <summary>
        /// Hier kommen die generischen Daten aus dem Komponentenmodell in die View
        /// Method wird im Runtime automatisch ausgelöst
        /// </summary>
        /// <param name="value"></param>
        public override void DataReceivedFromComponentModel(SydefenDataPacket value)
        {
            // The base class processes the packet first; this class then applies the
            // controller-specific fields.
            base.DataReceivedFromComponentModel(value);
            ValueReceivedFromComponentModel(value);
        }
        /// <summary>
        /// Wert des Komponentenmodels in View verarbeiten und im Fenster aktualisieren
        /// </summary>
        /// <param name="value"></param>
        private void ValueReceivedFromComponentModel(SydefenDataPacket value)
        {
            try
            {
                // Packets of any other type are ignored.
                if (value != null && value is ControllerTCDP)
                {

                    ControllerTCDP appValue = value as ControllerTCDP;
                    // Visibility is applied before any other check, so it is updated even when
                    // ShowOnlyOnState causes an early return below.
                    SetVisibility(appValue.Visible);

                    if (appValue.LockUsage != null)
                    {
                        // A null LockUsage leaves IsEnabled as it was; a set lock disables
                        // sending.
                        IsEnabled = !appValue.LockUsage.Value;
                    }

                    // A received state input takes priority over the plain value. A missing state
                    // input value resets CValue to 0 and marks it undefined.
                    if (appValue.StateInputReceived != null && appValue.StateInputReceived.Value == true)
                    {
                        if (appValue.StateInputValue != null)
                        {
                            this.CValue = (double)appValue.StateInputValue;
                            this.ValueDefined = true;
                        }
                        else
                        {
                            this.CValue = 0;
                            this.ValueDefined = false;
                        }
                    }
                    else
                    {
                        // With ShowOnlyOnState, plain values are ignored, so only state inputs
                        // ever change the display.
                        if (ShowOnlyOnState == true)
                        {
                            return;
                        }
                        if (appValue.Value != null)
                        {
                            this.CValue = (double)appValue.Value;
                            this.ValueDefined = true;
                        }
                        else
                        {
                            this.CValue = 0;
                            this.ValueDefined = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        #region INotifyPropertyChanged Members - Never remove
        /// <summary>
        /// Background brush
        /// </summary>
        public Brush Background
        {
            get { return _Background; }
            set
            {
                _Background = value;
                OnPropertyChanged("Background");

            }
        }



        /// <summary>
        /// Visibility of the increment decrement buttons
        /// </summary>

        public Visibility IncrementDecrementVisible
        {
            get { return _IncrementDecrementVisible; }
            set 
            { 
                // The boolean form is notified as well because it is computed from this field.
                _IncrementDecrementVisible = value; 
                OnPropertyChanged(nameof(IncrementDecrementVisible));
                OnPropertyChanged(nameof(IncrementDecrementVisibleBoolean));
            }
        }

        public double IncrementDecrementSpeed
        {
            get { return _IncrementDecrementSpeed; }
            set
            {
                _IncrementDecrementSpeed = value;
                OnPropertyChanged(nameof(IncrementDecrementSpeed));
            }
        }
        public bool IncrementDecrementVisibleBoolean
        {
            get
            {
                // True only for Visible; Hidden and Collapsed both give false.
                return _IncrementDecrementVisible == Visibility.Visible;
            }
        }
        /// <summary>
        /// Windows 10 slider
        /// </summary>
        public Rect WindowsSliderViewport
        {
            get
            {
                // With no defined value yet, a fixed 10 by 10 rectangle is returned.
                if (CValue == double.MinValue)
                    return new Rect(0, 0, 10, 10);

                // Percent is the share of the range above the value. For example, with CMin 0 and
                // CMax 255, CValue 255 gives 0, CValue 25.5 gives 0.9, and CValue 0 gives 1. When
                // CMax equals CMin the floating-point division yields infinity or NaN rather than
                // throwing.
                double Percent = 1 - (CValue - CMin) / (CMax - CMin);

                //80% are within the normal range
                if (Percent < 0.8)
                    return new Rect(0, 0, 10, 11);

                //20% are extended into the over-range
                return new Rect(0, 0, 10, 11 - 1 * (Percent - 0.8) / (0.2));

            }
        }

        /// <summary>
        /// A nullable colour; each set, including null, raises a change notification.
        /// </summary>
        public System.Drawing.Color?  DefaultStyleColor 
        { 
            get { return _DefaultStyleColor; } 
            set 
            {
                 _DefaultStyleColor = value;
                 OnPropertyChanged(nameof(DefaultStyleColor));
            } 
        }

        public System.Drawing.Color? DefaultStyleColor2
        {
            get { return _DefaultStyleColor2; }
            set
            {
                _DefaultStyleColor2 = value;
                OnPropertyChanged(nameof(DefaultStyleColor2));
            }
        }
        #endregion
    }
}
