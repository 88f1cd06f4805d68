/*
 * Describes the ConsumptionValueStorage component type. The default constructor sets its group,
 * display title and default size, and gives the component, the view model and the control each a
 * type name, a namespace and an assembly file. The serialization constructor and GetObjectData
 * leave all state to the base ComponentTypeInfo, since this class declares no fields of its own.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// ConsumptionValueStorageTypeInfo
	/// </summary>
	[Serializable]
	public class ConsumptionValueStorageTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="ConsumptionValueStorageTypeInfo" /> class.
		/// </summary>
		public ConsumptionValueStorageTypeInfo()
        {
            // GroupID holds a byte, so the enum member is cast. Active is not set here, so it
            // keeps whatever value the base class gives it.
            this.GroupID = (byte)EComponentGroup.ComponentGroupMiscellaneous;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CONSUMPTIONVALUESTORAGE_TITLE;
            // Each name, namespace and assembly file is a plain string that the compiler does not
            // check, so renaming or moving one of these types means updating it here by hand.
            this.ComponentTypeName = "ConsumptionValueStorageComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.ConsumptionValueStorage";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "ConsumptionValueStorageViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelInvisible.ConsumptionValueStorage";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelInvisible.dll";
            this.ControlTypeName = "ConsumptionValueStorageControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsInvisible.WPF.ConsumptionValueStorage";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsInvisible.WPF.dll";
            this.DefaultSize = new System.Drawing.Size(50, 50);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="ConsumptionValueStorageTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public ConsumptionValueStorageTypeInfo(SerializationInfo info, StreamingContext context)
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
			// Only the base class's data is written, because this class adds nothing of its own to
			// serialize.
			base.GetObjectData(info, context);
		}
	}
}
