using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of Modbus component.
    /// </summary>
    [Serializable]
    public class ModbusTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the Modbus component.
        /// </summary>
        public ModbusTypeInfo()
        {
            // Active is explicitly false. Once base state is restored from saved data, this value
            // may be replaced by the stored one.
            Active = false;
            // Group 9 is shared with ModbusTcp, which is also inactive, and with the active OPC
            // and DigitalStrom types.
            GroupID = 9;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MODBUS_TITLE;
            // Name, namespace and assembly file together identify the component type. Keep them
            // consistent.
            this.ComponentTypeName = "ModbusComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Modbus";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "ModbusViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Modbus";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "ModbusControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Modbus";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public ModbusTypeInfo(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// Serialization method.
        /// </summary>
        /// <param name="info">serialization info,</param>
        /// <param name="context">Serialization context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only base state is serialized. Added fields must also be read in the deserialization
            // constructor.
            base.GetObjectData(info, context);
        }
    }
}
