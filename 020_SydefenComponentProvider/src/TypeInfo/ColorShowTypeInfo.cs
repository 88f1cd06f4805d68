/*
 * Describes the ColorShow component type by assigning fixed values to inherited ComponentTypeInfo
 * properties when built without arguments. Serialization is delegated wholly to the base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class ColorShowTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// GroupID 4 places it beside ColorShowEditor and ChangeCulture, yet its view model and
        /// control names point at the invisible assemblies. Active is not set and keeps the base
        /// value. The default size is 50 by 50.
        /// </summary>
        public ColorShowTypeInfo()
        {
            GroupID = 4;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_COLORSHOW_TITLE;
            ComponentTypeName = "ColorShowComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ColorShow";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "ColorShowViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ColorShow";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            ControlTypeName = "ColorShowControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ColorShow";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        public ColorShowTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Writes only what the base class writes. New fields would require matching entries here
        /// and in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
