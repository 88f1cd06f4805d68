using System;
using System.Drawing;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Kapselt alle Type-Informationen um ein Text-Component beschreiben zu können
    /// </summary>
    [Serializable()]
    public class RichTextTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Konstruktor ohne Parameter
        /// </summary>
        public RichTextTypeInfo()
        {
            // Static group (ID 1). The type names must stay consistent with the RichText
            // namespaces, or the lookups by namespace and type will fail.
            this.GroupID = EditorGroupDef.COMPONENTS_GROUP_STATIC_ID;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_RICHTEXT_TITLE;
            this.ComponentTypeName = "RichTextComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.RichText";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "RichTextViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.RichText";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "RichTextControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.RichText";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Default size of 150 x 100.
            this.DefaultSize = new Size(150, 100);
        }

        /// <summary>
        /// Konstruktor um das Objekt zu "deserialisieren" um es somit neu zu erzeugen
        /// </summary>
        /// <param name="info">Informationen die zur Erstellung nötig sind</param>
        /// <param name="context">Streamingkontext</param>
        public RichTextTypeInfo(System.Runtime.Serialization.SerializationInfo info,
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
