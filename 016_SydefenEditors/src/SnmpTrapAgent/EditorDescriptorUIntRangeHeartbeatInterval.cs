/*
 * Limits an integer grid property to the range 0 to 3600 and posts every edit to the editor's
 * container immediately. Failures while posting are logged as warnings, and the handler is
 * detached when the descriptor is disposed.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.SnmpTrapAgent
{
	public class EditorDescriptorUIntRangeHeartbeatInterval : EditorDescriptorIntRange
	{
		#region Implementation
		protected override void Initialize (Type AType, object value, object data)
		{
			// Both bounds are set before base.Initialize is called, so they are already in place
			// when it runs.
			m_MinValue = 0;
			m_MaxValue = 3600;
			base.Initialize (AType, value, data);

			this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
		}

		private void EditValueChanged(object sender, System.EventArgs e)
		{
			try
			{
                // PostEditor is bound at run time, so a container without that method throws and
                // ends in the warning below.
                if (EditorContainer != null)
                {
                    ((dynamic)EditorContainer).PostEditor();
                }
			}
			catch (Exception ex)
			{
				SimpleTrace.Warning (ex.ToString ());
			}
		}
		#endregion

		#region IDispose
		public override void Dispose ()
		{
			// Editor can be null here, so the handler is only detached when an editor exists.
			if (this.Editor != null)
			{
				this.Editor.EditValueChanged -= new EventHandler(EditValueChanged);
			}
			base.Dispose ();
		}
		#endregion
	}
}
