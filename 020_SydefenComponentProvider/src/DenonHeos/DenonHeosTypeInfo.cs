/*
 * Describes the DenonHeos component type. Only the parameterless constructor sets anything: it
 * marks the type active, puts it in group 12, takes its visible title from a resource, and records
 * where the component, view-model and control classes are found as name, namespace and assembly
 * file. The serialization constructor and GetObjectData just hand over to ComponentTypeInfo.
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


namespace Sydefen.ComponentProvider.DenonHeos
{
    [Serializable]
    public class DenonHeosTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public DenonHeosTypeInfo()
            : base()
        {
            this.Active = true;

            // Group 12 is shared with the LightwareMx2, PanasonicTv, Upnp and YamahaMusicCast type
            // infos here.
            this.GroupID = (byte)12;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_DENONHEOS_TITLE;
            // Joined with the namespace below, this names
            // Sydefen.ComponentProvider.Components.DenonHeos.DenonHeosComponent.
            this.ComponentTypeName = "DenonHeosComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DenonHeos";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "DenonHeosViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.DenonHeos";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "DenonHeosControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.DenonHeos";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public DenonHeosTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// No fields are added, so restored instances carry only the base state. They do not get
        /// the values from the parameterless constructor unless the base keeps them.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
