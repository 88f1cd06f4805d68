using System;

namespace Sydefen.Editors.Keba
{
    /// <summary>
    /// Verwaltet einen Editor für UINT Werte. 
    /// Bereich: Port   1...65535
    /// </summary>
    public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
	{
		#region "protocted"

		/// <summary>
		/// Seriele Daten setzen
		/// </summary>
		/// <param name="value"></param>
		protected override void Initialize(System.Type AType, object value,object data)
		{
			// setzten des Mindest- und maximal Wertes
			m_MinValue = 1;
			// Lower bound 1 excludes port 0; 65535 is the highest 16-bit port number.
			m_MaxValue = 65535;
			base.Initialize(AType, value, data);
		}
		#endregion
	}	// class
}	// namespaca
