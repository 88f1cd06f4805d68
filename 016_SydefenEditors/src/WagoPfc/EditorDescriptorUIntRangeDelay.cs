/*
 * Bounds an integer property editor to 0 through 3600 by setting the inherited minimum and maximum
 * before calling the base Initialize.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.WagoPfc;
using Sydefen.Editors.WagoPfc;

namespace Sydefen.Editors.WagoPfc
{
	public class EditorDescriptorUIntRangeDelay:EditorDescriptorIntRange
	{

        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 3600;
            base.Initialize(AType, value, data);
        }
    }
}
