/*
 * Fills a component-type descriptor with a display title, group, active flag, default size, and
 * string names, namespaces and assembly files for the component, view-model and control classes.
 * The three class references are not checked by the compiler, so they must be kept in step with
 * the real types by hand.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class ProfibusTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// All values are set after base() runs, replacing its defaults.
        /// </summary>
        public ProfibusTypeInfo() : base()
        {
            this.Active                         = true;
            // Group 9 is shared with three other descriptors in this folder, so it cannot be used
            // to tell them apart.
            this.GroupID                        = (byte) 9;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_PROFIBUS_TITLE;
            this.ComponentTypeName              = "ProfibusComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.Profibus";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "ProfibusViewModel";
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.Profibus";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "ProfibusControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Profibus";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor, left entirely to the base.
        /// </summary>
        public ProfibusTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Forwards to the base; no extra fields need writing.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
