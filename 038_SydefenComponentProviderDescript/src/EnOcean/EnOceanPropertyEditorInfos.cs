using Sydefen.Classes;
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.EnOcean;
using Sydefen.Editors.Generic;
using Sydefen.Enums;



// Sammlung aller Methoden und Instanzen zu den EditorDescriptors in der Anzeige der Properties in PropertyGrid
// Jeder EditorDescriptor hat einen internen Namen: <ComponentType>.<PropertyName>

namespace Sydefen.ComponentProvider.Descriptions.EnOcean
{
    /// <summary>
    /// Links EnOcean properties to their editors through keys of the form
    /// "&lt;ComponentType&gt;.&lt;PropertyName&gt;".
    /// </summary>
    public class EnOceanPropertyEditorInfos
    {
        static public void InitPropertyEditorInfos()
        {

            // The device list gets its own EnOcean editor, while the connection data uses the
            // shared connection editor that the other drivers also use.
            EditorsProvider.Singleton.RegisterEditorDescriptor("EnOceanComponent.Devices", typeof(EnOceanDeviceListEditorDescriptor), null);
  
            // connection data
             EditorsProvider.Singleton.RegisterEditorDescriptor("EnOceanComponent.Connection", typeof(EditorDescriptorConnection), null);
        }
    }

}
