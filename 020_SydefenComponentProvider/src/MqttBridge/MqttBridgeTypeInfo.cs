/*
 * Sets up the MqttBridge component type description. All the work happens in the parameterless
 * constructor, which assigns constant values to inherited ComponentTypeInfo properties: active,
 * group 11, a localized title, and the simple name, namespace and assembly file of the component,
 * view-model and control classes. The serialization constructor and GetObjectData pass through to
 * the base.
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


namespace Sydefen.ComponentProvider.MqttBridge
{
    [Serializable]
    public class MqttBridgeTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public MqttBridgeTypeInfo()
            : base()
        {
            this.Active = true;

            // Group 11 also holds the AzureIotHubService, MqttBroker, MqttClient, TTN and TTNv2
            // type infos here.
            this.GroupID = (byte)11;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_MQTTBRIDGE_TITLE;
            // The full type is
            // Sydefen.ComponentProvider.Components.MqttBridge.MqttBridgeComponent, in the
            // Components assembly named below.
            this.ComponentTypeName = "MqttBridgeComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MqttBridge";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "MqttBridgeViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.MqttBridge";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control types for every entry here sit in one ControlsInvisible WPF assembly;
            // only the name and namespace differ.
            this.ControlTypeName = "MqttBridgeControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.MqttBridge";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public MqttBridgeTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Stores nothing beyond the base data.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
