namespace Sydefen.Editors.PowerShade
{
	partial class PowerShadeChannelsEditorForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PowerShadeChannelsEditorForm));
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar3 = new DevExpress.XtraBars.Bar();
			this.btnNew = new DevExpress.XtraBars.BarButtonItem();
			this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Pair = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_Link = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_UnPair = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcChannel = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditChannel = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcGroups = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckedComboBoxEditGroups = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditChannel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDeviceId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditGroups)).BeginInit();
			this.SuspendLayout();
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar1, "bar1");
			// 
			// bar2
			// 
			this.bar2.BarName = "Custom 1";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 0;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar2.OptionsBar.AllowQuickCustomization = false;
			this.bar2.OptionsBar.DisableCustomization = true;
			this.bar2.OptionsBar.DrawDragBorder = false;
			this.bar2.OptionsBar.MultiLine = true;
			this.bar2.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar2, "bar2");
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
			this.bar3});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.btnNew,
			this.btnDelete,
			this.btnHelp,
			this.barButtonItem1,
			this.barButtonItem2,
			this.barButtonItem3,
			this.barButtonItem_Pair,
			this.barButtonItem_Link,
			this.barButtonItem_UnPair});
			this.barManager1.MainMenu = this.bar3;
			this.barManager1.MaxItemId = 11;
			// 
			// bar3
			// 
			this.bar3.BarName = "Custom 1";
			this.bar3.DockCol = 0;
			this.bar3.DockRow = 0;
			this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Pair),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_Link),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_UnPair)});
			this.bar3.OptionsBar.AllowQuickCustomization = false;
			this.bar3.OptionsBar.DisableCustomization = true;
			this.bar3.OptionsBar.DrawDragBorder = false;
			this.bar3.OptionsBar.MultiLine = true;
			this.bar3.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar3, "bar3");
			// 
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Id = 0;
			this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
			this.btnNew.Name = "btnNew";
			this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Id = 1;
			this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Id = 4;
			this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
			// 
			// barButtonItem1
			// 
			resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
			this.barButtonItem1.Id = 5;
			this.barButtonItem1.Name = "barButtonItem1";
			this.barButtonItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
			// 
			// barButtonItem2
			// 
			resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
			this.barButtonItem2.Id = 6;
			this.barButtonItem2.Name = "barButtonItem2";
			this.barButtonItem2.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExport_ItemClick);
			// 
			// barButtonItem3
			// 
			resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
			this.barButtonItem3.Id = 7;
			this.barButtonItem3.Name = "barButtonItem3";
			this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
			// 
			// barButtonItem_Pair
			// 
			resources.ApplyResources(this.barButtonItem_Pair, "barButtonItem_Pair");
			this.barButtonItem_Pair.Id = 8;
			this.barButtonItem_Pair.Name = "barButtonItem_Pair";
			this.barButtonItem_Pair.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Pair_ItemClick);
			// 
			// barButtonItem_Link
			// 
			resources.ApplyResources(this.barButtonItem_Link, "barButtonItem_Link");
			this.barButtonItem_Link.Id = 9;
			this.barButtonItem_Link.Name = "barButtonItem_Link";
			this.barButtonItem_Link.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_Link_ItemClick);
			// 
			// barButtonItem_UnPair
			// 
			resources.ApplyResources(this.barButtonItem_UnPair, "barButtonItem_UnPair");
			this.barButtonItem_UnPair.Id = 10;
			this.barButtonItem_UnPair.Name = "barButtonItem_UnPair";
			this.barButtonItem_UnPair.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_UnPair_ItemClick);
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.barDockControlTop.Manager = this.barManager1;
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.barDockControlBottom.Manager = this.barManager1;
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.barDockControlLeft.Manager = this.barManager1;
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.barDockControlRight.Manager = this.barManager1;
			// 
			// treeList1
			// 
			resources.ApplyResources(this.treeList1, "treeList1");
			this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.tcName,
			this.tcChannel,
			this.tcDeviceId,
			this.tcGroups,
			this.tcInUse,
			this.tcSPID,
			this.tlcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repositoryItemTextEditName,
			this.repositoryItemSpinEditChannel,
			this.repositoryItemTextEditDeviceId,
			this.repositoryItemCheckedComboBoxEditGroups});
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.ColumnEdit = this.repositoryItemTextEditName;
			this.tcName.FieldName = "Name";
			this.tcName.Name = "tcName";
			this.tcName.OptionsColumn.AllowMove = false;
			this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemTextEditName
			// 
			resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
			this.repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
			this.repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
			this.repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
			this.repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
			this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
			this.repositoryItemTextEditName.ValidateOnEnterKey = true;
			this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
			// 
			// tcChannel
			// 
			resources.ApplyResources(this.tcChannel, "tcChannel");
			this.tcChannel.ColumnEdit = this.repositoryItemSpinEditChannel;
			this.tcChannel.FieldName = "Channel";
			this.tcChannel.Name = "tcChannel";
			// 
			// repositoryItemSpinEditChannel
			// 
			resources.ApplyResources(this.repositoryItemSpinEditChannel, "repositoryItemSpinEditChannel");
			this.repositoryItemSpinEditChannel.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditChannel.Buttons"))))});
			this.repositoryItemSpinEditChannel.MaxValue = new decimal(new int[] {
			30,
			0,
			0,
			0});
			this.repositoryItemSpinEditChannel.MinValue = new decimal(new int[] {
			1,
			0,
			0,
			0});
			this.repositoryItemSpinEditChannel.Name = "repositoryItemSpinEditChannel";
			// 
			// tcDeviceId
			// 
			resources.ApplyResources(this.tcDeviceId, "tcDeviceId");
			this.tcDeviceId.ColumnEdit = this.repositoryItemTextEditDeviceId;
			this.tcDeviceId.FieldName = "Device ID";
			this.tcDeviceId.Name = "tcDeviceId";
			// 
			// repositoryItemTextEditDeviceId
			// 
			resources.ApplyResources(this.repositoryItemTextEditDeviceId, "repositoryItemTextEditDeviceId");
			this.repositoryItemTextEditDeviceId.Name = "repositoryItemTextEditDeviceId";
			this.repositoryItemTextEditDeviceId.ReadOnly = true;
			// 
			// tcGroups
			// 
			resources.ApplyResources(this.tcGroups, "tcGroups");
			this.tcGroups.ColumnEdit = this.repositoryItemCheckedComboBoxEditGroups;
			this.tcGroups.FieldName = "Groups";
			this.tcGroups.Name = "tcGroups";
			// 
			// repositoryItemCheckedComboBoxEditGroups
			// 
			resources.ApplyResources(this.repositoryItemCheckedComboBoxEditGroups, "repositoryItemCheckedComboBoxEditGroups");
			this.repositoryItemCheckedComboBoxEditGroups.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEditGroups.Buttons"))))});
			this.repositoryItemCheckedComboBoxEditGroups.Name = "repositoryItemCheckedComboBoxEditGroups";
			// 
			// tcInUse
			// 
			resources.ApplyResources(this.tcInUse, "tcInUse");
			this.tcInUse.FieldName = "treeListColumn1";
			this.tcInUse.Name = "tcInUse";
			this.tcInUse.OptionsColumn.AllowMove = false;
			this.tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcInUse.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcSPID
			// 
			resources.ApplyResources(this.tcSPID, "tcSPID");
			this.tcSPID.FieldName = "SPID";
			this.tcSPID.Name = "tcSPID";
			this.tcSPID.OptionsColumn.AllowMove = false;
			this.tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcSPID.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tlcID
			// 
			resources.ApplyResources(this.tlcID, "tlcID");
			this.tlcID.FieldName = "ID";
			this.tlcID.Name = "tlcID";
			this.tlcID.OptionsColumn.AllowMove = false;
			this.tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tlcID.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// btnOkay
			// 
			resources.ApplyResources(this.btnOkay, "btnOkay");
			this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOkay.Name = "btnOkay";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// PowerShadeChannelsEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.treeList1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "PowerShadeChannelsEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditChannel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDeviceId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditGroups)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion

		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar3;
		private DevExpress.XtraBars.BarButtonItem btnNew;
		private DevExpress.XtraBars.BarButtonItem btnDelete;
		private DevExpress.XtraBars.BarButtonItem btnHelp;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraTreeList.TreeList treeList1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
		private DevExpress.XtraEditors.SimpleButton btnOkay;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditChannel;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcChannel;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditDeviceId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcGroups;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEditGroups;
		private DevExpress.XtraBars.BarButtonItem barButtonItem3;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Pair;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_Link;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_UnPair;
	}
}
