/*
 * Describes the PresenceSimulation component type. The parameterless constructor assigns group 4,
 * its title resource, a 50 by 50 default size, and the type names, namespaces and assembly files
 * for its component, view model and control. The serialization constructor and GetObjectData only
 * forward to ComponentTypeInfo.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of PresenceSimulation component.
    /// </summary>
    [Serializable]
    public class PresenceSimulationTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the PresenceSimulation component.
        /// </summary>
        public PresenceSimulationTypeInfo()
        {
            // Active is not set, so the base class value stands; group 4 is shared with
            // LightSceneDisplay, which does set Active to true.
            GroupID = 4;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_PRESENCESIMULATION_TITLE;
            this.ComponentTypeName = "PresenceSimulationComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.PresenceSimulation";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "PresenceSimulationViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.PresenceSimulation";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "PresenceSimulationControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.PresenceSimulation";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // System.Drawing.Size is width then height; 50 by 50 matches most sibling types.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public PresenceSimulationTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // This class declares no fields, so none of its own are serialized; every value comes
            // from and goes to the base.
            base.GetObjectData(info, context);
        }
    }
}
