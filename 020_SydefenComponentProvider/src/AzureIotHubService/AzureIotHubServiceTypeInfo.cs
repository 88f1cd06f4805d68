/*
 * Describes one component type, AzureIotHubService, by assigning constants to properties inherited
 * from ComponentTypeInfo: an active flag, a group number, a title taken from a resource class, and
 * a simple name, namespace and assembly file for each of the component, its view model and its WPF
 * control. The class adds no state of its own, so serialization only passes through to the base.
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


namespace Sydefen.ComponentProvider.AzureIotHubService
{
    [Serializable]
    public class AzureIotHubServiceTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public AzureIotHubServiceTypeInfo()
            : base()
        {
            this.Active = true;

            // The cast fixes the group at byte 11, the value the MQTT and TTN type infos in this
            // document also use.
            this.GroupID = (byte)11;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_AZUREIOTHUBSERVICE_TITLE;
            // Together with the namespace below, this spells the full type
            // Sydefen.ComponentProvider.Components.AzureIotHubService.AzureIotHubServiceComponent.
            this.ComponentTypeName = "AzureIotHubServiceComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.AzureIotHubService";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "AzureIotHubServiceViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.AzureIotHubService";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "AzureIotHubServiceControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.AzureIotHubService";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public AzureIotHubServiceTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Forwards only to the base. The deserializing constructor above does not run the
        /// parameterless one, so the values assigned there come back only if the base stores and
        /// restores them.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
