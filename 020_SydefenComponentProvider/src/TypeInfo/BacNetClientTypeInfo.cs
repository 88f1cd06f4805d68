/*
 * Describes the BacNetClient component type by setting the inherited ComponentTypeInfo properties
 * to fixed values in the parameterless constructor. The serialization constructor and
 * GetObjectData only forward to the base class, because the class declares no fields of its own.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class BacNetClientTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Sets Active to true. GroupID 9 is shared with the BacNet server, Z-Wave and Zigbee Light
        /// Link descriptions. Each of the three referenced classes is given as a type name, a
        /// namespace and an assembly file.
        /// </summary>
        public BacNetClientTypeInfo()
        {
            Active = true;
            GroupID = 9;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_BACNETCLIENT_TITLE;
            ComponentTypeName = "BacNetClientComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.BacNetClient";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "BacNetClientViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.BacNetClient";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            ControlTypeName = "BacNetClientControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.BacNetClient";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        public BacNetClientTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Adds nothing to what the base class writes. Any field added to this class would have to
        /// be stored here and read back in the constructor above to survive serialization.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
