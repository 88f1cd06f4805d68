/*
 * Holds the fixed metadata of one component type. The constructor sets the title, group, active
 * flag and default size, and names the component, its view model and its control, each with a
 * namespace and an assembly file. Deserialization and serialization both go through the base class
 * unchanged.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class JsonXmlNodesTypeInfo : ComponentTypeInfo
    {
        public JsonXmlNodesTypeInfo()
        {
            Active = true;
            // This uses group 6 together with the Invisible assemblies, while DoorPhoneKit in the
            // same group uses the Visible ones, so the group number does not fix which assembly
            // pair is used.
            this.GroupID = 6;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_JSONXMLNODES_TITLE;
            this.ComponentTypeName = "JsonXmlNodesComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.JsonXmlNodes";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "JsonXmlNodesViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.JsonXmlNodes";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "JsonXmlNodesControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.JsonXmlNodes";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        public JsonXmlNodesTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Adds nothing to the base data; a new field would need writing here and reading in the
        /// constructor above.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }



}
