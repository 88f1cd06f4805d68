namespace Sydefen.ComponentProvider.Casambi
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of CasambiComponent.
    /// </summary>
    [Serializable]
    public class CasambiTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CasambiTypeInfo"/> class.
        /// </summary>
        public CasambiTypeInfo()
        {
            // Marks this component type as active. Its view model and control live in the
            // Invisible assemblies.
            this.Active = true;
            // Group 9 is shared with IEC60870Server and RestClient, so the editor lists these
            // together.
            this.GroupID = 9;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CASAMBI_TITLE;
            // The type name, namespace and assembly file must match the real Casambi types,
            // because they are looked up by name and a mismatch is not caught by the compiler.
            this.ComponentTypeName = "CasambiComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Casambi";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "CasambiViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Casambi";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "CasambiControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Casambi";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CasambiTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public CasambiTypeInfo(SerializationInfo info, StreamingContext context)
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
            // The base class writes every stored value. A field added here must be written in this
            // method and read back in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
