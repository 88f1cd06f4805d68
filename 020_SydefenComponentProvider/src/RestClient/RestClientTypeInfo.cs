namespace Sydefen.ComponentProvider.RestClient
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of RestClientComponent.
    /// </summary>
    [Serializable]
    public class RestClientTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RestClientTypeInfo"/> class.
        /// </summary>
        public RestClientTypeInfo()
        {
            // Marks this component type as active. Its view model and control come from the
            // Invisible assemblies.
            this.Active = true;
            // Group 9 is shared with Casambi and IEC60870Server.
            this.GroupID = 9;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_RESTCLIENT_TITLE;
            // The type name, namespace and assembly file together locate the type by name. They
            // must match the real RestClient types, because a mismatch is not caught by the
            // compiler.
            this.ComponentTypeName = "RestClientComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.RestClient";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "RestClientViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.RestClient";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "RestClientControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.RestClient";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RestClientTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public RestClientTypeInfo(SerializationInfo info, StreamingContext context)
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
            // Only base data is stored. A new field must be written here and read back in the
            // deserialization constructor, or it is lost after deserialization.
            base.GetObjectData(info, context);
        }
    }
}
