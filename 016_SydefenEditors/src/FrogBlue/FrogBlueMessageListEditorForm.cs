/*
 * Edits a list of FrogBlue messages and types in a flat tree list inside a dialog. The EditValue
 * setter clones the caller's entries into the form and fills the grid, and the getter rebuilds a
 * new list from the grid rows. Import connects through FrogBlueWrapper and reads messages, global
 * types and per-room types. Entries the grid already knows keep their ID, while new ones get one
 * from _NextEntryID; the grid is then replaced with the result. The grid's column order is the
 * contract between the row arrays written by FrogBlueMessagesToTreeList and the cells read back by
 * TreeListToFrogBlueMessageList.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Threading;
using Sydefen.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Utils.Sorting;
using Sydefen.Definitions.Common;
using System.Collections.Generic;
using Dart.Snmp;
using Sydefen.ComponentUtils.FrogBlue;

using Sydefen.Definitions.FrogBlue;

namespace Sydefen.Editors.FrogBlue
{
  public class FrogBlueMessageListEditorForm : DevExpress.XtraEditors.XtraForm
  {
    private System.ComponentModel.IContainer components;
    private DevExpress.XtraBars.Bar bar2;
    private DevExpress.XtraTreeList.TreeList treeList1;
    private DevExpress.XtraEditors.SimpleButton btnOkay;
    private DevExpress.XtraEditors.SimpleButton btnCancel;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
    /// <summary>
    /// Next ID for an imported entry with no known ID. The EditValue setter raises it one past the
    /// highest existing key, and GetChannelId post-increments it, so IDs given out during one
    /// session do not repeat.
    /// </summary>
    private int _NextEntryID = 0;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
    private SnmpVersion _Version;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
    private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDeviceId;
    private DevExpress.XtraBars.BarManager barManager1;
    private DevExpress.XtraBars.Bar bar1;
    private DevExpress.XtraBars.BarButtonItem btnHelp;
    private DevExpress.XtraBars.BarButtonItem barButtonItem1;
    private DevExpress.XtraBars.BarButtonItem barButtonItem2;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private ConnectionConfig _Connection;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcRoom;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcIsShutterMessage;
    private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
    private string _StructureJson;
    /// <summary>
    /// Read by btnCancel_Click to decide whether to ask the user before the dialog closes.
    /// </summary>
    private bool _Modified;
    
    /// <summary>
    /// Names passed from the incoming list to the outgoing one through EditValue; the form does not
    /// otherwise consult them.
    /// </summary>
    private StringList _UnallowedNames = new StringList();

    private Dictionary<string, string> _Mibs = new Dictionary<string, string>();
    /// <summary>
    /// Holds the clones made in the EditValue setter, so grid edits do not work directly on the
    /// caller's message objects.
    /// </summary>
    private FrogBlueMessageList _EntryList = new FrogBlueMessageList();


    /// <summary>
    /// Konstruktor
    /// </summary>
    public FrogBlueMessageListEditorForm()
    {
      // Required for Windows Form Designer support
      InitializeComponent();
    }

    /// <summary>
    /// EditValue
    /// </summary>
    public FrogBlueMessageList EditValue
    {
      get
      {
        // Each read builds a new list from the current grid rows, so the result reflects edits and
        // imports rather than the list originally assigned.
        FrogBlueMessageList ssel = new FrogBlueMessageList();
        ssel.Connection = this._Connection;
        TreeListToFrogBlueMessageList(treeList1.Nodes, ssel);
        ssel.UnallowedNames = new StringList();
        if (_UnallowedNames != null)
        {
          ssel.UnallowedNames.AddRange(_UnallowedNames);
        }
        return ssel; 
      }
      set
      {
        // A null assignment is ignored and the form keeps whatever it already shows.
        if (value != null)
        {
          _Connection = value.Connection;
          _EntryList.Clear();
          _EntryList.Connection = value.Connection;
          foreach (string key in value.Keys)
          {
            _EntryList.Add(key, (FrogBlueMessage)value[key].Clone());

            // Every key must parse as an integer, or Convert.ToInt32 throws. For keys "3" and "7"
            // the loop leaves _NextEntryID at 7, and the increment below makes it 8.
            int sKeyInt = System.Convert.ToInt32(key);
            if (sKeyInt > _NextEntryID)
            {
              _NextEntryID = sKeyInt;
            }
          }
          // With an empty list this moves _NextEntryID from 0 to 1, so imported IDs start at 1.
          _NextEntryID++;
          // Fills the grid only after all clones are in _EntryList.
          FrogBlueMessagesToTreeList(_EntryList, treeList1); 
          _UnallowedNames.Clear();
          if (value.UnallowedNames != null)
          {
            _UnallowedNames.AddRange(value.UnallowedNames);
          }
        }
      }
    }

    #region InitializeComponent

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrogBlueMessageListEditorForm));
      this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
      this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
      this.bar2 = new DevExpress.XtraBars.Bar();
      this.treeList1 = new DevExpress.XtraTreeList.TreeList();
      this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.tcRoom = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tcIsShutterMessage = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
      this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repositoryItemSpinEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
      this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
      this.bar1 = new DevExpress.XtraBars.Bar();
      this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
      this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
      this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
      this.SuspendLayout();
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
            this.tcRoom,
            this.tcType,
            this.tcIsShutterMessage,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
      this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
      this.treeList1.Name = "treeList1";
      this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
      this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemSpinEditDeviceId,
            this.repositoryItemCheckEdit1});
      this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
      // 
      // tcName
      // 
      resources.ApplyResources(this.tcName, "tcName");
      this.tcName.ColumnEdit = this.repositoryItemTextEditName;
      this.tcName.FieldName = "treeListColumn1";
      this.tcName.Name = "tcName";
      this.tcName.OptionsColumn.AllowEdit = false;
      this.tcName.OptionsColumn.AllowMove = false;
      this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
      this.tcName.OptionsColumn.ReadOnly = true;
      this.tcName.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemTextEditName
      // 
      resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
      this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
      this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repItemTextEditName_Validating);
      // 
      // tcRoom
      // 
      resources.ApplyResources(this.tcRoom, "tcRoom");
      this.tcRoom.FieldName = "Room";
      this.tcRoom.Name = "tcRoom";
      this.tcRoom.OptionsColumn.AllowEdit = false;
      this.tcRoom.OptionsColumn.ReadOnly = true;
      // 
      // tcType
      // 
      resources.ApplyResources(this.tcType, "tcType");
      this.tcType.FieldName = "Type";
      this.tcType.Name = "tcType";
      this.tcType.OptionsColumn.AllowEdit = false;
      this.tcType.OptionsColumn.ReadOnly = true;
      // 
      // tcIsShutterMessage
      // 
      resources.ApplyResources(this.tcIsShutterMessage, "tcIsShutterMessage");
      this.tcIsShutterMessage.ColumnEdit = this.repositoryItemCheckEdit1;
      this.tcIsShutterMessage.FieldName = "Is shutter message";
      this.tcIsShutterMessage.Name = "tcIsShutterMessage";
      // 
      // repositoryItemCheckEdit1
      // 
      resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
      this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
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
      // repositoryItemSpinEditDeviceId
      // 
      resources.ApplyResources(this.repositoryItemSpinEditDeviceId, "repositoryItemSpinEditDeviceId");
      this.repositoryItemSpinEditDeviceId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
      this.repositoryItemSpinEditDeviceId.Name = "repositoryItemSpinEditDeviceId";
      // 
      // repositoryItemComboBox1
      // 
      resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
      this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
      this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
      this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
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
      this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick_1);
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
      // FrogBlueMessageListEditorForm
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
      this.Name = "FrogBlueMessageListEditorForm";
      ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion 

    #region event handlers
  
    /// <summary>
    /// Normalizes typed names: "Grüne Tür_1" becomes "grüne tür_1", then "grüne-tür-1", then
    /// "gruene-tuer-1", which passes the character check below.
    /// </summary>
    private void repItemTextEditName_EditValueChanging(object sender, ChangingEventArgs e)
    {
      DevExpress.XtraEditors.TextEdit sTextEdit = ((DevExpress.XtraEditors.TextEdit)sender);
      string sNewText = (string)e.NewValue;
      sNewText = sNewText.ToLower();
      sNewText = sNewText.Replace(" ", "-");
      sNewText = sNewText.Replace("_", "-");
      sNewText = sNewText.Replace("ü", "ue");
      sNewText = sNewText.Replace("ä", "ae");
      sNewText = sNewText.Replace("ö", "oe");
      sNewText = sNewText.Replace("ß", "ss");
      
      // Any character other than a digit, a lowercase letter, '^' or '-' counts as a match. For
      // example, "a.b" is rejected because of the dot.
      System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex("[^0-9a-z^-]");
      System.Text.RegularExpressions.MatchCollection matches = regex.Matches(sNewText);

      if (matches.Count > 0)
      {
        // Cancelling keeps the editor's previous value instead of writing the rejected text.
        e.Cancel = true;                        // Unzulässiger String kann nicht geschrieben werden
      }
      else
      {
        // Only rewrites the value when normalization actually changed it, so text that is already
        // valid passes through untouched.
        if (!sNewText.Equals(e.NewValue))        // Sind "newvalue" und "newtext" identisch?  wenn nicht, formatierung automatisch aus "newText"
        {
          e.NewValue = sNewText;      

        }
      }        
    }

    

    #endregion



    #region Datenexport



    private string GetTypeStringValue(CommandType type)
    {
      // Enum values other than Message and Type map to an empty string.
      string sRet = string.Empty;
      switch(type)
      {
        case CommandType.Message:
          sRet = Sydefen.Resources.InvisibleRes.ENUM_FROGBLUE_MESSAGE;
          break;
        case CommandType.Type:
          sRet = Sydefen.Resources.InvisibleRes.ENUM_FROGBLUE_TYPE;
          break;
      }
      return sRet;
    }


    private CommandType GetTypeEnumValue(string sValue)
    {
      // Any string that matches neither resource value, including an empty one, falls back to
      // Message.
      CommandType eType = CommandType.Message;
      if (sValue == Sydefen.Resources.InvisibleRes.ENUM_FROGBLUE_MESSAGE)
      {
        eType = CommandType.Message;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_FROGBLUE_TYPE)
      {
        eType = CommandType.Type;
      }
      return eType;
    }


    /// <summary>
    /// TreeListToFrogBlueMessageList
    /// </summary>
    /// <param name="nodes"></param>
    /// <param name="ssel"></param>
    public void TreeListToFrogBlueMessageList(TreeListNodes nodes, FrogBlueMessageList ssel)
    {
      // Only the given node level is walked; child nodes are not visited. Each entry is stored
      // under its ID as a string.
      foreach (TreeListNode node in nodes)
      {
        FrogBlueMessage sNodeValue = new FrogBlueMessage();
        try
        {
          string sName = (string)node.GetValue(tcName.AbsoluteIndex);
          if (sName != null)
          {
            sNodeValue.Name = sName;
          }
          sNodeValue.SPID = ((Sydefen.Definitions.IDs.SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex));
          // A null or non-int ID cell throws here. The catch below logs it and skips that row, so
          // the row is missing from the result.
          sNodeValue.ID = (int)node.GetValue(tlcID.AbsoluteIndex);

          // Convert.ToString turns a null cell into an empty string, which overrides the guarded
          // assignment above.
          sNodeValue.Name = System.Convert.ToString(node.GetValue(tcName.AbsoluteIndex));
          sNodeValue.Room = System.Convert.ToString(node.GetValue(tcRoom.AbsoluteIndex));
          sNodeValue.Type = GetTypeEnumValue(System.Convert.ToString(node.GetValue(tcType.AbsoluteIndex)));
          sNodeValue.IsShutter = System.Convert.ToBoolean(node.GetValue(tcIsShutterMessage.AbsoluteIndex));
          ssel.Add(sNodeValue.ID.ToString(), sNodeValue);
        }
        catch(Exception ex)
        {
          SimpleTrace.Error(ex.ToString());
        }
      }
    }

    /// <summary>
    /// FrogBlueMessagesToTreeList
    /// </summary>
    /// <param name="ssel"></param>
    /// <param name="tl"></param>
    public void FrogBlueMessagesToTreeList(FrogBlueMessageList ssel, TreeList tl)
    {
      // Clearing first makes this a full replacement of the grid, not a merge.
      this.treeList1.Nodes.Clear();
      this.treeList1.SuspendLayout();
      ArrayList sEnties = new ArrayList();
      foreach (string sKey in ssel.Keys)
      {
        FrogBlueMessage sObject = ssel[sKey];
        sEnties.Add(sObject);
      }

      IComparer sComparer = new CompareStringsWithDigits();
      // Entries are ordered by CompareStringsWithDigits before display, so grid order does not
      // follow key order.
      sEnties.Sort(sComparer);
      for (int i = 0; i < sEnties.Count; i++)
      {
        FrogBlueMessage sObject = (FrogBlueMessage)sEnties[i];
        // The values must stay in the same order as treeList1.Columns: Name, Room, Type, shutter
        // flag, in-use, SPID, ID. TreeListToFrogBlueMessageList reads them back by those columns'
        // indexes, so reordering either side breaks the round trip.
        treeList1.AppendNode(new object[] {
        sObject.Name,
        sObject.Room,
        GetTypeStringValue(sObject.Type),
        sObject.IsShutter,
        sObject.GetInUse(),
        sObject.SPID,
        sObject.ID
        }, -1);
      }
      this.treeList1.ResumeLayout();
      this.treeList1.Refresh();
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      try
      {
        // btnCancel also carries DialogResult.Cancel, but this handler sets the final result:
        // answering Yes discards with Cancel, while any other answer closes with OK and keeps the
        // changes.
        if (_Modified)
        {
          DialogResult eRet = DataChanged.CheckYesNo(this);
          if (eRet == DialogResult.Yes)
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
        MsgBoxes.Error(ex.Message);
        SimpleTrace.Error(ex.ToString());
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
    #endregion

    private void Import()
    {
      // Known IDs are collected from the current grid before the device is queried, so re-imported
      // entries keep their IDs.
      FrogBlueWrapper frogBlueWrapper = new FrogBlueWrapper(_Connection);
      FrogBlueMessageList list = new FrogBlueMessageList();
      List<string> erg = new List<string>(); // bereits abgefragte einträge (Kommen evtl. an mehreren stellen im baum vor)
      Dictionary<String, int> oldIds = new Dictionary<string, int>(); // Vorhandene IDs aus dem aktuellen Eintrag
      Dictionary<String, int> oldIdb = new Dictionary<string, int>();

      FrogBlueMessageList ssel = new FrogBlueMessageList();

      TreeListToFrogBlueMessageList(this.treeList1.Nodes, ssel);
      foreach(FrogBlueMessage sNodeValue in ssel.Values)
      {
        if (sNodeValue.Type == CommandType.Message)
        {
          if (!oldIds.ContainsKey(sNodeValue.Name))
          {
            oldIds.Add(sNodeValue.Name, sNodeValue.ID);
          }
        }
        else if (sNodeValue.Type == CommandType.Type)
        {
          // Type entries are keyed by room and name joined with a newline, or by name alone when
          // the room is empty. Global types use the bare name, and room types use the joined key.
          string sKey = string.IsNullOrEmpty(sNodeValue.Room) ? sNodeValue.Name : sNodeValue.Room + "\n" + sNodeValue.Name;
          if (sNodeValue.Type == CommandType.Type && !oldIdb.ContainsKey(sKey))
          {
            oldIdb.Add(sKey, sNodeValue.ID);
          }
        }
      }

      string error;
      // Close runs after both the success and the failure branch; only an exception thrown by Init
      // itself would skip it.
      if (frogBlueWrapper.Init(false, out error))
      { //Eine Verbindung besteht,
        try
        {
          List<String> rooms; // Alle räume die Abgefragt werden müssen
          List<String> channels; // Message der eigenen Raums
          List<String> types; // Type der eigenen Raums
          Thread.Sleep(200); // Sonst hängt sich die Anwendung weil forgblue noch nicht fertig ist.--> mal willkürlich getestet

          #region Abfrage Message (Hauptliste)
          if (frogBlueWrapper.GetMessages(out channels, out error))
          {
            // dims counts skipped suffix entries and dopps counts duplicate names; neither count
            // is used afterwards.
            int dims = 0;
            int dopps = 0;

            foreach (string channel in channels)
            {
              try
              {
                // Dims und Werten Topics überspringen
                if (channel.ToLower().EndsWith("-dim") || channel.ToLower().EndsWith("-dimmen") || channel.ToLower().EndsWith("-wert") || channel.ToLower().EndsWith("-value"))
                {
                  dims++;
                  continue;
                }

                // erg is shared by all three passes, so a name already imported in an earlier pass
                // is skipped in a later one.
                if (!erg.Contains(channel))
                {
                  erg.Add(channel);
                  FrogBlueMessage node = new FrogBlueMessage();
                  node.ID = GetChannelId(channel, oldIds);
                  node.Name = channel;
                  node.Type = CommandType.Message;
                  node.Room = "";
                  list.AddCandidate(node);
                }
                else
                {
                  dopps++;
                }
              }
              catch
              {
              }
            }
          }
          #endregion
          #region Abfrage Type (Hauptliste)
          if (frogBlueWrapper.GetTypes(out types, out error))
          {

            foreach (string type in types)
            {
              try
              {
                // Dims und Werten Topics überspringen
                if (type.ToLower().EndsWith("-dim") || type.ToLower().EndsWith("-dimmen") || type.ToLower().EndsWith("-wert") || type.ToLower().EndsWith("-value"))
                {
                  continue;
                }

                // A global type whose name was already imported as a message is dropped here
                // without being counted.
                if (!erg.Contains(type))
                {
                  erg.Add(type);
                  FrogBlueMessage node = new FrogBlueMessage();
                  node.ID = GetChannelId(type, oldIdb);
                  node.Name = type;
                  node.Type = CommandType.Type;
                  node.Room = "";

                  list.AddCandidate(node);
                }
              }
              catch
              {
              }
            }
          }
          #endregion
          #region Räume abfragen
          if (frogBlueWrapper.GetRooms(out rooms, out error))
          {
            foreach (string strRoom in rooms)
            {

              if (frogBlueWrapper.GetTypes(out types, out error, strRoom))
              {
                foreach (string type in types)
                {
                  try
                  {
                    // Dims und Werten Topics überspringen
                    if (type.ToLower().EndsWith("-dim") || type.ToLower().EndsWith("-dimmen") || type.ToLower().EndsWith("-wert") || type.ToLower().EndsWith("-value"))
                    {
                      continue;
                    }

                    // The dedup key joins room and type with no separator, while the ID key below
                    // uses a newline.
                    if (!erg.Contains(strRoom + type))
                    {
                      erg.Add(strRoom + type);
                      FrogBlueMessage node = new FrogBlueMessage();
                      // IDs are looked up by room and name. A known entry reuses its stored ID,
                      // while an unknown one draws a fresh ID.
                      node.ID = GetChannelId(strRoom + "\n" + type, oldIdb);
                      node.Name = type;
                      node.Type = CommandType.Type;
                      node.Room = strRoom;

                      list.AddCandidate(node);
                    }
                  }
                  catch
                  {
                  }
                }
              }
            }
          }
          #endregion
          // The grid is replaced by the imported list only, so rows the device no longer reports
          // disappear. If any step throws, the catch below leaves the grid unchanged.
          FrogBlueMessagesToTreeList(list, this.treeList1);

        }
        catch (Exception ex)
        {
          MsgBoxes.Error("FrogBlue Channel Editor - Eception during request: " + ex.Message);
        }
      }
      else //Error connecting to stick
      {
        MsgBoxes.Error("FrogBlue Channel Editor - Error connecting to frog blue stick: " + error);
      }
      frogBlueWrapper.Close();
    }
     

    /// <summary>
    /// With oldIds {"light": 4} and _NextEntryID 9, "light" returns 4, "fan" returns 9, and
    /// _NextEntryID becomes 10.
    /// </summary>
    private int GetChannelId(string name, Dictionary<string, int> oldIds)
    {
      if (oldIds.ContainsKey(name))
      {
        return oldIds[name];
      }
      return _NextEntryID++;
    }

    private void bbDelete_ItemClick(object sender, ItemClickEventArgs e)
    {
      try
      {
        // Commits a pending cell edit before the focused row is removed.
        treeList1.PostEditor();
        if (treeList1.FocusedNode != null)
        {
          treeList1.DeleteNode(treeList1.FocusedNode);
        }
      }
      catch(Exception ex)
      {              
        SimpleTrace.Error(ex.ToString());
      }
    }

    private void bbImport_ItemClick(object sender, ItemClickEventArgs e)
    {
      this.Import();
    }

    private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
    {
      TreeListNode sFocNode = treeList1.FocusedNode;
      int sFocusedColumn = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
    }

    private System.Collections.Generic.List<string> GetAllNodeNames()
    {
      List<TreeListNode> plainList = FlattenBreath(this.treeList1);
      System.Collections.Generic.List<string> sRetList = new System.Collections.Generic.List<string>();
      foreach (TreeListNode node in plainList)
      {
        // A null name is collected like any other value, so the list may contain null.
        string sName = (string)node.GetValue(tcName.AbsoluteIndex);
        if (!sRetList.Contains(sName))
        {
          sRetList.Add(sName);
        }
      }
      return sRetList;

    }

    private void repItemTextEditName_Validating(object sender, CancelEventArgs e)
    {
      DevExpress.XtraEditors.TextEdit sTextEdit = ((DevExpress.XtraEditors.TextEdit)sender);
      System.Collections.Generic.List<string> sNameList = GetAllNodeNames();
      // Validation fails when the typed text equals any name already present in the tree, which
      // blocks duplicate names.
      if (sNameList.Contains(sTextEdit.Text)) 
      {
        e.Cancel = true;
      }


    }
    /// <summary>
    /// Visits nodes breadth-first: all root nodes first in order, then their children level by
    /// level. Null entries are skipped.
    /// </summary>
    public static List<TreeListNode> FlattenBreath(TreeList tree)
    {
      List<TreeListNode> plainList = new List<TreeListNode>();
      Queue<TreeListNode> queue = new Queue<TreeListNode>();
      foreach (TreeListNode node in tree.Nodes)
      {
        queue.Enqueue(node);
      }
      while (queue.Count > 0)
      {
        TreeListNode node = queue.Dequeue();
        if (node != null)
        {
          plainList.Add(node);

          if ((node.Nodes != null) && (node.Nodes.Count > 0))
          {
            foreach (TreeListNode child in node.Nodes)
            {
              queue.Enqueue(child);
            }
          }
        }
      } return plainList;
    }

    private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
    {
      Import();
    }

    private void barButtonItem2_ItemClick_1(object sender, ItemClickEventArgs e)
    {

      // Clears both the grid and the working copy. _NextEntryID is not reset, so later imports
      // keep counting upward.
      treeList1.Nodes.Clear();
      _EntryList.Clear();
    }

  }

}
