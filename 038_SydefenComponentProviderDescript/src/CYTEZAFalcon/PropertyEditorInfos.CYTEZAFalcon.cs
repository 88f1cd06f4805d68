/*
 * Maps the CYTEZA interface configuration property, keyed as component dot property, to its
 * configuration editor descriptor type in the shared editors provider.
 */
using Sydefen.Editors;
using Sydefen.ClassProvider.DeviceDescription;

namespace Sydefen.ComponentProvider.Descriptions.CYTEZAFalcon
{
    /// <summary>
    /// Registers the CYTEZA interface configuration editor.
    /// </summary>
    public class CYTEZAFalconPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // CytezaInterface Configuration
            EditorsProvider.Singleton.RegisterEditorDescriptor("CYTEZAFalconComponent.CYTEZAInterfaceConfiguration", typeof(Sydefen.Editors.CYTEZAFalcon.CYTEZAConfigurationEditorDescriptor));
        }
    }
}
