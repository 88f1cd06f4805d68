/*
 * Holds the fixed metadata of one component type. The constructor sets a title, a group, an active
 * flag and a default size, and names the component, view model and control types with their
 * namespaces and assembly files. The serialization constructor and GetObjectData defer entirely to
 * the base class.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable()]
    public class EnergyCounterTypeInfo : ComponentTypeInfo
    {
        public EnergyCounterTypeInfo()
        {
            Active = true;
            // Group 7 is used by no other type info here.
            this.GroupID = 7;

            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ENERGYCOUNTER_TITLE;
            this.ComponentTypeName = "EnergyCounterComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.EnergyCounter";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            this.ViewModelTypeName = "EnergyCounterViewModel";
            // The view model and the control come from the Invisible assemblies.
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.EnergyCounter";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            this.ControlTypeName = "EnergyCounterControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.EnergyCounter";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            // A default of 50 by 50 is the size shared by most of these type infos.
            this.DefaultSize = new Size(50, 50);
        }

        public EnergyCounterTypeInfo(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Forwards to the base only; a field added to this class would have to be written here
        /// too.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }



}
