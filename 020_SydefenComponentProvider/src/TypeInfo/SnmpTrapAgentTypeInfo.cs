/*
 * Holds the fixed metadata of one component type. The constructor sets its title, group, active
 * flag and default size, and names the component, its view model and its control, each with a
 * namespace and an assembly file. The serialization members defer to the base class and keep no
 * serialized state of their own.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using System.Xml.Serialization;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class SnmpTrapAgentTypeInfo : ComponentTypeInfo
    {
        public SnmpTrapAgentTypeInfo()
        {
            Active = true;
            // Group 9 is shared with the SnmpMibAgent, SnmpTrapReceiver, ModbusUdp and
            // OpcDaXmlClient type infos.
            this.GroupID = 9;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SNMPTRAPAGENT_TITLE;
            this.ComponentTypeName = "SnmpTrapAgentComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SnmpTrapAgent";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "SnmpTrapAgentViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.SnmpTrapAgent";
            // The view model and the control come from the Invisible assemblies.
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "SnmpTrapAgentControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.SnmpTrapAgent";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        public SnmpTrapAgentTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Writes only what the base writes; any field added to this class must be handled here and
        /// in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }



}
