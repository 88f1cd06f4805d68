/*
 * Supplies the serializable description of the ProCyteza component. It names its component, view
 * model and control types by type name, namespace and assembly file, marks it inactive, and gives
 * it a 50 by 50 default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Describes the ProCyteza module in group 9.
    /// </summary>
    [Serializable]
    public class ProCytezaTypeInfo : ComponentTypeInfo
    {
        public ProCytezaTypeInfo()
          : base()
        {
            // Assigned after base() has run, so false replaces any default the base constructor
            // set.
            Active = false;
            GroupID = 9;
            // The visible name is taken from this ComponentElementTitle constant exactly as
            // written.
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_PROKNX_TITLE;
            ComponentTypeName = "ProCytezaComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ProCyteza";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "ProCytezaViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ProCyteza";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "ProCytezaControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ProCyteza";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Deserialization calls this instead of the parameterless constructor, so the assignments
        /// above are not reapplied and the base restores the values from info.
        /// </summary>
        public ProCytezaTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Writes only what the base writes, so a field added here would not survive a round trip
        /// without its own entry in info.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
