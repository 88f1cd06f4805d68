using System;

namespace Sydefen.Editors.Espa444
{
	/// <summary>
	/// Choice list of the ESPA 4.4.4 line's baud rates (300 to 9600); the labels are the rates.
	/// </summary>
	public class EditorDescriptorBaudRates : EditorDescriptorEnum
	{
		protected override void Initialize(Type AType, object value, object data)
		{
			if (data == null)
				data = new string[] { "300", "600", "1200", "2400", "4800", "9600" };
			base.Initialize(AType, value, data);
		}
	}
}
