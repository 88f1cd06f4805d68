using System;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Threading;

using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.ColorShow;
using Sydefen.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.ColorSpace;
using Sydefen.Utils.ColorTools;
using Sydefen.Definitions.DataPoint;



namespace Sydefen.ComponentProvider.Components.ColorShow
{
    /// <summary>
    /// ColorShowComponent
    /// </summary>
    public class ColorShowComponent : SydefenComponent, IDataConfigAccess
    {
        #region fields

        //Shared Properties
        private SharedProperty _SPInOutColorShowEditor;
        /// <summary>
        /// Serves both directions: incoming values start or stop the sequence, and
        /// StartSequence/StopSequence send the new state back here when their updateSp argument is
        /// true.
        /// </summary>
        private SharedProperty _SPInOutSequnceStartStop;
        private SharedProperty _SPInOutColorRed;
        private SharedProperty _SPInOutColorGreen;
        private SharedProperty _SPInOutColorBlue;
        private SharedProperty _SPInOutLuminosity;
        private SharedProperty _SPOutColorHslH_240;
        private SharedProperty _SPOutColorHslS_240;
        private SharedProperty _SPOutColorHslL_240;
        private SharedProperty _SPOutColorHsvH_240;
        private SharedProperty _SPOutColorHsvS_240;
        private SharedProperty _SPOutColorHsvV_240;
        private SharedProperty _SPOutColorHslH_360;
        private SharedProperty _SPOutColorHslS_100;
        private SharedProperty _SPOutColorHslL_100;
        private SharedProperty _SPOutColorHsvH_360;
        private SharedProperty _SPOutColorHsvS_100;
        private SharedProperty _SPOutColorHsvV_100;
        /// <summary>
        /// Both bank selectors take a 1-based index (1..10) from the bus; on the show selector, 0
        /// means black.
        /// </summary>
        private SharedProperty _SPInSetColorBank;
        private SharedProperty _SPInStoreColorBank;
        private SharedProperty _SPInIncreaseBrightness;
        private SharedProperty _SPInDecreaseBrightness;
        /// <summary>
        /// Besides being an input, this property is sent the result of every increase or decrease
        /// step, so it keeps showing the brightness actually in use.
        /// </summary>
        private SharedProperty _SPInSetBrightness;
        private SharedProperty _SPInColorRed;
        private SharedProperty _SPInColorGreen;
        private SharedProperty _SPInColorBlue;
        private SharedProperty _SPInLuminosity;
        /// <summary>
        /// Sent false exactly when all three resulting RGB channels are 0, otherwise true.
        /// </summary>
        private SharedProperty _SPOutOnOffState;
        private SharedProperty _SPOutCIEx;
        private SharedProperty _SPOutCIEy;
        private SharedProperty _SPOutCIEY;
        /// <summary>
        /// Carries the xyY values packed into six bytes by SetColor.
        /// </summary>
        private SharedProperty _SPOutCIEYColorPacketYxy6Byte;
        /// <summary>
        /// Reports the bank index of the shown color, 1-based, as a DataPoint8BitUnsignedValue.
        /// </summary>
        private SharedProperty _SPOutCurrentColorBank;

        /// <summary>
        /// The in/out packet properties are sent fresh values by SetColor; the InOnly variants
        /// below share the same handlers but are never sent to.
        /// </summary>
        private SharedProperty _SPInOutColorPacketRgbWHex;
        private SharedProperty _SPInOutColorPacketRgbWBytes;
        private SharedProperty _SPInColorPacketRgbWHex;
        private SharedProperty _SPInColorPacketRgbWBytes;
        private SharedProperty _SPOutColorPacketRgbHex;
        private SharedProperty _SPOutColorPacketRgbBytes;
        private SharedProperty _SPInColorPacketRgbHex;
        private SharedProperty _SPInColorPacketRgbBytes;
        private SharedProperty _SPOutColorPacketHSLBytes;
        private SharedProperty _SPOutColorPacketHSVBytes;
        private SharedProperty _SPInColorPacketHSLBytes;
        private SharedProperty _SPInColorPacketHSVBytes;
        /// <summary>
        /// Receives a DataPoint6OctetGenericValue of which only the first four bytes are used, and
        /// on output gets four RGBW bytes followed by two fixed bytes.
        /// </summary>
        private SharedProperty _SPInOutColorPacketRgbw6Byte;
        private SharedProperty _SPInColorPacketRgbw6Byte;


        //dynamic properties
        private ColorEntry _CurrentColor = new ColorEntry();

        /// <summary>
        /// Lock taken by SetColor. The timer's Elapsed handler runs on a thread-pool thread, so
        /// without it a sequence step and a bus input could interleave their outputs.
        /// </summary>
        private object lockSequence = new object();

        //Timer
        private System.Timers.Timer _SequenceTimer;

        //writeable temporary (sequence) brightness
        private byte? _tempSequenceBrightness = null;

        /// <summary>
        /// Persisted bank and sequence state (SequenceActive, SequenceLoop, SequenceColorPeriod and
        /// the current position). It is loaded by RuntimeValuesLoad and written back by
        /// RuntimeValuesStore after each change.
        /// </summary>
        private ColorShowData _ColorShowData = null;
        /// <summary>
        /// Runtime config store set by ConnectToRTConfigDataStore; while it is null, loads return
        /// null and stores do nothing.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues = null;

        #endregion fields

        #region properties

        /// <summary>
        /// static component parameter
        /// default false
        /// </summary>
        public bool _Property_SendDefaultColorOnStartup
        {
            // Each static parameter is read and written through GetValue/SetValue under the key
            // registered in InitStaticProperties; the cast here requires the stored value to have
            // exactly that type.
            get => (bool)GetValue("SendDefaultColorAtStartup");
            set => SetValue("SendDefaultColorAtStartup", value);

        }

        /// <summary>
        /// static component parameter
        /// default 0
        /// </summary>
        public int _Property_StartColorIndex
        {
            // 1-based bank index; InitColorShow subtracts one before using it, so 0 means no start
            // color.
            get => (int)GetValue("StartColorIndex");
            set => SetValue("StartColorIndex", value);
        }

        /// <summary>
        /// static component parameter
        /// default false
        /// </summary>
        public bool _Property_LoopSequence
        {
            // TriggerLoopSequence mirrors this into _ColorShowData.SequenceLoop, and the sequence
            // logic reads only that copy.
            get => (bool)GetValue("LoopSequence");
            set => SetValue("LoopSequence", value);
        }

        /// <summary>
        /// static component parameter
        /// default false
        /// </summary>
        public bool _Property_SequenceActive
        {
            // TriggerSequenceActive mirrors this into _ColorShowData.SequenceActive; whether the
            // timer runs is decided by StartSequence/StopSequence, not by this property.
            get => (bool)GetValue("SequenceActive");
            set => SetValue("SequenceActive", value);

        }

        /// <summary>
        /// static component parameter
        /// default ColorShowMode
        /// </summary>
        public ColorShowMode _Property_ColorMode
        {
            // RGBW_Mode is the only mode that creates the luminosity properties, both at
            // InitDynamicProperties and when SetColorMode switches at runtime.
            get => (ColorShowMode)GetValue("ColorMode");
            set => SetValue("ColorMode", value);
        }

        /// <summary>
        /// static component parameter
        /// default true
        /// </summary>
        public bool _Property_ScaleLuminosity
        {
            // When true, incoming luminosity 0..255 is mapped to 120..240 in HandleSetLuminosity,
            // and SetColor maps it back to 0..255 on output.
            get => (bool)GetValue("ScaleLuminosity");
            set => SetValue("ScaleLuminosity", value);
        }

        #endregion


        #region lifecycle

        /// <summary>
        /// InitStaticProperties
        /// </summary>
        public override void InitStaticProperties()
        {
            // The base registrations run first; the properties added here come after them.
            base.InitStaticProperties();

            // Registers the six static parameters with their defaults. The property getters above
            // cast GetValue by these names, so each name and type here must match its getter.
            this.AddProperty("SendDefaultColorAtStartup", typeof(bool), (ushort)0, false);
            this.AddProperty("StartColorIndex", typeof(int), (ushort)0, 0);
            this.AddProperty("LoopSequence", typeof(bool), (ushort)0, false);
            this.AddProperty("SequenceActive", typeof(bool), (ushort)0, false);
            this.AddProperty("ColorMode", typeof(ColorShowMode), (ushort)0, ColorShowMode.RGB_Mode);
            this.AddProperty("ScaleLuminosity", typeof(bool), (ushort)0, true);

            // create Shared Properties

            this._SPInOutColorShowEditor = this.SharedProperties.AddSharedProperty(this.GetID, "ColorShowEditor", typeof(ColorShowData),
                new Type[] { typeof(ColorShowData), typeof(ColorEntry) }, this.SpReceived_ColorShowEditor, null, true, false);

            // Registration pattern used below: an output type with an array of accepted input
            // types and a handler makes an in/out property; only input types and a handler make an
            // input-only property; an output type with null instead of a handler makes an
            // output-only property that this class sends to.
            this._SPInOutSequnceStartStop = this.SharedProperties.AddSharedProperty(this.GetID, "SequenceStartStop", typeof(bool),
                new Type[] { typeof(bool) }, this.SpReceived_SequenceStartStop, null, true, false);
           
            
            
            // SetColor sends the full RGBW hex string here; incoming strings go through the same
            // handler as the InOnly variant below.
            this._SPInOutColorPacketRgbWHex = this.SharedProperties.AddSharedProperty(this.GetID, "ColorPacket", typeof(string),
                new Type[] { typeof(string) }, this.SpReceived_ShowColorPacketRgbwHex, null, true, false);

            // SetColor sends the RGBW bytes here, parsed from the spaced hex string it builds.
            this._SPInOutColorPacketRgbWBytes = this.SharedProperties.AddSharedProperty(this.GetID, "ColorPacketBytes", typeof(DataPointByteArrayValue),
               new Type[] { typeof(DataPointByteArrayValue) }, this.SpReceived_ShowColorPacketRgbwBytes, null, true, false);

            // Input-only copies of the hex and byte packet inputs; they route into the same
            // handlers, so behaviour is identical.
            this._SPInColorPacketRgbWHex = this.SharedProperties.AddSharedProperty(this.GetID, "ColorPacketInOnly",
                new Type[] { typeof(string) }, this.SpReceived_ShowColorPacketRgbwHex, null, true, false);

            this._SPInColorPacketRgbWBytes = this.SharedProperties.AddSharedProperty(this.GetID, "ColorPacketBytesInOnly",
              new Type[] { typeof(DataPointByteArrayValue) }, this.SpReceived_ShowColorPacketRgbwBytes, null, true, false);
            
            
            
            // Output-only RGB forms: the bytes get the first three bytes of the RGBW packet and
            // the hex string gets the packet without its last byte.
            this._SPOutColorPacketRgbBytes = this.SharedProperties.AddSharedProperty(this.GetID, "ColorPacketBytesRgb", typeof(DataPointByteArrayValue),
                null, true);
            this._SPOutColorPacketRgbHex = this.SharedProperties.AddSharedProperty(this.GetID, "SPOutRGBHexString", typeof(string),
                null, true);


            // The RGB-only inputs reuse the RGBW handlers, so the ColorEntry constructors decide
            // how a shorter packet or string is read.
            this._SPInColorPacketRgbBytes = this.SharedProperties.AddSharedProperty(this.GetID, "InColorPacketRgbBytes",
               new Type[] { typeof(DataPointByteArrayValue) }, this.SpReceived_ShowColorPacketRgbwBytes, null, true, false);
            this._SPInColorPacketRgbHex = this.SharedProperties.AddSharedProperty(this.GetID, "InColorPacketRGBHex",
                new Type[] { typeof(string) }, this.SpReceived_ShowColorPacketRgbwHex, null, true, false);



            // Output-only HSL/HSV packets of four bytes each: 16-bit hue followed by one byte each
            // for saturation and lightness or value.
            this._SPOutColorPacketHSLBytes = this.SharedProperties.AddSharedProperty(this.GetID, "OutColorPacketHslBytes", typeof(DataPointByteArrayValue),
                null, true);
            this._SPOutColorPacketHSVBytes = this.SharedProperties.AddSharedProperty(this.GetID, "OutColorPacketHsvBytes", typeof(DataPointByteArrayValue),
                null, true);

            // HSL/HSV inputs expect exactly the same four-byte layout; packets of any other length
            // are ignored by their handlers.
            this._SPInColorPacketHSLBytes = this.SharedProperties.AddSharedProperty(this.GetID, "InColorPacketHslBytes",
               new Type[] { typeof(DataPointByteArrayValue) }, this.SpReceived_ShowColorPacketHslBytes, null, true, false);
            this._SPInColorPacketHSVBytes = this.SharedProperties.AddSharedProperty(this.GetID, "InColorPacketHsvBytes",
               new Type[] { typeof(DataPointByteArrayValue) }, this.SpReceived_ShowColorPacketHsvBytes, null, true, false);
            
            
            // The 6-octet RGBW input accepts DataPoint6OctetGenericValue; its handler keeps only
            // the first four bytes.
            this._SPInOutColorPacketRgbw6Byte = this.SharedProperties.AddSharedProperty(this.GetID, "ColorPacketRgbw", typeof(DataPointByteArrayValue),
                new Type[] { typeof(DataPoint6OctetGenericValue) }, this.SpReceived_ShowColorPacketRgbw, null, true, false);
            this._SPInColorPacketRgbw6Byte = this.SharedProperties.AddSharedProperty(this.GetID, "ColorPacketRgbwInOnly",
                new Type[] { typeof(DataPoint6OctetGenericValue) }, this.SpReceived_ShowColorPacketRgbw, null, true, false);
            


            // Single-channel in/out properties; SetColor sends them the resulting RGB values, and
            // incoming bytes replace one channel of the current color.
            this._SPInOutColorRed = this.SharedProperties.AddSharedProperty(this.GetID, "ColorRed", typeof(byte),
                new Type[] { typeof(byte) }, this.SpReceived_Red, null, true, false);
            this._SPInOutColorGreen = this.SharedProperties.AddSharedProperty(this.GetID, "ColorGreen", typeof(byte),
                new Type[] { typeof(byte) }, this.SpReceived_Green, null, true, false);
            this._SPInOutColorBlue = this.SharedProperties.AddSharedProperty(this.GetID, "ColorBlue", typeof(byte),
                new Type[] { typeof(byte) }, this.SpReceived_Blue, null, true, false);

            //color space
            this._SPOutColorHslH_240 = this.SharedProperties.AddSharedProperty(this.GetID, "ColorHslH", typeof(int),
                null, true);
            // The HSL/HSV outputs hold ints; the _Unscaled variants registered below carry the
            // unscaled versions of the same values.
            this._SPOutColorHslS_240 = this.SharedProperties.AddSharedProperty(this.GetID, "ColorHslS", typeof(int),
                null, true);
            this._SPOutColorHslL_240 = this.SharedProperties.AddSharedProperty(this.GetID, "ColorHslL", typeof(int),
                null, true);
            this._SPOutColorHsvH_240 = this.SharedProperties.AddSharedProperty(this.GetID, "ColorHsvH", typeof(int),
                null, true);
            this._SPOutColorHsvS_240 = this.SharedProperties.AddSharedProperty(this.GetID, "ColorHsvS", typeof(int),
                null, true);
            this._SPOutColorHsvV_240 = this.SharedProperties.AddSharedProperty(this.GetID, "ColorHsvV", typeof(int),
                null, true);
            // Unscaled color-space outputs, fed from the ColorEntry's _Unscaled results in
            // SetColor.
            this._SPOutColorHslH_360 = this.SharedProperties.AddSharedProperty(this.GetID, "ColorHslH_Unscaled", typeof(int),
                null, true);
            this._SPOutColorHslS_100 = this.SharedProperties.AddSharedProperty(this.GetID, "ColorHslS_Unscaled", typeof(int),
                null, true);
            this._SPOutColorHslL_100 = this.SharedProperties.AddSharedProperty(this.GetID, "ColorHslL_Unscaled", typeof(int),
                null, true);
            this._SPOutColorHsvH_360 = this.SharedProperties.AddSharedProperty(this.GetID, "ColorHsvH_Unscaled", typeof(int),
                null, true);
            this._SPOutColorHsvS_100 = this.SharedProperties.AddSharedProperty(this.GetID, "ColorHsvS_Unscaled", typeof(int),
                null, true);
            this._SPOutColorHsvV_100 = this.SharedProperties.AddSharedProperty(this.GetID, "ColorHsvV_Unscaled", typeof(int),
                null, true);

            // Accepts a plain byte or a DataPoint8BitUnsignedValue; both handlers convert through
            // ConvertToNumericDotNetType, so either type yields the same index.
            this._SPInSetColorBank = this.SharedProperties.AddSharedProperty(this.GetID, "ShowColorAtIndex", null,
                new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue), }, this.SpReceived_ShowColorAtIndex,
                null, true, false);
            this._SPInStoreColorBank = this.SharedProperties.AddSharedProperty(this.GetID, "StoreColorAtIndex", null,
                new Type[] { typeof(byte), typeof(DataPoint8BitUnsignedValue), }, this.SpReceived_StoreColorAtIndex,
                null, true, false);

            //in brightness
            this._SPInIncreaseBrightness = this.SharedProperties.AddSharedProperty(this.GetID, "IncreaseBrightness", new Type[] { typeof(bool) }, this.SpReceived_IncreaseBrightness, null, true, false);
            // Decrease takes a bool like increase, but the handlers ignore the incoming value:
            // every received message counts as one step.
            this._SPInDecreaseBrightness = this.SharedProperties.AddSharedProperty(this.GetID, "DecreaseBrightness", new Type[] { typeof(bool) }, this.SpReceived_DecreaseBrightness, null, true, false);
            // SetBrightness is in/out because the increase and decrease handlers send the new
            // brightness back on it.
            this._SPInSetBrightness = this.SharedProperties.AddSharedProperty(this.GetID, "SetBrightness", typeof(byte),
                new Type[] { typeof(byte) }, this.SpReceived_SetBrightness, null, true, false);

            //in only
            this._SPInColorRed = this.SharedProperties.AddSharedProperty(this.GetID, "ColorRedInOnly", new Type[] { typeof(byte) }, this.SpReceived_Red_InOnly, null, true, false);
            // Input-only channel properties; their handlers behave exactly like the in/out ones.
            this._SPInColorGreen = this.SharedProperties.AddSharedProperty(this.GetID, "ColorGreenInOnly", new Type[] { typeof(byte) }, this.SpReceived_Green_InOnly, null, true, false);
            this._SPInColorBlue = this.SharedProperties.AddSharedProperty(this.GetID, "ColorBlueInOnly", new Type[] { typeof(byte) }, this.SpReceived_Blue_InOnly, null, true, false);

            //states
            this._SPOutOnOffState = this.SharedProperties.AddSharedProperty(this.GetID, "OnOffState", typeof(bool), null, true);

            // Curent CIE / Color Packet
            this._SPOutCIEx = this.SharedProperties.AddSharedProperty(this.GetID, "CIEx", typeof(double), null, true);
            // CIE outputs as doubles; SetColor computes them from the resulting RGB of each color
            // it shows.
            this._SPOutCIEy = this.SharedProperties.AddSharedProperty(this.GetID, "CIEy", typeof(double), null, true);
            this._SPOutCIEY = this.SharedProperties.AddSharedProperty(this.GetID, "CIEY", typeof(double), null, true);
            // The Yxy packet packs the same CIE values into six bytes; see SetColor for the
            // layout.
            this._SPOutCIEYColorPacketYxy6Byte = this.SharedProperties.AddSharedProperty(this.GetID, "ColorPacketYxy6Byte", typeof(DataPoint6OctetGenericValue), null, true);

            //current color Bank
            this._SPOutCurrentColorBank = this.SharedProperties.AddSharedProperty(this.GetID, "ShowColorMemoryIndexStatus",
                typeof(DataPoint8BitUnsignedValue), null, true);
        }

        /// <summary>
        /// InitDynamicProperties
        /// </summary>
        public override void InitDynamicProperties()
        {
            // Base dynamic properties first, then the mode-dependent luminosity properties.
            base.InitDynamicProperties();

            // Reads the static ColorMode once at this point; later mode changes are handled by
            // SetColorMode through TriggerColorModeValue.
            if (this._Property_ColorMode == ColorShowMode.RGBW_Mode)
            {
                //luminosity
                this._SPInOutLuminosity = this.SharedProperties.AddSharedProperty(this.GetID, "ColorLuminosity", typeof(byte),
                new Type[] { typeof(byte) }, this.SpReceived_Luminosity, null, true, false);

                this._SPInLuminosity = this.SharedProperties.AddSharedProperty(this.GetID, "ColorLuminosityInOnly", new Type[] { typeof(byte) }, this.SpReceived_Luminosity_InOnly, null, true, false);
            }

        }

        /// <summary>
        /// AfterLoad
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            //find shared properties + set id of defined shared properties
            SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName("ColorLuminosity");
            // When a luminosity property was loaded from the configuration, its SPID is copied
            // onto the field's object so the field and the loaded registration share one id.
            if (sp != null)
            {
                this._SPInOutLuminosity.SPID = sp.SPID;
            }

            sp = SharedProperties.GetSharedPropertyByInternalName("ColorLuminosityInOnly");
            if (sp != null)
            {
                this._SPInLuminosity.SPID = sp.SPID;
            }

            // Loads the persisted ColorShowData; the handlers read _ColorShowData.SequenceActive,
            // so this has to run before inputs are processed.
            this.RuntimeValuesLoad();
        }

        /// <summary>
        /// TurnOn
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();

            // Loads the persisted data again on turn-on. If the store is not connected at that
            // point, a new empty ColorShowData replaces the current one.
            this.RuntimeValuesLoad();

        }


        /// <summary>
        /// Does a component specific cleanup. Called on simulation off, turn off or dispose.
        /// </summary>
        private void CleanUp()
        {
            // Logs the start and the elapsed milliseconds measured with Environment.TickCount.
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            int timetaken = Environment.TickCount;

            // Detaches the handler, stops the timer and drops the reference, so the next
            // InitColorShow builds a new timer.
            if (_SequenceTimer != null)
            {
                _SequenceTimer.Elapsed -= SequenceTimer_Elapsed;
                _SequenceTimer.Stop();
                _SequenceTimer = null;
            }

            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", this.Name, Environment.TickCount - timetaken));
        }


        public override void SimulationOff()
        {
            // CleanUp runs on a separate task, and the base call below does not wait for it to
            // finish.
            Task.Factory.StartNew(
                delegate ()
                {
                    CleanUp();
                    return;
                });
            base.SimulationOff();
        }


        /// <summary>
        /// TurnOff
        /// </summary>
        public override void TurnOff()
        {
            // Same pattern as SimulationOff: cleanup on a task, base shutdown right away.
            Task.Factory.StartNew(
                delegate ()
                {
                    CleanUp();
                    return;
                });
            base.TurnOff();
        }

        /// <summary>
        /// SendValuesAfterAllComponentsAreTurnedOn
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // Runs InitColorShow on a task so this call returns at once. Because this hook runs
            // after every component is turned on, the start color and editor update it sends come
            // after the others are running.
            Task.Factory.StartNew(
                delegate ()
                {
                    this.InitColorShow();
                    return;
                });
        }


        /// <summary>
        /// Dispose
        /// </summary>
        public override void Dispose()
        {
            // Dispose uses the same background cleanup before the base disposal.
            Task.Factory.StartNew(
                delegate ()
                {
                    CleanUp();
                    return;
                });
            base.Dispose();
        }


        #endregion lifecycle

        #region  trigger

        /// <summary>
        /// TriggerValue
        /// </summary>
        /// <param name="sInternalPropertyName"></param>
        /// <param name="value"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // Base handling comes first; the component's own parameters are checked only when the
            // base reports failure.
            bool TriggerValueIsOk = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!TriggerValueIsOk)
            {
                switch (sInternalPropertyName)
                {
                    case "SendDefaultColorAtStartup":
                        TriggerValueIsOk = this.TriggerSendDefaultColorOnStartup(value, ref errorMessage);
                        break;
                    case "StartColorIndex":
                        TriggerValueIsOk = this.TriggerStartColorIndex(value, ref errorMessage);
                        break;
                    case "LoopSequence":
                        TriggerValueIsOk = this.TriggerLoopSequence(value, ref errorMessage);
                        break;
                    case "SequenceActive":
                        TriggerValueIsOk = this.TriggerSequenceActive(value, ref errorMessage);
                        break;
                    case "ScaleLuminosity":
                        TriggerValueIsOk = this.TriggerScaleLuminosity(value, ref errorMessage);
                        break;
                    case "ColorMode":
                        TriggerValueIsOk = this.TriggerColorModeValue(value, ref errorMessage);
                        break;
                    // A name the base did not accept and this switch does not know returns false
                    // with this message.
                    default:
                        TriggerValueIsOk = false;
                        errorMessage = "Static property not found";
                        break;
                }
            }

            return TriggerValueIsOk;
        }


        private bool TriggerColorModeValue(object value, ref string errorMessage)
        {
            bool TriggerValueIsOk = true;
            try
            {
                // A value that cannot be cast to ColorShowMode throws, which is logged, and false
                // is returned.
                ColorShowMode t = (ColorShowMode)value;

                this._Property_ColorMode = t;
                // The new mode is stored first, then SetColorMode adds or removes the luminosity
                // properties to match.
                this.SetColorMode(t);
            }
            catch (Exception exc)
            {
                TriggerValueIsOk = false;
                SimpleTrace.Error(exc.ToString());
            }
            return TriggerValueIsOk;
        }

        private bool TriggerScaleLuminosity(object value, ref string errorMessage)
        {
            bool TriggerValueIsOk = true;
            try
            {
                // Convert.ToBoolean accepts bools, numbers (any non-zero value is true) and the
                // strings "True"/"False"; anything else throws and false is returned.
                this._Property_ScaleLuminosity = Convert.ToBoolean(value);
            }
            catch (Exception exc)
            {
                TriggerValueIsOk = false;
                SimpleTrace.Error(exc.ToString());
            }

            return TriggerValueIsOk;
        }

        /// <summary>
        /// TriggerSendDefaultColorOnStartup
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool TriggerSendDefaultColorOnStartup(object value, ref string ErrorMessage)
        {
            bool TriggerValueIsOk = true;
            try
            {
                bool t;
                // A bool is used as is and a number counts as true when non-zero, e.g. 2 gives
                // true and 0 gives false.
                if (SydefenValueChecker.IsBoolean(value))
                {
                    t = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
                else if (SydefenValueChecker.IsNumeric(value))
                {
                    t = Convert.ToBoolean(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }
                else
                {
                    // A value that is neither bool nor numeric leaves the parameter unchanged and
                    // still reports success.
                    return TriggerValueIsOk;
                }

                this._Property_SendDefaultColorOnStartup = t;
            }
            catch (Exception exc)
            {
                TriggerValueIsOk = false;
                SimpleTrace.Error(exc.ToString());
            }
            return TriggerValueIsOk;
        }

        /// <summary>
        /// TriggerStartColorIndex
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool TriggerStartColorIndex(object value, ref string ErrorMessage)
        {
            bool TriggerValueIsOk = true;
            try
            {

                // Convert.ToByte limits the index to 0..255; a value outside that range throws, is
                // logged, and false is returned.
                byte t = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

                this._Property_StartColorIndex = t;
            }
            catch (Exception exc)
            {
                TriggerValueIsOk = false;
                SimpleTrace.Error(exc.ToString());
            }
            return TriggerValueIsOk;
        }


        /// <summary>
        /// TriggerLoopSequence
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool TriggerLoopSequence(object value, ref string ErrorMessage)
        {
            bool TriggerValueIsOk = true;
            // t starts as false, so a value that is neither bool nor numeric switches looping off.
            bool t = false;
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    t = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
                else if (SydefenValueChecker.IsNumeric(value))
                {
                    t = Convert.ToBoolean(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }

                this._Property_LoopSequence = t;
                // Mirrors the flag into the sequence data and persists it, because StartSequence
                // and the timer read only _ColorShowData.SequenceLoop.
                this._ColorShowData.SequenceLoop = t;
                this.RuntimeValuesStore();

            }
            catch (Exception exc)
            {
                TriggerValueIsOk = false;
                SimpleTrace.Error(exc.ToString());
            }
            return TriggerValueIsOk;
        }

        /// <summary>
        /// TriggerSequenceActive
        /// </summary>
        /// <param name="value"></param>
        /// <param name="ErrorMessage"></param>
        /// <returns></returns>
        public bool TriggerSequenceActive(object value, ref string ErrorMessage)
        {
            bool TriggerValueIsOk = true;
            try
            {
                bool t = false;

                if (SydefenValueChecker.IsBoolean(value))
                {
                    t = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
                else if (SydefenValueChecker.IsNumeric(value))
                {
                    t = Convert.ToBoolean(SydefenValueConverter.ConvertToNumericDotNetType(value));
                }

                // Only the flags change and are persisted here; the timer keeps its state until
                // StartSequence or StopSequence runs.
                this._Property_SequenceActive = t;
                this._ColorShowData.SequenceActive = t;
                this.RuntimeValuesStore();

            }
            catch (Exception exc)
            {
                TriggerValueIsOk = false;
                SimpleTrace.Error(exc.ToString());
            }
            return TriggerValueIsOk;
        }

        #endregion  trigger


        #region sps


        /// <summary>
        /// SpReceived_ShowColorPacketRgbwHex
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_ShowColorPacketRgbwHex(object value, DateTime TimeStamp, SharedProperty sp)
        {
            // Ignored while a sequence runs. Otherwise the string becomes the current color;
            // updateColorPacketSp is false, so the packet properties are not re-sent but the
            // channel, CIE and HSL/HSV outputs are, and the sequence state is sent as stopped.
            if (!this._ColorShowData.SequenceActive)
            {
                this.StopSequenceAndSetColor(new ColorEntry(SydefenValueConverter.ConvertToStringDotNetType(value), true), true, false, null);
            }

        }

        /// <summary>
        /// SpReceived_ShowColorPacketRgbw
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_ShowColorPacketRgbw(object value, DateTime TimeStamp, SharedProperty sp)
        {
            if (!this._ColorShowData.SequenceActive)
            {
                // An exact type match is required; any other value type is ignored.
                if (value.GetType() == typeof(DataPoint6OctetGenericValue))
                {
                    // cast value to Sydefen DataPoint
                    DataPoint6OctetGenericValue dpv = value as DataPoint6OctetGenericValue;
                    if (dpv != null)
                    {
                        // convert value to internal bytes
                        byte[] buf = dpv.GetDataPoint6PointGenericValue();

                        // Only the first four of the six incoming bytes are used; the last two are
                        // dropped.
                        byte[] final = new byte[4];
                        final[0] = buf[0];
                        final[1] = buf[1];
                        final[2] = buf[2];
                        final[3] = buf[3];

                        // Wraps the four bytes in a DataPointByteArrayValue and reads them back to
                        // get the byte[] that ColorEntry takes.
                        DataPointByteArrayValue finaldata = new DataPointByteArrayValue();
                        finaldata.SetDataPointByteArrayValue(final);

                        // convert internal bytes to color packet
                        byte[] data = finaldata.GetDataPointByteArrayValue();


                        ColorEntry newColor = new ColorEntry(data, true);

                        // stop sequence and set new color
                        this.StopSequenceAndSetColor(newColor, true, false, null);
                    }
                }
            }
        }


        /// <summary>
        /// SpReceived_ShowColorPacketRgbwBytes
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_ShowColorPacketRgbwBytes(object value, DateTime TimeStamp, SharedProperty sp)
        {
            if (!this._ColorShowData.SequenceActive)
            {

                // try to parse DataPoint8ByteArray to byte[] --> incl. lum
                if (value.GetType() == typeof(DataPointByteArrayValue))
                {
                    // The array is passed to ColorEntry as is, whatever its length; no check is
                    // made here.
                    byte[] data = ((DataPointByteArrayValue)value).GetDataPointByteArrayValue();

                    ColorEntry newColor = new ColorEntry(data, true);

                    this.StopSequenceAndSetColor(newColor, true, false, null);
                    return;
                }

                // test to parse DataPoint3ByteRGB to byte[] --> no lum
                if (value.GetType() == typeof(DataPoint3OctetRGBValue))
                {
                    // A 3-byte RGB value also becomes a ColorEntry through the byte[] constructor.
                    byte[] data = ((DataPoint3OctetRGBValue)value).GetDataPoint3OctetRGBValue();

                    ColorEntry newColor = new ColorEntry(data, true);

                    this.StopSequenceAndSetColor(newColor, true, false, null);
                    return;
                }
            }

        }

        /// <summary>
        /// SpReceived_ShowColorPacketHslBytes
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_ShowColorPacketHslBytes(object value, DateTime TimeStamp, SharedProperty sp)
        {
            if (!this._ColorShowData.SequenceActive)
            {
                if (value.GetType() == typeof(DataPointByteArrayValue))
                {
                    byte[] data = ((DataPointByteArrayValue)value).GetDataPointByteArrayValue();
                    // Exactly four bytes are required; any other length is ignored.
                    if (data.Length == 4)
                    {
                        // The hue is a big-endian 16-bit value, e.g. bytes 0x00 0xB4 give 180.
                        Int32 shslH = data[0] << 8;
                        shslH += data[1];
                        Int32 shslS = data[2];
                        Int32 shslL = data[3];

                        // Hue goes from degrees to the 0..240 scale using integer math (180 * 240
                        // / 360 = 120); saturation and lightness go from percent to 0..240 as
                        // floats, so 50 becomes 120.
                        RGB rgb = ColorSpaceConverter.HSLtoRGB(shslH * 240 / 360, (float)shslS * 240f / 100f, (float)shslL * 240f / 100f);

                        byte[] rgbBuf = new byte[] { (byte)rgb.Red, (byte)rgb.Green, (byte)rgb.Blue };
                        this.StopSequenceAndSetColor(new ColorEntry(rgbBuf, true), true, false, null);
                    }
                }
            }
        }

        /// <summary>
        /// SpReceived_ShowColorPacketHsvBytes
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_ShowColorPacketHsvBytes(object value, DateTime TimeStamp, SharedProperty sp)
        {
            if (!this._ColorShowData.SequenceActive)
            {
                if (value.GetType() == typeof(DataPointByteArrayValue))
                {
                    byte[] data = ((DataPointByteArrayValue)value).GetDataPointByteArrayValue();
                    if (data.Length == 4)
                    {
                        Int32 shslH = data[0] << 8;
                        shslH += data[1];
                        Double shsvS = data[2];
                        Double shsvV = data[3];

                        int r, g, b;
                        // HsvToRgb takes the hue in degrees unscaled and saturation/value as
                        // fractions, so a byte of 50 becomes 0.5.
                        ColorSpaceConverter.HsvToRgb(shslH, shsvS / 100d, shsvV / 100d, out r, out g, out b);

                        // The RGB results are narrowed to bytes and shown through the same byte[]
                        // path as a packet.
                        byte[] rgbBuf = new byte[] { (byte)r, (byte)g, (byte)b };
                        this.StopSequenceAndSetColor(new ColorEntry(rgbBuf, true), true, false, null);
                    }
                }
            }

        }

        /// <summary>
        /// SpReceived_Red
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_Red(object value, DateTime TimeStamp, SharedProperty sp)
        {
            // Every channel receiver passes updateColorSp false: the channel and luminosity
            // properties are not sent back, while the Handle* methods still ask for the packet
            // outputs.
            this.HandleSetRed(value, false);

        }


        /// <summary>
        /// SpReceived_Red_InOnly
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_Red_InOnly(object value, DateTime TimeStamp, SharedProperty sp)
        {
            // The input-only variant behaves exactly like the in/out receiver.
            this.HandleSetRed(value, false);
        }


        /// <summary>
        /// SpReceived_Green
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_Green(object value, DateTime TimeStamp, SharedProperty sp)
        {
            this.HandleSetGreen(value, false);
        }

        /// <summary>
        /// SpReceived_Green_InOnly
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_Green_InOnly(object value, DateTime TimeStamp, SharedProperty sp)
        {
            this.HandleSetGreen(value, false);
        }




        /// <summary>
        /// SpReceived_Blue
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_Blue(object value, DateTime TimeStamp, SharedProperty sp)
        {
            this.HandleSetBlue(value, false);
        }

        /// <summary>
        /// SpReceived_Blue_InOnly
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_Blue_InOnly(object value, DateTime TimeStamp, SharedProperty sp)
        {
            this.HandleSetBlue(value, false);
        }


        /// <summary>
        /// SpReceived_Luminosity
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_Luminosity(object value, DateTime TimeStamp, SharedProperty sp)
        {
            // Luminosity input only takes effect in RGBW mode; HandleSetLuminosity checks the
            // mode.
            this.HandleSetLuminosity(value, false);
        }


        /// <summary>
        /// SpReceived_Luminosity_InOnly
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_Luminosity_InOnly(object value, DateTime TimeStamp, SharedProperty sp)
        {
            this.HandleSetLuminosity(value, false);
        }

        
        /// <summary>
        /// HandleSetRed
        /// </summary>
        /// <param name="value"></param>
        /// <param name="updateColorSp"></param>
        private void HandleSetRed(object value, bool updateColorSp)
        {
            if (!this._ColorShowData.SequenceActive)
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    // Converts to a byte twice over; a value that does not fit in a byte throws
                    // out of the handler.
                    byte brightness = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                    ColorEntry actCol;
                    // In RGB mode the entry is built without luminosity. Otherwise the current
                    // luminosity is carried over, so changing a channel keeps the brightness.
                    if (this._Property_ColorMode == ColorShowMode.RGB_Mode)
                    {
                        // The other channels come from the current entry's Base values, not from
                        // the Resulting values that SetColor sends on the channel properties.
                        actCol = new ColorEntry(brightness, this._CurrentColor.BaseGreen, this._CurrentColor.BaseBlue, true);
                    }
                    else
                    {
                        actCol = new ColorEntry(brightness, this._CurrentColor.BaseGreen, this._CurrentColor.BaseBlue, this._CurrentColor.Luminosity, true);
                    }
                    this.StopSequenceAndSetColor(actCol, updateColorSp, true, null);
                }
            }
        }

        /// <summary>
        /// HandleSetGreen
        /// </summary>
        /// <param name="value"></param>
        /// <param name="updateColorSp"></param>
        private void HandleSetGreen(object value, bool updateColorSp)
        {
            if (!this._ColorShowData.SequenceActive)
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    byte brightness = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                    ColorEntry actCol;
                    if (this._Property_ColorMode == ColorShowMode.RGB_Mode)
                    {
                        actCol = new ColorEntry(this._CurrentColor.BaseRed, brightness, this._CurrentColor.BaseBlue, true);
                    }
                    else
                    {
                        actCol = new ColorEntry(this._CurrentColor.BaseRed, brightness, this._CurrentColor.BaseBlue, this._CurrentColor.Luminosity, true);
                    }
                    this.StopSequenceAndSetColor(actCol, updateColorSp, true, null);
                }
            }
        }

        /// <summary>
        /// HandleSetBlue
        /// </summary>
        /// <param name="value"></param>
        /// <param name="updateColorSp"></param>
        private void HandleSetBlue(object value, bool updateColorSp)
        {
            if (!this._ColorShowData.SequenceActive)
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    byte brightness = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                    ColorEntry actCol;
                    if (this._Property_ColorMode == ColorShowMode.RGB_Mode)
                    {
                        actCol = new ColorEntry(this._CurrentColor.BaseRed, this._CurrentColor.BaseGreen, brightness, true);
                    }
                    else
                    {
                        actCol = new ColorEntry(this._CurrentColor.BaseRed, this._CurrentColor.BaseGreen, brightness, this._CurrentColor.Luminosity, true);
                    }
                    this.StopSequenceAndSetColor(actCol, updateColorSp, true, null);
                }
            }
        }

        /// <summary>
        /// HandleSetLuminosity
        /// </summary>
        /// <param name="value"></param>
        /// <param name="updateColorSp"></param>
        private void HandleSetLuminosity(object value, bool updateColorSp)
        {
            if (!this._ColorShowData.SequenceActive)
            {
                if (SydefenValueChecker.IsNumeric(value))
                {
                    byte brightness = Convert.ToByte(SydefenValueConverter.ConvertToByteDotNetType(value));
                    // In any mode other than RGBW the value is dropped without effect.
                    if (this._Property_ColorMode == ColorShowMode.RGBW_Mode)
                    {
                        if (this._Property_ScaleLuminosity)
                        {
                            // Maps the external 0..255 range onto 120..240: 0 gives 120, 255 gives
                            // 240, and 128 gives 383 / 2.125 = 180.2, which Convert.ToByte rounds
                            // to 180.
                            double newBrightness = (double)(brightness + 255) / (double)2.125;
                            brightness = Convert.ToByte(newBrightness);
                        }

                        ColorEntry actCol;
                        // Keeps the current base channels and replaces only the luminosity.
                        actCol = new ColorEntry(this._CurrentColor.BaseRed, this._CurrentColor.BaseGreen, this._CurrentColor.BaseBlue, brightness, true);
                        this.StopSequenceAndSetColor(actCol, updateColorSp, true, null);
                    }
                }
            }
        }

        /// <summary>
        /// SpReceived_ShowColorAtIndex
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_ShowColorAtIndex(object value, DateTime TimeStamp, SharedProperty sp)
        {
            // Handled whether or not a sequence runs, since showing a bank color stops the
            // sequence anyway.
            byte index = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));

            // Index 0 shows black. No bank index is passed, so the bank status property is not
            // sent.
            if (index == 0)
            {
                this.StopSequenceAndSetColor(new ColorEntry(0, 0, 0, false), true, true, null);
                return;
            }

            // Bus indexes 1..10 select bank slots 0..9; larger values are ignored.
            if (index >= 1 && index <= 10)
            {
                this.ShowColorAtIndex((byte)(index - 1));
            }
        }

        /// <summary>
        /// SpReceived_StoreColorAtIndex
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_StoreColorAtIndex(object value, DateTime TimeStamp, SharedProperty sp)
        {
            // Stores the current color into bank slot index-1 for indexes 1..10; other values are
            // ignored.
            byte index = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
            if (index >= 1 && index <= 10)
            {
                this.StoreColorAtIndex((byte)(index - 1));
            }
        }

        /// <summary>
        /// SpReceived_SequenceStartStop
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_SequenceStartStop(object value, DateTime TimeStamp, SharedProperty sp)
        {
            // Defaults to stop: a value that is neither bool nor numeric, or a numeric zero, stops
            // the sequence.
            bool newStatus = false;

            if (SydefenValueChecker.IsBoolean(value))
            {
                newStatus = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            }
            else if (SydefenValueChecker.IsNumeric(value))
            {
                newStatus = Convert.ToBoolean(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }

            // updateSp is false because the request came in on the start/stop property itself, so
            // the state is not sent back on it.
            if (newStatus) // start color sequence:
            {
                this.StartSequence(false);
            }
            else // all other values: stop color sequence
            {
                this.StopSequence(false);
            }
        }


        /// <summary>
        /// SpReceived_ColorShowEditor
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_ColorShowEditor(object value, DateTime TimeStamp, SharedProperty sp)
        {
            // The editor sends a ColorShowToEditorData whose ActionParameter type depends on
            // Action. Indexes from the editor are 0-based and used directly, unlike the 1-based
            // bus indexes.
            ColorShowToEditorData command = (ColorShowToEditorData)value;
            if (command != null)
            {
                try
                {
                    switch (command.Action)
                    {
                        case ColorShowEditorActionRequests.ShowColorEntry:
                            // Shows the editor's entry with both the channel and packet outputs,
                            // which also stops any running sequence.
                            StopSequenceAndSetColor((ColorEntry)command.ActionParameter, true, true, null);
                            break;

                        case ColorShowEditorActionRequests.StoreCurrentColor:
                            // Stores the current color into the 0-based slot given by the editor.
                            byte storeIndex = Convert.ToByte(command.ActionParameter);
                            this.StoreColorAtIndex(storeIndex);
                            break;

                        case ColorShowEditorActionRequests.DeleteColorEntry:
                            // Removes the bank entry, persists the change and refreshes the
                            // editor.
                            byte delIdx = Convert.ToByte(command.ActionParameter);
                            _ColorShowData.DeleteColor(delIdx);
                            RuntimeValuesStore();
                            UpdateDisplay();
                            break;

                        case ColorShowEditorActionRequests.ShowSequenceColorEntry:
                            byte showIndex = Convert.ToByte(command.ActionParameter);
                            this.ShowColorAtIndex(showIndex);
                            break;

                        case ColorShowEditorActionRequests.SetSequenceLoop:
                            // Only the sequence data flag changes; the static LoopSequence
                            // parameter keeps its value.
                            this._ColorShowData.SequenceLoop = (bool)command.ActionParameter;
                            this.RuntimeValuesStore();
                            this.UpdateDisplay();
                            break;

                        case ColorShowEditorActionRequests.SetSequenceColorPeriod:
                            // The period is in seconds and the timer interval in milliseconds,
                            // e.g. 5 becomes 5000. The new interval reaches the timer at once,
                            // even while it runs.
                            Int32 newp = (Int32)command.ActionParameter;
                            this._ColorShowData.SequenceColorPeriod = newp;
                            this.RuntimeValuesStore();
                            this._SequenceTimer.Interval = this._ColorShowData.SequenceColorPeriod * 1000;
                            this.UpdateDisplay();
                            break;

                        case ColorShowEditorActionRequests.StartStopSequence:
                            // Toggled from the editor, so the new state is also sent on the
                            // start/stop property.
                            this.ToggleStartStopSequence();
                            break;
                    }
                }
                catch
                {
                    // Any failed cast or conversion of the parameter drops the command and is only
                    // logged.
                    SimpleTrace.Error("ColorShow: Error converting command parameter");
                }
            }
        }


        /// <summary>
        /// StoreColorAtIndex
        /// </summary>
        /// <param name="index"></param>
        private void StoreColorAtIndex(byte index)
        {
            // Saves the currently shown color at the given 0-based slot, persists the bank and
            // refreshes the editor.
            _ColorShowData.StoreColor(_CurrentColor, index);
            RuntimeValuesStore();
            UpdateDisplay();
        }
        /// <summary>
        /// SpReceived_IncreaseBrightness
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_IncreaseBrightness(object value, DateTime TimeStamp, SharedProperty sp)
        {
            // Each received message is one step whatever the incoming value.
            float? newBrightness = null;


            if (!this._ColorShowData.SequenceActive)
            {

                // Raises luminosity by 5% and truncates to a byte, e.g. 100 gives 105. For small
                // values the cast would change nothing (10 * 1.05 = 10.5 truncates to 10), so the
                // step falls back to +1. The result is capped at 240.
                newBrightness = _CurrentColor.Luminosity * 1.05f;
                if ((byte)newBrightness.Value == _CurrentColor.Luminosity) newBrightness = _CurrentColor.Luminosity + 1;
                if (newBrightness > 240) newBrightness = 240;

                // update local brightness
                this._CurrentColor.Luminosity = (byte)newBrightness.Value;

                // update current color
                this.SetColor(this._CurrentColor, true, true, null);
            }
            else
            {
                // check for temp brightness , otherwise use color of bank
                byte oldBrightness;
                // While a sequence runs, the step changes only the temporary override: it starts
                // from the previous override or, if none, from the current color's luminosity, and
                // is applied on the next timer tick.
                if (this._tempSequenceBrightness.HasValue)
                {
                    oldBrightness = (byte)this._tempSequenceBrightness;
                }
                else
                {
                    oldBrightness = _CurrentColor.Luminosity;
                }

                newBrightness = oldBrightness * 1.05f;
                if ((byte)newBrightness.Value == oldBrightness) newBrightness = oldBrightness + 1;
                if (newBrightness > 240) newBrightness = 240;

                //update temp brightness
                this._tempSequenceBrightness = (byte)newBrightness.Value;
            }

            // update shared property for imported outer luminosity value
            if (this._SPInSetBrightness != null)
            {
                // Sends the new brightness on SetBrightness so that property reflects the step
                // result.
                if (newBrightness == null)
                {
                    this._SPInSetBrightness.SendValue(null);
                }
                else
                {
                    this._SPInSetBrightness.SendValue((byte)newBrightness.Value);
                }
            }
        }


        /// <summary>
        /// SpReceived_DecreaseBrightness
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_DecreaseBrightness(object value, DateTime TimeStamp, SharedProperty sp)
        {
            float? newBrightness = null;

            if (!this._ColorShowData.SequenceActive)
            {

                // decrease brightness
                newBrightness = _CurrentColor.Luminosity * 0.95f;
                // Lowers luminosity by 5%, e.g. 100 gives 95. When truncation leaves it unchanged
                // (0 * 0.95 = 0), the step falls back to -1 and is then clamped to 0; 1 * 0.95
                // truncates straight to 0.
                if ((byte)newBrightness.Value == _CurrentColor.Luminosity) newBrightness = _CurrentColor.Luminosity - 1;
                if (newBrightness < 0) newBrightness = 0;

                // update local brightness
                this._CurrentColor.Luminosity = (byte)newBrightness.Value;

                // update current color
                this.SetColor(this._CurrentColor, true, true, null);
            }
            else
            {
                // check for temp brightness , otherwise use color of bank
                byte oldBrightness;
                // Same override logic as the increase handler, starting from the override or the
                // current luminosity.
                if (this._tempSequenceBrightness.HasValue)
                {
                    oldBrightness = (byte)this._tempSequenceBrightness;
                }
                else
                {
                    oldBrightness = _CurrentColor.Luminosity;
                }

                newBrightness = oldBrightness * 0.95f;
                if ((byte)newBrightness.Value == oldBrightness) newBrightness = oldBrightness - 1;
                if (newBrightness < 0) newBrightness = 0;

                //update temp brightness
                this._tempSequenceBrightness = (byte)newBrightness.Value;


            }

            // update shared property for imported outer luminosity value
            if (this._SPInSetBrightness != null)
            {
                if (newBrightness == null)
                {
                    this._SPInSetBrightness.SendValue(null);
                }
                else
                {
                    this._SPInSetBrightness.SendValue((byte)newBrightness.Value);
                }
            }
        }

        /// <summary>
        /// SpReceived_SetBrightness
        /// </summary>
        /// <param name="value"></param>
        /// <param name="TimeStamp"></param>
        /// <param name="sp"></param>
        public void SpReceived_SetBrightness(object value, DateTime TimeStamp, SharedProperty sp)
        {
            if (!this._ColorShowData.SequenceActive)
            {

                // The value is used as the internal luminosity directly, with no ScaleLuminosity
                // mapping, unlike HandleSetLuminosity.
                this._CurrentColor.Luminosity = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
                this.SetColor(this._CurrentColor, true, true, null);
            }
            else
            {
                // During a sequence only the override is set; the next timer tick applies it to
                // the bank color.
                this._tempSequenceBrightness = Convert.ToByte(SydefenValueConverter.ConvertToNumericDotNetType(value));
            }
        }
        #endregion sps

        #region implementation


        /// <summary>
        /// InitColorShow
        /// </summary>
        private void InitColorShow()
        {
            SimpleTrace.Info("Component Init started: " + this.Name);
            int timetaken = Environment.TickCount;
            
            try
            {
                // Runs after all components are turned on, using the data loaded in
                // AfterLoad/TurnOn.
                if (this._Property_SendDefaultColorOnStartup)
                {
                    // StartColorIndex is 1-based, e.g. 3 shows bank slot 2 and sends 3 as the bank
                    // status. 0 gives -1 and indexes beyond the bank are skipped.
                    int newIndx = this._Property_StartColorIndex - 1;
                    if ((newIndx > -1) && (newIndx < this._ColorShowData.ColorSequence.Count()))
                    {
                        this.SetColor(this._ColorShowData.ColorSequence[newIndx], true, true, Convert.ToByte(newIndx));
                    }
                }
                else
                {
                    // Without a start color, the current color becomes black with luminosity 120
                    // and nothing is sent; with ScaleLuminosity on, SetColor would report 120 as
                    // 0.
                    this._CurrentColor = new ColorEntry(0, 0, 0, 120, false);
                }

                // An existing timer is reused; detaching the handler first keeps it subscribed
                // only once after the += below.
                if (this._SequenceTimer == null)
                {
                    this._SequenceTimer = new System.Timers.Timer();
                }
                else
                {
                    this._SequenceTimer.Elapsed -= SequenceTimer_Elapsed;
                }

                // SequenceColorPeriod is in seconds, converted to milliseconds.
                this._SequenceTimer.Interval = this._ColorShowData.SequenceColorPeriod * 1000;
                this._SequenceTimer.Elapsed += SequenceTimer_Elapsed;

                // A sequence persisted as active resumes, sending its first color immediately.
                if (this._ColorShowData.SequenceActive)
                {
                    this.StartSequence(false);
                }
                this.UpdateDisplay();
            }
            catch (Exception ex)
            {
                // Only the message is logged, and the timing line below still runs.
                SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + ex.Message);
            }

            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", this.Name, Environment.TickCount - timetaken));
        }

        /// <summary>
        /// RuntimeValuesLoad
        /// </summary>
        private void RuntimeValuesLoad()
        {
            object val;
            // Returns null when the store is not connected or holds nothing under this key, and a
            // new empty ColorShowData is used then.
            val = this.ConfigValuesLoad("ColorShowData");
            if (val != null)
            {
                this._ColorShowData = (ColorShowData)val;
            }
            else
            {
                this._ColorShowData = new ColorShowData();
            }

        }

        /// <summary>
        /// RuntimeValuesStore
        /// </summary>
        private void RuntimeValuesStore()
        {
            // Persists the whole ColorShowData object under one key; does nothing when the store
            // is not connected.
            this.ConfigValuesStore("ColorShowData", this._ColorShowData);
        }

        
        /// <summary>
        /// ShowColorAtIndex
        /// </summary>
        /// <param name="index"></param>
        /// <param name="updateIndexSp"></param>
        private void ShowColorAtIndex(byte index, bool updateIndexSp = true)
        {
            // The index must be inside ColorSequence. Null or undefined entries are skipped, so
            // empty slots change nothing.
            ColorEntry tclr = _ColorShowData.ColorSequence[index];
            if ((tclr != null) && (!tclr.Undefined))
            {
                // Passing the index makes SetColor report the bank status as index+1.
                this.StopSequenceAndSetColor(tclr, true, true, index, updateIndexSp);
            }
        }
        /// <summary>
        /// SequenceTimer_Elapsed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SequenceTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                // A tick can arrive after the sequence was stopped, so the flag is checked first.
                if (this._ColorShowData.SequenceActive)
                {
                    // The entry built here is replaced at once by the clone below.
                    ColorEntry nextCol = new ColorEntry();
                    byte nextColBankIndex = 0;
                    // A clone is taken so that applying the temporary brightness below does not
                    // change the bank entry.
                    nextCol = ((ColorEntry)_ColorShowData.GetNextColorInSequence(out nextColBankIndex).Clone());

                    if (!nextCol.Undefined)
                    {
                        // use temporary brightness
                        if (this._tempSequenceBrightness.HasValue)
                        {
                            // The override from brightness steps during the sequence replaces the
                            // bank color's luminosity.
                            nextCol.Luminosity = this._tempSequenceBrightness.Value;
                        }
                        this.SetColor(nextCol, true, true, nextColBankIndex);
                    }

                    // A non-looping sequence stops after showing its last color and sends false on
                    // the start/stop property.
                    if ((!this._ColorShowData.SequenceLoop) && (!this._ColorShowData.SequenceHasMoreColorsLeft()))
                    {
                        this.StopSequence(true);
                    }
                }
            }
            catch (ThreadAbortException) //go on in catch-bock
            {
                // Thread.ResetAbort cancels a pending abort, so the timer thread carries on
                // instead of ending.
                Thread.ResetAbort();
            }
            catch (Exception exc)
            {
                // Other exceptions are logged so the timer keeps firing.
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// ToggleStartStopSequence
        /// </summary>
        private void ToggleStartStopSequence()
        {
            // Decides from the persisted flag, not from the static SequenceActive parameter.
            if (this._ColorShowData.SequenceActive)
            {
                this.StopSequence(true);
            }
            else
            {
                this.StartSequence(true);
            }

        }

        /// <summary>
        /// SetColorMode
        /// </summary>
        /// <param name="cm"></param>
        private void SetColorMode(ColorShowMode cm)
        {
            if (cm == ColorShowMode.RGBW_Mode)
            {
                // Each luminosity property is added only if absent, so switching to RGBW twice
                // does not register it twice.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName("ColorLuminosity");
                if (sp == null)
                {
                    this._SPInOutLuminosity = this.SharedProperties.AddSharedProperty(this.GetID, "ColorLuminosity", typeof(byte),
                new Type[] { typeof(byte) }, this.SpReceived_Luminosity, null, true, false);
                }

                sp = SharedProperties.GetSharedPropertyByInternalName("ColorLuminosityInOnly");
                if (sp == null)
                {
                    this._SPInLuminosity = this.SharedProperties.AddSharedProperty(this.GetID, "ColorLuminosityInOnly",
                        new Type[] { typeof(byte) }, this.SpReceived_Luminosity_InOnly, null, true, false);
                }
            }
            else
            {
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName("ColorLuminosity");
                if (sp != null)
                {
                    // Removes both luminosity properties if present and clears the fields;
                    // SetColor then skips the luminosity output.
                    SharedProperties.RemoveSharedProperty(sp);
                }

                sp = SharedProperties.GetSharedPropertyByInternalName("ColorLuminosityInOnly");
                if (sp != null)
                {
                    SharedProperties.RemoveSharedProperty(sp);
                }
                this._SPInOutLuminosity = null;
                this._SPInLuminosity = null;
            }
        }
        /// <summary>
        /// StartSequence
        /// </summary>
        /// <param name="updateSp"></param>
        private void StartSequence(bool updateSp)
        {
            //remove temp brightvalue
            this._tempSequenceBrightness = null;


            // The override cleared above means a new run starts from the bank colors' own
            // luminosity.
            if (this._ColorShowData != null)
            {
                //initialisation
                this._ColorShowData.SequenceActive = true;
                // Marked active and persisted before the first color, so a restart resumes the
                // sequence.
                this.RuntimeValuesStore();

                if (updateSp)
                {
                    this._SPInOutSequnceStartStop.SendValue(true);
                }

                // A non-looping run restarts from the first color; a looping run continues
                // wherever GetNextColorInSequence left off.
                if (!this._ColorShowData.SequenceLoop)
                {
                    this._ColorShowData._CurrentColorIndex = 0;
                    this._ColorShowData.ResetSequence = true;
                }

                //get first Color
                ColorEntry nextCol = new ColorEntry();
                byte nextColBankIndex = 0;
                // The first color is shown at once rather than after one timer interval.
                nextCol = _ColorShowData.GetNextColorInSequence(out nextColBankIndex);

                // After the first color the timer starts only when looping or colors remain;
                // otherwise StopSequence ends the run at once, e.g. a non-looping bank with a
                // single color.
                if (nextCol != null)
                {
                    if (!nextCol.Undefined)
                    {
                        this.SetColor(nextCol, true, true, nextColBankIndex);
                    }
                    else
                    {
                        // An undefined first entry sends no color, only an editor refresh.
                        this.UpdateDisplay();
                    }
                }

                //start timer if sequence not empty
                if (this._ColorShowData.SequenceLoop || this._ColorShowData.SequenceHasMoreColorsLeft())
                {
                    // start the timer
                    this._SequenceTimer.Start();
                }
                else
                {
                    // just stop sequence
                    this.StopSequence(updateSp);
                }
            }
        }


        /// <summary>
        /// StopSequence
        /// </summary>
        /// <param name="updateSp"></param>
        private void StopSequence(bool updateSp)
        {
            //update sequencArcive property
            this._ColorShowData.SequenceActive = false;
            // Persists the inactive state and stops the timer, even when no sequence was running.
            this.RuntimeValuesStore();

            //stop timer
            this._SequenceTimer.Stop();

            if (updateSp)
            {
                // The state goes back on the start/stop property only when the caller asks for it.
                this._SPInOutSequnceStartStop.SendValue(false);
            }

            //inform editor about new state of SequenceActive
            UpdateDisplay();
        }

        /// <summary>
        /// UpdateDisplay
        /// </summary>
        private void UpdateDisplay()
        {
            // Builds the editor snapshot: current color, full show data, mode and a sender tag.
            ColorShowToEditorData data = new ColorShowToEditorData();
            data.CurrentShownColor = this._CurrentColor;
            data.ColorShowData = this._ColorShowData;
            data.ColorMode = this._Property_ColorMode;
            data.Sender = ColorShowDataSender.ColorShowComponent;

            // Sends the live objects, not copies.
            this._SPInOutColorShowEditor.SendValue(data);
        }

        /// <summary>
        /// StopSequenceAndSetColor
        /// </summary>
        /// <param name="color"></param>
        /// <param name="updateColorSps"></param>
        /// <param name="updateColorPacketSp"></param>
        /// <param name="index"></param>
        /// <param name="updateIndexSp"></param>
        private void StopSequenceAndSetColor(ColorEntry color, bool updateColorSps, bool updateColorPacketSp, byte? index, bool updateIndexSp = true)
        {
            // Every manual color ends the sequence: the flag is persisted as false, false is sent
            // on the start/stop property and the editor is updated twice, once by SetColor and
            // once by StopSequence.
            this.SetColor(color, updateColorSps, updateColorPacketSp, index, updateIndexSp);
            this.StopSequence(true);
        }



        /// <summary>
        /// SetColor
        /// </summary>
        /// <param name="color"></param>
        /// <param name="updateColorSps"></param>
        /// <param name="updateColorPacketSp"></param>
        /// <param name="index"></param>
        /// <param name="updateIndexSp"></param>
        private void SetColor(ColorEntry color, bool updateColorSps, bool updateColorPacketSp, byte? index, bool updateIndexSp = true)
        {
            // Serialises color output between the timer thread and the property handlers.
            lock (lockSequence)
            {
                try
                {
                    // The bank status is 1-based on the bus, so slot 2 is sent as 3.
                    if ((updateIndexSp) && (index != null))
                    {
                        this._SPOutCurrentColorBank.SendValue(new DataPoint8BitUnsignedValue((byte)(index + 1)));
                    }

                    // A copy of the caller's entry is stored. Later brightness handlers mutate
                    // _CurrentColor.Luminosity in place, and the copy keeps that change from
                    // reaching the entry passed in, including a bank entry from ShowColorAtIndex.
                    this._CurrentColor = (ColorEntry)color.Clone();

                    if (updateColorPacketSp) // (in/out)
                    {
                        //RGBW out
                        string rgbwHexString = this.GetColorPacketStringFromColor(color);
                        // The hex string sent here is the full RGBW packet from
                        // GetColorPacketStringFromColor.
                        this._SPInOutColorPacketRgbWHex.SendValue(rgbwHexString);

                        //RGB out as hex-string
                        try
                        {
                            // Drops the last two hex characters, the final byte, for the RGB hex
                            // output; the empty catch covers strings shorter than two characters.
                            String hexrgb = rgbwHexString.Substring(0, rgbwHexString.Length - 2);
                            this._SPOutColorPacketRgbHex.SendValue(hexrgb);
                        }
                        catch
                        { }

                        //RGBW out as hex-bytearray
                        String newRgbWStr = "";
                        // Inserts a space after every pair of hex characters except the last, e.g.
                        // "FF8000F0" becomes "FF 80 00 F0", the form DataPointByteArrayValue.Parse
                        // reads.
                        for (int n = 0; n < rgbwHexString.Length; n++)
                        {
                            newRgbWStr += rgbwHexString[n];

                            if ((n + 1) % 2 == 0 && (n < rgbwHexString.Length - 1)) //exclude trailing space
                            {
                                newRgbWStr += " ";
                            }
                        }

                        DataPointByteArrayValue newByteArray = new DataPointByteArrayValue();
                        newByteArray.Parse(newRgbWStr);

                        this._SPInOutColorPacketRgbWBytes.SendValue(newByteArray);

                        // Keeps the first six hex characters, i.e. the RGB bytes.
                        rgbwHexString = rgbwHexString.Substring(0, 6);

                        //RGB out as DataPointByteArrayValue
                        newRgbWStr = "";
                        for (int n = 0; n < rgbwHexString.Length; n++)
                        {
                            newRgbWStr += rgbwHexString[n];

                            if ((n + 1) % 2 == 0 && (n < rgbwHexString.Length - 1)) //exclude trailing space
                            {
                                newRgbWStr += " ";
                            }
                        }

                        newByteArray = new DataPointByteArrayValue();
                        newByteArray.Parse(newRgbWStr);

                        this._SPOutColorPacketRgbBytes.SendValue(newByteArray);

                        // The variable was cut to six characters above, so the full string is
                        // taken again for the 6-octet packet.
                        rgbwHexString = this.GetColorPacketStringFromColor(color);

                        //RGBW conversion from hex string to 4 OctetArrayValue - 4Byte
                        newRgbWStr = "";
                        for (int n = 0; n < rgbwHexString.Length; n++)
                        {
                            newRgbWStr += rgbwHexString[n];

                            if ((n + 1) % 2 == 0 && (n < rgbwHexString.Length - 1)) //exclude trailing space
                            {
                                newRgbWStr += " ";
                            }
                        }

                        newByteArray = new DataPointByteArrayValue();
                        newByteArray.Parse(newRgbWStr);


                        //RGBW out as DataPoint6OctetGenericValue
                        DataPoint6OctetGenericValue finalColor = new DataPoint6OctetGenericValue();

                        byte[] final = new byte[6];

                        byte[] buf = newByteArray.GetDataPointByteArrayValue();
                        // Only a four-byte RGBW packet produces the 6-octet output; its last two
                        // bytes are set to 0 and 15.
                        if (buf.Length == 4)
                        {
                            final[0] = buf[0];
                            final[1] = buf[1];
                            final[2] = buf[2];
                            final[3] = buf[3];
                            final[4] = 0;
                            final[5] = 15;

                            if (finalColor != null)
                            {
                                finalColor.SetDataPoint6ByteGenericValue(final);
                                this._SPInOutColorPacketRgbw6Byte.SendValue(finalColor);
                            }
                        }

                    }

                    // The RGB channel outputs get the Resulting values, not the base ones.
                    if (updateColorSps)
                    {
                        //set rgb
                        this._SPInOutColorRed.SendValue(color.ResultingRgbRed);
                        this._SPInOutColorGreen.SendValue(color.ResultingRgbGreen);
                        this._SPInOutColorBlue.SendValue(color.ResultingRgbBlue);

                        //set luminosity
                        if (this._SPInOutLuminosity != null)
                        {
                            byte lum = color.Luminosity;
                            // Inverts the input mapping: above 120 the value becomes 2.125 * L -
                            // 255, e.g. 240 gives 255 and 180 gives 127.5, which the cast
                            // truncates to 127. 120 or below gives 0.
                            if (this._Property_ScaleLuminosity)
                            {
                                lum = 0;
                                if (color.Luminosity > 120)
                                {
                                    lum = (byte)Math.Min(255.0, 2.125 * color.Luminosity - 255);
                                }
                            }

                            this._SPInOutLuminosity.SendValue(lum); //max 240 ->255
                        }
                    }

                    // CIE xyY is computed from the resulting RGB values.
                    xyYPoint lum2 = ColorSpaceCIE.rgb2xyY(color.ResultingRgbRed, color.ResultingRgbGreen, color.ResultingRgbBlue); // with CIE lib

                    this._SPOutCIEx.SendValue(lum2.X);
                    this._SPOutCIEy.SendValue(lum2.Y);
                    this._SPOutCIEY.SendValue(lum2.Bri);


                    // x and y are scaled by 65535 and stored as big-endian 16-bit values, e.g. x =
                    // 0.3127 gives 20492 = 0x50 0x0C. Y is scaled by 255 and keeps its low byte,
                    // and the last byte is fixed at 3.
                    int x = (int)(lum2.X * 65535);
                    int y = (int)(lum2.Y * 65535);
                    int Y = (int)(lum2.Bri * (255 * 1));

                    byte[] buf5 = new byte[6];
                    buf5[0] = (byte)((x & 0xFF00) >> 8);
                    buf5[1] = (byte)((x & 0xFF));
                    buf5[2] = (byte)((y & 0xFF00) >> 8);
                    buf5[3] = (byte)((y & 0xFF));
                    buf5[4] = (byte)(Y & 0xFF);
                    buf5[5] = (byte)3;

                    DataPoint6OctetGenericValue buf592 = new DataPoint6OctetGenericValue();
                    buf592.SetDataPoint6ByteGenericValue(buf5);

                    this._SPOutCIEYColorPacketYxy6Byte.SendValue(buf592);

                    //HSL 240
                    this._SPOutColorHslH_240.SendValue(color.ResultingHslH);
                    // Scaled HSL/HSV values go out here, the unscaled ones just below.
                    this._SPOutColorHslS_240.SendValue(color.ResultingHslS);
                    this._SPOutColorHslL_240.SendValue(color.ResultingHslL);
                    this._SPOutColorHsvH_240.SendValue(color.ResultingHsvH);
                    this._SPOutColorHsvS_240.SendValue(color.ResultingHsvS);
                    this._SPOutColorHsvV_240.SendValue(color.ResultingHsvV);

                    //HSL360,..
                    this._SPOutColorHslH_360.SendValue(color.ResultingHslH_Unscaled);
                    // The unscaled values also feed the byte packets built next.
                    this._SPOutColorHslS_100.SendValue(color.ResultingHslS_Unscaled);
                    this._SPOutColorHslL_100.SendValue(color.ResultingHslL_Unscaled);
                    this._SPOutColorHsvH_360.SendValue(color.ResultingHsvH_Unscaled);
                    this._SPOutColorHsvS_100.SendValue(color.ResultingHsvS_Unscaled);
                    this._SPOutColorHsvV_100.SendValue(color.ResultingHsvV_Unscaled);

                    //HSL-OpenCYTEZA SP
                    string HexStr2 = color.ResultingHslH_Unscaled.ToString("X4") + color.ResultingHslS_Unscaled.ToString("X2") + color.ResultingHslL_Unscaled.ToString("X2");
                    // The HSL packet is hue as four hex digits plus two each for S and L, e.g. H
                    // 210, S 50, L 40 give "00D2" "32" "28", spaced as "00 D2 32 28".
                    String newHexStringHsl = "";
                    for (int n = 0; n < HexStr2.Length; n++)
                    {
                        newHexStringHsl += HexStr2[n];

                        if ((n + 1) % 2 == 0 && (n < HexStr2.Length - 1)) //exclude trailing space
                        {
                            newHexStringHsl += " ";
                        }
                    }

                    DataPointByteArrayValue newByteArrayHsl = new DataPointByteArrayValue();
                    newByteArrayHsl.Parse(newHexStringHsl); //"HH HH SS LL"
                    this._SPOutColorPacketHSLBytes.SendValue(newByteArrayHsl);

                    //HSV-OpenCYTEZA SP
                    string HexStr3 = color.ResultingHsvH_Unscaled.ToString("X4") + color.ResultingHsvS_Unscaled.ToString("X2") + color.ResultingHsvV_Unscaled.ToString("X2");
                    // Same four-byte layout for HSV, with value in place of lightness.
                    String newHexStringHsv = "";
                    for (int n = 0; n < HexStr3.Length; n++)
                    {
                        newHexStringHsv += HexStr3[n];

                        if ((n + 1) % 2 == 0 && (n < HexStr3.Length - 1)) //exclude trailing space
                        {
                            newHexStringHsv += " ";
                        }
                    }

                    DataPointByteArrayValue newByteArrayHsv = new DataPointByteArrayValue();
                    newByteArrayHsv.Parse(newHexStringHsv); //"HH HH SS VV"
                    this._SPOutColorPacketHSVBytes.SendValue(newByteArrayHsv);

                    //current onoff off state
                    if (color.ResultingRgbRed == 0 && color.ResultingRgbGreen == 0 && color.ResultingRgbBlue == 0)
                    {
                        // Off only when all three resulting channels are 0.
                        this._SPOutOnOffState.SendValue(false);
                    }
                    else
                    {
                        this._SPOutOnOffState.SendValue(true);
                    }

                    // Refreshes the editor after every output is sent.
                    this.UpdateDisplay();

                }
                catch (Exception ex)
                {
                    // An exception skips the outputs that follow it in this call and is only
                    // logged.
                    SimpleTrace.Error("ColorShow SetColor() Exception: " + ex.Message);
                }
            }
        }


        /// <summary>
        /// GetColorPacketStringFromColor
        /// </summary>
        /// <param name="color"></param>
        /// <returns></returns>
        private string GetColorPacketStringFromColor(ColorEntry color)
        {
            // The packet string comes from ColorEntry.RGBLToHex; the trimming in SetColor relies
            // on its byte order.
            return color.RGBLToHex();
        }
        #endregion implementation


        #region implementation IDataConfigAccess

        /// <summary>
        /// ConnectToRTConfigDataStore
        /// </summary>
        /// <param name="acc"></param>
        public void ConnectToRTConfigDataStore(ConfigDbAccessManager acc)
        {
            // Until this is called, loads return null and stores are skipped.
            this._RTConfigValues = acc;
        }

        /// <summary>
        /// DisconnectFromRTConfigDataStore
        /// </summary>
        public void DisconnectFromRTConfigDataStore()
        {
            this._RTConfigValues = null;
        }


        /// <summary>
        /// get value from the value store of the main help component
        /// </summary>
        /// <param name="sName"></param>
        /// <returns></returns>
        public object ConfigValuesLoad(string sName)
        {
            // Without a store, a warning is logged and null returned, so RuntimeValuesLoad falls
            // back to new data.
            if (this._RTConfigValues == null)
            {
                SimpleTrace.Warning("RTConfigValues instance is null.");
                return null;
            }
            else
            {
                // Values are keyed by this component's AutoIncrementID together with the name.
                return this._RTConfigValues.GetValue(this.AutoIncrementID, sName);
            }
        }

        /// <summary>
        /// store value in value store of main help component
        /// </summary>
        /// <param name="sName"></param>
        /// <param name="Value"></param>
        public void ConfigValuesStore(string sName, object Value)
        {
            // Without a store, the value is dropped without a warning.
            if (this._RTConfigValues != null)
            {
                this._RTConfigValues.SetValue(this.AutoIncrementID, sName, Value);
            }
        }


        /// <summary>
        /// GetConfigManager
        /// </summary>
        /// <returns></returns>
        public ConfigDbAccessManager GetConfigManager()
        {
            return this._RTConfigValues;
        }

        /// <summary>
        /// GetPropertyNames
        /// </summary>
        /// <returns></returns>
        public StringList GetPropertyNames()
        {
            // ColorShowData is the only name this component loads and stores.
            StringList names = new StringList();
            names.Add("ColorShowData");
            return names;
        }
        #endregion implementation IDataConfigAccess

    }
}///<-- namespace Sydefen.ComponentProvider.Components.ColorShow
