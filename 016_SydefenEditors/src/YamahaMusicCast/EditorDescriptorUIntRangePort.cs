/*
 * Restricts an integer-range editor to 1 through 65535, setting both bounds before the base
 * initialization call runs.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.YamahaMusicCast
{
    public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;         // ushort
            m_MaxValue = 65535;     // ushort
            base.Initialize(AType, value, data);
        }
    }
}
