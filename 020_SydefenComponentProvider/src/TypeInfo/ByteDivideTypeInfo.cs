/*
 * Describes the ByteDivide component type by setting the inherited ComponentTypeInfo properties to
 * constants in its parameterless constructor. Serialization is handled by forwarding both the
 * constructor and GetObjectData to the base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class ByteDivideTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Leaves Active at the base default. GroupID 5 is the same group used by the PrayTimer
        /// description. Its visible title constant is the byte splitter title, while the class
        /// names all use ByteDivide.
        /// </summary>
        public ByteDivideTypeInfo()
        {
            GroupID = 5;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_BYTESPLITTER_TITLE;
            ComponentTypeName = "ByteDivideComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ByteDivide";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "ByteDivideViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ByteDivide";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            ControlTypeName = "ByteDivideControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ByteDivide";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        public ByteDivideTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Writes only the base class data. Any new field would also need matching code in the
        /// serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
