/*
 * Holds the fixed metadata of one component type. The constructor sets its title, group, active
 * flag and default size, and names the component, view model and control types with their
 * namespaces and assembly files. The serialization constructor and GetObjectData defer to the base
 * class.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class ModbusUdpTypeInfo : ComponentTypeInfo
    {
        public ModbusUdpTypeInfo()
        {
            // Active starts false here, as in DBLoggerTypeInfo, although the other group 9 type
            // infos set it true.
            Active = false;
            // Group 9 is shared with the OpcDaXmlClient, SnmpMibAgent, SnmpTrapAgent and
            // SnmpTrapReceiver type infos.
            this.GroupID = 9;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MODBUSUDP_TITLE;
            this.ComponentTypeName = "ModbusUdpComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ModbusUdp";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "ModbusUdpViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ModbusUdp";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "ModbusUdpControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ModbusUdp";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        public ModbusUdpTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Writes only the base data; a new field needs handling here and in the constructor above.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }



}
