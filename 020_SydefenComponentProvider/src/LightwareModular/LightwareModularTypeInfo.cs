/*
 * Assigns the fixed settings of one component type in the MED_CTRL group to the ComponentTypeInfo
 * base and relies on the base for all serialization.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.LightwareModular
{
    [Serializable]
    public class LightwareModularTypeInfo : ComponentTypeInfo
    {
        public LightwareModularTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_MED_CTRL;
            // The title constant is spelled LIGHTEWAREMODULAR, unlike the type names below, and
            // must be used as it stands.
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_LIGHTEWAREMODULAR_TITLE;
            // These literals must match the real type, namespace and DLL names, since nothing here
            // checks them.
            this.ComponentTypeName = "LightwareModularComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.LightwareModular";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "LightwareModularViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.LightwareModular";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "LightwareModularControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.LightwareModular";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Used on deserialization. Only the base constructor runs, so the values come from the
        /// base and not from the defaults above.
        /// </summary>
        public LightwareModularTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes only base data; new fields in this class need writing here and reading in the
            // constructor above.
            base.GetObjectData(info, context);
        }
    }
}
