/*
 * Holds the fixed metadata of one component type. The constructor fills in the title, group,
 * active flag and default size, plus the type name, namespace and assembly file for the component,
 * view model and control. Deserialization and serialization both run through the base class
 * without extra data.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class SnmpTrapReceiverTypeInfo : ComponentTypeInfo
    {
        public SnmpTrapReceiverTypeInfo()
        {
            Active = true;
            // Group 9 is shared with the other two Snmp type infos, ModbusUdp and OpcDaXmlClient.
            this.GroupID = 9;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SNMPTRAPRECEIVER_TITLE;
            this.ComponentTypeName = "SnmpTrapReceiverComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SnmpTrapReceiver";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "SnmpTrapReceiverViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.SnmpTrapReceiver";
            // The view model and the control come from the Invisible assemblies.
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "SnmpTrapReceiverControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.SnmpTrapReceiver";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; every value comes from what the base class reads.
        /// </summary>
        public SnmpTrapReceiverTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Adds nothing to the base data; new state here would be lost unless written in this
        /// method and read back in the constructor above.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }



}
