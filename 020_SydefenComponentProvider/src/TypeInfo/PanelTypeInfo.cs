using System;
using System.Drawing;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Kapselt alle Type-Informationen um ein Panel-Component beschreiben zu können
    /// </summary>
    [Serializable()]
    public class PanelTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Konstruktor ohne Parameter
        /// </summary>
        public PanelTypeInfo()
        {
            // Static group (ID 1), which is shared with Picture, Text and RichText.
            this.GroupID = EditorGroupDef.COMPONENTS_GROUP_STATIC_ID;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_PANEL_TITLE;
            this.ComponentTypeName = "PanelComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Panel";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "PanelViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.Panel";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "PanelControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.Panel";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Panels default to 250 x 200, the largest default among these types, because they act
            // as containers.
            this.DefaultSize = new Size(250, 200);
        }

        /// <summary>
        /// Konstruktor um das Objekt zu "deserialisieren" um es somit neu zu erzeugen
        /// </summary>
        /// <param name="info">Informationen die zur Erstellung nötig sind</param>
        /// <param name="context">Streamingkontext</param>
        public PanelTypeInfo(System.Runtime.Serialization.SerializationInfo info,
            System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Methode um das Objekt zu serialisieren, dh es wird in einen Datenstrom gelegt. Es stehen dabei 
        /// bestimmte Informationen zur Verfügung, welche im Konstruktor weiterverarbeitet werden können
        /// </summary>
        /// <param name="info">Informationscontainer des zu serialisierenden Objekts</param>
        /// <param name="context">Streamingkontext</param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info,
           System.Runtime.Serialization.StreamingContext context)
        {
            // Only the base fields are written. Any field added to this class must also be written
            // here and read back in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
