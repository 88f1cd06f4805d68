/*
 * Keeps the light-link component's settings (channels, sensors, scenes, groups, connection,
 * intervals and flags) in the component's property store and reaches them through typed wrapper
 * properties. InitStaticProperties registers those settings with defaults and creates the shared
 * properties used to publish state. TriggerValue sends each changed setting to its own handler
 * once the base class has declined it. AfterLoad links every list to the connection config and
 * rebuilds the channel maps. Once all components are on, SendValuesAfterAllComponentsAreTurnedOn
 * starts InitZigbeeLightLink on a background task if the driver is enabled, or otherwise reports
 * the connection as down.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.ZigbeeLightLink;
using Sydefen.Resources.eSankey;
using System;
using Sydefen.ComponentUtils.ZigbeeLightLink;
using System.Threading;
using System.Timers;
using System.Security.Cryptography;
using Sydefen.Definitions.ZigbeeLightLink.Requests;
using System.Threading.Tasks;

namespace Sydefen.ComponentProvider.Components.ZigbeeLightLink
{
    public partial class ZigbeeLightLinkComponent : SydefenComponent
    {
        ZigbeeLightLinkWrapper _LightLink;
        System.Timers.Timer _CyclicCheckAndReconnectTimer = null;
        System.Timers.Timer _DimmTimer = null;
        System.Timers.Timer _ConfigCheckTimer = null;
        /// <summary>
        /// These flags are volatile so that timer callbacks and background tasks, which run on
        /// other threads, always read the latest value rather than a cached one.
        /// </summary>
        volatile bool _ConnectionCheckTimerRunning = false;
        volatile bool _StopRequestedConnectionTimer = false;
        volatile bool _Connected = false;
        System.Timers.Timer _BootIgnoreTimer = null;
        #region public properties

        /// <summary>
        /// Each wrapper reads and writes the property store by a string key that must match the
        /// name given to AddProperty; the cast throws if the stored value has another type.
        /// </summary>
        public bool _Property_DriverOnOff
        {
            get { return (bool)GetValue("PropertyDriverOnOff"); }
            set { SetValue("PropertyDriverOnOff", value); }
        }
        public int _Property_TransitionTime
        {
            get { return (int)GetValue("TransitionTime"); }
            set { SetValue("TransitionTime", value); }
        }
        public int _Property_UpdateInterval
        {
            get { return (int)GetValue("UpdateInterval"); }
            set { SetValue("UpdateInterval", value); }
        }
        public ConnectionConfig _Property_Connection
        {
            get { return (ConnectionConfig)GetValue("Connection"); }
            set { SetValue("Connection", value); }
        }
        public ZigbeeLightLinkChannelList _Property_Channels
        {
            get { return (ZigbeeLightLinkChannelList)GetValue("Channels"); }
            set { SetValue("Channels", value); }
        }
        public ZigbeeLightLinkSensorList _Property_Sensors
        {
            get { return (ZigbeeLightLinkSensorList)GetValue("Sensors"); }
            set { SetValue("Sensors", value); }
        }
        public ZigbeeLightLinkSceneList _Property_Scenes
        {
            // The key "Szenes" is the name used in AddProperty and TriggerValue, so it must stay
            // spelled this way in all three places.
            get { return (ZigbeeLightLinkSceneList)GetValue("Szenes"); }
            set { SetValue("Szenes", value); }
        }
        public ZigbeeLightLinkGroupList _Property_Groups
        {
            get { return (ZigbeeLightLinkGroupList)GetValue("Groups"); }
            set { SetValue("Groups", value); }
        }
        public bool _Property_SetIndividualLampOnGroupOn
        {
            // The store key differs from the wrapper name, so look up the key string, not the
            // property name, when matching it to AddProperty or TriggerValue.
            get { return (bool)GetValue("PropertySetIndividualLampOnGroupOnCommand"); }
            set { SetValue("PropertySetIndividualLampOnGroupOnCommand", value); }
        }
        public bool _Property_IgnoreBrightnessIfOff
        {
            get { return (bool)GetValue("IgnoreBrightnessIfOff"); }
            set { SetValue("IgnoreBrightnessIfOff", value); }
        }


        #endregion

        #region shared properties

        /// <summary>
        /// These are handles returned by SharedProperties.AddSharedProperty, through which values
        /// are published with SendValue.
        /// </summary>
        SharedProperty _SPOutConnectionState;
        SharedProperty _SPOutDebug;
        SharedProperty _SPOutDebugVerbose;
        SharedProperty _SPOutSendResponses;
        SharedProperty _SPOutStatusUpdates;
        SharedProperty _SPOutStatusUpdatesFormated;
        SharedProperty _SPInOutDriverOnOff;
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
        SharedProperty _SPOutPortalServices;
        SharedProperty _SPOutPortalConnection;

        SharedProperty _SPOutUpdateState;
        SharedProperty _SPOutUpdateCheckFor;
        SharedProperty _SPOutUpdateRequiredBridge;
        SharedProperty _SPOutUpdateRequiredLights;
        SharedProperty _SPOutUpdateRequiredLightsList;
        SharedProperty _SPOutUpdateRequiredSensors;
        SharedProperty _SPOutUpdateRequiredSensorsList;
        SharedProperty _SPOutUpdateUrl;
        SharedProperty _SPOutUpdateText;
        SharedProperty _SPOutUpdateNotify;
        #endregion

        #region properties

        /// <summary>
        /// These are also volatile because they are read and written across task threads.
        /// </summary>
        volatile bool _DelayCommandTaskRunning = false;
        volatile bool _SendTaskRunning = false;
        bool Verbose;
        bool _ConfigOnceWritten;
        bool updateRunning;


        #endregion
        /// <summary>
        /// ctor
        /// </summary>
        public ZigbeeLightLinkComponent()
        {
        }

        #region init
        /// <summary>
        /// Die statischen Properties initialisieren
        /// </summary>
        public override void InitStaticProperties()
        {

            // The base class registers its properties first, so the names added below sit
            // alongside them.
            base.InitStaticProperties();
            // Name, Typ, Oberflaeche, DefaultValue
            AddProperty("Channels", typeof(ZigbeeLightLinkChannelList), (UInt16)ePropertyAreasKind.MeineEinstellungen, new ZigbeeLightLinkChannelList() );
            AddProperty("Sensors", typeof(ZigbeeLightLinkSensorList), (UInt16)ePropertyAreasKind.MeineEinstellungen, new ZigbeeLightLinkSensorList() );
            AddProperty("Groups", typeof(ZigbeeLightLinkGroupList), (UInt16)ePropertyAreasKind.MeineEinstellungen, new ZigbeeLightLinkGroupList() );
            AddProperty("Szenes", typeof(ZigbeeLightLinkSceneList), (UInt16)ePropertyAreasKind.MeineEinstellungen, new ZigbeeLightLinkSceneList() );
            AddProperty("Connection", typeof(ConnectionConfig),  (UInt16)ePropertyAreasKind.Stammdaten, new ConnectionConfig()  );
            AddProperty("UpdateInterval", typeof(int), (UInt16)ePropertyAreasKind.Stammdaten, 10);
            AddProperty("TransitionTime", typeof(int), (UInt16)ePropertyAreasKind.Stammdaten, 0);
            AddProperty("PropertyDriverOnOff", typeof(bool), (UInt16)ePropertyAreasKind.Stammdaten, false);
            
            // IgnoreBrightnessIfOff defaults to true, while the two other flags default to false.
            AddProperty("IgnoreBrightnessIfOff", typeof(bool), (UInt16)ePropertyAreasKind.Stammdaten, true);
            AddProperty("PropertySetIndividualLampOnGroupOnCommand", typeof(bool), (UInt16)ePropertyAreasKind.Stammdaten, false);


            // SharedProperties
            _SPOutConnectionState = SharedProperties.AddSharedProperty(GetID, "SpConnectionState", typeof(bool));
            _SPOutSendResponses = SharedProperties.AddSharedProperty(GetID, "SpSendResults", typeof(string));
            _SPOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string));
            // DebugVerbose accepts either a bool or a DataPointBooleanValue, and incoming writes
            // go to SPHandler_DebugVerbose.
            _SPOutDebugVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose);
            _SPOutStatusUpdates = SharedProperties.AddSharedProperty(GetID, "SpStatusEvents", typeof(string));
            _SPOutStatusUpdatesFormated = SharedProperties.AddSharedProperty(GetID, "SpStatusEventsFormated", typeof(string));
            // SpDriverOnOff publishes a DataPointBooleanValue, accepts bool or
            // DataPointBooleanValue input, and passes that input to SPHandler_DriverOnOff.
            _SPInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "SpDriverOnOff", typeof(DataPointBooleanValue), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff);

            // All four lists get the same ConnectionConfig instance so they address one bridge;
            // AfterLoad repeats this so the lists and connection read from the configuration are
            // linked again.
            _Property_Channels.Connection = _Property_Connection;
            _Property_Sensors.Connection = _Property_Connection;
            _Property_Scenes.Connection = _Property_Connection;
            _Property_Groups.Connection = _Property_Connection;
        }
        #endregion

        #region Trigger



        /// <summary>
        /// The base class gets the first chance to handle the name, and only when it returns false
        /// is the component-specific chain tried. For example, "TransitionTime" makes base return
        /// false and then calls TriggerTransitionTime. A name matching no branch returns the base
        /// result, false.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            bool bRet = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);
            if (!bRet)
            {
                if (sInternalPropertyName == "PropertyDriverOnOff") { bRet = TriggerDriverOnOff(value, ref errorMessage); }
                else if (sInternalPropertyName == "Channels") { bRet = TriggerChannels(value, ref errorMessage); }
                else if (sInternalPropertyName == "Sensors") { bRet = TriggerSensors(value, ref errorMessage); }
                else if (sInternalPropertyName == "Szenes") { bRet = TriggerScenes(value, ref errorMessage); }
                else if (sInternalPropertyName == "Groups") { bRet = TriggerGroups(value, ref errorMessage); }
                else if (sInternalPropertyName == "Connection") { bRet = TriggerConnection(value, ref errorMessage); }
                else if (sInternalPropertyName == "UpdateInterval") { bRet = TriggerUpdateInterval(value, ref errorMessage); }
                else if (sInternalPropertyName == "TransitionTime") { bRet = TriggerTransitionTime(value, ref errorMessage); }
                else if (sInternalPropertyName == "PropertySetIndividualLampOnGroupOnCommand") { bRet = TriggerSetIndividualLampOnGroupOn(value, ref errorMessage); }
                else if (sInternalPropertyName == "IgnoreBrightnessIfOff") { bRet = TriggerIgnoreBrightnessIfOff(value, ref errorMessage); }
                
                
            }
            return bRet;
        }


        

        /// <summary>
        /// A null or non-bool Value makes the unboxing cast throw; the exception is logged, its
        /// message goes back through ErrorMessage, and the method returns false without changing
        /// the property.
        /// </summary>
        public bool TriggerIgnoreBrightnessIfOff(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                _Property_IgnoreBrightnessIfOff = (bool)Value;
                bRet = true;
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
                bRet = false;
            }
            return bRet;
        }

        /// <summary>
        /// Stores the flag and pushes its inverse to every group. For example, true sets
        /// SendLastGroupBrightnesWithOnCommand to false on each group, so the change applies at
        /// once to groups already in _Groups.
        /// </summary>
        public bool TriggerSetIndividualLampOnGroupOn(object Value, ref string ErrorMessage)
        {
            bool bRet = false;
            try
            {
                _Property_SetIndividualLampOnGroupOn = (bool)Value;
                bRet = true;
                foreach(var group in _Groups.Values)
                {
                    group.SendLastGroupBrightnesWithOnCommand = !_Property_SetIndividualLampOnGroupOn;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                ErrorMessage = ex.Message;
            }
            return bRet;
        }

        #endregion
        #region Component state & events

        /// <summary>
        /// Aufruf nach Konfiguration
        /// </summary>
        public override void AfterLoad()
        {
            // Runs after configuration is loaded, before the other components are online; it only
            // prepares state, and connecting waits for SendValuesAfterAllComponentsAreTurnedOn.
            base.AfterLoad();

            foreach (ZigbeeLightLinkChannel channel in _Property_Channels.Values)
            {
                // Each channel is matched to a shared property by its Name; a channel with no
                // match keeps whatever SPID it already had.
                SharedProperty sp = SharedProperties.GetSharedPropertyByInternalName(channel.Name);
                if (sp != null)
                    channel.SPID = sp.SPID;
            }

            // The stored driver switch is cached in _DriverOn, which decides later whether the
            // connection is started.
            _DriverOn = _Property_DriverOnOff;
            _Property_Channels.Connection = _Property_Connection;
            _Property_Sensors.Connection = _Property_Connection;
            _Property_Scenes.Connection = _Property_Connection;
            _Property_Groups.Connection = _Property_Connection;
            // The maps are rebuilt only after every list has its Connection, so entries built here
            // refer to the loaded connection config.
            FillChannelMap();
            FillSensorsChannelMap();
            FillScenesChannelMap();
            FillGroupsChannelMap();
            
        }

        /// <summary>
        /// afterLoad wird aufgerufen bevor alle Komponenten online sind, führt initConnection() aber erst nachdem alle Online sind
        /// </summary>
        public override void SendValuesAfterAllComponentsAreTurnedOn()
        {
            base.SendValuesAfterAllComponentsAreTurnedOn();
            if (_DriverOn)
            {
                // The initialization runs on a thread-pool task, so this call returns at once and
                // does not wait for the bridge connection.
                System.Threading.Tasks.Task.Factory.StartNew(() => InitZigbeeLightLink());
            }
            else
            {
                // With the driver off, no connection is attempted, so the connection state is
                // published as false.
                _SPOutConnectionState.SendValue(new DataPointBooleanValue(false));
            }
            // The driver state is published on both paths so subscribers see the current on/off
            // value after startup.
            _SPInOutDriverOnOff.SendValue(new DataPointBooleanValue(_DriverOn));
        }
        





        #endregion
    }
}
