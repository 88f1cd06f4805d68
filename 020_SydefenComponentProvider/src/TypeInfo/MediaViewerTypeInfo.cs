/*
 * Describes the MediaViewer component type by setting the inherited ComponentTypeInfo properties
 * in the parameterless constructor. Only a serialization constructor is added, so writing the
 * object uses the inherited GetObjectData as it stands.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class MediaViewerTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Active is set to true and GroupID 6 matches the CameraArchive description. The view
        /// model and control are drawn from the visible assemblies.
        /// </summary>
        public MediaViewerTypeInfo()
        {
            Active = true;
            GroupID = 6;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MEDIAVIEWER_TITLE;
            ComponentTypeName = "MediaViewerComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MediaViewer";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "MediaViewerViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.MediaViewer";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            ControlTypeName = "MediaViewerControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.MediaViewer";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Forwards to the base class. With no fields in this class, the data the base class reads
        /// covers everything the object holds.
        /// </summary>
        public MediaViewerTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
