/*
 * Edits a list of DigitalStrom channels as rows of a DevExpress tree list. Channels come in
 * through the EditValue setter, which clones them into _DigitalStromChannelEntryList and draws
 * them with DigitalStromChannelListToTreeList. The getter rebuilds a fresh list from the rows
 * through TreeListToDigitalStromChannelList. Rows can also be replaced from an XML file or by a
 * live discovery against the server in ServerData, and both paths run PreserveIds first, so
 * channels that match the loaded list keep their ID and SPID. Groups, sensor types and output
 * channels are stored in cells as semicolon-joined strings, and each formatter has a parser that
 * reads it back.
 */
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.ComponentUtils.DigitalStrom;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DigitalStrom;

namespace Sydefen.Editors.DigitalStrom
{
	/// <summary>
	/// Zusammenfassung für DigitalStromChannelListEditorForm.
	/// </summary>
	public class DigitalStromChannelListEditorForm : DevExpress.XtraEditors.XtraForm
	{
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
        /// <summary>
        /// Next ID given to a channel that has no matching stored channel. The EditValue setter
        /// raises it to one above the highest key, and PreserveIds recomputes it from 1.
        /// </summary>
        private int _NextEntryID = 0;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceID;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcZone;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcZoneId;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit4;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDevice;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcGroup;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit4;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit5;

        /// <summary>
        /// Names passed to the channel-name generator when a name cell is validated. The EditValue
        /// setter fills it, and the getter copies it into the returned list.
        /// </summary>
        private StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();

		/// <summary>
		/// Baseline of the channels last passed to EditValue, held as clones. PreserveIds matches
		/// imported channels against it. Grid edits and deletions never change it.
		/// </summary>
		private DigitalStromChannelList _DigitalStromChannelEntryList = new DigitalStromChannelList();
        /// <summary>
        /// Connection settings, credentials and token for Import, taken from EditValue and handed
        /// back unchanged. Import passes ApplicationToken by ref, so a discovery run can change the
        /// token stored here.
        /// </summary>
        private DigitalStromServerData ServerData;
        /// <summary>
        /// One "dsid;name" string per circuit, filled by Import. It must be non-null when EditValue
        /// is read, because the getter copies it.
        /// </summary>
        private List<string> Meters;
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcNoOfSensors;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPollSensors;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_PollSensors;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSensorTypes;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcChannelType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceDsUid;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcOutputChannels;
        /// <summary>
        /// Set only when a row is deleted; btnCancel_Click reads it to decide whether to ask before
        /// closing.
        /// </summary>
        private bool _Modified = false;
        /// <summary>
        /// Wait form shown while Import talks to the server. Every failure branch and the end of
        /// Import close it if it is visible.
        /// </summary>
        private DevExpress.XtraSplashScreen.SplashScreenManager spm;

		public DigitalStromChannelListEditorForm()
		{
			InitializeComponent();
		}

		public void repositoryItemComboBox1_EditValueChanged(object sender, System.EventArgs e)
		{

		}

		/// <summary>
		/// Rows and the list are converted on each access: reading builds the list from the grid,
		/// and writing replaces the grid.
		/// </summary>
		public DigitalStromChannelList EditValue
		{
			get
			{
				// A new list is built on every read, so the caller gets a snapshot that later grid
				// edits do not touch.
				DigitalStromChannelList csel = new DigitalStromChannelList();
				TreeListToDigitalStromChannelList(treeList1.Nodes, csel);
                csel.ServerData = this.ServerData;
                csel.Meters = new List<string>(this.Meters);
                csel.UnallowedNames = new StringList();
                if (_UnallowedNames  != null)
                {
                    csel.UnallowedNames.AddRange(_UnallowedNames);
                }
				return csel;
			}
			set
			{
				// A null value leaves the form and its baseline unchanged.
				if (value != null)
				{
					// Cleared first so that assigning a second list does not mix with the first.
					_DigitalStromChannelEntryList.Clear();
                    _DigitalStromChannelEntryList.ServerData = value.ServerData;

                    this.Meters = new List<string>(value.Meters);
                    this.ServerData = value.ServerData;

					foreach(string key in value.Keys)
					{
						// The clone keeps the baseline used by PreserveIds apart from objects the
						// caller still holds.
						_DigitalStromChannelEntryList.Add(key, (DigitalStromChannel)value[key].Clone());

						// Keys must be decimal integer strings; a key that is not one throws here
						// and leaves the setter half done.
						int id = Convert.ToInt32(key);

						if(id > _NextEntryID)
							_NextEntryID = id;
					}

					// Ends one above the highest key. Keys "3" and "7" on a new form give 7 and
					// then 8; an empty list gives 1.
					_NextEntryID++;

                    DigitalStromChannelListToTreeList(_DigitalStromChannelEntryList, treeList1);

                    _UnallowedNames.Clear();
                    if (value.UnallowedNames  != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
				}
			}
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Column order in treeList1.Columns.AddRange must match the object array built in
		/// DigitalStromChannelListToTreeList, because cells are written by position and read back
		/// by column AbsoluteIndex.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DigitalStromChannelListEditorForm));
            this.spm = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::Sydefen.Editors.WaitForm1), true, true);
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcZone = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcZoneId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcDevice = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDeviceID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcDeviceDsUid = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcGroup = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit4 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcNoOfSensors = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSensorTypes = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcPollSensors = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_PollSensors = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcChannelType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.repositoryItemSpinEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemSpinEdit5 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcOutputChannels = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_PollSensors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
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
            this.barButtonItem3});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 8;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
            // 
            // btnNew
            // 
            resources.ApplyResources(this.btnNew, "btnNew");
            this.btnNew.Glyph = ((System.Drawing.Image)(resources.GetObject("btnNew.Glyph")));
            this.btnNew.Id = 0;
            this.btnNew.Name = "btnNew";
            this.btnNew.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Glyph = ((System.Drawing.Image)(resources.GetObject("btnDelete.Glyph")));
            this.btnDelete.Id = 1;
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnHelp
            // 
            this.btnHelp.Glyph = ((System.Drawing.Image)(resources.GetObject("btnHelp.Glyph")));
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 7;
            this.barButtonItem3.Name = "barButtonItem3";
            this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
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
            // bar2
            // 
            this.bar2.BarName = "Custom 2";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.FloatLocation = new System.Drawing.Point(40, 184);
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcZone,
            this.tcZoneId,
            this.tcDevice,
            this.tcDeviceID,
            this.tcDeviceDsUid,
            this.tcGroup,
            this.tcNoOfSensors,
            this.tcSensorTypes,
            this.tcPollSensors,
            this.tcChannelType,
            this.tcOutputChannels,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemSpinEdit1,
            this.repositoryItemSpinEdit2,
            this.repositoryItemComboBox2,
            this.repositoryItemSpinEdit3,
            this.repositoryItemTextEdit2,
            this.repositoryItemSpinEdit4,
            this.repositoryItemTextEdit3,
            this.repositoryItemTextEdit4,
            this.repositoryItemSpinEdit5,
            this.repositoryItemCheckEdit_PollSensors});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEdit1;
            this.tcName.FieldName = "treeListColumn1";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Mask.EditMask = resources.GetString("repositoryItemTextEdit1.Mask.EditMask");
            this.repositoryItemTextEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.SaveLiteral")));
            this.repositoryItemTextEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ValidateOnEnterKey = true;
            this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcZone
            // 
            resources.ApplyResources(this.tcZone, "tcZone");
            this.tcZone.ColumnEdit = this.repositoryItemTextEdit2;
            this.tcZone.FieldName = "Zone";
            this.tcZone.Name = "tcZone";
            this.tcZone.OptionsColumn.AllowEdit = false;
            this.tcZone.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            this.repositoryItemTextEdit2.ReadOnly = true;
            // 
            // tcZoneId
            // 
            resources.ApplyResources(this.tcZoneId, "tcZoneId");
            this.tcZoneId.ColumnEdit = this.repositoryItemSpinEdit4;
            this.tcZoneId.FieldName = "Zone ID";
            this.tcZoneId.Name = "tcZoneId";
            this.tcZoneId.OptionsColumn.AllowEdit = false;
            this.tcZoneId.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemSpinEdit4
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit4, "repositoryItemSpinEdit4");
            this.repositoryItemSpinEdit4.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit4.Name = "repositoryItemSpinEdit4";
            this.repositoryItemSpinEdit4.ReadOnly = true;
            // 
            // tcDevice
            // 
            resources.ApplyResources(this.tcDevice, "tcDevice");
            this.tcDevice.ColumnEdit = this.repositoryItemTextEdit3;
            this.tcDevice.FieldName = "Device";
            this.tcDevice.Name = "tcDevice";
            this.tcDevice.OptionsColumn.AllowEdit = false;
            this.tcDevice.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemTextEdit3
            // 
            resources.ApplyResources(this.repositoryItemTextEdit3, "repositoryItemTextEdit3");
            this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
            this.repositoryItemTextEdit3.ReadOnly = true;
            // 
            // tcDeviceID
            // 
            resources.ApplyResources(this.tcDeviceID, "tcDeviceID");
            this.tcDeviceID.ColumnEdit = this.repositoryItemSpinEdit1;
            this.tcDeviceID.FieldName = "Device ID";
            this.tcDeviceID.Name = "tcDeviceID";
            this.tcDeviceID.OptionsColumn.AllowEdit = false;
            this.tcDeviceID.OptionsColumn.AllowMove = false;
            this.tcDeviceID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDeviceID.OptionsColumn.ReadOnly = true;
            this.tcDeviceID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit1.IsFloatValue = false;
            this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
            this.repositoryItemSpinEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEdit1.Mask.IgnoreMaskBlank")));
            this.repositoryItemSpinEdit1.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEdit1.Mask.MaskType")));
            this.repositoryItemSpinEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEdit1.Mask.SaveLiteral")));
            this.repositoryItemSpinEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEdit1.Mask.ShowPlaceHolders")));
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            247,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // tcDeviceDsUid
            // 
            resources.ApplyResources(this.tcDeviceDsUid, "tcDeviceDsUid");
            this.tcDeviceDsUid.FieldName = "dsUID";
            this.tcDeviceDsUid.Name = "tcDeviceDsUid";
            this.tcDeviceDsUid.OptionsColumn.AllowEdit = false;
            this.tcDeviceDsUid.OptionsColumn.ReadOnly = true;
            // 
            // tcGroup
            // 
            resources.ApplyResources(this.tcGroup, "tcGroup");
            this.tcGroup.ColumnEdit = this.repositoryItemTextEdit4;
            this.tcGroup.FieldName = "Group";
            this.tcGroup.Name = "tcGroup";
            this.tcGroup.OptionsColumn.AllowEdit = false;
            this.tcGroup.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemTextEdit4
            // 
            resources.ApplyResources(this.repositoryItemTextEdit4, "repositoryItemTextEdit4");
            this.repositoryItemTextEdit4.Name = "repositoryItemTextEdit4";
            this.repositoryItemTextEdit4.ReadOnly = true;
            // 
            // tcNoOfSensors
            // 
            resources.ApplyResources(this.tcNoOfSensors, "tcNoOfSensors");
            this.tcNoOfSensors.FieldName = "Number of Sensor Values";
            this.tcNoOfSensors.Name = "tcNoOfSensors";
            this.tcNoOfSensors.OptionsColumn.AllowEdit = false;
            this.tcNoOfSensors.OptionsColumn.ReadOnly = true;
            // 
            // tcSensorTypes
            // 
            resources.ApplyResources(this.tcSensorTypes, "tcSensorTypes");
            this.tcSensorTypes.FieldName = "Sensor Types";
            this.tcSensorTypes.Name = "tcSensorTypes";
            this.tcSensorTypes.OptionsColumn.AllowEdit = false;
            this.tcSensorTypes.OptionsColumn.ReadOnly = true;
            // 
            // tcPollSensors
            // 
            resources.ApplyResources(this.tcPollSensors, "tcPollSensors");
            this.tcPollSensors.ColumnEdit = this.repositoryItemCheckEdit_PollSensors;
            this.tcPollSensors.FieldName = "Poll Sensors";
            this.tcPollSensors.Name = "tcPollSensors";
            // 
            // repositoryItemCheckEdit_PollSensors
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_PollSensors, "repositoryItemCheckEdit_PollSensors");
            this.repositoryItemCheckEdit_PollSensors.Name = "repositoryItemCheckEdit_PollSensors";
            // 
            // tcChannelType
            // 
            resources.ApplyResources(this.tcChannelType, "tcChannelType");
            this.tcChannelType.FieldName = "Channel Type";
            this.tcChannelType.Name = "tcChannelType";
            this.tcChannelType.OptionsColumn.AllowEdit = false;
            this.tcChannelType.OptionsColumn.ReadOnly = true;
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
            // repositoryItemSpinEdit2
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
            this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit2.Mask.EditMask = resources.GetString("repositoryItemSpinEdit2.Mask.EditMask");
            this.repositoryItemSpinEdit2.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEdit2.Mask.IgnoreMaskBlank")));
            this.repositoryItemSpinEdit2.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEdit2.Mask.MaskType")));
            this.repositoryItemSpinEdit2.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEdit2.Mask.SaveLiteral")));
            this.repositoryItemSpinEdit2.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEdit2.Mask.ShowPlaceHolders")));
            this.repositoryItemSpinEdit2.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            // 
            // repositoryItemComboBox2
            // 
            resources.ApplyResources(this.repositoryItemComboBox2, "repositoryItemComboBox2");
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons"))))});
            this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            // 
            // repositoryItemSpinEdit3
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit3, "repositoryItemSpinEdit3");
            this.repositoryItemSpinEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit3.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.repositoryItemSpinEdit3.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit3.Name = "repositoryItemSpinEdit3";
            // 
            // repositoryItemSpinEdit5
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit5, "repositoryItemSpinEdit5");
            this.repositoryItemSpinEdit5.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEdit5.Name = "repositoryItemSpinEdit5";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox1_EditValueChanged);
            // 
            // tcOutputChannels
            // 
            resources.ApplyResources(this.tcOutputChannels, "tcOutputChannels");
            this.tcOutputChannels.FieldName = "Output Channels";
            this.tcOutputChannels.Name = "tcOutputChannels";
            this.tcOutputChannels.OptionsColumn.AllowEdit = false;
            this.tcOutputChannels.OptionsColumn.ReadOnly = true;
            // 
            // DigitalStromChannelListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "DigitalStromChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_PollSensors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		private void btnNew_ItemClick( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
		{
		}

		/// <summary>
		/// Only the focused row is removed. The channel stays in _DigitalStromChannelEntryList, so
		/// a later import can still match it and reuse its ID.
		/// </summary>
		private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				if (treeList1.FocusedNode != null)
				{
					treeList1.Nodes.Remove(treeList1.FocusedNode);
                    // Marks the form changed so that Cancel asks before discarding.
                    _Modified = true;
				}
			}
			catch (Exception ex)
			{
				Sydefen.Utils.MsgBoxes.Error(ex.Message);
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Converts every root node back into a DigitalStromChannel, reading cells by column index
		/// and parsing the string cells with the Get...List helpers. The result is keyed by the
		/// ID's decimal string, the same form the EditValue setter parses.
		/// </summary>
		public void TreeListToDigitalStromChannelList(TreeListNodes nodes, DigitalStromChannelList ssel)
		{
			// The target is cleared first, so the result holds only what is in the grid now.
			ssel.Clear();

            foreach (TreeListNode node in nodes)
			{
                DigitalStromChannel csel = new DigitalStromChannel();

                try
                {
                    // A null name cell leaves the channel's default name in place.
                    string name = (string)node.GetValue(this.tcName.AbsoluteIndex);

                    if (name != null)
                        csel.Name = name;

                    csel.ZoneName = Convert.ToString(node.GetValue(this.tcZone.AbsoluteIndex));
                    csel.ZoneId = Convert.ToInt32(node.GetValue(this.tcZoneId.AbsoluteIndex));

                    csel.DeviceName = Convert.ToString(node.GetValue(this.tcDevice.AbsoluteIndex));
                    csel.DeviceID = Convert.ToString(node.GetValue(this.tcDeviceID.AbsoluteIndex));
                    csel.DeviceDSUID = Convert.ToString(node.GetValue(this.tcDeviceDsUid.AbsoluteIndex));
                    csel.Groups = GetGroupList(Convert.ToString(node.GetValue(this.tcGroup.AbsoluteIndex)));
                    // Convert turns an empty (null) cell into 0 or false here, rather than
                    // failing.
                    csel.NoOfSensors = Convert.ToInt16(node.GetValue(this.tcNoOfSensors.AbsoluteIndex));
                    csel.PollSensors = Convert.ToBoolean(node.GetValue(this.tcPollSensors.AbsoluteIndex));
                    csel.SensorTypes = GetSensorTypesList(Convert.ToString(node.GetValue(this.tcSensorTypes.AbsoluteIndex)));
                    csel.ChannelType = this.GetChannelTypeEnumValue(Convert.ToString(node.GetValue(this.tcChannelType.AbsoluteIndex)));
                    csel.OutputChannels = this.GetOutputChannelList(Convert.ToString(node.GetValue(this.tcOutputChannels.AbsoluteIndex)));
                    // SPID and ID use direct casts, so these cells must hold a SharedPropertyID
                    // and a boxed int. Any other content throws, and the row is skipped.
                    csel.SPID = (Sydefen.Definitions.IDs.SharedPropertyID)node.GetValue(this.tcSPID.AbsoluteIndex);
                    csel.ID = (int)node.GetValue(this.tlcID.AbsoluteIndex);

                    ssel.Add(csel.ID.ToString(), csel);
                }
                catch(Exception)
                {
                    // A row that fails is traced and dropped; the remaining rows are still
                    // converted.
                    Sydefen.Definitions.SimpleTrace.Error("Error adding channel " + csel.Name +  " to the new list.");
                }
			}
		}

        /// <summary>
        /// Creates a list of all selected sensorcodes.
        /// </summary>
        private List<byte> GetSensorTypesList(string representation)
        {
            // Reverses GetSensorTypeString: "9(A);50(B)" gives [9, 50]. An empty cell gives an
            // empty list, because Convert.ToByte("") throws and the entry is skipped.
            List<byte> result = new List<byte>();
            string[] split = representation.Split(new char[] { ';' });

            foreach (string s in split)
            {
                // Splitting on the parentheses leaves the numeric code in element 0.
                string[] groupElements = s.Split(new char[] { '(', ')' });

                try
                {                    
                    // Entries that are not numbers, or are above 255, throw and are dropped by the
                    // empty catch.
                    byte val = Convert.ToByte(groupElements[0]);
                    result.Add(val);
                }
                catch { }
            }

            return result;
        }

        private List<string> GetOutputChannelList(string representation)
        {
            // Reverses GetOutputChannelsString by splitting on ';'. An empty cell yields a single
            // empty entry.
            List<string> result = new List<string>(representation.Split(new char[] { ';' }));
            return result;
        }

		/// <summary>
		/// Replaces every row of treeList1 with the channels of ssel. Rows are ordered by
		/// CompareStringsWithDigits, not by key.
		/// </summary>
		public void DigitalStromChannelListToTreeList(DigitalStromChannelList ssel, TreeList tl)
		{
            // Clearing first makes this a full replacement, so rows not in ssel disappear from the
            // grid.
            treeList1.Nodes.Clear();

			treeList1.SuspendLayout();
			// Appends are batched between BeginUnboundLoad and EndUnboundLoad, and the tree is
			// refreshed once at the end.
			treeList1.BeginUnboundLoad();
			ArrayList arrayList = new ArrayList();

			foreach (string key in ssel.Keys) 
			{
                DigitalStromChannel csel = ssel[key];
				arrayList.Add(csel);
			}

			// The comparer orders the channel objects, so the display order does not depend on the
			// order of the dictionary keys.
			IComparer comparer = new CompareStringsWithDigits();
			arrayList.Sort(comparer);

            for (int i = 0; i < arrayList.Count; i++)
            {
                DigitalStromChannel csel = (DigitalStromChannel)arrayList[i];

                // Values follow the column order Name, Zone, Zone ID, Device, Device ID, dsUID,
                // Group, sensor count, sensor types, poll flag, channel type, output channels, in
                // use, SPID, ID. Parent -1 puts every row at the root.
                treeList1.AppendNode(new object[] {
                                    csel.Name,
                                    csel.ZoneName,
                                    csel.ZoneId,
                                    csel.DeviceName,
                                    csel.DeviceID,
                                    csel.DeviceDSUID,
                                    GetGroupsRepresentation(csel.Groups),
                                    csel.NoOfSensors,
                                    this.GetSensorTypeString(csel.SensorTypes),
                                    csel.PollSensors,
                                    GetChannelTypeStringValue(csel.ChannelType),
                                    this.GetOutputChannelsString(csel.OutputChannels),
                                    csel.GetInUse(),
                                    csel.SPID,
                                    csel.ID }, -1);
            }

			treeList1.EndUnboundLoad();
			treeList1.ResumeLayout();
			treeList1.Refresh();
		}

        /// <summary>
        /// Builds "code(name)" entries joined by ';'. Two codes a and b give "a(A);b(B)", where
        /// each name is the DeviceSensorTypes name of the code.
        /// </summary>
        private object GetSensorTypeString(List<byte> sensors)
        {
            string value = "";

            foreach (byte b in sensors)
            {
                int code = b;
                // Codes not defined in DeviceSensorTypes are labelled with -1 cast to the enum,
                // and keep their numeric code in front.
                DeviceSensorTypes type = unchecked((DeviceSensorTypes)(-1));

                if (Enum.IsDefined(typeof(DeviceSensorTypes), code))
                {
                    type = (DeviceSensorTypes)code;
                }

                // The separator is written only between entries, so the string never ends with
                // ';'.
                if (value != "")
                {
                    value += ";";
                }

                value += code.ToString() + "(" + type.ToString() + ")";
            }

            return value;
        }

        /// <summary>
        /// Joins channel names with ';'. A name containing ';' comes back as several entries after
        /// GetOutputChannelList.
        /// </summary>
        private object GetOutputChannelsString(List<string> channels)
        {
            string value = "";

            foreach (string ch in channels)
            {
                if (value != "")
                {
                    value += ";";
                }

                value += ch;
            }

            return value;
        }

		/// <summary>
		/// Maps a channel-type display string back to the enum. Any unrecognised string, including
		/// an empty one, yields UnspecifiedDevice.
		/// </summary>
		private ChannelTypes GetChannelTypeEnumValue(string sValue)
		{
			ChannelTypes function = ChannelTypes.UnspecifiedDevice;

            if (sValue == Sydefen.Resources.InvisibleRes.ENUM_DIGITALSTROM_CHANNELTYPE_OTHER)
            {
                function = ChannelTypes.Other;
            }
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_DIGITALSTROM_CHANNELTYPE_UNSPECIFIEDDEVICE)
            {
                function = ChannelTypes.UnspecifiedDevice;
            }
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_DIGITALSTROM_CHANNELTYPE_ZONEGROUPSENSOR)
            {
                function = ChannelTypes.ZoneGroupSensor;
            }

			return function;
		}

		/// <summary>
		/// Inverse of GetChannelTypeEnumValue. Enum values without a case give an empty string,
		/// which maps back to UnspecifiedDevice.
		/// </summary>
		private string GetChannelTypeStringValue(ChannelTypes function)
		{
			string stringValue = String.Empty;

		    	switch (function)
			{
                case ChannelTypes.Other:
                    stringValue = Sydefen.Resources.InvisibleRes.ENUM_DIGITALSTROM_CHANNELTYPE_OTHER;
                    break;
                case ChannelTypes.UnspecifiedDevice:
                    stringValue = Sydefen.Resources.InvisibleRes.ENUM_DIGITALSTROM_CHANNELTYPE_UNSPECIFIEDDEVICE;
                    break;
                case ChannelTypes.ZoneGroupSensor:
                    stringValue = Sydefen.Resources.InvisibleRes.ENUM_DIGITALSTROM_CHANNELTYPE_ZONEGROUPSENSOR;
                    break;
			}

			return stringValue;
		}

		/// <summary>
		/// Serializes the channels currently in the grid to XML. ServerData, Meters and
		/// UnallowedNames are not copied onto the serialized list.
		/// </summary>
		private void ExportToFile()
		{
			SaveFileDialog sdlg = new SaveFileDialog();
			sdlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
			sdlg.DefaultExt = "xml";

			if (sdlg.ShowDialog() == DialogResult.OK)
			{
				// Schreiben der Objekte in eine XML-Datei.
				DigitalStromChannelList objPersonCol = new DigitalStromChannelList();
				TreeListToDigitalStromChannelList(treeList1.Nodes, objPersonCol);
				
				System.IO.TextWriter write = null;

				try
				{
					// An existing file at the chosen path is overwritten.
					write = new System.IO.StreamWriter(sdlg.FileName);
					System.Xml.Serialization.XmlSerializer ser = new System.Xml.Serialization.XmlSerializer(objPersonCol.GetType());
					ser.Serialize(write, objPersonCol);
				}
				catch (Exception ex)
				{
					// The error is both shown and traced; the finally block closes the writer in
					// either case.
					MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("Digitalstrom Channel Editor: Error exporting channels/events." + ex.ToString());
				}
				finally
				{
					// Den Stream wieder schließen.
					if(write!=null) write.Close();
				}
			}
		}

		/// <summary>
		/// Loads a list from XML, renumbers it against the baseline with PreserveIds, and replaces
		/// the grid. Failures are only traced, and the grid stays as it was.
		/// </summary>
		private void ImportFromFile()
		{
			System.IO.TextReader textRead = null;

			OpenFileDialog odlg = new OpenFileDialog();
			DigitalStromChannelList objPersonCol = new DigitalStromChannelList();

			odlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
			odlg.DefaultExt = "xml";

			if (odlg.ShowDialog() == DialogResult.OK)
			{
				try
				{
					textRead = new System.IO.StreamReader(odlg.FileName);
					System.Xml.Serialization.XmlSerializer xs = new System.Xml.Serialization.XmlSerializer(objPersonCol.GetType());
					objPersonCol = (DigitalStromChannelList)xs.Deserialize(textRead);

                    // Must run before the list is displayed, so the rows carry the baseline's IDs
                    // and SPIDs wherever a channel matches.
                    PreserveIds(objPersonCol);

					DigitalStromChannelListToTreeList(objPersonCol, treeList1); 
				}
				catch (Exception ex)
				{
                    SimpleTrace.Error("Digitalstrom Channel Editor - Error importing channels: " + ex.Message);
				}
			}
		}

        /// <summary>
        /// Gives each channel in ssel its final ID and SPID. Channels that match the baseline by
        /// device, by zone group sensor, or by name and zone reuse the baseline's values. The
        /// others get fresh ones.
        /// </summary>
        private void PreserveIds(DigitalStromChannelList ssel)
        {
            // Starts at 1 and rises above the highest ID in both lists. Incoming IDs 0 to 4 with a
            // stored maximum of 10 give 11.
            _NextEntryID = 1;

            // find next free ID
            foreach (DigitalStromChannel csel in ssel.Values)
            {
                if (csel.ID >= _NextEntryID)
                {
                    _NextEntryID = csel.ID + 1;
                }
            }

            // The baseline is included so that fresh IDs never collide with IDs already in use.
            foreach (DigitalStromChannel csel in _DigitalStromChannelEntryList.Values)
            {
                if (csel.ID >= _NextEntryID)
                {
                    _NextEntryID = csel.ID + 1;
                }
            }

            // check every file channel if type exists
            // update its ID and SPID if it exists,
            // otherwise create new entry and generate new ID and SPID
            List<int> usedIds = new List<int>();
            // Only a matched channel inherits the old ID and SPID; an unmatched one gets the next
            // free ID and a new SPID. usedIds stops two incoming channels from taking the same old
            // ID; the second one gets a fresh ID and a new SPID.
            foreach (DigitalStromChannel csel in ssel.Values)
            {
                DigitalStromChannel oldChannel = null;
                // find device type device uid
                if (csel.ChannelType == ChannelTypes.UnspecifiedDevice)
                {
                    foreach (DigitalStromChannel channel in _DigitalStromChannelEntryList.Values)
                    {
                        bool bMatch = false;

                        // An empty incoming DeviceID never counts as a match, so two blank IDs do
                        // not pair up. The dsUID test below uses the same guard.
                        if (!String.IsNullOrEmpty(csel.DeviceID))
                        {
                            bMatch = csel.DeviceID == channel.DeviceID;
                        }

                        bool bMatchDsUid = false;
                        if (!String.IsNullOrEmpty(csel.DeviceDSUID))
                        {
                            bMatchDsUid = csel.DeviceDSUID == channel.DeviceDSUID;
                        }

                        // Either identifier is enough, but the zone must be the same too.
                        if (bMatch | bMatchDsUid)
                        {
                            if (csel.ZoneId == channel.ZoneId)
                            {
                                oldChannel = channel;
                                break;
                            }
                        }

                    }
                }
                else if (csel.ChannelType == ChannelTypes.ZoneGroupSensor)
                {
                    foreach (DigitalStromChannel channel in _DigitalStromChannelEntryList.Values)
                    {
                        // oldGroup is the first group key of the incoming channel and newGroup
                        // that of the stored one; each is -1 when there are no groups.
                        long oldGroup = -1;
                        foreach (long l in csel.Groups.Keys)
                        {
                            oldGroup = l;
                            break;
                        }

                        long newGroup = -1;
                        foreach (long l in channel.Groups.Keys)
                        {
                            newGroup = l;
                            break;
                        }

                        // Only the first sensor type is compared, and 0 stands for none.
                        byte oldType = 0;
                        if(csel.SensorTypes.Count > 0)
                        {
                            oldType = csel.SensorTypes[0];
                        }

                        byte newType = 0;
                        if (channel.SensorTypes.Count > 0)
                        {
                            newType = channel.SensorTypes[0];
                        }

                        // Match conditions for new and old channels: Zone, Sensor value channels
                        if (csel.ZoneId == channel.ZoneId && oldGroup == newGroup && oldType == newType)
                        {
                            // found a match: link the existing channel to the new channel data
                            oldChannel = channel;
                            break;
                        }                     
                    }
                }

                // no direct match with updated implementation in places with 
                // DeviceID == null
                if(oldChannel == null)
                { 
                    // The name and zone fallback is used only when the incoming channel has no
                    // DeviceID and nothing matched above.
                    if (String.IsNullOrEmpty(csel.DeviceID))
                    {
                        foreach (DigitalStromChannel channel in _DigitalStromChannelEntryList.Values)
                        {
                            if (csel.Name == channel.Name && csel.ZoneId == channel.ZoneId)
                            {
                                oldChannel = channel;
                                break;
                            }
                        }
                    }
                }

                // channel already exists
                if (oldChannel != null)
                {
                    // use the old ChannelId: if this id is already taken there is an conflict (two entries in the import)
                    csel.SetSPID(oldChannel.GetSPID());

                    // If two incoming channels match stored ID 5, the first gets 5 and the second
                    // gets _NextEntryID.
                    if (!usedIds.Contains(oldChannel.ID))
                    {
                        csel.ID = oldChannel.ID;
                        usedIds.Add(oldChannel.ID);
                    }
                    else
                    {
                        // assuming the current csel is a new or unique one, provide it with a new id
                        csel.ID = _NextEntryID++;
                        // Replaces the SPID copied just above, so the duplicate does not share an
                        // SPID with the first match.
                        csel.SetSPID(new Sydefen.Definitions.IDs.SharedPropertyID());
                    }
                }
                else
                {
                    // channel does not exist. Provide it with a new id.
                    csel.ID = _NextEntryID++;
                    csel.SetSPID(new Sydefen.Definitions.IDs.SharedPropertyID());
                }
            }
        }

		/// <summary>
		/// The Cancel button already has DialogResult Cancel; this handler can change it. After a
		/// deletion, a Yes answer closes with Cancel and any other answer closes with OK. Without a
		/// deletion it always closes with Cancel.
		/// </summary>
		private void btnCancel_Click( object sender, System.EventArgs e )
		{
			try
			{
                if (this._Modified)
                {
                    System.Windows.Forms.DialogResult res = Sydefen.Utils.DataChanged.CheckYesNo(this);

                    if (res == System.Windows.Forms.DialogResult.Yes)
                    {
                        this.DialogResult = DialogResult.Cancel;
                    }
                    else
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                }
                else
                {
                    this.DialogResult = DialogResult.Cancel;
                }
			}
			catch(Exception ex)
			{
				Sydefen.Utils.MsgBoxes.Error(ex.Message);
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// The typed name is replaced by the one EditorUtils.GenerateChannelName returns, given the
		/// tree, the name column, the base name, _UnallowedNames and "000". Validation is never
		/// cancelled.
		/// </summary>
		private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// A non-string value throws here; the exception is traced and the cell keeps what
				// was typed.
				string channelName = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
				((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, 
                    this.tcName.AbsoluteIndex, channelName, 
                    Sydefen.Resources.InvisibleRes.DIGITALSTROM_CHANNEL_NAME_BASE,
                    this._UnallowedNames, "000");
			}
			catch (Exception ex)
			{
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// e.Cancel is left alone, so whether a cell can be edited depends only on each column's
		/// AllowEdit and ReadOnly settings.
		/// </summary>
		private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TreeListNode tn = this.treeList1.FocusedNode;
			int colIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
		}

		private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{

			}

		/// <summary>
		/// Runs the live discovery against the DigitalStrom server.
		/// </summary>
		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            Import();
		}

		private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
                ExportToFile();
		}

        /// <summary>
        /// Imports channels from an XML file written by ExportToFile.
        /// </summary>
        private void barButtonItem3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ImportFromFile();
        }

        /// <summary>
        /// Discovers channels in four steps: connect, read the apartment structure for device
        /// channels, read the property tree for zone group sensors, then renumber and display them.
        /// After that it reads the circuits and rebuilds Meters.
        /// </summary>
        private void Import()
        {
            // While testMode is false, each server read is made live. The else branches instead
            // ask for a saved response file.
            bool testMode = false;
            DigitalStromChannelList dssel = new DigitalStromChannelList();

            // Built from ServerData.Connection, so ServerData must have been set through EditValue
            // before Import runs.
            Sydefen.ComponentUtils.DigitalStrom.DigitalStromWrapper dssWrapper = new DigitalStromWrapper(this.ServerData.Connection.Server, this.ServerData.Connection.Port, this.ServerData.Connection.Timeout, 0, this.ServerData.Connection.AcceptAllCertificates);

            string rawData = "";    
            if (!testMode)
            {
                // If connecting fails, the error and raw response are shown and Import returns
                // before the wait form appears.
                if (!dssWrapper.Init(this.ServerData.User, this.ServerData.Password, "Sydefen", false, ref this.ServerData.ApplicationToken,  out rawData))
                {

                    MsgBoxes.Error("Error connecting to dss Server. " + rawData);

                    return;
                }
            }

            // First use appartment structure to access zones and devices
            ApartmentGetStructureApartmentData appDat = new ApartmentGetStructureApartmentData();

            // From here on, each error branch closes the wait form before showing its message.
            this.spm.ShowWaitForm();

            bool result = false;
            if (!testMode)
            {
                // The raw response is saved to dssStructure.txt under the export path. Save errors
                // are swallowed, so they never stop the import.
                result = dssWrapper.Appartment_GetStructure(out appDat, out rawData);

                try
                {
                    string path = Sydefen.Definitions.Paths.PathDef.CommonAppDataExportPath;

                    // new raw data read: save it
                    if (rawData != null)
                    {
                        if (!System.IO.Directory.Exists(path))
                        {
                            System.IO.Directory.CreateDirectory(path);
                        }

                        System.IO.File.WriteAllText(path + "\\" + "dssStructure.txt", rawData);
                    }
                }
                catch { }
            }
            else
            {
                OpenFileDialog odlg = new OpenFileDialog();

                if (odlg.ShowDialog() == DialogResult.OK)
                {
                    result = dssWrapper.Appartment_GetStructureFromFile(odlg.FileName, out appDat, out rawData);
                }
            }


            // If the structure read fails, no channels are built and the grid is left as it was.
            // The circuit read below still runs.
            if (!result)
            {
                if (this.spm.IsSplashFormVisible)
                {
                    this.spm.CloseWaitForm();
                }

              
                Sydefen.Utils.MsgBoxes.Error("Error reading apartment data.");
            }
            else
            {
                string installationName = dssWrapper.InstallationName;

                // A group table covering every zone, built first so that a device whose group is
                // missing from its own zone can borrow a name from another zone. The first name
                // seen for each ID wins.
                Dictionary<int, string> dssGlobalGroups = new Dictionary<int, string>();


                foreach (ApartmentGetStructureZoneData zone in appDat.Zones)
                {
                    // store global definition of all group names
                    foreach (ApartmentGetStructureGroupData group in zone.Groups)
                    {
                        // fix undefined names
                        if (String.IsNullOrEmpty(group.Name))
                        {
                            // Unnamed groups are named after their ID, here and in the per-zone
                            // table.
                            group.Name = group.ID.ToString();
                        }

                        if (!dssGlobalGroups.ContainsKey(group.ID))
                        {
                            dssGlobalGroups.Add(group.ID, PatchUmlaute(group.Name));
                        }
                    }
                }


                foreach (ApartmentGetStructureZoneData zone in appDat.Zones)
                {
                    try
                    {
                        // Zone 0 with an empty name or the name "0" is shown as "All Devices".
                        if (zone.ID == 0) //Broadcast zone. ZoneName missing.
                        {
                            if (zone.Name == "" || zone.Name == "0")
                            {
                                zone.Name = "All Devices";
                            }
                        }

                        if (String.IsNullOrEmpty(zone.Name))
                        {
                            zone.Name = zone.ID.ToString();
                        }

                        Dictionary<int, string> dssgroups = new Dictionary<int, string>();

                        foreach (ApartmentGetStructureGroupData group in zone.Groups)
                        {
                            // fix undefined names
                            if (String.IsNullOrEmpty(group.Name))
                            {
                                group.Name = group.ID.ToString();
                            }

                            if (!dssgroups.ContainsKey(group.ID))
                            {
                                dssgroups.Add(group.ID, PatchUmlaute(group.Name));
                            }
                        }

                        foreach (ApartmentGetStructureDevicesData dev in zone.Devices)
                        {
                            try
                            {
                                // Devices with an empty name are labelled "noName".
                                if (dev.name == "")
                                    dev.name = "noName";

                                DigitalStromChannel csel = new DigitalStromChannel();

                                csel.ChannelType = ChannelTypes.UnspecifiedDevice;

                                if (!String.IsNullOrEmpty(dev.id))
                                {
                                    // Zone "Kitchen", device "Lamp" and id "123" give
                                    // "Kitchen#Lamp (123)". Without an id, the dsUID goes in the
                                    // brackets.
                                    csel.Name = PatchUmlaute(zone.Name) + "#" + PatchUmlaute(dev.name) + " (" + dev.id + ")";
                                }
                                else
                                {
                                    csel.Name = PatchUmlaute(zone.Name) + "#" + PatchUmlaute(dev.name) + " (" + dev.dSUID + ")";
                                }

                                csel.ZoneName = PatchUmlaute(zone.Name);
                                csel.ZoneId = zone.ID;

                                csel.DeviceName = PatchUmlaute(dev.name);
                                csel.DeviceID = dev.id;
                                csel.DeviceDSUID = dev.dSUID;
                                csel.NoOfSensors = dev.sensorInputCount;

                                // Each group name is looked up in the zone's table first, then in
                                // the global table, and is empty if neither has it.
                                foreach (int gid in dev.groups)
                                {
                                    string groupname = "";
                                    if (dssgroups.ContainsKey(gid))
                                    {
                                        groupname = dssgroups[gid];
                                    }
                                    else
                                    {
                                        if (dssGlobalGroups.ContainsKey(gid))
                                        {
                                            groupname = dssGlobalGroups[gid];
                                        }
                                        else
                                        {
                                            groupname = "";
                                        }
                                    }

                                    csel.Groups.Add(gid, groupname);
                                }

                                if (dev.outputChannels != null)
                                {
                                    foreach (OutputChannel oc in dev.outputChannels)
                                    {
                                        csel.OutputChannels.Add(oc.channelName);
                                    }
                                }

                                if (dev.sensors != null)
                                {
                                    foreach (SensorDef sensor in dev.sensors)
                                    {
                                        csel.SensorTypes.Add((byte)sensor.type);
                                    }
                                }

                                // IDs are the running count 0, 1, 2 and so on, and serve as keys.
                                // PreserveIds later changes csel.ID but not the keys, and the grid
                                // and the getter use csel.ID.
                                csel.ID = dssel.Count;
                                dssel.Add(csel.ID.ToString(), csel);
                            }
                            catch (Exception ex)
                            {
                                // A failing device is traced and skipped; the other devices are
                                // still processed.
                                Sydefen.Definitions.SimpleTrace.Error("DigitalStrom Discover-Import: Exception processing device " + dev.name + ": " + ex.Message);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Sydefen.Definitions.SimpleTrace.Error("DigitalStrom Discover-Import: Exception processing zone. " + ex.Message);
                    }
                }

                // Then gather sensor or group data using the property tree access method.
                // Property tree access may provide access to sensor values and auxiliaries for a zone even 
                // if accessing device data directly fails
                PropertyTreeGetZonesGroupsSensorsResponse data = new PropertyTreeGetZonesGroupsSensorsResponse();
                result = false;
                if (!testMode)
                {
                    // The raw response is saved to dssPropertyTreeZoneGroupSensors.txt, and save
                    // errors are ignored.
                    result = dssWrapper.PropertyTree_GetZonesGroupsSensors(out data, out rawData);

                    try
                    {
                        string path = Sydefen.Definitions.Paths.PathDef.CommonAppDataExportPath;

                        // new raw data read: save it
                        if (rawData != null)
                        {
                            if (!System.IO.Directory.Exists(path))
                            {
                                System.IO.Directory.CreateDirectory(path);
                            }

                            System.IO.File.WriteAllText(path + "\\" + "dssPropertyTreeZoneGroupSensors.txt", rawData);
                        }
                    }
                    catch { }
                }
                else
                {
                    OpenFileDialog odlg = new OpenFileDialog();

                    if (odlg.ShowDialog() == DialogResult.OK)
                    {
                        result = dssWrapper.PropertyTree_GetZonesGroupsSensorsFromFile(odlg.FileName, out data, out rawData);
                    }
                }

                // If this read fails, the error is shown, but the device channels from the
                // structure are still renumbered and displayed.
                if (!result)
                {
                    if (this.spm.IsSplashFormVisible)
                    {
                        this.spm.CloseWaitForm();
                    }

                   Sydefen.Utils.MsgBoxes.Error("Error reading Property Tree data.");
                }
                else
                {
                    // We first receive zone id and zone name. If this zone is not 
                    // part of the appartment structure entries it can be populated later on with an import
                    foreach (ZonesGroupsSensorList_Zones zone in data.Data.zones)
                    {
                        if (zone.Groups != null) // if no ZoneGroupSensor Objects have been created for this zone, there are zero groups and zero sensors
                        {
                            foreach (ZonesGroupsSensorList_Group group in zone.Groups)
                            {
                                // Groups without sensors add no channels.
                                if (group.Sensors != null)
                                {
                                    foreach (ZonesGroupsSensorList_Sensor sensor in group.Sensors)
                                    {
                                        DigitalStromChannel csel = new DigitalStromChannel();

                                        try
                                        {
                                            if (zone.ZoneID == 0) //Broadcast zone. ZoneName missing.
                                            {
                                                if (zone.Name == "" || zone.Name == "0")
                                                {
                                                    zone.Name = "All Devices";
                                                }
                                            }

                                            if (zone.Name == "")
                                                zone.Name = zone.ZoneID.ToString();                                    

                                            csel.ChannelType = ChannelTypes.ZoneGroupSensor;
                                            // Zone 3, group 48 and sensor type 9 give
                                            // "ZoneGroupSensor Zone 3 | Group 48 | Type 9 (...)",
                                            // with the type name from DigitalStromSPNameHelper.
                                            // The same text becomes the device name.
                                            csel.Name = csel.DeviceName = "ZoneGroupSensor Zone " + zone.ZoneID.ToString() + " | Group " + group.Group.ToString() + " | Type " + sensor.Type.ToString() + " (" + DigitalStromSPNameHelper.GetSensorTypeName((byte)sensor.Type) + ")";

                                            csel.ZoneId = zone.ZoneID;
                                            csel.ZoneName = zone.Name;

                                            // Exactly one group and one sensor type are stored,
                                            // which is what PreserveIds compares for this channel
                                            // type.
                                            csel.Groups.Add((byte)group.Group, group.Name);

                                            csel.SensorTypes.Add((byte)sensor.Type);

                                            // The same counter continues after the device
                                            // channels, so IDs stay unique within dssel.
                                            csel.ID = dssel.Count;
                                            dssel.Add(csel.ID.ToString(), csel);
                                        }
                                        catch (Exception ex)
                                        {
                                            Sydefen.Definitions.SimpleTrace.Error("DigitalStrom Discover-Import: Exception processing device " + csel.Name + ": " + ex.Message);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Renumbers against the baseline before display, just as ImportFromFile does.
                PreserveIds(dssel);

                DigitalStromChannelListToTreeList(dssel, treeList1); 
            }

            List<CircuitData> circuits = new List<CircuitData>();
            if (!testMode)
            {
                // Unlike the two earlier reads, the raw response is saved only if the read
                // succeeded, as dssCircuits.txt.
                result = dssWrapper.Appartment_GetCircuits(out circuits, out rawData);

                try
                {
                    if (result)
                    {
                        string path = Sydefen.Definitions.Paths.PathDef.CommonAppDataExportPath;

                        // new raw data read: save it
                        if (rawData != null)
                        {
                            if (!System.IO.Directory.Exists(path))
                            {
                                System.IO.Directory.CreateDirectory(path);
                            }

                            System.IO.File.WriteAllText(path + "\\" + "dssCircuits.txt", rawData);
                        }
                    }
                }
                catch { }
            }
            else
            {
                OpenFileDialog odlg = new OpenFileDialog();

                if (odlg.ShowDialog() == DialogResult.OK)
                {
                    result = dssWrapper.Appartment_GetCircuitsFromFile(odlg.FileName, out circuits, out rawData);
                }
            }

            // After a failure, Meters is still rebuilt below from whatever circuits holds.
            if (!result)
            {
                if (this.spm.IsSplashFormVisible)
                {
                    this.spm.CloseWaitForm();
                }

                Sydefen.Utils.MsgBoxes.Error("Error reading circuit/meter data");
            }

            // Meters is replaced on every Import, as "dsid;name" per circuit. Circuits without a
            // Dsid are skipped.
            this.Meters = new List<string>();

            foreach (CircuitData circuit in circuits)
            {
                if (!String.IsNullOrEmpty(circuit.Dsid))
                {
                    this.Meters.Add(circuit.Dsid + ";" + PatchUmlaute(circuit.Name));
                }
            }

            if (this.spm.IsSplashFormVisible)
            {
                this.spm.CloseWaitForm();
            }
        }

        /// <summary>
        /// Encodes the text with Encoding.GetEncoding(0) and decodes the bytes with
        /// Encoding.Default. A null input or any exception returns the input unchanged.
        /// </summary>
        private string PatchUmlaute(string input)
        {
            string res = input;
            try
            {
                byte[] bytes = Encoding.GetEncoding(0).GetBytes(input);
                res = Encoding.Default.GetString(bytes);
            }
            catch { res = input;  } // suppress null exception
            
            return res;
        }

        /// <summary>
        /// Formats groups as "id(name)" joined by ';'. Groups {48:"Lights", 1:"Hall"} give
        /// "48(Lights);1(Hall)". GetGroupList reverses it.
        /// </summary>
        private string GetGroupsRepresentation(Dictionary<long, string> list)
        {
            string result = "";

            foreach (KeyValuePair<long, string> kvp in list)
            {
                if (result != "")
                {
                    result += ";";
                }

                result += kvp.Key.ToString() + "(" + kvp.Value + ")";
            }

            return result;
        }

        /// <summary>
        /// Creates a list of all selected groups.
        /// </summary>
        private Dictionary<long, string> GetGroupList(string representation)
        {
            // Parses "48(Lights);1(Hall)" into {48:"Lights", 1:"Hall"}. An empty string gives an
            // empty dictionary. A repeated ID throws on Add, so only its first entry is kept.
            Dictionary<long, string> result = new Dictionary<long, string>();
            string[] split = representation.Split(new char[] { ';' });

            foreach (string s in split)
            {
                string[] groupElements = s.Split(new char[] { '(', ')' });

                try
                {
                    // The ID is parsed as an Int32, so values beyond int range are dropped even
                    // though the key type is long.
                    long id = Convert.ToInt32(groupElements[0]);
                    string data = "";
                    if (groupElements.Length > 1)
                    {
                        // The name is the text between the brackets. A name that contains '(' or
                        // ')' is cut at that character.
                        data = groupElements[1];
                    }

                    result.Add(id, data);
                }
                catch { }
            }

            return result;
        }
    }

}
