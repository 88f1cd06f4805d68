using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.SiemensLogo
{
    // The range editors the LOGO! descriptions register beside those of EditorDescriptorRange.cs:
    // the port, and the register counts of the areas whose upper bound is the controller's count
    // (the component's default count of that area), as the other areas' editors take it.

    public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            // Port 0 is no port: 1 to 65535.
            m_MinValue = 1;
            m_MaxValue = 65535;
            base.Initialize(AType, value, data);
        }
    }

    public class EditorDescriptorUIntNoRegDigitalOutput : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 20;
            base.Initialize(AType, value, data);
        }
    }

    public class EditorDescriptorUIntNoRegDigitalMerker : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 64;
            base.Initialize(AType, value, data);
        }
    }

    public class EditorDescriptorUIntNoRegVariableBit : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 2000;
            base.Initialize(AType, value, data);
        }
    }
}
