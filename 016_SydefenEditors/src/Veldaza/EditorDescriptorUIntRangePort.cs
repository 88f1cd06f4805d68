/*
 * Narrows the inherited integer-range editor to the MiscValues port limits, assigning both bounds
 * before passing type, value and data to the base initialization.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Veldaza;
using System;

namespace Sydefen.Editors.Veldaza
{
    public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = MiscValues.PortMin;
            m_MaxValue = MiscValues.PortMax;

            base.Initialize(AType, value, data);
        }
    }
}
