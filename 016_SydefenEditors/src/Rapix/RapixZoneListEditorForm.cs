using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.ComponentUtils.Rapix;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Rapix;
using Sydefen.Utils;

namespace Sydefen.Editors.Rapix
{
	/// <summary>
	/// Dialog that edits a RapixChannelList (the zones and scenes of a Rapix controller), as the
	/// flag and property list dialogs do: the tree list is the working copy, EditValue rebuilds a
	/// list from its rows; Import reads the zones and scenes from the controller of the list's
	/// server data, keeping the ID of a zone or scene already in the list.
	/// </summary>
	public class RapixZoneListEditorForm : XtraForm
	{
		private TreeList treeList1;

		private TreeListColumn tcName;

		private TreeListColumn tcType;

		private TreeListColumn tcRapixName;

		private TreeListColumn tcRapixNumber;

		private TreeListColumn tcSPID;

		private TreeListColumn tlcID;

		private SimpleButton btnImport;

		private SimpleButton btnDelete;

		private SimpleButton btnOkay;

		private SimpleButton btnCancel;

		private RapixServerData _ServerData;

		private StringList _UnallowedNames = new StringList();

		/// <summary>
		/// Next ID handed to an imported zone or scene not in the list yet.
		/// </summary>
		private int _NextEntryID = 1;

		/// <summary>
		/// Type -&gt; controller number -&gt; entry ID of the entries the dialog was opened with.
		/// </summary>
		private Dictionary<ChannelType, Dictionary<int, int>> _NumberToIdMapping = new Dictionary<ChannelType, Dictionary<int, int>>();

		public RapixZoneListEditorForm()
		{
			InitializeComponent();
		}

		public RapixChannelList EditValue
		{
			get
			{
				RapixChannelList list = new RapixChannelList();
				foreach (TreeListNode node in treeList1.Nodes)
				{
					try
					{
						RapixChannel channel = new RapixChannel();
						channel.Name = Convert.ToString(node.GetValue(tcName.AbsoluteIndex));
						channel.RapixType = (ChannelType)node.GetValue(tcType.AbsoluteIndex);
						channel.RapixName = Convert.ToString(node.GetValue(tcRapixName.AbsoluteIndex));
						channel.RapixNumber = Convert.ToInt32(node.GetValue(tcRapixNumber.AbsoluteIndex));
						channel.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
						channel.ID = (int)node.GetValue(tlcID.AbsoluteIndex);
						list.Add(channel.ID.ToString(), channel);
					}
					catch (Exception ex)
					{
						SimpleTrace.Error(ex.ToString());
					}
				}
				list.ServerData = _ServerData;
				list.UnallowedNames = new StringList();
				list.UnallowedNames.AddRange(_UnallowedNames);
				return list;
			}
			set
			{
				if (value == null)
				{
					return;
				}
				_ServerData = value.ServerData;
				_NumberToIdMapping.Clear();
				treeList1.Nodes.Clear();
				foreach (string key in value.Keys)
				{
					RapixChannel channel = value[key];
					Remember(channel.RapixType, channel.RapixNumber, channel.ID);
					_NextEntryID = Math.Max(_NextEntryID, channel.ID + 1);
					AppendRow(channel.Name, channel.RapixType, channel.RapixName, channel.RapixNumber, channel.SPID, channel.ID);
				}
				_UnallowedNames.Clear();
				if (value.UnallowedNames != null)
				{
					_UnallowedNames.AddRange(value.UnallowedNames);
				}
			}
		}

		private void Remember(ChannelType type, int number, int id)
		{
			if (!_NumberToIdMapping.ContainsKey(type))
			{
				_NumberToIdMapping.Add(type, new Dictionary<int, int>());
			}
			if (!_NumberToIdMapping[type].ContainsKey(number))
			{
				_NumberToIdMapping[type].Add(number, id);
			}
		}

		private void AppendRow(string name, ChannelType type, string rapixName, int number, SharedPropertyID spid, int id)
		{
			treeList1.AppendNode(new object[] { name, type, rapixName, number, spid, id }, -1);
		}

		private int GetEntryId(ChannelType type, int number)
		{
			if (_NumberToIdMapping.ContainsKey(type) && _NumberToIdMapping[type].ContainsKey(number))
			{
				return _NumberToIdMapping[type][number];
			}
			return _NextEntryID++;
		}

		/// <summary>
		/// Replaces the rows with the zones and scenes of the controller; the entries the dialog
		/// was opened with keep their IDs and data point IDs.
		/// </summary>
		private void btnImport_Click(object sender, EventArgs e)
		{
			if (_ServerData == null)
			{
				MsgBoxes.Error("Error importing zones: no server set.");
				return;
			}
			RapixWrapper rapix = new RapixWrapper(5000, out bool success, out string errorMsg);
			if (!success || !rapix.Open(_ServerData.Server)
				|| !rapix.System_Login(out string sessionID, out string strResult, _ServerData.User, _ServerData.Password, true, out string systemConfig))
			{
				MsgBoxes.Error("Error connecting to the RAPIX controller: " + errorMsg);
				return;
			}
			if (!rapix.Zone_GetZonesFromDgcm(out string request, out string response, out List<RapixZone> zones, true, out errorMsg)
				|| !rapix.Scene_GetScenesFromDgcm(out request, out response, out List<RapixScene> scenes, true, out errorMsg))
			{
				MsgBoxes.Error("Error importing zones: " + errorMsg);
				return;
			}
			RapixChannelList old = EditValue;
			Dictionary<int, SharedPropertyID> spids = new Dictionary<int, SharedPropertyID>();
			foreach (RapixChannel channel in old.Values)
			{
				spids[channel.ID] = channel.SPID;
			}
			treeList1.Nodes.Clear();
			foreach (RapixZone zone in zones ?? new List<RapixZone>())
			{
				int id = GetEntryId(ChannelType.Zone, zone.Number);
				AppendRow(zone.Name + " (" + zone.Number + ")", ChannelType.Zone, zone.Name, zone.Number, spids.ContainsKey(id) ? spids[id] : new SharedPropertyID(), id);
			}
			foreach (RapixScene scene in scenes ?? new List<RapixScene>())
			{
				int id = GetEntryId(ChannelType.Scene, scene.Number);
				AppendRow(scene.Name + " (" + scene.Number + ")", ChannelType.Scene, scene.Name, scene.Number, spids.ContainsKey(id) ? spids[id] : new SharedPropertyID(), id);
			}
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			if (treeList1.FocusedNode != null)
			{
				treeList1.Nodes.Remove(treeList1.FocusedNode);
			}
		}

		private void InitializeComponent()
		{
			this.treeList1 = new TreeList();
			this.tcName = new TreeListColumn();
			this.tcType = new TreeListColumn();
			this.tcRapixName = new TreeListColumn();
			this.tcRapixNumber = new TreeListColumn();
			this.tcSPID = new TreeListColumn();
			this.tlcID = new TreeListColumn();
			this.btnImport = new SimpleButton();
			this.btnDelete = new SimpleButton();
			this.btnOkay = new SimpleButton();
			this.btnCancel = new SimpleButton();
			((ISupportInitialize)this.treeList1).BeginInit();
			this.SuspendLayout();
			this.tcName.FieldName = "Name";
			this.tcName.Caption = "Name";
			this.tcName.Visible = true;
			this.tcType.FieldName = "Type";
			this.tcType.Caption = "Type";
			this.tcType.Visible = true;
			this.tcType.OptionsColumn.ReadOnly = true;
			this.tcRapixName.FieldName = "Rapix Name";
			this.tcRapixName.Caption = "Rapix Name";
			this.tcRapixName.Visible = true;
			this.tcRapixName.OptionsColumn.ReadOnly = true;
			this.tcRapixNumber.FieldName = "Rapix Number";
			this.tcRapixNumber.Caption = "Rapix Number";
			this.tcRapixNumber.Visible = true;
			this.tcRapixNumber.OptionsColumn.ReadOnly = true;
			this.tcSPID.FieldName = "SPID";
			this.tcSPID.Visible = false;
			this.tlcID.FieldName = "ID";
			this.tlcID.Visible = false;
			this.treeList1.Columns.AddRange(new TreeListColumn[] { this.tcName, this.tcType, this.tcRapixName, this.tcRapixNumber, this.tcSPID, this.tlcID });
			this.treeList1.Dock = DockStyle.Top;
			this.treeList1.Height = 400;
			this.btnImport.Text = "Import";
			this.btnImport.Left = 8;
			this.btnImport.Top = 410;
			this.btnImport.Click += new EventHandler(this.btnImport_Click);
			this.btnDelete.Text = "Delete";
			this.btnDelete.Left = 100;
			this.btnDelete.Top = 410;
			this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
			this.btnOkay.Text = "OK";
			this.btnOkay.Left = 400;
			this.btnOkay.Top = 410;
			this.btnOkay.DialogResult = DialogResult.OK;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Left = 490;
			this.btnCancel.Top = 410;
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.ClientSize = new System.Drawing.Size(600, 445);
			this.Controls.Add(this.treeList1);
			this.Controls.Add(this.btnImport);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.btnCancel);
			this.Text = "Rapix zones and scenes";
			((ISupportInitialize)this.treeList1).EndInit();
			this.ResumeLayout(false);
		}
	}
}
