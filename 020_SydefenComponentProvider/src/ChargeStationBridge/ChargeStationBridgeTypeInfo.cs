namespace Sydefen.ComponentProvider.ChargeStationBridge
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of ChargeStationBridgeComponent.
    /// </summary>
    [Serializable]
    public class ChargeStationBridgeTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChargeStationBridgeTypeInfo"/> class.
        /// </summary>
        public ChargeStationBridgeTypeInfo()
        {
            // Marks this component type as active. Its view model and control come from the
            // Invisible assemblies, not the Visible ones.
            this.Active = true;
            // Group 8 is shared with DlmBridge, OcppClient and ChargeHistoryBridge, so the editor
            // lists them together.
            this.GroupID = 8;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CHARGESTATIONBRIDGE_TITLE;
            // The type name, namespace and assembly file together locate the type by name. All
            // three must match the real type, because a rename that misses one is not caught by
            // the compiler.
            this.ComponentTypeName = "ChargeStationBridgeComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ChargeStationBridge";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "ChargeStationBridgeViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ChargeStationBridge";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "ChargeStationBridgeControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ChargeStationBridge";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChargeStationBridgeTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public ChargeStationBridgeTypeInfo(SerializationInfo info, StreamingContext context)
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
            // here and read in the deserialization constructor, or it is lost after a round trip.
            base.GetObjectData(info, context);
        }
    }
}
