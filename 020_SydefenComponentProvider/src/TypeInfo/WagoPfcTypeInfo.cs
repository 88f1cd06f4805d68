/*
 * Describes one component type through a display title, group, default size, and string names,
 * namespaces and assembly files for its component, view-model and control classes. Because these
 * class references are text, they must be kept in step with the real types by hand.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class WagoPfcTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Active is not assigned here, so it keeps the base constructor's value.
        /// </summary>
        public WagoPfcTypeInfo() : base()
        {
            // Group 10 is shared with three other descriptors in this folder.
            this.GroupID                        = (byte) 10;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_WAGOPFC_TITLE;
            this.ComponentTypeName              = "WagoPfcComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.WagoPfc";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "WagoPfcViewModel";
            // The view model and control come from the Invisible assemblies.
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.WagoPfc";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "WagoPfcControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.WagoPfc";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; state is restored by the base.
        /// </summary>
        public WagoPfcTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Delegates to the base; there are no fields here to add.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
