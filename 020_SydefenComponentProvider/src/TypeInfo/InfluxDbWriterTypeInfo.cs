/*
 * Builds the type description for the InfluxDb writer component. It names its component, view
 * model and control types, and marks it inactive in group 11 with a 50 by 50 default size.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Sydefen.Component.Definitions.TypeInfo;

namespace Sydefen.ComponentProvider.TypeInfo
{
    [Serializable]
    public class InfluxDbWriterTypeInfo : ComponentTypeInfo
    {
        public InfluxDbWriterTypeInfo()
          : base()
        {
            // Set after base(), so false overrides any base default.
            Active = false;
            // No other description in this folder uses group 11.
            GroupID = 11;
            // A literal string, unlike the ComponentElementTitle constants most descriptions here
            // use.
            ComponentTypeVisibleName = "InfluxDb Writer";
            ComponentTypeName = "InfluxDbWriterComponent";
            ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.InfluxDbWriter";
            ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";

            ViewModelTypeName = "InfluxDbWriterViewModel";
            ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.InfluxDbWriter";
            ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";

            ControlTypeName = "InfluxDbWriterControl";
            ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.InfluxDbWriter";
            ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            DefaultSize = new Size(50, 50);
        }

        /// <summary>
        /// On deserialization this runs instead of the parameterless constructor, so the values
        /// come from what the base restores.
        /// </summary>
        public InfluxDbWriterTypeInfo(SerializationInfo info, StreamingContext context)
          : base(info, context)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
        }
    }
}
