using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Espa444;

namespace Sydefen.Editors.Espa444
{
	/// <summary>
	/// Drop-down of the slaves an ESPA 4.4.4 master polls: one check box an address (0 to 9); on
	/// closing, the checked addresses become the property's new value (1 for a polled slave).
	/// </summary>
	public class EditorDescriptorPollingSlaves : EditorDescriptor
	{
		private PopupContainerControl popupControl;
		private CheckedListBox checkedListBox;

		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);
			ImmediateChange = true;

			checkedListBox = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true };
			for (int i = 0; i < new SlavesToPollPseudoChannel().PollSlaves.Length; i++)
				checkedListBox.Items.Add("Slave " + i);
			popupControl = new PopupContainerControl { Width = 160, Height = 180 };
			popupControl.Controls.Add(checkedListBox);

			RepositoryItemPopupContainerEdit edit = new RepositoryItemPopupContainerEdit();
			edit.TextEditStyle = TextEditStyles.DisableTextEditor;
			edit.CloseOnOuterMouseClick = true;
			edit.PopupControl = popupControl;
			edit.QueryPopUp += edit_QueryPopUp;
			edit.QueryResultValue += edit_QueryResultValue;
			Editor = edit;
		}

		private void edit_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
		{
			SlavesToPollPseudoChannel slaves = ((BaseEdit)sender).EditValue as SlavesToPollPseudoChannel ?? new SlavesToPollPseudoChannel();
			for (int i = 0; i < checkedListBox.Items.Count; i++)
				checkedListBox.SetItemChecked(i, i < slaves.PollSlaves.Length && slaves.PollSlaves[i] == 1);
		}

		private void edit_QueryResultValue(object sender, QueryResultValueEventArgs e)
		{
			SlavesToPollPseudoChannel slaves = new SlavesToPollPseudoChannel();
			for (int i = 0; i < slaves.PollSlaves.Length && i < checkedListBox.Items.Count; i++)
				slaves.PollSlaves[i] = checkedListBox.GetItemChecked(i) ? 1 : 0;
			e.Value = slaves;
			((BaseEdit)sender).EditValue = slaves;
			((BaseEdit)sender).IsModified = true;
			try
			{
				if (EditorContainer != null && ImmediateChange)
					EditorContainer.PostEditor();
			}
			catch (Exception ex)
			{
				SimpleTrace.Warning(ex.ToString());
			}
		}

		public override void Dispose()
		{
			if (popupControl != null)
			{
				popupControl.Dispose();
				popupControl = null;
			}
			base.Dispose();
		}
	}
}
