/*
 * Holds the fixed metadata of one component type. The constructor sets a title, group, active flag
 * and default size, and gives the type name, namespace and assembly file for the component, view
 * model and control. The serialization constructor and GetObjectData simply pass through to the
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
    public class PhillipsHueTypeInfo : ComponentTypeInfo
    {
        public PhillipsHueTypeInfo()
        {
            Active = true;
            // Group 10 is shared with the Koubachi and Rapix type infos.
            this.GroupID = 10;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_PHILLIPSHUE_TITLE;
            this.ComponentTypeName = "PhillipsHueComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.PhillipsHue";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "PhillipsHueViewModel";
            // The view model and the control come from the Invisible assemblies.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.PhillipsHue";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "PhillipsHueControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.PhillipsHue";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new Size(50, 50);
        }

        public PhillipsHueTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Only the base data is written; any field added to this class must also be written here
        /// and read back in the constructor above.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
