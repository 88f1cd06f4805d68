/*
 * Holds the fixed metadata of one component type. The constructor sets the title, group, active
 * flag and default size, and names the component, view model and control with their namespaces and
 * assembly files. With no GetObjectData override, serialization is left to the base class.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class PBXTypeInfo : ComponentTypeInfo
    {
        public PBXTypeInfo()
        {
            Active = true;
            // Group 6 is shared with DoorPhoneKit, JsonXmlNodes and MJpegDecoder.
            this.GroupID = 6;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_PBX_TITLE;
            this.ComponentTypeName = "PBXComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.PBX";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "PBXViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.PBX";
            // The view model and the control come from the Invisible assemblies.
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "PBXControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.PBX";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; it adds no state of its own.
        /// </summary>
        public PBXTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }



}
