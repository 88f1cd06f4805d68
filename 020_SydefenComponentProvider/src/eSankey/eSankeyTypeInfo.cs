/*
 * Registers one component type in the EHAUS_VIS group by setting fixed values on the
 * ComponentTypeInfo base. Serialization is left to the base.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.eSankey
{
    [Serializable]
    public class eSankeyTypeInfo : ComponentTypeInfo
    {
        public eSankeyTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_EHAUS_VIS;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_ESANKEY_TITLE;
            // These names begin with a lowercase e, like the class, and as string literals they
            // must keep that exact case to match their targets.
            this.ComponentTypeName = "eSankeyComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.eSankey";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "eSankeyViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.eSankey";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "eSankeyControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.eSankey";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor that runs only the base constructor, so restored objects do
        /// not get the defaults above.
        /// </summary>
        public eSankeyTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes base data only; a new field here needs writing in this method and reading in
            // the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
