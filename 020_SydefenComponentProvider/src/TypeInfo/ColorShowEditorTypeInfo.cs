/*
 * Describes the ColorShowEditor component type by filling the inherited ComponentTypeInfo
 * properties in its default constructor. The serialization members only defer to the base class
 * because no extra fields exist.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class ColorShowEditorTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Shares GroupID 4 with ChangeCulture and ColorShow. It takes its view model and control
        /// from the visible assemblies, whereas ColorShow uses the invisible ones. Active keeps its
        /// base default.
        /// </summary>
        public ColorShowEditorTypeInfo()
        {
            GroupID = 4;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_COLORSHOWEDITOR_TITLE;
            ComponentTypeName = "ColorShowEditorComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ColorShowEditor";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "ColorShowEditorViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.ColorShowEditor";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            ControlTypeName = "ColorShowEditorControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.ColorShowEditor";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        public ColorShowEditorTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Passes straight through to the base class. A field added here would need matching write
        /// and read code in this method and the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
