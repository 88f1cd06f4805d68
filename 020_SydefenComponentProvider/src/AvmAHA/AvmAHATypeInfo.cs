namespace Sydefen.ComponentProvider.AvmAHA
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of AvmAHAComponent.
    /// </summary>
    [Serializable]
    public class AvmAHATypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AvmAHATypeInfo"/> class.
        /// </summary>
        public AvmAHATypeInfo()
        {
            // Marks this component type as active. The logic, view model and control are each
            // named by type, namespace and assembly file.
            this.Active = true;
            // Group 10 is shared with CommeoCcuHV and FTConnect.
            this.GroupID = 10;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_AVMAHA_TITLE;
            // These strings are resolved by name at load time. Renaming or moving the AvmAHA types
            // without updating them here is not caught by the compiler.
            this.ComponentTypeName = "AvmAHAComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.AvmAHA";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "AvmAHAViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.AvmAHA";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "AvmAHAControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.AvmAHA";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AvmAHATypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public AvmAHATypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Called automatically on Serialization for storing the default data.
        /// </summary>
        /// <param name="info">The object to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only base data is written. A new field needs a matching write here and a matching
            // read in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
