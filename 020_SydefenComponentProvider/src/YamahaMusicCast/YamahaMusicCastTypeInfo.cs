/*
 * Holds the YamahaMusicCast component type's metadata. The parameterless constructor runs the base
 * constructor and then sets inherited properties to constants: active, group 12, a title from the
 * resource class and a default size. For the component, view model and control, it also sets the
 * simple type name, namespace and assembly file. Serialization is delegated to ComponentTypeInfo
 * without extra data.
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


namespace Sydefen.ComponentProvider.YamahaMusicCast
{
    [Serializable]
    public class YamahaMusicCastTypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public YamahaMusicCastTypeInfo()
            : base()
        {
            this.Active = true;

            // Group 12, shared with DenonHeos, LightwareMx2, PanasonicTv and Upnp.
            this.GroupID = (byte)12;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_YAMAHAMUSICCAST_TITLE;
            // With its namespace, this is
            // Sydefen.ComponentProvider.Components.YamahaMusicCast.YamahaMusicCastComponent.
            this.ComponentTypeName = "YamahaMusicCastComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.YamahaMusicCast";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            // Every view model here is in the same ViewModelInvisible assembly file, under a
            // namespace named after the component.
            this.ViewModelTypeName = "YamahaMusicCastViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.YamahaMusicCast";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "YamahaMusicCastControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.YamahaMusicCast";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // 50 by 50, the default for each type info in this document.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public YamahaMusicCastTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Forwards only. A deserialized instance skips this class's parameterless constructor and
        /// keeps just what the base restores.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
