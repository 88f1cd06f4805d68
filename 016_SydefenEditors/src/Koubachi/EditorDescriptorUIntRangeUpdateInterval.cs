/*
 * Narrows the inherited integer range editor to 1 through 24, setting both bounds before calling
 * the base initialization.
 */
using System;

namespace Sydefen.Editors.Koubachi
{
    public class EditorDescriptorUIntRangeUpdateInterval : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 24;
            base.Initialize(AType, value, data);
        }
    }
}
