/*
 * Describes one component type with visible view model and control assemblies. The parameterless
 * constructor assigns the group, title, three type triples and a default size. State restored by
 * the serialization constructor, or written by GetObjectData, is handled entirely in the
 * ComponentTypeInfo base.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - HeatingClimateTypeInfo
    /// </summary>
    [Serializable]
    public class HeatingClimateTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public HeatingClimateTypeInfo() : base()
        {
            // GroupID 3 places this type alongside the hand-automatic switch and touch input.
            // Order is not set here, so ties among them depend on whatever Order holds after the
            // base constructor.
            GroupID = 3;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_HEATINGCLIMATE_TITLE;
            ComponentTypeName = "HeatingClimateComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.HeatingClimate";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "HeatingClimateViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.HeatingClimate";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            // These strings are not checked by the compiler; a typo surfaces only when the type is
            // looked up by name at run time.
            ControlTypeName = "HeatingClimateControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.HeatingClimate";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// The parameterless constructor is skipped here, so none of the defaults above are
        /// reapplied.
        /// </summary>
        public HeatingClimateTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // No fields to add, so only base data is written.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
