/*
 * Describes one component type through a display title, group, default size, and the component,
 * view-model and control classes given as type name, namespace and assembly file strings. The
 * class references are plain text, so renaming any of those types means editing these values too.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class SiemensLogoTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Active is not assigned here, so it keeps the value the base constructor leaves.
        /// </summary>
        public SiemensLogoTypeInfo() : base()
        {
            // Group 10 is shared with three other descriptors in this folder.
            this.GroupID                        = (byte) 10;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_SIEMENSLOGO_TITLE;
            this.ComponentTypeName              = "SiemensLogoComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.SiemensLogo";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "SiemensLogoViewModel";
            // The view model and control come from the Invisible assemblies.
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.SiemensLogo";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "SiemensLogoControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.SiemensLogo";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; the base restores all state.
        /// </summary>
        public SiemensLogoTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Delegates to the base unchanged.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
