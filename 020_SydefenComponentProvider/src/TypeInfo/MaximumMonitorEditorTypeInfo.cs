/*
 * Describes the MaximumMonitorEditor component type. The constructor marks it active in group 7,
 * names its title resource, sets a 480 by 480 default size, and records the name, namespace and
 * assembly file of its component, view model and control, which come from the Visible assemblies.
 * Serialization goes through the base class only.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of MaximumMonitorEditor component.
    /// </summary>
    [Serializable]
    public class MaximumMonitorEditorTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the MaximumMonitorEditor component.
        /// </summary>
        public MaximumMonitorEditorTypeInfo()
        {
            Active = true;
            // Group 7 is shared with MaximumMonitorTypeInfo, whose view model and control sit in
            // the Invisible assemblies instead.
            GroupID = 7;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MAXIMUMMONITORDISPLAY_TITLE;
            this.ComponentTypeName = "MaximumMonitorEditorComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MaximumMonitorEditor";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "MaximumMonitorEditorViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.MaximumMonitorEditor";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "MaximumMonitorEditorControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.MaximumMonitorEditor";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(480, 480);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public MaximumMonitorEditorTypeInfo(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
        }

        /// <summary>
        /// Serialization method.
        /// </summary>
        /// <param name="info">serialization info,</param>
        /// <param name="context">Serialization context.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Only base state is written; a field added to this class would have to be stored here
            // and read back in the deserialization constructor, which skips the parameterless
            // constructor's assignments.
            base.GetObjectData(info, context);
        }
    }
}
