using System;

namespace Sydefen.Editors.Keba
{
    /// <summary>
    /// Verwaltet einen Editor für UINT Werte. 
    /// Bereich: Timeout 0...2
    /// </summary>
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
	{
		#region "protocted"

		/// <summary>
		/// Seriele Daten setzen
		/// </summary>
		/// <param name="value"></param>
		protected override void Initialize(System.Type AType, object value,object data)
		{
			// setzten des Mindest- und maximal Wertes
			m_MinValue = 0;
			// Accepted range 0 to 2 inclusive; the limits are set before the base creates the
			// editor.
			m_MaxValue = 2;
			base.Initialize(AType, value, data);
		}
		#endregion
	}	// class
}	// namespaca
