using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of M2M component.
    /// </summary>
    [Serializable]
    public class M2MTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the M2M component.
        /// </summary>
        public M2MTypeInfo()
        {
            // Active is not assigned here, so it keeps the base class value. This differs from
            // SIB, which shares this group and sets it to true.
            GroupID = 10;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_M2M_TITLE;
            // Name, namespace and assembly file are used together to identify the component type.
            // Keep them consistent.
            this.ComponentTypeName = "M2MComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.M2M";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "M2MViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.M2M";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "M2MControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.M2M";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public M2MTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // Only base state is serialized. New fields need a write here and a read in the
            // deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
