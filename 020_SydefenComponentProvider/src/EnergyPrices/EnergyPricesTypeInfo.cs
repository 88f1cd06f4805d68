namespace Sydefen.ComponentProvider.EnergyPrices
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.ComponentProvider.TypeInfo;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Type Info of EnergyPricesComponent.
    /// </summary>
    [Serializable]
    public class EnergyPricesTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EnergyPricesTypeInfo"/> class.
        /// </summary>
        public EnergyPricesTypeInfo()
        {
            // Marks this component type as active. Its view model and control come from the
            // Invisible assemblies.
            this.Active = true;
            // Group 7 is used by no other type shown here.
            this.GroupID = 7;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ENERGYPRICES_TITLE;
            // The type name, namespace and assembly file together locate the type by name. All
            // three must match the real EnergyPrices types, because a mismatch is not caught by
            // the compiler.
            this.ComponentTypeName = "EnergyPricesComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.EnergyPrices";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "EnergyPricesViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.EnergyPrices";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "EnergyPricesControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.EnergyPrices";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // The default size is 50 by 50.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="EnergyPricesTypeInfo"/> class.
        /// Called by Deserialization.
        /// </summary>
        /// <param name="info">The data to populate the object.</param>
        /// <param name="context">source and destination of a given serialized stream.</param>
        public EnergyPricesTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Called automatically on Serialization for storing the default data.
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
