/*
 * Keeps the text that a view component encodes and, when UseServerAccountSettings is on, builds
 * that text from a server account setting instead of using plain text. Values reach the component
 * in three ways: static properties set through TriggerValue, shared properties received from the
 * network, and runtime values that AfterLoad restores over the static ones. Network account fields
 * are written into a staging object; a true value on the trigger shared property copies that
 * object into the active settings, sends new text to the view and stores the runtime values. In
 * plain mode, text received on the text shared property goes straight to the view and the runtime
 * store. After all components are on, the current text is sent to the view, and in account mode
 * every account field and the composed string are also published on the shared properties.
 */
using System;
using System.Linq;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.ComponentModel.Facade;
using Sydefen.ComponentProvider.Components.Properties;
using Sydefen.Definitions.QRCode;

namespace Sydefen.ComponentProvider.Components.QrCode
{
    public class QrCodeComponent : SydefenVisibleComponent
    {
        /// <summary>
        /// Active account settings that the view text and the network output are built from. The
        /// initial value here is replaced by Init, again by AfterLoad, and afterwards only by a
        /// static trigger or by a network trigger.
        /// </summary>
        private QRServerAccountSetting _CurrentServerAccountSetting = new QRServerAccountSetting();
        /// <summary>
        /// Text used in plain mode, that is, when UseServerAccountSettings is false. It is set from
        /// the static TextToEncode value, a restored runtime value, or the text shared property.
        /// </summary>
        private string _CurrentTextToEncode = string.Empty;
        /// <summary>
        /// Staging object for account fields received from the network. The receive handlers write
        /// only into this object, and SPInOutTrigger_Recieved later copies it into the active
        /// settings.
        /// </summary>
        private QRServerAccountSetting _CurrentNetStateSetting = new QRServerAccountSetting();


        /// <summary>
        /// Handles for the shared properties registered in InitStaticProperties. Each handle is
        /// used both to receive values through its _Recieved callback and to publish values in
        /// SendValuesToNet.
        /// </summary>
        private SharedProperty _SPInOutTextToEncode;
        private SharedProperty _SPInOutServerName;
        private SharedProperty _SPInOutServerUrl;
        private SharedProperty _SPInOutServerWebSocketPort;
        private SharedProperty _SPInOutServerRestPort;
        private SharedProperty _SPInOutServerUser;
        private SharedProperty _SPInOutServerRestPortTls;
        private SharedProperty _SPInOutServerPassword;
        private SharedProperty _SPInOutAccountValid;
        private SharedProperty _SPInOutUsePortal;
        private SharedProperty _SPInOutPortalUserName;
        private SharedProperty _SPInOutPortalPassword;
        private SharedProperty _SPInOutClientTls;
        private SharedProperty _SPInOutInterval;
        private SharedProperty _SPInOutTrigger;

        /// <summary>
        /// Wraps the component property store under the key "ServerAccountSetting". This key must
        /// match the AddProperty call, the TriggerValue dispatch and the runtime value key.
        /// </summary>
        public QRServerAccountSetting ServerAccountSetting
        {
            get { return (QRServerAccountSetting)GetValue("ServerAccountSetting"); }
            set { SetValue("ServerAccountSetting", value); }
        }

        /// <summary>
        /// Static text to encode, stored under "TextToEncode". The same key is used for the runtime
        /// value, so RTLoadQRText and RunTimeValueStore read and write the matching entry.
        /// </summary>
        public string TextToEncode
        {
            get { return (string)GetValue("TextToEncode"); }
            set { SetValue("TextToEncode", value); }
        }

        /// <summary>
        /// Chooses between the two modes. When true, the view text is composed from the account
        /// settings and plain text from the network is ignored. When false, the trigger shared
        /// property is ignored.
        /// </summary>
        public bool UseServerAccountSettings
        {
            get { return (bool)GetValue("UseServerAccountSettings"); }
            set { SetValue("UseServerAccountSettings", value); }
        }

        /// <summary>
        /// When true, GetTextToEncodeFromAccount encrypts the two passwords and the expiration
        /// field before putting them into the composed text.
        /// </summary>
        public bool UseEncryption
        {
            get { return (bool)GetValue("UseEncryption"); }
            set { SetValue("UseEncryption", value); }
        }


        /// <summary>
        /// Registers the four static properties and the fifteen shared properties, then calls Init.
        /// Every shared property accepts plain .NET values as well as data point value types, and
        /// each one routes incoming values to its own _Recieved handler.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("TextToEncode", typeof(string), 0, string.Empty);
            AddProperty("ServerAccountSetting", typeof(QRServerAccountSetting), 0, new QRServerAccountSetting());
            AddProperty("UseServerAccountSettings", typeof(bool), 0, false);
            AddProperty("UseEncryption", typeof(bool), 0, false);
            _SPInOutTextToEncode = SharedProperties.AddSharedProperty(GetID, "SPInOutTextToEncode", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutTextToEncode_Recieved, null, true, false);
            _SPInOutServerName = SharedProperties.AddSharedProperty(GetID, "SPInOutServerName", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutServerName_Recieved, null, true, false);
            _SPInOutServerUrl = SharedProperties.AddSharedProperty(GetID, "SPInOutServerUrl", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutServerUrl_Recieved, null, true, false);
            _SPInOutServerWebSocketPort = SharedProperties.AddSharedProperty(GetID, "SPInOutServerWebSocketPort", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutServerWebSocketPort_Recieved, null, true, false);
            _SPInOutServerRestPort = SharedProperties.AddSharedProperty(GetID, "SPInOutServerRestPort", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutServerRestPort_Recieved, null, true, false);
            _SPInOutServerRestPortTls = SharedProperties.AddSharedProperty(GetID, "SPInOutServerRestPortTls", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPInOutServerRestPortTls_Recieved, null, true, false);
            _SPInOutServerUser = SharedProperties.AddSharedProperty(GetID, "SPInOutServerUser", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutServerUser_Recieved, null, true, false);
            _SPInOutServerPassword = SharedProperties.AddSharedProperty(GetID, "SPInOutServerPassword", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutServerPassword_Recieved, null, true, false);
            _SPInOutAccountValid = SharedProperties.AddSharedProperty(GetID, "SPInOutAccountValid", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutAccountValid_Recieved, null, true, false);
            _SPInOutUsePortal = SharedProperties.AddSharedProperty(GetID, "SPInOutUsePortal", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutUsePortal_Recieved, null, true, false);
            _SPInOutPortalUserName = SharedProperties.AddSharedProperty(GetID, "SPInOutPortalUserName", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutPortalUserName_Recieved, null, true, false);
            _SPInOutPortalPassword = SharedProperties.AddSharedProperty(GetID, "SPInOutPortalPassword", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutPortalPassword_Recieved, null, true, false);
            _SPInOutClientTls = SharedProperties.AddSharedProperty(GetID, "SPInOutClientTls", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutClientTls_Recieved, null, true, false);
            // The shared property is registered under the name "SPInInterval", while the field and
            // the handler use the InOut naming.
            _SPInOutInterval = SharedProperties.AddSharedProperty(GetID, "SPInInterval", typeof(string), new Type[] { typeof(string), typeof(DataPointStringValue), typeof(DataPointStringExtendedValue) }, SPInOutInterval_Recieved, null, true, false);
            // The trigger and the REST TLS flag are the only shared properties typed as bool; the
            // others are declared as strings, even where the handler converts the value to a
            // number.
            _SPInOutTrigger = SharedProperties.AddSharedProperty(GetID, "SPInOutTrigger", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPInOutTrigger_Recieved, null, true, false);

            // Init reads ServerAccountSetting and TextToEncode through GetValue, so it runs only
            // after the AddProperty calls above have registered them.
            Init();
        }

        /// <summary>
        /// Seeds the active settings with a clone of the static setting and sets up a fresh staging
        /// object. In that staging object the ports and the interval are -1, the strings are empty,
        /// ClientUseTls is true and the portal mode is auto.
        /// </summary>
        private void Init()
        {
            // A clone is taken so that changes to the active settings are kept apart from the
            // static property value.
            _CurrentServerAccountSetting = ServerAccountSetting.Clone() as QRServerAccountSetting;
            _CurrentTextToEncode = TextToEncode;
            _CurrentNetStateSetting = new QRServerAccountSetting()
            {
                ClientUseTls = true,
                ExpirationTime = string.Empty,
                Interval = -1,
                PortalUserName = string.Empty,
                PortalUserPassword = string.Empty,
                ServerName = string.Empty,
                ServerPassword = string.Empty,
                ServerRestPort = -1,
                ServerUrl = string.Empty,
                ServerUser = string.Empty,
                ServerWebsocketPort = -1,
                UsePortal = UseSydefenPortal.auto
            };
        }

        /// <summary>
        /// Runs after the component is loaded. It first rebuilds the runtime state from the static
        /// values and then lets any stored runtime values override them.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            // copy static value for initializing runtime value
            _CurrentServerAccountSetting = ServerAccountSetting.Clone() as QRServerAccountSetting;
            // The staging object starts as a copy, so network fields received before a trigger
            // do not change the active settings that RunTimeValueStore persists.
            _CurrentNetStateSetting = _CurrentServerAccountSetting.Clone() as QRServerAccountSetting;
            // Plain text also starts from the static value and is replaced only when a runtime
            // text exists.
            _CurrentTextToEncode = TextToEncode;

            // load from runtime value
            QRServerAccountSetting loadedAccountSettings = RTLoadQRSettings();
            // GetRTValue yields null, or an object of another type that the as-cast turns into
            // null, when nothing is stored. In that case the static copy made above stays active.
            if (loadedAccountSettings != null)
            {
                _CurrentServerAccountSetting = loadedAccountSettings;
                // The staging object again starts as a copy of the restored settings.
                _CurrentNetStateSetting = _CurrentServerAccountSetting.Clone() as QRServerAccountSetting;
            }
            string loadedTextToEncode = RTLoadQRText();
            // Only a stored string replaces the text. A stored empty string still counts, because
            // the check here is against null only.
            if (loadedTextToEncode != null)
            {
                _CurrentTextToEncode = loadedTextToEncode;
            }

 
        }

        /// <summary>
        /// Startup publishing. The view always gets the current text, while the shared properties
        /// are written only in account mode, where SendValuesToNet sends each field together with
        /// the composed string.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            SendTextToEncodeToView();
            if (UseServerAccountSettings)
            {
                SendValuesToNet();
            }
        }
 
        /// <summary>
        /// The base result is computed first and then overwritten for the four properties this
        /// component owns. Any other property name returns the result of base.TriggerValue
        /// unchanged.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (sInternalPropertyName == "ServerAccountSetting")
            {
                ret = TriggerServerAccountSettings(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "TextToEncode")
            {
                ret = TriggerTextToEncode(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "UseServerAccountSettings")
            {
                ret = TriggerUseServerAccountSetting(value, ref errorMessage);
            }
            else if (sInternalPropertyName == "UseEncryption")
            {
                ret = TriggerUseEncryption(value, ref errorMessage);
            }
            return ret;
        }

        /// <summary>
        /// Converts the value with Convert.ToBoolean, so a string such as "true" or a number is
        /// accepted. A conversion error is traced and its message is written to ErrMsg.
        /// </summary>
        private bool TriggerUseEncryption(object value, ref string ErrMsg)
        {
            bool ret = true;
            try
            {
                // Convert.ToBoolean treats null as false and throws on a string that is not a
                // boolean literal, for example "yes"; the exception goes to the catch below.
                bool bValue = Convert.ToBoolean(value);
                UseEncryption = bValue;
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
                ErrMsg = e.Message;
            }

            return ret;
        }

        /// <summary>
        /// Applies a new account setting from the static side. After this, the static property and
        /// the active field refer to the same instance, while the staging object gets its own
        /// clone.
        /// </summary>
        private bool TriggerServerAccountSettings(object value, ref string errorMessage)
        {
            bool result = true;
            try
            {
                // A value of any other type makes account null, so nothing changes and the method
                // still returns true.
                QRServerAccountSetting account = value as QRServerAccountSetting;
                if (account != null)
                {
                    ServerAccountSetting = account;
                    _CurrentServerAccountSetting = account;
                    // The staging object is a separate copy, so a later network field written
                    // into it does not change the active or stored static setting object.
                    _CurrentNetStateSetting = account.Clone() as QRServerAccountSetting;
                }
            }
            catch (Exception e)
            {
                result = false;
                SimpleTrace.Error(e.ToString());
            }

            return result;
        }

        /// <summary>
        /// Updates both the static text and the plain-mode text. A value that is not a string is
        /// ignored and true is still returned. The view is not refreshed here.
        /// </summary>
        private bool TriggerTextToEncode(object value, ref string errorMessage)
        {
            bool result = true;
            try
            {
                string text = value as string;
                if (text != null)
                {
                    TextToEncode = text;
                    _CurrentTextToEncode = text;
                }
            }
            catch (Exception e)
            {
                errorMessage = e.ToString();
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Only a boxed bool is applied, and any other value is ignored with a result of true.
        /// Changing the mode does not send anything to the view or to the network.
        /// </summary>
        private bool TriggerUseServerAccountSetting(object value, ref string errorMessage)
        {
            bool result = true;
            try
            {
                if (value is bool)
                {
                    UseServerAccountSettings = (bool)value;
                }
            }
            catch (Exception)
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Receives plain text from the network. In account mode the view text is built from the
        /// account settings, so incoming plain text is dropped there.
        /// </summary>
        private void SPInOutTextToEncode_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                if (UseServerAccountSettings)
                {
                    return;
                }
                // SydefenValueConverter.ConvertToStringDotNetType is used so that
                // DataPointStringValue and DataPointStringExtendedValue inputs also give a string.
                // If the result is not a string, the as-cast makes it null and the value is
                // skipped.
                string sTextToEncode = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (sTextToEncode != null)
                {
                    _CurrentTextToEncode = sTextToEncode;
                    // Only the text runtime value is written here, unlike RunTimeValueStore, which
                    // also rewrites the account settings.
                    SetRTValue("TextToEncode", _CurrentTextToEncode);
                    // The received text is sent to the view as is, without any composing or
                    // encryption.
                    SendPlainTextToEncodeFromSpNet(sTextToEncode);
                }
                              
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Like the other account-field handlers, this one writes only into the staging object. The
        /// RunTimeValueStore call that follows persists the active settings, which stay unchanged
        /// until a trigger.
        /// </summary>
        private void SPInOutServerName_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                string name = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (name != null)
                {
                    _CurrentNetStateSetting.ServerName = name;
                    RunTimeValueStore();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPInOutServerUrl_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                string url = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (url != null)
                {
                    _CurrentNetStateSetting.ServerUrl = url;
                    RunTimeValueStore();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// The port comes in as any value that ConvertToInt32 can turn into an integer, and it is
        /// clamped to the range 0 to 65535. For example, -5 becomes 0 and 70000 becomes 65535. A
        /// null result from the conversion is ignored.
        /// </summary>
        private void SPInOutServerWebSocketPort_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                int? port = SydefenValueConverter.ConvertToInt32(value);
                if (port != null)
                {
                    if (port < 0)
                    {
                        port = 0;
                    }
                    if (port > 65535)
                    {
                        port = 65535;
                    }
                    _CurrentNetStateSetting.ServerWebsocketPort = port.Value;
                    RunTimeValueStore();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Uses the same clamping as the WebSocket port. A value of 8080 passes unchanged, and
        /// 99999 is stored as 65535.
        /// </summary>
        private void SPInOutServerRestPort_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                int? port = SydefenValueConverter.ConvertToInt32(value);
                if (port != null)
                {
                    if (port < 0)
                    {
                        port = 0;
                    }
                    if (port > 65535)
                    {
                        port = 65535;
                    }
                    _CurrentNetStateSetting.ServerRestPort = port.Value;
                    RunTimeValueStore();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// There is no null check here: whatever ConvertToBooleanDotNetType returns is stored
        /// directly as the REST TLS flag.
        /// </summary>
        private void SPInOutServerRestPortTls_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                bool tlsUseHttps = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                _CurrentNetStateSetting.ServerRestPortTls = tlsUseHttps;
                RunTimeValueStore();
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        private void SPInOutServerUser_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                string serverUser = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (serverUser != null)
                {
                    _CurrentNetStateSetting.ServerUser = serverUser;
                    RunTimeValueStore();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPInOutServerPassword_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                string serverPassword = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (serverPassword != null)
                {
                    _CurrentNetStateSetting.ServerPassword = serverPassword;
                    RunTimeValueStore();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Any non-null value is stored through ToString(), so a data point object is stored as its
        /// own string form rather than through the value converter.
        /// </summary>
        private void SPInOutAccountValid_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                if (value == null)
                {
                    return;
                }
                _CurrentNetStateSetting.ExpirationTime = value.ToString();
                RunTimeValueStore();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Only a plain string is handled; a data point value object fails the as-cast and is
        /// ignored. Matching ignores case and surrounding spaces, so " Yes " selects yes. Unknown
        /// text leaves the portal mode unchanged, but the store still runs.
        /// </summary>
        private void SPInOutUsePortal_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                string usePortalStr = value as string;
                if (usePortalStr != null)
                {
                    switch (usePortalStr.Trim().ToLower())
                    {
                        case "auto":
                            _CurrentNetStateSetting.UsePortal = UseSydefenPortal.auto;
                            break;
                        case "yes":
                            _CurrentNetStateSetting.UsePortal = UseSydefenPortal.yes;
                            break;
                        case "no":
                            _CurrentNetStateSetting.UsePortal = UseSydefenPortal.no;
                            break;
                        default:
                            break;
                    }

                    RunTimeValueStore();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPInOutPortalUserName_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                string portalUser = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (portalUser != null)
                {
                    _CurrentNetStateSetting.PortalUserName = portalUser;
                    RunTimeValueStore();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPInOutPortalPassword_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                string portalPassword = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (portalPassword != null)
                {
                    _CurrentNetStateSetting.PortalUserPassword = portalPassword;
                    RunTimeValueStore();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Only a plain string is handled. Its trimmed text "1" turns TLS on; "0" and every other
        /// string, including "true", turn it off.
        /// </summary>
        private void SPInOutClientTls_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                string clientTlsStr = value as string;
                if (clientTlsStr != null)
                {
                    if (clientTlsStr.Trim().Equals("1") )
                    {
                        _CurrentNetStateSetting.ClientUseTls = true;
                    }
                    else if (clientTlsStr.Trim().Equals("0"))
                    {
                        _CurrentNetStateSetting.ClientUseTls = false;
                    }
                    else
                    {
                        _CurrentNetStateSetting.ClientUseTls = false;
                    }
                    RunTimeValueStore();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Only a plain string is handled. The text is parsed with Int32.TryParse: "250" gives 250,
        /// while "abc" or an empty string falls back to 500. A negative number is stored as it is.
        /// </summary>
        private void SPInOutInterval_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                string intervalStr = value as string;
                if (intervalStr != null)
                {
                    int interval;
                    bool succ = Int32.TryParse(intervalStr, out interval);
                    if (succ)
                    {
                        _CurrentNetStateSetting.Interval = interval;
                    }
                    else
                    {
                        _CurrentNetStateSetting.Interval = 500;
                    }
                    RunTimeValueStore();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Commits the staged network fields. It does nothing in plain mode or when the value
        /// converts to false.
        /// </summary>
        private void SPInOutTrigger_Recieved(object value, DateTime timeStamp, SharedProperty sp)
        {
            try
            {
                if (!UseServerAccountSettings)
                {
                    // we dont need trigger, when we don't use sp network configuration
                    return;
                }
                bool trigger = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (trigger)
                {
                    // This copies the values, so later network fields change only the staging
                    // object until the next trigger.
                    _CurrentServerAccountSetting = _CurrentNetStateSetting.Clone() as QRServerAccountSetting;
                    // no need to restart the communication, but we need to send the new encoded text to view component
                    SendTextToEncodeToView();
                    // The store runs after the copy, so it writes the newly committed settings
                    // together with the current plain text.
                    RunTimeValueStore();
                }
                
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }


        /// <summary>
        /// Returns the stored runtime settings, or null when none exist or the stored object has
        /// another type.
        /// </summary>
        private QRServerAccountSetting RTLoadQRSettings()
        {
            QRServerAccountSetting ret = null;
            // load from runtime value
            QRServerAccountSetting qrCodeSettings = GetRTValue("ServerAccountSetting") as QRServerAccountSetting;
            if (qrCodeSettings != null)
            {
                ret = qrCodeSettings;
            }
            return ret;
        }

        /// <summary>
        /// Returns the stored runtime text, or null when none exists or when it is not a string.
        /// </summary>
        private string RTLoadQRText()
        {
            string ret = null;
            ret = GetRTValue("TextToEncode") as string;
            return ret;
        }

        /// <summary>
        /// Persists the active settings, not the network staging object. Network edits reach the
        /// store only after a trigger has copied them into the active settings.
        /// </summary>
        private void RunTimeValueStore()
        {
            // The settings and the text are always written together, so a store call triggered by
            // any field rewrites both runtime values.
            SetRTValue("ServerAccountSetting", _CurrentServerAccountSetting);
            SetRTValue("TextToEncode", _CurrentTextToEncode);
        }

        /// <summary>
        /// Sends the given text to the view unchanged. Errors are traced at debug level only, and
        /// nothing is returned to the caller.
        /// </summary>
        private void SendPlainTextToEncodeFromSpNet(string Text)
        {
            try
            {
                QRCodeDataPacket dataPaket = new QRCodeDataPacket(GetID());
                dataPaket.TextToEncode = Text;
                SendDataToView(dataPaket);
            }
            catch (Exception e)
            {
                SimpleTrace.DebugError(e.ToString());
            }
        }

        /// <summary>
        /// Chooses the view text by mode: the composed account string in account mode, otherwise
        /// the plain text.
        /// </summary>
        private void SendTextToEncodeToView()
        {
            try
            {
                QRCodeDataPacket dataPacket = new QRCodeDataPacket(GetID());
                if (UseServerAccountSettings)
                {
                    dataPacket.TextToEncode = GetTextToEncodeFromAccount(_CurrentServerAccountSetting);
                }
                else
                {
                    dataPacket.TextToEncode = _CurrentTextToEncode;
                }
                SendDataToView(dataPacket);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// Builds the 13-field comma-separated config string. For example, a server name "srv", URL
        /// "host", REST port 8080, TLS flag true, WebSocket port 8081, client TLS on, interval 500,
        /// user "u", password "p", portal mode auto and empty portal and expiration fields give
        /// "cfg:name=srv,ip=host,port=8080,https=True,wsport=8081,tls=1,interval=500,user=u,pass=p,portal=auto,puser=,ppass=,valid="
        /// when encryption is off.
        /// </summary>
        private string GetTextToEncodeFromAccount(QRServerAccountSetting account)
        {
            // Client TLS is written as "1" or "0", the same form that SPInOutClientTls_Recieved
            // parses. The https field, in contrast, uses the default bool formatting, which gives
            // True or False.
            string strTls = account.ClientUseTls ? "1" : "0";
            // Only the two passwords and the expiration field are encrypted. Names, URL, ports and
            // user names always stay readable in the string.
            string password = UseEncryption ? EncryptString(account.ServerPassword) : account.ServerPassword;
            string portalPassword = UseEncryption ? EncryptString(account.PortalUserPassword) : account.PortalUserPassword;
            string validEntry = UseEncryption ? EncryptString(account.ExpirationTime) : account.ExpirationTime;

            // Values are inserted without escaping, so a comma or an equals sign inside any value
            // is carried into the string as it is.
            string str = String.Format("cfg:name={0},ip={1},port={2},https={3},wsport={4},tls={5},interval={6},user={7},pass={8},portal={9},puser={10},ppass={11},valid={12}",
                account.ServerName,
                account.ServerUrl,
                account.ServerRestPort,
                account.ServerRestPortTls,
                account.ServerWebsocketPort,
                strTls,
                account.Interval,
                account.ServerUser,
                password,
                account.UsePortal,
                account.PortalUserName,
                portalPassword,
                validEntry);
            return str;
        }

        /// <summary>
        /// Encrypts with Crypto.EncryptStringAES, using the resource DataS as the second argument
        /// and null as the third.
        /// </summary>
        private string EncryptString(string s)
        {
            string sRet = string.Empty;
            sRet = Crypto.EncryptStringAES(s, Properties.Resources.DataS, null);
            return sRet;
        }

        /// <summary>
        /// Parses a config string back into an account setting. A setting is returned only when the
        /// "cfg:" prefix is present and countElements reaches 11; in every other case, including an
        /// exception, the result is null.
        /// </summary>
        private QRServerAccountSetting GetAccountFromTextToEncode(string textToEncode)
        {
            int countElements = 0;
            QRServerAccountSetting retVal = null;
            QRServerAccountSetting tmpVal = new QRServerAccountSetting();

            try
            {
                if (textToEncode.StartsWith("cfg:"))
                {
                    // The first seven fields are checked only when the split yields exactly 11
                    // parts. Each field is matched by its expected key prefix at a fixed position.
                    string[] arr = TextToEncode.Split(',');
                    if (arr.Length == 11)
                    {
                        if (arr[0].StartsWith("cfg:name="))
                        {
                            tmpVal.ServerName = GetValueFromString(arr[0]);
                            countElements++;
                        }
                        if (arr[1].StartsWith("url="))
                        {
                            tmpVal.ServerName = GetValueFromString(arr[1]);
                            countElements++;
                        }
                        if (arr[2].StartsWith("port="))
                        {
                            tmpVal.ServerRestPort = Convert.ToInt32(GetValueFromString(arr[2]));
                            countElements++;
                        }
                        if (arr[3].StartsWith("wsport="))
                        {
                            tmpVal.ServerRestPort = Convert.ToInt32(GetValueFromString(arr[3]));
                            countElements++;
                        }
                        if (arr[4].StartsWith("user="))
                        {
                            tmpVal.ServerUser = GetValueFromString(arr[4]);
                            countElements++;
                        }
                        if (arr[5].StartsWith("pass="))
                        {
                            tmpVal.ServerPassword = GetValueFromString(arr[5]);
                            countElements++;
                        }
                        if (arr[6].StartsWith("valid="))
                        {
                            string valid = GetValueFromString(arr[6]);
                            // Reads the ten characters after "valid=" and hands them to
                            // GetDateTimeFromValidString; a value shorter than that makes
                            // Substring throw, and the catch below returns null.
                            DateTime validDt = GetDateTimeFromValidString(arr[6].Substring(6, 10));
                            if (validDt != DateTime.MinValue)
                            {
                                tmpVal.ServerName = GetValueFromString(arr[6]);
                                countElements++;
                            }
                        }
                    }

                    // This and the following checks run whatever the number of parts. If the split
                    // gives fewer than ten parts, the index throws, and the catch below returns
                    // null.
                    if (arr[7].StartsWith("portal="))
                    {
                        string usePortal = GetValueFromString(arr[7]);
                        // Only "yes" and "no" count as a match here, in any letter case; "auto"
                        // leaves the default portal mode in place and adds nothing to the count.
                        if (usePortal.ToLower() == "yes")
                        {
                            tmpVal.UsePortal = UseSydefenPortal.yes;
                            countElements++;
                        }
                        else if (usePortal.ToLower() == "no")
                        {
                            tmpVal.UsePortal = UseSydefenPortal.no;
                            countElements++;
                        }
                    }
                    if (arr[8].StartsWith("puser="))
                    {
                        tmpVal.PortalUserName = GetValueFromString(arr[8]);
                        countElements++;
                    }
                    if (arr[9].StartsWith("ppass="))
                    {
                        tmpVal.PortalUserName = GetValueFromString(arr[9]);
                        countElements++;
                    }
                }


                // countElements counts one for each field that matched its expected key and, for
                // the expiration field, parsed as a date.
                if (countElements == 11)
                {
                    retVal = tmpVal.Clone() as QRServerAccountSetting;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Expects exactly ten digits laid out as a four-digit year followed by two digits each for
        /// month, day and hour. Minutes and seconds are zero. Any other length, any non-digit text,
        /// or an out-of-range part makes the result DateTime.MinValue.
        /// </summary>
        private DateTime GetDateTimeFromValidString(string sValid)
        {
            DateTime retVal = DateTime.MinValue;
            try
            {
                if (sValid.Length == 10)
                {
                    int year = Convert.ToInt32(sValid.Substring(0, 4));
                    int month = Convert.ToInt32(sValid.Substring(4, 2));
                    int day = Convert.ToInt32(sValid.Substring(6, 2));
                    int hour = Convert.ToInt32(sValid.Substring(8, 2));

                    // The DateTime constructor throws for an invalid month, day or hour. The
                    // exception is traced in the catch and MinValue is kept.
                    retVal = new DateTime(year, month, day, hour, 0, 0);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Returns everything after the first '=', so "user=a=b" gives "a=b". Text without an '='
        /// gives an empty string.
        /// </summary>
        private string GetValueFromString(string sKeyValue)
        {
            string retVal = string.Empty;
            try
            {
                int iAssign = sKeyValue.IndexOf('=');
                if (iAssign != -1)
                {
                    retVal = sKeyValue.Substring(iAssign + 1);
                }
            }
            catch (Exception e)
            {

                SimpleTrace.Error(e.ToString());
            }
            return retVal;
        }

        /// <summary>
        /// Publishes the current state on the shared properties. This method returns early when the
        /// static ServerAccountSetting is null, even in plain mode.
        /// </summary>
        private void SendValuesToNet()
        {
            if (ServerAccountSetting == null )
            {
                return;
            }

            if (UseServerAccountSettings)
            {
                _SPInOutServerName.SendValue(_CurrentServerAccountSetting.ServerName);
                _SPInOutServerUrl.SendValue(_CurrentServerAccountSetting.ServerUrl);
                // The REST port and the interval are sent as integers, while the WebSocket port is
                // sent as its ToString() text. The shared properties are declared as strings.
                _SPInOutServerRestPort.SendValue(_CurrentServerAccountSetting.ServerRestPort);
                // The TLS flag comes from the staging object. The other values come from the
                // active settings.
                _SPInOutServerRestPortTls.SendValue(_CurrentNetStateSetting.ServerRestPortTls);
                _SPInOutServerWebSocketPort.SendValue(_CurrentServerAccountSetting.ServerWebsocketPort.ToString());
                _SPInOutClientTls.SendValue(_CurrentServerAccountSetting.ClientUseTls ? "1" : "0");
                _SPInOutInterval.SendValue(_CurrentServerAccountSetting.Interval);
                _SPInOutServerUser.SendValue(_CurrentServerAccountSetting.ServerUser);
                _SPInOutServerPassword.SendValue(_CurrentServerAccountSetting.ServerPassword);
                // The portal mode is sent as the enum name, for example "auto", which
                // SPInOutUsePortal_Recieved can parse back.
                _SPInOutUsePortal.SendValue(_CurrentServerAccountSetting.UsePortal.ToString());
                _SPInOutPortalUserName.SendValue(_CurrentServerAccountSetting.PortalUserName);
                _SPInOutPortalPassword.SendValue(_CurrentServerAccountSetting.PortalUserPassword);
                _SPInOutAccountValid.SendValue(_CurrentServerAccountSetting.ExpirationTime);
                // The composed string is published last, after the individual fields, so a
                // receiver sees the fields before the combined text.
                _SPInOutTextToEncode.SendValue(GetTextToEncodeFromAccount(_CurrentServerAccountSetting));
            }
            else
            {
                // In plain mode only the text is published; the account fields are not sent.
                _SPInOutTextToEncode.SendValue(_CurrentTextToEncode);
            }


        }

        /// <summary>
        /// Answers a client's request for the current value with the same packet built for every
        /// client. The ClientId is not used.
        /// </summary>
        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            SydefenDataPacket packet = GetActualStatePacket();
            return packet;
        }

        /// <summary>
        /// Builds the state packet only in the editor with simulation on, or on the server.
        /// Elsewhere it returns null.
        /// </summary>
        private QRCodeDataPacket GetActualStatePacket()
        {
            QRCodeDataPacket retVal = null;
            try
            {
                if ( (AppFunctions.IsEditor() && ComponentModelFacade.Singleton.IsSimulationOn())
                   || AppFunctions.IsServer())
                {
                    if (UseServerAccountSettings)
                    {
                        retVal = new QRCodeDataPacket(GetID());
                        retVal.TextToEncode = GetTextToEncodeFromAccount(_CurrentServerAccountSetting);
                        // In account mode, building this packet also publishes the composed text
                        // on the text shared property, so every state request sends it again.
                        _SPInOutTextToEncode.SendValue(retVal.TextToEncode);
                    }
                    else
                    {
                        retVal = new QRCodeDataPacket(GetID());
                        retVal.TextToEncode = _CurrentTextToEncode;
                    }
                    // SetVisibility is applied to the packet in both modes, after its text has
                    // been set.
                    SetVisibility(retVal);
                    
                }
            }
            catch (Exception e)
            {

                SimpleTrace.Error(e.ToString());
            }
            return retVal;
        }
    }
}
