/*
 * Drives a serial GSM modem as a component: it reports modem state and debug text through shared
 * properties, sends text messages for configured channels, and passes received messages to
 * per-recipient properties. Start-up or a driver-on request runs InitSMS, which opens the port,
 * enters the configured PIN, reads hardware info and starts a 30-second timer. Each timer tick
 * runs CyclicTask, which checks the connection, reads and clears incoming messages, polls signal
 * quality and retries failed sends. Failed sends go into a retry list that several threads share
 * under a lock; it is saved as a runtime value so it survives a reload. Cleanup closes the wrapper
 * and resets the connection flags, which the send, read and retry paths check before they use the
 * modem.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Communication;
using Sydefen.ComponentUtils;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Locales;
using Sydefen.Definitions.SMS;
using Sydefen.Utils;
using Sydefen.Utils.Conversion;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.SMS;
using Sydefen.Utils.ExtensionMethods;
using Sydefen.Utils.Formatting;
using Sydefen.Utils.SMS;
using PDRes = Sydefen.Resources.PDRes;

namespace Sydefen.ComponentProvider.Components.SMS
{
	// The modem settings; the namespace Sydefen.Configuration would hide them here.
	using Configuration = Sydefen.Definitions.SMS.Configuration;

	/// <summary>
	/// Implements IDataStoreAccess so that the history of sent and received messages goes to a
	/// store of its own for each component instance.
	/// </summary>
	public class SMSComponent : SydefenComponent, IDataStoreAccess
	{
		/// <summary>
		/// Runtime on/off state of the driver. It starts as true, but AfterLoad and TurnOn
		/// overwrite it from the DriverOnOff property. CyclicTask, SendSMS and ResendFailedSms
		/// return early while it is false.
		/// </summary>
		private bool _DriverActivated = true;
		/// <summary>
		/// Modem wrapper. It is null until InitSMS creates one and becomes null again after
		/// CleanUp, so each use checks for null first.
		/// </summary>
		private SMS_Wrapper _sms = null;
		/// <summary>
		/// Runs the on/off init and cleanup work one after another, in the order requested.
		/// </summary>
		private Task _DriverTask = Task.CompletedTask;
		/// <summary>
		/// Guards the reassignment of _DriverTask, so two handler calls can't both chain onto the
		/// same predecessor and drop one continuation.
		/// </summary>
		private readonly object _DriverTaskLock = new object();
		/// <summary>
		/// Last network state seen by CheckConnection. UpdateStateSps compares against it so that
		/// only changes are published.
		/// </summary>
		private NetworkState _NetworkState = NetworkState.unknown;
		/// <summary>
		/// Set by a complete cleanup. CyclicTask then neither checks the modem nor restarts the
		/// timer. InitSMS clears it again.
		/// </summary>
		private bool _StopRequested = false;
		private System.Timers.Timer _TimerCheck = null;
		/// <summary>
		/// _PortConnected becomes true once Init and CheckHW succeed in InitSMS. The other flags
		/// hold the result of the previous CheckConnection; UpdateStateSps compares the new result
		/// against them so state outputs are sent only when they change.
		/// </summary>
		private bool _PortConnected = false;
		private bool _HWConnected = false;
		private bool _ValidPinEntered = false;
		private bool _NetworkConnected = false;
		private bool _Connected = false;
		/// <summary>
		/// Queue of failed sends, one entry per recipient. All access locks the list itself, and
		/// RuntimeValues_Save is called after each change so the queue is kept as a runtime value.
		/// </summary>
		private List<SmsRetryData> _SmsRetryList = new List<SmsRetryData>();
		/// <summary>
		/// Maps a channel name to its ID as a string and is rebuilt by FillChannelMap. The channel
		/// handlers recover the channel name from the shared property name and find the channel
		/// through this map. When two channels share a name, only the first one can be reached.
		/// </summary>
		private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
		/// <summary>
		/// Output shared properties, created in InitStaticProperties and sent to other components.
		/// </summary>
		private SharedProperty _spOutDebugInfo = null;
		private SharedProperty _spOutDebugError = null;
		private SharedProperty _spOutLastMessageSent = null;
		private SharedProperty _spOutLastMessageReceived = null;
		private SharedProperty _spOutLastMessageReceivedUrl = null;
		/// <summary>
		/// Both input and output: it receives on/off requests and publishes the driver state
		/// actually in effect.
		/// </summary>
		private SharedProperty _spInOutDriverOnOff = null;
		private SharedProperty _spInEnterSimPin = null;

		private SharedProperty _spOutLastSmsFailed = null;
		private SharedProperty _spOutHwInfo = null;
		private SharedProperty _spOutSerial = null;
		private SharedProperty _spOutImei = null;
		private SharedProperty _spOutHwState = null;
		private SharedProperty _spOutNetworkConnected = null;
		private SharedProperty _spOutNetworkState = null;
		private SharedProperty _spOutValidPin = null;
		private SharedProperty _spOutSignalStrength = null;
		private SharedProperty _spOutSignalSecondary = null;
		private SharedProperty _spInClearResendList = null;
		private SharedProperty _spInExternalNotification = null;
		/// <summary>
		/// Set by the ClearResendList handler on another thread and read by ResendFailedSms, also
		/// inside its loop. The volatile keyword makes a request made during a running pass visible
		/// to that pass.
		/// </summary>
		private volatile bool ClearResendList = false;
		/// <summary>
		/// When true, DebugConsolePrint writes its text to the console.
		/// </summary>
		private bool DEBUG_CONSOLE = false;
		/// <summary>
		/// When true, ResendFailedSms writes extra trace lines to the debug outputs.
		/// </summary>
		private bool _DEBUG_RECONNECT = false;

		#region Properties


		/// <summary>
		/// Typed accessors over the stored component properties that InitStaticProperties
		/// registers. Each getter reads the stored value by name and casts it, so these names must
		/// match the names given to AddProperty.
		/// </summary>
		public SMSChannelList _Property_Channels
		{
			set { SetValue("Channels", value); }
			get { return (SMSChannelList)GetValue("Channels"); }
		}

		public RecipientList _Property_Recipients
		{
			set { SetValue("Recipients", value); }
			get { return (RecipientList)GetValue("Recipients"); }
		}

		public Configuration _Property_Service
		{
			set { SetValue("ServiceConfig", value); }
			get { return (Configuration)GetValue("ServiceConfig"); }
		}


		/// <summary>
		/// Persisted driver state. AfterLoad, TurnOn and TriggerDriverOnOff copy it into
		/// _DriverActivated.
		/// </summary>
		public bool _Property_DriverOnOff
		{
			set { SetValue("DriverOnOff", value); }
			get { return (bool)GetValue("DriverOnOff"); }
		}
		#endregion Properties

		#region IDataStoreAccess///////////////////////////////////////////
		/// <summary>
		/// The store name carries AutoIncrementID, so each instance gets its own history store; for
		/// example, ID 3 gives "SmsDB3".
		/// </summary>
		public string GetDataStoreIdentifier()
		{
			return "SmsDB" + AutoIncrementID.ToString();
		}
		/// <summary>
		/// Hands the database access to the history layer under the same ID. CheckSMS, SendSMS and
		/// ResendFailedSms write their history entries through _DB afterwards.
		/// </summary>
		public void ConnectToDataStore(IDatabaseAccess acc)
		{
			_DB.Initialize(AutoIncrementID.ToString(), acc);
		}
		public void DisconnectFromDataStore()
		{
			_DB.Uninitialize();
		}
		#endregion

		#region Callbacks/Implementation
		/// <summary>
		/// Registers the persisted properties and the fixed shared properties. Input properties
		/// pass a handler that runs when a value arrives; output properties pass null.
		/// </summary>
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();

			// Properties aus der XML Datei werden zu Properties innerhalb der Komponente 
			// "Attributtyp": 0: Property (siehe Baumansicht vom Config-Client)
			// "Attributtyp": 2: Parameter
			AddProperty("Channels", typeof(SMSChannelList), 8, new SMSChannelList());
			AddProperty("Recipients", typeof(RecipientList), 8, new RecipientList());
			AddProperty("ServiceConfig", typeof(Configuration), 0, new Configuration());
			AddProperty("DriverOnOff", typeof(bool), 0, false);

			// The SIM PIN may arrive as text or as a 2-octet unsigned number; the handler turns
			// either one into a string.
			_spInEnterSimPin = SharedProperties.AddSharedProperty(this.GetID, "SimPin", new Type[] { typeof(string), typeof(DataPoint2OctetUnsignedValue) }, SPHandler_EnterSimPin);
			_spInOutDriverOnOff = SharedProperties.AddSharedProperty(this.GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff);

			_spOutDebugInfo = SharedProperties.AddSharedProperty(GetID, "DebugInfo", typeof(string), null);
			_spOutDebugError = SharedProperties.AddSharedProperty(GetID, "DebugError", typeof(string), null);
			_spOutLastSmsFailed = SharedProperties.AddSharedProperty(GetID, "LastSmsFailed", typeof(DataPointBooleanValue), null);
			_spOutLastMessageSent = SharedProperties.AddSharedProperty(GetID, "LastMessageSent", typeof(string), null);
			_spOutLastMessageReceived = SharedProperties.AddSharedProperty(GetID, "LastMessageReceived", typeof(string), null);
			_spOutLastMessageReceivedUrl = SharedProperties.AddSharedProperty(GetID, "LocationUrl", typeof(string), null);
			_spOutHwInfo = SharedProperties.AddSharedProperty(GetID, "HwInfo", typeof(string), null);
			_spOutSerial = SharedProperties.AddSharedProperty(GetID, "Serial", typeof(string), null);
			_spOutImei = SharedProperties.AddSharedProperty(GetID, "Imei", typeof(string), null);
			_spOutHwState = SharedProperties.AddSharedProperty(GetID, "HwState", typeof(DataPointBooleanValue), null);
			_spOutNetworkConnected = SharedProperties.AddSharedProperty(GetID, "NetworkConnected", typeof(DataPointBooleanValue), null);
			_spOutNetworkState = SharedProperties.AddSharedProperty(GetID, "NetworkState", typeof(DataPoint8BitUnsignedValue), null);
			_spOutValidPin = SharedProperties.AddSharedProperty(GetID, "ValidPin", typeof(DataPointBooleanValue), null);
			_spOutSignalStrength = SharedProperties.AddSharedProperty(GetID, "RSSI", typeof(DataPoint4OctetSignedValue), null);
			_spOutSignalSecondary = SharedProperties.AddSharedProperty(GetID, "SignalSecondary", typeof(DataPoint2OctetUnsignedValue), null);
			// Receives notification packets from other components; only addresses that end in
			// "sms" are sent out by this component.
			_spInExternalNotification = SharedProperties.AddSharedProperty(GetID, "ExternalNotification", new Type[] { typeof(NotificationRequestNetPacket) }, SPHandler_ExternalNotificationRequest);
			_spInClearResendList = SharedProperties.AddSharedProperty(GetID, "ClearResendList", new Type[] { typeof(object) }, SPHandler_ClearResendList);

			// Links the recipient list into the channel list and the service config into the
			// recipient list. AfterLoad, TurnOn and the trigger methods repeat these links after
			// the property objects may have been replaced.
			_Property_Channels.Recipients = _Property_Recipients;
			_Property_Recipients.ServiceConfig = _Property_Service;
		}

		/// <summary>
		/// Runs once all components are on. If the driver is active, InitSMS runs on a pool thread
		/// because opening the port and entering the PIN block. Otherwise the state outputs are
		/// reset. In both cases the current on/off state is published.
		/// </summary>
		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();

			if (_DriverActivated)
			{
				Task.Factory.StartNew(() => { InitSMS(true); });
			}
			else
			{
				CleanUpSPs();
			}

			_spInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverActivated));
		}

		/// <summary>
		/// Builds display names for the dynamic channel and recipient properties. Only the text
		/// after the last '#' is swapped for a localized suffix that matches the name's ending.
		/// After that, the "channels#" and "recipients#" parts get localized labels, and the result
		/// is also copied onto the shared property.
		/// </summary>
		public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
		{
			if (string.IsNullOrEmpty(spName) || spinf == null) return;
			SharedProperty sharedProp = SharedProperties.GetSharedPropertyByInternalName(spName);

			if (spName.EndsWith("SpSuffixMessage"))
				spinf.DisplayName = TranslateDynSpName(spName, "SMS.SpSuffixMessage");
			else if (spName.EndsWith("SpSuffixMessageTrigger"))
				spinf.DisplayName = TranslateDynSpName(spName, "SMS.SpSuffixMessageTrigger");
			else if (spName.EndsWith("SpSuffixValue"))
				spinf.DisplayName = TranslateDynSpName(spName, "SMS.SpSuffixValue");
			else if (spName.EndsWith("SpSuffixMessageError"))
				spinf.DisplayName = TranslateDynSpName(spName, "SMS.SpSuffixError");
			else if (spName.EndsWith("SpSuffixMessageDebug"))
				spinf.DisplayName = TranslateDynSpName(spName, "SMS.SpSuffixMessageDebug");
			else if (spName.EndsWith("LocationUrl"))
				spinf.DisplayName = TranslateDynSpName(spName, "SMS.LocationUrl");

			if (spinf.DisplayName.Contains("channels#"))
				spinf.DisplayName = spinf.DisplayName.Replace("channels#", (PDRes.GetString("SMS.Channels")) + "#");
			if (spinf.DisplayName.Contains("recipients#"))
				spinf.DisplayName = spinf.DisplayName.Replace("recipients#", (PDRes.GetString("SMS.Recipients")) + "#");

			if (sharedProp != null && !string.IsNullOrEmpty(spinf.DisplayName))
				sharedProp.DisplayName = spinf.DisplayName;
		}

		/// <summary>
		/// Keeps everything up to and including the last '#' and appends the localized text for
		/// resKey. For example, "a#b#SpSuffixValue" becomes "a#b#" followed by the text for
		/// SMS.SpSuffixValue. A name without '#' is returned unchanged, and the original name is
		/// also returned if an exception occurs.
		/// </summary>
		private static string TranslateDynSpName(string spName, string resKey)
		{
			string newDisplayName;
			try
			{
				int pos = spName.LastIndexOf("#", StringComparison.Ordinal);
				if (pos < 0) return spName;
				newDisplayName = spName.Substring(0, pos) + "#";
				newDisplayName += (PDRes.GetString(resKey));
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				newDisplayName = spName;
			}
			return newDisplayName;
		}

		/// <summary>
		/// The full cleanup runs on a pool thread, so closing the port doesn't hold up the shutdown
		/// call.
		/// </summary>
		public override void SimulationOff()
		{
			Task.Factory.StartNew(() => { CleanUp(true); });
			base.SimulationOff();
		}

		/// <summary>
		/// With completeShutdown true, the timer is stopped and _StopRequested is set; turn-off,
		/// dispose, simulation off and driver off use this. With false, only the state outputs are
		/// reset and the wrapper is dropped, so the next CheckConnection finds _PortConnected false
		/// and calls InitSMS again.
		/// </summary>
		private void CleanUp(bool completeShutdown)
		{
			try
			{
				if (completeShutdown)
				{
					_StopRequested = true;
					TimerCheck_Stop();
				}
				else
				{
					CleanUpSPs();
				}

				// The field is cleared after closing, so every later path sees no wrapper and
				// skips modem calls.
				if (_sms != null)
				{
					_sms.Close();
					_sms.OnPortClosed -= _sms_OnPortClosed;
					_sms = null;
				}

				// With the flags reset, the next CheckConnection publishes each state that comes
				// back as a change.
				_PortConnected = false;
				_HWConnected = false;
				_ValidPinEntered = false;
				_NetworkConnected = false;
				_NetworkState = NetworkState.unknown;
				_Connected = false;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
			if (completeShutdown)
				PrintMessageToDebugSp("Clean up done.", false, null);
		}

		/// <summary>
		/// Publishes false for the three boolean state outputs and null for the hardware and signal
		/// values, which mean nothing without a modem.
		/// </summary>
		private void CleanUpSPs()
		{
			_spOutHwState.SendValue(new DataPointBooleanValue(false));
			_spOutNetworkConnected.SendValue(new DataPointBooleanValue(false));
			_spOutValidPin.SendValue(new DataPointBooleanValue(false));

			_spOutNetworkState.SendValue(null);
			_spOutHwInfo.SendValue(null);
			_spOutImei.SendValue(null);
			_spOutSerial.SendValue(null);
			_spOutSignalStrength.SendValue(null);
			_spOutSignalSecondary.SendValue(null);
		}

		/// <summary>
		/// Creates five shared properties for each channel and two outputs for each recipient: the
		/// received message and the location URL. The channel set is a message input, a trigger
		/// input, a value input, a debug output and an error output. Names come from
		/// HelperFunctions plus a suffix, and the handlers strip the same suffix to find the
		/// channel again, so the suffix strings here and in the handlers must match.
		/// </summary>
		public override void InitDynamicProperties()
		{
			base.InitDynamicProperties();

			foreach (SMSChannel chan in _Property_Channels.Values)
			{
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessage"), chan.GetTypeSending(), chan.GetTypeReceiving(), SPHandler_ChannelValueReceived, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageTrigger"), null, new Type[] { typeof(object) }, SPHandler_ChannelTriggerReceived, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixValue"), null, new Type[] { typeof(object) }, SPHandler_Value, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageDebug"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromChannelName(chan.Name, "SpSuffixMessageError"), typeof(DataPointBooleanValue), null, null, null, false, false);
			}

			foreach (Recipient recipient in _Property_Recipients.Values)
			{
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromRecipientName(recipient.Name, recipient.ID, "SpSuffixMessage"), typeof(string), null, null, null, false, false);
				SharedProperties.AddSharedProperty(GetID, HelperFunctions.GetSpNameFromRecipientName(recipient.Name, recipient.ID, "LocationUrl"), typeof(string), null, null, null, false, false);
			}
		}

		/// <summary>
		/// Copies each channel's shared property ID, restores the driver state, rebuilds the name
		/// map and relinks the lists. It then reloads the retry queue. RuntimeValues_Load must come
		/// last because it looks up channels by ID in the loaded channel list.
		/// </summary>
		public override void AfterLoad()
		{
			base.AfterLoad();

			foreach (SMSChannel chan in _Property_Channels.Values)
			{
				SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(chan.Name);
				if (sp != null)
					chan.SPID = sp.SPID;
			}

			_DriverActivated = _Property_DriverOnOff;
			FillChannelMap();

			_Property_Channels.Recipients = _Property_Recipients;
			_Property_Recipients.ServiceConfig = _Property_Service;

			RuntimeValues_Load();
		}

		public override void Dispose()
		{
			// Cleanup runs on a pool thread while base disposal goes on; the cleanup checks every
			// field for null.
			Task.Factory.StartNew(() => { CleanUp(true); });
			base.Dispose();
		}

		public override void TurnOn()
		{
			base.TurnOn();
			// Re-reads the persisted on/off state so a change made while the component was off
			// takes effect.
			_DriverActivated = _Property_DriverOnOff;
			_Property_Channels.Recipients = _Property_Recipients;
		}

		public override void TurnOff()
		{
			Task.Factory.StartNew(() => { CleanUp(true); });
			base.TurnOff();
		}

		/// <summary>
		/// Called when a property is set at run time. The base class tries first, and only when it
		/// reports failure are the four properties of this component handled here. Each handler
		/// returns false and fills errorMessage when it catches an exception.
		/// </summary>
		public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
		{
			bool success = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
			if (!success)
			{
				if (sInternalPropertyName == "Channels")
				{
					success = TriggerChannelsChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "Recipients")
				{
					success = TriggerRecipients(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "ServiceConfig")
				{
					success = TriggerServiceConfigChanged(value, ref errorMessage);
				}
				else if (sInternalPropertyName == "DriverOnOff")
				{
					success = TriggerDriverOnOff(value, ref errorMessage);
				}
			}
			return success;
		}

		/// <summary>
		/// Convert.ToBoolean throws on values it can't convert; the catch then returns false with
		/// the exception text.
		/// </summary>
		private bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
		{
			bool ret = false;
			try
			{
				_Property_DriverOnOff = Convert.ToBoolean(Value);
				_DriverActivated = _Property_DriverOnOff;
				ret = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return ret;
		}

		/// <summary>
		/// Replaces the service config, passes the current channel list through the trimmer again
		/// and relinks the config into the recipients.
		/// </summary>
		private bool TriggerServiceConfigChanged(object Value, ref string ErrorMessage)
		{
			bool ret = false;
			try
			{
				_Property_Service = (Configuration)Value;
				SetDynamicSharedProperties(_Property_Channels);
				_Property_Recipients.ServiceConfig = _Property_Service;
				ret = true;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return ret;
		}

		/// <summary>
		/// Hands the new list and the current list to the trimmer, and the trimmer's result is
		/// returned. The name map is rebuilt afterwards so the handlers find added or renamed
		/// channels.
		/// </summary>
		private bool TriggerChannelsChanged(object Value, ref string ErrorMessage)
		{
			bool ret = false;
			try
			{
				SMSChannelList newList = (SMSChannelList)Value;
				ret = SetDynamicSharedProperties(newList);
				_Property_Channels.Recipients = _Property_Recipients;
				FillChannelMap();
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return ret;
		}

		/// <summary>
		/// A trimmer failure makes the result false but still relinks the lists; only the outer
		/// catch fills the error message.
		/// </summary>
		private bool TriggerRecipients(object Value, ref string ErrorMessage)
		{
			var ret = false;
			try
			{
				ret = true;
				var newRecipients = (RecipientList)Value;

				try
				{
					RecipientsSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, newRecipients, _Property_Recipients, ComponentCommunicationFacade.Singleton);
				}
				catch (Exception e)
				{
					SimpleTrace.Error(e.ToString());
					ret = false;
				}
				_Property_Channels.Recipients = _Property_Recipients;
				_Property_Channels.Recipients.ServiceConfig = _Property_Service;
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ErrorMessage = e.Message;
			}
			return ret;
		}

		/// <summary>
		/// Passes the three input handlers so the trimmer can register properties for new channels
		/// with the same handlers that InitDynamicProperties uses.
		/// </summary>
		private bool SetDynamicSharedProperties(SMSChannelList newList)
		{
			bool ret = true;
			try
			{
				SMSChannelSharedPropertyCandidateListTrimmer.Trim(GetID, SharedProperties, SPHandler_ChannelValueReceived, SPHandler_ChannelTriggerReceived, SPHandler_Value, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
				ret = false;
			}
			return ret;
		}
		#endregion Callbacks

		#region SharedPropertyHandler
		/// <summary>
		/// Only sets the flag and starts ResendFailedSms. The list is cleared there under its lock,
		/// either at the start of the call or inside a pass that is already running.
		/// </summary>
		private void SPHandler_ClearResendList(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			ClearResendList = true;

			Task.Factory.StartNew(() => { ResendFailedSms(false); });
		}

		/// <summary>
		/// Turns a numeric or string value into text. If the PIN is already valid, nothing is sent.
		/// After a successful entry, CyclicTask runs after 2 s without success or error output and
		/// without reading messages, so the state outputs catch up. Nothing happens when _sms is
		/// null or the value has another type.
		/// </summary>
		private void SPHandler_EnterSimPin(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsNumeric(value) || SydefenValueChecker.IsString(value))
			{
				string simPinStringValue = "";
				if (SydefenValueChecker.IsNumeric(value))
				{
					simPinStringValue = SydefenValueConverter.ConvertToNumericDotNetType(value).ToString();
				}
				else if (SydefenValueChecker.IsString(value))
				{
					simPinStringValue = SydefenValueConverter.ConvertToStringDotNetType(value).ToString();
				}

				if (_sms != null)
				{
					string answer;
					string message;
					if (!_sms.PinOk(out answer, out message))
					{
						if (_sms.EnterPin(simPinStringValue, ref answer, ref message))
						{
							PrintMessageToDebugSp("Successfully entered SIM PIN.", false, null);
							CyclicTask(2000, false, false, false);
						}
						else
						{
							PrintMessageToDebugSp("Error entering the SIM PIN: " + message + " -> Received Answer was: " + answer, true, null);
						}
					}
					else
					{
						PrintMessageToDebugSp("SIM PIN already valid - do not set again...", true, null);
					}
				}
			}
		}

		/// <summary>
		/// Acts only when the state changes. On: InitSMS is chained after earlier driver work. Off:
		/// the state outputs are reset at once and a full cleanup is chained. Chaining keeps an on
		/// followed by an off from running in reverse order. _DriverActivated changes at once, so
		/// sending and cycles stop before the chained cleanup runs.
		/// </summary>
		private void SPHandler_DriverOnOff(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			if (SydefenValueChecker.IsBoolean(value))
			{
				bool newState = SydefenValueConverter.ConvertToBooleanDotNetType(value);
				if (newState && !_DriverActivated)
				{
					// ContinueWith runs the next step however the previous task ended, so one
					// failed init doesn't block later requests.
					lock (_DriverTaskLock) { _DriverTask = _DriverTask.ContinueWith(t => { InitSMS(true); }); }
				}
				if (!newState && _DriverActivated)
				{
					CleanUpSPs();
					lock (_DriverTaskLock) { _DriverTask = _DriverTask.ContinueWith(t => { CleanUp(true); }); }
				}
				_DriverActivated = newState;
			}
		}

		/// <summary>
		/// Stores the latest value on the channel. The trigger handler formats it into the channel
		/// text through a {{...}} placeholder.
		/// </summary>
		private void SPHandler_Value(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			string internalChannelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixValue");
			if (_channelMapNameToId.ContainsKey(internalChannelName) && _Property_Channels.Contains(_channelMapNameToId[internalChannelName]))
			{
				SMSChannel channel = _Property_Channels[_channelMapNameToId[internalChannelName]];
				channel.Value = value;
			}
		}

		/// <summary>
		/// Decides from the channel's trigger mode whether to send. ALWAYS sends for any value.
		/// ON_TRUE sends for true, a nonzero number or a non-empty string; ON_FALSE sends for
		/// false, zero or an empty string. With ON_TRUE or ON_FALSE, values of other types never
		/// send.
		/// </summary>
		private void SPHandler_ChannelTriggerReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			string internalChannelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixMessageTrigger");
			if (_channelMapNameToId.ContainsKey(internalChannelName) && _Property_Channels.Contains(_channelMapNameToId[internalChannelName]))
			{
				SMSChannel channel = _Property_Channels[_channelMapNameToId[internalChannelName]];
				bool sendIt = false;

				if (channel.Trigger == SendTrigger.ALWAYS)
				{
					sendIt = true;
				}
				else if (channel.Trigger == SendTrigger.ON_TRUE)
				{
					if (SydefenValueChecker.IsBoolean(value))
					{
						if (SydefenValueConverter.ConvertToBooleanDotNetType(value))
							sendIt = true;
					}
					else if (SydefenValueChecker.IsNumeric(value))
					{
						if (Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) != 0)
							sendIt = true;
					}
					else if (SydefenValueChecker.IsString(value))
					{
						if (!string.IsNullOrEmpty(Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value))))
							sendIt = true;
					}
				}
				else if (channel.Trigger == SendTrigger.ON_FALSE)
				{
					if (SydefenValueChecker.IsBoolean(value))
					{
						if (!SydefenValueConverter.ConvertToBooleanDotNetType(value))
							sendIt = true;
					}
					else if (SydefenValueChecker.IsNumeric(value))
					{
						if (Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value)) == 0)
							sendIt = true;
					}
					else if (SydefenValueChecker.IsString(value))
					{
						if (string.IsNullOrEmpty(Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value))))
							sendIt = true;
					}
				}

				// With AddChannelName set, the text becomes "Name: text".
				string textToSend = channel.AddChannelName ? string.Format("{0}: {1}", channel.Name, channel.TextToSend) : channel.TextToSend;

				try
				{
					// Only the first {{...}} pair is formatted. For "Temp {{0.0}} C", the start
					// index points at "{{", the end index lies past "}}", the signature is
					// "{{0.0}}" and the format string is "0.0", which is passed with channel.Value
					// to the formatter. Replace then swaps every copy of that signature. If "}}"
					// comes before "{{", nothing changes; errors are ignored and the text goes out
					// unformatted.
					if (textToSend.Contains("{{") && textToSend.Contains("}}"))
					{
						int formatStartPos = textToSend.IndexOf("{{");
						int formatEndPos = textToSend.IndexOf("}}") + 2;
						if (formatEndPos > formatStartPos)
						{
							string formatSignature = textToSend.Substring(formatStartPos, formatEndPos - formatStartPos);
							string formatString = formatSignature.Substring(2, formatSignature.Length - 4);
							string formattedStringReplacement = SydefenValueFormatter.GetFormattedValue(channel.Value, formatString, 1);
							textToSend = textToSend.Replace(formatSignature, formattedStringReplacement);
						}
					}
				}
				catch
				{
				}

				// Sending runs on a pool thread because SendSMS sleeps between recipients.
				if (sendIt)
					Task.Factory.StartNew(() => SendSMS(channel, textToSend));
			}
		}

		/// <summary>
		/// This SharedProperty Handler handles Other DCP SendNotifictaion Requests
		/// </summary>
		/// <param name="value">The DCNP of Type NotificationRequestNetPacket</param>
		/// <param name="timestamp"></param>
		/// <param name="sharedProperty"></param>
		private void SPHandler_ExternalNotificationRequest(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			try
			{
				NotificationRequestNetPacket dcnp = value as NotificationRequestNetPacket;
				if (dcnp == null)
					return;

				// Only addresses that end in "sms" are used; the part before the first '@' becomes
				// the phone number, so "0123@sms" gives "0123". Any exception while handling the
				// packet is logged, and the request is dropped.
				string rid = "sms";

				// A temporary channel with no recipient IDs, so SendSMS uses only the override
				// addresses, with the title as the name prefix. It is not in the channel list, so
				// debug and error outputs are found for it only if a configured channel has the
				// same name.
				SMSChannel pseudochannel = new SMSChannel();

				bool accepted = false;

				foreach (string address in dcnp.Adresses)
				{
					if (address.EndsWith(rid))
					{
						accepted = true;
						pseudochannel.OverwriteRecipientAddresses.Add(address.Substring(0, address.IndexOf("@")));
					}
				}

				if (accepted)
				{
					pseudochannel.Name = dcnp.Title;
					pseudochannel.AddChannelName = true;
					pseudochannel.Trigger = SendTrigger.ALWAYS;
					Task.Factory.StartNew(() => { SendSMS(pseudochannel, dcnp.Message); });
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.DebugError(ex.ToString());
			}
		}

		/// <summary>
		/// Turns the incoming value into text according to its type and sends it to the channel's
		/// recipients. Unlike the trigger input, there is no trigger check and no placeholder
		/// formatting.
		/// </summary>
		private void SPHandler_ChannelValueReceived(object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			string internalChannelName = HelperFunctions.GetChannelNameFromSpName(sharedProperty.Name, "SpSuffixMessage");
			if (_channelMapNameToId.ContainsKey(internalChannelName) && _Property_Channels.Contains(_channelMapNameToId[internalChannelName]))
			{
				SMSChannel channel = _Property_Channels[_channelMapNameToId[internalChannelName]];
				string messageFromValue = null;

				if (SydefenValueChecker.IsString(value))
				{
					messageFromValue = Convert.ToString(SydefenValueConverter.ConvertToStringDotNetType(value));
				}
				else if (SydefenValueChecker.IsBoolean(value))
				{
					messageFromValue = Convert.ToString(SydefenValueConverter.ConvertToBooleanDotNetType(value));
				}
				else if (SydefenValueChecker.IsNumeric(value))
				{
					messageFromValue = Convert.ToString(SydefenValueConverter.ConvertToNumericDotNetType(value));
				}
				else //Any other value Object or what ever
				{
					messageFromValue = Convert.ToString(value);
				}

				if (messageFromValue == null)
					return;

				string msg = (channel.AddChannelName ? string.Format("{0}: {1}", channel.Name, messageFromValue) : messageFromValue);

				Task.Factory.StartNew(() => SendSMS(channel, msg));
			}
		}
		#endregion SharedPropertyHandler

		private void InitSMS(bool printError)
		{
			// A new wrapper is made on every call. Both remembered signal values are reset to
			// -1000, which a valid reading never equals, so the first reading is always published.
			_sms = new SMS_Wrapper();

			lastSignalStrength = -1000;
			lastSignalSecondary = -1000;

			string err;
			// The port name is "COM" plus the configured number; for example, ComPort 3 gives
			// "COM3". Both Init and a hardware check must succeed.
			if (_sms.Init("COM" + _Property_Service.ComPort, (int)_Property_Service.BAUDRate, _Property_Service.Timeout, 2, out err) && _sms.CheckHW(out err))
			{
				_PortConnected = true;
				_sms.OnPortClosed += _sms_OnPortClosed;
				PrintMessageToDebugSp("init succeed", false, null);

				string ansPin;
				// The configured PIN is entered only when the SIM asks for one. Without a
				// configured PIN, the invalid-PIN state is published and the SIM stays locked
				// until SimPin receives a value.
				if (!_sms.PinOk(out ansPin, out err))
				{
					if (!string.IsNullOrEmpty(_Property_Service.Pin))
					{
						if (!_sms.EnterPin(_Property_Service.Pin, ref ansPin, ref err))
						{
							PrintMessageToDebugSp("Error entering the SIM PIN: " + err, printError, null);
						}
						else
						{
							PrintMessageToDebugSp("SIM PIN entered successfull." + err, printError, null);
						}
					}
					else
					{
						_spOutValidPin.SendValue(new DataPointBooleanValue(false));
						PrintMessageToDebugSp("No SIM PIN defined.", printError, null);
					}
				}

				System.Threading.Thread.Sleep(500);

				// After the hardware info is read, a first cycle runs 1 s later with all messages
				// printed and incoming messages read.
				GetStaticInfo();
				CyclicTask(1000, true, true, true);
			}
			else
			{
				// On failure the wrapper is dropped and the state outputs are reset; the next
				// timer tick tries InitSMS again through CheckConnection.
				CleanUp(false);
				string msg = "Error initiating SMS.";
				if (!string.IsNullOrEmpty(err))
				{
					msg += " " + err;
				}
				if (printError)
				{
					PrintMessageToDebugSp(msg, true, null);
				}
			}
			// Cleared and the timer started even after a failed init, so the periodic retry keeps
			// going.
			_StopRequested = false;
			TimerCheck_Start();
		}

		/// <summary>
		/// On loss of the port, the all-false state is published with a null network state before
		/// the wrapper is dropped. UpdateStateSps compares against the old flags, so only real
		/// changes go out.
		/// </summary>
		void _sms_OnPortClosed(EventArgs Args)
		{
			UpdateStateSps(false, false, false, null);
			CleanUp(false);
		}

		/// <summary>
		/// Needs a valid PIN. A reading of -1000 or lower counts as invalid and is only reported.
		/// Valid readings are published only when they differ from the last value. The secondary
		/// value is published as a 2-octet unsigned number.
		/// </summary>
		private void GetSignalQuality()
		{
			if (_sms != null && _ValidPinEntered)
			{
				int secondarySignalStrength, signalStrength;
				string answer, message;

				//Get signal strength and quality.
				if (!_sms.GetSignalQuality(out signalStrength, out secondarySignalStrength, out answer, out message))
				{
					PrintMessageToDebugSp("Error reading signal strength. answer was \"" + answer + "\" error messag was \"" + message + "\"", true, null);
				}
				else
				{
					if (signalStrength > -1000)
					{
						if (lastSignalStrength != signalStrength)
						{
							_spOutSignalStrength.SendValue(new DataPoint4OctetSignedValue(signalStrength));
						}
						lastSignalStrength = signalStrength;
					}
					else
					{
						PrintMessageToDebugSp("invalid signal strength " + signalStrength.ToString() + " Don't update signal SP. Answer was \"" + answer + "\"", true, null);
					}

					if (secondarySignalStrength > -1000)
					{
						if (lastSignalSecondary != secondarySignalStrength)
						{
							_spOutSignalSecondary.SendValue(new DataPoint2OctetUnsignedValue((UInt16)secondarySignalStrength));
						}
						lastSignalSecondary = secondarySignalStrength;
					}
					else
					{
						PrintMessageToDebugSp("invalid secondary signal strength value" + secondarySignalStrength.ToString() + " Don't update signal SP. Answer was \"" + answer + "\"", true, null);
					}
				}
			}
		}

		/// <summary>
		/// Reads the manufacturer, model and serial number, and reads the IMEI only when the PIN is
		/// valid. Each failed read becomes "Unavailable". HwInfo is published as the manufacturer
		/// and model joined by a space.
		/// </summary>
		private void GetStaticInfo()
		{
			string ans = null, err = null;

			if (_sms != null)
			{
				string manufacturer = "";
				string model = "";
				string serial = "";
				string imei = "";

				//Get manufacturer.
				if (!_sms.GetManufacturer(ref manufacturer, ref ans, ref err))
				{
					PrintMessageToDebugSp("Error reading manufacturer info", true, null);
					manufacturer = "Unavailable";
				}

				//Get model.
				if (!_sms.GetModel(ref model, ref ans, ref err))
				{
					PrintMessageToDebugSp("Error reading model info", true, null);
					model = "Unavailable";
				}

				//Get serial.
				if (!_sms.GetSerial(ref serial, ref ans, ref err))
				{
					PrintMessageToDebugSp("Error reading serial info", true, null);
					serial = "Unavailable";
				}

				//Get IMEI.
				string pinAns;
				if (_sms.PinOk(out pinAns, out err))
				{
					if (!_sms.GetImei(ref imei, ref ans, ref err))
					{
						PrintMessageToDebugSp("Error reading IMEI info", true, null);
						imei = "Unavailable";
					}
				}
				else
				{
					PrintMessageToDebugSp("Can not read IMEI info as there is no valid SIM PIN entered.", true, null);
					imei = "Unavailable";
				}

				_spOutHwInfo.SendValue(manufacturer + " " + model);
				_spOutSerial.SendValue(serial);
				_spOutImei.SendValue(imei);
			}
		}

		#region TimerCheck
		/// <summary>
		/// Replaces any existing timer with a new 30-second one. The elapsed handler stops the
		/// timer before its work, and CyclicTask starts it again afterwards, so the next 30 s start
		/// counting only after the cycle ends.
		/// </summary>
		private void TimerCheck_Start()
		{
			if (_TimerCheck != null)
				TimerCheck_Stop();

			_TimerCheck = new System.Timers.Timer();
			_TimerCheck.Interval = 30000;
			_TimerCheck.Elapsed -= _TimerCheck_Elapsed;
			_TimerCheck.Elapsed += _TimerCheck_Elapsed;
			_TimerCheck.Start();
		}

		private void TimerCheck_Stop()
		{
			if (_TimerCheck != null)
			{
				_TimerCheck.Elapsed -= _TimerCheck_Elapsed;
				_TimerCheck.Stop();
				_TimerCheck = null;
			}
		}

		/// <summary>
		/// CyclicTask is not awaited. With a zero delay it never yields, so the whole cycle runs on
		/// the timer thread.
		/// </summary>
		private void _TimerCheck_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			_TimerCheck.Stop();

			CyclicTask(0, false, false, true);
		}

		/// <summary>
		/// Waits for the given delay, then returns without restarting the timer if a stop was
		/// requested or the driver is off; turning the driver on later restarts it through InitSMS.
		/// Otherwise it checks the connection and reads messages if asked; CheckSMS tests its own
		/// flags. When hardware and network are up, it polls the signal and resends due entries.
		/// Exceptions are swallowed so the timer still restarts.
		/// </summary>
		public async Task CyclicTask(int timeoutInMilliseconds, bool printSucceed = true, bool printError = true, bool readSMS = true)
		{
			try
			{
				if (timeoutInMilliseconds > 0)
				{
					await Task.Delay(timeoutInMilliseconds);
				}

				if (_StopRequested || !_DriverActivated)
					return;

				bool connected = CheckConnection(printSucceed, printError);

				if (readSMS)
				{
					CheckSMS();
				}

				if (connected)
				{
					GetSignalQuality();
					ResendFailedSms(false);
				}
			}
			catch
			{
			}

			// Starts the next 30-second wait unless a stop came in during the cycle.
			if (!_StopRequested)
				_TimerCheck.Start();
		}
		#endregion TimerCheck

		/// <summary>
		/// Reads all stored messages in text mode. Each one goes to the first recipient whose
		/// number ends the sender, or whose name equals the sender; for example, number "1234567"
		/// matches sender "+491234567". Each message is shown as the last one received and written
		/// to the history. The modem's messages are cleared only after a successful read.
		/// </summary>
		private void CheckSMS()
		{
			string ans = null, error = null;

			if (_sms != null && _HWConnected && _ValidPinEntered)
			{
				List<ShortMessage> msgList = null;
				if (_sms.ReadAllSMS(MessageFormat.text, ref msgList, ref ans, ref error))
				{
					if (msgList != null)
					{
						foreach (ShortMessage msg in msgList)
						{
							string sender = msg.Sender;
							bool delivered = false;

							foreach (Recipient recp in _Property_Recipients.Values)
							{
								if (msg.Sender.EndsWith(recp.Number) || msg.Sender.Equals(recp.Name))
								{
									PrintMessageToDebugSp("Recipient (" + recp.Name + ") found for received message from sender <" + msg.Sender + ">", false, null);
									SharedProperty recip = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromRecipientName(recp.Name, recp.ID, "SpSuffixMessage"));
									if (recip != null)
									{
										recip.SendValue(msg.Message);
										delivered = true;
									}

									// The location URL output is optional. The search stops at the
									// first matching recipient either way.
									recip = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromRecipientName(recp.Name, recp.ID, "LocationUrl"));
									if (recip == null)
										break;

									recip.SendValue(GetUrlFromMessage(msg.Message));
									break;
								}
							}

							// delivered is true only when the recipient's message property exists
							// and got the text.
							if (!delivered)
							{
								PrintMessageToDebugSp("No defined recipient found for received message sender " + msg.Sender, true, null);
							}

							_spOutLastMessageReceived.SendValue(msg.Sender + " -> " + msg.Message);
							_spOutLastMessageReceivedUrl.SendValue(GetUrlFromMessage(msg.Message));

							_DB.AddNewHistoryEntry(sender, "incoming", msg.Sender, delivered, msg.Message);
						}
					}
					_sms.ClearAllSMS(ref ans, ref error);
				}
				else
				{
					PrintMessageToDebugSp("Error reading SMS messages: " + error, true, null);
				}
			}
		}

		/// <summary>
		/// Splits the text at CRLF or LF and returns the first line that IsUrlValid accepts, or an
		/// empty string if none does.
		/// </summary>
		private string GetUrlFromMessage(string message)
		{
			string url = string.Empty;
			try
			{
				string[] msgLines = message.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.None);
				for (int i = 0; i < msgLines.Length; i++)
				{
					if (IsUrlValid(msgLines[i]))
					{
						url = msgLines[i];
						break;
					}
				}
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}
			return url;
		}

		private bool IsUrl(string msgLine)
		{
			bool result = false;

			try
			{
				result = Uri.IsWellFormedUriString(msgLine, UriKind.RelativeOrAbsolute);
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}

			return result;
		}

		/// <summary>
		/// The top-level '|' splits the pattern into two parts. The first matches a line that
		/// starts with a scheme and "://"; the scheme may also be empty. The second matches a
		/// dotted host with an optional path at the end of the line, not followed by '.', ',', a
		/// parenthesis or whitespace. For example, "see example.com" matches through the second
		/// part.
		/// </summary>
		private bool IsUrlValid(string url)
		{
			string Pattern = @"^(http|https|ftp|)\://|[a-zA-Z0-9\-\.]+\.[a-zA-Z](:[a-zA-Z0-9]*)?/?([a-zA-Z0-9\-\._\?\,\'/\\\+&amp;%\$#\=~])*[^\.\,\)\(\s]$";
			System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(Pattern, System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.Compiled);
			return r.IsMatch(url);
		}

		private void DebugConsolePrint(string s)
		{
			if (DEBUG_CONSOLE) Console.WriteLine(s);
		}

		/// <summary>
		/// Initializes again when there is no port or wrapper, then checks hardware, PIN and
		/// network in order; each step runs only if the one before it passed. Both home and foreign
		/// networks count as connected. Returns true only when hardware and network are both up. A
		/// lost hardware connection ends in CleanUp(false), so the next cycle starts again.
		/// </summary>
		private bool CheckConnection(bool printSucceed, bool printError)
		{
			DebugConsolePrint("CheckConnection()");
			string answer;

			bool hwConnectd = false, pinOk = false, networkConnected = false;

			NetworkState newNetworkState = NetworkState.unknown;

			if (printSucceed)
			{
				PrintMessageToDebugSp("HW check.", false, null);
			}

			//Get the port connected
			if (!_PortConnected || _sms == null)
			{
				// Passes false, so a failed init prints no error message here.
				InitSMS(false);
			}

			if (_PortConnected)
			{
				string message;

				//Get HW connected
				hwConnectd = _sms.CheckHW(out answer);
				DebugConsolePrint("CheckConnection() CheckHW -> " + hwConnectd.ToString());
				if (hwConnectd && (printSucceed))
				{
					PrintMessageToDebugSp("HW check succeed.", false, null);
				}
				else if (!hwConnectd && (printError))
				{
					PrintMessageToDebugSp("HW check failed: " + answer, true, null);
				}

				if (hwConnectd)
				{
					//Get PIN status
					pinOk = _sms.PinOk(out message, out answer);
					if (string.IsNullOrEmpty(answer))
					{
						if (pinOk && (printSucceed))
						{
							PrintMessageToDebugSp("PIN check succeed.", false, null);
						}
						else if (!pinOk && (printError))
						{
							PrintMessageToDebugSp("PIN check failed (no valid PIN entered).", true, null);
						}
					}
					else if (printError)
					{
						PrintMessageToDebugSp("PIN check failed: " + answer + " / answer = " + message, true, null);
					}

					if (pinOk)
					{
						//Get network state
						newNetworkState = _sms.NetworkState();
						if (newNetworkState == NetworkState.connectedForeign)
						{
							if (printSucceed)
							{
								PrintMessageToDebugSp("Connected with foreign network.", false, null);
							}
							networkConnected = true;
						}
						else if (newNetworkState == NetworkState.connectedHome)
						{
							if (printSucceed)
							{
								PrintMessageToDebugSp("Connected with home network.", false, null);
							}
							networkConnected = true;
						}
						else if (printError)
						{
							PrintMessageToDebugSp("Not connected with network.", true, null);
						}
					}
					else if (printError)
					{
						PrintMessageToDebugSp("Can not determine network state as no valid PIN is entered.", true, null);
					}
				}
			}

			UpdateStateSps(hwConnectd, pinOk, networkConnected, newNetworkState);

			// A change from disconnected to connected on the network forces an immediate resend of
			// every queued entry, regardless of RetryInterval. The change is detected and
			// UpdateStateSps runs before the state fields are updated, because both compare against
			// the previous values. The resend runs after the update, as it checks the current state.
			bool networkReconnected = !_NetworkConnected && networkConnected;

			_HWConnected = hwConnectd;
			_ValidPinEntered = pinOk;
			_NetworkConnected = networkConnected;
			_NetworkState = newNetworkState;

			if (networkReconnected)
			{
				ResendFailedSms(true);
			}

			// Dropping the wrapper here makes the next cycle reopen the port.
			if (!hwConnectd)
				CleanUp(false);

			return hwConnectd && networkConnected;
		}

		/// <summary>
		/// Publishes each state only when it differs from its stored field, so it must run before
		/// CheckConnection overwrites those fields. A null network state is published as null; any
		/// other state is sent as its byte value, with a text name in the debug output.
		/// </summary>
		private void UpdateStateSps(bool hwConnectd, bool pinOk, bool networkConnected, NetworkState? networkState)
		{
			if (_HWConnected != hwConnectd)
			{
				if (hwConnectd)
				{
					PrintMessageToDebugSp("HW now connected.", false, null);
				}
				else
				{
					PrintMessageToDebugSp("HW disconnected.", true, null);
				}
				_spOutHwState.SendValue(new DataPointBooleanValue(hwConnectd));
			}
			if (_ValidPinEntered != pinOk)
			{
				if (pinOk)
				{
					PrintMessageToDebugSp("PIN valid.", false, null);
				}
				else
				{
					PrintMessageToDebugSp("PIN not set.", true, null);
				}
				_spOutValidPin.SendValue(new DataPointBooleanValue(pinOk));
			}
			if (_NetworkConnected != networkConnected)
			{
				if (networkConnected)
				{
					PrintMessageToDebugSp("Network connected.", false, null);
				}
				else
				{
					PrintMessageToDebugSp("No network connection.", true, null);
				}
				_spOutNetworkConnected.SendValue(new DataPointBooleanValue(networkConnected));
			}
			// Null and unknown count as different here, so the port-close path always publishes a
			// null network state after an earlier known state.
			if (_NetworkState != networkState)
			{
				if (networkState == null)
				{
					_spOutNetworkState.SendValue(null);
				}
				else
				{
					string netStateStr = "unknown";

					if (networkState == NetworkState.notConnected) netStateStr = "Not connected, no Search";
					else if (networkState == NetworkState.connectedHome) netStateStr = "Connected to home network";
					else if (networkState == NetworkState.connectedForeign) netStateStr = "Connected to foreign network";
					else if (networkState == NetworkState.connectionRefused) netStateStr = "Network connection refused";
					else if (networkState == NetworkState.searchInProgress) netStateStr = "Not connected, Search in Progress";

					PrintMessageToDebugSp("New Network state: " + netStateStr, false, null);
					_spOutNetworkState.SendValue(new DataPoint8BitUnsignedValue((byte)networkState));
				}
			}
		}

		public override bool ShowInDataPointListWindow() { return true; }
		/// <summary>
		/// The connection datapoints come from a helper that gets this component and the lazily
		/// built property list.
		/// </summary>
		public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
		{
			return SMSConnectionComponentInfoCreator.Create(this, lst);
		}

		/// <summary>
		/// Crops the text to 160 characters for the modem. History and retry entries keep the full
		/// text, with "__&lt;CROPPED&gt;__" at the cut; 170 characters send the first 160 and store
		/// those, the marker and the last 10. Configured recipient numbers come first, skipping
		/// empty ones and duplicates, then the override addresses. Each failure is queued on its
		/// own. The result and error outputs reflect only the last recipient; with no recipients
		/// they report failure.
		/// </summary>
		private bool SendSMS(SMSChannel channel, string message)
		{
			string answer = null;
			bool result = false;

			if (!_DriverActivated)
			{
				PrintMessageToDebugSp("Driver deactivated. Dont send SMS.", true, channel);
				return false;
			}

			try
			{
				string messageCropped = message;
				if (message.Length > 160)
				{
					PrintMessageToDebugSp("SendSMS() Message (including the channel name) has " + message.Length + " characters -> cropping message to 160 characters.", true, channel);
					messageCropped = message.Substring(0, 160);
					string messageCutOff = message.Substring(160, message.Length - 160);
					message = messageCropped + "__<CROPPED>__" + messageCutOff;
				}

				List<string> recipients_numbers = new List<string>();
				foreach (int recp in channel.RecipientIds)
				{
					string Id = GetRecipientId(recp);

					if (GetRecipientId(recp) != "" && !recipients_numbers.Contains(Id))
						recipients_numbers.Add(Id);
				}
				foreach (string address in channel.OverwriteRecipientAddresses)
				{
					if (!recipients_numbers.Contains(address))
						recipients_numbers.Add(address);
				}

				int recipientNumber = 0;
				string errorMsg = "";

				foreach (string recipient in recipients_numbers)
				{
					recipientNumber++;
					PrintMessageToDebugSp("Sending message to " + recipient + " ...", false, channel);
					// Waits 100 ms before each recipient.
					System.Threading.Thread.Sleep(100);

					// With no wrapper the result is false, so the attempt is recorded and queued
					// as failed.
					result = false;
					if (_sms == null)
						PrintMessageToDebugSp("Error - SMS wrapper is null.", true, channel);
					else
						result = _sms.SendSMS(recipient, messageCropped, MessageFormat.text, 1, ref answer, ref errorMsg);

					_DB.AddNewHistoryEntry(channel.Name, "outgoing", recipient, result, message);

					if (!result)
					{
						PrintMessageToDebugSp("SendSMS() Failed for channel " + channel.Name + ". Message was \"" + message + "\". Error=" + errorMsg, true, channel);

						lock (_SmsRetryList)
						{
							try
							{
								// The entry starts with an AttemptCount of 1, meaning this send.
								// LastAttemptTimeStamp is a tick count in milliseconds, which
								// ResendFailedSms compares against RetryInterval.
								_SmsRetryList.Add(new SmsRetryData() { Channel = channel, Message = message, MessageCropped = messageCropped, AttemptCount = 1, LastAttemptTimeStamp = System.Environment.TickCount, TriggerTimestamp = DateTime.Now, Recipient = recipient });
								RuntimeValues_Save();
							}
							catch
							{ }
						}
					}
					else
					{
						PrintMessageToDebugSp("SendSMS() Succeed for channel " + channel.Name + ". Message was \"" + message + "\"", false, channel);
						_spOutLastMessageSent.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + ": Channel " + channel.Name + " -> " + message);
					}

					// Waits 5 s before the next recipient while configured recipients remain.
					if (recipientNumber < channel.RecipientIds.Count)
					{
						System.Threading.Thread.Sleep(5000);
					}
				}
			}
			catch (Exception e)
			{
				PrintMessageToDebugSp("SendSMS() Exception: " + Environment.NewLine + e.Message, true, channel);
			}

			SetErrorSp(channel, !result);
			_spOutLastSmsFailed.SendValue(new DataPointBooleanValue(!result));

			return result;
		}

		/// <summary>
		/// Set during a resend pass; a call that sees it returns at once.
		/// </summary>
		private bool ResendRunning = false;

		/// <summary>
		/// forceAll ignores RetryInterval and is used on a network reconnect. A clear request is
		/// handled first and ends the call. Otherwise nothing runs unless the driver is on, a
		/// wrapper exists, hardware and network are up and the queue isn't empty. An entry is due
		/// once RetryInterval minutes have passed since its last attempt; for example, 5 gives
		/// 300000 ms. After the first failed send in a pass, the remaining entries are kept without
		/// being sent.
		/// </summary>
		private void ResendFailedSms(bool forceAll)
		{
			string answer = null, errorMsg = "";

			if (ClearResendList)
			{
				lock (_SmsRetryList)
				{
					try
					{
						if (_SmsRetryList.Count > 0)
						{
							_SmsRetryList.Clear();
							RuntimeValues_Save();
							PrintMessageToDebugSp("Resend List cleared.", false, null);
						}
						ClearResendList = false;
					}
					catch
					{ }
				}

				// A clear request is answered without a resend in the same call.
				return;
			}

			if (_DEBUG_RECONNECT)
				PrintMessageToDebugSp("ResendFailedSms()", true, null);

			if (!_DriverActivated)
			{
				return;
			}
			if (ResendRunning)
			{
				// avoid re-entrance
				return;
			}

			if (_sms == null)
			{
				PrintMessageToDebugSp("ResendFailedSms() skipping processing as the component is not initialized.", true, null);
				return;
			}

			if (!_HWConnected)
			{
				PrintMessageToDebugSp("ResendFailedSms() skipping processing as there is no hardware connection.", true, null);
				return;
			}

			if (!_NetworkConnected)
			{
				PrintMessageToDebugSp("ResendFailedSms() skipping processing as there is no network connection.", true, null);
				return;
			}

			int number_of_messages = 0;
			lock (_SmsRetryList)
			{
				number_of_messages = _SmsRetryList.Count;
				if (number_of_messages == 0)
					return;
			}

			ResendRunning = true;

			if (_DEBUG_RECONNECT)
			{
				PrintMessageToDebugSp("ResendFailedSms() Try to Send SMS.", true, null);
				PrintMessageToDebugSp("ResendFailedSms() # of queued SMS = " + number_of_messages, true, null);
			}

			bool wait = false;
			bool somethingChanged = false;
			bool foundError = false;
			List<SmsRetryData> newList = new List<SmsRetryData>();
			List<SmsRetryData> oldList = new List<SmsRetryData>();

			// The whole pass, including modem sends and the 1 s pauses, holds the list lock, so
			// SendSMS failures queued meanwhile wait until it ends.
			lock (_SmsRetryList)
			{
				try
				{
					oldList.AddRange(_SmsRetryList);
					foreach (SmsRetryData rowData in _SmsRetryList)
					{
						// A clear request that arrives during the loop empties the list and stops
						// the pass. Entries added afterwards are kept.
						if (ClearResendList)
						{
							_SmsRetryList.Clear();
							RuntimeValues_Save();
							PrintMessageToDebugSp("Resend List cleared.", false, null);
							ClearResendList = false;
							break;
						}
						else if (_sms == null)
						{
							// no sms object - keep the message and try with next one ...
							if (_DEBUG_RECONNECT)
								PrintMessageToDebugSp("ResendFailedSms() _sms is null", true, null);

							newList.Add(rowData);
						}
						else if (foundError)
						{
							if (_DEBUG_RECONNECT)
								PrintMessageToDebugSp("ResendFailedSms() at least one prior resend attempts failed - skip sms", true, null);

							newList.Add(rowData);
							continue;
						}
						else
						{
							if (_DEBUG_RECONNECT)
								PrintMessageToDebugSp("ResendFailedSms() try to resend sms: " + rowData.Message, true, null);

							try
							{

								if (forceAll || TimeFunctions.IsTimeoutEllapsed((int)rowData.LastAttemptTimeStamp, _Property_Service.RetryInterval * 1000 * 60))
								{
									// The 1 s pause comes between sends in one pass, not before
									// the first.
									if (wait)
									{
										System.Threading.Thread.Sleep(1000);
									}
									wait = true;

									// Marks that at least one send was attempted, which enables
									// the removal step after the loop.
									somethingChanged = true;

									var ok = _sms.SendSMS(rowData.Recipient, rowData.MessageCropped, MessageFormat.text, 1, ref answer, ref errorMsg);

									if (_DEBUG_RECONNECT)
										PrintMessageToDebugSp("ResendFailedSms() result: " + ok, true, null);

									_DB.AddNewHistoryEntry(rowData.Channel.Name, "outgoing", rowData.Recipient, ok, rowData.Message);

									if (!ok)
									{
										foundError = true;

										// The entry stays while AttemptCount is below SendRetries.
										// With SendRetries 3, the first failed send leaves count
										// 1; the failed resends at counts 1 and 2 keep it and
										// raise it to 2 and 3, and the failed resend at count 3
										// drops it.
										if (rowData.AttemptCount < _Property_Service.SendRetries)
										{
											PrintMessageToDebugSp("Tried to resend SMS for channel " + rowData.Channel.Name + " " + rowData.AttemptCount + " times without success. Message first triggert at " + rowData.TriggerTimestamp.ToLongDateString() + " " + rowData.TriggerTimestamp.ToLongTimeString() + " was: \"" + rowData.Message + "\" | Error = " + errorMsg, true, rowData.Channel);

											rowData.LastAttemptTimeStamp = Environment.TickCount;
											rowData.AttemptCount++;

											newList.Add(rowData);
										}
										else
										{
											PrintMessageToDebugSp("Tried to resend SMS for channel " + rowData.Channel.Name + " " + _Property_Service.SendRetries + " times without success. STOPPING RESENDING. Message first triggert at " + rowData.TriggerTimestamp.ToLongDateString() + " " + rowData.TriggerTimestamp.ToLongTimeString() + " was: \"" + rowData.Message + "\" | Error = " + errorMsg, true, rowData.Channel);
										}
									}
									else
									{
										_spOutLastMessageSent.SendValue(DateTime.Now.ToLongDateString() + " " + DateTime.Now.ToLongTimeString() + ": Channel " + rowData.Channel.Name + " -> " + rowData.Message);

										PrintMessageToDebugSp("Successfully (re)sent SMS for channel " + rowData.Channel.Name + " " + _Property_Service.SendRetries + ". Stop resending. Message first triggert at " + rowData.TriggerTimestamp.ToLongDateString() + " " + rowData.TriggerTimestamp.ToLongTimeString() + " was: \"" + rowData.Message + "\"", true, rowData.Channel);
									}

									SetErrorSp(rowData.Channel, !ok);
									_spOutLastSmsFailed.SendValue(new DataPointBooleanValue(!ok));
								}
								else
								{
									if (_DEBUG_RECONNECT)
										PrintMessageToDebugSp("ResendFailedSms() delay not done yet ... " + rowData.Message, true, null);

									newList.Add(rowData);
								}
							}
							catch (Exception ex)
							{
								newList.Add(rowData);

								PrintMessageToDebugSp("ResendFailedSms() Exception: " + Environment.NewLine + ex.Message, true, rowData.Channel);
							}
						}
					}
				}
				catch
				{ }
			}
			ResendRunning = false;

			// Entries dropped during the pass are removed only when at least one send was
			// attempted. Entries added while the pass ran stay in either case.
			if (somethingChanged)
			{
				lock (_SmsRetryList)
				{
					try
					{
						// Removes the entries from the snapshot that were not kept, either sent or
						// out of retries. Kept entries were changed in place, so nothing needs
						// copying back.
						_SmsRetryList.RemoveAll(tmp => oldList.Contains(tmp) && !newList.Contains(tmp));
						RuntimeValues_Save();

						if (_DEBUG_RECONNECT)
							PrintMessageToDebugSp("ResendFailedSms() something changed - copy list - remaining # of SMS = " + _SmsRetryList.Count, true, null);
					}
					catch
					{ }
				}
			}
			else
			{
				number_of_messages = 0;
				lock (_SmsRetryList)
				{
					number_of_messages = _SmsRetryList.Count;
				}
				if (_DEBUG_RECONNECT)
					PrintMessageToDebugSp("ResendFailedSms() nothing changed - remaining # of SMS = " + number_of_messages, true, null);
			}
		}

		/// <summary>
		/// Writes one line per entry with six ';'-separated fields: channel ID, message, cropped
		/// message, recipient, attempt count and trigger time as an OLE Automation date. A ';'
		/// inside the texts is written as "&lt;:&gt;" and restored on load. For example:
		/// "2;a&lt;:&gt;b;a&lt;:&gt;b;123;1;" followed by the date number.
		/// </summary>
		private void RuntimeValues_Save()
		{
			string data = "";

			lock (_SmsRetryList)
			{
				try
				{
					foreach (SmsRetryData rowData in _SmsRetryList)
					{
						string tmp = rowData.Channel.ID.ToString() + ";" + rowData.Message.Replace(";", "<:>") + ";" + rowData.MessageCropped.Replace(";", "<:>") + ";" + rowData.Recipient + ";" + rowData.AttemptCount + ";" + rowData.TriggerTimestamp.ToOADate();
						data += tmp + "\n";
					}
				}
				catch
				{ }
			}

			SetRTValue("ResendData", data);
		}

		/// <summary>
		/// Rebuilds the queue from the saved runtime value. Lines without exactly six fields, with
		/// a non-numeric channel ID, or for a channel no longer configured are dropped; the empty
		/// piece after the final '\n' fails the field check. A bad count becomes 1 and a bad
		/// timestamp becomes DateTime.MinValue.
		/// </summary>
		private void RuntimeValues_Load()
		{
			// empty resend list
			_SmsRetryList.Clear();

			string data = (string)GetRTValue("ResendData");

			if (data != null)
			{
				// delimit the response to a string[]
				string[] msgs = data.Split(new char[] { '\n' });

				foreach (string msg in msgs)
				{
					// delimit the response to a string[]
					string[] fields = msg.Split(new char[] { ';' });

					if (fields.Length == 6)
					{
						SmsRetryData d = new SmsRetryData();

						int channelId;
						SMSChannel chan = null;

						if (int.TryParse(fields[0], out channelId))
						{
							foreach (SMSChannel s in _Property_Channels.Values)
							{
								if (s.ID == channelId)
								{
									chan = s;
									break;
								}
							}

							if (chan != null)
							{
								d.Channel = chan;
								d.Message = fields[1].Replace("<:>", ";");
								d.MessageCropped = fields[2].Replace("<:>", ";");
								d.Recipient = fields[3];

								if (!int.TryParse(fields[4], out d.AttemptCount))
									d.AttemptCount = 1;

								try
								{
									double timestampVal;
									if (double.TryParse(fields[5], out timestampVal))
										d.TriggerTimestamp = DateTime.FromOADate(timestampVal);
									else
										d.TriggerTimestamp = DateTime.MinValue;
								}
								catch
								{
									d.TriggerTimestamp = DateTime.MinValue;
								}

								_SmsRetryList.Add(d);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the Number of the recipient with the given internal ID, or an empty string if
		/// there is none; SendSMS skips empty results.
		/// </summary>
		public string GetRecipientId(int recipientInternalId)
		{
			string number = "";
			foreach (Recipient recipient in _Property_Recipients.Values)
			{
				if (recipient.ID == recipientInternalId)
				{
					number = recipient.Number;
					break;
				}
			}

			return number;
		}

		/// <summary>
		/// Same lookup as GetRecipientId, but it returns the Name.
		/// </summary>
		public string GetRecipientName(int recipientInternalId)
		{
			string name = "";
			foreach (Recipient recipient in _Property_Recipients.Values)
			{
				if (recipient.ID == recipientInternalId)
				{
					name = recipient.Name;
					break;
				}
			}

			return name;
		}

		/// <summary>
		/// History access layer, set up by ConnectToDataStore and released by
		/// DisconnectFromDataStore.
		/// </summary>
		private SMSDatabaseAccessLayer _DB = new SMSDatabaseAccessLayer();

		/// <summary>
		/// Sets the channel's error output, which is found by its suffixed name; if no such
		/// property exists, nothing is sent.
		/// </summary>
		private void SetErrorSp(SMSChannel channel, bool isError)
		{
			if (channel != null)
			{
				SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixMessageError"));
				if (sp != null)
				{
					sp.SendValue(new DataPointBooleanValue(isError));
				}
			}
		}

		/// <summary>
		/// Every message goes to DebugInfo, error messages also go to DebugError, and with a
		/// channel they also go to that channel's debug output. Outputs that don't exist are
		/// skipped.
		/// </summary>
		private void PrintMessageToDebugSp(string message, bool error, SMSChannel channel)
		{
			string fullMsg = message;

			if (_spOutDebugInfo != null)
				_spOutDebugInfo.SendValue(fullMsg);
			if (error && _spOutDebugError != null)
				_spOutDebugError.SendValue(fullMsg);
			if (channel != null)
			{
				SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixMessageDebug"));
				if (sp != null)
					sp.SendValue(fullMsg);
			}
		}

		/// <summary>
		/// Built again from scratch, and the first channel with a given name wins. IDs are stored
		/// as strings because the channel list is looked up by string key.
		/// </summary>
		private void FillChannelMap()
		{
			_channelMapNameToId.Clear();
			foreach (SMSChannel s in _Property_Channels.Values)
			{
				if (!_channelMapNameToId.ContainsKey(s.Name))
					_channelMapNameToId.Add(s.Name, s.ID.ToString());
			}
		}

		/// <summary>
		/// Last published signal values; GetSignalQuality publishes a reading only when it differs
		/// from these.
		/// </summary>
		private int lastSignalStrength = -1000;
		private int lastSignalSecondary = -1;

	}
}
