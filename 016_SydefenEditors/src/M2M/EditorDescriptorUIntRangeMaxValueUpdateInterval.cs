using System;

namespace Sydefen.Editors.M2M
{
    /// <summary>
    /// Verwaltet einen Editor für UINT Werte. 
    /// Bereich: MaxValueUpdateInterval 0...360
    /// </summary>
    public class EditorDescriptorUIntRangeMaxValueUpdateInterval : EditorDescriptorIntRange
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
			// Accepted range 0 to 360 inclusive; the limits must be set before base.Initialize
			// builds the editor.
			m_MaxValue = 360;
			base.Initialize(AType, value, data);
		}
		#endregion
	}	// class
}	// namespaca
