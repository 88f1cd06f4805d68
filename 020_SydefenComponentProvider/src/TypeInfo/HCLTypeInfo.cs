/*
 * Fills in a component-type descriptor: display title, group, active flag, default size, and
 * string names, namespaces and assembly files for the component, view-model and control classes.
 * The class names are stored as text only, so keeping them in step with the real types is a manual
 * task.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class HCLTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// The base constructor runs first, and every value below replaces its defaults.
        /// </summary>
        public HCLTypeInfo() : base()
        {
            this.Active                         = true;
            // Group 4 is used by no other descriptor in this folder.
            this.GroupID                        = (byte) 4;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_HCL_TITLE;
            this.ComponentTypeName              = "HCLComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.HCL";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "HCLViewModel";
            // Both the view model and the control come from the Invisible assemblies.
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.HCL";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "HCLControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.HCL";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor, delegating all restoring to the base.
        /// </summary>
        public HCLTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Delegates to the base; there are no fields here to add.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
