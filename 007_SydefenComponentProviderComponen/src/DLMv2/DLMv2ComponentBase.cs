/*
 * Creates the component's shared properties and, as a separate step, records their MQTT topic
 * names. Two flags control this, so one pass over the list can create the properties, collect the
 * topic names, or do both. InitSharedProperties calls an AddSpAndMqttTopic overload once per
 * property. Each call first gives the name to AddMqttTopic when createTopicList is set. Then, when
 * addSps is set, it stores what SharedProperties.AddSharedProperty returns into the backing field
 * passed by ref. With both flags false nothing changes.
 */
using System;
using DataPackets;
using Sydefen.Definitions.DataPoint;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Base;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.DlmBridge;
using Sydefen.Definitions.ChargeHistoryBridge;

namespace Sydefen.ComponentProvider.Components.DLMv2
{
    public partial class DLMv2Component
    {

        #region Shared Property functions
        /// <summary>
        /// Goes through a fixed list of properties in order. Each internal name string is used as
        /// both the MQTT topic name and the shared property name, so changing a string here changes
        /// both. When addSps is false the ref fields keep their previous values. Callers that only
        /// build the topic list should not expect the fields to be set. When addSps is true, each
        /// field is reassigned with whatever SharedProperties.AddSharedProperty returns on that
        /// call.
        /// </summary>
        public void InitSharedProperties(bool addSps, bool createTopicList)
        {
            // A property that both sends and receives passes a sending type plus an array of
            // accepted incoming types. Here an incoming value may be a plain bool or a
            // DataPointBooleanValue, and both are handed to SPHandler_DriverOnOff.
            AddSpAndMqttTopic(ref _spInOutDriverOnOff, addSps, createTopicList, this.GetID, "SpDriverOnOff", typeof(bool), new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DriverOnOff, bIsStatic:true);
            AddSpAndMqttTopic(ref _spInUpdateTrigger, addSps, createTopicList, this.GetID, "UpdateTrigger", new Type[] { typeof(object) }, SPHandler_Update, bIsStatic:true);
            // Output-only entries give just a sending type and no handler. They match the public
            // overload, where the request delegate defaults to null.
            AddSpAndMqttTopic(ref _spOutDebugDlmAlgorithm, addSps, createTopicList, this.GetID, "Debug", typeof(string), bIsStatic:true);
            AddSpAndMqttTopic(ref _spOutDebugDlmAlgorithmVerbose, addSps, createTopicList, this.GetID, "DebugAlgoVerbose", typeof(string), bIsStatic:true);
            AddSpAndMqttTopic(ref _spOutDebug, addSps, createTopicList, this.GetID, "DebugComponent", typeof(string), bIsStatic:true);
            AddSpAndMqttTopic(ref _spOutCountdown, addSps, createTopicList, this.GetID, "Countdown", typeof(int), bIsStatic:true);
            AddSpAndMqttTopic(ref _spOutDebugMqtt, addSps, createTopicList, this.GetID, "DebugMqtt", typeof(string), bIsStatic:true);
            // The bridge property sends and accepts the same DlmBridgeData type, so a value can go
            // out and come back in the same shape.
            AddSpAndMqttTopic(ref _spInOutDlmBridge, addSps, createTopicList, this.GetID, "DlmBridge", typeof(DlmBridgeData), new Type[] { typeof(DlmBridgeData) }, SPHandler_DlmBridge, bIsStatic:true);
            AddSpAndMqttTopic(ref _spOutDistributionNames, addSps, createTopicList, this.GetID, "KnownDistributions", typeof(string), bIsStatic:true);
            AddSpAndMqttTopic(ref _spOutMqttConnected, addSps, createTopicList, this.GetID, "MqttConnected", typeof(bool), bIsStatic:true);
            AddSpAndMqttTopic(ref _spInDebugVerbose, addSps, createTopicList, this.GetID, "DebugVerbose", new Type[] { typeof(bool), typeof(DataPointBooleanValue) }, SPHandler_DebugVerbose, bIsStatic:true);
            AddSpAndMqttTopic(ref _spOutAtLeastOneStationIsCharging, addSps, createTopicList, this.GetID, "AtLeastOneChildActive", typeof(bool), bIsStatic:true);
            AddSpAndMqttTopic(ref _spUserExport, addSps, createTopicList, this.GetID, "UserExport", new Type[] { typeof(string) }, SPHandler_UserExport, bIsStatic:true);
            AddSpAndMqttTopic(ref _spOutUsersCsv, addSps, createTopicList, this.GetID, "UsersCsv", typeof(string), bIsStatic:true);
            AddSpAndMqttTopic(ref _spUserImport, addSps, createTopicList, this.GetID, "UserImport", new Type[] { typeof(string) }, SPHandler_UserImport, bIsStatic:true);
            AddSpAndMqttTopic(ref _spUserImportCsv, addSps, createTopicList, this.GetID, "UserImportCsv", new Type[] { typeof(string) }, SPHandler_UserImportCsv, bIsStatic:true);
            AddSpAndMqttTopic(ref _spUsersExportCsv, addSps, createTopicList, this.GetID, "UserExportCsv", new Type[] { typeof(object) }, SPHandler_ExportUsersCsv, bIsStatic:true);
            // The admin address is a string in both directions, so a received value can also be
            // sent back out under the same name.
            AddSpAndMqttTopic(ref _spInOutAdminMail, addSps, createTopicList, this.GetID, "AdminEmail", typeof(string), new Type[] { typeof(string) }, SPHandler_AdminMail, bIsStatic:true);
            AddSpAndMqttTopic(ref _spInOutAlternativeMail, addSps, createTopicList, this.GetID, "AlternativeEmail", typeof(string), new Type[] { typeof(string) }, SPHandler_AlternativeMail, bIsStatic:true);
            AddSpAndMqttTopic(ref _spInSendMonthToDateLogsToAdmin, addSps, createTopicList, this.GetID, "SendLogsNow", new Type[] { typeof(bool) }, SPHandler_SendAllOrMonthToDateLogsToAdmin, bIsStatic:true);
            AddSpAndMqttTopic(ref _spInSendLastMonthLogsAll, addSps, createTopicList, this.GetID, "SendLastMonthLogs", new Type[] { typeof(bool) }, SPHandler_SendLastMonthLogs, bIsStatic:true);
            AddSpAndMqttTopic(ref _spInExportMqttTopics, addSps, createTopicList, this.GetID, "ExportMqttTopics", new Type[] { typeof(string) }, SPHandler_ExportMqttTopics, bIsStatic:true);
            AddSpAndMqttTopic(ref _spInStartRemainingCurrentSharingTimer, addSps, createTopicList, this.GetID, "StartRemainingCurrentSharing", new Type[] { typeof(bool) }, SPHandler_StartRemainingCurrentSharingTimer, bIsStatic:true);
            AddSpAndMqttTopic(ref _spInOutMailerActive, addSps, createTopicList, this.GetID, "SpEnableMailer", typeof(bool), new Type[] { typeof(bool) }, SPHandler_MailerActive, bIsStatic:true);
            AddSpAndMqttTopic(ref _spInOutSendMailsToUserOnSuspend, addSps, createTopicList, this.GetID, "SpSendMailsToUserOnSuspend", typeof(bool), new Type[] { typeof(bool) }, SPHandler_SendMailsToUserOnSuspend, bIsStatic:true);
            AddSpAndMqttTopic(ref _spInOutSendMailsToUserOnTxDone, addSps, createTopicList, this.GetID, "SpSendMailsToUserOnTxDone", typeof(bool), new Type[] { typeof(bool) }, SPHandler_SendMailsToUserOnTxDone, bIsStatic:true);




            // ID-Tag Configuration
            AddSpAndMqttTopic(ref _spIdTag_Ids, addSps, createTopicList, this.GetID, "IdTag_Ids", typeof(string));
            // From here on bIsStatic is not passed, so on the overloads shown it takes its default
            // of true, the same as the entries above.
            AddSpAndMqttTopic(ref _spIdTag_Id, addSps, createTopicList, this.GetID, "IdTag_Id", typeof(string), new Type[] { typeof(string) }, SPHandler_IdTag_Id);
            AddSpAndMqttTopic(ref _spIdTag_Username, addSps, createTopicList, this.GetID, "IdTag_Username", typeof(string), new Type[] { typeof(string) }, SPHandler_IdTag_Username);
            AddSpAndMqttTopic(ref _spIdTag_ExpirationDate, addSps, createTopicList, this.GetID, "IdTag_ExpirationDate", typeof(string), new Type[] { typeof(string) }, SPHandler_IdTag_ExpirationDate);
            AddSpAndMqttTopic(ref _spIdTag_RestrictToChargePoints, addSps, createTopicList, this.GetID, "IdTag_RestrictToChargePoints", typeof(bool), new Type[] { typeof(bool) }, SPHandler_IdTag_RestrictToChargePoints);
            AddSpAndMqttTopic(ref _spIdTag_AllowedChargePoints, addSps, createTopicList, this.GetID, "IdTag_AllowedChargePoints", typeof(string), new Type[] { typeof(string) }, SPHandler_IdTag_AllowedChargePoints);
            // This entry passes false instead of createTopicList, so it never gets an MQTT topic
            // whatever the caller asks. Only the shared property is created, when addSps is set. A
            // null sending type with a receiving array makes the property receive-only.
            AddSpAndMqttTopic(ref _spIdTag_ToggleAllowedChargePoint, addSps, false, this.GetID, "IdTag_ToggleAllowedChargePoint", null, new Type[] { typeof(string) }, SPHandler_IdTag_ToggleAllowedChargePoint);
            AddSpAndMqttTopic(ref _spIdTag_AddAllowedChargePoint, addSps, false, this.GetID, "IdTag_AddAllowedChargePoint", null, new Type[] { typeof(string) }, SPHandler_IdTag_AddAllowedChargePoint);
            AddSpAndMqttTopic(ref _spIdTag_RemoveAllowedChargePoint, addSps, false, this.GetID, "IdTag_RemoveAllowedChargePoint", null, new Type[] { typeof(string) }, SPHandler_IdTag_RemoveAllowedChargePoint);
            AddSpAndMqttTopic(ref _spIdTag_AllowedChargePointsNone, addSps, false, this.GetID, "IdTag_AllowedChargePointsNone", null, new Type[] { typeof(object) }, SPHandler_IdTag_AllowedChargePointsNone);
            AddSpAndMqttTopic(ref _spIdTag_AllowedChargePointsAll, addSps, false, this.GetID, "IdTag_AllowedChargePointsAll", null, new Type[] { typeof(object) }, SPHandler_IdTag_AllowedChargePointsAll);
            // This is the reverse shape: a sending type with null receiving types and a null
            // handler, so the list is only sent out. It matches the private overload, because the
            // public one would need null for a bool parameter.
            AddSpAndMqttTopic(ref _spIdTag_AllowedChargePointsList, addSps, false, this.GetID, "IdTag_AllowedChargePointsList", typeof(string), null, null);
            // This property is receive-only and has no topic. It takes a string and passes it to
            // SPHandler_IdTag_KnownChargePoints.
            AddSpAndMqttTopic(ref _spIdTag_KnownChargePoints, addSps, false, this.GetID, "IdTag_KnownChargePoints", null, new Type[] { typeof(string) }, SPHandler_IdTag_KnownChargePoints);
            AddSpAndMqttTopic(ref _spIdTag_RestrictByCalendar, addSps, createTopicList, this.GetID, "IdTag_RestrictByCalendar", typeof(bool), new Type[] { typeof(bool) }, SPHandler_IdTag_RestrictByCalendar);
            AddSpAndMqttTopic(ref _spIdTag_MailAddress, addSps, createTopicList, this.GetID, "IdTag_MailAddress", typeof(string), new Type[] { typeof(string) }, SPHandler_IdTag_MailAddress);
            AddSpAndMqttTopic(ref _spIdTag_SendMailAfterTransaction, addSps, createTopicList, this.GetID, "IdTag_SendMailAfterTransaction", typeof(bool), new Type[] { typeof(bool) }, SPHandler_IdTag_SendMailAfterTransaction);
            AddSpAndMqttTopic(ref _spIdTag_SendMonthly, addSps, createTopicList, this.GetID, "IdTag_SendMonthly", typeof(bool), new Type[] { typeof(bool) }, SPHandler_IdTag_SendMonthly);
            AddSpAndMqttTopic(ref _spIdTag_Priority, addSps, createTopicList, this.GetID, "IdTag_Priority", typeof(int), new Type[] { typeof(int) }, SPHandler_IdTag_Priority);
            AddSpAndMqttTopic(ref _spIdTag_MinCurrent, addSps, createTopicList, this.GetID, "IdTag_MinCurrent", typeof(int), new Type[] { typeof(int) }, SPHandler_IdTag_MinCurrent);
            AddSpAndMqttTopic(ref _spIdTag_MaxCurrent, addSps, createTopicList, this.GetID, "IdTag_MaxCurrent", typeof(int), new Type[] { typeof(int) }, SPHandler_IdTag_MaxCurrent);
            // The accepted type is object, so any incoming value reaches SPHandler_IdTag_PvOnly
            // without type restriction here. This entry is also kept off the topic list.
            AddSpAndMqttTopic(ref _spIdTag_PvOnly, addSps, false, this.GetID, "IdTag_PvOnly", null, new Type[] { typeof(object) }, SPHandler_IdTag_PvOnly);
            AddSpAndMqttTopic(ref _spIdTag_Store, addSps, createTopicList, this.GetID, "IdTag_Store", new Type[] { typeof(bool) }, SPHandler_IdTag_Store);
            AddSpAndMqttTopic(ref _spIdTag_Delete, addSps, createTopicList, this.GetID, "IdTag_Delete", new Type[] { typeof(bool) }, SPHandler_IdTag_Delete);
            AddSpAndMqttTopic(ref _spIdTag_TempUpdate, addSps, createTopicList, this.GetID, "IdTag_TempUpdate", new Type[] { typeof(object) }, SPHandler_IdTag_TemporarryUpdate);
            // This property is output-only. It gets a topic only when createTopicList is true, and
            // it has no request delegate.
            AddSpAndMqttTopic(ref _spOutUserFileExported, addSps, createTopicList, this.GetID, "UserFileExported", typeof(string));

            // Like DlmBridge, this property sends and accepts the same ChargeHistoryBridgeData
            // type and passes incoming values to SPHandler_ChargeHistoryBridge.
            AddSpAndMqttTopic(ref _spInOutChargeHistoryBridge, addSps, createTopicList, this.GetID, "ChargeHistoryBridge", typeof(ChargeHistoryBridgeData), new Type[] { typeof(ChargeHistoryBridgeData) }, SPHandler_ChargeHistoryBridge);

            // do not create Mqttopic, even though some SPs have "false",
            // because we don't want (and can't anyways) to store the data !
            AddSpAndMqttTopic(ref _spInExportDataBase, addSps, false, this.GetID, "ExportDataBase", new Type[] { typeof(string) }, SPHandler_ExportDataBase);
            AddSpAndMqttTopic(ref _spInImportDataBase, addSps, false, this.GetID, "ImportDataBase", new Type[] { typeof(string) }, SPHandler_ImportDataBase);
            AddSpAndMqttTopic(ref _spInClearDataBase, addSps, false, this.GetID, "ClearDataBase", new Type[] { typeof(object) }, SPHandler_ClearDataBase);
            // LimitAllStationsToMinimum follows the same rule as the database commands: false is
            // passed for the topic flag, so it never appears in the MQTT topic list.
            AddSpAndMqttTopic(ref _spInLimitAllStationsToMinimum, addSps, false, this.GetID, "LimitAllStationsToMinimum", new Type[] { typeof(bool) }, SPHandler_LimitAllStations);
        }



        /// <summary>
        /// This is the full overload for properties with a receive side. tpSending may be null for
        /// a receive-only property, and tpReceiving and recv may be null for a send-only one. Both
        /// cases occur in InitSharedProperties. The optional request delegate, static flag and
        /// restore flag are forwarded unchanged.
        /// </summary>
        private void AddSpAndMqttTopic(ref SharedProperty sp, bool addSps, bool createTopicList, GetComponentIDDelegate delcompid, string sInternalSPName, Type tpSending, Type[] tpReceiving, SharedProperty.ReceivedValueFromCommunicationFrameworkDelegate recv,
            SharedProperty.RequestValueFromCommunicationFrameworkDelegate reqv = null, bool bIsStatic = true, bool RestoreNetValue = false)
        {
            // Topic registration does not depend on addSps and runs first. It only passes the name
            // on and never touches sp, so a topic can exist for a property that this call does not
            // create.
            if (createTopicList)
            {
                AddMqttTopic(sInternalSPName);
            }
            if (addSps)
            {
                // RestoreNetValue stays false unless a caller sets it, and no call in
                // InitSharedProperties passes it. sp is only assigned here, so when addSps is
                // false the caller's field keeps its old value.
                sp = SharedProperties.AddSharedProperty(delcompid, sInternalSPName, tpSending, tpReceiving, recv, reqv, bIsStatic, RestoreNetValue);
            }
        }
        /// <summary>
        /// This overload is for send-only properties: it takes a sending type and an optional
        /// request delegate but no receiving types or handler. It is public, unlike the full
        /// overload. It follows the same rules: topic first when createTopicList is set, then
        /// property creation only when addSps is set.
        /// </summary>
        public void AddSpAndMqttTopic(ref SharedProperty sp, bool addSps, bool createTopicList, GetComponentIDDelegate delcompid, string sInternalSPName, Type tpSending, SharedProperty.RequestValueFromCommunicationFrameworkDelegate vreq = null, bool bIsStatic = true)
        {
            if (createTopicList)
            {
                // The topic is recorded under the same internal name the shared property gets, so
                // both sides use one identifier.
                AddMqttTopic(sInternalSPName);
            }
            if (addSps)
            {
                // This calls the AddSharedProperty form without receiving types, so no incoming
                // value is wired to a handler by this call. vreq is passed through, and it is null
                // unless a caller supplies it.
                sp = SharedProperties.AddSharedProperty(delcompid, sInternalSPName, tpSending, vreq, bIsStatic);
            }
        }

        #endregion


    }
}
