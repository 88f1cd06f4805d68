/*
 * Restricts an integer-range editor to 1 through 10, setting both bounds before the base
 * initialization call.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.YamahaMusicCast
{
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 10;
            base.Initialize(AType, value, data);
        }
    }
}
