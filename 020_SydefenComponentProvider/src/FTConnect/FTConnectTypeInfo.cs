namespace Sydefen.ComponentProvider.FTConnect
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of FTConnectComponent.
    /// </summary>
    [Serializable]
    public class FTConnectTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FTConnectTypeInfo"/> class.
        /// </summary>
        public FTConnectTypeInfo()
        {
            // Marks this component type as active. Its view model and control come from the
            // Invisible assemblies.
            this.Active = true;
            // Group 10 is shared with CommeoCcuHV and AvmAHA.
            this.GroupID = 10;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_FTCONNECT_TITLE;
            // These strings name the FTConnect types for loading by name. The namespace and
            // assembly file must follow any rename or move, because the compiler does not check
            // them.
            this.ComponentTypeName = "FTConnectComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.FTConnect";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "FTConnectViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.FTConnect";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "FTConnectControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.FTConnect";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FTConnectTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public FTConnectTypeInfo(SerializationInfo info, StreamingContext context)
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
            // Only base data is written. A new field needs a write here and a read in the
            // deserialization constructor, or it is dropped on a round trip.
            base.GetObjectData(info, context);
        }
    }
}
