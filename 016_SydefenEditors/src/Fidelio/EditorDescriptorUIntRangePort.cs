using System;

namespace Sydefen.Editors.Fidelio
{
    /// <summary>
    /// Editor of the hotel system's TCP port: 1...65535.
    /// </summary>
    public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 65535;
            base.Initialize(AType, value, data);
        }
    }
}
