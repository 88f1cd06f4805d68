/*
 * Supplies the fixed settings of one misc-group component type to the ComponentTypeInfo base and
 * adds nothing to its serialized data.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.iKettle
{
    [Serializable]
    public class iKettleTypeInfo : ComponentTypeInfo
    {
        public iKettleTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_MISC;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_IKETTLE_TITLE;
            // The names below start with a lowercase i, as the class does. Because they are plain
            // strings, both their case and spelling must match their targets exactly.
            this.ComponentTypeName = "iKettleComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.iKettle";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "iKettleViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.iKettle";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "iKettleControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.iKettle";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Restores an instance through the base constructor alone, so the defaults set above are
        /// skipped.
        /// </summary>
        public iKettleTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Base data only; any field added to this class must be written here and read back in
            // the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
