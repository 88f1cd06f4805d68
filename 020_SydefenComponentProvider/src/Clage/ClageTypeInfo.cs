/*
 * Supplies the fixed description of the Clage component type. Its constructor fills inherited
 * ComponentTypeInfo properties with an active flag, a group byte and a localized title. It also
 * records three type locations, each as simple name, namespace and assembly file, for the
 * component, the view model and the WPF control. Serialization goes through the base with no extra
 * data.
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


namespace Sydefen.ComponentProvider.Clage
{
    [Serializable]
    public class ClageTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public ClageTypeInfo()
            : base()
        {
            this.Active = true;

            // Group 10, the same value HoneywellMbSecureTypeInfo uses.
            this.GroupID = (byte)10;

            // The title comes from a resource member rather than a literal, unlike the type names
            // that follow.
            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_Clage_TITLE;
            this.ComponentTypeName = "ClageComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Clage";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "ClageViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Clage";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "ClageControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Clage";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // A 50 by 50 default size, matching every other type info in this document.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public ClageTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Delegates entirely to the base, so the serialized form holds only what ComponentTypeInfo
        /// writes.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
