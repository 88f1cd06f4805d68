/*
 * Registers the property descriptions for the WagoPfc component type and then sets their order in
 * the settings category. InitPropertyDescriptions runs the base initialisation, adds one entry per
 * setting and per status value with text from PDRes or a literal key, and finishes with
 * SortProperties. No entry here passes a validation rule. For several settings,
 * WagoPfcPropertyEditorInfos registers an editor descriptor under the key built from the type
 * name, a dot and the same property name. The status values are keyed by StatePropertyNames and
 * none of them appears in the sort list.
 */
using System.Windows;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions.ConversionRules.NumberConversions;
using Sydefen.Component.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.WagoPfc;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.WagoPfc
{
    /// <summary>
    /// Inherits AddPropertyDescription, AddBasicProperties and AddToSortOrder from
    /// ComponentTypePropertyDescriptions. This class only supplies the WagoPfc entries and their
    /// settings order.
    /// </summary>
    public class WagoPfcComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Three steps: base initialisation, the WagoPfc entries, then SortProperties. Every entry
        /// uses WagoPfcComponent.COMPONENT_TYPE_NAME as its owner.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Runs before any WagoPfc entry is added, so the entries below are added on top of the
            // base setup.
            base.InitPropertyDescriptions();

            //--- Properties ---
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyChannels,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_CHANNELS),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_CHANNELS),
                                   PropertyDefinitions.EDITABLE24GENERATE,
                                   null,
                                   null);
            // The Channels entry above is the only WagoPfc entry with EDITABLE24GENERATE; DeviceId
            // and all later entries use READONLY24EDITABLE. The editor file registers
            // EditorDescriptorUIntDeviceId for DeviceId.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.DeviceId,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_DEVICEID),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_DEVICEID),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            // Unlike DeviceId and Port, the IP address has no editor descriptor registered in
            // WagoPfcPropertyEditorInfos.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyIPAddress,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_IPADDRESS),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_IPADDRESS),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            // WagoPfcPropertyEditorInfos attaches EditorDescriptorUIntRangePort to this property
            // through the key type name plus ".Port" name.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyPort,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_PORT),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_PORT),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            // Paired with EditorDescriptorUIntRangeTimeout in the editor file; no validation rule
            // is given here.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyTimeOut,
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_TIMEOUT),
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_TIMEOUT),
                       PropertyDefinitions.READONLY24EDITABLE,
                       null,
                       null);
            // Mode is described for WagoPfc but not for SiemensLogo. Its editor is
            // EditorDescriptorModbusTcpMode.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyMode,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_MODE),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_MODE),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            
            // The text comes from the literal key ModbusNew.UseLegacy, the same literal
            // SiemensLogo uses, so both component types share that wording.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.UseLegacy,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName("ModbusNew.UseLegacy"),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription("ModbusNew.UseLegacy"),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
                        
            // Named by WagoPfcComponent.PROPERTY_CONTROLLER_TYPE rather than PropertyNames. The
            // same constant is used in SortProperties and in the editor key for
            // EditorDescriptorControllerType, so those three uses stay consistent.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, WagoPfcComponent.PROPERTY_CONTROLLER_TYPE,
                                    Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_CONTROLLER_TYPE),
                                    Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_CONTROLLER_TYPE),
                                    PropertyDefinitions.READONLY24EDITABLE,
                                    null,
                                    null);
            // The cyclic ping switch has no editor registered, while its interval below does.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyCyclicPingCheck,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_CYCLICPING),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_CYCLICPING),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            // Paired with EditorDescriptorUIntRangePingCheckInterval in the editor file.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyPingCheckIntervall,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_PINGCHECKINTERVALL),
                                Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_PINGCHECKINTERVALL),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

           

            // WAGOPFC_AUTOUPDATEDELAY also supplies the text of the CyclicRequestDelay status
            // value below. Its editor is EditorDescriptorUIntRangeDelay.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyAutoUpdateDelay,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_AUTOUPDATEDELAY),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_AUTOUPDATEDELAY),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            // AutoDisconnect exists for WagoPfc but not SiemensLogo. SortProperties places it just
            // before AutoUpdateDelay.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyAutoDisconnect,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_AUTODISCONNECT),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_AUTODISCONNECT),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            // Registered after AutoDisconnect and the update delay, and sorted after them as well.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyAutoUpdateAutoStart,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_AUTOUPDATEAUTOSTART),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_AUTOUPDATEAUTOSTART),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
     

            // Registered before AutoSendDelay, while SortProperties lists the delay first.
            // Registration order and sort order are kept separately.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyAutoSendAutoStart,
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_AUTOSENDAUTOSTART),
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_AUTOSENDAUTOSTART),
                       PropertyDefinitions.READONLY24EDITABLE,
                       null,
                       null);

            // Uses the same EditorDescriptorUIntRangeDelay type as the update delay. Its key is
            // reused for the CyclicSendDelay status value.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyAutoSendDelay,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_AUTOSENDDELAY),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_AUTOSENDDELAY),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // WAGOPFC_SENDONCHANGE is shared with the SendOnValueChange status value.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertySendOnChange,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_SENDONCHANGE),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_SENDONCHANGE),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Shares WAGOPFC_DRIVERONOFF with the StatePropertyNames.DriverOnOff status entry that
            // follows, so the setting and the status value show identical text.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyDriverOnOff,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_DRIVERONOFF),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_DRIVERONOFF),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

          
            
            //--- Statusproperties ---
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, StatePropertyNames.DriverOnOff,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_DRIVERONOFF),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_DRIVERONOFF),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Status values from the heading on use StatePropertyNames and are not passed to
            // AddToSortOrder.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, StatePropertyNames.CyclicRequestAllChannels,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_CYCLICREQUESTALLCHANNELS),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_CYCLICREQUESTALLCHANNELS),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Single request counterpart of CyclicRequestAllChannels, with its own resource key.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, StatePropertyNames.SingleRequestAllChannels,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_SINGLEREQUESTALLCHANNELS),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_SINGLEREQUESTALLCHANNELS),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Borrows WAGOPFC_AUTOUPDATEDELAY from the PropertyAutoUpdateDelay setting, so both
            // read the same.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, StatePropertyNames.CyclicRequestDelay,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_AUTOUPDATEDELAY),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_AUTOUPDATEDELAY),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Send counterpart of CyclicRequestAllChannels.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, StatePropertyNames.CyclicSendAllChannels,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_CYCLICSENDALLCHANNELS),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_CYCLICSENDALLCHANNELS),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Send counterpart of SingleRequestAllChannels.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, StatePropertyNames.SingleSendAllChannels,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_SINGLESENDALLCHANNELS),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_SINGLESENDALLCHANNELS),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Borrows WAGOPFC_AUTOSENDDELAY from the PropertyAutoSendDelay setting, mirroring
            // CyclicRequestDelay.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, StatePropertyNames.CyclicSendDelay,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_AUTOSENDDELAY),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_AUTOSENDDELAY),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Debug appears only as a status value for WagoPfc.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, StatePropertyNames.Debug,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_DEBUG),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_DEBUG),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Connected has no setting counterpart and its own resource key.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, StatePropertyNames.Connected,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_CONNECTED),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_CONNECTED),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Ping state is separate from the two ping settings and uses its own key.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, StatePropertyNames.PingState,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_PINGSTATE),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_PINGSTATE),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Last status value. It reuses the send-on-change setting's key, the fourth status
            // value to borrow a setting key.
            AddPropertyDescription(WagoPfcComponent.COMPONENT_TYPE_NAME, StatePropertyNames.SendOnValueChange,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.WAGOPFC_SENDONCHANGE),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.WAGOPFC_SENDONCHANGE),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Runs after every description has been added, so the sort list is built once per run.
            SortProperties();
        }

        /// <summary>
        /// Lays out the WagoPfc settings after the basic properties. Every entry goes into
        /// PropertyGroupRes.SETTINGS_CATEGORY_NAME, and the order of these calls is the order in
        /// which names are added.
        /// </summary>
        private void SortProperties()
        {
            // Basic properties come ahead of every WagoPfc entry, as in the SiemensLogo and
            // Veldaza sort methods.
            AddBasicProperties();
            // The controller type leads the WagoPfc settings, even ahead of Channels, although it
            // is registered after them above.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, WagoPfcComponent.PROPERTY_CONTROLLER_TYPE);                       
            // Channels follow the controller type and precede the connection details.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyChannels);
            // The IP address is sorted before DeviceId, the reverse of their registration order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyIPAddress);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.DeviceId);
            // Port and timeout close the connection group.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyPort);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyTimeOut);
     
            // The cyclic ping switch comes directly before its interval.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyCyclicPingCheck);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyPingCheckIntervall);
            // Mode is sorted after the ping pair, far from its place among the connection settings
            // in the registration order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyMode);
            
                        
            // AutoDisconnect precedes the update delay and auto-start pair.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyAutoDisconnect);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyAutoUpdateDelay);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyAutoUpdateAutoStart);

            // Send pair, delay first, the same order as the update pair.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyAutoSendDelay);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyAutoSendAutoStart);

            // Send-on-change follows both delay pairs.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertySendOnChange);

            // UseLegacy comes just before the driver switch, as in SiemensLogo.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.UseLegacy);

            // The driver switch closes the list.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyDriverOnOff);
        }

    }
}
