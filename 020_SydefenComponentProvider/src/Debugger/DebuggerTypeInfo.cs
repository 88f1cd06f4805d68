namespace Sydefen.ComponentProvider.Debugger
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of DebuggerComponent.
    /// </summary>
    [Serializable]
    public class DebuggerTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DebuggerTypeInfo"/> class.
        /// </summary>
        public DebuggerTypeInfo()
        {
            // Marks this component type as active. Its view model and control come from the
            // Invisible assemblies.
            this.Active = true;
            // Group 14 is shared with SystemInfo.
            this.GroupID = 14;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_DEBUGGER_TITLE;
            // These strings are resolved by name. Renaming or moving the Debugger types without
            // changing the namespace and assembly file here is not caught by the compiler.
            this.ComponentTypeName = "DebuggerComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Debugger";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "DebuggerViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Debugger";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "DebuggerControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Debugger";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DebuggerTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public DebuggerTypeInfo(SerializationInfo info, StreamingContext context)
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
            // Only base data is stored. A field added to this class must be written here and read
            // in the deserialization constructor.
            base.GetObjectData(info, context);
        }
    }
}
