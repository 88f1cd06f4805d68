using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// AnalogClockTypeInfo
	/// </summary>
	[Serializable]
	public class AnalogClockTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="AnalogClockTypeInfo" /> class.
		/// </summary>
		public AnalogClockTypeInfo()
        {
            // Analog clock is grouped with value displays rather than functions.
            this.GroupID = (byte)EComponentGroup.ComponentGroupValue;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ANALOGCLOCK_TITLE;
            this.ComponentTypeName = "AnalogClockComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.AnalogClock";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "AnalogClockViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.AnalogClock";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "AnalogClockControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.AnalogClock";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // A square 60 by 60 default keeps the clock face round.
            this.DefaultSize = new System.Drawing.Size(60, 60);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AnalogClockTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public AnalogClockTypeInfo(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}

		/// <summary>
		/// Gets the object data.
		/// </summary>
		/// <param name="info">The info.</param>
		/// <param name="context">The context.</param>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// No additional data is serialized beyond the base.
			base.GetObjectData(info, context);
		}
	}
}
