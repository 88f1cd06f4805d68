/*
 * Bounds an integer property editor to 50 through 10000 by setting the inherited limits before the
 * base Initialize is called.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.WagoPfc;
using Sydefen.Editors.WagoPfc;

namespace Sydefen.Editors.WagoPfc
{
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
    {

        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 50;
            m_MaxValue = 10000;
            base.Initialize(AType, value, data);
        }
    }
}
