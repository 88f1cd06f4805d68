/*
 * Limits an integer range editor to values from 1 to 60 by setting both bounds before the base
 * initialization runs.
 */
using Sydefen.Editors;

namespace Sydefen.Editors.PanasonicTv
{
    public class EditorDescriptorUIntRangeUpdateInterval : EditorDescriptorIntRange
    {
        protected override void Initialize(System.Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 60;

            base.Initialize(AType, value, data);
        }
    }
}
