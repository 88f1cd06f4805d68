using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// AlarmClockEditorTypeInfo
	/// </summary>
	[Serializable]
	public class AlarmClockEditorTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="AlarmClockEditorTypeInfo" /> class.
		/// </summary>
		public AlarmClockEditorTypeInfo()
        {
            // Active is set true here explicitly; the invisible AlarmClockTypeInfo leaves it out.
            this.Active = true;
            this.GroupID = (byte)EComponentGroup.ComponentGroupFunction;
            // The title comes from a shared constant table, so the displayed text changes there,
            // not here.
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_ALARMCLOCKEDITOR_TITLE;
            this.ComponentTypeName = "AlarmClockEditorComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.AlarmClockEditor";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "AlarmClockEditorViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.AlarmClockEditor";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "AlarmClockEditorControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.AlarmClockEditor";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // 280 by 190 gives the editor control room for its visible layout.
            this.DefaultSize = new System.Drawing.Size(280, 190);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="AlarmClockEditorTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public AlarmClockEditorTypeInfo(SerializationInfo info, StreamingContext context)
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
			// The base writes all state; nothing here is component-specific.
			base.GetObjectData(info, context);
		}
	}
}
