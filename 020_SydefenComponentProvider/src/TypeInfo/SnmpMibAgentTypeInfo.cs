/*
 * Holds the fixed metadata of one component type. The constructor sets the title, group, active
 * flag and default size, and names the component, view model and control types together with their
 * namespaces and assembly files. The serialization constructor and GetObjectData pass the work to
 * the base class.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class SnmpMibAgentTypeInfo : ComponentTypeInfo
    {
        public SnmpMibAgentTypeInfo()
        {
            Active = true;
            // Group 9 holds the three Snmp type infos together with ModbusUdp and OpcDaXmlClient.
            this.GroupID = 9;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SNMPMIBAGENT_TITLE;
            this.ComponentTypeName = "SnmpMibAgentComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SnmpMibAgent";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "SnmpMibAgentViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.SnmpMibAgent";
            // The view model and the control come from the Invisible assemblies.
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "SnmpMibAgentControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.SnmpMibAgent";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        public SnmpMibAgentTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// The serialized data is exactly the base class data; a new field must be written here and
        /// read in the constructor above.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
