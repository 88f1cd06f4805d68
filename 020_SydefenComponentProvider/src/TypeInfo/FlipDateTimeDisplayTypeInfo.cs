/*
 * Describes one component type that is explicitly marked active. The parameterless constructor
 * fills in the group, title, a 100 by 60 default size, and the name, namespace and assembly file
 * of the component, view model and control. Serialized state goes in and out only through the
 * ComponentTypeInfo base, via the serialization constructor and GetObjectData.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - FlipDateTimeDisplayTypeInfo
    /// </summary>
    [Serializable]
    public class FlipDateTimeDisplayTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public FlipDateTimeDisplayTypeInfo() : base()
        {
            GroupID = 2;
            // Active is set after GroupID, but the two assignments are independent, so their order
            // does not matter. A deserialized instance does not run this line.
            Active = true;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_FLIPDATETIMEDISPLAY_TITLE;
            // This string must match the component type's simple name exactly as written, since
            // nothing checks it at compile time.
            ComponentTypeName = "FlipDateTimeDisplay";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.FlipDateTimeDisplay";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "FlipDateTimeDisplayViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.FlipDateTimeDisplay";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            ControlTypeName = "FlipDateTimeDisplayControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.FlipDateTimeDisplay";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Size(width, height): 100 wide by 60 high.
            DefaultSize = new System.Drawing.Size(100, 60);
        }

        /// <summary>
        /// The runtime serializer calls this in place of the parameterless constructor; only what
        /// the base reads from info is restored.
        /// </summary>
        public FlipDateTimeDisplayTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // No fields are added here, so base.GetObjectData alone writes the stored state.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
