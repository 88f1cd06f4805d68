/*
 * Sets up a device driver component: it registers configuration properties with their defaults,
 * registers shared properties for driver on/off, debug text, responses, verbose output and
 * connection state, and copies the connection settings into the channel list. Once every component
 * is on, it starts the connection on a background task when DriverActivated is set, then publishes
 * that flag on the driver shared property.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel;
using Sydefen.ComponentUtils.Torrito;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.Torrito;
using Sydefen.Utilities.ErrorHandling;
using System.Timers;
using DevExpress.Utils;
using Sydefen.Definitions.IDs;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;

namespace Sydefen.ComponentProvider.Components.Torrito
{
    public partial class TorritoComponent : SydefenComponent
    {

        private bool? _lastResult = null;
        /// <summary>
        /// Starts as true; SendValuesAfterAllComponentsAreTurnedOn reads it to decide whether to
        /// start InitTorrito, and publishes it on Sp_DriverOnOff.
        /// </summary>
        private bool DriverActivated = true;

        #region SharedProperties

        SharedProperty _spOutResponses;
        SharedProperty _spOutDebug;
        SharedProperty _spInVerbose;
        SharedProperty _spInOutDriverOnOff;
        SharedProperty _spOutConnectionState;
        #endregion

        private Dictionary<string, string> _channelMapNameToId = new Dictionary<string, string>();
        private Dictionary<string, TorritoChannel> _channelsBySpName = new Dictionary<string, TorritoChannel>();

        #region Properties

        /// <summary>
        /// The cast expects the object stored under "Channels" to be a TorritoChannelList, as
        /// InitStaticProperties registers it; any other stored type throws InvalidCastException.
        /// </summary>
        public TorritoChannelList _Property_Channels
        {
            get
            {
                return (TorritoChannelList)(base.GetValue("Channels"));
            }
            set
            {
                base.SetValue("Channels", value);
            }
        }

        public ConnectionConfig _Property_Connection
        {
            get
            {
                return (ConnectionConfig)(base.GetValue("Connection"));
            }
            set
            {
                base.SetValue("Connection", value);
                return;
            }
        }

        /// <summary>
        /// Unboxing with (bool) needs the stored object to be exactly a boxed bool, which the
        /// default true registered in InitStaticProperties is.
        /// </summary>
        public bool _Property_CyclicUpdate
        {
            get
            {
                return (bool)(base.GetValue("CyclicUpdate"));
            }
            set
            {
                base.SetValue("CyclicUpdate", value);
            }
        }

        /// <summary>
        /// Unboxing with (int) needs a boxed int; the registered default is 30.
        /// </summary>
        public int _Property_UpdateInterval
        {
            get
            {
                return (int)(base.GetValue("UpdateInterval"));
            }
            set
            {
                base.SetValue("UpdateInterval", value);
            }
        }
        /// <summary>
        /// Registered with a default of false, unlike the DriverActivated field, which starts as
        /// true.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get
            {
                return (bool)(base.GetValue("DriverOnOff"));
            }
            set
            {
                base.SetValue("DriverOnOff", value);
            }
        }
        #endregion

        #region Variables

        private Dictionary<string, List<TorritoChannel>> _mapTopicTochannel;
        private Dictionary<SharedPropertyID, TorritoChannel> _mapSpIdToChannel;
        private bool StopRequested;
        private bool Verbose;

        private System.Timers.Timer _updateTimer;
        private TorritoWrapper _torrito;

        private int startTimeHour;
        private int starttimeMinute;
        private int targetTemperatureZone;
        private int targetTemperatureTemp;
        private bool _Connected;
        #endregion

        /// <summary>
        /// The order matters: the base is set up first, then the properties and shared properties,
        /// and UpdateLoginData runs last because it reads both the Channels and Connection
        /// properties.
        /// </summary>
        public override void InitStaticProperties()
        {
            //Das übergeordnete StaticProperties-Objekt initialisieren

            base.InitStaticProperties();

            //////////////////////////////
            // Initialisiere Properties //
            //////////////////////////////

            //Initialisiere Property: Channels
            base.AddProperty("Channels", typeof(TorritoChannelList), WriteLevelEnum.Nobody, new TorritoChannelList());

            //Initialisiere Property: DriverOnOff
            base.AddProperty("DriverOnOff", typeof(bool), WriteLevelEnum.Nobody, false);

            //Initialisiere Property: CyclicUpdate
            base.AddProperty("CyclicUpdate", typeof(bool), WriteLevelEnum.Nobody, true);

            //Initialisiere Property: UpdateInterval
            base.AddProperty("UpdateInterval", typeof(int), WriteLevelEnum.Nobody, 30);

            base.AddProperty("Connection", typeof(ConnectionConfig), WriteLevelEnum.Nobody, new ConnectionConfig());

            ///////////////////////////////////
            // Initialisiere SharedProperties//
            ///////////////////////////////////

            _spInOutDriverOnOff = base.SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);


            _spOutDebug = base.SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
            _spOutResponses = base.SharedProperties.AddSharedProperty(GetID, "Responses", typeof(string));
            // Like Sp_DriverOnOff, this takes bool or DataPointBooleanValue and routes values to
            // SPHandler_DebugVerbose.
            _spInVerbose = base.SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, null, true, false);
            _spOutConnectionState = base.SharedProperties.AddSharedProperty(GetID, "ConnectionState", typeof(bool));

            // This call must follow the AddProperty calls for Channels and Connection, because it
            // reads both.
            UpdateLoginData();
        }

        /// <summary>
        /// Gives the channel list its own connection settings from the Connection property. The
        /// Clone result is cast back to ConnectionConfig, so Clone has to return that type.
        /// </summary>
        private void UpdateLoginData()
        {
            _Property_Channels.ConnectionConfig =(ConnectionConfig) _Property_Connection.Clone();
        }


        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // When DriverActivated is false, no connection is started, but the flag is still
            // published below.
            if (DriverActivated)
            {
                // The connection is set up on a background task, so this startup call returns
                // without waiting for InitTorrito to finish.
                Task.Factory.StartNew(() => { InitTorrito(); });

            }

            // This runs whether or not the task was started, and it can run before InitTorrito has
            // finished. Other components therefore see the driver state right after startup.
            _spInOutDriverOnOff.SendValue(new DataPointBooleanValue(DriverActivated));
        }
    }
}
