/*
 * Describes the Husqvarna component for the provider. It names its component, view model and
 * control types, each by type name, namespace and assembly file, and marks the entry active in
 * group 10 with a 50 by 50 default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class HusqvarnaTypeInfo : ComponentTypeInfo
    {
        public HusqvarnaTypeInfo()
          : base()
        {
            // Assigned after base() runs, so true takes precedence over the base default.
            Active = true;
            GroupID = 10;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_HUSQVARNA_TITLE;
            ComponentTypeName = "HusqvarnaComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Husqvarna";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "HusqvarnaViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Husqvarna";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "HusqvarnaControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Husqvarna";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Deserialization uses this constructor and skips the parameterless one, so the
        /// assignments above are not reapplied.
        /// </summary>
        public HusqvarnaTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Adds nothing to info; a field added to this class would have to be written here and read
        /// back in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
