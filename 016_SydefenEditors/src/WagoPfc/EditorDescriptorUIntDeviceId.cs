/*
 * Limits an integer property editor to the range 0 through 255 by setting the inherited bounds
 * before the base Initialize runs.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.WagoPfc;
using Sydefen.Editors.WagoPfc;

namespace Sydefen.Editors.WagoPfc
{
	public class EditorDescriptorUIntDeviceId:EditorDescriptorIntRange
	{

        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 255;
			
            base.Initialize(AType, value, data);
        }
    }
}
