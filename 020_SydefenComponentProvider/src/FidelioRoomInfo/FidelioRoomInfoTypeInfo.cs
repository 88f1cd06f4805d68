using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.FidelioRoomInfo
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class FidelioRoomInfoTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FidelioRoomInfoTypeInfo" /> class.
        /// </summary>
        public FidelioRoomInfoTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Shares the LOGIC_KARUZO group with the Fidelio descriptor but names its own runtime,
            // view-model and control types.
            GroupID = (byte)ComponentGroupID.LOGIC_KARUZO;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_FIDELIOROOMINFO_TITLE;

            // This type is separate from FidelioComponent; its name, namespace and assembly file
            // must be kept in step.
            ComponentTypeName = "FidelioRoomInfoComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.FidelioRoomInfo";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model is resolved by name from the invisible view-model assembly.
            ViewModelTypeName = "FidelioRoomInfoViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.FidelioRoomInfo";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control is resolved by name from the invisible WPF controls assembly.
            ControlTypeName = "FidelioRoomInfoControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.FidelioRoomInfo";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FidelioRoomInfoTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public FidelioRoomInfoTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Only base data is serialized; new fields need handling here and in the serialization
            // constructor.
            base.GetObjectData(info, context);
        }
    }
}
