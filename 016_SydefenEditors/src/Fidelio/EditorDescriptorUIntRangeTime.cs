using System;

namespace Sydefen.Editors.Fidelio
{

    /// <summary>
    /// Verwaltet einen Editor für UINT Werte. 
    /// Bereich: Time  1...23
    /// </summary>
    public class EditorDescriptorUIntRangeTime : EditorDescriptorIntRange
    {
        #region "protocted"

        /// <summary>
        /// Seriele Daten setzen
        /// </summary>
        /// <param name="value"></param>
        protected override void Initialize(System.Type AType, object value, object data)
        {
            // setzten des Mindest- und maximal Wertes
            m_MinValue = 1;
            // Hours 1 to 23 inclusive; 0 is rejected. The limits must come before base.Initialize.
            m_MaxValue = 23;
            base.Initialize(AType, value, data);
        }
        #endregion
    }	// class
}	// namespaca
