/*
 * Provides the fixed type description for the PanasonicTv component. After the base constructor
 * runs, the constructor stores whether the type is active, its group, a resource title and a
 * default size. It also records the simple name, namespace and assembly file of the component, its
 * invisible view model and its WPF control. Serialization adds nothing and is delegated to
 * ComponentTypeInfo.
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


namespace Sydefen.ComponentProvider.PanasonicTv
{
    [Serializable]
    public class PanasonicTvTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public PanasonicTvTypeInfo()
            : base()
        {
            this.Active = true;

            // Group 12, like the DenonHeos, LightwareMx2, Upnp and YamahaMusicCast entries.
            this.GroupID = (byte)12;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_PANASONICTV_TITLE;
            // With its namespace, this names
            // Sydefen.ComponentProvider.Components.PanasonicTv.PanasonicTvComponent.
            this.ComponentTypeName = "PanasonicTvComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.PanasonicTv";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "PanasonicTvViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.PanasonicTv";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "PanasonicTvControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.PanasonicTv";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // 50 by 50 is the default used by every type info here.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public PanasonicTvTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Passes through to the base; the class writes no serialized data of its own.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
