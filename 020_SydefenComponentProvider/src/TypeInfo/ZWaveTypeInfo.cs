/*
 * Describes the ZWave component type by filling the inherited ComponentTypeInfo properties with
 * fixed values in the parameterless constructor. The serialization constructor and GetObjectData
 * simply forward to the base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class ZWaveTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Active is set to true, and GroupID 9 places it with the BacNet client and server and
        /// Zigbee Light Link descriptions. All three referenced classes are named after ZWave and
        /// live in the invisible assemblies.
        /// </summary>
        public ZWaveTypeInfo()
        {
            Active = true;
            GroupID = 9;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ZWAVE_TITLE;
            ComponentTypeName = "ZWaveComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ZWave";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "ZWaveViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ZWave";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            ControlTypeName = "ZWaveControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ZWave";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        public ZWaveTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Delegates completely to the base class. Added fields would need explicit write and read
        /// code here and in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
