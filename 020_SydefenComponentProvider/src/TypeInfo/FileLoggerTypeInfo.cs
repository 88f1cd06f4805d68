using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of FileLogger component.
    /// </summary>
    [Serializable]
    public class FileLoggerTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the FileLogger component.
        /// </summary>
        public FileLoggerTypeInfo()
        {
            // Active is not assigned, so it keeps the base class value. Group 14 is shared with
            // FilePicker and NestedList.
            GroupID = 14;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_FILELOGGER_TITLE;
            // Type name, namespace and assembly file must all name the same existing type.
            this.ComponentTypeName = "FileLoggerComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.FileLogger";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "FileLoggerViewModel";
            // This type uses the Invisible assemblies, while FilePicker and NestedList in the same
            // group use the Visible ones.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.FileLogger";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "FileLoggerControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.FileLogger";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public FileLoggerTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // Only base state is written. New fields need a matching read in the deserialization
            // constructor.
            base.GetObjectData(info, context);
        }
    }
}
