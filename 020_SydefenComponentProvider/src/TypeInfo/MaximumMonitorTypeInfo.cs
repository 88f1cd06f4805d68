/*
 * Holds the MaximumMonitor component type's settings for the component framework: active, group 7,
 * its title and a 50 by 50 default size. It also holds the name, namespace and assembly file for
 * the component, view model and control classes. Both serialization members only forward to
 * ComponentTypeInfo.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of MaximumMonitor component.
    /// </summary>
    [Serializable]
    public class MaximumMonitorTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the MaximumMonitor component.
        /// </summary>
        public MaximumMonitorTypeInfo()
        {
            // Active is set explicitly here, unlike the sibling types that keep the base class
            // value.
            Active = true;
            GroupID = 7;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MAXIMUMMONITOR_TITLE;
            this.ComponentTypeName = "MaximumMonitorComponent";
            // The component class comes from the same Components assembly as the editor variant,
            // while its view model and control come from the Invisible assemblies.
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MaximumMonitor";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "MaximumMonitorViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.MaximumMonitor";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "MaximumMonitorControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.MaximumMonitor";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public MaximumMonitorTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // Nothing beyond base state is written, so the constructor's values survive a round
            // trip only as far as the base class stores them.
            base.GetObjectData(info, context);
        }
    }
}
