/*
 * Describes one component type with invisible view model and control assemblies. The parameterless
 * constructor sets the group, title, type-name triples and a 50 by 50 default size. Saving and
 * restoring are left to the ComponentTypeInfo base through the serialization constructor and
 * GetObjectData override.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - LightSceneTypeInfo
    /// </summary>
    [Serializable]
    public class LightSceneTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public LightSceneTypeInfo() : base()
        {
            // GroupID 4 is also used by the theme-selector and weather types, so after sorting by
            // group they are ordered by Order.
            GroupID = 4;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_LIGHTSCENE_TITLE;
            // The name, namespace and assembly strings in each triple must stay consistent; the
            // compiler does not check them.
            ComponentTypeName = "LightSceneComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.LightScene";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "LightSceneViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.LightScene";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            ControlTypeName = "LightSceneControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.LightScene";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// This constructor bypasses the parameterless one, so a restored instance keeps only the
        /// values the base reads back.
        /// </summary>
        public LightSceneTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // Forwards unchanged, since there are no fields of its own.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
