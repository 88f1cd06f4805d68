using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Sydefen.Editors.Dali
{
    partial class DaliChannelListEditorForm
    {
        /// <summary>
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraBars.BarManager barManager1;
        private Sydefen.Definitions.Common.Seperators Seperator;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;

        int _NextEntryID = 0;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcID;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditDescription;

        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemCmbEditDaliGateway;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDaliAddress;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEditDaliAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLuminaire;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemCmbEditLuminare;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDescription;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFloor;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditFloor;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPosition;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditPosition;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcTestGroup;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEditTestGroup;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPhysicalDevice;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditGatewayName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPartDuratTestTime;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemPartDuratTestTime;
        private DevExpress.XtraBars.BarButtonItem btnBarImport;
        private DevExpress.XtraBars.BarButtonItem barBtnExport;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceID;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditDeviceId;
        private uint MaxDeviceId = 0;
        private Sydefen.Definitions.Dali.DaliChannelList _DaliChannelEntryList = new Sydefen.Definitions.Dali.DaliChannelList();
        private bool _Modified = false;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPartialDischargeMin;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditPArtialDischargeMin;
        private Sydefen.Definitions.Common.StringList _UnallowedNames = new Definitions.Common.StringList();

        /// <summary>
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code

        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DaliChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.btnBarImport = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnExport = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcDeviceID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditDescription = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcPhysicalDevice = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditGatewayName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcDeviceType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemCmbEditDaliGateway = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcDaliAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemSpinEditDaliAddress = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcLuminaire = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemCmbEditLuminare = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcFloor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditFloor = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcPosition = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemTextEditPosition = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcPartDuratTestTime = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemPartDuratTestTime = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcPartialDischargeMin = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditPArtialDischargeMin = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcTestGroup = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repItemSpinEditTestGroup = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDeviceId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditGatewayName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCmbEditDaliGateway)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditDaliAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCmbEditLuminare)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditFloor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditPosition)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemPartDuratTestTime)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPArtialDischargeMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditTestGroup)).BeginInit();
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
            this.btnBarImport,
            this.barBtnExport});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 9;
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
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.None, false, this.btnHelp, false),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnBarImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.barBtnExport)});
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
            // btnBarImport
            // 
            resources.ApplyResources(this.btnBarImport, "btnBarImport");
            this.btnBarImport.Id = 7;
            this.btnBarImport.Name = "btnBarImport";
            this.btnBarImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnBarImport_ItemClick);
            // 
            // barBtnExport
            // 
            resources.ApplyResources(this.barBtnExport, "barBtnExport");
            this.barBtnExport.Id = 8;
            this.barBtnExport.Name = "barBtnExport";
            this.barBtnExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnExport_ItemClick);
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
            this.btnOkay.Name = "btnOkay";
            this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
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
            this.tcDeviceID,
            this.tcDescription,
            this.tcPhysicalDevice,
            this.tcDeviceType,
            this.tcDaliAddress,
            this.tcLuminaire,
            this.tcFloor,
            this.tcPosition,
            this.tcPartDuratTestTime,
            this.tcPartialDischargeMin,
            this.tcTestGroup,
            this.tcInUse,
            this.tcSPID,
            this.tcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemTextEditDescription,
            this.repItemCmbEditDaliGateway,
            this.repItemSpinEditDaliAddress,
            this.repItemCmbEditLuminare,
            this.repItemTextEditFloor,
            this.repItemTextEditPosition,
            this.repItemSpinEditTestGroup,
            this.repItemTextEditGatewayName,
            this.repItemPartDuratTestTime,
            this.repositoryItemTextEditDeviceId,
            this.repositoryItemSpinEditPArtialDischargeMin});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcDeviceID
            // 
            resources.ApplyResources(this.tcDeviceID, "tcDeviceID");
            this.tcDeviceID.ColumnEdit = this.repositoryItemTextEditDeviceId;
            this.tcDeviceID.FieldName = "Device ID";
            this.tcDeviceID.Name = "tcDeviceID";
            // 
            // repositoryItemTextEditDeviceId
            // 
            this.repositoryItemTextEditDeviceId.AllowFocused = false;
            resources.ApplyResources(this.repositoryItemTextEditDeviceId, "repositoryItemTextEditDeviceId");
            this.repositoryItemTextEditDeviceId.Mask.EditMask = resources.GetString("repositoryItemTextEditDeviceId.Mask.EditMask");
            this.repositoryItemTextEditDeviceId.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditDeviceId.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEditDeviceId.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditDeviceId.Mask.SaveLiteral")));
            this.repositoryItemTextEditDeviceId.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditDeviceId.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEditDeviceId.Name = "repositoryItemTextEditDeviceId";
            this.repositoryItemTextEditDeviceId.ReadOnly = true;
            // 
            // tcDescription
            // 
            resources.ApplyResources(this.tcDescription, "tcDescription");
            this.tcDescription.ColumnEdit = this.repItemTextEditDescription;
            this.tcDescription.FieldName = "Description";
            this.tcDescription.Name = "tcDescription";
            this.tcDescription.Tag = "multiselect";
            // 
            // repItemTextEditDescription
            // 
            resources.ApplyResources(this.repItemTextEditDescription, "repItemTextEditDescription");
            this.repItemTextEditDescription.Name = "repItemTextEditDescription";
            this.repItemTextEditDescription.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcPhysicalDevice
            // 
            resources.ApplyResources(this.tcPhysicalDevice, "tcPhysicalDevice");
            this.tcPhysicalDevice.ColumnEdit = this.repItemTextEditGatewayName;
            this.tcPhysicalDevice.FieldName = "Physical device";
            this.tcPhysicalDevice.Name = "tcPhysicalDevice";
            this.tcPhysicalDevice.Tag = "multiselect";
            // 
            // repItemTextEditGatewayName
            // 
            resources.ApplyResources(this.repItemTextEditGatewayName, "repItemTextEditGatewayName");
            this.repItemTextEditGatewayName.Name = "repItemTextEditGatewayName";
            this.repItemTextEditGatewayName.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repItemTextEditGatewayName_EditValueChanging);
            this.repItemTextEditGatewayName.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            this.repItemTextEditGatewayName.Validating += new System.ComponentModel.CancelEventHandler(this.repItemTextEditGatewayName_Validating);
            // 
            // tcDeviceType
            // 
            resources.ApplyResources(this.tcDeviceType, "tcDeviceType");
            this.tcDeviceType.ColumnEdit = this.repItemCmbEditDaliGateway;
            this.tcDeviceType.FieldName = "DALI device type";
            this.tcDeviceType.Name = "tcDeviceType";
            this.tcDeviceType.Tag = "multiselect";
            // 
            // repItemCmbEditDaliGateway
            // 
            resources.ApplyResources(this.repItemCmbEditDaliGateway, "repItemCmbEditDaliGateway");
            this.repItemCmbEditDaliGateway.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemCmbEditDaliGateway.Buttons"))))});
            this.repItemCmbEditDaliGateway.Name = "repItemCmbEditDaliGateway";
            this.repItemCmbEditDaliGateway.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repItemCmbEditDaliGateway.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcDaliAddress
            // 
            resources.ApplyResources(this.tcDaliAddress, "tcDaliAddress");
            this.tcDaliAddress.ColumnEdit = this.repItemSpinEditDaliAddress;
            this.tcDaliAddress.FieldName = "DALI Address";
            this.tcDaliAddress.Name = "tcDaliAddress";
            // 
            // repItemSpinEditDaliAddress
            // 
            resources.ApplyResources(this.repItemSpinEditDaliAddress, "repItemSpinEditDaliAddress");
            this.repItemSpinEditDaliAddress.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemSpinEditDaliAddress.MaxValue = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.repItemSpinEditDaliAddress.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repItemSpinEditDaliAddress.Name = "repItemSpinEditDaliAddress";
            this.repItemSpinEditDaliAddress.Validating += new System.ComponentModel.CancelEventHandler(this.repItemSpinEditDaliAddress_Validating);
            // 
            // tcLuminaire
            // 
            resources.ApplyResources(this.tcLuminaire, "tcLuminaire");
            this.tcLuminaire.ColumnEdit = this.repItemCmbEditLuminare;
            this.tcLuminaire.FieldName = "Type of Luminaire";
            this.tcLuminaire.Name = "tcLuminaire";
            this.tcLuminaire.Tag = "multiselect";
            // 
            // repItemCmbEditLuminare
            // 
            resources.ApplyResources(this.repItemCmbEditLuminare, "repItemCmbEditLuminare");
            this.repItemCmbEditLuminare.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemCmbEditLuminare.Buttons"))))});
            this.repItemCmbEditLuminare.Name = "repItemCmbEditLuminare";
            this.repItemCmbEditLuminare.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repItemCmbEditLuminare.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcFloor
            // 
            resources.ApplyResources(this.tcFloor, "tcFloor");
            this.tcFloor.ColumnEdit = this.repItemTextEditFloor;
            this.tcFloor.FieldName = "Floor";
            this.tcFloor.Name = "tcFloor";
            this.tcFloor.Tag = "multiselect";
            // 
            // repItemTextEditFloor
            // 
            resources.ApplyResources(this.repItemTextEditFloor, "repItemTextEditFloor");
            this.repItemTextEditFloor.Name = "repItemTextEditFloor";
            this.repItemTextEditFloor.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcPosition
            // 
            resources.ApplyResources(this.tcPosition, "tcPosition");
            this.tcPosition.ColumnEdit = this.repItemTextEditPosition;
            this.tcPosition.FieldName = "Position";
            this.tcPosition.Name = "tcPosition";
            this.tcPosition.Tag = "multiselect";
            // 
            // repItemTextEditPosition
            // 
            resources.ApplyResources(this.repItemTextEditPosition, "repItemTextEditPosition");
            this.repItemTextEditPosition.Name = "repItemTextEditPosition";
            this.repItemTextEditPosition.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcPartDuratTestTime
            // 
            resources.ApplyResources(this.tcPartDuratTestTime, "tcPartDuratTestTime");
            this.tcPartDuratTestTime.ColumnEdit = this.repItemPartDuratTestTime;
            this.tcPartDuratTestTime.FieldName = "PartDuratTestTime";
            this.tcPartDuratTestTime.Name = "tcPartDuratTestTime";
            this.tcPartDuratTestTime.Tag = "multiselect";
            // 
            // repItemPartDuratTestTime
            // 
            resources.ApplyResources(this.repItemPartDuratTestTime, "repItemPartDuratTestTime");
            this.repItemPartDuratTestTime.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemPartDuratTestTime.MaxValue = new decimal(new int[] {
            90,
            0,
            0,
            0});
            this.repItemPartDuratTestTime.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repItemPartDuratTestTime.Name = "repItemPartDuratTestTime";
            this.repItemPartDuratTestTime.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcPartialDischargeMin
            // 
            resources.ApplyResources(this.tcPartialDischargeMin, "tcPartialDischargeMin");
            this.tcPartialDischargeMin.ColumnEdit = this.repositoryItemSpinEditPArtialDischargeMin;
            this.tcPartialDischargeMin.FieldName = "Teildauer Test Minimum [%]";
            this.tcPartialDischargeMin.Name = "tcPartialDischargeMin";
            this.tcPartialDischargeMin.Tag = "multiselect";
            // 
            // repositoryItemSpinEditPArtialDischargeMin
            // 
            resources.ApplyResources(this.repositoryItemSpinEditPArtialDischargeMin, "repositoryItemSpinEditPArtialDischargeMin");
            this.repositoryItemSpinEditPArtialDischargeMin.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditPArtialDischargeMin.Mask.EditMask = resources.GetString("repositoryItemSpinEditPArtialDischargeMin.Mask.EditMask");
            this.repositoryItemSpinEditPArtialDischargeMin.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditPArtialDischargeMin.Mask.IgnoreMaskBlank")));
            this.repositoryItemSpinEditPArtialDischargeMin.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditPArtialDischargeMin.Mask.MaskType")));
            this.repositoryItemSpinEditPArtialDischargeMin.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditPArtialDischargeMin.Mask.SaveLiteral")));
            this.repositoryItemSpinEditPArtialDischargeMin.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditPArtialDischargeMin.Mask.ShowPlaceHolders")));
            this.repositoryItemSpinEditPArtialDischargeMin.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repositoryItemSpinEditPArtialDischargeMin.Name = "repositoryItemSpinEditPArtialDischargeMin";
            this.repositoryItemSpinEditPArtialDischargeMin.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcTestGroup
            // 
            resources.ApplyResources(this.tcTestGroup, "tcTestGroup");
            this.tcTestGroup.ColumnEdit = this.repItemSpinEditTestGroup;
            this.tcTestGroup.FieldName = "Test Group";
            this.tcTestGroup.Name = "tcTestGroup";
            this.tcTestGroup.Tag = "multiselect";
            // 
            // repItemSpinEditTestGroup
            // 
            resources.ApplyResources(this.repItemSpinEditTestGroup, "repItemSpinEditTestGroup");
            this.repItemSpinEditTestGroup.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repItemSpinEditTestGroup.MaxValue = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.repItemSpinEditTestGroup.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repItemSpinEditTestGroup.Name = "repItemSpinEditTestGroup";
            this.repItemSpinEditTestGroup.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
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
            // tcID
            // 
            resources.ApplyResources(this.tcID, "tcID");
            this.tcID.FieldName = "ID";
            this.tcID.Name = "tcID";
            this.tcID.OptionsColumn.AllowMove = false;
            this.tcID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // DaliChannelListEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("DaliChannelListEditorForm.IconOptions.Icon")));
            this.Name = "DaliChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditDeviceId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditGatewayName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCmbEditDaliGateway)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditDaliAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemCmbEditLuminare)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditFloor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemTextEditPosition)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemPartDuratTestTime)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPArtialDischargeMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditTestGroup)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
