using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of FilePicker component.
    /// </summary>
    [Serializable]
    public class FilePickerTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the FilePicker component.
        /// </summary>
        public FilePickerTypeInfo()
        {
            // Active is not assigned, so it keeps the base class value. Group 14 is shared with
            // FileLogger and NestedList.
            GroupID = 14;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_FILEPICKER_TITLE;
            // Type name, namespace and assembly file must refer to the same existing type.
            this.ComponentTypeName = "FilePickerComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.FilePicker";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "FilePickerViewModel";
            // This type uses the Visible view model and control assemblies, unlike FileLogger in
            // the same group.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.FilePicker";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "FilePickerControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.FilePicker";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public FilePickerTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // Only base state is written. Added fields must also be read back in the
            // deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
