/*
 * Integer range editor for a subscription interval that is limited to between 5 and 1440.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.BacNetClient;
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.BacNetClient
{
	public class EditorDescriptorUIntRangeSubscriptionInterval : EditorDescriptorIntRange
	{

		/// <summary>
		/// The bounds are assigned before base.Initialize runs, so they are already set during the
		/// base class's own setup.
		/// </summary>
		protected override void Initialize(Type AType, object value, object data)
		{
			m_MinValue = 5;
			m_MaxValue = 1440;

			base.Initialize(AType, value, data);
		}


		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (EditorContainer != null)
				{
					EditorContainer.PostEditor();
				}
			}
			catch (Exception exc)
			{
				SimpleTrace.Warning(exc.ToString());
			}
		}

	}
}
