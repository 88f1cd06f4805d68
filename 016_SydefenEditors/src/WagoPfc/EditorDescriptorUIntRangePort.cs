/*
 * Restricts an integer property editor to 1 through 65535 by setting m_MinValue and m_MaxValue
 * before the base Initialize runs.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.WagoPfc;
using Sydefen.Editors.WagoPfc;

namespace Sydefen.Editors.WagoPfc
{
	public class EditorDescriptorUIntRangePort:EditorDescriptorIntRange
	{

        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 65535;
            base.Initialize(AType, value, data);
        }
    }
}
