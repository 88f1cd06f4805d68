using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of MultiIO component.
    /// </summary>
    [Serializable]
    public class MultiIOTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the MultiIO component.
        /// </summary>
        public MultiIOTypeInfo()
        {
            // Active is not assigned, so it keeps the base class value. Group 6 is shared with
            // CYTEZADataPointPlayer.
            GroupID = 6;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MULTIIO_TITLE;
            // Type name, namespace and assembly file are read as a set. Keep all three in step
            // with the component type.
            this.ComponentTypeName = "MultiIOComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MultiIO";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "MultiIOViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.MultiIO";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "MultiIOControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.MultiIO";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The 50 by 50 default matches the other types that use the Invisible assemblies.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public MultiIOTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // Only base state is written. New fields need a write here and a read in the
            // deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
