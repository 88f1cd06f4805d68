/*
 * Holds the fixed metadata of one component type. The constructor sets the title, group, active
 * flag and default size, and names the component, view model and control with their namespaces and
 * assembly files. Serialization is passed to the base class in both directions.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class DoorPhoneKitTypeInfo : ComponentTypeInfo
    {
        public DoorPhoneKitTypeInfo()
        {
            Active = true;
            // Group 6 is also used by the JsonXmlNodes, MJpegDecoder and PBX type infos.
            this.GroupID = 6;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DOORPHONEKIT_TITLE;
            this.ComponentTypeName = "DoorPhoneKitComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DoorPhoneKit";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "DoorPhoneKitViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.DoorPhoneKit";
            // The view model and the control are taken from the Visible assemblies.
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";

            this.ControlTypeName = "DoorPhoneKitControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhoneKit";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

            // Width 300 by height 300 is the largest default size among these type infos; most of
            // them use 50 by 50.
            this.DefaultSize = new Size(300, 300);
        }

        public DoorPhoneKitTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Called during serialization; it adds nothing beyond the base data.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }



}
