/*
 * Describes the DateTimeReceiver component type to the component framework. The parameterless
 * constructor sets its group, display title, default size, and the name, namespace and assembly
 * file of its component, view model and control classes. Both serialization members hand all work
 * to ComponentTypeInfo, so an instance round-trips through whatever state the base class writes
 * and reads.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    /// <summary>
    /// Type info of DateTimeReceiver component.
    /// </summary>
    [Serializable]
    public class DateTimeReceiverTypeInfo :
        ComponentTypeInfo
    {
        /// <summary>
        /// Create an instance of the type info for the DateTimeReceiver component.
        /// </summary>
        public DateTimeReceiverTypeInfo()
        {
            // Active is not assigned here, so it keeps the value the base class gives it; group 5
            // is shared with OperatingHoursMediator.
            GroupID = 5;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DATETIMERECEIVER_TITLE;
            // Each name, namespace and assembly file trio is a plain string the compiler never
            // checks, so renaming or moving the component, view model or control class needs the
            // same change here.
            this.ComponentTypeName = "DateTimeReceiverComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DateTimeReceiver";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "DateTimeReceiverViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.DateTimeReceiver";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "DateTimeReceiverControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.DateTimeReceiver";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">Serialization info.</param>
        /// <param name="context">Serialization context.</param>
        public DateTimeReceiverTypeInfo(SerializationInfo info, StreamingContext context) :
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
            base.GetObjectData(info, context);
        }
    }
}
