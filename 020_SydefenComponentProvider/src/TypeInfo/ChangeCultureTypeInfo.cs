/*
 * Describes the ChangeCulture component type by giving the inherited ComponentTypeInfo properties
 * fixed values in the default constructor. The serialization constructor and GetObjectData
 * contribute nothing beyond the base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class ChangeCultureTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Active is left at the base default. GroupID 4 groups this entry with the two ColorShow
        /// descriptions. The default Size is 60 wide and 40 high rather than the 50 by 50 most
        /// entries use.
        /// </summary>
        public ChangeCultureTypeInfo()
        {
            GroupID = 4;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CHANGECULTURE_TITLE;
            ComponentTypeName = "ChangeCultureComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ChangeCulture";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "ChangeCultureViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.ChangeCulture";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            ControlTypeName = "ChangeCultureControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.ChangeCulture";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            DefaultSize = new Size(60, 40);
        }

        public ChangeCultureTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Calls only the base implementation. State added to this class would need to be written
        /// here and restored in the matching constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
