/*
 * Describes one component type entirely by strings and simple values: a display title, group,
 * active flag and default size, plus the component, view-model and control classes, each named by
 * type name, namespace and assembly file. Nothing here references those classes at compile time,
 * so renaming or moving any of them must be mirrored in these strings.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class EnOceanTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Every property is assigned after base() has run, so these values replace whatever
        /// defaults the base constructor left.
        /// </summary>
        public EnOceanTypeInfo() : base()
        {
            this.Active                         = true;
            // Other descriptors in this folder also use 9, so GroupID groups types rather than
            // identifying one.
            this.GroupID                        = (byte) 9;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_ENOCEAN_TITLE;
            this.ComponentTypeName              = "EnOceanComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.EnOcean";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "EnOceanViewModel";
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.EnOcean";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "EnOceanControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.EnOcean";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50, in the order System.Drawing.Size takes them.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; the base restores all state, since this class declares no
        /// fields of its own.
        /// </summary>
        public EnOceanTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Delegates entirely to the base because there is nothing extra to write.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
