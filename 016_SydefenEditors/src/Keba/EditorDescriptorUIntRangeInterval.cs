using System;

namespace Sydefen.Editors.Keba
{
    /// <summary>
    /// Verwaltet einen Editor für UINT Werte. 
    /// Bereich: Interval 0...3600
    /// </summary>
    public class EditorDescriptorUIntRangeInterval : EditorDescriptorIntRange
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
			// Accepted range 0 to 3600 inclusive; set before base.Initialize, which reads the
			// limits.
			m_MaxValue = 3600;
			base.Initialize(AType, value, data);
		}
		#endregion
	}	// class
}	// namespaca
