/*
 * A dialog edits a list of gateway entries shown as rows of a DevExpress tree list. Setting
 * EditValue stores the entries in _ChirpGatewayEntryList, moves _NextEntryID past the highest key
 * and fills the tree. Reading EditValue builds a new list from the current rows. Rows can be added
 * with generated names, deleted by selection, exported to or imported from XML, or replaced by the
 * gateways picked in a browser dialog. Picked gateways keep their ID and name when their GatewayId
 * matches a loaded entry. _NextEntryID is shared by new rows and GetId, so each hands out a fresh
 * value.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

using Cyteza.Falcon;

using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;

using Sydefen.Resources;
using Sydefen.UI;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Utils;
using Sydefen.Utils.Modbus;
using Sydefen.Utils.Sorting;
using Sydefen.Utils.OPC;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Chirp;
using Sydefen.Utils.Common;


namespace Sydefen.Editors.Chirp
{
	public class ChirpGatewayListEditorForm
		: DevExpress.XtraEditors.XtraForm
	{
		#region component designer generated code
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem btnNew;
		private DevExpress.XtraBars.BarButtonItem btnDelete;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraTreeList.TreeList treeList1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		private DevExpress.XtraEditors.SimpleButton btnOkay;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
		private DevExpress.XtraBars.BarButtonItem btnHelp;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditGatewayId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditRegisterAddress;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNoOfRegisters;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditFactor;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditUnit;
		private DevExpress.XtraBars.BarButtonItem barButtonItem3;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcGatewayName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcGatewayId;
		#endregion

		/// <summary>
		/// ID for the next row. The EditValue setter raises it to the highest integer key and then
		/// adds one. btnNew_ItemClick and GetId each use the current value and then advance it.
		/// </summary>
		private int _NextEntryID;
		/// <summary>
		/// Taken from the list given to EditValue. It is handed back by the getter and passed to
		/// GatewayBrowserForm.
		/// </summary>
		private Sydefen.Definitions.Chirp.Connection Connection;
		/// <summary>
		/// Only adding or deleting rows sets this. Cell edits, import and the browser leave it
		/// unchanged, so btnCancel_Click only asks about the first two.
		/// </summary>
		private bool _Modified;
		/// <summary>
		/// Names the generator must avoid. The setter fills it from the incoming list and the
		/// getter copies it out into a new StringList.
		/// </summary>
		private StringList _UnallowedNames = new StringList();
		/// <summary>
		/// The entries loaded by the EditValue setter. GetName and GetId search this list, not the
		/// current rows, so they see the values as they were loaded.
		/// </summary>
		private ChirpGatewayList _ChirpGatewayEntryList = new ChirpGatewayList();

		public ChirpGatewayListEditorForm() {
			try	{
				//
				// Erforderlich für die Windows Form-Designerunterstützung.
				//
				InitializeComponent();
			} catch(Exception ex) {
				SimpleTrace.Error(ex.ToString());
			} // try catch
			// added because of weird scaling issue
	        treeList1.ColumnPanelRowHeight = 20;

		}
		#region Access properties
		public ChirpGatewayList EditValue {
			get {
				// A new list is built on every read, so it reflects the rows and cell values at
				// the time of the call.
				ChirpGatewayList ssel = new ChirpGatewayList();
				ssel.Connection = Connection;

				TreeListToChirpGatewayList(treeList1.Nodes, ssel);

				ssel.UnallowedNames = new StringList();	// StringList
				if(_UnallowedNames != null)	{
					ssel.UnallowedNames.AddRange(_UnallowedNames);	
				} // if

				return ssel;
			}
			set {
				if(value != null) {
					Connection = value.Connection;
					_ChirpGatewayEntryList.Clear();
					// Each key must convert to an integer. Convert.ToInt32 throws on any other
					// key, and the exception leaves the setter before the tree is filled.
					foreach(string key in value.Keys) {
						_ChirpGatewayEntryList.Add(key, (ChirpGateway)value[key].Clone());
						int id = Convert.ToInt32(key);
						if(id > _NextEntryID) { _NextEntryID = id; } // if
					} // foreach
					// Example: keys "2" and "5" leave the maximum at 5, so the next new row gets
					// 6. With no keys and the starting value 0, the next ID is 1.
					_NextEntryID++;		// increment by 1 for next entry

					ChirpGatewayListToTreeList(_ChirpGatewayEntryList, treeList1);

					// unallowed names
					_UnallowedNames.Clear();
					if(value.UnallowedNames != null) {
						_UnallowedNames.AddRange(value.UnallowedNames);
					} // if

				} // if
			}
		}
		#endregion

		#region Windows Form Designer generated code
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				} // if
			} // if
			base.Dispose( disposing );
		}

		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChirpGatewayListEditorForm));
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            bar1 = new DevExpress.XtraBars.Bar();
            barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            btnDelete = new DevExpress.XtraBars.BarButtonItem();
            btnHelp = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            btnNew = new DevExpress.XtraBars.BarButtonItem();
            btnOkay = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            bar2 = new DevExpress.XtraBars.Bar();
            treeList1 = new DevExpress.XtraTreeList.TreeList();
            tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcGatewayName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcGatewayId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemSpinEditGatewayId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemSpinEditRegisterAddress = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            repositoryItemSpinEditNoOfRegisters = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemTextEditUnit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositoryItemSpinEditFactor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditGatewayId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditRegisterAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditNoOfRegisters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEditUnit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox1)).BeginInit();
            SuspendLayout();
            // 
            // barManager1
            // 
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar1 });
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { btnNew, btnDelete, btnHelp, barButtonItem1, barButtonItem2, barButtonItem3 });
            barManager1.MainMenu = bar1;
            barManager1.MaxItemId = 8;
            // 
            // bar1
            // 
            resources.ApplyResources(bar1, "bar1");
            bar1.BarName = "Custom 1";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(barButtonItem3), new DevExpress.XtraBars.LinkPersistInfo(btnDelete), new DevExpress.XtraBars.LinkPersistInfo(btnHelp), new DevExpress.XtraBars.LinkPersistInfo(barButtonItem1), new DevExpress.XtraBars.LinkPersistInfo(barButtonItem2) });
            bar1.OptionsBar.AllowQuickCustomization = false;
            bar1.OptionsBar.DisableCustomization = true;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.OptionsBar.MultiLine = true;
            bar1.OptionsBar.UseWholeRow = true;
            // 
            // barButtonItem3
            // 
            resources.ApplyResources(barButtonItem3, "barButtonItem3");
            barButtonItem3.Id = 7;
            barButtonItem3.ImageOptions.Image = Properties.Resources.Server_Down_16;
            barButtonItem3.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.ImageIndex")));
            barButtonItem3.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.LargeImageIndex")));
            barButtonItem3.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem3.ImageOptions.SvgImage")));
            barButtonItem3.Name = "barButtonItem3";
            barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItem3_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(btnDelete, "btnDelete");
            btnDelete.Id = 1;
            btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            btnDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.ImageIndex")));
            btnDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.LargeImageIndex")));
            btnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnDelete.ImageOptions.SvgImage")));
            btnDelete.Name = "btnDelete";
            btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnDelete_ItemClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Id = 4;
            btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            btnHelp.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.ImageIndex")));
            btnHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.LargeImageIndex")));
            btnHelp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnHelp.ImageOptions.SvgImage")));
            btnHelp.Name = "btnHelp";
            btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnHelp_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(barButtonItem1, "barButtonItem1");
            barButtonItem1.Id = 5;
            barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            barButtonItem1.Name = "barButtonItem1";
            barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItem1_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(barButtonItem2, "barButtonItem2");
            barButtonItem2.Id = 6;
            barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
            barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
            barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
            barButtonItem2.Name = "barButtonItem2";
            barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItem2_ItemClick);
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Manager = barManager1;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Manager = barManager1;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Manager = barManager1;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Manager = barManager1;
            // 
            // btnNew
            // 
            resources.ApplyResources(btnNew, "btnNew");
            btnNew.Id = 0;
            btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
            btnNew.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.ImageIndex")));
            btnNew.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.LargeImageIndex")));
            btnNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnNew.ImageOptions.SvgImage")));
            btnNew.Name = "btnNew";
            btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnNew_ItemClick);
            // 
            // btnOkay
            // 
            resources.ApplyResources(btnOkay, "btnOkay");
            btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += new EventHandler(btnCancel_Click);
            // 
            // bar2
            // 
            resources.ApplyResources(bar2, "bar2");
            bar2.BarName = "Custom 2";
            bar2.DockCol = 0;
            bar2.DockRow = 1;
            bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar2.FloatLocation = new System.Drawing.Point(40, 184);
            // 
            // treeList1
            // 
            resources.ApplyResources(treeList1, "treeList1");
            treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { tcName, tcGatewayName, tcGatewayId, tcInUse, tcSPID, tlcID });
            treeList1.Cursor = Cursors.Default;
            treeList1.Name = "treeList1";
            treeList1.OptionsSelection.KeepSelectedOnClick = true;
            treeList1.OptionsSelection.MultiSelect = true;
            treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemTextEdit1, repositoryItemSpinEditGatewayId, repositoryItemSpinEditRegisterAddress, repositoryItemComboBox2, repositoryItemSpinEditNoOfRegisters, repositoryItemTextEditUnit, repositoryItemSpinEditFactor });
            treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(tcName, "tcName");
            tcName.ColumnEdit = repositoryItemTextEdit1;
            tcName.FieldName = "treeListColumn1";
            tcName.Name = "tcName";
            tcName.OptionsColumn.AllowMove = false;
            tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            repositoryItemTextEdit1.ValidateOnEnterKey = true;
            repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(repositoryItemTextEdit1_Validating);
            // 
            // tcGatewayName
            // 
            resources.ApplyResources(tcGatewayName, "tcGatewayName");
            tcGatewayName.FieldName = "Gateway Name";
            tcGatewayName.Name = "tcGatewayName";
            tcGatewayName.OptionsColumn.AllowEdit = false;
            tcGatewayName.OptionsColumn.ReadOnly = true;
            // 
            // tcGatewayId
            // 
            resources.ApplyResources(tcGatewayId, "tcGatewayId");
            tcGatewayId.FieldName = "Gateway ID";
            tcGatewayId.Name = "tcGatewayId";
            tcGatewayId.OptionsColumn.AllowEdit = false;
            tcGatewayId.OptionsColumn.ReadOnly = true;
            // 
            // tcInUse
            // 
            resources.ApplyResources(tcInUse, "tcInUse");
            tcInUse.FieldName = "treeListColumn1";
            tcInUse.Name = "tcInUse";
            tcInUse.OptionsColumn.AllowMove = false;
            tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcInUse.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcSPID
            // 
            resources.ApplyResources(tcSPID, "tcSPID");
            tcSPID.FieldName = "SPID";
            tcSPID.Name = "tcSPID";
            tcSPID.OptionsColumn.AllowMove = false;
            tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcID
            // 
            resources.ApplyResources(tlcID, "tlcID");
            tlcID.FieldName = "ID";
            tlcID.Name = "tlcID";
            tlcID.OptionsColumn.AllowMove = false;
            tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
            tlcID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemSpinEditGatewayId
            // 
            repositoryItemSpinEditGatewayId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEditGatewayId.IsFloatValue = false;
            repositoryItemSpinEditGatewayId.Mask.EditMask = resources.GetString("repositoryItemSpinEditGatewayId.Mask.EditMask");
            repositoryItemSpinEditGatewayId.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditGatewayId.Mask.IgnoreMaskBlank")));
            repositoryItemSpinEditGatewayId.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditGatewayId.Mask.MaskType")));
            repositoryItemSpinEditGatewayId.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditGatewayId.Mask.SaveLiteral")));
            repositoryItemSpinEditGatewayId.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditGatewayId.Mask.ShowPlaceHolders")));
            repositoryItemSpinEditGatewayId.MaxValue = new decimal(new int[] { 255, 0, 0, 0 });
            repositoryItemSpinEditGatewayId.Name = "repositoryItemSpinEditGatewayId";
            // 
            // repositoryItemSpinEditRegisterAddress
            // 
            resources.ApplyResources(repositoryItemSpinEditRegisterAddress, "repositoryItemSpinEditRegisterAddress");
            repositoryItemSpinEditRegisterAddress.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEditRegisterAddress.IsFloatValue = false;
            repositoryItemSpinEditRegisterAddress.Mask.EditMask = resources.GetString("repositoryItemSpinEditRegisterAddress.Mask.EditMask");
            repositoryItemSpinEditRegisterAddress.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.IgnoreMaskBlank")));
            repositoryItemSpinEditRegisterAddress.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.MaskType")));
            repositoryItemSpinEditRegisterAddress.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.SaveLiteral")));
            repositoryItemSpinEditRegisterAddress.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.ShowPlaceHolders")));
            repositoryItemSpinEditRegisterAddress.MaxValue = new decimal(new int[] { 65535, 0, 0, 0 });
            repositoryItemSpinEditRegisterAddress.Name = "repositoryItemSpinEditRegisterAddress";
            // 
            // repositoryItemComboBox2
            // 
            resources.ApplyResources(repositoryItemComboBox2, "repositoryItemComboBox2");
            repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons")))) });
            repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            repositoryItemComboBox2.EditValueChanged += repositoryItemComboBox2_EditValueChanged;
            // 
            // repositoryItemSpinEditNoOfRegisters
            // 
            resources.ApplyResources(repositoryItemSpinEditNoOfRegisters, "repositoryItemSpinEditNoOfRegisters");
            repositoryItemSpinEditNoOfRegisters.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEditNoOfRegisters.IsFloatValue = false;
            repositoryItemSpinEditNoOfRegisters.Mask.EditMask = resources.GetString("repositoryItemSpinEditNoOfRegisters.Mask.EditMask");
            repositoryItemSpinEditNoOfRegisters.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.IgnoreMaskBlank")));
            repositoryItemSpinEditNoOfRegisters.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.MaskType")));
            repositoryItemSpinEditNoOfRegisters.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.SaveLiteral")));
            repositoryItemSpinEditNoOfRegisters.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.ShowPlaceHolders")));
            repositoryItemSpinEditNoOfRegisters.MaxValue = new decimal(new int[] { 65535, 0, 0, 0 });
            repositoryItemSpinEditNoOfRegisters.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            repositoryItemSpinEditNoOfRegisters.Name = "repositoryItemSpinEditNoOfRegisters";
            // 
            // repositoryItemTextEditUnit
            // 
            resources.ApplyResources(repositoryItemTextEditUnit, "repositoryItemTextEditUnit");
            repositoryItemTextEditUnit.Name = "repositoryItemTextEditUnit";
            // 
            // repositoryItemSpinEditFactor
            // 
            resources.ApplyResources(repositoryItemSpinEditFactor, "repositoryItemSpinEditFactor");
            repositoryItemSpinEditFactor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditFactor.Buttons")))) });
            repositoryItemSpinEditFactor.Name = "repositoryItemSpinEditFactor";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(repositoryItemComboBox1, "repositoryItemComboBox1");
            repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons")))) });
            repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // ChirpGatewayListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(btnOkay);
            Controls.Add(treeList1);
            Controls.Add(btnCancel);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ChirpGatewayListEditorForm.IconOptions.Icon")));
            Name = "ChirpGatewayListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditGatewayId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditRegisterAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditNoOfRegisters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemTextEditUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox1)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
		#endregion


        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			try	{
                // Commits a cell edit that is still open, so the name generator sees the current
                // names in the tcName column.
                treeList1.PostEditor();	// post changes in case
				// Create some default values
				// naming
				string channelName = EditorUtils.GenerateChannelName(
					treeList1, 
					tcName.AbsoluteIndex, 
					"", 
					Sydefen.Resources.InvisibleRes.CHIRP_CHANNEL_NAME_BASE, 
					_UnallowedNames,
					"000");	// unique name
                bool unused = false;

				// The cells follow the column order tcName, tcGatewayName, tcGatewayId, tcInUse,
				// tcSPID, tlcID. The null gateway cells are read back as empty strings because
				// Convert.ToString turns null into an empty string.
				DevExpress.XtraTreeList.Nodes.TreeListNode newNode = treeList1.AppendNode(
					new object[] {
									 channelName,
									 null,
									 null,
									 unused,
									 default(SharedPropertyID),
									 _NextEntryID
								 }, 
					null);
				// Example: if _NextEntryID is 6, this row gets ID 6 and the next new row gets 7.
				_NextEntryID++;
				treeList1.FocusedNode = newNode;
				// Mark as modified:
				_Modified = true;
			} catch(Exception ex) {
				Sydefen.Utils.MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			} // try catch		
		}

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
			try	{
				if(treeList1.Selection.Count > 0) {
					// treeList does not contain method to delete more than one node, therefore
					// multiple nodes have to be stored inside an own generic list
					List<DevExpress.XtraTreeList.Nodes.TreeListNode> nodeList = new List<TreeListNode>();
					for(int i = 0; i < treeList1.Selection.Count; i++) {
						nodeList.Add(treeList1.Selection[i]);
					} // for
					// iterate through this list and delete each node
					foreach(DevExpress.XtraTreeList.Nodes.TreeListNode node in nodeList) {
						treeList1.DeleteNode(node);
					} // foreach
					// Mark as modified:
					_Modified = true;
				} // if
			} catch(Exception ex) {
				Sydefen.Utils.MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			} // try catch		
		}
		/// <summary>
		/// Reads each top-level row by column index; child nodes are not visited. A row whose SPID
		/// or ID cell cannot be unboxed to the exact type, for example a null cell, throws inside
		/// the try. That row is logged and left out of the result, and the remaining rows are still
		/// read. Each entry is added under its ID as a string key.
		/// </summary>
		public void TreeListToChirpGatewayList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, ChirpGatewayList ssel){
            foreach(DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes) {
                ChirpGateway gateway = new ChirpGateway();
				try	{
					// cast to right type
					string name = (string)node.GetValue(tcName.AbsoluteIndex);
                    // A null name leaves the Name of the new ChirpGateway as it was.
                    if(name !=  null) { gateway.Name = name; }

                    gateway.GatewayName = Convert.ToString(node.GetValue(tcGatewayName.AbsoluteIndex));
                    gateway.GatewayId = Convert.ToString(node.GetValue(tcGatewayId.AbsoluteIndex));
                    gateway.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    gateway.ID = (int)node.GetValue(tlcID.AbsoluteIndex);
                    ssel.Add(gateway.ID.ToString(), gateway);
				} catch(Exception ex)	{
					SimpleTrace.Error(ex.ToString());
				} // try catch
			} // foreach
		}
		/// <summary>
		/// Clears all rows first, so import and the browser replace the whole contents instead of
		/// adding to them. The entries are sorted with CompareStringsWithDigits and appended at
		/// root level (parent -1). The tree is filled from the class field treeList1.
		/// </summary>
		public void ChirpGatewayListToTreeList(ChirpGatewayList ssel, DevExpress.XtraTreeList.TreeList tl) {
			treeList1.Nodes.Clear();
			// speed up treelist:
			treeList1.SuspendLayout();

			// Sort entries by name
			ArrayList names = new ArrayList();
			foreach(string key in ssel.Keys) {
                ChirpGateway gateway = (ChirpGateway) ssel[key];
                names.Add(gateway);
			} // foreach
			IComparer mycomparer = new CompareStringsWithDigits();
			names.Sort(mycomparer);

			// insert into tree list
			for(int i = 0; i < names.Count; i++) {
				ChirpGateway gateway = (ChirpGateway)names[i];
                // The values are placed in the same column order as the rows added in
                // btnNew_ItemClick. The in-use flag is computed once, when the row is created.
                treeList1.AppendNode(new object[] { gateway.Name, gateway.GatewayName, gateway.GatewayId, gateway.GetInUse(), gateway.SPID, gateway.ID }, -1);
			} // for
            
			// make treelist visible again
			treeList1.ResumeLayout();
            treeList1.Refresh();
            
        }

		private void btnCancel_Click(object sender, EventArgs e) {
			try	{
				// check if anything has changed, ask whether to store changes
				if(_Modified) {
					// This runs after the button has set the form's DialogResult to Cancel, so the
					// value set here is the final one. A Yes answer closes with Cancel; any other
					// answer closes with OK.
					DialogResult dr = Sydefen.Utils.DataChanged.CheckYesNo(this);
					if(dr == DialogResult.Yes) {
						DialogResult = DialogResult.Cancel;
					} else {
						DialogResult = DialogResult.OK;
					} // if	
				} else {
					DialogResult = DialogResult.Cancel;
				} // if
			} catch(Exception ex) {
				Sydefen.Utils.MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			} // try catch
		}

        /// <summary>
        /// Replaces the typed text with the name returned by GenerateChannelName, which is given
        /// the typed text, the name base, _UnallowedNames and "000". e.Cancel is never set, so
        /// validation never keeps the editor open. Errors are only logged.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
			try	{
				// generate unique name
				string channelName = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
				((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(
					treeList1, 
					tcName.AbsoluteIndex, 
					channelName, 
					Sydefen.Resources.InvisibleRes.CHIRP_CHANNEL_NAME_BASE, 
					_UnallowedNames,
					"000");	// unique name
			} catch(Exception ex) {
				SimpleTrace.Error(ex.ToString());
			} // try catch
		}

        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e) {
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            Import();
        }

        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            Export();
        }

		/// <summary>
		/// Serializes only the current rows. The exported list gets no Connection or
		/// UnallowedNames. The writer is closed in finally, even after a failed write, and errors
		/// are shown in a message box and logged.
		/// </summary>
		private void Export() {
			SaveFileDialog saveFileDialog1 = new SaveFileDialog();

			saveFileDialog1.Filter = "XML files |*.xml|All files (*.*)|*.*";
			saveFileDialog1.DefaultExt = "xml";

			if (saveFileDialog1.ShowDialog() == DialogResult.OK) {
				ChirpGatewayList ssel = new ChirpGatewayList();
				TreeListToChirpGatewayList(treeList1.Nodes, ssel);

				// serialize
				TextWriter sw = null;
				try	{
					sw = new StreamWriter(saveFileDialog1.FileName);
					XmlSerializer mySerializer = new XmlSerializer(ssel.GetType());
					mySerializer.Serialize( sw, ssel);
				} catch( System.Exception ex ) { 
					Sydefen.Utils.MsgBoxes.Error(ex.ToString()); 
					SimpleTrace.Error("Chirp Channel Editor: Error exporting channels/events." + ex.ToString()); 
				} finally {
					if(sw != null) { sw.Close(); } 	//File close
				} // try catch finally
			} // if
		}
		/// <summary>
		/// Replaces all rows with the deserialized list. _NextEntryID and _Modified are left as
		/// they were. Failures are only logged, with no message box, and the reader is closed in
		/// finally.
		/// </summary>
		private void Import() {
			TextReader sr = null;
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			ChirpGatewayList ssel = new ChirpGatewayList();

			openFileDialog1.Filter = "XML files |*.xml|All files (*.*)|*.*";
			openFileDialog1.DefaultExt = "xml";
			if(openFileDialog1.ShowDialog() == DialogResult.OK) {
				try	{
					sr = new StreamReader(openFileDialog1.FileName);
					XmlSerializer mySerializer = new XmlSerializer(ssel.GetType());
					// Read file from disk and store reference in class field
					ssel = (ChirpGatewayList)mySerializer.Deserialize(sr);
					ChirpGatewayListToTreeList(ssel, treeList1);
				} catch(Exception ex) {
					SimpleTrace.Error("Chirp Channel Editor - Error importing channels: " + ex.Message);
				} finally {
					if(sr != null) { sr.Close(); } 	//File close
				} // try catch finally
			} // if
		}


        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e) {

        }

        private void barButtonItem3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ChirpGatewayList ssel = new ChirpGatewayList();
            TreeListToChirpGatewayList(treeList1.Nodes, ssel);
            // Maps the current rows by GatewayId so the browser can see which gateways are already
            // listed. A null GatewayId is stored under the empty string, and when two rows share
            // an ID the later row overwrites the earlier one.
            Dictionary<string, ChirpGateway> gateways = new Dictionary<string, ChirpGateway>();
            foreach (ChirpGateway g in ssel.Values)
            {
                gateways[g.GatewayId ?? ""] = g;
            }

            var browserForm = new GatewayBrowserForm(Connection, gateways);

            // On OK, the tree is rebuilt from the picked gateways alone, so rows that were not
            // picked disappear. Null picks are skipped.
            if (browserForm.ShowDialog() == DialogResult.OK) {

                ChirpGatewayList chirpGatewayList = new ChirpGatewayList();
                foreach (ChirpGateway gateway in browserForm._SelectedGateways.Values) {
                    if (gateway != null) {
                        // The order matters: GetId and GetName both match on GatewayId against the
                        // loaded entries. A known gateway keeps its old ID and name; an unknown
                        // one gets a new ID and keeps its own name.
                        gateway.ID = GetId(gateway.GatewayId);
                        gateway.Name = GetName(gateway);
                        chirpGatewayList.AddCandidate(gateway);
                    }
                }

                ChirpGatewayListToTreeList(chirpGatewayList, treeList1);
            }
        }

        /// <summary>
        /// Returns the Name of the first loaded entry with an equal GatewayId. If none matches, it
        /// returns the gateway's own Name.
        /// </summary>
        private string GetName(ChirpGateway gateway)
        {
            foreach (ChirpGateway existing in _ChirpGatewayEntryList.Values)
            {
                if (existing.GatewayId.Equals(gateway.GatewayId))
                    return existing.Name;
            }

            return gateway.Name;
        }

        /// <summary>
        /// Returns the ID of the first loaded entry whose GatewayId equals id. If none matches, it
        /// returns a fresh ID.
        /// </summary>
        private int GetId(string id) {
            foreach (ChirpGateway existing in _ChirpGatewayEntryList.Values){
                if (existing.GatewayId.Equals(id))
                    return existing.ID;                
            }

            // Post-increment: if _NextEntryID is 8, this call returns 8 and the next call will see
            // 9.
            return _NextEntryID++;
        }
    }

}
