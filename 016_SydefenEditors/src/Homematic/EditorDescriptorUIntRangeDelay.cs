/*
 * Limits a delay editor to values from 1 to 60, set before the base range editor initializes.
 */
using System;

namespace Sydefen.Editors.Homematic
{
    public class EditorDescriptorUIntRangeDelay : EditorDescriptorIntRange
    {
        protected override void Initialize(
          Type AType,
          object value,
          object data)
        {
            m_MinValue = 1;
            m_MaxValue = 60;
            base.Initialize(AType, value, data);
        }
    }
}
