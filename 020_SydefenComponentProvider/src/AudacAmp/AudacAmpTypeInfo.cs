namespace Sydefen.ComponentProvider.AudacAmp
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of AudacAmpComponent.
    /// </summary>
    [Serializable]
    public class AudacAmpTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AudacAmpTypeInfo"/> class.
        /// </summary>
        public AudacAmpTypeInfo()
        {
            // Marks this component type as active. Its view model and control come from the
            // Invisible assemblies.
            this.Active = true;
            // The group is taken from a local byte, so GroupID ends as 12. No other type shown
            // here uses group 12.
            byte num = 12;
            this.GroupID = num;
            this.GroupID = num;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_AUDACAMP_TITLE;
            // The type name, namespace and assembly file together locate the type by name. All
            // three must match the real AudacAmp types, because a mismatch is not caught by the
            // compiler.
            this.ComponentTypeName = "AudacAmpComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.AudacAmp";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "AudacAmpViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.AudacAmp";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "AudacAmpControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.AudacAmp";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="AudacAmpTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public AudacAmpTypeInfo(SerializationInfo info, StreamingContext context)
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
            // Only base data is written. A new field needs a write here and a read in the
            // deserialization constructor to survive a round trip.
            base.GetObjectData(info, context);
        }
    }
}
