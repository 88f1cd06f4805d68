/*
 * Builds the descriptor for one component type. The parameterless constructor fills in every
 * value: group, display title, a default size, and the simple name, namespace and assembly file of
 * a component, a view model and a control. The serialization constructor and GetObjectData only
 * forward to the ComponentTypeInfo base, because the class declares no fields of its own.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - DateTimeSenderTypeInfo
    /// </summary>
    [Serializable]
    public class DateTimeSenderTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public DateTimeSenderTypeInfo() : base()
        {
            // ItemInfoComparerByGroupAndOrder sorts on GroupID first, so the value 5 decides which
            // entries this type sits beside in a sorted list.
            GroupID = 5;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DATETIMESENDER_TITLE;
            // These names are plain string literals, so the compiler does not check them: renaming
            // the target type, namespace or assembly must be copied here by hand.
            ComponentTypeName = "DateTimeSenderComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.DateTimeSender";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "DateTimeSenderViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.DateTimeSender";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            ControlTypeName = "DateTimeSenderControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.DateTimeSender";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization enters here instead of the parameterless constructor, so none of the
        /// values above are reapplied; the instance holds only what the base reads back from info.
        /// </summary>
        public DateTimeSenderTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
