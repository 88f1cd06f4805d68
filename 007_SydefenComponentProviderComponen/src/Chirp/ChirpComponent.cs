/*
 * Declares the state, persisted properties and shared properties of a component that keeps lists
 * of devices, device profiles and gateways and reports driver and connection status.
 * InitStaticProperties registers five persisted properties and nine shared properties. It then
 * points the device, profile and gateway lists at a single Connection object. Once every component
 * is on, SendValuesAfterAllComponentsAreTurnedOn starts InitChirp on a background task if
 * DriverActivated is set, then publishes that flag on Sp_DriverOnOff.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Timers;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.ComponentUtils.Chirp;
using Sydefen.Utils.TimeTools;
using  Newtonsoft.Json;

namespace Sydefen.ComponentProvider.Components.Chirp
{
	public partial class ChirpComponent : SydefenComponent
	{
		/// <summary>
		/// Defaults to true, so InitChirp is started unless this field is cleared before
		/// SendValuesAfterAllComponentsAreTurnedOn runs. This is separate from the persisted
		/// DriverOnOff property, which defaults to false.
		/// </summary>
		private bool              DriverActivated = true;

		private bool?       _lastResult       = null;
		private bool        StopRequested     = false;
		private ChirpWrapper _chirp;

		private bool Verbose = false;
		private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
		/// <summary>
		/// Profiles are indexed two ways: by an integer key here and by a profile id string in the
		/// next dictionary.
		/// </summary>
		public Dictionary<int, DeviceProfile> _ProfilesById = new Dictionary<int, DeviceProfile>();
		public Dictionary<string, DeviceProfile> _ProfilesByProfileId = new Dictionary<string, DeviceProfile>();
		/// <summary>
		/// Timestamps keyed by string id, one map for gateways and one for devices.
		/// </summary>
		private Dictionary<string, DateTimeOffset> _gatewaysLastSeen = new Dictionary<string, DateTimeOffset>();
		private Dictionary<string, DateTimeOffset> _devicesLastSeen = new Dictionary<string, DateTimeOffset>();
		#region  --- Attribute ---

			private CyclicTimerProvider        _cyclicTimerProvider;
			/// <summary>
			/// Guid.Empty until a timer id is assigned.
			/// </summary>
			private Guid                      _secondTimerGuid = Guid.Empty;
			private SharedProperty _spOutDebug;
			private SharedProperty _spInVerbose;
			private SharedProperty _spInOutDriverOnOff;
			private SharedProperty _spOutConnectionApi;
			private SharedProperty _spOutConnectionEventSystem;
			private SharedProperty _spOutConnectionOverall;
			private SharedProperty _spOutLastMessage;
			private SharedProperty _spOutUptimeSeconds;
			private SharedProperty _spOutUptime;

			private int? lastUptimeSent = null;
			#endregion


			// -- Methoden -----------------------------------------------

			#region  - EXTENDED_STATIC_PROPERTIES -

		public ChirpDeviceList _Property_Devices
		{
			// Each wrapper reads and writes the property registered under the same key in
			// InitStaticProperties. If a key or type drifts from that registration, the cast
			// fails.
			get { return (ChirpDeviceList) this.GetValue("Channels"); }
			set { SetValue("Channels", value); }
		}

		public DeviceProfileList _Property_DeviceProfiles
		{
			get { return (DeviceProfileList) this.GetValue("Profiles"); }
			set { SetValue("Profiles", value); }
		}

		public ChirpGatewayList _Property_Gateways
		{
			get { return (ChirpGatewayList) this.GetValue("Gateways"); }
			set { SetValue("Gateways", value); }
		}

		public Connection _Property_Connection
		{
			get { return (Connection) this.GetValue("Connection"); }
			set { SetValue("Connection", value); }
		}

		public bool _Property_DriverOnOff
		{
			get { return (bool) this.GetValue("DriverOnOff"); }
			set { SetValue("DriverOnOff", value); }
		}

		public override void InitStaticProperties()
		{
			// Called first so the base class's properties exist before this class adds its own.
			base.InitStaticProperties();

			// Each property gets a fresh default instance, so the lists start empty.
			this.AddProperty("Channels", typeof (ChirpDeviceList), (ushort) 0, new ChirpDeviceList());
			this.AddProperty("Profiles", typeof(DeviceProfileList), (ushort)0, new DeviceProfileList());
			this.AddProperty("Gateways", typeof (ChirpGatewayList), (ushort) 0, new ChirpGatewayList());
			this.AddProperty("Connection", typeof (Connection), (ushort) 0, new Connection());
			this.AddProperty("DriverOnOff", typeof (bool), (ushort) 0, false);

			// Sp_DriverOnOff and DebugVerbose accept either bool or DataPointBooleanValue and
			// route incoming values to their SPHandler methods. The output properties that follow
			// register no handler.
			_spInOutDriverOnOff = this.SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof (DataPointBooleanValue), new[] { typeof (bool), typeof (DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
			_spOutDebug = this.SharedProperties.AddSharedProperty(GetID, "Debug", typeof (string), null, true);
			_spInVerbose = this.SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new[] { typeof (bool), typeof (DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
			_spOutConnectionApi = this.SharedProperties.AddSharedProperty(GetID, "ConnectionApi", typeof (bool), null, true);
			_spOutConnectionEventSystem = this.SharedProperties.AddSharedProperty(GetID, "ConnectionEventSystem", typeof (bool), null, true);
			_spOutConnectionOverall = this.SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof (bool), null, true);
			_spOutLastMessage = this.SharedProperties.AddSharedProperty(GetID, "LastMessage", typeof (string), null, true);
			_spOutUptimeSeconds = this.SharedProperties.AddSharedProperty(GetID, "UptimeSeconds", typeof (long), null, true);
			_spOutUptime = this.SharedProperties.AddSharedProperty(GetID, "Uptime", typeof (string), null, true);

			// Must run after the AddProperty calls, because the getters read the registered
			// values. All three lists receive the same Connection instance, and the device list
			// also receives the profile list.
			_Property_Devices.Connection = this._Property_Connection;
			_Property_Devices.Profiles = this._Property_DeviceProfiles;
			_Property_DeviceProfiles.Connection = this._Property_Connection;
			_Property_Gateways.Connection = this._Property_Connection;


		}

			#endregion


			public override void SendValuesAfterAllComponentsAreTurnedOn()
			{
				base.SendValuesAfterAllComponentsAreTurnedOn();
				// InitChirp runs on a thread-pool task, so this method returns without waiting for
				// it. An exception inside the task is not observed here.
				if (DriverActivated)
				{
					Task.Factory.StartNew(() =>
					{
						InitChirp();
					});
				}
				// Sent whether or not InitChirp was started, so listeners always receive the
				// current activation state.
				_spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
			}
			#region  - TIMER -

		private Int32 _uptimeSeconds;
		private Int32 _uptimeStart;




		private DayOfWeek? lastDayOfWeek = null;

		/// <summary>
		/// A System.Timers.Timer is created disabled, with a 500 ms interval.
		/// </summary>
		private Timer delayTimerJsonGeneration = new Timer(500);
		private List<DeviceProfileData> _channelsToGenerateJsonFor = new List<DeviceProfileData>();

		#endregion

			#region  - INOUT-SHAREDPROPERTIES -


		/// <summary>
		/// Null until a driver state is assigned.
		/// </summary>
		private bool? _DriverState = null;

		/// <summary>
		/// -1 lies outside every valid hour, month and year, so the first real value always differs
		/// from it.
		/// </summary>
		private int lastHour = -1;
		private int lastMonth = -1;
		private int lastYear = -1;

		#endregion

		private Dictionary<string, List<string>> _ProfileFields = new Dictionary<string, List<string>>();
		/// <summary>
		/// Two-level map: the outer key is an app id string, and the inner dictionary maps a string
		/// key to a ChirpDevice.
		/// </summary>
		private Dictionary<string, Dictionary<string,ChirpDevice>> devicesByAppId = new Dictionary<string, Dictionary<string, ChirpDevice>>();
		private Dictionary<string, ChirpGateway> _gatewaysById = new Dictionary<string, ChirpGateway>();
	}
}
