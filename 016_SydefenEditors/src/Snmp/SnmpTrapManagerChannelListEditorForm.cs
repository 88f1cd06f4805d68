/*
 * Lets the user edit a list of SNMP trap receiver channels as rows of a DevExpress TreeList, with
 * one column per channel setting. The EditValue setter loads a channel list into the tree, and the
 * getter rebuilds a new list from the rows, so the tree is the working copy while the dialog is
 * open. Paired converter methods turn each channel's enum values into the resource display strings
 * held in the combo editors, and back again. Toolbar actions add and delete rows, export and
 * import the list as XML, and pass it through device configuration and MIB import dialogs. Every
 * reload goes through the same list-to-tree method.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Snmp;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Utils.Sorting;
using Sydefen.Definitions.SnmpTrapReceiver;
using TrapTypes = Sydefen.Definitions.SnmpTrapReceiver.TrapTypes;
using System.ComponentModel;
using System.Windows.Forms;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editors.Snmp
{
  public class SnmpTrapManagerChannelListEditorForm : XtraForm
  {
    /// <summary>
    /// Names that channel names must avoid. They are passed to the name generator and copied in and
    /// out through EditValue.
    /// </summary>
    private StringList _UnallowedNames = new StringList();
    /// <summary>
    /// Copy of the channels given to the EditValue setter. Tree edits never write back to it;
    /// Import uses it only to find an existing channel's shared property ID by name.
    /// </summary>
    private SnmpTrapReceiverChannelList _SnmpTrapReceiverChannelEntryList = new SnmpTrapReceiverChannelList();
    /// <summary>
    /// ID for the next row added. The setter, Import, MIB import and each new row raise it so it
    /// stays above the IDs they have seen.
    /// </summary>
    private int _NextEntryID = 0;
    private Dart.Snmp.SnmpVersion _Version;
    private MibModuleIdentity _Identity = new MibModuleIdentity();
    /// <summary>
    /// Set only when a row is added or deleted; cell edits and imports leave it unchanged. The
    /// Cancel handler reads it to decide whether to ask before closing.
    /// </summary>
    private bool _Modified = false;

    public SnmpTrapManagerChannelListEditorForm()
    {
      InitializeComponent();

      // These combo items are the same resource strings the string-to-enum converters compare
      // against, so a cell value maps back to its enum only if it equals one of these items
      // exactly.
      this.repositoryItemComboDataType.Items.Clear();
      this.repositoryItemComboDataType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_BOOL);
      this.repositoryItemComboDataType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE);
      this.repositoryItemComboDataType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_INT32);
      this.repositoryItemComboDataType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT32);
      this.repositoryItemComboDataType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_STRING);

      this.repositoryItemComboBoxVersion.Items.Clear();
      this.repositoryItemComboBoxVersion.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VERSION_V1);
      this.repositoryItemComboBoxVersion.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VERSION_V2);
      this.repositoryItemComboBoxVersion.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VERSION_V3);

      this.repositoryItemComboBoxAuthProtocol.Items.Clear();
      this.repositoryItemComboBoxAuthProtocol.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_NONE);
      this.repositoryItemComboBoxAuthProtocol.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_MD5);
      this.repositoryItemComboBoxAuthProtocol.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_SHA);

      this.repositoryItemComboBoxPrivacyProtocol.Items.Clear();
      this.repositoryItemComboBoxPrivacyProtocol.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_NONE);
      this.repositoryItemComboBoxPrivacyProtocol.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES128);
      this.repositoryItemComboBoxPrivacyProtocol.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES192);
      this.repositoryItemComboBoxPrivacyProtocol.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES256);
      this.repositoryItemComboBoxPrivacyProtocol.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_DES);
      this.repositoryItemComboBoxPrivacyProtocol.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_TRIPLEDES);

      this.repositoryItemComboBoxTrapType.Items.Clear();
      this.repositoryItemComboBoxTrapType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_TRAPTYPE_GENERIC);
      this.repositoryItemComboBoxTrapType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_TRAPTYPE_SPECIFIC);
      this.repositoryItemComboBoxTrapType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_TRAPTYPE_OID);

      // Fixed header height for the column panel, set after the designer layout has been applied.
      treeList1.ColumnPanelRowHeight = 20;
    }

    public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
    {
    }

    public SnmpTrapReceiverChannelList EditValue
    {
      get
      {
        // Each call builds a new list from the current rows, keyed by each row's ID, so the result
        // reflects live tree edits rather than the stored copy.
        SnmpTrapReceiverChannelList res = new SnmpTrapReceiverChannelList();
        TreeListToSnmpTrapReceiverChannelList(this.treeList1.Nodes, res);

        // A new StringList is filled from the field, so the returned list does not share the
        // form's own instance.
        res.UnallowedNames = new StringList();
        if (this._UnallowedNames != null)
          res.UnallowedNames.AddRange(this._UnallowedNames);
        return res;
      }
      set
      {
        // A null value is ignored, leaving the tree and all state as they were.
        if (value != null)
        {
          this._SnmpTrapReceiverChannelEntryList.Clear();
          foreach (string key in value.Keys)
          {
            this._SnmpTrapReceiverChannelEntryList.Add(key, value[key]);

            // Every key must parse as an Int32; a key that does not makes this throw out of the
            // setter after the earlier entries were already copied. Example: keys 3, 7 and 5 raise
            // the counter to 7, and the increment below makes the next ID 8.
            int id = Convert.ToInt32(key);
            // The counter only ever increases here, so a higher value left from earlier use is
            // kept.
            if (id > this._NextEntryID)
              this._NextEntryID = id;
          }

          // Runs once after the loop, so even an empty list moves the counter up by one.
          this._NextEntryID++;

          // Rows are rebuilt from the stored copy, replacing whatever the tree held.
          SnmpTrapReceiverChannelListToTreeList(this._SnmpTrapReceiverChannelEntryList, this.treeList1);

          // The unallowed names are replaced rather than merged.
          this._UnallowedNames.Clear();
          if (value.UnallowedNames != null)
            this._UnallowedNames.AddRange(value.UnallowedNames);
        }
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Designer layout. The order of treeList1.Columns fixes each column's AbsoluteIndex, and the
    /// 23-value arrays passed to AppendNode in this form follow that same order. A column added,
    /// removed or reordered here must therefore be matched in both AppendNode calls. The trap
    /// number spin editor goes up to 999, number of values runs from 1 to 10, and the manager port
    /// goes up to 65535.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Sydefen.Editors.Snmp.SnmpTrapManagerChannelListEditorForm));

      this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
      this.bar1 = new DevExpress.XtraBars.Bar();
      this.btnNew = new DevExpress.XtraBars.BarButtonItem();
      this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
      this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItemDevConf = new DevExpress.XtraBars.BarButtonItem();

      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.barButtonItemDeviceConfig = new DevExpress.XtraBars.BarButtonItem();

      this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();

      this.bar2 = new DevExpress.XtraBars.Bar();
      this.treeList1 = new DevExpress.XtraTreeList.TreeList();
      this.tcEnterprise = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextEditDevice = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.tcV1EnterpriseId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tcSourceIp = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.tcDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tcTrapType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemComboBoxTrapType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.tcTrapNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemSpinEditTrapNumber = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
      this.tcObjectId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextEditObjectId = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemComboDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.tcNumberOfValues = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemSpinEditNumberOfValues = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
      this.tcObjectNames = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextEditObjectNames = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.tcManagerIp = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextEditManagerIp = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.tcManagerPort = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemSpinEditManagerPort = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
      this.tcVersion = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemComboBoxVersion = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.tcUser = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextEditUser = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.tcPassword = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextEditPassword = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.tcAuthProtocol = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemComboBoxAuthProtocol = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.tcPrivacyPassword = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextPrivacyPassword = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.tcPrivacyProtocol = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemComboBoxPrivacyProtocol = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.tcAuthEngineId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextEditAuthEngineId = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
      this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.repositoryItemSpinEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
      this.repositoryItemTextEditTrapType = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();

      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDevice)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxTrapType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditTrapNumber)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditObjectId)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboDataType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNumberOfValues)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditObjectNames)).BeginInit();

      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditManagerIp)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditManagerPort)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxVersion)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditUser)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPassword)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxAuthProtocol)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextPrivacyPassword)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxPrivacyProtocol)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditAuthEngineId)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTrapType)).BeginInit();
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

            this.barButtonItemDeviceConfig,
            this.barButtonItemDevConf, 
            this.barButtonItem3});
      this.barManager1.MainMenu = this.bar1;
      this.barManager1.MaxItemId = 11;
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
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemDevConf)});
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
      this.barButtonItem3.Id = 10;
      this.barButtonItem3.Name = "barButtonItem3";
      this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
      // 
      // barButtonItemDevConf
      // 
      resources.ApplyResources(this.barButtonItemDevConf, "barButtonItemDevConf");
      this.barButtonItemDevConf.Id = 9;
      this.barButtonItemDevConf.Name = "barButtonItemDevConf";
      this.barButtonItemDevConf.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDevConf_ItemClick);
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
      // barButtonItemDeviceConfig
      // 
      resources.ApplyResources(this.barButtonItemDeviceConfig, "barButtonItemDeviceConfig");
      this.barButtonItemDeviceConfig.Id = 8;
      this.barButtonItemDeviceConfig.Name = "barButtonItemDeviceConfig";
      // 
      // btnOkay
      // 
      resources.ApplyResources(this.btnOkay, "btnOkay");
      this.btnOkay.DialogResult = DialogResult.OK;
      this.btnOkay.Name = "btnOkay";
      // 
      // btnCancel
      // 
      resources.ApplyResources(this.btnCancel, "btnCancel");
      this.btnCancel.DialogResult = DialogResult.Cancel;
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
            this.tcEnterprise,
            this.tcV1EnterpriseId,
            this.tcSourceIp,
            this.tcName,
            this.tcDescription,
            this.tcTrapType,

            this.tcTrapNumber,
            this.tcObjectId,
            this.tcDataType,
            this.tcNumberOfValues,
            this.tcObjectNames,
            this.tcManagerIp,
            this.tcManagerPort,
            this.tcVersion,
            this.tcUser,
            this.tcPassword,
            this.tcAuthProtocol,
            this.tcPrivacyPassword,
            this.tcPrivacyProtocol,
            this.tcAuthEngineId,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
      this.treeList1.Cursor = Cursors.Default;
      this.treeList1.Name = "treeList1";
      this.treeList1.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemSpinEditManagerPort,
            this.repositoryItemSpinEdit2,
            this.repositoryItemComboBox2,
            this.repositoryItemSpinEdit3,
            this.repositoryItemComboDataType,
            this.repositoryItemTextEditManagerIp,
            this.repositoryItemComboBoxVersion,
            this.repositoryItemTextEditUser,
            this.repositoryItemTextEditPassword,
            this.repositoryItemComboBoxAuthProtocol,
            this.repositoryItemTextPrivacyPassword,
            this.repositoryItemComboBoxPrivacyProtocol,
            this.repositoryItemTextEditAuthEngineId,
            this.repositoryItemTextEditObjectId,
            this.repositoryItemSpinEditTrapNumber,
            this.repositoryItemSpinEditNumberOfValues,
            this.repositoryItemTextEditDevice,
            this.repositoryItemTextEditTrapType,
            this.repositoryItemTextEditObjectNames,
            this.repositoryItemTextEdit1,
            this.repositoryItemComboBoxTrapType});
      this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);

      // 
      // tcEnterprise
      // 
      resources.ApplyResources(this.tcEnterprise, "tcEnterprise");
      this.tcEnterprise.ColumnEdit = this.repositoryItemTextEditDevice;
      this.tcEnterprise.FieldName = "Enterprise";
      this.tcEnterprise.Name = "tcEnterprise";
      // 
      // repositoryItemTextEditDevice
      // 
      resources.ApplyResources(this.repositoryItemTextEditDevice, "repositoryItemTextEditDevice");
      this.repositoryItemTextEditDevice.Name = "repositoryItemTextEditDevice";
      // 
      // tcV1EnterpriseId
      // 
      resources.ApplyResources(this.tcV1EnterpriseId, "tcV1EnterpriseId");
      this.tcV1EnterpriseId.FieldName = "Enterprise OID";
      this.tcV1EnterpriseId.Name = "tcV1EnterpriseId";
      this.tcV1EnterpriseId.OptionsColumn.AllowEdit = false;
      this.tcV1EnterpriseId.OptionsColumn.ReadOnly = true;
      // 
      // tcSourceIp
      // 
      resources.ApplyResources(this.tcSourceIp, "tcSourceIp");
      this.tcSourceIp.ColumnEdit = this.repositoryItemTextEdit1;
      this.tcSourceIp.FieldName = "Source IP";
      this.tcSourceIp.Name = "tcSourceIp";
      // 
      // repositoryItemTextEdit1
      // 
      resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
      this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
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
      // tcDescription
      // 
      resources.ApplyResources(this.tcDescription, "tcDescription");
      this.tcDescription.FieldName = "Description";
      this.tcDescription.Name = "tcDescription";
      // 
      // tcTrapType
      // 
      resources.ApplyResources(this.tcTrapType, "tcTrapType");
      this.tcTrapType.ColumnEdit = this.repositoryItemComboBoxTrapType;
      this.tcTrapType.FieldName = "TrapType";
      this.tcTrapType.Name = "tcTrapType";
      // 
      // repositoryItemComboBoxTrapType
      // 
      resources.ApplyResources(this.repositoryItemComboBoxTrapType, "repositoryItemComboBoxTrapType");
      this.repositoryItemComboBoxTrapType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxTrapType.Buttons"))))});
      this.repositoryItemComboBoxTrapType.Name = "repositoryItemComboBoxTrapType";
      this.repositoryItemComboBoxTrapType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      // 
      // tcTrapNumber
      // 
      resources.ApplyResources(this.tcTrapNumber, "tcTrapNumber");
      this.tcTrapNumber.ColumnEdit = this.repositoryItemSpinEditTrapNumber;
      this.tcTrapNumber.FieldName = "Trap Number";
      this.tcTrapNumber.Name = "tcTrapNumber";
      // 
      // repositoryItemSpinEditTrapNumber
      // 
      resources.ApplyResources(this.repositoryItemSpinEditTrapNumber, "repositoryItemSpinEditTrapNumber");
      this.repositoryItemSpinEditTrapNumber.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton()});
      this.repositoryItemSpinEditTrapNumber.MaxValue = new decimal(new int[] {
            999,
            0,
            0,
            0});
      this.repositoryItemSpinEditTrapNumber.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            -2147483648});
      this.repositoryItemSpinEditTrapNumber.Name = "repositoryItemSpinEditTrapNumber";
      // 
      // tcObjectId
      // 
      resources.ApplyResources(this.tcObjectId, "tcObjectId");
      this.tcObjectId.ColumnEdit = this.repositoryItemTextEditObjectId;
      this.tcObjectId.FieldName = "ObjectID";
      this.tcObjectId.Name = "tcObjectId";
      // 
      // repositoryItemTextEditObjectId
      // 
      resources.ApplyResources(this.repositoryItemTextEditObjectId, "repositoryItemTextEditObjectId");
      this.repositoryItemTextEditObjectId.Name = "repositoryItemTextEditObjectId";
      // 
      // tcDataType
      // 
      resources.ApplyResources(this.tcDataType, "tcDataType");
      this.tcDataType.ColumnEdit = this.repositoryItemComboDataType;
      this.tcDataType.FieldName = "Device ID";
      this.tcDataType.Name = "tcDataType";
      this.tcDataType.OptionsColumn.AllowMove = false;
      this.tcDataType.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tcDataType.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemComboDataType
      // 
      resources.ApplyResources(this.repositoryItemComboDataType, "repositoryItemComboDataType");
      this.repositoryItemComboDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboDataType.Buttons"))))});
      this.repositoryItemComboDataType.Name = "repositoryItemComboDataType";
      this.repositoryItemComboDataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      // 
      // tcNumberOfValues
      // 
      resources.ApplyResources(this.tcNumberOfValues, "tcNumberOfValues");
      this.tcNumberOfValues.ColumnEdit = this.repositoryItemSpinEditNumberOfValues;
      this.tcNumberOfValues.FieldName = "Number of Values";
      this.tcNumberOfValues.Name = "tcNumberOfValues";
      // 
      // repositoryItemSpinEditNumberOfValues
      // 
      resources.ApplyResources(this.repositoryItemSpinEditNumberOfValues, "repositoryItemSpinEditNumberOfValues");
      this.repositoryItemSpinEditNumberOfValues.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {new DevExpress.XtraEditors.Controls.EditorButton()});
      this.repositoryItemSpinEditNumberOfValues.IsFloatValue = false;
      this.repositoryItemSpinEditNumberOfValues.Mask.EditMask = resources.GetString("repositoryItemSpinEditNumberOfValues.Mask.EditMask");
      this.repositoryItemSpinEditNumberOfValues.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.repositoryItemSpinEditNumberOfValues.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.repositoryItemSpinEditNumberOfValues.Name = "repositoryItemSpinEditNumberOfValues";
      // 
      // tcObjectNames
      // 
      resources.ApplyResources(this.tcObjectNames, "tcObjectNames");
      this.tcObjectNames.ColumnEdit = this.repositoryItemTextEditObjectNames;
      this.tcObjectNames.FieldName = "ObjectNames";
      this.tcObjectNames.Name = "tcObjectNames";
      this.tcObjectNames.OptionsColumn.AllowEdit = false;
      this.tcObjectNames.OptionsColumn.ReadOnly = true;
      // 
      // repositoryItemTextEditObjectNames
      // 
      resources.ApplyResources(this.repositoryItemTextEditObjectNames, "repositoryItemTextEditObjectNames");
      this.repositoryItemTextEditObjectNames.Name = "repositoryItemTextEditObjectNames";
      // 
      // tcManagerIp
      // 
      resources.ApplyResources(this.tcManagerIp, "tcManagerIp");
      this.tcManagerIp.ColumnEdit = this.repositoryItemTextEditManagerIp;
      this.tcManagerIp.FieldName = "Address";
      this.tcManagerIp.Name = "tcManagerIp";
      this.tcManagerIp.OptionsColumn.AllowMove = false;
      this.tcManagerIp.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tcManagerIp.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemTextEditManagerIp
      // 
      resources.ApplyResources(this.repositoryItemTextEditManagerIp, "repositoryItemTextEditManagerIp");
      this.repositoryItemTextEditManagerIp.Name = "repositoryItemTextEditManagerIp";
      // 
      // tcManagerPort
      // 
      resources.ApplyResources(this.tcManagerPort, "tcManagerPort");
      this.tcManagerPort.ColumnEdit = this.repositoryItemSpinEditManagerPort;
      this.tcManagerPort.FieldName = "ManagerPort";
      this.tcManagerPort.Name = "tcManagerPort";
      this.tcManagerPort.OptionsColumn.AllowMove = false;
      this.tcManagerPort.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tcManagerPort.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemSpinEditManagerPort
      // 
      resources.ApplyResources(this.repositoryItemSpinEditManagerPort, "repositoryItemSpinEditManagerPort");
      this.repositoryItemSpinEditManagerPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.repositoryItemSpinEditManagerPort.IsFloatValue = false;
      this.repositoryItemSpinEditManagerPort.Mask.EditMask = resources.GetString("repositoryItemSpinEditManagerPort.Mask.EditMask");
      this.repositoryItemSpinEditManagerPort.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditManagerPort.Mask.IgnoreMaskBlank")));
      this.repositoryItemSpinEditManagerPort.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditManagerPort.Mask.MaskType")));
      this.repositoryItemSpinEditManagerPort.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditManagerPort.Mask.SaveLiteral")));
      this.repositoryItemSpinEditManagerPort.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditManagerPort.Mask.ShowPlaceHolders")));
      this.repositoryItemSpinEditManagerPort.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
      this.repositoryItemSpinEditManagerPort.Name = "repositoryItemSpinEditManagerPort";
      // 
      // tcVersion
      // 
      resources.ApplyResources(this.tcVersion, "tcVersion");
      this.tcVersion.ColumnEdit = this.repositoryItemComboBoxVersion;
      this.tcVersion.FieldName = "Version";
      this.tcVersion.Name = "tcVersion";
      this.tcVersion.OptionsColumn.AllowMove = false;
      this.tcVersion.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tcVersion.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemComboBoxVersion
      // 
      resources.ApplyResources(this.repositoryItemComboBoxVersion, "repositoryItemComboBoxVersion");
      this.repositoryItemComboBoxVersion.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxVersion.Buttons"))))});
      this.repositoryItemComboBoxVersion.Name = "repositoryItemComboBoxVersion";
      this.repositoryItemComboBoxVersion.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      // 
      // tcUser
      // 
      resources.ApplyResources(this.tcUser, "tcUser");
      this.tcUser.ColumnEdit = this.repositoryItemTextEditUser;
      this.tcUser.FieldName = "Type";
      this.tcUser.Name = "tcUser";
      this.tcUser.OptionsColumn.AllowMove = false;
      this.tcUser.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tcUser.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemTextEditUser
      // 
      resources.ApplyResources(this.repositoryItemTextEditUser, "repositoryItemTextEditUser");
      this.repositoryItemTextEditUser.Name = "repositoryItemTextEditUser";
      // 
      // tcPassword
      // 
      resources.ApplyResources(this.tcPassword, "tcPassword");
      this.tcPassword.ColumnEdit = this.repositoryItemTextEditPassword;
      this.tcPassword.FieldName = "AuthenticationPassword";
      this.tcPassword.Name = "tcPassword";
      // 
      // repositoryItemTextEditPassword
      // 
      resources.ApplyResources(this.repositoryItemTextEditPassword, "repositoryItemTextEditPassword");
      this.repositoryItemTextEditPassword.Name = "repositoryItemTextEditPassword";
      // 
      // tcAuthProtocol
      // 
      resources.ApplyResources(this.tcAuthProtocol, "tcAuthProtocol");
      this.tcAuthProtocol.ColumnEdit = this.repositoryItemComboBoxAuthProtocol;
      this.tcAuthProtocol.FieldName = "AuthenticationProtocol";
      this.tcAuthProtocol.Name = "tcAuthProtocol";
      // 
      // repositoryItemComboBoxAuthProtocol
      // 
      resources.ApplyResources(this.repositoryItemComboBoxAuthProtocol, "repositoryItemComboBoxAuthProtocol");
      this.repositoryItemComboBoxAuthProtocol.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxAuthProtocol.Buttons"))))});
      this.repositoryItemComboBoxAuthProtocol.Name = "repositoryItemComboBoxAuthProtocol";
      this.repositoryItemComboBoxAuthProtocol.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      // 
      // tcPrivacyPassword
      // 
      resources.ApplyResources(this.tcPrivacyPassword, "tcPrivacyPassword");
      this.tcPrivacyPassword.ColumnEdit = this.repositoryItemTextPrivacyPassword;
      this.tcPrivacyPassword.FieldName = "PrivacyPassword";
      this.tcPrivacyPassword.Name = "tcPrivacyPassword";
      // 
      // repositoryItemTextPrivacyPassword
      // 
      resources.ApplyResources(this.repositoryItemTextPrivacyPassword, "repositoryItemTextPrivacyPassword");
      this.repositoryItemTextPrivacyPassword.Name = "repositoryItemTextPrivacyPassword";
      // 
      // tcPrivacyProtocol
      // 
      resources.ApplyResources(this.tcPrivacyProtocol, "tcPrivacyProtocol");
      this.tcPrivacyProtocol.ColumnEdit = this.repositoryItemComboBoxPrivacyProtocol;
      this.tcPrivacyProtocol.FieldName = "PrivacyProtocol";
      this.tcPrivacyProtocol.Name = "tcPrivacyProtocol";
      // 
      // repositoryItemComboBoxPrivacyProtocol
      // 
      resources.ApplyResources(this.repositoryItemComboBoxPrivacyProtocol, "repositoryItemComboBoxPrivacyProtocol");
      this.repositoryItemComboBoxPrivacyProtocol.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxPrivacyProtocol.Buttons"))))});
      this.repositoryItemComboBoxPrivacyProtocol.Name = "repositoryItemComboBoxPrivacyProtocol";
      this.repositoryItemComboBoxPrivacyProtocol.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      // 
      // tcAuthEngineId
      // 
      resources.ApplyResources(this.tcAuthEngineId, "tcAuthEngineId");
      this.tcAuthEngineId.ColumnEdit = this.repositoryItemTextEditAuthEngineId;
      this.tcAuthEngineId.FieldName = "AuthorativeEngine ID";
      this.tcAuthEngineId.Name = "tcAuthEngineId";
      // 
      // repositoryItemTextEditAuthEngineId
      // 
      resources.ApplyResources(this.repositoryItemTextEditAuthEngineId, "repositoryItemTextEditAuthEngineId");
      this.repositoryItemTextEditAuthEngineId.Name = "repositoryItemTextEditAuthEngineId";
      // 
      // tcInUse
      // 
      resources.ApplyResources(this.tcInUse, "tcInUse");
      this.tcInUse.FieldName ="treeListColumn1";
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
      // repositoryItemTextEditTrapType
      // 
      resources.ApplyResources(this.repositoryItemTextEditTrapType, "repositoryItemTextEditTrapType");
      this.repositoryItemTextEditTrapType.Name = "repositoryItemTextEditTrapType";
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
      // SnmpTrapManagerChannelListEditorForm
      // 
      resources.ApplyResources(this, "$this");
      this.Controls.Add(this.btnOkay);
      this.Controls.Add(this.treeList1);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.barDockControlLeft);
      this.Controls.Add(this.barDockControlRight);
      this.Controls.Add(this.barDockControlBottom);
      this.Controls.Add(this.barDockControlTop);
      this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
      this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("SnmpTrapManagerChannelListEditorForm.IconOptions.Icon")));
      this.Name = "SnmpTrapManagerChannelListEditorForm";
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDevice)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxTrapType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditTrapNumber)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditObjectId)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboDataType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNumberOfValues)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditObjectNames)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditManagerIp)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditManagerPort)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxVersion)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditUser)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPassword)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxAuthProtocol)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextPrivacyPassword)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxPrivacyProtocol)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditAuthEngineId)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit3)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTrapType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    /// <summary>
    /// Designer-created controls. The tc columns and tlcID are the ones read and written by
    /// AbsoluteIndex in the conversion methods.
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
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
    private DevExpress.XtraEditors.SimpleButton btnOkay;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
    private DevExpress.XtraBars.BarButtonItem btnHelp;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditManagerPort;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcManagerIp;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcUser;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcManagerPort;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
    private DevExpress.XtraBars.BarButtonItem barButtonItem1;
    private DevExpress.XtraBars.BarButtonItem barButtonItem2;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcVersion;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit3;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboDataType;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditManagerIp;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxVersion;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditUser;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcPassword;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditPassword;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcAuthProtocol;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxAuthProtocol;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcPrivacyPassword;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextPrivacyPassword;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcPrivacyProtocol;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxPrivacyProtocol;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcAuthEngineId;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditAuthEngineId;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcObjectId;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditObjectId;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcTrapNumber;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditTrapNumber;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcNumberOfValues;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNumberOfValues;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcEnterprise;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditDevice;
    private DevExpress.XtraBars.BarButtonItem barButtonItemDevConf;
    private DevExpress.XtraBars.BarButtonItem barButtonItemDeviceConfig;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcV1EnterpriseId;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcDescription;
    private DevExpress.XtraBars.BarButtonItem barButtonItem3;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcTrapType;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditTrapType;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcObjectNames;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditObjectNames;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcSourceIp;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxTrapType;

    #endregion

    /// <summary>
    /// Appends a new root row, copying most settings from the focused row when there is one, and
    /// focuses it.
    /// </summary>
    private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        // Commits any cell still being edited, so the focused row's values copied below include
        // that edit.
        this.treeList1.PostEditor();

        // Defaults used when no row is focused, or for fields not yet read when copying from the
        // focused row fails part way.
        string sDevice = "Enterprise";
        string sV1EnterpriseId = "";
        int nTrap = 1;
        string sObjectId = "";

        // The name comes from the generator, given the Name column cells, an empty input, a
        // resource base string, the unallowed names and "000".
        string sName = EditorUtils.GenerateChannelName(this.treeList1, (int)this.tcName.AbsoluteIndex, "", Sydefen.Resources.InvisibleRes.MODBUS_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
        SnmpValueTypes type = SnmpValueTypes.Boolean;
        string user = "user";
        string authPass = "authpass";
        string privPass = "privpass";
        SnmpVersion version = SnmpVersion.v1;
        AuthenticationProtocol authProt = AuthenticationProtocol.SHA;
        PrivacyProtocol privProt = PrivacyProtocol.TripleDES;

        TreeListNode treelistNode;

        // Copying from the focused row is best effort: any exception ends it silently, and the
        // fields not yet read keep their defaults.
        try
        {
          TreeListNode focusedNode = this.treeList1.FocusedNode;
          if (focusedNode != null)
          {
            sDevice = Convert.ToString(focusedNode[this.tcEnterprise]);
            sV1EnterpriseId = Convert.ToString(focusedNode[this.tcV1EnterpriseId]);
            // Convert.ToInt32 of an empty cell gives 0, so the new trap number is then 1.
            nTrap = Convert.ToInt32(focusedNode[this.tcTrapNumber]);
            nTrap++;
            sObjectId = Convert.ToString(focusedNode[this.tcObjectId]);
            // erzeuge den entsprechenden nächsten Wert von Object ID
            if (!sObjectId.EndsWith("."))
            { 
              string[] tokens = sObjectId.Split('.');
              int nVal = -1;
              if (Int32.TryParse(tokens[tokens.Length - 1], out nVal))
              {
                int idx = sObjectId.LastIndexOf('.');
                sObjectId = sObjectId.Substring(0,idx) + "." + (++nVal).ToString();
              }
            }

            // Cells hold display strings, so each is converted back to its enum here and to a
            // string again in AppendNode. A string that matches no item falls to that converter's
            // default.
            type = GetSnmpAgentDataType(Convert.ToString(focusedNode[this.tcDataType.AbsoluteIndex]));
            user = Convert.ToString(focusedNode[this.tcUser.AbsoluteIndex]);
            authPass = Convert.ToString(focusedNode[this.tcPassword.AbsoluteIndex]);
            privPass = Convert.ToString(focusedNode[this.tcPrivacyPassword.AbsoluteIndex]);
            version = GetSnmpAgentVersion(Convert.ToString(focusedNode[this.tcVersion.AbsoluteIndex]));
            authProt = GetSnmpAgentAuthProt(Convert.ToString(focusedNode[this.tcAuthProtocol.AbsoluteIndex]));
            privProt = GetSnmpAgentPrivProt(Convert.ToString(focusedNode[this.tcPrivacyProtocol.AbsoluteIndex]));
          }
        }
        catch
        {
        }

        // New rows are never marked as in use.
        bool inUse = false;
        treelistNode = this.treeList1.AppendNode(new object[] {
            sDevice,
            sV1EnterpriseId,
            "",
            sName,
            "",
            GetSnmpAgentTrapType(TrapTypes.Generic),
            nTrap,
            sObjectId,
            GetSnmpAgentDataType(type),
            1,
            "",
            "127.0.0.1",
            162,
            GetSnmpAgentVersion(version),
            user,
            authPass,
            GetSnmpAgentAuthProt(authProt),
            privPass,
            GetSnmpAgentPrivProt(privProt),
            "n.a.",
            inUse,
            new SharedPropertyID(),
            _NextEntryID}, null);
        // Advanced only after the row is added, so the following new row gets the next number.
        _NextEntryID++;
        this.treeList1.FocusedNode = treelistNode;
        this._Modified = true;
      }
      catch (Exception ex)
      {
        // Errors are shown to the user and also traced in full.
        MsgBoxes.Error(ex.Message);
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Maps a display string back to a privacy protocol. Any string matching no item, including an
    /// empty one, yields TripleDES.
    /// </summary>
    private PrivacyProtocol GetSnmpAgentPrivProt(string sValue)
    {
      PrivacyProtocol res = PrivacyProtocol.TripleDES;
      if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_NONE)
      {
        res = PrivacyProtocol.None;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES128)
      {
        res = PrivacyProtocol.AES128;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES192)
      {
        res = PrivacyProtocol.AES192;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES256)
      {
        res = PrivacyProtocol.AES256;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_DES)
      {
        res = PrivacyProtocol.DES;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_TRIPLEDES)
      {
        res = PrivacyProtocol.TripleDES;
      }
      return res;
    }

    /// <summary>
    /// Inverse of the string overload. A value outside the six cases yields an empty string, which
    /// the string overload would read back as TripleDES.
    /// </summary>
    private string GetSnmpAgentPrivProt(PrivacyProtocol privProt)
    {
      string res = string.Empty;
      switch (privProt)
      {
        case PrivacyProtocol.None:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_NONE;
            break;
          }
        case PrivacyProtocol.AES128:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES128;
            break;
          }
        case PrivacyProtocol.AES192:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES192;
            break;
          }
        case PrivacyProtocol.AES256:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_AES256;
            break;
          }
        case PrivacyProtocol.DES:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_DES;
            break;
          }
        case PrivacyProtocol.TripleDES:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_PRIVPROT_TRIPLEDES;
            break;
          }
      }
      return res;
    }

    /// <summary>
    /// Maps a display string back to an authentication protocol. Any unmatched string yields SHA.
    /// </summary>
    private AuthenticationProtocol GetSnmpAgentAuthProt(string sValue)
    {
      AuthenticationProtocol res = AuthenticationProtocol.SHA;
      if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_NONE)
      {
        res = AuthenticationProtocol.None;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_MD5)
      {
        res = AuthenticationProtocol.MD5;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_SHA)
      {
        res = AuthenticationProtocol.SHA;
      }
      return res;
    }

    /// <summary>
    /// Inverse of the string overload. A value outside the three cases yields an empty string,
    /// which would read back as SHA.
    /// </summary>
    private string GetSnmpAgentAuthProt(AuthenticationProtocol authProt)
    {
      string res = string.Empty;
      switch (authProt)
      {
        case AuthenticationProtocol.None:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_NONE;
            break;
          }
        case AuthenticationProtocol.MD5:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_MD5;
            break;
          }
        case AuthenticationProtocol.SHA:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_AUTHPROT_SHA;
            break;
          }
      }
      return res;
    }

    /// <summary>
    /// Maps a display string back to a value type. Any unmatched string yields String, whereas a
    /// new row made with no focused row starts as Boolean.
    /// </summary>
    private SnmpValueTypes GetSnmpAgentDataType(string sValue)
    {
      SnmpValueTypes res = SnmpValueTypes.String;
      if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_STRING)
      {
        res = SnmpValueTypes.String;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_INT32)
      {
        res = SnmpValueTypes.Integer32;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT32)
      {
        res = SnmpValueTypes.Unsigned32;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE)
      {
        res = SnmpValueTypes.Float;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_BOOL)
      {
        res = SnmpValueTypes.Boolean;
      }
      return res;
    }

    /// <summary>
    /// Display string for a trap type. A value outside the three cases yields an empty string.
    /// </summary>
    private string GetSnmpAgentTrapType(TrapTypes type)
    {
      string res = string.Empty;
      switch (type)
      {
        case TrapTypes.Generic:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_TRAPTYPE_GENERIC;
            break;
          }
        case TrapTypes.Specific:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_TRAPTYPE_SPECIFIC;
            break;
          }
        case TrapTypes.OID:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_TRAPTYPE_OID;
            break;
          }

      }
      return res;
    }

    /// <summary>
    /// Maps a display string back to a trap type. An unmatched string yields Specific, not the
    /// Generic that new rows start with.
    /// </summary>
    private TrapTypes GetSnmpAgentTrapType(string sValue)
    {
      TrapTypes res = TrapTypes.Specific;
      if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_TRAPTYPE_GENERIC)
      {
        res = TrapTypes.Generic;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_TRAPTYPE_SPECIFIC)
      {
        res = TrapTypes.Specific;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_TRAPTYPE_OID)
      {
        res = TrapTypes.OID;
      }
      return res;
    }

    /// <summary>
    /// Display string for a value type. Float is shown with the DOUBLE resource string, and the
    /// reverse mapping reads that string back as Float.
    /// </summary>
    private string GetSnmpAgentDataType(SnmpValueTypes dataType)
    {
      string res = string.Empty;
      switch (dataType)
      {
        case SnmpValueTypes.String:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_STRING;
            break;
          }
        case SnmpValueTypes.Integer32:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_INT32;
            break;
          }
        case SnmpValueTypes.Unsigned32:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_UINT32;
            break;
          }
        case SnmpValueTypes.Float:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE;
            break;
          }
        case SnmpValueTypes.Boolean:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VALUE_TYPE_BOOL;
            break;
          }
      }
      return res;
    }

    /// <summary>
    /// Maps a display string back to an SNMP version. Any unmatched string yields v1.
    /// </summary>
    private SnmpVersion GetSnmpAgentVersion(string sValue)
    {
      SnmpVersion res = SnmpVersion.v1;
      if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VERSION_V1)
      {
        res = SnmpVersion.v1;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VERSION_V2)
      {
        res = SnmpVersion.v2;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VERSION_V3)
      {
        res = SnmpVersion.v3;
      }
      return res;
    }

    /// <summary>
    /// Display string for an SNMP version. A value other than v1, v2 or v3 yields an empty string.
    /// </summary>
    private string GetSnmpAgentVersion(SnmpVersion dataType)
    {
      string res = string.Empty;
      switch (dataType)
      {
        case SnmpVersion.v1:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VERSION_V1;
            break;
          }
        case SnmpVersion.v2:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VERSION_V2;
            break;
          }
        case SnmpVersion.v3:
          {
            res = Sydefen.Resources.InvisibleRes.ENUM_SNMPAGENT_VERSION_V3;
            break;
          }
      }
      return res;
    }

    /// <summary>
    /// Removes only the focused root row. With no row focused, nothing changes and the modified
    /// flag is left as it was.
    /// </summary>
    private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        if (this.treeList1.FocusedNode != null)
        {
          this.treeList1.Nodes.Remove(this.treeList1.FocusedNode);
          this._Modified = true;
        }
      }
      catch (Exception ex)
      {
        MsgBoxes.Error(ex.Message);
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Reads only the given collection, not child nodes; every row this form adds is a root node.
    /// Each row becomes a new channel keyed by its ID string. A row with a cell that fails to
    /// convert, such as a name cell holding a non-string, is traced and left out, so the caller
    /// receives the remaining rows with no error.
    /// </summary>
    public void TreeListToSnmpTrapReceiverChannelList(TreeListNodes nodes, SnmpTrapReceiverChannelList ssel)
    {
      foreach (TreeListNode n in nodes)
      {
        SnmpTrapReceiverChannel s = new SnmpTrapReceiverChannel();
        try
        {
          // A null name cell leaves the channel's own default Name.
          string sName = (string)n[this.tcName.AbsoluteIndex];
          if (sName != null)
            s.Name = (string)sName;
          s.Description = Convert.ToString(n[this.tcDescription.AbsoluteIndex]);
          s.V1TrapNumber = Convert.ToInt32(n[this.tcTrapNumber.AbsoluteIndex]);
          s.V1EnterpriseOid = Convert.ToString(n[this.tcV1EnterpriseId.AbsoluteIndex]);
          s.SourceIp = Convert.ToString(n[this.tcSourceIp.AbsoluteIndex]);
          s.V23ObjectId = Convert.ToString(n[this.tcObjectId.AbsoluteIndex]);
          s.Type = GetSnmpAgentDataType(Convert.ToString(n[this.tcDataType.AbsoluteIndex]));
          s.Version = GetSnmpAgentVersion(Convert.ToString(n[this.tcVersion.AbsoluteIndex]));
          s.User = Convert.ToString(n[this.tcUser.AbsoluteIndex]);
          s.AuthPass = Convert.ToString(n[this.tcPassword.AbsoluteIndex]);
          s.AuthProt = GetSnmpAgentAuthProt(Convert.ToString(n[this.tcAuthProtocol.AbsoluteIndex]));
          s.PrivPass = Convert.ToString(n[this.tcPrivacyPassword.AbsoluteIndex]);
          s.PrivProt = GetSnmpAgentPrivProt(Convert.ToString(n[this.tcPrivacyProtocol.AbsoluteIndex]));
          s.ManagerIp = Convert.ToString(n[this.tcManagerIp.AbsoluteIndex]);
          // Convert.ToUInt16 throws OverflowException outside 0 to 65535. That would drop the row;
          // the spin editor's upper limit keeps edited ports within range.
          s.ManagerPort = Convert.ToUInt16(n[this.tcManagerPort.AbsoluteIndex]);
          s.NumberOfValues = Convert.ToUInt16(n[this.tcNumberOfValues.AbsoluteIndex]);
          s.Device = Convert.ToString(n[this.tcEnterprise.AbsoluteIndex]);
          s.TrapType = GetSnmpAgentTrapType(Convert.ToString(n[this.tcTrapType.AbsoluteIndex]));
          // The object names cell is read-only text. It is parsed back into objects by the
          // channel, pairing with GetObjectsString in the reverse method.
          s.Objects = s.GetObjectsList(Convert.ToString(n[this.tcObjectNames.AbsoluteIndex]));
          // The SPID cell holds the SharedPropertyID object itself, not text, so it passes between
          // load and save unchanged.
          s.SPID = (SharedPropertyID)n[this.tcSPID.AbsoluteIndex];
          s.ID = Convert.ToInt32(n[this.tlcID.AbsoluteIndex]);
          
          // The key is the ID's text, matching the integer keys the EditValue setter parses.
          ssel.Add(s.ID.ToString(), s);
        }
        catch (Exception ex)
        {
          SimpleTrace.Error(ex.ToString());
        }
      }
    }

    /// <summary>
    /// Replaces every row of treeList1 with the channels of ssel, sorted first.
    /// </summary>
    public void SnmpTrapReceiverChannelListToTreeList(SnmpTrapReceiverChannelList ssel, TreeList tl)
    {
      // Nodes are cleared before layout is suspended, so the old rows are gone even if filling
      // fails.
      this.treeList1.Nodes.Clear();
      this.treeList1.SuspendLayout();
      ArrayList sortedList = new ArrayList();
      // Sortiere die Kanäle
      foreach (string s in ssel.Keys)
      {
        SnmpTrapReceiverChannel t = ssel[s];
        sortedList.Add(t);
      }
      // Row order follows the CompareStringsWithDigits comparer applied to the channel objects,
      // not the key order of the list.
      CompareStringsWithDigits comparer = new CompareStringsWithDigits();
      sortedList.Sort(comparer);

      for (int i=0;i<sortedList.Count;i++)
      {
        SnmpTrapReceiverChannel s = (SnmpTrapReceiverChannel)sortedList[i];
        // A parent ID of -1 appends at the root. The authoritative engine ID column always gets
        // "n.a.", and neither it nor the in-use column is read back into a channel.
        this.treeList1.AppendNode(new object[] {
            s.Device,
            s.V1EnterpriseOid,
            s.SourceIp,
            s.Name,
            s.Description,
            GetSnmpAgentTrapType(s.TrapType),
            s.V1TrapNumber,
            s.V23ObjectId,
            GetSnmpAgentDataType(s.Type),
            s.NumberOfValues,
            s.GetObjectsString(s.Objects),
            s.ManagerIp,
            s.ManagerPort,
            GetSnmpAgentVersion(s.Version),
            s.User,
            s.AuthPass,
            GetSnmpAgentAuthProt(s.AuthProt),
            s.PrivPass,
            GetSnmpAgentPrivProt(s.PrivProt),
            "n.a.",
            s.GetInUse(),
            s.SPID,
            s.ID}, -1);
      }
      this.treeList1.ResumeLayout();
      this.treeList1.Refresh();

    }

    /// <summary>
    /// With rows added or deleted, DataChanged asks a yes/no question. Yes sets Cancel, and any
    /// other answer sets OK, as the Okay button would. With no such change the result is Cancel, so
    /// cell-only edits are never asked about.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      // Prüfen, ob Veränderungen aufgetreten sind
      try
      {
        if (this._Modified)
        {
          DialogResult dlgResult = DataChanged.CheckYesNo(this);
          if (dlgResult == DialogResult.Yes)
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
      catch (Exception ex)
      {
        MsgBoxes.Error(ex.Message);
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Replaces the text typed into a Name cell with the generator's result for that input before
    /// the cell takes it. A non-string edit value makes the cast throw; that is only traced, and
    /// the typed value stays.
    /// </summary>
    private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // Eindeutigen Kanalnamen aus der Eingabe erzeugen
      try
      {
        TextEdit txt = (TextEdit)sender;
        string sString = (string)txt.EditValue;
        txt.EditValue = EditorUtils.GenerateChannelName(this.treeList1, (int)this.tcName.AbsoluteIndex, sString, Sydefen.Resources.InvisibleRes.SNMPAGENT_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Reads the focused row and column into locals without acting on them. e.Cancel is never set,
    /// so every editable cell opens its editor.
    /// </summary>
    private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
    {
      TreeListNode nd = this.treeList1.FocusedNode;

      int nCol = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
      string sSel = Convert.ToString(nd[this.tcUser.AbsoluteIndex]);
    }

    /// <summary>
    /// Does nothing; the designer hides the Help button.
    /// </summary>
    private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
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

    /// <summary>
    /// Writes the rows, as rebuilt by TreeListToSnmpTrapReceiverChannelList, to the chosen file
    /// with XmlSerializer, so rows that fail to convert are missing from the file. Errors are shown
    /// and traced, and the writer is closed in finally even after a failure.
    /// </summary>
    private void Export()
    {
      SaveFileDialog dlg = new SaveFileDialog();

      dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
      dlg.DefaultExt = "xml";

      if (dlg.ShowDialog() == DialogResult.OK)
      {
        SnmpTrapReceiverChannelList s = new SnmpTrapReceiverChannelList();
        this.TreeListToSnmpTrapReceiverChannelList(treeList1.Nodes, s);
        // Speicher das File
        TextWriter writer = null;
        try
        {
          // Opening a StreamWriter on an existing path overwrites that file.
          writer = new StreamWriter(dlg.FileName);
          XmlSerializer serializer = new XmlSerializer(s.GetType());
          serializer.Serialize(writer, s);
        }
        catch (Exception exc)
        {
          MsgBoxes.Error(exc.ToString());
          SimpleTrace.Error("SNMP Trap Editor: Error exporting channels/events." + exc.ToString());
        }
        finally
        {
          if (writer != null)
          {
            writer.Close();
          }
        }
      }
    }

    /// <summary>
    /// Replaces all rows with the channels read from an XML file, keeping their IDs. Each imported
    /// channel gets the SPID of the same-named channel in the list last given to EditValue, or a
    /// new SPID if no name matches, so names decide which shared properties carry over. Errors are
    /// only traced, with no message to the user, and the modified flag is not set.
    /// </summary>
    private void Import()
    {
      TextReader reader = null;
      OpenFileDialog dlg = new OpenFileDialog();
      SnmpTrapReceiverChannelList s = new SnmpTrapReceiverChannelList();

      dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
      dlg.DefaultExt = "xml";

      if (dlg.ShowDialog() == DialogResult.OK)
      {
        try
        {
          reader = new StreamReader(dlg.FileName);
          XmlSerializer serializer = new XmlSerializer(s.GetType());
          s = (SnmpTrapReceiverChannelList)serializer.Deserialize(reader);

          // Erhalte die alten String ID!
          foreach (SnmpTrapReceiverChannel t in s.Values)
          {
            // Keeps the counter above every imported ID. Example: file IDs 4 and 12 with the
            // counter at 8 leave it at 13.
            if (t.ID >= this._NextEntryID)
              this._NextEntryID = t.ID + 1;
            SnmpTrapReceiverChannel tOld = null;
            // Linear search per imported channel; the first channel with an equal name wins.
            foreach (SnmpTrapReceiverChannel tNow in this._SnmpTrapReceiverChannelEntryList.Values)
            {
              if (t.Name == tNow.Name)
              {
                tOld = tNow;
                break;
              }
            }
            if (tOld != null)
            {
              t.SetSPID(tOld.GetSPID());
            }
            else
            {
              t.SetSPID(new SharedPropertyID());
            }
          }

          // Rows already in the tree are discarded, not merged with the imported ones.
          this.SnmpTrapReceiverChannelListToTreeList(s, this.treeList1);

        }
        catch (Exception Exc)
        {
          SimpleTrace.Error("SNMP Trap Editor - Error importing channels: " + Exc.Message); 
        }
        finally
        {
          if (reader != null)
          {
            reader.Close();
          }
        }
      }

    }

    /// <summary>
    /// Passes the current rows to DeviceConfigForm and reloads the tree from its EditValue for any
    /// result other than Cancel. Unlike the MIB import below, it does not raise the next-ID counter
    /// from the returned IDs.
    /// </summary>
    private void barButtonItemDevConf_ItemClick(object sender, ItemClickEventArgs e)
    {
      SnmpTrapReceiverChannelList list = new SnmpTrapReceiverChannelList();
      this.TreeListToSnmpTrapReceiverChannelList(this.treeList1.Nodes, list);
      DeviceConfigForm f = new DeviceConfigForm();
      f.EditValue = list;
      if (f.ShowDialog() != DialogResult.Cancel)
      {
        this.SnmpTrapReceiverChannelListToTreeList(f.EditValue, this.treeList1);
      }
    }

    /// <summary>
    /// Passes the current rows to ImportMibForm. For any result other than Cancel, it raises the
    /// next-ID counter above every returned ID, then replaces the rows with the returned list.
    /// </summary>
    private void barButtonItem3_ItemClick(object sender, ItemClickEventArgs e)
    {
      SnmpTrapReceiverChannelList list = new SnmpTrapReceiverChannelList();
      this.TreeListToSnmpTrapReceiverChannelList(this.treeList1.Nodes, list);
      ImportMibForm f = new ImportMibForm();
      f.EditValue = list;
      if (f.ShowDialog() != DialogResult.Cancel)
      {
        foreach (SnmpTrapReceiverChannel t in f.EditValue.Values)
        {
          if (t.ID >= this._NextEntryID)
            this._NextEntryID = t.ID + 1;
        }
        this.SnmpTrapReceiverChannelListToTreeList(f.EditValue, this.treeList1);
      }

    }
  }


}
