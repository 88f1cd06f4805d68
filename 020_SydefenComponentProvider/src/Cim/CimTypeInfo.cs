/*
 * Defines the Cim entry among the component type descriptions. The constructor assigns constant
 * metadata to inherited properties: it names the component, view-model and control types by simple
 * name, namespace and assembly file, and sets a title resource, a group number, an active flag and
 * a default size. Serialization adds nothing and defers wholly to ComponentTypeInfo.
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


namespace Sydefen.ComponentProvider.Cim
{
    [Serializable]
    public class CimTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public CimTypeInfo()
            : base()
        {
            this.Active = true;

            // Group 9 is shared only with HomematicTypeInfo in this document.
            this.GroupID = (byte)9;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_CIM_TITLE;
            this.ComponentTypeName = "CimComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Cim";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "CimViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Cim";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            // The control is in the ControlsInvisible WPF assembly, as for every other type info
            // here, under its own Cim namespace.
            this.ControlTypeName = "CimControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Cim";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public CimTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Adds no entries of its own, so the stored data is exactly what the base writes.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
