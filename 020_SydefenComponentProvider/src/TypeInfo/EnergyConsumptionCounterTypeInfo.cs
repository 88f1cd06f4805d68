/*
 * Describes one component type. The parameterless constructor assigns every descriptor value,
 * including an explicit inactive flag. Saving and restoring go through the ComponentTypeInfo base,
 * via the serialization constructor and the GetObjectData override. Each component, view model and
 * control is named by three strings, which must agree with each other and with the types they
 * point to.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - EnergyConsumptionCounterTypeInfo
    /// </summary>
    [Serializable]
    public class EnergyConsumptionCounterTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        /// <summary>
        /// Even without an explicit base call, the parameterless ComponentTypeInfo constructor runs
        /// first, so each assignment below overwrites whatever it set.
        /// </summary>
        public EnergyConsumptionCounterTypeInfo()
        {
            // Active is set to false here, while several other types set it to true. The
            // deserializing constructor skips this code, so a restored instance keeps only what
            // the base reads back.
            Active = false;
            GroupID = 7;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ENERGYCONSUMPTIONCOUNTER_TITLE;
            ComponentTypeName = "EnergyConsumptionCounterComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.EnergyConsumptionCounter";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "EnergyConsumptionCounterViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.EnergyConsumptionCounter";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            ControlTypeName = "EnergyConsumptionCounterControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.EnergyConsumptionCounter";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // System.Drawing.Size takes width then height, so this gives a 50 by 50 default.
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        public EnergyConsumptionCounterTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // Writes nothing extra, since the class adds no fields; all serialized data comes from
            // the base.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
