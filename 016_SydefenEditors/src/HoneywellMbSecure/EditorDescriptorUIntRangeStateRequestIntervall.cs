namespace Sydefen.Editors.HoneywellMbSecure
{
    /// <summary>
    /// Editor of the interval of the state requests: 0 (no requests, as the component reads it)
    /// or more.
    /// </summary>
    public class EditorDescriptorUIntRangeStateRequestIntervall : EditorDescriptorIntRange
    {
        protected override void Initialize(System.Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = int.MaxValue;
            base.Initialize(AType, value, data);
        }
    }
}
