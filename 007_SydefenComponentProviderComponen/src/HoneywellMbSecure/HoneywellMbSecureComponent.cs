/*
 * Holds the settings and the shared data points of a driver component for a security system.
 * InitStaticProperties registers the persisted settings with their defaults, creates the shared
 * properties through which other components switch the driver, trigger state requests and read its
 * status, and then calls FillChannelMap. Once all components are on,
 * SendValuesAfterAllComponentsAreTurnedOn starts InitHoneywellMbSecure on a background task if
 * DriverActivated is set, and publishes the on/off and cyclic-request flags. The typed _Property_
 * accessors read and write those settings by string key, and they depend on InitStaticProperties
 * having registered the keys first. The password is kept encrypted in storage.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Timers;

using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel;
using Sydefen.ComponentUtils;
using Sydefen.Component.Definitions.Logging;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.HoneywellMbSecure;
using Sydefen.Definitions.HoneywellMbSecure.Datapoints;
using Sydefen.Definitions.Logging;
using Sydefen.Component.Definitions.SP_Handler;
using Sydefen.Utils.HoneywellMbSecure;
using MQTTnet;
using Sydefen.Utils;

using Newtonsoft.Json;

namespace Sydefen.ComponentProvider.Components.HoneywellMbSecure
{
    public partial class HoneywellMbSecureComponent : SydefenComponent
    {
		/// <summary>
		/// Starts true and is the only flag that SendValuesAfterAllComponentsAreTurnedOn checks
		/// before starting the driver. It is separate from the persisted DriverOnOff setting, which
		/// defaults to false.
		/// </summary>
		private bool DriverActivated = true;
		private bool CyclicStateRequests = true;
		private Utils.HoneywellMbSecure.HoneywellMbSecureWrapper _mbSecure;
		private Boolean _connected;
		/// <summary>
		/// Nullable, so it has three states, and it stays null until a first result is stored.
		/// </summary>
		private Boolean? _lastResult = null;

		/// <summary>
		/// One topic key can map to several channels, so a single incoming topic may update more
		/// than one channel.
		/// </summary>
		private Dictionary<string, List<HoneywellMbSecureChannel>> _mapTopicTochannel;
		/// <summary>
		/// Each shared property ID resolves to exactly one channel.
		/// </summary>
		private Dictionary<SharedPropertyID, HoneywellMbSecureChannel> _mapSpIdToChannel;
		private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();

		/// <summary>
		/// Volatile because driver initialisation runs on a task thread, so every read sees the
		/// latest write instead of a value cached per thread.
		/// </summary>
		private volatile bool _StatusUpdateInProgress;

		private List<string> _partitionIds = new List<string>();
		private List<string> _accessPointIds = new List<string>();
		private List<string> _detectorGroupIds = new List<string>();
		private List<string> _partitionMemberIds = new List<string>();
		private List<string> _doorIds = new List<string>();
		private List<string> _peripheralIds = new List<string>();
		private List<string> _inputIds = new List<string>();
		private List<string> _outputIds = new List<string>();
		private List<string> _pirIds = new List<string>();
		private List<string> _smokeDetectorIds = new List<string>();
		/// <summary>
		/// Looks up the channel object by its ID string; a second Add with the same ID would throw.
		/// </summary>
		private Dictionary<string, HoneywellMbSecureChannel> _idsToNames = new Dictionary<string, HoneywellMbSecureChannel>();

		#region debugging stuff

		private SharedProperty _spOutDebug;
		private SharedProperty _spInVerbose;
		private SharedProperty _spInDebugEvents;
        private SharedProperty _spInOutDriverOnOff;
		private SharedProperty _spInOutCyclicStateRequests;
		private SharedProperty _spOutDriverState;
		private SharedProperty _spInRequestAllStates;
		private SharedProperty _spOutRequestAllStatesRunning;
		private SharedProperty _spOutRequestAllStatesDuration;

		private SharedProperty _spOutSystemDescription;
		private SharedProperty _spOutSystemSerial;
		private SharedProperty _spOutSystemVersionBootloader;
		private SharedProperty _spOutSystemVersionExecutable;

		private System.Timers.Timer _explicitStateRequestTimer;
		private int _lastStateRequestTimestamp = 0;

		#endregion


		#region Driver Handling

		/// <summary>
		/// Stoppt die Kommunikation
		/// </summary>
		private bool StopRequested;

		private bool Verbose;
		private bool EventDebug;

		/// <summary>
		/// call this while the component is still off
		/// </summary>
		public override void InitStaticProperties()
        {
            // The base registrations come first so that the component's own properties are added
            // on top of them.
            base.InitStaticProperties();

			#region Create Properties

			// Each call gives a key, a type, 0 and a default. The channel list defaults to an
			// empty instance rather than null, so the Channels getter returns a usable list on a
			// fresh component.
			AddProperty("Channels", typeof(Definitions.HoneywellMbSecure.HoneywellMbSecureChannelList), 0, new HoneywellMbSecureChannelList());
			AddProperty("Ip", typeof(string), 0, "");
			AddProperty("Port", typeof(int), 0, 443);
			AddProperty("ConnectionCheckAndKeepAliveIntervall", typeof(int), 0, 30);
			AddProperty("User", typeof(string), 0, "");
			// The empty default is stored as it is and does not go through the encrypting setter.
			// The password getter copes with this, because it returns String.Empty whenever
			// decryption throws.
			AddProperty("Password", typeof(string), 0, "");
            AddProperty("DriverOnOff", typeof(bool), 0, false);
			AddProperty("CyclicStateRequests", typeof(bool), 0, true);
			AddProperty("StateRequestInterval", typeof(int), 0, 60);

			#endregion

			#region Create Shared Properties
            
            // Both in/out flags accept either a plain bool or a DataPointBooleanValue as input,
            // and route each write to their handler.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue),
            								new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
			_spInOutCyclicStateRequests = SharedProperties.AddSharedProperty(GetID, "Sp_CyclicStateRequests", typeof(DataPointBooleanValue),
											new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_CyclicStateRequest, null, true, false);
			// Output-only points have no handler (null), so the component only sends on them.
			_spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
			_spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
			_spInDebugEvents = SharedProperties.AddSharedProperty(GetID, "DebugEvents", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugEvents, null, true, false);
			_spOutDriverState = SharedProperties.AddSharedProperty(GetID, "DriverState", typeof(bool), null, true);
			// Accepts any object type, so any value written here works only as a trigger for
			// SPHandler_RequestAllStates.
			_spInRequestAllStates = SharedProperties.AddSharedProperty(GetID, "RequestAllStates", new Type[] { typeof(object) }, SPHandler_RequestAllStates, null, true, false);
			_spOutRequestAllStatesRunning = SharedProperties.AddSharedProperty(GetID, "RequestAllStatesRunning", typeof(bool), null, true);
			_spOutRequestAllStatesDuration = SharedProperties.AddSharedProperty(GetID, "RequestAllStatesLastDuration", typeof(uint), null, true);
			_spOutSystemDescription = SharedProperties.AddSharedProperty(GetID, "System_Description", typeof(string), null, true);
			_spOutSystemSerial = SharedProperties.AddSharedProperty(GetID, "System_Serial", typeof(string), null, true);
			_spOutSystemVersionBootloader = SharedProperties.AddSharedProperty(GetID, "System_VersionBootloader", typeof(string), null, true);
			_spOutSystemVersionExecutable = SharedProperties.AddSharedProperty(GetID, "System_VersionExecutable", typeof(string), null, true);

			#endregion

			// Called last, once every property and shared property above exists.
			FillChannelMap();
		}

        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

			if (this.DriverActivated)
			{
				// StartNew runs initialisation on a thread-pool thread, so this callback returns
				// without waiting for the driver to connect.
				System.Threading.Tasks.Task.Factory.StartNew(() => {

					InitHoneywellMbSecure();

				});
            }

            // Sent straight away, whether or not the initialisation task has finished. It reports
            // the DriverActivated field, not the persisted DriverOnOff setting.
            this._spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
			// Unlike the line above, this publishes the persisted setting through its accessor,
			// not the CyclicStateRequests field.
			this._spInOutCyclicStateRequests.SendValue(new DataPointBooleanValue(this._Property_CyclicStateRequests));
        }

		#endregion

		#region SydefenComponent handler functions


		public Definitions.HoneywellMbSecure.HoneywellMbSecureChannelList _Property_Channels
		{

			get
			{
				// Casts the stored object directly, so a stored value of another type throws
				// InvalidCastException.
				return (HoneywellMbSecureChannelList)GetValue("Channels");
			}
			set
			{
				SetValue("Channels", value);
			}
		}

		public string _Property_Ip
		{

			get
			{
				return (string)GetValue("Ip");
			}
			set
			{
				SetValue("Ip", value);
			}
		}

		/// <summary>
		/// Getter and setter of the Port property
		/// </summary>
		public int _Property_Port
		{

			get
			{
				// Unboxes to int, which needs the stored value to be a boxed int, as registered
				// with default 443.
				return (int)GetValue("Port");
			}
			set
			{
				SetValue("Port", value);
			}
		}

        /// <summary>
        /// Property Getter and Setter Username
        /// </summary>
        public string _Property_User
        {
            get
            {
                return (string)GetValue("User");
            }
            set
            {
                SetValue("User", value);
            }
        }
		
		/// <summary>
		/// Property Getter and Setter Password
		/// </summary>
		public string _Property_Password { 
			get
			{
				try
				{
					// Decrypts the stored ciphertext with a fixed key. Any exception, whether from
					// a null, malformed or foreign value, is swallowed and String.Empty is
					// returned, so callers never see a decryption failure.
					return Sydefen.Definitions.Crypto.DecryptStringAES((string)GetValue("Password"), "<PASSWORD_ENCRYPTION_KEY>");
				}
				catch
				{
					return String.Empty;
				}
			}
			set 
			{
                // Encrypts with the same key the getter uses, so a value set here comes back as
                // the original plaintext.
                SetValue("Password", Sydefen.Definitions.Crypto.EncryptStringAES(value, "<PASSWORD_ENCRYPTION_KEY>"));
			} 
		}

        /// <summary>
        /// Getter and setter for the driver on or off property
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get
            {
				// Reads the persisted setting only. Changing it does not by itself change
				// DriverActivated.
				return (bool)GetValue("DriverOnOff");
            }
            set
            {
				SetValue("DriverOnOff", value);
            }
        }

		/// <summary>
		/// Getter and setter of the StateRequestInterval property
		/// </summary>
		public int _Property_StateRequestInterval
		{

			get
			{
				// Returns the configured value with no range check, so zero or negative values
				// reach whatever uses it as they are.
				return (int)GetValue("StateRequestInterval");
			}
			set
			{
				SetValue("StateRequestInterval", value);
			}
		}

		/// <summary>
		/// Intervall zum prüfen der Wiedervorhandenheit der Kommunikation
		/// </summary>
		public int _Property_ConnectionCheckAndKeepAliveIntervall
		{

			get
			{
				// Defaults to 30 as registered in InitStaticProperties. No bounds are enforced
				// here.
				return (int)GetValue("ConnectionCheckAndKeepAliveIntervall");
			}
			set
			{
				SetValue("ConnectionCheckAndKeepAliveIntervall", value);
			}
		}

		/// <summary>
		/// Property Getter and Setter CyclicStateRequests
		/// </summary>
		public bool _Property_CyclicStateRequests
		{
			get
			{
				// Its default of true matches the initial value of the CyclicStateRequests field.
				return (bool)GetValue("CyclicStateRequests");
			}
			set
			{
				SetValue("CyclicStateRequests", value);
			}
		}

		#endregion
	}
}
