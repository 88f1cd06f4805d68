/*
 * Gives the ComponentTypeInfo base the fixed settings of one component type in the MED_CTRL group
 * and leaves serialization entirely to the base.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.PJLink
{
    [Serializable]
    public class PJLinkTypeInfo : ComponentTypeInfo
    {
        public PJLinkTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_MED_CTRL;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_PJLINK_TITLE;
            // Type, namespace and assembly file are given as literal strings for each of
            // component, view model and control. Renames elsewhere must be mirrored here.
            this.ComponentTypeName = "PJLinkComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.PJLink";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "PJLinkViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.PJLink";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "PJLinkControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.PJLink";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization entry point. Only the base constructor runs, so restored instances do
        /// not receive the defaults above.
        /// </summary>
        public PJLinkTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only base data is written; any field this class gains must be serialized here and
            // restored in the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
