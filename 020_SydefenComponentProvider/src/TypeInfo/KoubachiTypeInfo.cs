/*
 * Holds the fixed metadata of one component type. The constructor sets its title, group, active
 * flag and default size, and gives the type name, namespace and assembly file of the component,
 * view model and control. The serialization constructor and GetObjectData pass straight to the
 * base class.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class KoubachiTypeInfo : ComponentTypeInfo
    {
        public KoubachiTypeInfo()
        {
            Active = true;
            // Group 10 is shared with the PhillipsHue and Rapix type infos, which are set up the
            // same way.
            this.GroupID = 10;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_KOUBACHI_TITLE;
            this.ComponentTypeName = "KoubachiComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Koubachi";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "KoubachiViewModel";
            // The view model and the control are both taken from the Invisible assemblies.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Koubachi";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "KoubachiControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Koubachi";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        public KoubachiTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Only the base data is written.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }



}
