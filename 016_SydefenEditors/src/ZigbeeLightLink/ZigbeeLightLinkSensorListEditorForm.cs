/*
 * Shows a list of ZigbeeLightLink sensors in a DevExpress tree list, lets the user edit it or
 * refill it from the gateway, and hands the result back as a new list. The caller sets EditValue
 * first: the setter clones the given sensors into a private list, keeps the connection and the
 * unallowed names, seeds the next free ID from the highest key, and fills the grid. Reading
 * EditValue rebuilds a fresh list from the grid rows, so the grid is the only working copy while
 * the dialog is open. Import asks the gateway for all sensors. Sensors it already knew keep their
 * old IDs, and rows with the same Number keep their SPID and button settings. Sensor types are
 * shown as display strings and converted back when read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraBars;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

using Sydefen.ComponentUtils.ZigbeeLightLink;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.ZigbeeLightLink;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Resources;


namespace Sydefen.Editors.ZigbeeLightLink
{
	public class ZigbeeLightLinkSensorListEditorForm : DevExpress.XtraEditors.XtraForm
	{
    #region Fields

    private System.ComponentModel.IContainer components;

    private DevExpress.XtraBars.BarManager barManager1;

    private DevExpress.XtraBars.BarDockControl barDockControlTop;

    private DevExpress.XtraBars.BarDockControl barDockControlBottom;

    private DevExpress.XtraBars.BarDockControl barDockControlLeft;

    private DevExpress.XtraBars.BarDockControl barDockControlRight;

    private DevExpress.XtraBars.Bar bar1;

    private DevExpress.XtraBars.Bar bar2;

    private DevExpress.XtraTreeList.TreeList treeList1;

    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditNumber;
    private DevExpress.XtraEditors.SimpleButton btnOkay;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
    private DevExpress.XtraBars.BarButtonItem btnHelp;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;

    /// <summary>
    /// Next ID to hand out to a sensor with no known ID; the EditValue setter sets it to the
    /// highest existing key plus one, and GetId increments it after each use.
    /// </summary>
    private int          _NextEntryID;
    /// <summary>
    /// Private clone of the list passed to EditValue; GetId searches it by sensor Number, and it is
    /// not changed by later grid edits.
    /// </summary>
    private ZigbeeLightLinkSensorList _ZigbeeLightLinkSensorList = new ZigbeeLightLinkSensorList();

      DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
      private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
      private BarButtonItem barButtonItem1;
      private BarButtonItem barButtonItem2;
      private TreeListColumn tcLightName;
      /// <summary>
      /// The wait form shown by Import while the gateway is queried.
      /// </summary>
      DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager();
      private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcLightNumber;
      /// <summary>
      /// Connection taken from the list given to EditValue; it is copied into every list EditValue
      /// returns and passed to the wrapper in Import, so Import needs EditValue to have been set
      /// first.
      /// </summary>
      private ConnectionConfig _Connection;
      private List<string> Meters;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcSensorName;
    private TreeListColumn tcSensorNumber;
    private TreeListColumn tcSensorType;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditSensorType;
    private TreeListColumn tcNumberOfbuttons;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_NumberOfButtons;
    private TreeListColumn tcNumberOfSwitchesPerButton;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_NumberOfSwitchesPerButton;

    #endregion Fields


    #region Constructor

    public ZigbeeLightLinkSensorListEditorForm()
		{
			// Builds the designer controls only; the grid stays empty until EditValue is set.
			InitializeComponent();

		}

    #endregion Constructor

    public void repositoryItemComboBox1_EditValueChanged(Object sender, EventArgs e)
    {
    }

    #region Properties
            
    /// <summary>
    /// Names passed to the name generator in the validating handler; kept as a copy so the caller's
    /// list and the returned list are separate objects.
    /// </summary>
    private StringList _UnallowedNames = new StringList();

    /// <summary>
    /// Each read builds a new list from the current grid rows, and each write replaces the whole
    /// grid; the two sides share no sensor objects.
    /// </summary>
    public ZigbeeLightLinkSensorList EditValue
    {
      get 
      { 
        // aus treeview uebertragen, zurueckgeben
        ZigbeeLightLinkSensorList ztl = new ZigbeeLightLinkSensorList();
        // Rows that fail to convert are logged and left out of the returned list.
        TreeListToZigbeeLightLinkChannelList(this.treeList1.Nodes, ztl);
        ztl.Connection = _Connection;

        // A new StringList is used so the caller cannot change this form's _UnallowedNames through
        // the returned list.
        ztl.UnallowedNames = new StringList();
        if (_UnallowedNames != null)
        {
          ztl.UnallowedNames.AddRange(_UnallowedNames);
        }

        return ztl; 
      }

      set 
      { 
        // A null value is ignored and the grid keeps its current rows.
        if (value != null)
        {
            _ZigbeeLightLinkSensorList.Clear();
            _ZigbeeLightLinkSensorList.Connection = value.Connection;

            _Connection = value.Connection;
          
          foreach (String key in value.Keys)
          {
            // Each sensor is cloned so grid edits and Import never touch the caller's objects.
            _ZigbeeLightLinkSensorList.Add(key, (ZigbeeLightLinkSensor)value[key].Clone());
            // Keys must parse as integers; Convert.ToInt32 throws on any other key. Example: keys
            // "3" and "7" leave _NextEntryID at 7.
            int tlID = Convert.ToInt32(key);
            if (tlID > _NextEntryID)
            {
                _NextEntryID = tlID;
            }

          }
          // Moves past the highest key: 7 becomes 8, and an empty list gives 1 because the field
          // starts at 0.
          _NextEntryID++;
          // The grid is filled before the unallowed names are copied; the fill itself does not
          // read them.
          ZigbeeLightLinkChannelListToTreeList(_ZigbeeLightLinkSensorList, this.treeList1);
          _UnallowedNames.Clear();
          if (value.UnallowedNames != null)
          {
            _UnallowedNames.AddRange(value.UnallowedNames);
          }
        }
      }
    }
    #endregion Properties

    #region Dispose

    /// <summary>
    /// Disposes the designer container, which holds the bar manager.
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
    #endregion Dispose

#region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, null, true, true);
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ZigbeeLightLinkSensorListEditorForm));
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
      this.tcNumberOfbuttons = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemSpinEdit_NumberOfButtons = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
      this.tcNumberOfSwitchesPerButton = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemSpinEdit_NumberOfSwitchesPerButton = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
      this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditNumber)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditSensorType)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_NumberOfButtons)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_NumberOfSwitchesPerButton)).BeginInit();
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
      this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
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
      this.barDockControlTop.CausesValidation = false;
      this.barDockControlTop.Manager = this.barManager1;
      // 
      // barDockControlBottom
      // 
      resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
      this.barDockControlBottom.CausesValidation = false;
      this.barDockControlBottom.Manager = this.barManager1;
      // 
      // barDockControlLeft
      // 
      resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
      this.barDockControlLeft.CausesValidation = false;
      this.barDockControlLeft.Manager = this.barManager1;
      // 
      // barDockControlRight
      // 
      resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
      this.barDockControlRight.CausesValidation = false;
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
            this.tcSensorName,
            this.tcSensorNumber,
            this.tcSensorType,
            this.tcNumberOfbuttons,
            this.tcNumberOfSwitchesPerButton,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
      this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
      this.treeList1.Name = "treeList1";
      this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditNumber,
            this.repositoryItemTextEditName,
            this.repositoryItemTextEditSensorType,
            this.repositoryItemSpinEdit_NumberOfButtons,
            this.repositoryItemSpinEdit_NumberOfSwitchesPerButton});
      this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
      // 
      // tcName
      // 
      resources.ApplyResources(this.tcName, "tcName");
      this.tcName.FieldName = "treeListColumn1";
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
      this.tcSensorName.Name = "tcSensorName";
      this.tcSensorName.OptionsColumn.AllowEdit = false;
      this.tcSensorName.OptionsColumn.ReadOnly = true;
      // 
      // repositoryItemTextEditName
      // 
      this.repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
      this.repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
      this.repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
      this.repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
      this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
      // 
      // tcSensorNumber
      // 
      resources.ApplyResources(this.tcSensorNumber, "tcSensorNumber");
      this.tcSensorNumber.ColumnEdit = this.repositoryItemTextEditNumber;
      this.tcSensorNumber.FieldName = "Sensor Number";
      this.tcSensorNumber.Name = "tcSensorNumber";
      this.tcSensorNumber.OptionsColumn.AllowEdit = false;
      this.tcSensorNumber.OptionsColumn.FixedWidth = true;
      this.tcSensorNumber.OptionsColumn.ReadOnly = true;
      // 
      // repositoryItemTextEditNumber
      // 
      this.repositoryItemTextEditNumber.Mask.EditMask = resources.GetString("repositoryItemTextEditNumber.Mask.EditMask");
      this.repositoryItemTextEditNumber.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditNumber.Mask.IgnoreMaskBlank")));
      this.repositoryItemTextEditNumber.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditNumber.Mask.SaveLiteral")));
      this.repositoryItemTextEditNumber.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditNumber.Mask.ShowPlaceHolders")));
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
      this.tcSensorType.Name = "tcSensorType";
      // 
      // repositoryItemTextEditSensorType
      // 
      this.repositoryItemTextEditSensorType.Name = "repositoryItemTextEditSensorType";
      this.repositoryItemTextEditSensorType.ReadOnly = true;
      // 
      // tcNumberOfbuttons
      // 
      resources.ApplyResources(this.tcNumberOfbuttons, "tcNumberOfbuttons");
      this.tcNumberOfbuttons.ColumnEdit = this.repositoryItemSpinEdit_NumberOfButtons;
      this.tcNumberOfbuttons.FieldName = "Number of buttons";
      this.tcNumberOfbuttons.Name = "tcNumberOfbuttons";
      // 
      // repositoryItemSpinEdit_NumberOfButtons
      // 
      resources.ApplyResources(this.repositoryItemSpinEdit_NumberOfButtons, "repositoryItemSpinEdit_NumberOfButtons");
      this.repositoryItemSpinEdit_NumberOfButtons.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_NumberOfButtons.Buttons"))))});
      this.repositoryItemSpinEdit_NumberOfButtons.MaxValue = new decimal(new int[] {
            4,
            0,
            0,
            0});
      this.repositoryItemSpinEdit_NumberOfButtons.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.repositoryItemSpinEdit_NumberOfButtons.Name = "repositoryItemSpinEdit_NumberOfButtons";
      // 
      // tcNumberOfSwitchesPerButton
      // 
      resources.ApplyResources(this.tcNumberOfSwitchesPerButton, "tcNumberOfSwitchesPerButton");
      this.tcNumberOfSwitchesPerButton.ColumnEdit = this.repositoryItemSpinEdit_NumberOfSwitchesPerButton;
      this.tcNumberOfSwitchesPerButton.FieldName = "Number of switches per button";
      this.tcNumberOfSwitchesPerButton.Name = "tcNumberOfSwitchesPerButton";
      // 
      // repositoryItemSpinEdit_NumberOfSwitchesPerButton
      // 
      resources.ApplyResources(this.repositoryItemSpinEdit_NumberOfSwitchesPerButton, "repositoryItemSpinEdit_NumberOfSwitchesPerButton");
      this.repositoryItemSpinEdit_NumberOfSwitchesPerButton.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_NumberOfSwitchesPerButton.Buttons"))))});
      this.repositoryItemSpinEdit_NumberOfSwitchesPerButton.IsFloatValue = false;
      this.repositoryItemSpinEdit_NumberOfSwitchesPerButton.Mask.EditMask = resources.GetString("repositoryItemSpinEdit_NumberOfSwitchesPerButton.Mask.EditMask");
      this.repositoryItemSpinEdit_NumberOfSwitchesPerButton.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
      this.repositoryItemSpinEdit_NumberOfSwitchesPerButton.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.repositoryItemSpinEdit_NumberOfSwitchesPerButton.Name = "repositoryItemSpinEdit_NumberOfSwitchesPerButton";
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
      this.repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox1_EditValueChanged);
      // 
      // ZigbeeLightLinkSensorListEditorForm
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
      this.Name = "ZigbeeLightLinkSensorListEditorForm";
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditNumber)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditSensorType)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_NumberOfButtons)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_NumberOfSwitchesPerButton)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    #region CRUD Buttons

    private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
    }

    /// <summary>
    /// Removes only the focused top-level row and sets the flag that makes Cancel ask before
    /// closing.
    /// </summary>
    private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      try
      {
        if (this.treeList1.FocusedNode != null)
        {
          this.treeList1.Nodes.Remove(this.treeList1.FocusedNode);
          _Modified = true;
        }

      }
      catch (Exception ex)
      {
        MsgBoxes.Error(ex.Message);
        SimpleTrace.Error(ex.ToString());
      }

    }

    #endregion CRUD Buttons

    #region Transformation

    /// <summary>
    /// Turns every grid row into a sensor and adds it under its ID as a string key. Values are read
    /// by each column's AbsoluteIndex, so they depend on the column order set in
    /// InitializeComponent. A row that throws here (a bad cast, or an unknown type string in
    /// GetSensorType) is logged and skipped, so the list may hold fewer entries than the grid.
    /// </summary>
    public void TreeListToZigbeeLightLinkChannelList(TreeListNodes nodes, ZigbeeLightLinkSensorList ssel)
    {
      foreach (TreeListNode treeListLine in nodes)
      {
        ZigbeeLightLinkSensor ssEntry = new ZigbeeLightLinkSensor();

        try 
        {
          // A null name leaves the sensor's default Name unchanged instead of overwriting it.
          string name = (string)treeListLine.GetValue(this.tcName.AbsoluteIndex);
          if (name != null)
          {
            ssEntry.Name = name;
          }
          
          ssEntry.SensorName     = Convert.ToString       (treeListLine.GetValue(this.tcSensorName.AbsoluteIndex));
          ssEntry.Number         = Convert.ToInt32        (treeListLine.GetValue(this.tcSensorNumber.AbsoluteIndex));
          ssEntry.SensorType = GetSensorType(Convert.ToString (treeListLine.GetValue(this.tcSensorType.AbsoluteIndex)));
          ssEntry.NumberOfButtons = Convert.ToInt32        (treeListLine.GetValue(this.tcNumberOfbuttons.AbsoluteIndex));
          ssEntry.NumberOfSwitchesPerButton = Convert.ToInt32        (treeListLine.GetValue(this.tcNumberOfSwitchesPerButton.AbsoluteIndex));
          // The SPID and ID cells hold boxed values written by
          // ZigbeeLightLinkChannelListToTreeList, so these direct casts need those exact types in
          // the cells.
          ssEntry.SPID           = (SharedPropertyID)     treeListLine.GetValue(this.tcSPID.AbsoluteIndex);

          ssEntry.ID                        = (int)            treeListLine.GetValue(this.tlcID.AbsoluteIndex);

          
          ssel.Add(ssEntry.ID.ToString(), ssEntry);
        }
        catch (Exception ex)
        {
          SimpleTrace.Error(ex.ToString());          
        }

      }
    }

    /// <summary>
    /// Reverses GetSensorTypeString. Four display strings from resources map to their types, and
    /// any other text is parsed as an enum name. Example: "ZigbeeHomeAutomationFire" parses back to
    /// that member. Text that matches neither makes Enum.Parse throw.
    /// </summary>
    private SensorTypes GetSensorType(string typeString)
    {
        SensorTypes result = SensorTypes.UNSUPPORTED;
        if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_TAP)
        {
            result = SensorTypes.ZigbeeGreenPower;
        }
        else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_DIMMSWITCH)
        {
            result = SensorTypes.ZigbeeLigthLink;
        }
        else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_ZHA)
        {
            result = SensorTypes.ZigbeeHomeAutomation;
        }
        else if (typeString == InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_UNSUPPORTED)
        {
            result = SensorTypes.UNSUPPORTED;
        }
        else
        {
            result = (SensorTypes)Enum.Parse(typeof(SensorTypes), typeString);
        }

        return result;
    }

    /// <summary>
    /// Only four types get a resource display string; every other type is shown by its enum name,
    /// which GetSensorType can parse back.
    /// </summary>
    private string GetSensorTypeString(SensorTypes sensorType)
    {
        string result = string.Empty;

        switch (sensorType)
        {
            case SensorTypes.ZigbeeGreenPower:
                {
                    result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_TAP;
                    break;
                }
            case SensorTypes.ZigbeeLigthLink:
                {
                    result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_DIMMSWITCH;
                    break;
                }
            case SensorTypes.ZigbeeHomeAutomation:
                {
                    result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_ZHA;
                    break;
                }
            case SensorTypes.UNSUPPORTED:
                {
                    result = InvisibleRes.ENUM_PHILIPS_HUE_SENSOR_TYPE_UNSUPPORTED;
                    break;
                }
            default:
                {
                    result = sensorType.ToString();
                    break;
                }
        }

        return result;
    }

    /// <summary>
    /// Clears treeList1 and refills it in the sorted order of the list's sensors. The array passed
    /// to AppendNode must follow the column order in InitializeComponent: name, sensor name,
    /// number, type, buttons, switches per button, in-use, SPID, ID. Layout is suspended during the
    /// fill and resumed afterward, followed by a refresh.
    /// </summary>
    public void ZigbeeLightLinkChannelListToTreeList(ZigbeeLightLinkSensorList ssel, TreeList tl)
    {
      this.treeList1.Nodes.Clear();
      this.treeList1.SuspendLayout();

      ArrayList aryChannel = new ArrayList();
      foreach (string sKey in ssel.Keys)
      {
        ZigbeeLightLinkSensor ss = (ZigbeeLightLinkSensor)ssel[sKey];

        aryChannel.Add(ss);

      }

      // The sensors are sorted as whole objects with CompareStringsWithDigits before the rows are
      // appended.
      IComparer aryComparer = new CompareStringsWithDigits();
      aryChannel.Sort(aryComparer);

      for (int i = 0; i < aryChannel.Count; i++)
      {
        ZigbeeLightLinkSensor zigbeeLightLinkSensor = (ZigbeeLightLinkSensor)aryChannel[i];
        // Passing -1 as parent makes each sensor a top-level node.
        this.treeList1.AppendNode(new object[] { zigbeeLightLinkSensor.Name,
                                                  zigbeeLightLinkSensor.SensorName,
                                                  zigbeeLightLinkSensor.Number,
                                                  GetSensorTypeString(zigbeeLightLinkSensor.SensorType),
                                                  zigbeeLightLinkSensor.NumberOfButtons,
                                                  zigbeeLightLinkSensor.NumberOfSwitchesPerButton,
                                                  zigbeeLightLinkSensor.GetInUse(),
                                                  zigbeeLightLinkSensor.SPID,
                                                  zigbeeLightLinkSensor.ID,
                                                }, -1);
      }

      this.treeList1.ResumeLayout();
      this.treeList1.Refresh();
    }

    #endregion Transformation
        
    /// <summary>
    /// Set only after a row is deleted; btnCancel_Click reads it.
    /// </summary>
    private bool _Modified = false;

    /// <summary>
    /// With no recorded change the dialog closes as Cancel. After a change, a Yes answer from
    /// DataChanged.CheckYesNo closes as Cancel and any other answer closes as OK, so the caller
    /// will read EditValue.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      try
      {
        if (_Modified)
        {
          DialogResult dlg = DataChanged.CheckYesNo(this);
          if (dlg == DialogResult.Yes)
          {
            this.DialogResult = DialogResult.Cancel;;
          }
          else
          {
            this.DialogResult = DialogResult.OK;;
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
    /// Attached to the number column's editor. The entered text is replaced with what
    /// EditorUtils.GenerateChannelName returns. It gets the grid, the name column index, the sensor
    /// name base from resources, the unallowed names and the format "000".
    /// </summary>
    private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
    {
      try 
      {

        string ixName   = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;

        ((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, ixName, InvisibleRes.PHILIPS_HUE_SENSOR_NAME_BASE, _UnallowedNames,"000");
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
      }
      

    }

        /// <summary>
        /// Runs before a cell editor opens. In the two button-count columns it cancels editing
        /// unless the row's type converts to ZigbeeHomeAutomation, so other sensor types keep their
        /// imported counts. The spin editors limit those counts to 1–4 buttons and 1–10 switches
        /// per button.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode tln = this.treeList1.FocusedNode;
            int focusedColumn = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

            // A type string that GetSensorType cannot parse throws here, which stops the editor
            // from opening.
            bool zhaIsSelected = this.GetSensorType(Convert.ToString(tln.GetValue(this.tcSensorType.AbsoluteIndex)))
                == SensorTypes.ZigbeeHomeAutomation ? true : false;

            if (focusedColumn == this.tcNumberOfbuttons.AbsoluteIndex ||
                focusedColumn == this.tcNumberOfSwitchesPerButton.AbsoluteIndex)
            {
                if (zhaIsSelected == false)
                {
                    e.Cancel = true;
                }
            }
        }

        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        #region Import

        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.Import();
        }

        /// <summary>
        /// Empties the grid, so a later EditValue read returns an empty list.
        /// </summary>
        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            this.treeList1.Nodes.Clear();
        }



        /// <summary>
        /// Builds the grid anew from the gateway's sensor list. The old grid rows are read first so
        /// their SPID and button counts can be matched by Number. The wait form is closed in the
        /// finally block on every path, including the early return after a failed query.
        /// </summary>
        private void Import()
        {
            ZigbeeLightLinkSensorList ssLst1 = new ZigbeeLightLinkSensorList();
            this.TreeListToZigbeeLightLinkChannelList(treeList1.Nodes, ssLst1);
            Dictionary<int, ZigbeeLightLinkSensor> ssDict = new Dictionary<int, ZigbeeLightLinkSensor>();
            foreach (ZigbeeLightLinkSensor ss in ssLst1.Values)
            {
                // Keyed by sensor Number; Dictionary.Add throws ArgumentException if two rows
                // share a Number, and this loop runs before the try block.
                ssDict.Add(ss.Number, ss);
            }
            
            ZigbeeLightLinkSensorList ssLstNew = new ZigbeeLightLinkSensorList();
            string msg = null;

            try
            {
              ZigbeeLightLinkWrapper wrapper = new Sydefen.ComponentUtils.ZigbeeLightLink.ZigbeeLightLinkWrapper(_Connection);
              List<Sensor> sensorList = new List<Sensor>();
              this.splashScreenManager1.ShowWaitForm();
              bool result = wrapper.GetAllSensors(out sensorList, out msg);

              if (!result)
              {
                  MsgBoxes.Error(VisualRes.ZIGBEE_LIGHTLING_DECONZ_COMMUNICATION_ERROR);
                  return;
              }

              foreach (Sensor sensor in sensorList)
              {
                    ZigbeeLightLinkSensor ssNew = new ZigbeeLightLinkSensor();
                    // The display name adds the number in brackets, e.g. name "Switch" and number
                    // 5 give "Switch(5)".
                    ssNew.Name = sensor.SensorData.name + "(" + sensor.Number.ToString() + ")";
                    ssNew.SensorName = sensor.SensorData.name;
                    ssNew.Number = sensor.Number;
                    // Maps the gateway's type text to SensorTypes; any text not listed becomes
                    // UNSUPPORTED.
                    if (sensor.SensorData.type == "ZGPSwitch")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeGreenPower;
                    }
                    else if (sensor.SensorData.type == "ZLLSwitch")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeLigthLink;
                    }
                    else if (sensor.SensorData.type == "ZHASwitch")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomation;
                        // Defaults for new ZHA switches: 1 button with 4 switches; a matching old
                        // row overrides them below.
                        ssNew.NumberOfButtons = 1;
                        ssNew.NumberOfSwitchesPerButton = 4;
                    }
                    else if (sensor.SensorData.type == "ZHAAlarm")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationAlarm;
                    }
                    else if (sensor.SensorData.type == "ZHACarbonMonoxide")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationCarbonMonoxide;
                    }
                    else if (sensor.SensorData.type == "ZHAConsumption")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationConsumption;
                    }
                    else if (sensor.SensorData.type == "ZHAFire")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationFire;
                    }
                    else if (sensor.SensorData.type == "ZHAHumidity")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationHumidity;
                    }
                    else if (sensor.SensorData.type == "ZHALightLevel")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationLightLevel;
                    }
                    else if (sensor.SensorData.type == "ZHAOpenClose")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationOpenClose;
                    }
                    else if (sensor.SensorData.type == "ZHAPower")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationPower;
                    }
                    else if (sensor.SensorData.type == "ZHAPresence")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationPresence;
                    }
                    else if (sensor.SensorData.type == "ZHAPressure")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationPressure;
                    }
                    else if (sensor.SensorData.type == "ZHATemperature")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationTemperature;
                    }
                    else if (sensor.SensorData.type == "ZHAThermostat")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationThermostat;
                    }
                    else if (sensor.SensorData.type == "ZHAVibration")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationVibration;
                    }
                    else if (sensor.SensorData.type == "ZHAWater")
                    {
                        ssNew.SensorType = SensorTypes.ZigbeeHomeAutomationWater;
                    }
                    else if (sensor.SensorData.type == "Daylight")
                    {
                        ssNew.SensorType = SensorTypes.Daylight;
                    }
                    else if (sensor.SensorData.type == "CLIPSwitch")
                    {
                        ssNew.SensorType = SensorTypes.ClipSwitch;
                    }
                    else if (sensor.SensorData.type == "CLIPOpenClose")
                    {
                        ssNew.SensorType = SensorTypes.ClipOpenClose;
                    }
                    else if (sensor.SensorData.type == "CLIPPresence")
                    {
                        ssNew.SensorType = SensorTypes.ClipPresence;
                    }
                    else if (sensor.SensorData.type == "CLIPTemperature")
                    {
                        ssNew.SensorType = SensorTypes.ClipTemperature;
                    }
                    else if (sensor.SensorData.type == "CLIPGenericFlag")
                    {
                        ssNew.SensorType = SensorTypes.ClipGenericFlag;
                    }
                    else if (sensor.SensorData.type == "CLIPGenericStatus")
                    {
                        ssNew.SensorType = SensorTypes.ClipGenericStatus;
                    }
                    else if (sensor.SensorData.type == "CLIPHumidity")
                    {
                        ssNew.SensorType = SensorTypes.ClipHumidity;
                    }
                    else
                    {
                        ssNew.SensorType = SensorTypes.UNSUPPORTED;
                    }

                    // Reuses the ID from the list given to EditValue when the Number is known
                    // there, otherwise takes the next free ID.
                    ssNew.ID = this.GetId(sensor.Number);

                    ssLstNew.Add(ssNew.ID.ToString(), ssNew);

              }

              // Carries over user settings from the old grid rows with the same Number, for every
              // sensor type and not only ZHA.
              foreach (ZigbeeLightLinkSensor ss in ssLstNew.Values)
              {
                  if (ssDict.ContainsKey(ss.Number))
                  {
                    ss.SPID = ssDict[ss.Number].SPID;
                    ss.NumberOfButtons = ssDict[ss.Number].NumberOfButtons;
                    ss.NumberOfSwitchesPerButton = ssDict[ss.Number].NumberOfSwitchesPerButton;
                  }
              }
              
              // Replaces the grid only after every sensor converted; an exception earlier leaves
              // the old rows in place.
              this.ZigbeeLightLinkChannelListToTreeList(ssLstNew, this.treeList1);

            }
            catch(System.Exception ex)
            {
              SimpleTrace.Error(ex.ToString());
            }
            finally
            {
              if (this.splashScreenManager1.IsSplashFormVisible)
                this.splashScreenManager1.CloseWaitForm();
            }
        }

        /// <summary>
        /// Searches the list given to EditValue, not the grid, for the first sensor with this
        /// Number. Example: with _NextEntryID at 8, two unknown Numbers get IDs 8 and 9, and a
        /// known Number gets its stored ID.
        /// </summary>
        private int GetId(int number)
        {
            int result = -1;

            foreach (ZigbeeLightLinkSensor sensor in this._ZigbeeLightLinkSensorList.Values)
            {
                if (sensor.Number == number)
                {
                    result = sensor.ID;
                    break;
                }
            }

            if (result == -1)
            {
                result = _NextEntryID++;
            }

            return result;
        }

        #endregion Import
    }
}
