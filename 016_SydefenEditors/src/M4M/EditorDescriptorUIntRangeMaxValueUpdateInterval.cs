using System;

namespace Sydefen.Editors.M4M
{
	/// <summary>
	/// Editor Descriptor für UInt Eingaben des Aktualisierungsintervalls
	/// </summary>
	public class EditorDescriptorUIntRangeMaxValueUpdateInterval : EditorDescriptorIntRange
	{
		protected override void Initialize(Type AType, object value, object data)
		{
			// Limits are set before base.Initialize, which is expected to use them; 0 to 360
			// inclusive.
			m_MinValue = 0;
			m_MaxValue = 360;
			base.Initialize(AType, value, data);
		}
	}
}
