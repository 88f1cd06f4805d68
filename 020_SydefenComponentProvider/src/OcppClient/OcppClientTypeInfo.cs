using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.ComponentProvider.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.OcppClient
{
    /// <summary>
    /// Type Info of OcppClientComponent.
    /// </summary>
    [Serializable]
    public class OcppClientTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OcppClientTypeInfo"/> class.
        /// </summary>
        public OcppClientTypeInfo()
        {
            // Marks this component type as active. Its view model and control come from the
            // Invisible assemblies.
            this.Active = true;
            // Group 8 is shared with ChargeStationBridge, DlmBridge and ChargeHistoryBridge.
            this.GroupID = 8;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_OCPPCLIENT_TITLE;
            // These strings name the OcppClient types for loading by name. A rename or move that
            // is not mirrored here is not caught by the compiler.
            this.ComponentTypeName = "OcppClientComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.OcppClient";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "OcppClientViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.OcppClient";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "OcppClientControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.OcppClient";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OcppClientTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public OcppClientTypeInfo(SerializationInfo info, StreamingContext context)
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
            // Only base data is written. A field added here needs a write in this method and a
            // read in the deserialization constructor to survive a round trip.
            base.GetObjectData(info, context);
        }
    }
}
