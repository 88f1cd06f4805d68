/*
 * Narrows the inherited integer range editor to values from 1 to 60, setting both bounds before
 * the base Initialize runs.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.Koubachi
{
    public class EditorDescriptorUIntRangeTimeout: EditorDescriptorIntRange
    {
        override protected void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 60;
            base.Initialize(AType, value, data);
        }

    }
}
