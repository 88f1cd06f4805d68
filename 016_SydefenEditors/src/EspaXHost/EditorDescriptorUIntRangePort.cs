using System;

namespace Sydefen.Editors.EspaXHost
{
    public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
    {
        /// <summary>
        /// Wird vom PropertyGridEditorManager während der Initialisierung aufgerufen.
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="value"></param>
        /// <param name="data"></param>
        protected override void Initialize(Type AType, object value, object data)
        {
            // Set before base.Initialize so the editor uses them; 1 to 65535 is the valid TCP/UDP
            // port range, with 0 excluded.
            m_MinValue = 1;
            m_MaxValue = 65535;
            base.Initialize(AType, value, data);
        }
    }
}
