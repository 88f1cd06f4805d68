/*
 * Records how to find the MqttBroker component, its view model and its control, each as simple
 * type name, namespace and assembly file. It also holds an active flag, a group byte, a resource
 * title and a default size, all set in the constructor on inherited properties. No other logic
 * exists; serialization is handled entirely by the base class.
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


namespace Sydefen.ComponentProvider.MqttBroker
{
    [Serializable]
    public class MqttBrokerTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public MqttBrokerTypeInfo()
            : base()
        {
            this.Active = true;

            // Group 11, the same as the other MQTT type infos and AzureIotHubService here.
            this.GroupID = (byte)11;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_MQTTBROKER_TITLE;
            // Combined with the namespace, this gives
            // Sydefen.ComponentProvider.Components.MqttBroker.MqttBrokerComponent.
            this.ComponentTypeName = "MqttBrokerComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MqttBroker";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "MqttBrokerViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.MqttBroker";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "MqttBrokerControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.MqttBroker";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // A 50 by 50 default, identical across the type infos in this document.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public MqttBrokerTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Forwards only. Since the deserializing constructor skips the parameterless one, a
        /// restored object holds whatever the base reads back.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
