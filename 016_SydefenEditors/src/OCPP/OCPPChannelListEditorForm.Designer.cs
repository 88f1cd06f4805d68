using System;
using System.Windows.Forms;

namespace Sydefen.Editors.OCPP
{
    public partial class OCPPChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

       
        const string ExtendedSettingsEditor = "ExtendedSettingsEditor";
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcExtended;
        public Editors.DataPoint.RepositoryItemValueEditor valEdit1 = new Editors.DataPoint.RepositoryItemValueEditor();
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPresetsFile;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxPresets;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemControlType;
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
        private int _NextEntryID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcStationId;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditStationId;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcNumberOfConnectors;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNoOfConnectors;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMinCurrent;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditMinCurrent;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUseAuthorization;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditAllowAllTags;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSetConfigOnConnection;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditConfigureAtStartup;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcConfigFile;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditConfigFile;
        private DevExpress.XtraBars.BarButtonItem barButtonItem_ReadConfigs;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDisableConfig;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDisableConfig;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcVersion;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxVersion;
        private Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();
        private Sydefen.Definitions.OCPP.OCPPChannelList _OCPPChannelEntryList = new Sydefen.Definitions.OCPP.OCPPChannelList();
        private Sydefen.Definitions.OCPP.OCPPDisableConfigurationList _DisableConfigs = new Sydefen.Definitions.OCPP.OCPPDisableConfigurationList();
        private Sydefen.Definitions.OCPP.OCPPProxyConfigList _ProxyBackends = new Sydefen.Definitions.OCPP.OCPPProxyConfigList();
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcStationOnOff;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditStationOnOff;
        private System.Collections.Generic.Dictionary<int, Sydefen.Definitions.OCPP.OCPPDisableConfiguration> DisableConfigsById = new System.Collections.Generic.Dictionary<int, Sydefen.Definitions.OCPP.OCPPDisableConfiguration>();
        private System.Collections.Generic.Dictionary<string, Sydefen.Definitions.OCPP.OCPPDisableConfiguration> DisableConfigsByName = new System.Collections.Generic.Dictionary<string, Sydefen.Definitions.OCPP.OCPPDisableConfiguration>();
        private DevExpress.XtraBars.BarButtonItem barButtonItem3;
        private DevExpress.XtraBars.BarCheckItem barCheckItem1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcGuid;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcProxyBackend;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxProxyBackend;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUseInProject;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditUseInProject;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMaxCurrent;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditMaxCurrent;
        private System.Collections.Generic.Dictionary<int, Sydefen.Definitions.OCPP.OCPPProxyConfig> ProxyBackendsById = new System.Collections.Generic.Dictionary<int, Sydefen.Definitions.OCPP.OCPPProxyConfig>();
        private System.Collections.Generic.Dictionary<string, Sydefen.Definitions.OCPP.OCPPProxyConfig> ProxyBackendsByName = new System.Collections.Generic.Dictionary<string, Sydefen.Definitions.OCPP.OCPPProxyConfig>();
        private bool _Modified;

        public OCPPChannelListEditorForm()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }

            repositoryItemComboBoxVersion.Items.Add("v1.6J");
            repositoryItemComboBoxVersion.Items.Add("v2.0.1");

            string configFolder = Definitions.Paths.PathDef.SydefenServiceFolder + "\\OCPP\\ConfigFiles";
            repositoryItemComboBoxPresets.Items.Clear();
            repositoryItemComboBoxPresets.Items.Add("Manual");
            string[] files = System.IO.Directory.GetFiles(configFolder);
            foreach (string file in files)
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(file);
                if (fi.Extension.Equals(".presets"))
                    repositoryItemComboBoxPresets.Items.Add(fi.Name.Replace(fi.Extension, ""));
            }

            treeList1.ColumnPanelRowHeight = 20;
            InitEditors();
        }

        private void InitEditors()
        {
            try
            {
                treeList1.CustomNodeCellEditForEditing += new DevExpress.XtraTreeList.GetCustomNodeCellEditEventHandler(treeList1_CustomNodeCellEditForEditing);
                Editors.OCPP.ExtendedControlEditor.OcppExtendedRepositoryItem extendedItem = new Editors.OCPP.ExtendedControlEditor.OcppExtendedRepositoryItem();
                extendedItem.Name = ExtendedSettingsEditor;
                treeList1.RepositoryItems.Add(extendedItem);
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void treeList1_CustomNodeCellEditForEditing(object sender, DevExpress.XtraTreeList.GetCustomNodeCellEditEventArgs e)
        {
            string fieldName = e.Column.FieldName;
            try
            {
                if (fieldName == "Extended")
                    e.RepositoryItem = treeList1.RepositoryItems[ExtendedSettingsEditor];
            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OCPPChannelListEditorForm));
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
            this.barButtonItem_ReadConfigs = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
            this.barCheckItem1 = new DevExpress.XtraBars.BarCheckItem();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcUseInProject = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditUseInProject = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcStationOnOff = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditStationOnOff = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcVersion = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxVersion = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcStationId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditStationId = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcNumberOfConnectors = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditNoOfConnectors = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcMinCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditMinCurrent = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcMaxCurrent = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditMaxCurrent = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcUseAuthorization = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditAllowAllTags = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcSetConfigOnConnection = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditConfigureAtStartup = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcConfigFile = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditConfigFile = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDisableConfig = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxDisableConfig = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcProxyBackend = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxProxyBackend = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcPresetsFile = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxPresets = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcExtended = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcGuid = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditUseInProject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditStationOnOff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditStationId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfConnectors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMinCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMaxCurrent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditAllowAllTags)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditConfigureAtStartup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditConfigFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDisableConfig)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxProxyBackend)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxPresets)).BeginInit();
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
            this.barButtonItem_ReadConfigs,
            this.barButtonItem3,
            this.barCheckItem1});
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
            // barButtonItem_ReadConfigs
            // 
            resources.ApplyResources(this.barButtonItem_ReadConfigs, "barButtonItem_ReadConfigs");
            this.barButtonItem_ReadConfigs.Id = 7;
            this.barButtonItem_ReadConfigs.Name = "barButtonItem_ReadConfigs";
            // 
            // barButtonItem3
            // 
            resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
            this.barButtonItem3.Id = 8;
            this.barButtonItem3.Name = "barButtonItem3";
            // 
            // barCheckItem1
            // 
            resources.ApplyResources(this.barCheckItem1, "barCheckItem1");
            this.barCheckItem1.Id = 9;
            this.barCheckItem1.Name = "barCheckItem1";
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
            this.tcUseInProject,
            this.tcStationOnOff,
            this.tcVersion,
            this.tcStationId,
            this.tcNumberOfConnectors,
            this.tcMinCurrent,
            this.tcMaxCurrent,
            this.tcUseAuthorization,
            this.tcSetConfigOnConnection,
            this.tcConfigFile,
            this.tcDisableConfig,
            this.tcProxyBackend,
            this.tcPresetsFile,
            this.tcExtended,
            this.tcGuid,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemTextEditStationId,
            this.repositoryItemSpinEditNoOfConnectors,
            this.repositoryItemSpinEditMinCurrent,
            this.repositoryItemCheckEditAllowAllTags,
            this.repositoryItemCheckEditConfigureAtStartup,
            this.repositoryItemTextEditConfigFile,
            this.repositoryItemComboBoxDisableConfig,
            this.repositoryItemComboBoxVersion,
            this.repositoryItemCheckEditStationOnOff,
            this.repositoryItemComboBoxProxyBackend,
            this.repositoryItemCheckEditUseInProject,
            this.repositoryItemSpinEditMaxCurrent,
            this.repositoryItemComboBoxPresets});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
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
            // tcUseInProject
            // 
            resources.ApplyResources(this.tcUseInProject, "tcUseInProject");
            this.tcUseInProject.ColumnEdit = this.repositoryItemCheckEditUseInProject;
            this.tcUseInProject.FieldName = "Use in project";
            this.tcUseInProject.Name = "tcUseInProject";
            this.tcUseInProject.Tag = "multiselect";
            // 
            // repositoryItemCheckEditUseInProject
            // 
            resources.ApplyResources(this.repositoryItemCheckEditUseInProject, "repositoryItemCheckEditUseInProject");
            this.repositoryItemCheckEditUseInProject.Name = "repositoryItemCheckEditUseInProject";
            this.repositoryItemCheckEditUseInProject.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcStationOnOff
            // 
            resources.ApplyResources(this.tcStationOnOff, "tcStationOnOff");
            this.tcStationOnOff.ColumnEdit = this.repositoryItemCheckEditStationOnOff;
            this.tcStationOnOff.FieldName = "Station Active";
            this.tcStationOnOff.Name = "tcStationOnOff";
            this.tcStationOnOff.Tag = "multiselect";
            // 
            // repositoryItemCheckEditStationOnOff
            // 
            resources.ApplyResources(this.repositoryItemCheckEditStationOnOff, "repositoryItemCheckEditStationOnOff");
            this.repositoryItemCheckEditStationOnOff.Name = "repositoryItemCheckEditStationOnOff";
            this.repositoryItemCheckEditStationOnOff.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcVersion
            // 
            resources.ApplyResources(this.tcVersion, "tcVersion");
            this.tcVersion.ColumnEdit = this.repositoryItemComboBoxVersion;
            this.tcVersion.FieldName = "Version";
            this.tcVersion.Name = "tcVersion";
            this.tcVersion.Tag = "multiselect";
            // 
            // repositoryItemComboBoxVersion
            // 
            resources.ApplyResources(this.repositoryItemComboBoxVersion, "repositoryItemComboBoxVersion");
            this.repositoryItemComboBoxVersion.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxVersion.Buttons"))))});
            this.repositoryItemComboBoxVersion.Name = "repositoryItemComboBoxVersion";
            this.repositoryItemComboBoxVersion.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxVersion.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcStationId
            // 
            resources.ApplyResources(this.tcStationId, "tcStationId");
            this.tcStationId.ColumnEdit = this.repositoryItemTextEditStationId;
            this.tcStationId.FieldName = "Charge Point ID";
            this.tcStationId.Name = "tcStationId";
            // 
            // repositoryItemTextEditStationId
            // 
            resources.ApplyResources(this.repositoryItemTextEditStationId, "repositoryItemTextEditStationId");
            this.repositoryItemTextEditStationId.Name = "repositoryItemTextEditStationId";
            // 
            // tcNumberOfConnectors
            // 
            resources.ApplyResources(this.tcNumberOfConnectors, "tcNumberOfConnectors");
            this.tcNumberOfConnectors.ColumnEdit = this.repositoryItemSpinEditNoOfConnectors;
            this.tcNumberOfConnectors.FieldName = "Number of connectors";
            this.tcNumberOfConnectors.Name = "tcNumberOfConnectors";
            this.tcNumberOfConnectors.Tag = "multiselect";
            // 
            // repositoryItemSpinEditNoOfConnectors
            // 
            resources.ApplyResources(this.repositoryItemSpinEditNoOfConnectors, "repositoryItemSpinEditNoOfConnectors");
            this.repositoryItemSpinEditNoOfConnectors.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditNoOfConnectors.Buttons"))))});
            this.repositoryItemSpinEditNoOfConnectors.MaxValue = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.repositoryItemSpinEditNoOfConnectors.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEditNoOfConnectors.Name = "repositoryItemSpinEditNoOfConnectors";
            this.repositoryItemSpinEditNoOfConnectors.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMinCurrent
            // 
            resources.ApplyResources(this.tcMinCurrent, "tcMinCurrent");
            this.tcMinCurrent.ColumnEdit = this.repositoryItemSpinEditMinCurrent;
            this.tcMinCurrent.FieldName = "Min current";
            this.tcMinCurrent.Name = "tcMinCurrent";
            this.tcMinCurrent.Tag = "multiselect";
            // 
            // repositoryItemSpinEditMinCurrent
            // 
            resources.ApplyResources(this.repositoryItemSpinEditMinCurrent, "repositoryItemSpinEditMinCurrent");
            this.repositoryItemSpinEditMinCurrent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditMinCurrent.Buttons"))))});
            this.repositoryItemSpinEditMinCurrent.MaxValue = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.repositoryItemSpinEditMinCurrent.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEditMinCurrent.Name = "repositoryItemSpinEditMinCurrent";
            this.repositoryItemSpinEditMinCurrent.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMaxCurrent
            // 
            resources.ApplyResources(this.tcMaxCurrent, "tcMaxCurrent");
            this.tcMaxCurrent.ColumnEdit = this.repositoryItemSpinEditMaxCurrent;
            this.tcMaxCurrent.FieldName = "Max current [A]";
            this.tcMaxCurrent.Name = "tcMaxCurrent";
            this.tcMaxCurrent.Tag = "multiselect";
            // 
            // repositoryItemSpinEditMaxCurrent
            // 
            resources.ApplyResources(this.repositoryItemSpinEditMaxCurrent, "repositoryItemSpinEditMaxCurrent");
            this.repositoryItemSpinEditMaxCurrent.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditMaxCurrent.Buttons"))))});
            this.repositoryItemSpinEditMaxCurrent.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.repositoryItemSpinEditMaxCurrent.MinValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.repositoryItemSpinEditMaxCurrent.Name = "repositoryItemSpinEditMaxCurrent";
            this.repositoryItemSpinEditMaxCurrent.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcUseAuthorization
            // 
            resources.ApplyResources(this.tcUseAuthorization, "tcUseAuthorization");
            this.tcUseAuthorization.ColumnEdit = this.repositoryItemCheckEditAllowAllTags;
            this.tcUseAuthorization.FieldName = "Authorization";
            this.tcUseAuthorization.Name = "tcUseAuthorization";
            this.tcUseAuthorization.Tag = "multiselect";
            // 
            // repositoryItemCheckEditAllowAllTags
            // 
            resources.ApplyResources(this.repositoryItemCheckEditAllowAllTags, "repositoryItemCheckEditAllowAllTags");
            this.repositoryItemCheckEditAllowAllTags.Name = "repositoryItemCheckEditAllowAllTags";
            this.repositoryItemCheckEditAllowAllTags.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcSetConfigOnConnection
            // 
            resources.ApplyResources(this.tcSetConfigOnConnection, "tcSetConfigOnConnection");
            this.tcSetConfigOnConnection.ColumnEdit = this.repositoryItemCheckEditConfigureAtStartup;
            this.tcSetConfigOnConnection.FieldName = "Configure on connect";
            this.tcSetConfigOnConnection.Name = "tcSetConfigOnConnection";
            this.tcSetConfigOnConnection.Tag = "multiselect";
            // 
            // repositoryItemCheckEditConfigureAtStartup
            // 
            resources.ApplyResources(this.repositoryItemCheckEditConfigureAtStartup, "repositoryItemCheckEditConfigureAtStartup");
            this.repositoryItemCheckEditConfigureAtStartup.Name = "repositoryItemCheckEditConfigureAtStartup";
            this.repositoryItemCheckEditConfigureAtStartup.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcConfigFile
            // 
            resources.ApplyResources(this.tcConfigFile, "tcConfigFile");
            this.tcConfigFile.ColumnEdit = this.repositoryItemTextEditConfigFile;
            this.tcConfigFile.FieldName = "Config File";
            this.tcConfigFile.Name = "tcConfigFile";
            this.tcConfigFile.Tag = "multiselect";
            // 
            // repositoryItemTextEditConfigFile
            // 
            resources.ApplyResources(this.repositoryItemTextEditConfigFile, "repositoryItemTextEditConfigFile");
            this.repositoryItemTextEditConfigFile.Name = "repositoryItemTextEditConfigFile";
            this.repositoryItemTextEditConfigFile.DoubleClick += new System.EventHandler(this.repositoryItemTextEditConfigFile_DoubleClick);
            this.repositoryItemTextEditConfigFile.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcDisableConfig
            // 
            resources.ApplyResources(this.tcDisableConfig, "tcDisableConfig");
            this.tcDisableConfig.ColumnEdit = this.repositoryItemComboBoxDisableConfig;
            this.tcDisableConfig.FieldName = "Disable Configuration";
            this.tcDisableConfig.Name = "tcDisableConfig";
            this.tcDisableConfig.Tag = "multiselect";
            // 
            // repositoryItemComboBoxDisableConfig
            // 
            resources.ApplyResources(this.repositoryItemComboBoxDisableConfig, "repositoryItemComboBoxDisableConfig");
            this.repositoryItemComboBoxDisableConfig.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDisableConfig.Buttons"))))});
            this.repositoryItemComboBoxDisableConfig.Name = "repositoryItemComboBoxDisableConfig";
            this.repositoryItemComboBoxDisableConfig.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxDisableConfig.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcProxyBackend
            // 
            resources.ApplyResources(this.tcProxyBackend, "tcProxyBackend");
            this.tcProxyBackend.ColumnEdit = this.repositoryItemComboBoxProxyBackend;
            this.tcProxyBackend.FieldName = "Proxy Backend";
            this.tcProxyBackend.Name = "tcProxyBackend";
            this.tcProxyBackend.Tag = "multiselect";
            // 
            // repositoryItemComboBoxProxyBackend
            // 
            resources.ApplyResources(this.repositoryItemComboBoxProxyBackend, "repositoryItemComboBoxProxyBackend");
            this.repositoryItemComboBoxProxyBackend.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxProxyBackend.Buttons"))))});
            this.repositoryItemComboBoxProxyBackend.Name = "repositoryItemComboBoxProxyBackend";
            this.repositoryItemComboBoxProxyBackend.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxProxyBackend.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcPresetsFile
            // 
            resources.ApplyResources(this.tcPresetsFile, "tcPresetsFile");
            this.tcPresetsFile.ColumnEdit = this.repositoryItemComboBoxPresets;
            this.tcPresetsFile.FieldName = "Presets";
            this.tcPresetsFile.Name = "tcPresetsFile";
            this.tcPresetsFile.Tag = "multiselect";
            // 
            // repositoryItemComboBoxPresets
            // 
            resources.ApplyResources(this.repositoryItemComboBoxPresets, "repositoryItemComboBoxPresets");
            this.repositoryItemComboBoxPresets.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxPresets.Buttons"))))});
            this.repositoryItemComboBoxPresets.Name = "repositoryItemComboBoxPresets";
            this.repositoryItemComboBoxPresets.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxPresets.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcExtended
            // 
            resources.ApplyResources(this.tcExtended, "tcExtended");
            this.tcExtended.FieldName = "Extended";
            this.tcExtended.Name = "tcExtended";
            // 
            // tcGuid
            // 
            resources.ApplyResources(this.tcGuid, "tcGuid");
            this.tcGuid.FieldName = "Guid";
            this.tcGuid.Name = "tcGuid";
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
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // OCPPChannelListEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("OCPPChannelListEditorForm.IconOptions.Icon")));
            this.Name = "OCPPChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditUseInProject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditStationOnOff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditStationId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfConnectors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMinCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMaxCurrent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditAllowAllTags)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditConfigureAtStartup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditConfigFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDisableConfig)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxProxyBackend)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxPresets)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                this.treeList1.PostEditor();

                string name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", Resources.InvisibleRes.OCPP_CHANNEL_NAME_BASE, _UnallowedNames, "000");
                bool inUse = false;
                Definitions.IDs.SharedPropertyID spid = new Definitions.IDs.SharedPropertyID();

                Random r = new Random();
                byte red = (byte)r.Next(0, 255);
                byte green = (byte)r.Next(0, 255);
                byte blue = (byte)r.Next(0, 255);
                System.Drawing.Color color = System.Drawing.Color.FromArgb(red, green, blue);

                Definitions.OCPP.OCPPChannel channel = new Definitions.OCPP.OCPPChannel()
                {
                   Name = name,
                   UseInProject = true,
                   StationOnOff = true,
                   StationId = "t.b.d.",
                };

                Definitions.OCPP.OcppExtendedSettings extended = (Definitions.OCPP.OcppExtendedSettings)channel.ExtendedSettings.Clone();
                extended.Color = System.Windows.Media.Color.FromArgb(color.A, color.R, color.G, color.B);

                if (string.IsNullOrEmpty(channel.PresetsFile))
                    channel.PresetsFile = "Manual";

                DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList1.AppendNode( new object[] {
                    channel.Name,  
                    channel.UseInProject,
                    channel.StationOnOff,
                    "v1.6J",
                    channel.StationId,
                    channel.NumberOfConenctors,
                    channel.MinCurrent,
                    channel.MaxCurrent,
                    channel.AuthorizationActive,
                    channel.SetConfigurationOnConnection,
                    channel.ConfigFile,
                    "n.a.",
                    "n.a.",
                    channel.PresetsFile,
                    extended,
                    System.Guid.NewGuid(),
                    inUse,
                    spid,
                    _NextEntryID},
                  null);
                _NextEntryID++;
                treeList1.FocusedNode = node;
                _Modified = true;
            }
            catch (Exception ex)
            {
                Utils.MsgBoxes.Error(ex.Message);
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (this.treeList1.Selection.Count > 0)
                {
                    System.Collections.Generic.List<DevExpress.XtraTreeList.Nodes.TreeListNode> nodes =
                        new System.Collections.Generic.List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                    for (int i = 0; i < treeList1.Selection.Count; i++)
                        nodes.Add(treeList1.Selection[i]);

                    treeList1.SuspendLayout();
                    treeList1.BeginUnboundLoad();

                    foreach (var node in nodes)
                        treeList1.DeleteNode(node);
                    treeList1.EndUnboundLoad();
                    treeList1.ResumeLayout();
                    treeList1.Refresh();
                    _Modified = true;
                }
            }
            catch (Exception ex)
            {
                Utils.MsgBoxes.Error(ex.Message);
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }


        public Definitions.OCPP.OCPPChannelList EditValue
        {
            get
            {
                Definitions.OCPP.OCPPChannelList ssel = new Definitions.OCPP.OCPPChannelList();
                TreeListToOCPPChannelList(treeList1.Nodes, ssel);
                ssel._disableConfigs = this._DisableConfigs;
                ssel._ProxyBackends = this._ProxyBackends;

                ssel.UnallowedNames = new Definitions.Common.StringList();
                if (this._UnallowedNames != null)
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                return ssel;
            }
            set
            {
                if (value != null)
                {
                    this._DisableConfigs = value._disableConfigs;
                    this._ProxyBackends = value._ProxyBackends;

                    this._OCPPChannelEntryList.Clear();
                    foreach (string key in value.Keys)
                    {
                        _OCPPChannelEntryList.Add(key, (Definitions.OCPP.OCPPChannel)(value[key].Clone()));
                        int ID = Convert.ToInt32(key);
                        if (ID > _NextEntryID)
                            _NextEntryID = ID;
                    }


                    repositoryItemComboBoxDisableConfig.Items.Add("n.a.");
                    if (_DisableConfigs != null)
                    {
                        foreach (Definitions.OCPP.OCPPDisableConfiguration config in this._DisableConfigs.Values)
                        {
                            if (!repositoryItemComboBoxDisableConfig.Items.Contains(config.Name))
                                repositoryItemComboBoxDisableConfig.Items.Add(config.Name);

                            if (!DisableConfigsById.ContainsKey(config.ID))
                                DisableConfigsById.Add(config.ID, config);
                            if (!DisableConfigsByName.ContainsKey(config.Name))
                                DisableConfigsByName.Add(config.Name, config);
                        }
                    }


                    repositoryItemComboBoxProxyBackend.Items.Add("n.a.");
                    if (_ProxyBackends != null)
                    {
                        foreach (Definitions.OCPP.OCPPProxyConfig config in this._ProxyBackends.Values)
                        {
                            if (!repositoryItemComboBoxProxyBackend.Items.Contains(config.Name))
                                repositoryItemComboBoxProxyBackend.Items.Add(config.Name);

                            if (!ProxyBackendsById.ContainsKey(config.ID))
                                ProxyBackendsById.Add(config.ID, config);
                            if (!ProxyBackendsByName.ContainsKey(config.Name))
                                ProxyBackendsByName.Add(config.Name, config);
                        }
                    }

                    _NextEntryID++;
                    OCPPChannelListToTreeList(_OCPPChannelEntryList, treeList1);

                    this._UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                        this._UnallowedNames.AddRange(value.UnallowedNames);
                }
            }
        }
        public void TreeListToOCPPChannelList(DevExpress.XtraTreeList.Nodes.TreeListNodes  nodes, Definitions.OCPP.OCPPChannelList ssel)
        {
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
            {
                Definitions.OCPP.OCPPChannel channel = new Definitions.OCPP.OCPPChannel();
                try
                {
                    string name = (string)(node.GetValue(tcName.AbsoluteIndex));
                    if (name != null)
                        channel.Name = name;
                    channel.SPID = (Definitions.IDs.SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    channel.ID = (int)(node.GetValue(tlcID.AbsoluteIndex));
                    channel.StationId = Convert.ToString(node.GetValue(tcStationId.AbsoluteIndex));
                    channel.NumberOfConenctors = Convert.ToInt32((node.GetValue(tcNumberOfConnectors.AbsoluteIndex)));
                    channel.MinCurrent = Convert.ToDouble((node.GetValue(tcMinCurrent.AbsoluteIndex)));
                    channel.MaxCurrent = Convert.ToDouble((node.GetValue(tcMaxCurrent.AbsoluteIndex)));
                    channel.AuthorizationActive = Convert.ToBoolean((node.GetValue(tcUseAuthorization.AbsoluteIndex)));
                    channel.SetConfigurationOnConnection = Convert.ToBoolean((node.GetValue(tcSetConfigOnConnection.AbsoluteIndex)));
                    channel.ConfigFile = Convert.ToString((node.GetValue(tcConfigFile.AbsoluteIndex)));
                    channel.PresetsFile = Convert.ToString((node.GetValue(tcPresetsFile.AbsoluteIndex)));
                    channel.StationOnOff = Convert.ToBoolean((node.GetValue(tcStationOnOff.AbsoluteIndex)));
                    channel.Guid = Guid.Parse(Convert.ToString(node.GetValue(tcGuid.AbsoluteIndex)));
                    channel.UseInProject = Convert.ToBoolean((node.GetValue(tcUseInProject.AbsoluteIndex)));

                    string DisabledConfigName = Convert.ToString((node.GetValue(tcDisableConfig.AbsoluteIndex)));
                    if (DisableConfigsByName.ContainsKey(DisabledConfigName))
                        channel.DisableConfigurationId = DisableConfigsByName[DisabledConfigName].ID;

                    string ProxyBackendName= Convert.ToString((node.GetValue(tcProxyBackend.AbsoluteIndex)));
                    if (ProxyBackendsByName.ContainsKey(ProxyBackendName))
                        channel.ProxyBackendId = ProxyBackendsByName[ProxyBackendName].ID;

                    string versionName = Convert.ToString((node.GetValue(tcVersion.AbsoluteIndex)));
                    if (versionName == "v2.0.1")
                        channel.Version = Definitions.OCPP.Version.v201;
                    else channel.Version = Definitions.OCPP.Version.v16;

                    Definitions.OCPP.OcppExtendedSettings settings = (Definitions.OCPP.OcppExtendedSettings)node.GetValue(tcExtended.AbsoluteIndex);
                    channel.ExtendedSettings = (Definitions.OCPP.OcppExtendedSettings)settings.Clone();
                    ssel.Add(channel.ID.ToString(), channel);
                }
                catch (Exception ex)
                {
                    Definitions.SimpleTrace.Error(ex.ToString());
                }
            }
        }
        public void OCPPChannelListToTreeList(Definitions.OCPP.OCPPChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
        {
            treeList1.Nodes.Clear();

            treeList1.SuspendLayout();
            treeList1.BeginUnboundLoad();

            System.Collections.ArrayList list = new System.Collections.ArrayList();
            foreach (string key in ssel.Keys)
            {
                Definitions.OCPP.OCPPChannel ocppChannel = ssel[key];
                list.Add(ocppChannel);
            }


            System.Collections.IComparer myComparer = new Utils.Sorting.CompareStringsWithDigits();
            list.Sort(myComparer);

            for (int i = 0; i < list.Count; i++)
            {
                Definitions.OCPP.OCPPChannel channel = (Definitions.OCPP.OCPPChannel)list[i];

                string disableConfigurationName = "n.a.";
                if (DisableConfigsById.ContainsKey(channel.DisableConfigurationId))
                    disableConfigurationName = DisableConfigsById[channel.DisableConfigurationId].Name;

                string proxyBackendName = "n.a.";
                if (ProxyBackendsById.ContainsKey(channel.ProxyBackendId))
                    proxyBackendName = ProxyBackendsById[channel.ProxyBackendId].Name;

                string versionName = channel.Version == Definitions.OCPP.Version.v16 ? "v1.6J" : "v2.0.1";
                Definitions.OCPP.OcppExtendedSettings settings = (Definitions.OCPP.OcppExtendedSettings)channel.ExtendedSettings.Clone();

                if (string.IsNullOrEmpty(channel.PresetsFile))
                    channel.PresetsFile = "Manual";

                treeList1.AppendNode(new object[] { channel.Name,
                    channel.UseInProject,
                    channel.StationOnOff,
                    versionName,
                    channel.StationId,
                    channel.NumberOfConenctors,
                    channel.MinCurrent,
                    channel.MaxCurrent,
                    channel.AuthorizationActive,
                    channel.SetConfigurationOnConnection,
                    channel.ConfigFile,
                    disableConfigurationName,
                    proxyBackendName,
                    channel.PresetsFile,
                    settings,
                    channel.Guid,
                    channel.GetInUse(),
                    channel.SPID,
                    channel.ID},-1);
            }

            this.treeList1.EndUnboundLoad();
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult YN = Utils.DataChanged.CheckYesNo(this);
                    if (YN == DialogResult.Yes)
                        this.DialogResult = DialogResult.Cancel;
                    else this.DialogResult = DialogResult.OK;
                }
                else this.DialogResult = DialogResult.Cancel;
            }
            catch (Exception ex)
            {
                Utils.MsgBoxes.Error(ex.Message);
                Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                string s = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
                ((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, s, Resources.InvisibleRes.OCPP_CHANNEL_NAME_BASE, _UnallowedNames, "000");

            }
            catch (Exception ex)
            {
                Definitions.SimpleTrace.Error(ex.ToString());
            }

        }

        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList1.FocusedNode;
            int column = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;


            if (column == tcExtended.AbsoluteIndex)
            {
                if (Convert.ToString(node.GetValue(tcPresetsFile.AbsoluteIndex)) != "Manual")
                    e.Cancel = true;
            }
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Import();
        }

        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.Export();
        }
        private void Export()
        {
            System.Windows.Forms.SaveFileDialog saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();

            saveFileDialog1.Filter = "XML files |*.xml|All files (*.*)|*.*";
            saveFileDialog1.DefaultExt = "xml";
            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Definitions.OCPP.OCPPChannelList ssel = new Definitions.OCPP.OCPPChannelList();
                this.TreeListToOCPPChannelList(treeList1.Nodes, ssel);

                System.IO.TextWriter tw = null;
                try
                {
                    tw = new System.IO.StreamWriter(saveFileDialog1.FileName);
                    System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(ssel.GetType());
                    mySerializer.Serialize(tw, ssel);
                }
                catch (Exception ex)
                {
                    Utils.MsgBoxes.Error(ex.ToString());
                    Definitions.SimpleTrace.Error("OCPP Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    if (tw != null)
                        tw.Close();
                }
            }
        }
        private void Import()
        {
            System.IO.TextReader tr = null;
            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            Definitions.OCPP.OCPPChannelList ssel = new Definitions.OCPP.OCPPChannelList();
            openFileDialog1.Filter = "XML files |*.xml|All files (*.*)|*.*";
            openFileDialog1.DefaultExt = "xml";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    tr = new System.IO.StreamReader(openFileDialog1.FileName);
                    System.Xml.Serialization.XmlSerializer mySerializer = new System.Xml.Serialization.XmlSerializer(ssel.GetType());
                    ssel = (Definitions.OCPP.OCPPChannelList)mySerializer.Deserialize(tr);
                    foreach (string key in ssel.Keys)
                    {
                        if (ssel[key].ID >= _NextEntryID)
                            _NextEntryID = ssel[key].ID + 1;
                    }
                    this.OCPPChannelListToTreeList(ssel, treeList1);
                }
                catch (Exception ex)
                {
                    Definitions.SimpleTrace.Error("OCPP Channel Editor - Error importing channels: " + ex.Message);
                }
                finally
                {
                    if (tr != null)
                        tr.Close();
                }
            }
        }

        private void repositoryItemTextEditConfigFile_DoubleClick(object sender, EventArgs e)
        {
            string initialDirectory = Definitions.Paths.PathDef.SydefenServiceFolder + "\\OCPP\\ConfigFiles";

            System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();

            openFileDialog1.InitialDirectory = initialDirectory;
            openFileDialog1.Filter = "cfg files (*.cfg)|*.cfg|All files (*.*)|*.*";

            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                System.IO.FileInfo fi = new System.IO.FileInfo(openFileDialog1.FileName);
                treeList1.FocusedNode.SetValue(tcConfigFile.AbsoluteIndex, fi.Name);
            }
        }
    }
}
