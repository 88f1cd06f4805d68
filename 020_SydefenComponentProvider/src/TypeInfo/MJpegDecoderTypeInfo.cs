/*
 * Holds the fixed metadata of one component type. The constructor sets the title, group, active
 * flag and default size, and names the component, view model and control with their namespaces and
 * assembly files. It does not override GetObjectData, so serialization is left entirely to the
 * base class.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class MJpegDecoderTypeInfo : ComponentTypeInfo
    {
        public MJpegDecoderTypeInfo()
        {
            Active = true;
            // Group 6 is shared with the DoorPhoneKit, JsonXmlNodes and PBX type infos.
            this.GroupID = 6;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_MJPEGDECODER_TITLE;
            this.ComponentTypeName = "MJpegDecoderComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MJpegDecoder";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "MJpegDecoderViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.MJpegDecoder";
            // The view model and the control come from the Visible assemblies.
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";

            this.ControlTypeName = "MJpegDecoderControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.MJpegDecoder";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

            // The default size is 200 by 200, width first.
            this.DefaultSize = new Size(200, 200);
        }

        public MJpegDecoderTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

    }



}
