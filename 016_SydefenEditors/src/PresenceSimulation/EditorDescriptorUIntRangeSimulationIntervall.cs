using System;

namespace Sydefen.Editors.PresenceSimulation
{
    /// <summary>
    /// Range editor of the simulation interval (the length of the recorded period the simulation plays
    /// back), 1 to 365.
    /// </summary>
    public class EditorDescriptorUIntRangeSimulationIntervall : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 1;
            m_MaxValue = 365;
            base.Initialize(AType, value, data);
        }
    }
}
