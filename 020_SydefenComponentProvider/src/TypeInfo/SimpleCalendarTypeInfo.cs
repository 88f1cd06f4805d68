/*
 * Sets up a component-type descriptor: display title, group, active flag, default size, and the
 * component, view-model and control classes named by type name, namespace and assembly file. Its
 * view model and control come from the Visible assemblies, and it has a larger, non-square default
 * size than most descriptors here.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class SimpleCalendarTypeInfo : ComponentTypeInfo
    {
        /// <summary>
        /// The base constructor runs first; every assignment below replaces its defaults.
        /// </summary>
        public SimpleCalendarTypeInfo() : base()
        {
            this.Active                         = true;
            // Group 5 is also used by a descriptor whose view model and control come from the
            // Invisible assemblies, so GroupID does not depend on the Visible or Invisible family.
            this.GroupID                        = (byte) 5;
            this.ComponentTypeVisibleName       = ComponentElementTitle.COMPONENT_SIMPLE_CALENDAR_TITLE;
            this.ComponentTypeName              = "SimpleCalendarComponent";
            this.ComponentTypeNamespace         = "Sydefen.ComponentProvider.Components.SimpleCalendar";
            this.ComponentTypeAssemblyFile      = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName              = "SimpleCalendarViewModel";
            this.ViewModelTypeNamespace         = "Sydefen.ComponentProvider.ViewModelVisible.SimpleCalendar";
            this.ViewModelTypeAssemblyFile      = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName                = "SimpleCalendarControl";
            this.ControlTypeNamespace           = "Sydefen.ComponentProvider.ControlsVisible.WPF.SimpleCalendar";
            this.ControlTypeAssemblyFile        = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // Width 260, height 130, a 2:1 landscape box rather than the 50 by 50 used by most
            // descriptors.
            this.DefaultSize                    = new System.Drawing.Size(260, 130);
        }

        /// <summary>
        /// Deserialization constructor; the base performs all restoring.
        /// </summary>
        public SimpleCalendarTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        /// <summary>
        /// Forwards to the base; this class adds no fields.
        /// </summary>
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) => base.GetObjectData(info, context);
    }
}
