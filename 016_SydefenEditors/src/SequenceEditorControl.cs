/*
 * Edits a list of sequence commands as a flat list of rows in a tree list: each row has ten check
 * columns and a time-factor calculator column. CommandList turns rows into SequenceCommandSimple
 * objects and back. The toolbar adds, deletes and reorders the focused row. UpdateButtons enables
 * or disables those buttons from the focused row's position; it runs after construction, after
 * each focus change and after each move.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraBars.Docking;
using DevExpress.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using System.Windows.Forms;

using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors;

public class SequenceEditorControl : DevExpress.XtraEditors.XtraUserControl
{
	private System.ComponentModel.IContainer components;
	private DevExpress.XtraTreeList.TreeList treeList1;
	private DevExpress.Utils.ToolTipController toolTipController1;
	private DevExpress.XtraBars.BarManager barManager1;
	private DevExpress.XtraBars.BarButtonItem bbAdd;
	private DevExpress.XtraBars.BarButtonItem bbDelete;
	private DevExpress.XtraBars.BarButtonItem bbUp;
	private DevExpress.XtraBars.BarButtonItem bbDown;
	private DevExpress.XtraBars.BarButtonItem bbHelp;
	private DevExpress.XtraBars.BarDockControl barDockControlTop;
	private DevExpress.XtraBars.BarDockControl barDockControlBottom;
	private DevExpress.XtraBars.BarDockControl barDockControlLeft;
	private DevExpress.XtraBars.BarDockControl barDockControlRight;
	/// <summary>
	/// treeListColumn1 to treeListColumn10 are the check columns, which CommandList reads as
	/// indexes 0 to 9; treeListColumn11, at index 10, is the time factor.
	/// </summary>
	private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn1;
	private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn2;
	private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn3;
	private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn4;
	private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn5;
	private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn6;
	private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn7;
	private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn8;
	private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn9;
	private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn10;
	private DevExpress.XtraTreeList.Columns.TreeListColumn treeListColumn11;
	private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit11;
	private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit repositoryItemCalcEdit11;
	private DevExpress.XtraBars.Bar bar15;
	private DevExpress.XtraEditors.SimpleButton simpleButton1;
	/// <summary>
	/// A twelfth column that CommandList neither reads nor writes.
	/// </summary>
	private DevExpress.XtraTreeList.Columns.TreeListColumn tlcDummy;
	private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit15;

	public SequenceEditorControl()
	{
		InitializeComponent();
		// InitializeComponent leaves one row with empty cells, so until CommandList is set, the
		// getter returns one command with ten false values and a time factor of 1.0.
		UpdateButtons();
	}

	public SequenceCommandSimpleList CommandList
	{
		get
		{
			SequenceCommandSimpleList LResult = new SequenceCommandSimpleList();
			LResult.Clear();

			foreach (TreeListNode Node in treeList1.Nodes)
			{
				SequenceCommandSimple ASequenceLineData = new SequenceCommandSimple();
				for (int i = 0; i < 10; i++)
				{
					// Column i is the ith column in the order they were added, so cell i maps
					// straight to Values[i].
					object o = Node.GetValue(treeList1.Columns[i].AbsoluteIndex);
					// Empty or non-bool cells, such as those on the initial placeholder row, count
					// as false.
					if (o is bool)
					{
						ASequenceLineData.Values[i] = new DataPointBooleanValue((bool)o);
					}
					else
					{
						ASequenceLineData.Values[i] = new DataPointBooleanValue(false);
					}
				}

				{
					object o = Node.GetValue(treeList1.Columns[10].AbsoluteIndex);
					// Defaults to 1.0 when the cell is empty or not a number; an edited cell holds
					// the calc edit's decimal.
					ASequenceLineData.TimeFactor = 1.0;

					if (o is double || o is decimal)
					{
						ASequenceLineData.TimeFactor = Convert.ToDouble(o);
					}
				}

				LResult.Add(ASequenceLineData);
			}

			return LResult;
		}
		set
		{
			// This also removes the placeholder row, so the list ends up with exactly one row per
			// command.
			treeList1.ClearNodes();

			foreach (SequenceCommandSimple Command in value)
			{
				// Eleven cells are filled; the dummy column's cell is left unset.
				object[] data = new object[11];

				for (int i = 0; i < 10; i++)
				{
					// Stored as the bool that the check edit shows and the getter reads back; a
					// missing value is false.
					data[i] = Convert.ToBoolean(Command.Values[i]);
				}
				// The time factor is written as it is; the getter accepts it back as a double or
				// as the calculator's decimal.
				data[10] = Command.TimeFactor;

				treeList1.AppendNode(data, (TreeListNode)null);
			}
		}
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}
	
	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		components = new System.ComponentModel.Container();
		System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sydefen.Editors.SequenceEditorControl));
		treeList1 = new DevExpress.XtraTreeList.TreeList();
		treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		repositoryItemCheckEdit11 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
		treeListColumn2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		treeListColumn3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		treeListColumn4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		treeListColumn5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		treeListColumn6 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		treeListColumn7 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		treeListColumn8 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		treeListColumn9 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		treeListColumn10 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		treeListColumn11 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		repositoryItemCalcEdit11 = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
		toolTipController1 = new DevExpress.Utils.ToolTipController(components);
		barManager1 = new DevExpress.XtraBars.BarManager(components);
		bar15 = new DevExpress.XtraBars.Bar();
		bbAdd = new DevExpress.XtraBars.BarButtonItem();
		bbDelete = new DevExpress.XtraBars.BarButtonItem();
		bbUp = new DevExpress.XtraBars.BarButtonItem();
		bbDown = new DevExpress.XtraBars.BarButtonItem();
		bbHelp = new DevExpress.XtraBars.BarButtonItem();
		barDockControlTop = new DevExpress.XtraBars.BarDockControl();
		barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
		barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
		barDockControlRight = new DevExpress.XtraBars.BarDockControl();
		repositoryItemTextEdit15 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
		simpleButton1 = new DevExpress.XtraEditors.SimpleButton();
		tlcDummy = new DevExpress.XtraTreeList.Columns.TreeListColumn();
		((System.ComponentModel.ISupportInitialize)(treeList1)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit11)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(repositoryItemCalcEdit11)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(barManager1)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit15)).BeginInit();
		SuspendLayout();
		// 
		// treeList1
		// 
		treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { treeListColumn1, treeListColumn2, treeListColumn3, treeListColumn4, treeListColumn5, treeListColumn6, treeListColumn7, treeListColumn8, treeListColumn9, treeListColumn10, treeListColumn11, tlcDummy });
		resources.ApplyResources(treeList1, "treeList1");
		treeList1.ImageIndexFieldName = "";
		treeList1.KeyFieldName = "";
		treeList1.Name = "treeList1";
		treeList1.BeginUnboundLoad();
		treeList1.AppendNode(new object[12], -1);
		treeList1.EndUnboundLoad();
		treeList1.OptionsBehavior.PopulateServiceColumns = true;
		treeList1.ParentFieldName = "";
		treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemCheckEdit11, repositoryItemCalcEdit11 });
		treeList1.BeforeFocusNode += new DevExpress.XtraTreeList.BeforeFocusNodeEventHandler(treeList1_BeforeFocusNode);
		treeList1.AfterFocusNode += new DevExpress.XtraTreeList.NodeEventHandler(treeList1_AfterFocusNode);
		treeList1.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(treeList1_FocusedNodeChanged);
		// 
		// treeListColumn1
		// 
		resources.ApplyResources(treeListColumn1, "treeListColumn1");
		treeListColumn1.ColumnEdit = repositoryItemCheckEdit11;
		treeListColumn1.FieldName = "treeListColumn1";
		treeListColumn1.Name = "treeListColumn1";
		// 
		// repositoryItemCheckEdit11
		// 
		resources.ApplyResources(repositoryItemCheckEdit11, "repositoryItemCheckEdit11");
		repositoryItemCheckEdit11.Name = "repositoryItemCheckEdit11";
		// 
		// treeListColumn2
		// 
		resources.ApplyResources(treeListColumn2, "treeListColumn2");
		treeListColumn2.ColumnEdit = repositoryItemCheckEdit11;
		treeListColumn2.FieldName = "treeListColumn2";
		treeListColumn2.Name = "treeListColumn2";
		// 
		// treeListColumn3
		// 
		resources.ApplyResources(treeListColumn3, "treeListColumn3");
		treeListColumn3.ColumnEdit = repositoryItemCheckEdit11;
		treeListColumn3.FieldName = "treeListColumn3";
		treeListColumn3.Name = "treeListColumn3";
		// 
		// treeListColumn4
		// 
		resources.ApplyResources(treeListColumn4, "treeListColumn4");
		treeListColumn4.ColumnEdit = repositoryItemCheckEdit11;
		treeListColumn4.FieldName = "treeListColumn4";
		treeListColumn4.Name = "treeListColumn4";
		// 
		// treeListColumn5
		// 
		resources.ApplyResources(treeListColumn5, "treeListColumn5");
		treeListColumn5.ColumnEdit = repositoryItemCheckEdit11;
		treeListColumn5.FieldName = "treeListColumn5";
		treeListColumn5.Name = "treeListColumn5";
		// 
		// treeListColumn6
		// 
		resources.ApplyResources(treeListColumn6, "treeListColumn6");
		treeListColumn6.ColumnEdit = repositoryItemCheckEdit11;
		treeListColumn6.FieldName = "treeListColumn6";
		treeListColumn6.Name = "treeListColumn6";
		// 
		// treeListColumn7
		// 
		resources.ApplyResources(treeListColumn7, "treeListColumn7");
		treeListColumn7.ColumnEdit = repositoryItemCheckEdit11;
		treeListColumn7.FieldName = "treeListColumn7";
		treeListColumn7.Name = "treeListColumn7";
		// 
		// treeListColumn8
		// 
		resources.ApplyResources(treeListColumn8, "treeListColumn8");
		treeListColumn8.ColumnEdit = repositoryItemCheckEdit11;
		treeListColumn8.FieldName = "treeListColumn8";
		treeListColumn8.Name = "treeListColumn8";
		// 
		// treeListColumn9
		// 
		resources.ApplyResources(treeListColumn9, "treeListColumn9");
		treeListColumn9.ColumnEdit = repositoryItemCheckEdit11;
		treeListColumn9.FieldName = "treeListColumn9";
		treeListColumn9.Name = "treeListColumn9";
		// 
		// treeListColumn10
		// 
		resources.ApplyResources(treeListColumn10, "treeListColumn10");
		treeListColumn10.ColumnEdit = repositoryItemCheckEdit11;
		treeListColumn10.FieldName = "treeListColumn10";
		treeListColumn10.Name = "treeListColumn10";
		// 
		// treeListColumn11
		// 
		resources.ApplyResources(treeListColumn11, "treeListColumn11");
		treeListColumn11.ColumnEdit = repositoryItemCalcEdit11;
		treeListColumn11.FieldName = "treeListColumn11";
		treeListColumn11.Name = "treeListColumn11";
		// 
		// repositoryItemCalcEdit11
		// 
		resources.ApplyResources(repositoryItemCalcEdit11, "repositoryItemCalcEdit11");
		repositoryItemCalcEdit11.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemCalcEdit11.Buttons")) });
		repositoryItemCalcEdit11.Mask.MaskType = (DevExpress.XtraEditors.Mask.MaskType)resources.GetObject("repositoryItemCalcEdit11.Mask.MaskType");
		repositoryItemCalcEdit11.Name = "repositoryItemCalcEdit11";
		// 
		// barManager1
		// 
		barManager1.AllowCustomization = false;
		barManager1.AllowMoveBarOnToolbar = false;
		barManager1.AllowQuickCustomization = false;
		barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar15 });
		barManager1.Categories.AddRange(new DevExpress.XtraBars.BarManagerCategory[] { (DevExpress.XtraBars.BarManagerCategory)resources.GetObject("barManager1.Categories") });
		barManager1.DockControls.Add(barDockControlTop);
		barManager1.DockControls.Add(barDockControlBottom);
		barManager1.DockControls.Add(barDockControlLeft);
		barManager1.DockControls.Add(barDockControlRight);
		barManager1.Form = this;
		barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { bbAdd, bbDelete, bbUp, bbDown, bbHelp });
		barManager1.MaxItemId = 8;
		barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemTextEdit15 });
		barManager1.ToolTipController = toolTipController1;
		// 
		// bar15
		// 
		bar15.BarName = "Main";
		bar15.DockCol = 0;
		bar15.DockRow = 0;
		bar15.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
		bar15.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(bbAdd), new DevExpress.XtraBars.LinkPersistInfo(bbDelete), new DevExpress.XtraBars.LinkPersistInfo(bbUp), new DevExpress.XtraBars.LinkPersistInfo(bbDown), new DevExpress.XtraBars.LinkPersistInfo(bbHelp) });
		bar15.OptionsBar.AllowQuickCustomization = false;
		bar15.OptionsBar.DisableClose = true;
		bar15.OptionsBar.DisableCustomization = true;
		bar15.OptionsBar.DrawDragBorder = false;
		bar15.OptionsBar.RotateWhenVertical = false;
		bar15.OptionsBar.UseWholeRow = true;
		resources.ApplyResources(bar15, "bar15");
		// 
		// bbAdd
		// 
		resources.ApplyResources(bbAdd, "bbAdd");
		bbAdd.CategoryGuid = new System.Guid("a989fcb5-0510-469b-809a-844c6a8caa83");
		bbAdd.Glyph = (System.Drawing.Image)resources.GetObject("bbAdd.Glyph");
		bbAdd.Id = 3;
		bbAdd.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.Oemplus);
		bbAdd.Name = "bbAdd";
		bbAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbAdd_ItemClick);
		// 
		// bbDelete
		// 
		resources.ApplyResources(bbDelete, "bbDelete");
		bbDelete.CategoryGuid = new System.Guid("a989fcb5-0510-469b-809a-844c6a8caa83");
		bbDelete.Glyph = (System.Drawing.Image)resources.GetObject("bbDelete.Glyph");
		bbDelete.Id = 4;
		bbDelete.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.OemMinus);
		bbDelete.Name = "bbDelete";
		bbDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbDelete_ItemClick);
		// 
		// bbUp
		// 
		resources.ApplyResources(bbUp, "bbUp");
		bbUp.CategoryGuid = new System.Guid("a989fcb5-0510-469b-809a-844c6a8caa83");
		bbUp.Glyph = (System.Drawing.Image)resources.GetObject("bbUp.Glyph");
		bbUp.Id = 5;
		bbUp.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) | System.Windows.Forms.Keys.Space) | System.Windows.Forms.Keys.Control))));
		bbUp.Name = "bbUp";
		bbUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbUp_ItemClick);
		// 
		// bbDown
		// 
		resources.ApplyResources(bbDown, "bbDown");
		bbDown.CategoryGuid = new System.Guid("a989fcb5-0510-469b-809a-844c6a8caa83");
		bbDown.Glyph = (System.Drawing.Image)resources.GetObject("bbDown.Glyph");
		bbDown.Id = 6;
		bbDown.ItemShortcut = new DevExpress.XtraBars.BarShortcut(((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) | System.Windows.Forms.Keys.Control))));
		bbDown.Name = "bbDown";
		bbDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbDown_ItemClick);
		// 
		// bbHelp
		// 
		resources.ApplyResources(bbHelp, "bbHelp");
		bbHelp.CategoryGuid = new System.Guid("a989fcb5-0510-469b-809a-844c6a8caa83");
		bbHelp.Glyph = (System.Drawing.Image)resources.GetObject("bbHelp.Glyph");
		bbHelp.Id = 7;
		bbHelp.Name = "bbHelp";
		bbHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(bbHelp_ItemClick);
		// 
		// barDockControlTop
		// 
		barDockControlTop.CausesValidation = false;
		resources.ApplyResources(barDockControlTop, "barDockControlTop");
		// 
		// barDockControlBottom
		// 
		barDockControlBottom.CausesValidation = false;
		resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
		// 
		// barDockControlLeft
		// 
		barDockControlLeft.CausesValidation = false;
		resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
		// 
		// barDockControlRight
		// 
		barDockControlRight.CausesValidation = false;
		resources.ApplyResources(barDockControlRight, "barDockControlRight");
		// 
		// repositoryItemTextEdit15
		// 
		resources.ApplyResources(repositoryItemTextEdit15, "repositoryItemTextEdit15");
		repositoryItemTextEdit15.Name = "repositoryItemTextEdit15";
		// 
		// simpleButton1
		// 
		resources.ApplyResources(simpleButton1, "simpleButton1");
		simpleButton1.Name = "simpleButton1";
		// 
		// tlcDummy
		// 
		resources.ApplyResources(tlcDummy, "tlcDummy");
		tlcDummy.FieldName = "treeListColumn12";
		tlcDummy.Name = "tlcDummy";
		// 
		// SequenceEditorControl
		// 
		Controls.Add(treeList1);
		Controls.Add(simpleButton1);
		Controls.Add(barDockControlLeft);
		Controls.Add(barDockControlRight);
		Controls.Add(barDockControlBottom);
		Controls.Add(barDockControlTop);
		Name = "SequenceEditorControl";
		resources.ApplyResources(this, "$this");
		((System.ComponentModel.ISupportInitialize)(treeList1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(repositoryItemCheckEdit11)).EndInit();
		((System.ComponentModel.ISupportInitialize)(repositoryItemCalcEdit11)).EndInit();
		((System.ComponentModel.ISupportInitialize)(barManager1)).EndInit();
		((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit15)).EndInit();
		ResumeLayout(false);
	}
	#endregion

	private void bbAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
	{
		int index = treeList1.GetNodeIndex(treeList1.FocusedNode);

		// The new row is appended, then moved to just after the focused row: with focus on index
		// 2, it lands at index 3 and takes focus.
		TreeListNode Node = treeList1.AppendNode(new object[] { false, false, false, false, false, false, false, false, false, false, 1.0 }, (TreeListNode)null);
		treeList1.SetNodeIndex(Node, index + 1);
		treeList1.FocusedNode = Node;
	}

	private void bbDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
	{
		// Does nothing when no row has focus.
		if (treeList1.FocusedNode != null)
		{
			treeList1.DeleteNode(treeList1.FocusedNode);
		}
	}

	private void bbUp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
	{
		// An index above 0 rules out both the first row and no focused row (-1); a row at index 3
		// moves to index 2.
		if (treeList1.Nodes.IndexOf(treeList1.FocusedNode) > 0)
		{
			treeList1.SetNodeIndex(treeList1.FocusedNode, treeList1.GetNodeIndex(treeList1.FocusedNode) - 1);
			// Focus stays on the same row even though its position changed, so the buttons are
			// refreshed here.
			UpdateButtons();
		}
	}

	private void bbDown_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
	{
		// With four rows, only rows at indexes 0 to 2 can move down.
		if (
			(treeList1.Nodes.IndexOf(treeList1.FocusedNode) >= 0) &&
			(treeList1.Nodes.IndexOf(treeList1.FocusedNode) < (treeList1.Nodes.Count - 1))
			)
		{
			treeList1.SetNodeIndex(treeList1.FocusedNode, treeList1.GetNodeIndex(treeList1.FocusedNode) + 1);
			UpdateButtons();
		}
	}

	private void bbHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
	{
	}
	
	public void UpdateButtons()
	{
		// Uses the same tests as the move handlers, so a button is disabled exactly when clicking
		// it would do nothing.
		bbUp.Enabled = treeList1.Nodes.IndexOf(treeList1.FocusedNode) > 0;

		bbDown.Enabled =
			(treeList1.Nodes.IndexOf(treeList1.FocusedNode) >= 0) &&
			(treeList1.Nodes.IndexOf(treeList1.FocusedNode) < (treeList1.Nodes.Count - 1));

		bbDelete.Enabled = treeList1.FocusedNode != null;
	}

	private void treeList1_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
	{

	}
	
	/// <summary>
	/// Refreshes the buttons each time focus lands on a row.
	/// </summary>
	private void treeList1_AfterFocusNode(object sender, NodeEventArgs e)
	{
		UpdateButtons();
	}
	
	private void treeList1_FocusedNodeChanged(object sender, FocusedNodeChangedEventArgs e)
	{
	}
}
