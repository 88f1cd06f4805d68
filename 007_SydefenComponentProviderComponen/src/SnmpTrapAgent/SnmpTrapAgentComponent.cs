/*
 * Exposes one input shared property per configured channel and turns each value written to it into
 * an SNMP trap. Each value is converted according to its channel's value type and handed to a trap
 * sender wrapper. The platform calls InitStaticProperties, InitDynamicProperties and AfterLoad to
 * register properties and relink channel IDs, then SendValuesAfterAllComponentsAreTurnedOn builds
 * the sender if the driver setting is on. Configuration edits arrive through TriggerValue and are
 * stored in GUI properties; the connection settings among them are read when InitSnmpAgent next
 * builds a sender. The SpDriverOnOff input queues sender creation and teardown on a chained task,
 * and _DriverOn decides whether incoming channel values are sent at all.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Sydefen.Component.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Snmp;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.Snmp;
using Sydefen.Definitions.DataPoint;
using Sydefen.Utils.Conversion;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions.SnmpAgent;

namespace Sydefen.ComponentProvider.Components.SnmpTrapAgent
{
	/// <summary>
	/// This component sends values of its channels using the SNMP trap protocol. <br/>
	/// The traps are sent to the trap manager. <br/>
	/// </summary>
	public class SnmpTrapAgentComponent : SydefenComponent
	{
		/// <summary>
		/// Created by InitSnmpAgent and set back to null by CleanUp; SendChannelValueTrap calls
		/// into it, so traps can go out only while a sender exists.
		/// </summary>
		SnmpTrapSenderWrapper _trapSender;

		/// <summary>
		/// Runs the on/off init and cleanup work one after another, in the order requested.
		/// </summary>
		Task _senderTask = Task.Factory.StartNew(() => { });
		/// <summary>
		/// Guards the read-and-replace of _senderTask, so two on/off inputs arriving together each
		/// chain onto the latest task rather than onto the same predecessor.
		/// </summary>
		readonly object _senderTaskLock = new object();

		/// <summary>
		/// Output shared property that carries the debug messages raised by the trap sender.
		/// </summary>
		SharedProperty _SPOutDebug;
		/// <summary>
		/// Input/output shared property for switching the driver; its handler is
		/// SPHandler_DriverOnOff, and its state is sent once at startup.
		/// </summary>
		SharedProperty _SPInOutDriverOnOff;

		#region Properties in GUI
		/// <summary>
		/// if true the driver is on (default)
		/// </summary>
		public bool _Property_DriverOnOff
		{
			get { return (bool)GetValue("DriverOnOff"); }
			set { SetValue("DriverOnOff", value); }
		}

		/// <summary>
		///		The enterprise object id used to identify every channel <br></br>
		///		if the channel does not specify a specific enterprise id
		/// </summary>
		public string _Property_EnterpriseOId
		{
			get { return (string)GetValue("EnterpriseObjectId"); }
			set { SetValue("EnterpriseObjectId", value); }
		}
		/// <summary>
		/// 	The channels, that are registered to send trap messages.
		/// </summary>
		public SnmpTrapAgentChannelList _Property_Channels
		{
			get { return (SnmpTrapAgentChannelList)GetValue("Channels"); }
			set { SetValue("Channels", value); }
		}
		/// <summary>
		/// 	The inverval (in seconds) in which the trap heartbeat is sent.
		/// </summary>
		public ushort _Property_HeartbeatInterval
		{
			// Stored under the key "UpdateInterval" although it holds the heartbeat interval;
			// InitStaticProperties and TriggerValue use the same key.
			get { return (ushort)GetValue("UpdateInterval"); }
			set { SetValue("UpdateInterval", value); }
		}
		/// <summary>
		/// 	The manager (that receives the traps) IP.
		/// </summary>
		public string _Property_ManagerIp
		{
			get { return (string)GetValue("ManagerIp"); }
			set { SetValue("ManagerIp", value); ; }
		}
		/// <summary>
		/// 	The manager port.
		/// </summary>
		public ushort _Property_ManagerPort
		{
			get { return (ushort)GetValue("ManagerPort"); }
			set { SetValue("ManagerPort", value); }
		}
		/// <summary>
		/// 	The agent (that sends the traps) IP. Optional.
		/// </summary>
		public string _Property_AgentIp
		{
			get { return (string)GetValue("AgentIp"); }
			set { SetValue("AgentIp", value); ; }
		}
		/// <summary>
		/// 	The agent port. Optional.
		/// </summary>
		public ushort _Property_AgentPort
		{
			get { return (ushort)GetValue("AgentPort"); }
			set { SetValue("AgentPort", value); }
		}
		/// <summary>
		/// 	Specifies the SNMP version and security settings.
		/// </summary>
		public SnmpVersionAndSecurityInfo _Property_VersionandSecurity
		{
			get { return (SnmpVersionAndSecurityInfo)GetValue("VersionAndSecurity"); }
			set { SetValue("VersionAndSecurity", value); }
		}
		/// <summary>
		///		Identifies the end system when receiving traps
		/// </summary>
		public MibModuleIdentity _Property_Identity
		{
			get { return (MibModuleIdentity)GetValue("Identity"); }
			set { SetValue("Identity", value); ; }
		}
		///<summary>
		///		Communication name, also known as "password". 
		///</summary>
		public String _Property_Community
		{
			get { return (String)GetValue("Community"); }
			set { SetValue("Community", value); }
		}
		///<summary>
		///		Selects the legacy SNMP implementation.
		///</summary>
		public bool _Property_LegacyImplementation
		{
			get { return (bool)GetValue("LegacyImplementation"); }
			set { SetValue("LegacyImplementation", value); }
		}
		#endregion
		//-------------------------------------------------------------------------------------------------------------
		#region Public methods
		/// <summary>see SydefenComponent.InitStaticProperties</summary>
		public override void InitStaticProperties()
		{
			// The base class registers its properties first; each AddProperty call then registers
			// a GUI property with its group and default, e.g. ManagerPort 162 and AgentPort 161,
			// the usual SNMP trap and agent ports.
			base.InitStaticProperties();
			AddProperty("EnterpriseObjectId", typeof(string), (ushort)DescriptionGroup.Connection, "1.3.6.1.4.1.44301");

			//The channels for data exchange
			AddProperty("Channels", typeof(SnmpTrapAgentChannelList), (ushort)DescriptionGroup.Unitmapping, new SnmpTrapAgentChannelList());
			AddProperty("UpdateInterval", typeof(ushort), (ushort)DescriptionGroup.Connection, (ushort)60);

			AddProperty("AgentIp", typeof(string), (ushort)DescriptionGroup.Connection, "");
			AddProperty("Community", typeof(string), (ushort)DescriptionGroup.Connection, "public");
			AddProperty("LegacyImplementation", typeof(bool), (ushort)DescriptionGroup.Connection, false);
			AddProperty("AgentPort", typeof(ushort), (ushort)DescriptionGroup.Connection, (ushort)161);
			AddProperty("ManagerIp", typeof(string), (ushort)DescriptionGroup.Connection, "");
			AddProperty("ManagerPort", typeof(ushort), (ushort)DescriptionGroup.Connection, (ushort)162);
			AddProperty("VersionAndSecurity", typeof(SnmpVersionAndSecurityInfo), (ushort)DescriptionGroup.Connection, new SnmpVersionAndSecurityInfo());
			AddProperty("Identity", typeof(MibModuleIdentity), (ushort)DescriptionGroup.Unitmapping, new MibModuleIdentity());

			// Defaults to on, so the sender is built at startup unless the user switched it off.
			AddProperty("DriverOnOff", typeof(bool), (ushort)DescriptionGroup.Connection, true);

			//--- output and debug
			_SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
			// Accepts either a plain bool or a DataPointBooleanValue; values are routed to
			// SPHandler_DriverOnOff.
			_SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true);
			// Copies the current identity and SNMP version into the channel list; TriggerIdentity,
			// TriggerSnmpVersion, TriggerChannels and AfterLoad repeat this so the list stays in
			// step with these properties.
			_Property_Channels.Identity = _Property_Identity;
			_Property_Channels.Version = _Property_VersionandSecurity.Version;
		}

		public override bool TriggerValue(string sInternalPropertyName, object Value, ref string ErrorMessage)
		{	// Initialize return value
			// The base class gets the first chance; the switch runs only when the base reports the
			// name as unhandled, and a name matching no case leaves the result false.
			bool retVal = base.TriggerValue(sInternalPropertyName, Value, ref ErrorMessage);
			//--- if property was processed, leave this function
			if (!retVal)
			{
				switch (sInternalPropertyName)
				{
					case "DriverOnOff":
						retVal = TriggerDriverOnOff(Value, ref ErrorMessage);
						break;
					case "EnterpriseObjectId":
						retVal = TriggerEnterpriseOid(Value, ref ErrorMessage);
						break;
					case "Channels":
						retVal = TriggerChannels(Value, ref ErrorMessage);
						break;
					case "UpdateInterval":
						retVal = TriggerHeartbeatInterval(Value, ref ErrorMessage);
						break;
					case "ManagerIp":
						retVal = TriggerManagerIp(Value, ref ErrorMessage);
						break;
					case "VersionAndSecurity":
						retVal = TriggerSnmpVersion(Value, ref ErrorMessage);
						break;
					case "ManagerPort":
						retVal = TriggerManagerPort(Value, ref ErrorMessage);
						break;
					case "AgentPort":
						retVal = TriggerAgentPort(Value, ref ErrorMessage);
						break;
					case "LegacyImplementation":
						retVal = TriggerLegacy(Value, ref ErrorMessage);
						break;
					case "Community":
						retVal = TriggerCommunity(Value, ref ErrorMessage);
						break;
					case "AgentIp":
						retVal = TriggerAgentIp(Value, ref ErrorMessage);
						break;
					case "Identity":
						retVal = TriggerIdentity(Value, ref ErrorMessage);
						break;
				}
			}

			return retVal;
		}
		/// <summary>
		/// Each TriggerX method casts the incoming object to the property's type; a wrong type
		/// throws InvalidCastException, which is logged, copied to ErrorMessage and yields false
		/// without changing the stored value. DriverOnOff is only stored here and is read at
		/// startup.
		/// </summary>
		public bool TriggerDriverOnOff(object Value, ref string ErrorMessage)
		{
			bool retVal = false;

			try
			{
				_Property_DriverOnOff = (bool)Value;
				retVal = true;
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				ErrorMessage = x.Message;
			}

			return retVal;
		}
		private bool TriggerChannels(object Value, ref string ErrorMessage)
		{
			bool retVal = false;

			try
			{
				// A value that is not a SnmpTrapAgentChannelList throws here and is reported
				// through ErrorMessage.
				var newList = (SnmpTrapAgentChannelList)Value;
				// Keep the MIB name of the new list, it is restored after the update
				String mibName = newList.Mib;
				// Identity and version are applied to the current list both before and after the
				// trim, so they hold on either side of the update; the Mib name saved from the new
				// list is written last.
				_Property_Channels.Identity = _Property_Identity;
				_Property_Channels.Version = _Property_VersionandSecurity.Version;

				//--- update list
				retVal = SetDynamicSharedProperties(newList);
				_Property_Channels.Identity = _Property_Identity;
				_Property_Channels.Version = _Property_VersionandSecurity.Version;
				_Property_Channels.Mib = mibName;
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				ErrorMessage = x.Message;
			}

			return retVal;
		}
		private bool SetDynamicSharedProperties(SnmpTrapAgentChannelList newList)
		{
			bool retVal = true;

			try
			{
				//--- set dynamic shared properties (remember names)
				SharedPropertyCandidateListTrimmer.Trim(GetID, SPHandler_TrapRequestReceived, null, SharedProperties, newList, _Property_Channels, ComponentCommunicationFacade.Singleton);
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				retVal = false;
			}

			return retVal;
		}

		public bool TriggerHeartbeatInterval(object Value, ref string ErrorMessage)
		{
			bool retVal = false;

			try
			{
				// The value must already be a boxed ushort; a boxed int such as 60 fails this
				// unboxing cast and is reported as an error.
				_Property_HeartbeatInterval = (ushort)Value;
				retVal = true;
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				ErrorMessage = x.Message;
			}

			return retVal;
		}
		public bool TriggerLegacy(object Value, ref string ErrorMessage)
		{
			bool retVal = false;

			try
			{
				_Property_LegacyImplementation = (bool)Value;
				retVal = true;
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				ErrorMessage = x.Message;
			}

			return retVal;
		}
		public bool TriggerCommunity(object Value, ref string ErrorMessage)
		{
			bool retVal = false;

			try
			{
				_Property_Community = (string)Value;
				retVal = true;
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				ErrorMessage = x.Message;
			}

			return retVal;
		}
		public bool TriggerAgentIp(object Value, ref string ErrorMessage)
		{
			bool retVal = false;

			try
			{
				_Property_AgentIp = (string)Value;
				retVal = true;
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				ErrorMessage = x.Message;
			}

			return retVal;
		}
		public bool TriggerManagerIp(object Value, ref string ErrorMessage)
		{
			bool retVal = false;

			try
			{
				_Property_ManagerIp = (string)Value;
				retVal = true;
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				ErrorMessage = x.Message;
			}

			return retVal;
		}
		public bool TriggerManagerPort(object Value, ref string ErrorMessage)
		{
			bool retVal = false;

			try
			{
				_Property_ManagerPort = (ushort)Value;
				retVal = true;
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				ErrorMessage = x.Message;
			}

			return retVal;
		}
		public bool TriggerEnterpriseOid(object Value, ref string ErrorMessage)
		{
			bool retVal = false;

			try
			{
				_Property_EnterpriseOId = (string)Value;
				retVal = true;
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				ErrorMessage = x.Message;
			}

			return retVal;
		}
		public bool TriggerAgentPort(object Value, ref string ErrorMessage)
		{
			bool retVal = false;

			try
			{
				_Property_AgentPort = (ushort)Value;
				retVal = true;
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				ErrorMessage = x.Message;
			}

			return retVal;
		}
		public bool TriggerSnmpVersion(object Value, ref string ErrorMessage)
		{
			bool retVal = false;

			try 
			{
				_Property_VersionandSecurity = (SnmpVersionAndSecurityInfo)Value;
				// Only the version part is copied into the channel list; InitSnmpAgent reads the
				// full security settings from the property.
				_Property_Channels.Version = _Property_VersionandSecurity.Version;
				retVal = true;
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				ErrorMessage = x.Message;
			}

			return retVal;
		}
		private bool TriggerIdentity(object Value, ref string ErrorMessage)
		{
			bool retVal = false;

			try
			{
				_Property_Identity = (MibModuleIdentity)Value;
				// Keeps the channel list pointing at the new identity object.
				_Property_Channels.Identity = _Property_Identity;
				retVal = true;
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
				ErrorMessage = x.Message;
			}

			return retVal;
		}
		/// <summary> see SydefenComponent.AfterLoad</summary>
		public override void AfterLoad()
		{
			base.AfterLoad();

			// After loading, each channel's SPID is refreshed from the shared property with the
			// same name; a channel with no match keeps the SPID it had.
			foreach (SnmpTrapAgentChannel chan in _Property_Channels.Values)
			{
				SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(chan.Name);
				if (sp != null)
				{
					chan.SPID = sp.SPID;
				}
			}
			_Property_Channels.Identity = _Property_Identity;
			_Property_Channels.Version = _Property_VersionandSecurity.Version;
		}

		public override void SendValuesAfterAllComponentsAreTurnedOn()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn();

			// The stored DriverOnOff setting decides the start state; _DriverOn is set before the
			// output is sent, so the echoed value matches the state the handlers use.
			_DriverOn = _Property_DriverOnOff;
			if (_DriverOn)
			{
				// Called directly here, outside the _senderTask chain.
				InitSnmpAgent();
			}

			//--- Output the driver on/off state
			_SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
		}
		public override void InitDynamicProperties()
		{
			base.InitDynamicProperties();
			// Creates one shared property per channel, named after the channel and typed with the
			// channel's sending and receiving types; values written to it reach
			// SPHandler_TrapRequestReceived, which finds the channel again by name.
			foreach (SnmpTrapAgentChannel chan in _Property_Channels.Values)
			{
				SharedProperties.AddSharedProperty(GetID, chan.GetName(), chan.GetTypeSending(), chan.GetTypeReceiving(), SPHandler_TrapRequestReceived, null, false, false);
			}
		}
		/// <summary>see SydefenComponent.TurnOn</summary>
		public override void TurnOn()
		{
			base.TurnOn();
		}
		/// <summary>see SydefenComponent.TurnOff</summary>
		public override void TurnOff()
		{
			// CleanUp runs on its own task, outside the _senderTask chain, so base.TurnOff goes
			// ahead without waiting for the sender to close.
			Task.Factory.StartNew(() => { CleanUp(); });
			base.TurnOff();
		}
		/// <summary>see SydefenComponent.SimulationOff</summary>
		public override void SimulationOff()
		{
			// Same detached cleanup as TurnOff before simulation is switched off.
			Task.Factory.StartNew(() => { CleanUp(); });
			base.SimulationOff();
		}
		/// <summary>see SydefenComponent.Dispose</summary>
		public override void Dispose()
		{
			// Same detached cleanup before the base class disposes the component.
			Task.Factory.StartNew(() => { CleanUp(); });
			base.Dispose();
		}

		public override void GetAdditionalInfo(string spName, SharedPropertyInfo spinf)
		{
			// Returns without change when the name or info is missing; a present but empty display
			// name also leaves the shared property untouched.
			if (String.IsNullOrEmpty(spName) || spinf == null)
				return;
			//--- request from the project management
			SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(spName);
			if (sp != null)
			{
				if (!String.IsNullOrEmpty(spinf.DisplayName))
					sp.DisplayName = spinf.DisplayName;
			}
		}

		/// <see cref="SydefenComponent.ShowInDataPointListWindow"/>
		public override bool ShowInDataPointListWindow()
		{
			return true;
		}

		/// <see cref="SydefenComponent.GetConnectionDatapoints"/>
		public override ConnectionComponentInfo GetConnectionDatapoints(Lazy<SharedPropertyInfoList> lst)
		{
			// The creator builds the datapoint table from the channel list and the static shared
			// properties.
			return SnmpTrapAgentConnectionComponentInfoCreator.Create(this, lst);
		}
		#endregion
		//-------------------------------------------------------------------------------------------------------------	
		#region shared properties
		private void SPHandler_DriverOnOff(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{	// Driver on/off (input)
			//-----------------------------------------------
			//--- get input value
			try
			{	if (SydefenValueChecker.IsBoolean(value))
				{	bool bOn = SydefenValueConverter.ConvertToBooleanDotNetType(value);		// Get bool
					// Work is queued only on a real transition: on while off queues InitSnmpAgent,
					// off while on queues CleanUp, and a repeated value queues nothing. Example:
					// with the driver off, the inputs true, true, false queue one init followed by
					// one cleanup.
					if (bOn && !_DriverOn)
					{	// Component is switched on
						// ContinueWith runs after the previous task ends, whatever its outcome, so
						// init and cleanup steps execute one at a time in arrival order.
						lock (_senderTaskLock) { _senderTask = _senderTask.ContinueWith(t => { InitSnmpAgent(); }); }
					}
					else if (!bOn && _DriverOn)
					{	// Component is switched off
						lock (_senderTaskLock) { _senderTask = _senderTask.ContinueWith(t => { CleanUp(); }); }
					}
					// _DriverOn changes at once, while the queued init or cleanup may still be
					// pending.
					_DriverOn = bOn;		// Save new value
				}
			}
			catch (Exception x)
			{
				// Only the exception message is logged here; an input that is not a boolean is
				// ignored without any trace.
				SimpleTrace.Error("SnmpTrapAgent SPHandler_DriverOnOff() Exception: " + x.Message);
			}
				
		}

		private void SPHandler_TrapRequestReceived(Object value, DateTime timestamp, SharedProperty sharedProperty)
		{
			// While the driver is off, incoming channel values are discarded and no trap is sent.
			if (!_DriverOn)
				return;
			foreach (SnmpTrapAgentChannel chan in _Property_Channels.Values)
			{
				// Channels are matched to the shared property by name; only the first match is
				// handled, because both the try and the catch return.
				if (sharedProperty.Name == chan.Name)
				{
					// which type is value
					SnmpTrapInfo trapInfo = new SnmpTrapInfo();
					trapInfo.Name = chan.Name;
					trapInfo.ObjectId = chan.ObjectId;
					trapInfo.V1TrapNumber = chan.V1TrapNumber;
					// The trap carries the channel's name, object id, v1 trap number and value
					// type; only the value depends on the incoming data.
					trapInfo.SnmpAgentValueType=chan.Type;

					try
					{ 
						// Each case sends only when the value passes its type check; otherwise the
						// value is dropped silently, and a type with no case sends nothing.
						switch (chan.Type)
						{
							case SnmpValueTypes.TrueFalseValue:
								if (SydefenValueChecker.IsBoolean(value))
								{
									trapInfo.Value = SydefenValueConverter.ConvertToBooleanDotNetType(value);
									SendChannelValueTrap(trapInfo); 
								}
								break;
							case SnmpValueTypes.RealValue:
								if (SydefenValueChecker.IsFloat(value))
								{
									// Float values are sent as double, e.g. 21.5 stays 21.5.
									trapInfo.Value = Convert.ToDouble(SydefenValueConverter.ConvertToNumericDotNetType(value));
									SendChannelValueTrap(trapInfo);
								}
								break;
							case SnmpValueTypes.IntValue:
								if (SydefenValueChecker.IsNumeric(value))
								{
									// Numeric values on an integer channel are sent as Int32.
									trapInfo.Value = SydefenValueConverter.ConvertToInt32(value);
									SendChannelValueTrap(trapInfo); 
								}
								break;
							case SnmpValueTypes.TextReadWrite:
								if (SydefenValueChecker.IsString(value))
								{
									trapInfo.Value = SydefenValueConverter.ConvertToStringDotNetType(value);
									SendChannelValueTrap(trapInfo);
								}
								else if (SydefenValueChecker.IsBoolean(value))
								{
									// A boolean on a text channel is sent as its text, e.g. true
									// becomes "True".
									trapInfo.Value = SydefenValueConverter.ConvertToStringDotNetType(value.ToString());
									SendChannelValueTrap(trapInfo);
								}
								else if (SydefenValueChecker.IsNumeric(value))
								{
									// A numeric value on a text channel is sent as an unsigned
									// 32-bit number; a negative number makes Convert.ToUInt32
									// throw OverflowException, which the catch logs.
									trapInfo.Value = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value.ToString()));
									SendChannelValueTrap(trapInfo);
								}
								break;
							case SnmpValueTypes.GaugeValue:
								if (SydefenValueChecker.IsNumeric(value))
								{
									// Gauge values become UInt32, so 3000000000 fits, but -1 or
									// anything above 4294967295 throws OverflowException and is
									// logged without a trap.
									trapInfo.Value = Convert.ToUInt32(SydefenValueConverter.ConvertToNumericDotNetType(value));
									SendChannelValueTrap(trapInfo); 
								}
								break;
							case SnmpValueTypes.CounterValue:
								if (SydefenValueChecker.IsNumeric(value))
								{
									// Counter values become UInt64; a negative input throws
									// OverflowException and is logged.
									trapInfo.Value = Convert.ToUInt64(SydefenValueConverter.ConvertToNumericDotNetType(value));
									SendChannelValueTrap(trapInfo);
								}
								break;
						}

						return;
					}
					catch (Exception x)
					{
						SimpleTrace.Error(x.ToString());
						return;
					}
				}
			}
		}
		#endregion
		//-------------------------------------------------------------------------------------------------------------	
		#region snmp methods
		private void SendChannelValueTrap(SnmpTrapInfo trapInfo)
		{
			// Uses the sender built by InitSnmpAgent; once CleanUp has set it to null the call
			// throws, and the handler's catch logs the exception.
			_trapSender.SendChannelValueTrap(trapInfo);
		}
		private void CleanUp()
		{
			SimpleTrace.Info("Component CleanUp started: " + Name);
			// Environment.TickCount counts milliseconds, so the difference logged at the end is
			// the cleanup duration.
			int tickCount0 = Environment.TickCount;

			try
			{
				if (_trapSender != null)
				{
					// The sender is closed before its debug handler is removed and the reference
					// dropped; if Close throws, the unsubscribe is skipped, the field stays set
					// and the exception is logged at info level.
					_trapSender.Close();
					_trapSender.OnDebug -= new DebugEventReceivedDelegate(_trapSender_OnDebug);
					_trapSender = null;
				}
			}
			catch (Exception x)
			{
				SimpleTrace.Info("Component CleanUp Exception: " + Name + " -> " + x.Message);
			}

			SimpleTrace.Info(string.Format("Component CleanUp done: {0} -> {1}ms", Name, Environment.TickCount - tickCount0));
		}
		private bool InitSnmpAgent()
		{
			SimpleTrace.Info("Component Init started: " + Name);
			int tickCount0 = Environment.TickCount;

			bool retVal = false;
			try
			{
				string sSolutionVersion, sSolutionName, sProjectName;
				// Pass a string consisting of SolutionVersion, SolutionName and the real ProjectName.
				string sRootName = GetProjectInfo(out sSolutionVersion, out sSolutionName, out sProjectName);
				// The root name and its parts are passed to the sender as project information.
				Sydefen.ComponentUtils.Snmp.ProjectInfo pInfo = new Sydefen.ComponentUtils.Snmp.ProjectInfo(sRootName, sSolutionVersion, sSolutionName, sProjectName);

				// LegacyImplementation selects SharpSnmp, otherwise SharpSnmpCSharp; the heartbeat
				// interval is fixed when the sender is constructed, so a later change takes effect
				// only with a new sender.
				_trapSender = new SnmpTrapSenderWrapper(_Property_LegacyImplementation ? Implementation.SharpSnmp : Implementation.SharpSnmpCSharp,
					_Property_HeartbeatInterval);
				// Subscribed before Init, so debug messages raised during initialisation already
				// reach the Debug output.
				_trapSender.OnDebug += new DebugEventReceivedDelegate(_trapSender_OnDebug);
				String sErrorName;
				// Returns the sender's Init result; if an exception occurs it is logged and the
				// result stays false.
				retVal = _trapSender.Init(_Property_AgentIp, _Property_AgentPort, _Property_ManagerIp, _Property_ManagerPort, _Property_EnterpriseOId
					, pInfo, _Property_VersionandSecurity, out sErrorName, _Property_Community);
			}
			catch (Exception x)
			{
				SimpleTrace.Error("Component Init exception: " + Name + " -> " + x.Message);
			}

			SimpleTrace.Info(string.Format("Component Init done: {0} -> {1}ms", Name, Environment.TickCount - tickCount0));

			return retVal;
		}

		private void _trapSender_OnDebug(DebugEventArgs Args)
		{
			PrintMessageToDebugSp(Args.Message, Args.VerboseOnly);
		}
		private void PrintMessageToDebugSp(string message, bool verboseOnly)
		{
			// Messages are dropped while the Debug shared property has not been registered.
			if (_SPOutDebug != null)
			{
				_SPOutDebug.SendValue(message);
			}
		}

		private String GetProjectInfo(out String version, out String solution, out String project)
		{
			var solutionInfo = ComponentModelFacade.Singleton.SolutionInfo;

			version = solutionInfo.CurrentVersion;
			solution = solutionInfo.Name;
			List<Sydefen.Definitions.Info.ProjectInfo> lstProjects = solutionInfo.Projects;

			var currentProject = ComponentModelFacade.Singleton.GetActiveProject();
			string projectName = "";
			// Finds the active project's name by matching its ID against the solution's projects;
			// with no match the name stays empty.
			foreach (var pi in lstProjects)
			{
				if (pi.ID == currentProject)
				{
					projectName = pi.Name;
					break;
				}
			}
			project = projectName;
			// Joins a fixed product text with the version, solution name and project name, e.g.
			// version 3.1, solution A and project B give "... v3.1 - Solution=A; Project=B".
			string sRootName = "Sample Automation GmbH - Eisbär SCADA v" + version + " - Solution=" + solutionInfo.Name + "; Project=" + projectName;

			return sRootName;
		}

		public override bool IsConnection()
		{
			// Reports this component to the platform as a connection component.
			return true;
		}
		#endregion

		/// <summary>
		/// Starts true and is overwritten in SendValuesAfterAllComponentsAreTurnedOn from the
		/// DriverOnOff setting; until then the driver check does not filter channel values.
		/// </summary>
		bool _DriverOn = true;		// Driver online
	}
}
