/*
 * Edits a list of Hue sensors through a TreeList whose rows are rebuilt from, and read back into,
 * PhillipsHueSensorList objects. Setting EditValue stores clones of the incoming sensors in a
 * working list, seeds the next free ID from the highest numeric key, and fills the tree one root
 * row per sensor. Reading EditValue ignores that working list and converts the current tree rows,
 * adding the shared server data and a copy of the unallowed names. Import asks the bridge for its
 * sensors, can create a bridge user first, and replaces all rows, reusing the working list's ID
 * for any sensor with the same number. The value order in AppendNode and the column indexes read
 * back must match the designer's column order.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using System.ComponentModel;
using DevExpress.XtraBars;
using System.Collections;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;
using System.Drawing;
using System.IO;

using Sydefen.Definitions;
using Sydefen.Resources.Images;
using Sydefen.Definitions.Paths;


namespace Sydefen.Editors.PhillipsHue
{
    /// <summary>
    /// The user interface for the PhillipsHueSensorListEditor.
    /// An instance of this class should only be retrieved from the PhillipsHueSensorListEditor.
    /// </summary>
    public class PhillipsHueSensorListEditorForm : XtraForm
    {
        /// <summary>
        /// Designer component container; Dispose releases it together with the form.
        /// </summary>
        private IContainer components;

        private BarManager barManager1;
        private BarDockControl barDockControlTop;
        private BarDockControl barDockControlBottom;
        private BarDockControl barDockControlLeft;
        private BarDockControl barDockControlRight;
        private Bar bar1;
        private Bar bar2;
        private TreeList treeList1;
        private RepositoryItemTextEdit repositoryItemTextEditNumber;
        private SimpleButton btnOkay;
        private SimpleButton btnCancel;
        private TreeListColumn tcName;
        private TreeListColumn tcInUse;
        private BarButtonItem btnHelp;
        private TreeListColumn tcSPID;
        /// <summary>
        /// Next free entry ID. The EditValue setter raises it to the highest key plus one, and
        /// GetId hands it out with a post-increment. It is never lowered, so it only grows over the
        /// form's lifetime.
        /// </summary>
        private int _NextEntryID = 0;
        private TreeListColumn tlcID;
        private TreeListColumn tcAddress;
        private TreeListColumn tcFunction;
        private RepositoryItemComboBox repositoryItemComboBox1;
        private BarButtonItem barButtonItem1;
        private BarButtonItem barButtonItem2;
        private TreeListColumn tcLightName;
        private RepositoryItemTextEdit repositoryItemTextEditName;
        private TreeListColumn tcLightNumber;
        /// <summary>
        /// The same object as the incoming list's ServerData, not a copy. Import can replace its
        /// User through CreateUser, and the getter passes that object back.
        /// </summary>
        private PhillipsHueServerData _ServerData;
        private List<String> Meters;

        /// <summary>
        /// Names handed to EditorUtils.GenerateChannelName. The setter and getter copy entries in
        /// and out, so callers never share this instance.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        private TreeListColumn tcSensorName;
        private TreeListColumn tcSensorNumber;
        private TreeListColumn tcSensorType;
        private RepositoryItemTextEdit repositoryItemTextEditSensorType;
        /// <summary>
        /// Set only after a row is deleted. btnCancel_Click reads it to decide whether to ask
        /// before discarding.
        /// </summary>
        private bool _Modified;

        // Keep splash screen running when we do a lengthy operation
        private SplashScreenManager splashScreenManager1 = new SplashScreenManager();
        /// <summary>
        /// Working copy filled by the setter. GetId searches it to keep IDs stable for re-imported
        /// sensors; the getter does not read it.
        /// </summary>
        private Sydefen.Definitions.PhillipsHue.PhillipsHueSensorList _PhillipsHueSensorList = new PhillipsHueSensorList();


        /// <summary>
        /// Constructor.
        /// An instance of this form should only be retrieved from the PhillipsHueSensorListEditor.
        /// </summary>
        public PhillipsHueSensorListEditorForm()
        {
            InitializeComponent();
        }

        public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Gets or sets the current value for this editor form.
        /// </summary>
        public PhillipsHueSensorList EditValue
        {
            // Builds a new list from whatever rows the tree shows, so deletions, imports and
            // clears are included. Rows that fail conversion are logged and left out.
            get
            {
                PhillipsHueSensorList psel = new PhillipsHueSensorList();

                TreeListToPhillipsHueChannelList(treeList1.Nodes, psel);

                // Transfer the server data as well. Otherwise, it would not be saved to disk
                psel.ServerData = _ServerData;
                // A new StringList is created so the caller never gets the form's own field.
                psel.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    psel.UnallowedNames.AddRange(_UnallowedNames);
                }

                return psel;
            }
            set
            {
                // A null value is ignored and the form keeps its previous contents.
                if (value != null)
                {
                    _PhillipsHueSensorList.Clear();

                    _PhillipsHueSensorList.ServerData = value.ServerData;
                    _ServerData = value.ServerData;

                    foreach (string key in value.Keys)
                    {
                        // Stores value[key].Clone() instead of the caller's object.
                        _PhillipsHueSensorList.Add(key, (PhillipsHueSensor)value[key].Clone());
                        // Keys must parse as integers; otherwise Convert.ToInt32 throws and the
                        // setter stops partway through. Example: keys "3" and "7" set _NextEntryID
                        // to 7, and the increment below makes it 8.
                        int id = Convert.ToInt32(key);

                        // Store highest ID that we have found
                        if (id > _NextEntryID)
                        {
                            _NextEntryID = id;
                        }
                    }

                    // Increase NextEntryID to get a free entry ID
                    _NextEntryID++;

                    // The tree is filled before _UnallowedNames is refreshed; filling the tree
                    // does not read those names.
                    PhillipsHueChannelListToTreeList(_PhillipsHueSensorList, treeList1);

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
        /// Designer-style setup. The treeList1 column order (name, sensor name, number, type, in
        /// use, SPID, ID) is the order that PhillipsHueChannelListToTreeList appends values in.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, null, true, true);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhillipsHueSensorListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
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
            this.tcSensorName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcSensorNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditNumber = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcSensorType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditSensorType = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditSensorType)).BeginInit();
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
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.ImageIndex")));
            this.btnHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.LargeImageIndex")));
            this.btnHelp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnHelp.ImageOptions.SvgImage")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
            this.barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
            this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlTop.Appearance.FontSizeDelta")));
            this.barDockControlTop.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlTop.Appearance.FontStyleDelta")));
            this.barDockControlTop.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControlTop.Appearance.Image")));
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlBottom.Appearance.FontSizeDelta")));
            this.barDockControlBottom.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlBottom.Appearance.FontStyleDelta")));
            this.barDockControlBottom.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControlBottom.Appearance.Image")));
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlLeft.Appearance.FontSizeDelta")));
            this.barDockControlLeft.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlLeft.Appearance.FontStyleDelta")));
            this.barDockControlLeft.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControlLeft.Appearance.Image")));
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlRight.Appearance.FontSizeDelta")));
            this.barDockControlRight.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlRight.Appearance.FontStyleDelta")));
            this.barDockControlRight.Appearance.Image = ((System.Drawing.Image)(resources.GetObject("barDockControlRight.Appearance.Image")));
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Manager = this.barManager1;
            // 
            // btnOkay
            // 
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOkay.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnOkay.ImageOptions.ImageIndex")));
            this.btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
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
            this.tcSensorName,
            this.tcSensorNumber,
            this.tcSensorType,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditNumber,
            this.repositoryItemTextEditName,
            this.repositoryItemTextEditSensorType});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.FieldName = "treeListColumn1";
            this.tcName.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcName.ImageOptions.ImageIndex")));
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcSensorName
            // 
            resources.ApplyResources(this.tcSensorName, "tcSensorName");
            this.tcSensorName.ColumnEdit = this.repositoryItemTextEditName;
            this.tcSensorName.FieldName = "Sensor Name";
            this.tcSensorName.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcSensorName.ImageOptions.ImageIndex")));
            this.tcSensorName.Name = "tcSensorName";
            this.tcSensorName.OptionsColumn.AllowEdit = false;
            this.tcSensorName.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemTextEditName
            // 
            resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
            this.repositoryItemTextEditName.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repositoryItemTextEditName.Mask.AutoComplete")));
            this.repositoryItemTextEditName.Mask.BeepOnError = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.BeepOnError")));
            this.repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
            this.repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEditName.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemTextEditName.Mask.MaskType")));
            this.repositoryItemTextEditName.Mask.PlaceHolder = ((char)(resources.GetObject("repositoryItemTextEditName.Mask.PlaceHolder")));
            this.repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
            this.repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEditName.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.UseMaskAsDisplayFormat")));
            this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            this.repositoryItemTextEditName.ReadOnly = true;
            // 
            // tcSensorNumber
            // 
            resources.ApplyResources(this.tcSensorNumber, "tcSensorNumber");
            this.tcSensorNumber.ColumnEdit = this.repositoryItemTextEditNumber;
            this.tcSensorNumber.FieldName = "Sensor Number";
            this.tcSensorNumber.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcSensorNumber.ImageOptions.ImageIndex")));
            this.tcSensorNumber.Name = "tcSensorNumber";
            this.tcSensorNumber.OptionsColumn.AllowEdit = false;
            this.tcSensorNumber.OptionsColumn.FixedWidth = true;
            this.tcSensorNumber.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemTextEditNumber
            // 
            resources.ApplyResources(this.repositoryItemTextEditNumber, "repositoryItemTextEditNumber");
            this.repositoryItemTextEditNumber.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repositoryItemTextEditNumber.Mask.AutoComplete")));
            this.repositoryItemTextEditNumber.Mask.BeepOnError = ((bool)(resources.GetObject("repositoryItemTextEditNumber.Mask.BeepOnError")));
            this.repositoryItemTextEditNumber.Mask.EditMask = resources.GetString("repositoryItemTextEditNumber.Mask.EditMask");
            this.repositoryItemTextEditNumber.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditNumber.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEditNumber.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemTextEditNumber.Mask.MaskType")));
            this.repositoryItemTextEditNumber.Mask.PlaceHolder = ((char)(resources.GetObject("repositoryItemTextEditNumber.Mask.PlaceHolder")));
            this.repositoryItemTextEditNumber.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditNumber.Mask.SaveLiteral")));
            this.repositoryItemTextEditNumber.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditNumber.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEditNumber.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repositoryItemTextEditNumber.Mask.UseMaskAsDisplayFormat")));
            this.repositoryItemTextEditNumber.Name = "repositoryItemTextEditNumber";
            this.repositoryItemTextEditNumber.ReadOnly = true;
            this.repositoryItemTextEditNumber.ValidateOnEnterKey = true;
            this.repositoryItemTextEditNumber.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcSensorType
            // 
            resources.ApplyResources(this.tcSensorType, "tcSensorType");
            this.tcSensorType.ColumnEdit = this.repositoryItemTextEditSensorType;
            this.tcSensorType.FieldName = "Sensor Type";
            this.tcSensorType.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcSensorType.ImageOptions.ImageIndex")));
            this.tcSensorType.Name = "tcSensorType";
            // 
            // repositoryItemTextEditSensorType
            // 
            resources.ApplyResources(this.repositoryItemTextEditSensorType, "repositoryItemTextEditSensorType");
            this.repositoryItemTextEditSensorType.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repositoryItemTextEditSensorType.Mask.AutoComplete")));
            this.repositoryItemTextEditSensorType.Mask.BeepOnError = ((bool)(resources.GetObject("repositoryItemTextEditSensorType.Mask.BeepOnError")));
            this.repositoryItemTextEditSensorType.Mask.EditMask = resources.GetString("repositoryItemTextEditSensorType.Mask.EditMask");
            this.repositoryItemTextEditSensorType.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditSensorType.Mask.IgnoreMaskBlank")));
            this.repositoryItemTextEditSensorType.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemTextEditSensorType.Mask.MaskType")));
            this.repositoryItemTextEditSensorType.Mask.PlaceHolder = ((char)(resources.GetObject("repositoryItemTextEditSensorType.Mask.PlaceHolder")));
            this.repositoryItemTextEditSensorType.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditSensorType.Mask.SaveLiteral")));
            this.repositoryItemTextEditSensorType.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditSensorType.Mask.ShowPlaceHolders")));
            this.repositoryItemTextEditSensorType.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repositoryItemTextEditSensorType.Mask.UseMaskAsDisplayFormat")));
            this.repositoryItemTextEditSensorType.Name = "repositoryItemTextEditSensorType";
            this.repositoryItemTextEditSensorType.ReadOnly = true;
            // 
            // tcInUse
            // 
            resources.ApplyResources(this.tcInUse, "tcInUse");
            this.tcInUse.FieldName = "treeListColumn1";
            this.tcInUse.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcInUse.ImageOptions.ImageIndex")));
            this.tcInUse.Name = "tcInUse";
            this.tcInUse.OptionsColumn.AllowMove = false;
            this.tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcInUse.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcSPID
            // 
            resources.ApplyResources(this.tcSPID, "tcSPID");
            this.tcSPID.FieldName = "SPID";
            this.tcSPID.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcSPID.ImageOptions.ImageIndex")));
            this.tcSPID.Name = "tcSPID";
            this.tcSPID.OptionsColumn.AllowMove = false;
            this.tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcID
            // 
            resources.ApplyResources(this.tlcID, "tlcID");
            this.tlcID.FieldName = "ID";
            this.tlcID.ImageOptions.ImageIndex = ((int)(resources.GetObject("tlcID.ImageOptions.ImageIndex")));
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
            this.repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox1_EditValueChanged);
            // 
            // PhillipsHueSensorListEditorForm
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
            this.Name = "PhillipsHueSensorListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditSensorType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Empty handler; nothing adds a row from here.
        /// </summary>
        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Removes only the focused row and marks the form modified. Exceptions are shown to the
        /// user and traced.
        /// </summary>
        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.FocusedNode != null)
                {
                    treeList1.Nodes.Remove(treeList1.FocusedNode);
                    _Modified = true;
                }
            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Converts the data shown in the TreeList into PhillipsHueSensorList entries.
        /// </summary>
        /// <param name="nodes">The nodes to read from.</param>
        /// <param name="ssel">The PhillipsHueSensorList to write into.</param>
        public void TreeListToPhillipsHueChannelList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, PhillipsHueSensorList ssel)
        {
            // Only the top-level nodes are visited. The rows are appended as roots, so there are
            // no children to read.
            foreach (TreeListNode tln in nodes)
            {
                PhillipsHueSensor sel = new PhillipsHueSensor();

                try
                {
                    // A null cell leaves the sensor's default Name unchanged.
                    string name = (string)tln.GetValue(tcName.AbsoluteIndex);
                    if (name != null)
                    {
                        sel.Name = name;
                    }

                    sel.SensorName = Convert.ToString(tln.GetValue(tcSensorName.AbsoluteIndex));
                    // Convert.ToInt32 turns a null cell into 0.
                    sel.Number = Convert.ToInt32(tln.GetValue(tcSensorNumber.AbsoluteIndex));
                    sel.SensorType = GetSensorType(Convert.ToString(tln.GetValue(tcSensorType.AbsoluteIndex)));
                    // The SPID and ID cells are cast directly. A cell of another type throws, the
                    // catch below traces it, and that row is missing from ssel.
                    sel.SPID = (SharedPropertyID)tln.GetValue(tcSPID.AbsoluteIndex);

                    sel.ID = (Int32)tln.GetValue(tlcID.AbsoluteIndex);

                    ssel.Add(sel.ID.ToString(), sel);

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Maps the display text back to the enum by exact comparison with the resource strings.
        /// Any unmatched text, including the unsupported label, becomes SensorTypes.All, so an All
        /// sensor round-trips as All.
        /// </summary>
        private SensorTypes GetSensorType(string typeString)
        {
            SensorTypes result = SensorTypes.All;

            if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_TAP) { result = SensorTypes.PhilipsTap; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_DIMMSWITCH) { result = SensorTypes.ZLLSwitch; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_ZHA) { result = SensorTypes.ZHASwitch; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_DAYLIGHT) { result = SensorTypes.Daylight; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_GENERIC_FLAG) { result = SensorTypes.CLIPGenericFlag; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_GENERIC_STATUS) { result = SensorTypes.CLIPGenericStatus; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_HUMIDITY) { result = SensorTypes.CLIPHumidity; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_LIGHTLEVEL) { result = SensorTypes.CLIPLightlevel; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_OPENCLOSE) { result = SensorTypes.CLIPOpenClose; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_PRESENCE) { result = SensorTypes.CLIPPresence; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_TEMPERATURE) { result = SensorTypes.CLIPTemperature; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_LIGHTLEVEL) { result = SensorTypes.ZLLLightLevel; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_PRESENCE) { result = SensorTypes.ZLLPresence; }
            else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_TEMPERATURE) { result = SensorTypes.ZLLTemperature; }

            return result;
        }

        /// <summary>
        /// Inverse of GetSensorType. The default branch covers All and any enum value without its
        /// own case, and shows the unsupported label.
        /// </summary>
        private string GetSensorTypeString(SensorTypes sensorType)
        {
            string result = string.Empty;

            switch (sensorType)
            {
                case SensorTypes.PhilipsTap: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_TAP; break;
                case SensorTypes.ZLLSwitch: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_DIMMSWITCH; break;
                case SensorTypes.ZHASwitch: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_ZHA; break;
                case SensorTypes.Daylight: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_DAYLIGHT; break;
                case SensorTypes.CLIPGenericFlag: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_GENERIC_FLAG; break;
                case SensorTypes.CLIPGenericStatus: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_GENERIC_STATUS; break;
                case SensorTypes.CLIPHumidity: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_HUMIDITY; break;
                case SensorTypes.CLIPLightlevel: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_LIGHTLEVEL; break;
                case SensorTypes.CLIPOpenClose: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_OPENCLOSE; break;
                case SensorTypes.CLIPPresence: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_PRESENCE; break;
                case SensorTypes.CLIPTemperature: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_CLIP_TEMPERATURE; break;
                case SensorTypes.ZLLLightLevel: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_LIGHTLEVEL; break;
                case SensorTypes.ZLLPresence: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_PRESENCE; break;
                case SensorTypes.ZLLTemperature: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_ZLL_TEMPERATURE; break;

                default: result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_UNSUPPORTED; break;
            }

            return result;
        }


        /// <summary>
        /// Converts the sensor definitions into the TreeList.
        /// </summary>
        /// <param name="ssel">The PhillipsHueSensorList to read from.</param>
        /// <param name="tl">The TreeList to write into.</param>
        public void PhillipsHueChannelListToTreeList(PhillipsHueSensorList ssel, TreeList tl)
        {
            // Clears existing rows first, so each call replaces the tree contents.
            treeList1.Nodes.Clear();

            this.treeList1.SuspendLayout();

            // Copies the sensor objects from the dictionary into an ArrayList so they can be
            // sorted with a non-generic IComparer.
            ArrayList list = new ArrayList();
            foreach (String str in ssel.Keys)
            {
                PhillipsHueSensor sens = ssel[str];
                list.Add(sens);
            }

            // Sort the list, taking numbers within the names into account
            IComparer comparer = (IComparer)new CompareStringsWithDigits();
            list.Sort(comparer);

            for (int i = 0; i < list.Count; i++)
            {
                PhillipsHueSensor sel = (PhillipsHueSensor)list[i];
                // The array order must stay aligned with treeList1's columns, because the reader
                // uses AbsoluteIndex. A parent of -1 appends a root node.
                treeList1.AppendNode(new object[] { sel.Name, sel.SensorName, sel.Number, GetSensorTypeString(sel.SensorType), sel.GetInUse(), sel.SPID, sel.ID }, -1);
            }

            this.treeList1.ResumeLayout();

            treeList1.Refresh();
        }

        /// <summary>
        /// Overrides the button's preset Cancel result. When rows were deleted, a Yes from
        /// DataChanged.CheckYesNo cancels; any other answer sets OK, so the edited list is kept as
        /// if confirmed.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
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
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Validating handler of the number editor. It replaces the typed value with
        /// EditorUtils.GenerateChannelName's result, passing the name column, the base name
        /// resource, the unallowed names and "000". Exceptions are only traced, so validation is
        /// never cancelled.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                string text = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, text, InvisibleRes.PHILIPS_HUE_SENSOR_NAME_BASE, _UnallowedNames, "000");
            }
            catch (System.Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Reads the focused node and column but never sets e.Cancel, so every editor opens.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode tln = treeList1.FocusedNode;
            int col = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
        }

        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Toolbar button that fetches sensors from the bridge.
            Import();
        }

        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Removes every row; reading EditValue afterwards yields an empty sensor list with the
            // server data.
            treeList1.Nodes.Clear();
        }

        /// <summary>
        /// Replaces the tree with sensors read from the bridge. Nothing is added to
        /// _PhillipsHueSensorList, so GetId keeps matching against the list given to EditValue.
        /// </summary>
        private void Import()
        {
            PhillipsHueSensorList phsl = new PhillipsHueSensorList();

            try
            {
                // Needs _ServerData from a prior EditValue assignment. A null here throws, and the
                // outer catch only traces it.
                Sydefen.Utils.PhillipsHue.PhillipsHueWrapper phw = new Sydefen.Utils.PhillipsHue.PhillipsHueWrapper(_ServerData.Connection.Server, _ServerData.Connection.Timeout, _ServerData.User);

                List<Sydefen.Utils.PhillipsHue.Sensor> sensors = new List<Sydefen.Utils.PhillipsHue.Sensor>();

                bool success = false;
                string message;
                // The return value reports reachability, and success reports whether the stored
                // user is accepted.
                bool connected = phw.CheckUser(out success, out message);
                if (!connected)
                {
                    MsgBoxes.Error(VisualRes.PHILIPS_HUE_CONNECTION_ERROR);
                    return;
                }

                // Repeats until the user is accepted or the person answers No. A failed CreateUser
                // simply asks again.
                while (!success)
                {
                    if (MsgBoxes.YesNoQuestion(VisualRes.PHILIPS_HUE_ADD_USER_MESSAGE, VisualRes.PHILIPS_HUE_CREATE_USER, System.Windows.Forms.MessageBoxIcon.Asterisk, System.Windows.Forms.MessageBoxDefaultButton.Button1) == System.Windows.Forms.DialogResult.No)
                    {
                        break;
                    }

                    // CreateUser writes the new user straight into _ServerData.User, so it is
                    // returned by the EditValue getter.
                    if (phw.CreateUser(out _ServerData.User, out message))
                    {
                        phw.CheckUser(out success, out message);
                    }
                }



                if (success)
                {
                    splashScreenManager1.ShowWaitForm();

                    // message carries the raw response text, which is saved below.
                    connected = phw.GetAllSensors(out sensors, out message);
                    if (connected)
                    {
                        try
                        {
                            // Write received data to a file for trouble shooting
                            // AppDataPath may not be ready yet, therefore use common app data path
                            string directoryPath = PathDef.CommonAppDataExportPath;

                            if (sensors != null)
                            {
                                if (!Directory.Exists(directoryPath))
                                {
                                    Directory.CreateDirectory(directoryPath);
                                }

                                // Overwrites the file on each import. Any IO error is swallowed by
                                // the empty catch, and the import continues.
                                File.WriteAllText(directoryPath + "\\" + "philipsHueSensors.txt", message);
                            }
                        }
                        catch { }

                        foreach (Sydefen.Utils.PhillipsHue.Sensor sensor in sensors)
                        {
                            try
                            {
                                PhillipsHueSensor s = new PhillipsHueSensor();

                                // Display name combines bridge name and number, e.g. "Hall" number
                                // 4 gives "Hall(4)".
                                s.Name = sensor.SensorData.name + "(" + sensor.Number.ToString() + ")";
                                s.SensorName = sensor.SensorData.name;
                                s.Number = sensor.Number;


                                // Bridge type strings are mapped by exact match. Unknown types
                                // become All and display with the unsupported label.
                                if (sensor.SensorData.type == "ZGPSwitch") { s.SensorType = SensorTypes.PhilipsTap; }
                                else if (sensor.SensorData.type == "ZLLSwitch") { s.SensorType = SensorTypes.ZLLSwitch; }
                                else if (sensor.SensorData.type == "CLIPGenericStatus") { s.SensorType = SensorTypes.CLIPGenericStatus; }
                                else if (sensor.SensorData.type == "ZLLTemperature") { s.SensorType = SensorTypes.ZLLTemperature; }
                                else if (sensor.SensorData.type == "ZLLPresence") { s.SensorType = SensorTypes.ZLLPresence; }
                                else if (sensor.SensorData.type == "ZLLLightLevel") { s.SensorType = SensorTypes.ZLLLightLevel; }
                                else if (sensor.SensorData.type == "CLIPOpenClose") { s.SensorType = SensorTypes.CLIPOpenClose; }
                                else if (sensor.SensorData.type == "CLIPPresence") { s.SensorType = SensorTypes.CLIPPresence; }
                                else if (sensor.SensorData.type == "CLIPTemperature") { s.SensorType = SensorTypes.CLIPTemperature; }
                                else if (sensor.SensorData.type == "CLIPHumidity") { s.SensorType = SensorTypes.CLIPHumidity; }
                                else if (sensor.SensorData.type == "Daylight") { s.SensorType = SensorTypes.Daylight; }
                                else if (sensor.SensorData.type == "CLIPLightlevel") { s.SensorType = SensorTypes.CLIPLightlevel; }
                                else if (sensor.SensorData.type == "CLIPGenericFlag") { s.SensorType = SensorTypes.CLIPGenericFlag; }
                                else { s.SensorType = SensorTypes.All; }

                                // Keeps the existing ID for a known sensor number so references by
                                // ID stay valid.
                                s.ID = this.GetId(sensor.Number);
                                phsl.Add(s.ID.ToString(), s);
                            }
                            catch { }
                        }

                        // Rows not returned by the bridge are dropped, because the tree is rebuilt
                        // from phsl alone.
                        PhillipsHueChannelListToTreeList(phsl, this.treeList1);
                    }
                    else
                    {
                        MsgBoxes.Error("Import error.");
                    }
                }
            }
            catch (Exception exc)
            {
                SimpleTrace.Error(exc.ToString());
            }
            finally
            {
                // Runs on every exit. After the early return for a failed connection the wait form
                // was never shown, so the check skips closing it.
                if (splashScreenManager1.IsSplashFormVisible)
                {
                    splashScreenManager1.CloseWaitForm();
                }
            }
        }

        /// <summary>
        /// Linear search of the working list for the first sensor with this number, returning its
        /// ID; otherwise it takes _NextEntryID and increments it. Example: a stored sensor with
        /// number 4 and ID 2, counter 8: GetId(4) returns 2; GetId(9) returns 8 and leaves the
        /// counter at 9. Importing the same new sensor twice yields two different IDs.
        /// </summary>
        private int GetId(int number)
        {
            int result = -1;
            foreach (PhillipsHueSensor sca in _PhillipsHueSensorList.Values)
            {
                if (sca.Number == number)
                {
                    result = sca.ID;
                    break;
                }
            }

            if (result == -1)
            {
                result = _NextEntryID++;
            }

            return result;
        }

    }
}
