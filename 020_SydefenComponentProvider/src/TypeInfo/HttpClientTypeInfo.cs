/*
 * Builds the descriptor for one component type: display title, group, active flag, default size,
 * and its component, view-model and control classes named by type name, namespace and assembly
 * file. It shares its group and assembly layout with the listener and serial descriptors, so the
 * three appear side by side wherever GroupID is used for grouping.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class HttpClientTypeInfo : ComponentTypeInfo
    {
        public HttpClientTypeInfo() : base()
        {
            this.Active                         = true;
            // The 16-bit local holds 6 and is narrowed to byte, so GroupID is 6. Anything above
            // 255 would wrap in the default unchecked context.
            UInt16 GroupIDComponent             = 6;
            this.GroupID                        = (byte) GroupIDComponent;
            this.GroupID                        = (byte) GroupIDComponent;
            // The title constant comes from ComponentElementTitle, like most other descriptors
            // here.
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_HTTP_SERVICE_CLIENT;
            this.ComponentTypeName              = "HttpClientComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.HttpClient";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "HttpClientViewModel";
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.HttpClient";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "HttpClientControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.HttpClient";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; the base performs all restoring.
        /// </summary>
        public HttpClientTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Forwards to the base because this class has no fields of its own.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
