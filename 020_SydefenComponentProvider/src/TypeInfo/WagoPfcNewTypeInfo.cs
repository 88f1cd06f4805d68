/*
 * Describes the WagoPfcNew component for the provider. It gives the type name, namespace and
 * assembly file of its component, view model and control, and assigns group 10 and a 50 by 50
 * default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class WagoPfcNewTypeInfo : ComponentTypeInfo
    {
        public WagoPfcNewTypeInfo()
          : base()
        {
            // Active is not assigned here, so it keeps the value set by the base constructor.
            GroupID = 10;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_WAGOPFC_NEW_TITLE;
            ComponentTypeName = "WagoPfcNewComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.WagoPfcNew";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "WagoPfcNewViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.WagoPfcNew";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "WagoPfcNewControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.WagoPfcNew";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Deserialization goes through this constructor rather than the parameterless one, so the
        /// assignments above are not reapplied.
        /// </summary>
        public WagoPfcNewTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Adds no entries of its own; any field introduced in this class must be written into info
        /// here and read back in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
