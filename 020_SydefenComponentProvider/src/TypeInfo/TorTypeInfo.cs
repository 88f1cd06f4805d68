/*
 * Produces the descriptor for one component type: display title, group, active flag, default size,
 * and its component, view-model and control classes given as type name, namespace and assembly
 * file strings. It shares group 5 with a Visible-assembly descriptor while drawing its own view
 * model and control from the Invisible assemblies.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class TorTypeInfo : ComponentTypeInfo
    {
        public TorTypeInfo() : base()
        {
            this.Active                         = true;
            // The 16-bit local holds 5 and is narrowed to byte, so GroupID is 5. Values above 255
            // would wrap in the default unchecked context.
            UInt16 GroupIDComponent             = 5;
            this.GroupID                        = (byte) GroupIDComponent;
            this.GroupID                        = (byte) GroupIDComponent;
            // The title constant is named for a gate, although the component, view-model and
            // control strings all use the Tor prefix.
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENT_GATE_TITLE;
            this.ComponentTypeName              = "TorComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.Tor";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "TorViewModel";
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.Tor";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "TorControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Tor";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; restoring is left to the base.
        /// </summary>
        public TorTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Delegates unchanged, since no fields are declared.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
