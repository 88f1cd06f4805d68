namespace Sydefen.ComponentProvider.DlmBridge
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of DlmBridgeComponent.
    /// </summary>
    [Serializable]
    public class DlmBridgeTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DlmBridgeTypeInfo"/> class.
        /// </summary>
        public DlmBridgeTypeInfo()
        {
            // Marks this component type as active. Its view model and control come from the
            // Invisible assemblies.
            this.Active = true;
            // Group 8 is shared with ChargeStationBridge, OcppClient and ChargeHistoryBridge.
            this.GroupID = 8;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DLMBRIDGE_TITLE;
            // The type name, namespace and assembly file together locate the type by name. All
            // three must match the real DlmBridge types, because a mismatch is not caught by the
            // compiler.
            this.ComponentTypeName = "DlmBridgeComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DlmBridge";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "DlmBridgeViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.DlmBridge";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "DlmBridgeControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.DlmBridge";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DlmBridgeTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public DlmBridgeTypeInfo(SerializationInfo info, StreamingContext context)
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
            // The base class writes all stored values. A field added to this class must be written
            // here and read in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
