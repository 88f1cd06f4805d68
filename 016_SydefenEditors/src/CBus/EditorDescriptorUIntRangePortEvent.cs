/*
 * Limits an integer range editor to 0 through 65535 (UInt16.MaxValue), setting bounds before
 * base.Initialize runs.
 */
using System;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editors.CBus
{
	public class EditorDescriptorUIntRangePortEvent : EditorDescriptorIntRange
	{
		protected override void Initialize(Type AType, object value, object data)
		{
			m_MinValue = 0;
			m_MaxValue = (int)UInt16.MaxValue;
			base.Initialize(AType, value, data);
		}
	}
}
