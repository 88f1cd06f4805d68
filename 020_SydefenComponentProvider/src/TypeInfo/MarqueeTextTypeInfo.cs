using System;
using System.Drawing;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Kapselt alle Type-Informationen um ein Text-Component beschreiben zu können
    /// </summary>
    [Serializable()]
    public class MarqueeTextTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Konstruktor ohne Parameter
        /// </summary>
        public MarqueeTextTypeInfo()
        {
            // Display and signal group (ID 2). The base serialization is inherited, since this
            // class has no GetObjectData override.
            this.GroupID = EditorGroupDef.COMPONENTS_GROUP_DISPLAY_AND_SIGNAL_ID;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MARQUEETEXT_TITLE;
            this.ComponentTypeName = "MarqueeTextComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MarqueeText";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "MarqueeTextViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.MarqueeText";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "MarqueeTextControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.MarqueeText";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Default size of 50 x 50.
            this.DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Konstruktor um das Objekt zu "deserialisieren" um es somit neu zu erzeugen
        /// </summary>
        /// <param name="info">Informationen die zur Erstellung nötig sind</param>
        /// <param name="context">Streamingkontext</param>
        public MarqueeTextTypeInfo(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }
    }

}
