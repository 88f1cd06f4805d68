using Sydefen.Editors;
using Sydefen.Editors.Modbus;
using Sydefen.Editors.TeslaEnergy;


namespace Sydefen.ComponentProvider.Descriptions.TeslaEnergy
{
    
    /// <summary>
    /// class EditorInfos
    /// Editors are created on demand by the name
    /// of their type. So it is possible to register editors
    /// in the EditorsProvider singleton, which can be copied to
    /// Snapsots and created on demand.
    /// </summary>
    public class TeslaEnergyPropertyEditorInfos
    {
        /// <summary>
        /// static function for initialization 
        /// of the editor by the DescriptionProvider server
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Register Property Editors
            EditorsProvider.Singleton.RegisterEditorDescriptor("TeslaEnergyComponent.Channels", typeof(TeslaEnergyChannelListEditorDescriptor));
            // Uses the shared EditorDescriptorConnection under the key
            // "TeslaEnergyComponent.Connection".
            EditorsProvider.Singleton.RegisterEditorDescriptor("TeslaEnergyComponent.Connection", typeof(EditorDescriptorConnection));

        }
    }
}
