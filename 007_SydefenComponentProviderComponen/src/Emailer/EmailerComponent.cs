/*
 * Sends mail over SMTP and fetches mail over POP3, wiring both clients to the host's configurable
 * properties and shared properties. InitStaticProperties registers the settings and shared
 * properties, TriggerValue routes setting changes to the matching Trigger method, and AfterLoad
 * restores the activation flag, stored credentials and the last runtime mail fields. Input
 * handlers fill the shared _MailData buffer and set the wasGivenBySharedProperty flags. A send
 * trigger goes through CheckSendMail, optionally via a delay timer, into SendMailNow, which fills
 * empty fields from the Default properties, formats one {{...}} token, queues the mail and
 * prepares the next buffer. PrepareAndInitMailClient must run before sending or fetching, and
 * received XML mail is published raw or split per filter channel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.Dimension;
using Sydefen.Utils.Formatting;
using Sydefen.Utils.Conversion;
using Sydefen.Definitions.Info;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Utils.ConfigDBManager;
using System.Data;
using System.Collections.Concurrent;
using System.Timers;
using System.IO;

using PDRes_ExtMan = Sydefen.Resources.PDRes;
using PDRes = Sydefen.Resources.PDRes;

using System.Xml;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Mailer;
using Sydefen.Utils.EMailTools;
using System.Threading.Tasks;
using System.Threading;

namespace Sydefen.ComponentProvider.Components.Emailer
{
    public class EmailerComponent : Sydefen.Component.Definitions.SydefenComponent, IMailClientInterface,
        IDataConfigAccess
    {
        #region Properties Defintion

        #region Filter Channel

        /// <summary>
        /// Channel list: InitDynamicProperties gives each entry three dynamic shared properties,
        /// and Pop3Client_OnMailReceived filters received mail separately for each entry using its
        /// own FilterToken and temporary buffers.
        /// </summary>
        public Sydefen.Definitions.EMailer.FilterTokenChannelList _Property_FilterTokens
        {
            get { return (Sydefen.Definitions.EMailer.FilterTokenChannelList) GetValue("FilterTokens"); }
            set { SetValue("FilterTokens", value); }
        }

        #endregion

        #region AddFullPathToReceivedAttachments
        /// <summary>
        /// The store key is spelled "AddFullPathToRecivedAttachments", and it must match the key in
        /// InitStaticProperties and the case in TriggerValue exactly, or reads and routing miss it.
        /// When true, GetMailAttachmentFiles prefixes each received attachment name with
        /// _AttachmentStorage, and the channel file reader in Pop3Client_OnMailReceived then uses
        /// the name unchanged instead of adding the prefix itself.
        /// </summary>
        public bool _Property_AddFullPathToReceivedAttachments
        {
            get { return (bool) GetValue("AddFullPathToRecivedAttachments"); }
            set { SetValue("AddFullPathToRecivedAttachments", value); }
        }
        #endregion AddFullPathToReceivedAttachments

        #region Encoding

        /// <summary>
        /// Passed to _SmtpClient.Init inside Init, so a change only reaches the SMTP client the
        /// next time the clients are initialised.
        /// </summary>
        public Sydefen.Definitions.Mailer.MailEncoding _Property_Encoding
        {
            get { return (Sydefen.Definitions.Mailer.MailEncoding) GetValue("MailEncoding"); }
            set { SetValue("MailEncoding", value); }
        }

        #endregion

        #region EmailAccountSettings

        /// <summary>
        /// Holds server, port, SSL and account data for both SMTP and POP3.
        /// PrepareAndInitMailClient builds the client settings from it, while the credential
        /// handlers and the Load credential methods overwrite its user and password fields in place
        /// on the stored object.
        /// </summary>
        public EmailAccountData _Property_EmailAccountSettings
        {
            get { return (EmailAccountData) GetValue("EmailAccountSettings"); }
            set { SetValue("EmailAccountSettings", value); }
        }

        /// <summary>
        /// Replaces the whole account object, then persists its SMTP user and password through
        /// StoreSMTPCredentials; POP3 credentials are not written from here. A failed cast is
        /// logged, its full text goes to ErrorMessage and false is returned, so TriggerValue
        /// reports the change as failed.
        /// </summary>
        public bool TriggerEmailAccountSettings(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_EmailAccountSettings = (EmailAccountData) Value;
                StoreSMTPCredentials(new EmailSMTPCredentials()
                {
                    Pwd = _Property_EmailAccountSettings.SMTP_Password,
                    UserName = _Property_EmailAccountSettings.SMTP_User,
                });
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }
        #endregion EmailAccountSettings
        
        #region DeleteAttachmentAfterSend
        /// <summary>
        /// DeleteAttachmentAfterSend
        /// </summary>
        public bool _Property_DeleteAttachmentAfterSend
        {
            // Passed into SmtpSettings by PrepareAndInitMailClient, so a changed value reaches the
            // SMTP client only after the clients are rebuilt.
            get { return (bool) GetValue("DeleteAttachmentAfterSend"); }
            set { SetValue("DeleteAttachmentAfterSend", value); }
        }

        /// <summary>
        /// Returns true unless the cast to bool throws; in that case only the exception message,
        /// not the full text, is placed in errorMessage.
        /// </summary>
        private bool TriggerDeleteAttachmentAfterSend(object value, ref string errorMessage)
        {
            var tRet = true;

            try
            {
                _Property_DeleteAttachmentAfterSend = (bool)value;
                
            }

            catch (Exception ex)
            {
                tRet = false;
                errorMessage = ex.Message;
                SimpleTrace.Error(ex.ToString());
            }

            return tRet;
        }
        #endregion DeleteAttachmentAfterSend

        #region FilterToken
        /// <summary>
        /// Subject filter for the main output: ApplyFilter accepts a received mail when this is
        /// empty or when the mail's Subject text contains it, compared case-sensitively.
        /// </summary>
        public string _Property_FilterToken
        {
            get { return (string) GetValue("FilterToken"); }
            set { SetValue("FilterToken", value); }
        }

        /// <summary>
        /// A value that is not a string is ignored and still reports success. Only an exception
        /// during assignment returns false, and errorMessage is not written in that case.
        /// </summary>
        private bool TriggerFilterToken(object value, ref string errorMessage)
        {
            var tRet = true;

            try
            {
                var sValue = value as string;
                if (sValue != null)
                {
                    _Property_FilterToken = sValue;
                }
            }
            catch (Exception ex)
            {
                tRet = false;
                SimpleTrace.Error(ex.ToString());
            }

            return tRet;
        }

        #endregion FilterToken

        #region SmtpTimeout

        /// <summary>
        /// Handed to _SmtpClient.Init together with the SMTP settings; InitStaticProperties
        /// registers 100 as its default.
        /// </summary>
        public int _Property_SmtpTimeout
        {
            get { return (int) GetValue("SmtpTimeout"); }
            set { SetValue("SmtpTimeout", value); }
        }

        /// <summary>
        /// Same pattern as the other Trigger methods: cast and store, true on success. On an
        /// invalid cast the full exception text goes to ErrorMessage and false is returned.
        /// </summary>
        public bool TriggerSmtpTimeout(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_SmtpTimeout = (int) Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }
        #endregion SmtpTimeout

        #region SendTrigger

        /// <summary>
        /// Decides when a send happens. SPHandler_TriggerSendMail handles TriggerOnTrue,
        /// TriggerOnFalse and ChangeValueToTrue, while SendOnContentChange is checked in
        /// SPHandler_SetBody and SetFileAttachments when content arrives.
        /// </summary>
        public EMailerSendTrigger _Property_SendTrigger
        {
            get { return (EMailerSendTrigger) GetValue("SendTrigger"); }
            set { SetValue("SendTrigger", value); }
        }

        public bool TriggerSendTrigger(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_SendTrigger = (EMailerSendTrigger) Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }
        #endregion SendTrigger

        #region OutputFormat

        /// <summary>
        /// Selects the received-mail output: ReceivedMailTypeMIME forwards the XML string
        /// unchanged, ReceivedMailTypeInternalElements splits it into bodies and attachment names;
        /// the switch in Pop3Client_OnMailReceived has no branch for any other value, so nothing is
        /// published then.
        /// </summary>
        public EMailerReceivedMailOutputTypes _Property_OutputFormat
        {
            get { return (EMailerReceivedMailOutputTypes) GetValue("ReceivedMailOutputType"); }
            set { SetValue("ReceivedMailOutputType", value); }
        }

        #region AddFullPathToReceivedAttachments
        /// <summary>
        /// Cast and store; an invalid value is logged and returns false with the full exception
        /// text.
        /// </summary>
        public bool TriggerAddFullPathToReceivedAttachments(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_AddFullPathToReceivedAttachments = (bool)Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }
            return bReturn;
        }
        #endregion AddFullPathToReceivedAttachments

        /// <summary>
        /// Cast and store of the output format; takes effect with the next received batch since
        /// Pop3Client_OnMailReceived reads the property each time.
        /// </summary>
        public bool TriggerOutputFormat(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_OutputFormat = (EMailerReceivedMailOutputTypes) Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }
        #endregion OutputFormat


        /// <summary>
        /// Cast and store of the mail encoding; the SMTP client only receives it on its next Init.
        /// </summary>
        public bool TriggerMailEncoding(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_Encoding = (MailEncoding) Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }
        #region Activate

        /// <summary>
        /// Configured activation. AfterLoad and TurnOn copy it into _DriverActivated, and that
        /// runtime flag is what decides whether the clients are started.
        /// </summary>
        public bool _Property_Activate
        {
            get { return (bool) GetValue("Activate"); }
            set { SetValue("Activate", value); }
        }

        /// <summary>
        /// Updates the stored property and the runtime flag together but neither starts nor stops
        /// the clients; that happens in SendValuesAfterAllComponentsAreTurnedOn or
        /// SPHandler_DriverOnOff.
        /// </summary>
        public bool TriggerActivate(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_Activate = (bool) Value;
                _DriverActivated = _Property_Activate;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }

        #endregion Activate

        #region DefaultToAddresses

        /// <summary>
        /// Semicolon-separated fallback recipients. SendMailNow uses them only when no address came
        /// through the MailToAddress shared property, and RuntimeValues_Load does not restore saved
        /// To addresses while this is set.
        /// </summary>
        public string _Property_DefaultToAddresses
        {
            get { return (string) GetValue("DefaultToAddresses"); }
            set { SetValue("DefaultToAddresses", value); }
        }

        /// <summary>
        /// Cast and store; SendMailNow reads the property at every send, so no client restart is
        /// needed.
        /// </summary>
        public bool TriggerDefaultToAddresses(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DefaultToAddresses = (string) Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }
        #endregion DefaultToAddresses

        #region DefaultCcAddresses

        /// <summary>
        /// Fallback CC list with the same rules as the To default: used only when no CC value was
        /// supplied since the last send.
        /// </summary>
        public string _Property_DefaultCcAddresses
        {
            get { return (string) GetValue("DefaultCcAddresses"); }
            set { SetValue("DefaultCcAddresses", value); }
        }

        public bool TriggerDefaultCcAddresses(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DefaultCcAddresses = (string) Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }
        #endregion DefaultCcAddresses

        #region DefaultBccAddresses

        /// <summary>
        /// Fallback BCC list with the same rules as the To default.
        /// </summary>
        public string _Property_DefaultBccAddresses
        {
            get { return (string) GetValue("DefaultBccAddresses"); }
            set { SetValue("DefaultBccAddresses", value); }
        }

        public bool TriggerDefaultBccAddresses(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DefaultBccAddresses = (string) Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }
        #endregion DefaultBccAddresses

        #region DefaultSubject

        /// <summary>
        /// Fallback subject; it may contain a {{format}} token, which SendMailNow replaces with the
        /// formatted MailValue.
        /// </summary>
        public string _Property_DefaultSubject
        {
            get { return (string) GetValue("DefaultSubject"); }
            set { SetValue("DefaultSubject", value); }
        }

        public bool TriggerDefaultSubject(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DefaultSubject = (string) Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }
        #endregion DefaultSubject

        #region DefaultBody

        /// <summary>
        /// Fallback body; like the subject it may carry a {{format}} token filled from the
        /// MailValue input.
        /// </summary>
        public string _Property_DefaultBody
        {
            get { return (string) GetValue("DefaultBody"); }
            set { SetValue("DefaultBody", value); }
        }

        public bool TriggerDefaultBody(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DefaultBody = (string) Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }
        #endregion DefaultBody

        #region DefaultSignature

        /// <summary>
        /// Fallback signature, copied into the mail only when no signature was supplied since the
        /// last send.
        /// </summary>
        public string _Property_DefaultSignature
        {
            get { return (string) GetValue("DefaultSignature"); }
            set { SetValue("DefaultSignature", value); }
        }

        public bool TriggerDefaultSignature(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DefaultSignature = (string) Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }
        #endregion DefaultSignature

        #region DefaultAttachments

        /// <summary>
        /// Semicolon-separated file paths. SendMailNow re-reads them at each send, keeps only files
        /// that exist at that moment and reports each missing one on the debug output.
        /// </summary>
        public string _Property_DefaultAttachments
        {
            get { return (string) GetValue("DefaultAttachments"); }
            set { SetValue("DefaultAttachments", value); }
        }

        public bool TriggerDefaultAttachments(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                _Property_DefaultAttachments = (string) Value;
                bReturn = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.ToString();
            }

            return bReturn;
        }

        #endregion DefaultAttachments

        #endregion Properties Defintion

        /// <summary>
        /// Set only by the two-argument InitMailClient together with _UseFileForSeenUids; otherwise
        /// seen POP3 UIDs are kept in the runtime value named by _SeenUidStringName.
        /// </summary>
        private string _SeenUidsFilename = "";
        private string _SeenUidStringName = "_SeenUidStringName";
        /// <summary>
        /// Buffer that the input handlers write into and SendMailNow sends; after each send it is
        /// replaced by a fresh object carrying over only the fields that have no Default property.
        /// </summary>
        private MailData _MailData = new MailData();
        /// <summary>
        /// Set by Init only after both clients initialised; cleared by CloseMailClient and the
        /// credential handlers. CheckInitialized and DeleteMessageByMessageID test it.
        /// </summary>
        private bool _Initialiced;
        private bool _UseFileForSeenUids;
        private ISmtpClient _SmtpClient;
        private MailPOP3 _Pop3Client;
        /// <summary>
        /// Created in Init. CheckSendMail starts it when the SMTP client reports a non-zero send
        /// delay, and SendDelay_Elapsed stops it and sends.
        /// </summary>
        private System.Timers.Timer _SendDelay;
        /// <summary>
        /// Volatile because CheckSendMail sets it on the caller's thread while SendDelay_Elapsed
        /// clears it on a timer thread; while true, further triggers do not restart the timer and
        /// their changes go out with the pending mail.
        /// </summary>
        private volatile bool _SendDelayRunning;
        /// <summary>
        /// Toggled by the "Mailer Debug Show all" input; SendDebugMessage only publishes verbose
        /// messages while it is true.
        /// </summary>
        private bool _DebugVerbose;
        /// <summary>
        /// Last value from the MailValue input; SendMailNow formats it into the first {{format}}
        /// token of subject and body.
        /// </summary>
        private object Value;
        /// <summary>
        /// Runtime on/off state, true until AfterLoad or TurnOn copies _Property_Activate into it;
        /// SPHandler_DriverOnOff compares against it to decide whether to start or clean up the
        /// clients.
        /// </summary>
        private bool _DriverActivated = true;
        /// <summary>
        /// Solution path set by PrepareAndInitMailClient; passed to the POP3 settings and used to
        /// build and verify received attachment paths.
        /// </summary>
        private string _AttachmentStorage = "";

        /// <summary>
        /// Raised with the raw POP3 arguments before any shared-property output is written.
        /// </summary>
        public event MailReceivedDelegate OnMailReceived;

        /// <summary>
        /// The base class gets the first chance; only when it returns false is the name matched
        /// here. An unknown name leaves the result false. Each case string must equal the key
        /// registered in InitStaticProperties.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            var tRet = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!tRet)
            {
                switch (sInternalPropertyName)
                {
                    case "FilterTokens":
                        tRet = TriggerChannelsChanged(value, ref errorMessage);
                        break;
                    case "AddFullPathToRecivedAttachments":
                        tRet = TriggerAddFullPathToReceivedAttachments(value, ref errorMessage);
                        break;
                    case "ReceivedMailOutputType":
                        tRet = TriggerOutputFormat(value, ref errorMessage);
                        break;
                    case "MailEncoding":
                        tRet = TriggerMailEncoding(value, ref errorMessage);
                        break;
                    case "SmtpTimeout":
                        tRet = TriggerSmtpTimeout(value, ref errorMessage);
                        break;
                    case "SendTrigger":
                        tRet = TriggerSendTrigger(value, ref errorMessage);
                        break;
                 
                    case "Activate":
                        tRet = TriggerActivate(value, ref errorMessage);
                        break;
                    case "EmailAccountSettings":
                        tRet = TriggerEmailAccountSettings(value, ref errorMessage);
                        break;
                    case "DefaultToAddresses":
                        tRet = TriggerDefaultToAddresses(value, ref errorMessage);
                        break;
                    case "DefaultCcAddresses":
                        tRet = TriggerDefaultCcAddresses(value, ref errorMessage);
                        break;
                    case "DefaultBccAddresses":
                        tRet = TriggerDefaultBccAddresses(value, ref errorMessage);
                        break;
                    case "DefaultSubject":
                        tRet = TriggerDefaultSubject(value, ref errorMessage);
                        break;
                    case "DefaultBody":
                        tRet = TriggerDefaultBody(value, ref errorMessage);
                        break;
                    case "DefaultSignature":
                        tRet = TriggerDefaultSignature(value, ref errorMessage);
                        break;
                    case "DefaultAttachments":
                        tRet = TriggerDefaultAttachments(value, ref errorMessage);
                        break;
                    case "DeleteAttachmentAfterSend":
                        tRet = TriggerDeleteAttachmentAfterSend(value, ref errorMessage);
                        break;
                    case "FilterToken":
                        tRet = TriggerFilterToken(value, ref errorMessage);
                        break;
                }
            }


            return tRet;
        }

        /// <summary>
        /// Casts the incoming channel list and hands it to SetDynamicSharedProperties; a cast error
        /// is logged and returns false with the exception message.
        /// </summary>
        private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
        {
            bool bReturn = false;
            try
            {
                Sydefen.Definitions.EMailer.FilterTokenChannelList newList = (Sydefen.Definitions.EMailer.FilterTokenChannelList) Value;
                bReturn = SetDynamicSharedProperties(newList);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }

            return bReturn;
        }

        /// <summary>
        /// Hands the component ID, its shared properties, the incoming list and the current
        /// _Property_FilterTokens to ChannelSharedPropertyCandidateListTrimmer.Trim. Any exception
        /// is logged and returned as false; this method itself does not assign
        /// _Property_FilterTokens.
        /// </summary>
        private bool SetDynamicSharedProperties(Sydefen.Definitions.EMailer.FilterTokenChannelList newList)
        {
            bool bRet = true;
            try
            {
                ChannelSharedPropertyCandidateListTrimmer.Trim(this.GetID, SharedProperties, newList, _Property_FilterTokens,
                    ComponentCommunicationFacade.Singleton);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                bRet = false;
            }

            return bRet;
        }

        /// <summary>
        /// Creates three string shared properties per channel, named by GetSpNameFromChannelName
        /// from the channel name and a suffix. GetAdditionalInfo and Pop3Client_OnMailReceived
        /// rebuild the same names with the same suffix strings, so all three places must use
        /// identical suffixes.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();
            foreach (var filterTokenChannel in _Property_FilterTokens.Values)
            {
                SharedProperties.AddSharedProperty(GetID,
                    Sydefen.Definitions.Mailer.HelperFunctions.GetSpNameFromChannelName(filterTokenChannel.Name, "SpSuffix_MailsContent"),
                    typeof(string));
                SharedProperties.AddSharedProperty(GetID,
                    Sydefen.Definitions.Mailer.HelperFunctions.GetSpNameFromChannelName(filterTokenChannel.Name, "SpSuffix_MailsFileAttachments"),
                    typeof(string));
                SharedProperties.AddSharedProperty(GetID,
                    Sydefen.Definitions.Mailer.HelperFunctions.GetSpNameFromChannelName(filterTokenChannel.Name, "SpSuffix_MailsFileAttachmentContent"),
                    typeof(string));
            }
        }

        /// <summary>
        /// Registers each configurable property with its default, then the shared properties.
        /// Credential inputs persist account data and rebuild the clients, mail-field inputs fill
        /// _MailData, SendMail and CheckMail trigger sending and fetching, and the outputs report
        /// received mail, attachment names, debug text and fetch progress. The returned
        /// SharedProperty objects are kept in fields for sending values later.
        /// </summary>
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();

            AddProperty("FilterTokens", typeof(Sydefen.Definitions.EMailer.FilterTokenChannelList), 0,
                new Sydefen.Definitions.EMailer.FilterTokenChannelList());

            AddProperty("Activate", typeof(bool), 0, false);
            AddProperty("AddFullPathToRecivedAttachments", typeof(bool), 0, false);
            AddProperty("EmailAccountSettings", typeof(EmailAccountData), 0, new EmailAccountData());
            AddProperty("SmtpTimeout", typeof(int), 0, 100);
            // With the default ChangeValueToTrue, any boolean arriving on SendMail triggers a
            // send.
            AddProperty("SendTrigger", typeof(EMailerSendTrigger), 0, EMailerSendTrigger.ChangeValueToTrue);
            AddProperty("ReceivedMailOutputType", typeof(EMailerReceivedMailOutputTypes), 0,
                EMailerReceivedMailOutputTypes.ReceivedMailTypeMIME);
            AddProperty("DefaultToAddresses", typeof(string), 0, "");
            AddProperty("DefaultCcAddresses", typeof(string), 0, "");
            AddProperty("DefaultBccAddresses", typeof(string), 0, "");
            AddProperty("DefaultSubject", typeof(string), 0, "");
            AddProperty("DefaultBody", typeof(string), 0, "");
            AddProperty("DefaultSignature", typeof(string), 0, "");
            AddProperty("DefaultAttachments", typeof(string), 0, "");
            AddProperty("DeleteAttachmentAfterSend", typeof(bool), 0, false);
            AddProperty("FilterToken", typeof(string), 0, "");
            AddProperty("MailEncoding", typeof(MailEncoding), 0, MailEncoding.UTF8);


            // The four credential inputs take strings; each handler persists the changed
            // credentials and then rebuilds both clients synchronously.
            SharedProperties.AddSharedProperty(GetID, "SmtpAccountName", new [] { typeof(string) }, SPHandler_SmtpName, null, true);
            SharedProperties.AddSharedProperty(GetID, "SmtpAccountPwd", new [] { typeof(string) }, SPHandler_SmtpPwd, null, true);
            SharedProperties.AddSharedProperty(GetID, "Pop3AccountUser", new [] { typeof(string) }, SPHandler_Pop3User, null, true);
            SharedProperties.AddSharedProperty(GetID, "Pop3AccountPwd", new [] { typeof(string) }, SPHandler_Pop3Pwd, null, true);
            _SPInToAddress = SharedProperties.AddSharedProperty(GetID, "MailToAddress", new [] { typeof(object) },
                SPHandler_SetToAddress, null, true, true);
            _SPInCCAddress = SharedProperties.AddSharedProperty(GetID, "MailCCAddress", new [] { typeof(object) },
                SPHandler_SetCCAddress, null, true, true);
            _SPInBCCAddress = SharedProperties.AddSharedProperty(GetID, "MailBCCAddress", new [] { typeof(object) },
                SPHandler_SetBCCAddress, null, true, true);
            _SPInSubject = SharedProperties.AddSharedProperty(GetID, "MailSubject", new [] { typeof(object) }, SPHandler_SetSubject,
                null, true, true);
            _SPInFileAttachments = SharedProperties.AddSharedProperty(GetID, "MailAttachments", new [] { typeof(object) },
                SPHandler_SetFileAttachments, null, true, true);
            _SPInBody = SharedProperties.AddSharedProperty(GetID, "MailBody", new [] { typeof(object) }, SPHandler_SetBody, null,
                true, true);
            _SPInValue = SharedProperties.AddSharedProperty(GetID, "MailValue", new [] { typeof(object) }, SPHandler_SetValue, null,
                true, true);
            _SPInMailSignature = SharedProperties.AddSharedProperty(GetID, "MailSignature", new [] { typeof(object) },
                SPHandler_SetSignature, null, true, true);
            // SendMail accepts a bool or a DataPointBooleanValue; SPHandler_TriggerSendMail first
            // checks the value with SydefenValueChecker.IsBoolean.
            _SPInSendMail = SharedProperties.AddSharedProperty(GetID, "SendMail",
                new [] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) },
                SPHandler_TriggerSendMail);
            _SPInTriggerReceiveMails = SharedProperties.AddSharedProperty(GetID, "CheckMail", new [] { typeof(object) },
                SpHandler_TriggerCheckMail);
            _SPInDebugShowAll = SharedProperties.AddSharedProperty(GetID, "Mailer Debug Show all", new [] { typeof(object) },
                SpHandler_DebugVerbose);
            _SPOutReceivedMails = SharedProperties.AddSharedProperty(GetID, "MailAvailable", typeof(string), null, true);
            _SPOutAttachmentFileName = SharedProperties.AddSharedProperty(GetID, "SPOutAttachmentFileName", typeof(string), null, true);
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Mailer Debug", typeof(string), null, true);
            _spOutTotalMessageCountInMailbox = SharedProperties.AddSharedProperty(GetID, "TotalMessageCountInMailbox", typeof(int),
                null, true);
            _spOutCurrentMailNumber = SharedProperties.AddSharedProperty(GetID, "CurrentMailNumber", typeof(int), null, true);
            _spOutProgress = SharedProperties.AddSharedProperty(GetID, "Progress", typeof(byte), null, true);
            _spOutInProgress = SharedProperties.AddSharedProperty(GetID, "InProgress", typeof(bool), null, true);
            // Works both ways: SPHandler_DriverOnOff receives on/off requests, and
            // SendValuesAfterAllComponentsAreTurnedOn publishes the current state through it.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SPInOutDriverOnOff", typeof(bool), new Type[] { typeof(bool) }, SPHandler_DriverOnOff, null, true);
            
        }

        private SharedProperty _SPInToAddress;
        private SharedProperty _SPInCCAddress;
        private SharedProperty _SPInBCCAddress;
        private SharedProperty _SPInSubject;
        private SharedProperty _SPInFileAttachments;
        private SharedProperty _SPInBody;
        private SharedProperty _SPInMailSignature;
        private SharedProperty _SPInSendMail;
        private SharedProperty _SPInTriggerReceiveMails;
        private SharedProperty _SPInValue;
        private SharedProperty _SPOutReceivedMails;
        private SharedProperty _SPOutAttachmentFileName;
        private SharedProperty _SPOutDebug;
        private SharedProperty _SPInClearDebug;
        private SharedProperty _SPInDebugShowAll;
        private SharedProperty _spOutTotalMessageCountInMailbox;
        private SharedProperty _spOutCurrentMailNumber;
        private SharedProperty _spOutProgress;
        private SharedProperty _spOutInProgress;
        private SharedProperty _spInOutDriverOnOff;

        /// <summary>
        /// The stored "Activated" value, when it is a bool, overrides the configured Activate
        /// property, so the last SPHandler_DriverOnOff choice survives a reload. Stored credentials
        /// then overwrite the account settings, and RuntimeValues_Load restores the last mail
        /// fields. ConfigValuesLoad reads _RTConfigValues directly, so ConnectToRTConfigDataStore
        /// must have been called before this runs.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();
            object value = ConfigValuesLoad("Activated");
            if (value != null && value.GetType() == typeof(System.Boolean))
            {
                _Property_Activate = Convert.ToBoolean(value);
            }
            _DriverActivated = _Property_Activate;

            LoadSMTPCredentials();
            LoadPop3Credentials();
            RuntimeValues_Load();
        }
        /// <summary>
        /// Sets translated display names for the three kinds of dynamic channel properties, chosen
        /// by suffix. For other names spinf keeps whatever it came with, and the matching shared
        /// property takes spinf.DisplayName whenever that is non-empty.
        /// </summary>
        public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
        {
            if (string.IsNullOrEmpty(spName) || spinf == null)
                return;

            var sp = SharedProperties.GetSharedPropertyByInternalName(spName);

            if (spName.EndsWith("SpSuffix_MailsContent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_MailsContent", "EMailer.SpSuffix_MailsContent");
            }
            else if (spName.EndsWith("SpSuffix_MailsFileAttachments"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_MailsFileAttachments",
                    "EMailer.SpSuffix_MailsFileAttachments");
            }
            else if (spName.EndsWith("SpSuffix_MailsFileAttachmentContent"))
            {
                spinf.DisplayName = TranslateDynSpName(spName, "SpSuffix_MailsFileAttachmentContent",
                    "EMailer.SpSuffix_MailsFileAttachmentContent");
            }

            if (sp != null && !string.IsNullOrEmpty(spinf.DisplayName))
            {
                sp.DisplayName = spinf.DisplayName;
            }
        }


        /// <summary>
        /// Keeps everything before the last '#', then appends '#', the resource text for
        /// resKeyMidFix, '#' and the resource text for resKeySuffix. For "A#B#C" this yields
        /// "A#B#", the first resource text, "#" and the second. A name without '#' makes
        /// LastIndexOf return -1, Substring throws, and the untranslated name is returned.
        /// </summary>
        private static string TranslateDynSpName(string spName, string resKeyMidFix, string resKeySuffix)
        {
            string rString;
            try
            {
                var preName           = spName.Substring(0, spName.LastIndexOf("#", StringComparison.Ordinal));
                if(!string.IsNullOrEmpty(resKeyMidFix))
                {
                    preName += "#" + PDRes.GetString(resKeyMidFix) + "#";
                }
                else
                {
                    preName += "#";
                }
                rString = preName + PDRes.GetString(resKeySuffix);
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                rString = spName;
            }
            return rString;
        }

        /// <summary>
        /// Restores each mail field from the runtime value its input handler saved, but only when
        /// it is a non-empty string and the field has no Default property. Each restored field sets
        /// its wasGivenBySharedProperty flag so SendMailNow keeps it instead of replacing it.
        /// </summary>
        private void RuntimeValues_Load()
        {
            var value = GetRTValue("ToAddresses");
            if (SydefenValueChecker.IsString(value))
            {
                var sValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                if (!string.IsNullOrEmpty(sValue))
                {
                    if (string.IsNullOrEmpty(_Property_DefaultToAddresses))
                    {
                        AddAddresses(ref _MailData.ToAddresses, GetValueAsString(sValue));
                        wasGivenBySharedProperty_ToAddress = true;
                    }
                }
            }
            value = GetRTValue("CcAddresses");
            if (SydefenValueChecker.IsString(value))
            {
                var sValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                if (!string.IsNullOrEmpty(sValue))
                {
                    if (string.IsNullOrEmpty(_Property_DefaultCcAddresses))
                    {
                        AddAddresses(ref _MailData.CCAddresses, GetValueAsString(sValue));
                        wasGivenBySharedProperty_CcAddress = true;
                    }
                }
            }
            value = GetRTValue("BccAddresses");
            if (SydefenValueChecker.IsString(value))
            {
                var sValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                if (!string.IsNullOrEmpty(sValue))
                {
                    if (string.IsNullOrEmpty(_Property_DefaultBccAddresses))
                    {
                        AddAddresses(ref _MailData.BCCAddresses, GetValueAsString(sValue));
                        wasGivenBySharedProperty_BccAddress = true;
                    }
                }
            }
            value = GetRTValue("Subject");
            if (SydefenValueChecker.IsString(value))
            {
                var sValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                if (!string.IsNullOrEmpty(sValue))
                {
                    if (string.IsNullOrEmpty(_Property_DefaultSubject))
                    {
                        _MailData.Subject = GetValueAsString(sValue);
                        wasGivenBySharedProperty_Subject = true;
                    }
                }
            }
            value = GetRTValue("Body");
            if (SydefenValueChecker.IsString(value))
            {
                var sValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                if (!string.IsNullOrEmpty(sValue))
                {
                    if (string.IsNullOrEmpty(_Property_DefaultBody))
                    {
                        _MailData.Body = GetValueAsString(sValue);
                        wasGivenBySharedProperty_Body = true;
                    }
                }
            }
            value = GetRTValue("Signature");
            if (SydefenValueChecker.IsString(value))
            {
                var sValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                if (!string.IsNullOrEmpty(sValue))
                {
                    if (string.IsNullOrEmpty(_Property_DefaultSignature))
                    {
                        _MailData.Signature = GetValueAsString(sValue);
                        wasGivenBySharedProperty_Signature = true;
                    }
                }
            }
            value = GetRTValue("Attachments");
            if (SydefenValueChecker.IsString(value))
            {
                var sValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));

                if (!string.IsNullOrEmpty(sValue))
                {
                    if (string.IsNullOrEmpty(_Property_DefaultAttachments))
                    {
                        // SetFileAttachments checks that the files exist and sets its own flag; in
                        // SendOnContentChange mode it also runs CheckSendMail, which does nothing
                        // here while _SmtpClient is still null.
                        SetFileAttachments(_MailData, sValue);
                    }
                }
            }
        }

        /// <summary>
        /// Closes any previous clients synchronously, then initialises new ones on a background
        /// task so connecting to the servers does not block start-up. The on/off state is published
        /// in either case.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverActivated)
            {
                CloseMailClient();
                Task.Factory.StartNew(() =>
                {
                    PrepareAndInitMailClient();
                });
            }
            _spInOutDriverOnOff.SendValue(_DriverActivated);
        }
        /// <summary>
        /// Cleanup runs on a background task while base.Dispose continues at once, so the two can
        /// overlap in time.
        /// </summary>
        public override void Dispose()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.Dispose();
        }

        /// <summary>
        /// Same background cleanup as Dispose and TurnOff before the base handles leaving
        /// simulation.
        /// </summary>
        public override void SimulationOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.SimulationOff();
        }
        /// <summary>
        /// Detaches, stops and disposes the delay timer before closing the clients so no further
        /// delayed send is raised once they close. Errors are traced as info, and the elapsed
        /// milliseconds are logged from the TickCount difference.
        /// </summary>
        private void CleanUp()
        {
            SimpleTrace.Info("Component CleanUp started: " + this.Name);
            var startTick = Environment.TickCount;
            try
            {
                if (null != _SendDelay)
                {
                    _SendDelay.Elapsed -= SendDelay_Elapsed;
                    _SendDelay.Stop();
                    _SendDelay.Dispose();
                    _SendDelay = null;
                }
                CloseMailClient();
            }
            catch (Exception ex)
            {
                SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(String.Format("Component CleanUp done: {0} -> {1}ms", Name, (Environment.TickCount - startTick)));
        }

        /// <summary>
        /// Formats any incoming value as text via DatatypeFormatter with an empty format; every
        /// mail-field handler uses it.
        /// </summary>
        private string GetValueAsString(object value)
        {
            return DatatypeFormatter.Format(value, string.Empty, null);
        }


        /// <summary>
        /// Replaces the To list with the valid entries from the value, marks it as supplied so
        /// SendMailNow keeps it over the default, and saves the raw value for RuntimeValues_Load.
        /// </summary>
        private void SPHandler_SetToAddress(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            AddAddresses(ref _MailData.ToAddresses, GetValueAsString(value));
            wasGivenBySharedProperty_ToAddress = true;
            SetRTValue("ToAddresses", value);
        }

        /// <summary>
        /// Persists the new SMTP user with the current password, then rebuilds both clients on the
        /// calling thread. When SMTP_SameAsPOP3 is set, PrepareAndInitMailClient logs in with the
        /// POP3 account, so this user is not used for the SMTP login then. A non-string value is
        /// ignored.
        /// </summary>
        private void SPHandler_SmtpName(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                var sValue = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (sValue != null)
                {
                    _Property_EmailAccountSettings.SMTP_User = sValue;
                    StoreSMTPCredentials(new EmailSMTPCredentials()
                    {
                        Pwd = _Property_EmailAccountSettings.SMTP_Password,
                        UserName = _Property_EmailAccountSettings.SMTP_User,
                    });
                    _Initialiced = false;
                    CloseMailClient();
                    PrepareAndInitMailClient();
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.ToString());
            }
        }

        /// <summary>
        /// Persists the new POP3 user with the current POP3 password and rebuilds both clients
        /// synchronously; with SMTP_SameAsPOP3 this also changes the SMTP login.
        /// </summary>
        private void SPHandler_Pop3User(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                var sValue = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (sValue != null)
                {
                    _Property_EmailAccountSettings.POP3_User = sValue;
                    StorePop3Credentials(new EmailPop3Credentials()
                    {
                        UserName = _Property_EmailAccountSettings.POP3_User,
                        Pwd = _Property_EmailAccountSettings.POP3_Password,
                    });
                    _Initialiced = false;
                    CloseMailClient();
                    PrepareAndInitMailClient();
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
            }
        }
        /// <summary>
        /// Same as the POP3 user handler but for the password; a value that does not convert to a
        /// string is ignored.
        /// </summary>
        private void SPHandler_Pop3Pwd(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                var sValue = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (sValue != null)
                {
                    _Property_EmailAccountSettings.POP3_Password = sValue;
                    StorePop3Credentials(new EmailPop3Credentials()
                    {
                        UserName = _Property_EmailAccountSettings.POP3_User,
                        Pwd = _Property_EmailAccountSettings.POP3_Password,
                    });
                    _Initialiced = false;
                    CloseMailClient();
                    PrepareAndInitMailClient();
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.Error(exception.ToString());
            }
        }

        /// <summary>
        /// Persists the new SMTP password with the current user and rebuilds both clients; errors
        /// go to the debug trace only.
        /// </summary>
        private void SPHandler_SmtpPwd(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                var sValue = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
                if (sValue != null)
                {
                    _Property_EmailAccountSettings.SMTP_Password = sValue;
                    StoreSMTPCredentials(new EmailSMTPCredentials()
                    {
                        Pwd = _Property_EmailAccountSettings.SMTP_Password,
                        UserName = _Property_EmailAccountSettings.SMTP_User,
                    });
                    _Initialiced = false;
                    CloseMailClient();
                    PrepareAndInitMailClient();
                }
            }
            catch (Exception exception)
            {
                SimpleTrace.DebugError(exception.ToString());
            }
        }



        /// <summary>
        /// Only refreshes _DriverActivated; the clients are started later in
        /// SendValuesAfterAllComponentsAreTurnedOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            _DriverActivated = _Property_Activate;
        }

        /// <summary>
        /// Cleanup is started on a background task before the base turn-off runs, so both proceed
        /// in parallel.
        /// </summary>
        public override void TurnOff()
        {
            Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            base.TurnOff();
        }


        /// <summary>
        /// Same as the To handler for the CC list, including the supplied flag and the saved
        /// runtime value.
        /// </summary>
        private void SPHandler_SetCCAddress(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            AddAddresses(ref _MailData.CCAddresses, GetValueAsString(value));
            wasGivenBySharedProperty_CcAddress = true;
            SetRTValue("CcAddresses", value); ;
        }
        /// <summary>
        /// Persists the request as "Activated" so AfterLoad restores it, and starts or cleans up
        /// the clients only on an actual change of state; repeating the current value just stores
        /// it again. Non-boolean values are ignored.
        /// </summary>
        private void SPHandler_DriverOnOff(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            if (SydefenValueChecker.IsBoolean(value))
            {
                bool bValue = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                ConfigValuesStore("Activated", bValue);
                if (bValue && !_DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        PrepareAndInitMailClient();
                    });

                }
                else if (!bValue && _DriverActivated)
                {
                    Task.Factory.StartNew(() =>
                    {
                        CleanUp();
                    });

                }
                _DriverActivated = bValue;
            }
        }

        /// <summary>
        /// Same as the To handler for the BCC list.
        /// </summary>
        private void SPHandler_SetBCCAddress(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            AddAddresses(ref _MailData.BCCAddresses, GetValueAsString(value));
            wasGivenBySharedProperty_BccAddress = true;
            SetRTValue("BccAddresses", value); ;
        }

        private void AddAddresses(ref List<string> addressList, object addressString)
        {
            addressList.Clear();
            var addresses = ((string)addressString).Split(';');
            foreach (var address in addresses)
            {
                if (address.Contains('@') && address.Contains('.'))
                {
                    addressList.Add(address.Replace(" ", ""));
                }
            }
        }

        /// <summary>
        /// Stores the subject text, marks it as supplied and saves the raw value for
        /// RuntimeValues_Load; no send is triggered.
        /// </summary>
        private void SPHandler_SetSubject(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            _MailData.Subject = GetValueAsString(value);
            wasGivenBySharedProperty_Subject = true;
            SetRTValue("Subject", value); ;
        }

        /// <summary>
        /// Replaces the attachment list and saves the raw value; the send check for
        /// SendOnContentChange happens inside SetFileAttachments.
        /// </summary>
        private void SPHandler_SetFileAttachments(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            SetFileAttachments(_MailData, value);
            SetRTValue("Attachments", value); ;
        }

        /// <summary>
        /// Replaces the attachment list with the paths that exist now, skipping empty entries and
        /// reporting each missing file on the debug output. The supplied flag is set even when no
        /// file was found, so default attachments are not used for that send.
        /// </summary>
        private void SetFileAttachments(MailData mailData, object value)
        {
            _MailData.FileAttachements.Clear();
            var fileNames = GetValueAsString(value).Split(';');
            wasGivenBySharedProperty_Attachments = true;
            foreach (var fileName in fileNames)
            {
                if (fileName != "")
                {
                    if (File.Exists(fileName))
                    {
                        _MailData.FileAttachements.Add(fileName);
                    }
                    else
                    {
                        var tmpMessage = "Mailer: Attachment (" + fileName + ") not found";
                        SimpleTrace.Info(tmpMessage);
                        _SPOutDebug.SendValue(tmpMessage);
                    }
                }
            }
            // In SendOnContentChange mode, a send is checked once after the whole list is added.
            if (_Property_SendTrigger == EMailerSendTrigger.SendOnContentChange && _MailData.FileAttachements.Count > 0)
            {
                CheckSendMail();
            }
        }

        /// <summary>
        /// Only stores the value; it is formatted into a {{...}} token at the next send and does
        /// not trigger sending itself.
        /// </summary>
        private void SPHandler_SetValue(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            Value = value;
        }

        /// <summary>
        /// In SendOnContentChange mode the send check runs before the runtime value is saved.
        /// </summary>
        private void SPHandler_SetBody(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            _MailData.Body = GetValueAsString(value);
            wasGivenBySharedProperty_Body = true;
            if (_Property_SendTrigger == EMailerSendTrigger.SendOnContentChange)
            {
                CheckSendMail();
            }

            SetRTValue("Body", value); ;
        }

        /// <summary>
        /// Stores the signature and saves it as runtime value; no send is triggered.
        /// </summary>
        private void SPHandler_SetSignature(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            _MailData.Signature = GetValueAsString(value);
            wasGivenBySharedProperty_Signature = true;
            SetRTValue("Signature", value); ;
        }

        /// <summary>
        /// Requires initialised clients. TriggerOnTrue sends on true, TriggerOnFalse on false and
        /// ChangeValueToTrue on any boolean; with SendOnContentChange nothing is sent from this
        /// input.
        /// </summary>
        private void SPHandler_TriggerSendMail(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!CheckInitialized())
            {
                SimpleTrace.Warning("Emailer not initialized");
                return;
            }
            if (SydefenValueChecker.IsBoolean(value))
            {
                var tBoolVal = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                if (_Property_SendTrigger == EMailerSendTrigger.TriggerOnTrue && tBoolVal == true ||
                    _Property_SendTrigger == EMailerSendTrigger.TriggerOnFalse && tBoolVal == false ||
                    _Property_SendTrigger == EMailerSendTrigger.ChangeValueToTrue)
                {
                    CheckSendMail();
                }
            }
        }

        /// <summary>
        /// True means the field's current value came from a shared property or a restored runtime
        /// value, so SendMailNow must not replace it with the Default property. After a send each
        /// flag is reset only for fields that have a default.
        /// </summary>
        private bool wasGivenBySharedProperty_ToAddress;
        private bool wasGivenBySharedProperty_CcAddress;
        private bool wasGivenBySharedProperty_BccAddress;
        private bool wasGivenBySharedProperty_Subject;
        private bool wasGivenBySharedProperty_Body;
        private bool wasGivenBySharedProperty_Signature;
        private bool wasGivenBySharedProperty_Attachments;

        /// <summary>
        /// Without an SMTP client nothing happens. A non-zero send delay starts the timer once and
        /// absorbs later calls until it fires, so all changes meanwhile go out in one mail. Zero
        /// sends at once on the caller's thread.
        /// </summary>
        private void CheckSendMail()
        {
            if (_SmtpClient != null)
            {
                if (_SmtpClient.GetSendDelay() != 0)
                {
                    if (!_SendDelayRunning)
                    {
                        _SendDelay.Start();
                        _SendDelayRunning = true;
                    }
                }
                else
                {
                    SendMailNow();
                }
            }
        }


        /// <summary>
        /// Runs on a timer thread: stops the timer so it fires once per start, sends, and clears
        /// _SendDelayRunning after any outcome so the next trigger can start a new delay. A
        /// ThreadAbortException is reset so the thread keeps running.
        /// </summary>
        private void SendDelay_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                _SendDelay.Stop();
                SendMailNow();
            }
            catch (ThreadAbortException)
            {
                Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            _SendDelayRunning = false;
        }


        private void SendMailNow()
        {
            try
            {
                if (_MailData != null)
                {
                    // Each field not supplied since the last send is taken from its Default
                    // property; supplied fields keep the handler's value.
                    if (!wasGivenBySharedProperty_ToAddress && !string.IsNullOrEmpty(_Property_DefaultToAddresses))
                    {
                        AddAddresses(ref _MailData.ToAddresses, _Property_DefaultToAddresses);
                    }
                    if (!wasGivenBySharedProperty_CcAddress && !string.IsNullOrEmpty(_Property_DefaultCcAddresses))
                    {
                        AddAddresses(ref _MailData.CCAddresses, _Property_DefaultCcAddresses);
                    }
                    if (!wasGivenBySharedProperty_BccAddress && !string.IsNullOrEmpty(_Property_DefaultBccAddresses))
                    {
                        AddAddresses(ref _MailData.BCCAddresses, _Property_DefaultBccAddresses);
                    }
                    if (!wasGivenBySharedProperty_Subject && !string.IsNullOrEmpty(_Property_DefaultSubject))
                    {
                        _MailData.Subject = _Property_DefaultSubject;
                    }
                    if (!wasGivenBySharedProperty_Body && !string.IsNullOrEmpty(_Property_DefaultBody))
                    {
                        _MailData.Body = _Property_DefaultBody;
                    }
                    if (!wasGivenBySharedProperty_Signature && !string.IsNullOrEmpty(_Property_DefaultSignature))
                    {
                        _MailData.Signature = _Property_DefaultSignature;
                    }
                    // Default attachments are re-split and re-checked at every send, so files
                    // created after start-up are picked up.
                    if (!wasGivenBySharedProperty_Attachments && !string.IsNullOrEmpty(_Property_DefaultAttachments))
                    {
                        _MailData.FileAttachements.Clear();
                        var fileNames = GetValueAsString(_Property_DefaultAttachments).Split(';');
                        foreach (var fileName in fileNames)
                        {
                            if (fileName != "")
                            {
                                if (File.Exists(fileName))
                                {
                                    _MailData.FileAttachements.Add(fileName);
                                }
                                else
                                {
                                    var tmpMessage = "Mailer: Attachment (" + fileName + ") not found";
                                    SimpleTrace.Error(tmpMessage);
                                    _SPOutDebug.SendValue(tmpMessage);
                                }
                            }
                        }
                    }

                    // Built only for the verbose debug output; it lists each field before token
                    // replacement.
                    var tmpMailData = "Sending mail using following meta data: " + Environment.NewLine;
                    tmpMailData += "To: ";
                    foreach (var address in _MailData.ToAddresses)
                    {
                        tmpMailData = tmpMailData + address + "; ";
                    }
                    tmpMailData += Environment.NewLine;
                    tmpMailData += "CC: ";
                    foreach (var address in _MailData.CCAddresses)
                    {
                        tmpMailData = tmpMailData + address + "; ";
                    }
                    tmpMailData += Environment.NewLine;
                    tmpMailData += "BCC: ";
                    foreach (var address in _MailData.BCCAddresses)
                    {
                        tmpMailData = tmpMailData + address + "; ";
                    }
                    tmpMailData += Environment.NewLine;
                    tmpMailData = tmpMailData + "Subject: " + _MailData.Subject;
                    tmpMailData += Environment.NewLine;
                    tmpMailData = tmpMailData + "Body: " + _MailData.Body;
                    tmpMailData += Environment.NewLine;
                    tmpMailData = tmpMailData + "Signature: " + _MailData.Signature;
                    tmpMailData += Environment.NewLine;
                    tmpMailData += "Attachments: ";
                    foreach (var attachment in _MailData.FileAttachements)
                    {
                        tmpMailData = tmpMailData + attachment + "; ";
                    }
                    SendDebugMessage(tmpMailData, true);
                    // Without recipients nothing is sent and _MailData keeps its contents for the
                    // next attempt.
                    if (_MailData.ToAddresses.Count > 0)
                    {
                        // Copies taken before replacement so the next buffer gets the {{...}}
                        // tokens back instead of the formatted text.
                        var subjectTemplate = _MailData.Subject;
                        var bodyTemplate = _MailData.Body;
                        //Datenpunktwert im Subject?
                        try
                        {
                            // Only the first {{...}} pair is formatted, though Replace then swaps
                            // every occurrence of that exact token. Example: "Temp {{0.0}}" calls
                            // GetFormattedValue(Value, "0.0", 1d, null) and puts its result in
                            // place of "{{0.0}}". For "}}{{" the end index is not greater than the
                            // start, so nothing changes. Errors here are swallowed and the mail
                            // goes out unformatted.
                            if (_MailData.Subject.Contains("{{") && _MailData.Subject.Contains("}}"))
                            {
                                int firstIndex = _MailData.Subject.IndexOf("{{");
                                int lastIndex = _MailData.Subject.IndexOf("}}") + 2;

                                if (lastIndex > firstIndex)
                                {
                                    string replacementToken = _MailData.Subject.Substring(firstIndex, lastIndex - firstIndex);
                                    string format = replacementToken.Substring(2, replacementToken.Length - 4);
                                    string newSubString = SydefenValueFormatter.GetFormattedValue(Value, format, 1d, null);
                                    _MailData.Subject = _MailData.Subject.Replace(replacementToken, newSubString);
                                }
                            }
                            if (_MailData.Body.Contains("{{") && _MailData.Body.Contains("}}"))
                            {
                                int firstIndex = _MailData.Body.IndexOf("{{");
                                int lastIndex = _MailData.Body.IndexOf("}}") + 2;

                                if (lastIndex > firstIndex)
                                {
                                    string replacementToken = _MailData.Body.Substring(firstIndex, lastIndex - firstIndex);
                                    string format = replacementToken.Substring(2, replacementToken.Length - 4);
                                    string newSubString = SydefenValueFormatter.GetFormattedValue(Value, format, 1d, null);
                                    _MailData.Body = _MailData.Body.Replace(replacementToken, newSubString);
                                }
                            }
                        }
                        catch
                        {
                        }

                        // After queuing, _MailData is pointed at a new object, so later handler
                        // writes go there and not into the object passed to SendMail.
                        SendMail(_MailData);

                        // Fields with a Default property are left empty and their flag cleared so
                        // the default applies again next time. Fields without one carry over,
                        // lists as new copies, so a later trigger resends the last supplied
                        // values.
                        var newMailData = new MailData();
                        if (!string.IsNullOrEmpty(_Property_DefaultToAddresses))
                        {
                            wasGivenBySharedProperty_ToAddress = false;
                        }
                        else
                        {
                            newMailData.ToAddresses = new List<string>(_MailData.ToAddresses);
                        }
                        if (!string.IsNullOrEmpty(_Property_DefaultCcAddresses))
                        {
                            wasGivenBySharedProperty_CcAddress = false;
                        }
                        else
                        {
                            newMailData.CCAddresses = new List<string>(_MailData.CCAddresses);
                        }
                        if (!string.IsNullOrEmpty(_Property_DefaultBccAddresses))
                        {
                            wasGivenBySharedProperty_BccAddress = false;
                        }
                        else
                        {
                            newMailData.BCCAddresses = new List<string>(_MailData.BCCAddresses);
                        }
                        if (!string.IsNullOrEmpty(_Property_DefaultSubject))
                        {
                            wasGivenBySharedProperty_Subject = false;
                        }
                        else
                        {
                            newMailData.Subject = subjectTemplate;
                        }
                        if (!string.IsNullOrEmpty(_Property_DefaultBody))
                        {
                            wasGivenBySharedProperty_Body = false;
                        }
                        else
                        {
                            newMailData.Body = bodyTemplate;
                        }
                        if (!string.IsNullOrEmpty(_Property_DefaultSignature))
                        {
                            wasGivenBySharedProperty_Signature = false;
                        }
                        else
                        {
                            newMailData.Signature = _MailData.Signature;
                        }
                        if (!string.IsNullOrEmpty(_Property_DefaultAttachments))
                        {
                            wasGivenBySharedProperty_Attachments = false;
                        }
                        else
                        {
                            newMailData.FileAttachements = new List<string>(_MailData.FileAttachements);
                        }
                        _MailData = newMailData;
                    }
                    else
                    {
                        SendDebugMessage("No (valid) To-Address given", false);
                    }
                }
                else
                {
                    SendDebugMessage("No Mail data", false);
                }
            }
            catch (Exception ex)
            {
                // Any failure is reported on the debug output and the trace; the buffer is kept
                // unchanged for the next attempt.
                SendDebugMessage(ex.ToString(), false);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Any value triggers one fetch, but only once the clients are initialised.
        /// </summary>
        private void SpHandler_TriggerCheckMail(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            if (!CheckInitialized())
            {
                return;
            }
            FetchMail();
        }


        /// <summary>
        /// Only boolean values change the verbose flag; other values are ignored.
        /// </summary>
        private void SpHandler_DebugVerbose(object value, System.DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                if (SydefenValueChecker.IsBoolean(value))
                {
                    _DebugVerbose = SydefenValueConverter.ConvertToBooleanDotNetType(value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }



        /// <summary>
        /// Initialisiert den Emailclient (SMTP) und (POP3)!
        /// </summary>
        public void PrepareAndInitMailClient()
        {
            // Must be set before the POP3 settings are built, since the path is passed into them
            // and later used by IsInAttachmentStorage.
            _AttachmentStorage = GetSolutionPath();
            SimpleTrace.Info("Component Init started: " + this.Name);
            var startTick = Environment.TickCount;
            try
            {
                var smtpAccount = "";
                var smtpPwd = "";
                // With SMTP_SameAsPOP3 the POP3 account is also used for the SMTP login.
                if (_Property_EmailAccountSettings.SMTP_SameAsPOP3)
                {
                    smtpAccount = _Property_EmailAccountSettings.POP3_User;
                    smtpPwd = _Property_EmailAccountSettings.POP3_Password;
                }
                else
                {
                    smtpAccount = _Property_EmailAccountSettings.SMTP_User;
                    smtpPwd = _Property_EmailAccountSettings.SMTP_Password;
                }



                var tmpSmtpSettings = new SmtpSettings(_Property_EmailAccountSettings.SMTP_Server,
                    _Property_EmailAccountSettings.SMTP_Port,
                    _Property_EmailAccountSettings.SMTP_Auth,
                    _Property_EmailAccountSettings.SMTP_SSL,
                    _Property_EmailAccountSettings.SMTP_FetchMailBeforeSend,
                    _Property_EmailAccountSettings.EMail_Address,
                    _Property_EmailAccountSettings.YourName,
                    smtpAccount,
                    smtpPwd,
                    _Property_EmailAccountSettings.SMTP_SendDelay,
                    _Property_DeleteAttachmentAfterSend);

                var tmpPop3Settings = new Pop3Settings (_Property_EmailAccountSettings.POP3_Server,
                    _Property_EmailAccountSettings.POP3_Port,
                    _Property_EmailAccountSettings.POP3_SSL,
                    _Property_EmailAccountSettings.POP3_User,
                    _Property_EmailAccountSettings.POP3_Password,
                    _Property_EmailAccountSettings.POP3_Logon_Req_Secure_Password_Auth, 
                    _Property_EmailAccountSettings.POP3_AutoFetchInterval,
                    _AttachmentStorage,
                    _Property_EmailAccountSettings.POP3_LeaveMailCopyOnServer,
                    _Property_EmailAccountSettings.POP3_AutoDeleteMailsFromServer,
                    _Property_EmailAccountSettings.POP3_DeleteMailsOnSeverAfterDays,
                    _Property_EmailAccountSettings.POP3_FetchOnlyLatest,
                    _Property_EmailAccountSettings.POP3_LastDaysToFetch);

                var tmpMailerSettings = new MailerSettings( tmpSmtpSettings, tmpPop3Settings);



                // The single-argument InitMailClient keeps seen UIDs in runtime values. Exceptions
                // while building settings are logged and leave the clients uninitialised.
                InitMailClient(tmpMailerSettings);
            }
            catch(Exception ex)
            {
                SimpleTrace.Error("Component Init exception: " + this.Name + " -> " + ex.Message);
            }
            SimpleTrace.Info(String.Format("Component Init done: {0} -> {1}ms", Name, (Environment.TickCount - startTick)));
        }
        public void InitMailClient(MailerSettings settings)
        {
            Init(settings, null);
        }
        /// <summary>
        /// Loads seen UIDs from the file and switches Client_OnInfo to saving them back to that
        /// file instead of a runtime value.
        /// </summary>
        public void InitMailClient(MailerSettings settings, string seenUidsFile)
        {
            _UseFileForSeenUids = true;
            _SeenUidsFilename = seenUidsFile;
            var uids = MailTools.LoadSeenUids(seenUidsFile);
            Init(settings, uids);
        }

        /// <summary>
        /// Timer and clients are created only while not initialised, so a repeat call re-runs Init
        /// on the existing clients. Without given UIDs they come from the runtime value with
        /// culture-fixed dates; a load error, such as a duplicate UID, ends loading and keeps the
        /// entries read so far. _Initialiced is set only after both client Init calls succeed.
        /// </summary>
        private void Init(MailerSettings settings, Dictionary<string, DateTime> uids)
        {
            try
            {
                if (!_Initialiced)
                {
                    _SendDelay = new System.Timers.Timer();
                    // Removing before adding keeps exactly one subscription per event handler.
                    _SendDelay.Elapsed -= SendDelay_Elapsed;
                    _SendDelay.Elapsed += SendDelay_Elapsed;
                    if (settings.SmtpSettings.SendDelay != 0)
                    {
                        // The delay is multiplied by 1000 because Timer.Interval is in
                        // milliseconds: a SendDelay of 5 gives 5000.
                        _SendDelay.Interval = (settings.SmtpSettings.SendDelay) * 1000;
                    }

                    _SmtpClient = new SmtpClientImplementation_AegisImplizitMail();
                    _Pop3Client = new MailPOP3();
                    _Pop3Client.OnMailReceived -= Pop3Client_OnMailReceived;
                    _Pop3Client.OnMailReceived += Pop3Client_OnMailReceived;
                    _Pop3Client.OnPop3Info -= Client_OnInfo;
                    _Pop3Client.OnPop3Info += Client_OnInfo;
                    _SmtpClient.OnSmtpInfo -= Client_OnInfo;
                    _SmtpClient.OnSmtpInfo += Client_OnInfo;
                    _SmtpClient.OnSmtpError -= Client_OnError;
                    _SmtpClient.OnSmtpError += Client_OnError;
                }
                if (uids == null)
                {
                    uids = new Dictionary<string, DateTime>();
                    try
                    {
                        var uidList = new SerializableStringStringKeyValuePairList();
                        uidList = (SerializableStringStringKeyValuePairList) GetRTValue(_SeenUidStringName);
                        if (uidList != null)
                        {
                            foreach (var kvp in uidList)
                            {
                                uids.Add(kvp.Key, Sydefen.Definitions.DateTimeHelper.parseCultureFixedDateTimeString(kvp.Value));
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        var tmpMessage = "Mailer: Init Error - Already seen UIDs could not be loaded (" + ex.Message + ")";
                        SimpleTrace.Error(tmpMessage);
                        _SPOutDebug.SendValue(tmpMessage);
                    }
                    if (uids == null)
                    {
                        uids = new Dictionary<string, DateTime>();
                    }
                }

                _SmtpClient.Init(settings.SmtpSettings, _Property_SmtpTimeout, _Property_Encoding);
                _Pop3Client.Init(settings.Pop3Settings, uids);
                _Initialiced = true;
                _SPOutDebug.SendValue("Init done");
            }
            catch (Exception ex)
            {
                // The inner exception's message is appended when present, since client errors
                // often wrap the actual cause.
                string tmpMessage = "Mailer: Init Error (" + ex.Message + ")";
                if (ex.InnerException != null && ex.InnerException.Message != null)
                {
                    tmpMessage += " (" + ex.InnerException.Message + ")";
                }
                SimpleTrace.Error(tmpMessage);
                if (_SPOutDebug != null)
                {
                    _SPOutDebug.SendValue(tmpMessage);
                }
            }
        }

        /// <summary>
        /// SMTP errors go to the debug output unconditionally, independent of verbose mode.
        /// </summary>
        private void Client_OnError(MailerInfoEventArgs args)
        {
            _SPOutDebug.SendValue(args.message);
            SimpleTrace.Error(args.message);
        }

        /// <summary>
        /// Maps each filled field of the event to its output: message to debug, mail counts,
        /// progress rounded to two decimals, and Started or Finished to InProgress. When SeenIds is
        /// set, the client's seen UIDs are saved to the file or as a culture-fixed runtime value
        /// that Init reads back.
        /// </summary>
        private void Client_OnInfo(MailerInfoEventArgs args)
        {
            try
            {
                if (!string.IsNullOrEmpty(args.message))
                {
                    SendDebugMessage(args.message, false);
                }
                if (args.TotalNumberOfMails != null)
                {
                    _spOutTotalMessageCountInMailbox.SendValue(args.TotalNumberOfMails);
                }
                if (args.CurrentMailNumber != null)
                {
                    _spOutCurrentMailNumber.SendValue(args.CurrentMailNumber);
                }
                if (args.Progress != null)
                {
                    _spOutProgress.SendValue(Math.Round((double)(args.Progress.Value), 2));
                }
                if (args.Started != null)
                {
                    _spOutInProgress.SendValue(true);
                }
                if (args.Finished != null)
                {
                    _spOutInProgress.SendValue(false);
                }
                if (args.SeenIds != null)
                {
                    if (_UseFileForSeenUids)
                    {
                        MailTools.SaveSeenUids(_Pop3Client.GetSeenUids(), _SeenUidsFilename);
                    }
                    else
                    {
                        try
                        { 
                            var seenUidsSerializable = new SerializableStringStringKeyValuePairList();
                            foreach (var kvp in _Pop3Client.GetSeenUids())
                            {
                                var pair = new KeyValuePair<string, string>(kvp.Key, Sydefen.Definitions.DateTimeHelper.getCultureFixedString(kvp.Value));
                                seenUidsSerializable.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableStringStringKeyValuePair(pair));
                            }
                            SetRTValue(_SeenUidStringName, seenUidsSerializable);
                        }
                        catch (Exception ex)
                        {
                            _SPOutDebug.SendValue("Mailer: Close Error - could not save already seen uids (" + ex.Message + ")");
                            SimpleTrace.Error("Mailer: Close Error - could not save already seen uids (" + ex.Message + ")");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Messages marked verboseOnly are sent only while verbose debugging is on; the others
        /// always go out if the output exists.
        /// </summary>
        private void SendDebugMessage(string message, bool verboseOnly)
        {
            if (!verboseOnly || _DebugVerbose)
            {
                var tmpMessage = message;
                if (_SPOutDebug != null)
                {
                    _SPOutDebug.SendValue(tmpMessage);
                }
            }
        }

        /// <summary>
        /// The subscribers get the raw arguments first. The XML is parsed with XmlResolver null so
        /// external resources are not resolved; in MIME mode the parse result is unused, but
        /// invalid XML throws and nothing is published.
        /// </summary>
        private void Pop3Client_OnMailReceived(MailReceivedEventArgs args)
        {
            try
            {
                if (OnMailReceived != null)
                {
                    OnMailReceived(args);
                }
                if (_SPOutReceivedMails != null)
                {
                    var xDoc = new XmlDocument();
                    xDoc.XmlResolver = null;
                    xDoc.LoadXml(args.receivedMails);
                    switch (_Property_OutputFormat)
                    {
                        case EMailerReceivedMailOutputTypes.ReceivedMailTypeMIME:
                            _SPOutReceivedMails.SendValue(args.receivedMails);
                            break;
                        case EMailerReceivedMailOutputTypes.ReceivedMailTypeInternalElements:
                            // Each mail node is filtered against the main FilterToken and once per
                            // channel; results accumulate over the whole batch, after
                            // ClearTempContent empties the channel buffers.
                            var xNodeList = xDoc.SelectNodes("mails//mail");
                            var tempContent = "";
                            var tempAttachments = string.Empty;
                            _Property_FilterTokens.ClearTempContent();
                            foreach (XmlNode xNode in xNodeList)
                            {
                                ApplyFilter(xNode, _Property_FilterToken, ref tempContent, ref tempAttachments);
                                foreach (var filterTokenChannel in _Property_FilterTokens.Values)
                                {
                                    ApplyFilter(xNode, filterTokenChannel.FilterToken,
                                        ref filterTokenChannel.TempMailsContent, ref filterTokenChannel.TempMailsFileAttachments);
                                }
                            }
                            _SPOutReceivedMails.SendValue(tempContent);
                            _SPOutAttachmentFileName.SendValue(tempAttachments);

                            foreach (var filterTokenChannel in _Property_FilterTokens.Values)
                            {
                                // Publishes each channel's bodies and attachment names, then reads
                                // every listed attachment that resolves inside the storage folder
                                // and sends each non-empty file text in turn on the channel's
                                // content output.
                                if (filterTokenChannel.TempMailsContent != null)
                                {
                                    SharedProperties.GetSharedPropertyByInternalName(
                                        Sydefen.Definitions.Mailer.HelperFunctions.GetSpNameFromChannelName(filterTokenChannel.Name,
                                            "SpSuffix_MailsContent"))?.SendValue(filterTokenChannel.TempMailsContent);
                                    SharedProperties.GetSharedPropertyByInternalName(
                                        Sydefen.Definitions.Mailer.HelperFunctions.GetSpNameFromChannelName(filterTokenChannel.Name,
                                            "SpSuffix_MailsFileAttachments"))?.SendValue(filterTokenChannel.TempMailsFileAttachments);
                                    var attachments = filterTokenChannel.TempMailsFileAttachments.Split(';');
                                    foreach (var attachment in attachments)
                                    {
                                        // With the full-path option the names already contain the
                                        // storage path; otherwise it is prefixed here. Example:
                                        // storage C:\S and a.txt give C:\S\a.txt.
                                        var attachmentWithFullPath = _Property_AddFullPathToReceivedAttachments ? attachment : _AttachmentStorage + @"\" + attachment;
                                        if (IsInAttachmentStorage(attachmentWithFullPath) && File.Exists(attachmentWithFullPath))
                                        {
                                            try
                                            {
                                                var content = File.ReadAllText(attachmentWithFullPath);
                                                if (!string.IsNullOrEmpty(content))
                                                {
                                                    SharedProperties.GetSharedPropertyByInternalName(
                                                        Sydefen.Definitions.Mailer.HelperFunctions.GetSpNameFromChannelName(filterTokenChannel.Name,
                                                            "SpSuffix_MailsFileAttachmentContent"))?.SendValue(content);

                                                }
                                            }
                                            catch
                                            {
                                            }

                                        }
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Resolves both paths and compares by prefix ignoring case; the trailing separator keeps a
        /// sibling such as C:\S2 from matching C:\S. An empty storage path resolves to the current
        /// drive's root. Any path error returns false.
        /// </summary>
        private bool IsInAttachmentStorage(string path)
        {
            try
            {
                var baseDir = Path.GetFullPath(string.IsNullOrEmpty(_AttachmentStorage) ? @"\" : _AttachmentStorage)
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                var fullPath = Path.GetFullPath(path);
                return fullPath.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Accepts the mail when token is empty or the Subject contains it. Appends the body, or
        /// "EMPTY BODY", plus a separator block, and adds the attachment names to the list with a
        /// ';' between batches. A missing Subject reads as "n.a.". Any error skips the rest of that
        /// mail silently.
        /// </summary>
        private void ApplyFilter(XmlNode node, string token, ref string tempContent, ref string attachmentFileNames)
        {
            try
            {
                var subject = GetNodeInnerText(node.SelectSingleNode("Subject"));
                if (string.IsNullOrEmpty(token) || !string.IsNullOrEmpty(subject) && subject.Contains(token))
                {
                    var body = GetNodeInnerText(node.SelectSingleNode("Body"));
                    if (!string.IsNullOrEmpty(body))
                        tempContent += body;
                    else
                        tempContent += "EMPTY BODY";

                    tempContent += Environment.NewLine + Environment.NewLine + Environment.NewLine;
                    tempContent += "++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++";
                    tempContent += Environment.NewLine + Environment.NewLine + Environment.NewLine;
                    if (!string.IsNullOrEmpty(attachmentFileNames))
                    {
                        if (!attachmentFileNames.EndsWith(";"))
                        {
                            attachmentFileNames += ";";
                        }
                    }
                    attachmentFileNames += GetMailAttachmentFiles(node);

                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Joins each child's inner text of Attachments with ';', prefixing storage path and
        /// backslash when the full-path option is on. Example: a.pdf and b.txt with storage C:\S
        /// give "C:\S\a.pdf;C:\S\b.txt".
        /// </summary>
        private string GetMailAttachmentFiles(XmlNode node)
        {
            var retVal = string.Empty;

            var attachmentsNode = node.SelectSingleNode("Attachments");
            foreach (XmlNode n in attachmentsNode.ChildNodes)
            {
                if (!string.IsNullOrEmpty(retVal))
                    retVal += ";";
                if (_Property_AddFullPathToReceivedAttachments)
                {
                    retVal += _AttachmentStorage + @"\";
                }
                retVal += string.Format("{0}", n.InnerText);
            }

            return retVal;
        }

        /// <summary>
        /// Returns "n.a." when the node is null or reading it fails.
        /// </summary>
        private string GetNodeInnerText(XmlNode node)
        {
            var value = "n.a.";

            try
            {
                if (node != null)
                {
                    value = node.InnerText;
                }
            }
            catch (Exception)
            {
            }

            return value;
        }

        /// <summary>
        /// Clearing _Initialiced first makes CheckInitialized reject new sends and fetches while
        /// the clients close. POP3 is closed and its mail event detached before SMTP is disposed.
        /// </summary>
        public void CloseMailClient()
        {
            _Initialiced = false;
            try
            {
                if (_Pop3Client != null)
                {
                    _Pop3Client.Close();
                    _Pop3Client.OnMailReceived -= Pop3Client_OnMailReceived;
                }
                _Pop3Client = null;
                if (_SmtpClient != null)
                {
                    _SmtpClient.Dispose();
                }
                _SmtpClient = null;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error("Mailer: Close Error (" + ex.Message + ")");
            }
        }

        /// <summary>
        /// Fetch errors are swallowed; results arrive through Pop3Client_OnMailReceived and
        /// Client_OnInfo.
        /// </summary>
        public void FetchMail()
        {
            try
            {
                if (_Pop3Client != null)
                {
                    _Pop3Client.FetchNewMessages();
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Does nothing unless initialised with a POP3 client.
        /// </summary>
        public void DeleteMessageByMessageID(string idToDelete)
        {
            if (_Initialiced)
            {
                if (_Pop3Client != null)
                {
                    _Pop3Client.DeleteMessageByMessageID(idToDelete);
                }
            }
        }

        /// <summary>
        /// When the SMTP client reports POP-before-SMTP, a fetch runs first; the mail is then
        /// queued with false as second argument. Expects an initialised SMTP client.
        /// </summary>
        public void SendMail(MailData mailData)
        {
            if (_SmtpClient.GetPopBeforeSmtp())
            {
                FetchMail();
            }
            _SmtpClient.AddMessageToQueue(mailData, false);
        }

        /// <summary>
        /// Logs when uninitialised or when the buffer is null, but returns only the initialised
        /// flag.
        /// </summary>
        private bool CheckInitialized()
        {
            if (!_Initialiced || _MailData == null)
            {
                SimpleTrace.Error("Mailer: Not initialized");
            }
            return _Initialiced;
        }
        /// <summary>
        /// Stored under "EmailPop3Credentials"; ConfigValuesStore writes nothing while no config
        /// store is connected, and null credentials are skipped.
        /// </summary>
        private void StorePop3Credentials(EmailPop3Credentials credentials)
        {
            try
            {
                if (credentials != null)
                {
                    ConfigValuesStore("EmailPop3Credentials", credentials);

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Stored under "EmailSMTPCredentials", which LoadSMTPCredentials reads back in AfterLoad.
        /// </summary>
        private void StoreSMTPCredentials(EmailSMTPCredentials credentials)
        {
            try
            {
                if (credentials != null)
                {
                    ConfigValuesStore("EmailSMTPCredentials", credentials);

                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        /// <summary>
        /// Only a stored EmailSMTPCredentials object overwrites user and password; any other stored
        /// value keeps the configured settings.
        /// </summary>
        private void LoadSMTPCredentials()
        {
            try
            {
                var credentials = ConfigValuesLoad("EmailSMTPCredentials");
                if (credentials != null)
                {
                    if (credentials is EmailSMTPCredentials)
                    {
                        _Property_EmailAccountSettings.SMTP_User = (credentials as EmailSMTPCredentials).UserName;
                        _Property_EmailAccountSettings.SMTP_Password = (credentials as EmailSMTPCredentials).Pwd;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Same as the SMTP loader for the POP3 user and password.
        /// </summary>
        private void LoadPop3Credentials()
        {
            try
            {
                var credentials = ConfigValuesLoad("EmailPop3Credentials");
                if (credentials != null)
                {
                    if (credentials is EmailPop3Credentials)
                    {
                        _Property_EmailAccountSettings.POP3_User = (credentials as EmailPop3Credentials).UserName;
                        _Property_EmailAccountSettings.POP3_Password = (credentials as EmailPop3Credentials).Pwd;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }


        #region Config DB Access
        public void ConnectToRTConfigDataStore(ConfigDbAccessManager CDbAM)
        {
            _RTConfigValues = CDbAM;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        /// <summary>
        /// Reads _RTConfigValues directly, so a config store must be connected first.
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }
        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
            }
        }
        public ConfigDbAccessManager GetConfigManager()
        {
            return _RTConfigValues;
        }
        private ConfigDbAccessManager _RTConfigValues;
        /// <summary>
        /// Returns the single name "EmailSMTPCredentials".
        /// </summary>
        public StringList GetPropertyNames()
        {
            var tList = new StringList();
            tList.Add("EmailSMTPCredentials");
            return tList;
        }
        #endregion
    }
}
