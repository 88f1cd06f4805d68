namespace Sydefen.Editors.HoneywellMbSecure
{
    /// <summary>
    /// Editor of the MB-Secure controller's TCP port: 1 to 65535.
    /// </summary>
    public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
    {
        protected override void Initialize(System.Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 65535;
            base.Initialize(AType, value, data);
        }
    }
}
