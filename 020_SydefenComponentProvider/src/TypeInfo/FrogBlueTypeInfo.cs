/*
 * Provides the serializable description of the FrogBlue component. It names its component, view
 * model and control types by name, namespace and assembly file, marks it active, and assigns group
 * 10 and a 50 by 50 default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class FrogBlueTypeInfo : ComponentTypeInfo
    {
        public FrogBlueTypeInfo()
          : base()
        {
            // Assigned after base(), so true replaces any base default.
            Active = true;
            // Group 10 is shared with GardenaNew, Husqvarna, Loxone, M4M and WagoPfcNew.
            GroupID = 10;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_FROGBLUE_TITLE;
            ComponentTypeName = "FrogBlueComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.FrogBlue";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "FrogBlueViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.FrogBlue";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "FrogBlueControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.FrogBlue";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Deserialization goes through here rather than the parameterless constructor, so the
        /// values are whatever the base reads from info.
        /// </summary>
        public FrogBlueTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
