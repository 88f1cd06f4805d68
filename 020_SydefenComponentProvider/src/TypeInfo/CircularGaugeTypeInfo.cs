using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// CircularGaugeTypeInfo
	/// </summary>
	[Serializable]
	public class CircularGaugeTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="CircularGaugeTypeInfo" /> class.
		/// </summary>
		public CircularGaugeTypeInfo()
		{
			// Value group, shared with the analog clock.
			this.GroupID = (byte)EComponentGroup.ComponentGroupValue;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CIRCULAR_GAUGE_TITLE;
			this.ComponentTypeName = "CircularGaugeComponent";
			this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.CircularGauge";
			this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
			this.ViewModelTypeName = "CircularGaugeViewModel";
			this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.CircularGauge";
			this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
			this.ControlTypeName = "CircularGaugeControl";
			this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.CircularGauge";
			this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
			// A square 150 by 150 default keeps the gauge circular when first placed.
			this.DefaultSize = new System.Drawing.Size(150, 150);
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CircularGaugeTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public CircularGaugeTypeInfo(SerializationInfo info, StreamingContext context)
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
			base.GetObjectData(info, context);
		}
	}
}
