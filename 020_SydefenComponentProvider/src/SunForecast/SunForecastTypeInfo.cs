/*
 * Fixes the settings of one component type in the EHKMS group on the ComponentTypeInfo base, with
 * no serialized state of its own.
 */
using Sydefen.Component.Definitions.TypeInfo;
using System;
using System.Runtime.Serialization;

namespace Sydefen.ComponentProvider.SunForecast
{
    [Serializable]
    public class SunForecastTypeInfo : ComponentTypeInfo
    {
        public SunForecastTypeInfo()
            : base()
        {
            this.Active = true;
            this.GroupID = ComponentProviderConstants.GRP_ID_EHKMS;
            this.ComponentTypeVisibleName = TypeInfo.ComponentElementTitle.COMPONENTS_COMPONENT_SUNFORECAST_TITLE;
            // These literal names tie the entry to its component, view model and control types.
            // Nothing checks them at compile time, so renames must be copied here.
            this.ComponentTypeName = "SunForecastComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.SunForecast";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "SunForecastViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.SunForecast";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "SunForecastControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.SunForecast";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";

            DefaultSize = new System.Drawing.Size(50, 50);
        }

        /// <summary>
        /// Deserialization constructor. It chains only to the base constructor, so none of the
        /// assignments above run for a restored object.
        /// </summary>
        public SunForecastTypeInfo(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }


        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes only base data; any field this class gains must be written here and read back
            // in the constructor above.
            base.GetObjectData(info, context);
        }
    }
}
