/*
 * Supplies the fixed settings of one misc-group component type to the ComponentTypeInfo base and
 * keeps no serialized state of its own.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.Feig
{
    [Serializable]
    public class FeigTypeInfo : ComponentTypeInfo
    {
        public FeigTypeInfo()
            : base()
        {
            this.Active = true;
            // The group constant goes through a local int and a byte cast, and GroupID is assigned
            // that byte twice. In the default unchecked context, only the low 8 bits of the
            // constant would survive if it exceeded 255.
            int tmpt = ComponentProviderConstants.GRP_ID_MISC;
            byte gid = (byte)tmpt;
            GroupID = (byte)tmpt;
            this.GroupID = gid;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_FEIG_TITLE;
            this.ComponentTypeName = "FeigComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Feig";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "FeigViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Feig";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "FeigControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Feig";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }


        /// <summary>
        /// Restores an instance through the base constructor alone; the defaults set in the
        /// parameterless constructor are skipped.
        /// </summary>
        public FeigTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only base data is serialized, so a field added here also needs writing in this
            // method and reading in the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
