/*
 * Integer range editor whose allowed values run from 0 to 20.
 */
using Sydefen.Editors.WpfControls;
using Sydefen.Utils;
using System;

namespace Sydefen.Editors.ZigbeeLightLink
{
    public class EditorDescriptorUIntRangeTransitionTime : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            // Bounds are assigned before base.Initialize runs, so they are already set when it
            // executes.
            m_MinValue = 0;
            m_MaxValue = 20;
            base.Initialize(AType, value, data);
        }
    }
}
