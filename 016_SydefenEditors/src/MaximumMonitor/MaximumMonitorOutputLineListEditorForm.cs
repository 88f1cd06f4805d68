/*
 * A modal editor for a list of output lines, shown as a flat tree list with one row per line and
 * fourteen columns. The caller assigns EditValue, which loads the lines into rows sorted by name,
 * and reads EditValue back, which rebuilds a fresh list from whatever rows the grid holds at that
 * moment. Toolbar buttons add and delete rows and import or export the whole list as a serialized
 * file. The row layout is shared: every AppendNode call and every read in TreeListToOutputLineList
 * must use the column order set in InitializeComponent. Switch-off impulse flags are shown as
 * localized On/Off labels and converted back to "True"/"False" text.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.MaximumMonitor;
using Sydefen.Utils.Sorting;
using Sydefen.Definitions.IDs;
using DevExpress.XtraEditors;
using Sydefen.Resources;

namespace Sydefen.Editors.MaximumMonitor
{
   public class MaximumMonitorOutputLineListEditorForm : DevExpress.XtraEditors.XtraForm
   {
      /// <summary>
      /// Container for designer-created components; Dispose releases it.
      /// </summary>
      private System.ComponentModel.IContainer components;

      /// <summary>
      /// Default labels for the switch-off impulse combo; InitStrings may replace them with
      /// localized text before any row is built.
      /// </summary>
      private string           MAXMONITOR_SWITCHOFIMPULSE_ON  = "On";
      private string           MAXMONITOR_SWITCHOFIMPULSE_OFF = "Off";

      /// <summary>
      /// Set only by the New and Delete handlers; btnCancel_Click reads it to decide whether to ask
      /// before closing. Cell edits and imports leave it unchanged.
      /// </summary>
      private bool                           _Modified         = false;
      /// <summary>
      /// ID handed to the next new row, kept above every ID loaded by EditValue or Import so new
      /// rows get an ID not used by any loaded row.
      /// </summary>
      private int                            _NextEntryID      = 0;

      /// <summary>
      /// Names passed to the name generator when rows are added or renamed; copied in from and back
      /// out to the list's UnallowedNames.
      /// </summary>
      private StringList                     _UnallowedNames   = new StringList();

      /// <summary>
      /// Holds the entries from the last EditValue assignment only for loading the grid; the getter
      /// reads the grid, not this field.
      /// </summary>
      private OutputLineList                 _OutputLineChannels = new OutputLineList();

      private DevExpress.XtraBars.BarButtonItem bBtnImport;
      private DevExpress.XtraBars.BarButtonItem bBtnExport;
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
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
      private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcSwitchOffImpulseIs;
      private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxSwitchOffImpulseIs;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcSwitchedPowerInKW;
      private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditSwitchedPower;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcUse;
      private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditUse;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcPriority;
      private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditPriority;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcPeriodsTimeOut;
      private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditPeriodsTimeOut;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcMinimumCycleDuration;
      private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditMinCycleDuration;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcMinOffTime;
      private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditMinOffTime;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcMaximumOffTime;
      private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditMaxOffTime;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcEmergencyMode;
      private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditEmergencyMode;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcBlockOutput;
      private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditBlockOutput;

      public MaximumMonitorOutputLineListEditorForm()
      {
         //
         // Required for Windows Form Designer support
         //
         this.InitializeComponent();
         // Applied after InitializeComponent so it overrides the header height that resources set.
         this.treeList1.ColumnPanelRowHeight = 20;

         // Must run before EditValue is assigned, because FillComboBox and GetSwitchOffImpulse use
         // these labels.
         this.InitStrings();
      }

      private void InitStrings()
      {
         // Looks up the localized labels in the named resource set of the Sydefen resource
         // assembly.
         System.Resources.ResourceManager rm = new System.Resources.ResourceManager("Sydefen.Resources.Sydefen.Components.MaximumWaechter", Sydefen.Resources.ResUtil.GetAssembly());

         ResXHelper.GetString(rm, "MAXMONITOR_SWITCHOFIMPULSE_ON", ref MAXMONITOR_SWITCHOFIMPULSE_ON);
         ResXHelper.GetString(rm, "MAXMONITOR_SWITCHOFIMPULSE_OFF", ref MAXMONITOR_SWITCHOFIMPULSE_OFF);
      }

      /// <summary>
      /// Each read returns a new list built from the current rows, so the caller never shares
      /// objects with the grid.
      /// </summary>
      public OutputLineList EditValue {
         get { 
            OutputLineList  ssel = new OutputLineList();

            TreeListToOutputLineList(this.treeList1.Nodes, ssel);

            ssel.UnallowedNames = new StringList();
            if (this._UnallowedNames != null)
               ssel.UnallowedNames.AddRange(this._UnallowedNames);

            return (ssel); 
         }
         set {
            // A null assignment is ignored and leaves the grid as it was.
            if(value != null) {
               this._OutputLineChannels.Clear();
               foreach (string i in value.Keys){
                  this._OutputLineChannels.Add(i, (OutputLine)value[i]);
                  // Keys must be integer text; a non-numeric key makes Convert.ToInt32 throw.
                  // Example: keys "3" and "7" with _NextEntryID at 0 leave it at 7, then the
                  // increment below makes it 8.
                  int iID = System.Convert.ToInt32(i);
                  if (iID > this._NextEntryID)
                     this._NextEntryID = iID;
               }
               // Runs even for an empty list, so the next ID is at least one past the previous
               // value.
               this._NextEntryID++;

               // Combo items must exist before rows are built so the cell labels match an item.
               FillComboBox();
               OutputLineListToTreeList(this._OutputLineChannels, this.treeList1);

               _UnallowedNames.Clear();
               if (value.UnallowedNames != null)
                  _UnallowedNames.AddRange(value.UnallowedNames);
            }
         }
      }

      /// <summary>
      /// Adds Off then On as the selectable labels; these exact strings are what
      /// SetSwitchOffImpulse compares against.
      /// </summary>
      private void FillComboBox()
      {
         repositoryItemComboBoxSwitchOffImpulseIs.Properties.Items.Add(MAXMONITOR_SWITCHOFIMPULSE_OFF);
         repositoryItemComboBoxSwitchOffImpulseIs.Properties.Items.Add(MAXMONITOR_SWITCHOFIMPULSE_ON);
      }

      /// <summary>
      /// Clean up any resources being used.
      /// </summary>
      protected override void Dispose( bool disposing )
      {
         // Managed components are released only on an explicit Dispose, not from the finalizer.
         if( disposing )
         {
            if (components != null) 
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }

      #region Vom Windows Form-Designer generierter Code
      /// <summary>
      /// Erforderliche Methode für die Designerunterstützung.
      /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
      /// </summary>
      private void InitializeComponent()
      {
         this.components = new System.ComponentModel.Container();
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MaximumMonitorOutputLineListEditorForm));
         this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
         this.bar1 = new DevExpress.XtraBars.Bar();
         this.btnNew = new DevExpress.XtraBars.BarButtonItem();
         this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
         this.bBtnImport = new DevExpress.XtraBars.BarButtonItem();
         this.bBtnExport = new DevExpress.XtraBars.BarButtonItem();
         this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
         this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
         this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
         this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
         this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
         this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
         this.bar2 = new DevExpress.XtraBars.Bar();
         this.treeList1 = new DevExpress.XtraTreeList.TreeList();
         this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
         this.tcSwitchOffImpulseIs = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemComboBoxSwitchOffImpulseIs = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
         this.tcSwitchedPowerInKW = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemSpinEditSwitchedPower = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.tcUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemSpinEditUse = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.tcPriority = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemSpinEditPriority = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.tcPeriodsTimeOut = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemSpinEditPeriodsTimeOut = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.tcMinimumCycleDuration = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemSpinEditMinCycleDuration = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.tcMinOffTime = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemSpinEditMinOffTime = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.tcMaximumOffTime = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemSpinEditMaxOffTime = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.tcEmergencyMode = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemCheckEditEmergencyMode = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
         this.tcBlockOutput = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemCheckEditBlockOutput = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
         this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxSwitchOffImpulseIs)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditSwitchedPower)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditUse)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPriority)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPeriodsTimeOut)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMinCycleDuration)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMinOffTime)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMaxOffTime)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditEmergencyMode)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBlockOutput)).BeginInit();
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
            this.bBtnImport,
            this.bBtnExport});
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
            new DevExpress.XtraBars.LinkPersistInfo(this.bBtnImport),
            new DevExpress.XtraBars.LinkPersistInfo(this.bBtnExport)});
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
         // bBtnImport
         // 
         resources.ApplyResources(this.bBtnImport, "bBtnImport");
         this.bBtnImport.Id = 5;
         this.bBtnImport.Name = "bBtnImport";
         this.bBtnImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bBtnImport_ItemClick);
         // 
         // bBtnExport
         // 
         resources.ApplyResources(this.bBtnExport, "bBtnExport");
         this.bBtnExport.Id = 6;
         this.bBtnExport.Name = "bBtnExport";
         this.bBtnExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bBtnExport_ItemClick);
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
            this.tcSwitchOffImpulseIs,
            this.tcSwitchedPowerInKW,
            this.tcUse,
            this.tcPriority,
            this.tcPeriodsTimeOut,
            this.tcMinimumCycleDuration,
            this.tcMinOffTime,
            this.tcMaximumOffTime,
            this.tcEmergencyMode,
            this.tcBlockOutput,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
         this.treeList1.Name = "treeList1";
         this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemComboBoxSwitchOffImpulseIs,
            this.repositoryItemSpinEditSwitchedPower,
            this.repositoryItemSpinEditUse,
            this.repositoryItemSpinEditPriority,
            this.repositoryItemSpinEditPeriodsTimeOut,
            this.repositoryItemSpinEditMinCycleDuration,
            this.repositoryItemSpinEditMinOffTime,
            this.repositoryItemSpinEditMaxOffTime,
            this.repositoryItemCheckEditEmergencyMode,
            this.repositoryItemCheckEditBlockOutput});
         this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
         // 
         // tcName
         // 
         resources.ApplyResources(this.tcName, "tcName");
         this.tcName.ColumnEdit = this.repositoryItemTextEditName;
         this.tcName.FieldName = "treeListColumn1";
         this.tcName.Name = "tcName";
         this.tcName.OptionsColumn.AllowMove = false;
         this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
         this.tcName.OptionsColumn.ShowInCustomizationForm = false;
         // 
         // repositoryItemTextEditName
         // 
         resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
         this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
         this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEditName_Validating);
         // 
         // tcSwitchOffImpulseIs
         // 
         resources.ApplyResources(this.tcSwitchOffImpulseIs, "tcSwitchOffImpulseIs");
         this.tcSwitchOffImpulseIs.ColumnEdit = this.repositoryItemComboBoxSwitchOffImpulseIs;
         this.tcSwitchOffImpulseIs.FieldName = "SwitchOffImpulseIs";
         this.tcSwitchOffImpulseIs.Name = "tcSwitchOffImpulseIs";
         // 
         // repositoryItemComboBoxSwitchOffImpulseIs
         // 
         resources.ApplyResources(this.repositoryItemComboBoxSwitchOffImpulseIs, "repositoryItemComboBoxSwitchOffImpulseIs");
         this.repositoryItemComboBoxSwitchOffImpulseIs.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxSwitchOffImpulseIs.Buttons"))))});
         this.repositoryItemComboBoxSwitchOffImpulseIs.Name = "repositoryItemComboBoxSwitchOffImpulseIs";
         // 
         // tcSwitchedPowerInKW
         // 
         resources.ApplyResources(this.tcSwitchedPowerInKW, "tcSwitchedPowerInKW");
         this.tcSwitchedPowerInKW.ColumnEdit = this.repositoryItemSpinEditSwitchedPower;
         this.tcSwitchedPowerInKW.FieldName = "SwitchedPowerInkW";
         this.tcSwitchedPowerInKW.Name = "tcSwitchedPowerInKW";
         // 
         // repositoryItemSpinEditSwitchedPower
         // 
         resources.ApplyResources(this.repositoryItemSpinEditSwitchedPower, "repositoryItemSpinEditSwitchedPower");
         this.repositoryItemSpinEditSwitchedPower.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
         this.repositoryItemSpinEditSwitchedPower.Name = "repositoryItemSpinEditSwitchedPower";
         // 
         // tcUse
         // 
         resources.ApplyResources(this.tcUse, "tcUse");
         this.tcUse.ColumnEdit = this.repositoryItemSpinEditUse;
         this.tcUse.FieldName = "UseInProz";
         this.tcUse.Name = "tcUse";
         // 
         // repositoryItemSpinEditUse
         // 
         resources.ApplyResources(this.repositoryItemSpinEditUse, "repositoryItemSpinEditUse");
         this.repositoryItemSpinEditUse.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
         this.repositoryItemSpinEditUse.Mask.EditMask = resources.GetString("repositoryItemSpinEditUse.Mask.EditMask");
         this.repositoryItemSpinEditUse.Name = "repositoryItemSpinEditUse";
         // 
         // tcPriority
         // 
         resources.ApplyResources(this.tcPriority, "tcPriority");
         this.tcPriority.ColumnEdit = this.repositoryItemSpinEditPriority;
         this.tcPriority.FieldName = "Priority";
         this.tcPriority.Name = "tcPriority";
         // 
         // repositoryItemSpinEditPriority
         // 
         resources.ApplyResources(this.repositoryItemSpinEditPriority, "repositoryItemSpinEditPriority");
         this.repositoryItemSpinEditPriority.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
         this.repositoryItemSpinEditPriority.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
         this.repositoryItemSpinEditPriority.Mask.EditMask = resources.GetString("repositoryItemSpinEditPriority.Mask.EditMask");
         this.repositoryItemSpinEditPriority.Name = "repositoryItemSpinEditPriority";
         // 
         // tcPeriodsTimeOut
         // 
         resources.ApplyResources(this.tcPeriodsTimeOut, "tcPeriodsTimeOut");
         this.tcPeriodsTimeOut.ColumnEdit = this.repositoryItemSpinEditPeriodsTimeOut;
         this.tcPeriodsTimeOut.FieldName = "PeriodsTimeoutInMin";
         this.tcPeriodsTimeOut.Name = "tcPeriodsTimeOut";
         // 
         // repositoryItemSpinEditPeriodsTimeOut
         // 
         resources.ApplyResources(this.repositoryItemSpinEditPeriodsTimeOut, "repositoryItemSpinEditPeriodsTimeOut");
         this.repositoryItemSpinEditPeriodsTimeOut.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
         this.repositoryItemSpinEditPeriodsTimeOut.Mask.EditMask = resources.GetString("repositoryItemSpinEditPeriodsTimeOut.Mask.EditMask");
         this.repositoryItemSpinEditPeriodsTimeOut.Name = "repositoryItemSpinEditPeriodsTimeOut";
         // 
         // tcMinimumCycleDuration
         // 
         resources.ApplyResources(this.tcMinimumCycleDuration, "tcMinimumCycleDuration");
         this.tcMinimumCycleDuration.ColumnEdit = this.repositoryItemSpinEditMinCycleDuration;
         this.tcMinimumCycleDuration.FieldName = "MinimumCycleDuration";
         this.tcMinimumCycleDuration.Name = "tcMinimumCycleDuration";
         // 
         // repositoryItemSpinEditMinCycleDuration
         // 
         resources.ApplyResources(this.repositoryItemSpinEditMinCycleDuration, "repositoryItemSpinEditMinCycleDuration");
         this.repositoryItemSpinEditMinCycleDuration.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
         this.repositoryItemSpinEditMinCycleDuration.Mask.EditMask = resources.GetString("repositoryItemSpinEditMinCycleDuration.Mask.EditMask");
         this.repositoryItemSpinEditMinCycleDuration.Name = "repositoryItemSpinEditMinCycleDuration";
         // 
         // tcMinOffTime
         // 
         resources.ApplyResources(this.tcMinOffTime, "tcMinOffTime");
         this.tcMinOffTime.ColumnEdit = this.repositoryItemSpinEditMinOffTime;
         this.tcMinOffTime.FieldName = "MinimumOffTime";
         this.tcMinOffTime.Name = "tcMinOffTime";
         // 
         // repositoryItemSpinEditMinOffTime
         // 
         resources.ApplyResources(this.repositoryItemSpinEditMinOffTime, "repositoryItemSpinEditMinOffTime");
         this.repositoryItemSpinEditMinOffTime.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
         this.repositoryItemSpinEditMinOffTime.Mask.EditMask = resources.GetString("repositoryItemSpinEditMinOffTime.Mask.EditMask");
         this.repositoryItemSpinEditMinOffTime.Name = "repositoryItemSpinEditMinOffTime";
         // 
         // tcMaximumOffTime
         // 
         resources.ApplyResources(this.tcMaximumOffTime, "tcMaximumOffTime");
         this.tcMaximumOffTime.ColumnEdit = this.repositoryItemSpinEditMaxOffTime;
         this.tcMaximumOffTime.FieldName = "MaximumOffTime";
         this.tcMaximumOffTime.Name = "tcMaximumOffTime";
         // 
         // repositoryItemSpinEditMaxOffTime
         // 
         resources.ApplyResources(this.repositoryItemSpinEditMaxOffTime, "repositoryItemSpinEditMaxOffTime");
         this.repositoryItemSpinEditMaxOffTime.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
         this.repositoryItemSpinEditMaxOffTime.Mask.EditMask = resources.GetString("repositoryItemSpinEditMaxOffTime.Mask.EditMask");
         this.repositoryItemSpinEditMaxOffTime.Name = "repositoryItemSpinEditMaxOffTime";
         // 
         // tcEmergencyMode
         // 
         resources.ApplyResources(this.tcEmergencyMode, "tcEmergencyMode");
         this.tcEmergencyMode.ColumnEdit = this.repositoryItemCheckEditEmergencyMode;
         this.tcEmergencyMode.FieldName = "Emergency Mode";
         this.tcEmergencyMode.Name = "tcEmergencyMode";
         // 
         // repositoryItemCheckEditEmergencyMode
         // 
         resources.ApplyResources(this.repositoryItemCheckEditEmergencyMode, "repositoryItemCheckEditEmergencyMode");
         this.repositoryItemCheckEditEmergencyMode.Name = "repositoryItemCheckEditEmergencyMode";
         // 
         // tcBlockOutput
         // 
         resources.ApplyResources(this.tcBlockOutput, "tcBlockOutput");
         this.tcBlockOutput.ColumnEdit = this.repositoryItemCheckEditBlockOutput;
         this.tcBlockOutput.FieldName = "BlockOutput";
         this.tcBlockOutput.Name = "tcBlockOutput";
         // 
         // repositoryItemCheckEditBlockOutput
         // 
         resources.ApplyResources(this.repositoryItemCheckEditBlockOutput, "repositoryItemCheckEditBlockOutput");
         this.repositoryItemCheckEditBlockOutput.Name = "repositoryItemCheckEditBlockOutput";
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
         // MaximumMonitorOutputLineListEditorForm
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
         this.Name = "MaximumMonitorOutputLineListEditorForm";
         ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxSwitchOffImpulseIs)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditSwitchedPower)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditUse)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPriority)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditPeriodsTimeOut)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMinCycleDuration)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMinOffTime)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMaxOffTime)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditEmergencyMode)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBlockOutput)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }
      #endregion

      private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
         try{
            // Builds the default name for the new row from the name column, the base name resource
            // and the unallowed names, with "000" passed as the number pattern.
            string entry = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.EC_DMX_OUT_OUTPUT_NAME, _UnallowedNames, "000");
            SharedPropertyID ssid = new SharedPropertyID(Guid.Empty);
            
            // Values follow the column order: name, impulse Off, power 10, usage 50, priority 1,
            // four zero times, emergency, block and in-use false, an empty SPID, then the next ID.
            DevExpress.XtraTreeList.Nodes.TreeListNode newNode = treeList1.AppendNode(new object[] {entry, GetSwitchOffImpulse("false"), 10, 50, 1, 0, 0, 0, 0, false, false, false, ssid, this._NextEntryID }, null);

            // Advanced only after the row exists, so a failed append does not use up an ID.
            _NextEntryID++;
            treeList1.FocusedNode = newNode; 
            _Modified = true;
         }catch(Exception ex){
            MsgBoxes.Error(ex.Message);
            SimpleTrace.Error(ex.ToString());
         }
      }

      private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
         try{
            if (treeList1.FocusedNode != null){
               // Removes only the focused row; with no focus nothing happens and _Modified stays
               // unchanged.
               treeList1.Nodes.Remove(treeList1.FocusedNode);
               _Modified = true;
            }
         }catch(Exception ex){
            MsgBoxes.Error(ex.Message);
            SimpleTrace.Error(ex.ToString());
         }
      }

      /// <summary>
      /// Only the given node collection is walked, not children; rows are added at top level, so
      /// this covers all of them.
      /// </summary>
      public void TreeListToOutputLineList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, OutputLineList ssel)
      {
         foreach (DevExpress.XtraTreeList.Nodes.TreeListNode nd in nodes){
            OutputLine ssc = new OutputLine();
            // Each row is converted inside its own try, so a row whose cell holds the wrong type
            // is logged and left out while the others are still returned.
            try{
               // A null name keeps the OutputLine default name.
               string name = (string)nd.GetValue(tcName.AbsoluteIndex);
               if (name != null)
                  ssc.Name = name;

               ssc.SPID             = (SharedPropertyID)nd.GetValue(tcSPID.AbsoluteIndex);
               ssc.ID               = (int)nd.GetValue(tlcID.AbsoluteIndex);

               ssc.BlockOutput      = (bool)nd.GetValue(tcBlockOutput.AbsoluteIndex);
               ssc.EmergencyMode    = (bool)nd.GetValue(tcEmergencyMode);
               ssc.MaximumOffTime   = Convert.ToDouble(nd.GetValue(tcMaximumOffTime));
               ssc.MinimumCycleDuration = Convert.ToDouble(nd.GetValue(tcMinimumCycleDuration));
               ssc.MinimumOffTime   = Convert.ToDouble(nd.GetValue(tcMinOffTime));
               ssc.PeriodsTimeout   = Convert.ToDouble(nd.GetValue(tcPeriodsTimeOut));
               ssc.Priority         = Convert.ToDouble(nd.GetValue(tcPriority));
               ssc.SwitchOffImpulsIs= SetSwitchOffImpulse((string)nd.GetValue(tcSwitchOffImpulseIs));
               ssc.SwitchedPower    = Convert.ToDouble(nd.GetValue(tcSwitchedPowerInKW));
               ssc.Usage            = Convert.ToDouble(nd.GetValue(tcUse.AbsoluteIndex));

               // The result is keyed by the ID as text, matching the integer keys that the
               // EditValue setter parses.
               ssel.Add(ssc.ID.ToString(), ssc);
            }catch (Exception ex){
               SimpleTrace.Error(ex.ToString());
            }
         }
      }

      /// <summary>
      /// Replaces all rows; the grid is cleared before sorting, so a failing sort leaves it empty.
      /// </summary>
      public void OutputLineListToTreeList(OutputLineList ssel, DevExpress.XtraTreeList.TreeList tl)
      {
         treeList1.Nodes.Clear();
         this.treeList1.SuspendLayout();

         ArrayList arrList = new ArrayList();
         foreach (string key in ssel.Keys){
            OutputLine ssc = (OutputLine)ssel[key];
            arrList.Add(ssc);
         }

         // Sorting uses the CompareStringsWithDigits comparer on the OutputLine objects, which
         // fixes the row order shown.
         IComparer cmpr = new CompareStringsWithDigits();
         arrList.Sort(cmpr);

         for(int i = 0; i < arrList.Count; i++){
            OutputLine ssc = (OutputLine)arrList[i];

            // Same fourteen-value column order as in btnNew_ItemClick; GetInUse fills the
            // read-only in-use column, and -1 places each row at top level.
            treeList1.AppendNode(new object[] { ssc.Name, GetSwitchOffImpulse(ssc.SwitchOffImpulsIs), ssc.SwitchedPower, ssc.Usage, ssc.Priority, ssc.PeriodsTimeout, ssc.MinimumCycleDuration, ssc.MinimumOffTime, ssc.MaximumOffTime, ssc.EmergencyMode, ssc.BlockOutput, ssc.GetInUse(), ssc.SPID, ssc.ID }, -1);
         }
         this.treeList1.ResumeLayout();
         this.treeList1.Refresh();
      }

      /// <summary>
      /// Maps stored flag text to a combo label: "true" in any letter case gives On; anything else,
      /// null included, gives Off.
      /// </summary>
      private string GetSwitchOffImpulse(string SwitchOffImpulse)
      {
         string ret = MAXMONITOR_SWITCHOFIMPULSE_OFF;
         if (String.Equals(SwitchOffImpulse, "true", StringComparison.InvariantCultureIgnoreCase))
            ret = MAXMONITOR_SWITCHOFIMPULSE_ON;

         return ret;
      }

      /// <summary>
      /// Reverse of GetSwitchOffImpulse: only the exact On label, ignoring case, gives "True"; any
      /// other label or an empty cell gives "False". Example: stored "TRUE" shows as On and is
      /// written back as "True".
      /// </summary>
      private string SetSwitchOffImpulse(string SwitchOffImpulse)
      {
         string ret = "False";
         if (String.Equals(SwitchOffImpulse, MAXMONITOR_SWITCHOFIMPULSE_ON, StringComparison.InvariantCultureIgnoreCase))
            ret = "True";

         return ret;
      }

      private void btnCancel_Click(object sender, EventArgs e)
      {
         try{
            // Without New or Delete since loading, the form closes as Cancel without asking.
            if (_Modified){
               System.Windows.Forms.DialogResult dr = DataChanged.CheckYesNo(this);
               // A Yes answer closes as Cancel; any other answer closes as OK, the same result the
               // OK button gives.
               if (dr == DialogResult.Yes){
                  this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
               }else{
                  this.DialogResult = System.Windows.Forms.DialogResult.OK;
               }
            }else{
               this.DialogResult = DialogResult.Cancel;
            }
         }catch (Exception ex){
            SimpleTrace.Error(ex.ToString());
         }
      }

      private void repositoryItemTextEditName_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         try{
            // The typed text is passed to GenerateChannelName together with the unallowed names,
            // and the editor value is replaced with its result before the cell is committed.
            string name = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
            ((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, tcName.AbsoluteIndex, name, InvisibleRes.EC_DMX_OUT_OUTPUT_NAME, this._UnallowedNames, "000");
         }catch(Exception ex){
            SimpleTrace.Error(ex.ToString());
         }
      }

      private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
      {
         int focusedColumn = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
         // The in-use column is filled from GetInUse and cannot be edited; other columns still
         // open their editors.
         if (focusedColumn == this.tcInUse.AbsoluteIndex)
            e.Cancel = true;
      }

      private void bBtnImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
         try{
            OpenFileDialog ofDialog = new OpenFileDialog();
            if(ofDialog.ShowDialog() == DialogResult.OK){
               // A file that does not deserialize to an OutputLineList gives null here and leaves
               // the grid untouched; read errors are only logged.
               object retVal = SerializationFunctions.DeserializeObjectFromFile(ofDialog.FileName, typeof(OutputLineList));
               OutputLineList retOutputLine = retVal as OutputLineList;
               if(retOutputLine != null){
                  // An import does not set _Modified; _NextEntryID is moved past the highest
                  // imported ID so rows added afterwards get an unused ID.
                  this.OutputLineListToTreeList(retOutputLine, this.treeList1);
                  foreach (string key in retOutputLine.Keys){
                     OutputLine imported = retOutputLine[key];
                     // Example: imported IDs 4 and 9 with _NextEntryID at 6 leave it at 10.
                     if (imported.ID >= this._NextEntryID)
                        this._NextEntryID = imported.ID + 1;
                  }
               }
            }
         }catch(Exception ex){
            SimpleTrace.Error(ex.ToString());
         }
      }

      /// <summary>
      /// Last chosen export folder, preselected the next time the folder dialog opens.
      /// </summary>
      private string ExportPath = String.Empty;
      private void bBtnExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
         ExportPath = GetFolderFromDialog();

         // A cancelled dialog returns an empty path, so nothing is exported; the file name inside
         // the folder is always the same.
         if (!String.IsNullOrEmpty(ExportPath))
            ExportOutputLines(System.IO.Path.Combine(ExportPath, "MaxMonitorChannelExport.xml"));
      }


      private void ExportOutputLines(string ExportFileName)
      {
         try{
            OutputLineList ssel = new OutputLineList();
            // Exports the current rows, unsaved edits included, using the same conversion as the
            // EditValue getter.
            TreeListToOutputLineList(this.treeList1.Nodes, ssel);

            SerializationFunctions.SerializeObjectToFile(ExportFileName, ssel);
         }catch(Exception ex){
            SimpleTrace.Error(ex.ToString());
         }
      }

      private string GetFolderFromDialog()
      {
         string retFile = string.Empty;
         using (FolderBrowserDialog dialog = new FolderBrowserDialog()){
            dialog.SelectedPath = ExportPath;

            // Any result but OK returns the empty string, which the export handler treats as
            // cancel.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK){
               retFile = dialog.SelectedPath;
            }
         }

         return retFile;
      }
   }
}
