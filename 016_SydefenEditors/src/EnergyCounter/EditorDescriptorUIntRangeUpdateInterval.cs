/*
 * Sets an integer range editor's bounds to 10 through 3600, assigning them before the base
 * initialization runs.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.EnergyCounter
{
    public class EditorDescriptorUIntRangeUpdateInterval : EditorDescriptorIntRange
    {

        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 10;
            m_MaxValue = 3600;
            base.Initialize(AType, value, data);
        }
    }
}
