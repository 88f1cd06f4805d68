/*
 * Describes the ModbusSlave component for the provider. It names the component, view model and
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
    public class ModbusSlaveTypeInfo : ComponentTypeInfo
    {
        public ModbusSlaveTypeInfo()
          : base()
        {
            // Active is left untouched, so it keeps the base constructor's value.
            this.GroupID = 9;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MODBUSSLAVE_TITLE;
            this.ComponentTypeName = "ModbusSlaveComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ModbusSlave";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "ModbusSlaveViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ModbusSlave";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "ModbusSlaveControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ModbusSlave";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Deserialization uses this constructor, not the parameterless one, so the assignments
        /// above do not run and the base restores every value from info.
        /// </summary>
        public ModbusSlaveTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Writes nothing of its own into info; fields added here need an entry written and read
        /// back to persist.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
