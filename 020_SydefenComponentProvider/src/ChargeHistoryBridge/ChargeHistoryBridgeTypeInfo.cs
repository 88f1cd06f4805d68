namespace Sydefen.ComponentProvider.ChargeHistoryBridge
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of ChargeHistoryBridgeComponent.
    /// </summary>
    [Serializable]
    public class ChargeHistoryBridgeTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChargeHistoryBridgeTypeInfo"/> class.
        /// </summary>
        public ChargeHistoryBridgeTypeInfo()
        {
            // Marks this component type as active. Its view model and control come from the
            // Invisible assemblies.
            this.Active = true;
            // Group 8 is shared with ChargeStationBridge, DlmBridge and OcppClient, so the editor
            // lists these four together.
            this.GroupID = 8;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CHARGEHISTORYBRIDGE_TITLE;
            // These strings are resolved by name. Renaming or moving the ChargeHistoryBridge types
            // without updating the namespace and assembly file here is not caught by the compiler.
            this.ComponentTypeName = "ChargeHistoryBridgeComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ChargeHistoryBridge";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "ChargeHistoryBridgeViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ChargeHistoryBridge";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "ChargeHistoryBridgeControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ChargeHistoryBridge";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChargeHistoryBridgeTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public ChargeHistoryBridgeTypeInfo(SerializationInfo info, StreamingContext context)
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
            // The base class writes every stored value. A field added to this class must be
            // written here and read in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
