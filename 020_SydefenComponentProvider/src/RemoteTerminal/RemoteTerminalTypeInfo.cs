/*
 * Supplies the RemoteTerminal component type metadata. Its constructor assigns constants to
 * inherited properties: the type is active, sits in group 6 and takes its title from a resource
 * member. It names three types by simple name, namespace and assembly file: the component, the
 * view model in the ViewModelInvisible assembly, and the control in the ControlsInvisible WPF
 * assembly. Serialization defers to the base.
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


namespace Sydefen.ComponentProvider.RemoteTerminal
{
    [Serializable]
    public class RemoteTerminalTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public RemoteTerminalTypeInfo()
            : base()
        {
            this.Active = true;

            // Group 6 appears on no other type info in this document.
            this.GroupID = (byte)6;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_REMOTETERMINAL_TITLE;
            // The full component type is
            // Sydefen.ComponentProvider.Components.RemoteTerminal.RemoteTerminalComponent.
            this.ComponentTypeName = "RemoteTerminalComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.RemoteTerminal";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "RemoteTerminalViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.RemoteTerminal";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "RemoteTerminalControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.RemoteTerminal";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // A 50 by 50 default, the same for all type infos here.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public RemoteTerminalTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Forwards unchanged, so restored objects get only what the base reads back, not the
        /// constructor assignments above.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
