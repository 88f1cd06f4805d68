using System;

namespace Sydefen.Editors.EspaXHost
{
    /// <summary>
    /// Propertyeditor EditorDescriptorUIntRangeHeartbeatIntervall für das Heartbeat-Intervall.
    /// </summary>
    public class EditorDescriptorUIntRangeHeartbeatIntervall : EditorDescriptorIntRange
    {
        /// <summary>
        /// Wird vom PropertyGridEditorManager während der Initialisierung aufgerufen.
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="value"></param>
        /// <param name="data"></param>
        protected override void Initialize(Type AType, object value, object data)
        {
            // The limits must be set before base.Initialize, which presumably builds the range
            // editor from them; the interval is allowed from 10 to 600.
            m_MinValue = 10;
            m_MaxValue = 600;
            base.Initialize(AType, value, data);
        }
    }
}
