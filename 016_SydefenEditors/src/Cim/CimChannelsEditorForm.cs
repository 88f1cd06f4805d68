/*
 * Edits a tree of CIM sites, rooms, devices and channels in a DevExpress TreeList and converts
 * between that tree and a CimChannelList. The EditValue setter loads commands, entries and used
 * names, then rebuilds the tree through FillList and AddNodeWithParents, which place each parent
 * before its children by ID. The getter walks the tree back into a new list through
 * GetChannelFromTreeListNode. Each row's values sit in a positional object array whose order must
 * match the column order set in InitializeComponent. _NextEntryID and _UnallowedNames are shared
 * by the add, rename, delete and import paths.
 */
#region using...

using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList.Nodes;

using Sydefen.Definitions;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Cim;
using Sydefen.Utils;
using Sydefen.Editors.Properties;

using Sydefen.Resources;
using Sydefen.UI;

using Sydefen.Definitions.IDs;

#endregion

namespace Sydefen.Editors.Cim
{
 public class CimChannelsEditorForm : XtraForm
 {
  /// <summary>
  /// Names already taken in the tree; new names are generated against this set, and names leave it
  /// on rename or delete so they can be reused.
  /// </summary>
  private StringList _UnallowedNames = new StringList();
  /// <summary>
  /// Reading type name to reference, filled once from the CSV file in the constructor; the first
  /// line for a name wins.
  /// </summary>
  private Dictionary<string,string> readingTypeReferences=new Dictionary<string, string>();
  DeviceControlCommandList deviceControlCommands=new DeviceControlCommandList();
  /// <summary>
  /// Command lookup by ID, used to turn a channel's capability IDs into the "Name Reference (ID)"
  /// text shown in the Capabilities column.
  /// </summary>
  Dictionary<int, DeviceControlCommand> deviceControlCommanddict = new Dictionary<int, DeviceControlCommand>();
  List<string> DeciveControlCommandNames = new List<string>();
  /// <summary>
  /// Counts of existing sites, rooms, devices and channels from the loaded list, used as the
  /// numeric suffix proposed for the next generated name of that kind.
  /// </summary>
  private int _NextSiteNumber = 0;
  private int _NextRoomNumber = 0;
  private int _NextDeviceNumber = 0;
  private int _NextChannelNumber = 0;
  /// <summary>
  /// Next free entry ID, kept one above the highest ID seen so appended rows never reuse an
  /// existing ID.
  /// </summary>
  private int _NextEntryID = 0;

  List<string> _topics = new List<string> ();
  /// <summary>
  /// Entries as loaded by the EditValue setter; Import matches names against this list, not against
  /// the current tree.
  /// </summary>
  private CimChannelList _CimChannelEntryList = new CimChannelList ();
  /// <summary>
  /// ID index built by FillList so a child can find its parent's data no matter where the parent
  /// sits in the list.
  /// </summary>
  Dictionary<int, CimChannel> _NodesIndexKeyed = new Dictionary<int, CimChannel>();
  /// <summary>
  /// IDs already turned into tree nodes during FillList, so a parent reached by recursion is not
  /// appended a second time.
  /// </summary>
  List<int> IdsAlreadyAdded = new List<int>();

  /// <summary>
  /// Set only by a delete; the Cancel button asks about unsaved changes only when it is true.
  /// </summary>
  private bool _Modified;

  private System.ComponentModel.IContainer components = null;
  private DevExpress.XtraBars.Bar bar1;
  private DevExpress.XtraBars.Bar bar2;
  private DevExpress.XtraBars.BarManager barManager1;
  private DevExpress.XtraBars.Bar bar3;
  private DevExpress.XtraBars.BarButtonItem btnAddSite;
  private DevExpress.XtraBars.BarButtonItem btnDelete;
  private DevExpress.XtraBars.BarButtonItem btnHelp;
  private DevExpress.XtraBars.BarButtonItem barButtonItem1;
  private DevExpress.XtraBars.BarButtonItem barButtonItem2;
  private DevExpress.XtraBars.BarDockControl barDockControlTop;
  private DevExpress.XtraBars.BarDockControl barDockControlBottom;
  private DevExpress.XtraBars.BarDockControl barDockControlLeft;
  private DevExpress.XtraBars.BarDockControl barDockControlRight;
  private DevExpress.XtraTreeList.TreeList treeList1;
  private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
  private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
  private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
  private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
  private DevExpress.XtraEditors.SimpleButton btnOkay;
  private DevExpress.XtraEditors.SimpleButton btnCancel;
  private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
  private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
  private DevExpress.XtraBars.BarButtonItem btnAddDevice;
  private DevExpress.XtraTreeList.Columns.TreeListColumn tcParentId;
  private DevExpress.XtraTreeList.Columns.TreeListColumn tcReadingTypeReference;
  private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditReference;
  private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
  private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDataType;
  private DevExpress.XtraTreeList.Columns.TreeListColumn tcGroups;
  private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEditGroups;
  private DevExpress.XtraTreeList.Columns.TreeListColumn tcCapabilities;
  private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemCheckedComboBoxEditCapabilities;
  private DevExpress.XtraTreeList.Columns.TreeListColumn tcCimId;
  private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
  private DevExpress.XtraTreeList.Columns.TreeListColumn tcReadingType;
  private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxReadingType;
  private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditType;
  private BarButtonItem barButtonItem_RegenerateDeviceIds;
  private BarButtonItem barButtonItem_ExportDeviceIds;
  private BarButtonItem barButtonItem_ImportTemplate;

  #region ctor
  public CimChannelsEditorForm()
  {
   InitializeComponent();

   // The data type combo offers exactly the three display strings that GetDataType can map back to
   // bool, int and float.
   repositoryItemComboBoxDataType.Items.Add(GetDataTypeString(TypeSurrogate.Create(typeof(bool).FullName)));
   repositoryItemComboBoxDataType.Items.Add(GetDataTypeString(TypeSurrogate.Create(typeof(int).FullName)));
   repositoryItemComboBoxDataType.Items.Add(GetDataTypeString(TypeSurrogate.Create(typeof(float).FullName)));

   repositoryItemCheckedComboBoxEditCapabilities.Items.AddEnum(typeof(Sydefen.Definitions.Cim.Capabilities));
   repositoryItemCheckedComboBoxEditGroups.Items.AddEnum (typeof(Sydefen.Definitions.Cim.GroupTypes));

   //Lade vorhanden reading type und Referenz
   if (File.Exists(PathDef.InstallalationPath + @"\data\cim_reading_types.csv"))
   {
     // Errors while reading the CSV are swallowed, so a bad file leaves the reading type list
     // partly or fully empty instead of stopping the form.
     try
     {
     string[] readingTypes = File.ReadAllLines(PathDef.InstallalationPath + @"\data\cim_reading_types.csv");
     foreach (string line in readingTypes)
     {
      string[] parts = line.Split (new char[]{';'});
      // Only lines with exactly one ';' are used; for example "A;B" adds A with reference B, while
      // "A;B;C" and lines without ';' are skipped.
      if(parts.Length==2)
      {
       if(!readingTypeReferences.ContainsKey(parts[0]))
       {
       readingTypeReferences.Add (parts[0],parts[1]);
       repositoryItemComboBoxReadingType.Items.Add (parts[0]);
       }
      }
     }
     }
     catch
     {
       
     }
   }

   // Hooked here so edits can be blocked per column and channel type before an editor opens.
   treeList1.ShowingEditor +=new CancelEventHandler(treeList1_ShowingEditor);


  }
  #endregion

  /// <summary>
  /// Reading builds a new list from the current tree each time, so edits made in the tree show up
  /// without a separate save step.
  /// </summary>
  public CimChannelList EditValue
  {
   get
   {
    CimChannelList cimChannelList=new CimChannelList ();
    TreeListToCimChannelList(treeList1.Nodes,cimChannelList);
    cimChannelList.DeviceControlCommands = deviceControlCommands;
    cimChannelList.UnallowedNames = new StringList();

    // The unallowed names are copied into a new StringList, so the returned list does not share
    // the form's set.
    if (_UnallowedNames != null)
     cimChannelList.UnallowedNames.AddRange(_UnallowedNames);

    return cimChannelList;
   }
   set
   {
    if (value != null)
    {
     // The command list is taken from the value as it is, then indexed by ID; a duplicate command
     // ID makes Dictionary.Add throw.
     deviceControlCommands = value.DeviceControlCommands;

     foreach (DeviceControlCommand dcc in deviceControlCommands.Values)
     {
      DeciveControlCommandNames.Add(string.Format("{0} {1} ({2})", dcc.Name, dcc.CommandReference, dcc.ID));
      deviceControlCommanddict.Add(dcc.ID, dcc);
     }


     _CimChannelEntryList.Clear();
     foreach (string key in value.Keys)
     {
      _CimChannelEntryList.Add(key, value[key]);
      // Keys must parse as integers or Convert.ToInt32 throws; with keys "3" and "7" the loop
      // leaves 7 and the increment below gives 8, and an empty list gives 1.
      int ID = Convert.ToInt32 (key);
      if (ID > _NextEntryID)
       _NextEntryID = ID;
     }
     _NextEntryID++;

     // The capability picker's items are swapped from the enum values added in the constructor to
     // the loaded command names, in the same text format that GetChannelFromTreeListNode parses
     // back.
     repositoryItemCheckedComboBoxEditCapabilities.Items.Clear();
     foreach(string s in DeciveControlCommandNames)
     {
      repositoryItemCheckedComboBoxEditCapabilities.Items.Add(s);
     }


     // The tree is built before the counters below are set; building it does not read them.
     CimChannelListToTreeList(_CimChannelEntryList, treeList1);
  
     _UnallowedNames.Clear();
     if (value.UnallowedNames != null)
      _UnallowedNames.AddRange(value.UnallowedNames);

     // Counts each kind once per entry; with two rooms loaded, the next generated room name is
     // proposed with suffix 2.
     foreach (CimChannel e in _CimChannelEntryList.Values)
     {
      if (e.ChannelType == ChannelTypes.Site)
      {
        _NextSiteNumber++;
      }
      else if (e.ChannelType == ChannelTypes.Room)
      {
        _NextRoomNumber++;
      }
      else if (e.ChannelType == ChannelTypes.Device)
      {
        _NextDeviceNumber++;
      }
      else if (e.ChannelType == ChannelTypes.Channel)
      {
        _NextChannelNumber++;
      }
     }
    }
   }
  }

  private void btnAddItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
  {
   // Commits any open cell edit first so its name validation runs before a new name is generated.
   treeList1.PostEditor ();
   TreeListNode node = treeList1.FocusedNode;
   int channelID = -1;
   // A null focus or a focused row whose parent ID is -1 (a site) adds another site; any other row
   // adds a sibling under that row's parent.
   if (node == null || (int)node.GetValue(tcParentId.AbsoluteIndex) == -1)
   {
    AddNewSite();
    return;
   }
   AddNewSubItem (node.ParentNode);
  }

  private void btnAddSubItem_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
  {
   treeList1.PostEditor ();
   // Adds a child of the focused row, or a new site when nothing is focused.
   TreeListNode node = treeList1.FocusedNode;
   int channelID = -1;
   if (node == null)
   {
    AddNewSite ();
    return;
   }
   AddNewSubItem (node);
  }
  private void AddNewSite()
  {
   // An empty proposal with the site base name lets the generator pick a free site name.
   string name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.CIM_SITE_NAME_BASE, _UnallowedNames, "000");
   ChannelTypes type = ChannelTypes.Site;
   bool inUse = false;
   SharedPropertyID spid = new SharedPropertyID();
   int channelID = -1;
   // Values follow the column order: the CIM Id starts as "t.b.d.", parent ID -1 marks a root, and
   // the last value is the new entry ID.
   TreeListNode node = treeList1.AppendNode (new object[]{name,"t.b.d.", GetChannelTypeString(ChannelTypes.Site), "", "", "", "","", channelID,inUse, spid, _NextEntryID},-1);
   _UnallowedNames.Add (name);
   _NextEntryID++;


   // Image index 0 is used for every node type added here.
   node.ImageIndex = 0;
   treeList1.SetFocusedNode (node);
  }
  private object GetTypeSurrogate(TypeSurrogate typeSurrogate)
  {
   if(typeSurrogate == null)
    return "";

   return typeSurrogate;
  }
  /// <summary>
  /// Picks the child type from the parent's type (site to room, room to device, device to channel);
  /// a channel parent adds nothing.
  /// </summary>
  private void AddNewSubItem(TreeListNode parentNode)
  {
   if (parentNode==null)
    return;

   string name = "";
   string cimId = "";
   string CimDescription = "";
   ChannelTypes type = ChannelTypes.Site;
   TypeSurrogate dataType = TypeSurrogate.Create(null);
   string topicName = "";
   // The parent's CimChannel is rebuilt from its row values, so its ID comes from the ID column.
   CimChannel parentSSel = GetChannelFromTreeListNode(parentNode);
   if (parentSSel.ChannelType == ChannelTypes.Site)
   {
    // The counter is post-incremented, so with the counter at 3 the proposal ends in 3 and the
    // next room proposal in 4.
    name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, InvisibleRes.CIM_ROOM_NAME_BASE + _NextRoomNumber++.ToString(),
      InvisibleRes.CIM_ROOM_NAME_BASE,_UnallowedNames, "000");
    type = ChannelTypes.Room;
    // Rooms get a CIM Id equal to their name; the rename handler keeps the two in step.
    topicName = name;
   }
   else if (parentSSel.ChannelType == ChannelTypes.Room)
   {
    name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, InvisibleRes.CIM_DEVICE_NAME_BASE + _NextDeviceNumber++.ToString(),
      InvisibleRes.CIM_DEVICE_NAME_BASE,_UnallowedNames, "000");
    type = ChannelTypes.Device;
    // Devices get a new GUID string as their CIM Id.
    topicName = Guid.NewGuid().ToString();
   }
   else if (parentSSel.ChannelType == ChannelTypes.Device)
   {
    name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, InvisibleRes.CIM_CHANNEL_NAME_BASE + _NextChannelNumber++.ToString(),
      InvisibleRes.CIM_CHANNEL_NAME_BASE,_UnallowedNames, "000");
    type = ChannelTypes.Channel;
    dataType = TypeSurrogate.Create (typeof (float).FullName);
    // Channels start as float with the reading type cell set to "select".
    CimDescription = "select";
   }
   else
    return;

   bool inUse = false;
   // By column position, topicName lands in the CIM Id column, CimDescription in the reading type
   // column and cimId in the reading type reference column.
   TreeListNode node = treeList1.AppendNode (new object[]{name, topicName, GetChannelTypeString(type), CimDescription, cimId, GetDataTypeString(dataType),"","",parentSSel.ID,inUse,new SharedPropertyID(), _NextEntryID}, parentNode);

   _UnallowedNames.Add (name);
   _NextEntryID++;
   node.ImageIndex = 0;
   treeList1.SetFocusedNode (node);
  }
  /// <summary>
  /// Unknown enum values give an empty string.
  /// </summary>
  private string GetChannelTypeString(ChannelTypes type)
  {
   string str = string.Empty;
   switch (type)
   {
    case ChannelTypes.Site:
     str = InvisibleRes.ENUM_CIM_TYPE_SITE;
     break;
    case ChannelTypes.Room:
     str = InvisibleRes.ENUM_CIM_TYPE_ROOM;
     break;
    case ChannelTypes.Device:
     str = InvisibleRes.ENUM_CIM_TYPE_DEVICE;
     break;
    case ChannelTypes.Channel:
     str = InvisibleRes.ENUM_CIM_TYPE_CHANNEL;
     break;
   }
   return str;
  }
  /// <summary>
  /// Any string that matches none of the four names, including an empty one, maps to Site.
  /// </summary>
  private ChannelTypes GetChannelTypeEnum(string sValue)
  {
   ChannelTypes retVal = ChannelTypes.Site;

   if(sValue == InvisibleRes.ENUM_CIM_TYPE_SITE)
     retVal = ChannelTypes.Site;
   else if(sValue == InvisibleRes.ENUM_CIM_TYPE_ROOM)
     retVal = ChannelTypes.Room;
   else if(sValue == InvisibleRes.ENUM_CIM_TYPE_DEVICE)
     retVal = ChannelTypes.Device;
   else if(sValue == InvisibleRes.ENUM_CIM_TYPE_CHANNEL)
     retVal = ChannelTypes.Channel;

   return retVal;
 }
  /// <summary>
  /// A type other than bool, int or float gives an empty string, as does null.
  /// </summary>
  private string GetDataTypeString(TypeSurrogate type)
  {
   string str = string.Empty;
   if (type==null)
     str = "";
   else if (type.DataType == typeof (bool))
     str = InvisibleRes.ENUM_CIM_DATATYPE_BOOL;
   else if (type.DataType == typeof (int))
     str = InvisibleRes.ENUM_CIM_DATATYPE_INT;
   else if (type.DataType == typeof (float))
     str = InvisibleRes.ENUM_CIM_DATATYPE_FLOAT;
   return str;
  }
  /// <summary>
  /// An unmatched string, such as the empty data type cell of a site, maps to an object surrogate,
  /// not null.
  /// </summary>
  private TypeSurrogate GetDataType(string sValue)
  {
   TypeSurrogate retVal = TypeSurrogate.Create(typeof(object).FullName);
   if(sValue == InvisibleRes.ENUM_CIM_DATATYPE_BOOL)
    retVal = TypeSurrogate.Create(typeof (bool).FullName);
   else if(sValue == InvisibleRes.ENUM_CIM_DATATYPE_INT)
    retVal = TypeSurrogate.Create(typeof (int).FullName);
   else if(sValue == InvisibleRes.ENUM_CIM_DATATYPE_FLOAT)
    retVal = TypeSurrogate.Create(typeof (float).FullName);
   return retVal;
  }

  private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
  {
   try
   {
    if (treeList1.FocusedNode != null)
    {
      // Names of the node and all its descendants are freed before the node is removed, because
      // removing a node also removes its children.
      RemoveNameFromUnallowedRecursive(treeList1.FocusedNode);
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
  /// Depth-first over the subtree; a name that is not in the set is ignored.
  /// </summary>
  private void RemoveNameFromUnallowedRecursive(TreeListNode node)
  {
   string nodeTopicName = (string)node.GetValue(tcName.AbsoluteIndex);
   if (_UnallowedNames.Contains(nodeTopicName))
   {
    _UnallowedNames.Remove(nodeTopicName);
   }
   foreach (TreeListNode subNode in node.Nodes)
   {
    RemoveNameFromUnallowedRecursive(subNode);
   }
  }

  public void TreeListToCimChannelList(TreeListNodes nodes, CimChannelList ssel)
  {
   AddTreenodeToNodeList (nodes,ssel);
  }
  /// <summary>
  /// Flattens the tree depth-first, keyed by entry ID; a row that fails to convert is traced and
  /// skipped along with its whole subtree.
  /// </summary>
  private void AddTreenodeToNodeList(TreeListNodes nodes, CimChannelList ssel)
  {
   foreach (TreeListNode node in nodes)
   {
    try
    {
     CimChannel e = GetChannelFromTreeListNode(node);
     ssel.Add (e.ID.ToString(), e);
     AddTreenodeToNodeList (node.Nodes, ssel);
    }
    catch (Exception ex)
    {
     SimpleTrace.Error(ex.ToString());
    }
   }
  }

  /// <summary>
  /// Rebuilds a CimChannel purely from the row's cell values, so any column that is not filled
  /// yields the defaults of the conversion methods.
  /// </summary>
  private CimChannel GetChannelFromTreeListNode(TreeListNode treeListNode)
  {
    CimChannel channel = new CimChannel();
    string topicName = (string)treeListNode.GetValue(tcName.AbsoluteIndex);
    if(topicName!=null)
      channel.Name = topicName;
    channel.ChannelType = GetChannelTypeEnum(Convert.ToString(treeListNode.GetValue(tcType.AbsoluteIndex)));
    channel.RedingType = Convert.ToString (treeListNode.GetValue(tcReadingType.AbsoluteIndex));
    channel.RedingTypeReference = Convert.ToString (treeListNode.GetValue(tcReadingTypeReference.AbsoluteIndex));
    channel.DataType = GetDataType((string)treeListNode.GetValue(tcDataType.AbsoluteIndex));
    channel.CimId = Convert.ToString (treeListNode.GetValue(tcCimId.AbsoluteIndex));
    if(channel.DataType == null)
     channel.DataType = TypeSurrogate.Create(null);

    string groups = Convert.ToString(treeListNode.GetValue(tcGroups.AbsoluteIndex));
    // Groups are stored as a comma-joined list of enum names; entries that do not parse as
    // GroupTypes are dropped.
    string[] parts = groups.Split(new char[] { ',' });
    channel.GroupTypes.Clear();
    foreach (string s in parts)
    {
      if(s!="")
      {
        GroupTypes g = new GroupTypes();
        if(Enum.TryParse(s, out g))
          channel.GroupTypes.Add(g);
      }
    }
    string capabilites = Convert.ToString(treeListNode.GetValue(tcCapabilities.AbsoluteIndex));
    parts = capabilites.Split(new char[] { ',' });
    channel.Capabilities.Clear();
    foreach (string c in parts)
    {
      if (c != "")
      {
        // Capabilities are read from the ID in the last parentheses, for example "Open V1 (12)"
        // gives 12; text with no such pair, or with "(" at position 0, is skipped.
        int idIndx = c.LastIndexOf("(");
        int idxEnd = c.LastIndexOf(")");
        if(idIndx < idxEnd && idIndx > 0)
        {
          string id = c.Substring(idIndx+1, idxEnd - idIndx-1);
          int cid = -1;
          if(int.TryParse(id, out cid))
          {
            channel.Capabilities.Add(cid);
          }
        }
      }
    }
    // ParentId, SPID and ID are cast without checks, so a row missing these values throws here.
    channel.ParentId = Convert.ToInt32 (treeListNode.GetValue(tcParentId.AbsoluteIndex));
    channel.SPID = (SharedPropertyID)treeListNode.GetValue(tcSPID.AbsoluteIndex);
    channel.ID = (int)treeListNode.GetValue(tlcID.AbsoluteIndex);
    return channel;
  }
  /// <summary>
  /// Clears and refills treeList1; the tl parameter is not used.
  /// </summary>
  public void CimChannelListToTreeList(CimChannelList ssel, TreeList tl)
  {
    treeList1.Nodes.Clear();
    treeList1.SuspendLayout();
   try
   {
    TreeListNode node = null;
    if (ssel.Count > 0)
    {
     FillList(ssel);
    }
    treeList1.ExpandAll();
   }
   catch (Exception ex)
   {
    SimpleTrace.Error(ex.ToString());
   }
    treeList1.ResumeLayout();
    treeList1.Refresh();
  }

  /// <summary>
  /// Indexes every entry by ID first so that AddNodeWithParents can find any parent; for a
  /// duplicate ID only the first entry is indexed.
  /// </summary>
  private void FillList(CimChannelList ssel)
  {
    _NodesIndexKeyed.Clear();
    IdsAlreadyAdded.Clear();
    foreach (CimChannel e in ssel.Values)
    {
      if (!_NodesIndexKeyed.ContainsKey (e.ID))
      {
        _NodesIndexKeyed.Add (e.ID, e);
      }
    }
    foreach (CimChannel e in ssel.Values)
    {
      if (!IdsAlreadyAdded.Contains(e.ID))
      {
        AddNodeWithParents (e, ssel);
      }
    }
  }

  /// <summary>
  /// Adds the parent chain first, so a list that holds child 5 (parent 2) before site 2 still
  /// yields 2 above 5.
  /// </summary>
  private void AddNodeWithParents(CimChannel node, CimChannelList ssel)
  {
    if(node.ParentId != -1 && !IdsAlreadyAdded.Contains(node.ParentId) && _NodesIndexKeyed.ContainsKey(node.ParentId))
    {
      AddNodeWithParents(_NodesIndexKeyed[node.ParentId], ssel);
    }
    
    TreeListNode treelistNode = null; 
    if(node.ParentId != -1)
    {
      if(_NodesIndexKeyed.ContainsKey(node.ParentId))
      {
        // The parent's tree node is found by searching the tree for its ID.
        treelistNode = GetTreelistNodeFromSnmpNode(_NodesIndexKeyed[node.ParentId], ssel, treeList1.Nodes);
      }
      else
      {
        // An entry whose parent ID is not in the list is not shown and so is lost when the tree is
        // read back.
        return;
      }
    }

    string groups = "";
    foreach (GroupTypes g in node.GroupTypes)
    {
      if (groups != "")
        groups += ", ";
      groups += g.ToString ();
    }
    string capabilities = "";
    // Capability IDs without a matching command are left out of the displayed text and so drop out
    // on the next read-back.
    foreach (int c in node.Capabilities)
    {
      if (deviceControlCommanddict.ContainsKey(c))
      {
        if (capabilities != "")
          capabilities += ", ";
        DeviceControlCommand dcc = deviceControlCommanddict[c];
        capabilities += string.Format("{0} {1} ({2})", dcc.Name, dcc.CommandReference, dcc.ID);
      }
    }
    treeList1.AppendNode(new object[] {node.Name,  node.CimId, GetChannelTypeString(node.ChannelType), node.RedingType, node.RedingTypeReference, 
      GetDataTypeString(node.DataType), groups, capabilities, node.ParentId, node.GetInUse(), node.SPID, node.ID}, treelistNode);

    IdsAlreadyAdded.Add (node.ID);
  }

  /// <summary>
  /// Depth-first search for the row whose ID column equals the entry's ID, returning null when none
  /// does; each visited row is rebuilt as a CimChannel.
  /// </summary>
  private TreeListNode GetTreelistNodeFromSnmpNode(CimChannel snmpNode, CimChannelList ssel, TreeListNodes treeNodes) 
  { 
    TreeListNode node = null; 
    int ID = snmpNode.ID;
    foreach (TreeListNode treelistNode in treeNodes) 
    { 
      CimChannel channel = GetChannelFromTreeListNode (treelistNode);
      if (channel.ID.Equals (ID)) 
      { 
        node = treelistNode; 
        break; 
      } 
      else 
      { 
        node = GetTreelistNodeFromSnmpNode (snmpNode, ssel, treelistNode.Nodes); 
        if (node != null) 
          break; 
      } 
    } 
    return node; 
  }

  private void btnCancel_Click(object sender, EventArgs e)
  {
   try
   {
    if (_Modified)
    {
      // After a delete, a Yes answer closes the dialog with Cancel and any other answer closes it
      // with OK.
      DialogResult result = DataChanged.CheckYesNo(this);
      if (result == DialogResult.Yes)
       DialogResult = DialogResult.Cancel;
      else
       DialogResult = DialogResult.OK;
    }
    else
     DialogResult = DialogResult.Cancel;
   }
   catch (Exception ex)
   {
    MsgBoxes.Error(ex.Message);
    SimpleTrace.Error(ex.ToString());
   }
  }

  /// <summary>
  /// Handles renames in the Name column; the old name is freed first so keeping the same name does
  /// not collide with itself.
  /// </summary>
  private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
  {
   try
   {
    string oldTopicName = (string)((TextEdit)sender).OldEditValue;
    string topicName = (string)((TextEdit)sender).EditValue;

    if (_UnallowedNames.Contains(oldTopicName))
    {
     _UnallowedNames.Remove(oldTopicName);
    }
    topicName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, topicName,
     InvisibleRes.CIM_SITE_NAME_BASE, _UnallowedNames, "000");

    ((TextEdit)sender).EditValue = topicName;
    ChannelTypes cType = GetChannelTypeEnum((string)treeList1.FocusedNode.GetValue(tcType.AbsoluteIndex));
    // For sites and rooms the CIM Id follows the name only when it still equals the old name;
    // renaming room "R1" with CIM Id "R1" to "Kitchen" sets the CIM Id to "Kitchen".
    if (cType == ChannelTypes.Room || cType == ChannelTypes.Site)
    {//CIM ID muss gleich dem Namen sein
      string key = (string)treeList1.FocusedNode.GetValue(tcCimId.AbsoluteIndex);
      if (oldTopicName.Equals(key))
      {
        treeList1.FocusedNode.SetValue(tcCimId.AbsoluteIndex, topicName);
      }
    }
   }
   catch (Exception ex)
   {
    SimpleTrace.Error(ex.ToString());
   }
  }

  /// <summary>
  /// Cancels editing per column and type: Capabilities and Groups only on devices, CIM Id not on
  /// channels, and reading type, reference and data type only on channels.
  /// </summary>
  private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
  {
    TreeListNode node = treeList1.FocusedNode;
    int columnIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
    CimChannel channel = GetChannelFromTreeListNode(node);

    if (columnIndex == tcCapabilities.AbsoluteIndex || columnIndex == tcGroups.AbsoluteIndex)
    {//Nur für devices
      if(channel.ChannelType != ChannelTypes.Device)
      {
        e.Cancel = true;
      }
    }
    if(columnIndex == tcCimId.AbsoluteIndex && channel.ChannelType==ChannelTypes.Channel)
    {
      e.Cancel = true;
    }

    if (columnIndex == tcReadingType.AbsoluteIndex || columnIndex == tcReadingTypeReference.AbsoluteIndex || columnIndex == tcDataType.AbsoluteIndex)
    {//Nur für channels
      if (channel.ChannelType != ChannelTypes.Channel)
      {
        e.Cancel = true;
      }
    }
  }

  private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
  {
  } 

  private void barButtonImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
  {
   Import();
  }

  private void barButtonExport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
  {
   Export();
  }

  /// <summary>
  /// Replaces the whole tree with the file's entries; entries whose name matches a loaded entry
  /// take over that entry's SPID, others get a new one.
  /// </summary>
  private void Import()
  {
   TextReader textReader = null;

   OpenFileDialog dlg = new OpenFileDialog();
   CimChannelList impSsel = new CimChannelList();

   dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
   dlg.DefaultExt = "xml";

   if (dlg.ShowDialog() == DialogResult.OK)
   {
    try
    {
     textReader = new StreamReader(dlg.FileName);
     XmlSerializer xmlSerializer = new XmlSerializer(impSsel.GetType());
     impSsel = (CimChannelList)xmlSerializer.Deserialize(textReader);
     //Neue Sprop ID wählen
     foreach(CimChannel entry in impSsel.Values)
     {
       CimChannel existenSSel = null;
       // Raises _NextEntryID above every imported ID so later additions do not reuse them.
       if (entry.ID >= _NextEntryID)
        _NextEntryID = entry.ID + 1;
          foreach (CimChannel ssel in _CimChannelEntryList.Values)
          {
            if(entry.Name==ssel.Name)
            {
              existenSSel = ssel;
              break;
            }
          }
          if(existenSSel!=null)
          {
            entry.SetSPID(existenSSel.GetSPID());
          }
          else
          {
            entry.SetSPID(new SharedPropertyID());
          }
        }
     CimChannelListToTreeList (impSsel, treeList1);
    }
    catch (Exception ex)
    {
     // Failures are only traced, so a bad file leaves the tree unchanged without a message.
     SimpleTrace.Error("Cim Channel Editor - Error importing channels: " + ex.Message);
    }
    finally
    {
     if (textReader != null)
      textReader.Close();
    }
   }
  }

  /// <summary>
  /// Serializes the list read from the current tree, so the file holds exactly what the getter of
  /// EditValue would return apart from commands and names.
  /// </summary>
  private void Export()
  {
   SaveFileDialog dlg = new SaveFileDialog();
   dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
   dlg.DefaultExt = "xml";

   if (dlg.ShowDialog() == DialogResult.OK)
   {
     CimChannelList expSsel = new CimChannelList();
     TreeListToCimChannelList(treeList1.Nodes, expSsel);
     
     TextWriter textWriter = null;
     try
     {
       textWriter = new StreamWriter (dlg.FileName);
       XmlSerializer xmlSerializer = new XmlSerializer (expSsel.GetType ());
       xmlSerializer.Serialize (textWriter, expSsel);
     }
     catch (Exception ex)
     {
       MsgBoxes.Error(ex.ToString());
       SimpleTrace.Error ("Cim Channel Editor: Error exporting channels/events." + ex.ToString());
     }
     finally
     {
       if (textWriter != null)
         textWriter.Close ();
     }
   }
  }

  private void repositoryItemSpinEditNumber_Validating(object sender, CancelEventArgs e)
  {
   
  }

  private void repositoryItemTextEditTopic_Validating(object sender, CancelEventArgs e)
  {
   try
   {
    string oldTopic = (string)((TextEdit)sender).OldEditValue;
    string topic = (string)((TextEdit)sender).EditValue;
    if (oldTopic != topic)
    {
      if (_topics.Contains(topic))
      {
        e.Cancel = true;
      }
      else
      {
       if (_topics.Contains(oldTopic))
       {
        _topics.Remove(oldTopic);
       }
        _topics.Add(topic);
      }
    }
   }
   catch (Exception ex)
   {
    SimpleTrace.Error(ex.ToString());
   }
  }


  /// <summary>
  /// Picking a reading type fills the focused row's reference cell from the CSV map.
  /// </summary>
  private void repositoryItemComboBoxReadingType_SelectedIndexChanged(object sender, EventArgs e)
  {
    ComboBoxEdit cbe = (ComboBoxEdit)sender;
    string readingTypeName = (string)cbe.SelectedItem;
    if (readingTypeReferences.ContainsKey(readingTypeName))
    {
      treeList1.FocusedNode.SetValue(tcReadingTypeReference.AbsoluteIndex,readingTypeReferences[readingTypeName]);
    }
  }

  private void barButtonItem_RegenerateDeviceIds_ItemClick(object sender, ItemClickEventArgs e)
  {
    foreach (TreeListNode node in this.treeList1.Nodes)
    {
      RegenerateDeviceIdsOfSubnodes(node);
    }
  }

  /// <summary>
  /// Every device under the node gets a new GUID as CIM Id; the walk does not descend below a
  /// device.
  /// </summary>
  private void RegenerateDeviceIdsOfSubnodes(TreeListNode node)
  {
    ChannelTypes type = GetChannelTypeEnum(Convert.ToString(node.GetValue(tcType.AbsoluteIndex)));
    if (type == ChannelTypes.Device)
    {
      string cimId = Guid.NewGuid().ToString();
      node.SetValue(tcCimId.AbsoluteIndex,cimId);
    }
    else 
    {
      foreach (TreeListNode subNode in node.Nodes)
      {
        RegenerateDeviceIdsOfSubnodes(subNode);
      }
    }
  }

  private void barButtonItem_ExportDeviceIds_ItemClick(object sender, ItemClickEventArgs e)
  {
    SaveFileDialog sfd = new SaveFileDialog();
    if(sfd.ShowDialog() == DialogResult.OK)
    {
      List<string> exportLines = new List<string>();
      foreach (TreeListNode node in this.treeList1.Nodes)
      {
        AddDeviceZoList(node,exportLines);
      }
      try
      {
        File.WriteAllLines(sfd.FileName, exportLines);
      }
      catch(Exception exc)
      {
        MsgBoxes.Error("Error exporting file: "+ exc.Message);
      }
    }
  }

  /// <summary>
  /// Writes one "Name;CimId" line per device in depth-first order, without descending below
  /// devices.
  /// </summary>
  private void AddDeviceZoList(TreeListNode node, List<string> exportLines)
  {
    CimChannel sel = GetChannelFromTreeListNode(node);
    if (sel.ChannelType == ChannelTypes.Device)
    {
      exportLines.Add(sel.Name + ";" + sel.CimId);
    }
    else
    {
      foreach (TreeListNode subNode in node.Nodes)
      {
        AddDeviceZoList(subNode,exportLines);
      }
    }
  }

  private void barButtonItem_ImportTemplate_ItemClick(object sender, ItemClickEventArgs e)
  {
    ImportTemplate();
  }

  /// <summary>
  /// Appends a template file to the current tree with fresh IDs, names and CIM Ids, then rebuilds
  /// the tree from the combined list.
  /// </summary>
  private void ImportTemplate()
  {
    TextReader textReader = null;

    OpenFileDialog dlg = new OpenFileDialog();
    CimChannelList impSsel = new CimChannelList();
    CimChannelList origSsel = new CimChannelList();

    dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
    dlg.DefaultExt = "xml";

    if (dlg.ShowDialog() == DialogResult.OK)
    {
      try
      {
        TreeListToCimChannelList(treeList1.Nodes, origSsel);

        textReader = new StreamReader(dlg.FileName);
        XmlSerializer xmlSerializer = new XmlSerializer(impSsel.GetType());
        impSsel = (CimChannelList)xmlSerializer.Deserialize(textReader);

        // Maps each template ID to its new one; with _NextEntryID at 10, template IDs 1 and 2
        // become 10 and 11.
        Dictionary<int,int> oldIDToNew = new Dictionary<int, int>();

        foreach (CimChannel entry in impSsel.Values)
        {
          if (!oldIDToNew.ContainsKey(entry.ID))
            oldIDToNew.Add (entry.ID, _NextEntryID);
          entry.ID = _NextEntryID++;

          if(entry.ChannelType == ChannelTypes.Site)
          {
            // Sites get a newly generated name, and their CIM Id is set to match it.
            entry.Name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "",
              InvisibleRes.CIM_SITE_NAME_BASE, _UnallowedNames, "000");
            entry.CimId = entry.Name;
          }
          if (entry.ChannelType == ChannelTypes.Device)
          {
            entry.CimId = Guid.NewGuid().ToString();
          }
          _UnallowedNames.Add(entry.Name);
        }

        // Parent IDs are remapped only after all IDs are renumbered; a parent ID absent from the
        // template, such as -1, stays as it is.
        foreach (CimChannel entry in impSsel.Values)
        {
          if(oldIDToNew.ContainsKey(entry.ParentId))
          {
            entry.ParentId = oldIDToNew[entry.ParentId];
          }
          origSsel.AddCandidate (entry);
        }
        CimChannelListToTreeList (origSsel, treeList1);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error("Cim Channel Editor - Error importing channels: " + ex.Message);
      }
      finally
      {
        if (textReader != null)
          textReader.Close();
      }
    }
  }

  #region Dispose
  /// <summary>
  /// Clean up any resources being used.
  /// </summary>
  protected override void Dispose( bool disposing )
  {
   // The components container owns the bar manager, so disposing it releases the toolbar items
   // too.
   if(disposing && (components != null))
   {
    components.Dispose();
   }
   base.Dispose(disposing);
  }
  #endregion

  /// <summary>
  /// The columns are added in the order Name, CimId, Type, ReadingType, ReadingTypeReference,
  /// DataType, Groups, Capabilities, ParentId, InUse, SPID, ID, and every AppendNode array in this
  /// class relies on that order.
  /// </summary>
  private void InitializeComponent()
  {
   this.components = new System.ComponentModel.Container();
   System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CimChannelsEditorForm));
   this.bar1 = new DevExpress.XtraBars.Bar();
   this.bar2 = new DevExpress.XtraBars.Bar();
   this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
   this.bar3 = new DevExpress.XtraBars.Bar();
   this.btnAddSite = new DevExpress.XtraBars.BarButtonItem();
   this.btnAddDevice = new DevExpress.XtraBars.BarButtonItem();
   this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
   this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
   this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
   this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
   this.barButtonItem_RegenerateDeviceIds = new DevExpress.XtraBars.BarButtonItem();
   this.barButtonItem_ExportDeviceIds = new DevExpress.XtraBars.BarButtonItem();
   this.barButtonItem_ImportTemplate = new DevExpress.XtraBars.BarButtonItem();
   this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
   this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
   this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
   this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
   this.treeList1 = new DevExpress.XtraTreeList.TreeList();
   this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
   this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
   this.tcCimId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
   this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
   this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
   this.repositoryItemTextEditType = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
   this.tcReadingType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
   this.repositoryItemComboBoxReadingType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
   this.tcReadingTypeReference = new DevExpress.XtraTreeList.Columns.TreeListColumn();
   this.repositoryItemTextEditReference = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
   this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
   this.repositoryItemComboBoxDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
   this.tcGroups = new DevExpress.XtraTreeList.Columns.TreeListColumn();
   this.repositoryItemCheckedComboBoxEditGroups = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
   this.tcCapabilities = new DevExpress.XtraTreeList.Columns.TreeListColumn();
   this.repositoryItemCheckedComboBoxEditCapabilities = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
   this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
   this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
   this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
   this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
   this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
   this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
   ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditType)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxReadingType)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditReference)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditGroups)).BeginInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditCapabilities)).BeginInit();
   this.SuspendLayout();
   // 
   // bar1
   // 
   this.bar1.BarName = "Custom 1";
   this.bar1.DockCol = 0;
   this.bar1.DockRow = 0;
   this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
   this.bar1.OptionsBar.AllowQuickCustomization = false;
   this.bar1.OptionsBar.DisableCustomization = true;
   this.bar1.OptionsBar.DrawDragBorder = false;
   this.bar1.OptionsBar.MultiLine = true;
   this.bar1.OptionsBar.UseWholeRow = true;
   resources.ApplyResources(this.bar1, "bar1");
   // 
   // bar2
   // 
   this.bar2.BarName = "Custom 1";
   this.bar2.DockCol = 0;
   this.bar2.DockRow = 0;
   this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
   this.bar2.OptionsBar.AllowQuickCustomization = false;
   this.bar2.OptionsBar.DisableCustomization = true;
   this.bar2.OptionsBar.DrawDragBorder = false;
   this.bar2.OptionsBar.MultiLine = true;
   this.bar2.OptionsBar.UseWholeRow = true;
   resources.ApplyResources(this.bar2, "bar2");
   // 
   // barManager1
   // 
   this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar3});
   this.barManager1.DockControls.Add(this.barDockControlTop);
   this.barManager1.DockControls.Add(this.barDockControlBottom);
   this.barManager1.DockControls.Add(this.barDockControlLeft);
   this.barManager1.DockControls.Add(this.barDockControlRight);
   this.barManager1.Form = this;
   this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
   this.btnAddSite,
   this.btnDelete,
   this.btnHelp,
   this.barButtonItem1,
   this.barButtonItem2,
   this.btnAddDevice,
   this.barButtonItem_RegenerateDeviceIds,
   this.barButtonItem_ExportDeviceIds,
   this.barButtonItem_ImportTemplate});
   this.barManager1.MainMenu = this.bar3;
   this.barManager1.MaxItemId = 11;
   // 
   // bar3
   // 
   this.bar3.BarName = "Custom 1";
   this.bar3.DockCol = 0;
   this.bar3.DockRow = 0;
   this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
   this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddSite),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnAddDevice),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RegenerateDeviceIds),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ExportDeviceIds),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportTemplate)});
   this.bar3.OptionsBar.AllowQuickCustomization = false;
   this.bar3.OptionsBar.DisableCustomization = true;
   this.bar3.OptionsBar.DrawDragBorder = false;
   this.bar3.OptionsBar.MultiLine = true;
   this.bar3.OptionsBar.UseWholeRow = true;
   resources.ApplyResources(this.bar3, "bar3");
   // 
   // btnAddSite
   // 
   resources.ApplyResources(this.btnAddSite, "btnAddSite");
   this.btnAddSite.Id = 0;
   this.btnAddSite.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbAdd_Glyph;
   this.btnAddSite.Name = "btnAddSite";
   this.btnAddSite.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddItem_ItemClick);
   // 
   // btnAddDevice
   // 
   resources.ApplyResources(this.btnAddDevice, "btnAddDevice");
   this.btnAddDevice.Id = 7;
   this.btnAddDevice.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbAddSubItem_Glyph;
   this.btnAddDevice.Name = "btnAddDevice";
   this.btnAddDevice.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnAddSubItem_ItemClick);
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
   this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
   // 
   // barButtonItem2
   // 
   resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
   this.barButtonItem2.Id = 6;
   this.barButtonItem2.Name = "barButtonItem2";
   this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExport_ItemClick);
   // 
   // barButtonItem_RegenerateDeviceIds
   // 
   resources.ApplyResources(this.barButtonItem_RegenerateDeviceIds, "barButtonItem_RegenerateDeviceIds");
   this.barButtonItem_RegenerateDeviceIds.Id = 8;
   this.barButtonItem_RegenerateDeviceIds.Name = "barButtonItem_RegenerateDeviceIds";
   this.barButtonItem_RegenerateDeviceIds.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_RegenerateDeviceIds_ItemClick);
   // 
   // barButtonItem_ExportDeviceIds
   // 
   resources.ApplyResources(this.barButtonItem_ExportDeviceIds, "barButtonItem_ExportDeviceIds");
   this.barButtonItem_ExportDeviceIds.Id = 9;
   this.barButtonItem_ExportDeviceIds.Name = "barButtonItem_ExportDeviceIds";
   this.barButtonItem_ExportDeviceIds.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ExportDeviceIds_ItemClick);
   // 
   // barButtonItem_ImportTemplate
   // 
   resources.ApplyResources(this.barButtonItem_ImportTemplate, "barButtonItem_ImportTemplate");
   this.barButtonItem_ImportTemplate.Id = 10;
   this.barButtonItem_ImportTemplate.Name = "barButtonItem_ImportTemplate";
   this.barButtonItem_ImportTemplate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportTemplate_ItemClick);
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
   // treeList1
   // 
   resources.ApplyResources(this.treeList1, "treeList1");
   this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcCimId,
            this.tcType,
            this.tcReadingType,
            this.tcReadingTypeReference,
            this.tcDataType,
            this.tcGroups,
            this.tcCapabilities,
            this.tcParentId,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
   this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
   this.treeList1.Name = "treeList1";
   this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemTextEditReference,
            this.repositoryItemComboBoxDataType,
            this.repositoryItemCheckedComboBoxEditGroups,
            this.repositoryItemCheckedComboBoxEditCapabilities,
            this.repositoryItemTextEdit1,
            this.repositoryItemComboBoxReadingType,
            this.repositoryItemTextEditType});
   // 
   // tcName
   // 
   resources.ApplyResources(this.tcName, "tcName");
   this.tcName.ColumnEdit = this.repositoryItemTextEditName;
   this.tcName.FieldName = "Name";
   this.tcName.Name = "tcName";
   this.tcName.OptionsColumn.AllowMove = false;
   this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
   this.tcName.OptionsColumn.ShowInCustomizationForm = false;
   // 
   // repositoryItemTextEditName
   // 
   resources.ApplyResources(this.repositoryItemTextEditName, "repositoryItemTextEditName");
   this.repositoryItemTextEditName.Mask.EditMask = resources.GetString("repositoryItemTextEditName.Mask.EditMask");
   this.repositoryItemTextEditName.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.IgnoreMaskBlank")));
   this.repositoryItemTextEditName.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.SaveLiteral")));
   this.repositoryItemTextEditName.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemTextEditName.Mask.ShowPlaceHolders")));
   this.repositoryItemTextEditName.Name = "repositoryItemTextEditName";
   this.repositoryItemTextEditName.ValidateOnEnterKey = true;
   this.repositoryItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
   // 
   // tcCimId
   // 
   resources.ApplyResources(this.tcCimId, "tcCimId");
   this.tcCimId.ColumnEdit = this.repositoryItemTextEdit1;
   this.tcCimId.FieldName = "CIM Id";
   this.tcCimId.Name = "tcCimId";
   // 
   // repositoryItemTextEdit1
   // 
   resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
   this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
   // 
   // tcType
   // 
   resources.ApplyResources(this.tcType, "tcType");
   this.tcType.ColumnEdit = this.repositoryItemTextEditType;
   this.tcType.FieldName = "Channel Type";
   this.tcType.Name = "tcType";
   this.tcType.OptionsColumn.AllowEdit = false;
   this.tcType.OptionsColumn.ReadOnly = true;
   // 
   // repositoryItemTextEditType
   // 
   resources.ApplyResources(this.repositoryItemTextEditType, "repositoryItemTextEditType");
   this.repositoryItemTextEditType.Name = "repositoryItemTextEditType";
   this.repositoryItemTextEditType.ReadOnly = true;
   // 
   // tcReadingType
   // 
   resources.ApplyResources(this.tcReadingType, "tcReadingType");
   this.tcReadingType.ColumnEdit = this.repositoryItemComboBoxReadingType;
   this.tcReadingType.FieldName = "Reading Type";
   this.tcReadingType.Name = "tcReadingType";
   // 
   // repositoryItemComboBoxReadingType
   // 
   resources.ApplyResources(this.repositoryItemComboBoxReadingType, "repositoryItemComboBoxReadingType");
   this.repositoryItemComboBoxReadingType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxReadingType.Buttons"))))});
   this.repositoryItemComboBoxReadingType.Name = "repositoryItemComboBoxReadingType";
   this.repositoryItemComboBoxReadingType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
   this.repositoryItemComboBoxReadingType.SelectedIndexChanged += new System.EventHandler(this.repositoryItemComboBoxReadingType_SelectedIndexChanged);
   // 
   // tcReadingTypeReference
   // 
   resources.ApplyResources(this.tcReadingTypeReference, "tcReadingTypeReference");
   this.tcReadingTypeReference.ColumnEdit = this.repositoryItemTextEditReference;
   this.tcReadingTypeReference.FieldName = "Reading Type Reference";
   this.tcReadingTypeReference.Name = "tcReadingTypeReference";
   // 
   // repositoryItemTextEditReference
   // 
   resources.ApplyResources(this.repositoryItemTextEditReference, "repositoryItemTextEditReference");
   this.repositoryItemTextEditReference.Name = "repositoryItemTextEditReference";
   // 
   // tcDataType
   // 
   resources.ApplyResources(this.tcDataType, "tcDataType");
   this.tcDataType.ColumnEdit = this.repositoryItemComboBoxDataType;
   this.tcDataType.FieldName = "Data type";
   this.tcDataType.Name = "tcDataType";
   // 
   // repositoryItemComboBoxDataType
   // 
   resources.ApplyResources(this.repositoryItemComboBoxDataType, "repositoryItemComboBoxDataType");
   this.repositoryItemComboBoxDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDataType.Buttons"))))});
   this.repositoryItemComboBoxDataType.Name = "repositoryItemComboBoxDataType";
   this.repositoryItemComboBoxDataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
   // 
   // tcGroups
   // 
   resources.ApplyResources(this.tcGroups, "tcGroups");
   this.tcGroups.ColumnEdit = this.repositoryItemCheckedComboBoxEditGroups;
   this.tcGroups.FieldName = "Groups";
   this.tcGroups.Name = "tcGroups";
   // 
   // repositoryItemCheckedComboBoxEditGroups
   // 
   resources.ApplyResources(this.repositoryItemCheckedComboBoxEditGroups, "repositoryItemCheckedComboBoxEditGroups");
   this.repositoryItemCheckedComboBoxEditGroups.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEditGroups.Buttons"))))});
   this.repositoryItemCheckedComboBoxEditGroups.Name = "repositoryItemCheckedComboBoxEditGroups";
   // 
   // tcCapabilities
   // 
   resources.ApplyResources(this.tcCapabilities, "tcCapabilities");
   this.tcCapabilities.ColumnEdit = this.repositoryItemCheckedComboBoxEditCapabilities;
   this.tcCapabilities.FieldName = "Capabilities";
   this.tcCapabilities.Name = "tcCapabilities";
   // 
   // repositoryItemCheckedComboBoxEditCapabilities
   // 
   resources.ApplyResources(this.repositoryItemCheckedComboBoxEditCapabilities, "repositoryItemCheckedComboBoxEditCapabilities");
   this.repositoryItemCheckedComboBoxEditCapabilities.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemCheckedComboBoxEditCapabilities.Buttons"))))});
   this.repositoryItemCheckedComboBoxEditCapabilities.Name = "repositoryItemCheckedComboBoxEditCapabilities";
   // 
   // tcParentId
   // 
   resources.ApplyResources(this.tcParentId, "tcParentId");
   this.tcParentId.FieldName = "ParentId";
   this.tcParentId.Name = "tcParentId";
   // 
   // tcInUse
   // 
   resources.ApplyResources(this.tcInUse, "tcInUse");
   this.tcInUse.FieldName = "treeListColumn2";
   this.tcInUse.Name = "tcInUse";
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
   // CimChannelsEditorForm
   // 
   resources.ApplyResources(this, "$this");
   this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
   this.Controls.Add(this.btnOkay);
   this.Controls.Add(this.btnCancel);
   this.Controls.Add(this.treeList1);
   this.Controls.Add(this.barDockControlLeft);
   this.Controls.Add(this.barDockControlRight);
   this.Controls.Add(this.barDockControlBottom);
   this.Controls.Add(this.barDockControlTop);
   this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
   this.Name = "CimChannelsEditorForm";
   ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditType)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxReadingType)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditReference)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditGroups)).EndInit();
   ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckedComboBoxEditCapabilities)).EndInit();
   this.ResumeLayout(false);
   this.PerformLayout();

  }
 }
}
