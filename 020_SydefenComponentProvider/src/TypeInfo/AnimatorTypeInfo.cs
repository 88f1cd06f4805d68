namespace Sydefen.ComponentProvider.TypeInfo
{
    using Sydefen.Component.Definitions.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of AnimatorComponent.
    /// </summary>
    [Serializable]
    public class AnimatorTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnimatorTypeInfo"/> class.
        /// </summary>
        public AnimatorTypeInfo()
        {
            // Active is not set here, so it keeps the base class value. Group 2 is shared with
            // AlarmIndicator.
            this.GroupID = 2;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ANIMATOR_TITLE;
            // The view model and control come from the Visible assemblies. These names are
            // resolved as strings, so renaming or moving the Animator types is not caught by the
            // compiler.
            this.ComponentTypeName = "AnimatorComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Animator";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "AnimatorViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.Animator";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "AnimatorControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.Animator";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnimatorTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public AnimatorTypeInfo(SerializationInfo info, StreamingContext context)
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
            // The base class writes every stored value. A field added here must be written in this
            // method and read back in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
