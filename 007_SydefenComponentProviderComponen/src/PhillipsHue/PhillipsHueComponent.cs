/*
 * Runs one gateway-driver component inside the Sydefen component framework, with persisted
 * settings and shared properties that carry data in and out. Each setting is stored under a string
 * key through SetValue/GetValue. InitStaticProperties registers those keys with defaults and
 * registers the shared properties: outputs have no handler, while inputs and in/out points are
 * wired to handler methods. TriggerValue sends each changed setting to a matching Trigger method.
 * At start-up, AfterLoad links channels and rebuilds the server data and maps;
 * SendValuesAfterAllComponentsAreTurnedOn then either connects on a background task or reports the
 * connection as down.
 */
using System;
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Data;
using System.IO.Ports;
using System.Threading;
using System.Timers;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.HelperClasses;
using Sydefen.Definitions.Control;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Error;
using Sydefen.PhillipsHue.Definitions;
using Sydefen.Utils.PhillipsHue;
using Newtonsoft.Json.Linq;

namespace Sydefen.ComponentProvider.Components.PhillipsHue
{
	// https://developers.meethue.com/documentation/core-concepts
	// https://developers.meethue.com/devconsole/
	// https://developers.zigbee.org/
	// https://www.meethue.com/en-us/support/product-support-compatible-third-party-products

	public partial class PhillipsHueComponent : Sydefen.Component.Definitions.SydefenComponent
	{
		PhillipsHueWrapper _Hue;

		System.Timers.Timer _CyclicCheckAndReconnectTimer;
		System.Timers.Timer _DimmTimer;
		System.Timers.Timer _ConfigCheckTimer;
		/// <summary>
		/// These flags are volatile because System.Timers.Timer callbacks and Task.Factory work run
		/// on thread-pool threads. Volatile reads see the latest write without a lock, but a check
		/// followed by a set is still not atomic.
		/// </summary>
		volatile bool _ConnectionCheckTimerRunning = false;
		volatile bool _StopRequestedConnectionTimer = false;
		volatile bool _Connected = false;

		/// <summary>
		/// Prefix convention, checked against InitStaticProperties: SPIn and SPInOut fields are
		/// registered with a handler delegate and accepted input types, and SPOut fields are
		/// registered with a null handler and only send values.
		/// </summary>
		SharedProperty _SPInUpdateConfiguration;
		SharedProperty _SPOutConnectionState;
		SharedProperty _SPOutSendResponses;
		SharedProperty _SPOutStatusUpdates;
		SharedProperty _SPOutStatusUpdatesFormated;
		SharedProperty _SPInOutDriverOnOff;
		SharedProperty _SPInDebugVerbose;

		SharedProperty _SPOutBridgeName;
		SharedProperty _SPOutBridgeZigBeeChannel;
		SharedProperty _SPOutBridgeID;
		SharedProperty _SPOutBridgeMAC;
		SharedProperty _SPOutBridgeIpAddress;
		SharedProperty _SPOutBridgeGateway;
		SharedProperty _SPOutBridgeModelId;
		SharedProperty _SPOutBridgeSwVersion;
		SharedProperty _SPOutBridgeApiVersion;

		SharedProperty _SPOutPortalStateSignedOn;
		SharedProperty _SPOutPortalStateIncomming;
		SharedProperty _SPOutPortalStateOutgoing;
		SharedProperty _SPOutPortalStateCommunication;
		SharedProperty _SPInOutPortalServices;
		SharedProperty _SPOutPortalConnection;

		SharedProperty _SPInPerformUpdate;
		SharedProperty _SPOutUpdateState;
		SharedProperty _SPInOutUpdateCheckFor;
		SharedProperty _SPOutUpdateRequiredBridge;
		SharedProperty _SPOutUpdateRequiredLights;
		SharedProperty _SPOutUpdateRequiredLightsList;
		SharedProperty _SPOutUpdateRequiredSensors;
		SharedProperty _SPOutUpdateRequiredSensorsList;
		SharedProperty _SPOutUpdateUrl;
		SharedProperty _SPOutUpdateText;
		SharedProperty _SPOutUpdateNotify;

		#region Properties
		/// <summary>
		/// Every setting below uses one key string in four places: the XmlInnerValue attribute,
		/// SetValue, GetValue and the AddProperty call in InitStaticProperties. Renaming the key in
		/// only one of them makes the unboxing cast in the getter fail or lose the stored value.
		/// </summary>
		[SydefenProperty ( DisplayName = "Reflect datapoint feedback", Category = SydefenPropertyCategory_Behavior, Description = "Switch off to always read back the value [false]; Switch on to accept the feedback information from the datapoint [true]", DefaultValue = false, RadioGroups ="GroupOnOffReflecting")]
		[XmlInnerValue ( "ReflectFeedbackOnBidirectionalDatapoints", typeof ( bool ) )] // If value is updated, please update Textbox value where datapoint is used as well.
		public bool _Property_ReflectOnBidirectionalDatapoints
		{
			set { SetValue ( "ReflectFeedbackOnBidirectionalDatapoints", value ); }
			get
			{
				// The unboxing cast needs the key to hold a bool; this holds because AddProperty
				// registers the key with a default of false.
				return (bool)GetValue ( "ReflectFeedbackOnBidirectionalDatapoints" );
			}
		}

		/// <summary>
		/// The attribute gives no DefaultValue, but AddProperty registers false. AfterLoad copies
		/// this value into _DriverOn, which decides whether the start-up connection is attempted.
		/// </summary>
		[SydefenProperty ( DisplayName = "Connetion established", Category = SydefenPropertyCategory_Status, Description = "Is there a connection established between the GroupID and the PhillipsHue gateway" )]
		[XmlInnerValue ( "PropertyDriverOnOff", typeof ( bool ) )]
		public bool _Property_DriverOnOff
		{
			set { SetValue ( "PropertyDriverOnOff", value ); }
			get
			{
				return (bool)GetValue ( "PropertyDriverOnOff" );
			}
		}


		/// <summary>
		/// The description gives the unit as 100 ms, so a value of 5 means 500 ms and the default
		/// of 0 means no transition.
		/// </summary>
		[SydefenProperty ( DisplayName = "Transition Time", Category = SydefenPropertyCategory_Configuration, Description = "Transition Time in 100ms", DefaultValue = 0, Format = SydefenPropertyFormat.Number )]
		[XmlInnerValue ( "TransitionTime", typeof ( int ) )]
		public int _Property_TransitionTime
		{
			set { SetValue ( "TransitionTime", value ); }
			get
			{
				return (int)GetValue ( "TransitionTime" );
			}
		}


		/// <summary>
		/// The default of 10 matches the AddProperty registration; the code shown does not state
		/// the unit.
		/// </summary>
		[SydefenProperty ( DisplayName = "Update Interval", Category = SydefenPropertyCategory_Configuration, Description = "Polling Interval for Lamps", DefaultValue = 10, Format = SydefenPropertyFormat.Number )]
		[XmlInnerValue ( "UpdateInterval", typeof ( int ) )]
		public int _Property_UpdateInterval
		{
			set { SetValue ( "UpdateInterval", value ); }
			get
			{
				return (int)GetValue ( "UpdateInterval" );
			}
		}


		/// <summary>
		/// Together with Server and User, this value is packed into the ServerData of all four
		/// lists in InitStaticProperties and AfterLoad.
		/// </summary>
		[SydefenProperty ( DisplayName = "Timeout", Category = SydefenPropertyCategory_Configuration, Description = "Timeout to stop waiting for phillips hue gateway reply", DefaultValue = 3000, Format = SydefenPropertyFormat.Number )]
		[XmlInnerValue ( "Timeout", typeof ( int ) )]
		public int _Property_Timeout
		{
			set { SetValue ( "Timeout", value ); }
			get
			{
				return (int)GetValue ( "Timeout" );
			}
		}

		/// <summary>
		/// An empty string is the registered default. It is passed unchanged into each
		/// PhillipsHueServerData.
		/// </summary>
		[SydefenProperty ( DisplayName = "Server Ip", Category = SydefenPropertyCategory_Configuration, Description = "IP Address / Servername where specific PhillipsHUE Gateway or Service runs", DefaultValue = "" )]
		[XmlInnerValue ( "Server", typeof ( string ) )]
		public string _Property_Server
		{
			set { SetValue ( "Server", value ); }
			get
			{
				return (string)GetValue ( "Server" );
			}
		}

		/// <summary>
		/// The token shares the same ServerData path as Server and Timeout, so changing it reaches
		/// the lists only after ServerData is rebuilt.
		/// </summary>
		[SydefenProperty ( DisplayName = "User Token", Category = SydefenPropertyCategory_Configuration, Description = "", DefaultValue = "" )]
		[XmlInnerValue ( "User", typeof ( string ) )]
		public string _Property_User
		{
			set { SetValue ( "User", value ); }
			get
			{
				return (string)GetValue ( "User" );
			}
		}

		/// <summary>
		/// The format flags mark the list as read-only data that is created manually. AddProperty
		/// seeds it with an empty list, so the getter never returns a value of the wrong type.
		/// </summary>
		[SydefenProperty ( DisplayName = "Channels", Category = SydefenPropertyCategory_Configuration, Description = "", Format = SydefenPropertyFormat.DataIsReadOnly | SydefenPropertyFormat.CreateManually )]
		[XmlInnerValue ( "Channels", typeof ( Sydefen.Definitions.PhillipsHue.PhillipsHueChannelList ) )]
		public Sydefen.Definitions.PhillipsHue.PhillipsHueChannelList _Property_Channels
		{
			set { SetValue ( "Channels", value ); }
			get
			{
				return (Sydefen.Definitions.PhillipsHue.PhillipsHueChannelList)GetValue ( "Channels" );
			}
		}

		[SydefenProperty ( DisplayName = "Sensors", Category = SydefenPropertyCategory_Configuration, Description = "", Format = SydefenPropertyFormat.DataIsReadOnly | SydefenPropertyFormat.CreateManually )]
		[XmlInnerValue ( "Sensors", typeof ( Sydefen.Definitions.PhillipsHue.PhillipsHueSensorList ) )]
		public Sydefen.Definitions.PhillipsHue.PhillipsHueSensorList _Property_Sensors
		{
			set { SetValue ( "Sensors", value ); }
			get
			{
				return (Sydefen.Definitions.PhillipsHue.PhillipsHueSensorList)GetValue ( "Sensors" );
			}
		}

		/// <summary>
		/// The storage key is "Szenes", not "Scenes". It must match the AddProperty call and the
		/// "Szenes" case in TriggerValue.
		/// </summary>
		[SydefenProperty ( DisplayName = "Renaissance", Category = SydefenPropertyCategory_Configuration, Description = "", Format = SydefenPropertyFormat.DataIsReadOnly | SydefenPropertyFormat.CreateManually )]
		[XmlInnerValue ( "Szenes", typeof ( Sydefen.Definitions.PhillipsHue.PhillipsHueSceneList ) )]
		public Sydefen.Definitions.PhillipsHue.PhillipsHueSceneList _Property_Scenes
		{
			set { SetValue ( "Szenes", value ); }
			get
			{
				return (Sydefen.Definitions.PhillipsHue.PhillipsHueSceneList)GetValue ( "Szenes" );
			}
		}

		[SydefenProperty ( DisplayName = "Groups", Category = SydefenPropertyCategory_Configuration, Description = "", Format = SydefenPropertyFormat.DataIsReadOnly | SydefenPropertyFormat.CreateManually )]
		[XmlInnerValue ( "Groups", typeof ( Sydefen.Definitions.PhillipsHue.PhillipsHueGroupList ) )]
		public Sydefen.Definitions.PhillipsHue.PhillipsHueGroupList _Property_Groups
		{
			set { SetValue ( "Groups", value ); }
			get
			{
				return (Sydefen.Definitions.PhillipsHue.PhillipsHueGroupList)GetValue ( "Groups" );
			}
		}

		/// <summary>
		/// This setting shares the radio group "GroupBrightnessBehavior" with
		/// IgnoreBrightnessIfOff, so the two are shown together. Its default of false matches
		/// AddProperty.
		/// </summary>
		[SydefenProperty ( DisplayName = "Set individual lamp on group 0 on", Category = SydefenPropertyCategory_Behavior, Description = "As there are some different opinions/behaviors regarding scene handling inside the hue bridge the behavior can be changed between 'original phillips hue behavior' and 'sydefen behavior'; if original behavior is used, it is possible to control the whole home at once with all lamps, but if you use the original App and change the home name (rename action), the settings configured here are also changed at the next driver update.", DefaultValue = false, RadioCheckedText = "ON", RadioUncheckedText = "OFF", RadioGroups ="GroupBrightnessBehavior" )]
		[XmlInnerValue ( "PropertySetIndividualLampOnGroupOnCommand", typeof ( bool ) )]
		public bool _Property_SetIndividualLampOnGroupOn
		{
			set { SetValue ( "PropertySetIndividualLampOnGroupOnCommand", value ); }
			get
			{
				return (bool)GetValue ( "PropertySetIndividualLampOnGroupOnCommand" );
			}
		}

		/// <summary>
		/// This is the only boolean setting whose default is true, both in the attribute and in
		/// AddProperty. Keep the two in sync when changing it.
		/// </summary>
		[SydefenProperty ( DisplayName = "Ignore all 0% commands", Category = SydefenPropertyCategory_Behavior, Description = "OFF will send command also to lamps that are off (warning! would turn on all lamps if global off action is called. LEAVE SET ON IF YOU ARE NOT SURE!)", DefaultValue = true, RadioCheckedText = "ON", RadioUncheckedText = "OFF", RadioGroups ="GroupBrightnessBehavior" )]
		[XmlInnerValue ( "IgnoreBrightnessIfOff", typeof ( bool ) )]
		public bool _Property_IgnoreBrightnessIfOff
		{
			set { SetValue ( "IgnoreBrightnessIfOff", value ); }
			get
			{
				return (bool)GetValue ( "IgnoreBrightnessIfOff" );
			}
		}

		#endregion

		#region Static Component property definitions
		/// <summary>
		/// Registers every settings key with its type and default, and creates all shared
		/// properties with the component's GetID as owner. The defaults here mirror the
		/// DefaultValue in each attribute; for example, Timeout is 3000 and UpdateInterval is 10 in
		/// both places.
		/// </summary>
		public override void InitStaticProperties ()
		{
			base.InitStaticProperties ();

			// The four list settings are registered with flag 0x0008, and the scalar settings
			// further down are registered with 0x0000.
			AddProperty ( "Channels", typeof ( Sydefen.Definitions.PhillipsHue.PhillipsHueChannelList ), 0x0008, new Sydefen.Definitions.PhillipsHue.PhillipsHueChannelList () );
			AddProperty ( "Sensors", typeof ( Sydefen.Definitions.PhillipsHue.PhillipsHueSensorList ), 0x0008, new Sydefen.Definitions.PhillipsHue.PhillipsHueSensorList () );
			AddProperty ( "Groups", typeof ( Sydefen.Definitions.PhillipsHue.PhillipsHueGroupList ), 0x0008, new Sydefen.Definitions.PhillipsHue.PhillipsHueGroupList () );
			AddProperty ( "Szenes", typeof ( Sydefen.Definitions.PhillipsHue.PhillipsHueSceneList ), 0x0008, new Sydefen.Definitions.PhillipsHue.PhillipsHueSceneList () );

			AddProperty ( "Server", typeof ( String ), 0x0000, "" );
			AddProperty ( "ReflectFeedbackOnBidirectionalDatapoints", typeof ( bool ), 0x0000, false );
			AddProperty ( "PropertySetIndividualLampOnGroupOnCommand", typeof ( bool ), 0x0000, false );
			AddProperty ( "User", typeof ( String ), 0x0000, "" );
			AddProperty ( "Timeout", typeof ( Int32 ), 0x0000, 3000 );
			AddProperty ( "UpdateInterval", typeof ( Int32 ), 0x0000, 10 );
			AddProperty ( "TransitionTime", typeof ( Int32 ), 0x0000, 0 );
			AddProperty ( "PropertyDriverOnOff", typeof ( bool ), 0x0000, false );
			AddProperty ( "IgnoreBrightnessIfOff", typeof ( bool ), 0x0000, true );

			// Output points: each gets a value type, no accepted input types and no handler, so
			// the component only calls SendValue on them.
			_SPOutConnectionState = SharedProperties.AddSharedProperty ( GetID, "ConnectionState", typeof ( bool ), null, true );
			_SPOutSendResponses = SharedProperties.AddSharedProperty ( GetID, "SendResults", typeof ( string ), null, true );
			_SPOutStatusUpdates = SharedProperties.AddSharedProperty ( GetID, "StatusEvents", typeof ( string ), null, true );
			_SPOutStatusUpdatesFormated = SharedProperties.AddSharedProperty ( GetID, "StatusEventsFormated", typeof ( string ), null, true );
			// DriverOnOff accepts either a plain bool or a DataPointBooleanValue and routes input
			// to SPHandler_DriverOnOff. Its current state is published again in
			// SendValuesAfterAllComponentsAreTurnedOn.
			_SPInOutDriverOnOff = SharedProperties.AddSharedProperty ( GetID, "DriverOnOff", typeof ( DataPointBooleanValue ), new Type[] { typeof ( bool ), typeof ( DataPointBooleanValue ) }, SPHandler_DriverOnOff, null, true, false );
			// These three input-only points list accepted types and a handler but no output value
			// type.
			_SPInDebugVerbose = SharedProperties.AddSharedProperty ( GetID, "DebugVerbose", new Type[] { typeof ( bool ) }, SPHandler_DebugVerbose, null, true, false );
			_SPInUpdateConfiguration = SharedProperties.AddSharedProperty ( GetID, "UpdateConfiguration", new Type[] { typeof ( object ) }, SPHandler_UpdateConfiguration, null, true, false );
			_SPInPerformUpdate = SharedProperties.AddSharedProperty ( GetID, "PerformUpdate", new Type[] { typeof ( object ) }, SPHandler_StartUpdate, null, true, false );

			_SPOutBridgeName = SharedProperties.AddSharedProperty ( GetID, "BridgeName", typeof ( string ), null, true );
			_SPOutBridgeZigBeeChannel = SharedProperties.AddSharedProperty ( GetID, "BridgeZigBeeChannel", typeof ( string ), null, true );
			_SPOutBridgeID = SharedProperties.AddSharedProperty ( GetID, "BridgeID", typeof ( string ), null, true );
			_SPOutBridgeMAC = SharedProperties.AddSharedProperty ( GetID, "BridgeMAC", typeof ( string ), null, true );
			_SPOutBridgeIpAddress = SharedProperties.AddSharedProperty ( GetID, "BridgeIpAddress", typeof ( string ), null, true );
			_SPOutBridgeGateway = SharedProperties.AddSharedProperty ( GetID, "BridgeGateway", typeof ( string ), null, true );
			_SPOutBridgeModelId = SharedProperties.AddSharedProperty ( GetID, "BridgeModelId", typeof ( string ), null, true );
			_SPOutBridgeSwVersion = SharedProperties.AddSharedProperty ( GetID, "BridgeSwVersion", typeof ( string ), null, true );
			_SPOutBridgeApiVersion = SharedProperties.AddSharedProperty ( GetID, "BridgeApiVersion", typeof ( string ), null, true );

			_SPOutPortalStateSignedOn = SharedProperties.AddSharedProperty ( GetID, "PortalStateSignedOn", typeof ( bool ), null, true );
			_SPOutPortalStateIncomming = SharedProperties.AddSharedProperty ( GetID, "PortalStateIncomming", typeof ( bool ), null, true );
			_SPOutPortalStateOutgoing = SharedProperties.AddSharedProperty ( GetID, "PortalStateOutgoing", typeof ( bool ), null, true );
			_SPOutPortalStateCommunication = SharedProperties.AddSharedProperty ( GetID, "PortalStateCommunication", typeof ( string ), null, true );
			_SPOutPortalConnection = SharedProperties.AddSharedProperty ( GetID, "PortalConnection", typeof ( string ), null, true );

			_SPOutUpdateState = SharedProperties.AddSharedProperty ( GetID, "UpdateState", typeof ( DataPoint8BitSignedValue ), null, true );
			// PortalServices and UpdateCheckFor follow the same in/out pattern as DriverOnOff:
			// they accept bool or DataPointBooleanValue and call a handler.
			_SPInOutPortalServices = SharedProperties.AddSharedProperty ( GetID, "PortalServices", typeof ( DataPointBooleanValue ), new Type[] { typeof ( bool ), typeof ( DataPointBooleanValue ) }, SPHandler_PortalServices, null, true, false );
			_SPInOutUpdateCheckFor = SharedProperties.AddSharedProperty ( GetID, "UpdateCheckFor", typeof ( DataPointBooleanValue ), new Type[] { typeof ( bool ), typeof ( DataPointBooleanValue ) }, SPHandler_BridgeUpdateCheck, null, true, false );
			_SPOutUpdateRequiredBridge = SharedProperties.AddSharedProperty ( GetID, "UpdateRequiredBridge", typeof ( bool ), null, true );
			_SPOutUpdateRequiredLights = SharedProperties.AddSharedProperty ( GetID, "UpdateRequiredLights", typeof ( bool ), null, true );
			_SPOutUpdateRequiredLightsList = SharedProperties.AddSharedProperty ( GetID, "UpdateRequiredLightsList", typeof ( string ), null, true );
			_SPOutUpdateRequiredSensors = SharedProperties.AddSharedProperty ( GetID, "UpdateRequiredSensors", typeof ( bool ), null, true );
			_SPOutUpdateRequiredSensorsList = SharedProperties.AddSharedProperty ( GetID, "UpdateRequiredSensorsList", typeof ( string ), null, true );
			_SPOutUpdateUrl = SharedProperties.AddSharedProperty ( GetID, "UpdateUrl", typeof ( string ), null, true );
			_SPOutUpdateText = SharedProperties.AddSharedProperty ( GetID, "UpdateText", typeof ( string ), null, true );
			_SPOutUpdateNotify = SharedProperties.AddSharedProperty ( GetID, "UpdateNotify", typeof ( bool ), null, true );

			// ServerData is built from whatever Server, Timeout and User hold at this moment.
			// AfterLoad repeats these four lines, so the lists pick up the values present when it
			// runs.
			_Property_Channels.ServerData = new Sydefen.Definitions.PhillipsHue.PhillipsHueServerData ( _Property_Server, _Property_Timeout, _Property_User );
			_Property_Sensors.ServerData = new Sydefen.Definitions.PhillipsHue.PhillipsHueServerData ( _Property_Server, _Property_Timeout, _Property_User );
			_Property_Scenes.ServerData = new Sydefen.Definitions.PhillipsHue.PhillipsHueServerData ( _Property_Server, _Property_Timeout, _Property_User );
			_Property_Groups.ServerData = new Sydefen.Definitions.PhillipsHue.PhillipsHueServerData ( _Property_Server, _Property_Timeout, _Property_User );
		}

		/// <summary>
		/// handle each property changes here. Verify if properties are in correct range or correct type, etc.
		/// </summary>
		/// <param name="sInternalPropertyName"></param>
		/// <param name="value"></param>
		/// <param name="errorMessage"></param>
		/// <returns></returns>
		public override bool TriggerValue ( string sInternalPropertyName, object value, ref String errorMessage )
		{
			// The base class is asked first. Only if it returns false is the key matched against
			// this component's settings; a key with no case keeps the base result of false.
			bool returnValue = base.TriggerValue ( sInternalPropertyName, value, ref errorMessage );
			if ( returnValue == false )
			{
				// dependent on internal property name, forward to specialized functions for value checking
				switch ( sInternalPropertyName )
				{
					// There is one case for each of the 13 keys registered with AddProperty, so a
					// new setting needs a new case here as well. Each case returns whatever its
					// Trigger method decides, and errorMessage is passed by ref so that method can
					// fill it.
					case "PropertyDriverOnOff":
						returnValue = TriggerDriverOnOff ( value, ref errorMessage );
						break;
					case "Channels":
						returnValue = TriggerChannels ( value, ref errorMessage );
						break;
					case "Sensors":
						returnValue = TriggerSensors ( value, ref errorMessage );
						break;
					case "Szenes":
						returnValue = TriggerScenes ( value, ref errorMessage );
						break;
					case "Groups":
						returnValue = TriggerGroups ( value, ref errorMessage );
						break;
					case "Server":
						returnValue = TriggerServer ( value, ref errorMessage );
						break;
					case "User":
						returnValue = TriggerUser ( value, ref errorMessage );
						break;
					case "Timeout":
						returnValue = TriggerTimeout ( value, ref errorMessage );
						break;
					case "UpdateInterval":
						returnValue = TriggerUpdateInterval ( value, ref errorMessage );
						break;
					case "TransitionTime":
						returnValue = TriggerTransitionTime ( value, ref errorMessage );
						break;
					case "PropertySetIndividualLampOnGroupOnCommand":
						returnValue = TriggerSetIndividualLampOnGroupOn ( value, ref errorMessage );
						break;
					case "ReflectFeedbackOnBidirectionalDatapoints":
						returnValue = TriggerReflectFeedbackOnBidirectionalDatapoints ( value, ref errorMessage );
						break;
					case "IgnoreBrightnessIfOff":
						returnValue = TriggerIgnoreBrightnessIfOff ( value, ref errorMessage );
						break;
				}
			}
			return returnValue;
		}
		#endregion

		/// <summary>
		/// Runs the start-up steps in a fixed order: link channels to shared properties, copy the
		/// driver switch, rebuild the server data, then fill the four maps.
		/// </summary>
		public override void AfterLoad ()
		{
			base.AfterLoad();

			// A channel is linked by looking up a shared property whose internal name equals the
			// channel's Name. If none exists, the lookup returns null and the channel keeps its
			// current SPID.
			foreach ( var channel in _Property_Channels.Values )
			{
				SharedProperty spSharedProperty = SharedProperties.GetSharedPropertyByInternalName ( channel.Name );
				if ( spSharedProperty != null )
				{
					channel.SPID = spSharedProperty.SPID;
				}
			}
			// The persisted switch is copied into _DriverOn, which
			// SendValuesAfterAllComponentsAreTurnedOn reads to decide whether to connect.
			_DriverOn = _Property_DriverOnOff;

			// These lines are the same as those at the end of InitStaticProperties. Running them
			// again here gives the lists the Server, Timeout and User values present after
			// loading.
			_Property_Channels.ServerData = new Sydefen.Definitions.PhillipsHue.PhillipsHueServerData ( _Property_Server, _Property_Timeout, _Property_User );
			_Property_Sensors.ServerData = new Sydefen.Definitions.PhillipsHue.PhillipsHueServerData ( _Property_Server, _Property_Timeout, _Property_User );
			_Property_Scenes.ServerData = new Sydefen.Definitions.PhillipsHue.PhillipsHueServerData ( _Property_Server, _Property_Timeout, _Property_User );
			_Property_Groups.ServerData = new Sydefen.Definitions.PhillipsHue.PhillipsHueServerData ( _Property_Server, _Property_Timeout, _Property_User );

			// The maps are filled last, after channel SPIDs and ServerData are set for all four
			// lists.
			FillChannelMap ();
			FillSensorsChannelMap ();
			FillScenesChannelMap ();
			FillGroupsChannelMap ();
		}


		private bool _ConfigOnceWritten = false;
		private bool updateRunning = false;

		/// <summary>
		/// if this component send some data on startup, then this method will be called
		/// after all components are turned on to avoid "object reference errors" in the code.
		/// </summary>
		public override void SendValuesAfterAllComponentsAreTurnedOn ()
		{
			base.SendValuesAfterAllComponentsAreTurnedOn ();

			// Task.Factory.StartNew queues InitPhillipsHue on the thread pool and returns at once,
			// so this start-up call does not wait for the connection attempt.
			if ( _DriverOn )
			{
				System.Threading.Tasks.Task.Factory.StartNew ( () =>
				{
					InitPhillipsHue ();
				} );
			}
			else{
				// With the driver off, no connection is attempted, and ConnectionState is set to
				// false so consumers see a defined state.
				_SPOutConnectionState.SendValue ( new DataPointBooleanValue ( false ) );
			}
			// The driver switch is published in both branches. When the driver is on, this send
			// can happen before, during or after InitPhillipsHue, because the task is not awaited.
			_SPInOutDriverOnOff.SendValue ( new DataPointBooleanValue ( _DriverOn ) );
		}




		#region some helper methods to keep the code structured
		/// <summary>
		/// These flags are volatile for the same reason as the connection flags: they are shared
		/// between task and timer threads.
		/// </summary>
		private volatile bool _DelayCommandTaskRunning = false;
		private volatile bool _SendTaskRunning = false;
		private bool Verbose;
		#endregion

	}
}
