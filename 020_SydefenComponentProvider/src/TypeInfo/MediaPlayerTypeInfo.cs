/*
 * Holds the fixed metadata of one component type. The constructor sets the title, group and
 * default size, and gives the type name, namespace and assembly file of the component, its view
 * model and its control. Serialization is handled by the base class alone.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class MediaPlayerTypeInfo : ComponentTypeInfo
    {
        public MediaPlayerTypeInfo()
        {
            // Active is never assigned here, so it keeps whatever value the base class gives it;
            // every other type info here sets it explicitly.
            this.GroupID = 12;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MEDIAPLAYER_TITLE;
            this.ComponentTypeName = "MediaPlayerComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MediaPlayer";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "MediaPlayerViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.MediaPlayer";
            // The view model and the control come from the Visible assemblies.
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";

            this.ControlTypeName = "MediaPlayerControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.MediaPlayer";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";

            // The default size is 150 by 150, width first.
            this.DefaultSize = new Size(150, 150);
        }

        public MediaPlayerTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }



}
