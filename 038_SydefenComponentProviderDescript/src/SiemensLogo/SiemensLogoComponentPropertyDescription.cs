/*
 * Registers the property descriptions shown for the SiemensLogo component type and then sets their
 * order in the settings category. InitPropertyDescriptions runs the base initialisation first. It
 * then adds one entry per setting and one per status value. Each entry is keyed by the SiemensLogo
 * type name and a property name, and takes its display name and description from PDRes. It ends by
 * calling SortProperties, which places the basic properties first and then the connection, ping,
 * update, send, register-count, legacy and driver settings. No entry in this class passes a
 * validation rule.
 */
using System.Windows;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions.ConversionRules.NumberConversions;
using Sydefen.Component.Definitions;
using Sydefen.Editors;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.SiemensLogo
{
    /// <summary>
    /// Inherits AddPropertyDescription, AddBasicProperties and AddToSortOrder from
    /// ComponentTypePropertyDescriptions. This class only decides which SiemensLogo entries are
    /// registered and in what order the settings are sorted.
    /// </summary>
    public class SiemensLogoComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Builds the SiemensLogo description set in three steps: base initialisation, the entries
        /// below, then SortProperties. Every entry passes SiemensLogoComponent.COMPONENT_TYPE_NAME
        /// as its owner, so all of them follow that one constant.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            // Runs before any SiemensLogo entry is added, so the entries below are added on top of
            // whatever the base class sets up.
            base.InitPropertyDescriptions();

            //--- Properties ---
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.DeviceId,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_DEVICEID),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_DEVICEID),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            // Every entry follows the pattern of the DeviceId entry above. The arguments are: type
            // name, property name, display name and description looked up with the same PDRes key,
            // the READONLY24EDITABLE definition, a null sixth argument (the position where Veldaza
            // passes its range rules) and a null last argument.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyIPAddress,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_IPADDRESS),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_IPADDRESS),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            // No range rule is attached to this port, unlike the Veldaza port, which is bounded by
            // 1 and 65536 in the same argument position.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyPort,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_PORT),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_PORT),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            // Timeout takes its text from SIEMENSLOGO_TIMEOUT, and the status section below has no
            // timeout counterpart.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyTimeOut,
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_TIMEOUT),
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_TIMEOUT),
                       PropertyDefinitions.READONLY24EDITABLE,
                       null,
                       null);

            // The two ping settings are registered side by side. SortProperties keeps them
            // together too, with the cyclic ping switch directly before the interval.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyCyclicPingCheck,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_CYCLICPING),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_CYCLICPING),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            // Second of the ping pair, placed right after PropertyCyclicPingCheck in
            // SortProperties as well.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyPingCheckIntervall,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_PINGCHECKINTERVALL),
                                Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_PINGCHECKINTERVALL),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // SIEMENSLOGO_AUTOUPDATEDELAY is used twice, here for the setting and below for the
            // CyclicRequestDelay status value. Editing that resource therefore changes the text of
            // both.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyAutoUpdateDelay,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_AUTOUPDATEDELAY),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_AUTOUPDATEDELAY),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Registered after the update delay, and SortProperties keeps that order, with the
            // delay first and auto-start second.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyAutoUpdateAutoStart,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_AUTOUPDATEAUTOSTART),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_AUTOUPDATEAUTOSTART),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Registered before AutoSendDelay, but SortProperties lists AutoSendDelay first. The
            // order of these calls and the order of the sort list are maintained separately.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyAutoSendAutoStart,
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_AUTOSENDAUTOSTART),
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_AUTOSENDAUTOSTART),
                       PropertyDefinitions.READONLY24EDITABLE,
                       null,
                       null);

            // Its resource key SIEMENSLOGO_AUTOSENDDELAY is reused for the CyclicSendDelay status
            // value below.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyAutoSendDelay,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_AUTOSENDDELAY),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_AUTOSENDDELAY),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // SIEMENSLOGO_SENDONCHANGE is shared with the SendOnValueChange status value further
            // down, so both show the same name and description.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertySendOnChange,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_SENDONCHANGE),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_SENDONCHANGE),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);
            // The eight register-count properties are named by string literals rather than
            // PropertyNames constants. The same literals are repeated in SortProperties, so a
            // rename has to be made in both lists or they will refer to different names.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, "NumberOfRegisters_DigitalInput",
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_NUMBER_OF_DIGITAL_INPUT_REGISTERS),
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_NUMBER_OF_DIGITAL_INPUT_REGISTERS),
                       PropertyDefinitions.READONLY24EDITABLE,
                       null,
                       null);
            // Digital output count. Each count pairs one literal property name with its own PDRes
            // key.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, "NumberOfRegisters_DigitalOutput",
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_NUMBER_OF_DIGITAL_OUTPUT_REGISTERS),
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_NUMBER_OF_DIGITAL_OUTPUT_REGISTERS),
                       PropertyDefinitions.READONLY24EDITABLE,
                       null,
                       null);
            // Merker count for the digital area. The literal NumberOfRegisters_DigitalMerker has
            // to match its sort entry exactly.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, "NumberOfRegisters_DigitalMerker",
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_NUMBER_OF_DIGITAL_MERKER_REGISTERS),
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_NUMBER_OF_DIGITAL_MERKER_REGISTERS),
                       PropertyDefinitions.READONLY24EDITABLE,
                       null,
                       null);
            // Variable bit count. The literal ends in VariableBits and the resource key in
            // VARIABLE_BITS_REGISTERS, so neither name is derived from the other.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, "NumberOfRegisters_VariableBits",
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_NUMBER_OF_VARIABLE_BITS_REGISTERS),
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_NUMBER_OF_VARIABLE_BITS_REGISTERS),
                       PropertyDefinitions.READONLY24EDITABLE,
                       null,
                       null);
            // First of the four analog and word counts, which follow the four digital and bit
            // counts in both this method and SortProperties.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, "NumberOfRegisters_AnalogInput",
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_NUMBER_OF_ANALOG_INPUT_REGISTERS),
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_NUMBER_OF_ANALOG_INPUT_REGISTERS),
                       PropertyDefinitions.READONLY24EDITABLE,
                       null,
                       null);
            // Analog output count, with its own resource key like the other counts.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, "NumberOfRegisters_AnalogOutput",
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_NUMBER_OF_ANALOG_OUTPUT_REGISTERS),
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_NUMBER_OF_ANALOG_OUTPUT_REGISTERS),
                       PropertyDefinitions.READONLY24EDITABLE,
                       null,
                       null);
            // Merker count for the analog area, the analog counterpart of
            // NumberOfRegisters_DigitalMerker.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, "NumberOfRegisters_AnalogMerker",
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_NUMBER_OF_ANALOG_MERKER_REGISTERS),
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_NUMBER_OF_ANALOG_MERKER_REGISTERS),
                       PropertyDefinitions.READONLY24EDITABLE,
                       null,
                       null);
            // Last of the eight register counts. In SortProperties it is likewise the last literal
            // entry, directly before UseLegacy.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, "NumberOfRegisters_VariableWords",
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_NUMBER_OF_VARIABLE_WORD_REGISTERS),
                       Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_NUMBER_OF_VARIABLE_WORD_REGISTERS),
                       PropertyDefinitions.READONLY24EDITABLE,
                       null,
                       null);           

            // The PropertyDriverOnOff setting and the StatePropertyNames.DriverOnOff status value
            // below share SIEMENSLOGO_DRIVERONOFF. They are separate properties that show
            // identical text.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.PropertyDriverOnOff,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_DRIVERONOFF),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_DRIVERONOFF),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // The text comes from the literal key ModbusNew.UseLegacy rather than a PDRes
            // constant. WagoPfc uses the same literal, so editing that resource changes what both
            // component types show.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, PropertyNames.UseLegacy,
                      Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName("ModbusNew.UseLegacy"),
                      Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription("ModbusNew.UseLegacy"),
                      PropertyDefinitions.READONLY24EDITABLE,
                      null,
                      null);

            //--- Statusproperties ---
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, StatePropertyNames.DriverOnOff,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_DRIVERONOFF),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_DRIVERONOFF),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // From the status heading on, entries are keyed by StatePropertyNames instead of
            // PropertyNames. None of these status values is passed to AddToSortOrder in
            // SortProperties.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, StatePropertyNames.CyclicRequestAllChannels,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_CYCLICREQUESTALLCHANNELS),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_CYCLICREQUESTALLCHANNELS),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // The single and cyclic request entries have their own resource keys, unlike the delay
            // entry that follows, which borrows a setting's key.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, StatePropertyNames.SingleRequestAllChannels,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_SINGLEREQUESTALLCHANNELS),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_SINGLEREQUESTALLCHANNELS),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Uses SIEMENSLOGO_AUTOUPDATEDELAY, the key of the PropertyAutoUpdateDelay setting, so
            // this status value and that setting read the same.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, StatePropertyNames.CyclicRequestDelay,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_AUTOUPDATEDELAY),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_AUTOUPDATEDELAY),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Send counterpart of CyclicRequestAllChannels, with its own resource key.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, StatePropertyNames.CyclicSendAllChannels,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_CYCLICSENDALLCHANNELS),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_CYCLICSENDALLCHANNELS),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Send counterpart of SingleRequestAllChannels, with its own resource key.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, StatePropertyNames.SingleSendAllChannels,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_SINGLESENDALLCHANNELS),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_SINGLESENDALLCHANNELS),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Borrows SIEMENSLOGO_AUTOSENDDELAY from the PropertyAutoSendDelay setting, in the
            // same way that CyclicRequestDelay borrows the update delay key.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, StatePropertyNames.CyclicSendDelay,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_AUTOSENDDELAY),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_AUTOSENDDELAY),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Debug appears only as a status value for SiemensLogo; no Debug setting is described
            // in this method.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, StatePropertyNames.Debug,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_DEBUG),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_DEBUG),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Connected and PingState below have no setting counterpart and use keys of their own.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, StatePropertyNames.Connected,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_CONNECTED),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_CONNECTED),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Ping state is a status value only, separate from the two ping settings above.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, StatePropertyNames.PingState,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_PINGSTATE),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_PINGSTATE),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Shares SIEMENSLOGO_SENDONCHANGE with the PropertySendOnChange setting. It is the
            // fourth status value to reuse a setting's key, after DriverOnOff and the two delays.
            AddPropertyDescription(SiemensLogoComponent.COMPONENT_TYPE_NAME, StatePropertyNames.SendOnValueChange,
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyName(PDRes.SIEMENSLOGO_SENDONCHANGE),
                                   Sydefen.ComponentProvider.Descriptions.PDRes.GetPropertyDescription(PDRes.SIEMENSLOGO_SENDONCHANGE),
                                   PropertyDefinitions.READONLY24EDITABLE,
                                   null,
                                   null);

            // Called last, once every description has been added, so the sort list is built
            // exactly once per run of this method.
            SortProperties();
        }

        /// <summary>
        /// Builds the settings layout: AddBasicProperties first, then each SiemensLogo setting in
        /// the order of these calls. Every entry goes into PropertyGroupRes.SETTINGS_CATEGORY_NAME.
        /// </summary>
        private void SortProperties()
        {
            // Basic properties are placed ahead of every SiemensLogo entry, the same first step
            // the Veldaza and WagoPfc sort methods take.
            AddBasicProperties();
            // PropertyChannels heads the SiemensLogo settings, ahead of all connection details.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyChannels);
            // The IP address is sorted ahead of DeviceId, the reverse of the order in which their
            // descriptions are registered above.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyIPAddress);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.DeviceId);
            // Port and timeout follow and complete the connection group before the ping settings.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyPort);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyTimeOut);

            // The cyclic ping switch comes directly before its interval.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyCyclicPingCheck);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyPingCheckIntervall);

            // Update pair: delay first, then auto-start.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyAutoUpdateDelay);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyAutoUpdateAutoStart);

            // Send pair: delay first, then auto-start, matching the update pair even though the
            // registrations above add auto-start first.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyAutoSendDelay);
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyAutoSendAutoStart);

            // Send-on-change sits after both delay pairs and before the register counts.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertySendOnChange);

            // These literals must equal the names passed to AddPropertyDescription above,
            // character for character.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NumberOfRegisters_DigitalInput");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NumberOfRegisters_DigitalOutput");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NumberOfRegisters_DigitalMerker");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NumberOfRegisters_VariableBits");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NumberOfRegisters_AnalogInput");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NumberOfRegisters_AnalogOutput");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NumberOfRegisters_AnalogMerker");
            // Last register count, closing the block of eight literal names.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "NumberOfRegisters_VariableWords");
                     
            // UseLegacy comes after the register counts and just before the driver switch.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.UseLegacy);
            // Driver on/off closes the settings list, the same last position it has in the Veldaza
            // and WagoPfc sort methods.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, PropertyNames.PropertyDriverOnOff);
        }

    }
}
