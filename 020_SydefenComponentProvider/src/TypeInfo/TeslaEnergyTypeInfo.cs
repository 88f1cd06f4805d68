/*
 * Declares the TeslaEnergy component's type description. It names the component, view model and
 * control types by type name, namespace and assembly file, and marks the entry inactive in group 7
 * with a 50 by 50 default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class TeslaEnergyTypeInfo : ComponentTypeInfo
    {
        public TeslaEnergyTypeInfo()
          : base()
        {
            // Set after base(), so false overrides the base constructor's value.
            Active = false;
            // Group 7 appears in no other description in this folder.
            GroupID = 7;
            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_TESLAENERGY_TITLE;
            ComponentTypeName = "TeslaEnergyComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.TeslaEnergy";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "TeslaEnergyViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.TeslaEnergy";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "TeslaEnergyControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.TeslaEnergy";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// Runs on deserialization in place of the parameterless constructor; every value then
        /// comes from what the base reads out of info.
        /// </summary>
        public TeslaEnergyTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
