using System;

using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Resources;

using Sydefen.UI;
using Sydefen.Definitions;

namespace Sydefen.Editors.Modbus {
	/// <summary>
	/// Editor descriptor for the maximum block size, limited to the range 1 to 120.
	/// </summary>
	public class EditorDescriptorUIntRangeMaxBlockSize : EditorDescriptorIntRange {
		protected override void Initialize(Type AType, object value, object data) {
			// Bounds are set before base.Initialize so they are already in place while the base
			// descriptor initialises.
			m_MinValue = 1;
			m_MaxValue = 120;
			base.Initialize(AType, value, data);
		}
	}
}
