/*
 * Builds the descriptor for one component type: its display title, group, active flag, default
 * size, and the component, view-model and control classes named as type name, namespace and
 * assembly file. The three class references are plain strings, so they are checked only when
 * something resolves them, and a rename in those assemblies must be repeated here.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class EspaXHostTypeInfo : ComponentTypeInfo
    {
        public EspaXHostTypeInfo() : base()
        {
            this.Active                         = true;
            // The 16-bit local is narrowed to byte; 9 fits, so GroupID becomes 9. In C#'s default
            // unchecked context a value above 255 would wrap, for example 265 would become 9.
            UInt16 tempGroupID                  = 9;
            this.GroupID                        = (byte) tempGroupID;
            this.GroupID                        = (byte) tempGroupID;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENTS_COMPONENT_ESPAXHOST_TITLE;
            this.ComponentTypeName              = "EspaXHostComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.EspaXHost";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "EspaXHostViewModel";
            // View model and control both come from the Invisible assembly pair, matching each
            // other by namespace suffix.
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelInvisible.EspaXHost";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName                = "EspaXHostControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsInvisible.WPF.EspaXHost";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize                    = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor; restoring state is left wholly to the base.
        /// </summary>
        public EspaXHostTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Adds nothing to the base output, as this class declares no fields.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
