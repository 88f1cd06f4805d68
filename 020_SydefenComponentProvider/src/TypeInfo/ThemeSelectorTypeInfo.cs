/*
 * Describes one component type with visible view model and control assemblies and a 150 by 50
 * default size. The parameterless constructor fills in the group, title, type-name triples and
 * size. The serialization constructor and GetObjectData leave saving and restoring entirely to the
 * ComponentTypeInfo base.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - ThemeSelectorTypeInfo
    /// </summary>
    [Serializable]
    public class ThemeSelectorTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public ThemeSelectorTypeInfo() : base()
        {
            // GroupID 4 is shared with the light-scene and weather types, so after sorting by
            // group they are ordered by Order.
            GroupID = 4;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_THEMESELECTOR_TITLE;
            ComponentTypeName = "ThemeSelectorComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ThemeSelector";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "ThemeSelectorViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.ThemeSelector";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            // The control name, namespace and assembly file must agree with the actual type; the
            // compiler does not check them.
            ControlTypeName = "ThemeSelectorControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.ThemeSelector";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Size(width, height): 150 wide by 50 high.
            DefaultSize = new System.Drawing.Size(150, 50);
        }

        /// <summary>
        /// Deserialization calls this instead of the parameterless constructor, so the values above
        /// are not reapplied.
        /// </summary>
        public ThemeSelectorTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // Forwards unchanged, since there is no extra state.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
