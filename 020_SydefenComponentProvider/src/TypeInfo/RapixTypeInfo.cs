/*
 * Holds the fixed metadata of one component type. The constructor fills in the title, group,
 * active flag and default size, and names the component, its view model and its control, each with
 * a namespace and an assembly file. Serialization in both directions is done by the base class.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class RapixTypeInfo : ComponentTypeInfo
    {
        public RapixTypeInfo()
        {
            Active = true;
            // Group 10 is shared with Koubachi and PhillipsHue.
            this.GroupID = 10;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_RAPIX_TITLE;
            this.ComponentTypeName = "RapixComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Rapix";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "RapixViewModel";
            // The view model and the control come from the Invisible assemblies.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Rapix";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "RapixControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Rapix";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        public RapixTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Adds nothing beyond the base data; new state would need writing here and reading back in
        /// the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }



}
