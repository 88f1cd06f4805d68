/*
 * Describes one component type whose view model and control come from the invisible assemblies.
 * The parameterless constructor sets the group, title, a 50 by 50 default size and the three name
 * triples. The serialization constructor and GetObjectData rely fully on the ComponentTypeInfo
 * base for state.
 */
using System;

namespace Sydefen.ComponentProvider.TypeInfo
{
    #region Class

    /// <summary>
    /// Class - WeatherTypeInfo
    /// </summary>
    [Serializable]
    public class WeatherTypeInfo : Component.Definitions.TypeInfo.ComponentTypeInfo
    {
        #region Constructor

        public WeatherTypeInfo() : base()
        {
            // GroupID 4 places this type with the light-scene and theme-selector types; Order
            // decides their relative position.
            GroupID = 4;

            ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_WEATHER_TITLE;
            ComponentTypeName = "WeatherComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Weather";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            ViewModelTypeName = "WeatherViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Weather";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            // The compiler does not check these strings; a mismatch with the real type appears
            // only at run time.
            ControlTypeName = "WeatherControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Weather";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization does not call the parameterless constructor, so the values above are not
        /// reapplied.
        /// </summary>
        public WeatherTypeInfo(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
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
            // Forwards unchanged, since the class adds no fields.
            base.GetObjectData(info, context);
        }

        #endregion Methods
    }

    #endregion Class
}
