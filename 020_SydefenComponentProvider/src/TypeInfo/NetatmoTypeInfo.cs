/*
 * Produces a fixed descriptor for one component type: display title, group, active flag, default
 * size, and the component, view-model and control classes given by type name, namespace and
 * assembly file. It shares group 10 with three other descriptors here. Because the class
 * references are plain strings, a mismatch only surfaces when something tries to resolve them.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class NetatmoTypeInfo : ComponentTypeInfo
    {
        public NetatmoTypeInfo() : base()
        {
            this.Active                         = true;
            // The 16-bit local holds 10, which fits in a byte, so GroupID is 10. In the default
            // unchecked context a value above 255 would wrap.
            UInt16 GroupIDComponent             = 10;
            this.GroupID                        = (byte) GroupIDComponent;
            this.GroupID                        = (byte) GroupIDComponent;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_NETATMO_TITLE;
            this.ComponentTypeName              = "NetatmoComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.Netatmo";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "NetatmoViewModel";
            // The view model and control come from the Invisible assemblies.
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.Netatmo";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "NetatmoControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Netatmo";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width 50, height 50.
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; restoring is handled by the base.
        /// </summary>
        public NetatmoTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Delegates unchanged, as no fields are declared here.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
