/*
 * Configures one component type, HoneywellMbSecure, by setting fixed values on properties
 * inherited from ComponentTypeInfo. These are whether it is active, which group byte it belongs
 * to, its displayed title from a resource class, and the name, namespace and assembly file of the
 * component, view-model and control types. There is no logic beyond these assignments, and
 * serialization is left to the base.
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


namespace Sydefen.ComponentProvider.HoneywellMbSecure
{
    [Serializable]
    public class HoneywellMbSecureTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public HoneywellMbSecureTypeInfo()
            : base()
        {
            this.Active = true;

            // Group 10 here, as in ClageTypeInfo.
            this.GroupID = (byte)10;

            // The displayed title is a resource member, while the three type-name groups below are
            // plain string literals.
            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_HONEYWELLMBSECURE_TITLE;
            this.ComponentTypeName = "HoneywellMbSecureComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.HoneywellMbSecure";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "HoneywellMbSecureViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.HoneywellMbSecure";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "HoneywellMbSecureControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.HoneywellMbSecure";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public HoneywellMbSecureTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Adds nothing to the stored data. On deserialization the parameterless constructor does
        /// not run, so these assignments are not repeated for restored objects.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
