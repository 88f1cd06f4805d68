/*
 * Edits a list of Voxnet resource items (users, amplifiers/rooms and sources), one item per root
 * row of a tree list. Setting EditValue clones the incoming items into a working copy, works out
 * the next free numeric ID and fills the tree. Reading EditValue builds a new list from whatever
 * rows the tree holds at that moment. Import opens a Voxnet connection using the connection taken
 * from EditValue and waits on flags that voxnet_OnEventReceived sets as messages arrive. It then
 * turns the collected users, rooms and sources into items, using GetId to keep the IDs of items
 * already in the working copy, and replaces the tree rows with them.
 */
using DevExpress.XtraEditors;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Sydefen.Editors.Voxnet
{
  /// <summary>
  /// Dialog form: btnOkay closes with DialogResult.OK, and btnCancel_Click picks the result
  /// depending on _Modified.
  /// </summary>
  public class VoxnetResourceItemListEditorForm : XtraForm
  {
    private IContainer components = null;
    private DevExpress.XtraBars.BarManager barManager1;
    private DevExpress.XtraBars.BarDockControl barDockControlTop;
    private DevExpress.XtraBars.BarDockControl barDockControlBottom;
    private DevExpress.XtraBars.BarDockControl barDockControlLeft;
    private DevExpress.XtraBars.BarDockControl barDockControlRight;
    private DevExpress.XtraBars.Bar bar1;
    private DevExpress.XtraBars.Bar bar2;
    private DevExpress.XtraTreeList.TreeList treeList1;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditResourceItemId;
    private SimpleButton btnOkay;
    private SimpleButton btnCancel;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
    private DevExpress.XtraBars.BarButtonItem btnHelp;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
    private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
    private DevExpress.XtraBars.BarButtonItem barButtonItem1;
    private DevExpress.XtraBars.BarButtonItem barButtonItem2;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcLightName;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditResourceItemName;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcLightNumber;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcResourceItemName;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcResourceItemId;
    private DevExpress.XtraTreeList.Columns.TreeListColumn tcResourceItemType;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditResourceItemType;
    /// <summary>
    /// Names copied in by the EditValue setter and handed back by the getter; nothing else in the
    /// form reads them.
    /// </summary>
    private Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();
    /// <summary>
    /// Import's finally block checks this instance and closes its wait form only when one is
    /// visible.
    /// </summary>
    private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager();
    /// <summary>
    /// Clones of the items last assigned through EditValue; GetId searches it so that re-imported
    /// resources keep their IDs, and deleting or clearing tree rows does not change it.
    /// </summary>
    private Sydefen.Definitions.Voxnet.VoxnetResourceItemList _VoxnetGroupsEntryList = new Sydefen.Definitions.Voxnet.VoxnetResourceItemList();
    /// <summary>
    /// After the setter runs, this is one more than the largest numeric key, e.g. keys "3" and "7"
    /// give 8, and no keys give 1; GetId hands it out and then raises it. It is never reset, so a
    /// second assignment can only raise it.
    /// </summary>
    private int _NextEntryID = 0;
    /// <summary>
    /// Taken from the assigned list; Import reads Server, Port and Timeout from it, so Import only
    /// works after EditValue has been set with a connection.
    /// </summary>
    private Sydefen.Definitions.Voxnet.VoxnetConnection _Connection = null;
    /// <summary>
    /// Set only when btnDelete_ItemClick removes a row; btnCancel_Click reads it to decide whether
    /// to ask the user.
    /// </summary>
    private bool _Modified = false;
    /// <summary>
    /// Each completion flag is set by voxnet_OnEventReceived when a published message arrives for
    /// its window, and Import polls the flags.
    /// </summary>
    private bool AllUsersReceived = false;
    private bool AllRoomDataReceived = false;
    private bool AllSourcesReceived = false;
    /// <summary>
    /// Keyed by the resource id from the message; only the first message for each id is kept.
    /// Import clears only RoomInfosReceived, so users and sources from an earlier import stay in
    /// their dictionaries.
    /// </summary>
    private Dictionary<string, Sydefen.ComponentUtils.Voxnet.User> UserInfosReceived = new Dictionary<string, Sydefen.ComponentUtils.Voxnet.User>();
    private Dictionary<string, Sydefen.ComponentUtils.Voxnet.Rooms> RoomInfosReceived = new Dictionary<string, Sydefen.ComponentUtils.Voxnet.Rooms>();
    private Dictionary<string, Sydefen.ComponentUtils.Voxnet.Sources> SourcesReceived = new Dictionary<string, Sydefen.ComponentUtils.Voxnet.Sources>();

    public VoxnetResourceItemListEditorForm()
    {
      InitializeComponent();
    }
    public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// The getter rebuilds a fresh list from the tree on every read, so the caller's own list is
    /// never modified by the form.
    /// </summary>
    public Sydefen.Definitions.Voxnet.VoxnetResourceItemList EditValue
    {
      get
      {
        Sydefen.Definitions.Voxnet.VoxnetResourceItemList ssel = new Sydefen.Definitions.Voxnet.VoxnetResourceItemList();
        TreeListToVoxnetGroupsList(this.treeList1.Nodes, ssel);
        ssel.Connection = _Connection;
        // A new StringList is used so the returned list does not share its name collection with
        // the form.
        ssel.UnallowedNames = new Sydefen.Definitions.Common.StringList();
        if (_UnallowedNames != null)
        {
          ssel.UnallowedNames.AddRange(_UnallowedNames);
        }
        return ssel;
      }
      set
      {
        if (value != null)
        {
          // Clears the previous working copy so that only the newly assigned items are searched by
          // GetId.
          _VoxnetGroupsEntryList.Clear();
          _VoxnetGroupsEntryList.Connection = value.Connection;
          _Connection = value.Connection;
          foreach (string key in value.Keys)
          {
            // Each item is cloned so the caller's items and the form's working copy are separate
            // objects.
            _VoxnetGroupsEntryList.Add(key, (Sydefen.Definitions.Voxnet.VoxnetResourceItem)value[key].Clone());
            // Keys must parse as integers; a key such as "A" makes Convert.ToInt32 throw, and this
            // setter does not catch the exception.
            int lNum = Convert.ToInt32(key);
            if (lNum > _NextEntryID)
            {
              _NextEntryID = lNum;
            }
          }
          // Moves past the largest key so that newly imported items get an unused ID.
          _NextEntryID++;
          // Fills the tree from the working copy, which replaces any rows already shown.
          VoxnetRoomAmplifierListToTreeList(_VoxnetGroupsEntryList, this.treeList1);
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

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify 
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      components = new System.ComponentModel.Container();
      DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, null, true, true);
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VoxnetResourceItemListEditorForm));
      barManager1 = new DevExpress.XtraBars.BarManager(components);
      bar1 = new DevExpress.XtraBars.Bar();
      btnHelp = new DevExpress.XtraBars.BarButtonItem();
      barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
      barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
      barDockControlTop = new DevExpress.XtraBars.BarDockControl();
      barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      btnOkay = new SimpleButton();
      btnCancel = new SimpleButton();
      bar2 = new DevExpress.XtraBars.Bar();
      treeList1 = new DevExpress.XtraTreeList.TreeList();
      tcResourceItemName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      repositoryItemTextEditResourceItemName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      tcResourceItemId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      repositoryItemTextEditResourceItemId = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      tcResourceItemType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      repositoryItemTextEditResourceItemType = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      ((System.ComponentModel.ISupportInitialize)barManager1).BeginInit();
      ((System.ComponentModel.ISupportInitialize)treeList1).BeginInit();
      ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditResourceItemName).BeginInit();
      ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditResourceItemId).BeginInit();
      ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditResourceItemType).BeginInit();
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
      bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(btnHelp), new DevExpress.XtraBars.LinkPersistInfo(barButtonItem1), new DevExpress.XtraBars.LinkPersistInfo(barButtonItem2) });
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
      btnHelp.ImageOptions.ImageIndex = (int)resources.GetObject("btnHelp.ImageOptions.ImageIndex");
      btnHelp.ImageOptions.LargeImageIndex = (int)resources.GetObject("btnHelp.ImageOptions.LargeImageIndex");
      btnHelp.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("btnHelp.ImageOptions.SvgImage");
      btnHelp.Name = "btnHelp";
      btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
      btnHelp.ItemClick += btnHelp_ItemClick;
      // 
      // barButtonItem1
      // 
      resources.ApplyResources(barButtonItem1, "barButtonItem1");
      barButtonItem1.Id = 5;
      barButtonItem1.ImageOptions.ImageIndex = (int)resources.GetObject("barButtonItem1.ImageOptions.ImageIndex");
      barButtonItem1.ImageOptions.LargeImageIndex = (int)resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex");
      barButtonItem1.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItem1.ImageOptions.SvgImage");
      barButtonItem1.Name = "barButtonItem1";
      barButtonItem1.ItemClick += barButtonItem1_ItemClick;
      // 
      // barButtonItem2
      // 
      resources.ApplyResources(barButtonItem2, "barButtonItem2");
      barButtonItem2.Id = 6;
      barButtonItem2.ImageOptions.ImageIndex = (int)resources.GetObject("barButtonItem2.ImageOptions.ImageIndex");
      barButtonItem2.ImageOptions.LargeImageIndex = (int)resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex");
      barButtonItem2.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("barButtonItem2.ImageOptions.SvgImage");
      barButtonItem2.Name = "barButtonItem2";
      barButtonItem2.ItemClick += barButtonItem2_ItemClick;
      // 
      // barDockControlTop
      // 
      resources.ApplyResources(barDockControlTop, "barDockControlTop");
      barDockControlTop.CausesValidation = false;
      barDockControlTop.Manager = barManager1;
      // 
      // barDockControlBottom
      // 
      resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
      barDockControlBottom.CausesValidation = false;
      barDockControlBottom.Manager = barManager1;
      // 
      // barDockControlLeft
      // 
      resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
      barDockControlLeft.CausesValidation = false;
      barDockControlLeft.Manager = barManager1;
      // 
      // barDockControlRight
      // 
      resources.ApplyResources(barDockControlRight, "barDockControlRight");
      barDockControlRight.CausesValidation = false;
      barDockControlRight.Manager = barManager1;
      // 
      // btnOkay
      // 
      resources.ApplyResources(btnOkay, "btnOkay");
      btnOkay.DialogResult = DialogResult.OK;
      btnOkay.Name = "btnOkay";
      // 
      // btnCancel
      // 
      resources.ApplyResources(btnCancel, "btnCancel");
      btnCancel.DialogResult = DialogResult.Cancel;
      btnCancel.Name = "btnCancel";
      btnCancel.Click += btnCancel_Click;
      // 
      // bar2
      // 
      bar2.BarName = "Custom 2";
      bar2.DockCol = 0;
      bar2.DockRow = 1;
      bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
      bar2.FloatLocation = new Point(40, 184);
      resources.ApplyResources(bar2, "bar2");
      // 
      // treeList1
      // 
      resources.ApplyResources(treeList1, "treeList1");
      treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { tcResourceItemName, tcResourceItemId, tcResourceItemType, tcInUse, tcSPID, tlcID });
      treeList1.Name = "treeList1";
      treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemTextEditResourceItemId, repositoryItemTextEditResourceItemName, repositoryItemTextEditResourceItemType });
      treeList1.ShowingEditor += treeList1_ShowingEditor;
      // 
      // tcResourceItemName
      // 
      resources.ApplyResources(tcResourceItemName, "tcResourceItemName");
      tcResourceItemName.ColumnEdit = repositoryItemTextEditResourceItemName;
      tcResourceItemName.FieldName = "Resourcen Item Name";
      tcResourceItemName.Name = "tcResourceItemName";
      // 
      // repositoryItemTextEditResourceItemName
      // 
      resources.ApplyResources(repositoryItemTextEditResourceItemName, "repositoryItemTextEditResourceItemName");
      repositoryItemTextEditResourceItemName.Name = "repositoryItemTextEditResourceItemName";
      repositoryItemTextEditResourceItemName.ReadOnly = true;
      // 
      // tcResourceItemId
      // 
      resources.ApplyResources(tcResourceItemId, "tcResourceItemId");
      tcResourceItemId.ColumnEdit = repositoryItemTextEditResourceItemId;
      tcResourceItemId.FieldName = "Resource Id";
      tcResourceItemId.Name = "tcResourceItemId";
      // 
      // repositoryItemTextEditResourceItemId
      // 
      resources.ApplyResources(repositoryItemTextEditResourceItemId, "repositoryItemTextEditResourceItemId");
      repositoryItemTextEditResourceItemId.Name = "repositoryItemTextEditResourceItemId";
      repositoryItemTextEditResourceItemId.ReadOnly = true;
      repositoryItemTextEditResourceItemId.ValidateOnEnterKey = true;
      // 
      // tcResourceItemType
      // 
      resources.ApplyResources(tcResourceItemType, "tcResourceItemType");
      tcResourceItemType.ColumnEdit = repositoryItemTextEditResourceItemType;
      tcResourceItemType.FieldName = "Resource Item Type";
      tcResourceItemType.Name = "tcResourceItemType";
      // 
      // repositoryItemTextEditResourceItemType
      // 
      resources.ApplyResources(repositoryItemTextEditResourceItemType, "repositoryItemTextEditResourceItemType");
      repositoryItemTextEditResourceItemType.Name = "repositoryItemTextEditResourceItemType";
      repositoryItemTextEditResourceItemType.ReadOnly = true;
      // 
      // tcInUse
      // 
      resources.ApplyResources(tcInUse, "tcInUse");
      tcInUse.FieldName = "treeListColumn1";
      tcInUse.Name = "tcInUse";
      tcInUse.OptionsColumn.AllowMove = false;
      tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
      tcInUse.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // tcSPID
      // 
      resources.ApplyResources(tcSPID, "tcSPID");
      tcSPID.FieldName = "SPID";
      tcSPID.Name = "tcSPID";
      tcSPID.OptionsColumn.AllowMove = false;
      tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
      tcSPID.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // tlcID
      // 
      resources.ApplyResources(tlcID, "tlcID");
      tlcID.FieldName = "ID";
      tlcID.Name = "tlcID";
      tlcID.OptionsColumn.AllowMove = false;
      tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
      tlcID.OptionsColumn.ShowInCustomizationForm = false;
      // 
      // repositoryItemComboBox1
      // 
      resources.ApplyResources(repositoryItemComboBox1, "repositoryItemComboBox1");
      repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)resources.GetObject("repositoryItemComboBox1.Buttons")) });
      repositoryItemComboBox1.Name = "repositoryItemComboBox1";
      repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
      repositoryItemComboBox1.EditValueChanged += repositoryItemComboBox1_EditValueChanged;
      // 
      // VoxnetResourceItemListEditorForm
      // 
      resources.ApplyResources(this, "$this");
      Controls.Add(btnOkay);
      Controls.Add(treeList1);
      Controls.Add(btnCancel);
      Controls.Add(barDockControlLeft);
      Controls.Add(barDockControlRight);
      Controls.Add(barDockControlBottom);
      Controls.Add(barDockControlTop);
      FormBorderStyle = FormBorderStyle.SizableToolWindow;
      Name = "VoxnetResourceItemListEditorForm";
      ((System.ComponentModel.ISupportInitialize)barManager1).EndInit();
      ((System.ComponentModel.ISupportInitialize)treeList1).EndInit();
      ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditResourceItemName).EndInit();
      ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditResourceItemId).EndInit();
      ((System.ComponentModel.ISupportInitialize)repositoryItemTextEditResourceItemType).EndInit();
      ((System.ComponentModel.ISupportInitialize)repositoryItemComboBox1).EndInit();
      ResumeLayout(false);
      PerformLayout();
    }
    #endregion

    private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {

    }

    /// <summary>
    /// Removes only the focused row and marks the form modified; any failure is shown to the user
    /// and written to the trace.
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
        Sydefen.Utils.MsgBoxes.Error(ex.Message);
        Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
      }
    }

    /// <summary>
    /// Maps a type display string back to the enum by comparing it with the same resource strings
    /// that GetResourceItemTypeStringValue uses; any unmatched string, including the unknown-type
    /// string, gives RESOURCE_ITEM_TYPE_UNKNOWN.
    /// </summary>
    private Sydefen.Definitions.Voxnet.ResourceItemType GetResourceItemTypeEnumValue(string sValue)
    {
      Sydefen.Definitions.Voxnet.ResourceItemType itemType = Sydefen.Definitions.Voxnet.ResourceItemType.RESOURCE_ITEM_TYPE_UNKNOWN;
      if (sValue == Sydefen.Resources.InvisibleRes.ENUM_VOXNET_RESOURCE_ITEM_TYPE_AMPLIFIER)
      {
        itemType = Sydefen.Definitions.Voxnet.ResourceItemType.RESOURCE_ITEM_TYPE_AMPLIFIER;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_VOXNET_RESOURCE_ITEM_TYPE_SOURCE)
      {
        itemType = Sydefen.Definitions.Voxnet.ResourceItemType.RESOURCE_ITEM_TYPE_SOURCE;
      }
      else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_VOXNET_RESOURCE_ITEM_TYPE_USER)
      {
        itemType = Sydefen.Definitions.Voxnet.ResourceItemType.RESOURCE_ITEM_TYPE_USER;
      }
      return itemType;
    }

    /// <summary>
    /// Produces the text shown in the type column; any enum value other than user, amplifier or
    /// source shows the unknown-type string.
    /// </summary>
    private string GetResourceItemTypeStringValue(Sydefen.Definitions.Voxnet.ResourceItemType itemType)
    {
      string sValue = string.Empty;
      switch (itemType)
      {
        case Sydefen.Definitions.Voxnet.ResourceItemType.RESOURCE_ITEM_TYPE_USER:
          sValue = Sydefen.Resources.InvisibleRes.ENUM_VOXNET_RESOURCE_ITEM_TYPE_USER;
          break;
        case Sydefen.Definitions.Voxnet.ResourceItemType.RESOURCE_ITEM_TYPE_AMPLIFIER:
          sValue = Sydefen.Resources.InvisibleRes.ENUM_VOXNET_RESOURCE_ITEM_TYPE_AMPLIFIER;
          break;
        case Sydefen.Definitions.Voxnet.ResourceItemType.RESOURCE_ITEM_TYPE_SOURCE:
          sValue = Sydefen.Resources.InvisibleRes.ENUM_VOXNET_RESOURCE_ITEM_TYPE_SOURCE;
          break;
        default:
          sValue = Sydefen.Resources.InvisibleRes.ENUM_VOXNET_RESOURCE_ITEM_TYPE_UNKNOWN;
          break;
      }
      return sValue;
    }

    /// <summary>
    /// Walks only the nodes in the given collection and does not descend into child nodes. Each row
    /// becomes a new item keyed by its ID as a string. A row whose cells cannot be converted or
    /// cast is written to the trace and skipped, so the result can hold fewer items than the tree
    /// has rows.
    /// </summary>
    public void TreeListToVoxnetGroupsList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, Sydefen.Definitions.Voxnet.VoxnetResourceItemList ssel)
    {
      foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
      {
        Sydefen.Definitions.Voxnet.VoxnetResourceItem nameId = new Sydefen.Definitions.Voxnet.VoxnetResourceItem();
        try
        {
          nameId.ResourceItemName = Convert.ToString(node.GetValue(tcResourceItemName.AbsoluteIndex));
          nameId.ResourceItemId = Convert.ToString(node.GetValue(tcResourceItemId.AbsoluteIndex));
          nameId.ResourceItemType = this.GetResourceItemTypeEnumValue(Convert.ToString(node.GetValue(tcResourceItemType.AbsoluteIndex)));
          // Display name is the item name followed by its id in brackets, e.g. name "Hall" and id
          // "4" give "Hall(4)".
          nameId.Name = nameId.ResourceItemName + "(" + nameId.ResourceItemId + ")";
          // Direct unboxing casts need the cells to hold exactly the SharedPropertyID and int
          // values that VoxnetRoomAmplifierListToTreeList puts there; a null or differently typed
          // cell throws and the row is skipped.
          nameId.SPID = (Sydefen.Definitions.IDs.SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
          nameId.ID = (int)node.GetValue(tlcID.AbsoluteIndex);
          ssel.Add(nameId.ID.ToString(), nameId);
        }
        catch(Exception ex)
        {
          Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
        }
      }
    }

    /// <summary>
    /// Rebuilds treeList1 from the items in ssel after sorting them with CompareStringsWithDigits.
    /// </summary>
    public void VoxnetRoomAmplifierListToTreeList(Sydefen.Definitions.Voxnet.VoxnetResourceItemList ssel, DevExpress.XtraTreeList.TreeList tl)
    {
      treeList1.Nodes.Clear();
      this.treeList1.SuspendLayout();
      ArrayList myKeysArray = new ArrayList();
      foreach (string key in ssel.Keys)
      {
        Sydefen.Definitions.Voxnet.VoxnetResourceItem nameId = ssel[key];
        myKeysArray.Add(nameId);
      }
      IComparer comp = new Sydefen.Utils.Sorting.CompareStringsWithDigits();
      myKeysArray.Sort(comp);
      for (int i = 0; i < myKeysArray.Count; i++)
      {
        Sydefen.Definitions.Voxnet.VoxnetResourceItem nameId = (Sydefen.Definitions.Voxnet.VoxnetResourceItem)myKeysArray[i];
        // The cell values must follow the column order in InitializeComponent (name, id, type, in
        // use, SPID, ID), because TreeListToVoxnetGroupsList reads them back by column
        // AbsoluteIndex; the parent -1 makes each one a root node.
        this.treeList1.AppendNode(new object[] { nameId.ResourceItemName, nameId.ResourceItemId, this.GetResourceItemTypeStringValue(nameId.ResourceItemType), nameId.GetInUse(), nameId.SPID, nameId.ID }, -1);
      }
      this.treeList1.ResumeLayout();
      this.treeList1.Refresh();
    }

    /// <summary>
    /// Without changes the form closes as cancelled. After a deletion the user is asked: Yes gives
    /// Cancel, and any other answer gives OK, so the form closes as if accepted.
    /// </summary>
    private void btnCancel_Click(object sender, EventArgs e)
    {
      try
      {
        if (_Modified)
        {
          DialogResult res = Sydefen.Utils.DataChanged.CheckYesNo(this);
          if (res == System.Windows.Forms.DialogResult.Yes)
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
        Sydefen.Utils.MsgBoxes.Error(ex.Message);
        Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
      }
    }

    private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
    {
      DevExpress.XtraTreeList.Nodes.TreeListNode focusedNode = this.treeList1.FocusedNode;
      int colIndx = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
    }

    private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {

    }

    /// <summary>
    /// Toolbar button that replaces the rows with data read from the Voxnet server.
    /// </summary>
    private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      Import();
    }

    /// <summary>
    /// Removes every row without setting _Modified, so cancelling afterwards does not ask the user.
    /// </summary>
    private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
    {
      treeList1.Nodes.Clear();
    }

    /// <summary>
    /// Runs synchronously on the calling thread. The waits are busy loops that end either when
    /// voxnet_OnEventReceived sets a flag or when the timeout of 5000 passed to IsTimeoutEllapsed
    /// has elapsed. Any exception, including one caused by a null _Connection, is only written to
    /// the trace, and in that case the tree is left as it was.
    /// </summary>
    private void Import()
    {
      Sydefen.Definitions.Voxnet.VoxnetResourceItemList newList = new Sydefen.Definitions.Voxnet.VoxnetResourceItemList();
      try
      {
        AllRoomDataReceived = false;
        AllUsersReceived = false;
        AllSourcesReceived = false;
        RoomInfosReceived.Clear();
        Sydefen.ComponentUtils.Voxnet.VoxnetWrapper voxnet = new Sydefen.ComponentUtils.Voxnet.VoxnetWrapper(this._Connection.Server,
                    this._Connection.Port, this._Connection.Timeout, null);
        // The handler is attached before Open so that messages arriving straight after connecting
        // still reach the flags and dictionaries.
        voxnet.OnEventReceived += voxnet_OnEventReceived;
        string errorString;
        // If Open fails, errorString is not used and the tree keeps its current rows.
        if (voxnet.Open(out errorString))
        {
          int tickCount = System.Environment.TickCount;
          while (!AllUsersReceived && !Sydefen.Utils.TimeFunctions.IsTimeoutEllapsed(tickCount, 5000))
          {
          }

          foreach (Sydefen.ComponentUtils.Voxnet.User userInfo in UserInfosReceived.Values)
          {
            Sydefen.Definitions.Voxnet.VoxnetResourceItem nameId = new Sydefen.Definitions.Voxnet.VoxnetResourceItem();
            // Each '#' in the name becomes '-', e.g. "A#1" becomes "A-1".
            nameId.ResourceItemName = userInfo.Text.Replace("#", "-");
            nameId.ResourceItemId = userInfo.Action.UserId;
            nameId.ResourceItemType = Sydefen.Definitions.Voxnet.ResourceItemType.RESOURCE_ITEM_TYPE_USER;
            nameId.Name = nameId.ResourceItemName + "(" + nameId.ResourceItemId + ")";
            nameId.ID = GetId(nameId.ResourceItemId);
            newList.Add(nameId.ID.ToString(), nameId);

            // Both flags are reset before each user is selected, so every user needs its own
            // published room and source messages before the loop can move on without waiting for
            // the timeout.
            AllRoomDataReceived = false;
            AllSourcesReceived = false;
            voxnet.Menu_SelectUser(userInfo.Action.UserId);
            voxnet.RequestAllInfo();

            //waiting for all room info
            tickCount = System.Environment.TickCount;
            while (!AllRoomDataReceived && !Sydefen.Utils.TimeFunctions.IsTimeoutEllapsed(tickCount, 5000))
            {
            }
            // This loop reuses the tickCount from the room wait, so both waits together share one
            // 5000 timeout per user.
            while (!AllSourcesReceived && !Sydefen.Utils.TimeFunctions.IsTimeoutEllapsed(tickCount, 5000))
            {
            }
          }
          // Rooms collected for all users are added once here; a room reported by several users is
          // already stored only once, because the handler keeps the first message for each RoomId.
          if (RoomInfosReceived.Count > 0)
          {
            //Amplifiers/Rooms
            foreach (Sydefen.ComponentUtils.Voxnet.Rooms roomInfo in RoomInfosReceived.Values)
            {
              Sydefen.Definitions.Voxnet.VoxnetResourceItem nameId = new Sydefen.Definitions.Voxnet.VoxnetResourceItem();
              nameId.ResourceItemName = roomInfo.Text.Replace("#", "-");
              nameId.ResourceItemId = roomInfo.Action.RoomId;
              nameId.ResourceItemType = Sydefen.Definitions.Voxnet.ResourceItemType.RESOURCE_ITEM_TYPE_AMPLIFIER;
              nameId.Name = nameId.ResourceItemName + "(" + nameId.ResourceItemId + ")";
              nameId.ID = GetId(nameId.ResourceItemId);
              newList.Add(nameId.ID.ToString(), nameId);
            }
          }
          //Sources
          foreach (Sydefen.ComponentUtils.Voxnet.Sources sourceInfo in SourcesReceived.Values)
          {
            Sydefen.Definitions.Voxnet.VoxnetResourceItem nameId = new Sydefen.Definitions.Voxnet.VoxnetResourceItem();
            nameId.ResourceItemName = sourceInfo.Text.Replace("#", "-");
            nameId.ResourceItemId = sourceInfo.Action.SourceId;
            nameId.ResourceItemType = Sydefen.Definitions.Voxnet.ResourceItemType.RESOURCE_ITEM_TYPE_SOURCE;
            nameId.Name = nameId.ResourceItemName + "(" + nameId.ResourceItemId + ")";
            nameId.ID = GetId(nameId.ResourceItemId);
            newList.Add(nameId.ID.ToString(), nameId);
          }
          // Replaces all rows, so hand deletions made before the import are lost; the working copy
          // used by GetId is not updated.
          VoxnetRoomAmplifierListToTreeList(newList, treeList1);
        }

      }
      catch (Exception ex)
      {
        Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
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
    /// A published message sets the completion flag for its window; the break inside that if leaves
    /// the switch, so the message is not also stored. Action messages with a non-empty id are
    /// stored only once per id.
    /// </summary>
    private void voxnet_OnEventReceived(global::Sydefen.ComponentUtils.Voxnet.VoxnetEventReceivedEventArgs Args)
    {
      switch (Args.Window)
      {
        case Sydefen.ComponentUtils.Voxnet.VoxnetWindows.VxWndUsers:
          {
            if (Args.UserInfo != null && Args.UserInfo.published == true)
            {
              AllUsersReceived = true;
              break;
            }
            if (Args.Opcode == "action")
            {
              if (Args.UserInfo != null && !string.IsNullOrEmpty(Args.UserInfo.Action.UserId))
              {
                if (!UserInfosReceived.ContainsKey(Args.UserInfo.Action.UserId))
                {
                  UserInfosReceived.Add(Args.UserInfo.Action.UserId, Args.UserInfo);
                }
              }
            }
          }
          break;
        case Sydefen.ComponentUtils.Voxnet.VoxnetWindows.VxWndRooms:
          {
            if (Args.RoomInfo != null && Args.RoomInfo.published == true)
            {
              AllRoomDataReceived = true;
              break;
            }
            if (Args.Opcode == "action")
            {
              if (Args.RoomInfo != null && !string.IsNullOrEmpty(Args.RoomInfo.Action.RoomId))
              {
                if (!RoomInfosReceived.ContainsKey(Args.RoomInfo.Action.RoomId))
                {
                  RoomInfosReceived.Add(Args.RoomInfo.Action.RoomId, Args.RoomInfo);
                }
              }
            }
          }
          break;
        case Sydefen.ComponentUtils.Voxnet.VoxnetWindows.VxWndSources:
          {
            if (Args.SourceInfo != null && Args.SourceInfo.published == true)
            {
              AllSourcesReceived = true;
              break;
            }
            if (Args.Opcode == "action")
            {
              if (Args.SourceInfo != null && !string.IsNullOrEmpty(Args.SourceInfo.Action.SourceId))
              {
                if (!SourcesReceived.ContainsKey(Args.SourceInfo.Action.SourceId))
                {
                  SourcesReceived.Add(Args.SourceInfo.Action.SourceId, Args.SourceInfo);
                }
              }
            }
          }
          break;
        default:
          { }
          break;
      }
    }

    /// <summary>
    /// Returns the ID of the first working-copy item whose ResourceItemId equals ampId; otherwise
    /// it returns _NextEntryID and raises it by one. For example, with loaded keys 1 to 5 the
    /// counter is 6, so the first unknown id gets 6 and the next one gets 7.
    /// </summary>
    private int GetId(string ampId)
    {
      int lId = -1;
      foreach (var item in _VoxnetGroupsEntryList.Values)
      {
        if (item.ResourceItemId == ampId)
        {
          lId = item.ID;
          break;
        }
      }
      if (lId == -1)
      {
        lId = _NextEntryID++;
      }
      return lId;
    }


  }
}
