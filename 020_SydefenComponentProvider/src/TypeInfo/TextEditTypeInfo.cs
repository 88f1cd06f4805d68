using System;
using System.Drawing;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Kapselt alle Type-Informationen um ein Text-Component beschreiben zu können
    /// </summary>
    [Serializable()]
    public class TextEditTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Konstruktor ohne Parameter
        /// </summary>
        public TextEditTypeInfo()
        {
            // Sensors group (ID 3), because this component takes input.
            this.GroupID = EditorGroupDef.COMPONENTS_GROUP_SENSORS_ID;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_TEXTEDIT_TITLE;
            this.ComponentTypeName = "TextEditComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.TextEdit";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "TextEditViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.TextEdit";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "TextEditControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.TextEdit";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Default size of 200 x 40: wide enough for a single line of input.
            this.DefaultSize = new Size(200, 40);
        }

        /// <summary>
        /// Konstruktor um das Objekt zu "deserialisieren" um es somit neu zu erzeugen
        /// </summary>
        /// <param name="info">Informationen die zur Erstellung nötig sind</param>
        /// <param name="context">Streamingkontext</param>
        public TextEditTypeInfo(System.Runtime.Serialization.SerializationInfo info,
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
