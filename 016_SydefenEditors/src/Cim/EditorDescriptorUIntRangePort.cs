namespace Sydefen.Editors.Cim
{
    /// <summary>
    /// Einschränkungsklasse für Integereditoren
    /// </summary>
    public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
    {
        /// <summary>
        /// Überschreibt die Initialisierungsmethode
        /// </summary>
        protected override void Initialize(System.Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 65535;
            // The bounds are set before the base initialization runs, so base.Initialize already
            // sees the 1 to 65535 port range.
            base.Initialize(AType, value, data);
        }
    }
}
