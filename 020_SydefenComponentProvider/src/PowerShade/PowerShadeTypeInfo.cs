using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.PowerShade
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class PowerShadeTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PowerShadeTypeInfo" /> class.
        /// </summary>
        public PowerShadeTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Placed in the LOGIC_KARUZO group together with the Lutron descriptor.
            GroupID = (byte)ComponentGroupID.LOGIC_KARUZO;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_POWERSHADE_TITLE;

            // The runtime type is resolved from these three strings, so they must match the real
            // class, namespace and file.
            ComponentTypeName = "PowerShadeComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.PowerShade";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view model is resolved by name and namespace from the invisible view-model
            // assembly.
            ViewModelTypeName = "PowerShadeViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.PowerShade";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control is resolved by name and namespace from the invisible WPF controls
            // assembly.
            ControlTypeName = "PowerShadeControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.PowerShade";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PowerShadeTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public PowerShadeTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Only base data is serialized; any new field must also be read in the serialization
            // constructor.
            base.GetObjectData(info, context);
        }
    }
}
