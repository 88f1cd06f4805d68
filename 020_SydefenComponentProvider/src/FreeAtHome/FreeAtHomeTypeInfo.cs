/*
 * Describes one component type in the misc group by assigning fixed values to the
 * ComponentTypeInfo base. Serialization is left wholly to the base.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.FreeAtHome
{
    [Serializable]
    public class FreeAtHomeTypeInfo : ComponentTypeInfo
    {
        public FreeAtHomeTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_MISC;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_FREEATHOME_TITLE;
            // The names below are string literals in three triples of type, namespace and assembly
            // file. The compiler does not check them against real types, so renames must be
            // mirrored here.
            this.ComponentTypeName = "FreeAtHomeComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.FreeAtHome";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "FreeAtHomeViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.FreeAtHome";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "FreeAtHomeControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.FreeAtHome";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Called during deserialization. It runs only the base constructor, so none of the
        /// defaults above are reapplied.
        /// </summary>
        public FreeAtHomeTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Adds nothing to the serialized data; new fields need handling both here and in the
            // constructor above.
            base.GetObjectData(info, context);
        }
    }
}
