/*
 * Holds the constant metadata for the Homematic component type. Construction assigns inherited
 * properties in three name, namespace and assembly-file groups, one each for the component, its
 * invisible view model and its WPF control. It also sets an active flag, a group number, a
 * resource title and a default size. Deserialization and GetObjectData defer to the base class and
 * add nothing.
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


namespace Sydefen.ComponentProvider.Homematic
{
    [Serializable]
    public class HomematicTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public HomematicTypeInfo()
            : base()
        {
            this.Active = true;

            // Group 9, the same value CimTypeInfo sets.
            this.GroupID = (byte)9;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_HOMEMATIC_TITLE;
            this.ComponentTypeName = "HomematicComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Homematic";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // The view models for all types here come from the same ViewModelInvisible assembly
            // file; only the name and namespace vary.
            this.ViewModelTypeName = "HomematicViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Homematic";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "HomematicControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Homematic";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // 50 by 50, the size every type info in this document starts with.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public HomematicTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Passes the call on unchanged; this class stores no serialized state of its own.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
