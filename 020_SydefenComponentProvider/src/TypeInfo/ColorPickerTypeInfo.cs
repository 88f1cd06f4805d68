using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// ColorPickerTypeInfo
	/// </summary>
	[Serializable]
	public class ColorPickerTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="ColorPickerTypeInfo" /> class.
		/// </summary>
		public ColorPickerTypeInfo()
        {
            // Color picker shares the multiple-state group with the controller and the code lock.
            this.GroupID = (byte)EComponentGroup.ComponentGroupMultipleState;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_COLOR_PICKER_TITLE;
            this.ComponentTypeName = "ColorPickerComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ColorPicker";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "ColorPickerViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.ColorPicker";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "ColorPickerControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.ColorPicker";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // The default is square, 70 by 70.
            this.DefaultSize = new System.Drawing.Size(70, 70);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ColorPickerTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public ColorPickerTypeInfo(SerializationInfo info, StreamingContext context)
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
