/*
 * Describes the ZigbeeLightLink component type by setting the inherited ComponentTypeInfo
 * properties to constants in the default constructor. Serialization relies entirely on the base
 * class, because the class defines no fields.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class ZigbeeLightLinkTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Sets Active to true and joins GroupID 9 with the BacNet and Z-Wave descriptions. Its
        /// visible title constant uses the ZIGBEE_LIGHTLINK name, while the type names run the
        /// words together as ZigbeeLightLink.
        /// </summary>
        public ZigbeeLightLinkTypeInfo()
        {
            Active = true;
            GroupID = 9;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ZIGBEE_LIGHTLINK_TITLE;
            ComponentTypeName = "ZigbeeLightLinkComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ZigbeeLightLink";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "ZigbeeLightLinkViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ZigbeeLightLink";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            ControlTypeName = "ZigbeeLightLinkControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ZigbeeLightLink";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        public ZigbeeLightLinkTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Only calls the base implementation. Any state added to this class must be written here
        /// and read back in the serialization constructor to survive a round trip.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
