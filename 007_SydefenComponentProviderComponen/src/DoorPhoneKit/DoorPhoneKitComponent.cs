/*
 * Connects other components to a door phone view through shared properties. Values arriving on the
 * input shared properties become DoorPhoneKitCommandPackets, which go to a single view together
 * with the client ID of the property that triggered them. Packets coming back from the view are
 * turned into outgoing shared property values: microphone and speaker levels, line state, ringing
 * and caller. The component also queues mail requested by the view on an SMTP client, and keeps
 * its phone-line list in a runtime config store. The calls run in this order: InitStaticProperties
 * registers everything, AfterLoad reads the phone lines from the store, TurnOn builds the SMTP
 * client, and SendValuesAfterAllComponentsAreTurnedOn asks the view for its state.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils;
using Sydefen.DataPackets;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DoorPhone;
using Sydefen.Definitions.Mailer;
using Sydefen.Definitions.VoIP;
using Sydefen.Layer.Communication.Facade;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.EMailTools;
using System;

namespace Sydefen.ComponentProvider.Components.DoorPhoneKit
{
    public class DoorPhoneKitComponent : SydefenVisibleComponent, IDataConfigAccess
    {
        #region Member
        /// <summary>
        /// Stays null until InitSmtpClient first runs, from TurnOn or a successful
        /// EMailAccountSettings trigger; SendMail drops mail while it is null.
        /// </summary>
        private ISmtpClient _SmtpClient = null;

        /// <summary>
        /// The two mute properties both receive and send: their handlers forward the command and
        /// then send the converted value back out on the same property.
        /// </summary>
        private SharedProperty _SPInOutMicrophoneMute = null;
        private SharedProperty _SPInOutSpeakerMute = null;
        /// <summary>
        /// Written from view packets by HandlePacketFromView, SetPhoneLineState and
        /// HandleDoorPhoneDataPacketFromView, always with the raw state text.
        /// </summary>
        private SharedProperty _SPOutPhoneLineState = null;
        private SharedProperty _SPInOutMicrophoneVolume = null;
        private SharedProperty _SPInOutSpeakerVolume = null;
        /// <summary>
        /// Derived from the line state text in SetPhoneLineState: true when the text contains
        /// "Ring", otherwise false.
        /// </summary>
        private SharedProperty _SPOutRinging = null;
        private SharedProperty _SPOutShowCaller = null;
        private SharedProperty _SPOutReRegister = null;

        private SharedProperty _SPInSetAudioUrl = null;
        /// <summary>
        /// Shared between SPHanlder_SetAudioFile, which writes it, and SPHanlder_PlayAudio, which
        /// reads it; the empty start value means nothing is played until a URL is set.
        /// </summary>
        private string audioUrl = "";
        private SharedProperty _SPInPlayAudio = null;

        /// <summary>
        /// Set by ConnectToRTConfigDataStore and cleared by DisconnectFromRTConfigDataStore; while
        /// it is null, stores are skipped but loads throw.
        /// </summary>
        private ConfigDbAccessManager _RTConfigValues = null;
        #endregion

        #region Properties/Setter and Getter
        /// <summary>
        /// Backed by the component property store under "EMailAccountSettings"; InitSmtpClient
        /// reads every SMTP field from it.
        /// </summary>
        public EmailAccountData EmailAccountSettings
        {
            get { return (EmailAccountData)this.GetValue("EMailAccountSettings"); }
            set { this.SetValue("EMailAccountSettings", value); }
        }

        /// <summary>
        /// Stays null until a list is loaded from the config store or set through TriggerValue,
        /// because it is registered with a null default.
        /// </summary>
        public SydefenSIPPhoneLineList PhoneLines
        {
            get { return (SydefenSIPPhoneLineList)this.GetValue("PhoneLines"); }
            set { this.SetValue("PhoneLines", value); }
        }
        #endregion

        #region virtual methods for implementation
        public override void InitStaticProperties()
        {
            base.InitStaticProperties();
            // The email settings start as an empty EmailAccountData, so InitSmtpClient in TurnOn
            // always has an object to read, even before any settings are triggered.
            this.AddProperty("EMailAccountSettings", typeof(EmailAccountData), 0x0001, new EmailAccountData());
            this.AddProperty("PhoneLines", typeof(SydefenSIPPhoneLineList), 0x0040, null);
            // Each handler given here runs when a value arrives on that property; the returned
            // references are kept only for the properties this component also sends values on.
            this._SPInOutMicrophoneMute = this.SharedProperties.AddSharedProperty(this.GetID, "SPInOutMicrophoneMute", typeof(bool), new Type[] { typeof(bool) }, this.SPInOutMicrophoneMuteReceived, null, true);
            this._SPInOutSpeakerMute = this.SharedProperties.AddSharedProperty(this.GetID, "SPInOutSpeakerMute", typeof(bool), new Type[] { typeof(bool) }, this.SPInOutSpeakerMuteReceived, null, true);
            this._SPOutPhoneLineState = this.SharedProperties.AddSharedProperty(this.GetID, "SPOutPhoneLineState", typeof(string), null, true);
           
            this._SPOutRinging = this.SharedProperties.AddSharedProperty(this.GetID, "SPOutRinging", typeof(bool), null, true);
            // Registered as "SPShowCaller", not under the field's name, so other components must
            // connect to that exact name.
            this._SPOutShowCaller = this.SharedProperties.AddSharedProperty(this.GetID, "SPShowCaller", typeof(string), null, true);

            // All twelve DTMF properties share one handler, which works out the digit from the
            // numeric suffix of the property name.
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInDTMFSignal0", new Type[] { typeof(bool) }, this.SPInDTMFSignalRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInDTMFSignal1", new Type[] { typeof(bool) }, this.SPInDTMFSignalRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInDTMFSignal2", new Type[] { typeof(bool) }, this.SPInDTMFSignalRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInDTMFSignal3", new Type[] { typeof(bool) }, this.SPInDTMFSignalRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInDTMFSignal4", new Type[] { typeof(bool) }, this.SPInDTMFSignalRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInDTMFSignal5", new Type[] { typeof(bool) }, this.SPInDTMFSignalRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInDTMFSignal6", new Type[] { typeof(bool) }, this.SPInDTMFSignalRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInDTMFSignal7", new Type[] { typeof(bool) }, this.SPInDTMFSignalRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInDTMFSignal8", new Type[] { typeof(bool) }, this.SPInDTMFSignalRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInDTMFSignal9", new Type[] { typeof(bool) }, this.SPInDTMFSignalRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInDTMFSignal10", new Type[] { typeof(bool) }, this.SPInDTMFSignalRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInDTMFSignal11", new Type[] { typeof(bool) }, this.SPInDTMFSignalRecieved, null, true);

            this.SharedProperties.AddSharedProperty(this.GetID, "SPInCallNumber", new Type[] { typeof(string) }, this.SPInCallNumberRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInCall", new Type[] { typeof(bool) }, this.SPInCallRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInAccept", new Type[] { typeof(bool) }, this.SPInAcceptRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInHangUp", new Type[] { typeof(bool) }, this.SPInHangUpReceived, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInReRegister", new Type[] { typeof(bool) }, this.SPInReRegisterReceived, null, true);
            this._SPInOutMicrophoneVolume = this.SharedProperties.AddSharedProperty(this.GetID, "SPInOutMicrophoneVolume", typeof(float), new Type[] { typeof(float) }, this.SPMicrophoneVolumeRecieved, null, true);
            this._SPInOutSpeakerVolume = this.SharedProperties.AddSharedProperty(this.GetID, "SPInOutSpeakerVolume", typeof(float), new Type[] { typeof(float) }, this.SPSpeakerVolumeRecieved, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInShowSettingsDialog", new Type[] { typeof(bool) }, this.SPInShowSettingsReceived, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInShowVideo", new Type[] { typeof(bool) }, this.SPInShowVideoReceived, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInStartStopLocalVideo", new Type[] { typeof(bool) }, this.SPInStartStopLocalVideoReceived, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInShowHideStatusText", new Type[] { typeof(bool) }, this.SPInShowHideStatusTextReceived, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInOpenDoor", new Type[] { typeof(bool) }, this.SPInOpenDoorReceived, null, true);
            this.SharedProperties.AddSharedProperty(this.GetID, "SPInSwitchLight", new Type[] { typeof(bool) }, this.SPInSwitchLightReceived, null, true);
            this.AdditionalComponentInfo = "LoadViewModelAtStartup";
        }

        public override void AfterLoad()
        {
            base.AfterLoad();

            // Needs the config store to be connected already, because ConfigValuesLoad
            // dereferences it without a null check.
            this.PhoneLinesLoad();
        }

        public override void TurnOn()
        {
            base.TurnOn();

            // Builds or re-initialises the SMTP client from the current email settings, so mail
            // queued before this point has no client and is dropped.
            this.InitSmtpClient();
        }

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // Runs only after every component is on, so the values the view sends back in answer
            // can reach connected components that are already listening.
            this.SendStateRequestToView();
        }

        private void SendStateRequestToView()
        {
            try
            {
                // The request packet carries only this component's ID and the StateRequest flag;
                // any error while sending is logged and not rethrown.
                DoorPhoneTCDP dp = new DoorPhoneTCDP(this.GetID());
                dp.StateRequest = true;
                LayerCommunicationFacade.Singleton.SendDataToView(dp);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPHanlder_SetAudioFile(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // A value that is not a string leaves the previously stored URL unchanged.
            if (SydefenValueChecker.IsString(value) == true)
            {
                this.audioUrl = (string)SydefenValueConverter.ConvertToStringDotNetType(value);
            }
        }

        private void SPHanlder_PlayAudio(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Nothing is sent while no URL has been set; the URL goes to the view as the command
            // data.
            if (string.IsNullOrEmpty(this.audioUrl) == false)
            {
                SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.PlayLocalAudio, sharedProperty.ClientID, this.audioUrl);
            }
        }

        private void SPInSwitchLightReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // This conversion runs before the try, so a value Convert.ToBoolean rejects (for
            // example a non-boolean string) throws to the caller instead of being logged; a null
            // value converts to false and sends SetLight1Off.
            bool? b = Convert.ToBoolean(value);
            try
            {
                if (b == true)
                {
                    SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.SetLight1On, sharedProperty.ClientID);
                }
                else
                {
                    SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.SetLight1Off, sharedProperty.ClientID);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPInOpenDoorReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // A null value converts to false, so it sends DoorOpenerOff; a true value sends
            // DoorOpenerOn, and nothing here switches the opener off again automatically.
            bool? b = Convert.ToBoolean(value);
            try
            {
                if (b == true)
                {
                    SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.DoorOpenerOn, sharedProperty.ClientID);
                }
                else
                {
                    SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.DoorOpenerOff, sharedProperty.ClientID);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPInShowHideStatusTextReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Same on/off mapping as the light and door handlers: true sends ShowHideStateOn,
            // anything else sends ShowHideStateOff.
            bool? b = Convert.ToBoolean(value);
            try
            {
                if (b == true)
                {
                    SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.ShowHideStateOn, sharedProperty.ClientID);
                }
                else
                {
                    SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.ShowHideStateOff, sharedProperty.ClientID);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPInStartStopLocalVideoReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // true starts the local video and false stops it; the command goes only to the client
            // whose property changed.
            bool? b = Convert.ToBoolean(value);
            try
            {
                if (b == true)
                {
                    SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.StartLocalVideoOn, sharedProperty.ClientID);
                }
                else
                {
                    SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.StartLocalVideoOff, sharedProperty.ClientID);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPInShowVideoReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Unlike the handlers above, the conversion here is inside the try, so a value
                // that cannot be converted is logged instead of being thrown.
                bool? b = Convert.ToBoolean(value);
                if (b == true)
                {
                    SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.ShowVideoOn, sharedProperty.ClientID);
                }
                else
                {
                    SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.ShowVideoOff, sharedProperty.ClientID);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPInShowSettingsReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // The incoming value is ignored: any write, true or false, opens the settings
                // dialog on the client's view.
                SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.ShowSettings, sharedProperty.ClientID);
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPSpeakerVolumeRecieved(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // A null value throws here, and the exception is caught below, so a null value
                // sends nothing and is only logged.
                Type type = value.GetType();
                float? f = Convert.ToSingle(value);
                if (f != null)
                {
                    // The level goes to the view first and is then echoed on the same shared
                    // property, so listeners see the value that was applied.
                    SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.SpeakerLevel, sharedProperty.ClientID, f);
                    this._SPInOutSpeakerVolume.SendValue(f);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPMicrophoneVolumeRecieved(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                // Convert.ToSingle maps a null value to 0, so null is sent as level 0 instead of
                // being skipped.
                float? f = Convert.ToSingle(value);
                if (f != null)
                {
                    SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.MicrophoneLevel, sharedProperty.ClientID, f);
                    this._SPInOutMicrophoneVolume.SendValue(f);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SPInHangUpReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Like the call, accept and re-register handlers, this ignores the value, so writing
            // false also hangs up.
            SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.HangupCall, sharedProperty.ClientID);
        }

        private void SPInReRegisterReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.ReRegister, sharedProperty.ClientID);
        }

        private void SPInCallRecieved(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.NewCall, sharedProperty.ClientID);
        }

        private void SPInCallNumberRecieved(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            // Only the number is sent here; dialling it is a separate NewCall command sent by
            // SPInCallRecieved.
            string s = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
            if (s != null)
            {
                SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.VoIPNumberToDial, sharedProperty.ClientID, s);
            }
        }

        private void SPInAcceptRecieved(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            SendDoorPhoneCommandPacket(DoorPhoneKitCommandType.AcceptCall, sharedProperty.ClientID);
        }

        private void SPInOutSpeakerMuteReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool b = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            // The property holds the mute state, so true (muted) maps to SpeakerOff and false to
            // SpeakerOn.
            SendDoorPhoneCommandPacket((b == true) ? DoorPhoneKitCommandType.SpeakerOff : DoorPhoneKitCommandType.SpeakerOn, sharedProperty.ClientID);
            this._SPInOutSpeakerMute.SendValue(b);
        }

        private void SPInOutMicrophoneMuteReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            bool b = SydefenValueConverter.ConvertToBooleanDotNetType(value);
            // Same inverted mapping as the speaker: true sends MicrophoneOff. The command data is
            // an empty string here, where the speaker handler sends none.
            SendDoorPhoneCommandPacket((b == true) ? DoorPhoneKitCommandType.MicrophoneOff : DoorPhoneKitCommandType.MicrophoneOn, sharedProperty.ClientID, string.Empty);
            this._SPInOutMicrophoneMute.SendValue(b);
        }

        private void SPInDTMFSignalRecieved(object value, DateTime timestamp, SharedProperty sharedProperty)
        {
            try
            {
                int signal;
                // The nullable conversion lets an unconvertible value skip sending entirely; true
                // starts the tone and false stops it.
                bool? res = SydefenValueConverter.ConvertToBoolean(value);
                if (res != null)
                {
                    // Single-digit names use their last character, so "SPInDTMFSignal7" gives 7.
                    // The two two-digit names use their last two characters, so "SPInDTMFSignal11"
                    // gives 11 instead of 1.
                    if ((sharedProperty.Name != "SPInDTMFSignal10") && (sharedProperty.Name != "SPInDTMFSignal11"))
                    {
                        signal = Convert.ToInt32(sharedProperty.Name.Substring(sharedProperty.Name.Length - 1, 1));
                    }
                    else
                    {
                        signal = Convert.ToInt32(sharedProperty.Name.Substring(sharedProperty.Name.Length - 2, 2));
                    }
                    SendDTMFSignalToView(signal, res.Value, sharedProperty.ClientID);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SendDTMFSignalToView(int signal, bool bStart, int ClientID)
        {
            // The signal number travels as the packet data, and the command selects whether the
            // tone starts or stops.
            SendDoorPhoneCommandPacket((bStart == true) ? DoorPhoneKitCommandType.DTMFOn : DoorPhoneKitCommandType.DTMFOff, ClientID, signal);
        }

        private void SendDoorPhoneCommandPacket(DoorPhoneKitCommandType Cmd, int ClientID, object Data = null)
        {
            // Every command builds a new packet stamped with this component's ID. The ClientID
            // limits delivery to the one view that SendCommandToSingleView addresses.
            DoorPhoneKitCommandPacket ac = new DoorPhoneKitCommandPacket(this.GetID());
            ac.Data = Data;
            ac.ClientID = ClientID;
            ac.DoorPhoneCommand = Cmd;
            LayerCommunicationFacade.Singleton.SendCommandToSingleView(ac);
        }

        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            // The base class gets the first chance; the component-specific names are handled only
            // when the base returns false.
            bool bResult = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (bResult == false)
            {
                switch (sInternalPropertyName)
                {
                    case "EMailAccountSettings":
                        bResult = this.TriggerEmailAccountSettingsChanged(value, ref errorMessage);
                        if (bResult == true)
                        {
                            // Re-initialising after a successful change makes the same client
                            // object use the new server and credentials for mail queued from now
                            // on.
                            this.InitSmtpClient();
                        }
                        break;
                    case "PhoneLines":
                        bResult = this.TriggerPhoneLinesChanged(value, ref errorMessage);
                        break;
                }
            }
            return bResult;
        }
        private bool TriggerEmailAccountSettingsChanged(object Value, ref string ErrorMessage)
        {
            bool bResult = false;
            try
            {
                // A value of the wrong type throws InvalidCastException here. It is logged, the
                // full exception text becomes the error message, and false prevents InitSmtpClient
                // from running.
                this.EmailAccountSettings = (EmailAccountData)Value;
                bResult = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error("DoorPhone - MailSettings: " + e.ToString());
                ErrorMessage = e.ToString();
            }
            return bResult;
        }

        private bool TriggerPhoneLinesChanged(object value, ref string ErrorMessage)
        {
            // Starts as true, so a value that is not an SydefenSIPPhoneLineList is reported as
            // accepted although nothing changes.
            bool bResult = true;
            try
            {
                if (value is SydefenSIPPhoneLineList)
                {
                    this.PhoneLinesUpdate((SydefenSIPPhoneLineList)value);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
                bResult = false;
            }
            return bResult;
        }

        private void PhoneLinesUpdate(SydefenSIPPhoneLineList phoneLines)
        {
            // The list is assigned first and then persisted. Without a connected config store the
            // store step is skipped and the list exists only in memory.
            this.PhoneLines = phoneLines;
            this.PhoneLinesStore();
        }

        public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
        {
            base.CommandReceivedFromViewModel(value);
            if (value != null)
            {
                try
                {
                    // An exact type comparison, so a subclass of the send-message packet does not
                    // match this branch and falls through to the is-check below.
                    if (value.GetType() == typeof(DoorPhoneSendMessageCommandPacket))
                    {
                        DoorPhoneSendMessageCommandPacket dpsmcp = (DoorPhoneSendMessageCommandPacket)value;
                        this.SendMail(dpsmcp.MailData);
                    }
                    else if (value is DoorPhoneKitCommandPacket)
                    {
                        // Other packet types are ignored. Only InvalidCastException is caught
                        // here, so any other exception from SendMail propagates.
                        HandlePacketFromView(value as DoorPhoneKitCommandPacket);
                    }
                }
                catch (InvalidCastException e)
                {
                    SimpleTrace.Error(e.ToString());
                }
            }
        }

        private void HandlePacketFromView(DoorPhoneKitCommandPacket cp)
        {
            try
            {
                // Only these five view commands produce output; all other command types are
                // ignored without a message.
                switch (cp.DoorPhoneCommand)
                {
                    case DoorPhoneKitCommandType.MicrophoneLevelChanged:
                        this._SPInOutMicrophoneVolume.SendValue(cp.Data);
                        break;
                    case DoorPhoneKitCommandType.SpeakerLevelChanged:
                        this._SPInOutSpeakerVolume.SendValue(cp.Data);
                        break;
                    case DoorPhoneKitCommandType.Hangup:
                        // If the hang-up data is a string, SetPhoneLineState also updates the
                        // ringing flag and sends the state. The two lines that follow then send
                        // the raw data on the line state property again, even when it is not a
                        // string.
                        string sState = cp.Data as string;
                        if (sState != null)
                        {
                            this.SetPhoneLineState(sState, cp.ClientID);
                        }
                        this._SPOutPhoneLineState.ClientID = cp.ClientID;
                        this._SPOutPhoneLineState.SendValue(cp.Data);
                        break;
                    case DoorPhoneKitCommandType.Action:
                        // If the data is not a DoorPhoneStatePacket, dpsp is null and the next
                        // line throws. The catch below logs it, and no values are sent.
                        DoorPhoneStatePacket dpsp = cp.Data as DoorPhoneStatePacket;
                        this._SPInOutMicrophoneVolume.SendValue(dpsp.MicroPhoneLevel);
                        this.SetPhoneLineState(dpsp.PhoneLineState, cp.ClientID);
                        this._SPInOutSpeakerVolume.SendValue(dpsp.SpeakerLevel);
                        break;
                    case DoorPhoneKitCommandType.ShowCaller:
                        this._SPOutShowCaller.SendValue(cp.Data);
                        break;
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void SetPhoneLineState(string State, int ClientID = 0)
        {
            // The match is a case-sensitive substring test, so "Ringing" sets ringing to true and
            // "ringing" sets it to false. A null State throws here.
            if (State.Contains("Ring") == true)
            {
                // The shared property's ClientID is set to the originating client before each
                // send, and that value stays set for later sends on the same property.
                this._SPOutRinging.ClientID = ClientID;
                this._SPOutRinging.SendValue(true);
            }
            else
            {
                this._SPOutRinging.ClientID = ClientID;
                this._SPOutRinging.SendValue(false);
            }
            this._SPOutPhoneLineState.ClientID = ClientID;
            this._SPOutPhoneLineState.SendValue(State);
        }

        public override void DataReceivedFromViewModel(SydefenDataPacket value)
        {
            if (value is DoorPhoneTCDP)
            {
                HandleDoorPhoneDataPacketFromView(value as DoorPhoneTCDP);
            }
        }

        private void HandleDoorPhoneDataPacketFromView(DoorPhoneTCDP tcdp)
        {
            // ClientID is not set here, so these sends reuse whatever client ID the properties
            // last had. A packet without a StatePacket throws, and nothing in this method catches
            // it.
            this._SPInOutMicrophoneVolume.SendValue(tcdp.StatePacket.MicroPhoneLevel);
            this._SPInOutSpeakerVolume.SendValue(tcdp.StatePacket.SpeakerLevel);
            this._SPOutPhoneLineState.SendValue(tcdp.StatePacket.PhoneLineState);
        }


        private void SendDataToViewModel(SydefenSIPPhoneLineList phoneList)
        {
            // Packs the given list into a DoorPhoneTCDP and sends it to the view through the same
            // facade as the state request.
            DoorPhoneTCDP dpt = new DoorPhoneTCDP(this.ID);
            dpt.PhoneLineList = phoneList;
            LayerCommunicationFacade.Singleton.SendDataToView(dpt);
        }

        private void InitSmtpClient()
        {
            // Every field is read from the current EmailAccountSettings, so the settings must be
            // non-null when TurnOn or a settings trigger calls this.
            SmtpSettings smtpSettings = new SmtpSettings(
                EmailAccountSettings.SMTP_Server,
                EmailAccountSettings.SMTP_Port,
                EmailAccountSettings.SMTP_Auth,
                EmailAccountSettings.SMTP_SSL,
                EmailAccountSettings.SMTP_FetchMailBeforeSend,
                EmailAccountSettings.EMail_Address,
                EmailAccountSettings.YourName,
                EmailAccountSettings.SMTP_User,
                EmailAccountSettings.SMTP_Password,
                EmailAccountSettings.SMTP_SendDelay, false);

            // The client is created once and reused; later calls only re-initialise it with the
            // new settings.
            if (this._SmtpClient == null)
            {
                this._SmtpClient = new SmtpClientImplementation_AegisImplizitMail();
            }

            this._SmtpClient.Init(smtpSettings, 10);

        }

        public override void Dispose()
        {
            // The base component is disposed first; the SMTP client is released afterwards, but
            // only if it was ever created.
            base.Dispose();
            if (this._SmtpClient != null)
            {
                this._SmtpClient.Dispose();
            }
        }

        private void SendMail(MailData mail)
        {
            if (this._SmtpClient != null)
            {
                // The mail is queued, not sent at once; before the client exists (before TurnOn)
                // the request is dropped without any message.
                this._SmtpClient.AddMessageToQueue(mail, false);
            }
        }


        public override SydefenDataPacket GetActualValue(int ClientId)
        {
            DoorPhoneTCDP dp = new DoorPhoneTCDP(this.ID);
            // The packet gets the component's visibility from the base class and the StateRequest
            // flag.
            base.SetVisibility(dp);
            dp.StateRequest = true;
            return dp;
        }

        private void PhoneLinesStore()
        {
            // Stored under the same "PhoneLines" key that PhoneLinesLoad reads, so the list set
            // through TriggerValue comes back at the next AfterLoad.
            this.ConfigValuesStore("PhoneLines", this.PhoneLines);
        }

        private void PhoneLinesLoad()
        {
            // A stored value that is not an SydefenSIPPhoneLineList throws on this cast.
            SydefenSIPPhoneLineList pl = (SydefenSIPPhoneLineList)this.ConfigValuesLoad("PhoneLines");
            // A missing entry loads as null and keeps the current PhoneLines, which is null unless
            // set before.
            if (pl != null)
            {
                this.PhoneLines = pl;
            }
        }

        public void ConnectToRTConfigDataStore(ConfigDbAccessManager CDbAM)
        {
            this._RTConfigValues = CDbAM;
        }

        public void DisconnectFromRTConfigDataStore()
        {
            this._RTConfigValues = null;
        }

        public object ConfigValuesLoad(string sName)
        {
            // Values are keyed by AutoIncrementID plus name. Unlike ConfigValuesStore, this has no
            // null check, so calling it before ConnectToRTConfigDataStore throws.
            return this._RTConfigValues.GetValue(this.AutoIncrementID, sName);
        }

        public void ConfigValuesStore(string sName, object Value)
        {
            if (this._RTConfigValues != null)
            {
                // Writing while disconnected is silently skipped, so a change made then is not
                // persisted.
                this._RTConfigValues.SetValue(this.AutoIncrementID, sName, Value);
            }
        }


        public ConfigDbAccessManager GetConfigManager()
        {
            return this._RTConfigValues;
        }


        /// <summary>
        /// Declared with new, so it hides the base method instead of overriding it: a call through
        /// a base-class reference still reaches the base version. Here it lists only "PhoneLines".
        /// </summary>
        public new StringList GetPropertyNames()
        {
            StringList sl = new StringList();
            sl.Add("PhoneLines");
            return sl;
        }
        #endregion
    }
}
