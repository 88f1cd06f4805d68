using System;
namespace Sydefen.Editors.DenonHeos
{
    /// <summary>
    /// The HEOS component's timeout in seconds (default 5): 1 to 60.
    /// </summary>
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 60;
            base.Initialize(AType, value, data);
        }
    }
}
