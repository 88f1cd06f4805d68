/*
 * Shows a solution's projects and pages as a tree in a popup and lets the user choose one page.
 * Setting EditValue stores a clone, rebuilds the tree under an empty root and selects the node
 * with the matching PageID. Reading EditValue writes the current selection into that stored copy,
 * fills in the project name and returns another clone, so the setter must run first. OK and Cancel
 * close or cancel the PopupContainerEdit held in OwnerEdit. Master pages are marked with the tag
 * "ms", get a "-(MS)" suffix and cannot take focus.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.ID;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraGrid;
using DevExpress.XtraTreeList;

namespace Sydefen.Editors.SwitchPage
{
	public partial class PageSelectUserControl : DevExpress.XtraEditors.XtraUserControl
	{
		#region Membervariable
        
        private SwitchPageSolutionInfo _SwitchPageSolutionInfo;
		
		public PopupContainerEdit OwnerEdit;

		#endregion

		public PageSelectUserControl()
		{

			InitializeComponent();

			// The tree has one column, which is sorted ascending by the handler below.
			treeList1.CustomColumnSort += TreeList1_CustomColumnSort;
		
			treeList1.Columns.First().SortMode = ColumnSortMode.Custom;
			treeList1.Columns.First().SortOrder = SortOrder.Ascending;
		}

		private void TreeList1_CustomColumnSort(object sender, CustomColumnSortEventArgs e)
		{
			// Only nodes on the same level below the root are compared, by the string of their
			// value; null values sort first. Other pairs keep the result the tree list set.
			if (e.Node1.Level == e.Node2.Level && e.Node1.Level > 0)
			{
				e.Result = Comparer<string>.Default.Compare(e.NodeValue1?.ToString(), e.NodeValue2?.ToString());
			}
		}

		public SwitchPageSolutionInfo EditValue
		{
			get
			{
				FillDataFromControl(ref _SwitchPageSolutionInfo);
				return (SwitchPageSolutionInfo)_SwitchPageSolutionInfo.Clone();
			}
			set
			{
				_SwitchPageSolutionInfo = (SwitchPageSolutionInfo)value.Clone();
				FillControl(_SwitchPageSolutionInfo);
			}
		}
		private void FillDataFromControl(ref SwitchPageSolutionInfo spsi)
		{
			// With no selected node, SelectedPage stays as it was. A selected root or project node
			// gives an empty SwitchPageInfo instead.
			if (treeList1.Selection != null && treeList1.Selection[0] != null)
			{
				TreeListNode tln = treeList1.Selection[0];
				object tlnVal = tln.GetValue(tlcSolution.AbsoluteIndex);
				if (tlnVal is SwitchPageInfo)
				{
					spsi.SelectedPage = (SwitchPageInfo)tln.GetValue(tlcSolution.AbsoluteIndex);
					FillProjectName(spsi);
				}
				else
				{
					spsi.SelectedPage = new SwitchPageInfo();
				}
			}
		}
		private void FillProjectName(SwitchPageSolutionInfo spsi)
		{
			if (spsi.SelectedPage != null)
			{
				if (spsi.SelectedPage.PageID.IsEmpty() == false)
				{
					// The project is found by the id derived from the page id; if none matches,
					// ProjectName is left unchanged.
					PPCID projID = spsi.SelectedPage.PageID.ToProjID();

					SwitchPageProjectInfo spi = spsi.Projects.Find(x => x.ProjectID == projID);
					if (spi != null)
					{
						spsi.SelectedPage.ProjectName = spi.ProjectName;
					}
				}
			}
		}
		private void FillControl(SwitchPageSolutionInfo spsi)
		{
			treeList1.BeginUnboundLoad();
			
			treeList1.ClearNodes();
			// The root holds an empty string. Projects become its children and pages their
			// descendants, and SelectPage starts its search here.
			TreeListNode rootNode = treeList1.AppendNode(new object[] { "" }, 0);
			foreach (SwitchPageProjectInfo spi in spsi.Projects)
			{
				TreeListNode node1 = treeList1.AppendNode(new object[] { spi }, rootNode);
				AddPageSubnodes(node1, spi.Pages);
			}

			treeList1.ExpandAll();
			treeList1.EndUnboundLoad();

			SelectPage(rootNode, spsi.SelectedPage);
		}

		
		private void AddPageSubnodes(TreeListNode parent, List<SwitchPageInfo> listpag)
		{
			foreach (SwitchPageInfo spi in listpag)
			{
				TreeListNode node1 = treeList1.AppendNode(new object[] { spi }, parent);
				if (spi.IsMasterPage)
				{
					node1.Tag = "ms";
					// The rename is made on the page object from the stored info, not on a copy,
					// so the suffix also ends up in what the getter returns.
					spi.PageName = string.Format("{0}-(MS)", spi.PageName);
				}
				AddPageSubnodes(node1, spi.SubPages);
			}
		}

		/// <summary>
		/// Searches depth-first and stops at the first page whose PageID matches. It returns
		/// whether one was found. A null SelectedPage selects nothing.
		/// </summary>
		private bool SelectPage(TreeListNode tlnRoot, SwitchPageInfo SelectedPage)
		{
			bool blnSelect = false;
			foreach (TreeListNode tln in tlnRoot.Nodes)
			{
				object tlnVal = tln.GetValue(tlcSolution.AbsoluteIndex);
				if (tlnVal != null && tlnVal is SwitchPageInfo)
				{
					SwitchPageInfo spi = (SwitchPageInfo)tlnVal;
					if (SelectedPage != null && spi.PageID == SelectedPage.PageID)
					{
						tln.Selected = true;
						blnSelect = true;
					}
				}

				if (!blnSelect && tln.Nodes.Count > 0)
				{
					blnSelect = SelectPage(tln, SelectedPage);
				}

				if (blnSelect)
				{
					break;
				}
			}
			return blnSelect;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			try
			{
				// Any exception, for example when OwnerEdit is unset, is logged rather than
				// rethrown.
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

		private void treeList1_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
		{
			try
			{
				// Matches the tag set in AddPageSubnodes, so master pages can be seen but not
				// chosen.
				if (e.Node.Tag as string == "ms")
				{
					e.CanFocus = false;
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
	}
}
