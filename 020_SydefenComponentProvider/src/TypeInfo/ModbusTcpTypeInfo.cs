using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of ModbusTcp component.
    /// </summary>
    [Serializable]
    public class ModbusTcpTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the ModbusTcp component.
        /// </summary>
        public ModbusTcpTypeInfo()
        {
            // Active is explicitly false, matching ModbusTypeInfo. Restoring saved base state may
            // replace this value.
            Active = false;
            // Group 9 is shared with Modbus, OpcDaClient, OpcUaClient and DigitalStrom.
            GroupID = 9;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MODBUSTCP_TITLE;
            // Name, namespace and assembly file are used as a set. Changing one alone points at a
            // different type.
            this.ComponentTypeName = "ModbusTcpComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ModbusTcp";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "ModbusTcpViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ModbusTcp";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "ModbusTcpControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ModbusTcp";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public ModbusTcpTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // Only base state is serialized. Any field added here must be stored here and restored
            // in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
