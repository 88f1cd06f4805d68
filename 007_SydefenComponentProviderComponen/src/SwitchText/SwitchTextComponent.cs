/*
 * Turns two shared-property inputs into view packets for a switch-text widget. A display value
 * arrives on "Wertanzeige". It is cut after a "$%&" marker, optionally replaced by a configured
 * text for its integer part, reduced to a byte-array value if it is a generic octet data point,
 * stored, and sent. A boolean on "Eingangswert" sets which switch state the view shows. Both
 * handlers change the shared fields and send under one lock, so every SwitchTextTCDP carries the
 * latest value together with the latest state. InitStaticProperties must register "TextList" and
 * "ShowTextFromList" before AfterLoad or any trigger reads them through the typed property
 * wrappers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Forms;
using Sydefen.Component.Definitions;
using Sydefen.ComponentUtils.Attributes;
using Sydefen.Definitions;
using Sydefen.Definitions.Component;
using Sydefen.Definitions.Component.Visibility;
using Sydefen.Definitions.LogicLink;
using Sydefen.Definitions.Page;
using Sydefen.Definitions.RuntimeValue;
using Sydefen.Definitions.SwitchText;
using Sydefen.Definitions.Timeline;
using Sydefen.Definitions.Time;
using Sydefen.Definitions.Widgets;
using Sydefen.Definitions.Diagnostic;
using Sydefen.Definitions.Logging;
using Sydefen.Definitions.Logging.Log;
using Sydefen.Component.Definitions.Message;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Generics;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Diagnostic.SmartDebug;
using Sydefen.Utils.RuntimeValue;
using Sydefen.Utils.Execution;
using Sydefen.Utils.Time;
using Sydefen.Utils.DynamicProperty;
using Sydefen.DataPackets;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Layer.Communication.ViewModel;
using Sydefen.Component.IO;
using Sydefen.Utils.IO;
using Sydefen.Definitions.Translation;
using Sydefen.Definitions.DataPoint;

using System.Globalization;
using System.Threading;
using System.Xml.Serialization;
using System.Xml;
using System.IO;


namespace Sydefen.ComponentProvider.Components.SwitchText
{
    public class SwitchTextComponent : SydefenVisibleComponent
    {
        #region Globals
        /// <summary>
        /// Holds the enum's default until the first "Eingangswert" value arrives. Written under
        /// _lock by InputValueReceived and copied into every outgoing packet.
        /// </summary>
        private SwitchTextState _SwitchTextState;
        private string _DisplayMessage = String.Empty;
        /// <summary>
        /// Last display value after marker stripping, text replacement and generic-type patching.
        /// While it is null, packets are sent with ValueReceived left null.
        /// </summary>
        private object _LastValueReceived = null;
        /// <summary>
        /// Guards _SwitchTextState and _LastValueReceived together with the send that follows each
        /// change, so two handlers running at once cannot interleave a state update with another
        /// handler's packet.
        /// </summary>
        private readonly object _lock = new object();

        #endregion

        #region Properties
        #region Shared Properties

        /// <summary>
        /// Shared Property to receive the switch text from the bus
        /// </summary>
        private SharedProperty _SPWertanzeige
        {
            get;
            set;
        }

        /// <summary>
        /// Shared Property to receive the input value from the bus
        /// </summary>
        private SharedProperty _SPInputSwitch
        {
            get;
            set;
        }

        /// <summary>
        /// Shared property to trigger the voice
        /// </summary>
        private SharedProperty _SPTriggerVoice
        {
            get;
            set;
        }
        #endregion
        #endregion

        public SwitchTextComponent()
            : base()
        {
            // mark the big color property for the user interface
            this.HasTextColorSp = true;
        }

        /// <summary>
        /// Build-in text repesentation funcitonality
        /// </summary>
        private Dictionary<int, string> PredefinedStrings = new Dictionary<int, string>();

        /// <summary>
        /// Property for predefined text representation
        /// </summary>
        private TextChannelList PropertyChannels
        {
            get
            {
                // The key must match the one registered in InitStaticProperties and routed in
                // TriggerValue; the cast assumes the stored object is a TextChannelList.
                return (TextChannelList)this.GetValue("TextList");
            }
            set
            {
                this.SetValue("TextList", value);
            }
        }

        /// <summary>
        /// Property for text representation usage
        /// </summary>
        private bool PropertyShowTextFromList
        {
            get
            {
                // Unboxes the stored value, so anything other than a boxed bool under
                // "ShowTextFromList" throws here.
                return (bool)this.GetValue("ShowTextFromList");
            }
            set
            {
                this.SetValue("ShowTextFromList", value);
            }
        }

        /// <summary>
        /// Get text from client
        /// </summary>
        /// <param name="number">Number to search</param>
        /// <param name="text">Textrepresentation</param>
        /// <returns>True: if Number is known</returns>
        private bool GetTextFromNumber(int number, out string text)
        {
            // When the number is not configured, text is set to "n.a." and false is returned; the
            // only caller uses the text just when the result is true, so "n.a." never replaces a
            // value.
            bool ret = PredefinedStrings.ContainsKey(number);

            if (ret)
                text = PredefinedStrings[number];
            else
                text = "n.a.";

            return ret;
        }

        /// <summary>
        /// Load required data after configuration
        /// </summary>
        public override void AfterLoad()
        {
            // Base loading runs first so the configured "TextList" is in place before it is copied
            // into PredefinedStrings.
            base.AfterLoad();

            // Fill buffer array
            // Build a second array for storing the predefined text
            foreach (TextChannel tc in this.PropertyChannels.Values)
            {
                // When two channels share a number, the one enumerated first wins here: channels
                // {1:"Open"}, {1:"Closed"} leave 1 → "Open". TriggerTextList overwrites instead.
                if (!PredefinedStrings.ContainsKey(tc.Number))
                    PredefinedStrings.Add(tc.Number, tc.Text);
            }
        }
        #region Main-Methods

        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            // add shared property
            this._SPWertanzeige = this.SharedProperties.AddSharedProperty(
                this.GetID,
                "Wertanzeige",
                                new Type[] {
                    typeof(double),
                    typeof(byte),
                    typeof(sbyte),
                    typeof(float),
                    typeof(string),
                    typeof(bool),
                    typeof(int),
                    typeof(DateTime),
                    typeof(DataPointValue),
                    typeof(TimeSpan)
                },
                DisplayValueReceived,
                null,
                true,
                true);

            // Accepts only bool. A null delivered here is treated by InputValueReceived as an
            // unknown state.
            this._SPInputSwitch = this.SharedProperties.AddSharedProperty(
                this.GetID,
                "Eingangswert",
                new Type[] { typeof(bool) },
                InputValueReceived,
                null,
                true,
                true);

            // Add new properties for Datapoint types
            this.AddProperty("TextList", typeof(TextChannelList), 0, new TextChannelList());
            // Defaults to false, so numeric display values pass through unchanged until the list
            // mode is switched on.
            this.AddProperty("ShowTextFromList", typeof(bool), 0, false);
        }

        /// <summary>
        /// Do an initialisation after all components have been turned on
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            // Pushes an initial packet with the voice flag off, so the view receives the current
            // state and value (possibly none yet) once every component is running.
            this.SendDataToViewModel(false);
        }

        #endregion

        #region Trigger-Methods

        /// <summary>
        /// Unboxing with (bool) needs a boxed bool. Any other type raises InvalidCastException,
        /// which is logged, reported through errorMessage, and makes the method return false.
        /// </summary>
        public bool TriggerShowTextFromList(object value, ref string errorMessage)
        {
            bool ret = false;

            try
            {
                this.PropertyShowTextFromList = (bool)value;

                ret = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                errorMessage = Ex.Message;
            }

            return ret;
        }

        /// <summary>
        /// Stores the new list, then merges it into PredefinedStrings: new numbers are added and
        /// existing numbers take the new text. Numbers missing from the new list keep their old
        /// text, e.g. old {1:"A",2:"B"} plus new {2:"C"} gives {1:"A",2:"C"}. No packet is sent, so
        /// the change shows with the next received value.
        /// </summary>
        public bool TriggerTextList(object value, ref string errorMessage)
        {
            bool ret = false;

            try
            {
                this.PropertyChannels = (TextChannelList)value;

                // Renew the list container
                foreach (TextChannel tc in this.PropertyChannels.Values)
                {
                    if (!PredefinedStrings.ContainsKey(tc.Number))
                        PredefinedStrings.Add(tc.Number, tc.Text);
                    else
                        PredefinedStrings[tc.Number] = tc.Text;
                }

                ret = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                errorMessage = Ex.Message;
            }

            return ret;
        }

        #endregion

        #region Event Handling
        /// <summary>
        /// Spracht den Trigger aus, wenn auf das Shared Property ein Empfang stattgefunden hat.
        /// </summary>
        /// <param name="value">Empfangener Wert am Shared Property.</param>
        private void TriggerVoiceReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Check for null reference
            if (value != null)
            {
                // Value holder
                bool bTriggerValue = false;

                // If conversion fails, the flag stays false and a packet is still sent, so the
                // view is refreshed without the voice flag. Convert.ToBoolean accepts bools,
                // numbers (non-zero is true) and the strings "True"/"False".
                try
                {
                    // Convert to dotnet boolean type
                    bTriggerValue = Convert.ToBoolean(value);
                }
                catch (FormatException Ex)
                {
                    SimpleTrace.Warning(Ex.ToString());
                }
                catch (InvalidCastException Ex)
                {
                    SimpleTrace.Warning(Ex.ToString());
                }

                this.SendDataToViewModel(bTriggerValue);
            }
        }

        /// <summary>
        /// Neuer Wert in Eingang erhalten
        /// </summary>
        /// <param name="value">Neuer Wert</param>
        /// <param name="timestamp">Empfangszeitpunkt</param>
        /// <param name="sharedProperty">SP</param>
        private void InputValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool myswitch = false;
            try
            {
                // The state is set and sent inside the lock, so the packet carries this state
                // together with the last display value. Null gives AllChannels, true gives
                // Switch1, and false gives Switch0. A failed conversion throws before the send and
                // is only logged.
                lock (_lock)
                {
                    // Null reference check
                    if (value == null)
                    {
                        // Unknown state
                        _SwitchTextState = SwitchTextState.AllChannels;
                    }
                    else
                    {
                        // Convert to the static type of the switch (bool)
                        myswitch = SydefenValueConverter.ConvertToBooleanDotNetType(value);

                        // Switch value
                        _SwitchTextState = myswitch ? SwitchTextState.Switch1 : SwitchTextState.Switch0;
                    }
                    // Final graphic update
                    this.SendDataToViewModel(false);
                }
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
            }
        }

        /// <summary>
        /// Neuer Wert in Wertanzeige erhalten
        /// </summary>
        /// <param name="value">Neuer Wert</param>
        /// <param name="timestamp">Empfangszeitpunkt</param>
        /// <param name="sharedProperty">SP</param>
        private void DisplayValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // this event handler is running in an own thread, so no busy activity is allowed!

            try
            {
                // Interpret the value before the conversion
                if (value != null)
                {
                    // Every value is turned into text to look for the marker. Only when the marker
                    // is present does the value become the substring after the first occurrence;
                    // otherwise the original object and its type are kept.
                    string foo_str = value.ToString();
                    if (foo_str.Contains("$%&"))
                    {
                        // Example: "abc$%&42" has the marker at 3, so startpos is 6, len is 8 - 6
                        // = 2, and the value becomes "42". For "a$%&b$%&c" the result is "b$%&c".
                        int startpos = foo_str.IndexOf("$%&");
                        startpos = startpos + 3;
                        int len = foo_str.Length - startpos;
                        value = foo_str.Substring(startpos, len);
                    }
                }

                // Replace value with the predefined text
                value = this.ReplaceByTextRepresentationIfRequired(value);

                // Is it a generic DP Type? than reduce it to its byte array
                //  just in this place! to preserve the original value for
                //  the possible edit element!
                value = this.PatchGenericDPT(value);

                // Lock mechanism
                lock (_lock)
                {
                    // Save last value
                    _LastValueReceived = value;

                    // Update visualization
                    this.SendDataToViewModel(false);
                }
            }
            catch (Exception Ex)
            {
                // Any failure in stripping, replacing or sending leaves _LastValueReceived
                // unchanged and is written only as a debug error.
                SimpleTrace.DebugError(Ex.ToString());
            }
        }

        /// <summary>
        /// Patch the generic DPTs until the parser models
        /// are updated or by-passable
        /// </summary>
        /// <param name="value">value to patch</param>
        /// <returns>patched value</returns>
        private object PatchGenericDPT(object value)
        {
            // Null passes through so the caller's null handling stays intact.
            if (value == null)
            {
                return value;
            }

            // Matching uses the exact runtime type, so a class derived from one of the fourteen
            // generic octet types is not converted; any type not listed is returned as it is.
            System.Type type = value.GetType();

            // Check if the value has a generic type
            if (type.Equals(typeof(DataPoint1OctetGenericValue)))
            {
		        value = new DataPointByteArrayValue(((DataPoint1OctetGenericValue)value).Data);
            }
	        else if (type.Equals(typeof(DataPoint2OctetGenericValue)))
            {
                value = new DataPointByteArrayValue(((DataPoint2OctetGenericValue)value).Data);
            }
	        else if (type.Equals(typeof(DataPoint3OctetGenericValue))) 
            {
		        value = new DataPointByteArrayValue(((DataPoint3OctetGenericValue) value).Data);
            }
	        else if (type.Equals(typeof(DataPoint4OctetGenericValue))) 
            {
		        value = new DataPointByteArrayValue(((DataPoint4OctetGenericValue) value).Data);
            }
	        else if (type.Equals(typeof(DataPoint5OctetGenericValue))) 
            {
		        value = new DataPointByteArrayValue(((DataPoint5OctetGenericValue) value).Data);
            }
	        else if (type.Equals(typeof(DataPoint6OctetGenericValue))) 
            {
		        value = new DataPointByteArrayValue(((DataPoint6OctetGenericValue) value).Data);
            }
	        else if (type.Equals(typeof(DataPoint7OctetGenericValue))) 
            {
		        value = new DataPointByteArrayValue(((DataPoint7OctetGenericValue) value).Data);
            }
	        else if (type.Equals(typeof(DataPoint8OctetGenericValue))) 
            {
		        value = new DataPointByteArrayValue(((DataPoint8OctetGenericValue) value).Data);
            }
	        else if (type.Equals(typeof(DataPoint9OctetGenericValue))) 
            {
		        value = new DataPointByteArrayValue(((DataPoint9OctetGenericValue) value).Data);
            }
	        else if (type.Equals(typeof(DataPoint10OctetGenericValue))) 
            {
		        value = new DataPointByteArrayValue(((DataPoint10OctetGenericValue) value).Data);
            }
	        else if (type.Equals(typeof(DataPoint11OctetGenericValue))) 
            {
		        value = new DataPointByteArrayValue(((DataPoint11OctetGenericValue) value).Data);
            }
	        else if (type.Equals(typeof(DataPoint12OctetGenericValue))) 
            {
		        value = new DataPointByteArrayValue(((DataPoint12OctetGenericValue) value).Data);
            }
	        else if (type.Equals(typeof(DataPoint13OctetGenericValue))) 
            {
		        value = new DataPointByteArrayValue(((DataPoint13OctetGenericValue) value).Data);
            }
            else if (type.Equals(typeof(DataPoint14OctetGenericValue))) 
            {
		        value = new DataPointByteArrayValue(((DataPoint14OctetGenericValue) value).Data);
            }
            
            // Either the original object or a DataPointByteArrayValue wrapping the generic value's
            // Data.
            return value;
        }

        /// <summary>
        /// Replaces the value with its predefined text representation if required
        /// </summary>
        /// <param name="value">Current value</param>
        /// <returns>New value (object)</returns>
        private object ReplaceByTextRepresentationIfRequired(object value)
        {
            // Check if the text has to be replaced with pre-defined text
            if (this.PropertyShowTextFromList)
            {
                // Any exception in this block is swallowed and the original value is returned,
                // because value is reassigned only at the very end.
                try
                {
                    // Assume the number and its type to replace it later by its representation
                    double? number = null;

                    // Check if the representation of the value is a number
                    if (SydefenValueChecker.IsNumeric(value))
                    {
                        // Numeric values of any supported type are widened to double before
                        // rounding.
                        number = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
                    }
                    else if (SydefenValueChecker.IsString(value))
                    {
                        // Check if the value is a number
                        double valueTry;
                        // Commas become dots before parsing with en-US rules, so "3,7" parses as
                        // 3.7. A value such as "1,234.5" becomes "1.234.5", fails to parse, and is
                        // left unchanged.
                        string input = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value)).Replace(",", ".");
                        if (Double.TryParse(input, NumberStyles.Any, new CultureInfo("en-US"), out valueTry))
                        {
                            number = valueTry;
                        }
                    }

                    // Now check if it is a valid number
                    if (number != null)
                    {
                        // Get text representation
                        string textPreset;

                        // Round the value to the correct representation
                        if (number > 0)
                        {
                            // Both branches drop the fraction toward zero: 3.7 → 3, -2.5 → -2, and
                            // 0 → 0. Convert.ToInt32 throws OverflowException beyond the int range
                            // (e.g. 3e10), which the empty catch turns into no replacement.
                            number = Convert.ToInt32(Math.Floor((double)number));
                        }
                        else
                        {
                            number = Convert.ToInt32(Math.Ceiling((double)number));
                        }

                        // Check if the value could be resolved
                        bool found = this.GetTextFromNumber((int)number, out textPreset);

                        // Replace value if it could be resolved
                        if (found)
                        {
                            // The value becomes a string, so the surrogate later records
                            // System.String rather than the original numeric type.
                            value = new string(textPreset.ToCharArray());
                        }
                    }
                }
                catch
                {
                }
            }

            return value;
        }

        /// <summary>
        /// Sends data to the viewmodel
        /// </summary>
        private void SendDataToViewModel(bool bVoiceTriggered)
        {
            // Create return value
            SwitchTextTCDP tcdp = new SwitchTextTCDP(this.ID);
            // Callers from the shared-property handlers hold _lock here. Each packet repeats both
            // the last value and the current state, so a change on either input resends both.
            tcdp.VoiceTriggered = bVoiceTriggered;

            // Create new clean surrogate
            tcdp.ValueReceived = null;

            // Does a value exist? => Set it up for the transfer
            if (this._LastValueReceived != null)
            {
                // Only non-null values are wrapped, because CreateObjectSurrogate calls GetType on
                // its argument.
                tcdp.ValueReceived = this.CreateObjectSurrogate(this._LastValueReceived);
            }

            tcdp.State = this._SwitchTextState;

            this.SendDataToView(tcdp);
        }

        /// <summary>
        /// Gets the actual value of the component
        /// </summary>
        /// <returns>Value to send</returns>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            // Builds the same content as SendDataToViewModel with the voice flag off, but also
            // sets visibility and returns the packet instead of sending it. The content does not
            // depend on ClientId.
            SwitchTextTCDP tcdp = new SwitchTextTCDP(this.ID);
            tcdp.VoiceTriggered = false;
            if (this._LastValueReceived != null)
            {
                tcdp.ValueReceived = this.CreateObjectSurrogate(this._LastValueReceived);
            }
            tcdp.State = this._SwitchTextState;
            
            this.SetVisibility(tcdp);
            return tcdp;
        }

        /// <summary>
        /// Create a serializeable object surrogate instance from the value
        /// </summary>
        /// <param name="val">value to convert</param>
        /// <returns>surrogated instance</returns>
        private ObjectSurrogate CreateObjectSurrogate(object val)
        {
            // Produces a type name plus a string form of the value. DateTime becomes an OLE
            // automation date and TimeSpan becomes its tick count; every other type is
            // XML-serialized. val must be non-null, and serializer exceptions propagate to the
            // caller.
            ObjectSurrogate ret = new ObjectSurrogate();

            if (val is DateTime)
            {
                ret.Type = typeof(DateTime).ToString();
                // The invariant culture keeps "." as the decimal separator. For example,
                // 1900-01-01 00:00 gives OADate 2, so the value is "2", and noon on that day gives
                // "2.5".
                ret.Value = ((DateTime)val).ToOADate().ToString(CultureInfo.InvariantCulture);
            }
            else if (val is TimeSpan)
            {
                ret.Type = typeof(TimeSpan).ToString();
                // One second is 10,000,000 ticks, so TimeSpan.FromSeconds(1) becomes "10000000".
                ret.Value = ((TimeSpan)val).Ticks.ToString();
            }
            else
            {
                ret.Type = val.GetType().ToString();
                // serialize the value into an XML string
                System.Text.StringBuilder builder = new System.Text.StringBuilder();
                StringWriter writer = new StringWriter(builder);
                // The XML text ends up in builder via the StringWriter. Flush and Close must
                // finish before builder is read.
                using (XmlTextWriter xml = new XmlTextWriter(writer))
                {
                    // use the optimized serializer instance - otherwise an memory leak will occur
                    XmlSerializer ser = Definitions.Serialization.XmlSerializerProvider.Singleton.GetSerializer(val.GetType());
                    ser.Serialize(xml, val);
                    xml.Flush();
                    xml.Close();
                }

                ret.Value = builder.ToString();
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// Stored in the dynamic property store under the same key that TriggerValue routes.
        /// </summary>
        public bool SpeakImmediately
        {
            get
            {
                return (bool)this.GetValue("SpeakImmediately");
            }
            set
            {
                this.SetValue("SpeakImmediately", value);
            }
        }

        public string SharedPropertyTriggerVoice
        {
            get
            {
                return (string)this.GetValue("SharedPropertyTriggerVoice");
            }
            set
            {
                this.SetValue("SharedPropertyTriggerVoice", value);
            }
        }

        public string SharedPropertyEingangswert
        {
            get
            {
                return (string)this.GetValue("SharedPropertyEingangswert");
            }
            set
            {
                this.SetValue("SharedPropertyEingangswert", value);
            }
        }

        public string SharedPropertyWertanzeige
        {
            get
            {
                return (string)this.GetValue("SharedPropertyWertanzeige");
            }
            set
            {
                this.SetValue("SharedPropertyWertanzeige", value);
            }
        }

        /// <summary>
        /// The base class gets the first chance. Only if it returns false is the name matched here
        /// (case-sensitive), and unknown names still return false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!ret)
            {
                switch (sInternalPropertyName)
                {
                    case "SpeakImmediately":
                        {
                            ret = this.TriggerSpeakImmediately(value, ref errorMessage);
                        }
                        break;

                    case "SharedPropertyTriggerVoice":
                        {
                            ret = this.TriggerSharedPropertyTriggerVoice(value, ref errorMessage);
                        }
                        break;

                    case "SharedPropertyEingangswert":
                        {
                            ret = this.TriggerSharedPropertyEingangswert(value, ref errorMessage);
                        }
                        break;

                    case "SharedPropertyWertanzeige":
                        {
                            ret = this.TriggerSharedPropertyWertanzeige(value, ref errorMessage);
                        }
                        break;

                    case "TextList":
                        ret = this.TriggerTextList(value, ref errorMessage);
                        break;

                    case "ShowTextFromList":
                        ret = this.TriggerShowTextFromList(value, ref errorMessage);
                        break;
                }
            }
            return ret;
        }

        public bool TriggerSpeakImmediately(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                // Convert.ToBoolean returns false for null, so a null value sets false and reports
                // success. Unparseable strings raise FormatException and unsupported types raise
                // InvalidCastException; both are logged and returned as errors.
                this.SpeakImmediately = Convert.ToBoolean(Value);

                ret = true;
            }
            catch (FormatException Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }
            catch (InvalidCastException Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }

            return ret;
        }

        public bool TriggerSharedPropertyTriggerVoice(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                // A null value passes the cast and is stored. A non-string raises
                // InvalidCastException, which is caught, logged and reported.
                this.SharedPropertyTriggerVoice = (string)Value;

                ret = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }

            return ret;
        }

        public bool TriggerSharedPropertyEingangswert(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                this.SharedPropertyEingangswert = (string)Value;

                ret = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }

            return ret;
        }

        public bool TriggerSharedPropertyWertanzeige(object Value, ref string ErrorMessage)
        {
            bool ret = false;

            try
            {
                this.SharedPropertyWertanzeige = (string)Value;

                ret = true;
            }
            catch (Exception Ex)
            {
                SimpleTrace.Error(Ex.ToString());
                ErrorMessage = Ex.Message;
            }

            return ret;
        }
    }
}
