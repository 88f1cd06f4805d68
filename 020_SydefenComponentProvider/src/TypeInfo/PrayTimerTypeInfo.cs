/*
 * Describes the PrayTimer component type by giving the inherited ComponentTypeInfo properties
 * constant values in its default constructor. Both serialization members hand off to the base
 * class, as the class holds no extra state.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class PrayTimerTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// Sets Active to true and uses GroupID 5, the group shared with ByteDivide. The view model
        /// and control come from the invisible assemblies, and the default size is 50 by 50.
        /// </summary>
        public PrayTimerTypeInfo()
        {
            Active = true;
            GroupID = 5;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_PRAYTIMER_TITLE;
            ComponentTypeName = "PrayTimerComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.PrayTimer";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "PrayTimerViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.PrayTimer";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            ControlTypeName = "PrayTimerControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.PrayTimer";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        public PrayTimerTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Adds nothing to the base data. Any field introduced here needs to be written in this
        /// method and read in the serialization constructor.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
