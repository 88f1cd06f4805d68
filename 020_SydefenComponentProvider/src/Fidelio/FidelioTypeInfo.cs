using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.Fidelio
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class FidelioTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="FidelioTypeInfo" /> class.
        /// </summary>
        public FidelioTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Placed in the LOGIC_KARUZO group together with FidelioRoomInfo, eKey and Salto.
            GroupID = (byte)ComponentGroupID.LOGIC_KARUZO;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_FIDELIO_TITLE;

            // The runtime type is resolved from these three strings, which must match the real
            // class, namespace and file.
            ComponentTypeName = "FidelioComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Fidelio";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view-model lookup uses this name and namespace in the invisible view-model
            // assembly.
            ViewModelTypeName = "FidelioViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Fidelio";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control lookup uses this name and namespace in the invisible WPF controls
            // assembly.
            ControlTypeName = "FidelioControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Fidelio";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FidelioTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public FidelioTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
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
