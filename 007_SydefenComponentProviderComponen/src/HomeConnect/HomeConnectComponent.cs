/*
 * Defines the state and setup of a component that connects to Home Connect appliances.
 * InitStaticProperties registers the configurable values, the input and output shared properties,
 * and the request and event counters, then gives the channel list the connection settings. When
 * all components are on, SendValuesAfterAllComponentsAreTurnedOn starts driver initialization on a
 * background task if the driver is active, then publishes the on/off state. The fields for
 * threads, timers, queues and lookup maps hold state for the other methods of this partial class.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Configuration;
using Sydefen.Definitions.Command;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Devices.Stages;
using Sydefen.Definitions.HomeConnect;
using Sydefen.Definitions.IDs;
using Sydefen.Script;
using Sydefen.Utils.DataStructures;
using Sydefen.ComponentUtils.HomeConnect;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.HomeConnect
{
    public partial class HomeConnectComponent : SydefenComponent
    {
        /// <summary>
        /// Starts true, so initialization is launched by default; its value is what gets published
        /// on the driver on/off shared property.
        /// </summary>
        bool DriverActivated = true;

        private bool? _lastResult = null;
        private bool StopRequested = false;
        private bool Verbose = false;
        /// <summary>
        /// Keyed by topic string, with a list as the value, so one topic can lead to several
        /// channels.
        /// </summary>
        private Dictionary<string, List<HomeConnectChannel>> _mapTopicTochannel;
        private Dictionary<SharedPropertyID, HomeConnectChannel> _mapSpIdToChannel;

        private Thread _EventHanldlerThread;
        /// <summary>
        /// Marked volatile so that a write on one thread is seen by reads on other threads without
        /// a lock.
        /// </summary>
        private volatile bool _EventHanldlerThreadWorking;

        private System.Timers.Timer _updateTimer;
		private HomeConnectWrapper _HomeConnect;
        private int lastDay = DateTime.Now.Day;
        private int lastHour = DateTime.Now.Hour;

        public HomeConnectComponent()
        {

        }

        /// <summary>
        /// Reads and writes the "Channels" entry in the component's value store; the cast requires
        /// the stored value to be a HomeConnectChannelList or null.
        /// </summary>
        public HomeConnectChannelList _Property_Channels
        {
            get
            {
				return ((HomeConnectChannelList)GetValue("Channels"));
            }

            set
            {
                SetValue("Channels", value);
            }
        }
        public ConnectionConfig _Property_Connection
        {
            get
            {
				return ((ConnectionConfig)GetValue("Connection"));
            }

            set
            {
                SetValue("Connection", value);
            }
        }
        /// <summary>
        /// Unboxes the stored value as bool, so a null or non-bool entry makes the getter throw.
        /// </summary>
        public bool _Property_CyclicUpdate
        {
            get
            {
				return ((bool)GetValue("CyclicUpdate"));
            }

            set
            {
                SetValue("CyclicUpdate", value);
            }
        }
        /// <summary>
        /// Unboxes the stored value as int; like the bool properties, it throws on null or on
        /// another boxed type.
        /// </summary>
        public int _Property_UpdateInterval
        {
            get
            {
				return ((int)GetValue("UpdateInterval"));
            }

            set
            {
                SetValue("UpdateInterval", value);
            }
        }
        public bool _Property_DriverOnOff
        {
            get
            {
				return ((bool)GetValue("DriverOnOff"));
            }

            set
            {
                SetValue("DriverOnOff", value);
            }
        }

		public bool _Property_CountAliveEvents
		{
			get
			{
				return ((bool)GetValue("CountAliveEvents"));
			}
			set
			{
				SetValue("CountAliveEvents", value);
			}
		}

		/// <summary>
		/// Order matters: Channels and Connection are registered before UpdateLoginData runs at the
		/// end, because it reads both.
		/// </summary>
		public override void InitStaticProperties()
		{
			base.InitStaticProperties();
			// The defaults are new empty instances, giving UpdateLoginData objects to work with on
			// a fresh component.
			AddProperty("Channels", typeof(HomeConnectChannelList), (ushort)ValueFlags.None, new HomeConnectChannelList());
			AddProperty("DriverOnOff", typeof(bool), (ushort)ValueFlags.None, false);
			AddProperty("CountAliveEvents", typeof(bool), (ushort)ValueFlags.None, false);
			AddProperty("Connection", typeof(ConnectionConfig), (ushort)ValueFlags.None, new ConnectionConfig());

			// create input shared properties
			_spInOutDriverOnOff = base.SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
			// The Debug and DebugRequests outputs carry text, while the state and counter outputs
			// below carry bool and int values.
			_spOutDebug = base.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);
			_spOutDebugRequests = base.SharedProperties.AddSharedProperty(GetID, "DebugRequests", typeof(string), null, true);
			// Accepts either a plain bool or a DataPointBooleanValue, and routes incoming values
			// to SPHandler_DebugVerbose.
			_spInVerbose = base.SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
			_spOutDriverState = base.SharedProperties.AddSharedProperty(GetID, "DriverState", typeof(bool), null, true);
			_spOutEventState = base.SharedProperties.AddSharedProperty(GetID, "EventState", typeof(bool), null, true);
			// Twelve counter outputs in all: for requests and for events, a current and a last
			// value for each of minute, hour and day.
			_spOutRequestsCurrentMinute = base.SharedProperties.AddSharedProperty(GetID, "RequestCurrentMinute", typeof(int), null, true);
			_spOutRequestsLastMinute = base.SharedProperties.AddSharedProperty(GetID, "RequestLastMinute", typeof(int), null, true);
			_spOutRequestsCurrentHour = base.SharedProperties.AddSharedProperty(GetID, "RequestCurrentHour", typeof(int), null, true);
			_spOutRequestsLastHour = base.SharedProperties.AddSharedProperty(GetID, "RequestLastHour", typeof(int), null, true);
			_spOutRequestsCurrentDay = base.SharedProperties.AddSharedProperty(GetID, "RequestCurrentDay", typeof(int), null, true);
			_spOutRequestsLastDay = base.SharedProperties.AddSharedProperty(GetID, "RequestLastDay", typeof(int), null, true);
			_spOutEventsCurrentMinute = base.SharedProperties.AddSharedProperty(GetID, "EventCurrentMinute", typeof(int), null, true);
			_spOutEventsLastMinute = base.SharedProperties.AddSharedProperty(GetID, "EventLastMinute", typeof(int), null, true);
			_spOutEventsCurrentHour = base.SharedProperties.AddSharedProperty(GetID, "EventCurrentHour", typeof(int), null, true);
			_spOutEventsLastHour = base.SharedProperties.AddSharedProperty(GetID, "EventLastHour", typeof(int), null, true);
			_spOutEventsCurrentDay = base.SharedProperties.AddSharedProperty(GetID, "EventCurrentDay", typeof(int), null, true);
			_spOutEventsLastDay = base.SharedProperties.AddSharedProperty(GetID, "EventLastDay", typeof(int), null, true);
			// Runs after registration so that the channel list receives the configured connection
			// settings.
			UpdateLoginData();
        }

		/// <summary>
		/// Overwrites the channel list's ConnectionConfig with the result of Clone on the
		/// Connection property; call it again after Connection changes so the channels pick up the
		/// change.
		/// </summary>
		private void UpdateLoginData()
		{
			_Property_Channels.ConnectionConfig = (ConnectionConfig)_Property_Connection.Clone();
		}

        SharedProperty _spOutDebugRequests;
        SharedProperty _spOutDebug;
        SharedProperty _spInVerbose;
        SharedProperty _spInOutDriverOnOff;
        SharedProperty _spOutDriverState;
        SharedProperty _spOutEventState;

        SharedProperty _spOutRequestsCurrentMinute;
        SharedProperty _spOutRequestsLastMinute;
        SharedProperty _spOutRequestsCurrentHour;
        SharedProperty _spOutRequestsLastHour;
        SharedProperty _spOutRequestsCurrentDay;
        SharedProperty _spOutRequestsLastDay;
        SharedProperty _spOutEventsCurrentMinute;
        SharedProperty _spOutEventsLastMinute;
        SharedProperty _spOutEventsCurrentHour;
        SharedProperty _spOutEventsLastHour;
        SharedProperty _spOutEventsCurrentDay;
        SharedProperty _spOutEventsLastDay;
        System.Timers.Timer _StatisticsTimer;
        /// <summary>
        /// Only the minute counters are set to zero explicitly; the hour and day counters are int
        /// fields and so also start at zero.
        /// </summary>
        private int requestsCurrentMinute = 0;
        private int requestsCurrentHour;
        private int requestsCurrentDay;
        private int eventsCurrentMinute = 0;
        private int eventsCurrentHour;
        private int eventsCurrentDay;
        System.Timers.Timer _delayedRequestTimer;
        List<Action> _delayedActions = new List<Action>();
        /// <summary>
        /// A ConcurrentQueue lets one thread enqueue events while another dequeues them without
        /// extra locking.
        /// </summary>
        ConcurrentQueue<EventObject> _events = new ConcurrentQueue<EventObject>();
        /// <summary>
        /// Dictionary with the default string comparer, so appliance id lookups are case-sensitive.
        /// </summary>
        Dictionary<string, HomeConnectChannel> _channelsByApplianceId = new Dictionary<string, HomeConnectChannel>();

        /// <summary>
        /// The base call runs first. Initialization is started with Task.Factory.StartNew and not
        /// awaited, so this method returns right away while InitHomeConnect runs concurrently.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (DriverActivated)
                Task.Factory.StartNew(() => InitHomeConnect());
            // Sent whether or not initialization was started, and possibly before InitHomeConnect
            // has finished.
            _spInOutDriverOnOff.SendValue(new Sydefen.Definitions.DataPoint.DataPointBooleanValue(this.DriverActivated));
        }       
    }
}
