using System;
using System.Collections.Generic;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;

using Sydefen.Definitions.Common;

using Sydefen.Definitions.DLMv2;
using ChannelData = Sydefen.ComponentUtils.DLMv2.DlmChannelData;
using Sydefen.Definitions.OCPP;

using Sydefen.Definitions;

using Sydefen.Utils;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    public partial class DLMv2Component : SydefenComponent, IDataConfigAccess, IDataStoreAccess
    {
#if REPEATED_DEFINITIONS
        public ChannelList _Property_Channels
        {
            get;
            set;
        }

        public bool _Property_LimitTo4KW
        {
            get;
            set;
        }

        public bool _Property_ExternalMeasurementValiation
        {
            get;
            set;
        }
#endif


        /// <summary>
        /// Unlike the auto properties, this one and the others built on GetValue/SetValue read and
        /// write the registered property store directly. The cast throws if the stored value is
        /// missing or of another type.
        /// </summary>
        public bool _Property_UseLatestMaassurementAsIntervalMaximum
        {
            get
            {
                return (bool)GetValue("UseLatestMeassurementAsIntervalMaximum");
            }
            set
            {
                SetValue("UseLatestMeassurementAsIntervalMaximum", value);
            }
        }


#if REPEATED_DEFINITIONS
        public CultureInfoSurrogate _Property_Culture
        {
            get;
            set;
        }

        public CsvSepartor _Property_Separator
        {
            get;
            set;
        }

        public string _Property_DateTimeFormat
        {
            get;
            set;
        }

        public int _Property_StartupDelay
        {
            get;
            set;
        }

        public IdTagChannelList _Property_Users
        {
            get;
            set;
        }


        public Sydefen.Definitions.MqttClient.MqttClientConnectionConfig _Property_MqttConnection
        {
            get;
            set;
        }

        public string _Property_MqttBaseTopic
        {
            get;
            set;
        }

        public bool _Property_MqttRetain
        {
            get;
            set;
        }
#endif

        public bool _Property_EnableMailer
        {
            get
            {
                return (bool)GetValue("EnableMailer");
            }
            set
            {
                SetValue("EnableMailer", value);
            }
        }


#if REPEATED_DEFINITIONS
        public bool _Property_DriverOnOff
        {
            get;
            set;
        }

        public int _Property_CyclicUpdateInterval
        {
            get;
            set;
        }

        public int _Property_UpdateIntervalAfterReactivation
        {
            get;
            set;
        }

        public int _Property_MinimumDeactivationTime
        {
            get;
            set;
        }


        public bool _Property_OffsetSharing
        {
            get;
            set;
        }

        public bool _Property_ApplyReserveOnlyOnMeasurementInvalid
        {
            get;
            set;
        }

        public Sydefen.Definitions.Mailer.EmailAccountData _PropertyEmailAccountSettings
        {
            get;
            set;
        }

        public string _PropertyEmailSendTo
        {
            get;
            set;
        }

        public string _PropertyEmailSendToUnknownUser
        {
            get;
            set;
        }
#endif

        public SendMailsConfiguration _Property_SendMailsConfiguration
        {
            get
            {
                return (SendMailsConfiguration)GetValue("SendMailsConfiguration");
            }
            set
            {
                SetValue("SendMailsConfiguration", value);
            }
        }

        public Algorithm _Property_Algorithm
        {
            get
            {
                return (Algorithm)GetValue("Algorithm");
            }
            set
            {
                SetValue("Algorithm", value);
            }
        }

        public int _Property_MinMeassurementChange
        {
            get
            {
                return (int)GetValue("MinMeassurementChange");
            }
            set
            {
                SetValue("MinMeassurementChange", value);
            }
        }

        public bool _Property_ContinuePVChargingIfStarted
        {
            get
            {
                return (bool)GetValue("ContinuePVChargingIfStarted");
            }
            set
            {
                SetValue("ContinuePVChargingIfStarted", value);
            }
        }

        public bool _Property_ActivateBackup
        {
            get
            {
                return (bool)GetValue("ActivateBackup");
            }
            set
            {
                SetValue("ActivateBackup", value);
            }
        }

        public bool _Property_UseUserDefinedFtpConnection
        {
            get
            {
                return (bool)GetValue("UseUserDefinedConnection");
            }
            set
            {
                SetValue("UseUserDefinedConnection", value);
            }
        }

        public Sydefen.Definitions.FolderWatchFtp.FolderWatchFtpConnection _Property_UserDefinedFtpConnection
        {
            get
            {
                return (Sydefen.Definitions.FolderWatchFtp.FolderWatchFtpConnection)GetValue("UserDefinedConnection"); 
            }
            set
            {
                SetValue("UserDefinedConnection", value);
            }
        }

#if REPEATED_DEFINITIONS
        private bool DriverActivated = false;

        private Dictionary<int, string> _fullHirarchiecalNames;

        private Dictionary<string, IdTagData> IdTags;
#endif

        /// <summary>
        /// Registers every configurable property with its type, permission and default value. The
        /// names given here are the keys that TriggerValue switches on, and several getters below
        /// read them through GetValue.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();


            AddProperty("Channels", typeof(ChannelList), PropertyPermissionType.ReadWrite, new ChannelList());

            AddProperty("IdTagData", typeof(IdTagChannelList), PropertyPermissionType.ReadWrite, new IdTagChannelList());

            AddProperty("Seperator", typeof(CsvSepartor), PropertyPermissionType.ReadWrite, CsvSepartor.AUTOMATIC);
            AddProperty(
                "DateTimeFormat",
                typeof(string),
                PropertyPermissionType.ReadWrite,
                "dd.MM.yyyy HH:mm:ss");
            // The default culture is stored as the LCID of de-DE wrapped in a surrogate, not as a
            // CultureInfo object itself.
            AddProperty(
                "Culture",
                typeof(CultureInfoSurrogate),
                PropertyPermissionType.ReadWrite,
                CultureInfoSurrogate.Create(System.Globalization.CultureInfo.CreateSpecificCulture("de-DE").LCID)
                );

            AddProperty("MqttConnection", typeof(Sydefen.Definitions.MqttClient.MqttClientConnectionConfig), PropertyPermissionType.ReadWrite, new Sydefen.Definitions.MqttClient.MqttClientConnectionConfig());
            AddProperty("MqttBaseTopic", typeof(string), PropertyPermissionType.ReadWrite, "MyBase/DLM");
            AddProperty("StartupDelay", typeof(int), PropertyPermissionType.ReadWrite, 120);
            AddProperty("MqttRetain", typeof(bool), PropertyPermissionType.ReadWrite, false);

            AddProperty("DriverOnOff", typeof(bool), PropertyPermissionType.ReadWrite, false);
            AddProperty("CyclicUpdateInterval", typeof(int), PropertyPermissionType.ReadWrite, 60);
            AddProperty("UpdateIntervalAfterReactivation", typeof(int), PropertyPermissionType.ReadWrite, 10);

            AddProperty("MinimumDeactivationTime", typeof(int), PropertyPermissionType.ReadWrite, 2);

            AddProperty("ExternalMeasurementValiation", typeof(bool), PropertyPermissionType.ReadWrite, false);

            AddProperty("OffsetSharing", typeof(bool), PropertyPermissionType.ReadWrite, false);

            AddProperty("LimitTo4KW", typeof(bool), PropertyPermissionType.ReadWrite, true);

            AddProperty("ApplyReserveOnlyOnMeasurementInvalid", typeof(bool), PropertyPermissionType.ReadWrite, false);

            AddProperty("EMailSettings", typeof(Sydefen.Definitions.Mailer.EmailAccountData), PropertyPermissionType.ReadWrite, new Sydefen.Definitions.Mailer.EmailAccountData());
            AddProperty("Algorithm", typeof(Algorithm), PropertyPermissionType.ReadWrite, Algorithm.FixedChannelAssignment);
            AddProperty("ContinuePVChargingIfStarted", typeof(bool), PropertyPermissionType.ReadWrite, false);
            AddProperty("EMailSendTo", typeof(string), PropertyPermissionType.ReadWrite, "");
            AddProperty("EMailSendToUnknownUser", typeof(string), PropertyPermissionType.ReadWrite, "");
            AddProperty("EnableMailer", typeof(bool), PropertyPermissionType.ReadWrite, true);
            AddProperty("UseLatestMeassurementAsIntervalMaximum", typeof(bool), PropertyPermissionType.ReadWrite, false);
            AddProperty("SendMailsConfiguration", typeof(SendMailsConfiguration), PropertyPermissionType.ReadWrite, new SendMailsConfiguration());


            AddProperty("MinMeassurementChange", typeof(int), PropertyPermissionType.ReadWrite, 500);

            AddProperty("ActivateBackup", typeof(bool), PropertyPermissionType.ReadWrite, false);
            AddProperty("UseUserDefinedConnection", typeof(bool), PropertyPermissionType.ReadWrite, false);
            AddProperty("UserDefinedConnection", typeof(Sydefen.Definitions.FolderWatchFtp.FolderWatchFtpConnection), PropertyPermissionType.ReadWrite, new Sydefen.Definitions.FolderWatchFtp.FolderWatchFtpConnection());

                   
            // This runs after AddProperty has registered the defaults, so the user list starts out
            // linked to the channel list of this instance. TriggerUsers and TriggerChannelsChanged
            // keep that link when either side is replaced.
            _Property_Users.Stations = _Property_Channels;           

            // Shared properties are set up last, after the channel and user properties they depend
            // on exist.
            InitSharedProperties();
            
        }

        /// <summary>
        /// Applies one changed setting by its internal property name and returns whether it was
        /// accepted. On failure, errorMessage carries the reason.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance at every property. The switch only runs when
            // the base did not handle the name, and an unknown name falls through and returns
            // false.
            bool b = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (!b)
            {
                switch (sInternalPropertyName)
                {
                    case "Channels":
                        b = TriggerChannelsChanged(value, ref errorMessage);
                        break;
                    case "DriverOnOff":
                        b = TriggerDriverOnOff(value, ref errorMessage);
                        break;
                    case "IdTagData":
                        b = TriggerUsers(value, ref errorMessage);
                        break;
                    case "MqttConnection":
                        b = TriggerMqttConnection(value, ref errorMessage);
                        break;
                    case "ApplyReserveOnlyOnMeasurementInvalid":
                        b = TriggerApplyReserveOnlyOnMeasurementInvalid(value, ref errorMessage);
                        break;
                    case "ExternalMeasurementValiation":
                        b = TriggerExternalMeasurementValiation(value, ref errorMessage);
                        break;
                    case "MqttRetain":
                        b = TriggerMqttRetain(value, ref errorMessage);
                        break;
                    case "LimitTo4KW":
                        b = TriggerLimitTo4KW(value, ref errorMessage);
                        break;
                    case "MqttBaseTopic":
                        b = TriggerMqttBaseTopic(value, ref errorMessage);
                        break;
                    case "OffsetSharing":
                        b = TriggerOffsetSharing(value, ref errorMessage);
                        break;
                    case "ContinuePVChargingIfStarted":
                        b = TriggerContinuePVChargingIfStarted(value, ref errorMessage);
                        break;
                    case "CyclicUpdateInterval":
                        b = TriggerCyclicUpdateInterval(value, ref errorMessage);
                        break;

                    case "UpdateIntervalAfterReactivation":
                        b = TriggerUpdateIntervalAfterReactivation(value, ref errorMessage);
                        break;
                    case "Algorithm":
                        b = TriggerAlgorithm(value, ref errorMessage);
                        break;
                    case "MinimumDeactivationTime":
                        b = TriggerMinimumDeactivation(value, ref errorMessage);
                        break;

                    case "EMailSettings":
                        b = TriggerEmailAccountSettings(value, ref errorMessage);
                        break;

                    case "EMailSendTo":
                        b = TriggerEmailSendTo(value, ref errorMessage);
                        break;
                    case "UseLatestMeassurementAsIntervalMaximum":
                        b = TriggerUseLatestMaassurementAsIntervalMaximum(value, ref errorMessage);
                        break;
                    case "EMailSendToUnknownUser":
                        b = TriggerEmailSendToUnknownUser(value, ref errorMessage);
                        break;

                    case "EnableMailer":
                        b = TriggerEnableMailer(value, ref errorMessage);
                        break;                    

                    case "SendMailsConfiguration":
                        b = TriggerSendMailsConfiguration(value, ref errorMessage);
                        break;
                    case "MinMeassurementChange":
                        b = TriggerMinMeassurementChange(value, ref errorMessage);
                        break;
                    case "StartupDelay":
                        b = TriggerStartupDelay(value, ref errorMessage);
                        break;
                    case "Culture":
                        b = TriggerCulture(value, ref errorMessage);
                        break;
                    case "Seperator":
                        b = TriggerSeperator(value, ref errorMessage);
                        break;
                    case "DateTimeFormat":
                        b = TriggerDateTimeFormat(value, ref errorMessage);
                        break;
                    case "ActivateBackup":
                        b = TriggerActivateBackup(value, ref errorMessage);
                        break;
                    case "UseUserDefinedConnection":
                        b = TriggerUseUserDefinedFtpConnection(value, ref errorMessage);
                        break;
                    case "UserDefinedConnection":
                        b = TriggerUserDefinedFtpConnection(value, ref errorMessage);
                        break;
                    default:
                        break;
                }
            }

            return b;
        }

        public bool TriggerActivateBackup(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                // A null or non-bool value makes the cast throw, so the property keeps its
                // previous value and false is returned.
                _Property_ActivateBackup = (bool)value;


                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                // The public triggers return the full exception text including the stack trace,
                // while the private ones return only ex.Message.
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }

        public bool TriggerUseUserDefinedFtpConnection(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _Property_UseUserDefinedFtpConnection = (bool)value;
                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }
            return isSuccessful;
        }

        public bool TriggerUserDefinedFtpConnection(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _Property_UserDefinedFtpConnection = (Sydefen.Definitions.FolderWatchFtp.FolderWatchFtpConnection)value;
                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }
            return isSuccessful;
        }
        #region TriggerMethods
        private bool TriggerCulture(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                // A null value leaves the culture unchanged and still reports success.
                if (Value != null)
                {
                    String strCultureInfo = (String)Value;

                    // The text is expected to end with a culture name in brackets. For "German
                    // (de-DE)", which has 14 characters, iStart is 7 and iLength is 14 - 7 - 2 =
                    // 5, so Substring(8, 5) gives "de-DE".
                    int iStart = strCultureInfo.LastIndexOf("(");
                    // The 2 skips the opening bracket and the final character. Without a "(",
                    // iStart is -1 and the whole text minus its last character is used as the
                    // culture name.
                    int iLength = strCultureInfo.Length - iStart - 2;

                    String strLanguage = strCultureInfo.Substring(iStart + 1, iLength);

                    // An unknown culture name throws CultureNotFoundException, which is caught
                    // below, so the method returns false with the message set.
                    _Property_Culture.Ci = new System.Globalization.CultureInfo(strLanguage);
                }

                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }

        private bool TriggerSeperator(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_Separator = (CsvSepartor)Value;

                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }

        private bool TriggerDateTimeFormat(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_DateTimeFormat = (String)Value;

                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }

        public bool TriggerStartupDelay(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                // Convert.ToInt32 accepts any convertible number or numeric string, while the
                // (int) casts in TriggerMinimumDeactivation and the interval triggers accept only
                // a boxed int.
                _Property_StartupDelay = Convert.ToInt32(value);

                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }

        public bool TriggerMinMeassurementChange(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _Property_MinMeassurementChange = Convert.ToInt32(value);

                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }

        public bool TriggerExternalMeasurementValiation(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _Property_ExternalMeasurementValiation = (bool)value;
                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }

        public bool TriggerApplyReserveOnlyOnMeasurementInvalid(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _Property_ApplyReserveOnlyOnMeasurementInvalid = (bool)value;
                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }


        public bool TriggerLimitTo4KW(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _Property_LimitTo4KW = (bool)value;
                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }

        public bool TriggerMqttRetain(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _Property_MqttRetain = (bool)value;

                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }

        public bool TriggerEmailSendToUnknownUser(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _PropertyEmailSendToUnknownUser = (string)value;

                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }

        public bool TriggerUseLatestMaassurementAsIntervalMaximum(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _Property_UseLatestMaassurementAsIntervalMaximum = (bool)value;

                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }

        public bool TriggerEmailSendTo(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _PropertyEmailSendTo = (string)value;
                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }

        public bool TriggerEmailAccountSettings(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _PropertyEmailAccountSettings = (Sydefen.Definitions.Mailer.EmailAccountData)value;
                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }

        public bool TriggerEnableMailer(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _Property_EnableMailer = (bool)value;

                // The new value is written to the property store and also persisted through
                // ConfigValuesStore.
                ConfigValuesStore("EnableMailer", _Property_EnableMailer);
                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }

        public bool TriggerSendMailsConfiguration(object value, ref string errorMessage)
        {
            bool isSuccessful = false;
            try
            {
                _Property_SendMailsConfiguration = (SendMailsConfiguration)value;


                // One configuration object is written to four separate store keys. Any code that
                // reads those keys individually sees them only after this trigger has run.
                ConfigValuesStore("SendMailOnEvSuspend", _Property_SendMailsConfiguration.SendToUsersOnSuspend);
                ConfigValuesStore("SendMailToUsers", _Property_SendMailsConfiguration.SendToUsersAfterTxDone);
                ConfigValuesStore("EMailSendTo", _Property_SendMailsConfiguration.MailAddresses_Admin);
                ConfigValuesStore("EMailSendToUnknownUser", _Property_SendMailsConfiguration.MailAddresses_UnknownUserAlternative);


                isSuccessful = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                errorMessage = ex.ToString();
            }

            return isSuccessful;
        }

        private bool TriggerMinimumDeactivation(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                // A boxed value of any other numeric type, such as long, throws
                // InvalidCastException here and is reported as a failure.
                _Property_MinimumDeactivationTime = (int)Value;

                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }

        private bool TriggerAlgorithm(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_Algorithm = (Algorithm)Value;

                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }

        private bool TriggerContinuePVChargingIfStarted(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_ContinuePVChargingIfStarted = (bool)Value;

                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }

        private bool TriggerOffsetSharing(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_OffsetSharing = (bool)Value;

                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }

        private bool TriggerUpdateIntervalAfterReactivation(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_UpdateIntervalAfterReactivation = (int)Value;

                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }

        private bool TriggerCyclicUpdateInterval(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_CyclicUpdateInterval = (int)Value;

                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }

        private bool TriggerUsers(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                // The incoming list is bound to the current channels before it is stored, so the
                // stored user data always refers to the same channel list as the component.
                _Property_Users = (IdTagChannelList)Value;
                _Property_Users.Stations = _Property_Channels;

                // Persisting happens before the lookup is rebuilt, so a later failure does not
                // undo the stored value.
                ConfigValuesStore("IdTagData", _Property_Users);

                lock (IdTags)
                {
                    try
                    {
                        // If generating the lookup fails, the error is swallowed and the previous
                        // IdTags lookup stays in use while the method still reports success.
                        IdTags = IdTagData.GenerateIdTagData(_Property_Users);
                    }
                    catch
                    {
                    }
                }

                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }

        private bool TriggerMqttConnection(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_MqttConnection = (Sydefen.Definitions.MqttClient.MqttClientConnectionConfig)Value;

                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }

        private bool TriggerMqttBaseTopic(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                _Property_MqttBaseTopic = (String)Value;

                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }

        private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
        {
            bool bErg = false;
            try
            {
                // Convert.ToBoolean also accepts numbers and "True"/"False" text, and a null value
                // becomes false. This differs from the direct (bool) casts used by the other
                // flags.
                _Property_DriverOnOff = Convert.ToBoolean(Value);

                // The private flag mirrors the property. Any code that checks DriverActivated sees
                // the change at the same moment.
                DriverActivated = _Property_DriverOnOff;


                bErg = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }
            return bErg;
        }

        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool bErg = false;

            try
            {
                // Everything is worked out from the incoming list first, because
                // SetDynamicSharedProperties compares it against the still current
                // _Property_Channels and _fullHirarchiecalNames. Any code that updates those two
                // before the trimmer runs leaves it comparing the new list with itself.
                ChannelList NewList = (ChannelList)Value;

                Dictionary<int, string> fullHirarichalNames = getFullHirarchicalNames(NewList);

                // Only the trimmer's result decides the return value. If FillChannelMap throws,
                // the outcome depends on whether bErg had already been set.
                bErg = SetDynamicSharedProperties(NewList, fullHirarichalNames);
                // This points the user list at whatever _Property_Channels holds at this moment,
                // so it does not read from NewList directly.
                _Property_Users.Stations = _Property_Channels;
                FillChannelMap(fullHirarichalNames);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                ErrorMessage = ex.Message;
            }

            return bErg;
        }
        #endregion
        #region Hilfsmethoden


        /// <summary>
        /// Returns true unless the trimmer throws. It does not itself assign _Property_Channels or
        /// _fullHirarchiecalNames.
        /// </summary>
        private bool SetDynamicSharedProperties(ChannelList newList, Dictionary<int, string> newFullHirarichalNames)
        {
            bool bErg = true;

            try
            {
                // The measured current handlers and their validity handlers are passed together
                // with the old and new lists and name maps. Shared measurement links for channels
                // are added or dropped according to the difference between the two lists.
                DLMv2ChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties,
                    SpHandler_MeassuredCurrent,
                    SpHandler_MeassuredCurrentValid,
                    newList,
                    _Property_Channels,
                    ComponentCommunicationFacade.Singleton,
                    _fullHirarchiecalNames,
                    newFullHirarichalNames,
                    this);

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());

                // Any exception from the trimmer is reported as false rather than thrown, so
                // TriggerChannelsChanged still goes on to relink users and rebuild the channel
                // map.
                bErg = false;
            }

            return bErg;
        }
        #endregion


        /// <summary>
        /// Parameterless form used by InitStaticProperties, passing fixed arguments to the
        /// overload.
        /// </summary>
        public void InitSharedProperties()
        {
            InitSharedProperties(true, false);
        }
    }
}
