using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.Salto
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class SaltoTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SaltoTypeInfo" /> class.
        /// </summary>
        public SaltoTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Placed in the LOGIC_KARUZO group together with eKey and the Fidelio descriptors.
            GroupID = (byte)ComponentGroupID.LOGIC_KARUZO;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SALTO_TITLE;

            // The runtime type is resolved from these three strings, which must match the real
            // class, namespace and file.
            ComponentTypeName = "SaltoComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Salto";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model is resolved by name from the invisible view-model assembly.
            ViewModelTypeName = "SaltoViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Salto";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control is resolved by name from the invisible WPF controls assembly.
            ControlTypeName = "SaltoControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Salto";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SaltoTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public SaltoTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Only base data is serialized; this descriptor holds no extra state.
            base.GetObjectData(info, context);
        }
    }
}
