using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// CalendarEditorTypeInfo
	/// </summary>
	[Serializable]
	public class CalendarEditorTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarEditorTypeInfo" /> class.
		/// </summary>
		public CalendarEditorTypeInfo()
        {
            // The editor is visible, while CalendarTypeInfo's logic is invisible; both sit in the
            // function group.
            this.GroupID = (byte)EComponentGroup.ComponentGroupFunction;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CALENDAREDITOR_TITLE;
            this.ComponentTypeName = "CalendarEditorComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.CalendarEditor";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "CalendarEditorViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.CalendarEditor";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "CalendarEditorControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.CalendarEditor";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // 400 by 255 is the initial size for the editor control.
            this.DefaultSize = new System.Drawing.Size(400, 255);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CalendarEditorTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public CalendarEditorTypeInfo(SerializationInfo info, StreamingContext context)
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
			// Serialization writes only the base fields.
			base.GetObjectData(info, context);
		}
	}
}
