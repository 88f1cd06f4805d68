/*
 * Supplies the type description for the client controller component. It gives the names,
 * namespaces and assembly files of its component, view model and control, sets the active flag to
 * true, and assigns group 14 and a 50 by 50 default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class ClientControllerTypeInfo : ComponentTypeInfo
    {
        public ClientControllerTypeInfo()
          : base()
        {
            // Runs after base(), so true overrides whatever the base constructor set.
            Active = true;
            // Group 14 is also used by the EisTouchLightBar and MakroPanel descriptions.
            GroupID = 14;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENT_CLIENTCONTROLLER_TITLE;
            ComponentTypeName = "ClientControllerComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ClientController";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "ClientControllerViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ClientController";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "ClientControllerControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ClientController";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Deserialization calls this constructor, not the parameterless one, so nothing set above
        /// is reapplied; the base rebuilds the state from info.
        /// </summary>
        public ClientControllerTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Adds no entries of its own; any field introduced in this class must be written here and
        /// read back in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
