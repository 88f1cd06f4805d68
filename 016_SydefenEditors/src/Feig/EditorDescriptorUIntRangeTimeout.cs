/*
 * Limits an integer range editor to 100 through 1000, setting both bounds before the base
 * Initialize runs.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.Feig
{
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
    {

        protected override void Initialize(Type AType, Object value, Object data)
        {
            this.m_MinValue = 100;
            this.m_MaxValue = 1000;
            base.Initialize(AType, value, data);
        }
    }
}
