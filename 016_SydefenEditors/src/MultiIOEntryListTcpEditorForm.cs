/*
 * Shows a list of MultiIO entries as rows of an editable tree list and turns the rows back into a
 * MultiIOEntryList when the dialog closes. Setting EditValue copies the given list, works out the
 * next free entry ID and builds the rows, while reading EditValue builds a new list from whatever
 * rows exist at that moment. Prefix/postfix, data filter and route cells hold display names, which
 * are turned into IDs and back by searching PrePostfixList, DataFilterEntryList and the rows
 * themselves, so both lists must be assigned before EditValue is set or read. The toolbar adds,
 * deletes, imports and exports rows, and every change to names or rows rebuilds the route
 * drop-down list so that route cells never point to a row that is gone.
 */
using DevExpress.Utils;
using System;
using System.Collections;
using System.Data;
using System.Net;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MultiIO;

using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.MultiIO;

namespace Sydefen.Editors
{
	/// <summary>
	/// Summary description for MultiIOEntryListTcpEditorForm.
	/// </summary>
	public class MultiIOEntryListTcpEditorForm : DevExpress.XtraEditors.XtraForm
    {
        #region Class Members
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
        private MultiIOTransportTypes _TransportType;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPrePostfix;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repitemPrePostfix;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRequest;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcExpectedResponse;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemRequestExpAck;
        private DevExpress.XtraBars.BarButtonItem btnImport;
        private DevExpress.XtraBars.BarButtonItem btnExport;
        /// <summary>
        /// Names that new entries must not take; passed to the name generator and copied unchanged
        /// into every list that EditValue returns.
        /// </summary>
        private Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemIpAddress;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemIpSrc;

        /// <summary>
        /// Receive timeout in milliseconds, written into the Timeout of every entry that EditValue
        /// returns.
        /// </summary>
        private int _nReceiveTimeout = 2000;

        /// <summary>
        /// Copy of the last list given to EditValue; MultiIOEntryListToTreeList reads its entry
        /// names to fill the route drop-down.
        /// </summary>
        private MultiIOEntryList _MultiIOEntryList = new MultiIOEntryList();
        /// <summary>
        /// Next ID handed to a new row; each row carries its ID in the hidden tcID column so route
        /// targets stay linked to entries after a rename.
        /// </summary>
        private int _NextEntryID = 0;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repItemReqExpAckMemo;
        private MultiIOPrePostfixList _PrePostfixList;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private MultiIOFilterEntryList _DataFilterEntryList;
        private System.Windows.Forms.OpenFileDialog _ofdImport;
        private System.Windows.Forms.SaveFileDialog _sfdExport;
        private MultiIOExportImport _Exporter = new MultiIOExportImport();
        /// <summary>
        /// Set by new, delete and import; btnCancel_Click reads it to decide whether to ask before
        /// closing.
        /// </summary>
        private bool _Modified;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataFilter;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repitemDataFilter;
        private MultiIOSettings _Settings;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcReceivingOnly;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repItemReceivingOnly;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcEncoding;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemEncoding;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRouteName;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemRouteName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcID;
        #endregion

        #region CTOR
        /// <summary>
        /// The transport type given here can be replaced later, because the EditValue setter takes
        /// the type from the list it receives.
        /// </summary>
        public MultiIOEntryListTcpEditorForm(MultiIOTransportTypes TransportType)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            treeList1.ColumnPanelRowHeight = 20;
            this._TransportType = TransportType;
		}
#endregion

        #region Dialog specific
        private void SetDialogTitle()
        {
            // Transport types other than UDP and TCP keep the title from the resources.
            if (_TransportType == MultiIOTransportTypes.Udp)
            {
                this.Text = InvisibleRes.DLG_TITLE_UDP;
            }
            else if (_TransportType == MultiIOTransportTypes.Tcp) 
            {
                this.Text = InvisibleRes.DLG_TITLE_TCP;
            }
        }


        public void repositoryItemTextEdit1_EditValueChanged(object sender, System.EventArgs e)
        {
            // Commits the text being typed into the node at once, so code that reads cell values
            // sees the current text rather than the last committed one.
            treeList1.PostEditor();
        }


        public MultiIOEntryList EditValue
        {
            get 
            {
                // A new list is built on each read, so every read reflects the rows as they are at
                // that moment.
                MultiIOEntryList ssel = new MultiIOEntryList();
                ssel.TransportType = _TransportType;
                // Rows whose cells can't be read are logged and left out by
                // TreeListToMultiIOEntryList, so the result can have fewer entries than there are
                // rows.
                TreeListToMultiIOEntryList(treeList1.Nodes, ssel, this._nReceiveTimeout);

                ssel.UnallowedNames = new Sydefen.Definitions.Common.StringList();
                if (_UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }
                
                return ssel; 
            }
            set 
            {
                // A null value leaves the form unchanged.
                if (value != null)
                {
                    this._TransportType = value.TransportType;
                    ((System.Collections.DictionaryBase)this._MultiIOEntryList).Clear();
                    // Keys must be numeric text; Convert.ToInt32 throws FormatException on
                    // anything else.
                    foreach (string sID in value.Keys)
                    {
                        // copy the data
                        this._MultiIOEntryList.Add( sID, value[sID]);

                        // looking for the next new id to assign
                        int nId = System.Convert.ToInt32(sID);
                        if (nId > this._NextEntryID)
                        {
                            this._NextEntryID = nId;
                        }
                    }
                    // The next ID is one past the larger of the old counter and the highest key.
                    // Example: keys "3" and "7" with the counter at 0 give 8; after an import has
                    // numbered three entries 0, 1, 2 the counter is already 3, no key is higher,
                    // and it becomes 4.
                    this._NextEntryID += 1;

                    // Runs only after _MultiIOEntryList is filled, because it builds the route
                    // drop-down from that copy.
                    MultiIOEntryListToTreeList(this._MultiIOEntryList, treeList1);

                   this._UnallowedNames.Clear();
                   if (value.UnallowedNames != null)
                   {
                       this._UnallowedNames.AddRange(value.UnallowedNames);
                   }
                }
            }
        }

        public MultiIOPrePostfixList PrePostfixList
        {
            get
            {
                return _PrePostfixList;
            }
            set
            {
                _PrePostfixList = value;
            }
        }

        public MultiIOFilterEntryList DataFilterEntryList
        {
            get
            {
                return _DataFilterEntryList;
            }
            set
            {
                _DataFilterEntryList = value;
            }
        }

        public MultiIOSettings Settings
        {
            get
            {
                return _Settings;
            }
            set
            {
                _Settings = value;
            }
        }
#endregion

        #region Form specific

        /// <summary>
        /// Clean up any resources being used.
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiIOEntryListTcpEditorForm));
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnNew = new DevExpress.XtraBars.BarButtonItem();
			this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
			this.btnImport = new DevExpress.XtraBars.BarButtonItem();
			this.btnExport = new DevExpress.XtraBars.BarButtonItem();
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
			this.tcPrePostfix = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repitemPrePostfix = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcDataFilter = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repitemDataFilter = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcRequest = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemReqExpAckMemo = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
			this.tcExpectedResponse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcReceivingOnly = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemReceivingOnly = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcEncoding = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemEncoding = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcRouteName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemRouteName = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemRequestExpAck = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repItemIpAddress = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repItemIpSrc = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this._ofdImport = new System.Windows.Forms.OpenFileDialog();
			this._sfdExport = new System.Windows.Forms.SaveFileDialog();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repitemPrePostfix)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repitemDataFilter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemReqExpAckMemo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemReceivingOnly)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemEncoding)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemRouteName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemRequestExpAck)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemIpAddress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemIpSrc)).BeginInit();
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
            this.btnImport,
            this.btnExport});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 6;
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
            new DevExpress.XtraBars.LinkPersistInfo(this.btnImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnExport)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableClose = true;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.RotateWhenVertical = false;
			this.bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar1, "bar1");
			// 
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Id = 0;
			this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
			this.btnNew.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.ImageIndex")));
			this.btnNew.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.LargeImageIndex")));
			this.btnNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnNew.ImageOptions.SvgImage")));
			this.btnNew.Name = "btnNew";
			this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Id = 1;
			this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
			this.btnDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.ImageIndex")));
			this.btnDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.LargeImageIndex")));
			this.btnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnDelete.ImageOptions.SvgImage")));
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
			// 
			// btnImport
			// 
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Id = 4;
			this.btnImport.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnImport.ImageOptions.Image")));
			this.btnImport.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnImport.ImageOptions.ImageIndex")));
			this.btnImport.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnImport.ImageOptions.LargeImageIndex")));
			this.btnImport.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnImport.ImageOptions.SvgImage")));
			this.btnImport.Name = "btnImport";
			this.btnImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnImport_ItemClick);
			// 
			// btnExport
			// 
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.Id = 5;
			this.btnExport.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnExport.ImageOptions.Image")));
			this.btnExport.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnExport.ImageOptions.ImageIndex")));
			this.btnExport.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnExport.ImageOptions.LargeImageIndex")));
			this.btnExport.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnExport.ImageOptions.SvgImage")));
			this.btnExport.Name = "btnExport";
			this.btnExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnExport_ItemClick);
			// 
			// barDockControlTop
			// 
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.barDockControlTop.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlTop.Appearance.FontSizeDelta")));
			this.barDockControlTop.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlTop.Appearance.FontStyleDelta")));
			this.barDockControlTop.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControlTop.Appearance.GradientMode")));
			this.barDockControlTop.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControlTop.Appearance.Image")));
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Manager = this.barManager1;
			// 
			// barDockControlBottom
			// 
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.barDockControlBottom.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlBottom.Appearance.FontSizeDelta")));
			this.barDockControlBottom.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlBottom.Appearance.FontStyleDelta")));
			this.barDockControlBottom.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControlBottom.Appearance.GradientMode")));
			this.barDockControlBottom.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControlBottom.Appearance.Image")));
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Manager = this.barManager1;
			// 
			// barDockControlLeft
			// 
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.barDockControlLeft.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlLeft.Appearance.FontSizeDelta")));
			this.barDockControlLeft.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlLeft.Appearance.FontStyleDelta")));
			this.barDockControlLeft.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControlLeft.Appearance.GradientMode")));
			this.barDockControlLeft.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControlLeft.Appearance.Image")));
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Manager = this.barManager1;
			// 
			// barDockControlRight
			// 
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.barDockControlRight.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlRight.Appearance.FontSizeDelta")));
			this.barDockControlRight.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlRight.Appearance.FontStyleDelta")));
			this.barDockControlRight.Appearance.GradientMode = ((System.Drawing.Drawing2D.LinearGradientMode)(resources.GetObject("barDockControlRight.Appearance.GradientMode")));
			this.barDockControlRight.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControlRight.Appearance.Image")));
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Manager = this.barManager1;
			// 
			// btnOkay
			// 
			resources.ApplyResources(this.btnOkay, "btnOkay");
			this.btnOkay.DialogResult = DialogResult.OK;
			this.btnOkay.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnOkay.ImageOptions.ImageIndex")));
			this.btnOkay.Name = "btnOkay";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageOptions.ImageIndex")));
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
            this.tcPrePostfix,
            this.tcDataFilter,
            this.tcRequest,
            this.tcExpectedResponse,
            this.tcReceivingOnly,
            this.tcEncoding,
            this.tcRouteName,
            this.tcInUse,
            this.tcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repitemPrePostfix,
            this.repItemRequestExpAck,
            this.repItemIpAddress,
            this.repItemIpSrc,
            this.repItemReqExpAckMemo,
            this.repitemDataFilter,
            this.repItemReceivingOnly,
            this.repItemEncoding,
            this.repItemRouteName});
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.ColumnEdit = this.repositoryItemTextEdit1;
			this.tcName.FieldName = "treeListColumn1";
			this.tcName.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcName.ImageOptions.ImageIndex")));
			this.tcName.Name = "tcName";
			this.tcName.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repositoryItemTextEdit1.Mask.AutoComplete")));
			this.repositoryItemTextEdit1.Mask.BeepOnError = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.BeepOnError")));
			this.repositoryItemTextEdit1.Mask.EditMask = resources.GetString("repositoryItemTextEdit1.Mask.EditMask");
			this.repositoryItemTextEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.IgnoreMaskBlank")));
			this.repositoryItemTextEdit1.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemTextEdit1.Mask.MaskType")));
			this.repositoryItemTextEdit1.Mask.PlaceHolder = ((char)(resources.GetObject("repositoryItemTextEdit1.Mask.PlaceHolder")));
			this.repositoryItemTextEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.SaveLiteral")));
			this.repositoryItemTextEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders")));
			this.repositoryItemTextEdit1.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.UseMaskAsDisplayFormat")));
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			this.repositoryItemTextEdit1.Leave += new System.EventHandler(this.repositoryItemTextEdit1_Leave);
			// 
			// tcPrePostfix
			// 
			resources.ApplyResources(this.tcPrePostfix, "tcPrePostfix");
			this.tcPrePostfix.ColumnEdit = this.repitemPrePostfix;
			this.tcPrePostfix.FieldName = "Prefix/Postfix";
			this.tcPrePostfix.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcPrePostfix.ImageOptions.ImageIndex")));
			this.tcPrePostfix.Name = "tcPrePostfix";
			this.tcPrePostfix.OptionsColumn.AllowSort = false;
			// 
			// repitemPrePostfix
			// 
			resources.ApplyResources(this.repitemPrePostfix, "repitemPrePostfix");
			this.repitemPrePostfix.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repitemPrePostfix.Buttons"))))});
			this.repitemPrePostfix.Name = "repitemPrePostfix";
			this.repitemPrePostfix.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// tcDataFilter
			// 
			resources.ApplyResources(this.tcDataFilter, "tcDataFilter");
			this.tcDataFilter.ColumnEdit = this.repitemDataFilter;
			this.tcDataFilter.FieldName = "tcDataFilter";
			this.tcDataFilter.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcDataFilter.ImageOptions.ImageIndex")));
			this.tcDataFilter.Name = "tcDataFilter";
			this.tcDataFilter.OptionsColumn.AllowSort = false;
			// 
			// repitemDataFilter
			// 
			resources.ApplyResources(this.repitemDataFilter, "repitemDataFilter");
			this.repitemDataFilter.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repitemDataFilter.Buttons"))))});
			this.repitemDataFilter.Name = "repitemDataFilter";
			this.repitemDataFilter.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// tcRequest
			// 
			resources.ApplyResources(this.tcRequest, "tcRequest");
			this.tcRequest.ColumnEdit = this.repItemReqExpAckMemo;
			this.tcRequest.FieldName = "treeListColumn1";
			this.tcRequest.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcRequest.ImageOptions.ImageIndex")));
			this.tcRequest.Name = "tcRequest";
			this.tcRequest.OptionsColumn.AllowSort = false;
			// 
			// repItemReqExpAckMemo
			// 
			resources.ApplyResources(this.repItemReqExpAckMemo, "repItemReqExpAckMemo");
			this.repItemReqExpAckMemo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemReqExpAckMemo.Buttons"))))});
			this.repItemReqExpAckMemo.Name = "repItemReqExpAckMemo";
			this.repItemReqExpAckMemo.PopupSizeable = false;
			// 
			// tcExpectedResponse
			// 
			resources.ApplyResources(this.tcExpectedResponse, "tcExpectedResponse");
			this.tcExpectedResponse.ColumnEdit = this.repItemReqExpAckMemo;
			this.tcExpectedResponse.FieldName = "treeListColumn1";
			this.tcExpectedResponse.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcExpectedResponse.ImageOptions.ImageIndex")));
			this.tcExpectedResponse.Name = "tcExpectedResponse";
			this.tcExpectedResponse.OptionsColumn.AllowSort = false;
			// 
			// tcReceivingOnly
			// 
			resources.ApplyResources(this.tcReceivingOnly, "tcReceivingOnly");
			this.tcReceivingOnly.ColumnEdit = this.repItemReceivingOnly;
			this.tcReceivingOnly.FieldName = "tcReceivingOnly";
			this.tcReceivingOnly.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcReceivingOnly.ImageOptions.ImageIndex")));
			this.tcReceivingOnly.Name = "tcReceivingOnly";
			this.tcReceivingOnly.OptionsColumn.AllowSort = false;
			// 
			// repItemReceivingOnly
			// 
			resources.ApplyResources(this.repItemReceivingOnly, "repItemReceivingOnly");
			this.repItemReceivingOnly.Name = "repItemReceivingOnly";
			// 
			// tcEncoding
			// 
			resources.ApplyResources(this.tcEncoding, "tcEncoding");
			this.tcEncoding.ColumnEdit = this.repItemEncoding;
			this.tcEncoding.FieldName = "tcEncoding";
			this.tcEncoding.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcEncoding.ImageOptions.ImageIndex")));
			this.tcEncoding.Name = "tcEncoding";
			this.tcEncoding.OptionsColumn.AllowSort = false;
			// 
			// repItemEncoding
			// 
			resources.ApplyResources(this.repItemEncoding, "repItemEncoding");
			this.repItemEncoding.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemEncoding.Buttons"))))});
			this.repItemEncoding.Name = "repItemEncoding";
			this.repItemEncoding.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// tcRouteName
			// 
			resources.ApplyResources(this.tcRouteName, "tcRouteName");
			this.tcRouteName.ColumnEdit = this.repItemRouteName;
			this.tcRouteName.FieldName = "tcRouteName";
			this.tcRouteName.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcRouteName.ImageOptions.ImageIndex")));
			this.tcRouteName.Name = "tcRouteName";
			this.tcRouteName.OptionsColumn.AllowSort = false;
			// 
			// repItemRouteName
			// 
			resources.ApplyResources(this.repItemRouteName, "repItemRouteName");
			this.repItemRouteName.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemRouteName.Buttons"))))});
			this.repItemRouteName.Name = "repItemRouteName";
			this.repItemRouteName.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repItemRouteName.SelectedIndexChanged += new System.EventHandler(this.repItemRouteName_SelectedIndexChanged);
			// 
			// tcInUse
			// 
			resources.ApplyResources(this.tcInUse, "tcInUse");
			this.tcInUse.FieldName = "treeListColumn1";
			this.tcInUse.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcInUse.ImageOptions.ImageIndex")));
			this.tcInUse.Name = "tcInUse";
			// 
			// tcID
			// 
			resources.ApplyResources(this.tcID, "tcID");
			this.tcID.FieldName = "ID";
			this.tcID.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcID.ImageOptions.ImageIndex")));
			this.tcID.Name = "tcID";
			// 
			// repItemRequestExpAck
			// 
			resources.ApplyResources(this.repItemRequestExpAck, "repItemRequestExpAck");
			this.repItemRequestExpAck.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repItemRequestExpAck.Mask.AutoComplete")));
			this.repItemRequestExpAck.Mask.BeepOnError = ((bool)(resources.GetObject("repItemRequestExpAck.Mask.BeepOnError")));
			this.repItemRequestExpAck.Mask.EditMask = resources.GetString("repItemRequestExpAck.Mask.EditMask");
			this.repItemRequestExpAck.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repItemRequestExpAck.Mask.IgnoreMaskBlank")));
			this.repItemRequestExpAck.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repItemRequestExpAck.Mask.MaskType")));
			this.repItemRequestExpAck.Mask.PlaceHolder = ((char)(resources.GetObject("repItemRequestExpAck.Mask.PlaceHolder")));
			this.repItemRequestExpAck.Mask.SaveLiteral = ((bool)(resources.GetObject("repItemRequestExpAck.Mask.SaveLiteral")));
			this.repItemRequestExpAck.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repItemRequestExpAck.Mask.ShowPlaceHolders")));
			this.repItemRequestExpAck.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repItemRequestExpAck.Mask.UseMaskAsDisplayFormat")));
			this.repItemRequestExpAck.Name = "repItemRequestExpAck";
			this.repItemRequestExpAck.Validating += new System.ComponentModel.CancelEventHandler(this.repItemRequestExpAck_Validating);
			// 
			// repItemIpAddress
			// 
			resources.ApplyResources(this.repItemIpAddress, "repItemIpAddress");
			this.repItemIpAddress.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repItemIpAddress.Mask.AutoComplete")));
			this.repItemIpAddress.Mask.BeepOnError = ((bool)(resources.GetObject("repItemIpAddress.Mask.BeepOnError")));
			this.repItemIpAddress.Mask.EditMask = resources.GetString("repItemIpAddress.Mask.EditMask");
			this.repItemIpAddress.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repItemIpAddress.Mask.IgnoreMaskBlank")));
			this.repItemIpAddress.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repItemIpAddress.Mask.MaskType")));
			this.repItemIpAddress.Mask.PlaceHolder = ((char)(resources.GetObject("repItemIpAddress.Mask.PlaceHolder")));
			this.repItemIpAddress.Mask.SaveLiteral = ((bool)(resources.GetObject("repItemIpAddress.Mask.SaveLiteral")));
			this.repItemIpAddress.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repItemIpAddress.Mask.ShowPlaceHolders")));
			this.repItemIpAddress.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repItemIpAddress.Mask.UseMaskAsDisplayFormat")));
			this.repItemIpAddress.Name = "repItemIpAddress";
			this.repItemIpAddress.Validating += new System.ComponentModel.CancelEventHandler(this.repitemIpAddress_Validating);
			// 
			// repItemIpSrc
			// 
			resources.ApplyResources(this.repItemIpSrc, "repItemIpSrc");
			this.repItemIpSrc.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repItemIpSrc.Mask.AutoComplete")));
			this.repItemIpSrc.Mask.BeepOnError = ((bool)(resources.GetObject("repItemIpSrc.Mask.BeepOnError")));
			this.repItemIpSrc.Mask.EditMask = resources.GetString("repItemIpSrc.Mask.EditMask");
			this.repItemIpSrc.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repItemIpSrc.Mask.IgnoreMaskBlank")));
			this.repItemIpSrc.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repItemIpSrc.Mask.MaskType")));
			this.repItemIpSrc.Mask.PlaceHolder = ((char)(resources.GetObject("repItemIpSrc.Mask.PlaceHolder")));
			this.repItemIpSrc.Mask.SaveLiteral = ((bool)(resources.GetObject("repItemIpSrc.Mask.SaveLiteral")));
			this.repItemIpSrc.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repItemIpSrc.Mask.ShowPlaceHolders")));
			this.repItemIpSrc.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repItemIpSrc.Mask.UseMaskAsDisplayFormat")));
			this.repItemIpSrc.Name = "repItemIpSrc";
			// 
			// barButtonItem1
			// 
			resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
			this.barButtonItem1.Id = 0;
			this.barButtonItem1.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem1.ImageOptions.Image")));
			this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
			this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
			this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
			this.barButtonItem1.Name = "barButtonItem1";
			// 
			// barButtonItem2
			// 
			resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
			this.barButtonItem2.Id = 0;
			this.barButtonItem2.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem2.ImageOptions.Image")));
			this.barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
			this.barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
			this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
			this.barButtonItem2.Name = "barButtonItem2";
			// 
			// _ofdImport
			// 
			resources.ApplyResources(this._ofdImport, "_ofdImport");
			// 
			// _sfdExport
			// 
			resources.ApplyResources(this._sfdExport, "_sfdExport");
			// 
			// MultiIOEntryListTcpEditorForm
			// 
			this.AcceptButton = this.btnOkay;
			resources.ApplyResources(this, "$this");
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.treeList1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "MultiIOEntryListTcpEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repitemPrePostfix)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repitemDataFilter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemReqExpAckMemo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemReceivingOnly)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemEncoding)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemRouteName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemRequestExpAck)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemIpAddress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemIpSrc)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
		#endregion

        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // The base name "Entry", format "000", the existing names in the name column and
            // _UnallowedNames are all passed to the shared generator.
            string sName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, string.Empty, "Entry", _UnallowedNames, "000");

            // Values must follow the column order Name, Prefix/Postfix, DataFilter, Request,
            // ExpectedResponse, ReceivingOnly, Encoding, RouteName, InUse, ID. A new row starts
            // with nothing selected, empty request and answer, not receive-only, ASCII, not in
            // use.
            TreeListNode nn = treeList1.AppendNode(new object[] { sName, InvisibleRes.PREPOSTFIX_UNSELECTED_NAME, InvisibleRes.DATAFILTER_UNSELECTED_NAME, string.Empty, string.Empty, false,
                                                                     new EncodingDescriptor(EncodingDescriptor.EncodingType.ASCII), InvisibleRes.MIO_ROUTENAME_UNSELECTED_NAME, false, _NextEntryID}, null);

            // Raising the counter right after use keeps IDs unique among rows added while the
            // dialog is open.
            _NextEntryID += 1;
            this.treeList1.FocusedNode = nn;

            _Modified = true;
            // Adds the new name to the route drop-down.
            UpdateRouteNameRepItems();
        }

        #region btnNew Item generator
        /// <summary>
        /// erstellt eine Name für einen neuen Treeeintrag
        /// bei dem der Name noch nicht verwendet wird
        /// </summary>
        /// <param name="tl">Die treelist aus der sich die Namen geholt werden</param>
        /// <returns>Der Name des neuen Eintrags</returns>
        private string GetNextNodeNumber(TreeList tl)
        {
            // Returned as is when the tree has no top-level rows.
            string sRet = InvisibleRes.NEW_OBJECT_NAME +  "001";

            // laufe die treelist durch und bestimme den nächsten
            // freien Treelistnamen
            if (tl.Nodes.Count > 0)
            {
                int i = 1;
                bool bLooking = true;
                while (bLooking)
                {
                    // Tries 001, 002, … in turn and keeps the first that no top-level row shows in
                    // column 0, compared without case. Example: rows with the suffixes 001 and 002
                    // give 003. The loop ends because there are only finitely many rows.
                    string sn = InvisibleRes.NEW_OBJECT_NAME + i.ToString("000");
                    bool bFound = false;
                    for (int n = 0; n < tl.Nodes.Count;n++)
                    {
                        string sNodeName = tl.Nodes[n].GetDisplayText(0);
                        if (sn.ToLower() == sNodeName.ToLower())
                        {
                            bFound = true;
                            break;
                        }
                    }
                    if (bFound == false)
                    {
                        sRet = InvisibleRes.NEW_OBJECT_NAME + i.ToString("000");
                        break;
                    }
                    i++;
                }            
            }
            return sRet;
        }
        #endregion

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (treeList1.FocusedNode != null)
            {
                // Only the focused row is removed; nothing happens when no row has focus.
                treeList1.Nodes.Remove(treeList1.FocusedNode);
                _Modified = true;
                // Route cells that named the deleted row are set back to the unselected text.
                UpdateRouteNameRepItems();
            }
        }

#region MultIOEntryList from / to Treelist
        /// <summary>
        /// erstellt aus den Node einer Treelist,eine Sydefen MultIOEntryLiszte
        /// </summary>
        /// <param name="nodes">Die Knoten aus der Treelist</param>
        /// <param name="ssel">Die MultIO Eintragsliste die erstellt werden soll</param>
        /// <param name="ReceiveTimeout">Der ReveiceTimeout für das MultIO entry</param>
        public void TreeListToMultiIOEntryList(TreeListNodes nodes, MultiIOEntryList ssel, int ReceiveTimeout)
        {            
            foreach (TreeListNode node in nodes)
            {
                MultiIOEntry myMultiIOEntry = new MultiIOEntry();
                
                // Each row has its own try block: a row whose cell casts fail, such as a null in
                // the bool or ID column, is logged and skipped while the rest are still converted.
                try
                {
                    // get the name
                    string myName = (string) node.GetValue( tcName.AbsoluteIndex );
                    // A null name keeps whatever default the new MultiIOEntry has.
                    if (myName != null)
                    {
                        myMultiIOEntry.Name = myName;
                    }

                     // get the prefix
                     myMultiIOEntry.PrePostfixID = GetIDFromPrefixString((string) node.GetValue( tcPrePostfix.AbsoluteIndex ));

                    // Filter names become IDs by name lookup, the same way as prefixes; -1 means
                    // none.
                    myMultiIOEntry.FilterID = GetIDFromDataFilterString((string)node.GetValue(tcDataFilter.AbsoluteIndex));
                
                    // get the request
                    myMultiIOEntry.Request = (string) node.GetValue( tcRequest.AbsoluteIndex );
            
                    // get the expected answer
                    myMultiIOEntry.ExpectedAnswer = (string) node.GetValue( tcExpectedResponse.AbsoluteIndex );

                    // set receive only flag
                    myMultiIOEntry.ReceiveOnly = (bool)node.GetValue(tcReceivingOnly.AbsoluteIndex);

                    // Get encoding
                    myMultiIOEntry.Encoding = (EncodingDescriptor)node.GetValue(tcEncoding.AbsoluteIndex);
                
                    // get the redirect entry id   
                    myMultiIOEntry.RedirectAnswerToEntryID = this.GetIDFromEntryString((string)node.GetValue(tcRouteName.AbsoluteIndex));

                    // the receive timeout is for all transport types valid.
                    myMultiIOEntry.Timeout = ReceiveTimeout;
                
                    // read the id from the node to get an connection between both lists.
                    myMultiIOEntry.ID = (int) node.GetValue(this.tcID.AbsoluteIndex);

                    // at last, put it into the entry list.
                    ssel.Add(myMultiIOEntry.ID.ToString(), myMultiIOEntry);

                }
                catch (System.Exception ex)
                {
                    // The entry for this row is not added because the exception comes before
                    // ssel.Add.
                    SimpleTrace.Error (ex.ToString ());
                }
            }
        }

        /// <summary>
		/// ruft aus der mitgegebenen Prefixliste den Indexer ab, 
		/// zum zugeordneten Suffix/Prefix String ab
		/// </summary>
		/// <param name="sPrefixName"></param>
		/// <returns></returns>
		private int GetIDFromPrefixString(string sPrefixName)
		{
			// -1 is returned both for the unselected text and for a name not found in
			// _PrePostfixList; with duplicate names the first match wins.
			int nRet = -1;
			if (sPrefixName != InvisibleRes.PREPOSTFIX_UNSELECTED_NAME)
			{
				foreach (MultiIOPrePostfix pe in _PrePostfixList.Values )
				{
					if (pe.Name == sPrefixName) 
					{
						nRet = pe.ID;
						break;
					}
				}
			}
			
			return nRet;
		}
        /// <summary>
		/// holt aus der Prefixliste den Pre / Postfix String ab,
		/// der den im Entry ID - Variable bezeichneten Entry
		/// hat.
		/// </summary>
		/// <param name="nPrePostfixID"></param>
		/// <returns></returns>
		private string GetStringFromPrefixId(int nPrePostfixID)
		{
			// Any ID without a match, -1 included, maps to the unselected text, so a prefix
			// removed from the list shows as "unselected" in the grid.
			string sRet = InvisibleRes.PREPOSTFIX_UNSELECTED_NAME;
			foreach (MultiIOPrePostfix pe in _PrePostfixList.Values )
			{
				if (nPrePostfixID == pe.ID)
				{
					sRet = pe.Name;
					break;
				}
			}
			return sRet;
		}
        /// <summary>
		/// holt aus der Prefix / Postfix- Liste den Eintrag ab, 
		/// der den im Entry Name-Variable bezeichneten Entry
		/// hat.
		/// </summary>
		/// <param name="nPrePostfixID"></param>
		/// <returns></returns>
		private MultiIOPrePostfix GetPrefixEntryFromId(int nPrePostfixID)
		{
			// Returns null when no prefix/postfix has the ID.
			MultiIOPrePostfix ret = null;
			foreach (MultiIOPrePostfix pe in _PrePostfixList.Values )
			{
				if (nPrePostfixID == pe.ID)
				{
					ret = pe;
					break;
				}
			}
			return ret;
		}

        private int GetIDFromDataFilterString(string sDataFilterName)
        {
            // Same rule as for prefixes: the unselected text or an unknown name gives -1.
            int ret = -1;
            if (sDataFilterName != InvisibleRes.DATAFILTER_UNSELECTED_NAME)
            {
                foreach (MultiIOFilterEntry pe in _DataFilterEntryList.Values)
                {
                    if (pe.Name == sDataFilterName)
                    {
                        ret = pe.ID;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Names resolve against the current tree rows. A name missing from the rows, or the
        /// unselected text, yields -1. With duplicate names the first match wins.
        /// </summary>
        private int GetIDFromEntryString(string sDataFilterName)
        {
            int ret = -1;
            if (sDataFilterName != InvisibleRes.MIO_ROUTENAME_UNSELECTED_NAME)
            {
                foreach (TreeListNode node in treeList1.Nodes)
                {
                    // The compare here is case-sensitive, unlike ExistsEntry.
                    if ((string)node.GetValue(tcName.AbsoluteIndex) == sDataFilterName)
                    {
                        // The ID comes from the hidden tcID cell, so the route stays linked to the
                        // row and not to its current position.
                        ret = (int)node.GetValue(tcID.AbsoluteIndex);
                        break;
                    }
                }
            }

            return ret;
        }

        private string GetStringFromDataFilterId(int nDataFilterID)
        {
            // An unknown filter ID, -1 included, is shown as the unselected text.
            string sRet = InvisibleRes.DATAFILTER_UNSELECTED_NAME;
            foreach (MultiIOFilterEntry pe in _DataFilterEntryList.Values)
            {
                if (nDataFilterID == pe.ID)
                {
                    sRet = pe.Name;
                    break;
                }
            }
            return sRet;
        }

        /// <summary>
        /// Erstellt Treelistknoten aus den Einträgen der Sydefen-MultiIO Liste
        /// </summary>
        /// <param name="ssel">Die Sydefen-MutiIO Liste aus der die Knoten erstellt werden</param>
        /// <param name="tl">Die treelist in die die neuen Knoten eingefügt werden</param>
        public void MultiIOEntryListToTreeList(MultiIOEntryList ssel, TreeList tl)
        {
            // remove all first

            this.treeList1.Nodes.Clear();
            // Every combo list below is rebuilt with the unselected text first, so a cell that
            // holds that text always matches an item.
            this.treeList1.SuspendLayout();
            this.repitemPrePostfix.Items.Clear();
            string sn = InvisibleRes.PREPOSTFIX_UNSELECTED_NAME;
            this.repitemPrePostfix.Items.Add(sn);

            // bearbeite alle postfix einträge
            if (_PrePostfixList.Count > 0)
            {
                foreach (MultiIOPrePostfix pe in _PrePostfixList.Values)
                {
                    this.repitemPrePostfix.Items.Add(pe.Name);
                }
            }

            // bearbeite alle filter einträge
            this.repitemDataFilter.Items.Clear();
            repitemDataFilter.Items.Add(InvisibleRes.DATAFILTER_UNSELECTED_NAME);
            if (_DataFilterEntryList.Count > 0)
            {
                foreach (MultiIOFilterEntry fe in _DataFilterEntryList.Values)
                {
                    this.repitemDataFilter.Items.Add(fe.Name);
                }
            }

            // fill encoding with all supported enc-strings
            repItemEncoding.Items.Clear();
            // Every supported encoding is offered; the row cell holds the EncodingDescriptor
            // object itself.
            repItemEncoding.Items.AddRange(EncodingDescriptor.GetAllSupportedEncodings());

            // fill route name repItem
            repItemRouteName.Items.Clear();
            repItemRouteName.Items.Add(InvisibleRes.MIO_ROUTENAME_UNSELECTED_NAME);
            // With one entry or none the route list holds only the unselected text, since an entry
            // may not be routed to itself.
            if(this._MultiIOEntryList.Values.Count > 1)
            {
                foreach(MultiIOEntry ex in this._MultiIOEntryList.Values)
                {
                    repItemRouteName.Items.Add(ex.Name);
                }
            }
            // bearbeite jeden Entry in der QueryEntryList

            foreach(string sID in ssel.Keys)
            {
                MultiIOEntry qe = ssel[sID];
                string sRouteTo = "";
                // A redirect ID that is -1 or missing from ssel becomes the unselected text.
                if (qe.RedirectAnswerToEntryID != -1)
                {
                    if (ssel.Contains(qe.RedirectAnswerToEntryID.ToString()))
                    {
                        sRouteTo = ssel[qe.RedirectAnswerToEntryID.ToString()].Name;

                    }
                    else
                    {
                        sRouteTo = InvisibleRes.MIO_ROUTENAME_UNSELECTED_NAME;
                    }
                }
                else
                {
                    sRouteTo = InvisibleRes.MIO_ROUTENAME_UNSELECTED_NAME;
                }
                
                // The row value order must match the column order, the same as in
                // btnNew_ItemClick.
                TreeListNode nn = this.treeList1.AppendNode(new object[] {qe.Name, GetStringFromPrefixId(qe.PrePostfixID), GetStringFromDataFilterId(qe.FilterID), qe.Request,
                                                                                 qe.ExpectedAnswer, qe.ReceiveOnly, qe.Encoding, sRouteTo, qe.GetInUse(), qe.ID}, -1);
            }

            // Layout was suspended above so the rows are not laid out one by one while they are
            // added.
            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();
        }

#endregion

        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            if (_Modified)
            {
                // Only asked when rows were added, deleted or imported. Yes closes with Cancel;
                // any other answer closes with OK, so the caller then reads EditValue.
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

        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }


        #region Methoden für Überprüfung ob Name eindeutig
        /// <summary>
        /// Prüft ob der Channel Name eindeutig ist
        /// </summary>
        /// <param name="sName">Zuprüfender Name</param>
        /// <returns>true wenn Name eindeutig, sonst false</returns>
        private bool IsNameAlreadyUsed(string sName)
        {
            // The focused row is skipped, so a row keeping its own name does not count. Returns
            // true when another row already uses the name, compared without case.
            foreach (TreeListNode node in treeList1.Nodes)
            {
                if(this.treeList1.FocusedNode != node)
                {
                    string sNodeName = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (sNodeName.ToLower() == sName.ToLower())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Prüft, on ein Eintrag mit einem bestimmten Namen exisitiert...
        /// </summary>
        /// <param name="sName">Der Name der gesucht wird</param>
        /// <returns>Wahr, falls es den Eintrag gibt, Falsch wenn nicht</returns>
        private bool ExistsEntry(string sName)
        {
            // Null, which a route cell may hold, counts as no entry.
            if (sName == null )
                return false;

            foreach (TreeListNode node in treeList1.Nodes)
            {
                object o = node.GetValue(tcName.AbsoluteIndex);
                if (o != null && ((string) o).ToLower() == sName.ToLower())
                    return true;
            }

            return false;
        }
        #endregion

        private void UpdateRouteNameRepItems()
        {
            this.LoadRouteNameRepItems();

            foreach (TreeListNode tln in this.treeList1.Nodes)
            {
                // A route to a name that no row has any more, for example after a rename or
                // delete, is reset to the unselected text.
                if (!ExistsEntry((string)tln.GetValue(this.tcRouteName.AbsoluteIndex)))
                {
                    tln.SetValue(this.tcRouteName.AbsoluteIndex, InvisibleRes.MIO_ROUTENAME_UNSELECTED_NAME);
                }
            }
        }
        private void LoadRouteNameRepItems()
        {
            this.repItemRouteName.Items.Clear();
            // Item order is the unselected text, then each row name in row order; rows with a null
            // name are left out.
            this.repItemRouteName.Items.Add(InvisibleRes.MIO_ROUTENAME_UNSELECTED_NAME);
            foreach (TreeListNode tln in this.treeList1.Nodes)
            {
                object o = tln.GetValue(this.tcName.AbsoluteIndex);
                if (o != null)
                {
                    this.repItemRouteName.Items.Add(o);
                }
            }
        }
        
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Called before any cell editor opens; setting Cancel keeps the cell read-only.
            TreeListNode tln = this.treeList1.FocusedNode;
            int nFocColIdx = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            if (nFocColIdx == this.tcName.AbsoluteIndex)
            {
                // The name of an entry marked as in use can't be changed.
                bool bInUse = (bool)tln.GetValue(tcInUse);
                if (bInUse == true)
                {
                    e.Cancel = true;
                }
            }
            else if (nFocColIdx == this.tcInUse.AbsoluteIndex) // block inUse cell editing
            {
                // The in-use column is never editable; its value comes only from the loaded entry
                // or the new-row default.
                e.Cancel = true;
            }
        }

        private void repitemIpAddress_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // A value is accepted only when ParseIpEndPoint returns a result; otherwise focus
            // stays in the editor.
            if (MultiIODataTypeConverter.Singleton.ParseIpEndPoint((string)((TextEdit)sender).EditValue) == null)
            {
                e.Cancel = true;
            }
            else
            {
                e.Cancel = false;
            }
        }

        private void repItemRequestExpAck_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Request and expected-answer text are accepted as typed.
            e.Cancel = false;
        }

        private void btnImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // The file is read as UTF-16, the same encoding btnExport_ItemClick writes.
                if (_ofdImport.ShowDialog() == DialogResult.OK)
                {
                    // open the file
                    using (System.IO.StreamReader file = new System.IO.StreamReader(this._ofdImport.FileName, System.Text.Encoding.Unicode))
                    {
                        MultiIOTransportTypes ttTransportType;
                        MultiIODataContainer mioDataContainer = new MultiIODataContainer();
                        this._Exporter.ImportCsvFile(mioDataContainer, out ttTransportType, file);

                        // Both TCP and UDP data are accepted; any other transport type only shows
                        // a message and changes nothing.
                        if (ttTransportType == MultiIOTransportTypes.Tcp || ttTransportType == MultiIOTransportTypes.Udp)
                        {
                            // The prefix, filter and settings objects are cleared and refilled in
                            // place, so whoever passed them in sees the imported values too. This
                            // must happen before EditValue is set, because the name lookups while
                            // building rows search these lists.
                            this.PrePostfixList.Clear();
                            this.PrePostfixList.CopyFrom(mioDataContainer.PrePostfixList);
                            this.DataFilterEntryList.Clear();
                            this.DataFilterEntryList.CopyFrom(mioDataContainer.FilterList);
                            this.Settings.CopyFrom(mioDataContainer.Settings);

                            // fix id's
                            this._NextEntryID = 0;
                            // Imported entries are renumbered 0, 1, 2, … in value order so their
                            // IDs start from a known point.
                            foreach (MultiIOEntry mioEntry in mioDataContainer.EntryList.Values)
                            {
                                mioEntry.ID = this._NextEntryID++;
                            }

                            this.EditValue = mioDataContainer.EntryList;
                            _Modified = true;
                        }
                        else
                        {
                            MsgBoxes.Info(string.Format(InvisibleRes.MSG_MIO_IMPORT_WRONG_EDITOR, ttTransportType.ToString()), null);
                        }
                    }
                }
            }
            catch (MultiIOImportException exImport)
            {
                SimpleTrace.Error(exImport.ToString());
                // Import errors show the full exception text; other exceptions show only a general
                // message and are traced in full.
                MsgBoxes.Error(exImport.ToString());
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(InvisibleRes.MSG_IMPORT_NOT_SUCCESSFUL);
            }
        }

        private void btnExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
            if (this._sfdExport.ShowDialog() == DialogResult.OK)
            {
                // An existing file is overwritten (append is false) and written as UTF-16.
                using (System.IO.StreamWriter file = new System.IO.StreamWriter(this._sfdExport.FileName, false, System.Text.Encoding.Unicode))
                {
                    MultiIODataContainer mioDataContainer = new MultiIODataContainer();
                    mioDataContainer.FilterList = this.DataFilterEntryList;
                    // EditValue builds a snapshot of the current rows, so unsaved cell edits that
                    // were posted are included.
                    mioDataContainer.EntryList = this.EditValue;
                    mioDataContainer.Settings = this.Settings;
                    mioDataContainer.PrePostfixList = this.PrePostfixList;
                    this._Exporter.ExportCsvFile(mioDataContainer, this._TransportType, file);
                }
            }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
        }

        private void repositoryItemTextEdit1_Leave(object sender, System.EventArgs e)
        {
            // After a name edit the route list is rebuilt and routes to the old name are reset.
            this.UpdateRouteNameRepItems();
        }

        private void repItemRouteName_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string sNewValue = (string)((ComboBoxEdit) sender).EditValue;
            string sName = (string)this.treeList1.FocusedNode.GetValue(this.tcName.AbsoluteIndex);
            // A row can't route to itself: picking its own name puts the unselected text back.
            if (sNewValue == sName)
            {
                ((ComboBoxEdit)sender).EditValue = InvisibleRes.MIO_ROUTENAME_UNSELECTED_NAME;
            }
        }
    }
#endregion
}
