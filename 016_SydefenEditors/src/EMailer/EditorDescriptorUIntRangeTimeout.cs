/*
 * Limits the integer range editor to 1 through 900 by setting the bounds before the base
 * initialization runs. An EditValueChanged handler is also defined that posts the editor to its
 * container and logs failures as warnings.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.EMailer
{
	public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
	{
		#region Funktionen

		protected override void Initialize(Type AType, object value, object data)
		{
			// The bounds are assigned before base.Initialize so they are already in place when it
			// runs.
			m_MinValue = 1;
			m_MaxValue = 900;
			base.Initialize(AType, value, data);
		}
		void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (EditorContainer != null)
				{
					EditorContainer.PostEditor();
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Warning(ex.ToString());
			}
		}

		#endregion
	}
}
