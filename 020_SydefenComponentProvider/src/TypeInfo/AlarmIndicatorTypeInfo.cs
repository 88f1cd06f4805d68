namespace Sydefen.ComponentProvider.TypeInfo
{
    using Sydefen.Component.Definitions.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of AlarmIndicatorComponent.
    /// </summary>
    [Serializable]
    public class AlarmIndicatorTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmIndicatorTypeInfo"/> class.
        /// </summary>
        public AlarmIndicatorTypeInfo()
        {
            // Active is not set here, so it keeps whatever value the base class gives it, unlike
            // the types that set it to true. Group 2 is shared with Animator.
            this.GroupID = 2;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ALARMINDICATOR_TITLE;
            // This is a visible component, so its view model and control come from the Visible
            // assemblies, not the Invisible ones. The type name, namespace and assembly file are
            // looked up by name and must all match the real types.
            this.ComponentTypeName = "AlarmIndicatorComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.AlarmIndicator";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "AlarmIndicatorViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.AlarmIndicator";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "AlarmIndicatorControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.AlarmIndicator";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AlarmIndicatorTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public AlarmIndicatorTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// This method is automatically called on Serialization for storing the default data.
        /// </summary>
        /// <param name="info">The object to populate with data.</param>
        /// <param name="context">The destination for this serialization.</param>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base class writes all stored values. A field added here must be written in this
            // method and read in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
