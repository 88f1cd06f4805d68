/*
 * Edits a list of Gardena channels, shown as flat rows in a DevExpress TreeList. The EditValue
 * setter clones the incoming channels into a working list, finds the highest numeric key to seed
 * new IDs, and fills the tree. The getter builds a new list from the tree rows. The import button
 * logs in through the wrapper, walks each location and its devices, keeps the SPID and ID of
 * devices already in the working list, builds each device's service map from the included records,
 * and replaces all rows. Tree cells and channel fields are matched by column absolute index in
 * both directions, so row values must follow the column order.
 */
#region Usings
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.ComponentUtils.GardenaNew;
using Sydefen.ComponentUtils.GardenaNew.LocationsResponse;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.GardenaNew;
using Sydefen.Definitions.IDs;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;

#endregion


namespace Sydefen.Editors.GardenaNew
{
    /// <summary>
    /// This is the editor form for the Gardena device channel list.
    /// Inherited from XtraForm.
    /// </summary>
    public class GardenaNewChannelListEditorForm : XtraForm
    {
        #region Private Attributes

        /// <summary>
        /// Holds the list of unallowed object names.
        /// </summary>
        private StringList _UnallowedNames = new StringList();


        /// <summary>
        /// Working copy of the channels passed to the EditValue setter. Import reads it to find
        /// devices it already knows, but import never updates it, so each import matches against
        /// the list that was last set.
        /// </summary>
        GardenaNewChannelList _GardenaNewChannelEntryList = new GardenaNewChannelList();
        /// <summary>
        /// Next ID given to a newly imported device. After the setter it is one above the highest
        /// key. For example, keys "3" and "7" give 8. Import increments it after each new device.
        /// </summary>
        private int _NextEntryID = 0;
        /// <summary>
        /// Passed through to the list that EditValue returns, and used to build the wrapper for the
        /// import.
        /// </summary>
        private GardenaNewConnectionConfig _ConnectionConfig;

        #endregion

        #region Construction / Destruction

        private IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.Bar bar2;
        private TreeList treeList1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private TreeListColumn tcName;
        private TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;
        private TreeListColumn tcSPID;
        private TreeListColumn tlcID;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private TreeListColumn tcAddress;
        private TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit3;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditNetwork;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditApplication;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditGroup;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxGroupType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxRamp;
        private TreeListColumn tcDeviceId;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNetworkId;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditApplicationId;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditGroupId;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private TreeListColumn tcLocation;
        private TreeListColumn tcLocationId;
        private TreeListColumn tcSupportedServices;
        /// <summary>
        /// Read by the cancel handler to decide whether to ask before closing.
        /// </summary>
        private bool _Modified = false;

        /// <summary>
        /// XtraForm constructor
        /// </summary>
        public GardenaNewChannelListEditorForm()
        {
            // The combo box items can only be cleared after InitializeComponent has created the
            // repository item.
            InitializeComponent();
            repositoryItemComboBoxGroupType.Items.Clear();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Provides the current edit value of this form.
        /// </summary>
        public GardenaNewChannelList EditValue
        {
            // Builds a new list from the current tree rows on each call, so row edits and imports
            // show up here; the working list is not returned.
            get
            {
                GardenaNewChannelList ssel = new GardenaNewChannelList();
                ssel.ConnectionConfig = _ConnectionConfig;
                // Rows that fail conversion are logged and left out of the result.
                TreeListToGardenaNewChannelList(treeList1.Nodes, ssel);

                // Copies the names into a new list, so the returned list does not share the form's
                // collection.
                ssel.UnallowedNames = new StringList();

                if (_UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }

                return ssel;

            }
            set
            {
                // A null value is ignored and the form keeps its current contents.
                if (value != null)
                {
                    _ConnectionConfig = value.ConnectionConfig;

                    _GardenaNewChannelEntryList.Clear();
                    _GardenaNewChannelEntryList.ConnectionConfig = value.ConnectionConfig;

                    // Each key must parse as an integer, or Convert.ToInt32 throws. Channels are
                    // cloned, so edits here do not touch the caller's objects. _NextEntryID is not
                    // reset, so it only grows if the setter runs again.
                    foreach (string key in value.Keys)
                    {
                        _GardenaNewChannelEntryList.Add(key, (GardenaNewChannel)value[key].Clone());
                        int id = Convert.ToInt32(key);
                        if (id > _NextEntryID) _NextEntryID = id;
                    }

                    // Example: starting from 0 with keys "2" and "5", the loop leaves 5, so the
                    // next new device gets 6. An empty list gives 1.
                    _NextEntryID++;

                    // The tree shows the cloned working copy, sorted.
                    GardenaNewChannelListToTreeList(_GardenaNewChannelEntryList, treeList1);


                    // The names are copied rather than referenced, so later changes to the
                    // caller's list do not reach the form.
                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

        #endregion

        #region Constructor / Destructor

        /// <summary>
        /// Here we clean up.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region ComponentPlacement

        /// <summary>
        /// Columns are added to treeList1 in the same order as the values in AppendNode. tcName and
        /// tcInUse share a FieldName, so cells are read and written by AbsoluteIndex only.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GardenaNewChannelListEditorForm));
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            bar1 = new DevExpress.XtraBars.Bar();
            btnHelp = new DevExpress.XtraBars.BarButtonItem();
            barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            btnOkay = new DevExpress.XtraEditors.SimpleButton();
            btnCancel = new DevExpress.XtraEditors.SimpleButton();
            bar2 = new DevExpress.XtraBars.Bar();
            treeList1 = new TreeList();
            tcName = new TreeListColumn();
            tcDeviceId = new TreeListColumn();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            tcLocation = new TreeListColumn();
            tcLocationId = new TreeListColumn();
            tcSupportedServices = new TreeListColumn();
            tcInUse = new TreeListColumn();
            tcSPID = new TreeListColumn();
            tlcID = new TreeListColumn();
            repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            repositoryItemSpinEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemTextEditNetwork = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositoryItemTextEditApplication = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositoryItemTextEditGroup = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositoryItemComboBoxGroupType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            repositoryItemComboBoxRamp = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            repositoryItemSpinEditNetworkId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemSpinEditApplicationId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemSpinEditGroupId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((ISupportInitialize)(barManager1)).BeginInit();
            ((ISupportInitialize)(treeList1)).BeginInit();
            ((ISupportInitialize)(repositoryItemTextEdit1)).BeginInit();
            ((ISupportInitialize)(repositoryItemTextEditName)).BeginInit();
            ((ISupportInitialize)(repositoryItemSpinEdit1)).BeginInit();
            ((ISupportInitialize)(repositoryItemSpinEdit2)).BeginInit();
            ((ISupportInitialize)(repositoryItemComboBox2)).BeginInit();
            ((ISupportInitialize)(repositoryItemSpinEdit3)).BeginInit();
            ((ISupportInitialize)(repositoryItemTextEditNetwork)).BeginInit();
            ((ISupportInitialize)(repositoryItemTextEditApplication)).BeginInit();
            ((ISupportInitialize)(repositoryItemTextEditGroup)).BeginInit();
            ((ISupportInitialize)(repositoryItemComboBoxGroupType)).BeginInit();
            ((ISupportInitialize)(repositoryItemComboBoxRamp)).BeginInit();
            ((ISupportInitialize)(repositoryItemSpinEditNetworkId)).BeginInit();
            ((ISupportInitialize)(repositoryItemSpinEditApplicationId)).BeginInit();
            ((ISupportInitialize)(repositoryItemSpinEditGroupId)).BeginInit();
            ((ISupportInitialize)(repositoryItemComboBox1)).BeginInit();
            SuspendLayout();

            #region barManager1
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar1 });
            barManager1.DockControls.Add(barDockControlTop);
            barManager1.DockControls.Add(barDockControlBottom);
            barManager1.DockControls.Add(barDockControlLeft);
            barManager1.DockControls.Add(barDockControlRight);
            barManager1.Form = this;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { btnHelp, barButtonItem1 });
            barManager1.MainMenu = bar1;
            barManager1.MaxItemId = 7;
            #endregion
            #region bar1
            bar1.BarName = "Custom 1";
            bar1.DockCol = 0;
            bar1.DockRow = 0;
            bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(barButtonItem1)});
            bar1.OptionsBar.AllowQuickCustomization = false;
            bar1.OptionsBar.DisableCustomization = true;
            bar1.OptionsBar.DrawDragBorder = false;
            bar1.OptionsBar.MultiLine = true;
            bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(bar1, "bar1");
            #endregion
            #region btnHelp
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Id = 4;
            btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            btnHelp.Name = "btnHelp";
            btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
            btnHelp.ItemClick += btnHelp_ItemClick;
            #endregion
            #region barButtonItem1
            resources.ApplyResources(barButtonItem1, "barButtonItem1");
            barButtonItem1.Id = 5;
            barButtonItem1.Name = "barButtonItem1";
            barButtonItem1.ItemClick += barButtonItem1_ItemClick;
            #endregion
            #region barDockControlTop
            barDockControlTop.CausesValidation = false;
            resources.ApplyResources(barDockControlTop, "barDockControlTop");
            barDockControlTop.Manager = barManager1;
            #endregion
            #region barDockControlBottom
            barDockControlBottom.CausesValidation = false;
            resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
            barDockControlBottom.Manager = barManager1;
            #endregion
            #region barDockControlLeft
            barDockControlLeft.CausesValidation = false;
            resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
            barDockControlLeft.Manager = barManager1;
            #endregion
            #region barDockControlRight
            barDockControlRight.CausesValidation = false;
            resources.ApplyResources(barDockControlRight, "barDockControlRight");
            barDockControlRight.Manager = barManager1;
            #endregion
            #region btnOkay
            resources.ApplyResources(btnOkay, "btnOkay");
            btnOkay.DialogResult = DialogResult.OK;
            btnOkay.Name = "btnOkay";
            #endregion
            #region btnCancel
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.Click += btnCancel_Click;
            #endregion
            #region bar2
            bar2.BarName = "Custom 2";
            bar2.DockCol = 0;
            bar2.DockRow = 1;
            bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            bar2.FloatLocation = new System.Drawing.Point(40, 184);
            resources.ApplyResources(bar2, "bar2");
            #endregion
            #region treeList1
            resources.ApplyResources(treeList1, "treeList1");
            treeList1.Columns.AddRange(new TreeListColumn[] { tcName, tcDeviceId, tcLocation, tcLocationId, tcSupportedServices, tcInUse, tcSPID, tlcID });
            treeList1.Cursor = Cursors.Default;
            treeList1.Name = "treeList1";
            treeList1.OptionsBehavior.PopulateServiceColumns = true;
            treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            repositoryItemTextEditName,
            repositoryItemSpinEdit1,
            repositoryItemSpinEdit2,
            repositoryItemComboBox2,
            repositoryItemSpinEdit3,
            repositoryItemTextEditNetwork,
            repositoryItemTextEditApplication,
            repositoryItemTextEditGroup,
            repositoryItemComboBoxGroupType,
            repositoryItemComboBoxRamp,
            repositoryItemSpinEditNetworkId,
            repositoryItemSpinEditApplicationId,
            repositoryItemSpinEditGroupId,
            repositoryItemTextEdit1});
            #endregion
            #region tcName
            resources.ApplyResources(tcName, "tcName");
            tcName.FieldName = "treeListColumn1";
            tcName.Name = "tcName";
            tcName.OptionsColumn.AllowEdit = false;
            tcName.OptionsColumn.AllowMove = false;
            tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcName.OptionsColumn.ReadOnly = true;
            tcName.OptionsColumn.ShowInCustomizationForm = false;
            #endregion
            #region tcDeviceId
            resources.ApplyResources(tcDeviceId, "tcDeviceId");
            tcDeviceId.ColumnEdit = repositoryItemTextEdit1;
            tcDeviceId.FieldName = "DeviceId";
            tcDeviceId.Name = "tcDeviceId";
            tcDeviceId.OptionsColumn.AllowEdit = false;
            tcDeviceId.OptionsColumn.ReadOnly = true;
            #endregion
            #region repositoryItemTextEdit1
            resources.ApplyResources(repositoryItemTextEdit1, "repositoryItemTextEdit1");
            repositoryItemTextEdit1.Mask.EditMask = resources.GetString("repositoryItemTextEdit1.Mask.EditMask");
            repositoryItemTextEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.IgnoreMaskBlank")));
            repositoryItemTextEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.SaveLiteral")));
            repositoryItemTextEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEdit1.Mask.ShowPlaceHolders")));
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            #endregion
            #region tcLocation
            resources.ApplyResources(tcLocation, "tcLocation");
            tcLocation.FieldName = "Location";
            tcLocation.Name = "tcLocation";
            tcLocation.OptionsColumn.AllowEdit = false;
            tcLocation.OptionsColumn.ReadOnly = true;
            #endregion
            #region tcLocationId
            resources.ApplyResources(tcLocationId, "tcLocationId");
            tcLocationId.FieldName = "Location ID";
            tcLocationId.Name = "tcLocationId";
            tcLocationId.OptionsColumn.ShowInCustomizationForm = false;
            #endregion
            #region tcSupportedServices
            resources.ApplyResources(tcSupportedServices, "tcSupportedServices");
            tcSupportedServices.FieldName = "Services";
            tcSupportedServices.Name = "tcSupportedServices";
            tcSupportedServices.OptionsColumn.AllowEdit = false;
            tcSupportedServices.OptionsColumn.ReadOnly = true;
            #endregion
            #region tcInUse
            resources.ApplyResources(tcInUse, "tcInUse");
            tcInUse.FieldName = "treeListColumn1";
            tcInUse.Name = "tcInUse";
            tcInUse.OptionsColumn.AllowMove = false;
            tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcInUse.OptionsColumn.ShowInCustomizationForm = false;
            #endregion
            #region tcSPID
            resources.ApplyResources(tcSPID, "tcSPID");
            tcSPID.FieldName = "SPID";
            tcSPID.Name = "tcSPID";
            tcSPID.OptionsColumn.AllowMove = false;
            tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
            tcSPID.OptionsColumn.ShowInCustomizationForm = false;
            #endregion
            #region tlcID
            resources.ApplyResources(tlcID, "tlcID");
            tlcID.FieldName = "ID";
            tlcID.Name = "tlcID";
            tlcID.OptionsColumn.AllowMove = false;
            tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
            tlcID.OptionsColumn.ShowInCustomizationForm = false;
            #endregion
            #region repositoryItemTextEditName
            repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
            repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
            repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
            repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
            repositoryItemTextEditName.Name = "repositoryItemTextEditName";
            repositoryItemTextEditName.ValidateOnEnterKey = true;
            repositoryItemTextEditName.Validating += repositoryItemTextEdit1_Validating;
            #endregion
            #region repositoryItemSpinEdit1
            repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEdit1.IsFloatValue = false;
            repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
            repositoryItemSpinEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEdit1.Mask.IgnoreMaskBlank")));
            repositoryItemSpinEdit1.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEdit1.Mask.MaskType")));
            repositoryItemSpinEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEdit1.Mask.SaveLiteral")));
            repositoryItemSpinEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEdit1.Mask.ShowPlaceHolders")));
            repositoryItemSpinEdit1.MaxValue = new decimal(new int[] { 247, 0, 0, 0 });
            repositoryItemSpinEdit1.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            #endregion
            #region repositoryItemSpinEdit2
            repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEdit2.Mask.EditMask = resources.GetString("repositoryItemSpinEdit2.Mask.EditMask");
            repositoryItemSpinEdit2.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEdit2.Mask.IgnoreMaskBlank")));
            repositoryItemSpinEdit2.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEdit2.Mask.MaskType")));
            repositoryItemSpinEdit2.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEdit2.Mask.SaveLiteral")));
            repositoryItemSpinEdit2.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEdit2.Mask.ShowPlaceHolders")));
            repositoryItemSpinEdit2.MaxValue = new decimal(new int[] { 65535, 0, 0, 0 });
            repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            #endregion
            #region repositoryItemComboBox2
            repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons")))) });
            repositoryItemComboBox2.Name = "repositoryItemComboBox2";
            #endregion
            #region repositoryItemSpinEdit3
            repositoryItemSpinEdit3.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEdit3.MaxValue = new decimal(new int[] { 65535, 0, 0, 0 });
            repositoryItemSpinEdit3.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            repositoryItemSpinEdit3.Name = "repositoryItemSpinEdit3";
            #endregion
            #region repositoryItemTextEditNetwork
            repositoryItemTextEditNetwork.Name = "repositoryItemTextEditNetwork";
            repositoryItemTextEditNetwork.ReadOnly = true;
            #endregion
            #region repositoryItemTextEditApplication
            repositoryItemTextEditApplication.Name = "repositoryItemTextEditApplication";
            repositoryItemTextEditApplication.ReadOnly = true;
            #endregion
            #region repositoryItemTextEditGroup
            repositoryItemTextEditGroup.Name = "repositoryItemTextEditGroup";
            repositoryItemTextEditGroup.ReadOnly = true;
            #endregion
            #region repositoryItemComboBoxGroupType
            repositoryItemComboBoxGroupType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxGroupType.Buttons")))) });
            repositoryItemComboBoxGroupType.Name = "repositoryItemComboBoxGroupType";
            repositoryItemComboBoxGroupType.EditValueChanged += repositoryItemComboBoxGroupType_EditValueChanged;

            #endregion
            #region repositoryItemComboBoxRamp
            repositoryItemComboBoxRamp.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxRamp.Buttons")))) });
            repositoryItemComboBoxRamp.Name = "repositoryItemComboBoxRamp";
            repositoryItemComboBoxRamp.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            #endregion
            #region repositoryItemSpinEditNetworkId
            repositoryItemSpinEditNetworkId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEditNetworkId.Name = "repositoryItemSpinEditNetworkId";
            repositoryItemSpinEditNetworkId.ReadOnly = true;
            #endregion
            #region repositoryItemSpinEditApplicationId
            repositoryItemSpinEditApplicationId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEditApplicationId.Name = "repositoryItemSpinEditApplicationId";
            repositoryItemSpinEditApplicationId.ReadOnly = true;
            #endregion
            #region repositoryItemSpinEditGroupId
            repositoryItemSpinEditGroupId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
            repositoryItemSpinEditGroupId.Name = "repositoryItemSpinEditGroupId";
            repositoryItemSpinEditGroupId.ReadOnly = true;
            #endregion
            #region repositoryItemComboBox1
            resources.ApplyResources(repositoryItemComboBox1, "repositoryItemComboBox1");
            repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons")))) });
            repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            #endregion
            #region GardenaNewChannelListEditorForm
            resources.ApplyResources(this, "$this");
            Controls.Add(btnOkay);
            Controls.Add(treeList1);
            Controls.Add(btnCancel);
            Controls.Add(barDockControlLeft);
            Controls.Add(barDockControlRight);
            Controls.Add(barDockControlBottom);
            Controls.Add(barDockControlTop);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Name = "GardenaNewChannelListEditorForm";
            ((ISupportInitialize)(barManager1)).EndInit();
            ((ISupportInitialize)(treeList1)).EndInit();
            ((ISupportInitialize)(repositoryItemTextEdit1)).EndInit();
            ((ISupportInitialize)(repositoryItemTextEditName)).EndInit();
            ((ISupportInitialize)(repositoryItemSpinEdit1)).EndInit();
            ((ISupportInitialize)(repositoryItemSpinEdit2)).EndInit();
            ((ISupportInitialize)(repositoryItemComboBox2)).EndInit();
            ((ISupportInitialize)(repositoryItemSpinEdit3)).EndInit();
            ((ISupportInitialize)(repositoryItemTextEditNetwork)).EndInit();
            ((ISupportInitialize)(repositoryItemTextEditApplication)).EndInit();
            ((ISupportInitialize)(repositoryItemTextEditGroup)).EndInit();
            ((ISupportInitialize)(repositoryItemComboBoxGroupType)).EndInit();
            ((ISupportInitialize)(repositoryItemComboBoxRamp)).EndInit();
            ((ISupportInitialize)(repositoryItemSpinEditNetworkId)).EndInit();
            ((ISupportInitialize)(repositoryItemSpinEditApplicationId)).EndInit();
            ((ISupportInitialize)(repositoryItemSpinEditGroupId)).EndInit();
            ((ISupportInitialize)(repositoryItemComboBox1)).EndInit();
            ResumeLayout(false);
            PerformLayout();

            #endregion
        }

        #endregion

        #region Private Methods

        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        #endregion



        /// <summary>
        /// Walks only the root nodes. That covers every row, because rows are always appended with
        /// parent -1. The tcSPID cell must hold a SharedPropertyID and the tlcID cell a boxed int.
        /// Otherwise the cast throws, and the row is logged and skipped. The ID, as a string,
        /// becomes the key.
        /// </summary>
        public void TreeListToGardenaNewChannelList(TreeListNodes nodes, GardenaNewChannelList ssel)
        {
            foreach (TreeListNode node in nodes)
            {
                GardenaNewChannel item = new GardenaNewChannel();

                try
                {
                    // A null name cell leaves the channel's default name in place instead of
                    // overwriting it with null.
                    string t = (string)node.GetValue(tcName.AbsoluteIndex);
                    if (t != null) item.Name = t;

                    item.DeviceId = (string)node.GetValue(tcDeviceId.AbsoluteIndex);
                    item.LocationName = (string)node.GetValue(tcLocation.AbsoluteIndex);
                    item.LocationId = (string)node.GetValue(tcLocationId.AbsoluteIndex);
                    // Services travel through the tree as the CSV text made by GetServicesAsCsv
                    // and are parsed back here. The InUse cell is displayed but never read back.
                    item.Services = item.GetServicesListFromCsv((string)node.GetValue(tcSupportedServices.AbsoluteIndex));
                    item.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
                    item.ID = (int)node.GetValue(tlcID.AbsoluteIndex);


                    ssel.Add(item.ID.ToString(), item);
                }
                catch (Exception e)
                {
                    Sydefen.Definitions.SimpleTrace.Error(e.ToString());
                }
            }
        }

        /// <summary>
        /// Joins the values with ';'. For example, [3, 12] gives "3;12" and an empty list gives "".
        /// </summary>
        private string GetPlantsRepresentation(List<long> list)
        {
            string s = "";
            foreach (long l in list)
            {
                if (s != "") s += ";";
                s += l.ToString();
            }

            return s;
        }

        /// <summary>
        /// Reverses GetPlantsRepresentation. Elements that Convert.ToInt32 rejects, whether
        /// non-numeric or outside int range, are skipped silently. For example, "3;x;12" gives [3,
        /// 12]. An empty string splits into one empty element, which fails to convert and gives an
        /// empty list.
        /// </summary>
        private List<long> GetPlantList(string representation)
        {
            List<long> result = new List<long>();

            string[] elements = representation.Split(new char[] { ';' });
            foreach (string element in elements)
            {
                try
                {
                    long plantID = Convert.ToInt32(element);
                    result.Add(plantID);

                }
                catch { }
            }

            return result;
        }

        /// <summary>
        /// Clears treeList1 and rebuilds it from ssel, so every earlier row, including unsaved
        /// edits, is discarded.
        /// </summary>
        public void GardenaNewChannelListToTreeList(GardenaNewChannelList ssel, TreeList tl)
        {
            treeList1.Nodes.Clear();

            // Layout is suspended while rows are added in bulk and resumed afterwards.
            this.treeList1.SuspendLayout();

            //Sorted list
            ArrayList sL = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                GardenaNewChannel item = (GardenaNewChannel)ssel[key];
                sL.Add(item);
            }
            // The row order is whatever CompareStringsWithDigits returns when it compares the
            // channel objects. The order of ssel.Keys does not affect it.
            var comparer = new CompareStringsWithDigits();
            sL.Sort(comparer);

            for (int n = 0; n < sL.Count; n++)
            {
                GardenaNewChannel item = (GardenaNewChannel)sL[n];

                // The value order must match the column order, because
                // TreeListToGardenaNewChannelList reads cells back by the same indices.
                treeList1.AppendNode(new object[] { item.Name, item.DeviceId, item.LocationName, item.LocationId, item.GetServicesAsCsv(), item.GetInUse(), item.SPID, item.ID }, -1);
            }

            this.treeList1.ResumeLayout();
            treeList1.Refresh();
        }

        /// <summary>
        /// The designer gives btnCancel DialogResult.Cancel, but this handler overrides it. If
        /// _Modified is set, Yes from CheckYesNo closes with Cancel and any other answer closes
        /// with OK. If the check throws, the error is shown and DialogResult is left as it was.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Modified == true)
                {
                    DialogResult da = DataChanged.CheckYesNo(this);

                    if (da == DialogResult.Yes) DialogResult = DialogResult.Cancel;
                    else DialogResult = DialogResult.OK;
                }
                else DialogResult = DialogResult.Cancel;

            }
            catch (Exception a)
            {
                Sydefen.Utils.MsgBoxes.Error(a.Message);
                Sydefen.Definitions.SimpleTrace.Error(a.ToString());
            }
        }

        /// <summary>
        /// On validation the typed name is replaced by the result of GenerateChannelName. That call
        /// gets the tree, the name column index, the unallowed names, a name base and "000". If it
        /// throws, the error is logged and the typed value stays.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                string newName = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, newName, Sydefen.Resources.InvisibleRes.CBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception exc)
            {
                Sydefen.Definitions.SimpleTrace.Error(exc.ToString());
            }
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {

        }

        /// <summary>
        /// Each step depends on the one before. If Init fails, nothing is queried. If GetLocations
        /// fails, the tree is untouched. A location whose device query fails adds no rows, and no
        /// message is shown. Any exception is reported in one message.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            GardenaNewChannelList webGardenaNewChannelEntryList = new GardenaNewChannelList();

            try
            {
                GardenaNewWrapper wrapper = new GardenaNewWrapper(_ConnectionConfig, null, false);

                string result;
                string refreshToken;

                // The refresh token returned by Init is not used here.
                if (wrapper.Init(false, false, out result, out refreshToken) == true)
                {
                    LocationsResponse locations = null;
                    System.Net.HttpStatusCode httpResult = default(System.Net.HttpStatusCode);
                    Sydefen.ComponentUtils.GardenaNew.LocationResponse.LocationResponse locationDate = null;
                    if (wrapper.GetLocations(out result, out locations, out httpResult) == true)
                    {
                        foreach (var location in locations.Locations)
                        {
                            if (wrapper.GetLocationDevices(location.Id, out result, out locationDate, out httpResult) == true)
                            {
                                foreach (Sydefen.ComponentUtils.GardenaNew.LocationResponse.Dat device in locationDate.Data.Relationships.Devices.Data)
                                {
                                    var newDevice = new GardenaNewChannel();

                                    // A device already in the working list keeps its SPID and ID.
                                    // A new device gets a new SPID and the next counter value. For
                                    // example, with _NextEntryID at 6, two new devices get 6 and 7
                                    // and leave the counter at 8.
                                    var oldDevice = FindDeviceChannelInOldList(device.Id);
                                    if (oldDevice != null)
                                    {
                                        newDevice.SPID = oldDevice.SPID;
                                        newDevice.ID = oldDevice.ID;
                                    }
                                    else
                                    {
                                        newDevice.SPID = new SharedPropertyID();
                                        newDevice.ID = this._NextEntryID++;
                                    }

                                    newDevice.DeviceId = device.Id;
                                    newDevice.Name = GetDeviceName(device.Id, locationDate);
                                    newDevice.LocationName = location.Attributes.Name;
                                    newDevice.LocationId = location.Id;

                                    // Only included records whose device relationship points at
                                    // this device become services. Type strings are compared
                                    // exactly, and unknown types are ignored. One type can collect
                                    // several ids, for example two VALVE records.
                                    foreach (Sydefen.ComponentUtils.GardenaNew.LocationResponse.Included includet in locationDate.Included)
                                    {
                                        if (includet.Relationships.Device != null)
                                            if (includet.Relationships.Device.Data.Id == newDevice.DeviceId)
                                            {
                                                if (includet.Type == "COMMON")
                                                    AddService(newDevice, Services.COMMON, includet.Id);
                                                else if (includet.Type == "DEVICE")
                                                    AddService(newDevice, Services.DEVICE, includet.Id);
                                                else if (includet.Type == "MOWER")
                                                    AddService(newDevice, Services.MOWER, includet.Id);
                                                else if (includet.Type == "POWER_SOCKET")
                                                    AddService(newDevice, Services.POWER_SOCKET, includet.Id);
                                                else if (includet.Type == "SENSOR")
                                                    AddService(newDevice, Services.SENSOR, includet.Id);
                                                else if (includet.Type == "VALVE")
                                                    AddService(newDevice, Services.VALVE, includet.Id);
                                                else if (includet.Type == "VALVE_SET")
                                                    AddService(newDevice, Services.VALVE_SET, includet.Id);
                                            }
                                    }

                                    // The import list is keyed by the channel ID as a string, the
                                    // same key form as the loaded list.
                                    webGardenaNewChannelEntryList.Add(newDevice.ID.ToString(), newDevice);
                                }
                            }

                        }

                        // The tree is replaced only after every location has been processed.
                        // Loaded channels whose devices the service did not return disappear from
                        // the rows, and so from EditValue.
                        GardenaNewChannelListToTreeList(webGardenaNewChannelEntryList, treeList1);
                    }
                    else
                    {
                        Sydefen.Utils.MsgBoxes.Error("Error reading locations from online service: " + result);
                    }
                }
                else
                {
                    Sydefen.Utils.MsgBoxes.Error("Error connecting to the online service:" + result);
                }
            }
            catch (Exception ex)
            {
                Sydefen.Utils.MsgBoxes.Error("Error during import: " + ex.Message);
            }
        }

        /// <summary>
        /// Creates the id list for a service the first time it is seen, then appends the id. The
        /// same id can be added more than once, because duplicates are not checked.
        /// </summary>
        private void AddService(GardenaNewChannel newDevice, Services service, string id)
        {
            if (!newDevice.Services.ContainsKey(service))
            {
                newDevice.Services.Add(service, new List<string>());
            }
            newDevice.Services[service].Add(id);
        }

        /// <summary>
        /// Uses the name of the COMMON record whose Id equals the device id. If there is no such
        /// record, or its name is null or empty, the device id itself is the name.
        /// </summary>
        private string GetDeviceName(string id, Sydefen.ComponentUtils.GardenaNew.LocationResponse.LocationResponse locationDate)
        {
            foreach (Sydefen.ComponentUtils.GardenaNew.LocationResponse.Included includet in locationDate.Included)
            {
                if (includet.Id == id &&
                    includet.Type == "COMMON")
                {
                    if (!String.IsNullOrEmpty(includet.Attributes.Name.Value))
                        return includet.Attributes.Name.Value;
                    else
                        return id;
                }
            }
            return id;
        }

        /// <summary>
        /// Linear search of the working list by DeviceId. It returns the first match, or null when
        /// no channel has that device id.
        /// </summary>
        private GardenaNewChannel FindDeviceChannelInOldList(string deviceId)
        {
            foreach (GardenaNewChannel channel in this._GardenaNewChannelEntryList.Values)
            {
                if (channel.DeviceId == deviceId)
                    return channel;
            }

            return null;
        }
        private void repositoryItemComboBoxGroupType_EditValueChanged(object sender, EventArgs e)
        {

        }


    }
}
