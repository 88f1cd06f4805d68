/*
 * Configures an integer range editor with bounds 7 to 3600, set before the base initialization
 * runs.
 */
using Sydefen.Definitions;
using System.Windows.Forms;

namespace Sydefen.Editors.Dali
{
	public class EditorDescriptorUIntRangeDelayDevices : EditorDescriptorIntRange
	{
		protected override void Initialize(System.Type AType, object value, object data)
		{
			m_MinValue = 7;
			m_MaxValue = 3600;
			base.Initialize(AType, value, data);
		}
	}
}
