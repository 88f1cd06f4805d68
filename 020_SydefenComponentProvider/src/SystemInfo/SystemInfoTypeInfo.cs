namespace Sydefen.ComponentProvider.SystemInfo
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of SystemInfoComponent.
    /// </summary>
    [Serializable]
    public class SystemInfoTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SystemInfoTypeInfo"/> class.
        /// </summary>
        public SystemInfoTypeInfo()
        {
            // Marks this component type as active. Its view model and control come from the
            // Invisible assemblies.
            this.Active = true;
            // Group 14 is shared with Debugger, so the editor lists these two together.
            this.GroupID = 14;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_SYSTEMINFO_TITLE;
            // The type name, namespace and assembly file together locate the type by name. They
            // must match the real SystemInfo types, because a mismatch is not caught by the
            // compiler.
            this.ComponentTypeName = "SystemInfoComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SystemInfo";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "SystemInfoViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.SystemInfo";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "SystemInfoControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.SystemInfo";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemInfoTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public SystemInfoTypeInfo(SerializationInfo info, StreamingContext context)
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
            // The base class writes all stored values. A new field must be written here and read
            // back in the deserialization constructor, or it is lost.
            base.GetObjectData(info, context);
        }
    }
}
