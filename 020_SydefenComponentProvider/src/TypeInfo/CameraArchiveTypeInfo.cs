/*
 * Describes the CameraArchive component type. The parameterless constructor assigns fixed
 * component, view model and control identities plus a group and a default size to the inherited
 * ComponentTypeInfo properties. Serialization is passed straight through to the base class.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class CameraArchiveTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Sets Active to true and shares GroupID 6 with the MediaViewer description. Unlike
        /// MediaViewer, it points at the invisible view model and control assemblies.
        /// </summary>
        public CameraArchiveTypeInfo()
        {
            Active = true;
            GroupID = 6;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CAMERAARCHIVE_TITLE;
            ComponentTypeName = "CameraArchiveComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.CameraArchive";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "CameraArchiveViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.CameraArchive";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            ControlTypeName = "CameraArchiveControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.CameraArchive";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        public CameraArchiveTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Forwards to the base class without adding entries, since the class has no fields of its
        /// own. A field added later must be written here and read in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
