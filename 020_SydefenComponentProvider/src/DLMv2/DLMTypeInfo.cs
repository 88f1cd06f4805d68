/*
 * Sets the fixed settings of one component type on the ComponentTypeInfo base, placing it in the
 * mobility group, and adds no serialized state of its own.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.DLMv2
{
    [Serializable]
    public class DLMTypeInfo : ComponentTypeInfo
    {
        public DLMTypeInfo()
            : base()
        {
            this.Active = true;
            // The group constant is narrowed to byte through a local int, and both GroupID
            // assignments store that same byte. In the default unchecked context, a value above
            // 255 would keep only its low 8 bits.
            int tmpt = ComponentProviderConstants.GRP_ID_MOBILITY;
            byte gid = (byte)tmpt;
            GroupID = (byte)tmpt;
            this.GroupID = gid;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_DLMV2_TITLE;
            this.ComponentTypeName = "DLMv2Component";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DLMv2";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "DLMv2ViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.DLMv2";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "DLMv2Control";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.DLMv2";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Used when deserializing. Only the base constructor runs, so the values come from what
        /// the base reads and not from the defaults above.
        /// </summary>
        public DLMTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes base data only, so any field added to this class must be written here and
            // read back in the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
