/*
 * Creates a component-type descriptor: display title, group, active flag, default size, and string
 * references to the component, view-model and control classes by name, namespace and assembly
 * file. It uses the same group, 6, as the client and serial descriptors. Because the class
 * references are text, a rename in any of the three assemblies must be repeated here.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class HttpListenerTypeInfo : ComponentTypeInfo
    {
        public HttpListenerTypeInfo() : base()
        {
            this.Active                         = true;
            // A 16-bit local holding 6 is narrowed to byte. The value fits, so GroupID ends up as
            // 6.
            UInt16 GroupIDComponent             = 6;
            this.GroupID                        = (byte) GroupIDComponent;
            this.GroupID                        = (byte) GroupIDComponent;
            // The title constant for the server side of the HTTP service, kept separate from the
            // client's constant.
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_HTTP_SERVICE_SERVER;
            this.ComponentTypeName              = "HttpListenerComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.HttpListener";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "HttpListenerViewModel";
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.HttpListener";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "HttpListenerControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.HttpListener";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; the base handles restoring state.
        /// </summary>
        public HttpListenerTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Delegates fully, since no fields are added.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
