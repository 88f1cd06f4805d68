/*
 * Builds a component-type descriptor with a display title, group, active flag, default size, and
 * the component, view-model and control classes named by type name, namespace and assembly file.
 * It is the only descriptor in this folder that sets Active to false. The class references are
 * strings that the compiler does not check.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class VeldazaTypeInfo : ComponentTypeInfo
    {
        public VeldazaTypeInfo() : base()
        {
            // Explicitly false, where most other descriptors here set true or leave the base
            // value.
            this.Active                         = false;
            // The 16-bit local holds 9 and is narrowed to byte, giving GroupID 9, shared with
            // three other descriptors. A value above 255 would wrap, for example 265 would become
            // 9.
            UInt16 GroupIDComponent             = 9;
            this.GroupID                        = (byte) GroupIDComponent;
            this.GroupID                        = (byte) GroupIDComponent;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_VELDAZA_TITLE;
            this.ComponentTypeName              = "VeldazaComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.Veldaza";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "VeldazaViewModel";
            // The view model and control come from the Invisible assemblies.
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.Veldaza";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "VeldazaControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Veldaza";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; the base restores all values.
        /// </summary>
        public VeldazaTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Pure delegation to the base.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
