/*
 * Provides the OperatingHoursMediator component's type description: group 5, its title, a 50 by 50
 * default size, and the strings that name its component, view model and control classes and their
 * assembly files. Serialization adds nothing and defers to ComponentTypeInfo in both directions.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of OperatingHoursMediator component.
    /// </summary>
    [Serializable]
    public class OperatingHoursMediatorTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the OperatingHoursMediator component.
        /// </summary>
        public OperatingHoursMediatorTypeInfo()
        {
            // Active is left at the base class value; group 5 also holds DateTimeReceiver.
            GroupID = 5;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_OPERATINGHOURSMEDIATOR_TITLE;
            this.ComponentTypeName = "OperatingHoursMediatorComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.OperatingHoursMediator";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "OperatingHoursMediatorViewModel";
            // The view model and control both live under the Invisible assemblies; each namespace,
            // type name and assembly file must stay in step because they are separate strings.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.OperatingHoursMediator";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "OperatingHoursMediatorControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.OperatingHoursMediator";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public OperatingHoursMediatorTypeInfo(SerializationInfo info, StreamingContext context) :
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
            // On deserialization the constructor taking SerializationInfo runs instead of the
            // parameterless one, so the assignments above apply only to newly created instances.
            base.GetObjectData(info, context);
        }
    }
}
