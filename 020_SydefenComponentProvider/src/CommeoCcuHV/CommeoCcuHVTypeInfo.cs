namespace Sydefen.ComponentProvider.CommeoCcuHV
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of CommeoCcuHVComponent.
    /// </summary>
    [Serializable]
    public class CommeoCcuHVTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CommeoCcuHVTypeInfo"/> class.
        /// </summary>
        public CommeoCcuHVTypeInfo()
        {
            // Marks this component type as active. Its logic type is loaded from
            // Sydefen.ComponentProvider.Components.dll and its view model and control from the
            // Invisible assemblies.
            this.Active = true;
            // Group 10 is the same group as AvmAHA and FTConnect, so the editor lists these types
            // together.
            this.GroupID = 10;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_COMMEO_CCUHV_TITLE;
            // The type name, namespace and assembly file together locate the type by name. They
            // must match the real type exactly, because a rename that misses one of them is not
            // caught by the compiler.
            this.ComponentTypeName = "CommeoCcuHVComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.CommeoCcuHV";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "CommeoCcuHVViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.CommeoCcuHV";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "CommeoCcuHVControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.CommeoCcuHV";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50, the same as every other type shown here.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CommeoCcuHVTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public CommeoCcuHVTypeInfo(SerializationInfo info, StreamingContext context)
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
            // The base class writes every stored value. A field added to this class must be
            // written here and read back in the deserialization constructor, or it is lost on a
            // round trip.
            base.GetObjectData(info, context);
        }
    }
}
