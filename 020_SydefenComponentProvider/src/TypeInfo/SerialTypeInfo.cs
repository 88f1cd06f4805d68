/*
 * Builds the descriptor for one component type: display title, group, active flag, default size,
 * and its component, view-model and control classes named by type name, namespace and assembly
 * file. It falls in group 6 together with the HTTP client and listener descriptors. All class
 * references are strings, so the compiler cannot check them.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class SerialTypeInfo : ComponentTypeInfo
    {
        public SerialTypeInfo() : base()
        {
            this.Active                         = true;
            // The 16-bit local holds 6 and is narrowed to byte, giving 6. A value above 255 would
            // wrap in the default unchecked context, for example 262 would become 6.
            UInt16 GroupIDComponent             = 6;
            this.GroupID                        = (byte) GroupIDComponent;
            this.GroupID                        = (byte) GroupIDComponent;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_SERIAL_TITLE;
            this.ComponentTypeName              = "SerialComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.Serial";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "SerialViewModel";
            // The view model and control come from the Invisible assemblies.
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.Serial";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "SerialControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Serial";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; the base restores everything.
        /// </summary>
        public SerialTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Pure delegation, since this class declares no fields.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
