/*
 * Describes the script interpreter component type. Although the class is named
 * ScriptInterpreterTypeInfo, every type name it records uses the Lua prefix and Lua namespaces:
 * the component, the view model and the control, each with its assembly file. The constructor also
 * sets the active flag, group 5, a resource title and a default size. Serialization is passed to
 * the base unchanged.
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


namespace Sydefen.ComponentProvider.Lua
{
    [Serializable]
    public class ScriptInterpreterTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public ScriptInterpreterTypeInfo()
            : base()
        {
            this.Active = true;

            // No other type info in this document uses group 5.
            this.GroupID = (byte)5;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_SCRIPTINTERPRETER_TITLE;
            // The recorded component name is LuaComponent, not a ScriptInterpreter name, so the
            // full type is Sydefen.ComponentProvider.Components.Lua.LuaComponent.
            this.ComponentTypeName = "LuaComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Lua";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "LuaViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Lua";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "LuaControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Lua";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // A 50 by 50 default size, as in each type info here.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public ScriptInterpreterTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Forwards to the base without adding entries.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
