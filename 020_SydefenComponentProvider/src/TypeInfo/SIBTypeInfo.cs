using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of SIB component.
    /// </summary>
    [Serializable]
    public class SIBTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the SIB component.
        /// </summary>
        public SIBTypeInfo()
        {
            // Active is set explicitly here, so this type does not rely on the base class default
            // for whether it is offered.
            Active = true;
            // Group 10 places this type in the same palette group as the M2M type info.
            GroupID = 10;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SIB_TITLE;
            // The type name, namespace and assembly file together identify one type. Changing any
            // one of them alone points at a different type.
            this.ComponentTypeName = "SIBComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SIB";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "SIBViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.SIB";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "SIBControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.SIB";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public SIBTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // Only base state is written. A field added to this class must be stored here and read
            // back in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
