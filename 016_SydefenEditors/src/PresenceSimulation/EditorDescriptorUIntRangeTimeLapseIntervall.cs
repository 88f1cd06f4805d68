using System;

namespace Sydefen.Editors.PresenceSimulation
{
    /// <summary>
    /// Range editor of the time-lapse interval (seconds of the time-lapse timer), 1 to 3600.
    /// </summary>
    public class EditorDescriptorUIntRangeTimeLapseIntervall : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 3600;
            base.Initialize(AType, value, data);
        }
    }
}
