/*
 * Describes one component type. Unlike the other descriptors here, the class has no access
 * modifier, so it is internal and visible only inside its own assembly. The parameterless
 * constructor sets the group, title, component, view model and control names, and a default size.
 * The serialization members forward to the ComponentTypeInfo base.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - HandAutomaticSwitchTypeInfo
    /// </summary>
    [Serializable]
    class HandAutomaticSwitchTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        /// <summary>
        /// Being internal, this type can be constructed by name only from code in the same
        /// assembly; the constructor itself is public.
        /// </summary>
        public HandAutomaticSwitchTypeInfo() : base()
        {
            // GroupID 3 is shared with the heating-climate and touch-input types, so sorting
            // places them together and orders them by Order.
            GroupID = 3;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_HANDAUTOMATICSWITCH_TITLE;
            ComponentTypeName = "HandAutomaticSwitchComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.HandAutomaticSwitch";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "HandAutomaticSwitchViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.HandAutomaticSwitch";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            ControlTypeName = "HandAutomaticSwitchControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.HandAutomaticSwitch";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Size(width, height): a 50 by 50 default.
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// The runtime serializer calls this instead of the parameterless constructor, so the
        /// values assigned above come only from what the base reads back.
        /// </summary>
        public HandAutomaticSwitchTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // Forwards unchanged, since there is no subclass state.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
