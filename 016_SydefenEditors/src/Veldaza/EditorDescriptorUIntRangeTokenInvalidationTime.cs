/*
 * Limits the inherited integer-range editor to the MiscValues token invalidation time bounds,
 * setting both fields before the base initialization receives type, value and data.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Veldaza;
using System;

namespace Sydefen.Editors.Veldaza
{
    public class EditorDescriptorUIntRangeTokenInvalidationTime : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = MiscValues.TokenInvalidationTimeMin;
            m_MaxValue = MiscValues.TokenInvalidationTimeMax;

            base.Initialize(AType, value, data);
        }
    }
}
