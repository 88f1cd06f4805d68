/*
 * Describes the properties of CMSComponent. InitPropertyDescriptions runs the base setup, then
 * registers the settings, the values and a group of properties whose names end in _SP. Each one
 * gets its name and description from PDRes, and one entry is filed under ModbusComponent instead.
 * The method then calls SortProperties. Several property names share one resource key and so get
 * the same texts. SortProperties adds the basic properties and then fourteen settings; the value,
 * reset, debug and _SP properties get no sort entry.
 */
using Sydefen.Resources.PropertyGroup;
using Sydefen.ComponentProvider.Descriptions;

namespace Sydefen.ComponentProvider.Descriptions.CMS
{
    /// <summary>
    /// Property description for component CMSComponent.
    /// </summary>
    public class CMSComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        #region methods

        /// <summary>
        /// Initialize PropertyDescriptions.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Channels is the only property here registered with explicit flags: ReadWrite,
            // Preserve and XmlElementName combined. All others use the overload without a flags
            // argument.
            AddPropertyDescription("CMSComponent", "Channels", PDRes.GetPropertyName("CMS.Channels"), PDRes.GetPropertyDescription("CMS.Channels"), PropertyInfoFlags.ReadWrite | PropertyInfoFlags.Preserve | PropertyInfoFlags.XmlElementName);
            AddPropertyDescription("CMSComponent", "Connection", PDRes.GetPropertyName("CMS.Connection"), PDRes.GetPropertyDescription("CMS.Connection"));
            // The property is named UpdateInterval, but its texts come from the CMS.UpdateDelay
            // key, the same key that ReadDelay uses further down.
            AddPropertyDescription("CMSComponent", "UpdateInterval", PDRes.GetPropertyName("CMS.UpdateDelay"), PDRes.GetPropertyDescription("CMS.UpdateDelay"));
            AddPropertyDescription("CMSComponent", "Autostart", PDRes.GetPropertyName("CMS.Autostart"), PDRes.GetPropertyDescription("CMS.Autostart"));
            AddPropertyDescription("CMSComponent", "PhaseVoltageL1", PDRes.GetPropertyName("CMS.PhaseVoltageL1"), PDRes.GetPropertyDescription("CMS.PhaseVoltageL1"));
            AddPropertyDescription("CMSComponent", "PhaseVoltageL2", PDRes.GetPropertyName("CMS.PhaseVoltageL2"), PDRes.GetPropertyDescription("CMS.PhaseVoltageL2"));
            AddPropertyDescription("CMSComponent", "PhaseVoltageL3", PDRes.GetPropertyName("CMS.PhaseVoltageL3"), PDRes.GetPropertyDescription("CMS.PhaseVoltageL3"));
            AddPropertyDescription("CMSComponent", "ConcatenateVoltageL1L2", PDRes.GetPropertyName("CMS.ConcatenateVoltageL1L2"), PDRes.GetPropertyDescription("CMS.ConcatenateVoltageL1L2"));
            AddPropertyDescription("CMSComponent", "ConcatenateVoltageL2L3", PDRes.GetPropertyName("CMS.ConcatenateVoltageL2L3"), PDRes.GetPropertyDescription("CMS.ConcatenateVoltageL2L3"));
            AddPropertyDescription("CMSComponent", "ConcatenateVoltageL3L1", PDRes.GetPropertyName("CMS.ConcatenateVoltageL3L1"), PDRes.GetPropertyDescription("CMS.ConcatenateVoltageL3L1"));
            AddPropertyDescription("CMSComponent", "SendNullOnError", PDRes.GetPropertyName("CMS.SendNullOnError"), PDRes.GetPropertyDescription("CMS.SendNullOnError"));
            AddPropertyDescription("CMSComponent", "ReadMaxValuesInterval", PDRes.GetPropertyName("CMS.ReadMaxValuesInterval"), PDRes.GetPropertyDescription("CMS.ReadMaxValuesInterval"));
            // VerboseDebug and DriverOnOff are both described here, but only DriverOnOff gets a
            // sort entry.
            AddPropertyDescription("CMSComponent", "VerboseDebug", PDRes.GetPropertyName("CMS.VerboseDebug"), PDRes.GetPropertyDescription("CMS.VerboseDebug"));
            AddPropertyDescription("CMSComponent", "DriverOnOff", PDRes.GetPropertyName("CMS.DriverOnOff"), PDRes.GetPropertyDescription("CMS.DriverOnOff"));

            // This entry is filed under the ModbusComponent type name, not CMSComponent, yet
            // SortProperties below ranks UseLegacy in the settings category of this description.
            AddPropertyDescription("ModbusComponent", "UseLegacy", PDRes.GetPropertyName("ModbusNew.UseLegacy"), PDRes.GetPropertyDescription("ModbusNew.UseLegacy"));
#pragma warning disable S1075 // URIs should not be hardcoded
            AddPropertyDescription("CMSComponent", "SingeRequest", PDRes.GetPropertyName("CMS.SingleRequest"), PDRes.GetPropertyDescription("CMS.SingleRequest"));
            AddPropertyDescription("CMSComponent", "CyclicRequest", PDRes.GetPropertyName("CMS.CyclicRequest"), PDRes.GetPropertyDescription("CMS.CyclicRequest"));

            // Values
            AddPropertyDescription("CMSComponent", "CombinedCurrentL1", PDRes.GetPropertyName("CMS.CombinedCurrentL1"), PDRes.GetPropertyDescription("CMS.CombinedCurrentL1"));
            AddPropertyDescription("CMSComponent", "CombinedCurrentL2", PDRes.GetPropertyName("CMS.CombinedCurrentL2"), PDRes.GetPropertyDescription("CMS.CombinedCurrentL2"));
            AddPropertyDescription("CMSComponent", "CombinedCurrentL3", PDRes.GetPropertyName("CMS.CombinedCurrentL3"), PDRes.GetPropertyDescription("CMS.CombinedCurrentL3"));
            AddPropertyDescription("CMSComponent", "CombinedCurrentN", PDRes.GetPropertyName("CMS.CombinedCurrentN"), PDRes.GetPropertyDescription("CMS.CombinedCurrentN"));
            AddPropertyDescription("CMSComponent", "CombinedEnergyGroupA", PDRes.GetPropertyName("CMS.CombinedEnergyConsumptionGroupA"), PDRes.GetPropertyDescription("CMS.CombinedEnergyConsumptionGroupA"));
            AddPropertyDescription("CMSComponent", "CombinedEnergyGroupB", PDRes.GetPropertyName("CMS.CombinedEnergyConsumptionGroupB"), PDRes.GetPropertyDescription("CMS.CombinedEnergyConsumptionGroupB"));
            AddPropertyDescription("CMSComponent", "CombinedEnergyGroupC", PDRes.GetPropertyName("CMS.CombinedEnergyConsumptionGroupC"), PDRes.GetPropertyDescription("CMS.CombinedEnergyConsumptionGroupC"));
            AddPropertyDescription("CMSComponent", "CombinedEnergyGroupD", PDRes.GetPropertyName("CMS.CombinedEnergyConsumptionGroupD"), PDRes.GetPropertyDescription("CMS.CombinedEnergyConsumptionGroupD"));
            // The reset and trigger properties are described next to the values and, like them,
            // are not placed in any category.
            AddPropertyDescription("CMSComponent", "ResetConsumptionCounter", PDRes.GetPropertyName("CMS.ResetConsumptionCounter"), PDRes.GetPropertyDescription("CMS.ResetConsumptionCounter"));
            AddPropertyDescription("CMSComponent", "ResetMinMaxValues", PDRes.GetPropertyName("CMS.ResetMinMaxValues"), PDRes.GetPropertyDescription("CMS.ResetMinMaxValues"));
            AddPropertyDescription("CMSComponent", "TriggerValueStore", PDRes.GetPropertyName("CMS.TriggerValueStore"), PDRes.GetPropertyDescription("CMS.TriggerValueStore"));

            // Each _SP property reuses the key of its counterpart without the suffix. For example,
            // PhaseVoltageL1_SP reads CMS.PhaseVoltageL1, so both get identical name and
            // description texts.
            AddPropertyDescription("CMSComponent", "ReadMaxValuesInterval_SP", PDRes.GetPropertyName("CMS.ReadMaxValuesInterval"), PDRes.GetPropertyDescription("CMS.ReadMaxValuesInterval"));
            AddPropertyDescription("CMSComponent", "PhaseVoltageL1_SP", PDRes.GetPropertyName("CMS.PhaseVoltageL1"), PDRes.GetPropertyDescription("CMS.PhaseVoltageL1"));
            AddPropertyDescription("CMSComponent", "PhaseVoltageL2_SP", PDRes.GetPropertyName("CMS.PhaseVoltageL2"), PDRes.GetPropertyDescription("CMS.PhaseVoltageL2"));
            AddPropertyDescription("CMSComponent", "PhaseVoltageL3_SP", PDRes.GetPropertyName("CMS.PhaseVoltageL3"), PDRes.GetPropertyDescription("CMS.PhaseVoltageL3"));
            AddPropertyDescription("CMSComponent", "ConcatenateVoltageL1L2_SP", PDRes.GetPropertyName("CMS.ConcatenateVoltageL1L2"), PDRes.GetPropertyDescription("CMS.ConcatenateVoltageL1L2"));
            AddPropertyDescription("CMSComponent", "ConcatenateVoltageL2L3_SP", PDRes.GetPropertyName("CMS.ConcatenateVoltageL2L3"), PDRes.GetPropertyDescription("CMS.ConcatenateVoltageL2L3"));
            AddPropertyDescription("CMSComponent", "ConcatenateVoltageL3L1_SP", PDRes.GetPropertyName("CMS.ConcatenateVoltageL3L1"), PDRes.GetPropertyDescription("CMS.ConcatenateVoltageL3L1"));

            // DebugOutput and Connected have keys that match their own names and have no sort
            // entry.
            AddPropertyDescription("CMSComponent", "DebugOutput", PDRes.GetPropertyName("CMS.DebugOutput"), PDRes.GetPropertyDescription("CMS.DebugOutput"));
            AddPropertyDescription("CMSComponent", "Connected", PDRes.GetPropertyName("CMS.Connected"), PDRes.GetPropertyDescription("CMS.Connected"));
            // ReadDelay shares CMS.UpdateDelay with UpdateInterval. The next two lines likewise
            // reuse the DriverOnOff and VerboseDebug keys for their Sp-prefixed properties.
            AddPropertyDescription("CMSComponent", "ReadDelay", PDRes.GetPropertyName("CMS.UpdateDelay"), PDRes.GetPropertyDescription("CMS.UpdateDelay"));
            AddPropertyDescription("CMSComponent", "SpDriverOnOff", PDRes.GetPropertyName("CMS.DriverOnOff"), PDRes.GetPropertyDescription("CMS.DriverOnOff"));
            AddPropertyDescription("CMSComponent", "SpVerboseDebug", PDRes.GetPropertyName("CMS.VerboseDebug"), PDRes.GetPropertyDescription("CMS.VerboseDebug"));

#pragma warning restore S1075
            // The S1075 suppression ends just before this call, so it covers the lines from
            // SingeRequest through SpVerboseDebug.
            SortProperties();
        }

        #endregion METHODS

        private void SortProperties()
        {
            // The basic properties are added before any CMS-specific entry goes into the settings
            // category.
            AddBasicProperties();

            // Channels
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            // UpdateInterval, not ReadDelay, is the name used here and in the editor key in
            // CMSPropertyEditorInfos, even though both share texts.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UpdateInterval");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Autostart");
            // The six voltage entries follow the same order as their descriptions and as their
            // editor registrations in CMSPropertyEditorInfos.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PhaseVoltageL1");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PhaseVoltageL2");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PhaseVoltageL3");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConcatenateVoltageL1L2");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConcatenateVoltageL2L3");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ConcatenateVoltageL3L1");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ReadMaxValuesInterval");
            // UseLegacy is ranked here although its description is registered under
            // ModbusComponent; SendNullOnError and DriverOnOff follow it.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseLegacy");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendNullOnError");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
