using System;

namespace Sydefen.Editors.M4M
{
	/// <summary>
	/// Editor Descriptor für UInt Porteingaben
	/// </summary>
	public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
	{
		protected override void Initialize(Type AType, object value, object data)
		{
			// Range 0 to 65535 inclusive, the full unsigned 16-bit port range; set before
			// base.Initialize uses it.
			m_MinValue = 0;
			m_MaxValue = 65535;
			base.Initialize(AType, value, data);
		}
	}
}
