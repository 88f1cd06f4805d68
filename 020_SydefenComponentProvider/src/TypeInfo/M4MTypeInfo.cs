/*
 * Declares the serializable description of the M4M component. It gives the type name, namespace
 * and assembly file of its component, view model and control, with group 10 and a 50 by 50 default
 * size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class M4MTypeInfo : ComponentTypeInfo
    {
        public M4MTypeInfo()
          : base()
        {
            // Active is not assigned in this constructor, so it keeps whatever value the base
            // constructor gives it.
            GroupID = 10;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_M4M_TITLE;
            ComponentTypeName = "M4MComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.M4M";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "M4MViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.M4M";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "M4MControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.M4M";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Deserialization calls this instead of the parameterless constructor, so the assignments
        /// above are not reapplied and the base restores the state.
        /// </summary>
        public M4MTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
