/*
 * Describes the MqttClient component type with constants only. The parameterless constructor runs
 * the base constructor and then assigns the inherited properties: an active flag, group 11, a
 * title from the resource class, and the names, namespaces and assembly files of the component,
 * view-model and control types. The class adds no members, so serialization goes straight to the
 * base.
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


namespace Sydefen.ComponentProvider.MqttClient
{
    [Serializable]
    public class MqttClientTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public MqttClientTypeInfo()
            : base()
        {
            this.Active = true;

            // The same group, 11, as the bridge and broker type infos.
            this.GroupID = (byte)11;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_MQTTCLIENT_TITLE;
            // Spelled out in full, this is
            // Sydefen.ComponentProvider.Components.MqttClient.MqttClientComponent.
            this.ComponentTypeName = "MqttClientComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MqttClient";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "MqttClientViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.MqttClient";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control name uses the same prefix as the component and view model, with Control
            // in place of Component.
            this.ControlTypeName = "MqttClientControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.MqttClient";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // A 50 by 50 default size, as for every type info here.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public MqttClientTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// No extra entries are written.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
