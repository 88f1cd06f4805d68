/*
 * Declares the GardenaNew component's type description. It gives the type name, namespace and
 * assembly file of the component, view model and control, and sets the entry active, in group 10,
 * with a 50 by 50 default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class GardenaNewTypeInfo : ComponentTypeInfo
    {
        public GardenaNewTypeInfo()
          : base()
        {
            // Runs after base(), so this true overrides the base constructor's value.
            Active = true;
            GroupID = 10;
            // The visible name comes from a ComponentElementTitle constant, not from a literal
            // string.
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_GARDENANEW_TITLE;
            ComponentTypeName = "GardenaNewComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.GardenaNew";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "GardenaNewViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.GardenaNew";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "GardenaNewControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.GardenaNew";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Called when deserializing, in place of the parameterless constructor; every value then
        /// comes from what the base restores out of info.
        /// </summary>
        public GardenaNewTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
