/*
 * Provides the ModbusGeneric component's type description. It names its component, view model and
 * control types by type name, namespace and assembly file, and assigns group 9 and a 50 by 50
 * default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class ModbusGenericTypeInfo : ComponentTypeInfo
    {
        public ModbusGenericTypeInfo()
          : base()
        {
            // Active is never set here, so it stays at whatever the base constructor assigns.
            this.GroupID = 9;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MODBUSGENERIC_TITLE;
            this.ComponentTypeName = "ModbusGenericComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ModbusGeneric";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "ModbusGenericViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ModbusGeneric";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "ModbusGenericControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ModbusGeneric";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Deserialization runs this instead of the parameterless constructor, so nothing assigned
        /// above is reapplied.
        /// </summary>
        public ModbusGenericTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Adds no entries; any field introduced in this class must be written into info here and
        /// read back in the serialization constructor to survive a round trip.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
