/*
 * Registers one misc-group component type by setting fixed values on the ComponentTypeInfo base.
 * Serialization is passed on to the base unchanged.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.Nanoleaf
{
    [Serializable]
    public class NanoleafTypeInfo : ComponentTypeInfo
    {
        public NanoleafTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_MISC;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_NANOLEAF_TITLE;
            // Three name triples of type, namespace and assembly file follow, all as unchecked
            // string literals that must track any rename of the referenced classes or DLLs.
            this.ComponentTypeName = "NanoleafComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Nanoleaf";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "NanoleafViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Nanoleaf";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "NanoleafControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Nanoleaf";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";


            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor. It chains only to the base constructor, so the assignments
        /// above do not run when an instance is restored.
        /// </summary>
        public NanoleafTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Nothing beyond base data is written; any field added to this class must be handled
            // here and in the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
