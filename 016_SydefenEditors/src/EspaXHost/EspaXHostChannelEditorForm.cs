/*
 * Lets a user edit a keyed list of EspaXHost channel records as rows of a DevExpress tree list,
 * one top-level row per channel, and then returns the edited list. Data comes in through the
 * EditValue setter. The setter clones each channel, shows the clones as sorted rows and records
 * the highest numeric key so that new rows get fresh IDs. The EditValue getter and Export build
 * new channel objects from the rows. Enum fields appear in the grid as resource strings through
 * paired to-string and to-enum helpers, and these helpers must agree with the combo box items
 * filled in the constructor. New, Delete, Import and Export toolbar actions change or save the
 * rows, and New and Delete set the modified flag that Cancel checks.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Mask;
using DevExpress.Data.Mask;

using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.EspaXHost;
using Sydefen.Definitions.IDs;
using Sydefen.UI.BasicPropertyEditor;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Resources;

namespace Sydefen.Editors.EspaXHost
{
	/// <summary>
	/// Summary description for EspaXHostChannelEditorForm.
	/// </summary>
	public class EspaXHostChannelEditorForm : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;
		DevExpress.XtraBars.Bar bar1;
		DevExpress.XtraBars.Bar bar2;
		DevExpress.XtraBars.BarManager barManager1;
		DevExpress.XtraBars.Bar bar3;
		DevExpress.XtraBars.BarButtonItem btnNew;
		DevExpress.XtraBars.BarButtonItem btnDelete;
		DevExpress.XtraBars.BarButtonItem btnHelp;
		DevExpress.XtraBars.BarDockControl barDockControlTop;
		DevExpress.XtraBars.BarDockControl barDockControlBottom;
		DevExpress.XtraBars.BarDockControl barDockControlLeft;
		DevExpress.XtraBars.BarDockControl barDockControlRight;
        /// <summary>
        /// The rows of this tree list are the working copy being edited. Each row's cell values are
        /// in the same order as the columns are added in InitializeComponent, and both AppendNode
        /// calls depend on that order.
        /// </summary>
        DevExpress.XtraTreeList.TreeList treeList1;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
		DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditName;
		/// <summary>
		/// Holds the value returned by GetInUse for loaded channels, or false for rows added with
		/// New. TreeListToEspaXHostChannelList never reads this column back.
		/// </summary>
		DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
		/// <summary>
		/// Names passed to GenerateChannelName whenever a row is added or a name is edited. The
		/// setter copies them in from the incoming list, and the getter copies them out again.
		/// </summary>
		StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Next ID to give a new row. The setter sets it to one more than the highest numeric key,
        /// and Import raises it past every imported ID. btnNew uses the current value and then
        /// increments it.
        /// </summary>
        private int _NextEntryID;
		/// <summary>
		/// Holds each row's SharedPropertyID object. TreeListToEspaXHostChannelList casts the cell
		/// straight back to that type.
		/// </summary>
		DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
		/// <summary>
		/// Holds the clones taken by the setter. Import matches channels by name against this list,
		/// not against the current rows.
		/// </summary>
		EspaXHostChannelList _EspaXHostChannelEntryList = new EspaXHostChannelList();
		/// <summary>
		/// Holds each row's integer ID. The cell must contain a boxed int, because the read-back
		/// uses a direct (int) unbox; that ID, as a string, becomes the channel's key in the
		/// returned list.
		/// </summary>
		DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
		/// <summary>
		/// Set by New and Delete, and read by btnCancel_Click to decide whether to ask the user
		/// before closing.
		/// </summary>
		private bool _Modified = false;
		DevExpress.XtraEditors.SimpleButton btnOkay;
		DevExpress.XtraEditors.SimpleButton btnCancel;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcCallingNumber;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcCallingGroup;
		DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditGroupId;
		DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditCallingNumber;
		DevExpress.XtraBars.BarButtonItem barButtonItem1;
		DevExpress.XtraBars.BarButtonItem barButtonItem2;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcCallingName;
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditCallingName;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcTextMessage;
        DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditTextMessage;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcSignalType;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxSignalType;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcStationNumber;
		DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditStation;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcBedNumber;
		DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditBed;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcEventText;
		DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditEventText;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcCallBackType;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxCallbackType;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcDelay;
		DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDelay;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcAttempts;
        DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditAttempts;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcPriority;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxPriority;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcCallbackInterface;
		DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditCallbackInterface;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcCallbackNumber;
		DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditCallbackNumber;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcProcessInfoDetailLevel;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDetailLevel;
		DevExpress.XtraTreeList.Columns.TreeListColumn tcPhoneNumber;
		DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditPhoneNumber;
        DevExpress.XtraTreeList.Columns.TreeListColumn tcSendTrogger;
        DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxTrigger;

		public EspaXHostChannelEditorForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // The items are filled here, after InitializeComponent, so they replace any designer
            // items. Each item must be the exact string that the matching Get...StringValue helper
            // returns; otherwise a chosen value falls back to the default of the Get...EnumValue
            // helper when it is read back.
            repositoryItemComboBoxTrigger.Items.Clear();
            repositoryItemComboBoxTrigger.Items.Add(InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_ANY);
            repositoryItemComboBoxTrigger.Items.Add(InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_ON);
            repositoryItemComboBoxTrigger.Items.Add(InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_OFF);

            // Callback types, in the order the combo will list them. GetCallbackTypeEnumValue maps
            // each of these strings back to its enum value.
            repositoryItemComboBoxCallbackType.Items.Clear();
            repositoryItemComboBoxCallbackType.Items.Add(InvisibleRes.ENUM_ESPAX_CBTYPES_NONE);
            repositoryItemComboBoxCallbackType.Items.Add(InvisibleRes.ENUM_ESPAX_CBTYPES_NC_IF);
            repositoryItemComboBoxCallbackType.Items.Add(InvisibleRes.ENUM_ESPAX_CBTYPES_NC_IF_DTMF);
            repositoryItemComboBoxCallbackType.Items.Add(InvisibleRes.ENUM_ESPAX_CBTYPES_NC_IF_DTHRU);
            repositoryItemComboBoxCallbackType.Items.Add(InvisibleRes.ENUM_ESPAX_CBTYPES_NC_IF_PREP);
            repositoryItemComboBoxCallbackType.Items.Add(InvisibleRes.ENUM_ESPAX_CBTYPES_PHONE);
            repositoryItemComboBoxCallbackType.Items.Add(InvisibleRes.ENUM_ESPAX_CBTYPES_PHONE_VC);

            repositoryItemComboBoxDetailLevel.Items.Clear();
            repositoryItemComboBoxDetailLevel.Items.Add(InvisibleRes.ENUM_ESPAX_PROC_DETAILS_NO);
            repositoryItemComboBoxDetailLevel.Items.Add(InvisibleRes.ENUM_ESPAX_PROC_DETAILS_PROCESS);
            repositoryItemComboBoxDetailLevel.Items.Add(InvisibleRes.ENUM_ESPAX_PROC_DETAILS_RESULTS);
            repositoryItemComboBoxDetailLevel.Items.Add(InvisibleRes.ENUM_ESPAX_PROC_DETAILS_ALL);

            repositoryItemComboBoxPriority.Items.Clear();
            repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_ESPAX_PRIO_EMERGENCY);
            repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_ESPAX_PRIO_HIGH);
            repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_ESPAX_PRIO_MEDIUM);
            repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_ESPAX_PRIO_STANDARD);
            repositoryItemComboBoxPriority.Items.Add(InvisibleRes.ENUM_ESPAX_PRIO_LOW);

            repositoryItemComboBoxSignalType.Items.Clear();
            repositoryItemComboBoxSignalType.Items.Add(InvisibleRes.ENUM_ESPAX_SIGNALTYPES_STANDARD);
            repositoryItemComboBoxSignalType.Items.Add(InvisibleRes.ENUM_ESPAX_SIGNALTYPES_URGENT);
            repositoryItemComboBoxSignalType.Items.Add(InvisibleRes.ENUM_ESPAX_SIGNALTYPES_EMERGENCY);
            repositoryItemComboBoxSignalType.Items.Add(InvisibleRes.ENUM_ESPAX_SIGNALTYPES_SPECIAL);

			// The handler reads the focused node and column but does not cancel the editor.
			treeList1.ShowingEditor+= new CancelEventHandler(treeList1_ShowingEditor);
		}

		/// <summary>
		/// The setter loads a channel list into the grid and the getter rebuilds one from the grid.
		/// Each get returns a new list, so later edits do not change a list that was already
		/// returned.
		/// </summary>
		public EspaXHostChannelList EditValue
		{
			set 
			{
				// A null value is ignored, and the grid and name lists keep whatever they held
				// before.
				if (value != null) 
				{
					_EspaXHostChannelEntryList.Clear();
					foreach (string key in value.Keys) 
					{
						// The key is stored and each channel is cloned, so edits in the grid never
						// touch the caller's objects.
						_EspaXHostChannelEntryList.Add(key, (EspaXHostChannel) value[key].Clone());
						// Every key must be numeric text; a key such as "A" makes Convert.ToInt32
						// throw. For example, keys "3", "7" and "5" leave _NextEntryID at 7, and
						// the increment after the loop makes it 8.
						int nextID = Convert.ToInt32(key);
						if (nextID > _NextEntryID) 
						{
							_NextEntryID = nextID;
						}
					}
                    // When the list is empty the loop does nothing, and _NextEntryID only goes up
                    // by one from its current value, for example from 0 to 1.
                    _NextEntryID++;
					// Rows are built from the stored clones, not from the incoming list.
					EspaXHostChannelListToTreeList(_EspaXHostChannelEntryList, treeList1);
					_UnallowedNames.Clear();
					if (value.UnallowedNames != null) 
					{
						_UnallowedNames.AddRange(value.UnallowedNames);
					}
				}
			}
			get 
			{
				// Rows that fail to convert are logged and left out of the result, so the returned
				// list can hold fewer channels than the grid shows.
				EspaXHostChannelList ssel = new EspaXHostChannelList();
				TreeListToEspaXHostChannelList(treeList1.Nodes, ssel);
				// UnallowedNames is always a new list, never null, even when nothing was loaded.
				ssel.UnallowedNames = new StringList();
				if (_UnallowedNames != null) 
				{
					ssel.UnallowedNames.AddRange(_UnallowedNames);
				}
				return ssel;
			}
		}

		private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try 
			{
				// Commits any open cell edit first, so that name generation sees the current Name
				// cells.
				treeList1.PostEditor();
				// Passes an empty current value so that a new name is made from the base text,
				// avoiding existing Name cells and _UnallowedNames.
				string name = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", InvisibleRes.ESPASLAVE_CHANNEL_NAME_BASE, _UnallowedNames, "000");
				bool canEditUID = false;
				// Supplies 21 values in column order, from Name through ID. Blank text, delay 0,
				// one attempt, standard signal type and priority, no callback, all detail and any
				// trigger are the defaults. The group is copied from the last row, and the null
				// parent puts the node at top level.
				TreeListNode node = treeList1.AppendNode(
					new object[] { name,
									"",
									(int?)GetPreviousGroup(),
									"",
									"",
									"",
									GetSignalTypeStringValue(SignalTypes.Standard),
									"",
									"",
									"",
									GetCallbackStringValue(CallBackTypes.None),
									0,
									1,
									GetPriorityStringValue(Priorities.Standard),
									"",
									"",
									GetDetailLevelStringValue(ProcessInfoDetailLevel.All),
									GetTriggerStringValue(SendTrigger.Any),
									canEditUID,
									new SharedPropertyID(),
									_NextEntryID }, null);
				// Incremented only after the row is appended, so each row created with New gets a
				// distinct ID.
				_NextEntryID++;

				treeList1.FocusedNode = node;
				_Modified = true;
			}
			catch (Exception ex) 
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Returns the Group cell of the last top-level row as an int. For example, "12" gives 12,
		/// while "A1", an empty cell or an empty grid gives null, and the new row's group is then
		/// left blank.
		/// </summary>
		private int? GetPreviousGroup() 
		{
			int? result;
			result = null;
			if (treeList1.Nodes.Count > 0) 
			{
				TreeListNode node = treeList1.Nodes[treeList1.Nodes.Count -1];
                object callingGroup = node.GetValue(tcCallingGroup.AbsoluteIndex);
				int value;
				if (callingGroup != null && int.TryParse(callingGroup.ToString(), out value)) 
				{
					result = value;
				} 
			}
			return result;
		}

		/// <summary>
		/// Returns true as soon as a top-level row's Number cell converts to the given integer. A
		/// cell that is not numeric makes Convert.ToInt32 throw.
		/// </summary>
		private bool CheckNumberInUse(int number) 
		{
            bool found = false;
            foreach (TreeListNode node in treeList1.Nodes) 
            {
                int gruppe = Convert.ToInt32(node.GetValue(tcCallingNumber.AbsoluteIndex));

                if (gruppe == number) 
                {
                    found = true;
                    break;
                }  
            }
			return found;
		}

		private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try 
			{
				if (treeList1.FocusedNode != null) 
				{
					// Removes only the focused top-level node. Nothing happens when no node has
					// focus.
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
		/// Builds one channel per top-level node and adds it to ssel, keyed by its ID as text.
		/// </summary>
		public void TreeListToEspaXHostChannelList(TreeListNodes nodes, EspaXHostChannelList ssel) 
		{
			foreach (TreeListNode node in nodes) 
			{
				EspaXHostChannel entry = new EspaXHostChannel();
				// Each row has its own try block, so one bad row is logged and skipped while the
				// remaining rows are still converted.
				try 
				{
					string name = (string) node.GetValue(tcName.AbsoluteIndex);
					if (name != null)
						entry.Name = name;
					// Convert.ToInt32 of a null cell gives 0. Convert.ToString of a null cell
					// gives an empty string, so blank text cells come back as "" and not null.
					entry.Attempts = Convert.ToInt32((node.GetValue(tcAttempts.AbsoluteIndex)));
					entry.BedNumber = Convert.ToString((node.GetValue(tcBedNumber.AbsoluteIndex)));
					entry.CallBackInterface = Convert.ToString((node.GetValue(tcCallbackInterface.AbsoluteIndex)));
					entry.CallBackNumber = Convert.ToString((node.GetValue(tcCallbackNumber.AbsoluteIndex)));
					entry.CallBackType = GetCallbackTypeEnumValue(Convert.ToString((node.GetValue(tcCallBackType.AbsoluteIndex))));
					entry.CallingName = Convert.ToString((node.GetValue(tcCallingName.AbsoluteIndex)));
					entry.CallingNumber = Convert.ToString((node.GetValue(tcCallingNumber.AbsoluteIndex)));
					entry.Delay = Convert.ToInt32((node.GetValue(tcDelay.AbsoluteIndex)));
					entry.DetailLevel = GetDetailLevelEnumValue(Convert.ToString((node.GetValue(tcProcessInfoDetailLevel.AbsoluteIndex))));
					entry.EventText = Convert.ToString((node.GetValue(tcEventText.AbsoluteIndex)));
					// An int group from GetPreviousGroup comes back as text, so 12 becomes "12".
					entry.GroupId = Convert.ToString((node.GetValue(tcCallingGroup.AbsoluteIndex)));
					entry.Priority = GetPriorityEnumValue(Convert.ToString((node.GetValue(tcPriority.AbsoluteIndex))));
					entry.SignalType = GetSignalTypeEnumValue(Convert.ToString((node.GetValue(tcSignalType.AbsoluteIndex))));
					entry.StationNumber = Convert.ToString((node.GetValue(tcStationNumber.AbsoluteIndex)));
					entry.TextMessage = Convert.ToString((node.GetValue(tcTextMessage.AbsoluteIndex)));
					entry.PhoneNumber = Convert.ToString((node.GetValue(tcPhoneNumber.AbsoluteIndex)));
					entry.Trigger = GetTriggerEnumValue(Convert.ToString(node.GetValue(tcSendTrogger.AbsoluteIndex)));
					// The SPID cell is passed through unchanged, which keeps a channel's identity
					// across editing.
					entry.SPID = (SharedPropertyID) node.GetValue(tcSPID.AbsoluteIndex);
					// This throws if the ID cell is empty or is not a boxed int, and only that row
					// is then skipped.
					entry.ID = (int) node.GetValue(tlcID.AbsoluteIndex);
					
					ssel.Add(entry.ID.ToString(), entry);
				}
				catch (Exception ex) 
				{
					SimpleTrace.Error(ex.ToString());
				}
			}
		}

		/// <summary>
		/// Replaces every row with the channels in ssel, sorted with CompareStringsWithDigits.
		/// Layout is suspended while the nodes are added.
		/// </summary>
		public void EspaXHostChannelListToTreeList(EspaXHostChannelList ssel, TreeList tl) 
		{
			treeList1.Nodes.Clear();
			treeList1.SuspendLayout();

			ArrayList al = new ArrayList();
			foreach (string key in ssel.Keys) 
			{
				EspaXHostChannel prop = (EspaXHostChannel) ssel[key];
				al.Add(prop);
			}
            IComparer myComparer = new CompareStringsWithDigits();
			// The sort works on the channel objects themselves, so the row order depends on what
			// CompareStringsWithDigits compares.
			al.Sort(myComparer);
			for (int i=0; i<al.Count;i++) 
			{
				EspaXHostChannel entry = (EspaXHostChannel) al[i];
				// Values must stay in the same order as the columns and as the array in
				// btnNew_ItemClick. The enum fields are converted to their display strings, and a
				// parent ID of -1 adds the node at top level.
				treeList1.AppendNode(
                    new object[] { entry.Name,
									entry.PhoneNumber,
									entry.GroupId,
									entry.CallingNumber,
									entry.CallingName,
									entry.TextMessage,
									GetSignalTypeStringValue(entry.SignalType),
									entry.StationNumber,
									entry.BedNumber,
									entry.EventText,
									GetCallbackStringValue(entry.CallBackType),
									entry.Delay,
									entry.Attempts,
									GetPriorityStringValue(entry.Priority),
									entry.CallBackInterface,
									entry.CallBackNumber,
									GetDetailLevelStringValue(entry.DetailLevel),
									GetTriggerStringValue(entry.Trigger),
									entry.GetInUse(),
									entry.SPID,
									(int)entry.ID}, -1);
			}
			treeList1.ResumeLayout();
			treeList1.Refresh();
		}
		/// <summary>
		/// Runs before the dialog closes with the button's Cancel result.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try 
			{
				// With changes pending, a Yes answer keeps Cancel as the result. Any other answer
				// sets OK, so the edits are kept as if the OK button had been pressed.
				if (_Modified) 
				{
					DialogResult result = DataChanged.CheckYesNo(this);
					if (result == DialogResult.Yes)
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
		/// Replaces the typed name with the result of GenerateChannelName for that text, checked
		/// against the other Name cells and _UnallowedNames. It never sets e.Cancel, so the edit is
		/// never blocked. If an error occurs it is only traced, and the typed text stays.
		/// </summary>
		private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
			try 
			{
				string sValue = (string) ((TextEdit) sender).EditValue;
				((TextEdit) sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, sValue, InvisibleRes.ESPAXHOST_CHANNEL_NAME_BASE, _UnallowedNames, "000");
			}
			catch (Exception ex) 
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
		{
			TreeListNode node = treeList1.FocusedNode;

			int column = ((TreeList) sender).FocusedColumn.AbsoluteIndex;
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
		/// Maps a trigger value to its combo string. A value outside Any, On and Off gives an empty
		/// string, which no combo item matches.
		/// </summary>
		private string GetTriggerStringValue(SendTrigger enumValue) 
		{
			string result = string.Empty;
            switch ((SendTrigger) Enum.ToObject(typeof(SendTrigger), enumValue))
			{
				case SendTrigger.Any : {
					result = InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_ANY;
					break;
										  }
				case SendTrigger.On : {
					result = InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_ON;
					break;
									  }
				case SendTrigger.Off : {
					result = InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_OFF;
					break;
									   }
                default : {
                    result = string.Empty;
                    break;
                    }
            }
            return result;
        }

		/// <summary>
		/// Exact, case-sensitive comparison with the combo strings. Text that matches none, such as
		/// empty or null, gives Any.
		/// </summary>
		private SendTrigger GetTriggerEnumValue(string sValue)
		{
			SendTrigger result = SendTrigger.Any;
			if (sValue == InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_ANY) 
			{
				result = SendTrigger.Any;
			} 
			else if (sValue == InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_ON) 
			{
				result = SendTrigger.On;
			} 
			else if (sValue == InvisibleRes.ENUM_PUSHNOTIFICATION_TRIGGER_OFF) 
			{
				result = SendTrigger.Off;
			}
			return result;
		}

		/// <summary>
		/// Text that matches no priority string gives Standard.
		/// </summary>
		private Priorities GetPriorityEnumValue(string sValue) 
		{
			Priorities result = Priorities.Standard;
			if (sValue == InvisibleRes.ENUM_ESPAX_PRIO_EMERGENCY) 
			{
				result = Priorities.Emergency;
			} 
			else if (sValue == InvisibleRes.ENUM_ESPAX_PRIO_HIGH) 
			{
				result = Priorities.High;
			} 
			else if (sValue == InvisibleRes.ENUM_ESPAX_PRIO_LOW) 
			{
				result = Priorities.Low;
			} 
			else if (sValue == InvisibleRes.ENUM_ESPAX_PRIO_MEDIUM) 
			{
				result = Priorities.Medium;
			} 
			else if (sValue == InvisibleRes.ENUM_ESPAX_PRIO_STANDARD) 
			{
				result = Priorities.Standard;
			}
			return result;
		}

		/// <summary>
		/// The reverse of GetPriorityEnumValue. A value outside the five handled priorities gives
		/// an empty string, which reads back as Standard.
		/// </summary>
		private string GetPriorityStringValue(Priorities enumVal) 
		{
			string result = string.Empty;
			switch (enumVal)
			{
				case Priorities.Emergency : {
					result = InvisibleRes.ENUM_ESPAX_PRIO_EMERGENCY;
					break;
											}
				case Priorities.High : {
					result = InvisibleRes.ENUM_ESPAX_PRIO_HIGH;
					break;
									   }
				case Priorities.Low : {
					result = InvisibleRes.ENUM_ESPAX_PRIO_LOW;
					break;
									   }
				case Priorities.Medium : {
					result = InvisibleRes.ENUM_ESPAX_PRIO_MEDIUM;
					break;
										 }
				case Priorities.Standard : {
					result = InvisibleRes.ENUM_ESPAX_PRIO_STANDARD;
					break;
										 }
				default : {
					result = string.Empty;
					break;
						  }
			}
			return result;
		}

		/// <summary>
		/// Text that matches no detail level string gives All.
		/// </summary>
		private ProcessInfoDetailLevel GetDetailLevelEnumValue(string sValue) 
		{
			ProcessInfoDetailLevel result = ProcessInfoDetailLevel.All;
			if (sValue == InvisibleRes.ENUM_ESPAX_PROC_DETAILS_ALL) 
			{
				result = ProcessInfoDetailLevel.All;
			} 
			else if (sValue == InvisibleRes.ENUM_ESPAX_PROC_DETAILS_NO) 
			{
				result = ProcessInfoDetailLevel.No;
			} 
			else if (sValue == InvisibleRes.ENUM_ESPAX_PROC_DETAILS_PROCESS) 
			{
				result = ProcessInfoDetailLevel.Process;
			}
			else if (sValue == InvisibleRes.ENUM_ESPAX_PROC_DETAILS_RESULTS) 
			{
				result = ProcessInfoDetailLevel.Results;
			}
			return result;
		}

		/// <summary>
		/// The reverse of GetDetailLevelEnumValue. An unhandled value gives an empty string, which
		/// reads back as All.
		/// </summary>
		private string GetDetailLevelStringValue(ProcessInfoDetailLevel enumVal) 
		{
			string result = string.Empty;
			switch (enumVal)
			{
				case ProcessInfoDetailLevel.All : {
					result = InvisibleRes.ENUM_ESPAX_PROC_DETAILS_ALL;
					break;
												 }
				case ProcessInfoDetailLevel.No : {
					result = InvisibleRes.ENUM_ESPAX_PROC_DETAILS_NO;
					break;
											 }
				case ProcessInfoDetailLevel.Process : {
					result = InvisibleRes.ENUM_ESPAX_PROC_DETAILS_PROCESS;
					break;
											 }
				case ProcessInfoDetailLevel.Results : {
					result = InvisibleRes.ENUM_ESPAX_PROC_DETAILS_RESULTS;
					break;
											 }
				default : {
					result = string.Empty;
					break;
						  }
			}
			return result;
		}

		/// <summary>
		/// Text that matches no signal type string gives Emergency, not the Standard value that new
		/// rows start with.
		/// </summary>
		private SignalTypes GetSignalTypeEnumValue(string sValue) 
		{
			SignalTypes result = SignalTypes.Emergency;
			if (sValue == InvisibleRes.ENUM_ESPAX_SIGNALTYPES_EMERGENCY) 
			{
				result = SignalTypes.Emergency;
			} 
			else if (sValue == InvisibleRes.ENUM_ESPAX_SIGNALTYPES_SPECIAL) 
			{
				result = SignalTypes.Special;
			}
			else if (sValue == InvisibleRes.ENUM_ESPAX_SIGNALTYPES_STANDARD) 
			{
				result = SignalTypes.Standard;
			}
			else if (sValue == InvisibleRes.ENUM_ESPAX_SIGNALTYPES_URGENT) 
			{
				result = SignalTypes.Urgent;
			}
			return result;
		}

		/// <summary>
		/// The reverse of GetSignalTypeEnumValue. An unhandled value gives an empty string, which
		/// reads back as Emergency.
		/// </summary>
		private string GetSignalTypeStringValue(SignalTypes enumVal) 
		{
			string result = string.Empty;
			switch (enumVal)
			{
				case SignalTypes.Emergency : {
					result = InvisibleRes.ENUM_ESPAX_SIGNALTYPES_EMERGENCY;
					break;
											 }
				case SignalTypes.Special : {
					result = InvisibleRes.ENUM_ESPAX_SIGNALTYPES_SPECIAL;
					break;
										 }
				case SignalTypes.Standard : {
					result = InvisibleRes.ENUM_ESPAX_SIGNALTYPES_STANDARD;
					break;
										 }
				case SignalTypes.Urgent : {
					result = InvisibleRes.ENUM_ESPAX_SIGNALTYPES_URGENT;
					break;
										 }
				default : {
					result = string.Empty;
					break;
						  }
			}
			return result;
		}

		/// <summary>
		/// Text that matches none of the seven callback strings gives None.
		/// </summary>
		private CallBackTypes GetCallbackTypeEnumValue(string sValue) 
		{
			CallBackTypes result = CallBackTypes.None;
            if (sValue == InvisibleRes.ENUM_ESPAX_CBTYPES_NC_IF)
			{
				result = CallBackTypes.NcIf;
			} 
			else if (sValue == InvisibleRes.ENUM_ESPAX_CBTYPES_NC_IF_DTHRU) 
			{
				result = CallBackTypes.NcIfDthru;
			} 
			else if (sValue == InvisibleRes.ENUM_ESPAX_CBTYPES_NC_IF_DTMF) 
			{
				result = CallBackTypes.NcIfDtmf;
			}
			else if (sValue == InvisibleRes.ENUM_ESPAX_CBTYPES_NC_IF_PREP) 
			{
				result = CallBackTypes.NcIfPrep;
			} 
			else if (sValue == InvisibleRes.ENUM_ESPAX_CBTYPES_NONE) 
			{
				result = CallBackTypes.None;
			}
			else if (sValue == InvisibleRes.ENUM_ESPAX_CBTYPES_PHONE) 
			{
				result = CallBackTypes.Phone;
			}
			else if (sValue == InvisibleRes.ENUM_ESPAX_CBTYPES_PHONE_VC) 
			{
				result = CallBackTypes.PhoneVc;
			}
			return result;
		}

        /// <summary>
        /// This switch has no default case, so a value outside the seven listed keeps the initial
        /// empty string.
        /// </summary>
        private string GetCallbackStringValue(CallBackTypes enumVal)
        {
            string result = string.Empty;
			switch (enumVal) 
			{
				case CallBackTypes.NcIf : {
					result = InvisibleRes.ENUM_ESPAX_CBTYPES_NC_IF;
					break;
										 }
				case CallBackTypes.NcIfDthru : {
					result = InvisibleRes.ENUM_ESPAX_CBTYPES_NC_IF_DTHRU;
					break;
										   }
				case CallBackTypes.NcIfDtmf : {
					result = InvisibleRes.ENUM_ESPAX_CBTYPES_NC_IF_DTMF;
					break;
										   }
				case CallBackTypes.NcIfPrep : {
					result = InvisibleRes.ENUM_ESPAX_CBTYPES_NC_IF_PREP;
					break;
										   }
				case CallBackTypes.None : {
					result = InvisibleRes.ENUM_ESPAX_CBTYPES_NONE;
					break;
										 }
				case CallBackTypes.Phone : {
					result = InvisibleRes.ENUM_ESPAX_CBTYPES_PHONE;
					break;
										 }
				case CallBackTypes.PhoneVc : {
					result = InvisibleRes.ENUM_ESPAX_CBTYPES_PHONE_VC;
					break;
										   }
			}
            return result;
        }

        /// <summary>
        /// Replaces all rows with channels read from an XML file chosen by the user. The loaded
        /// channels are not stored in _EspaXHostChannelEntryList.
        /// </summary>
        private void Import()
        {
            TextReader reader = null;
			OpenFileDialog fd = new OpenFileDialog();
			EspaXHostChannelList ssel = new EspaXHostChannelList();
			fd.Filter = "XML files |*.xml|All files (*.*)|*.*";
			fd.DefaultExt = "xml";
			if (fd.ShowDialog() == DialogResult.OK)
			{
				try 
				{
					reader = new StreamReader(fd.FileName);
					XmlSerializer serializer = new XmlSerializer(ssel.GetType());
					ssel = (EspaXHostChannelList) serializer.Deserialize(reader);
					// A channel whose name matches one loaded by the setter takes that channel's
					// SPID. Any other channel gets a new one. For example, importing "Ch1" keeps
					// the SPID of the existing "Ch1".
					foreach (EspaXHostChannel entry in ssel.Values)
					{
						EspaXHostChannel entryFound = null;
						foreach (EspaXHostChannel existing in _EspaXHostChannelEntryList.Values) 
						{
							if (entry.Name == existing.Name) 
							{
								entryFound = existing;
								break;
							}
						}
						if (entryFound != null) 
						{
							entry.SetSPID(entryFound.GetSPID());
						} 
						else 
						{
							entry.SetSPID(new SharedPropertyID());
						}
					}
					// _NextEntryID is raised past every imported ID, so rows added after an import
					// never reuse an ID of an imported channel.
					foreach (EspaXHostChannel entry in ssel.Values)
					{
						int importedID = entry.ID;
						if (importedID >= _NextEntryID)
						{
							_NextEntryID = importedID + 1;
						}
					}
					// The imported channels replace every row in the grid, including rows added or
					// edited since loading.
					EspaXHostChannelListToTreeList(ssel, treeList1);
				}
				catch (System.Exception ex) 
				{
					// Errors are only traced and no message box appears, so a failed import leaves
					// the grid unchanged without telling the user.
					SimpleTrace.Error("EspaXHost Channel Editor - Error importing channels: " + ex.Message);
				}
				finally
				{
					// Closes the file whether deserializing succeeded or threw.
					if (reader != null)
						reader.Close();
				}
			}
		}

		/// <summary>
		/// Saves the current rows, converted to channel objects, to a chosen XML file in the same
		/// format that Import reads.
		/// </summary>
		private void Export() 
        {
			SaveFileDialog fd = new SaveFileDialog();
			EspaXHostChannelList ssel = new EspaXHostChannelList();
			fd.Filter = "XML files |*.xml|All files (*.*)|*.*";
			fd.DefaultExt = "xml";
			if (fd.ShowDialog() == DialogResult.OK)
			{
				// Rows are converted only after the user confirms a file, and rows that fail to
				// convert are left out of the file.
				TreeListToEspaXHostChannelList(treeList1.Nodes, ssel);
				TextWriter writer = null;
				try 
				{
					writer = new StreamWriter(fd.FileName);
					XmlSerializer serializer = new XmlSerializer(ssel.GetType());
					serializer.Serialize(writer, ssel);
				}
				catch(Exception ex) 
				{
					// Unlike Import, a failed export both shows the full exception text and traces
					// it.
					MsgBoxes.Error(ex.ToString());
					SimpleTrace.Error("EspaXHost Channel Editor: Error exporting channels/events." + ex.ToString());
				}
				finally
				{
					// Closes the writer so that the file is flushed, including when serializing
					// throws.
					if (writer!= null)
						writer.Close();
				}
			}
		}

        private void repositoryItemSpinEditNumber_Validating(object sender, CancelEventArgs e)
        {
        }

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Managed components are disposed only on an explicit Dispose call, not when the
			// finalizer runs.
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			// The base class disposes the controls on the form after the components container has
			// been released.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(EspaXHostChannelEditorForm));
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar3 = new DevExpress.XtraBars.Bar();
			this.btnNew = new DevExpress.XtraBars.BarButtonItem();
			this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcPhoneNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditPhoneNumber = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcCallingGroup = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditGroupId = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcCallingNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditCallingNumber = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcCallingName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditCallingName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcTextMessage = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditTextMessage = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcSignalType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxSignalType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcStationNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditStation = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcBedNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditBed = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcEventText = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditEventText = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcCallBackType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxCallbackType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcDelay = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditDelay = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcAttempts = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditAttempts = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcPriority = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxPriority = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcCallbackInterface = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditCallbackInterface = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcCallbackNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditCallbackNumber = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcProcessInfoDetailLevel = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxDetailLevel = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcSendTrogger = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxTrigger = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPhoneNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditGroupId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCallingNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCallingName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTextMessage)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxSignalType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditStation)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditBed)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditEventText)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxCallbackType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDelay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditAttempts)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxPriority)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCallbackInterface)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCallbackNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDetailLevel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxTrigger)).BeginInit();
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
            this.btnNew,
            this.btnDelete,
            this.btnHelp,
            this.barButtonItem1,
            this.barButtonItem2});
			this.barManager1.MainMenu = this.bar3;
			this.barManager1.MaxItemId = 7;
			// 
			// bar3
			// 
			this.bar3.BarName = "Custom 1";
			this.bar3.DockCol = 0;
			this.bar3.DockRow = 0;
			this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
			this.bar3.OptionsBar.AllowQuickCustomization = false;
			this.bar3.OptionsBar.DisableCustomization = true;
			this.bar3.OptionsBar.DrawDragBorder = false;
			this.bar3.OptionsBar.MultiLine = true;
			this.bar3.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar3, "bar3");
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
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonImport_ItemClick);
			// 
			// barButtonItem2
			// 
			resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
			this.barButtonItem2.Id = 6;
			this.barButtonItem2.Name = "barButtonItem2";
			this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExport_ItemClick);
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
            this.tcPhoneNumber,
            this.tcCallingGroup,
            this.tcCallingNumber,
            this.tcCallingName,
            this.tcTextMessage,
            this.tcSignalType,
            this.tcStationNumber,
            this.tcBedNumber,
            this.tcEventText,
            this.tcCallBackType,
            this.tcDelay,
            this.tcAttempts,
            this.tcPriority,
            this.tcCallbackInterface,
            this.tcCallbackNumber,
            this.tcProcessInfoDetailLevel,
            this.tcSendTrogger,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemComboBoxSignalType,
            this.repositoryItemComboBoxCallbackType,
            this.repositoryItemComboBoxPriority,
            this.repositoryItemComboBoxDetailLevel,
            this.repositoryItemTextEditCallingNumber,
            this.repositoryItemTextEditCallingName,
            this.repositoryItemTextEditGroupId,
            this.repositoryItemTextEditTextMessage,
            this.repositoryItemTextEditStation,
            this.repositoryItemTextEditBed,
            this.repositoryItemTextEditEventText,
            this.repositoryItemTextEditCallbackInterface,
            this.repositoryItemTextEditCallbackNumber,
            this.repositoryItemSpinEditDelay,
            this.repositoryItemSpinEditAttempts,
            this.repositoryItemTextEditPhoneNumber,
            this.repositoryItemComboBoxTrigger});
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.ColumnEdit = this.repositoryItemTextEditName;
			this.tcName.FieldName = "Channel Name";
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
			// tcPhoneNumber
			// 
			resources.ApplyResources(this.tcPhoneNumber, "tcPhoneNumber");
			this.tcPhoneNumber.ColumnEdit = this.repositoryItemTextEditPhoneNumber;
			this.tcPhoneNumber.FieldName = "Phone Number";
			this.tcPhoneNumber.Name = "tcPhoneNumber";
			// 
			// repositoryItemTextEditPhoneNumber
			// 
			resources.ApplyResources(this.repositoryItemTextEditPhoneNumber, "repositoryItemTextEditPhoneNumber");
			this.repositoryItemTextEditPhoneNumber.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
			this.repositoryItemTextEditPhoneNumber.MaskSettings.Set("mask", "[0-9\\+\\-\\\\/()*#,.;]*{1,24}");
			this.repositoryItemTextEditPhoneNumber.MaskSettings.Set("allowBlankInput", true);
			this.repositoryItemTextEditPhoneNumber.Name = "repositoryItemTextEditPhoneNumber";
			// 
			// tcCallingGroup
			// 
			resources.ApplyResources(this.tcCallingGroup, "tcCallingGroup");
			this.tcCallingGroup.ColumnEdit = this.repositoryItemTextEditGroupId;
			this.tcCallingGroup.FieldName = "Group";
			this.tcCallingGroup.Name = "tcCallingGroup";
			// 
			// repositoryItemTextEditGroupId
			// 
			resources.ApplyResources(this.repositoryItemTextEditGroupId, "repositoryItemTextEditGroupId");
			this.repositoryItemTextEditGroupId.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
			this.repositoryItemTextEditGroupId.MaskSettings.Set("mask", ".{1,12}");
			this.repositoryItemTextEditGroupId.MaskSettings.Set("allowBlankInput", true);
			this.repositoryItemTextEditGroupId.Name = "repositoryItemTextEditGroupId";
			// 
			// tcCallingNumber
			// 
			resources.ApplyResources(this.tcCallingNumber, "tcCallingNumber");
			this.tcCallingNumber.ColumnEdit = this.repositoryItemTextEditCallingNumber;
			this.tcCallingNumber.FieldName = "Number";
			this.tcCallingNumber.Name = "tcCallingNumber";
			// 
			// repositoryItemTextEditCallingNumber
			// 
			resources.ApplyResources(this.repositoryItemTextEditCallingNumber, "repositoryItemTextEditCallingNumber");
			this.repositoryItemTextEditCallingNumber.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
			this.repositoryItemTextEditCallingNumber.MaskSettings.Set("mask", "[0-9*#]*{1,16}");
			this.repositoryItemTextEditCallingNumber.MaskSettings.Set("allowBlankInput", true);
			this.repositoryItemTextEditCallingNumber.Name = "repositoryItemTextEditCallingNumber";
			// 
			// tcCallingName
			// 
			resources.ApplyResources(this.tcCallingName, "tcCallingName");
			this.tcCallingName.ColumnEdit = this.repositoryItemTextEditCallingName;
			this.tcCallingName.FieldName = "Call Name";
			this.tcCallingName.Name = "tcCallingName";
			// 
			// repositoryItemTextEditCallingName
			// 
			resources.ApplyResources(this.repositoryItemTextEditCallingName, "repositoryItemTextEditCallingName");
			this.repositoryItemTextEditCallingName.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
			this.repositoryItemTextEditCallingName.MaskSettings.Set("mask", ".{1,24}");
			this.repositoryItemTextEditCallingName.MaskSettings.Set("allowBlankInput", true);
			this.repositoryItemTextEditCallingName.Name = "repositoryItemTextEditCallingName";
			// 
			// tcTextMessage
			// 
			resources.ApplyResources(this.tcTextMessage, "tcTextMessage");
			this.tcTextMessage.ColumnEdit = this.repositoryItemTextEditTextMessage;
			this.tcTextMessage.FieldName = "Text Message";
			this.tcTextMessage.Name = "tcTextMessage";
			// 
			// repositoryItemTextEditTextMessage
			// 
			resources.ApplyResources(this.repositoryItemTextEditTextMessage, "repositoryItemTextEditTextMessage");
			this.repositoryItemTextEditTextMessage.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
			this.repositoryItemTextEditTextMessage.MaskSettings.Set("mask", ".{1,160}");
			this.repositoryItemTextEditTextMessage.MaskSettings.Set("allowBlankInput", true);
			this.repositoryItemTextEditTextMessage.Name = "repositoryItemTextEditTextMessage";
			// 
			// tcSignalType
			// 
			resources.ApplyResources(this.tcSignalType, "tcSignalType");
			this.tcSignalType.ColumnEdit = this.repositoryItemComboBoxSignalType;
			this.tcSignalType.FieldName = "Signal Type";
			this.tcSignalType.Name = "tcSignalType";
			// 
			// repositoryItemComboBoxSignalType
			// 
			resources.ApplyResources(this.repositoryItemComboBoxSignalType, "repositoryItemComboBoxSignalType");
			this.repositoryItemComboBoxSignalType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxSignalType.Buttons"))))});
			this.repositoryItemComboBoxSignalType.Name = "repositoryItemComboBoxSignalType";
			// 
			// tcStationNumber
			// 
			resources.ApplyResources(this.tcStationNumber, "tcStationNumber");
			this.tcStationNumber.ColumnEdit = this.repositoryItemTextEditStation;
			this.tcStationNumber.FieldName = "Station Number";
			this.tcStationNumber.Name = "tcStationNumber";
			// 
			// repositoryItemTextEditStation
			// 
			resources.ApplyResources(this.repositoryItemTextEditStation, "repositoryItemTextEditStation");
			this.repositoryItemTextEditStation.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
			this.repositoryItemTextEditStation.MaskSettings.Set("mask", ".{1,12}");
			this.repositoryItemTextEditStation.MaskSettings.Set("allowBlankInput", true);
			this.repositoryItemTextEditStation.Name = "repositoryItemTextEditStation";
			// 
			// tcBedNumber
			// 
			resources.ApplyResources(this.tcBedNumber, "tcBedNumber");
			this.tcBedNumber.ColumnEdit = this.repositoryItemTextEditBed;
			this.tcBedNumber.FieldName = "Bed Number";
			this.tcBedNumber.Name = "tcBedNumber";
			// 
			// repositoryItemTextEditBed
			// 
			resources.ApplyResources(this.repositoryItemTextEditBed, "repositoryItemTextEditBed");
			this.repositoryItemTextEditBed.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
			this.repositoryItemTextEditBed.MaskSettings.Set("mask", ".{1,12}");
			this.repositoryItemTextEditBed.MaskSettings.Set("allowBlankInput", true);
			this.repositoryItemTextEditBed.Name = "repositoryItemTextEditBed";
			// 
			// tcEventText
			// 
			resources.ApplyResources(this.tcEventText, "tcEventText");
			this.tcEventText.ColumnEdit = this.repositoryItemTextEditEventText;
			this.tcEventText.FieldName = "Event Text";
			this.tcEventText.Name = "tcEventText";
			// 
			// repositoryItemTextEditEventText
			// 
			resources.ApplyResources(this.repositoryItemTextEditEventText, "repositoryItemTextEditEventText");
			this.repositoryItemTextEditEventText.Name = "repositoryItemTextEditEventText";
			// 
			// tcCallBackType
			// 
			resources.ApplyResources(this.tcCallBackType, "tcCallBackType");
			this.tcCallBackType.ColumnEdit = this.repositoryItemComboBoxCallbackType;
			this.tcCallBackType.FieldName = "Callback Type";
			this.tcCallBackType.Name = "tcCallBackType";
			// 
			// repositoryItemComboBoxCallbackType
			// 
			resources.ApplyResources(this.repositoryItemComboBoxCallbackType, "repositoryItemComboBoxCallbackType");
			this.repositoryItemComboBoxCallbackType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxCallbackType.Buttons"))))});
			this.repositoryItemComboBoxCallbackType.Name = "repositoryItemComboBoxCallbackType";
			// 
			// tcDelay
			// 
			resources.ApplyResources(this.tcDelay, "tcDelay");
			this.tcDelay.ColumnEdit = this.repositoryItemSpinEditDelay;
			this.tcDelay.FieldName = "Delay";
			this.tcDelay.Name = "tcDelay";
            // 
            // repositoryItemSpinEditDelay
            // 
            resources.ApplyResources(this.repositoryItemSpinEditDelay, "repositoryItemSpinEditDelay");
			this.repositoryItemSpinEditDelay.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditDelay.Buttons"))))});
			this.repositoryItemSpinEditDelay.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.repositoryItemSpinEditDelay.Name = "repositoryItemSpinEditDelay";
			// 
			// tcAttempts
			// 
			resources.ApplyResources(this.tcAttempts, "tcAttempts");
			this.tcAttempts.ColumnEdit = this.repositoryItemSpinEditAttempts;
			this.tcAttempts.FieldName = "Attempts";
			this.tcAttempts.Name = "tcAttempts";
            // 
            // repositoryItemSpinEditAttempts
            // 
            resources.ApplyResources(this.repositoryItemSpinEditAttempts, "repositoryItemSpinEditAttempts");
			this.repositoryItemSpinEditAttempts.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditAttempts.Buttons"))))});
			this.repositoryItemSpinEditAttempts.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.repositoryItemSpinEditAttempts.Name = "repositoryItemSpinEditAttempts";
			// 
			// tcPriority
			// 
			resources.ApplyResources(this.tcPriority, "tcPriority");
			this.tcPriority.ColumnEdit = this.repositoryItemComboBoxPriority;
			this.tcPriority.FieldName = "Priority";
			this.tcPriority.Name = "tcPriority";
			// 
			// repositoryItemComboBoxPriority
			// 
			resources.ApplyResources(this.repositoryItemComboBoxPriority, "repositoryItemComboBoxPriority");
			this.repositoryItemComboBoxPriority.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxPriority.Buttons"))))});
			this.repositoryItemComboBoxPriority.Name = "repositoryItemComboBoxPriority";
			// 
			// tcCallbackInterface
			// 
			resources.ApplyResources(this.tcCallbackInterface, "tcCallbackInterface");
			this.tcCallbackInterface.ColumnEdit = this.repositoryItemTextEditCallbackInterface;
			this.tcCallbackInterface.FieldName = "Callback Interface";
			this.tcCallbackInterface.Name = "tcCallbackInterface";
			// 
			// repositoryItemTextEditCallbackInterface
			// 
			resources.ApplyResources(this.repositoryItemTextEditCallbackInterface, "repositoryItemTextEditCallbackInterface");
			this.repositoryItemTextEditCallbackInterface.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
			this.repositoryItemTextEditCallbackInterface.MaskSettings.Set("mask", ".{1,24}");
			this.repositoryItemTextEditCallbackInterface.MaskSettings.Set("allowBlankInput", true);
			this.repositoryItemTextEditCallbackInterface.Name = "repositoryItemTextEditCallbackInterface";
			// 
			// tcCallbackNumber
			// 
			resources.ApplyResources(this.tcCallbackNumber, "tcCallbackNumber");
			this.tcCallbackNumber.ColumnEdit = this.repositoryItemTextEditCallbackNumber;
			this.tcCallbackNumber.FieldName = "Callback Number";
			this.tcCallbackNumber.Name = "tcCallbackNumber";
			// 
			// repositoryItemTextEditCallbackNumber
			// 
			resources.ApplyResources(this.repositoryItemTextEditCallbackNumber, "repositoryItemTextEditCallbackNumber");
			this.repositoryItemTextEditCallbackNumber.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExpMaskManager));
			this.repositoryItemTextEditCallbackNumber.MaskSettings.Set("mask", "[0-9\\+\\-\\\\/()*#,.;]*{1,24}");
			this.repositoryItemTextEditCallbackNumber.MaskSettings.Set("allowBlankInput", true);
			this.repositoryItemTextEditCallbackNumber.Name = "repositoryItemTextEditCallbackNumber";
			// 
			// tcProcessInfoDetailLevel
			// 
			resources.ApplyResources(this.tcProcessInfoDetailLevel, "tcProcessInfoDetailLevel");
			this.tcProcessInfoDetailLevel.ColumnEdit = this.repositoryItemComboBoxDetailLevel;
			this.tcProcessInfoDetailLevel.FieldName = "Detail Level";
			this.tcProcessInfoDetailLevel.Name = "tcProcessInfoDetailLevel";
			// 
			// repositoryItemComboBoxDetailLevel
			// 
			resources.ApplyResources(this.repositoryItemComboBoxDetailLevel, "repositoryItemComboBoxDetailLevel");
			this.repositoryItemComboBoxDetailLevel.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDetailLevel.Buttons"))))});
			this.repositoryItemComboBoxDetailLevel.Name = "repositoryItemComboBoxDetailLevel";
			// 
			// tcSendTrogger
			// 
			resources.ApplyResources(this.tcSendTrogger, "tcSendTrogger");
			this.tcSendTrogger.ColumnEdit = this.repositoryItemComboBoxTrigger;
			this.tcSendTrogger.FieldName = "Trigger";
			this.tcSendTrogger.Name = "tcSendTrogger";
			// 
			// repositoryItemComboBoxTrigger
			// 
			resources.ApplyResources(this.repositoryItemComboBoxTrigger, "repositoryItemComboBoxTrigger");
			this.repositoryItemComboBoxTrigger.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxTrigger.Buttons"))))});
			this.repositoryItemComboBoxTrigger.Name = "repositoryItemComboBoxTrigger";
			this.repositoryItemComboBoxTrigger.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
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
			// EspaXHostChannelEditorForm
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
			this.Name = "EspaXHostChannelEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditPhoneNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditGroupId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCallingNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCallingName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditTextMessage)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxSignalType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditStation)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditBed)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditEventText)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxCallbackType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDelay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditAttempts)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxPriority)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCallbackInterface)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditCallbackNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDetailLevel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxTrigger)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
        #endregion
    }
}
