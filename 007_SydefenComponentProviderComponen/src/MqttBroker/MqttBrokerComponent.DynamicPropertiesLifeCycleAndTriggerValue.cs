/*
 * Registers the broker's runtime shared properties, runs its lifecycle hooks, gives access to the
 * runtime config store, and routes configuration triggers by property name. InitDynamicProperties
 * registers shared properties for each channel, client and user under names built by the
 * MqttBroker helper functions. The Users and ClientAccessControl lists are read from the config
 * store before the user properties are built, so ConnectToRTConfigDataStore has to run before
 * InitDynamicProperties. AfterLoad links the channel, client, user, profile and access-control
 * collections to each other and then builds the channel map. TriggerValue lets the base class try
 * first and only then picks a handler by the internal property name.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Visualisation;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using System;

#region using

#endregion using

namespace Sydefen.ComponentProvider.Components.MqttBroker
{
    #region Class Definition

    public partial class MqttBrokerComponent : SydefenComponent, IDataConfigAccess
    {
        /// <summary>
        /// Builds every dynamic shared property from the current channel, client and user
        /// collections. Each entry takes the component ID, a derived name, the type it sends, the
        /// types it accepts, a receive handler (or null), a second null argument and two flags.
        /// Channel properties pass false for both flags. Client and user properties pass true for
        /// the first flag and false for the second.
        /// </summary>
        public override void InitDynamicProperties()
        {
            base.InitDynamicProperties();

            // The profile lookup must exist before the channel loop, because
            // GetAllSpNamesForProfileChannel below reads it to resolve profiles by ID.
            _ProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(_Property_Profiles);

            // Every channel gets four base properties (Value, Payload, Timestamp, Qos). The
            // channel name and topic go into each derived name, so two channels only get distinct
            // properties if their name and topic combinations differ.
            foreach (var Channel in _Property_Channels.Values)
            {
                // The Value property takes its send and accept types from the channel's own
                // configuration. Incoming writes go to SpHandler_EncodedValueReceived.
                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameFromChannelName(Channel.Name, Channel.Topic, "_Value"),
                                                   Channel.GetTypeSending(), 
                                                   Channel.GetTypeReceiving(),
                                                   SpHandler_EncodedValueReceived,
                                                   null,
                                                   false, false);

                // The Payload property carries the raw message body as a DataPointByteArrayValue
                // in both directions. Writes to it go to SpHandler_RawPayloadReceived rather than
                // the encoded-value handler.
                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameFromChannelName(Channel.Name, Channel.Topic, "_Payload"),
                                                   typeof(DataPointByteArrayValue),
                                                   new Type[] { typeof(DataPointByteArrayValue) },
                                                   SpHandler_RawPayloadReceived,
                                                   null,
                                                   false, false);

                // The Timestamp property has no accepted types and no handler, so nothing on this
                // property routes a write back into the component.
                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameFromChannelName(Channel.Name, Channel.Topic, "_Timestamp"),
                                                   typeof(System.DateTime),
                                                   null,
                                                   null,
                                                   null,
                                                   false, false);

                // The Qos property is a single byte and, like Timestamp, is registered without
                // accepted types or a handler.
                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameFromChannelName(Channel.Name, Channel.Topic, "_Qos"),
                                                   typeof(byte),
                                                   null,
                                                   null,
                                                   null,
                                                   false, false);

                // Field-level properties exist only for channels with a profile ID. A null or
                // empty ProfileId skips everything up to the end of this block, including the
                // trigger and JSON properties.
                if ((Channel.ProfileId != null) && (Channel.ProfileId.Length > 0))
                {
                    // The scan covers every profile and does not stop at the first hit. Container
                    // profiles are ignored. If several non-container profiles share the channel's
                    // ProfileId, each one adds its own field properties.
                    foreach (var Profile in _Property_Profiles.Values)
                    {
                        if ((Profile.IsContainer == false) && Profile.ProfileId.Equals(Channel.ProfileId))
                        {
                            // Gets the field names for this profile. The dictionary built above
                            // lets the helper resolve other profiles by their ID.
                            var SpNames = CommonHelperFunctions.DeviceProfiles_GetAllSpNamesForProfileChannel(Profile, _ProfilesById, null);

                            foreach(var SpName in SpNames)
                            {
                                // The field property name combines the channel with the field
                                // name. Its send and accept types come from the profile, not the
                                // channel, and writes go to SpHandler_FieldValueReceived.
                                SharedProperties.AddSharedProperty(GetID,
                                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameFromDeviceField(Channel, SpName),
                                                                   Profile.GetTypeSending(),
                                                                   Profile.GetTypeReceiving(),
                                                                   SpHandler_FieldValueReceived,
                                                                   null,
                                                                   false, false);
                            }
                        }
                    }

                    // Registered whenever the channel has a ProfileId, even if no profile matched
                    // and no field properties were added. It sends nothing and accepts any object,
                    // and a write goes to SpHandler_TriggerFieldDownlink.
                    SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameFromChannelName(Channel.Name, Channel.Topic, "_TriggerPayloadFileds"),
                                                   null,
                                                   new Type[] { typeof(object) },
                                                   SpHandler_TriggerFieldDownlink,
                                                   null,
                                                   false, false);
                    // A string property for the channel's current field values. It has no handler,
                    // so it is only a value the component can set.
                    SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameFromChannelName(Channel.Name, Channel.Topic, "_FieldsCurrentJson"),
                                                   typeof(string),
                                                   null,
                                                   null,
                                                   null,
                                                   false, false);
                }                
            }

            // Each client gets a connected flag, a set of long publish counters and a reset
            // trigger. The counters are the total, six "Current" periods (minute to year) and six
            // "Last" periods (minute to year).
            foreach (var Client in _Property_Clients.Values)
            {
                // From here on, client and user properties pass true as the first flag, where the
                // channel properties above pass false.
                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynConnected"),
                                                   typeof(bool),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesTotal"),
                                                   typeof(long),                                        
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesCurrentMinute"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesCurrentHour"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesCurrentDay"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesCurrentWeek"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesCurrentMonth"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesCurrentYear"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesLastMinute"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesLastHour"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesLastDay"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesLastWeek"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesLastMonth"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesLastYear"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                // The reset entry sends nothing and accepts any object. Writing any value to it
                // calls SPHandler_ResetMessageCountClient for this client.
                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForClient(Client.Name, "_dynNumberOfPublishedMessagesReset"),
                                                   null,
                                                   new Type[] { typeof(object) },
                                                   SPHandler_ResetMessageCountClient,
                                                   null,
                                                   true, false);
            }

            // A stored Users value replaces the current list only if its runtime type is exactly
            // MqttUserList. The exact GetType comparison rejects subclasses as well as null.
            // Otherwise the list already held in _Property_Users is kept. This needs a connected
            // config store, because ConfigValuesLoad calls GetValue on it directly.
            var NewValue = ConfigValuesLoad("Users");
            if ((NewValue != null) && (NewValue.GetType() == typeof(Definitions.MqttBroker.MqttUserList)))
            {
                _Property_Users = NewValue as Definitions.MqttBroker.MqttUserList;
            }
            
            // Same rule for the access-control list: the value is used only when its type is
            // exactly MqttClientAccessControlChannelList, and otherwise the current list stays.
            NewValue = ConfigValuesLoad("ClientAccessControl");
            if ((NewValue != null) && (NewValue.GetType() == typeof(Definitions.MqttBroker.MqttClientAccessControlChannelList)))
            {
                _Property_ClientAccessControlList = NewValue as Definitions.MqttBroker.MqttClientAccessControlChannelList;
            }


            // This loop runs after the config-store load, so user properties are built from the
            // stored list whenever it replaced the current one.
            foreach (var User in _Property_Users.Values)
            {
                // Per-user quota state: the count of known topics, and flags for hitting the topic
                // limit and for being blocked.
                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynKnownTopicsCount"),
                                                   typeof(int),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);


                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynTopicLimitReached"),
                                                   typeof(bool),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);
                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynBlocked"),
                                                   typeof(bool),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);
                // Writing any object here calls SPHandler_ResetUserQuota for this user. Like the
                // other trigger entries, it has no send type.
                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynResetUserQuota"),
                                                   null,
                                                   new Type[] { typeof(object) },
                                                   SPHandler_ResetUserQuota,
                                                   null,
                                                   true, false);   
                
                // The user publish counters use the same Total, Current and Last set as the
                // clients.
                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesTotal"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesCurrentMinute"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesCurrentHour"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesCurrentDay"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                    Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesCurrentWeek"),
                                    typeof(long),
                                    null,
                                    null,
                                    null,
                                    true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesCurrentMonth"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesCurrentYear"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesLastMinute"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesLastHour"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesLastDay"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesLastWeek"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesLastMonth"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesLastYear"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                // The PerHour counter is registered only for users, not for clients.
                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesPerHour"),
                                                   typeof(long),
                                                   null,
                                                   null,
                                                   null,
                                                   true, false);

                // The per-user message-count reset, handled by SPHandler_ResetMessageCountUser, is
                // separate from the quota reset above.
                SharedProperties.AddSharedProperty(GetID,
                                                   Definitions.MqttBroker.HelperFunctions.GetSpNameForUser(User.Name, "_dynNumberOfPublishedMessagesReset"),
                                                   null,
                                                   new Type[] { typeof(object) },
                                                   SPHandler_ResetMessageCountUser,
                                                   null,
                                                   true, false);
            }
        }


        #region lifecycle functions
        /// <summary>
        /// Runs after the persisted state has loaded. The base class runs first, so the shared
        /// properties it loads can be looked up below.
        /// </summary>
        public override void AfterLoad()
        {
            base.AfterLoad();

            // Links each channel to its shared property by taking the SPID of the property whose
            // internal name equals the channel name. If no property has that name, the channel
            // keeps whatever SPID it already had.
            foreach(var Channel in _Property_Channels.Values)
            {
                var SP = SharedProperties.GetSharedPropertyByInternalName(Channel.Name);
                if(SP != null)
                {
                    Channel.SPID = SP.SPID;
                }
            }

            // Sets the driver state from the loaded DriverOnOff setting rather than assuming on.
            DriverActivated = _Property_DriverOnOff;


            // These assignments give each collection a reference to the related collections:
            // channels and users get the clients, access control gets the users, and channels get
            // the profiles. They come before FillChannelMap, which runs last.
            _Property_Channels.Clients = _Property_Clients;
            _Property_ClientAccessControlList.Users = _Property_Users;
            _Property_Users.Clients = _Property_Clients;
            _Property_Channels._Profiles = _Property_Profiles;
            FillChannelMap();
        }

        /// <summary>
        /// CleanUp is started on a thread-pool task and not awaited. base.Dispose therefore runs at
        /// once and can finish before CleanUp does, and any exception in CleanUp stays in the task
        /// instead of reaching this caller.
        /// </summary>
        public override void Dispose()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp();
            });
            
            base.Dispose();
        }

        #endregion lifecycle functions

        #region overloads

        /// <summary>
        /// Switching on restores the configured DriverOnOff value after the base turn-on. If that
        /// setting is false, the driver stays inactive even after TurnOn.
        /// </summary>
        public override void TurnOn()
        {
            base.TurnOn();
            DriverActivated = _Property_DriverOnOff;
        }

        /// <summary>
        /// Uses the same pattern as Dispose: CleanUp runs in the background and base.TurnOff goes
        /// ahead without waiting for it.
        /// </summary>
        public override void TurnOff()
        {
            System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                CleanUp();
            });

            base.TurnOff();
        }
        #endregion overloads

        #region IDataConfigAccess

        /// <summary>
        /// Stores the accessor that all the config load and store calls below go through.
        /// </summary>
        public void ConnectToRTConfigDataStore(Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager acc)
        {
            _RTConfigValues = acc;
        }

        /// <summary>
        /// After disconnecting, ConfigValuesStore just skips its write, but ConfigValuesLoad needs
        /// the store connected again first.
        /// </summary>
        public void DisconnectFromRTConfigDataStore()
        {
            _RTConfigValues = null;
        }

        /// <summary>
        /// Values are keyed by this component's AutoIncrementID together with the name. The store
        /// is not null-checked here, so a load after DisconnectFromRTConfigDataStore has no
        /// accessor to call.
        /// </summary>
        public object ConfigValuesLoad(string sName)
        {
            return _RTConfigValues.GetValue(AutoIncrementID, sName);
        }

        /// <summary>
        /// Does nothing when no store is connected, so callers get no sign that the value was not
        /// kept.
        /// </summary>
        public void ConfigValuesStore(string sName, object Value)
        {
            if (_RTConfigValues != null)
            {
                _RTConfigValues.SetValue(AutoIncrementID, sName, Value);
            }
        }

        public Sydefen.Utils.ConfigDBManager.ConfigDbAccessManager GetConfigManager() 
        {
            return _RTConfigValues;
        }

        /// <summary>
        /// Lists the two names this component keeps in the config store. They match the two keys
        /// InitDynamicProperties loads.
        /// </summary>
        public StringList GetPropertyNames()
        {
            var ret = new StringList();

            ret.Add("Users");
            ret.Add("ClientAccessControl");
            return ret;
        }


        #endregion IDataConfigAccess



        /// <summary>
        /// The base class handles the property first. Only when it returns false does the
        /// name-based dispatch run, so a name the base accepts never reaches these branches. Names
        /// are compared exactly and are case-sensitive. An unknown name returns the base result,
        /// false, with errorMessage left as the base set it. For example, "MaxNumberOfTopics" with
        /// a boxed int 50 sets the limit to 50 and returns true.
        /// </summary>
        public override bool TriggerValue(string sInternalPropertyName, object value, ref string errorMessage)
        {
            var ret = base.TriggerValue(sInternalPropertyName, value, ref errorMessage);

            if (ret == false)
            {
                // A "Channels" trigger is passed to TriggerChannelsChanged with the same
                // errorMessage reference, so that method decides both the result and the error
                // text.
                if (sInternalPropertyName == "Channels")
                {
                    ret = TriggerChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PayloadProfiles")
                {
                    // The payload profiles are configured under the name "PayloadProfiles", not
                    // "Profiles".
                    ret = TriggerProfiles(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "BridgeChannels")                
                {
                    // "BridgeChannels" has its own handler, separate from the broker channels
                    // above.
                    ret = TriggerBridgeChannelsChanged(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Clients")
                {
                    ret = TriggerClients(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Connection")
                {
                    // "Connection" sets up the broker side and "BridgeConnection" the client side.
                    // Each name has its own handler.
                    ret = TriggerBrokerConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "BridgeConnection")
                {
                    ret = TriggerClientConnection(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "DriverOnOff")               
                {
                    // On/off changes go to TriggerDriverOnOff. AfterLoad and TurnOn read the same
                    // setting again.
                    ret = TriggerDriverOnOff(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ClientAccessControl")
                {
                    ret = TriggerClientAccessControl(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "Users")
                {
                    // "Users" and "ClientAccessControl" are the two names also kept in the config
                    // store.
                    ret = TriggerUsers(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MaxMessagesPerHour")
                {
                    // The external name "MaxMessagesPerHour" writes the field
                    // _Property_MessagesPerHour.
                    ret = TriggerMessagesPerHour(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "MaxNumberOfTopics")
                {
                    ret = TriggerMaxNumberOfTopics(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "PublishSystemStatistics")
                {
                    ret = TriggerPublishSystemStatistics(value, ref errorMessage);
                }
                else if (sInternalPropertyName == "ActivatePlotter")
                {
                    // A failed cast is swallowed without a message. The result stays false and
                    // errorMessage keeps its earlier value, unlike the helper methods below, which
                    // log and set it.
                    try 
                    { 
                        _Property_ActivatePlotter = (bool)value;
                        ret = true;
                    }
                    catch { }
                }
                else if (sInternalPropertyName == "ValuesPerTopic")
                {
                    // The unboxing cast needs a boxed int exactly. A boxed long or short, or null,
                    // throws, is caught, and leaves the result false.
                    try
                    {
                        _Property_ValuesPerTopic = (int)value;
                        ret = true;
                    }
                    catch { }
                }
            }
            return ret;
        }

        /// <summary>
        /// Sets whether system statistics are published. The value must be a boxed bool: any other
        /// type, or null, makes the cast throw, which is traced, copied into ErrorMessage and
        /// returned as false.
        /// </summary>
        private bool TriggerPublishSystemStatistics(object Value, ref string ErrorMessage)
        {
            var Ret = false;
            try
            {
                _Property_PublishSystemStatistics = (bool)Value;
                Ret = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return Ret;
        }
        /// <summary>
        /// Stores the topic limit. A value that is not a boxed int (a boxed long of 100, for
        /// example) throws InvalidCastException, so the call returns false with that exception's
        /// message.
        /// </summary>
        private bool TriggerMaxNumberOfTopics(object Value, ref string ErrorMessage)
        {
            var Ret = false;
            try
            {
                _Property_MaxNumberOfTopics = (int)Value;
                Ret = true;
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;
            }
            return Ret;
        }

        /// <summary>
        /// Stores the hourly message limit. It follows the same cast-then-catch pattern: the field
        /// changes only when the cast succeeds, so a failed trigger keeps the previous limit.
        /// </summary>
        private bool TriggerMessagesPerHour(object Value, ref string ErrorMessage)
        {
            var Ret = false;
            try
            {
                _Property_MessagesPerHour = (int)Value;
                Ret = true;
            }
            catch( Exception e)
            {
                SimpleTrace.Error(e.ToString());
                ErrorMessage = e.Message;                
            }
            return Ret;


        }



    }
    #endregion class definition
}
