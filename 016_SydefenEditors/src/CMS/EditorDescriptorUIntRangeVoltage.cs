/*
 * Sets limits 0 to 65535 on the inherited integer range editor before base setup.
 */
using System;

namespace Sydefen.Editors.CMS
{
	public class EditorDescriptorUIntRangeVoltage : EditorDescriptorIntRange
	{
    protected override void Initialize(Type AType, object value, object data)
    {
      m_MinValue = 0;
      m_MaxValue = 65535;
      base.Initialize(AType, value, data);
    }
	}
}
