/*
 * Describes the BACnet client display component: the type name, namespace and assembly file of its
 * component, view model and control, plus group 9, an inactive flag and a default size. Its view
 * model and control come from the ViewModelVisible and ControlsVisible assemblies, not the
 * invisible ones most descriptions in this folder use.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class BACnetClientDisplayTypeInfo : ComponentTypeInfo
    {
        public BACnetClientDisplayTypeInfo()
          : base()
        {
            Active = false;
            GroupID = 9;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_BACNETCLIENTDISPLAY_TITLE;
            ComponentTypeName = "BACnetClientDisplayComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.BACnetClientDisplay";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "BACnetClientDisplayViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.BACnetClientDisplay";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";

            ControlTypeName = "BACnetClientDisplayControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.BACnetClientDisplay";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

            // Width comes first: 400 wide by 255 high, against 50 by 50 for every description
            // whose control lives in ControlsInvisible.
            DefaultSize = new Size(400, 255);
        }

        public BACnetClientDisplayTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Writes nothing of its own, so a field added to this class is lost on a round trip unless
        /// it is added to info here and read back in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
