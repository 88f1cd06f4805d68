using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// MinMaxAvgTypeInfo
	/// </summary>
	[Serializable]
	public class MinMaxAvgTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MinMaxAvgTypeInfo" /> class.
		/// </summary>
		public MinMaxAvgTypeInfo()
		{
			// Active is set true before the remaining fields; the order does not matter because
			// the assignments are independent.
			this.Active = true;

			this.GroupID = (byte)EComponentGroup.ComponentGroupFunction;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_MINMAXAVG_TITLE;
			this.ComponentTypeName = "MinMaxAvgComponent";
			// Namespace and assembly file must match the deployed type, or reflection lookup
			// fails.
			this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.MinMaxAvg";
			this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
			this.ViewModelTypeName = "MinMaxAvgViewModel";
			this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.MinMaxAvg";
			this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
			this.ControlTypeName = "MinMaxAvgControl";
			this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.MinMaxAvg";
			this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
			// 50 by 50, the size used by the invisible components.
			this.DefaultSize = new System.Drawing.Size(50, 50);
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="MinMaxAvgTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public MinMaxAvgTypeInfo(SerializationInfo info, StreamingContext context)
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
			// Nothing beyond the base state is written.
			base.GetObjectData(info, context);
		}
	}
}
