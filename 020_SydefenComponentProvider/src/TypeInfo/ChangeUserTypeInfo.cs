/*
 * Describes the ChangeUser component type by setting inherited ComponentTypeInfo properties to
 * constants in the parameterless constructor, with serialization forwarded unchanged to the base
 * class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class ChangeUserTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// GroupID 14 is used by no other description here. The default Size of 120 by 80 is the
        /// largest among these entries. Active is left at the base value, and the view model and
        /// control come from the visible assemblies.
        /// </summary>
        public ChangeUserTypeInfo()
        {
            GroupID = 14;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CHANGEUSER_TITLE;
            ComponentTypeName = "ChangeUserComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ChangeUser";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "ChangeUserViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.ChangeUser";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            ControlTypeName = "ChangeUserControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.ChangeUser";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            DefaultSize = new Size(120, 80);
        }

        public ChangeUserTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Adds no data of its own. Any new field must be written here and read back in the
        /// serialization constructor to round-trip.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
