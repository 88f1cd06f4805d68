/*
 * Sets the editor's range bounds to 0 and 5000 before the base Initialize runs.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.SIB
{
    public class EditorDescriptorUintRangeDelay : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 5000;
            base.Initialize(AType, value, data);
        }
    }
}
