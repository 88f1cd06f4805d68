/*
 * Defines one component type through fixed values: display title, group, active flag, default
 * size, and the component, view-model and control classes given as type name, namespace and
 * assembly file strings. The compiler cannot see those class references, so any change to the
 * named types has to be copied into this text by hand.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class KebaTypeInfo : ComponentTypeInfo
    {
        public KebaTypeInfo() : base()
        {
            this.Active                         = true;
            // The 16-bit local holds 8 and is narrowed to byte, giving GroupID 8, which no other
            // descriptor here uses. Values above 255 would wrap, for example 264 would become 8.
            UInt16 GroupIDComponent             = 8;
            this.GroupID                        = (byte) GroupIDComponent;
            this.GroupID                        = (byte) GroupIDComponent;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_KEBA_TITLE;
            this.ComponentTypeName              = "KebaComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.Keba";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "KebaViewModel";
            // The view model and control come from the Invisible assemblies.
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.Keba";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "KebaControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Keba";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor that relies entirely on the base.
        /// </summary>
        public KebaTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Delegates to the base; this class has no extra state to write.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
