using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of OpcDaClient component.
    /// </summary>
    [Serializable]
    public class OpcDaClientTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the OpcDaClient component.
        /// </summary>
        public OpcDaClientTypeInfo()
        {
            // Active is set explicitly, so this type does not rely on the base class default.
            Active = true;
            // Group 9 is shared with DigitalStrom, OpcUaClient, Modbus and ModbusTcp.
            GroupID = 9;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_OPCDACLIENT_TITLE;
            // Type name, namespace and assembly file must all name the same type. Changing one
            // alone points at a different type.
            this.ComponentTypeName = "OpcDaClientComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.OpcDaClient";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "OpcDaClientViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.OpcDaClient";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "OpcDaClientControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.OpcDaClient";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public OpcDaClientTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // Only base state is written. A field added to this class must be stored here and
            // restored in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
