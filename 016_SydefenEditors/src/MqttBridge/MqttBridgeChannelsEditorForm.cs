/*
 * Edits a keyed list of MQTT bridge channels as rows in a DevExpress tree list, one row per
 * channel holding its topic, an in-use flag, a shared property ID and a numeric ID. Assigning
 * EditValue copies the entries into a local list, works out the next free ID and fills the tree in
 * sorted order. Reading EditValue builds a fresh list from the current rows and attaches a copy of
 * the disallowed names. Toolbar buttons add and delete rows and import or export XML and CSV, and
 * every import refills the tree through the same list-to-tree routine. A parallel list of topic
 * strings lets the topic editor's validation reject blank and duplicate topics, and a modified
 * flag drives the prompt shown on cancel.
 */
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Filtering;
using System.Xml.Serialization;
namespace Sydefen.Editors.MqttBridge
{
   public class MqttBridgeChannelsEditorForm : XtraForm
   {
      DevExpress.XtraBars.Bar bar1;
      DevExpress.XtraBars.Bar bar2;
      DevExpress.XtraBars.BarManager barManager1;
      DevExpress.XtraBars.Bar bar3;
      DevExpress.XtraBars.BarButtonItem btnNew;
      DevExpress.XtraBars.BarButtonItem btnDelete;
      DevExpress.XtraBars.BarButtonItem btnHelp;
      DevExpress.XtraBars.BarButtonItem barButtonItem1;
      DevExpress.XtraBars.BarButtonItem barButtonItem2;
      DevExpress.XtraBars.BarDockControl barDockControlTop;
      DevExpress.XtraBars.BarDockControl barDockControlBottom;
      DevExpress.XtraBars.BarDockControl barDockControlLeft;
      DevExpress.XtraBars.BarDockControl barDockControlRight;
      /// <summary>
      /// ID given to the next added row; the EditValue setter puts it one above the largest key,
      /// and btnNew_ItemClick raises it past any ID already in the tree, e.g. keys "3" and "7" give
      /// 8.
      /// </summary>
      private int _NextEntryID = 0;
      private DevExpress.XtraTreeList.TreeList treeList1;
      private System.ComponentModel.IContainer components;
      private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
      private DevExpress.XtraEditors.SimpleButton btnOkay;
      private DevExpress.XtraEditors.SimpleButton btnCancel;
      /// <summary>
      /// Set only by adding or deleting rows, so topic edits and imports alone do not trigger the
      /// cancel prompt.
      /// </summary>
      private bool _Modified = false;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcTopic;
      private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditTopic;
      private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_DataType;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
      private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditFactor;
      private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_TtnLoraPort;
      /// <summary>
      /// Names passed to the channel name generator in btnNew_ItemClick and copied back out through
      /// EditValue; the setter replaces its contents.
      /// </summary>
      private Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();
      /// <summary>
      /// Mirrors the topic strings currently in the tree; rebuilt by
      /// MqttBridgeChannelListToTreeList and kept in step by add, delete and topic validation.
      /// </summary>
      private List<string> _topics = new List<string>();
      private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportCsv;
      private DevExpress.XtraBars.BarButtonItem barButtonItem_ExportCsv;
      private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxQos;
      private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditRetain;
      private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEdit_Clients;
      private DevExpress.XtraBars.BarButtonItem barButtonItem3;

      /// <summary>
      /// Copy of the list last assigned through EditValue; row edits do not update it, and Import
      /// uses it only to look up existing SPIDs by channel name.
      /// </summary>
      Definitions.MqttBridge.MqttBridgeChannelList _MqttBridgeChannelEntryList = new Definitions.MqttBridge.MqttBridgeChannelList();

      public MqttBridgeChannelsEditorForm()
      {
         InitializeComponent();
         this.treeList1.ShowingEditor += treeList1_ShowingEditor;
      }

      /// <summary>
      /// The getter reflects the rows as they are now, while the setter refills the tree; a null
      /// assignment is ignored and leaves everything unchanged.
      /// </summary>
      public Definitions.MqttBridge.MqttBridgeChannelList EditValue
      {
         get
         {
            Definitions.MqttBridge.MqttBridgeChannelList selectedSPIDs = new Definitions.MqttBridge.MqttBridgeChannelList();
            // Keys of the returned list are the channel IDs as strings, taken from the ID column
            // of each row.
            TreeListToMqttBridgeChannelList(this.treeList1.Nodes, selectedSPIDs);
            // A new StringList is built so the caller does not share the form's own name list.
            selectedSPIDs.UnallowedNames = new Sydefen.Definitions.Common.StringList();
            if (_UnallowedNames != null)
            {
               selectedSPIDs.UnallowedNames.AddRange(_UnallowedNames);
            }
            return selectedSPIDs;
         }
         set
         {
            if (value != null)
            {
               _MqttBridgeChannelEntryList.Clear();
               foreach (string key in value.Keys)
               {
                  _MqttBridgeChannelEntryList.Add(key, value[key]);
                  // Keys must parse as integers; a non-numeric key throws out of the setter after
                  // the earlier entries were already added.
                  int i = Convert.ToInt32(key);
                  if (i > _NextEntryID) _NextEntryID = i;
               }
               // With keys "2" and "5" the maximum is 5 and the next ID becomes 6; the value is
               // never reset, so a later assignment with smaller keys keeps the higher counter.
               _NextEntryID++;
               MqttBridgeChannelListToTreeList(_MqttBridgeChannelEntryList, this.treeList1);
               _UnallowedNames.Clear();
               if (value.UnallowedNames != null)
               {
                  _UnallowedNames.AddRange(value.UnallowedNames);
               }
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

      /// <summary>
      /// The order in which columns are added to treeList1 (topic, in-use, SPID, ID) is the order
      /// of the value arrays passed to AppendNode elsewhere, so changing one means changing the
      /// other. Only the topic column gets a ColumnEdit, and btnOkay and btnCancel close the dialog
      /// through their DialogResult values.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MqttBridgeChannelsEditorForm));
         this.bar1 = new DevExpress.XtraBars.Bar();
         this.bar2 = new DevExpress.XtraBars.Bar();
         this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
         this.bar3 = new DevExpress.XtraBars.Bar();
         this.btnNew = new DevExpress.XtraBars.BarButtonItem();
         this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
         this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
         this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
         this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
         this.barButtonItem_ImportCsv = new DevExpress.XtraBars.BarButtonItem();
         this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
         this.barButtonItem_ExportCsv = new DevExpress.XtraBars.BarButtonItem();
         this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
         this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
         this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
         this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
         this.treeList1 = new DevExpress.XtraTreeList.TreeList();
         this.tcTopic = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemTextEditTopic = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
         this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
         this.repositoryItemComboBox_DataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
         this.repositoryItemSpinEditFactor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.repositoryItemSpinEdit_TtnLoraPort = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.repositoryItemCheckEditRetain = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
         this.repositoryItemComboBoxQos = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
         this.repositoryItemCheckedComboBoxEdit_Clients = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
         this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
         this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
         ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTopic)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_TtnLoraPort)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditRetain)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxQos)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit_Clients)).BeginInit();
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
            this.barButtonItem_ImportCsv,
            this.barButtonItem_ExportCsv,
            this.barButtonItem3});
         this.barManager1.MainMenu = this.bar3;
         this.barManager1.MaxItemId = 10;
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportCsv),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExportCsv)});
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
         // barButtonItem_ImportCsv
         // 
         resources.ApplyResources(this.barButtonItem_ImportCsv, "barButtonItem_ImportCsv");
         this.barButtonItem_ImportCsv.Id = 7;
         this.barButtonItem_ImportCsv.Name = "barButtonItem_ImportCsv";
         this.barButtonItem_ImportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportCsv_ItemClick);
         // 
         // barButtonItem3
         // 
         resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
         this.barButtonItem3.Id = 9;
         this.barButtonItem3.Name = "barButtonItem3";
         this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportAddCsv_ItemClick);
         // 
         // barButtonItem_ExportCsv
         // 
         resources.ApplyResources(this.barButtonItem_ExportCsv, "barButtonItem_ExportCsv");
         this.barButtonItem_ExportCsv.Id = 8;
         this.barButtonItem_ExportCsv.Name = "barButtonItem_ExportCsv";
         this.barButtonItem_ExportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExportCsv_ItemClick);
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
            this.tcTopic,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
         this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
         this.treeList1.Name = "treeList1";
         this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
         this.treeList1.OptionsSelection.MultiSelect = true;
         this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemTextEditTopic,
            this.repositoryItemComboBox_DataType,
            this.repositoryItemSpinEditFactor,
            this.repositoryItemSpinEdit_TtnLoraPort,
            this.repositoryItemCheckEditRetain,
            this.repositoryItemComboBoxQos,
            this.repositoryItemCheckedComboBoxEdit_Clients});
         // 
         // tcTopic
         // 
         resources.ApplyResources(this.tcTopic, "tcTopic");
         this.tcTopic.ColumnEdit = this.repositoryItemTextEditTopic;
         this.tcTopic.FieldName = "Topic";
         this.tcTopic.Name = "tcTopic";
         this.tcTopic.OptionsColumn.AllowMove = false;
         this.tcTopic.OptionsColumn.AllowMoveToCustomizationForm = false;
         this.tcTopic.OptionsColumn.ShowInCustomizationForm = false;
         // 
         // repositoryItemTextEditTopic
         // 
         resources.ApplyResources(this.repositoryItemTextEditTopic, "repositoryItemTextEditTopic");
         this.repositoryItemTextEditTopic.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditTopic.Mask.IgnoreMaskBlank")));
         this.repositoryItemTextEditTopic.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditTopic.Mask.SaveLiteral")));
         this.repositoryItemTextEditTopic.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditTopic.Mask.ShowPlaceHolders")));
         this.repositoryItemTextEditTopic.Name = "repositoryItemTextEditTopic";
         this.repositoryItemTextEditTopic.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEditTopic_Validating);
         // 
         // tcInUse
         // 
         resources.ApplyResources(this.tcInUse, "tcInUse");
         this.tcInUse.FieldName = "treeListColumn2";
         this.tcInUse.Name = "tcInUse";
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
         // repositoryItemComboBox_DataType
         // 
         resources.ApplyResources(this.repositoryItemComboBox_DataType, "repositoryItemComboBox_DataType");
         this.repositoryItemComboBox_DataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_DataType.Buttons"))))});
         this.repositoryItemComboBox_DataType.Name = "repositoryItemComboBox_DataType";
         this.repositoryItemComboBox_DataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
         // 
         // repositoryItemSpinEditFactor
         // 
         resources.ApplyResources(this.repositoryItemSpinEditFactor, "repositoryItemSpinEditFactor");
         this.repositoryItemSpinEditFactor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditFactor.Buttons"))))});
         this.repositoryItemSpinEditFactor.Name = "repositoryItemSpinEditFactor";
         // 
         // repositoryItemSpinEdit_TtnLoraPort
         // 
         resources.ApplyResources(this.repositoryItemSpinEdit_TtnLoraPort, "repositoryItemSpinEdit_TtnLoraPort");
         this.repositoryItemSpinEdit_TtnLoraPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_TtnLoraPort.Buttons"))))});
         this.repositoryItemSpinEdit_TtnLoraPort.MaxValue = new decimal(new int[] {
            8,
            0,
            0,
            0});
         this.repositoryItemSpinEdit_TtnLoraPort.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
         this.repositoryItemSpinEdit_TtnLoraPort.Name = "repositoryItemSpinEdit_TtnLoraPort";
         // 
         // repositoryItemCheckEditRetain
         // 
         resources.ApplyResources(this.repositoryItemCheckEditRetain, "repositoryItemCheckEditRetain");
         this.repositoryItemCheckEditRetain.Name = "repositoryItemCheckEditRetain";
         // 
         // repositoryItemComboBoxQos
         // 
         resources.ApplyResources(this.repositoryItemComboBoxQos, "repositoryItemComboBoxQos");
         this.repositoryItemComboBoxQos.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxQos.Buttons"))))});
         this.repositoryItemComboBoxQos.Name = "repositoryItemComboBoxQos";
         // 
         // repositoryItemCheckedComboBoxEdit_Clients
         // 
         resources.ApplyResources(this.repositoryItemCheckedComboBoxEdit_Clients, "repositoryItemCheckedComboBoxEdit_Clients");
         this.repositoryItemCheckedComboBoxEdit_Clients.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEdit_Clients.Buttons"))))});
         this.repositoryItemCheckedComboBoxEdit_Clients.Name = "repositoryItemCheckedComboBoxEdit_Clients";
         // 
         // btnOkay
         // 
         this.btnOkay.DialogResult = DialogResult.OK;
         resources.ApplyResources(this.btnOkay, "btnOkay");
         this.btnOkay.Name = "btnOkay";
         // 
         // btnCancel
         // 
         this.btnCancel.DialogResult = DialogResult.Cancel;
         resources.ApplyResources(this.btnCancel, "btnCancel");
         this.btnCancel.Name = "btnCancel";
         this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
         // 
         // MqttBridgeChannelsEditorForm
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
         this.Name = "MqttBridgeChannelsEditorForm";
         ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTopic)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_TtnLoraPort)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditRetain)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxQos)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEdit_Clients)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
         try
         {
            // Commits any cell still being edited, so the generated name and the ID scan see the
            // current values.
            treeList1.PostEditor();
            // The topic column index and _UnallowedNames are passed so the generated name can
            // avoid topics already in the tree and the disallowed names.
            string topicName = EditorUtils.GenerateChannelName(treeList1, tcTopic.AbsoluteIndex, "", Sydefen.Resources.InvisibleRes.MQTTCLIENT_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            bool blankCandidate = false;
            // Keeps the new ID above every ID in the tree, including rows brought in by an import;
            // with the counter at 4 and a row with ID 9, the new row gets 10.
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode n in treeList1.Nodes)
            {
               object idVal = n.GetValue(tlcID.AbsoluteIndex);
               if (idVal is int && (int)idVal >= _NextEntryID) _NextEntryID = (int)idVal + 1;
            }
            // Values follow the column order: generated topic, in-use false, a new
            // SharedPropertyID and the next ID; a null parent appends at root level.
            DevExpress.XtraTreeList.Nodes.TreeListNode tln = treeList1.AppendNode(new object[] { topicName, blankCandidate, new Sydefen.Definitions.IDs.SharedPropertyID(), _NextEntryID }, null);
            _NextEntryID++;
            treeList1.FocusedNode = tln;
            _Modified = true;
            // Registers the topic so validation treats it as taken.
            if (!_topics.Contains(topicName))
            {
               _topics.Add(topicName);
            }
         }
         catch (Exception ex)
         {
            Sydefen.Utils.MsgBoxes.Error(ex.Message);
            Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
         }
      }

      void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
         try
         {
            if (treeList1.Selection.Count > 0)
            {
               // The selection is copied first, because deleting nodes changes treeList1.Selection
               // while it is being walked.
               List<DevExpress.XtraTreeList.Nodes.TreeListNode> tList = new List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
               for (int i = 0; i < treeList1.Selection.Count; i++)
               {
                  tList.Add(treeList1.Selection[i]);
               }
               foreach (DevExpress.XtraTreeList.Nodes.TreeListNode tln in tList)
               {
                  // Freeing the topic lets a later row reuse it; List.Remove drops only the first
                  // matching entry.
                  string topicName = Convert.ToString(tln.GetValue(tcTopic.AbsoluteIndex));
                  if (_topics.Contains(topicName))
                  {
                     _topics.Remove(topicName);
                  }
                  treeList1.DeleteNode(tln);
               }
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
      /// Both Name and Topic come from the topic column, and the in-use column is not read. A row
      /// whose SPID or ID cell does not hold the expected type throws on the cast, is traced and
      /// left out of the list.
      /// </summary>
      public void TreeListToMqttBridgeChannelList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, Sydefen.Definitions.MqttBridge.MqttBridgeChannelList ssel)
      {
         foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
         {
            Sydefen.Definitions.MqttBridge.MqttBridgeChannel channel = new Sydefen.Definitions.MqttBridge.MqttBridgeChannel();
            try
            {
               // A null cell leaves the channel's default name in place.
               string s = (string)node.GetValue(tcTopic.AbsoluteIndex);
               if (s != null)
               {
                  channel.Name = s;
               }
               channel.SPID = (Sydefen.Definitions.IDs.SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
               channel.ID = (int)node.GetValue(tlcID.AbsoluteIndex);
               // Convert.ToString yields an empty string for a null cell, where the cast above
               // yields null.
               channel.Topic = Convert.ToString(node.GetValue(tcTopic.AbsoluteIndex));
               ssel.Add(channel.ID.ToString(), channel);
            }
            catch (Exception ex)
            {
               Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
         }
      }

      /// <summary>
      /// Clears the form's tree and _topics before adding rows, so whatever the tree held is
      /// replaced by the list. Layout is suspended while the nodes are appended.
      /// </summary>
      public void MqttBridgeChannelListToTreeList(Sydefen.Definitions.MqttBridge.MqttBridgeChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
      {
         treeList1.Nodes.Clear();
         _topics.Clear();
         treeList1.SuspendLayout();
         ArrayList channels = new ArrayList();
         foreach (string key in ssel.Keys)
         {
            Definitions.MqttBridge.MqttBridgeChannel channel = ssel[key];
            channels.Add(channel);
         }
         System.Collections.IComparer cmp = new Sydefen.Utils.Sorting.CompareStringsWithDigits();
         // Rows appear in the order given by the CompareStringsWithDigits comparer rather than in
         // key order.
         channels.Sort(cmp);
         for (int index = 0; index < channels.Count; index++)
         {
            Definitions.MqttBridge.MqttBridgeChannel channel = (Definitions.MqttBridge.MqttBridgeChannel)channels[index];
            // Rebuilding _topics alongside the rows keeps duplicate checks in step with imported
            // topics.
            _topics.Add(channel.Topic);
            // Parent -1 appends at root level; GetInUse fills the second column.
            treeList1.AppendNode(new object[] { channel.Topic, channel.GetInUse(), channel.SPID, channel.ID }, -1);
         }
         treeList1.ResumeLayout();
         treeList1.Refresh();
      }

      /// <summary>
      /// btnCancel already carries DialogResult.Cancel; this handler overrides it when rows were
      /// added or deleted. After CheckYesNo, Yes closes with Cancel and any other answer closes
      /// with OK, so the caller then reads EditValue as accepted.
      /// </summary>
      private void btnCancel_Click(object sender, EventArgs e)
      {
         try
         {
            if (_Modified)
            {
               DialogResult dr = Sydefen.Utils.DataChanged.CheckYesNo(this);
               if (dr == DialogResult.Yes)
               {
                  DialogResult = DialogResult.Cancel;
               }
               else
               {
                  DialogResult = DialogResult.OK;
               }
            }
            else
            {
               DialogResult = DialogResult.Cancel;
            }
         }
         catch (Exception ex)
         {
            Sydefen.Utils.MsgBoxes.Error(ex.Message);
            Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
         }
      }


      private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
      {
      }

      private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
      {
         DevExpress.XtraTreeList.Nodes.TreeListNode tln = treeList1.FocusedNode;
         int i = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
      }

      private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
      }

      private void barButtonImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
         Import();
      }

      private void barButtonExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
         Export();
      }

      /// <summary>
      /// Tries the file first as a bridge channel list, then as a client channel list converted
      /// field by field (ID, Name, Topic). If either read succeeds, the tree is replaced by the
      /// result; if neither does, the tree stays as it is and errors are only traced, never shown.
      /// </summary>
      void Import()
      {
         System.IO.TextReader treader = null;

         OpenFileDialog ofd = new OpenFileDialog();
         Sydefen.Definitions.MqttBridge.MqttBridgeChannelList channelEntryList = new Sydefen.Definitions.MqttBridge.MqttBridgeChannelList();
         ofd.Filter = "XML files |*.xml|All files (*.*)|*.*";
         ofd.DefaultExt = "xml";
         if (ofd.ShowDialog() == DialogResult.OK)
         {
            bool read = false;
            try
            {
               treader = new System.IO.StreamReader(ofd.FileName);
               XmlSerializer deserializer = new XmlSerializer(channelEntryList.GetType());
               channelEntryList = (Definitions.MqttBridge.MqttBridgeChannelList)deserializer.Deserialize(treader);
               read = true;
            }
            catch (Exception ex)
            {
               Sydefen.Definitions.SimpleTrace.Error("MqttBroker Channel Editor - Error importing channels: " + ex.Message);
            }
            finally
            {
               // The reader is closed before the fallback attempt opens the same file again.
               if (treader != null) treader.Close();
            }
            if (!read)
            {
               try
               {
                  // try to import as MQTT client channel list
                  Definitions.MqttClient.MqttClientChannelList channelList = new Definitions.MqttClient.MqttClientChannelList();
                  treader = new System.IO.StreamReader(ofd.FileName);
                  XmlSerializer deserializer = new XmlSerializer(channelList.GetType());
                  channelList = (Definitions.MqttClient.MqttClientChannelList)deserializer.Deserialize(treader);
                  read = true;
                  foreach (Definitions.MqttClient.MqttClientChannel channel in channelList.Values)
                  {
                     Definitions.MqttBridge.MqttBridgeChannel ch = new Sydefen.Definitions.MqttBridge.MqttBridgeChannel()
                     {
                        ID = channel.ID,
                        Name = channel.Name,
                        Topic = channel.Topic
                     };
                     channelEntryList.AddCandidate(ch);
                  }
               }
               catch (Exception ex)
               {
                  Sydefen.Definitions.SimpleTrace.Error("MqttBroker Channel Editor - Error importing channels: " + ex.Message);
               }
               finally
               {
                  if (treader != null) treader.Close();
               }
            }
            // SPIDs are matched by Name against the last assigned EditValue, not the current rows:
            // an imported channel named like an assigned one takes that SPID, and any other
            // channel gets a new SharedPropertyID.
            if (read)
            {
               // keep existing SPIDs
               foreach (Definitions.MqttBridge.MqttBridgeChannel candidate in channelEntryList.Values)
               {
                  Definitions.MqttBridge.MqttBridgeChannel cand = null;
                  foreach (Definitions.MqttBridge.MqttBridgeChannel ch in _MqttBridgeChannelEntryList.Values)
                  {
                     if (candidate.Name == ch.Name)
                     {
                        cand = ch;
                        break;
                     }
                  }
                  if (cand != null)
                  {
                     candidate.SetSPID(cand.GetSPID());
                  }
                  else
                  {
                     candidate.SetSPID(new Sydefen.Definitions.IDs.SharedPropertyID());
                  }
               }
               MqttBridgeChannelListToTreeList(channelEntryList, treeList1);
            }
         }
      }

      /// <summary>
      /// Writes the current rows as XML of the same list type Import reads first; unlike EditValue,
      /// no disallowed names are attached. Errors are shown with full text and traced.
      /// </summary>
      void Export()
      {
         System.IO.TextWriter twriter = null;
         SaveFileDialog sfd = new SaveFileDialog();
         sfd.Filter = "XML files |*.xml|All files (*.*)|*.*";
         sfd.DefaultExt = "xml";
         if (sfd.ShowDialog() == DialogResult.OK)
         {
            Definitions.MqttBridge.MqttBridgeChannelList selectedSPIDs = new Definitions.MqttBridge.MqttBridgeChannelList();
            TreeListToMqttBridgeChannelList(treeList1.Nodes, selectedSPIDs);
            try
            {
               twriter = new System.IO.StreamWriter(sfd.FileName);
               XmlSerializer serializer = new XmlSerializer(selectedSPIDs.GetType());
               serializer.Serialize(twriter, selectedSPIDs);
            }
            catch (System.Exception ex)
            {
               Sydefen.Utils.MsgBoxes.Error(ex.ToString());
               Sydefen.Definitions.SimpleTrace.Error("MqttBroker Channel Editor: Error exporting channels/events." + ex.ToString());
            }
            finally
            {
               if (twriter != null) twriter.Close();
            }
         }
      }

      private void repositoryItemSpinEditNumber_Validating(object sender, CancelEventArgs e)
      {
      }

      /// <summary>
      /// Cancels an empty topic and a changed topic that another row already uses; otherwise the
      /// old topic is swapped for the new one in _topics. With _topics {T1, T3}, renaming T1 to T2
      /// gives {T3, T2}, while renaming T1 to T3 is cancelled. Exceptions are only traced and leave
      /// e.Cancel unset.
      /// </summary>
      private void repositoryItemTextEditTopic_Validating(object sender, CancelEventArgs e)
      {
         try
         {
            // Dont allow blank values
            string oldVal = (string)((DevExpress.XtraEditors.TextEdit)sender).OldEditValue;
            string newVal = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
            if (newVal == "")
            {
               e.Cancel = true;
            }
            else
            {
               if (oldVal != newVal)
               {
                  if (_topics.Contains(newVal))
                  {
                     e.Cancel = true;
                  }
                  else
                  {
                     if (_topics.Contains(oldVal))
                     {
                        _topics.Remove(oldVal);
                     }
                     _topics.Add(newVal);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
         }
      }

      /// <summary>
      /// Writes one line per row as ID;Name;Topic with no header and no quoting; since Name and
      /// Topic both come from the topic column, ID 3 with topic a/b gives "3;a/b;a/b".
      /// </summary>
      private void barButtonItem_ExportCsv_ItemClick(object sender, ItemClickEventArgs e)
      {
         SaveFileDialog sfd = new SaveFileDialog();
         sfd.Filter = "CSV files |*.csv|All files (*.*)|*.*";
         sfd.DefaultExt = "csv";
         if (sfd.ShowDialog() == DialogResult.OK)
         {
            List<string> lines = new List<string>();
            Definitions.MqttBridge.MqttBridgeChannelList selectedSPIDs = new Definitions.MqttBridge.MqttBridgeChannelList();
            TreeListToMqttBridgeChannelList(treeList1.Nodes, selectedSPIDs);
            foreach (Definitions.MqttBridge.MqttBridgeChannel channel in selectedSPIDs.Values)
            {
               string line = channel.ID.ToString();
               line += ";" + channel.Name;
               line += ";" + channel.Topic.ToString();
               lines.Add(line);
            }
            try
            {
               System.IO.File.WriteAllLines(sfd.FileName, lines);
            }
            catch (Exception ex)
            {
               Sydefen.Utils.MsgBoxes.Error(ex.Message);
               Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
         }

      }

      /// <summary>
      /// Starting from an empty list means the tree ends up holding only the rows read from the
      /// file.
      /// </summary>
      private void barButtonItem_ImportCsv_ItemClick(object sender, ItemClickEventArgs e)
      {
         Definitions.MqttBridge.MqttBridgeChannelList channelEntryList = new Definitions.MqttBridge.MqttBridgeChannelList();
         ImportAndAddCsv(channelEntryList);
      }


      /// <summary>
      /// Starting from the current rows means rows from the file are added alongside the existing
      /// ones.
      /// </summary>
      private void barButtonItem_ImportAddCsv_ItemClick(object sender, ItemClickEventArgs e)
      {
         Definitions.MqttBridge.MqttBridgeChannelList channelEntryList = new Definitions.MqttBridge.MqttBridgeChannelList();
         TreeListToMqttBridgeChannelList(treeList1.Nodes, channelEntryList);
         ImportAndAddCsv(channelEntryList);
      }

      /// <summary>
      /// Lines are split on ';'. Exactly 8 fields read ID from field 0, Name from field 1 and Topic
      /// from field 2; any other count of at least 3 takes ID from field 0 and both Name and Topic
      /// from field 2, so "5;x;y" gives ID 5, Name y, Topic y. Lines with fewer fields or a
      /// non-numeric ID are skipped silently, and no SPID is assigned here, unlike the XML import.
      /// </summary>
      void ImportAndAddCsv(Sydefen.Definitions.MqttBridge.MqttBridgeChannelList newList)
      {
         OpenFileDialog ofd = new OpenFileDialog();
         ofd.Filter = "CSV files |*.csv|All files (*.*)|*.*";
         ofd.DefaultExt = "csv";
         if (ofd.ShowDialog() == DialogResult.OK)
         {
            try
            {
               List<string> lines = new List<string>();
               lines = System.IO.File.ReadAllLines(ofd.FileName).ToList();
               foreach (string line in lines)
               {
                  try
                  {
                     Definitions.MqttBridge.MqttBridgeChannel channel = new Definitions.MqttBridge.MqttBridgeChannel();
                     string[] split = line.Split(new Char[] { ';' });
                     if (split.Length == 8)
                     {
                        // convert channel format
                        channel.ID = int.Parse(split[0]);
                        channel.Topic = split[2];
                        channel.Name = split[1];
                        newList.AddCandidate(channel);
                     }
                     else if (split.Length >= 3)
                     {
                        // new format
                        channel.ID = int.Parse(split[0]);
                        channel.Name = split[2];
                        channel.Topic = split[2];
                        newList.AddCandidate(channel);
                     }
                  }
                  catch { }
               }
               // The tree and _topics are rebuilt from the combined list; a file read error skips
               // this and leaves the tree unchanged.
               MqttBridgeChannelListToTreeList(newList, treeList1);
            }
            catch
            {
            }
         }
      }
   }
}
