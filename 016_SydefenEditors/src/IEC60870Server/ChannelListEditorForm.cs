/*
 * A modal editor for a ChannelList of IEC 60870 server channels, shown as a flat DevExpress tree
 * with one row per channel and one column per channel setting. The caller assigns EditValue, which
 * clones the channels into the grid and sets the next free row ID, and then reads EditValue back,
 * which builds a new list from the rows as they are now. The grid rows hold the working data
 * between those two calls. New, delete, import and edits to the grid set _Modified, which the
 * Cancel button checks. treeList1_ShowingEditor blocks editing of cells that do not apply to the
 * row's type ID, and Import and Export move the whole list to and from XML files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes.Operations;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Helpers;
using Sydefen.Definitions.IEC60870Server;

using System.Xml;
using System.Xml.Serialization;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Common;
using Sydefen.Definitions;
using DevExpress.XtraTreeList.Localization;
using Sydefen.Resources;

using Sydefen.Utils;

namespace Sydefen.Editors.IEC60870Server
{
    /// <summary>
    /// Summary description for ChannelListEditorForm.
    /// </summary>
    public class ChannelListEditorForm : DevExpress.XtraEditors.XtraForm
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
		private DevExpress.XtraEditors.SimpleButton btnOkay;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private BarButtonItem btnHelp;
        private TreeListColumn tcSPID;
        /// <summary>
        /// The ID given to the next row added with New. The EditValue setter and Import raise it
        /// above every ID they load, and New increases it after each use, so IDs within one session
        /// are not reused.
        /// </summary>
        private int _NextEntryID = 0;
        private TreeListColumn tlcID;
        private BarButtonItem barButtonItem1;
        private BarButtonItem barButtonItem2;
        private TreeListColumn tcIoa3;
        private TreeListColumn tcIoa2;
        private TreeListColumn tcIoa1;
        private TreeListColumn tcTypeId;
        private RepositoryItemTextEdit repositoryItemTextEdit1;
        private RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private RepositoryItemComboBox repositoryItemComboBox1;
        private TreeListColumn treeListColumn1;
        private RepositoryItemTextEdit repositoryItemTextEdit_Name;
        private RepositoryItemSpinEdit repositoryItemSpinEdit_IOA;
        private RepositoryItemComboBox repositoryItemComboBox_Type;
        private RepositoryItemSpinEdit repositoryItemSpinEdit_InterrogationGroup;
        private TreeListColumn tcHighPrio;
        private RepositoryItemCheckEdit repositoryItemCheckEdit_HighPrio;
        private TreeListColumn tcCyclic;
        private TreeListColumn tcSpontaneous;
        private TreeListColumn tcSequenceId;
        private RepositoryItemSpinEdit repositoryItemSpinEdit_SequenceNr;
        private RepositoryItemCheckEdit repositoryItemCheckEdit_Spontanous;
        private RepositoryItemCheckEdit repositoryItemCheckEdit_Cyclic;
        private TreeListColumn tcPeriodicity;
        private RepositoryItemSpinEdit repositoryItemSpinEdit_Interval;
        private TreeListColumn tcInterrogationGroup;
        private TreeListColumn tcCounterGroup;
        private RepositoryItemSpinEdit repositoryItemSpinEdit_CounterGroup;
        private TreeListColumn tcFactor;
        private RepositoryItemSpinEdit repositoryItemSpinEdit_Factor;
        private TreeListColumn tcAutoTermination;
        private RepositoryItemCheckEdit repositoryItemCheckEdit_AutoTermination;
        private TreeListColumn tcMinDifRel;
        private RepositoryItemSpinEdit repositoryItemSpinEdit_MinDifRel;
        private TreeListColumn tcMinDifAbs;
        private RepositoryItemSpinEdit repositoryItemSpinEdit_MindifAbs;
        private TreeListColumn tcShortPulseDuration;
        private RepositoryItemSpinEdit repositoryItemSpinEditPulseDuration;
        private TreeListColumn tcLongPulseDuration;
        /// <summary>
        /// Names that generated channel names must avoid. They are copied in from EditValue, passed
        /// to EditorUtils.GenerateChannelName, and copied back out in the EditValue getter.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Set by new, delete and import. btnCancel_Click reads it to decide whether to ask before
        /// closing.
        /// </summary>
        private bool _Modified = false;
        /// <summary>
        /// Holds clones of the channels passed to the EditValue setter. It is only used to fill the
        /// grid. The getter rebuilds its result from the grid rows and not from this list.
        /// </summary>
        private Definitions.IEC60870Server.ChannelList _IEC60870ServerChannelEntryList = new Definitions.IEC60870Server.ChannelList();

        public ChannelListEditorForm()
		{
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();

                // Type IDs that are left out of the type combo box, so they cannot be picked for a
                // channel.
                List<Sydefen.Definitions.IEC60870Server.TypeID> typeIdList = new List<Definitions.IEC60870Server.TypeID>
                {
                    Definitions.IEC60870Server.TypeID.C_IC_NA_1, Definitions.IEC60870Server.TypeID.C_CI_NA_1, Definitions.IEC60870Server.TypeID.C_RD_NA_1,
                    Definitions.IEC60870Server.TypeID.C_CS_NA_1, Definitions.IEC60870Server.TypeID.C_TS_NA_1, Definitions.IEC60870Server.TypeID.C_TS_TA_1,
                    Definitions.IEC60870Server.TypeID.M_EI_NA_1, Definitions.IEC60870Server.TypeID.C_RP_NA_1, Definitions.IEC60870Server.TypeID.C_CD_NA_1,
                    Definitions.IEC60870Server.TypeID.P_AC_NA_1, Definitions.IEC60870Server.TypeID.M_EP_TA_1, Definitions.IEC60870Server.TypeID.M_EP_TB_1,
                    Definitions.IEC60870Server.TypeID.M_EP_TC_1, Definitions.IEC60870Server.TypeID.M_EP_TD_1, Definitions.IEC60870Server.TypeID.M_EP_TE_1,
                    Definitions.IEC60870Server.TypeID.M_EP_TF_1, Definitions.IEC60870Server.TypeID.F_FR_NA_1, Definitions.IEC60870Server.TypeID.F_SR_NA_1,
                    Definitions.IEC60870Server.TypeID.F_SC_NA_1, Definitions.IEC60870Server.TypeID.F_LS_NA_1, Definitions.IEC60870Server.TypeID.F_AF_NA_1,
                    Definitions.IEC60870Server.TypeID.F_SG_NA_1, Definitions.IEC60870Server.TypeID.F_DR_TA_1, Definitions.IEC60870Server.TypeID.F_SC_NB_1
                };
                // Every other enum member is added in the "NAME (number)" text form that
                // GetTypeId(string) parses back.
                foreach (Definitions.IEC60870Server.TypeID typeID in Enum.GetValues(typeof(Definitions.IEC60870Server.TypeID)))
                {
                    if (!typeIdList.Contains((Definitions.IEC60870Server.TypeID)typeID))
                    {
                        repositoryItemComboBox_Type.Items.Add(GetTypeId((Definitions.IEC60870Server.TypeID)typeID));
                    }
                }
            }
			catch (Exception x)
			{
                // A failure here is only traced. The row height below is still set, because it
                // sits outside the try block.
                Sydefen.Definitions.SimpleTrace.Error(x.ToString());
			}

            treeList1.ColumnPanelRowHeight = 20;
		}

		public Definitions.IEC60870Server.ChannelList EditValue
		{
			get
			{
				// A fresh list is built on each read, so changes the caller makes to the result do
				// not reach the grid.
				ChannelList l_IEC60870ServerChannelList = new ChannelList();
                TreeListToIEC60870ServerChannelList(this.treeList1.Nodes, l_IEC60870ServerChannelList);
                // The caller gets its own copy of the unallowed names, not the form's list.
                l_IEC60870ServerChannelList.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    l_IEC60870ServerChannelList.UnallowedNames.AddRange(_UnallowedNames);
                }
                return l_IEC60870ServerChannelList;
			}
			set 
			{
				// A null value is ignored, and the grid and the ID counter stay as they were.
				if (value != null)
				{
                    _IEC60870ServerChannelEntryList.Clear();
                    foreach (string sKey in value.Keys)
					{
						// Each channel is cloned, so grid edits do not touch the caller's objects.
						_IEC60870ServerChannelEntryList.Add(sKey, (Definitions.IEC60870Server.Channel)value[sKey].Clone() );
						// Keys must parse as integers. A non-numeric key makes Convert.ToInt32
						// throw out of the setter. The largest key is kept.
						int nID = Convert.ToInt32(sKey);
						if (nID > _NextEntryID)
						{
							_NextEntryID = nID;
						}
                    }
					// The counter moves one past the largest key. Example: keys "3" and "7" with
					// the counter at 0 leave it at 8. An empty list still raises the counter by
					// one.
					_NextEntryID++;
                    IEC60870ServerChannelListToTreeList(_IEC60870ServerChannelEntryList, treeList1);
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
				}
            }
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only managed components owned by the designer container are released, and only on an
			// explicit dispose.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelListEditorForm));
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit_Name = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcIoa3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_IOA = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcIoa2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcIoa1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcTypeId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_Type = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcSequenceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_SequenceNr = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcInterrogationGroup = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_InterrogationGroup = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcCounterGroup = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_CounterGroup = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcHighPrio = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_HighPrio = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcSpontaneous = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_Spontanous = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcCyclic = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_Cyclic = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcPeriodicity = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_Interval = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_Factor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcMinDifRel = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_MinDifRel = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcMinDifAbs = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_MindifAbs = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcAutoTermination = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_AutoTermination = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcShortPulseDuration = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditPulseDuration = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcLongPulseDuration = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.treeListColumn1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_IOA)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Type)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_SequenceNr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_InterrogationGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_CounterGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_HighPrio)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Spontanous)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Cyclic)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Interval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Factor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_MinDifRel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_MindifAbs)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_AutoTermination)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPulseDuration)).BeginInit();
            this.SuspendLayout();
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit1.Buttons"))))});
            this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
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
            this.barButtonItem2});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 7;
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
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
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            resources.ApplyResources(this.btnHelp, "btnHelp");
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
            this.tcIoa3,
            this.tcIoa2,
            this.tcIoa1,
            this.tcTypeId,
            this.tcSequenceId,
            this.tcInterrogationGroup,
            this.tcCounterGroup,
            this.tcHighPrio,
            this.tcSpontaneous,
            this.tcCyclic,
            this.tcPeriodicity,
            this.tcFactor,
            this.tcMinDifRel,
            this.tcMinDifAbs,
            this.tcAutoTermination,
            this.tcShortPulseDuration,
            this.tcLongPulseDuration,
            this.tcInUse,
            this.tcSPID,
            this.tlcID,
            this.treeListColumn1});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit_Name,
            this.repositoryItemSpinEdit_IOA,
            this.repositoryItemComboBox_Type,
            this.repositoryItemSpinEdit_InterrogationGroup,
            this.repositoryItemCheckEdit_HighPrio,
            this.repositoryItemSpinEdit_SequenceNr,
            this.repositoryItemCheckEdit_Cyclic,
            this.repositoryItemCheckEdit_Spontanous,
            this.repositoryItemSpinEdit_Interval,
            this.repositoryItemSpinEdit_CounterGroup,
            this.repositoryItemSpinEdit_Factor,
            this.repositoryItemCheckEdit_AutoTermination,
            this.repositoryItemSpinEdit_MinDifRel,
            this.repositoryItemSpinEdit_MindifAbs,
            this.repositoryItemSpinEditPulseDuration});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEdit_Name;
            this.tcName.FieldName = "treeListColumn1";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            this.tcName.Tag = "multiselect";
            // 
            // repositoryItemTextEdit_Name
            // 
            resources.ApplyResources(this.repositoryItemTextEdit_Name, "repositoryItemTextEdit_Name");
            this.repositoryItemTextEdit_Name.Name = "repositoryItemTextEdit_Name";
            // 
            // tcIoa3
            // 
            resources.ApplyResources(this.tcIoa3, "tcIoa3");
            this.tcIoa3.ColumnEdit = this.repositoryItemSpinEdit_IOA;
            this.tcIoa3.FieldName = "IOA3 (MSB)";
            this.tcIoa3.Name = "tcIoa3";
            // 
            // repositoryItemSpinEdit_IOA
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_IOA, "repositoryItemSpinEdit_IOA");
            this.repositoryItemSpinEdit_IOA.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_IOA.Buttons"))))});
            this.repositoryItemSpinEdit_IOA.MaxValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_IOA.Name = "repositoryItemSpinEdit_IOA";
            // 
            // tcIoa2
            // 
            resources.ApplyResources(this.tcIoa2, "tcIoa2");
            this.tcIoa2.ColumnEdit = this.repositoryItemSpinEdit_IOA;
            this.tcIoa2.FieldName = "IOA2";
            this.tcIoa2.Name = "tcIoa2";
            // 
            // tcIoa1
            // 
            resources.ApplyResources(this.tcIoa1, "tcIoa1");
            this.tcIoa1.ColumnEdit = this.repositoryItemSpinEdit_IOA;
            this.tcIoa1.FieldName = "IOA3 (LSB)";
            this.tcIoa1.Name = "tcIoa1";
            // 
            // tcTypeId
            // 
            resources.ApplyResources(this.tcTypeId, "tcTypeId");
            this.tcTypeId.ColumnEdit = this.repositoryItemComboBox_Type;
            this.tcTypeId.FieldName = "TypeID";
            this.tcTypeId.Name = "tcTypeId";
            this.tcTypeId.Tag = "multiselect";
            // 
            // repositoryItemComboBox_Type
            // 
            resources.ApplyResources(this.repositoryItemComboBox_Type, "repositoryItemComboBox_Type");
            this.repositoryItemComboBox_Type.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_Type.Buttons"))))});
            this.repositoryItemComboBox_Type.Name = "repositoryItemComboBox_Type";
            this.repositoryItemComboBox_Type.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox_Type.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcSequenceId
            // 
            resources.ApplyResources(this.tcSequenceId, "tcSequenceId");
            this.tcSequenceId.ColumnEdit = this.repositoryItemSpinEdit_SequenceNr;
            this.tcSequenceId.FieldName = "Sequence Id";
            this.tcSequenceId.Name = "tcSequenceId";
            this.tcSequenceId.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_SequenceNr
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_SequenceNr, "repositoryItemSpinEdit_SequenceNr");
            this.repositoryItemSpinEdit_SequenceNr.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_SequenceNr.Buttons"))))});
            this.repositoryItemSpinEdit_SequenceNr.Name = "repositoryItemSpinEdit_SequenceNr";
            this.repositoryItemSpinEdit_SequenceNr.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcInterrogationGroup
            // 
            resources.ApplyResources(this.tcInterrogationGroup, "tcInterrogationGroup");
            this.tcInterrogationGroup.ColumnEdit = this.repositoryItemSpinEdit_InterrogationGroup;
            this.tcInterrogationGroup.FieldName = "Group";
            this.tcInterrogationGroup.Name = "tcInterrogationGroup";
            this.tcInterrogationGroup.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_InterrogationGroup
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_InterrogationGroup, "repositoryItemSpinEdit_InterrogationGroup");
            this.repositoryItemSpinEdit_InterrogationGroup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_InterrogationGroup.Buttons"))))});
            this.repositoryItemSpinEdit_InterrogationGroup.MaxValue = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_InterrogationGroup.Name = "repositoryItemSpinEdit_InterrogationGroup";
            this.repositoryItemSpinEdit_InterrogationGroup.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcCounterGroup
            // 
            resources.ApplyResources(this.tcCounterGroup, "tcCounterGroup");
            this.tcCounterGroup.ColumnEdit = this.repositoryItemSpinEdit_CounterGroup;
            this.tcCounterGroup.FieldName = "Counter Group (*)";
            this.tcCounterGroup.Name = "tcCounterGroup";
            this.tcCounterGroup.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_CounterGroup
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_CounterGroup, "repositoryItemSpinEdit_CounterGroup");
            this.repositoryItemSpinEdit_CounterGroup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_CounterGroup.Buttons"))))});
            this.repositoryItemSpinEdit_CounterGroup.MaxValue = new decimal(new int[] {
            63,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_CounterGroup.Name = "repositoryItemSpinEdit_CounterGroup";
            this.repositoryItemSpinEdit_CounterGroup.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcHighPrio
            // 
            resources.ApplyResources(this.tcHighPrio, "tcHighPrio");
            this.tcHighPrio.ColumnEdit = this.repositoryItemCheckEdit_HighPrio;
            this.tcHighPrio.FieldName = "High Priority";
            this.tcHighPrio.Name = "tcHighPrio";
            this.tcHighPrio.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_HighPrio
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_HighPrio, "repositoryItemCheckEdit_HighPrio");
            this.repositoryItemCheckEdit_HighPrio.Name = "repositoryItemCheckEdit_HighPrio";
            this.repositoryItemCheckEdit_HighPrio.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcSpontaneous
            // 
            resources.ApplyResources(this.tcSpontaneous, "tcSpontaneous");
            this.tcSpontaneous.ColumnEdit = this.repositoryItemCheckEdit_Spontanous;
            this.tcSpontaneous.FieldName = "Spontaneous";
            this.tcSpontaneous.Name = "tcSpontaneous";
            this.tcSpontaneous.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_Spontanous
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_Spontanous, "repositoryItemCheckEdit_Spontanous");
            this.repositoryItemCheckEdit_Spontanous.Name = "repositoryItemCheckEdit_Spontanous";
            this.repositoryItemCheckEdit_Spontanous.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcCyclic
            // 
            resources.ApplyResources(this.tcCyclic, "tcCyclic");
            this.tcCyclic.ColumnEdit = this.repositoryItemCheckEdit_Cyclic;
            this.tcCyclic.FieldName = "Cyclic";
            this.tcCyclic.Name = "tcCyclic";
            this.tcCyclic.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_Cyclic
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_Cyclic, "repositoryItemCheckEdit_Cyclic");
            this.repositoryItemCheckEdit_Cyclic.Name = "repositoryItemCheckEdit_Cyclic";
            this.repositoryItemCheckEdit_Cyclic.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcPeriodicity
            // 
            resources.ApplyResources(this.tcPeriodicity, "tcPeriodicity");
            this.tcPeriodicity.ColumnEdit = this.repositoryItemSpinEdit_Interval;
            this.tcPeriodicity.FieldName = "Periodicity [s]";
            this.tcPeriodicity.Name = "tcPeriodicity";
            this.tcPeriodicity.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_Interval
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_Interval, "repositoryItemSpinEdit_Interval");
            this.repositoryItemSpinEdit_Interval.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_Interval.Buttons"))))});
            this.repositoryItemSpinEdit_Interval.MaxValue = new decimal(new int[] {
            3600,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_Interval.MinValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_Interval.Name = "repositoryItemSpinEdit_Interval";
            this.repositoryItemSpinEdit_Interval.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcFactor
            // 
            resources.ApplyResources(this.tcFactor, "tcFactor");
            this.tcFactor.ColumnEdit = this.repositoryItemSpinEdit_Factor;
            this.tcFactor.FieldName = "Factor";
            this.tcFactor.Name = "tcFactor";
            // 
            // repositoryItemSpinEdit_Factor
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_Factor, "repositoryItemSpinEdit_Factor");
            this.repositoryItemSpinEdit_Factor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_Factor.Buttons"))))});
            this.repositoryItemSpinEdit_Factor.Name = "repositoryItemSpinEdit_Factor";
            this.repositoryItemSpinEdit_Factor.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMinDifRel
            // 
            resources.ApplyResources(this.tcMinDifRel, "tcMinDifRel");
            this.tcMinDifRel.ColumnEdit = this.repositoryItemSpinEdit_MinDifRel;
            this.tcMinDifRel.FieldName = "MinDif rel. [%] (*)";
            this.tcMinDifRel.Name = "tcMinDifRel";
            this.tcMinDifRel.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_MinDifRel
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_MinDifRel, "repositoryItemSpinEdit_MinDifRel");
            this.repositoryItemSpinEdit_MinDifRel.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_MinDifRel.Buttons"))))});
            this.repositoryItemSpinEdit_MinDifRel.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_MinDifRel.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.repositoryItemSpinEdit_MinDifRel.Name = "repositoryItemSpinEdit_MinDifRel";
            this.repositoryItemSpinEdit_MinDifRel.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMinDifAbs
            // 
            resources.ApplyResources(this.tcMinDifAbs, "tcMinDifAbs");
            this.tcMinDifAbs.ColumnEdit = this.repositoryItemSpinEdit_MindifAbs;
            this.tcMinDifAbs.FieldName = "MinDif abs. ";
            this.tcMinDifAbs.Name = "tcMinDifAbs";
            this.tcMinDifAbs.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_MindifAbs
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_MindifAbs, "repositoryItemSpinEdit_MindifAbs");
            this.repositoryItemSpinEdit_MindifAbs.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_MindifAbs.Buttons"))))});
            this.repositoryItemSpinEdit_MindifAbs.MaxValue = new decimal(new int[] {
            9999999,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_MindifAbs.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
            this.repositoryItemSpinEdit_MindifAbs.Name = "repositoryItemSpinEdit_MindifAbs";
            this.repositoryItemSpinEdit_MindifAbs.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcAutoTermination
            // 
            resources.ApplyResources(this.tcAutoTermination, "tcAutoTermination");
            this.tcAutoTermination.ColumnEdit = this.repositoryItemCheckEdit_AutoTermination;
            this.tcAutoTermination.FieldName = "Auto TERMINATION";
            this.tcAutoTermination.Name = "tcAutoTermination";
            this.tcAutoTermination.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_AutoTermination
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_AutoTermination, "repositoryItemCheckEdit_AutoTermination");
            this.repositoryItemCheckEdit_AutoTermination.Name = "repositoryItemCheckEdit_AutoTermination";
            this.repositoryItemCheckEdit_AutoTermination.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcShortPulseDuration
            // 
            resources.ApplyResources(this.tcShortPulseDuration, "tcShortPulseDuration");
            this.tcShortPulseDuration.ColumnEdit = this.repositoryItemSpinEditPulseDuration;
            this.tcShortPulseDuration.FieldName = "Short pulse duration";
            this.tcShortPulseDuration.Name = "tcShortPulseDuration";
            this.tcShortPulseDuration.Tag = "multiselect";
            // 
            // repositoryItemSpinEditPulseDuration
            // 
            resources.ApplyResources(this.repositoryItemSpinEditPulseDuration, "repositoryItemSpinEditPulseDuration");
            this.repositoryItemSpinEditPulseDuration.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditPulseDuration.Buttons"))))});
            this.repositoryItemSpinEditPulseDuration.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.repositoryItemSpinEditPulseDuration.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEditPulseDuration.Name = "repositoryItemSpinEditPulseDuration";
            this.repositoryItemSpinEditPulseDuration.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcLongPulseDuration
            // 
            resources.ApplyResources(this.tcLongPulseDuration, "tcLongPulseDuration");
            this.tcLongPulseDuration.ColumnEdit = this.repositoryItemSpinEditPulseDuration;
            this.tcLongPulseDuration.FieldName = "Long pulse duration";
            this.tcLongPulseDuration.Name = "tcLongPulseDuration";
            this.tcLongPulseDuration.Tag = "multiselect";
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
            // treeListColumn1
            // 
            resources.ApplyResources(this.treeListColumn1, "treeListColumn1");
            this.treeListColumn1.FieldName = "treeListColumn1";
            this.treeListColumn1.Name = "treeListColumn1";
            // 
            // ChannelListEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ChannelListEditorForm.IconOptions.Icon")));
            this.Name = "ChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_IOA)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Type)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_SequenceNr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_InterrogationGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_CounterGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_HighPrio)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Spontanous)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Cyclic)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Interval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Factor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_MinDifRel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_MindifAbs)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_AutoTermination)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPulseDuration)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
                // Commits any open cell edit first, so the name generator sees the current names
                // in the grid.
                treeList1.PostEditor();
                // Builds a unique default name from the name base and the "000" pattern, skipping
                // names already in the name column and the unallowed names.
                string name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.IEC60870SERVER_CHANNEL_NAME_BASE, _UnallowedNames, "000");
                bool highPrio = false;
                // The values are positional and follow the column order set in the designer. They
                // are the name, three zero IOA bytes, type M_ME_NC_1, sequence -1, both groups 0,
                // spontaneous off, cyclic on with a 60 s period, factor 1, both minimum
                // differences 0, auto termination on, pulse durations 1 and 5. The last two are a
                // default SPID and the next free ID. A null parent appends the row at root level.
                TreeListNode node = treeList1.AppendNode(new object[] { name, 0, 0, 0, GetTypeId(Sydefen.Definitions.IEC60870Server.TypeID.M_ME_NC_1), -1, 0, 0, false, false, true, 60, 1, 0,0, true, 1, 5,highPrio, default(Definitions.IDs.SharedPropertyID), this._NextEntryID }, null);
                _NextEntryID++;
				treeList1.FocusedNode = node;
                _Modified = true;
            }
            catch (Exception x)
			{
                Sydefen.Utils.MsgBoxes.Error(x.Message);
				Sydefen.Definitions.SimpleTrace.Error(x.ToString());
			}
		}

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// With no rows selected, nothing happens and _Modified stays as it was.
				if (treeList1.Selection.Count > 0)
				{
                    // The selection is copied first, because deleting a node changes
                    // treeList1.Selection while it is being walked.
                    List<TreeListNode> nodesToDelete = new List<TreeListNode>();
					for(int i = 0; i < treeList1.Selection.Count; i++)
					{
						nodesToDelete.Add(treeList1.Selection[i]);
					}
                    this.treeList1.SuspendLayout();
					// Batching the deletes in an unbound load stops the tree from redrawing after
					// each node.
					treeList1.BeginUnboundLoad();
					foreach(TreeListNode nodeToDelete in nodesToDelete)
					{
						treeList1.DeleteNode(nodeToDelete);
					}
					treeList1.EndUnboundLoad();
                    this.treeList1.ResumeLayout();
                    this.treeList1.Refresh();
                    _Modified = true;
                }
			}
			catch (Exception x)
			{
                Sydefen.Utils.MsgBoxes.Error(x.Message);
				Sydefen.Definitions.SimpleTrace.Error(x.ToString());
			}
		}

        /// <summary>
        /// Converts each row into a Channel and adds it to ssel under the channel's ID as a string.
        /// Cells are read by the absolute index of their column, so the order of values in
        /// AppendNode must match these reads.
        /// </summary>
        public void TreeListToIEC60870ServerChannelList(TreeListNodes nodes, ChannelList ssel)
		{
			foreach (TreeListNode node in nodes)
			{
				// The try is per row: a row that fails to convert is traced and left out, and the
				// other rows are still added.
				try
				{
                    Sydefen.Definitions.IEC60870Server.Channel chan = new Sydefen.Definitions.IEC60870Server.Channel();

                    string channelName = (string)node.GetValue(tcName.AbsoluteIndex);
                    // A null name cell leaves the Channel's own default name in place.
                    if (channelName != null)
                    {
                        chan.Name = channelName;
                    }
                    // These are direct unboxing casts, so the SPID and ID cells must hold exactly
                    // a SharedPropertyID and an int. Both cells are only filled by AppendNode
                    // calls in this form.
                    chan.SPID = (SharedPropertyID)node.GetValue(this.tcSPID.AbsoluteIndex);
                    chan.ID = (int)node.GetValue(this.tlcID.AbsoluteIndex);
                    // Convert.ToByte throws on values above 255. The IOA spin editor is limited to
                    // 255, so edited cells stay in range.
                    byte ioa1 = Convert.ToByte(node.GetValue(tcIoa1.AbsoluteIndex));
                    byte ioa2 = Convert.ToByte(node.GetValue(tcIoa2.AbsoluteIndex));
                    byte ioa3 = Convert.ToByte(node.GetValue(tcIoa3.AbsoluteIndex));
                    // The three bytes make a 24-bit address with IOA3 as the most significant
                    // byte. Example: IOA3=1, IOA2=2, IOA1=3 gives 0x010203 = 66051.
                    chan.IOA = (uint)(ioa3 << 16 | ioa2 << 8 | ioa1);

                    
                    // The type cell holds the "NAME (number)" text, and only the number inside the
                    // brackets is used.
                    chan.TypeId = GetTypeId(Convert.ToString(node.GetValue(tcTypeId.AbsoluteIndex)));
                    // Stored as Int16, so the -1 that New gives a row is kept.
                    chan.SequenceId = Convert.ToInt16(node.GetValue(tcSequenceId.AbsoluteIndex));

                    chan.InterrogationGroup = Convert.ToUInt16(node.GetValue(tcInterrogationGroup.AbsoluteIndex));
                    chan.CounterGroup = Convert.ToUInt16(node.GetValue(tcCounterGroup.AbsoluteIndex));

                    chan.HighPriority = Convert.ToBoolean(node.GetValue(tcHighPrio.AbsoluteIndex));

                    chan.PeriodicSend = Convert.ToBoolean(node.GetValue(tcCyclic.AbsoluteIndex));
                    chan.Periodicity = Convert.ToUInt32(node.GetValue(tcPeriodicity.AbsoluteIndex));

                    chan.SpontaneousSend = Convert.ToBoolean(node.GetValue(tcSpontaneous.AbsoluteIndex));

                    chan.Factor = Convert.ToDouble(node.GetValue(tcFactor.AbsoluteIndex));

                    // Both minimum differences come from spin editors that allow values down to
                    // -1. The relative one goes up to 100 % and the absolute one up to 9999999.
                    chan.MinDiffRelative = Convert.ToDouble(node.GetValue(tcMinDifRel.AbsoluteIndex));
                    chan.MinDiffAbsolute = Convert.ToDouble(node.GetValue(tcMinDifAbs.AbsoluteIndex));
                    
                    
                    chan.AutoTermination = Convert.ToBoolean(node.GetValue(tcAutoTermination.AbsoluteIndex));

                    chan.ShortPulseDuration = Convert.ToUInt16(node.GetValue(tcShortPulseDuration.AbsoluteIndex));

                    chan.LongPulseDuration = Convert.ToUInt16(node.GetValue(tcLongPulseDuration.AbsoluteIndex));

                    // The string form of the ID is the key, the same kind of key the EditValue
                    // setter parses back to an int.
                    ssel.Add(chan.ID.ToString(), chan);

                }
                catch (Exception x)
				{
                    SimpleTrace.Error(x.ToString());
				}
			}
		}

        public void IEC60870ServerChannelListToTreeList(Sydefen.Definitions.IEC60870Server.ChannelList ssel, TreeList tl)
		{
            // All rows are replaced, not merged. Import depends on this to swap in a file's
            // contents.
            treeList1.Nodes.Clear();
            this.treeList1.SuspendLayout();
            treeList1.BeginUnboundLoad();

			// The channels are copied into an ArrayList so they can be ordered with the
			// CompareStringsWithDigits comparer before rows are added.
			ArrayList nodeList = new ArrayList();
            foreach (string sKey in ssel.Keys)
			{
                Channel entry = ssel[sKey];
                nodeList.Add(entry);
			}
			IComparer myComparer = new Utils.Sorting.CompareStringsWithDigits();
			nodeList.Sort(myComparer);

			for (int i = 0; i < nodeList.Count; i++)
			{
                Channel entry = (Channel)nodeList[i];

                // Splits the 24-bit IOA back into the three byte columns, the reverse of the
                // packing when reading rows. Example: 66051 gives IOA1=3, IOA2=2, IOA3=1.
                byte ioa1 = (byte)(entry.IOA & 0xFF);
                byte ioa2 = (byte)((entry.IOA >> 8) & 0xFF);
                byte ioa3 = (byte)((entry.IOA >> 16) & 0xFF);

                // Values follow the column order, ending with the in-use flag, SPID and ID. A
                // parent ID of -1 appends at root level, so the list stays flat.
                TreeListNode node = treeList1.AppendNode(new object[] {
                    entry.Name,
                    ioa3,
                    ioa2,
                    ioa1,
                    GetTypeId(entry.TypeId), //TypID
                    entry.SequenceId,
                    entry.InterrogationGroup,
                    entry.CounterGroup,
                    entry.HighPriority,
                    entry.SpontaneousSend,
                    entry.PeriodicSend,
                    entry.Periodicity,
                    entry.Factor,
                    entry.MinDiffRelative,
                    entry.MinDiffAbsolute,
                    entry.AutoTermination,
                    entry.ShortPulseDuration,
                    entry.LongPulseDuration,
                    entry.GetInUse(),
                    entry.SPID,
                    entry.ID
                } , -1);
			}

            // Ends the batch opened above, so the tree redraws once after all rows are added.
            treeList1.EndUnboundLoad();
            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();

        }

        /// <summary>
        /// Formats a type as its enum name and numeric value. A member with value 5 becomes "NAME
        /// (5)".
        /// </summary>
        private string GetTypeId(Definitions.IEC60870Server.TypeID typeId)
        {
            return string.Format("{0} ({1})", typeId, (int)typeId);
        }
        /// <summary>
        /// Takes the text between the first "(" and the first ")" and casts the number to the enum.
        /// Example: "NAME (5)" gives index 5 and index2 7, so Substring(6, 1) is "5". Text without
        /// both brackets makes Substring or int.Parse throw.
        /// </summary>
        private Definitions.IEC60870Server.TypeID GetTypeId(string typeIdString)
        {
            int index = typeIdString.IndexOf("(");
            int index2 = typeIdString.IndexOf(")");  
            string digit = typeIdString.Substring(index + 1, index2 - index -1);
            return (Definitions.IEC60870Server.TypeID)int.Parse(digit);
        }

        // The designer wires the cell editors to this handler; the edited values are taken from
        // the tree when the form closes.
        private void RepositoryItem_EditValueChanged(object sender, EventArgs e)
        {
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Without changes the form closes as Cancel without asking.
                if (_Modified == true)
                {
                    // With changes, the user is asked. Yes closes the form as Cancel, and any
                    // other answer closes it as OK, so the caller takes the edited values. Either
                    // way this replaces the Cancel result set on the button in the designer.
                    DialogResult dr = DataChanged.CheckYesNo(this);
                    if (dr == DialogResult.Yes)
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
            catch (Exception x)
            {
                Sydefen.Utils.MsgBoxes.Error(x.Message);
                Sydefen.Definitions.SimpleTrace.Error(x.ToString());
            }
        }

        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                // The name is replaced by the generator's result, which depends on the same name
                // column and unallowed names used for new rows.
                string name = (string)(((DevExpress.XtraEditors.TextEdit)sender).EditValue);
                ((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, name, InvisibleRes.IEC60870SERVER_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception x)
            {
                SimpleTrace.Error(x.ToString());
            }
        }



        /// <summary>
        /// Runs before a cell editor opens and cancels the edit when the column does not apply to
        /// the row's type ID. Each check below can cancel on its own, so one failing rule is enough
        /// to block the edit.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;
            int column = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            // The type is parsed from the row's type text, so that cell must hold the "NAME
            // (number)" form.
            Definitions.IEC60870Server.TypeID typeId = GetTypeId(Convert.ToString(node.GetValue(tcTypeId.AbsoluteIndex)));
            // A temporary Channel with only the type set is used to ask what the type supports. It
            // is not stored anywhere.
            Definitions.IEC60870Server.Channel c = new Definitions.IEC60870Server.Channel();
            c.TypeId = typeId;

            // A type with no sending type cannot have Auto TERMINATION edited. A type with no
            // receiving type cannot have its send mode, periodicity, sequence, groups or priority
            // edited.
            bool hasSend = c.GetTypeSending() != null;
            bool hasRecv = c.GetTypeReceiving() != null;

            if (column == tcSpontaneous.AbsoluteIndex || column == tcCyclic.AbsoluteIndex || column == tcPeriodicity.AbsoluteIndex
             || column == tcSequenceId.AbsoluteIndex || column == tcInterrogationGroup.AbsoluteIndex || column == tcCounterGroup.AbsoluteIndex || column == tcHighPrio.AbsoluteIndex)
            {
                if (hasRecv == false)
                {
                    e.Cancel = true;
                }
            }

            if (column == tcMinDifRel.AbsoluteIndex || column == tcMinDifAbs.AbsoluteIndex)
            {
                // The minimum differences can only be edited for step position, counter or
                // measured types.
                if (c.IsStepPositionObject() == false && c.IsCounterObject() == false && c.IsMeassuredObject() == false)
                {
                    e.Cancel = true;
                }
            }

            if (column == tcAutoTermination.AbsoluteIndex)
            {
                if (hasSend == false)
                {
                    e.Cancel = true;
                }
            }

            if (column == tcShortPulseDuration.AbsoluteIndex || column == tcLongPulseDuration.AbsoluteIndex)
            {
                // Only these six command types allow the short and long pulse durations to be
                // edited.
                List<Sydefen.Definitions.IEC60870Server.TypeID> typesWithShortLongPulse = new List<Definitions.IEC60870Server.TypeID>
                {
                    TypeID.C_BO_NA_1, TypeID.C_SC_TA_1, TypeID.C_DC_NA_1, TypeID.C_DC_TA_1, TypeID.C_RC_NA_1, TypeID.C_RC_TA_1
                };
                if (!typesWithShortLongPulse.Contains(typeId))
                {
                    e.Cancel = true;
                }

            }
            if (column == tcFactor.AbsoluteIndex)
            {
                // Factor can be edited only for the set-point, parameter, integrated total, step
                // position and measured value types listed here. Any other type cancels the edit.
                bool factorWouldBeAllowed = typeId == TypeID.C_SE_NA_1 || typeId == TypeID.C_SE_NB_1 || typeId == TypeID.C_SE_NC_1 
                            || typeId == TypeID.C_SE_TA_1 || typeId == TypeID.C_SE_TB_1 || typeId == TypeID.C_SE_TC_1
                            || typeId == TypeID.P_ME_NA_1 || typeId == TypeID.P_ME_NB_1 || typeId == TypeID.P_ME_NC_1
                            || typeId == TypeID.M_IT_NA_1 || typeId == TypeID.M_IT_TA_1 || typeId == TypeID.M_IT_TB_1
                            || typeId == TypeID.M_ST_NA_1 || typeId == TypeID.M_ST_TA_1 || typeId == TypeID.M_ST_TB_1
                            || typeId == TypeID.M_ME_NA_1 || typeId == TypeID.M_ME_ND_1 || typeId == TypeID.M_ME_TA_1 || typeId == TypeID.M_ME_TD_1
                            || typeId == TypeID.M_ME_NB_1 || typeId == TypeID.M_ME_TB_1 || typeId == TypeID.M_ME_TE_1
                            || typeId == TypeID.M_ME_NC_1 || typeId == TypeID.M_ME_TC_1 || typeId == TypeID.M_ME_TF_1;
                if (!factorWouldBeAllowed)
                {
                    e.Cancel = true;
                }
            }
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
           
        }

        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            Export();
        }

        private void Export()
        {
            // Exports the grid as it is now, including edits not yet returned through EditValue.
            SaveFileDialog sfd = new SaveFileDialog();
            sfd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            sfd.DefaultExt = "xml";

            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                ChannelList l_IEC60870ServerChannelList = new ChannelList();
                // The list is built from the grid rows, so a row that fails to convert is missing
                // from the file, the same as in EditValue.
                TreeListToIEC60870ServerChannelList(this.treeList1.Nodes, l_IEC60870ServerChannelList);
                TextWriter writer = null;
                try
                {
                    writer = new StreamWriter(sfd.FileName);
                    XmlSerializer serializer = new XmlSerializer(l_IEC60870ServerChannelList.GetType());

                    serializer.Serialize(writer, l_IEC60870ServerChannelList);
                }
                catch (Exception x)
                {
                    // Errors are shown to the user as well as traced. The writer is closed in
                    // finally, whether or not serializing succeeds.
                    MsgBoxes.Error(x.ToString());
                    SimpleTrace.Error("IEC60870Server Channel Editor: Error exporting channels/events." + x.ToString());
                }
                finally
                {
                    // The writer is null when the StreamWriter constructor threw, so only an
                    // opened file is closed.
                    if (writer != null)
                    {
                        writer.Close();
                    }
                }
            }
        }

        private void Import()
        {

            TextReader reader = null;
            OpenFileDialog ofd = new OpenFileDialog();
            // This empty list only gives XmlSerializer the type. It is then replaced by the
            // deserialized list.
            ChannelList l_ChannelList = new ChannelList();
            ofd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            ofd.DefaultExt = "xml";

            if (ofd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                try
                {
                    reader = new StreamReader(ofd.FileName);
                    XmlSerializer deserializer = new XmlSerializer(l_ChannelList.GetType());

                    XmlReaderSettings settings = new XmlReaderSettings();
                    // DTDs are prohibited and no resolver is set, so the file's DTDs and external
                    // references are never loaded.
                    settings.DtdProcessing = DtdProcessing.Prohibit;
                    settings.XmlResolver = null;
                    using (XmlReader xmlReader = XmlReader.Create(reader, settings))
                    {
                        l_ChannelList = (ChannelList)deserializer.Deserialize(xmlReader);
                    }
                    // Import replaces the grid, sets _Modified and raises _NextEntryID past the
                    // imported IDs, so a later new row gets a fresh ID.
                    this.IEC60870ServerChannelListToTreeList(l_ChannelList, this.treeList1);
                    // Scans the imported channel IDs, not the keys, to move the ID counter past
                    // them.
                    foreach (string sKey in l_ChannelList.Keys)
                    {
                        if (l_ChannelList[sKey].ID >= _NextEntryID)
                        {
                            _NextEntryID = l_ChannelList[sKey].ID + 1;
                        }
                    }
                    _Modified = true;
                }
                catch (Exception x)
                {
                    // An import error is only traced and not shown. If it comes before the grid is
                    // replaced, the grid and _Modified stay as they were.
                    SimpleTrace.Error("IEC60870Server Channel Editor - Error importing channels: " + x.Message);
                }
                finally
                {
                    // The reader is closed in finally, whether or not the import succeeds.
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }
        }
    }
}
