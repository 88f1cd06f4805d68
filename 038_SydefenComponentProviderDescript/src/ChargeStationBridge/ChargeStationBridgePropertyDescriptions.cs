/*
 * Describes the properties of the ChargeStationBridgeComponent type for the property system,
 * grouped by the comments into setup, state, measurement, command and detailed state entries. Each
 * AddPropertyDescription call links a property name to the display name and description that PDRes
 * returns for a resource key. That key is often, but not always, the property name with the
 * ChargeStationBridge prefix. InitPropertyDescriptions first lets the base class add its entries,
 * then adds these, then calls SortProperties. SortProperties adds the basic properties and gives
 * StationName, ConnectorId and DriverOnOff explicit places in the settings category.
 */
using System.Windows;

using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Component.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.ChargeStationBridge
{
  /// <summary>
  /// Derives from ComponentTypePropertyDescriptions, which supplies the AddPropertyDescription,
  /// AddBasicProperties and AddToSortOrder members that are called here without qualification.
  /// </summary>
  public class ChargeStationBridgePropertyDescriptions : ComponentTypePropertyDescriptions
  {
    /// <summary>
    /// The arguments of every call are, in order: the component type name, the property name on
    /// that type, the display name, the description, attribute flags, an optional validation rule,
    /// and a final argument that is null in every call here. (PropertyDescriptionAttributes) 0
    /// casts zero to the enum, so no flags are set, and no entry in this class uses
    /// InhibitChangeBeforeStart.
    /// </summary>
    public override void InitPropertyDescriptions()
    {
      // The base class registers its own entries before any component-specific entry below is
      // added.
      base.InitPropertyDescriptions ();

      // StationName and ConnectorId are the first two settings listed by SortProperties. Their
      // Sp-prefixed counterparts further down reuse the same resource keys.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "StationName", PDRes.GetPropertyName("ChargeStationBridge.StationName" ), PDRes.GetPropertyDescription( "ChargeStationBridge.StationName"), (PropertyDescriptionAttributes) 0, null, null );
      // ConnectorId is checked by an IntegerRangeValidationRule with bounds 0 and 99, the only
      // validation rule in this class; a value such as 100 or -1 falls outside it.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "ConnectorId", PDRes.GetPropertyName("ChargeStationBridge.ConnectorId" ), PDRes.GetPropertyDescription( "ChargeStationBridge.ConnectorId"), (PropertyDescriptionAttributes) 0, new IntegerRangeValidationRule ( 0, 99 ), null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "DriverOnOff", PDRes.GetPropertyName("ChargeStationBridge.DriverOnOff" ), PDRes.GetPropertyDescription( "ChargeStationBridge.DriverOnOff"), (PropertyDescriptionAttributes) 0, null, null );

      AddPropertyDescription ( "ChargeStationBridgeComponent", "Debug", PDRes.GetPropertyName("ChargeStationBridge.Debug" ), PDRes.GetPropertyDescription( "ChargeStationBridge.Debug"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "DebugVerbose", PDRes.GetPropertyName("ChargeStationBridge.DebugVerbose" ), PDRes.GetPropertyDescription( "ChargeStationBridge.DebugVerbose"), (PropertyDescriptionAttributes) 0, null, null );
      // Sp_DriverOnOff reuses the DriverOnOff resource keys, so it shows the same name and
      // description as DriverOnOff.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "Sp_DriverOnOff", PDRes.GetPropertyName("ChargeStationBridge.DriverOnOff" ), PDRes.GetPropertyDescription( "ChargeStationBridge.DriverOnOff"), (PropertyDescriptionAttributes) 0, null, null );

      // Setup Properties
      AddPropertyDescription ( "ChargeStationBridgeComponent", "OCPPConnection", PDRes.GetPropertyName("ChargeStationBridge.OCPPConnection" ), PDRes.GetPropertyDescription( "ChargeStationBridge.OCPPConnection"), (PropertyDescriptionAttributes) 0, null, null );
      // The setup entries OCPPConnection, IsDC and MeterSoC carry neither flags nor a validation
      // rule, and SortProperties gives none of them a place.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "IsDC", PDRes.GetPropertyName("ChargeStationBridge.IsDC" ), PDRes.GetPropertyDescription( "ChargeStationBridge.IsDC"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterSoC", PDRes.GetPropertyName("ChargeStationBridge.MeterSoC" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterSoC"), (PropertyDescriptionAttributes) 0, null, null );

      // State Properties
      AddPropertyDescription ( "ChargeStationBridgeComponent", "InUse", PDRes.GetPropertyName("ChargeStationBridge.InUse" ), PDRes.GetPropertyDescription( "ChargeStationBridge.InUse"), (PropertyDescriptionAttributes) 0, null, null );
      // Each state entry from InUse to StateCharging uses a resource key equal to its property
      // name with the ChargeStationBridge prefix.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "StateNumber", PDRes.GetPropertyName("ChargeStationBridge.StateNumber" ), PDRes.GetPropertyDescription( "ChargeStationBridge.StateNumber"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "StateNumberOcpp", PDRes.GetPropertyName("ChargeStationBridge.StateNumberOcpp" ), PDRes.GetPropertyDescription( "ChargeStationBridge.StateNumberOcpp"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "StateText", PDRes.GetPropertyName("ChargeStationBridge.StateText" ), PDRes.GetPropertyDescription( "ChargeStationBridge.StateText"), (PropertyDescriptionAttributes) 0, null, null );
      // ErrorNumber, ErrorText and VendorErrorCode each have their own key, so their texts are
      // looked up independently.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "ErrorNumber", PDRes.GetPropertyName("ChargeStationBridge.ErrorNumber" ), PDRes.GetPropertyDescription( "ChargeStationBridge.ErrorNumber"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "ErrorText", PDRes.GetPropertyName("ChargeStationBridge.ErrorText" ), PDRes.GetPropertyDescription( "ChargeStationBridge.ErrorText"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "VendorErrorCode", PDRes.GetPropertyName("ChargeStationBridge.VendorErrorCode" ), PDRes.GetPropertyDescription( "ChargeStationBridge.VendorErrorCode"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "StateAvailable", PDRes.GetPropertyName("ChargeStationBridge.StateAvailable" ), PDRes.GetPropertyDescription( "ChargeStationBridge.StateAvailable"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "Enabled", PDRes.GetPropertyName("ChargeStationBridge.Enabled" ), PDRes.GetPropertyDescription( "ChargeStationBridge.Enabled"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "StateCharging", PDRes.GetPropertyName("ChargeStationBridge.StateCharging" ), PDRes.GetPropertyDescription( "ChargeStationBridge.StateCharging"), (PropertyDescriptionAttributes) 0, null, null );

      // Measurements
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterOverallPowerImport", PDRes.GetPropertyName("ChargeStationBridge.MeterOverallPowerImportOutlet" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterOverallPowerImportOutlet"), (PropertyDescriptionAttributes) 0, null, null );
      // MeterOverallPowerImport above is shown with the MeterOverallPowerImportOutlet texts, while
      // this Inlet property uses keys matching its name. Property name and key are separate
      // strings, so renaming either property does not change which texts it shows.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterOverallPowerImportInlet", PDRes.GetPropertyName("ChargeStationBridge.MeterOverallPowerImportInlet" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterOverallPowerImportInlet"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "TransactionEnergyTransfered", PDRes.GetPropertyName("ChargeStationBridge.TransactionEnergyTransfered" ), PDRes.GetPropertyDescription( "ChargeStationBridge.TransactionEnergyTransfered"), (PropertyDescriptionAttributes) 0, null, null );
      // MeterTotal, MeterTotalReal and MeterTotalReset each use a key equal to their property
      // name.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterTotal", PDRes.GetPropertyName("ChargeStationBridge.MeterTotal" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterTotal"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterTotalReal", PDRes.GetPropertyName("ChargeStationBridge.MeterTotalReal" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterTotalReal"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterTotalReset", PDRes.GetPropertyName("ChargeStationBridge.MeterTotalReset" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterTotalReset"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "ClearProfiles", PDRes.GetPropertyName("ChargeStationBridge.ClearProfiles" ), PDRes.GetPropertyDescription( "ChargeStationBridge.ClearProfiles"), (PropertyDescriptionAttributes) 0, null, null );

      // Commands
      AddPropertyDescription ( "ChargeStationBridgeComponent", "ResetStation", PDRes.GetPropertyName("ChargeStationBridge.ResetStation" ), PDRes.GetPropertyDescription( "ChargeStationBridge.ResetStation"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "GetCompositeChargeSchedule", PDRes.GetPropertyName("ChargeStationBridge.GetCompositeChargeSchedule" ), PDRes.GetPropertyDescription( "ChargeStationBridge.GetCompositeChargeSchedule"), (PropertyDescriptionAttributes) 0, null, null );
      // The property ChargeCurrentSet is described with the RequestChargeCurrentSet keys. The next
      // entry, RequestChargePowerSet, uses the same string for property and key. A search for
      // either string therefore finds only one of the two names here.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "ChargeCurrentSet", PDRes.GetPropertyName("ChargeStationBridge.RequestChargeCurrentSet" ), PDRes.GetPropertyDescription( "ChargeStationBridge.RequestChargeCurrentSet"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "RequestChargePowerSet", PDRes.GetPropertyName("ChargeStationBridge.RequestChargePowerSet" ), PDRes.GetPropertyDescription( "ChargeStationBridge.RequestChargePowerSet"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "RequestActivate", PDRes.GetPropertyName("ChargeStationBridge.RequestActivate" ), PDRes.GetPropertyDescription( "ChargeStationBridge.RequestActivate"), (PropertyDescriptionAttributes) 0, null, null );
      // The property name and the resource key are both spelled RequestUnlockConector. A change to
      // either spelling has to be matched wherever that string is looked up.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "RequestUnlockConector", PDRes.GetPropertyName("ChargeStationBridge.RequestUnlockConector" ), PDRes.GetPropertyDescription( "ChargeStationBridge.RequestUnlockConector"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "RequestStartTransaction", PDRes.GetPropertyName("ChargeStationBridge.RequestStartTransaction" ), PDRes.GetPropertyDescription( "ChargeStationBridge.RequestStartTransaction"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "RequestStopTransaction", PDRes.GetPropertyName("ChargeStationBridge.RequestStopTransaction" ), PDRes.GetPropertyDescription( "ChargeStationBridge.RequestStopTransaction"), (PropertyDescriptionAttributes) 0, null, null );
      // CalendarEditor is registered as an ordinary description.
      // ChargeStationBridgePropertyEditorInfos registers no editor descriptor for it or for any
      // other property of this component.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "CalendarEditor", PDRes.GetPropertyName("ChargeStationBridge.CalendarEditor" ), PDRes.GetPropertyDescription( "ChargeStationBridge.CalendarEditor"), (PropertyDescriptionAttributes) 0, null, null );

      // Base Issue State Properties
      AddPropertyDescription ( "ChargeStationBridgeComponent", "StationDefinedId", PDRes.GetPropertyName("ChargeStationBridge.StationId" ), PDRes.GetPropertyDescription( "ChargeStationBridge.StationId"), (PropertyDescriptionAttributes) 0, null, null );
      // StationDefinedId above takes the StationId texts. SpStationName reuses the StationName
      // texts, so it shows the same name and description as the StationName setting.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "SpStationName", PDRes.GetPropertyName("ChargeStationBridge.StationName" ), PDRes.GetPropertyDescription( "ChargeStationBridge.StationName"), (PropertyDescriptionAttributes) 0, null, null );
      // SpConnectorId reuses the ConnectorId texts but is registered without the 0 to 99 rule that
      // ConnectorId carries.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "SpConnectorId", PDRes.GetPropertyName("ChargeStationBridge.ConnectorId" ), PDRes.GetPropertyDescription( "ChargeStationBridge.ConnectorId"), (PropertyDescriptionAttributes) 0, null, null );
      // The entries from StationOnOff to BackendDefined each use a key equal to their property
      // name.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "StationOnOff", PDRes.GetPropertyName("ChargeStationBridge.StationOnOff" ), PDRes.GetPropertyDescription( "ChargeStationBridge.StationOnOff"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "StationConnected", PDRes.GetPropertyName("ChargeStationBridge.StationConnected" ), PDRes.GetPropertyDescription( "ChargeStationBridge.StationConnected"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "BackendConnected", PDRes.GetPropertyName("ChargeStationBridge.BackendConnected" ), PDRes.GetPropertyDescription( "ChargeStationBridge.BackendConnected"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "BackendDefined", PDRes.GetPropertyName("ChargeStationBridge.BackendDefined" ), PDRes.GetPropertyDescription( "ChargeStationBridge.BackendDefined"), (PropertyDescriptionAttributes) 0, null, null );

      // Detailed State Proeprties
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterOverallVoltage", PDRes.GetPropertyName("ChargeStationBridge.MeterOverallVoltage" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterOverallVoltage"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterOverallCurrent", PDRes.GetPropertyName("ChargeStationBridge.MeterOverallCurrent" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterOverallCurrent"), (PropertyDescriptionAttributes) 0, null, null );
      // In the per-phase entries the property name and the key order their parts differently.
      // MeterL1NVoltage uses the key MeterVoltageL1N and MeterL1Current uses MeterCurrentL1, and
      // likewise for L2 and L3.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterL1NVoltage", PDRes.GetPropertyName("ChargeStationBridge.MeterVoltageL1N" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterVoltageL1N"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterL2NVoltage", PDRes.GetPropertyName("ChargeStationBridge.MeterVoltageL2N" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterVoltageL2N"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterL3NVoltage", PDRes.GetPropertyName("ChargeStationBridge.MeterVoltageL3N" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterVoltageL3N"), (PropertyDescriptionAttributes) 0, null, null );
      // MeterCurrentPhaseMax sits between the voltage and current entries and, unlike them, uses a
      // key equal to its name.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterCurrentPhaseMax", PDRes.GetPropertyName("ChargeStationBridge.MeterCurrentPhaseMax" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterCurrentPhaseMax"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterL1Current", PDRes.GetPropertyName("ChargeStationBridge.MeterCurrentL1" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterCurrentL1"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterL2Current", PDRes.GetPropertyName("ChargeStationBridge.MeterCurrentL2" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterCurrentL2"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "MeterL3Current", PDRes.GetPropertyName("ChargeStationBridge.MeterCurrentL3" ), PDRes.GetPropertyDescription( "ChargeStationBridge.MeterCurrentL3"), (PropertyDescriptionAttributes) 0, null, null );
      // PhaseInUseL1 to PhaseInUseL3 use keys equal to their property names, one entry per phase.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "PhaseInUseL1", PDRes.GetPropertyName("ChargeStationBridge.PhaseInUseL1" ), PDRes.GetPropertyDescription( "ChargeStationBridge.PhaseInUseL1"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "PhaseInUseL2", PDRes.GetPropertyName("ChargeStationBridge.PhaseInUseL2" ), PDRes.GetPropertyDescription( "ChargeStationBridge.PhaseInUseL2"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "PhaseInUseL3", PDRes.GetPropertyName("ChargeStationBridge.PhaseInUseL3" ), PDRes.GetPropertyDescription( "ChargeStationBridge.PhaseInUseL3"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "FWVersion", PDRes.GetPropertyName("ChargeStationBridge.FWVersion" ), PDRes.GetPropertyDescription( "ChargeStationBridge.FWVersion"), (PropertyDescriptionAttributes) 0, null, null );
      // The property StationId is shown with the Serial texts, while the texts stored under the
      // StationId key belong to StationDefinedId. Property names and resource keys are independent
      // strings, so a name match says nothing about which texts a property shows.
      AddPropertyDescription ( "ChargeStationBridgeComponent", "StationId", PDRes.GetPropertyName("ChargeStationBridge.Serial" ), PDRes.GetPropertyDescription( "ChargeStationBridge.Serial"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "AuthorizationActive", PDRes.GetPropertyName("ChargeStationBridge.AuthorizationActive" ), PDRes.GetPropertyDescription( "ChargeStationBridge.AuthorizationActive"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "LastAcceptedIdTag", PDRes.GetPropertyName("ChargeStationBridge.LastAcceptedIdTag" ), PDRes.GetPropertyDescription( "ChargeStationBridge.LastAcceptedIdTag"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "PreferredChargePoint", PDRes.GetPropertyName("ChargeStationBridge.PreferredChargePoint" ), PDRes.GetPropertyDescription( "ChargeStationBridge.PreferredChargePoint"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "ChargePowerPlotFile", PDRes.GetPropertyName("ChargeStationBridge.ChargePowerPlotFile" ), PDRes.GetPropertyDescription( "ChargeStationBridge.ChargePowerPlotFile"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "ChargePowerPlotUrl", PDRes.GetPropertyName("ChargeStationBridge.ChargePowerPlotUrl" ), PDRes.GetPropertyDescription( "ChargeStationBridge.ChargePowerPlotUrl"), (PropertyDescriptionAttributes) 0, null, null );
      AddPropertyDescription ( "ChargeStationBridgeComponent", "LastRejectedIdTag", PDRes.GetPropertyName("ChargeStationBridge.LastRejectedIdTag" ), PDRes.GetPropertyDescription( "ChargeStationBridge.LastRejectedIdTag"), (PropertyDescriptionAttributes) 0, null, null );

      // SortProperties runs only after every description, including the base ones, has been added.
      SortProperties ();
    }

    // sort Properties by categories and there order
    private void SortProperties ()
    {
      AddBasicProperties ();

      // Only StationName, ConnectorId and DriverOnOff get an AddToSortOrder call, in that order,
      // all in the settings category. The many state, measurement and command entries above get
      // none here.
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "StationName" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConnectorId" );
      AddToSortOrder( PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff" );
    }
  }
}
