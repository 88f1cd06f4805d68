using System;
using System.Runtime.Serialization;
using System.Reflection;
using System.Drawing;
using CALRIVANSydefen = Sydefen.Component.Definitions;
using EODSydefen = Sydefen.Definitions;

namespace Sydefen.ComponentProvider.TypeInfo
{
	/// <summary>
	/// CodeLockTypeInfo
	/// </summary>
	[Serializable]
	public class CodeLockTypeInfo : CALRIVANSydefen.TypeInfo.ComponentTypeInfo
	{		
		/// <summary>
		/// Initializes a new instance of the <see cref="CodeLockTypeInfo" /> class.
		/// </summary>
		public CodeLockTypeInfo()
        {
            // Code lock is placed in the multiple-state group.
            this.GroupID = (byte)EComponentGroup.ComponentGroupMultipleState;
            this.ComponentTypeVisibleName = ComponentElementTitle.COMPONENTS_COMPONENT_CODELOCK_TITLE;
            this.ComponentTypeName = "CodeLockComponent";
            this.ComponentTypeNamespace = "Sydefen.ComponentProvider.Components.CodeLock";
            this.ComponentTypeAssemblyFile = "Sydefen.ComponentProvider.Components.dll";
            this.ViewModelTypeName = "CodeLockViewModel";
            this.ViewModelTypeNamespace = "Sydefen.ComponentProvider.ViewModelVisible.CodeLock";
            this.ViewModelTypeAssemblyFile = "Sydefen.ComponentProvider.ViewModelVisible.dll";
            this.ControlTypeName = "CodeLockControl";
            this.ControlTypeNamespace = "Sydefen.ComponentProvider.ControlsVisible.WPF.CodeLock";
            this.ControlTypeAssemblyFile = "Sydefen.ComponentProvider.ControlsVisible.WPF.dll";
            // The default is taller than wide, 200 by 300, unlike most entries here.
            this.DefaultSize = new System.Drawing.Size(200, 300);
        }
		
		/// <summary>
		/// Initializes a new instance of the <see cref="CodeLockTypeInfo" /> class.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="context"></param>
		public CodeLockTypeInfo(SerializationInfo info, StreamingContext context)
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
