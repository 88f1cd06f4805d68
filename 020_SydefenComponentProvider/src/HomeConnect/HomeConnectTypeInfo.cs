/*
 * Sets fixed values on the ComponentTypeInfo base for one component type in the COMM group. It is
 * active by default and adds no serialized state.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.HomeConnect
{
    [Serializable]
    public class HomeConnectTypeInfo : ComponentTypeInfo
    {
        public HomeConnectTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_COMM;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_HOMECONNECT_TITLE;
            // The component, view model and control are each named by type, namespace and assembly
            // file. These literals are unchecked, so renames must be copied here by hand.
            this.ComponentTypeName = "HomeConnectComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.HomeConnect";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "HomeConnectViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.HomeConnect";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "HomeConnectControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.HomeConnect";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization enters here and runs only the base constructor, so the defaults above
        /// are not reapplied to restored objects.
        /// </summary>
        public HomeConnectTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data only; a field added to this class must be written here and read back in
            // the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
