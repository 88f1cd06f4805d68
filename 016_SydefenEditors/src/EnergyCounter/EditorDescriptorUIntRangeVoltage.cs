/*
 * Sets an integer range editor's bounds to 0 through 99999, assigning them before the base
 * initialization runs.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.EnergyCounter
{
    public class EditorDescriptorUIntRangeVoltage : EditorDescriptorIntRange
    {

        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 99999;
            base.Initialize(AType, value, data);
        }


    }
}
