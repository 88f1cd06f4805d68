/*
 * Describes one component type with visible view model and control assemblies and a 60 by 40
 * default size. The parameterless constructor assigns the group, title, type triples and size. The
 * serialization members pass all state to and from the ComponentTypeInfo base.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - TouchInputTypeInfo
    /// </summary>
    [Serializable]
    public class TouchInputTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public TouchInputTypeInfo() : base()
        {
            // GroupID 3 is shared with the hand-automatic switch and heating-climate types; Order
            // breaks ties between them when sorting.
            GroupID = 3;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_TOUCHINPUT_TITLE;
            ComponentTypeName = "TouchInputComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.TouchInput";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "TouchInputViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.TouchInput";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            // These string names are resolved only at run time, so keep them in step with the
            // actual types.
            ControlTypeName = "TouchInputControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.TouchInput";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Size(width, height): 60 wide by 40 high.
            DefaultSize = new System.Drawing.Size(60, 40);
        }

        /// <summary>
        /// Runs during deserialization in place of the parameterless constructor, so these defaults
        /// are not reapplied.
        /// </summary>
        public TouchInputTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // Only base data is written.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
