/*
 * A dialog that edits a list of Philips Hue groups, shown as flat rows in a tree list. Setting
 * EditValue stores clones of the incoming groups in _PhillipsHueGroupsEntryList, works out the
 * next free ID from their numeric keys and fills the rows. Reading EditValue builds a new list
 * from whatever rows are shown at that moment. Import connects with the connection and user in
 * _ServerData, can create a user, fetches all groups and replaces the rows, using GetId to keep
 * the IDs of groups whose number was already present. The cancel handler asks before discarding
 * when _Modified is set.
 */
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.PhillipsHue;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.PhillipsHue;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.PhillipsHue
{
    public class PhillipsHueGroupListEditorForm : XtraForm
    {
        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditGroupNumber;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// Counter for new group IDs. After an EditValue assignment it is one above the largest key
        /// seen, and GetId takes values from it and increments it.
        /// </summary>
        private int _NextEntryID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLightName;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditGroupName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLightNumber;
        /// <summary>
        /// Shared with the list passed to EditValue and returned by the getter. Import reads
        /// server, timeout and user from it and may overwrite its User field.
        /// </summary>
        private PhillipsHueServerData _ServerData;
        private List<string> Meters;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcGroupName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcGroupNumber;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLampsOfGroup;
        /// <summary>
        /// Set only when a row is deleted. btnCancel_Click uses it to decide whether to ask before
        /// closing.
        /// </summary>
        private bool _Modified;

        /// <summary>
        /// Names handed to EditorUtils.GenerateChannelName during validation. EditValue copies them
        /// in on set and out on get.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Shows the wait form while Import fetches groups; Import's finally block closes it.
        /// </summary>
        private SplashScreenManager splashScreenManager1 = new SplashScreenManager();

        public PhillipsHueGroupListEditorForm()
        {
            InitializeComponent();
        }

        public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {
            
        }

            /// <summary>
            /// The getter rebuilds a list from the tree rows on every read, so callers get the
            /// edited state rather than the assigned list. The setter ignores null and otherwise
            /// replaces the stored groups, the rows and the unallowed names.
            /// </summary>
            public PhillipsHueGroupList EditValue
        {
            get
            {
                PhillipsHueGroupList lList = new PhillipsHueGroupList();
                TreeListToPhillipsHueGroupsList(treeList1.Nodes, lList);
            
                lList.ServerData = _ServerData;
                lList.UnallowedNames = new StringList();

                if (_UnallowedNames != null)
                {
                    lList.UnallowedNames.AddRange(_UnallowedNames);
                }
            
                return lList;
            }
            set
            {
                if (value != null)
                {
                    _PhillipsHueGroupsEntryList.Clear();
                    _PhillipsHueGroupsEntryList.ServerData = value.ServerData;

                    _ServerData = value.ServerData;

                    // Each key must parse as an int or Convert.ToInt32 throws and stops the
                    // assignment partway.
                    foreach (string key in value.Keys)
                    {
                        _PhillipsHueGroupsEntryList.Add(key, (PhillipsHueGroup)value[key].Clone());
                        int idx = Convert.ToInt32(key);
                        if (idx > _NextEntryID)
                        {
                            _NextEntryID = idx;
                        }
                    }

                    // _NextEntryID is not reset first, so it ends one past the larger of its old
                    // value and the largest key. For example, keys "1" and "4" on a fresh form
                    // give 5; an empty list gives 1.
                    _NextEntryID++;

                    // The rows are built from the stored clones, not from value itself.
                    PhillipsHueGroupsListToTreeList(_PhillipsHueGroupsEntryList, treeList1);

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

        #region Vom Designer generierter Code

        /// <summary>
        /// Erforderliche Designermethode - Inhalt dieser Methode nicht mit dem
        /// Code-Editor ändern.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager = new DevExpress.XtraSplashScreen.SplashScreenManager(this, (Type)null, true, true);
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhillipsHueGroupListEditorForm));
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            bar1 = new DevExpress.XtraBars.Bar();
            btnHelp = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            btnOkay = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            bar2 = new DevExpress.XtraBars.Bar();
            treeList1 = new DevExpress.XtraTreeList.TreeList();
            tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcGroupName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemTextEditGroupName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcGroupNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemTextEditGroupNumber = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcLampsOfGroup = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)treeList1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditGroupName).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditGroupNumber).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBox1).BeginInit();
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
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { btnHelp, barButtonItem1, barButtonItem2 });
            barManager1.MainMenu = bar1;
            barManager1.MaxItemId = 7;
            // 
            // bar1
            // 
            bar1.BarName = "Custom 1";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(btnHelp), new LinkPersistInfo(this.barButtonItem1), new LinkPersistInfo(this.barButtonItem2) });
            bar1.OptionsBar.AllowQuickCustomization = false;
            bar1.OptionsBar.DisableCustomization = true;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.OptionsBar.MultiLine = true;
            bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar1, "bar1");
            // 
            // btnHelp
            // 
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Id = 4;
            btnHelp.ImageOptions.Image = (Image)resources.GetObject("btnHelp.ImageOptions.Image");
            btnHelp.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.ImageIndex")));
            btnHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.LargeImageIndex")));
            btnHelp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnHelp.ImageOptions.SvgImage")));
            btnHelp.Name = "btnHelp";
            btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            btnHelp.ItemClick += btnHelp_ItemClick;
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(barButtonItem1, "barButtonItem1");
            barButtonItem1.Id = 5;
            barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            barButtonItem1.Name = "barButtonItem1";
            barButtonItem1.ItemClick += barButtonItem1_ItemClick;
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(barButtonItem2, "barButtonItem2");
            barButtonItem2.Id = 6;
            barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
            barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
            barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
            barButtonItem2.Name = "barButtonItem2";
            barButtonItem2.ItemClick += barButtonItem2_ItemClick;
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            barDockControlTop.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlTop.Appearance.FontSizeDelta")));
            barDockControlTop.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlTop.Appearance.FontStyleDelta")));
            barDockControlTop.Appearance.Image = ((Image)(resources.GetObject("barDockControlTop.Appearance.Image")));
            barDockControlTop.CausesValidation = false;
            barDockControlTop.Manager = barManager1;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            barDockControlBottom.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlBottom.Appearance.FontSizeDelta")));
            barDockControlBottom.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlBottom.Appearance.FontStyleDelta")));
            barDockControlBottom.Appearance.Image = ((Image)(resources.GetObject("barDockControlBottom.Appearance.Image")));
            barDockControlBottom.CausesValidation = false;
            barDockControlBottom.Manager = barManager1;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            barDockControlLeft.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlLeft.Appearance.FontSizeDelta")));
            barDockControlLeft.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlLeft.Appearance.FontStyleDelta")));
            barDockControlLeft.Appearance.Image = ((Image)(resources.GetObject("barDockControlLeft.Appearance.Image")));
            barDockControlLeft.CausesValidation = false;
            barDockControlLeft.Manager = barManager1;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            barDockControlRight.Appearance.FontSizeDelta = ((int)(resources.GetObject("barDockControlRight.Appearance.FontSizeDelta")));
            barDockControlRight.Appearance.FontStyleDelta = ((System.Drawing.FontStyle)(resources.GetObject("barDockControlRight.Appearance.FontStyleDelta")));
            barDockControlRight.Appearance.Image = ((Image)(resources.GetObject("barDockControlRight.Appearance.Image")));
            barDockControlRight.CausesValidation = false;
            barDockControlRight.Manager = barManager1;
            // 
            // btnOkay
            // 
            resources.ApplyResources(btnOkay, "btnOkay");
            btnOkay.DialogResult = DialogResult.OK;
            btnOkay.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnOkay.ImageOptions.ImageIndex")));
            btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageOptions.ImageIndex")));
            btnCancel.Name = "btnCancel";
            btnCancel.Click += btnCancel_Click;
            // 
            // bar2
            // 
            bar2.BarName = "Custom 2";
            bar2.DockCol = 0;
            bar2.DockRow = 1;
            bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar2.FloatLocation = new System.Drawing.Point(40, 184);
            resources.ApplyResources(bar2, "bar2");
            // 
            // treeList1
            // 
            resources.ApplyResources(treeList1, "treeList1");
            treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { tcName, tcGroupName, tcGroupNumber, tcLampsOfGroup, tcInUse, tcSPID, tlcID });
            treeList1.Name = "treeList1";
            treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemTextEditGroupNumber, repositoryItemTextEditGroupName });
            treeList1.ShowingEditor += treeList1_ShowingEditor;
            // 
            // tcName
            // 
            resources.ApplyResources(tcName, "tcName");
            tcName.FieldName = "Channel Name";
            tcName.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcName.ImageOptions.ImageIndex")));
            tcName.Name = "tcName";
            tcName.OptionsColumn.AllowMove = false;
            tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcGroupName
            // 
            resources.ApplyResources(tcGroupName, "tcGroupName");
            tcGroupName.ColumnEdit = repositoryItemTextEditGroupName;
            tcGroupName.FieldName = "Group Name";
            tcGroupName.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcGroupName.ImageOptions.ImageIndex")));
            tcGroupName.Name = "tcGroupName";
            tcGroupName.OptionsColumn.AllowEdit = false;
            tcGroupName.OptionsColumn.ReadOnly = true;
            // 
            // repositoryItemTextEditGroupName
            // 
            resources.ApplyResources(repositoryItemTextEditGroupName, "repositoryItemTextEditGroupName");
            repositoryItemTextEditGroupName.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repositoryItemTextEditGroupName.Mask.AutoComplete")));
            repositoryItemTextEditGroupName.Mask.BeepOnError = ((bool)(resources.GetObject("repositoryItemTextEditGroupName.Mask.BeepOnError")));
            repositoryItemTextEditGroupName.Mask.EditMask = resources.GetString("repositoryItemTextEditGroupName.Mask.EditMask");
            repositoryItemTextEditGroupName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditGroupName.Mask.IgnoreMaskBlank")));
            repositoryItemTextEditGroupName.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemTextEditGroupName.Mask.MaskType")));
            repositoryItemTextEditGroupName.Mask.PlaceHolder = ((char)(resources.GetObject("repositoryItemTextEditGroupName.Mask.PlaceHolder")));
            repositoryItemTextEditGroupName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditGroupName.Mask.SaveLiteral")));
            repositoryItemTextEditGroupName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditGroupName.Mask.ShowPlaceHolders")));
            repositoryItemTextEditGroupName.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repositoryItemTextEditGroupName.Mask.UseMaskAsDisplayFormat")));
            repositoryItemTextEditGroupName.Name = "repositoryItemTextEditGroupName";
            repositoryItemTextEditGroupName.ReadOnly = true;
            // 
            // tcGroupNumber
            // 
            resources.ApplyResources(tcGroupNumber, "tcGroupNumber");
            tcGroupNumber.ColumnEdit = repositoryItemTextEditGroupNumber;
            tcGroupNumber.FieldName = "Group Number";
            tcGroupNumber.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcGroupNumber.ImageOptions.ImageIndex")));
            tcGroupNumber.Name = "tcGroupNumber";
            tcGroupNumber.OptionsColumn.AllowEdit = false;
            tcGroupNumber.OptionsColumn.FixedWidth = true;
            tcGroupNumber.OptionsColumn.ReadOnly = true;

            // 
            // repositoryItemTextEditGroupNumber
            // 
            resources.ApplyResources(repositoryItemTextEditGroupNumber, "repositoryItemTextEditGroupNumber");
            repositoryItemTextEditGroupNumber.Mask.AutoComplete = ((DevExpress.XtraEditors.Mask.AutoCompleteType)(resources.GetObject("repositoryItemTextEditGroupNumber.Mask.AutoComplete")));
            repositoryItemTextEditGroupNumber.Mask.BeepOnError = ((bool)(resources.GetObject("repositoryItemTextEditGroupNumber.Mask.BeepOnError")));
            repositoryItemTextEditGroupNumber.Mask.EditMask = resources.GetString("repositoryItemTextEditGroupNumber.Mask.EditMask");
            repositoryItemTextEditGroupNumber.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditGroupNumber.Mask.IgnoreMaskBlank")));
            repositoryItemTextEditGroupNumber.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemTextEditGroupNumber.Mask.MaskType")));
            repositoryItemTextEditGroupNumber.Mask.PlaceHolder = ((char)(resources.GetObject("repositoryItemTextEditGroupNumber.Mask.PlaceHolder")));
            repositoryItemTextEditGroupNumber.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditGroupNumber.Mask.SaveLiteral")));
            repositoryItemTextEditGroupNumber.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditGroupNumber.Mask.ShowPlaceHolders")));
            repositoryItemTextEditGroupNumber.Mask.UseMaskAsDisplayFormat = ((bool)(resources.GetObject("repositoryItemTextEditGroupNumber.Mask.UseMaskAsDisplayFormat")));
            repositoryItemTextEditGroupNumber.Name = "repositoryItemTextEditGroupNumber";
            repositoryItemTextEditGroupNumber.ReadOnly = true;
            repositoryItemTextEditGroupNumber.ValidateOnEnterKey = true;
            repositoryItemTextEditGroupNumber.Validating += repositoryItemTextEdit1_Validating;
            // 
            // tcLampsOfGroup
            // 
            resources.ApplyResources(tcLampsOfGroup, "tcLampsOfGroup");
            tcLampsOfGroup.FieldName = "Lamps";
            tcLampsOfGroup.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcLampsOfGroup.ImageOptions.ImageIndex")));
            tcLampsOfGroup.Name = "tcLampsOfGroup";
            tcLampsOfGroup.OptionsColumn.AllowEdit = false;
            tcLampsOfGroup.OptionsColumn.ReadOnly = true;
            // 
            // tcInUse
            // 
            resources.ApplyResources(tcInUse, "tcInUse");
            tcInUse.FieldName = "treeListColumn1";
            tcInUse.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcInUse.ImageOptions.ImageIndex")));
            tcInUse.Name = "tcInUse";
            tcInUse.OptionsColumn.AllowMove = false;
            tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcInUse.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcSPID
            // 
            resources.ApplyResources(tcSPID, "tcSPID");
            tcSPID.FieldName = "SPID";
            tcSPID.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcSPID.ImageOptions.ImageIndex")));
            tcSPID.Name = "tcSPID";
            tcSPID.OptionsColumn.AllowMove = false;
            tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tlcID
            // 
            resources.ApplyResources(tlcID, "tlcID");
            tlcID.FieldName = "ID";
            tlcID.ImageOptions.ImageIndex = ((int)(resources.GetObject("tlcID.ImageOptions.ImageIndex")));
            tlcID.Name = "tlcID";
            tlcID.OptionsColumn.AllowMove = false;
            tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
            tlcID.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(repositoryItemComboBox1, "repositoryItemComboBox1");
            repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemComboBox1.Buttons"))) });
            repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            repositoryItemComboBox1.EditValueChanged += new System.EventHandler(repositoryItemComboBox1_EditValueChanged);
            // 
            // PhillipsHueGroupListEditorForm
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
            Name = "PhillipsHueGroupListEditorForm";
            ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
            ((System.ComponentModel.ISupportInitialize)treeList1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditGroupName).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditGroupNumber).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemComboBox1).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
        /// <summary>
        /// Holds the clones from the last EditValue assignment. Grid edits and imports never update
        /// it; GetId uses it to look up existing IDs by group number.
        /// </summary>
        private PhillipsHueGroupList _PhillipsHueGroupsEntryList = new PhillipsHueGroupList();

        #endregion
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// Removes only the focused top-level row and marks the form modified. Errors are shown and
        /// traced.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                if (treeList1.FocusedNode != null)
                {
                    treeList1.Nodes.Remove(treeList1.FocusedNode);

                    _Modified = true;
                }
            }
            catch (Exception lEx)
            {
                MsgBoxes.Error(lEx.Message);
                SimpleTrace.Error(lEx.ToString());
            }
        }


        /// <summary>
        /// Reads each top-level row by absolute column index into a new group and adds it under its
        /// ID as key. SPID and ID are unboxed directly, so those cells must hold exactly those
        /// types, as PhillipsHueGroupsListToTreeList stores them. A row that fails conversion is
        /// traced and skipped, and the remaining rows are still read. The in-use column is not read
        /// back.
        /// </summary>
        public void TreeListToPhillipsHueGroupsList(TreeListNodes nodes, PhillipsHueGroupList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                PhillipsHueGroup pHueGroup = new PhillipsHueGroup();
                try
                {
                    string lname = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (lname != null)
                    {
                        pHueGroup.Name = lname;
                    }

                    pHueGroup.GroupsName = Convert.ToString(node.GetValue(tcGroupName.AbsoluteIndex));
                    pHueGroup.Number = Convert.ToInt32(node.GetValue(tcGroupNumber.AbsoluteIndex));
                    // Lamps travel through the grid as a CSV string and are parsed back here.
                    pHueGroup.Lamps = pHueGroup.GetLampListFromCsv(Convert.ToString(node.GetValue(tcLampsOfGroup.AbsoluteIndex)));
                    pHueGroup.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    pHueGroup.ID = (int)node.GetValue(tlcID.AbsoluteIndex);

                    ssel.Add(pHueGroup.ID.ToString(), pHueGroup);
                }
                catch(Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }
        
        
        /// <summary>
        /// Clears and fills treeList1 whatever tree is passed as tl. The groups are sorted with
        /// CompareStringsWithDigits before they are appended.
        /// </summary>
        public void PhillipsHueGroupsListToTreeList(PhillipsHueGroupList ssel, TreeList tl)
        {
            treeList1.Nodes.Clear();
            treeList1.SuspendLayout();

            ArrayList al = new ArrayList();

            foreach (string key in ssel.Keys)
            {
                PhillipsHueGroup pEntry = ssel[key];
                al.Add(pEntry);
            }

            IComparer cmp = new Sydefen.Utils.Sorting.CompareStringsWithDigits();

            al.Sort(cmp);

            for (int i = 0; i < al.Count; i++)
            {
                PhillipsHueGroup pEntry = ((PhillipsHueGroup)al[i]);
                // The object array must follow the column order tcName, tcGroupName,
                // tcGroupNumber, tcLampsOfGroup, tcInUse, tcSPID, tlcID. A parent of -1 appends
                // each row at top level.
                treeList1.AppendNode(new Object[] { pEntry.Name, pEntry.GroupsName, pEntry.Number, pEntry.GetLampsAsCsv(), pEntry.GetInUse(), pEntry.SPID, pEntry.ID }, -1);
            }

            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

       
        /// <summary>
        /// This overrides the Cancel result the button already carries. When there are changes, a
        /// Yes from DataChanged.CheckYesNo keeps Cancel, and any other answer sets OK.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified)
                {
                    DialogResult lDlgRes = DataChanged.CheckYesNo(this);

                    if (lDlgRes == DialogResult.Yes)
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
            catch (Exception lEx)
            {
                MsgBoxes.Error(lEx.Message);
                SimpleTrace.Error(lEx.ToString());
            }
        }
       
        
        /// <summary>
        /// Attached to the group number editor. It passes the entered text, the name column, the
        /// lamp name base, the unallowed names and "000" to EditorUtils.GenerateChannelName, then
        /// writes the result back into the editor. Exceptions are traced, and validation is not
        /// cancelled.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                string channelName = (string)((TextEdit)sender).EditValue;
                
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, channelName, InvisibleRes.PHILIPS_HUE_LAMP_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }    
        }

        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList1.FocusedNode;
            int colIdx = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
        }


        #region Eigene Funktionen

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Import replaces all rows and does not set _Modified.
            Import();
        }

        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Clears every row without setting _Modified.
            treeList1.Nodes.Clear();
        }

        /// <summary>
        /// Stops with an error message if the user check fails. While no user exists, it asks
        /// whether to create one; No leaves the loop, and Yes tries CreateUser, which writes into
        /// _ServerData.User. The user is re-checked only when creation succeeded, so a failed
        /// attempt asks again. Only when a user exists are the groups fetched under the wait form.
        /// </summary>
        private void Import()
        {
            PhillipsHueGroupList groupList = new PhillipsHueGroupList();

            try
            {
                PhillipsHueWrapper wrapper = new PhillipsHueWrapper(_ServerData.Connection.Server, _ServerData.Connection.Timeout, _ServerData.User);

                List<Sydefen.Utils.PhillipsHue.Group> allGroups = new List<Sydefen.Utils.PhillipsHue.Group>();

                string errorString = "";
                bool userExists = false;

                //Verbindung testen
                bool res = wrapper.CheckUser(out userExists, out errorString);

                if (!res)
                {
                    MsgBoxes.Error(VisualRes.PHILIPS_HUE_CONNECTION_ERROR);
                    // Returning from inside the try still runs the finally block, which closes the
                    // wait form only if it is visible.
                    return; //Verbindung ging nicht
                }

               
                //Nachfragen, ob User angelegt werden soll
                while (!userExists)
                {
                    DialogResult dlgRes = MsgBoxes.YesNoQuestion(VisualRes.PHILIPS_HUE_ADD_USER_MESSAGE, VisualRes.PHILIPS_HUE_CREATE_USER, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);

                    if (dlgRes == DialogResult.No)
                    {
                        break;
                    }

                    bool userCreated = wrapper.CreateUser(out _ServerData.User, out errorString);

                    if (userCreated)
                    {
                        //Verbindung testen
                        wrapper.CheckUser(out userExists, out errorString);
                    }
                }
                

                if (userExists)
                {
                    splashScreenManager1.ShowWaitForm();
                    
                    res = wrapper.GetAllGroups(out allGroups, out errorString);

                    if (res)
                    {
                        // A fixed entry numbered 0 is added ahead of the fetched groups and has no
                        // lamps.
                        PhillipsHueGroup group = new PhillipsHueGroup();
                        group.Name = "All(0)";
                        group.GroupsName = "All";
                        group.Number = 0;

                        group.ID = GetId(group.Number);

                        groupList.Add(group.ID.ToString(), group);

                        foreach (Sydefen.Utils.PhillipsHue.Group entry in allGroups)
                        {
                            group = new PhillipsHueGroup();
                            // For example, a group named "Kitchen" with number 3 gets the row name
                            // "Kitchen(3)" and keeps the ID of any group numbered 3 in the
                            // assigned list.
                            group.Name = entry.Name + "(" + entry.GetGroupNumber().ToString() + ")";
                            group.Lamps = group.GetLampListFromCsv(entry.Lights);
                            group.GroupsName = entry.Name;
                            group.Number = entry.GetGroupNumber();

                            group.ID = GetId(group.Number);

                            groupList.Add(group.ID.ToString(), group);
                        }

                        PhillipsHueGroupsListToTreeList(groupList, treeList1);
                    }
                    else
                    {
                        // A failed fetch leaves the current rows unchanged.
                        MsgBoxes.Error("Import error.");
                    }
                }


                return;
            }
            catch (Exception ex)
            {
                // Exceptions are only traced; the user sees no message here.
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                if (splashScreenManager1.IsSplashFormVisible)
                {
                    splashScreenManager1.CloseWaitForm();
                }
            }
        }
         
        /// <summary>
        /// Returns the ID of the first stored group with this number, otherwise the current
        /// _NextEntryID, which is then incremented. For example, with _NextEntryID 5 and unknown
        /// number 9 it returns 5 and leaves the counter at 6. The same known number always maps to
        /// the same ID.
        /// </summary>
        private int GetId(int number)
        {
            int ID = -1;

            foreach (PhillipsHueGroup entry in _PhillipsHueGroupsEntryList.Values)
            {
                if (entry.Number == number)
                {
                    ID = entry.ID;
                    break;
                }
            }

            if (ID == -1)
            {
                ID = _NextEntryID++;
            }

            return ID;
        }
        #endregion

    }
}
