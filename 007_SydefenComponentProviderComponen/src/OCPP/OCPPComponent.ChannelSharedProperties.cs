/*
 * Builds the shared properties for every configured OCPP channel, separate meter and proxy backend
 * by calling AddSpAndMqttTopic once per property. Each name comes from a HelperFunctions builder
 * that combines the owner's name with a suffix key and, for connector and meter entries, a
 * connector index, a phase and a measurand. One lastSp reference is passed by ref through every
 * call, first for channels, then meters, then proxies, so the order of calls is part of the
 * result. Some entries pass only a value type. Others also name a handler and the input types it
 * takes.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentUtils.OCPP.V16.Core;
using Sydefen.Definitions.Calendar;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.OCPP;
using System;
using System.Collections.Generic;
using HelperFunctions = Sydefen.Definitions.OCPP.HelperFunctions;

namespace Sydefen.ComponentProvider.Components.OCPP
{
  public partial class OCPPComponent : SydefenComponent, IDataConfigAccess, IDataStoreAccess
  {

    #region Static dynamic SPs

    /// <summary>
    /// Both flags are passed unchanged to every AddSpAndMqttTopic call, so one choice applies to
    /// the whole pass; the defaults pass addSps true and createTopicList false. Which entries are
    /// produced depends only on the current contents of _Property_Channels, _Property_Meters and
    /// _Property_ProxyBackends and on each channel's NumberOfConenctors. Calling the method again
    /// after those change produces the matching set. An empty collection adds nothing for its
    /// group.
    /// </summary>
    private void InitDynamicProperties(bool addSps = true, bool createTopicList = false)
    {
      // lastSp starts as null and is never reset between channels, meters or proxies. Each call
      // receives by ref whatever the previous call left in it, so inserting, removing or
      // reordering a call changes what every later call sees.
      Sydefen.Component.Definitions.Communication.SharedProperty lastSp = null;
      // Per channel the order is: fixed channel-level entries, a first connector pass for status,
      // two channel-wide aggregates, a second connector pass for transactions and metering,
      // channel-level request entries, and a third connector pass for per-connector requests.
      foreach (OCPPChannel channel in this._Property_Channels.Values)
      {
        // Plain entries like this one pass just a value type after the name, with no input types
        // and no handler.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixMessages"),
                          typeof(string));

        // This entry passes null where others pass a value type. Its only declared types are the
        // single string input listed alongside SpHandler_SendMessage.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixSendMessage"),
                          null, new[] { typeof(string) },
                          SpHandler_SendMessage);

        // StationId declares string both as its value type and as its single input type, together
        // with SpHandler_StationId.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDefinedStationId"),
                          typeof(string), new[] { typeof(string) },
                          SpHandler_StationId);



        // StationOnOff follows the same symmetric pattern with bool: a bool value, a bool input
        // and its own handler.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixStationOnOff"),
                          typeof(bool), new[] { typeof(bool) },
                          SpHandler_StationOnOff);
        // DisableBackend passes null for the value type, unlike its neighbours, so only its bool
        // input list and SpHandler_DisableBackend are declared.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDisableBackend"),
                          null, new[] { typeof(bool) },
                          SpHandler_DisableBackend
                          );
        // The override flag pairs a bool value with a bool input and a dedicated handler, so it is
        // declared independently of the authorization flag that follows.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixOverrideBackendLocalAuthorization"),
                          typeof(bool), new[] { typeof(bool) },
                          SpHandler_OverrideBackendLocalAuthorization
                          );
        // AuthorizationActive routes its bool input to SpHandler_EnableAuthorization. The handler
        // name and the suffix key differ, so search for both when tracing this setting.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixAuthorizationActive"),
                          typeof(bool), new[] { typeof(bool) },
                          SpHandler_EnableAuthorization
                          );


        // The next four are value-only entries: history as string, NumberOfConnectors as int, and
        // two connection flags as bool.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixHistory"),
                          typeof(string));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixNumberOfConnectors"),
                          typeof(int));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixConnected"),
                          typeof(bool));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixBackendConnected"),
                          typeof(bool));

        // The calendar entry uses CalendarToEditorData as both its value type and its sole input
        // type, and names SPHandler_Calendar. new Type[1] { ... } builds the same one-element
        // array that new[] builds elsewhere. Its key is SpSuffixCalendarEditor and is passed
        // exactly as written.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpSuffixCalendarEditor"),
                          typeof(CalendarToEditorData), new Type[1] { typeof(CalendarToEditorData) }, SPHandler_Calendar);


        // These are value-only string entries for the last accepted and last rejected ids,
        // followed by firmware version, meter type, vendor, model and serial. A bool heartbeat
        // flag and a string data-transfer request come after them.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastIdAccepted"),
                          typeof(string));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLastIdRejected"),
                          typeof(string));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixFwVersion"),
                          typeof(string));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixMeterType"),
                          typeof(string));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixVendor"),
                          typeof(string));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixModel"),
                          typeof(string));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixSerial"),
                          typeof(string));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixHeartbeat"),
                          typeof(bool));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDataTransferRequest"),
                          typeof(string));
        // First connector pass. The bound is inclusive, so index 0 is covered along with every
        // numbered connector. With NumberOfConenctors = 2 the loop runs for c = 0, 1 and 2, and
        // each pass adds 36 status properties, 108 in total for the channel. With 0, only index 0
        // is covered. With a negative value the body never runs, but the channel-level entries
        // around the loop are still added.
        for (int c = 0; c <= channel.NumberOfConenctors; c++)
        {
          // Status names come from GetStatusSpNameFromChannelName with the connector index, so
          // each index gets its own copy. The state is offered three ways: as a string, as an int
          // number, and as a separate int number under the Ocpp suffix key.
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                            GetID,
                            HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatus"),
                            typeof(string));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusNumber"),
                          typeof(int));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusNumberOcpp"),
                          typeof(int));
          // A combined charging flag comes first. Then there is one bool per state: available,
          // charging, faulted, finishing, preparing, reserved, suspended EV, suspended EVSE and
          // unavailable. None of these declares an input type or a handler.
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusChargingCombined"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusAvailable"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusCharging"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusFaulted"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusFinishing"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusPreparing"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusReserved"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusSuspendedEV"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusSuspendedEVSE"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusUnavailable"),
                          typeof(bool));

          // Plug state is declared as an int, followed by two bool flags for not connected and for
          // connected-and-closed.
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusPlugState"),
                          typeof(int));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusPlugStateNotConnected"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusPlugStateConnectedAndClosed"),
                          typeof(bool));

          // Error details start with the error code and error info as strings. One bool per error
          // code follows, from connector lock failure through weak signal, including NoError and
          // OtherError. The vendor error code and vendor id close the block as strings.
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCode"),
                          typeof(string));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorInfo"),
                          typeof(string));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeConnectorLockFailure"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "EVCommunicationError"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeGroundFailure"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeHighTemperature"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeInternalError"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeLocalListConflict"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeNoError"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeOtherError"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeOverCurrentFailure"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeOverVoltage"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodePowerMeterFailure"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodePowerSwitchFailure"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeReaderFailure"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeResetFailure"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeUnderVoltage"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusErrorCodeWeakSignal"),
                          typeof(bool));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusVendorErrorCode"),
                          typeof(string));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, c, "SpNameSuffixStatusVendorId"),
                          typeof(string));
        }
        // The two aggregate flags are added once per channel, after the first connector pass
        // rather than inside it. They pass connector index 0 to the status name builder, so they
        // are named alongside the index-0 status entries.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, 0, "SpNameSuffixStatusAtLeastOneCharging"),
                          typeof(bool));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetStatusSpNameFromChannelName(channel.Name, 0, "SpNameSuffixStatusAtLeastOneError"),
                          typeof(bool));
        // Second connector pass, again inclusive of index 0. Transaction and energy entries are
        // added only for numbered connectors, then metering entries for every index. Each index
        // gets 26 double metering properties (8 import, 4 voltage, 1 energy register, 8 export, 5
        // totals). For c > 0, 9 transaction and energy entries come first. With NumberOfConenctors
        // = 2 this gives 26 + 2 × 35 = 96 properties.
        for (int c = 0; c <= channel.NumberOfConenctors; c++)
        {
          // Index 0 is skipped here, so it gets no transaction, timestamp or total-energy
          // property. These names use GetSpNameFromChannelName with the index as a third argument,
          // not the status name builder.
          if (c > 0)
          {
            // The four transaction figures are value-only ints: the id, energy at start, energy at
            // end and energy transferred.
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionId", c),
                              typeof(int));
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionEnergyAtStart", c),
                              typeof(int));
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionEnergyAtEnd", c),
                              typeof(int));
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetSpNameFromChannelName(channel.Name, "TransactionEnergyTransfered", c),
                              typeof(int));

            // The last and first transaction timestamps use DateTime as their value type.
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetSpNameFromChannelName(channel.Name, "LastTransactionTimestamp", c),
                              typeof(DateTime));
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetSpNameFromChannelName(channel.Name, "FirstTransactionTimestamp", c),
                              typeof(DateTime));

            // TotalEnergyMeter is value-only.
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetSpNameFromChannelName(channel.Name, "TotalEnergyMeter", c),
                              typeof(int));
            // TotalEnergyMeterReset declares no value type and takes any object through
            // SpHandler_ResetTotalEnergy.
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetSpNameFromChannelName(channel.Name, "TotalEnergyMeterReset", c),
                              null, new[] { typeof(object) },
                              SpHandler_ResetTotalEnergy);
            // TotalEnergyMeterReal both declares an int value and accepts an int input through
            // SpHandler_SetTotalEnergy.
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetSpNameFromChannelName(channel.Name, "TotalEnergyMeterReal", c),
                              typeof(int), new[] { typeof(int) },
                              SpHandler_SetTotalEnergy);
          }

          // The phase lists are rebuilt on each pass with the same contents. Import current and
          // import active power use L1, L2, L3 and N, giving 8 entries per index.
          List<SampledValuePhase> detailPhasesImport = new System.Collections.Generic.List<SampledValuePhase>
          {
            SampledValuePhase.L1,
            SampledValuePhase.L2,
            SampledValuePhase.L3,
            SampledValuePhase.N,
          };
          foreach (SampledValuePhase phase in detailPhasesImport)
          {
            // Meter names combine the channel name, the connector index, the phase enum's
            // ToString() and the measurand enum's ToString(). Renaming a SampledValuePhase or
            // SampledValueMeasurand member therefore changes the strings handed to
            // GetMeterSpNameFromChannelName. For example, phase L2 with Current_Import passes "L2"
            // and "Current_Import".
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, c, phase.ToString(), SampledValueMeasurand.Current_Import.ToString()),
                              typeof(double));
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, c, phase.ToString(), SampledValueMeasurand.Power_Active_Import.ToString()),
                              typeof(double));
          }

          // Voltage uses the phases L1N, L2N and L3N plus N instead of L1 to L3, giving 4 entries.
          List<SampledValuePhase> detailPhasesVoltage = new System.Collections.Generic.List<SampledValuePhase>
          {
            SampledValuePhase.L1N,
            SampledValuePhase.L2N,
            SampledValuePhase.L3N,
            SampledValuePhase.N,
          };
          foreach (SampledValuePhase phase in detailPhasesVoltage)
          {
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, c, phase.ToString(), SampledValueMeasurand.Voltage.ToString()),
                              typeof(double));
          }
          // The energy register is declared only for N, a single entry per index.
          List<SampledValuePhase> detailPhasesEnergy = new System.Collections.Generic.List<SampledValuePhase>
          {
            SampledValuePhase.N,
          };
          foreach (SampledValuePhase phase in detailPhasesEnergy)
          {
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, c, phase.ToString(), SampledValueMeasurand.Energy_Active_Import_Register.ToString()),
                              typeof(double));
          }
          // Export current and export active power use the same four phases as import, adding
          // another 8 entries.
          List<SampledValuePhase> detailPhasesExport = new System.Collections.Generic.List<SampledValuePhase>
          {
            SampledValuePhase.L1,
            SampledValuePhase.L2,
            SampledValuePhase.L3,
            SampledValuePhase.N,
          };
          foreach (SampledValuePhase phase in detailPhasesExport)
          {
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, c, phase.ToString(), SampledValueMeasurand.Current_Export.ToString()),
                              typeof(double));
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, c, phase.ToString(), SampledValueMeasurand.Power_Active_Export.ToString()),
                              typeof(double));
          }
          // Offered current, offered power, power factor, SoC and temperature are declared only
          // for N, 5 entries per index. Every metering entry in this pass is a value-only double.
          List<SampledValuePhase> detailPhasesTotal = new System.Collections.Generic.List<SampledValuePhase>
          {
            SampledValuePhase.N,
          };
          foreach (SampledValuePhase phase in detailPhasesTotal)
          {
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, c, phase.ToString(), SampledValueMeasurand.Current_Offered.ToString()),
                              typeof(double));
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, c, phase.ToString(), SampledValueMeasurand.Power_Offered.ToString()),
                              typeof(double));
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, c, phase.ToString(), SampledValueMeasurand.Power_Factor.ToString()),
                              typeof(double));
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, c, phase.ToString(), SampledValueMeasurand.SoC.ToString()),
                              typeof(double));
            AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                              GetID,
                              HelperFunctions.GetMeterSpNameFromChannelName(channel.Name, c, phase.ToString(), SampledValueMeasurand.Temperature.ToString()),
                              typeof(double));
          }
        }




        // Channel-level request entries each pass null as the value type and share
        // SpHandler_RequestTrigger, so here only the property name tells them apart. Clear cache,
        // get local list version, hard reset, soft reset and clear profiles take an object input.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestClearCache"),
                          null, new[] { typeof(object) },
                          SpHandler_RequestTrigger);

        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestGetLocalListVersion"),
                          null, new[] { typeof(object) },
                          SpHandler_RequestTrigger);
        // LocalListVersion is the only value-only entry in this run of requests, an int placed
        // right after the request that shares its subject.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixLocalListVersion"),
                          typeof(int));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestResetHard"),
                                                  null, new[] { typeof(object) },
                                                  SpHandler_RequestTrigger);
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestResetSoft"),
                                                  null, new[] { typeof(object) },
                                                  SpHandler_RequestTrigger);
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestClearProfiles"),
                                                  null, new[] { typeof(object) },
                                                  SpHandler_RequestTrigger);
        // Sending a local list and requesting a firmware update take a string input instead of an
        // object.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestSendLocalList"),
                                                  null, new[] { typeof(string) },
                                                  SpHandler_RequestTrigger);
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestFWUpdate"),
                                                  null, new[] { typeof(string) },
                                                  SpHandler_RequestTrigger);
        // FWUpdateStatus is a value-only string.
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixFWUpdateStatus"),
                                                  typeof(string));

        // Third connector pass, inclusive of index 0 like the others, so every per-connector
        // request also exists for index 0. Each index adds 14 entries; with NumberOfConenctors = 2
        // that makes 42.
        for (int c = 0; c <= channel.NumberOfConenctors; c++)
        {
          // Unlock connector takes an object. Names in this pass use GetSpNameFromChannelName with
          // the connector index, as the transaction entries do.
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                    GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestUnlockConnector", c),
                                                    null, new[] { typeof(object) },
                                                    SpHandler_RequestTrigger);
          // Input types differ by request: set available takes a bool, cancel reservation and the
          // reserve-now id take an int, and reserve now and remote start take a string.
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                    GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequesttSetAvailable", c),
                                                    null, new[] { typeof(bool) },
                                                    SpHandler_RequestTrigger);
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                    GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestCancelReservation", c),
                                                    null, new[] { typeof(int) },
                                                    SpHandler_RequestTrigger);
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                    GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestReserveNowSetId", c),
                                                    null, new[] { typeof(int) },
                                                    SpHandler_RequestTrigger);
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                    GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestReserveNow", c),
                                                    null, new[] { typeof(string) },
                                                    SpHandler_RequestTrigger);
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                    GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestRemoteStartTransaction", c),
                                                    null, new[] { typeof(string) },
                                                    SpHandler_RequestTrigger);
          // Remote stop lists two accepted input types, object and int, in that order.
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                    GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestRemoteStopTransaction", c),
                                                    null, new[] { typeof(object), typeof(int) },
                                                    SpHandler_RequestTrigger);

          // Two entries in this pass use their own handlers instead of SpHandler_RequestTrigger:
          // setting the maximum current, which takes a double through SpHandler_SetMaxCurrent, and
          // the DLM entry below.
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixSetMaxCurrent", c),
                          null, new[] { typeof(double) },
                                                                  SpHandler_SetMaxCurrent);
          // Clear profiles exists both at channel level and here per connector. The two calls
          // differ only in the connector index passed to the name builder.
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                    GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestClearProfiles", c),
                                                    null, new[] { typeof(object) },
                                                    SpHandler_RequestTrigger);
          // The DLM entry uses DLMStationData as both its value type and its sole input type, and
          // names SPHandler_Dlm.
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixDlm", c),
                          typeof(DLMStationData), new[] { typeof(DLMStationData) },
                                                                  SPHandler_Dlm);
          // Two value-only strings hold the charge power plot, one of them under the Http suffix
          // key.
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargePowerPlot", c),
                          typeof(string));
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                          GetID,
                          HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixChargePowerPlotHttp", c),
                          typeof(string));
          // The forced free charge request lists object and string as inputs. It and the composite
          // schedule request close the pass, both going to SpHandler_RequestTrigger.
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                    GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestTemoraryForceFreeCharge", c),
                                                    null, new[] { typeof(object), typeof(string) },
                                                    SpHandler_RequestTrigger);
          AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                    GetID,
                                                    HelperFunctions.GetSpNameFromChannelName(channel.Name, "SpNameSuffixRequestCompositeSchedule", c),
                                                    null, new[] { typeof(object) },
                                                    SpHandler_RequestTrigger);
        }
      }

      // Separate meters are named through GetSeperateMeterSpNameFromChannelName from the meter's
      // Name alone and add 4 entries each, all using long. The meter value entry has no value type
      // and a long input for SpHandler_MeterValueTrigger. The last-period value both declares a
      // long and accepts one through SpHandler_MeterValueSetLastPeriodValue. The current-period
      // and last-period consumption entries are value-only.
      foreach (OCPPMeter meter in this._Property_Meters.Values)
      {
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetSeperateMeterSpNameFromChannelName(meter.Name, "SpNameSuffixMeterValue"),
                                                  null, new[] { typeof(long) },
                                                  SpHandler_MeterValueTrigger);
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetSeperateMeterSpNameFromChannelName(meter.Name, "SpNameSuffixMeterSetLastPeriodValue"),
                                                  typeof(long), new[] { typeof(long) },
                                                  SpHandler_MeterValueSetLastPeriodValue);
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetSeperateMeterSpNameFromChannelName(meter.Name, "SpNameSuffixMeterConsumptionCurrentPeriod"),
                                                  typeof(long));
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetSeperateMeterSpNameFromChannelName(meter.Name, "SpNameSuffixMeterConsumptionLastPeriod"),
                                                  typeof(long));
      }

      // Proxy backends come last, named through GetProxySpNameFromChannelName, and add 3 entries
      // each. The required, transparent and local-authorization entries each pair a bool value
      // with a bool input and their own handler.
      foreach (OCPPProxyConfig proxy in this._Property_ProxyBackends.Values)
      {
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetProxySpNameFromChannelName(proxy.Name, "SpNameSuffixBackendRequired"),
                                                  typeof(bool), new[] { typeof(bool) },
                                                  SpHandler_BackendRequired);
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetProxySpNameFromChannelName(proxy.Name, "SpNameSuffixBackendTransparent"),
                                                  typeof(bool), new[] { typeof(bool) },
                                                  SpHandler_BackendTransparent);
        AddSpAndMqttTopic(ref lastSp, addSps, createTopicList,
                                                  GetID,
                                                  HelperFunctions.GetProxySpNameFromChannelName(proxy.Name, "SpNameSuffixBackendLocalAuthorization"),
                                                  typeof(bool), new[] { typeof(bool) },
                                                  SpHandler_BackendLocalAuthorization);
      }
    }



    #endregion
  }

}
