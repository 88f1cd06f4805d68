namespace Sydefen.ComponentProvider.IEC60870Server
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of IEC60870ServerComponent.
    /// </summary>
    [Serializable]
    public class IEC60870ServerTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="IEC60870ServerTypeInfo"/> class.
        /// </summary>
        public IEC60870ServerTypeInfo()
        {
            // Marks this component type as active. Its view model and control come from the
            // Invisible assemblies.
            this.Active = true;
            // Group 9 is shared with Casambi and RestClient.
            this.GroupID = 9;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_IEC60870SERVER_TITLE;
            // The namespace uses IEC60870Server, not the IEC60870 folder name. The type is loaded
            // by this string, so it must match the real namespace and not the file location.
            this.ComponentTypeName = "IEC60870ServerComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.IEC60870Server";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "IEC60870ServerViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.IEC60870Server";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "IEC60870ServerControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.IEC60870Server";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="IEC60870ServerTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public IEC60870ServerTypeInfo(SerializationInfo info, StreamingContext context)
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
            // The base class writes all stored values. A field added here must be written in this
            // method and read in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
