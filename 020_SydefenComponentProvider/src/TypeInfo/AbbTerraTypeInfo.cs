/*
 * Builds a serializable description of the AbbTerra component for the component provider. Its
 * parameterless constructor names the component, view model and control types, each by type name,
 * namespace and assembly file, and sets a group number, an active flag and a 50 by 50 default
 * size. The serialization pair passes straight through to the base class.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class AbbTerraTypeInfo : ComponentTypeInfo
    {
        public AbbTerraTypeInfo()
          : base()
        {
            // Assigned after base() has run, so false replaces any default the base constructor
            // set.
            Active = false;
            GroupID = 8;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ABBTERRA_TITLE;
            ComponentTypeName = "AbbTerraComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.AbbTerra";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "AbbTerraViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.AbbTerra";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "AbbTerraControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.AbbTerra";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Deserialization calls this instead of the parameterless constructor, so none of the
        /// assignments above run; every value comes from what the base reads out of info.
        /// </summary>
        public AbbTerraTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
