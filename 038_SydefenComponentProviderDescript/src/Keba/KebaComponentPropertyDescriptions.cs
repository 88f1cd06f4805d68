/*
 * Registers the property descriptions of the KebaComponent component type, then sets the display
 * order of a few of its settings. InitPropertyDescriptions first runs the base registration. It
 * then adds one description per property. Each description gets a display name and description
 * text looked up in PDRes by a "Keba."-prefixed key, the flag value PropertyFlags.None, and either
 * an IntegerRangeValidationRule or null. SortProperties is called at the very end, after every
 * description exists. It calls AddBasicProperties and then puts nine settings into the settings
 * category in a fixed order.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.Keba
{
    /// <summary>
    /// The members AddPropertyDescription, AddBasicProperties and AddToSortOrder are called
    /// unqualified but are not defined here, so they come from ComponentTypePropertyDescriptions.
    /// This subclass only supplies the Keba property list and its ordering.
    /// </summary>
    public class KebaComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        #region Override

        public override void InitPropertyDescriptions()
        {
            // The base call runs before any Keba entry is added. Whatever the base class registers
            // therefore already exists when the Keba descriptions are added and when the sort
            // order is built at the end of this method.
            base.InitPropertyDescriptions();
            // All 84 calls in this method have the same shape: the component type string
            // "KebaComponent", the property name, the PDRes display name and description,
            // PropertyFlags.None, and a rule or null. The property name string is the identifier
            // that SortProperties and the editor key "KebaComponent.HistoryExortFile" in
            // KebaPropertyEditorInfos refer to. If a name is changed here, those references must
            // change with it.
            AddPropertyDescription("KebaComponent", "LocalIpAddress", PDRes.GetPropertyName("Keba.LocalIpAddress"), PDRes.GetPropertyDescription("Keba.LocalIpAddress"), PropertyFlags.None, null);
            // The bounds 1 and 65535 span the non-zero values of the 16-bit UDP/TCP port field,
            // where 65535 is the largest. A value such as 0 or 70000 lies outside this range.
            AddPropertyDescription("KebaComponent", "LocalPort", PDRes.GetPropertyName("Keba.LocalPort"), PDRes.GetPropertyDescription("Keba.LocalPort"), PropertyFlags.None, new IntegerRangeValidationRule(1, 65535));
            AddPropertyDescription("KebaComponent", "RemoteIpAddress", PDRes.GetPropertyName("Keba.RemoteIpAddress"), PDRes.GetPropertyDescription("Keba.RemoteIpAddress"), PropertyFlags.None, null);
            // RemotePort uses the same 1 to 65535 bounds as LocalPort, so both ends of the
            // connection are checked alike. The two IP address entries around them pass null and
            // get no rule.
            AddPropertyDescription("KebaComponent", "RemotePort", PDRes.GetPropertyName("Keba.RemotePort"), PDRes.GetPropertyDescription("Keba.RemotePort"), PropertyFlags.None, new IntegerRangeValidationRule(1, 65535));
            // The three report update intervals share the bounds 0 and 3600. Unlike the port
            // rules, this range starts at 0 rather than 1.
            AddPropertyDescription("KebaComponent", "ReportUpdateIntervalReport1", PDRes.GetPropertyName("Keba.ReportUpdateIntervalReport1"), PDRes.GetPropertyDescription("Keba.ReportUpdateInterval1"), PropertyFlags.None, new IntegerRangeValidationRule(0, 3600));
            AddPropertyDescription("KebaComponent", "ReportUpdateIntervalReport2", PDRes.GetPropertyName("Keba.ReportUpdateIntervalReport2"), PDRes.GetPropertyDescription("Keba.ReportUpdateIntervalReport2"), PropertyFlags.None, new IntegerRangeValidationRule(0, 3600));
            AddPropertyDescription("KebaComponent", "ReportUpdateIntervalReport3", PDRes.GetPropertyName("Keba.ReportUpdateIntervalReport3"), PDRes.GetPropertyDescription("Keba.ReportUpdateIntervalReport3"), PropertyFlags.None, new IntegerRangeValidationRule(0, 3600));
            // ConnectioncheckInterval takes the same 0 to 3600 bounds as the three report
            // intervals above.
            AddPropertyDescription("KebaComponent", "ConnectioncheckInterval", PDRes.GetPropertyName("Keba.ConnectioncheckInterval"), PDRes.GetPropertyDescription("Keba.ConnectioncheckInterval"), PropertyFlags.None, new IntegerRangeValidationRule(0, 3600));
            // ReplyTimeout has the narrowest rule in this method, 0 to 2, so a value of 3 already
            // lies outside the range.
            AddPropertyDescription("KebaComponent", "ReplyTimeout", PDRes.GetPropertyName("Keba.ReplyTimeout"), PDRes.GetPropertyDescription("Keba.ReplyTimeout"), PropertyFlags.None, new IntegerRangeValidationRule(0, 2));
            // HistoryExortFile gets no validation rule here. KebaPropertyEditorInfos registers a
            // filename editor under "KebaComponent.HistoryExortFile", and that key is built from
            // this exact property name string.
            AddPropertyDescription("KebaComponent", "HistoryExortFile", PDRes.GetPropertyName("Keba.HistoryExortFile"), PDRes.GetPropertyDescription("Keba.HistoryExortFile"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "DriverOnOff", PDRes.GetPropertyName("Keba.DriverOnOff"), PDRes.GetPropertyDescription("Keba.DriverOnOff"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Debug", PDRes.GetPropertyName("Keba.Debug"), PDRes.GetPropertyDescription("Keba.Debug"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "DebugVerbose", PDRes.GetPropertyName("Keba.DebugVerbose"), PDRes.GetPropertyDescription("Keba.DebugVerbose"), PropertyFlags.None, null);
            // The Sp-prefixed entries from here down to SpHistoryExortFile have their own names
            // and resource keys and pass no validation rule. This holds even where the unprefixed
            // property carries one: ReportUpdateIntervalReport1 is limited to 0 to 3600, but
            // SpReportUpdateIntervalReport1 is not.
            AddPropertyDescription("KebaComponent", "SpLocalIpAddress", PDRes.GetPropertyName("Keba.SpLocalIpAddress"), PDRes.GetPropertyDescription("Keba.SpLocalIpAddress"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpRemoteIpAddress", PDRes.GetPropertyName("Keba.SpRemoteIpAddress"), PDRes.GetPropertyDescription("Keba.SpRemoteIpAddress"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpReportUpdateIntervalReport1", PDRes.GetPropertyName("Keba.SpReportUpdateIntervalReport1"), PDRes.GetPropertyDescription("Keba.SpReportUpdateInterval1"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpReportUpdateIntervalReport2", PDRes.GetPropertyName("Keba.SpReportUpdateIntervalReport2"), PDRes.GetPropertyDescription("Keba.SpReportUpdateIntervalReport2"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpReportUpdateIntervalReport3", PDRes.GetPropertyName("Keba.SpReportUpdateIntervalReport3"), PDRes.GetPropertyDescription("Keba.SpReportUpdateIntervalReport3"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpHistoryExortFile", PDRes.GetPropertyName("Keba.SpHistoryExortFile"), PDRes.GetPropertyDescription("Keba.SpHistoryExortFile"), PropertyFlags.None, null);
            // HistoryExportError and DriverState are registered next to the settings but are not
            // passed to AddToSortOrder, so SortProperties gives them no explicit position.
            AddPropertyDescription("KebaComponent", "HistoryExportError", PDRes.GetPropertyName("Keba.HistoryExportError"), PDRes.GetPropertyDescription("Keba.HistoryExportError"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "DriverState", PDRes.GetPropertyName("Keba.DriverState"), PDRes.GetPropertyDescription("Keba.DriverState"), PropertyFlags.None, null);
            // From SpDriverOnOff onward, the resource keys drop the Sp prefix. SpDriverOnOff uses
            // "Keba.DriverOnOff", the same key as DriverOnOff, so both properties show the same
            // display name and description, and editing that resource text changes both.
            AddPropertyDescription("KebaComponent", "SpDriverOnOff", PDRes.GetPropertyName("Keba.DriverOnOff"), PDRes.GetPropertyDescription("Keba.DriverOnOff"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpDLM", PDRes.GetPropertyName("Keba.DLM"), PDRes.GetPropertyDescription("Keba.DLM"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpUpdateReportHistory", PDRes.GetPropertyName("Keba.UpdateReportHistory"), PDRes.GetPropertyDescription("Keba.UpdateReportHistory"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpUpdateReports", PDRes.GetPropertyName("Keba.UpdateReports"), PDRes.GetPropertyDescription("Keba.UpdateReports"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpSetCurrentDirect", PDRes.GetPropertyName("Keba.SetCurrentDirect"), PDRes.GetPropertyDescription("Keba.SetCurrentDirect"), PropertyFlags.None, null);
            // The three SetCurrentDelayed_ entries, like the three Start_ entries further down,
            // are separate properties that share a resource key prefix. Each one still has its own
            // name and description text in PDRes.
            AddPropertyDescription("KebaComponent", "SpSetCurrentDelayed_Current", PDRes.GetPropertyName("Keba.SetCurrentDelayed_Current"), PDRes.GetPropertyDescription("Keba.SetCurrentDelayed_Current"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SetCurrentDelayed_Delay", PDRes.GetPropertyName("Keba.SetCurrentDelayed_Delay"), PDRes.GetPropertyDescription("Keba.SetCurrentDelayed_Delay"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SetCurrentDelayed_Trigger", PDRes.GetPropertyName("Keba.SetCurrentDelayed_Trigger"), PDRes.GetPropertyDescription("Keba.SetCurrentDelayed_Trigger"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpSetEnergy", PDRes.GetPropertyName("Keba.SetEnergy"), PDRes.GetPropertyDescription("Keba.SetEnergy"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpSetRelayTerminalX2Output", PDRes.GetPropertyName("Keba.SetRelayTerminalX2Output"), PDRes.GetPropertyDescription("Keba.SetRelayTerminalX2Output"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpStart_Id", PDRes.GetPropertyName("Keba.Start_Id"), PDRes.GetPropertyDescription("Keba.Start_Id"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpStart_Class", PDRes.GetPropertyName("Keba.Start_Class"), PDRes.GetPropertyDescription("Keba.Start_Class"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpStart_Trigger", PDRes.GetPropertyName("Keba.Start_Trigger"), PDRes.GetPropertyDescription("Keba.Start_Trigger"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpStop", PDRes.GetPropertyName("Keba.Stop"), PDRes.GetPropertyDescription("Keba.Stop"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpUnlock", PDRes.GetPropertyName("Keba.Unlock"), PDRes.GetPropertyDescription("Keba.Unlock"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "SpEnable", PDRes.GetPropertyName("Keba.Enable"), PDRes.GetPropertyDescription("Keba.Enable"), PropertyFlags.None, null);
            // The Report1, Report2 and Report3 blocks follow. Each property name starts with the
            // same report number used in ReportUpdateIntervalReport1 to
            // ReportUpdateIntervalReport3. None of these entries has a validation rule, and none
            // is passed to AddToSortOrder.
            AddPropertyDescription("KebaComponent", "Report1Product", PDRes.GetPropertyName("Keba.Report1Product"), PDRes.GetPropertyDescription("Keba.Report1Product"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report1Serial", PDRes.GetPropertyName("Keba.Report1Serial"), PDRes.GetPropertyDescription("Keba.Report1Serial"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report1Firmware", PDRes.GetPropertyName("Keba.Report1Firmware"), PDRes.GetPropertyDescription("Keba.Report1Firmware"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report1ComModulePresent", PDRes.GetPropertyName("Keba.Report1ComModulePresent"), PDRes.GetPropertyDescription("Keba.Report1ComModulePresent"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report1BacendPresent", PDRes.GetPropertyName("Keba.Report1BacendPresent"), PDRes.GetPropertyDescription("Keba.Report1BacendPresent"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report1TimeSyncQuality", PDRes.GetPropertyName("Keba.Report1TimeSyncQuality"), PDRes.GetPropertyDescription("Keba.Report1TimeSyncQuality"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report1UptimeSeconds", PDRes.GetPropertyName("Keba.Report1UptimeSeconds"), PDRes.GetPropertyDescription("Keba.Report1UptimeSeconds"), PropertyFlags.None, null);
            // Report2 is the largest block, with 30 entries from Report2State through
            // Report2Input. Its names cover state and plug state values, authorization and enable
            // flags, current limits and delays, set energy, output and input.
            AddPropertyDescription("KebaComponent", "Report2State", PDRes.GetPropertyName("Keba.Report2State"), PDRes.GetPropertyDescription("Keba.Report2State"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2PlugState", PDRes.GetPropertyName("Keba.Report2PlugState"), PDRes.GetPropertyDescription("Keba.Report2PlugState"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2StateStartup", PDRes.GetPropertyName("Keba.Report2StateStartup"), PDRes.GetPropertyDescription("Keba.Report2StateStartup"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2StateNotReadyForCharging", PDRes.GetPropertyName("Keba.Report2StateNotReadyForCharging"), PDRes.GetPropertyDescription("Keba.Report2StateNotReadyForCharging"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2StateReadyForCharging", PDRes.GetPropertyName("Keba.Report2StateReadyForCharging"), PDRes.GetPropertyDescription("Keba.Report2StateReadyForCharging"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2Charging", PDRes.GetPropertyName("Keba.Report2Charging"), PDRes.GetPropertyDescription("Keba.Report2Charging"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2Error", PDRes.GetPropertyName("Keba.Report2Error"), PDRes.GetPropertyDescription("Keba.Report2Error"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2ChargingInterrupted", PDRes.GetPropertyName("Keba.Report2ChargingInterrupted"), PDRes.GetPropertyDescription("Keba.Report2ChargingInterrupted"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2Error1", PDRes.GetPropertyName("Keba.Report2Error1"), PDRes.GetPropertyDescription("Keba.Report2Error1"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2Error2", PDRes.GetPropertyName("Keba.Report2Error2"), PDRes.GetPropertyDescription("Keba.Report2Error2"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2PlugStateUnpluged", PDRes.GetPropertyName("Keba.Report2PlugStateUnpluged"), PDRes.GetPropertyDescription("Keba.Report2PlugStateUnpluged"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2PlugStateCablePlugedToStation", PDRes.GetPropertyName("Keba.Report2PlugStateCablePlugedToStation"), PDRes.GetPropertyDescription("Keba.Report2PlugStateCablePlugedToStation"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2PlugStateCablePlugedToStationAndLocked", PDRes.GetPropertyName("Keba.Report2PlugStateCablePlugedToStationAndLocked"), PDRes.GetPropertyDescription("Keba.Report2PlugStateCablePlugedToStationAndLocked"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2PlugStateCablePlugedToStationAndVehickelNotLocked", PDRes.GetPropertyName("Keba.Report2PlugStateCablePlugedToStationAndVehickelNotLocked"), PDRes.GetPropertyDescription("Keba.Report2PlugStateCablePlugedToStationAndVehickelNotLocked"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2PlugStateCablePlugedToStationAndVehickleLocked", PDRes.GetPropertyName("Keba.Report2PlugStateCablePlugedToStationAndVehickleLocked"), PDRes.GetPropertyDescription("Keba.Report2PlugStateCablePlugedToStationAndVehickleLocked"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2AuthorizationFunctionActivated", PDRes.GetPropertyName("Keba.Report2AuthorizationFunctionActivated"), PDRes.GetPropertyDescription("Keba.Report2AuthorizationFunctionActivated"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2AuthorizationRequired", PDRes.GetPropertyName("Keba.Report2AuthorizationRequired"), PDRes.GetPropertyDescription("Keba.Report2AuthorizationRequired"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2EnableSys", PDRes.GetPropertyName("Keba.Report2EnableSys"), PDRes.GetPropertyDescription("Keba.Report2EnableSys"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2EnableUser", PDRes.GetPropertyName("Keba.Report2EnableUser"), PDRes.GetPropertyDescription("Keba.Report2EnableUser"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2MaxCurrent", PDRes.GetPropertyName("Keba.Report2MaxCurrent"), PDRes.GetPropertyDescription("Keba.Report2MaxCurrent"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2MaxCurrentPercentage", PDRes.GetPropertyName("Keba.Report2MaxCurrentPercentage"), PDRes.GetPropertyDescription("Keba.Report2MaxCurrentPercentage"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2MaxCurrentDefinedByHardware", PDRes.GetPropertyName("Keba.Report2MaxCurrentDefinedByHardware"), PDRes.GetPropertyDescription("Keba.Report2MaxCurrentDefinedByHardware"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2CurrentDefinedByUser", PDRes.GetPropertyName("Keba.Report2CurrentDefinedByUser"), PDRes.GetPropertyDescription("Keba.Report2CurrentDefinedByUser"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2MaxCurrentDefineddByFailsafe", PDRes.GetPropertyName("Keba.Report2MaxCurrentDefineddByFailsafe"), PDRes.GetPropertyDescription("Keba.Report2MaxCurrentDefineddByFailsafe"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2FailsafeTimeout", PDRes.GetPropertyName("Keba.Report2FailsafeTimeout"), PDRes.GetPropertyDescription("Keba.Report2FailsafeTimeout"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2CurrentDefinedByUserAfterDelay", PDRes.GetPropertyName("Keba.Report2CurrentDefinedByUserAfterDelay"), PDRes.GetPropertyDescription("Keba.Report2CurrentDefinedByUserAfterDelay"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2CurrentDelay", PDRes.GetPropertyName("Keba.Report2CurrentDelay"), PDRes.GetPropertyDescription("Keba.Report2CurrentDelay"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2SetEnergy", PDRes.GetPropertyName("Keba.Report2SetEnergy"), PDRes.GetPropertyDescription("Keba.Report2SetEnergy"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2Output", PDRes.GetPropertyName("Keba.Report2Output"), PDRes.GetPropertyDescription("Keba.Report2Output"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report2Input", PDRes.GetPropertyName("Keba.Report2Input"), PDRes.GetPropertyDescription("Keba.Report2Input"), PropertyFlags.None, null);
            // Report3 holds ten entries: three phase voltages, three phase currents, power,
            // CosPhi, and the transferred energy for the session and in total.
            AddPropertyDescription("KebaComponent", "Report3PhaseVoltage1", PDRes.GetPropertyName("Keba.Report3PhaseVoltage1"), PDRes.GetPropertyDescription("Keba.Report3PhaseVoltage1"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report3PhaseVoltage2", PDRes.GetPropertyName("Keba.Report3PhaseVoltage2"), PDRes.GetPropertyDescription("Keba.Report3PhaseVoltage2"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report3PhaseVoltage3", PDRes.GetPropertyName("Keba.Report3PhaseVoltage3"), PDRes.GetPropertyDescription("Keba.Report3PhaseVoltage3"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report3PhaseCurrent1", PDRes.GetPropertyName("Keba.Report3PhaseCurrent1"), PDRes.GetPropertyDescription("Keba.Report3PhaseCurrent1"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report3PhaseCurrent2", PDRes.GetPropertyName("Keba.Report3PhaseCurrent2"), PDRes.GetPropertyDescription("Keba.Report3PhaseCurrent2"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report3PhaseCurrent3", PDRes.GetPropertyName("Keba.Report3PhaseCurrent3"), PDRes.GetPropertyDescription("Keba.Report3PhaseCurrent3"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report3Power", PDRes.GetPropertyName("Keba.Report3Power"), PDRes.GetPropertyDescription("Keba.Report3Power"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report3CosPhi", PDRes.GetPropertyName("Keba.Report3CosPhi"), PDRes.GetPropertyDescription("Keba.Report3CosPhi"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report3TransferedEnergyInSession", PDRes.GetPropertyName("Keba.Report3TransferedEnergyInSession"), PDRes.GetPropertyDescription("Keba.Report3TransferedEnergyInSession"), PropertyFlags.None, null);
            AddPropertyDescription("KebaComponent", "Report3TransferedEnergyTotal", PDRes.GetPropertyName("Keba.Report3TransferedEnergyTotal"), PDRes.GetPropertyDescription("Keba.Report3TransferedEnergyTotal"), PropertyFlags.None, null);
            
            // The ordering is applied only after every description above has been added, as the
            // last step of InitPropertyDescriptions.
            SortProperties();
        }

        #endregion

        #region Private functions

        /// <summary>
        /// Builds the display order. AddBasicProperties is called before any AddToSortOrder call,
        /// and then nine Keba settings are placed into PropertyGroupRes.SETTINGS_CATEGORY_NAME in
        /// the order of the calls below. Of the 84 descriptions registered above, only these nine
        /// are named here. LocalPort, RemotePort, Debug, DebugVerbose and every Sp and Report entry
        /// are not passed to AddToSortOrder.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            // Each string passed to AddToSortOrder matches a property name registered in
            // InitPropertyDescriptions, for example "LocalIpAddress". If one side is renamed, the
            // other must be renamed to match.
            AddToSortOrder (PropertyGroupRes.SETTINGS_CATEGORY_NAME, "LocalIpAddress");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RemoteIpAddress");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReportUpdateIntervalReport1");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReportUpdateIntervalReport2");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReportUpdateIntervalReport3");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConnectioncheckInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReplyTimeout");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "HistoryExortFile");
            // DriverOnOff is the last of the nine ordered settings. Its Sp counterpart,
            // SpDriverOnOff, is not ordered here.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");            
        }

        #endregion
    }
}
