/*
 * Manages the OCPP component's lifecycle and its configuration setters. AfterLoad links channels
 * to their shared property IDs and loads appointments. It then cross-wires the channel, user,
 * disable-configuration and backend lists, restores config and runtime values and rebuilds the
 * channel map. TurnOff drops the transactions of connectors whose last state is -1 or 0 and
 * persists runtime values. TriggerValue lets the base class try each property first; otherwise it
 * routes the property by name to a Trigger method that casts and stores the value, sometimes
 * persisting it or rebuilding dynamic shared properties through a trimmer. SyncListToStations runs
 * CheckSetLocalList on connected, switched-on stations in parallel and reports progress through
 * shared properties.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.PropertyBag;
using Sydefen.ComponentUtils.OCPP;
using Sydefen.ComponentUtils.WebService;
using Sydefen.CommunicationLayerDefinitions.ApplicationLayer;
using Sydefen.CommunicationLayerDefinitions.EmailSending;
using Sydefen.CommunicationLayerDefinitions.MqttClient;
using Sydefen.CommunicationLayerDefinitions.ApplicationLayerData;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.OCPP;
using Sydefen.Definitions;
using Sydefen.Definitions.WebService;
using Sydefen.Definitions.Plot;
using Sydefen.Definitions.Mailer;
using Sydefen.Definitions.Device;
using Sydefen.Definitions.Measurement;
using Sydefen.ComponentModel;
using Sydefen.Definitions.Common.Serialization.Json;
using Sydefen.Definitions.MqttClient;
using Sydefen.Definitions.OCPP.Web;
using Sydefen.Resources.OCPPComponent.Translations;
using Sydefen.Definitions.TemplateEngine;
using Sydefen.Definitions.FolderWatchFtp;
using Sydefen.Definitions.Plot.Ocpp;
using Sydefen.Component.Communication.Facade;
using Sydefen.Definitions.OCPP.ChargingProfile;
using Sydefen.Layer.Communication.Definitions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
    public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
        /// <summary>
        /// Registers one signal that has both a sending type and receiving types. createTopicList
        /// adds an MQTT topic for the internal name, and addSps creates the shared property and
        /// writes it to sp. The two flags are independent, so a caller can add only the topic, only
        /// the property, or both. When addSps is false, sp keeps whatever the caller passed in. The
        /// topic is added first, and AddMqttTopic swallows its own errors, so a translation failure
        /// never stops the property from being created.
        /// </summary>
        private void AddSpAndMqttTopic(ref SharedProperty sp, bool addSps, bool createTopicList,
            GetComponentIDDelegate delcompid,
            string sInternalSPName, Type tpSending,
            Type[] tpReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate recv,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate reqv = null,
            bool bIsStatic = true, bool RestoreNetValue = false)
        {
            if (createTopicList)
            {
                AddMqttTopic(sInternalSPName);
            }
            if (addSps)
            {
                sp = this.SharedProperties.AddSharedProperty(delcompid, sInternalSPName, tpSending, tpReceiving, recv, reqv, bIsStatic, RestoreNetValue);
            }
        }

        /// <summary>
        /// Uses the same flag handling as the private overload, but for a property that only sends.
        /// No receive delegate or receiving types are passed, so SharedProperties gets only the
        /// sending type, the optional request delegate and the static flag. RestoreNetValue cannot
        /// be set through this form.
        /// </summary>
        public void AddSpAndMqttTopic(ref SharedProperty sp, bool addSps, bool createTopicList,
            GetComponentIDDelegate delcompid,
            string sInternalSPName, Type tpSending,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreq = null,
            bool bIsStatic = true)
        {
            if (createTopicList)
            {
                AddMqttTopic(sInternalSPName);
            }
            if (addSps)
            {
                sp = this.SharedProperties.AddSharedProperty(delcompid, sInternalSPName, tpSending, vreq, bIsStatic);
            }
        }

        /// <summary>
        /// Receive-only form. tpReceiving and vrec go to AddSharedProperty with no sending type,
        /// together with the optional request delegate, the static flag and RestoreNetValue. As in
        /// the other overloads, sp is assigned only when addSps is true.
        /// </summary>
        public void AddSpAndMqttTopic(ref SharedProperty sp, bool addSps, bool createTopicList,
            GetComponentIDDelegate delcompid,
            string sInternalSPName, Type[] tpReceiving,
            SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate vrec,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreq = null,
            bool bIsStatic = true, bool RestoreNetValue = false)
        {
            if (createTopicList)
            {
                AddMqttTopic(sInternalSPName);
            }
            if (addSps)
            {
                sp = this.SharedProperties.AddSharedProperty(delcompid, sInternalSPName, tpReceiving, vrec, vreq, bIsStatic, RestoreNetValue);
            }
        }

        /// <summary>
        /// Derives the topic by passing the internal name to TranslateSp as both of its arguments.
        /// The result is added to _topics unless it is null or empty. Every exception is caught and
        /// discarded, so a name that cannot be translated simply gets no topic.
        /// </summary>
        private void AddMqttTopic(string sInternalSPName)
        {
            try
            {
                string mqttTopic = TranslateSp(sInternalSPName, sInternalSPName);
                if (!string.IsNullOrEmpty(mqttTopic))
                {
                    _topics.Add(mqttTopic);
                }
            }
            catch { }
        }

        public override void AfterLoad()
        {
            // base.AfterLoad runs before anything here reads the channel list or the shared
            // properties.
            base.AfterLoad();
            foreach (OCPPChannel channel in _Property_Channels.Values)
            {
                // A channel's shared property is found by the channel's Name. When no property
                // matches, the channel's SPID is left as it was.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                {
                    channel.SPID = sp.SPID;
                }
                AppointmentsLoad(channel);
            }
            // This extra call with a null channel runs once, after every channel has had its own
            // appointments loaded.
            AppointmentsLoad(null);
            // Applies the stored DriverOnOff value to DriverActivated. It then gives the channel
            // list and the user list the current disable-configuration, proxy-backend and channel
            // references; TriggerChannelsChanged reapplies the same links when the channel list
            // changes.
            DriverActivated = _Property_DriverOnOff;
            _Property_Channels._disableConfigs = _Property_DisableConfigs;
            _Property_Channels._ProxyBackends = _Property_ProxyBackends;
            _Property_Users.Stations = _Property_Channels;

            // Restore properties saved as config
            object obj = ConfigValuesLoad("Connection");
            if (obj != null && obj.GetType() == typeof(ConnectionConfig))
            {
                _Property_Connection = obj as ConnectionConfig;
            }

            obj = ConfigValuesLoad("EnableMailer");
            if (obj != null && obj.GetType() == typeof(bool))
            {
                _Property_EnableMailer = (bool)obj;
            }

            // The config keys differ from the properties they fill. SendMailToUsers feeds
            // SendToUsersAfterTxDone and SendMailOnEvSuspend feeds SendToUsersOnSuspend, matching
            // the keys TriggerSendMailsConfiguration writes.
            obj = ConfigValuesLoad("SendMailToUsers");
            if (obj != null && obj.GetType() == typeof(bool))
            {
                _Property_SendMailsConfiguration.SendToUsersAfterTxDone = (bool)obj;
            }

            obj = ConfigValuesLoad("SendMailOnEvSuspend");
            if (obj != null && obj.GetType() == typeof(bool))
            {
                _Property_SendMailsConfiguration.SendToUsersOnSuspend = (bool)obj;
            }
            // Runtime values are loaded after the config overrides. FillChannelMap runs last, so
            // the map is built only after every list and value above has been restored.
            RuntimeValuesLoad();

            FillChannelMap();
        }

        public override void Dispose()
        {
            // CleanUp is started on a thread-pool task and not awaited. base.Dispose therefore
            // runs straight away and may finish before CleanUp does.
            Task.Factory.StartNew(() => CleanUp());
            base.Dispose();
        }

        public override void TurnOn()
        {
            base.TurnOn();
            // After base.TurnOn, the driver flag is reapplied from the stored DriverOnOff property
            // and initDone is cleared. Code that checks initDone then treats the component as not
            // yet initialised.
            DriverActivated = _Property_DriverOnOff;
            initDone = false;
        }

        public override void TurnOff()
        {
            // Before shutting down, removes the transaction data of every connector whose last
            // state is -1 or 0; connectors are numbered 1 to NumberOfConenctors inclusive.
            // Example: take a channel with two connectors, where connector 1 reports 0 and holds a
            // transaction and connector 2 reports 3. Only connector 1's transaction is removed. An
            // exception on one connector is swallowed, so the remaining connectors and channels
            // are still processed.
            foreach (OCPPChannel channel in _Property_Channels.Values)
            {
                for (int c = 1; c <= channel.NumberOfConenctors; c++)
                {
                    int lastState = channel.GetLastState(c);
                    try
                    {
                        if (lastState == -1
                            || lastState == 0)
                        {
                            if (channel.CurrentTransactions.ContainsKey(c))
                            {
                                channel.RemoveTransactionData(c);
                            }
                        }
                    }
                    catch { }
                }
            }

            // These stores run after the loop, so CurrentTransactions is written without the
            // removed entries. CleanUp is then started in the background and is not awaited before
            // base.TurnOff.
            RuntimeValuesStore("TotalEnergyMeters");
            RuntimeValuesStore("ExternalMeterCurrentValues");
            RuntimeValuesStore("CurrentTransactions");
            Task.Factory.StartNew(() => CleanUp());
            base.TurnOff();
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The names of the cases must match the delegate for the sharedProperty and for the setting of the
            // configuration properties!!
            bool enabled = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!enabled)
            {
                switch (sInternalPropertyName)
                {
                    case "Channels":
                        enabled = TriggerChannelsChanged(value, ref errorMessage);
                        break;

                    case "Meters":
                        enabled = TriggerMeters(value, ref errorMessage);
                        break;

                    case "DriverOnOff":
                        enabled = TriggerDriverOnOff(value, ref errorMessage);
                        break;

                    case "RampInterval":
                        enabled = TriggerRampInterval(value, ref errorMessage);
                        break;

                    case "Connection":
                        enabled = TriggerConnection(value, ref errorMessage);
                        break;

                    case "DisableConfiguration":
                        enabled = TriggerDisableConfiguration(value, ref errorMessage);
                        break;

                    case "DefaultExpiration":
                        enabled = TriggerDefaultExpiration(value, ref errorMessage);
                        break;

                    case "DisableConfigurations":
                        enabled = TriggerDisableConfigurations(value, ref errorMessage);
                        break;

                    case "ProxyBackends":
                        enabled = TriggerProxyBackends(value, ref errorMessage);
                        break;

                    case "UseGlobalTransactionId":
                        enabled = TriggerUseGlobalTransactionId(value, ref errorMessage);
                        break;

                    case "EMailSettings":
                        enabled = TriggerEmailAccountSettings(value, ref errorMessage);
                        break;

                    case "StopTransactionIfCalendarBecomeInvalid":
                        enabled = TriggerStopTransactionIfCalendarBecomeInvalid(value, ref errorMessage);
                        break;

                    case "GeneratePlots":
                        enabled = TriggerGeneratePlots(value, ref errorMessage);
                        break;

                    case "OnlyLogValidTransactions":
                        enabled = TriggerOnlyLogValidTransactions(value, ref errorMessage);
                        break;

                    case "PlotTemplate":
                        enabled = TriggerPlotTemplate(value, ref errorMessage);
                        break;
                    case "PublishImages":
                        enabled = TriggerPublishImages(value, ref errorMessage);
                        break;
                    case "CloseAllConnectionsOnUnexpectedReconnect":
                        enabled = TriggerCloseAllConnectionsOnUnexpectedReconnect(value, ref errorMessage);
                        break;
                    case "UserPublishUrlBase":
                        enabled = TriggerUserPublishUrlBase(value, ref errorMessage);
                        break;
                    case "ActivateBackup":
                        enabled = TriggerActivateBackup(value, ref errorMessage);
                        break;
                    case "UseUserDefinedConnection":
                        enabled = TriggerUseUserDefinedFtpConnection(value, ref errorMessage);
                        break;
                    case "UserDefinedConnection":
                        enabled = TriggerUserDefinedFtpConnection(value, ref errorMessage);
                        break;
                    case "GnuplotConfiguration":
                        enabled = TriggerGnuplotConfiguration(value, ref errorMessage);
                        break;
                    case "EnableMailer":
                        enabled = TriggerEnableMailer(value, ref errorMessage);
                        break;

                    case "SendMailsConfiguration":
                        enabled = TriggerSendMailsConfiguration(value, ref errorMessage);
                        break;
                    case "MqttRetain":
                        enabled = TriggerMqttRetain(value, ref errorMessage);
                        break;
                    case "MqttConnection":
                        enabled = TriggerMqttConnection(value, ref errorMessage);
                        break;

                    case "MqttBaseTopic":
                        enabled = TriggerMqttBaseTopic(value, ref errorMessage);
                        break;
                    case "Users":
                        enabled = TriggerUsers(value, ref errorMessage);
                        break;
                    case "ClearProfilesOnInit":
                        enabled = TriggerClearProfilesOnInit(value, ref errorMessage);
                        break;
                    case "InitializeStations":
                        enabled = TriggerInitializeStations(value, ref errorMessage);
                        break;
                    case "Culture":
                        enabled = TriggerCulture(value, ref errorMessage);
                        break;
                    case "Seperator":
                        enabled = TriggerSeperator(value, ref errorMessage);
                        break;
                    case "DateTimeFormat":
                        enabled = TriggerDateTimeFormat(value, ref errorMessage);
                        break;
                }
            }

            return enabled;
        }

        /// <summary>
        /// Takes the text between the last '(' and the final character, so a value shaped like
        /// 'Name (code)' yields the code. Example: 'English (en-US)' has length 15 and its '(' at
        /// index 8, giving length2 = 15 - 8 - 2 = 5 and Substring(9, 5) = 'en-US'. A null value
        /// leaves the culture unchanged and still returns true. A string that the parsing or
        /// CultureInfo cannot handle throws, is logged, and returns false.
        /// </summary>
        private bool TriggerCulture(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                if (Value != null)
                {
                    string strCulture = (string)Value;
                    int length = strCulture.LastIndexOf("(");
                    int length2 = (strCulture.Length - length) - 2;
                    string culture = strCulture.Substring(length + 1, length2);
                    _Property_Culture.Ci = new System.Globalization.CultureInfo(culture);
                }
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }
        private bool TriggerSeperator(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                // The boxed value must unbox to CsvSepartor. Anything else, including null, throws
                // and is reported as false.
                _Property_Separator = (CsvSepartor)(Value);
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }
        private bool TriggerDateTimeFormat(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                // A null value passes the string cast and is stored; only a non-string value
                // fails.
                _Property_DateTimeFormat = (string)(Value);
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        /// <summary>
        /// Replaces the user list, points it at the current channel list, persists it under the
        /// Users key and regenerates IdTags from it. The lock is taken on the IdTags instance that
        /// is current at that point. A failure inside GenerateIdTagData is swallowed, so the
        /// previous IdTags stays in place and the method still returns true.
        /// </summary>
        private bool TriggerUsers(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_Users = (IdTagChannelList)Value;
                _Property_Users.Stations = _Property_Channels;
                ConfigValuesStore("Users", _Property_Users);
                lock (this.IdTags)
                {
                    try
                    {
                        this.IdTags = IdTagData.GenerateIdTagData(_Property_Users);
                    }
                    catch { }
                }
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }
        /// <summary>
        /// Plain flag setter. The boxed value must be a bool, so null or any other type throws, is
        /// logged, and returns false without changing the field.
        /// </summary>
        private bool TriggerStopTransactionIfCalendarBecomeInvalid(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_StopTransactionIfCalendarBecomeInvalid = (bool)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        /// <summary>
        /// Follows the same cast-and-assign pattern as the other flag setters. The value is kept
        /// only in memory and is not written with ConfigValuesStore.
        /// </summary>
        private bool TriggerMqttRetain(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_MqttRetain = (bool)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        /// <summary>
        /// The connection object is stored as given. A null value passes the reference cast and
        /// replaces the current configuration.
        /// </summary>
        private bool TriggerMqttConnection(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_MqttConnection = (MqttClientConnectionConfig)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        /// <summary>
        /// Stores the base topic string as given, null included.
        /// </summary>
        private bool TriggerMqttBaseTopic(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_MqttBaseTopic = (string)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }
        /// <summary>
        /// Unlike the private setters, this method and the public setters after it put the full
        /// exception text from e.ToString() into errorMessage, not just e.Message.
        /// </summary>
        public bool TriggerInitializeStations(object value, ref string errorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_InitializeStations = (bool)value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.ToString();
            }
            return enabled;
        }
        /// <summary>
        /// Flag setter; here the value is only held in the field.
        /// </summary>
        public bool TriggerClearProfilesOnInit(object value, ref string errorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_ClearProfilesOnInit = (bool)value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.ToString();
            }
            return enabled;
        }

        /// <summary>
        /// Reference cast, so null is accepted and stored, while an object of another type fails.
        /// </summary>
        public bool TriggerGnuplotConfiguration(object value, ref string errorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_GnuplotConfiguration = (GnuplotConfiguration)value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.ToString();
            }
            return enabled;
        }

        /// <summary>
        /// Replaces the whole mail configuration and persists four of its values under separate
        /// config keys. AfterLoad restores SendMailOnEvSuspend and SendMailToUsers into the
        /// configuration object. If one store throws, the field has already been replaced and the
        /// later keys are not written.
        /// </summary>
        public bool TriggerSendMailsConfiguration(object value, ref string errorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_SendMailsConfiguration = (SendMailsConfiguration)value;
                ConfigValuesStore("SendMailOnEvSuspend", _Property_SendMailsConfiguration.SendToUsersOnSuspend);
                ConfigValuesStore("SendMailToUsers", _Property_SendMailsConfiguration.SendToUsersAfterTxDone);
                ConfigValuesStore("EMailSendTo", _Property_SendMailsConfiguration.MailAddresses_Admin);
                ConfigValuesStore("EMailSendToUnknownUser", _Property_SendMailsConfiguration.MailAddresses_UnknownUserAlternative);
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.ToString();
            }
            return enabled;
        }

        public bool TriggerActivateBackup(object value, ref string errorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_ActivateBackup = (bool)value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.ToString();
            }
            return enabled;
        }

        /// <summary>
        /// Set through the UseUserDefinedConnection name. The matching connection object arrives
        /// separately, through UserDefinedConnection.
        /// </summary>
        public bool TriggerUseUserDefinedFtpConnection(object value, ref string errorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_UseUserDefinedFtpConnection = (bool)value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.ToString();
            }
            return enabled;
        }

        public bool TriggerUserDefinedFtpConnection(object value, ref string errorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_UserDefinedFtpConnection = (FolderWatchFtpConnection)value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.ToString();
            }
            return enabled;
        }

        /// <summary>
        /// Persisted under EnableMailer, the key AfterLoad reads back when the stored type is
        /// exactly bool.
        /// </summary>
        public bool TriggerEnableMailer(object value, ref string errorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_EnableMailer = (bool)value;
                ConfigValuesStore("EnableMailer", _Property_EnableMailer);
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.ToString();
            }
            return enabled;
        }

        /// <summary>
        /// The account data is stored in _PropertyEmailAccountSettings and is not persisted here.
        /// </summary>
        public bool TriggerEmailAccountSettings(object value, ref string errorMessage)
        {
            bool enabled = false;
            try
            {
                _PropertyEmailAccountSettings = (EmailAccountData)value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                errorMessage = e.ToString();
            }
            return enabled;
        }

        /// <summary>
        /// The value must be a boxed int. A boxed long or any other numeric type fails the unboxing
        /// cast, even when its value would fit.
        /// </summary>
        private bool TriggerDefaultExpiration(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_DefaultExpiration = (int)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        private bool TriggerDisableConfiguration(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_DisableConfiguration = (DisableConfiguration)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        /// <summary>
        /// Persisted under Connection. AfterLoad restores it only when the stored object is exactly
        /// a ConnectionConfig.
        /// </summary>
        private bool TriggerConnection(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_Connection = (ConnectionConfig)Value;
                ConfigValuesStore("Connection", _Property_Connection);
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        /// <summary>
        /// Follows the same boxed-int rule as DefaultExpiration, and the interval is stored without
        /// any range check.
        /// </summary>
        private bool TriggerRampInterval(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_RampInterval = (int)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        /// <summary>
        /// Convert.ToBoolean accepts more than a boxed bool: 'true' or 'false' strings in any
        /// letter case, numbers (non-zero is true), and null (false). The result is applied to
        /// DriverActivated immediately, not only at the next TurnOn or AfterLoad.
        /// </summary>
        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_DriverOnOff = Convert.ToBoolean(Value);
                DriverActivated = _Property_DriverOnOff;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        /// <summary>
        /// Stores the URL base string unchanged, null included.
        /// </summary>
        private bool TriggerUserPublishUrlBase(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_UserPublishUrlBase = (string)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        private bool TriggerCloseAllConnectionsOnUnexpectedReconnect(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_CloseAllConnectionsOnUnexpectedReconnect = (bool)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        private bool TriggerPublishImages(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_PublishImages = (bool)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        /// <summary>
        /// The template string is stored as given; nothing here checks its content.
        /// </summary>
        private bool TriggerPlotTemplate(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_PlotTemplate = (string)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        private bool TriggerOnlyLogValidTransactions(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_OnlyLogValidTransactions = (bool)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        private bool TriggerGeneratePlots(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_GeneratePlots = (bool)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        private bool TriggerUseGlobalTransactionId(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                _Property_UseGlobalTransactionId = (bool)Value;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        private bool TriggerProxyBackends(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                // The new backend list goes to the trimmer together with the current
                // _Property_ProxyBackends. Only after that is the channel list re-pointed at
                // _Property_ProxyBackends, the channel map rebuilt, and the list persisted under
                // ProxyBackends.
                OCPPProxyConfigList newList = (OCPPProxyConfigList)Value;
                enabled = SetDynamicSharedProperties_Backends(newList);

                _Property_Channels._ProxyBackends = _Property_ProxyBackends;
                FillChannelMap();

                ConfigValuesStore("ProxyBackends", _Property_ProxyBackends);
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        private bool TriggerDisableConfigurations(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                // The same list reference is handed to the channel list, so both see one object.
                // It is not persisted here.
                _Property_DisableConfigs = (OCPPDisableConfigurationList)Value;
                _Property_Channels._disableConfigs = _Property_DisableConfigs;
                enabled = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        private bool TriggerMeters(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                // Returns the trimmer's result and then rebuilds the channel map. Unlike Channels
                // and ProxyBackends, nothing is written to config here.
                OCPPMeterList newList = (OCPPMeterList)Value;
                enabled = SetDynamicSharedProperties_Meters(newList);

                FillChannelMap();
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool enabled = false;
            try
            {
                // Rebuilds the channel shared properties from the new list, then rebuilds the
                // channel map. It then reattaches the disable configurations, proxy backends and
                // user-list stations to _Property_Channels, the same links AfterLoad makes, before
                // persisting under Channels. The value returned is the trimmer's result.
                OCPPChannelList newList = (OCPPChannelList)Value;
                enabled = SetDynamicSharedProperties(newList);

                FillChannelMap();
                _Property_Channels._disableConfigs = _Property_DisableConfigs;
                _Property_Channels._ProxyBackends = _Property_ProxyBackends;
                _Property_Users.Stations = _Property_Channels;
                ConfigValuesStore("Channels", _Property_Channels);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return enabled;
        }

        /// <summary>
        /// Share property candidate list trimmer for proxy backends
        /// </summary>
        private bool SetDynamicSharedProperties_Backends(OCPPProxyConfigList newList)
        {
            bool enabled = true;
            try
            {
                // Hands the trimmer the component ID getter, the shared property collection, the
                // three backend handlers, the new and current lists, and the communication facade.
                // Any exception is logged and turned into false rather than propagated to
                // TriggerProxyBackends.
                OCPPBackendSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,

                    SpHandler_BackendRequired,
                    SpHandler_BackendTransparent,
                    SpHandler_BackendLocalAuthorization,

                    newList,
                    _Property_ProxyBackends,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                enabled = false;
            }
            return enabled;
        }

        /// <summary>
        /// Share property candidate list trimmer for proxy meters
        /// </summary>
        private bool SetDynamicSharedProperties_Meters(OCPPMeterList newList)
        {
            bool enabled = true;
            try
            {
                // Uses the same call shape for meters, with their two handlers. A thrown exception
                // is logged and reported as false, which TriggerMeters returns.
                OCPPMeterSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,

                    SpHandler_MeterValueTrigger,
                    SpHandler_MeterValueSetLastPeriodValue,

                    newList,
                    _Property_Meters,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                enabled = false;
            }
            return enabled;
        }

        /// <summary>
        ///  Share property candidate list trimmer for charging channels
        /// </summary>
        private bool SetDynamicSharedProperties(OCPPChannelList newList)
        {
            bool enabled = true;
            try
            {
                // The twelve handlers are passed by position, so their order here must match the
                // parameter order Trim expects. An exception is logged and reported to
                // TriggerChannelsChanged as false.
                OCPPChannelSharedPropertyCandidateListTrimmer.Trim(
                    GetID,
                    SharedProperties,

                    SpHandler_RequestTrigger,
                    SpHandler_SetMaxCurrent,
                    SPHandler_Dlm,
                    SPHandler_Calendar,
                    SpHandler_StationId,
                    SpHandler_StationOnOff,
                    SpHandler_EnableAuthorization,
                    SpHandler_ResetTotalEnergy,
                    SpHandler_DisableBackend,
                    SpHandler_SetTotalEnergy,
                    SpHandler_OverrideBackendLocalAuthorization,
                    SpHandler_SendMessage,

                    newList,
                    _Property_Channels,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                enabled = false;
            }
            return enabled;
        }

        private void SPHandler_SyncListWithStations(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Records the incoming value on its shared property and then starts the sync. The
            // handler returns at once because SyncListToStations runs on a background task.
            SetSp(sharedProperty, value, false, true);
            SyncListToStations();
        }

        private void SyncListToStations()
        {
            // Runs as a fire-and-forget task, so the caller gets no completion or error. Progress
            // is reported only through the Running and Progress shared properties and through
            // debug messages.
            Task.Factory.StartNew(() =>
            {
                try
                {
                    // A snapshot of the channels with UseInProject is taken first, so totalcount
                    // stays fixed while stations are processed. With no such channels, ForEach
                    // does nothing and the division below is never reached.
                    List<OCPPChannel> channels = new List<OCPPChannel>();
                    foreach (var channel in _Property_Channels.Values)
                    {
                        if (channel.UseInProject)
                        {
                            channels.Add(channel);
                        }
                    }
                    int doneCnt = 0;
                    int totalcount = channels.Count;
                    int ignoredCount = 0;
                    SetSp(_spOutSyncListWithAllStationsRunning, true, true, true);
                    SetSp(_spOutSyncListWithAllStationsProgress, 0, true, true);
                    // Channels are processed concurrently, so the counters use Interlocked. A
                    // channel in the snapshot that has been switched off, disconnected or taken
                    // out of use is counted as ignored but still advances progress.
                    Parallel.ForEach(channels, channel =>
                    {
                        if (channel.UseInProject && channel.StationOnOff && channel.Connected)
                        {
                            var conn = GetConnection(channel);
                            CheckSetLocalList(channel, conn, out bool ChangesMade);
                        }
                        else
                        {
                            Interlocked.Increment(ref ignoredCount);
                        }
                        int done = Interlocked.Increment(ref doneCnt);
                        // Progress is the share of finished channels as a whole percent; with 3
                        // channels it goes 33, 66, 100. Workers finish in any order, so updates
                        // may reach the shared property out of sequence, but the update where done
                        // equals totalcount is always 100.
                        SetSp(_spOutSyncListWithAllStationsProgress, (byte)(done * 100 / totalcount), true, true);
                    });
                    // These lines run only after every channel has finished. The three per-channel
                    // list runtime values are persisted before Running is set back to false.
                    PrintMessageToDebugSp($"ID-Tag download done.");
                    if (ignoredCount > 0)
                    {
                        PrintMessageToDebugSp($"Ignored {ignoredCount} stations (offline or deactivated)");
                    }
                    RuntimeValuesStore("PerChannelLists");
                    RuntimeValuesStore("PerChannelGlobalListVersions");
                    RuntimeValuesStore("PerChannelLocalListVersions");
                    SetSp(_spOutSyncListWithAllStationsRunning, false, true, true);
                }
                catch (Exception e)
                {
                    // Exceptions raised inside the task are reported to the debug property instead
                    // of being rethrown.
                    PrintMessageToDebugSp($"(Exception) SyncListToStations(): {e.Message}", true);
                }
            });
        }
    }
}
