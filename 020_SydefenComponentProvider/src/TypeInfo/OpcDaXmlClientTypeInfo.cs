/*
 * Holds the fixed metadata of one component type. The constructor fills in the title, group,
 * active flag and default size, plus the type name, namespace and assembly file of the component,
 * view model and control. Both serialization members hand over to the base class without storing
 * anything extra.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class OpcDaXmlClientTypeInfo : ComponentTypeInfo
    {
        public OpcDaXmlClientTypeInfo()
        {
            Active = true;
            // Group 9 is shared with ModbusUdp and the three Snmp type infos.
            this.GroupID = 9;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_OPCDAXMLCLIENT_TITLE;
            this.ComponentTypeName = "OpcDaXmlClientComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.OpcDaXmlClient";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "OpcDaXmlClientViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.OpcDaXmlClient";
            // The view model and the control come from the Invisible assemblies.
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "OpcDaXmlClientControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.OpcDaXmlClient";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        public OpcDaXmlClientTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Called during serialization; the written data is exactly the base class data.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }



}
