namespace Sydefen.Editors.HoneywellMbSecure
{
    /// <summary>
    /// Editor of the interval of the connection check and keep-alive: at least 1.
    /// </summary>
    public class EditorDescriptorUIntRangeConnectionCheckInterval : EditorDescriptorIntRange
    {
        protected override void Initialize(System.Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = int.MaxValue;
            base.Initialize(AType, value, data);
        }
    }
}
