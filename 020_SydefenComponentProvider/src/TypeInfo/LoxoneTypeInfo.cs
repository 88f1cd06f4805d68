/*
 * Supplies the Loxone component's type description. It names the component, view model and control
 * types by type name, namespace and assembly file, and sets the entry active in group 10 with a 50
 * by 50 default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class LoxoneTypeInfo : ComponentTypeInfo
    {
        public LoxoneTypeInfo()
          : base()
        {
            // Assigned after base(), so true replaces whatever the base constructor set.
            Active = true;
            GroupID = 10;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_LOXONE_TITLE;
            ComponentTypeName = "LoxoneComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Loxone";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "LoxoneViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Loxone";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "LoxoneControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Loxone";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Runs on deserialization in place of the parameterless constructor; the values are then
        /// only what the base reads out of info.
        /// </summary>
        public LoxoneTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Writes nothing beyond the base, so a new field here must also be added to info and read
        /// back in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
