/*
 * Registers property editors for CMSComponent with the shared EditorsProvider instance, keyed as
 * component type name, a dot and property name. The keys match property names described in
 * CMSComponentPropertyDescription, such as Channels and UpdateInterval. None of the _SP properties
 * gets an editor here.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.CMS;
using Sydefen.Editors.Modbus;

namespace Sydefen.ComponentProvider.Descriptions.CMS
{
    public class CMSPropertyEditorInfos
    {
        /// <summary>
        /// Initializes the property editor infos.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("CMSComponent" + ".Channels", typeof(CMSChannelListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CMSComponent" + ".Connection", typeof(EditorDescriptorConnection));
            // UpdateInterval gets the update-delay descriptor, matching the CMS.UpdateDelay texts
            // its description uses.
            EditorsProvider.Singleton.RegisterEditorDescriptor("CMSComponent" + ".UpdateInterval", typeof(EditorDescriptorUIntRangeUpdateDelay));

            EditorsProvider.Singleton.RegisterEditorDescriptor("CMSComponent" + ".ReadMaxValuesInterval", typeof(EditorDescriptorUIntRangeMaxValueUpdateInterval));
            // All six voltage properties, phase and concatenated, share the single
            // EditorDescriptorUIntRangeVoltage type, so a change to that descriptor affects every
            // one of them.
            EditorsProvider.Singleton.RegisterEditorDescriptor("CMSComponent" + ".PhaseVoltageL1", typeof(EditorDescriptorUIntRangeVoltage));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CMSComponent" + ".PhaseVoltageL2", typeof(EditorDescriptorUIntRangeVoltage));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CMSComponent" + ".PhaseVoltageL3", typeof(EditorDescriptorUIntRangeVoltage));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CMSComponent" + ".ConcatenateVoltageL1L2", typeof(EditorDescriptorUIntRangeVoltage));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CMSComponent" + ".ConcatenateVoltageL2L3", typeof(EditorDescriptorUIntRangeVoltage));
            EditorsProvider.Singleton.RegisterEditorDescriptor("CMSComponent" + ".ConcatenateVoltageL3L1", typeof(EditorDescriptorUIntRangeVoltage));
        }
    }
}
