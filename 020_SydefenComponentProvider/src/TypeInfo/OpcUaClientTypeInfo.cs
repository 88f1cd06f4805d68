using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of OpcUaClient component.
    /// </summary>
    [Serializable]
    public class OpcUaClientTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the OpcUaClient component.
        /// </summary>
        public OpcUaClientTypeInfo()
        {
            // Active is set explicitly, so this type does not rely on the base class default.
            Active = true;
            // Group 9 is shared with OpcDaClient, DigitalStrom, Modbus and ModbusTcp.
            GroupID = 9;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_OPCUACLIENT_TITLE;
            // Type name, namespace and assembly file must all name the same existing type.
            // Changing one alone points elsewhere.
            this.ComponentTypeName = "OpcUaClientComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.OpcUaClient";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "OpcUaClientViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.OpcUaClient";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "OpcUaClientControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.OpcUaClient";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public OpcUaClientTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // Only base state is written. Any new field needs a matching read in the
            // deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
