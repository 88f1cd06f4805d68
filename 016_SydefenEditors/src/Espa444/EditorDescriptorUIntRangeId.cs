/*
 * Limits an integer range editor to IDs 0 through 9 by setting both bounds before the base
 * initialization runs.
 */
using System;

namespace Sydefen.Editors.Espa444
{
	public class EditorDescriptorUIntRangeId : EditorDescriptorIntRange
	{
		protected override void Initialize(Type AType, object value, object data)
		{
			this.m_MinValue = 0;
			this.m_MaxValue = 9;
			base.Initialize(AType, value, data);
		}
	}
}
