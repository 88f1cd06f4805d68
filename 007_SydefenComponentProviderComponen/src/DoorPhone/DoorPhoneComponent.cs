/*
 * Links the door-phone view to the component system. Incoming shared properties become
 * DoorPhoneCommandPackets sent to the one client that set them, and ringing changes reported by
 * the view model are sent back out on SPOutRinging. InitStaticProperties registers the properties
 * and must run before any view-model command arrives, because it is the only place _SPOutRinging
 * is assigned. TurnOn builds the SMTP client from the e-mail account settings, a successful
 * settings change rebuilds it, and Dispose releases it.
 */
using System;
using Sydefen.Utils.ConfigDBManager;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.EMailTools;
using Sydefen.Definitions;
using Sydefen.Definitions.Mailer;
using Sydefen.Layer.Communication.Definitions;
using Sydefen.Layer.Communication.Facade;
using Sydefen.DataPackets;
using Sydefen.Component.Communication.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Persistency;
using Sydefen.ComponentModel.Definitions.Attributes;
using Sydefen.ComponentModel.Definitions.Attributes.PropertyTypes;
using Sydefen.Definitions.VoIP;
using Sydefen.Definitions.DoorPhone;
using Sydefen.Component.Definitions.Commands;

namespace Sydefen.ComponentProvider.Components.DoorPhone
{
  public class DoorPhoneComponent : SydefenVisibleComponent
  {
    private ConfigDbAccessManager _RTConfigValues;
    /// <summary>
    /// Stays null until the first InitSmtpClient call, then the same instance is reused. Dispose
    /// and SendMail both check for null.
    /// </summary>
    private ISmtpClient _SmtpClient;
    private SharedProperty _SPInOutMicrophoneMute;
    private SharedProperty _SPInOutSpeakerMute;
    private SharedProperty _SPOutPhoneLineState;
    private SharedProperty _SPInOutMicrophoneVolume;
    private SharedProperty _SPInOutSpeakerVolume;
    private SharedProperty _SPOutRinging;

    /// <summary>
    /// The storage key is "EMailAccountSettings" with a capital M, and it must match AddProperty
    /// and the TriggerValue case exactly.
    /// </summary>
    [EMailAccountSettingsPropertyType]
    [PropertyNameResourceID(50000, SydefenComponentGlobals.ASSEMBLY_NAME_AND_VERSION,
        false,
        "DoorPhoneComponent_Property_EMailAccountSettings", "EmailAccountSettings")]
    [PropertyCategoryResourceID(50001)]
    [PropertyDescriptionResourceID(50002)]
    [PropertyWatchFileChanges(false)]
    public EmailAccountData EmailAccountSettings
    {
      get { return (EmailAccountData)GetValue("EMailAccountSettings"); }
      set { SetValue("EMailAccountSettings", value); }
    }

    /// <summary>
    /// This configuration property defaults to null, so code that reads it must allow for no lines
    /// being set.
    /// </summary>
    [PhoneLines]
    [PropertyNameResourceID(50003, SydefenComponentGlobals.ASSEMBLY_NAME_AND_VERSION,
        false,
        "DoorPhoneComponent_Property_PhoneLines", "Telefonleitungen")]
    [PropertyCategoryResourceID(50001)]
    [PropertyDescriptionResourceID(50004)]
    [PropertyWatchFileChanges(false)]
    public SydefenSIPPhoneLineList PhoneLines
    {
      get { return (SydefenSIPPhoneLineList)GetValue("PhoneLines"); }
      set { SetValue("PhoneLines", value); }
    }

    public DoorPhoneComponent()
      : base()
    {
      IsLockable = true;
    }

    public override void InitStaticProperties()
    {
      base.InitStaticProperties();

      // The default is a new EmailAccountData rather than null, so InitSmtpClient can read its
      // fields before any configuration is applied.
      this.AddProperty("EMailAccountSettings", typeof(EmailAccountData), PROPERTY_ATTRIBUTES.STATIC_PROPERTY_ATTRIBUTE,
          new EmailAccountData());
      this.AddProperty("PhoneLines", typeof(SydefenSIPPhoneLineList), PROPERTY_ATTRIBUTES.CONFIGURATION_PROPERTY_ATTRIBUTE,
          null);
      // Each input property is bound to a handler that turns its value into a command for the
      // sending client. SPOutRinging is output-only and is kept in a field for later sends.
      _SharedProperties.AddSharedProperty(this.GetID, "SPInShowSettingsDialog", new Type[] { typeof(bool) }, SPInShowSettingsReceived);
      _SharedProperties.AddSharedProperty(this.GetID, "SPInShowVideo", new Type[] { typeof(bool) }, SPInShowVideoReceived);
      _SharedProperties.AddSharedProperty(this.GetID, "SPInStartStopLocalVideo", new Type[] { typeof(bool) }, SPInStartStopLocalVideoReceived);
      _SharedProperties.AddSharedProperty(this.GetID, "SPInCallNumber", new Type[] { typeof(string) }, SpInCallNumberRecieved);
      _SPOutRinging = _SharedProperties.AddSharedProperty(this.GetID, "SPOutRinging", typeof(bool));
      _SharedProperties.AddSharedProperty(this.GetID, "SPInReRegister", new Type[] { typeof(bool) }, SPInReRegisterReceived);

      this.AdditionalComponentInfo = "LoadViewModelAtStartup";
    }

    public override void TurnOn()
    {
      base.TurnOn();
      // Each TurnOn re-reads EmailAccountSettings, and an existing client is re-initialised rather
      // than replaced.
      InitSmtpClient();
    }

    public override void SendValuesAfterAllComponentsAreTurnedOn()
    {
      base.SendValuesAfterAllComponentsAreTurnedOn();

      SendStateRequestToView();
    }

    /// <summary>
    /// Asks the view to report its state by sending a DoorPhoneTCDP with StateRequest set. Send
    /// failures are logged and not rethrown, so start-up continues.
    /// </summary>
    private void SendStateRequestToView()
    {
      try
      {
        DoorPhoneTCDP CommandPacket = new DoorPhoneTCDP(GetID());
        CommandPacket.StateRequest = true;
        LayerCommunicationFacade.Singleton.SendDataToView(CommandPacket);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Only a true value sends ReRegister, and false is ignored. The conversion runs before the try
    /// block, so its exceptions are not caught by this handler.
    /// </summary>
    private void SPInReRegisterReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      bool showVideo = SydefenValueConverter.ConvertToBooleanDotNetType(value);
      try
      {
        if (showVideo == true)
        {
          SendDoorPhoneCommandPacket(DoorPhoneCommandType.ReRegister, null, sharedProperty.ClientID);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// A value that converts to null is dropped. An empty string still passes the check and is sent
    /// as the number to call.
    /// </summary>
    private void SpInCallNumberRecieved(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      string CallNumber = SydefenValueConverter.ConvertToStringDotNetType(value) as string;
      try
      {
        if (CallNumber != null)
        {
          SendDoorPhoneCommandPacket(DoorPhoneCommandType.CallNumber, CallNumber, sharedProperty.ClientID);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void SPInShowVideoReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      try
      {
        // Convert.ToBoolean turns null into false, so a null value minimises the window. A string
        // such as "true" is parsed, and any other non-boolean value throws and is logged.
        bool? showVideo = Convert.ToBoolean(value);
        if (showVideo != null)
        {
          if (showVideo == true)
          {
            SendDoorPhoneCommandPacket(DoorPhoneCommandType.MaxVideoWindow, null, sharedProperty.ClientID);
          }
          else
          {
            SendDoorPhoneCommandPacket(DoorPhoneCommandType.MinVideoWindow, null, sharedProperty.ClientID);
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Works like the video-window handler: true sends StartWebcamVideo and false sends
    /// StopWebcamVideo.
    /// </summary>
    private void SPInStartStopLocalVideoReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      try
      {
        bool? showVideo = Convert.ToBoolean(value);
        if (showVideo != null)
        {
          if (showVideo == true)
          {
            SendDoorPhoneCommandPacket(DoorPhoneCommandType.StartWebcamVideo, null, sharedProperty.ClientID);
          }
          else
          {
            SendDoorPhoneCommandPacket(DoorPhoneCommandType.StopWebcamVideo, null, sharedProperty.ClientID);
          }
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// The value is never inspected, so true and false both open the settings dialog.
    /// </summary>
    private void SPInShowSettingsReceived(object value, DateTime timestamp, Component.Definitions.Communication.SharedProperty sharedProperty)
    {
      try
      {
        SendDoorPhoneCommandPacket(DoorPhoneCommandType.ShowSettings, null, sharedProperty.ClientID);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Shared sender for every inbound handler. Data is the number for CallNumber and null for
    /// every other command. Exceptions reach the caller's try block.
    /// </summary>
    private void SendDoorPhoneCommandPacket(DoorPhoneCommandType Cmd, object Data, int ClientID)
    {
      DoorPhoneCommandPacket CommandPacket = new DoorPhoneCommandPacket(GetID());
      CommandPacket.ClientID = ClientID;
      CommandPacket.DoorPhoneCommand = Cmd;
      CommandPacket.Data = Data;
      LayerCommunicationFacade.Singleton.SendCommandToSingleView(CommandPacket);
    }

    /// <summary>
    /// Only a DoorPhoneCommandPacket with RingingChanged and a boxed bool in Data is acted on. The
    /// sender's ClientID is copied onto the shared property before sending. For example, Data =
    /// true from client 3 sends true with ClientID 3.
    /// </summary>
    public override void CommandReceivedFromViewModel(SydefenCommandPacket value)
    {
      base.CommandReceivedFromViewModel(value);
      bool? RingingBool = null;
      DoorPhoneCommandPacket CommandPacket = value as DoorPhoneCommandPacket;
      if (CommandPacket == null)
      {
        return;
      }

      if (CommandPacket.DoorPhoneCommand == DoorPhoneCommandType.RingingChanged)
      {
        RingingBool = CommandPacket.Data as bool?;
        if (RingingBool != null)
        {
          _SPOutRinging.ClientID = value.ClientID;
          _SPOutRinging.SendValue(RingingBool);
        }
      }
    }

    /// <summary>
    /// The base class gets the first chance, and this component's keys are tried only when it
    /// returns false. A successful e-mail change re-initialises the SMTP client so the new server
    /// data apply at once.
    /// </summary>
    public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
    {
      bool retVal = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

      if (!retVal)
      {
        switch (sInternalPropertyName)
        {
          case "EMailAccountSettings":
            retVal = TriggerEmailAccountSettingsChanged(value, ref errorMessage);
            if (retVal)
            {
              InitSmtpClient();
            }
            break;
          case "PhoneLines":
            retVal = TriggerPhoneLinesChanged(value, ref errorMessage);
            break;
        }
      }
      return retVal;
    }

    /// <summary>
    /// A value of the wrong type throws InvalidCastException, and the method returns false with the
    /// full exception text, stack trace included, as the error.
    /// </summary>
    private bool TriggerEmailAccountSettingsChanged(object Value, ref string ErrorMessage)
    {
      bool retVal = false;
      try
      {
        this.EmailAccountSettings = (EmailAccountData)Value;
        retVal = true;
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("DoorPhone - MailSettings: " + ex.ToString());
        ErrorMessage = ex.ToString();
      }
      return retVal;
    }

    /// <summary>
    /// Null or non-list values return true and leave PhoneLines unchanged. Only an exception yields
    /// false.
    /// </summary>
    private bool TriggerPhoneLinesChanged(object value, ref string ErrorMessage)
    {
      bool retVal = true;
      try
      {
        SydefenSIPPhoneLineList PhoneLines = value as SydefenSIPPhoneLineList;
        if (PhoneLines != null)
        {
          this.PhoneLinesUpdate(PhoneLines);
        }
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        ErrorMessage = ex.Message;
        retVal = false;
      }
      return retVal;
    }

    private void PhoneLinesUpdate(SydefenSIPPhoneLineList phoneLines)
    {
      this.PhoneLines = phoneLines;
    }

    /// <summary>
    /// Copies every SMTP field into SmtpSettings. The concrete client is created once, and later
    /// calls re-run Init on it.
    /// </summary>
    private void InitSmtpClient()
    {
      SmtpSettings smtpSettings = new SmtpSettings(this.EmailAccountSettings.SMTP_Server,
              this.EmailAccountSettings.SMTP_Port,
              this.EmailAccountSettings.SMTP_Auth,
              this.EmailAccountSettings.SMTP_SSL,
              this.EmailAccountSettings.SMTP_FetchMailBeforeSend,
              this.EmailAccountSettings.EMail_Address,
              this.EmailAccountSettings.YourName,
              this.EmailAccountSettings.SMTP_User,
              this.EmailAccountSettings.SMTP_Password,
              this.EmailAccountSettings.SMTP_SendDelay);

      if (_SmtpClient == null)
      {
        _SmtpClient = new SmtpClientImplementation_AegisImplizitMail();
      }
      _SmtpClient.Init(smtpSettings, 10);
    }

    public override void Dispose()
    {
      base.Dispose();
      if (_SmtpClient != null)
      {
        _SmtpClient.Dispose();
      }
    }

    private void SendMail(MailData mail)
    {
      if (_SmtpClient != null)
      {
        _SmtpClient.AddMessageToQueue(mail, false);
      }
    }

    /// <summary>
    /// The value sent to clients repeats the start-up state request and carries the visibility.
    /// ClientId is not used.
    /// </summary>
    public override SydefenDataPacket GetActualValue(Int32 ClientId)
    {
      DoorPhoneTCDP CommandPacket = new DoorPhoneTCDP(this.ID);
      SetVisibility(CommandPacket);
      CommandPacket.StateRequest = true;
      return CommandPacket;
    }
  }
}
