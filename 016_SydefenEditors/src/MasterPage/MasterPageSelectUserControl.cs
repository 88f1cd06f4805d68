using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;

namespace Sydefen.Editors.MasterPage
{
	/// <summary>
	/// The drop-down of the master page editor: the master pages of the solution as "Project.Page" and an
	/// entry for no master page. OK takes the selected entry, Cancel leaves the value as it was.
	/// </summary>
	public class MasterPageSelectUserControl : XtraUserControl
	{
		#region Membervariable

		private MasterPageSolutionInfo _MasterPageSolutionInfo = new MasterPageSolutionInfo();
		private readonly ListBox lstPages;
		private readonly Button btnOK;
		private readonly Button btnCancel;

		public PopupContainerEdit OwnerEdit;

		#endregion

		/// <summary>
		/// A list entry: the page (null for no master page) and its text.
		/// </summary>
		private class PageEntry
		{
			public SwitchPageInfo Page;
			public string Text;
			public override string ToString()
			{
				return Text;
			}
		}

		public MasterPageSelectUserControl()
		{
			lstPages = new ListBox { Name = "lstPages", Dock = DockStyle.Fill, IntegralHeight = false };
			btnOK = new Button { Name = "btnOK", Text = "OK", Dock = DockStyle.Right, Width = 75 };
			btnCancel = new Button { Name = "btnCancel", Text = "Cancel", Dock = DockStyle.Right, Width = 75 };
			Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 26 };
			buttons.Controls.Add(btnOK);
			buttons.Controls.Add(btnCancel);
			Controls.Add(lstPages);
			Controls.Add(buttons);
			Size = new System.Drawing.Size(250, 200);

			btnOK.Click += btnOK_Click;
			btnCancel.Click += btnCancel_Click;
			lstPages.DoubleClick += btnOK_Click;
		}

		/// <summary>
		/// Setting shows a copy of the value; getting gives a copy with the selected master page.
		/// </summary>
		public MasterPageSolutionInfo EditValue
		{
			get
			{
				PageEntry entry = lstPages.SelectedItem as PageEntry;
				if (entry != null)
				{
					if (entry.Page == null)
					{
						_MasterPageSolutionInfo.SetNull();
					}
					else
					{
						_MasterPageSolutionInfo.SelectedPage = (SwitchPageInfo)entry.Page.Clone();
					}
				}
				return (MasterPageSolutionInfo)_MasterPageSolutionInfo.Clone();
			}
			set
			{
				_MasterPageSolutionInfo = (MasterPageSolutionInfo)value.Clone();
				FillControl(_MasterPageSolutionInfo);
			}
		}

		private void FillControl(MasterPageSolutionInfo mpsi)
		{
			lstPages.BeginUpdate();
			lstPages.Items.Clear();
			lstPages.Items.Add(new PageEntry { Page = null, Text = string.Empty });
			foreach (SwitchPageProjectInfo project in mpsi.Projects)
			{
				AddMasterPages(project.ProjectName, project.Pages);
			}
			lstPages.EndUpdate();

			// Without a chosen page (or with one that is no master page of the solution) "no master page" is
			// selected.
			lstPages.SelectedIndex = 0;
			PPCID selected = mpsi.GetPageID();
			for (int i = 1; i < lstPages.Items.Count; i++)
			{
				if (((PageEntry)lstPages.Items[i]).Page.PageID == selected)
				{
					lstPages.SelectedIndex = i;
					break;
				}
			}
		}

		private void AddMasterPages(string projectName, List<SwitchPageInfo> pages)
		{
			foreach (SwitchPageInfo page in pages)
			{
				if (page.IsMasterPage)
				{
					SwitchPageInfo copy = (SwitchPageInfo)page.Clone();
					copy.ProjectName = projectName;
					lstPages.Items.Add(new PageEntry { Page = copy, Text = string.IsNullOrEmpty(projectName) ? page.PageName : projectName + "." + page.PageName });
				}
				AddMasterPages(projectName, page.SubPages);
			}
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				OwnerEdit.ClosePopup();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				OwnerEdit.CancelPopup();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
	}
}
