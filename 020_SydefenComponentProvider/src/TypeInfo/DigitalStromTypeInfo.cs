using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of DigitalStrom component.
    /// </summary>
    [Serializable]
    public class DigitalStromTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the DigitalStrom component.
        /// </summary>
        public DigitalStromTypeInfo()
        {
            // Active is set explicitly, so this type does not depend on the base class default.
            Active = true;
            // Group 9 is shared with the OpcDaClient, OpcUaClient, Modbus and ModbusTcp type
            // infos.
            GroupID = 9;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DIGITALSTROM_TITLE;
            // Name, namespace and assembly file are read as a set. Keep all three in step with the
            // real component type.
            this.ComponentTypeName = "DigitalStromComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DigitalStrom";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "DigitalStromViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.DigitalStrom";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "DigitalStromControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.DigitalStrom";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public DigitalStromTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // Only base state is serialized. New fields here need matching writes in this method
            // and reads in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
