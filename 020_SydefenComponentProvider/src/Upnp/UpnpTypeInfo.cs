/*
 * Holds the constant description of the Upnp component type. When constructed, it assigns
 * inherited properties: active, group 12, a resource title, a 50 by 50 default size, and the type
 * name, namespace and assembly file for the component, its view model and its WPF control.
 * Serialization neither writes nor reads any data of its own; both directions go through the base.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using Sydefen.Component;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Component.Service.ControlEdit;
using Sydefen.Editors;
using Sydefen.Editors.Design;
using Sydefen.Editors.Design.ControlDesigner;

using Sydefen.ComponentProvider.TypeInfo;


namespace Sydefen.ComponentProvider.Upnp
{
    [Serializable]
    public class UpnpTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public UpnpTypeInfo()
            : base()
        {
            this.Active = true;

            // Group 12 is also set by the DenonHeos, LightwareMx2, PanasonicTv and YamahaMusicCast
            // type infos.
            this.GroupID = (byte)12;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_UPNP_TITLE;
            // With the namespace below, the full name is
            // Sydefen.ComponentProvider.Components.Upnp.UpnpComponent.
            this.ComponentTypeName = "UpnpComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Upnp";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "UpnpViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Upnp";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control assembly file is the same ControlsInvisible WPF file used by every entry
            // here.
            this.ControlTypeName = "UpnpControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Upnp";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public UpnpTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Calls the base only.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
