using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of NestedList component.
    /// </summary>
    [Serializable]
    public class NestedListTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the NestedList component.
        /// </summary>
        public NestedListTypeInfo()
        {
            // Active is set explicitly. FilePicker and FileLogger in the same group 14 leave it at
            // the base class value.
            Active = true;
            GroupID = 14;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_NESTEDLIST_TITLE;
            // Name, namespace and assembly file together identify the component type. Keep them in
            // step.
            this.ComponentTypeName = "NestedListComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.NestedList";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "NestedListViewModel";
            // This type uses the Visible view model and control assemblies, as FilePicker does.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.NestedList";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "NestedListControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.NestedList";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public NestedListTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // Only base state is serialized. Added fields must also be read back in the
            // deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
