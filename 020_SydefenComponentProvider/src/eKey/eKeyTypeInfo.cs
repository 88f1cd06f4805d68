using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.eKey
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class eKeyTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="eKeyTypeInfo" /> class.
        /// </summary>
        public eKeyTypeInfo()
        {
            // Marks this component type as available to the host.
            Active = true;

            // Placed in the LOGIC_KARUZO group with the other access and hotel descriptors.
            GroupID = (byte)ComponentGroupID.LOGIC_KARUZO;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_EKEY_TITLE;

            // The lowercase leading letter is part of the type name and must match the runtime
            // class exactly.
            ComponentTypeName = "eKeyComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.eKey";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view-model name keeps the same lowercase prefix used by the runtime type.
            ViewModelTypeName = "eKeyViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.eKey";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control name also keeps the lowercase prefix and must match the WPF class.
            ControlTypeName = "eKeyControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.eKey";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="eKeyTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public eKeyTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // Only base data is serialized; this type adds no fields of its own.
            base.GetObjectData(info, context);
        }
    }
}
