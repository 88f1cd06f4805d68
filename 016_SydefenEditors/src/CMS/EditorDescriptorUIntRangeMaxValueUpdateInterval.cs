using System;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editors.CMS
{
	/// <summary>
	/// Limits an integer range editor to 0 through 360, setting both bounds before base.Initialize
	/// runs.
	/// </summary>
	public class EditorDescriptorUIntRangeMaxValueUpdateInterval : EditorDescriptorIntRange
	{
		protected override void Initialize(Type AType, object value, object data)
		{
			m_MinValue = 0;
			m_MaxValue = 360;
			base.Initialize(AType, value, data);
		}
	}
}
