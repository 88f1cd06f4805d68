using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// AlarmClockTypeInfo
	/// </summary>
	[Serializable]
	public class AlarmClockTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="AlarmClockTypeInfo" /> class.
		/// </summary>
		public AlarmClockTypeInfo()
        {
            // Paired with AlarmClockEditorTypeInfo: this entry uses the Invisible assemblies, and
            // the editor uses the Visible ones.
            this.GroupID = (byte)EComponentGroup.ComponentGroupFunction;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ALARMCLOCK_TITLE;
            this.ComponentTypeName = "AlarmClockComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.AlarmClock";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "AlarmClockViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.AlarmClock";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "AlarmClockControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.AlarmClock";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            // 50 by 50 is the size the invisible components share.
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AlarmClockTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public AlarmClockTypeInfo(SerializationInfo info, StreamingContext context)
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
			// Serialization is fully handled by the base class.
			base.GetObjectData(info, context);
		}
	}
}
