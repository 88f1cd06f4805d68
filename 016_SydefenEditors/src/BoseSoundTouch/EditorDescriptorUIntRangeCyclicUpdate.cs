/*
 * Restricts an integer-range editor to 1 through 3600, assigning the inherited bounds before base
 * initialization runs.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.BoseSoundTouch
{
    public class EditorDescriptorUIntRangeCyclicUpdate : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 3600;
            base.Initialize(AType, value, data);
        }
    }
}
