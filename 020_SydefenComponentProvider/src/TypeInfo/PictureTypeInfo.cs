using System;
using System.Drawing;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Kapselt alle Type-Informationen um ein Picture-Component beschreiben zu können
    /// </summary>
    [Serializable()]
    public class PictureTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Konstruktor ohne Parameter
        /// </summary>
        public PictureTypeInfo()
        {
            // Static group (ID 1).
            this.GroupID = EditorGroupDef.COMPONENTS_GROUP_STATIC_ID;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_PICTURE_TITLE;
            this.ComponentTypeName = "PictureComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Picture";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "PictureViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.Picture";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "PictureControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.Picture";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Default size of 150 x 150.
            this.DefaultSize = new Size(150, 150);
        }

        /// <summary>
        /// Konstruktor um das Objekt zu "deserialisieren" um es somit neu zu erzeugen
        /// </summary>
        /// <param name="info">Informationen die zur Erstellung nötig sind</param>
        /// <param name="context">Streamingkontext</param>
        public PictureTypeInfo(System.Runtime.Serialization.SerializationInfo info,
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
