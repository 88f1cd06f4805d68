/*
 * Sets limits 0 to 60 on the inherited integer range editor before base setup.
 */
using System;

namespace Sydefen.Editors.DLM
{
	public class EditorDescriptorUIntRangeUpdateDelay : EditorDescriptorIntRange
	{
    protected override void Initialize(Type AType, object value, object data)
    {
      m_MinValue = 0;
      m_MaxValue = 60;
      base.Initialize(AType, value, data);
    }
	}
}
