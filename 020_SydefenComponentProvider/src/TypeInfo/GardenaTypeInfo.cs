/*
 * Supplies a fixed description of one component type: title, group, active flag and default size,
 * plus string names, namespaces and assembly files for its component, view-model and control
 * classes. Because the classes are named only as text, the compiler cannot catch a mismatch
 * between these strings and the real types.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class GardenaTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Runs base() first, then overwrites the properties with this type's values.
        /// </summary>
        public GardenaTypeInfo() : base()
        {
            this.Active                         = true;
            // Group 10 is shared with three other descriptors in this folder.
            this.GroupID                        = (byte) 10;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_GARDENA_TITLE;
            this.ComponentTypeName              = "GardenaComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.Gardena";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "GardenaViewModel";
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.Gardena";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "GardenaControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Gardena";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // 50 by 50, the size used by most descriptors here.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; the base rebuilds the object from the stored data.
        /// </summary>
        public GardenaTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Pure delegation; this class stores no state beyond what the base holds.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
