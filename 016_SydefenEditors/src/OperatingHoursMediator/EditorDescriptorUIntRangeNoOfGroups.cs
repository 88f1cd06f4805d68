/*
 * Limits the base integer-range editor to the values 2 through 3, which are set before
 * base.Initialize runs.
 */
using System;
using Sydefen.Localization;


namespace Sydefen.Editors.OperatingHoursMediator
{
    public class EditorDescriptorUIntRangeNoOfGroups : EditorDescriptorIntRange
    {

        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 2;
            m_MaxValue = 3;
            base.Initialize(AType, value, data);
        }
    }
}
