/*
 * Provides a dialog for editing a list of REST client channels in a DevExpress tree list, with one
 * root row per channel. The EditValue setter clones the incoming channels, builds name/id maps for
 * the parameter and response profiles, and fills the tree. The getter reads every row back into a
 * new ChannelList through GetChannelFromTreeNode, then attaches the connection, the profiles and
 * the disallowed names. Profile cells hold display names, which the dictionaries translate to and
 * from profile ids, including placeholder names for ids that no loaded profile has. Toolbar
 * buttons add and delete rows, hidden buttons import and export the channels as XML, and the
 * read-endpoint cell button calls the endpoint and can turn its JSON reply into a new response
 * profile.
 */
using System;
using System.IO;
using System.Collections;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Mask;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList.Columns;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.RestClient;
using Sydefen.Editors.Common;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.UI.MessageBoxEx;
using Sydefen.ComponentUtils.RestClient;
using Sydefen.Resources;
using AuthenticationTypes = Sydefen.Definitions.RestClient.AuthenticationTypes;


namespace Sydefen.Editors.RestClient
{
   public class ChannelListEditorForm : DevExpress.XtraEditors.XtraForm
   {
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
      private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_Name;
      private DevExpress.XtraEditors.SimpleButton btnOkay;
      private DevExpress.XtraEditors.SimpleButton btnCancel;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
      private DevExpress.XtraBars.BarButtonItem btnHelp;
      private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
      /// <summary>
      /// Holds clones of the channels passed to the EditValue setter; it is only used to fill the
      /// tree, and the getter rebuilds its result from the tree rows instead.
      /// </summary>
      private ChannelList _RestClientChannelEntryList = new ChannelList();
      /// <summary>
      /// Names that new or edited channel names must avoid; it is passed to
      /// EditorUtils.GenerateChannelName and copied into every list the getter returns.
      /// </summary>
      private StringList _UnallowedNames = new StringList();
      /// <summary>
      /// Next value for the ID column of a new row; the setter and Import raise it above every
      /// known ID so new rows get fresh IDs.
      /// </summary>
      private int _NextEntryID = 0;

      private TreeListColumn tlcID;
      private TreeListColumn tcAddress;
      private TreeListColumn tcFunction;
      private RepositoryItemComboBox repositoryItemComboBox1;
      private BarButtonItem barButtonItem1;
      private BarButtonItem barButtonItem2;
      private TreeListColumn tcEndpoint;
      private RepositoryItemTextEdit repositoryItemTextEdit_Endpoint;
      private TreeListColumn tcParameterProfile;
      private RepositoryItemComboBox repositoryItemComboBox_Parameter;
      private TreeListColumn tcResultProfile;
      private RepositoryItemComboBox repositoryItemComboBox_Result;
      /// <summary>
      /// Maps the text shown in the parameter-profile cell to the profile id that is stored in
      /// Channel.ParameterProfile; GetChannelFromTreeNode uses it when reading rows.
      /// </summary>
      private Dictionary<string, string> _ProfileIdsByName_Parameter = new Dictionary<string, string>();
      private Dictionary<string, string> _ProfileIdsByName_Result = new Dictionary<string, string>();
      /// <summary>
      /// Reverse map from a parameter profile id to its display text;
      /// RestClientChannelListToTreeList uses it to show a channel's profile, falling back to
      /// "n.a.".
      /// </summary>
      private Dictionary<string, string> _NameIdsByProfileId_Parameter = new Dictionary<string, string>();
      private Dictionary<string, string> _NameIdsByProfileId_Result = new Dictionary<string, string>();

      /// <summary>
      /// Parameter profiles taken from the edited list; they are returned unchanged by the getter
      /// and searched when an endpoint is read.
      /// </summary>
      private DeviceProfileList _ParameterProfiles;

      /// <summary>
      /// Connection settings of the edited list; the read-endpoint button builds its
      /// RestClientWrapper from them.
      /// </summary>
      private Connection _Connection;
      private TreeListColumn tcRead;
      private RepositoryItemButtonEdit repositoryItemButtonEdit_ReadEndpoint;
      private TreeListColumn tcWebRequestType;
      private RepositoryItemComboBox repositoryItemComboBox_RequestType;
      private TreeListColumn tcQueryFormat;
      private RepositoryItemComboBox repositoryItemComboBox_QueryFormat;
      private TreeListColumn tcInterval;
      private RepositoryItemSpinEdit repositoryItemSpinEditInterval;
      /// <summary>
      /// Created but never shown; it holds the response profiles, receives the profiles built from
      /// endpoint replies, and its EditValue becomes the returned ResponseProfiles.
      /// </summary>
      private DeviceProfileListEditorForm dummyProfileForm;

      public ChannelListEditorForm()
      {
         // Required for Windows Form Designer support
         try
         {
            // A failure here is only logged and construction continues, so the combo box setup
            // below can still run against partly built controls.
            InitializeComponent();
         }
         catch (Exception ex)
         {
            SimpleTrace.Error(ex.ToString());
         }

         // The combo items are the boxed enum values themselves, so a chosen cell keeps a typed
         // enum that GetChannelFromTreeNode can cast back directly.
         repositoryItemComboBox_RequestType.Items.AddRange(Enum.GetValues(typeof(WebRequestTypes)));
         repositoryItemComboBox_QueryFormat.Items.AddRange(Enum.GetValues(typeof(QueryFormat)));
         treeList1.ColumnPanelRowHeight = 20;
        
      }

      public ChannelList EditValue
      {
         get
         {
            // Builds a fresh list on every read, so later edits in the tree do not change lists
            // that callers already hold.
            ChannelList ssel = new ChannelList();
            TreeListToRestClientChannelList(treeList1.Nodes, ssel);

            ssel.Connection = _Connection;

            ssel.ParameterProfiles = _ParameterProfiles;
            // dummyProfileForm is only assigned in the setter, so the setter must have run with a
            // non-null value before this getter is used.
            ssel.ResponseProfiles = dummyProfileForm.EditValue;


            // A new StringList is filled, so the caller does not share this form's _UnallowedNames
            // instance.
            ssel.UnallowedNames = new StringList();
            if (_UnallowedNames != null)
            {
               ssel.UnallowedNames.AddRange(_UnallowedNames);
            }

            return ssel;

      }
         set
         {

            // A null value leaves the form, its maps and the tree unchanged.
            if (value != null)
            {
               _Connection = value.Connection;

               _ParameterProfiles = value.ParameterProfiles;

               // Each call creates a new profile holder, which replaces any response profiles
               // gathered from endpoint reads before.
               dummyProfileForm = new DeviceProfileListEditorForm(ComponentType.RestClient);
               dummyProfileForm.EditValue = value.ResponseProfiles;


               // Parameter Profiles:
               repositoryItemComboBox_Parameter.Items.Add("n.a.");
               if (_ParameterProfiles != null)
               {
                  foreach (DeviceProfile profile in _ParameterProfiles.Values)
                  {
                     // Only top-level profiles (ParentId -1) become choices; child entries are
                     // skipped.
                     if (profile.ParentId == -1)
                     {
                        // The display text is the profile id itself, so for loaded profiles both
                        // maps link an id to itself, and a null id is shown as an empty string.
                        String name = profile.ProfileId ?? "";
                        if (!_ProfileIdsByName_Parameter.ContainsKey(name))
                        {
                           _ProfileIdsByName_Parameter.Add(name, profile.ProfileId);
                        }
                        if (!_NameIdsByProfileId_Parameter.ContainsKey(profile.ProfileId))
                        {
                           _NameIdsByProfileId_Parameter.Add(profile.ProfileId, name);
                        }
                        if (!repositoryItemComboBox_Parameter.Items.Contains(name))
                        {
                           repositoryItemComboBox_Parameter.Items.Add(name);
                        }
                     }
                  }
               }

               // Response Profiles:
               repositoryItemComboBox_Result.Items.Add("n.a.");
               if (dummyProfileForm.EditValue != null)
               {
                  foreach (DeviceProfile profile in dummyProfileForm.EditValue.Values)
                  {
                     if (profile.ParentId == -1)
                     {
                        String name = profile.ProfileId ?? "";
                        if (!_ProfileIdsByName_Result.ContainsKey(name))
                        {
                           _ProfileIdsByName_Result.Add(name, profile.ProfileId);
                        }
                        if (!_NameIdsByProfileId_Result.ContainsKey(profile.ProfileId))
                        {
                           _NameIdsByProfileId_Result.Add(profile.ProfileId, name);
                        }
                        if (!repositoryItemComboBox_Result.Items.Contains(name))
                        {
                           repositoryItemComboBox_Result.Items.Add(name);
                        }
                     }
                  }
               }

               foreach (Channel channel in value.Values)
               {
                  // A channel whose parameter profile id matches no loaded profile gets a
                  // placeholder choice, so its id is kept on save. For example, id "P7" is shown
                  // as "_removed_ (P7)", and both maps link that text to "P7".
                  if(channel.ParameterProfile != "" && !_NameIdsByProfileId_Parameter.ContainsKey(channel.ParameterProfile))
                  {
                        String name = "_removed_ (" + channel.ParameterProfile + ")";
                        if (!_ProfileIdsByName_Parameter.ContainsKey(name))
                        {
                           _ProfileIdsByName_Parameter.Add(name, channel.ParameterProfile);
                        }
                        if (!_NameIdsByProfileId_Parameter.ContainsKey(channel.ParameterProfile))
                        {
                           _NameIdsByProfileId_Parameter.Add(channel.ParameterProfile, name);
                        }
                        if (!repositoryItemComboBox_Parameter.Items.Contains(name))
                        {
                           repositoryItemComboBox_Parameter.Items.Add(name);
                        }
                  }
               }
               // Does the same as the loop above, but for response profile ids that are missing
               // from dummyProfileForm's profiles.
               foreach (Channel channel in value.Values)
               {
                  if (channel.ResultProfile != ""  && !_NameIdsByProfileId_Result.ContainsKey(channel.ResultProfile))
                  {
                        String name = "_removed_ (" + channel.ResultProfile + ")";
                        if (!_ProfileIdsByName_Result.ContainsKey(name))
                        {
                           _ProfileIdsByName_Result.Add(name, channel.ResultProfile);
                        }
                        if (!_NameIdsByProfileId_Result.ContainsKey(channel.ResultProfile))
                        {
                           _NameIdsByProfileId_Result.Add(channel.ResultProfile, name);
                        }
                        if (!repositoryItemComboBox_Result.Items.Contains(name))
                        {
                           repositoryItemComboBox_Result.Items.Add(name);
                        }
                  }
               }



               // lokale Kopie anlegen
               _RestClientChannelEntryList.Clear();
               // Keys must be integer strings, since Convert.ToInt32 throws on anything else. The
               // largest key is tracked so that new rows never reuse an ID.
               foreach (string key in value.Keys)
               {
                  _RestClientChannelEntryList.Add(key, (Channel)value[key].Clone());
                  int entryId = Convert.ToInt32(key);
                  if (entryId > _NextEntryID)
                  {
                     _NextEntryID = entryId;
                  }
               }
               // Makes the next ID one past the largest key: keys "3" and "10" give 11, and an
               // empty list gives 1 when the field starts at 0.
               _NextEntryID++;

               // In Gui laden
               RestClientChannelListToTreeList(_RestClientChannelEntryList, treeList1);
               // The disallowed names are replaced, not merged, on each set.
               _UnallowedNames.Clear();
               if (value.UnallowedNames != null)
               {
                  _UnallowedNames.AddRange(value.UnallowedNames);
               }
            }
         }
      }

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
         System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelListEditorForm));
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
         this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
         this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
         this.bar2 = new DevExpress.XtraBars.Bar();
         this.treeList1 = new DevExpress.XtraTreeList.TreeList();
         this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemTextEdit_Name = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
         this.tcEndpoint = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemTextEdit_Endpoint = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
         this.tcWebRequestType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemComboBox_RequestType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
         this.tcQueryFormat = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemComboBox_QueryFormat = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
         this.tcParameterProfile = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemComboBox_Parameter = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
         this.tcResultProfile = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemComboBox_Result = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
         this.tcRead = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemButtonEdit_ReadEndpoint = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
         this.tcInterval = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemSpinEditInterval = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
         this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
         this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
         ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Endpoint)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_RequestType)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_QueryFormat)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Parameter)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Result)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit_ReadEndpoint)).BeginInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditInterval)).BeginInit();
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
         this.barButtonItem1.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
         this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
         // 
         // barButtonItem2
         // 
         resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
         this.barButtonItem2.Id = 6;
         this.barButtonItem2.Name = "barButtonItem2";
         this.barButtonItem2.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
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
            this.tcEndpoint,
            this.tcWebRequestType,
            this.tcQueryFormat,
            this.tcParameterProfile,
            this.tcResultProfile,
            this.tcRead,
            this.tcInterval,
            this.tcInUse,
            this.tcSPID, this.tlcID});
         this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
         this.treeList1.Name = "treeList1";
         this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit_Name,
            this.repositoryItemTextEdit_Endpoint,
            this.repositoryItemComboBox_Parameter,
            this.repositoryItemComboBox_Result,
            this.repositoryItemButtonEdit_ReadEndpoint,
            this.repositoryItemComboBox_RequestType,
            this.repositoryItemComboBox_QueryFormat,
            this.repositoryItemSpinEditInterval});
         this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
         // 
         // tcName
         // 
         resources.ApplyResources(this.tcName, "tcName");
         this.tcName.ColumnEdit = this.repositoryItemTextEdit_Name;
         this.tcName.FieldName = "treeListColumn1";
         this.tcName.Name = "tcName";
         this.tcName.OptionsColumn.AllowMove = false;
         this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
         this.tcName.OptionsColumn.ShowInCustomizationForm = false;
         // 
         // repositoryItemTextEdit_Name
         // 
         resources.ApplyResources(this.repositoryItemTextEdit_Name, "repositoryItemTextEdit_Name");
         this.repositoryItemTextEdit_Name.MaskSettings.Set("mask", null);
         this.repositoryItemTextEdit_Name.MaskSettings.Set("showPlaceholders", false);
         this.repositoryItemTextEdit_Name.MaskSettings.Set("ignoreMaskBlank", false);
         this.repositoryItemTextEdit_Name.MaskSettings.Set("saveLiterals", false);
         this.repositoryItemTextEdit_Name.Name = "repositoryItemTextEdit_Name";
         this.repositoryItemTextEdit_Name.ValidateOnEnterKey = true;
         this.repositoryItemTextEdit_Name.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
         // 
         // tcEndpoint
         // 
         resources.ApplyResources(this.tcEndpoint, "tcEndpoint");
         this.tcEndpoint.ColumnEdit = this.repositoryItemTextEdit_Endpoint;
         this.tcEndpoint.FieldName = "Pfad";
         this.tcEndpoint.Name = "tcEndpoint";
         // 
         // repositoryItemTextEdit_Endpoint
         // 
         resources.ApplyResources(this.repositoryItemTextEdit_Endpoint, "repositoryItemTextEdit_Endpoint");
         this.repositoryItemTextEdit_Endpoint.Name = "repositoryItemTextEdit_Endpoint";
         // 
         // tcWebRequestType
         // 
         this.tcWebRequestType.ColumnEdit = this.repositoryItemComboBox_RequestType;
         this.tcWebRequestType.FieldName = "Request Typ";
         this.tcWebRequestType.Name = "tcWebRequestType";
         resources.ApplyResources(this.tcWebRequestType, "tcWebRequestType");
         // 
         // repositoryItemComboBox_RequestType
         // 
         this.repositoryItemComboBox_RequestType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_RequestType.Buttons")))),});
         this.repositoryItemComboBox_RequestType.Name = "repositoryItemComboBox_RequestType";
         this.repositoryItemComboBox_RequestType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
         // 
         // tcQueryFormat
         // 
         this.tcQueryFormat.ColumnEdit = this.repositoryItemComboBox_QueryFormat;
         this.tcQueryFormat.FieldName = "Query Format";
         this.tcQueryFormat.Name = "tcQueryFormat";
         resources.ApplyResources(this.tcQueryFormat, "tcQueryFormat");
         // 
         // repositoryItemComboBox_QueryFormat
         // 
         this.repositoryItemComboBox_QueryFormat.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_QueryFormat.Buttons")))),});
         this.repositoryItemComboBox_QueryFormat.Name = "repositoryItemComboBox_QueryFormat";
         this.repositoryItemComboBox_QueryFormat.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
         // 
         // tcParameterProfile
         // 
         resources.ApplyResources(this.tcParameterProfile, "tcParameterProfile");
         this.tcParameterProfile.ColumnEdit = this.repositoryItemComboBox_Parameter;
         this.tcParameterProfile.FieldName = "Parameter";
         this.tcParameterProfile.Name = "tcParameterProfile";
         // 
         // repositoryItemComboBox_Parameter
         // 
         resources.ApplyResources(this.repositoryItemComboBox_Parameter, "repositoryItemComboBox_Parameter");
         this.repositoryItemComboBox_Parameter.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_Parameter.Buttons")))),});
         this.repositoryItemComboBox_Parameter.Name = "repositoryItemComboBox_Parameter";
         this.repositoryItemComboBox_Parameter.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
         // 
         // tcResultProfile
         // 
         resources.ApplyResources(this.tcResultProfile, "tcResultProfile");
         this.tcResultProfile.ColumnEdit = this.repositoryItemComboBox_Result;
         this.tcResultProfile.FieldName = "Result";
         this.tcResultProfile.Name = "tcResultProfile";
         // 
         // repositoryItemComboBox_Result
         // 
         resources.ApplyResources(this.repositoryItemComboBox_Result, "repositoryItemComboBox_Result");
         this.repositoryItemComboBox_Result.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_Result.Buttons")))),});
         this.repositoryItemComboBox_Result.Name = "repositoryItemComboBox_Result";
         this.repositoryItemComboBox_Result.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
         // 
         // tcRead
         // 
         this.tcRead.ColumnEdit = this.repositoryItemButtonEdit_ReadEndpoint;
         this.tcRead.FieldName = "Read endpoint";
         this.tcRead.Name = "tcRead";
         resources.ApplyResources(this.tcRead, "tcRead");
         // 
         // repositoryItemButtonEdit_ReadEndpoint
         // 
         this.repositoryItemButtonEdit_ReadEndpoint.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
         this.repositoryItemButtonEdit_ReadEndpoint.Name = "repositoryItemButtonEdit_ReadEndpoint";
         this.repositoryItemButtonEdit_ReadEndpoint.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
         this.repositoryItemButtonEdit_ReadEndpoint.Click += new System.EventHandler(this.repositoryItemButtonEdit_ReadEndpoint_Click);
         // 
         // tcInterval
         // 
         this.tcInterval.ColumnEdit = this.repositoryItemSpinEditInterval;
         this.tcInterval.FieldName = "Intervall [s]";
         this.tcInterval.Name = "tcInterval";
         resources.ApplyResources(this.tcInterval, "tcInterval");
         // 
         // repositoryItemSpinEditInterval
         // 
         this.repositoryItemSpinEditInterval.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditInterval.Buttons"))))});
         this.repositoryItemSpinEditInterval.MaxValue = new decimal(new int[] {
            3600,
            0,
            0,
            0});
         this.repositoryItemSpinEditInterval.Name = "repositoryItemSpinEditInterval";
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
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons")))),});
         this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
         this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
         // 
         // ChannelListEditorForm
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
         this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ChannelListEditorForm.IconOptions.Icon")));
         this.Name = "ChannelListEditorForm";
         ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Endpoint)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_RequestType)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_QueryFormat)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Parameter)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Result)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemButtonEdit_ReadEndpoint)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditInterval)).EndInit();
         ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
         this.ResumeLayout(false);
         this.PerformLayout();

      }

      #endregion

      /// <summary>
      /// Appends a channel row with a generated unique name and default settings, and focuses it.
      /// </summary>
      private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
         try
         {
            // Commits any cell still being edited, so the name generator below sees the current
            // names.
            treeList1.PostEditor();

            String newName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", 
                                                             InvisibleRes.RESTCLIENT_CHANNEL_NAME_BASE, 
                                                             _UnallowedNames, "000");

            Boolean inUse = false;

            // The values follow the column order set in InitializeComponent: name, endpoint,
            // request type, query format, parameter profile, result profile, read button,
            // interval, in-use flag, SPID and ID. A null parent makes the row a root node.
            TreeListNode node = treeList1.AppendNode(new object[] { newName,
                                                                    "/endpoint/url/resource",
                                                                    WebRequestTypes.GET,
                                                                    QueryFormat.Form_data,
                                                                    "n.a.",
                                                                    "n.a.",
                                                                    null, 0, inUse , new SharedPropertyID(), _NextEntryID }, null);
            _NextEntryID++;
            treeList1.FocusedNode = node;


            // Only adding and deleting rows set this flag in this class; btnCancel_Click reads it.
            _Modified = true;
         }
         catch (Exception ex)
         {
            MsgBoxes.Error(ex.Message);
            SimpleTrace.Error(ex.ToString());
         }

      }

      /// <summary>
      /// Removes every selected row.
      /// </summary>
      private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
         try
         {
            if (treeList1.Selection.Count > 0)
            {
               // Copies the selection first, so the delete loop does not walk a selection that
               // changes as nodes are removed.
               List<TreeListNode> selNodes = new List<TreeListNode>();
               for (int i = 0; i < treeList1.Selection.Count; i++)
               {
                  selNodes.Add(treeList1.Selection[i]);
               }
               treeList1.SuspendLayout();
               treeList1.BeginUnboundLoad();
               foreach (TreeListNode nn in selNodes)
               {
                  treeList1.DeleteNode(nn);
               }
               treeList1.EndUnboundLoad();
               treeList1.ResumeLayout();
               treeList1.Refresh();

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
      /// Converts each top-level node into a Channel and adds it under its ID as a string key; only
      /// nodes in the passed collection are read, not their children.
      /// </summary>
      public void TreeListToRestClientChannelList(TreeListNodes nodes, ChannelList ssel)
      {
         foreach (TreeListNode node in nodes)
         {

            Channel channel = GetChannelFromTreeNode(node);

            if (channel != null)
            {
               ssel.Add(channel.ID.ToString(), channel);
            }

         }

      }

      /// <summary>
      /// Builds a Channel from one row by reading the cells by column index. Profile display texts
      /// are mapped back to ids through the name-to-id maps.
      /// </summary>
      private Channel GetChannelFromTreeNode(TreeListNode node)
      {
         Channel channel = new Channel();
                      
         try
         {
            String name = (String)node.GetValue(tcName.AbsoluteIndex);
            if (name !=null)
            {
               channel.Name = name;
            }
            // A null or wrongly typed cell makes this cast throw. The catch below then logs the
            // error and returns the channel with only the fields set so far.
            channel.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);

            channel.ID = (int)node.GetValue(tlcID.AbsoluteIndex);


            channel.Endpoint = Convert.ToString(node.GetValue(tcEndpoint.AbsoluteIndex));

            channel.WebRequestType = (WebRequestTypes)node.GetValue(tcWebRequestType.AbsoluteIndex);
            channel.QueryFormat = (QueryFormat)node.GetValue(tcQueryFormat.AbsoluteIndex);
            // Convert.ToInt32 turns an empty cell into 0.
            channel.Interval = Convert.ToInt32(node.GetValue(tcInterval.AbsoluteIndex));

            String name2 = Convert.ToString(node.GetValue(tcParameterProfile.AbsoluteIndex));
            // A text that has no entry in the map, such as "n.a." with no profile of that name,
            // leaves ParameterProfile at the value a new Channel starts with.
            if (_ProfileIdsByName_Parameter.ContainsKey(name2))
            {
               channel.ParameterProfile = _ProfileIdsByName_Parameter[name2];
            }
            name2 = Convert.ToString(node.GetValue(tcResultProfile.AbsoluteIndex));
            if (_ProfileIdsByName_Result.ContainsKey(name2))
            {
               channel.ResultProfile = _ProfileIdsByName_Result[name2];
            }
         }
         catch (Exception e)
         {
            SimpleTrace.Error(e.ToString());
         }

         return channel;
      }


      /// <summary>
      /// Replaces the tree contents with one root row per channel, sorted with
      /// CompareStringsWithDigits.
      /// </summary>
      public void RestClientChannelListToTreeList(ChannelList ssel, TreeList tl)
      {
         // Clears the tree first, so an import replaces the rows instead of adding to them.
         treeList1.Nodes.Clear();
         treeList1.SuspendLayout();
         treeList1.BeginUnboundLoad();


         ArrayList arr = new ArrayList();
         foreach (string chnStr in ssel.Keys)
         {
            Channel channel = ssel[chnStr];
            arr.Add(channel);
         }
         IComparer mec = new CompareStringsWithDigits();
         arr.Sort(mec);

         for (int i = 0; i < arr.Count; i++)
         {
            Channel channel = (Channel)arr[i];

            // Profile ids that have no entry in the reverse maps are shown as "n.a.".
            String profName1 = "n.a.";
            String profName2 = "n.a.";
            if (_NameIdsByProfileId_Parameter.ContainsKey(channel.ParameterProfile))
            {
               profName1 = _NameIdsByProfileId_Parameter[channel.ParameterProfile];
            }
            if (_NameIdsByProfileId_Result.ContainsKey(channel.ResultProfile))
            {
               profName2 = _NameIdsByProfileId_Result[channel.ResultProfile];
            }

            TreeListNode node = treeList1.AppendNode(new object[] { channel.Name,
                                                                    channel.Endpoint,
                                                                    channel.WebRequestType,
                                                                    channel.QueryFormat,
                                                                    profName1,
                                                                    profName2,
                                                                    null, 
                                                                    channel.Interval,
                                                                    channel.GetInUse(),
                                                                    channel.SPID,
                                                                    channel.ID }, -1);
         }

         treeList1.EndUnboundLoad();
         treeList1.ResumeLayout();
         treeList1.Refresh();
      }

      /// <summary>
      /// Returns Cancel straight away when nothing was added or deleted. Otherwise it asks the
      /// user: Yes discards the changes (Cancel), and any other answer keeps them by returning OK.
      /// </summary>
      private void btnCancel_Click(object sender, System.EventArgs e)
      {
         try
         {
            if (_Modified)
            {
               DialogResult dr = DataChanged.CheckYesNo(this);
               if (dr == DialogResult.Yes)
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

      /// <summary>
      /// Replaces the typed name with the result of GenerateChannelName for that text, so the
      /// stored name obeys the generator's uniqueness rules. Errors are only logged and never
      /// cancel validation.
      /// </summary>
      private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
      {
         try
         {
            String gaVorher = (String)((TextEdit)sender).EditValue;
            ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, gaVorher, 
                                                                           InvisibleRes.RESTCLIENT_CHANNEL_NAME_BASE, 
                                                                           _UnallowedNames, "000");
         }
         catch (Exception ex)
         {
            SimpleTrace.Error(ex.ToString());
         }
      }


      /// <summary>
      /// Set by adding or deleting rows; editing a cell does not set it.
      /// </summary>
      private Boolean _Modified = false;

      private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
      {

      }




      private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {

      }

      /// <summary>
      /// Hooked to a toolbar button that InitializeComponent hides with Visibility Never.
      /// </summary>
      private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
         Import();
      }

      /// <summary>
      /// Hooked to a toolbar button that InitializeComponent hides with Visibility Never.
      /// </summary>
      private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
      {
         Export();
      }

      /// <summary>
      /// Export XML-Datei
      /// </summary>
      private void Export()
      {
         // Asks for a target file and writes the channels from the current tree rows as XML.
         SaveFileDialog nameDialog = new SaveFileDialog();

         nameDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
         nameDialog.DefaultExt = "xml";
         if (nameDialog.ShowDialog() == DialogResult.OK)
         {
            // Only the channels are written; the connection, the profiles and the disallowed names
            // are not set on this list.
            ChannelList entrylist = new ChannelList();
            TreeListToRestClientChannelList(treeList1.Nodes, entrylist);

            TextWriter txtWriter = null;
            try
            {
               txtWriter = new StreamWriter(nameDialog.FileName);
               XmlSerializer writer = new XmlSerializer(entrylist.GetType());
               writer.Serialize(txtWriter, entrylist);
            }
            catch (Exception ex)
            {
               MsgBoxes.Error(ex.ToString());
               SimpleTrace.Error("RestClient Channel Editor: Error exporting channels/events." + ex.ToString());
            }
            finally
            {
               if (txtWriter != null)
               {
                  // Closing in finally releases the file even when serialization fails.
                  txtWriter.Close();
               }
            }
         }

      }

      /// <summary>
      /// Import XML-Datei
      /// </summary>
      private void Import()
      {
         // Reads a ChannelList from an XML file and shows its channels in place of the current
         // rows.
         TextReader txtReader = null;
         OpenFileDialog dia = new OpenFileDialog();
         ChannelList rclist = new ChannelList();
         dia.Filter = "XML files |*.xml|All files (*.*)|*.*";
         dia.DefaultExt = "xml";

         if (dia.ShowDialog() == DialogResult.OK)
         {
            try
            {
               txtReader = new StreamReader(dia.FileName);
               XmlSerializer reader = new XmlSerializer(rclist.GetType());
               rclist = (ChannelList)reader.Deserialize(txtReader);
               // The imported profile ids are shown through the current maps, so any id this form
               // does not know appears as "n.a.".
               RestClientChannelListToTreeList(rclist, treeList1);
               foreach (Channel channel in rclist.Values)
               {
                  // Raises _NextEntryID past every imported ID, so rows added later do not clash
                  // with them.
                  if (channel.ID >= _NextEntryID)
                  {
                     _NextEntryID = channel.ID + 1;
                  }
               }
            }
            catch (Exception ex)
            {
               // Import errors are only traced, with no message shown to the user.
               SimpleTrace.Error("RestClient Channel Editor - Error importing channels: " + ex.Message);
            }
            finally
            {
               if (txtReader != null)
               {
                  txtReader.Close();
               }
            }
         }
      }

      /// <summary>
      /// Calls the endpoint of the focused row and, on success, offers to turn the reply into a new
      /// response profile for that row.
      /// </summary>
      private void repositoryItemButtonEdit_ReadEndpoint_Click(object sender, EventArgs e)
      {
         try
         {

            // The button lives in a cell of the focused row, so that row is the one being read.
            TreeListNode node = treeList1.FocusedNode;
            String url = Convert.ToString(node.GetValue(tcEndpoint.AbsoluteIndex));

            RestClientWrapper restClient = new RestClientWrapper( _Connection);

            Boolean ok;
            String debugSrting = null;
            String errorMessage = null;
            System.Net.HttpStatusCode statusCode = default(System.Net.HttpStatusCode);
            String errorText = null;

            // The condition short-circuits. Init runs only when an AuthenticationType is set; None
            // goes straight to the call. The error branch below is reached only when
            // Init returns false.
            if(_Connection.AuthenticationType == AuthenticationTypes.None || ( restClient.Init(out debugSrting, out errorMessage)))
            {

               String jsonForm = null;

               String profName1 = Convert.ToString(node.GetValue(tcParameterProfile.AbsoluteIndex));
               if (_ProfileIdsByName_Parameter.ContainsKey(profName1))
               {
                  profName1 = _ProfileIdsByName_Parameter[profName1];
               }
               // profName1 now holds a profile id when the display text was found in the map;
               // otherwise it still holds the shown text, such as "n.a.".
               DeviceProfile profileParam = Helper.GetProfile(_ParameterProfiles, profName1);
               Channel channel = GetChannelFromTreeNode(node);
               if (profileParam != null)
               {
                  // The parameter dialog gets the channel; the JSON body is then taken from that
                  // channel, and cancelling the dialog stops the read without calling the
                  // endpoint.
                  RequestParameterForm vForm = new RequestParameterForm(channel, _ParameterProfiles, profileParam);
                  if(vForm.ShowDialog() != DialogResult.OK)
                  {
                     return;
                  }
                  else
                  {
                     jsonForm = channel.GetFieldValueJsonString();
                  }
               }


               // jsonForm stays null when the row has no matching parameter profile. On success,
               // debugSrting holds the reply that is shown below.
               ok = restClient.CallEndpoint(channel.Endpoint, jsonForm, channel.WebRequestType, channel.QueryFormat, out debugSrting, out statusCode, out errorText);
               
               if (ok)
               {
                  DeviceProfileWizzard vProfileForm = new DeviceProfileWizzard();
                  vProfileForm.memoEdit_Text.Text = debugSrting;
                  // Builds a suggested profile name from the endpoint path: "/api/items" becomes
                  // "#api#items" and then "api#items".
                  String name = url.Replace("/", "#");
                  if(name.StartsWith("#") ) name = name.Substring(1);
                  vProfileForm.txtProfileName.Text = name;
                  if (vProfileForm.ShowDialog() == DialogResult.OK)
                  {
                     name = vProfileForm.txtProfileName.Text;
                     Sydefen.Utils.JsonTools.JsonParser jp = new Sydefen.Utils.JsonTools.JsonParser();
                     TreeView tw = new TreeView();
                     // Parses the reply text, which the user may have edited in the wizard, into a
                     // TreeView that is used to build the profile's tree.
                     jp.ParseJSON_DoubleValueKeyAware(vProfileForm.memoEdit_Text.Text, ref tw, false);

                     TreeListNode nodeDev = dummyProfileForm.AddNewProfile(name, out errorMessage);
                     if (nodeDev != null)
                     {
                        dummyProfileForm.BuildTreeList(tw.Nodes, nodeDev, name);

                        DeviceProfile profile = null;
                        // Looks for the new top-level profile by name; if several match, the last
                        // one found wins.
                        foreach (DeviceProfile profile1 in dummyProfileForm.EditValue.Values)
                        {
                           if (profile1.ParentId == -1 && profile1.Name == name)
                           {
                              profile = profile1;
                           }
                        }
                        if (profile != null)
                        {
                           if (!_ProfileIdsByName_Result.ContainsKey(name))
                           {
                              _ProfileIdsByName_Result.Add(name, profile.ProfileId);
                           }
                           // Puts the new profile name into the row's result cell; saving maps it
                           // to the id through _ProfileIdsByName_Result.
                           node.SetValue(tcResultProfile.AbsoluteIndex, name);
                        }
                     }
                     else
                     {
                        if (!String.IsNullOrEmpty(errorMessage))
                        {
                           MsgBoxes.Error(errorMessage);
                        }
                     }
                  }
               }
               else
               {
                  // The message holds the HTTP status, the error text and, after "Response was:",
                  // the raw reply.
                  MsgBoxes.Error(string.Format( "Error reading endpoint ({0}):Error was: {1}\r\nResponse was:", statusCode, errorText) + debugSrting );
               }
            }
            else
            {
               // Reached only when authentication is set and Init fails; it shows Init's error
               // message and debug text.
               MsgBoxes.Error("Error reqjuesting token (" + errorMessage + "): " + debugSrting);
            }

         }
         catch (Exception ex)
         {
         }
      }

   }
}
