/*
 * Holds the metadata for the LightwareMx2 component type. The constructor chains to the base
 * constructor first and then assigns constants to inherited properties: an active flag, group 12,
 * a resource-based title, and, for each of the component, view model and control, the simple type
 * name, namespace and assembly file. Serialization support only forwards to ComponentTypeInfo.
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


namespace Sydefen.ComponentProvider.LightwareMx2
{
    [Serializable]
    public class LightwareMx2TypeInfo : ComponentTypeInfo
    {
        #region "Constructor"
        public LightwareMx2TypeInfo()
            : base()
        {
            this.Active = true;

            // Group 12, shared here with DenonHeos, PanasonicTv, Upnp and YamahaMusicCast.
            this.GroupID = (byte)12;

            this.ComponentTypeVisibleName = global::Sydefen.ComponentProvider.TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_LIGHTEWAREMX2_TITLE;
            // Together with the namespace line, this forms
            // Sydefen.ComponentProvider.Components.LightwareMx2.LightwareMx2Component.
            this.ComponentTypeName = "LightwareMx2Component";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.LightwareMx2";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "LightwareMx2ViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.LightwareMx2";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "LightwareMx2Control";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.LightwareMx2";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // A default of 50 by 50, as for the other type infos here.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
        #endregion

        //-----------------------------------------
        #region "Serializable Definition"

        public LightwareMx2TypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Calls only the base, so serialized instances contain nothing specific to this class.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
        #endregion
    }
}
