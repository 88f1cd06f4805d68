using Sydefen.ComponentProvider.TypeInfo;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.ServerChecker
{
	/// <summary>
	/// TypeInfo Class
	/// </summary>
	[System.Serializable]
    public class ServerCheckerTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServerCheckerTypeInfo" /> class.
        /// </summary>
        public ServerCheckerTypeInfo()
        {
            // Marks this component type as available to the host; the DLM descriptor sets this to
            // false instead.
            Active = true;

            GroupID = (byte)ComponentGroupID.TIME;
            
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SERVERCHECKER_TITLE;

            // The host finds the runtime type by this name, this namespace and this assembly file
            // together, so renaming the class or moving it means changing all three strings here.
            ComponentTypeName = "ServerCheckerComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ServerChecker";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view-model type is resolved the same way from the invisible view-model assembly;
            // a mismatch here leaves the component without a view model.
            ViewModelTypeName = "ServerCheckerViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ServerChecker";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // Control type for the WPF surface; name, namespace and assembly file must match the
            // shipped control.
            ControlTypeName = "ServerCheckerControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ServerChecker";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // Default placement size in pixels, 50 by 50, as used by every descriptor here.
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ServerCheckerTypeInfo" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public ServerCheckerTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Gets the object data.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            // The base class writes every field, so any new field added to this class must be
            // written here and read back in the serialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
