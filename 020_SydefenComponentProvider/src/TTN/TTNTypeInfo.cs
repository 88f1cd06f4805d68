/*
 * Describes the TTN component type and is the only type info in this document that sets Active to
 * false. Otherwise it follows the same pattern: a constant group, resource title and default size,
 * plus the simple name, namespace and assembly file for the component, view-model and control
 * types. All of these are assigned to inherited properties in the constructor, and serialization
 * is left to the base.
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


namespace Sydefen.ComponentProvider.TTN
{
    [Serializable]
    public class TTNTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public TTNTypeInfo()
            : base()
        {
            // False here, unlike every other type info in this document, including TTNv2TypeInfo.
            this.Active = false;

            // Group 11, shared with TTNv2 and the MQTT entries.
            this.GroupID = (byte)11;

            // TTNv2TypeInfo reads the same title resource member.
            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_TTN_TITLE;
            // Together with the namespace, this gives
            // Sydefen.ComponentProvider.Components.TTN.TTNComponent.
            this.ComponentTypeName = "TTNComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.TTN";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "TTNViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.TTN";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "TTNControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.TTN";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public TTNTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Writes no data beyond what the base writes.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
