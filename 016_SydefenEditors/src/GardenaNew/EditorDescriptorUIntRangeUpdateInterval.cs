/*
 * Limits an integer editor to 1 through 24, setting the bounds before base initialization so the
 * base uses them.
 */
using System;
namespace Sydefen.Editors.GardenaNew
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
