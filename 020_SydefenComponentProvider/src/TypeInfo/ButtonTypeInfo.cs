/*
 * Describes the Button component type for the component framework. The parameterless constructor
 * fills the inherited ComponentTypeInfo properties, and the serialization members forward to the
 * base class unchanged.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class ButtonTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Active is not assigned here, so it keeps whatever value the base class gives it. The
        /// control name is TriStateButtonControl rather than following the component's own name,
        /// and the view model and control come from the visible assemblies.
        /// </summary>
        public ButtonTypeInfo()
        {
            GroupID = 3;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_BUTTON_TITLE;
            ComponentTypeName = "ButtonComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Button";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "ButtonViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.Button";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            ControlTypeName = "TriStateButtonControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.Button";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        public ButtonTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Only calls the base implementation, because this class stores no extra data.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
