using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// ConverterTypeInfo
	/// </summary>
	[Serializable]
	public class ConverterTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="ConverterTypeInfo" /> class.
		/// </summary>
		public ConverterTypeInfo()
        {
            // Converter sits in the function group, the same palette group as the calendar, alarm
            // clock and timers.
            this.GroupID = (byte)EComponentGroup.ComponentGroupFunction;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CONVERTER_TITLE;
            // Unlike most entries, the type name has no "Component" suffix, so it must be kept as
            // "Converter" to match the class.
            this.ComponentTypeName = "Converter";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.Converter";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "ConverterViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.Converter";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "ConverterControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.Converter";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ConverterTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public ConverterTypeInfo(SerializationInfo info, StreamingContext context)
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
			// Delegates entirely to the base so the serialized form stays identical to the base
			// type's.
			base.GetObjectData(info, context);
		}
	}
}
