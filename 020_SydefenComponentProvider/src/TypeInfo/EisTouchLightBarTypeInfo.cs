/*
 * Describes the EisTouchLightBar component for the provider. Its component, view model and control
 * are each named by type, namespace and assembly file. The entry is marked inactive, put in group
 * 14 and given a 50 by 50 default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class EisTouchLightBarTypeInfo : ComponentTypeInfo
    {
        public EisTouchLightBarTypeInfo()
          : base()
        {
            // Set after base() returns, so false takes precedence over any base default.
            Active = false;
            GroupID = 14;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENT_EISTOUCH_RGB_TITLE;
            ComponentTypeName = "EisTouchLightBarController";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.EisTouchLightBar";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "EisTouchLightBarViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.EisTouchLightBar";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "EisTouchLightBarControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.EisTouchLightBar";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // Width and height of 50, the same default every ControlsInvisible entry in this
            // folder uses.
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Used on deserialization instead of the parameterless constructor, so the assignments
        /// above do not run and the base restores the values.
        /// </summary>
        public EisTouchLightBarTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        /// <summary>
        /// Stores only what the base stores; a new field here would need its own entry in info to
        /// survive serialization.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
