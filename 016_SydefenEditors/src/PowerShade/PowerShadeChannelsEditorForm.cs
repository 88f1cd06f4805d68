/*
 * Edits a list of PowerShade channels in a tree list and can pair, link or unpair devices through
 * a gateway. The EditValue setter copies the gateway settings and groups, fills the groups combo
 * and loads the rows with PowerShadeChannelListToTreeList. The getter reads the rows back into a
 * new list with TreeListToPowerShadeChannelList. The tree rows are the working data: new, delete,
 * import and the device scan all change or rebuild them. _NextEntryID and _usedChannels are shared
 * by these handlers to hand out fresh entry IDs and channel numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.PowerShade;
using Sydefen.Resources;
using Sydefen.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Utils.Sorting;
using System.IO;
using System.Xml.Serialization;
using Sydefen.Utils.PowerShade;
using DevExpress.XtraBars.Docking;
using System.Globalization;


namespace Sydefen.Editors.PowerShade
{
	public partial class PowerShadeChannelsEditorForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Next entry ID for a new row; kept one above the highest ID loaded, imported or assigned
		/// so far.
		/// </summary>
		private int _NextEntryID;
		private StringList _UnallowedNames = new StringList();
		/// <summary>
		/// Channel numbers already in use; null until PowerShadeChannelListToTreeList runs, so
		/// GetNextUnusedChannel and delete need EditValue to have been set first.
		/// </summary>
		private List<int> _usedChannels;
		/// <summary>
		/// Set by new and delete; btnCancel_Click reads it to decide whether to ask before closing.
		/// </summary>
		private bool _Modified;
		private Sydefen.Definitions.PowerShade.GroupList Groups;
		/// <summary>
		/// Group labels in the form "Name (ID)"; this is the same format
		/// PowerShadeChannelListToTreeList writes and TreeListToPowerShadeChannelList parses back.
		/// </summary>
		private List<string> GroupNames = new List<string>();
		private string LocalIp;
		private string RemoteIp;
		private int RemotePort;
		/// <summary>
		/// Entries as passed to the EditValue setter; Import matches names against these, not the
		/// current rows, to reuse SPIDs.
		/// </summary>
		private PowerShadeChannelList _PowerShadeChannelEntryList = new PowerShadeChannelList();

		public PowerShadeChannelsEditorForm()
		{
			InitializeComponent();
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
		}

		public PowerShadeChannelList EditValue
		{
			get
			{
				// Builds a fresh list on each read, so rows that fail conversion are simply
				// missing from the result.
				PowerShadeChannelList ssel = new PowerShadeChannelList();
				ssel.Groups = this.Groups;
				ssel.LocalIp = this.LocalIp;
				ssel.RemoteIp = this.RemoteIp;
				ssel.RemotePort = this.RemotePort;
				this.TreeListToPowerShadeChannelList(this.treeList1.Nodes, ssel);
				ssel.UnallowedNames = new StringList();
				if (this._UnallowedNames != null)
				{
					ssel.UnallowedNames.AddRange(this._UnallowedNames);
				}
				return ssel;
			}
			set
			{
				if (value != null)
				{
					this.Groups = value.Groups;
					this.LocalIp = value.LocalIp;
					this.RemoteIp = value.RemoteIp;
					this.RemotePort = value.RemotePort;
					// Expects value.Groups to be set, since it is enumerated without a null check.
					foreach (Sydefen.Definitions.PowerShade.Group Group in this.Groups.Values)
					{
						this.GroupNames.Add(Group.Name + " (" + Group.ID.ToString() + ")");
					}
					this.repositoryItemCheckedComboBoxEditGroups.Items.Clear();
					foreach (string Group in this.GroupNames)
					{
						this.repositoryItemCheckedComboBoxEditGroups.Items.Add(Group);
					}


					this._PowerShadeChannelEntryList.Clear();
					foreach (string ID in value.Keys)
					{
						this._PowerShadeChannelEntryList.Add(ID, value[ID]);
						// Keys must be decimal integers; the largest becomes the base for new IDs,
						// e.g. keys "3" and "7" give _NextEntryID 8 after the increment below.
						int Num = Convert.ToInt32(ID);
						if (Num > this._NextEntryID)
						{
							this._NextEntryID = Num;
						}
					}
					this._NextEntryID++;
					this.PowerShadeChannelListToTreeList(this._PowerShadeChannelEntryList, this.treeList1);

					this._UnallowedNames.Clear();
					if (value.UnallowedNames != null)
					{
						this._UnallowedNames.AddRange(value.UnallowedNames);
					}
				}
			}
		}

		

		private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				// end editor to ensure current changes get into the treelist

				this.treeList1.PostEditor();

				// create a new entry

				string ChannelName = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, "", InvisibleRes.POWERSHADE_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
				bool InUse = false;
				// Values must follow the column order: Name, Channel, Device ID, Groups, InUse,
				// SPID, ID.
				TreeListNode NewNode = this.treeList1.AppendNode(new object[] { ChannelName, GetNextUnusedChannel(), "", "", InUse, new SharedPropertyID(), this._NextEntryID }, null);
				this._NextEntryID++;
				this.treeList1.FocusedNode = NewNode;
				this._Modified = true;
			}
			catch (Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Returns the lowest channel above zero not yet in _usedChannels and reserves it, e.g.
		/// used {1, 2, 4} gives 3 and then holds {1, 2, 4, 3}.
		/// </summary>
		private object GetNextUnusedChannel()
		{
			int nextChannel = 0;
			do
			{
				nextChannel++;
			} while (this._usedChannels.Contains(nextChannel));
			this._usedChannels.Add(nextChannel);
			return nextChannel;
		}
		private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				if (this.treeList1.FocusedNode != null)
				{
					// The channel is read before the node is removed; it is released so
					// GetNextUnusedChannel can hand it out again.
					Int16 ch = (Int16)Convert.ToInt16(this.treeList1.FocusedNode.GetValue(this.tcChannel.AbsoluteIndex));
					this.treeList1.Nodes.Remove(this.treeList1.FocusedNode);
					this._Modified = true;
					if (this._usedChannels.Contains(ch))
					{
						this._usedChannels.Remove(ch);
					}
				}
			}
			catch (Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		#region conversion from/to TreeList
		
		/// <summary>
		/// this function converts the information from the treelist back into channel entries
		/// (as later used by the designer)
		/// </summary>
		/// <param name="nodes"></param>
		/// <param name="ssel"></param>
		public void TreeListToPowerShadeChannelList(TreeListNodes nodes, PowerShadeChannelList ssel)
		{
			// A node that fails a cast or conversion is traced and left out; the remaining nodes
			// still convert.
			foreach (TreeListNode node in nodes)
			{
				var ch = new PowerShadeChannel();
				try
				{
					var name = ((string)(node.GetValue(this.tcName.AbsoluteIndex)));
					if (name != null) ch.Name = name;

					// Set SPID
					ch.SPID = (SharedPropertyID)node.GetValue(this.tcSPID.AbsoluteIndex);
					
					// Set the channel ID
					ch.ID = (int)node.GetValue(tlcID.AbsoluteIndex);

					// Process groups
					string newGroups = (string)node.GetValue(tcGroups.AbsoluteIndex);
					// Each label keeps its leading space after the split, which does not matter
					// because only the text after the last "(" is parsed.
					var grps = newGroups.Split(',');

					ch.Groups.Clear();
					foreach (var grp in grps)
					{
						int groupId = -1;
						if (!string.IsNullOrEmpty(grp))
						{
							int lastIndex = grp.LastIndexOf("(");
							// Takes the text between the last "(" and the final character, e.g.
							// "Kitchen (12)" has lastIndex 8 and yields Substring(9, 2) = "12".
							string groupIdStr = grp.Substring(lastIndex + 1, grp.Length - lastIndex - 2);
							if (!int.TryParse(groupIdStr, out groupId))
							{
								SimpleTrace.Error("PowerShade Channel Editor - Error parsing internal group id");
							}
						}
						// An empty label, including an empty groups cell, adds -1 to the channel's
						// groups.
						ch.Groups.Add(groupId);
					}

					// Set Name, Channel, and Device ID
					ch.Name = Convert.ToString(node.GetValue(this.tcName.AbsoluteIndex));
					// The Channel and Device ID cells are converted here: the Device ID cell shows
					// hex and is stored back as a decimal string.
					ch.Channel = Convert.ToInt16(node.GetValue(this.tcChannel.AbsoluteIndex));
					ch.DeviceId = ConvertFromHex(Convert.ToString(node.GetValue(this.tcDeviceId.AbsoluteIndex)));

					// Add/update the channel element in the list
					ssel.Add(ch.ID.ToString(), ch);
				}
				catch (Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
				}
			}
		}

		/// <summary>
		/// this function converts the information from the designer back into channel entries
		/// (as later used by the treelist)
		/// </summary>
		/// <param name="ssel"></param>
		/// <param name="tl"></param>
		public void PowerShadeChannelListToTreeList(PowerShadeChannelList ssel, TreeList tl)
		{
			// Replaces all rows, so any unsaved tree edits not already in ssel are lost.
			this.treeList1.Nodes.Clear();
			this.treeList1.SuspendLayout(); // Avoids unnecessary redraws

			// Populate ArrayList and sort it
			var sortedList = new ArrayList();
			foreach (string key in ssel.Keys)
			{
				var elem = ssel[key];
				sortedList.Add(elem);
			}

			// Sorting with custom comparer to handle strings with digits
			IComparer cs = new CompareStringsWithDigits();
			// Orders the entries with CompareStringsWithDigits before rows are appended.
			sortedList.Sort(cs);

			// Rebuilt from scratch on every load so it matches exactly the channels of the rows
			// shown.
			this._usedChannels = new List<int>();
			string groupName = "";

			// Process each element in sorted list
			for (int i = 0; i < sortedList.Count; i++)
			{
				var elem = (PowerShadeChannel)sortedList[i];

				// Track used channels
				if (!this._usedChannels.Contains(elem.Channel))
				{
					this._usedChannels.Add(elem.Channel);
				}

				// Handle group names
				string groupNames = "";
				foreach (var grp in elem.Groups)
				{
					groupName = "";
					bool grpFound = false;
					foreach (var g in this.Groups.Values)
					{
						if (g.ID == grp)
						{
							grpFound = true;
							// Uses the same "Name (ID)" form as the combo items so the checked
							// combo and the parser in TreeListToPowerShadeChannelList both
							// recognize it.
							groupName = $"{g.Name} ({g.ID})";
							break;
						}
					}

					// An ID of zero or below that matches no group leaves groupName empty and is
					// skipped below.
					if (!grpFound && grp > 0)
					{
						groupName = $"unknown ({elem.Groups})";
					}

					if (groupName != "")
					{
						if (groupNames != "")
						{
							groupNames += ", ";
						}
						groupNames += groupName;
					}
				}

				// Add node to tree list
				var entry = this.treeList1.AppendNode(new object[]
				{
					elem.Name,
					elem.Channel,
					ConvertToHex(elem.DeviceId),
					groupNames,
					elem.GetInUse(),
					elem.SPID,
					elem.ID
				}, null);
			}

			this.treeList1.ResumeLayout();
			this.treeList1.Refresh();
		}

		private string ConvertFromHex(string hexID)
		{
			long id = 0L;
			// Parses the text as hex and returns it in decimal, e.g. "1A" becomes "26"; text that
			// is not hex is returned unchanged.
			if (long.TryParse(hexID, System.Globalization.NumberStyles.HexNumber, CultureInfo.InvariantCulture, out id))
			{
				return id.ToString();
			}
			return hexID;
		}

		private string ConvertToHex(string deviceId)
		{
			long id = 0L;
			// Inverse of ConvertFromHex for display, e.g. "26" becomes "1A"; text that is not a
			// decimal long is returned unchanged.
			if (long.TryParse(deviceId, out id))
			{
				return id.ToString("X");
			}
			return deviceId;
		}

		#endregion conversion from/to TreeList

		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				// Without changes the form closes as Cancel directly.
				if (this._Modified == true)
				{
					DialogResult db = DataChanged.CheckYesNo(this);
					// A Yes answer closes as Cancel; any other answer closes as OK, so the caller
					// reads EditValue.
					if (db == DialogResult.Yes)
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

		private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				// Passes the typed name through GenerateChannelName with the same base, unallowed
				// names and pattern used by btnNew_ItemClick, and writes its result back into the
				// editor.
				string proposedName = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
				((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, proposedName, InvisibleRes.POWERSHADE_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
		{
			TreeListNode Node = this.treeList1.FocusedNode;
			int Index = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
		}

		private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
		{

		}

		private void barButtonImport_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.Import();
		}

		private void barButtonExport_ItemClick(object sender, ItemClickEventArgs e)
		{
			this.Export();
		}

		private void Import()
		{
			// first, select file
			TextReader reader = null;
			OpenFileDialog openFileDialog = new OpenFileDialog();
			PowerShadeChannelList ssel = new PowerShadeChannelList();
			openFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
			openFileDialog.DefaultExt = "xml";
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				// parse
				try
				{
					reader = new StreamReader(openFileDialog.FileName);
					XmlSerializer d = new XmlSerializer(ssel.GetType());
					ssel = (PowerShadeChannelList)d.Deserialize(reader);
					// Imported channels take the SPID of a loaded entry with the same name; the
					// rest get a new SPID.
					foreach (PowerShadeChannel ss in ssel.Values)
					{
						PowerShadeChannel Found = null;
						foreach (PowerShadeChannel s in this._PowerShadeChannelEntryList.Values)
						{
							if (ss.Name == s.Name)
							{
								Found = s;
								break;
							}
						}
						if (Found != null)
						{
							ss.SetSPID(Found.GetSPID());
						}
						else
						{
							ss.SetSPID(new SharedPropertyID());
						}
					}
					// Moves _NextEntryID above every imported ID so later new rows do not reuse
					// one.
					foreach (PowerShadeChannel ss in ssel.Values)
					{
						if (ss.ID >= this._NextEntryID)
						{
							this._NextEntryID = ss.ID + 1;
						}
					}
					// The imported list replaces every row; errors are only traced, and the
					// existing rows stay when reading fails before this point.
					this.PowerShadeChannelListToTreeList(ssel, this.treeList1);
				}
				catch (Exception ex)
				{
					SimpleTrace.Error("PowerShade Channel Editor - Error importing channels: " + ex.Message);
				}
				finally
				{
					if (reader != null)
						reader.Close();
				}
			}
		}

		private void Export()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
			saveFileDialog.DefaultExt = "xml";

			if (saveFileDialog.ShowDialog() == DialogResult.OK)
			{
				PowerShadeChannelList ssel = new PowerShadeChannelList();
				// Serializes the current rows, not the list originally passed to EditValue.
				this.TreeListToPowerShadeChannelList(this.treeList1.Nodes, ssel);
				TextWriter writer = null;
				try
				{
					writer = new StreamWriter(saveFileDialog.FileName);
					XmlSerializer serializer = new XmlSerializer(ssel.GetType());
					serializer.Serialize(writer, ssel);
				}
				catch (Exception ex)
				{
					Sydefen.Utils.MsgBoxes.Error(ex.ToString());
					SimpleTrace.Error("PowerShade Channel Editor: Error exporting channels/events." + ex.ToString());
				}
				finally
				{
					if (writer != null)
						writer.Close();
				}
			}
		}

		private void repositoryItemSpinEditNumber_Validating(object sender, CancelEventArgs e)
		{
		}

		private void barButtonItem3_ItemClick(object sender, ItemClickEventArgs e)
		{
			PowerShadeChannelList ssel = new PowerShadeChannelList();
			// Starts from the current rows so existing channels are updated in place rather than
			// duplicated.
			this.TreeListToPowerShadeChannelList(this.treeList1.Nodes, ssel);
			// get list of devices from powershade
			PowerShadeWrapper ps = new PowerShadeWrapper(this.LocalIp, this.RemoteIp, this.RemotePort, 0, 200, null);
			string info;
			string response;
			if (!ps.Connect(out info, out response, true))
			{
				MsgBoxes.Error("Can not connect to the gateway at " + RemoteIp + ":" + RemotePort + ": " + response);
				return;
			}
			else
			{
				string serial = null;
				// Queries channels 1 through 30, the same range the Channel spin editor allows.
				for (byte ch = 1; ch <= 30; ch++)
				{
					if (ps.GetSerial(ch, out serial, out info))
					{
						bool found = false;
						foreach (PowerShadeChannel PowerShadeChannel in ssel.Values)
						{
							if (PowerShadeChannel.Channel == ch)
							{
								found = true;
								// A channel already in the list only gets its device serial
								// replaced.
								PowerShadeChannel.DeviceId = serial;
								break;
							}
						}
						if (found == false)
						{
							PowerShadeChannel PowerShadeChannel = new PowerShadeChannel();
							// A channel with a device but no row gets a placeholder name and the
							// next entry ID.
							PowerShadeChannel.Name = "Device " + ch.ToString();
							PowerShadeChannel.Channel = ch;
							PowerShadeChannel.DeviceId = serial;
							PowerShadeChannel.ID = this._NextEntryID++;
							ssel.AddCandidate(PowerShadeChannel);
						}
					}
				}
			}
			// set listentries here to update treeview
			PowerShadeChannelListToTreeList(ssel, this.treeList1);
		}

		private void barButtonItem_Pair_ItemClick(object sender, ItemClickEventArgs e)
		{
			TreeListNode node = this.treeList1.FocusedNode;
			if (node == null)
				return;
			byte ch = Convert.ToByte(node.GetValue(this.tcChannel.AbsoluteIndex));
			PowerShadeWrapper ps = new PowerShadeWrapper(this.LocalIp, this.RemoteIp, this.RemotePort, 0, 200, null);
			string info;
			string response;
			string serial = null;
			if (ps.Connect(out info, out response, true))
			{
				// A serial returned for the channel means a device is already paired there, so
				// pairing is not attempted.
				if (ps.GetSerial(ch, out serial, out response))
				{
					MessageBox.Show("There already is a device paired with the selected channel. Serial = " + this.ConvertToHex(serial));
					return;
				}
				DialogResult result = MessageBox.Show("Press the Pair-Button on the Shade and click OK within 5s.", "Pair device", MessageBoxButtons.OKCancel);
				if (result == DialogResult.OK)
				{
					ps.Pair(ch);
				}
			}
			else
			{
				MessageBox.Show("Error connecting to the gateway at " + this.RemoteIp + ":" + this.RemotePort + ": " + response);
			}

		}

		private void barButtonItem_Link_ItemClick(object sender, ItemClickEventArgs e)
		{
			TreeListNode node = this.treeList1.FocusedNode;
			if (node == null)
				return;
			byte ch = Convert.ToByte(node.GetValue(this.tcChannel.AbsoluteIndex));
			PowerShadeWrapper ps = new PowerShadeWrapper(this.LocalIp, this.RemoteIp, this.RemotePort, 0, 200, null);
			string info;
			string response;
			string serial = null;
			if (ps.Connect(out info, out response, true))
			{
				if (ps.GetSerial(ch, out serial, out response))
				{
					MessageBox.Show("There already is a device paired with the selected channel. Serial = " + this.ConvertToHex(serial));
					return;
				}
				DialogResult result = MessageBox.Show("Press the Pair-Button on the Shade and click OK within 5s.", "Link (Feedback) device", MessageBoxButtons.OKCancel);
				if (result == DialogResult.OK)
				{
					// After linking, the serial is read again; success writes it into the Device
					// ID cell as hex, otherwise the link is reported as failed.
					ps.LinkFeedback(ch);
					if (ps.GetSerial(ch, out serial, out response))
					{
						node.SetValue(this.tcDeviceId.AbsoluteIndex, this.ConvertToHex(serial));
					}
					else
					{
						MessageBox.Show("Link failed.");
					}
				}
			}
			else
			{
				MessageBox.Show("Error connecting to the gateway at " + this.RemoteIp + ":" + this.RemotePort + ": " + response);
			}
		}

		private void barButtonItem_UnPair_ItemClick(object sender, ItemClickEventArgs e)
		{
			TreeListNode node = this.treeList1.FocusedNode;
			if (node == null)
				return;
			byte ch = Convert.ToByte(node.GetValue(this.tcChannel.AbsoluteIndex));
			PowerShadeWrapper ps = new PowerShadeWrapper(this.LocalIp, this.RemoteIp, this.RemotePort, 0, 200, null);
			string info;
			string response;
			if (ps.Connect(out info, out response, true))
			{
				ps.UnPair(ch);
				// Clears the Device ID cell so the row shows no paired device.
				this.treeList1.FocusedNode.SetValue(this.tcDeviceId, "");
			}
			else
			{
				MessageBox.Show("Error connecting to the gateway at " + this.RemoteIp + ":" + this.RemotePort + ": " + response);
			}
		}
	}
}
