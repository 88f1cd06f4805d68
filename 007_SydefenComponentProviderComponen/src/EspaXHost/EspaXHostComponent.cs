/*
 * Sets up a component that holds connection settings for a host link, publishes its status through
 * shared properties and attaches its database helper to a data store. Settings are read and
 * written by string key through GetValue and SetValue, and InitStaticProperties registers each key
 * with a default of the matching type. InitStaticProperties also creates every shared property and
 * keeps it in a field, so it must run before SendValuesAfterAllComponentsAreTurnedOn. That later
 * call publishes the activation state and, when _DriverActivated is true, starts InitEspaXHost on
 * a background task.
 */
using Sydefen.Component.Communication.Facade;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel.Facade;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.EspaXHost;
using Sydefen.Definitions.SmartViewDeviceList;
using Sydefen.Resources;
using Sydefen.Utils.Database;
using Sydefen.Utils.Database.EspaXHost;
using Sydefen.Utils.EspaXHost;
using System;

namespace Sydefen.ComponentProvider.Components.EspaXHost
{
    public partial class EspaXHostComponent : SydefenComponent, IDataStoreAccess
    {
        #region Inner Properties

        private EspaXHostWrapper _EspaWrapper;

        /// <summary>
        /// Every shared property field stays null until InitStaticProperties assigns it, so members
        /// that send values must not run before setup.
        /// </summary>
        private SharedProperty _spOutDebugInfo = null;
       
        private SharedProperty _spOutDebugError = null;
        private SharedProperty _spOutDebugMessagesReceived = null;
       
        private SharedProperty _spOutDebugMessagesSent = null;

        /// <summary>
        /// This is the only shared property registered with incoming types and a handler; the
        /// others are registered with null for the incoming types.
        /// </summary>
        private SharedProperty _spInOutActive = null;
        private SharedProperty _spOutDriverState = null;

        private SharedProperty _spOutRequestErrorTrigger = null;

        /// <summary>
        /// The error indication is split into a trigger flag plus code, description, reason and
        /// info fields, so one error event can fill several outputs.
        /// </summary>
        private SharedProperty _spOutErrorIndicationTrigger = null;
        private SharedProperty _spOutErrorIndicationCode = null;
        private SharedProperty _spOutErrorIndicationCodeDescription = null;
        private SharedProperty _spOutErrorIndicationReason = null;
        private SharedProperty _spOutErrorIndicationInfo = null;

        private SharedProperty _spOutSystemStateHotStandby = null;

        /// <summary>
        /// The load state is a string output plus one boolean output per level, unknown included.
        /// </summary>
        private SharedProperty _spOutSystemStateLoad = null;
        private SharedProperty _spOutSystemStateLoadOverload = null;
        private SharedProperty _spOutSystemStateLoadFull = null;
        private SharedProperty _spOutSystemStateLoadHeavy = null;
        private SharedProperty _spOutSystemStateLoadMedium = null;
        private SharedProperty _spOutSystemStateLoadLow = null;
        private SharedProperty _spOutSystemStateLoadNo = null;
        private SharedProperty _spOutSystemStateLoadNormal = null;
        private SharedProperty _spOutSystemStateLoadUnknown = null;

        /// <summary>
        /// The health state follows the same pattern as the load state: one string output plus one
        /// boolean output per level.
        /// </summary>
        private SharedProperty _spOutSystemStateHealth = null;
        private SharedProperty _spOutSystemStateHealthOk = null;
        private SharedProperty _spOutSystemStateHealthNoData = null;
        private SharedProperty _spOutSystemStateHealthProblem = null;
        private SharedProperty _spOutSystemStateHealthOutOfService = null;


        #endregion

        #region Properties

        /// <summary>
        /// These wrappers cast whatever GetValue returns, so a stored value of another type throws
        /// InvalidCastException; the defaults given to AddProperty match these casts.
        /// </summary>
        public EspaXHostChannelList _Property_Channels { get { return (EspaXHostChannelList)GetValue("Channels"); } set { SetValue("Channels", value); } }

        public string _Property_ServerAddress { get { return (string)GetValue("ServerAddress"); } set { SetValue("ServerAddress", value); } }
        /// <summary>
        /// Casting to int throws if the stored value is null, so this key must keep a value.
        /// </summary>
        public int _Property_ServerPort { get { return (int)GetValue("ServerPort"); } set { SetValue("ServerPort", value); } }

        public string _Property_ClientName { get { return (string)GetValue("ClientName"); } set { SetValue("ClientName", value); } }
        public string _Property_User { get { return (string)GetValue("User"); } set { SetValue("User", value); } }
        public string _Property_Password { get { return (string)GetValue("Password"); } set { SetValue("Password", value); } }

        /// <summary>
        /// The key is "Autostart", not "DriverOnOff"; the getter, the setter and the AddProperty
        /// call must all use the same key.
        /// </summary>
        public bool _Property_DriverOnOff { get { return (bool)GetValue("Autostart"); } set { SetValue("Autostart", value); } }

        public int _Property_HeartbeatIntervall { get { return (int)GetValue("HeartbeatIntervall"); } set { SetValue("HeartbeatIntervall", value); } }

        
        #endregion

        #region Data Store

        /// <summary>
        /// Every instance returns the same constant identifier; instances are told apart only by
        /// the ID passed in ConnectToDataStore.
        /// </summary>
        public string GetDataStoreIdentifier()
        {
            return "EspaXHostDB";
        }

        public void ConnectToDataStore(IDatabaseAccess acc)
        {
            // The component's AutoIncrementID goes to _DB as text, together with the access object
            // supplied by the caller.
            _DB.Initialize(AutoIncrementID.ToString(), acc);
        }

        /// <summary>
        /// This is the counterpart of ConnectToDataStore and releases what that call set up on _DB.
        /// </summary>
        public void DisconnectFromDataStore()
        {
            _DB.Uninitialize();
        }

        #endregion

        #region Setup

        public override void InitStaticProperties()
        {
            // The base registration runs first so that the base class can register its own
            // properties before this class adds its own.
            base.InitStaticProperties();

            #region Properties
            // The channel list is given a fresh empty list as its default.
            AddProperty("Channels", typeof(EspaXHostChannelList), GUIHints.BROWSE_BUTTON | GUIHints.NO_ORDER, new Definitions.EspaXHost.EspaXHostChannelList());

            AddProperty("ServerAddress", typeof(string), GUIHints.NONE, "127.0.0.1");
            AddProperty("ServerPort", typeof(int), GUIHints.NONE, 2023);

            AddProperty("ClientName", typeof(string), GUIHints.NONE, "ClientX");
            AddProperty("User", typeof(string), GUIHints.NONE, "User");
            AddProperty("Password", typeof(string), GUIHints.NONE, "Password");

            // The default of false means the driver stays off until this setting is turned on.
            AddProperty("Autostart", typeof(bool), GUIHints.NONE, false);

            // The value is stored as a plain int; no unit or range check is applied here.
            AddProperty("HeartbeatIntervall", typeof(int), GUIHints.NONE, 30);

            #endregion

            #region Shared Properties

            // Incoming values may be either a bool or a DataPointBooleanValue, and each one is
            // passed to SPHandler_Active; outgoing values have the DataPointBooleanValue type.
            _spInOutActive = SharedProperties.AddSharedProperty(GetID, cs_in_out_active, typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue), new Type[] { typeof(bool), typeof(Sydefen.Definitions.DataPoint.DataPointBooleanValue) }, SPHandler_Active);
            
            // The debug outputs carry strings: general info, errors, and logs of received and sent
            // messages.
            _spOutDebugInfo = SharedProperties.AddSharedProperty(GetID, cs_out_DriverDebugInfo, typeof(string), null, true);
            _spOutDebugError = SharedProperties.AddSharedProperty(GetID, cs_out_DriverDebugError, typeof(string), null, true);
            // The driver state output is a boolean.
            _spOutDriverState = SharedProperties.AddSharedProperty(GetID, cs_out_DriverState, typeof(bool), null, true);
            _spOutDebugMessagesReceived = SharedProperties.AddSharedProperty(GetID, cs_out_DebugMessageReceivedLog, typeof (string), null, true);
            _spOutDebugMessagesSent = SharedProperties.AddSharedProperty(GetID, cs_out_DebugMessageSentLog, typeof(string), null, true);
            
            // The request error trigger is a separate boolean output, apart from the error
            // indication group below.
            _spOutRequestErrorTrigger = SharedProperties.AddSharedProperty(GetID, cs_out_RequestErrorTrigger, typeof(bool), null, true);
            _spOutErrorIndicationTrigger = SharedProperties.AddSharedProperty(GetID, cs_out_ErrorIndicationTrigger, typeof(bool), null, true);
            // The error code is published as an unsigned 32-bit value, so receivers must accept
            // UInt32 rather than int.
            _spOutErrorIndicationCode = SharedProperties.AddSharedProperty(GetID, cs_out_ErrorIndicationCode, typeof(UInt32), null, true);
            _spOutErrorIndicationCodeDescription = SharedProperties.AddSharedProperty(GetID, cs_out_ErrorIndicationCodeDescription, typeof(string), null, true);
            _spOutErrorIndicationReason = SharedProperties.AddSharedProperty(GetID, cs_out_ErrorIndicationReason, typeof(string), null, true);
            _spOutErrorIndicationInfo = SharedProperties.AddSharedProperty(GetID, cs_out_ErrorIndicationInfo, typeof(string), null, true);

            _spOutSystemStateHotStandby = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateHotStandby, typeof(bool), null, true);

            // The registration order here differs from the field order, but each field is assigned
            // only once, so the order has no effect.
            _spOutSystemStateHealth = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateHealth, typeof(string), null, true);
            _spOutSystemStateHealthNoData = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateHealthNoData, typeof(bool), null, true);
            _spOutSystemStateHealthOk = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateHealthOk, typeof(bool), null, true);
            _spOutSystemStateHealthOutOfService = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateHealthOutOfService, typeof(bool), null, true);
            _spOutSystemStateHealthProblem = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateHealthProblem, typeof(bool), null, true);
            _spOutSystemStateLoad = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateLoad, typeof(string), null, true);
            _spOutSystemStateLoadFull = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateLoadFull, typeof(bool), null, true);
            _spOutSystemStateLoadHeavy = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateLoadHeavy, typeof(bool), null, true);
            _spOutSystemStateLoadLow = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateLoadLow, typeof(bool), null, true);
            _spOutSystemStateLoadMedium = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateLoadMedium, typeof(bool), null, true);
            _spOutSystemStateLoadNo = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateLoadNo, typeof(bool), null, true);
            _spOutSystemStateLoadNormal = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateLoadNormal, typeof(bool), null, true);
            _spOutSystemStateLoadOverload = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateLoadOverload, typeof(bool), null, true);
            _spOutSystemStateLoadUnknown = SharedProperties.AddSharedProperty(GetID, cs_out_SystemStateLoadUnknown, typeof(bool), null, true);

            #endregion
        }

        /// <summary>
        /// This runs after all components are on, so listeners on the shared properties exist by
        /// the time values are sent.
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();

            // The current activation state is sent even when it is false, so listeners start with
            // a known value.
            _spInOutActive.SendValue(new Sydefen.Definitions.DataPoint.DataPointBooleanValue(_DriverActivated));

            // StartNew queues InitEspaXHost on the thread pool, and this method returns without
            // waiting for it or keeping the task.
            if (_DriverActivated)                
                System.Threading.Tasks.Task.Factory.StartNew(() => { InitEspaXHost(); });
        }
        #endregion

    }
}
