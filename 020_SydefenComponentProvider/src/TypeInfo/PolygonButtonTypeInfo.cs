/*
 * Builds the type description for the PolygonButton component. Its view model and control are
 * taken from the ViewModelVisible and ControlsVisible assemblies, and the entry sits in group 3
 * with a 150 by 150 default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class PolygonButtonTypeInfo : ComponentTypeInfo
    {
        public PolygonButtonTypeInfo()
          : base()
        {
            // Active is not set, so it keeps whatever the base constructor gives it; group 3 is
            // used by no other description here.
            this.GroupID = 3;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_POLYGONBUTTON_TITLE;
            this.ComponentTypeName = "PolygonButtonComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.PolygonButton";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "PolygonButtonViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.PolygonButton";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";

            this.ControlTypeName = "PolygonButtonControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.PolygonButton";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // 150 wide by 150 high, three times the 50 by 50 used by the invisible entries.
            this.DefaultSize = new Size(150, 150);
        }

        /// <summary>
        /// On deserialization this runs in place of the parameterless constructor, so the values
        /// come from what the base reads out of info.
        /// </summary>
        public PolygonButtonTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Adds nothing to info; a field introduced in this class must be written here and read
        /// back in the serialization constructor to survive.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
