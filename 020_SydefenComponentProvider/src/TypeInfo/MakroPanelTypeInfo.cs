/*
 * Describes the MakroPanel component, naming its component, view model and control types and
 * marking it active in group 14. Its view model and control come from the ViewModelVisible and
 * ControlsVisible assemblies, yet it keeps the 50 by 50 default size used by the invisible
 * entries.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class MakroPanelTypeInfo : ComponentTypeInfo
    {
        public MakroPanelTypeInfo()
          : base()
        {
            // The this. qualifier changes nothing; it is assigned after base(), so true overrides
            // the base default.
            this.Active = true;
            GroupID = 14;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MAKROPANEL_TITLE;
            this.ComponentTypeName = "MakroPanelComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MakroPanel";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "MakroPanelViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.MakroPanel";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";

            this.ControlTypeName = "MakroPanelControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.MakroPanel";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // 50 wide by 50 high, smaller than the 400 by 255 and 150 by 150 used by the other
            // ControlsVisible descriptions here.
            this.DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Used on deserialization in place of the parameterless constructor, so every value comes
        /// from what the base reads from info.
        /// </summary>
        public MakroPanelTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
