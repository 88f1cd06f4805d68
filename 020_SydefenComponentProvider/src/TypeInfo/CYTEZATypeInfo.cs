using System;
using System.Drawing;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Kapselt alle Type-Informationen um ein CYTEZA-Component beschreiben zu können
    /// </summary>
    [Serializable()]
    public class CYTEZATypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Konstruktor ohne Parameter
        /// </summary>
        public CYTEZATypeInfo()
        {
            // Driver group (ID 9). The view model and control come from the invisible assemblies,
            // so this type has no visible surface.
            this.GroupID = EditorGroupDef.COMPONENTS_GROUP_DRIVER_ID;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CYTEZA_TITLE;
            this.ComponentTypeName = "CYTEZAComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.CYTEZA";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "CYTEZAViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "CytezaConnectionControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Invisible.CytezaConnection";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Default size of 50 x 50.
            this.DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Konstruktor um das Objekt zu "deserialisieren" um es somit neu zu erzeugen
        /// </summary>
        /// <param name="info">Informationen die zur Erstellung nötig sind</param>
        /// <param name="context">Streamingkontext</param>
        public CYTEZATypeInfo(System.Runtime.Serialization.SerializationInfo info,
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
            // Adds no fields of its own; everything comes from the base class, which keeps
            // serialized data compatible with ComponentTypeInfo.
            base.GetObjectData(info, context);
        }
    }
}
