/*
 * Edits a list of SNMP MIB nodes as a tree inside a dialog form. The EditValue setter loads a node
 * list and builds the rows through FillList and AddNodeWithParents, which link each node to its
 * parent by ID. The getter walks the rows back into a new list through
 * GetSnmpNodeFromTreeListNode. Import parses the MIB texts held in _Mibs with the Dart.Snmp
 * MibNodes parser, merges or replaces nodes by object ID, hands out fresh IDs from _NextEntryID
 * and rebuilds the tree. Cell editors keep object IDs, entry counts, request intervals and
 * selection consistent down each subtree, and the string/enum helpers translate between display
 * texts and enum values so rows can round-trip.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Dart.Snmp;

using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Sydefen.ComponentUtils.Snmp.Dart;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Snmp;
using Access = Sydefen.Definitions.Snmp.Access;
using Sydefen.Resources;
using Sydefen.Utils;

using static Sydefen.Resources.InvisibleRes;

using IWin32Window = System.Windows.Forms.IWin32Window;

#endregion

namespace Sydefen.Editors.SnmpManager
{
	/// <summary>
	/// Each row holds one value per column, in the order the columns are added in
	/// InitializeComponent. AppendNode calls pass their arrays in that order, and every read goes
	/// through a column's AbsoluteIndex. Adding or moving a column therefore means updating those
	/// arrays as well.
	/// </summary>
	public class SnmpManagerNodesEditorForm : XtraForm
	{
		#region Members
		#region public

		/// <summary>
		/// The getter builds a fresh list from the current rows on every call, so edits show up
		/// without any extra syncing. The identity, version and MIB texts are handed on as held,
		/// and the unallowed names are copied into a new list. The setter ignores null.
		/// </summary>
		public SnmpMibNodeList EditValue
		{
			get 
			{
				SnmpMibNodeList ssell = new SnmpMibNodeList();
				ssell.Mibs = _Mibs;
				ssell.Identity = _Identity;
				ssell.Version = _Version;
				TreeListToSnmpMibChannelList(treeList1.Nodes, ssell);
				foreach (SnmpMibNode val in ssell.Values)
				{
					// A node keeps its Fqn only when that Fqn is non-empty and ends with the
					// node's name. Otherwise it is rebuilt from the name, the parent ID and the
					// list itself, so a renamed row gets a path that matches its new name.
					if ((string.IsNullOrEmpty(val.Fqn) || !val.Fqn.EndsWith(val.Name)))
					{
						val.Fqn = HelperFunctions.GetFullQuallifiedName(val.Name, val.ParentId, ssell);
					}
				}
				ssell.UnallowedNames = new StringList();
				if (_UnallowedNames != null)
				{
					ssell.UnallowedNames.AddRange(_UnallowedNames);
				}
				return ssell;
			}
			set 
			{
				if (value != null)
				{
					_Identity = value.Identity;
					_Mibs = value.Mibs;
					_Version = value.Version;
					_EntryList.Clear();

					// Keys must be numeric ID strings, because Convert.ToInt32 throws on any other
					// key. _NextEntryID becomes the largest key, or keeps its old value if that is
					// larger. For example, keys "3" and "7" with a starting value of 0 give 7, and
					// the increment below makes it 8, the first ID that import may hand out.
					foreach (string name in value.Keys)
					{
						this._EntryList.Add(name, value[name]);
						int Id = Convert.ToInt32(name);
						if (Id > _NextEntryID)
							_NextEntryID = Id;
					}

					_NextEntryID++;

					// Rows already in the tree are not removed here; the incoming list is appended
					// to whatever is shown.
					SnmpNodesToTreeList(_EntryList, this.treeList1);

					// Cleared and refilled so that the getter returns exactly the incoming names
					// and none from an earlier value.
					_UnallowedNames.Clear();
					if (value.UnallowedNames != null)
					{
						_UnallowedNames.AddRange(value.UnallowedNames);
					}
				}
			}
		}

		#endregion
		#region private

		/// <summary>
		/// Next ID that Import gives to a node with no matching row in the tree. The EditValue
		/// setter seeds it, and each use advances it.
		/// </summary>
		private int _NextEntryID;
		private Sydefen.Definitions.Snmp.SnmpVersion _Version;
		/// <summary>
		/// Read by btnCancel_Click to decide whether to ask before closing.
		/// </summary>
		private bool _Modified;
		private StringList _UnallowedNames = new StringList();
		/// <summary>
		/// Working copy of the loaded nodes, keyed by ID string, and the source the tree is filled
		/// from.
		/// </summary>
		private SnmpMibNodeList _EntryList = new SnmpMibNodeList();
		private MibModuleIdentity _Identity = new MibModuleIdentity();
		/// <summary>
		/// MIB texts keyed by file name. Import adds to it or clears it, and every text in it is
		/// parsed on each import.
		/// </summary>
		private Dictionary<string, string> _Mibs = new Dictionary<string, string>();
		/// <summary>
		/// Fqns of nodes already appended during the current FillList. A node pulled in earlier as
		/// another node's parent is not appended again by the main loop.
		/// </summary>
		List<string> FullQualifiedNamesOfAlreadyProcessedNodes = new List<string>();
		/// <summary>
		/// IDs already appended during the current fill. AddNodeWithParents checks it so that it
		/// does not recurse into a parent that is already in the tree.
		/// </summary>
		List<int> IdsAlreadyAdded = new List<int>();
		/// <summary>
		/// ID-to-node index of the list being filled, used to find each node's parent. When IDs
		/// repeat, the first node wins.
		/// </summary>
		Dictionary<int, SnmpMibNode> _NodesIndexKeyed = new Dictionary<int, SnmpMibNode>();
		/// <summary>
		/// Fqn-to-row map, filled as rows are appended, so a child can find the row of its parent.
		/// </summary>
		Dictionary<string, TreeListNode> TreeListNodesByFqn = new Dictionary<string, TreeListNode>();
		/// <summary>
		/// Names appended by AddNode. A repeated name is refused there and raises
		/// thereWasAtLeastOneDoubledName.
		/// </summary>
		private List<string> _usedNames = new List<string>();

		#endregion
		#endregion
		#region Constructor

		/// <summary>
		/// The data type combo lists the same display constants that GetSnmpValueTypeEnum and
		/// GetSnmpObjectTypeEnum translate, both value-type and object-type texts, so a picked
		/// entry reads back as an enum value.
		/// </summary>
		public SnmpManagerNodesEditorForm()
		{
			this.InitializeComponent();
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_VALUE_TYPE_CONTAINER);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_VALUE_TYPE_STRING);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_VALUE_TYPE_INT32);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_VALUE_TYPE_UINT32);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_VALUE_TYPE_UINT64);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_VALUE_TYPE_BOOL);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_OBJECT_TYPE_NOTIFICATION);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_OBJECT_TYPE_TABLE);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_OBJECT_TYPE_TABLECOLUMN);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_OBJECT_TYPE_TABLEENTRY);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_OBJECT_TYPE_UNKNOWN);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_OBJECT_TYPE_GROUP);
			this.repItemCmbDataType.Items.Add(ENUM_SNMPAGENT_OBJECT_TYPE_OBJECT);
		}

		#endregion

		#region Event-Handlers

		/// <summary>
		/// Runs on every change in the name editor. Spaces become hyphens, and umlauts and ß are
		/// spelled out, for example "Tür" becomes "Tuer", before the check. If any character
		/// outside the regex class remains, the change is cancelled and the editor keeps its old
		/// text. Otherwise the rewritten text replaces the typed one.
		/// </summary>
		void repItemTextEditName_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			TextEdit textEdit = (TextEdit)sender;

			string s = (string)e.NewValue;

			
			s = s.Replace(" ", "-");
			s = s.Replace("ü", "ue");
			s = s.Replace("ä", "ae");
			s = s.Replace("ö", "oe");
			s = s.Replace("ß", "ss");
			s = s.Replace("Ü", "Ue");
			s = s.Replace("Ä", "Ae");
			s = s.Replace("Ö", "Oe");
			Regex regex = new Regex("[^0-9a-zA-Z^-^_]");

			MatchCollection collection = regex.Matches(s);
			if (collection.Count > 0)
			{
				e.Cancel = true;
			}
			else 
			{
				if (!s.Equals(e.NewValue))
					e.NewValue = s; //// assign a new value to the editor
			}
		}

		/// <summary>
		/// Cancels when any two rows under the focused row's parent share a sub-id; for a root row,
		/// the top-level rows are compared. The focused row is one of the rows compared, and every
		/// sibling pair is checked, not only pairs that include the focused row.
		/// </summary>
		private void repItemSpinEditObjectSubId_Validating(object sender, CancelEventArgs e)
		{
			TreeListNode node = treeList1.FocusedNode;
			TreeListNode parentNode = node.ParentNode;
			int objectSubId = (int)node.GetValue(tcObjectSubID.AbsoluteIndex);
			TreeListNodes listNodes;

			if (parentNode == null)
			{
				listNodes = treeList1.Nodes;
			}
			else
			{
				listNodes = parentNode.Nodes;
			}

			List<int> checkList = new List<int>();

			foreach (TreeListNode siblingNode in listNodes)
			{
				int subId = (int)siblingNode.GetValue(tcObjectSubID.AbsoluteIndex);
				if (!checkList.Contains(subId))
				{
					checkList.Add(subId);
				}
				else
				{
					e.Cancel = true;
					return;
				}
			}
		}

		/// <summary>
		/// Cancels the change when the editor's current text holds any character outside the regex
		/// class.
		/// </summary>
		private void repItemTextEditObjectId_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
		{
			TextEdit textEdit = (TextEdit)sender;

			Regex regex = new Regex("[^0-9^.]");

			MatchCollection collection = regex.Matches(textEdit.Text);
			if (collection.Count > 0)
			{
				e.Cancel = true;
			}
		} 
		#endregion


		/// <summary>
		/// Replaces the last component of the row's object ID with the new sub-id. For example,
		/// "1.3.6.1.4" with 7 becomes "1.3.6.1.7". Both values are stored and then every descendant
		/// is rewritten. The object ID must contain a dot, because LastIndexOf returns -1 otherwise
		/// and Substring throws.
		/// </summary>
		private void ObjectSubIdOfNodedChanged(TreeListNode node, int newSubId)
		{
			int objectSubId = newSubId;
			string objectId = GetObjectId(node);
			string s = objectId.Substring(0, objectId.LastIndexOf("."));
			string nextSubObjectId = s + "." + objectSubId.ToString();

			node.SetValue(tcObjektID.AbsoluteIndex, nextSubObjectId);
			node.SetValue(tcObjectSubID.AbsoluteIndex, newSubId);


			// Must come after the SetValue calls, because descendants are built from this row's
			// new object ID.
			UpdateObjectIdsOfSubnodes(node);
		}

		private void UpdateObjectIdsOfSubnodes(TreeListNode baseNode)
		{
			for (int i = 0; i < baseNode.Nodes.Count; i++)
			{
				TreeListNode subNode = baseNode.Nodes[i];

				int nextObjectSubId = Convert.ToInt32(subNode.GetValue(tcObjectSubID.AbsoluteIndex));

				string nextObjectId = GetObjectId(baseNode) + "." + nextObjectSubId.ToString();
				subNode.SetValue(tcObjektID.AbsoluteIndex, nextObjectId);

				UpdateObjectIdsOfSubnodes(subNode);
			}
		}

		/// <summary>
		/// Public entry point for reading rows into a list. The list is filled in place and is not
		/// cleared first.
		/// </summary>
		public void TreeListToSnmpMibChannelList(TreeListNodes nodes, SnmpMibNodeList ssel)
		{
			this.AddTreenodeToNodeList(nodes, ssel);
		}

		/// <summary>
		/// Walks the rows in pre-order: each row is added under its ID string before its children,
		/// so a parent always comes before its descendants in the list. A row that fails to convert
		/// is logged and skipped together with its whole subtree, because the recursive call sits
		/// inside the same try.
		/// </summary>
		private void AddTreenodeToNodeList(TreeListNodes nodes, SnmpMibNodeList ssel)
		{
			foreach (TreeListNode n in nodes)
			{
				try
				{
					SnmpMibNode sn = GetSnmpNodeFromTreeListNode(n);
					ssel.Add(sn.ID.ToString(), sn);
					this.AddTreenodeToNodeList(n.Nodes, ssel);
					
				}
				catch (Exception ex)
				{
				  SimpleTrace.Error(ex.ToString());
				}
			}
		}

		/// <summary>
		/// Copies each column into a new node. The Convert calls turn empty cells into 0, an empty
		/// string or false. SPID and ID are cast directly, so those two cells must hold values of
		/// exactly those types. IsTable is derived from the object type rather than read from a
		/// column.
		/// </summary>
		private SnmpMibNode GetSnmpNodeFromTreeListNode(TreeListNode treeListNode)
		{
			SnmpMibNode sn = new SnmpMibNode();
			string name = (string)treeListNode.GetValue(tcName.AbsoluteIndex);
			if (name != null)
			{
				sn.Name = name;
			}
			sn.ObjectId = Convert.ToString(treeListNode.GetValue(tcObjektID.AbsoluteIndex));
			sn.ObjectSubId = Convert.ToInt32(treeListNode.GetValue(tcObjectSubID.AbsoluteIndex)).ToString();
			sn.ParentId = Convert.ToInt32(treeListNode.GetValue(tcParentId.AbsoluteIndex));
			sn.Fqn = Convert.ToString(treeListNode.GetValue(tcFqn.AbsoluteIndex));
			sn.Type = GetSnmpValueTypeEnum(Convert.ToString(treeListNode.GetValue(tcDataType.AbsoluteIndex)));
			sn.ObjectType = GetSnmpObjectTypeEnum(Convert.ToString(treeListNode.GetValue(tcObjectType.AbsoluteIndex)));
			sn.NoOfEntries = Convert.ToInt32(treeListNode.GetValue(tcNoOfEntries.AbsoluteIndex));
			sn.AccessType = GetSnmpAccessEnum(Convert.ToString(treeListNode.GetValue(tcAccess.AbsoluteIndex)));
			sn.Description = Convert.ToString(treeListNode.GetValue(tcDescription.AbsoluteIndex));
			sn.Module = Convert.ToString(treeListNode.GetValue(tcModule.AbsoluteIndex));
			sn.Selected = Convert.ToBoolean(treeListNode.GetValue(tcSelected.AbsoluteIndex));
			sn.IsSingleTableObject = Convert.ToBoolean(treeListNode.GetValue(tcIsSingleTableObject.AbsoluteIndex));
			sn.RequestIntervall = Convert.ToInt32(treeListNode.GetValue(tcRequestInterval.AbsoluteIndex));
			sn.Syntax = Convert.ToString(treeListNode.GetValue(tcSyntax.AbsoluteIndex));
			sn.SPID = (SharedPropertyID)treeListNode.GetValue(tcSPID.AbsoluteIndex);
			sn.ID = (int)treeListNode.GetValue(tlcID.AbsoluteIndex);
			sn.IsTable = (sn.ObjectType == SnmpObjectType.Table);
			return sn;
		}

		/// <summary>
		/// Maps a value type to its display text. A type with no case gives an empty string, which
		/// GetSnmpValueTypeEnum(string) reads back as Container.
		/// </summary>
		private string GetSnmpValueTypeEnum(SnmpValueTypes type)
		{
			string ret = string.Empty;
			switch (type)
			{
				case SnmpValueTypes.Bool:
					ret = ENUM_SNMPAGENT_VALUE_TYPE_BOOL;
					break;
				case SnmpValueTypes.Container:
					ret = ENUM_SNMPAGENT_VALUE_TYPE_CONTAINER;
					break;
				case SnmpValueTypes.Double:
					ret = ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE;
					break;
				case SnmpValueTypes.Int32:
					ret = ENUM_SNMPAGENT_VALUE_TYPE_INT32;
					break;
				case SnmpValueTypes.String:
					ret = ENUM_SNMPAGENT_VALUE_TYPE_STRING;
					break;
				case SnmpValueTypes.UInt32:
					ret = ENUM_SNMPAGENT_VALUE_TYPE_UINT32;
					break;
				case SnmpValueTypes.UInt64:
					ret = ENUM_SNMPAGENT_VALUE_TYPE_UINT64;
					break;
			}
			return ret;
		}

		/// <summary>
		/// Maps text to a value type by comparing it with the display constants. Any unmatched
		/// text, including empty or null, gives Container.
		/// </summary>
		private SnmpValueTypes GetSnmpValueTypeEnum(string sValue)
		{
			SnmpValueTypes ret = SnmpValueTypes.Container;
			if (sValue == ENUM_SNMPAGENT_VALUE_TYPE_BOOL)
			{
				ret = SnmpValueTypes.Bool;
			}
			else if (sValue == ENUM_SNMPAGENT_VALUE_TYPE_DOUBLE)
			{
				ret = SnmpValueTypes.Double;
			}
			else if (sValue == ENUM_SNMPAGENT_VALUE_TYPE_INT32)
			{
				ret = SnmpValueTypes.Int32;
			}
			else if (sValue == ENUM_SNMPAGENT_VALUE_TYPE_STRING)
			{
				ret = SnmpValueTypes.String;
			}
			else if (sValue == ENUM_SNMPAGENT_VALUE_TYPE_UINT32)
			{
				ret = SnmpValueTypes.UInt32;
			}
			else if (sValue == ENUM_SNMPAGENT_VALUE_TYPE_UINT64)
			{
				ret = SnmpValueTypes.UInt64;
			}
			return ret;
		}

		/// <summary>
		/// Maps an object type to its display text. Types with no case give an empty string.
		/// </summary>
		private string GetSnmpObjectTypeEnum(SnmpObjectType type)
		{
			string ret = string.Empty;
			switch (type)
			{
				case SnmpObjectType.Indentifier:
					ret = ENUM_SNMPAGENT_OBJECT_TYPE_IDENTIFIER;
					break;
				case SnmpObjectType.Object:
					ret = ENUM_SNMPAGENT_OBJECT_TYPE_OBJECT;
					break;
				case SnmpObjectType.ObjectGroup:
					ret = ENUM_SNMPAGENT_OBJECT_TYPE_GROUP;
					break;
				case SnmpObjectType.Notification:
					ret = ENUM_SNMPAGENT_OBJECT_TYPE_NOTIFICATION;
					break;
				case SnmpObjectType.Table:
					ret = ENUM_SNMPAGENT_OBJECT_TYPE_TABLE;
					break;
				case SnmpObjectType.TableColumn:
					ret = ENUM_SNMPAGENT_OBJECT_TYPE_TABLECOLUMN;
					break;
				case SnmpObjectType.TableRow:
					ret = ENUM_SNMPAGENT_OBJECT_TYPE_TABLEENTRY;
					break;
				case SnmpObjectType.Unknow:
					ret = ENUM_SNMPAGENT_OBJECT_TYPE_UNKNOWN;
					break;
			}
			return ret;
		}

		/// <summary>
		/// Maps text to an object type. Unmatched text gives Object, and so does the empty string
		/// produced for a type that the reverse mapping does not cover.
		/// </summary>
		private SnmpObjectType GetSnmpObjectTypeEnum(string sValue)
		{
			SnmpObjectType ret = SnmpObjectType.Object;
			if (sValue == ENUM_SNMPAGENT_OBJECT_TYPE_OBJECT)
			{
				ret = SnmpObjectType.Object;
			}
			if (sValue == ENUM_SNMPAGENT_OBJECT_TYPE_IDENTIFIER)
			{
				ret = SnmpObjectType.Indentifier;
			}
			else if (sValue == ENUM_SNMPAGENT_OBJECT_TYPE_GROUP)
			{
				ret = SnmpObjectType.ObjectGroup;
			}
			else if (sValue == ENUM_SNMPAGENT_OBJECT_TYPE_NOTIFICATION)
			{
				ret = SnmpObjectType.Notification;
			}
			else if (sValue == ENUM_SNMPAGENT_OBJECT_TYPE_TABLE)
			{
				ret = SnmpObjectType.Table;
			}
			else if (sValue == ENUM_SNMPAGENT_OBJECT_TYPE_TABLECOLUMN)
			{
				ret = SnmpObjectType.TableColumn;
			}
			else if (sValue == ENUM_SNMPAGENT_OBJECT_TYPE_TABLEENTRY)
			{
				ret = SnmpObjectType.TableRow;
			}
			else if (sValue == ENUM_SNMPAGENT_OBJECT_TYPE_UNKNOWN)
			{
				ret = SnmpObjectType.Unknow;
			}
			return ret;
		}

		/// <summary>
		/// Maps an access level to its display text. Values with no case give an empty string.
		/// </summary>
		private string GetSnmpAccessString(Access type)
		{
			string ret = string.Empty;
			switch (type)
			{
				case Access.ReadOnly:
					ret = ENUM_SNMP_ACCESS_READ;
					break;
				case Access.WriteOnly:
					ret = ENUM_SNMP_ACCESS_WRITE;
					break;
				case Access.ReadWrite:
					ret = ENUM_SNMP_ACCESS_READWRITE;
					break;
				case Access.ReadWriteCreate:
					ret = ENUM_SNMP_ACCESS_READWRITECREATE;
					break;
				case Access.ReportOnly:
					ret = ENUM_SNMP_ACCESS_NOTIFY;
					break;
				case Access.NotAccessible:
					ret = ENUM_SNMP_ACCESS_NOTACCESSIBLE;
					break;
				case Access.Uninitialized:
					ret = ENUM_SNMP_ACCESS_UNINITIALIZED;
					break;
			}
			return ret;
		}

		/// <summary>
		/// Maps text to an access level. Unmatched text gives ReadOnly. A round trip of
		/// Access.Uninitialized goes through ENUM_SNMP_ACCESS_UNINITIALIZED and comes back
		/// unchanged.
		/// </summary>
		private Access GetSnmpAccessEnum(string sValue)
		{
			Access ret = Access.ReadOnly;
			if (sValue == ENUM_SNMP_ACCESS_READ)
			{
				ret = Access.ReadOnly;
			}
			else if (sValue == ENUM_SNMP_ACCESS_WRITE)
			{
				ret = Access.WriteOnly;
			}
			else if (sValue == ENUM_SNMP_ACCESS_READWRITE)
			{
				ret = Access.ReadWrite;
			}
			else if (sValue == ENUM_SNMP_ACCESS_READWRITECREATE)
			{
				ret = Access.ReadWriteCreate;
			}
			else if (sValue == ENUM_SNMP_ACCESS_NOTIFY)
			{
				ret = Access.ReportOnly;
			}
			else if (sValue == ENUM_SNMP_ACCESS_NOTACCESSIBLE)
			{
				ret = Access.NotAccessible;
			}
			else if (sValue == ENUM_SNMP_ACCESS_UNINITIALIZED)
			{
				ret = Access.Uninitialized;
			}
			return ret;
		}

		#region Privates

		/// <summary>
		/// Appends the nodes of ssel as rows of treeList1 inside one unbound load, then expands
		/// every level. Existing rows stay, so a caller that wants a fresh tree clears it first, as
		/// Import does. An empty list adds nothing, and any exception is logged rather than shown.
		/// </summary>
		public void SnmpNodesToTreeList(SnmpMibNodeList ssel, TreeList tl)
		{
			try
			{
				this.treeList1.BeginUnboundLoad();
				if (ssel.Count > 0)
				{
					this.FillList(ssel);
				}
				this.treeList1.EndUnboundLoad();
				this.treeList1.ExpandAll();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Clears all per-fill lookup state first, so nothing from an earlier load leaks into this
		/// one. Three passes follow, and their order matters: Fqns are fixed before anything is
		/// keyed by them, the ID index must be complete before parents are looked up, and only then
		/// are rows appended.
		/// </summary>
		private void FillList(SnmpMibNodeList ssel)
		{
			TreeListNodesByFqn.Clear();
			_usedNames.Clear();
			thereWasAtLeastOneDoubledName = false;
			FullQualifiedNamesOfAlreadyProcessedNodes.Clear();
			IdsAlreadyAdded.Clear();

			_NodesIndexKeyed.Clear();

			foreach (SnmpMibNode snmpNode in ssel.Values)
			{
			  if ((string.IsNullOrEmpty(snmpNode.Fqn) || !snmpNode.Fqn.EndsWith(snmpNode.Name)))
				{
					snmpNode.Fqn = HelperFunctions.GetFullQuallifiedName(snmpNode.Name, snmpNode.ParentId, ssel);
				}
			}

			foreach (SnmpMibNode val in ssel.Values)
			{
				if (!_NodesIndexKeyed.ContainsKey(val.ID))
				{
					_NodesIndexKeyed.Add(val.ID, val);
				}
			}

			foreach (SnmpMibNode sn in ssel.Values)
			{
				string fqn = sn.Fqn;
				// Skips nodes that were already appended as the parent of an earlier node.
				if (!FullQualifiedNamesOfAlreadyProcessedNodes.Contains(fqn))
				{
					AddNodeWithParents(sn, ssel);
				}
			}

			if (thereWasAtLeastOneDoubledName)
			{
				MsgBoxes.Error("There was at least one double name - this nodes were not imported/added to the list");
			}
		}

		/// <summary>
		/// Finds the parent's row by Fqn alone. Returns null when no row with that Fqn has been
		/// appended yet.
		/// </summary>
		TreeListNode GetTreelistNodeFromSnmpNode(SnmpMibNode snmpNode, SnmpMibNodeList ssel, TreeListNodes treeNodes)
		{
			if (TreeListNodesByFqn.ContainsKey(snmpNode.Fqn))
			{
				return TreeListNodesByFqn[snmpNode.Fqn];
			}
			return null;
		}

		/// <summary>
		/// The sub-id defaults to 1 when ObjectSubId does not parse. A name already in _usedNames
		/// is not appended and sets thereWasAtLeastOneDoubledName instead.
		/// </summary>
		private void AddNode(SnmpMibNode n, TreeListNode ParentNode)
		{
			int subId = 1;
			try
			{
				subId = int.Parse(n.ObjectSubId);
			}
			catch (Exception ex)
			{ 
			}

			if (!this._usedNames.Contains(n.Name) == true)
			{
				this._usedNames.Add(n.Name);
				this.treeList1.AppendNode(
				   new object[]{
											n.Name,
											n.ObjectId,
											subId,
											"",
											"",
											GetSnmpObjectTypeEnum(n.ObjectType),
											GetSnmpValueTypeEnum(n.Type),
											GetSnmpAccessString(n.AccessType),
											n.NoOfEntries,
											n.Selected,
											n.IsSingleTableObject,
											n.RequestIntervall,
											n.ParentId,
											n.Fqn,
											n.GetInUse(),
											n.SPID,
											n.ID},ParentNode);
			}
			else 
			{
				thereWasAtLeastOneDoubledName = true;
			}
		}
		bool thereWasAtLeastOneDoubledName = false;

		/// <summary>
		/// Appends one node after making sure its parent chain is in the tree, recursing upward
		/// first. For IDs 1 ← 2 ← 3, a call for 3 appends 1, then 2, then 3. If the parent ID is
		/// missing from _NodesIndexKeyed, the recursion is skipped; the lookup further down then
		/// throws KeyNotFoundException, which is logged, and the node is left out.
		/// </summary>
		private void AddNodeWithParents(SnmpMibNode node, SnmpMibNodeList ssel)
		{
			try
			{
				if((node.ParentId != -1) 
					&& (!this.IdsAlreadyAdded.Contains(node.ParentId))
					&& (_NodesIndexKeyed.ContainsKey(node.ParentId)))
				{//make sure that you know the parents and you add them before the child
					AddNodeWithParents(_NodesIndexKeyed[node.ParentId], ssel);
				}

				// Stays null for a root (ParentId -1) or when the parent's row was never appended.
				// A null parent appends the row at the top level.
				TreeListNode destinationNode = null;
				if (node.ParentId != -1)
				{
					destinationNode = GetTreelistNodeFromSnmpNode(_NodesIndexKeyed[node.ParentId], ssel, this.treeList1.Nodes);
				}
				// A sub-id that does not parse is logged and falls back to 1.
				int subId = 1;
				try
				{
					subId = int.Parse(node.ObjectSubId);
				}
				catch (Exception exx)
				{
					SimpleTrace.Error("SNMP Manager Treelist creatation exception during object-sub-id parsing: " + exx.Message);
				}
				// Recorded before appending, so FillList's main loop does not repeat this node.
				FullQualifiedNamesOfAlreadyProcessedNodes.Add(node.Fqn);

				// Eighteen values, one per column, in the order of treeList1.Columns.
				TreeListNode nodeAdded = this.treeList1.AppendNode(
						new object[]{
													node.Name,
													node.ObjectId,
													subId,
													node.Description,
													node.Module, 
													GetSnmpObjectTypeEnum(node.ObjectType),
													GetSnmpValueTypeEnum(node.Type),
													node.Syntax,
													GetSnmpAccessString(node.AccessType),
													node.NoOfEntries,
													node.Selected,
													node.IsSingleTableObject,
													node.RequestIntervall,
													node.ParentId,
													node.Fqn,
													node.GetInUse(),
													node.SPID,
													node.ID}, destinationNode);
				this.IdsAlreadyAdded.Add(node.ID);
				// When Fqns repeat, the first row stays the lookup target for children.
				if (!TreeListNodesByFqn.ContainsKey(node.Fqn))
				{
					TreeListNodesByFqn.Add(node.Fqn, nodeAdded);
				}

			}
			catch (Exception ex)
			{
				SimpleTrace.Error("SNMP Manager Treelist creatation exception: " + ex.Message);
			}
		}

		#region Button - Events

		/// <summary>
		/// With unsaved changes, the answer to DataChanged.CheckYesNo decides the result: Yes
		/// closes with Cancel, anything else closes with OK. Without changes the dialog closes with
		/// Cancel.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (this._Modified == true)
				{
					DialogResult res = DataChanged.CheckYesNo(this);
					if (res == DialogResult.Yes)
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

		#endregion

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region OldStuff

		/// <summary>
		/// Writes s into a memory stream and rewinds it to 0 so the reader starts at the first
		/// byte. The writer is flushed but not disposed, which leaves the stream open for the
		/// caller. StreamWriter's default UTF-8 encoding is used.
		/// </summary>
		public Stream GenerateStreamFromString(string s)
		{
			
			var stream = new MemoryStream();
			var writer = new StreamWriter(stream);
			writer.Write(s);
			writer.Flush();
			stream.Position = 0;
			return stream;
		}

		/// <summary>
		/// Imports MIB files. A clean import drops all stored MIB texts and starts from an empty
		/// node list. Otherwise new nodes are merged into a list read from the current tree, so
		/// the user's edits are kept.
		/// </summary>
		private void Import(bool cleanCompleteImport)
		{
			OpenFileDialog bootDialog = new OpenFileDialog();

			bootDialog.Multiselect = true;
			// Snapshot of the current rows. A clean import discards it and starts empty; a merge
			// keeps it as the list that new nodes are added to.
			SnmpMibNodeList oldEntryList = new SnmpMibNodeList();
			TreeListToSnmpMibChannelList(this.treeList1.Nodes, oldEntryList);
			if (cleanCompleteImport)
			{
				this._Mibs.Clear();
				oldEntryList = new SnmpMibNodeList();
			}

			// Set filter options and filter index.
			bootDialog.Filter = "MIB files |*.mib|All files (*.*)|*.*";
			bootDialog.DefaultExt = "mib";

			// Call the ShowDialog method to show the dialog box.
			if (bootDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					MibNodes docHelper = new MibNodes();
					
					// Texts are keyed by file name alone, so a file whose name is already stored
					// is not read again, even from another folder.
					foreach (string fName in bootDialog.FileNames)
					{
						FileInfo fInfo = new FileInfo(fName);
						if (!this._Mibs.ContainsKey(fInfo.Name))
						{
							string mibContent = File.ReadAllText(fName);
							// SnmpAdminString syntax is rewritten to DisplayString, in any letter
							// case, before the text is stored. For example, "syntax
							// snmpadminstring" becomes "SYNTAX DisplayString".
							if (mibContent.ToLower().Contains("SYNTAX SnmpAdminString".ToLower()))
							{
								string pattern = @"(?i)\bSYNTAX[\s]*SnmpAdminString\b";
								string replace = "SYNTAX DisplayString";
								mibContent = System.Text.RegularExpressions.Regex.Replace(mibContent, pattern, replace);
							}
							this._Mibs.Add(fInfo.Name, mibContent);
						}
					}

					// Every stored MIB text is parsed, including those from earlier imports, so
					// the parser sees all modules together.
					foreach (string sMib in this._Mibs.Values)
					{
						using (System.IO.Stream stream = this.GenerateStreamFromString(sMib))
						{
							docHelper.Parse(stream);
						}
					}

					try
					{
						// A second snapshot of the current rows, kept even on a clean import. It
						// is used below to give a re-imported object ID back its earlier ID and
						// SPID.
						SnmpMibNodeList oldChannels = new SnmpMibNodeList();
						TreeListToSnmpMibChannelList(this.treeList1.Nodes, oldChannels);
						docHelper.GenerateNodes();
						foreach (KeyValuePair<string, MibNode> val in docHelper.MibNodesByOid)
						{
							bool objectIdAllreadyExist = false;
							// Merge case: a node with the same object ID keeps its ID, parent and
							// settings, and takes only name, access, description and module from
							// the MIB.
							foreach (SnmpMibNode sn in oldEntryList.Values)
							{
								if (sn.ObjectId == val.Value.Oid)
								{
									objectIdAllreadyExist = true;
									sn.Name = val.Value.Name;
									sn.AccessType = Sydefen.ComponentUtils.Snmp.Dart.Helper.GetAccess(val.Value.Access);
									sn.Description = val.Value.Description;
									sn.Module = val.Value.Module;
									break;
								}
							}
							if (objectIdAllreadyExist == false)
							{
								SnmpMibNode sn = new SnmpMibNode();
								sn.SetSPID(new SharedPropertyID());
								sn.ID = -1;
								sn.ParentId = -1;
								sn.Selected = false;
								sn.IsSingleTableObject = false;
								sn.RequestIntervall = 60;
								sn.AccessType = Sydefen.ComponentUtils.Snmp.Dart.Helper.GetAccess(val.Value.Access);
								sn.Description = val.Value.Description;
								sn.Module = val.Value.Module;
								sn.ObjectId = val.Value.Oid;
								// The sub-id is the text after the last dot, so "1.3.6.1.2.1.1"
								// gives "1". An OID without a dot gives the whole OID.
								int lastPointWithinObjectId = sn.ObjectId.LastIndexOf(".");
								sn.ObjectSubId = sn.ObjectId.Substring(lastPointWithinObjectId + 1, sn.ObjectId.Length - lastPointWithinObjectId - 1);
								sn.Name = val.Value.Name;
								if (val.Value.Usage == Dart.Snmp.Usage.Node)
								{
									sn.Type = SnmpValueTypes.Container;
									sn.ObjectType = SnmpObjectType.Indentifier;
								}
								else if (val.Value.Usage == Dart.Snmp.Usage.Object)
								{
									sn.ObjectType = SnmpObjectType.Object;
									// For plain objects, the base type name sets a first guess,
									// and a matching composed syntax then overrides it. The tests
									// are prefix matches taken in order, so "Counter32" is settled
									// by the Counter test and "Gauge32" by the Gauge test.
									if (val.Value.ValueType.Name == "Integer")
										sn.Type = SnmpValueTypes.Int32;
									else if (val.Value.ValueType.Name == "Counter")
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ValueType.Name == "Counter64")
										sn.Type = SnmpValueTypes.UInt64;
									else if (val.Value.ValueType.Name == "Gauge")
										sn.Type = SnmpValueTypes.Int32;
									else if (val.Value.ValueType.Name == "OctetString")
										sn.Type = SnmpValueTypes.String;
									else if (val.Value.ValueType.Name == "TimeTicks")
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ValueType.Name == "UInteger")
										sn.Type = SnmpValueTypes.UInt32;

									if (val.Value.ComposedSyntax.StartsWith("DisplayString"))
										sn.Type = SnmpValueTypes.String;
									else if (val.Value.ComposedSyntax.StartsWith("TruthValue"))
										sn.Type = SnmpValueTypes.Bool;
									else if (val.Value.ComposedSyntax.StartsWith("PhysAddress"))
										sn.Type = SnmpValueTypes.String;
									else if (val.Value.ComposedSyntax.StartsWith("NetworkAddress"))
										sn.Type = SnmpValueTypes.String;
									else if (val.Value.ComposedSyntax.StartsWith("IpAddress"))
										sn.Type = SnmpValueTypes.String;
									else if (val.Value.ComposedSyntax.StartsWith("OCTET STRING"))
										sn.Type = SnmpValueTypes.String;
									else if (val.Value.ComposedSyntax.StartsWith("Integer32"))
										sn.Type = SnmpValueTypes.Int32;
									else if (val.Value.ComposedSyntax.StartsWith("NonNegativeInteger"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("Unsigned32"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("Float"))
										sn.Type = SnmpValueTypes.Double;
									else if (val.Value.ComposedSyntax.StartsWith("Counter") && !val.Value.ComposedSyntax.StartsWith("Counter64"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("Counter32"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("Counter64"))
										sn.Type = SnmpValueTypes.UInt64;
									else if (val.Value.ComposedSyntax.StartsWith("Gauge"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("Gauge32"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("TimeStamp"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("INTEGER"))
										sn.Type = SnmpValueTypes.Int32;
									else if (val.Value.ComposedSyntax.StartsWith("Integer"))
										sn.Type = SnmpValueTypes.Int32;
									else if (val.Value.ComposedSyntax.StartsWith("TimeTicks"))
										sn.Type = SnmpValueTypes.UInt32;
									else
									{
										SimpleTrace.Error("Snmp MIB Import - Unknown Data-Type: " + val.Value.ComposedSyntax);
									}
								}
								else if (val.Value.Usage == Dart.Snmp.Usage.MibTable)
								{
									sn.ObjectType = SnmpObjectType.Table;
									sn.NoOfEntries = 10;
								}
								else if (val.Value.Usage == Dart.Snmp.Usage.TableRow)
								{
									sn.ObjectType = SnmpObjectType.TableRow;
									sn.NoOfEntries = 10;
								}
								else if (val.Value.Usage == Dart.Snmp.Usage.TableColumn)
								{
									sn.ObjectType = SnmpObjectType.TableColumn;
									sn.NoOfEntries = 10;
									// Table columns use a single chain: a recognised base type
									// name wins, and the composed syntax is consulted only when
									// none matches. Unlike plain objects, Boolean is also mapped
									// here.
									if (val.Value.ValueType.Name == "Integer")
										sn.Type = SnmpValueTypes.Int32;
									else if (val.Value.ValueType.Name == "Counter")
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ValueType.Name == "Counter64")
										sn.Type = SnmpValueTypes.UInt64;
									else if (val.Value.ValueType.Name == "Gauge")
										sn.Type = SnmpValueTypes.Int32;
									else if (val.Value.ValueType.Name == "OctetString")
										sn.Type = SnmpValueTypes.String;
									else if (val.Value.ValueType.Name == "TimeTicks")
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ValueType.Name == "UInteger")
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("DisplayString"))
										sn.Type = SnmpValueTypes.String;
									else if (val.Value.ComposedSyntax.StartsWith("TruthValue"))
										sn.Type = SnmpValueTypes.Bool;
									else if (val.Value.ComposedSyntax.StartsWith("Boolean"))
										sn.Type = SnmpValueTypes.Bool;
									else if (val.Value.ComposedSyntax.StartsWith("PhysAddress"))
										sn.Type = SnmpValueTypes.String;
									else if (val.Value.ComposedSyntax.StartsWith("NetworkAddress"))
										sn.Type = SnmpValueTypes.String;
									else if (val.Value.ComposedSyntax.StartsWith("IpAddress"))
										sn.Type = SnmpValueTypes.String;
									else if (val.Value.ComposedSyntax.StartsWith("OCTET STRING"))
										sn.Type = SnmpValueTypes.String;
									else if (val.Value.ComposedSyntax.StartsWith("Integer32"))
										sn.Type = SnmpValueTypes.Int32;
									else if (val.Value.ComposedSyntax.StartsWith("NonNegativeInteger"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("Unsigned32"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("Float"))
										sn.Type = SnmpValueTypes.Double;
									else if (val.Value.ComposedSyntax.StartsWith("Counter") && !val.Value.ComposedSyntax.StartsWith("Counter64"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("Counter32"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("Counter64"))
										sn.Type = SnmpValueTypes.UInt64;
									else if (val.Value.ComposedSyntax.StartsWith("Gauge"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("Gauge32"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("TimeStamp"))
										sn.Type = SnmpValueTypes.UInt32;
									else if (val.Value.ComposedSyntax.StartsWith("INTEGER"))
										sn.Type = SnmpValueTypes.Int32;
									else if (val.Value.ComposedSyntax.StartsWith("Integer"))
										sn.Type = SnmpValueTypes.Int32;
									else if (val.Value.ComposedSyntax.StartsWith("TimeTicks"))
										sn.Type = SnmpValueTypes.UInt32;
									else
									{
										SimpleTrace.Error("Snmp MIB Import - Unknown Data-Type: " + val.Value.ComposedSyntax);
									}
								}
								else if (val.Value.Usage == Dart.Snmp.Usage.Group)
								{
									sn.ObjectType = SnmpObjectType.ObjectGroup;
								}
								else if (val.Value.Usage == Dart.Snmp.Usage.Notification)
								{
									sn.ObjectType = SnmpObjectType.Notification;
								}
								else
								{
									sn.ObjectType = SnmpObjectType.Unknow;
								}
								sn.Syntax = val.Value.Syntax;


								// Reuses the ID and SPID of a current row with the same object ID,
								// so references to that row survive a re-import. Otherwise a fresh
								// ID comes from _NextEntryID.
								foreach (SnmpMibNode oldSnmpChannel in oldChannels.Values)
								{
									if (oldSnmpChannel.ObjectId == sn.ObjectId)
									{
										sn.ID = oldSnmpChannel.ID;
										sn.SetSPID(oldSnmpChannel.GetSPID());
										break;
									}
								}

								if (sn.ID == -1)
								{
									sn.ID = _NextEntryID++;
								}
								oldEntryList.AddCandidate(sn);

							}
						}

						// Links parents by object ID: a node's parent is the node whose OID equals
						// its own OID minus the last component. An OID without a dot makes
						// Substring throw; that exception is swallowed and ParentId keeps its
						// value, which is -1 for a new node.
						foreach (SnmpMibNode sn in oldEntryList.Values)
						{
							try
							{
								string objectId = sn.ObjectId;//"1.3.6.1.2.1.17.1.4.1.1";
								string subObject = objectId.Substring(0, objectId.LastIndexOf(".")); // 1.3.6.1.2.1.17.1.4.1
								foreach (SnmpMibNode parent in oldEntryList.Values)
								{
									if (parent.ObjectId == subObject)
									{
										sn.ParentId = parent.ID;
										break;
									}
								}
							}
							catch (Exception)
							{ }
						}

						// The tree is cleared and rebuilt from the merged list, which goes through
						// FillList again and recomputes the Fqns.
						this.treeList1.Nodes.Clear();
						this.SnmpNodesToTreeList(oldEntryList, this.treeList1);

					}
					catch (Exception ex)
					{
						// The message box shows the text only up to the first "Use". For example,
						// "Error generating MIB Nodes : bad token. Use …" shows up to "bad token.
						// ". The log gets the full text plus each inner exception's message,
						// joined by " : ".
						string sShowMessage = System.Environment.NewLine + "Error generating MIB Nodes : " + ex.Message;
						int posUse = sShowMessage.IndexOf("Use");
						string sShow = sShowMessage;
						if (posUse >= 0 && posUse < sShowMessage.Length)
						{
							sShow = sShowMessage.Substring(0, posUse);
						}
						MsgBoxes.Error(sShow);

						while (ex.InnerException != null)
						{
							sShowMessage += " : " + ex.InnerException.Message;
							ex = ex.InnerException;
						}

						SimpleTrace.Error("SnmpManagerEditor: " + sShowMessage);
					}
				}
				catch (Exception ex)
				{
					SimpleTrace.Error("SNMP MIB Node Editor - Error importing channels: " + ex.Message);
					MsgBoxes.Error("SNMP MIB Node Editor - Error importing channels: " + ex.Message);
				}


			}
		}


		/// <summary>
		///  find calculate the free subId of the root nodes
		/// </summary>
		/// <returns></returns>
		private int GetNextRootObjectSubId()
		{
			// Scans the top-level rows with ParentId -1 for the largest numeric sub-id and returns
			// one more. Roots 1 and 4 give 5; no roots, or no numeric sub-ids, give 1.
			int nextSubId = 0;
			foreach (TreeListNode node in this.treeList1.Nodes)
			{
				SnmpMibNode sn = GetSnmpNodeFromTreeListNode(node);

				if (sn.ParentId == -1)
				{
					int mibNodeObjectSubId = 0;
					if (int.TryParse(sn.ObjectSubId, out mibNodeObjectSubId))
					{
						if (mibNodeObjectSubId > nextSubId)
						{
							nextSubId = mibNodeObjectSubId;
						}
					}
				}
			}
			return nextSubId + 1;
		}

		private string GetObjectId(TreeListNode node)
		{
			return (string)node.GetValue(tcObjektID.AbsoluteIndex);
		}

		/// <summary>
		/// Returns the largest sub-id among the direct children of basenode, or 0 for null or a
		/// node without children. Sub-ids are parsed as UInt16, so a value outside 0..65535 or a
		/// non-numeric cell throws.
		/// </summary>
		private int GetHighestSubIdFromNode(TreeListNode basenode)
		{
			int maxHashCode = 0;
			if (basenode != null)
			{
				foreach (TreeListNode node in basenode.Nodes)
				{
					object o = node.GetValue(tcObjectSubID.AbsoluteIndex);
					string strObjectID = Convert.ToString(o);
					int iObjID = UInt16.Parse(strObjectID);
					if (iObjID > maxHashCode)
					{
						maxHashCode = iObjID;
					}
				}
			}
			return maxHashCode;
		}
		#endregion

		#endregion

		/// <summary>
		/// PostEditor commits any open cell editor before the focused row is removed. Nothing
		/// happens when no row is focused.
		/// </summary>
		private void bbDelete_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				treeList1.PostEditor();
				if (treeList1.FocusedNode != null)
				{
					treeList1.DeleteNode(treeList1.FocusedNode);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Runs a clean import, the same as barButtonItem1.
		/// </summary>
		private void bbImport_ItemClick(object sender, ItemClickEventArgs e)
		{
			Import(true);
		}

		/// <summary>
		/// Cancels opening an editor depending on the column. Data type is locked for a Container
		/// row that has children, and object ID for any non-root row. Entry count is locked unless
		/// the row is a table, request interval unless it is a table or an object, and the selected
		/// flag for table columns and table rows.
		/// </summary>
		private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
		{

			TreeListNode node = treeList1.FocusedNode;

			int iColumnAbsoluteIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
			SnmpMibNode sn = GetSnmpNodeFromTreeListNode(node);

			if (iColumnAbsoluteIndex == tcDataType.AbsoluteIndex)
			{
				if (GetSnmpValueTypeEnum((string)node.GetValue(tcDataType.AbsoluteIndex)) == SnmpValueTypes.Container)
				{
					if (node.HasChildren == true)
					{
						e.Cancel = true;
					}
				}
			}

			if (iColumnAbsoluteIndex == tcObjektID.AbsoluteIndex)
			{
				if (sn.ParentId != -1)
				{
					e.Cancel = true;
				}
			}

			if (iColumnAbsoluteIndex == tcNoOfEntries.AbsoluteIndex)
			{
				if (GetSnmpObjectTypeEnum((string)node.GetValue(tcObjectType.AbsoluteIndex)) != SnmpObjectType.Table)
				{
					e.Cancel = true;
				}
			}

			if (iColumnAbsoluteIndex == tcRequestInterval.AbsoluteIndex)
			{
				SnmpObjectType snmpType = GetSnmpObjectTypeEnum((string)node.GetValue(tcObjectType.AbsoluteIndex));

				if (snmpType != SnmpObjectType.Table && snmpType != SnmpObjectType.Object)
				{
					e.Cancel = true;
				}
			}

			if (iColumnAbsoluteIndex == tcSelected.AbsoluteIndex)
			{
				SnmpObjectType snmpType = GetSnmpObjectTypeEnum((string)node.GetValue(tcObjectType.AbsoluteIndex));

				if (snmpType == SnmpObjectType.TableColumn || snmpType == SnmpObjectType.TableRow)
				{
					e.Cancel = true;
				}
			}
		}

		/// <summary>
		/// Passes the spun sub-id of the focused row to ObjectSubIdOfNodedChanged, which rewrites
		/// its object ID and the IDs below it.
		/// </summary>
		private void repItemSpinEditObjectSubId_EditValueChanged_1(object sender, EventArgs e)
		{
			TreeListNode node = treeList1.FocusedNode;
			SpinEdit edit = (SpinEdit)sender;
			ObjectSubIdOfNodedChanged(node, (int)edit.Value);
		}

		#region Private Methods

		/// <summary>
		/// Re-derives the focused row's sub-id from the last component of its object ID, so
		/// "1.3.6.1.9" gives 9. An ObjectID edit copies that number into the sub-id column and
		/// rewrites the descendants. A sub-id edit passes the same parsed number to
		/// ObjectSubIdOfNodedChanged. If the last component does not parse, the row is left
		/// unchanged.
		/// </summary>
		private void treeList1_CellValueChanged_1(object sender, CellValueChangedEventArgs e)
		{
			TreeListNode node = treeList1.FocusedNode;
			int iColumnAbsoluteIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;

			//how high the last number is!
			string objectId = GetObjectId(node);
			string[] objektArray = objectId.Split('.');
			string strObjSubKey = objektArray[objektArray.Length - 1];
			int iObjSubKey = 1;
			if (int.TryParse(strObjSubKey, out iObjSubKey))
			{
				if (iColumnAbsoluteIndex == tcObjektID.AbsoluteIndex)
				{
					node.SetValue(tcObjectSubID.AbsoluteIndex, iObjSubKey);
					UpdateObjectIdsOfSubnodes(node);
				}
				if (iColumnAbsoluteIndex == tcObjectSubID.AbsoluteIndex)
				{
					ObjectSubIdOfNodedChanged(node, iObjSubKey);
				}
			}
		}



		private void repItemTextEditName_Enter(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Collects the distinct names of every row at every depth, found through FlattenBreath.
		/// </summary>
		List<string> GetAllNodeNames()
		{
			List<TreeListNode> AllTreelistNodes = FlattenBreath(treeList1);
			List<string> ret = new List<string>();
			foreach (TreeListNode node in AllTreelistNodes)
			{
				string nName = (string)node.GetValue(tcName.AbsoluteIndex);
				if (!ret.Contains(nName))
				{
					ret.Add(nName);
				}
			}
			return ret;
		}

		/// <summary>
		/// Cancels when the text equals any row's name. The list includes the focused row's own
		/// stored name.
		/// </summary>
		private void repItemTextEditName_Validating(object sender, CancelEventArgs e)
		{
			TextEdit textEdit = (TextEdit)sender;
			List<string> allNodes = GetAllNodeNames();

			if (allNodes.Contains(textEdit.Text))
			{
				e.Cancel = true;
			}
		}

		/// <summary>
		/// Can be used to convert a tree structure into a flat list.
		/// </summary>
		/// <param name="tree">tree instance</param>
		/// <returns>list of nodes</returns>
		public static List<TreeListNode> FlattenBreath(TreeList tree)
		{
			// Breadth-first: all top-level rows first, then their children level by level. Roots A
			// and B, with A1 a child of A, yield A, B, A1.
			List<TreeListNode> nodes = new List<TreeListNode>();

			Queue<TreeListNode> unvisited = new Queue<TreeListNode>();
			foreach (TreeListNode t in tree.Nodes)
			{
				unvisited.Enqueue(t);
			}
			// Start with the root node and keep adding children to the end of the queue 
			// and adding the old children to the output.

			while (unvisited.Count > 0)
			{
				TreeListNode node = unvisited.Dequeue();
				if(node != null)
				{
					nodes.Add(node);
					if(node.Nodes != null && node.Nodes.Count > 0)
					{
						foreach (TreeListNode nd in node.Nodes)
						{
							unvisited.Enqueue(nd);
						}
					}
				}
			}
			return nodes;
		}
		#endregion

		private void repItemTextEditName_EditValueChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Stores the spun count on the focused row and copies it to every descendant, so a table's
		/// rows and columns carry the table's entry count.
		/// </summary>
		private void repositoryItemSpinEditNoOfTableEntries_EditValueChanged(object sender, EventArgs e)
		{
			TreeListNode node = treeList1.FocusedNode;
			SpinEdit edit = (SpinEdit)sender;

			node.SetValue(tcNoOfEntries.AbsoluteIndex, Convert.ToInt32(edit.Value));

			UpdateNoOfEntriesOfSubnodes(node, Convert.ToInt32(edit.Value));
		}

		/// <summary>
		/// Depth-first over all descendants.
		/// </summary>
		private void UpdateNoOfEntriesOfSubnodes(TreeListNode baseNode, int notOfEntries)
		{
			for (int i = 0; i < baseNode.Nodes.Count; i++)
			{
				TreeListNode subNode = baseNode.Nodes[i];
				subNode.SetValue(tcNoOfEntries.AbsoluteIndex, notOfEntries);
				UpdateNoOfEntriesOfSubnodes(subNode, notOfEntries);
			}
		}

		/// <summary>
		/// Checking or clearing a row applies the same state to its whole subtree.
		/// </summary>
		private void repositoryItemCheckEditSelected_EditValueChanged(object sender, EventArgs e)
		{
			TreeListNode node = treeList1.FocusedNode;
			CheckEdit edit = (CheckEdit)sender;
			node.SetValue(tcSelected.AbsoluteIndex, edit.Checked);
			SelectAllSubnodes(node, edit.Checked);
		}

		private void SelectAllSubnodes(TreeListNode baseNode, bool select)
		{
			for (int i = 0; i < baseNode.Nodes.Count; i++)
			{
				TreeListNode subNode = baseNode.Nodes[i];
				subNode.SetValue(tcSelected.AbsoluteIndex, select);
				if (subNode.Nodes.Count > 0)
				{
					SelectAllSubnodes(subNode, select);
				}
			}
		}

		
		/// <summary>
		/// Only a table row stores its interval and passes it down to every descendant. For any
		/// other row type, nothing is stored here.
		/// </summary>
		private void repositoryItemSpinEditRequestInterval_EditValueChanged(object sender, EventArgs e)
		{
			TreeListNode node = treeList1.FocusedNode;
			SnmpMibNode sn = GetSnmpNodeFromTreeListNode(node);
			if (sn.ObjectType == SnmpObjectType.Table)
			{
				SpinEdit edit = (SpinEdit)sender;

				node.SetValue(tcRequestInterval.AbsoluteIndex, Convert.ToInt32(edit.Value));

				UpdateRequestIntervallOfTableEntrieSubnodes(node, Convert.ToInt32(edit.Value));
			}
		}

		private void UpdateRequestIntervallOfTableEntrieSubnodes(TreeListNode baseNode, int requestInterval)
		{
			for (int i = 0; i < baseNode.Nodes.Count; i++)
			{
				TreeListNode subNode = baseNode.Nodes[i];
				subNode.SetValue(tcRequestInterval.AbsoluteIndex, requestInterval);
				UpdateRequestIntervallOfTableEntrieSubnodes(subNode, requestInterval);
			}
		}

		/// <summary>
		/// Clean import: stored MIB texts are dropped and the nodes are rebuilt from the chosen
		/// files.
		/// </summary>
		private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
		{
			Import(true);
		}

		/// <summary>
		/// Merge import: current rows are kept, and MIB data is merged in by object ID.
		/// </summary>
		private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
		{
			Import(false);
		}

		#region Designer

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraTreeList.TreeList treeList1;
		private DevExpress.XtraEditors.SimpleButton btnOkay;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcParentId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcObjectSubID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcObjektID;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditName;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemCmbNodeType;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditObjectId;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEditObjectSubId;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemCmbDataType;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcNoOfEntries;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNoOfTableEntries;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcObjectType;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repItemCmbObjectType;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditSelected;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditRequestInterval;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcSelected;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcRequestInterval;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFqn;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAccess;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDescription;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcModule;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarButtonItem barButtonItemDeviceConfig;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcSyntax;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcIsSingleTableObject;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;

		/// <summary>
		/// Creates the controls and columns and wires up the handlers. The order of
		/// treeList1.Columns.AddRange fixes each column's AbsoluteIndex, which the AppendNode
		/// arrays and GetValue calls rely on. Entry count, selection, the single-table flag and
		/// request interval have editors attached, and many other columns are set read-only. The OK
		/// and Cancel buttons close the dialog through their DialogResult.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SnmpManagerNodesEditorForm));
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcObjektID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcObjectSubID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcModule = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcObjectType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSyntax = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcAccess = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcNoOfEntries = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditNoOfTableEntries = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcSelected = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEditSelected = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcRequestInterval = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditRequestInterval = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcFqn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repItemCmbNodeType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repItemTextEditObjectId = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repItemSpinEditObjectSubId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repItemCmbDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repItemCmbObjectType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barButtonItemDeviceConfig = new DevExpress.XtraBars.BarButtonItem();
			this.tcIsSingleTableObject = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfTableEntries)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditSelected)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRequestInterval)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemTextEditName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemCmbNodeType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemTextEditObjectId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditObjectSubId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemCmbDataType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemCmbObjectType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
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
			this.tcObjektID,
			this.tcObjectSubID,
			this.tcDescription,
			this.tcModule,
			this.tcObjectType,
			this.tcDataType,
			this.tcSyntax,
			this.tcAccess,
			this.tcNoOfEntries,
			this.tcSelected,
			this.tcIsSingleTableObject,
			this.tcRequestInterval,
			this.tcParentId,
			this.tcFqn,
			this.tcInUse,
			this.tcSPID,
			this.tlcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.OptionsBehavior.PopulateServiceColumns = true;
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repItemTextEditName,
			this.repItemCmbNodeType,
			this.repItemTextEditObjectId,
			this.repItemSpinEditObjectSubId,
			this.repItemCmbDataType,
			this.repositoryItemSpinEditNoOfTableEntries,
			this.repItemCmbObjectType,
			this.repositoryItemCheckEditSelected,
			this.repositoryItemSpinEditRequestInterval,
			this.repositoryItemCheckEdit1});
			this.treeList1.CellValueChanged += new DevExpress.XtraTreeList.CellValueChangedEventHandler(this.treeList1_CellValueChanged_1);
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.FieldName = "Name";
			this.tcName.Name = "tcName";
			this.tcName.OptionsColumn.AllowEdit = false;
			this.tcName.OptionsColumn.AllowMove = false;
			this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcName.OptionsColumn.ReadOnly = true;
			this.tcName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcObjektID
			// 
			resources.ApplyResources(this.tcObjektID, "tcObjektID");
			this.tcObjektID.FieldName = "ObjectID";
			this.tcObjektID.Name = "tcObjektID";
			this.tcObjektID.OptionsColumn.AllowEdit = false;
			this.tcObjektID.OptionsColumn.ReadOnly = true;
			// 
			// tcObjectSubID
			// 
			resources.ApplyResources(this.tcObjectSubID, "tcObjectSubID");
			this.tcObjectSubID.FieldName = "Object Sub ID";
			this.tcObjectSubID.Name = "tcObjectSubID";
			this.tcObjectSubID.OptionsColumn.AllowEdit = false;
			this.tcObjectSubID.OptionsColumn.AllowMove = false;
			this.tcObjectSubID.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcObjectSubID.OptionsColumn.ReadOnly = true;
			this.tcObjectSubID.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcDescription
			// 
			resources.ApplyResources(this.tcDescription, "tcDescription");
			this.tcDescription.FieldName = "Description";
			this.tcDescription.Name = "tcDescription";
			this.tcDescription.OptionsColumn.AllowEdit = false;
			this.tcDescription.OptionsColumn.ReadOnly = true;
			// 
			// tcModule
			// 
			resources.ApplyResources(this.tcModule, "tcModule");
			this.tcModule.FieldName = "Module";
			this.tcModule.Name = "tcModule";
			this.tcModule.OptionsColumn.AllowEdit = false;
			this.tcModule.OptionsColumn.ReadOnly = true;
			// 
			// tcObjectType
			// 
			resources.ApplyResources(this.tcObjectType, "tcObjectType");
			this.tcObjectType.FieldName = "Object Type";
			this.tcObjectType.Name = "tcObjectType";
			this.tcObjectType.OptionsColumn.AllowEdit = false;
			this.tcObjectType.OptionsColumn.ReadOnly = true;
			// 
			// tcDataType
			// 
			resources.ApplyResources(this.tcDataType, "tcDataType");
			this.tcDataType.FieldName = "DataType";
			this.tcDataType.Name = "tcDataType";
			this.tcDataType.OptionsColumn.AllowMove = false;
			this.tcDataType.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcDataType.OptionsColumn.ReadOnly = true;
			this.tcDataType.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcSyntax
			// 
			resources.ApplyResources(this.tcSyntax, "tcSyntax");
			this.tcSyntax.FieldName = "Syntax";
			this.tcSyntax.Name = "tcSyntax";
			this.tcSyntax.OptionsColumn.AllowEdit = false;
			this.tcSyntax.OptionsColumn.ReadOnly = true;
			// 
			// tcAccess
			// 
			resources.ApplyResources(this.tcAccess, "tcAccess");
			this.tcAccess.FieldName = "Access";
			this.tcAccess.Name = "tcAccess";
			this.tcAccess.OptionsColumn.AllowEdit = false;
			this.tcAccess.OptionsColumn.ReadOnly = true;
			// 
			// tcNoOfEntries
			// 
			resources.ApplyResources(this.tcNoOfEntries, "tcNoOfEntries");
			this.tcNoOfEntries.ColumnEdit = this.repositoryItemSpinEditNoOfTableEntries;
			this.tcNoOfEntries.FieldName = "No of entries";
			this.tcNoOfEntries.Name = "tcNoOfEntries";
			// 
			// repositoryItemSpinEditNoOfTableEntries
			// 
			resources.ApplyResources(this.repositoryItemSpinEditNoOfTableEntries, "repositoryItemSpinEditNoOfTableEntries");
			this.repositoryItemSpinEditNoOfTableEntries.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditNoOfTableEntries.Name = "repositoryItemSpinEditNoOfTableEntries";
			this.repositoryItemSpinEditNoOfTableEntries.EditValueChanged += new System.EventHandler(this.repositoryItemSpinEditNoOfTableEntries_EditValueChanged);
			// 
			// tcSelected
			// 
			resources.ApplyResources(this.tcSelected, "tcSelected");
			this.tcSelected.ColumnEdit = this.repositoryItemCheckEditSelected;
			this.tcSelected.FieldName = "Selected";
			this.tcSelected.Name = "tcSelected";
			// 
			// repositoryItemCheckEditSelected
			// 
			resources.ApplyResources(this.repositoryItemCheckEditSelected, "repositoryItemCheckEditSelected");
			this.repositoryItemCheckEditSelected.Name = "repositoryItemCheckEditSelected";
			this.repositoryItemCheckEditSelected.EditValueChanged += new System.EventHandler(this.repositoryItemCheckEditSelected_EditValueChanged);
			// 
			// tcRequestInterval
			// 
			resources.ApplyResources(this.tcRequestInterval, "tcRequestInterval");
			this.tcRequestInterval.ColumnEdit = this.repositoryItemSpinEditRequestInterval;
			this.tcRequestInterval.FieldName = "Request Interval";
			this.tcRequestInterval.Name = "tcRequestInterval";
			// 
			// repositoryItemSpinEditRequestInterval
			// 
			resources.ApplyResources(this.repositoryItemSpinEditRequestInterval, "repositoryItemSpinEditRequestInterval");
			this.repositoryItemSpinEditRequestInterval.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repositoryItemSpinEditRequestInterval.Name = "repositoryItemSpinEditRequestInterval";
			this.repositoryItemSpinEditRequestInterval.EditValueChanged += new System.EventHandler(this.repositoryItemSpinEditRequestInterval_EditValueChanged);
			// 
			// tcParentId
			// 
			resources.ApplyResources(this.tcParentId, "tcParentId");
			this.tcParentId.FieldName = "Parent ID";
			this.tcParentId.Name = "tcParentId";
			this.tcParentId.OptionsColumn.AllowEdit = false;
			this.tcParentId.OptionsColumn.AllowMove = false;
			this.tcParentId.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcParentId.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcFqn
			// 
			resources.ApplyResources(this.tcFqn, "tcFqn");
			this.tcFqn.FieldName = "FQN";
			this.tcFqn.Name = "tcFqn";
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
			// repItemTextEditName
			// 
			resources.ApplyResources(this.repItemTextEditName, "repItemTextEditName");
			this.repItemTextEditName.Name = "repItemTextEditName";
			this.repItemTextEditName.EditValueChanged += new System.EventHandler(this.repItemTextEditName_EditValueChanged);
			this.repItemTextEditName.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repItemTextEditName_EditValueChanging);
			this.repItemTextEditName.Enter += new System.EventHandler(this.repItemTextEditName_Enter);
			this.repItemTextEditName.Validating += new System.ComponentModel.CancelEventHandler(this.repItemTextEditName_Validating);
			// 
			// repItemCmbNodeType
			// 
			resources.ApplyResources(this.repItemCmbNodeType, "repItemCmbNodeType");
			this.repItemCmbNodeType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemCmbNodeType.Buttons"))))});
			this.repItemCmbNodeType.Name = "repItemCmbNodeType";
			// 
			// repItemTextEditObjectId
			// 
			resources.ApplyResources(this.repItemTextEditObjectId, "repItemTextEditObjectId");
			this.repItemTextEditObjectId.Name = "repItemTextEditObjectId";
			this.repItemTextEditObjectId.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repItemTextEditObjectId_EditValueChanging);
			// 
			// repItemSpinEditObjectSubId
			// 
			resources.ApplyResources(this.repItemSpinEditObjectSubId, "repItemSpinEditObjectSubId");
			this.repItemSpinEditObjectSubId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repItemSpinEditObjectSubId.Name = "repItemSpinEditObjectSubId";
			this.repItemSpinEditObjectSubId.EditValueChanged += new System.EventHandler(this.repItemSpinEditObjectSubId_EditValueChanged_1);
			this.repItemSpinEditObjectSubId.Validating += new System.ComponentModel.CancelEventHandler(this.repItemSpinEditObjectSubId_Validating);
			// 
			// repItemCmbDataType
			// 
			resources.ApplyResources(this.repItemCmbDataType, "repItemCmbDataType");
			this.repItemCmbDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemCmbDataType.Buttons"))))});
			this.repItemCmbDataType.Name = "repItemCmbDataType";
			this.repItemCmbDataType.ReadOnly = true;
			this.repItemCmbDataType.ValidateOnEnterKey = true;
			// 
			// repItemCmbObjectType
			// 
			resources.ApplyResources(this.repItemCmbObjectType, "repItemCmbObjectType");
			this.repItemCmbObjectType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemCmbObjectType.Buttons"))))});
			this.repItemCmbObjectType.Name = "repItemCmbObjectType";
			this.repItemCmbObjectType.ReadOnly = true;
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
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
			this.barButtonItem1,
			this.barButtonItem2,
			this.barButtonItemDeviceConfig});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 11;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar1, "bar1");
			// 
			// barButtonItem1
			// 
			resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
			this.barButtonItem1.Id = 5;
			this.barButtonItem1.Name = "barButtonItem1";
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
			// 
			// barButtonItem2
			// 
			resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
			this.barButtonItem2.Id = 6;
			this.barButtonItem2.Name = "barButtonItem2";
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
			// barButtonItemDeviceConfig
			// 
			resources.ApplyResources(this.barButtonItemDeviceConfig, "barButtonItemDeviceConfig");
			this.barButtonItemDeviceConfig.Id = 8;
			this.barButtonItemDeviceConfig.Name = "barButtonItemDeviceConfig";
			// 
			// tcIsSingleTableObject
			// 
			resources.ApplyResources(this.tcIsSingleTableObject, "tcIsSingleTableObject");
			this.tcIsSingleTableObject.ColumnEdit = this.repositoryItemCheckEdit1;
			this.tcIsSingleTableObject.FieldName = "single table object";
			this.tcIsSingleTableObject.Name = "tcIsSingleTableObject";
			// 
			// repositoryItemCheckEdit1
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// SnmpManagerNodesEditorForm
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
			this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("SnmpManagerNodesEditorForm.IconOptions.Icon")));
			this.Name = "SnmpManagerNodesEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfTableEntries)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditSelected)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRequestInterval)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemTextEditName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemCmbNodeType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemTextEditObjectId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditObjectSubId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemCmbDataType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemCmbObjectType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion
	}
}
