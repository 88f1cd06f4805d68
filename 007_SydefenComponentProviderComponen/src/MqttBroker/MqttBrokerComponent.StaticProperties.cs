/*
 * Declares every stored setting and every data connection one broker component exposes, all inside
 * a single override. The base class registers its entries first. The method then adds stored
 * settings through AddProperty, each with a type and a newly built default. Next it registers
 * shared properties through SharedProperties.AddSharedProperty, in two shapes: inputs that list
 * accepted value types and name a handler method defined elsewhere in the class, and outputs that
 * give only a value type and are kept in fields. Last, it links the list objects held in
 * _Property_ fields to each other, so channels, access-control entries and users can reach the
 * client, user and profile lists.
 */
using System;
using System.Collections.Concurrent;
using System.Timers;
using System.Diagnostics;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using static Sydefen.Component.Definitions.Communication.SharedProperty;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MqttBroker;
using Sydefen.Definitions.MqttBridge;
using Sydefen.Definitions.MqttClient;


namespace Sydefen.ComponentProvider.Components.MqttBroker
{
    public partial class MqttBrokerComponent : SydefenComponent, IDataConfigAccess
    {

        #region Properties


        /// <summary>
        /// Fills every _sp field it registers, so any other code in the class that reads those
        /// fields depends on this method having run first.
        /// </summary>
        public override void InitStaticProperties()
        {
            // Base registration runs before anything here is added, so the base class's entries
            // come ahead of this component's in registration order.
            base.InitStaticProperties();

            // Each of the thirteen stored settings gets its name, its type, the same 0 argument
            // and a default. The list and config defaults are built with new on every call, so two
            // calls never receive the same default object.
            AddProperty("Channels", typeof(MqttBrokerChannelList), 0, new MqttBrokerChannelList());
            AddProperty("PayloadProfiles", typeof(DeviceProfileList), 0, new DeviceProfileList());
            AddProperty("BridgeChannels", typeof(MqttBridgeChannelList), 0, new MqttBridgeChannelList());
            AddProperty("Clients", typeof(MqttBrokerClientList), 0, new MqttBrokerClientList());
            AddProperty("Users", typeof(MqttUserList), 0, new MqttUserList());
            // The broker's own endpoint uses MqttBrokerConnectionConfig. The bridge connection on
            // the next line is typed MqttClientConnectionConfig, the client-side settings type.
            AddProperty("Connection", typeof(MqttBrokerConnectionConfig), 0, new MqttBrokerConnectionConfig());
            AddProperty("BridgeConnection", typeof(MqttClientConnectionConfig), 0, new MqttClientConnectionConfig());
            // DriverOnOff, PublishSystemStatistics and ActivatePlotter all default to false, so
            // they start switched off until configuration sets them.
            AddProperty("DriverOnOff", typeof(bool), 0, false);
            // MaxNumberOfTopics defaults to 200 and ValuesPerTopic to 100. Both are plain ints
            // with no bound checked here, so registration itself accepts zero or negative values.
            AddProperty("MaxNumberOfTopics", typeof(int), 0, 200);
            AddProperty("PublishSystemStatistics", typeof(bool), 0, false);
            AddProperty("ActivatePlotter", typeof(bool), 0, false);
            AddProperty("ValuesPerTopic", typeof(int), 0, 100);
            AddProperty("ClientAccessControl", typeof(MqttClientAccessControlChannelList), 0, new MqttClientAccessControlChannelList());

            // The four driver-connect inputs share the DriverConnectNetPacket type but each has
            // its own handler, so packets are kept apart by which input receives them. The CYTEZA
            // input is named without a suffix, unlike the others.
            _spDriverConnectCyteza = SharedProperties.AddSharedProperty(GetID, "SpDriverConnect", typeof(DriverConnectNetPacket),
                new[] { typeof(DriverConnectNetPacket) }, SpDriverConnectCytezaRecievedHandler, null, true, false);
            _spDriverConnectModbus = SharedProperties.AddSharedProperty(GetID, "SpDriverConnectModbus", typeof(DriverConnectNetPacket),
                new[] { typeof(DriverConnectNetPacket) }, SpDriverConnectModbusRecievedHandler, null, true, false);
            _spDriverConnectBacnetServer = SharedProperties.AddSharedProperty(GetID, "SpDriverConnectBacnetServer", typeof(DriverConnectNetPacket),
                new[] { typeof(DriverConnectNetPacket) }, SpDriverConnectBacnetServerRecievedHandler, null, true, false);
            _spDriverConnectBacnetClient = SharedProperties.AddSharedProperty(GetID, "SpDriverConnectBacnetClient", typeof(DriverConnectNetPacket),
                new[] { typeof(DriverConnectNetPacket) }, SpDriverConnectBacnetClientRecievedHandler, null, true, false);
            // Output registrations pass only a value type. The returned objects are stored in
            // _spOut fields so other parts of the class can publish through them. The topic count
            // is a long, while both topic listings are strings.
            _spOutKnownTopicsCount = SharedProperties.AddSharedProperty(GetID, "KnownTopicsCount", typeof(long), null, true);
            _spOutKnownTopics = SharedProperties.AddSharedProperty(GetID, "KnownTopics", typeof(string), null, true);
            _spOutKnownTopicsForListView = SharedProperties.AddSharedProperty(GetID, "KnownTopicsForListView", typeof(string), null, true);
            // Accepts only string values and routes them to SPHandler_SelectedTopicForPlotting.
            // The PlotData string output is registered right after it.
            _spInSelectedTopicForPlotting = SharedProperties.AddSharedProperty(GetID, "SelectedTopicForPlotting", new[] { typeof(string) }, SPHandler_SelectedTopicForPlotting, null, true, false);
            _spOutPlotData = SharedProperties.AddSharedProperty(GetID, "PlotData", typeof(string), null, true);

            // A single broker-wide flag. The per-user flags and the quota event text registered
            // below are separate outputs.
            _spOutTopicLimitReached = SharedProperties.AddSharedProperty(GetID, "TopicLimitReached", typeof(bool), null, true);

            _spOutAtLeastOneUserTopicLimitReached = SharedProperties.AddSharedProperty(GetID, "AtLeastOneUserTopicLimitReached", typeof(bool), null, true);
            _spOutAtLeastOneUserQuotaActive = SharedProperties.AddSharedProperty(GetID, "AtLeastOneUserQuotaActive", typeof(bool), null, true);
            _spOutQuotaEvents = SharedProperties.AddSharedProperty(GetID, "UserQuotaEvents", typeof(string), null, true);

            // The accepted type is object, so the registration places no limit on what a sender
            // passes. Any value reaches SPHandler_ResetUserQuotas.
            _spInResetQuotas = SharedProperties.AddSharedProperty(GetID, "ResetUserQuotas", new[] { typeof(object) }, SPHandler_ResetUserQuotas, null, true, false);

            // Declares DataPointBooleanValue as its own type and accepts either a plain bool or a
            // DataPointBooleanValue, so senders using either form reach SPHandler_DriverOnOff. It
            // is registered apart from the stored DriverOnOff setting above.
            _spInOutDriverOnOff = SharedProperties.AddSharedProperty(GetID, "Sp_DriverOnOff", typeof(DataPointBooleanValue),
                new[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, null, true, false);
            _spOutDebug = SharedProperties.AddSharedProperty(GetID, "Debug", typeof(string), null, true);

            // Accepts either a bool or a byte (0 to 255), and both go to the same handler,
            // SPHandler_DebugVerbose.
            _spInVerbose = SharedProperties.AddSharedProperty(GetID, "DebugVerbose", new[] { typeof(bool), typeof(byte) }, SPHandler_DebugVerbose, null, true, false);

            // State, EncryptedEpValid, UnencryptedEpValid and BridgeState are four separate
            // boolean outputs.
            _spOutState = SharedProperties.AddSharedProperty(GetID, "State", typeof(bool), null, true);
            _spOutEncryptedEpValid = SharedProperties.AddSharedProperty(GetID, "EncryptedEpValid", typeof(bool), null, true);
            _spOutUnencryptedEpValid = SharedProperties.AddSharedProperty(GetID, "UnencryptedEpValid", typeof(bool), null, true);
            _spOutBridgeState = SharedProperties.AddSharedProperty(GetID, "BridgeState", typeof(bool), null, true);

            // Another object-typed input, so any value sent to it reaches
            // SPHandler_ClearRetainStorage.
            _spInClearRetainStorage = SharedProperties.AddSharedProperty(GetID, "ClearRetainStorage", new[] { typeof(object) }, SPHandler_ClearRetainStorage, null, true, false);

            _spOutNumberOfClients = SharedProperties.AddSharedProperty(GetID, "NumberOfClients", typeof(uint), null, true);

            // User import and export come in two forms. The file inputs each take a string and
            // have their own handler. The CSV pair is ImportUser, which takes a string, and
            // ExportUserCsvTrigger, which takes any object; the ExportUserCsv string output is
            // registered beside them.
            _spInImportUserFile = SharedProperties.AddSharedProperty(GetID, "ImportUserFile", new[] { typeof(string) }, SPHandler_ImportUserFile, null, true, false);
            _spInExportUserFile = SharedProperties.AddSharedProperty(GetID, "ExportUserToFile", new[] { typeof(string) }, SPHandler_ExportUserFile, null, true, false);

            _spInImportUserCsv = SharedProperties.AddSharedProperty(GetID, "ImportUser", new[] { typeof(string) }, SPHandler_ImportUserCsv, null, true, false);
            _spInExportUserCsvTrigger = SharedProperties.AddSharedProperty(GetID, "ExportUserCsvTrigger", new[] { typeof(object) }, SPHandler_ExportUserCsv, null, true, false);
            _spOutExportUserCsv = SharedProperties.AddSharedProperty(GetID, "ExportUserCsv", typeof(string), null, true);

            //------------------------------------------ Acl
            _spInImportAclFile = SharedProperties.AddSharedProperty(GetID, "ImportAclFile", new[] { typeof(string) }, SPHandler_ImportAclFile, null, true, false);
            _spInExportAclFile = SharedProperties.AddSharedProperty(GetID, "ExportAclToFile", new[] { typeof(string) }, SPHandler_ExportAclFile, null, true, false);

            _spInImportAclCsv = SharedProperties.AddSharedProperty(GetID, "ImportAcl", new[] { typeof(string) }, SPHandler_ImportAclCsv, null, true, false);
            _spInExportAclCsvTrigger = SharedProperties.AddSharedProperty(GetID, "ExportAclCsvTrigger", new[] { typeof(object) }, SPHandler_ExportAclCsv, null, true, false);
            _spOutExportAclCsv = SharedProperties.AddSharedProperty(GetID, "ExportAclCsv", typeof(string), null, true);

            //------------------------------------------- user 
            _spInSendClientList = SharedProperties.AddSharedProperty(GetID, "SendClientList", new[] { typeof(object) }, SPHandler_PrintClientList, null, true, false);
            _spInSendExtendedClientList = SharedProperties.AddSharedProperty(GetID, "SendExtendedClientList", new[] { typeof(object) }, SPHandler_PrintClientListExtended, null, true, false);
            _spOutClientList = SharedProperties.AddSharedProperty(GetID, "ClientList", typeof(string), null, true);

            // Besides these two trigger inputs, ExportExtendedUserStats below also has an input.
            // Its results sit beside separate UserStats and ExtendedUserStats string outputs.
            _spInSendUserStats = SharedProperties.AddSharedProperty(GetID, "SendUserStats", new[] { typeof(object) }, SPHandler_PrintUserStats, null, true, false);
            _spInSendExtendedUserStats = SharedProperties.AddSharedProperty(GetID, "SendExtendedUserStats", new[] { typeof(object) }, SPHandler_PrintUserStatsExtended, null, true, false);
            _spOutUserStats = SharedProperties.AddSharedProperty(GetID, "UserStats", typeof(string), null, true);
            _spOutExtendedUserStats = SharedProperties.AddSharedProperty(GetID, "ExtendedUserStats", typeof(string), null, true);
            // Bound to SPHandler_PrintUserStatsExtended, the same handler as
            // SendExtendedUserStats, so a value on either input runs the same method.
            _spInExportExtendedUserStats = SharedProperties.AddSharedProperty(GetID, "ExportExtendedUserStats", new[] { typeof(object) }, SPHandler_PrintUserStatsExtended, null, true, false);

            // An object-typed trigger that runs SPHandler_ExportSubscriptions whatever value is
            // sent.
            _spInExportSubscriptions = SharedProperties.AddSharedProperty(GetID, "ExportSubscribedMessages", new[] { typeof(object) }, SPHandler_ExportSubscriptions, null, true, false);

            // Two uint counts are registered for subscribed topics: one plain and one suffixed
            // Unique.
            _spOutNumberOfSubscripedTopics = SharedProperties.AddSharedProperty(GetID, "NumberOfSubscripedTopics", typeof(uint), null, true);
            _spOutNumberOfSubscripedTopicsUnique = SharedProperties.AddSharedProperty(GetID, "NumberOfSubscripedTopicsUnique", typeof(uint), null, true);

            // Six Last* outputs, the six Current* outputs below and a Total output are all long
            // values. Together they form thirteen counters with no input of their own.
            _spOutNumberOfPublishedMessagesLastMinute = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesLastMinute", typeof(long), null, true);
            _spOutNumberOfPublishedMessagesLastHour = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesLastHour", typeof(long), null, true);
            _spOutNumberOfPublishedMessagesLastDay = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesLastDay", typeof(long), null, true);
            _spOutNumberOfPublishedMessagesLastWeek = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesLastWeek", typeof(long), null, true);
            _spOutNumberOfPublishedMessagesLastMonth = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesLastMonth", typeof(long), null, true);
            _spOutNumberOfPublishedMessagesLastYear = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesLastYear", typeof(long), null, true);

            _spOutNumberOfPublishedMessagesCurrentMinute = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesCurrentMinute", typeof(long), null, true);
            _spOutNumberOfPublishedMessagesCurrentHour = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesCurrentHour", typeof(long), null, true);
            _spOutNumberOfPublishedMessagesCurrentDay = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesCurrentDay", typeof(long), null, true);
            _spOutNumberOfPublishedMessagesCurrentWeek = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesCurrentWeek", typeof(long), null, true);
            _spOutNumberOfPublishedMessagesCurrentMonth = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesCurrentMonth", typeof(long), null, true);
            _spOutNumberOfPublishedMessagesCurrentYear = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesCurrentYear", typeof(long), null, true);
            _spOutNumberOfPublishedMessagesTotal = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesTotal", typeof(long), null, true);

            // This count is a uint, unlike the long counters above. NumberOfPublishedMessagesReset
            // is the only input registered in this group, and it takes any object for
            // SPHandler_ResetMessageCount.
            _spOutMessageCountPerHour = SharedProperties.AddSharedProperty(GetID, "NumberOfMessagesPerHour", typeof(uint), null, true);
            _spInNumberOfPublishedMessagesReset = SharedProperties.AddSharedProperty(GetID, "NumberOfPublishedMessagesReset", new[] { typeof(object) }, SPHandler_ResetMessageCount, null, true, false);

            // The last message is published both as one combined string and as separate timestamp,
            // topic, payload, client, QoS and retain outputs. QoS and retain are typed as strings
            // here, not as numbers or booleans.
            _spOutLastMessage = SharedProperties.AddSharedProperty(GetID, "LastMessageCombinedInfo", typeof(string), null, true);
            _spOutLastMessageTimestamp = SharedProperties.AddSharedProperty(GetID, "LastMessageTimestamp", typeof(DateTime), null, true);
            _spOutLastMessageTopic = SharedProperties.AddSharedProperty(GetID, "LastMessageTopic", typeof(string), null, true);
            _spOutLastMessagePayload = SharedProperties.AddSharedProperty(GetID, "LastMessagePayload", typeof(string), null, true);
            _spOutLastMessageClient = SharedProperties.AddSharedProperty(GetID, "LastMessageClient", typeof(string), null, true);
            _spOutLastMessageQos = SharedProperties.AddSharedProperty(GetID, "LastMessageQos", typeof(string), null, true);
            _spOutLastMessageRetain = SharedProperties.AddSharedProperty(GetID, "LastMessageRetain", typeof(string), null, true);

            // Retained messages are an int count. Uptime is published twice for both broker and
            // bridge: as a long and as a formatted string.
            _spOutRetainedMessages = SharedProperties.AddSharedProperty(GetID, "RetainedMessages", typeof(int), null, true);
            _spOutUpTime = SharedProperties.AddSharedProperty(GetID, "UpTime", typeof(long), null, true);
            _spOutUptimeBridge = SharedProperties.AddSharedProperty(GetID, "UpTimeBridge", typeof(long), null, true);
            _spOutUpTimeFormatted = SharedProperties.AddSharedProperty(GetID, "UpTimeFormatted", typeof(string), null, true);
            _spOutUptimeBridgeFormatted = SharedProperties.AddSharedProperty(GetID, "UpTimeBridgeFormatted", typeof(string), null, true);

            // The SpSys outputs are mostly uint counters. The exceptions are SpSysTime, which is a
            // DateTime, and SpSysVersion, which is a string.
            _spOutSysLoadBytesReceived = SharedProperties.AddSharedProperty(GetID, "SpSysLoadBytesReceived", typeof(uint), null, true);
            _spOutSysLoadBytesSent = SharedProperties.AddSharedProperty(GetID, "SpSysLoadBytesSent", typeof(uint), null, true);
            _spOutSysClientsConnected = SharedProperties.AddSharedProperty(GetID, "SpSysClientsConnected", typeof(uint), null, true);
            _spOutSysClientsMaximum = SharedProperties.AddSharedProperty(GetID, "SpSysClientsMaximum", typeof(uint), null, true);
            _spOutSysMessagesPublishReceived = SharedProperties.AddSharedProperty(GetID, "SpSysMessagesPublishReceived", typeof(uint), null, true);
            _spOutSysMessagesPublishSend = SharedProperties.AddSharedProperty(GetID, "SpSysMessagesPublishSend", typeof(uint), null, true);
            _spOutSysMessagesPublishDropped = SharedProperties.AddSharedProperty(GetID, "SpSysMessagesPublishDropped", typeof(uint), null, true);
            _spOutSysRetainedCount = SharedProperties.AddSharedProperty(GetID, "SpSysRetainedCount", typeof(uint), null, true);
            _spOutSysSubscriptionsCount = SharedProperties.AddSharedProperty(GetID, "SpSysSubscriptionsCount", typeof(uint), null, true);
            _spOutSysTime = SharedProperties.AddSharedProperty(GetID, "SpSysTime", typeof(DateTime), null, true);
            _spOutSysUptime = SharedProperties.AddSharedProperty(GetID, "SpSysUptime", typeof(uint), null, true);
            _spOutSysVersion = SharedProperties.AddSharedProperty(GetID, "SpSysVersion", typeof(string), null, true);


            // set static links
            _Property_Channels.Clients = _Property_Clients;
            _Property_Users.Clients = _Property_Clients;
            _Property_ClientAccessControlList.Users = _Property_Users;

            // Gives the channel list the profile list through _Profiles. This is the last link
            // made, after every registration above.
            _Property_Channels._Profiles = _Property_Profiles;
        }

        #endregion
    }
}
