/*
 * Describes the TTNv2 component type with constant metadata set in the constructor on inherited
 * properties. These are an active flag, group 11, a title resource and a default size, and the
 * simple name, namespace and assembly file of its component, view model and control. Serialization
 * adds nothing of its own and defers to ComponentTypeInfo.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;

using Sydefen.Component;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Component.Service.ControlEdit;
using Sydefen.Editors;
using Sydefen.Editors.Design;
using Sydefen.Editors.Design.ControlDesigner;

using Sydefen.ComponentProvider.TypeInfo;


namespace Sydefen.ComponentProvider.TTNv2
{
    [Serializable]
    public class TTNv2TypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public TTNv2TypeInfo()
            : base()
        {
            // Active is true here, while TTNTypeInfo sets it to false.
            this.Active = true;

            this.GroupID = (byte)11;

            // This is the same title member TTNTypeInfo uses, so both types are assigned the same
            // visible-name value.
            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_TTN_TITLE;
            // The v2 suffix keeps the types apart:
            // Sydefen.ComponentProvider.Components.TTNv2.TTNv2Component.
            this.ComponentTypeName = "TTNv2Component";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.TTNv2";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "TTNv2ViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.TTNv2";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "TTNv2Control";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.TTNv2";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // 50 by 50, as everywhere in this document.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public TTNv2TypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Forwards to the base only.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
