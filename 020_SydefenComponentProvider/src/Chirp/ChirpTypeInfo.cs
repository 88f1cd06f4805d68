namespace Sydefen.ComponentProvider.Chirp
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of ChirpComponent.
    /// </summary>
    [Serializable]
    public class ChirpTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChirpTypeInfo"/> class.
        /// </summary>
        public ChirpTypeInfo()
        {
            // Marks this component type as active. Its view model and control come from the
            // Invisible assemblies.
            this.Active = true;
            // Group 11 is used by no other type shown here, so Chirp sits alone in its group.
            this.GroupID = 11;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CHIRP_TITLE;
            // These names are resolved as strings. Moving or renaming the Chirp types without
            // updating the namespace and assembly file here is not caught by the compiler.
            this.ComponentTypeName = "ChirpComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Chirp";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "ChirpViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Chirp";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "ChirpControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Chirp";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChirpTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public ChirpTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// This method is automatically called on Serialization for storing the default data.
        /// </summary>
        /// <param name="info">The object to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only base data is stored. A new field must be written here and read in the
            // deserialization constructor, or it is dropped.
            base.GetObjectData(info, context);
        }
    }
}
