namespace Sydefen.ComponentProvider.TypeInfo
{
    using Sydefen.Component.Definitions.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of AnimatedControllerComponent.
    /// </summary>
    [Serializable]
    internal class AnimatedControllerTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnimatedControllerTypeInfo"/> class.
        /// </summary>
        public AnimatedControllerTypeInfo()
        {
            // This class is internal, unlike the other type infos, so code outside this assembly
            // cannot name it directly. Marks the component type as active.
            this.Active = true;
            // Group 3 is used by no other type shown here.
            this.GroupID = 3;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ANIMATEDCONTROLLER_TITLE;
            // The view model and control come from the Visible assemblies. The type name,
            // namespace and assembly file are looked up by name, so all three must match the real
            // AnimatedController types.
            this.ComponentTypeName = "AnimatedControllerComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.AnimatedController";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "AnimatedControllerViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.AnimatedController";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "AnimatedControllerControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.AnimatedController";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AnimatedControllerTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public AnimatedControllerTypeInfo(SerializationInfo info, StreamingContext context)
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
            // Only base data is stored. A new field must be written here and read in the
            // deserialization constructor, or it is lost.
            base.GetObjectData(info, context);
        }
    }
}
