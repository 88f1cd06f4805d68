/*
 * Edits a keyed list of Lua channels as rows of a DevExpress tree list inside a dialog. A list
 * enters through the EditValue setter, which keeps a copy, works out the next free numeric ID and
 * fills the tree in sorted order. The EditValue getter builds a new list from the current rows.
 * Each row is an object array whose positions must match the column order set in
 * InitializeComponent: name, direction, number of elements, trigger only on change, use as trigger
 * input, default value, output default value, reflect external values, in use, SPID and ID.
 * _NextEntryID is shared by the setter, New and Import so that added rows get distinct IDs.
 * ShowingEditor and the direction combo keep the trigger flags consistent with each row's
 * direction, and Import and Export move the list to and from XML files through XmlSerializer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Text;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes.Operations;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Lua;
using Sydefen.Definitions.DataPoint;
using Sydefen.Editors.DataPoint;

using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using Sydefen.Resources;

namespace Sydefen.Editors.ScriptInterpreter
{
	public partial class LuaChannelsEditorForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Names that generated or validated channel names must avoid. Filled by the EditValue
		/// setter and copied back out by the getter.
		/// </summary>
		private StringList _UnallowedNames = new StringList();
		/// <summary>
		/// Topic strings seen by repositoryItemTextEditTopic_Validating, which uses them to reject
		/// duplicates. Starts empty and is not filled from EditValue.
		/// </summary>
		private List<string> _topics = new List<string>();
		/// <summary>
		/// ID given to the next appended row. The setter sets it one past the highest key, and New
		/// and Import move it forward.
		/// </summary>
		private int _NextEntryID = 0;

        /// <summary>
        /// Copy of the list last passed to the EditValue setter. Edits in the tree do not update
        /// it. Import searches it by name to reuse SPIDs.
        /// </summary>
        private LuaChannelList _LuaChannelEntryList = new LuaChannelList();
		/// <summary>
		/// Set only by New and Delete. Cell edits do not set it. btnCancel_Click reads it to decide
		/// whether to ask before discarding.
		/// </summary>
		private bool _Modified = false;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar3;
		private DevExpress.XtraBars.BarButtonItem btnNew;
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
		private TreeListColumn tcDirection;
		private TreeListColumn tcInUse;
		private RepositoryItemComboBox repositoryItemComboBoxDirection;

		/// <summary>
		/// Value editor for the default value column. It is created here rather than in components,
		/// so Dispose frees it separately.
		/// </summary>
		public DataPoint.RepositoryItemValueEditor valEdit1 = new DataPoint.RepositoryItemValueEditor();
		private TreeListColumn tcNumber;
		private RepositoryItemSpinEdit repositoryItemSpinEditNumberOfElements;
		private TreeListColumn tcTriggerOnlyOnChange;
		private RepositoryItemCheckEdit repositoryItemCheckEditTriggerOnlyOnChange;
		private TreeListColumn tcUseAsTriggerInput;
		private RepositoryItemCheckEdit repositoryItemCheckEditUseAsTriggerInput;
		private TreeListColumn tcDefaultValue;
		private TreeListColumn tcOutputDefaultValue;
		private RepositoryItemCheckEdit repositoryItemCheckEditOutputDefaultValue;
		private RepositoryItemCheckEdit repositoryItemCheckEditOutputsReflectExternalValues;
		private TreeListColumn tcReflectExternalValues;

		public LuaChannelsEditorForm()
		{
			InitializeComponent();

            // The combo offers only Input and Output. A Static row loaded from a list still shows
            // its text, but the user cannot pick Static.
            repositoryItemComboBoxDirection.Items.Add(GetDirectionStringValue(Direction.Input));
            repositoryItemComboBoxDirection.Items.Add(GetDirectionStringValue(Direction.Output));

			// The designer gives tcDefaultValue no ColumnEdit, so the value editor is attached
			// here.
			tcDefaultValue.ColumnEdit = valEdit1;

			treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(treeList1_ShowingEditor);
		}

		//********************************************************

		#region EditValue

		//**************************************
		public LuaChannelList EditValue
		{
			// Reads the rows as they are now, so edits made since loading are included. Unallowed
			// names go into a new StringList, so the caller does not share the form's list.
			get
			{
				LuaChannelList channelList = new LuaChannelList();

				TreeListToLuaChannelList(this.treeList1.Nodes, channelList);

				channelList.UnallowedNames = new StringList();
				if (_UnallowedNames != null)
					channelList.UnallowedNames.AddRange(_UnallowedNames);

				return channelList;
			}
			set
			{
				// A null value is ignored and the tree keeps its rows.
				if (value != null)
				{
					_LuaChannelEntryList.Clear();
					// Every key must parse as an int, because Convert.ToInt32 throws otherwise
					// before the tree is filled. Example: _NextEntryID at 0 and keys "3" and "7"
					// give 7, then 8 after the increment. An empty list gives 1.
					foreach (string key in value.Keys)
					{
						_LuaChannelEntryList.Add(key, value[key]);
						int keyInt = Convert.ToInt32(key);
						if (keyInt > _NextEntryID)
							_NextEntryID = keyInt;
					}
					_NextEntryID++;

					// Rebuilds the rows from the stored copy, not from value.
					LuaChannelListToTreeList(_LuaChannelEntryList, treeList1);

					_UnallowedNames.Clear();
					if (value.UnallowedNames != null)
						_UnallowedNames.AddRange(value.UnallowedNames);
				}
			}
		}

		#endregion

		#region UI callbacks


		//------------------------------------------
        private string GetDirectionStringValue(Direction direction)
		{
			// Maps a direction to its resource text. A value not listed returns an empty string.
			string sValue = string.Empty;
			switch (direction)
			{
                case Direction.Input:
					sValue = Sydefen.Resources.InvisibleRes.ENUM_LUA_DIRECTION_INPUT;
					break;
                case Direction.Output:
					sValue = Sydefen.Resources.InvisibleRes.ENUM_LUA_DIRECTION_OUTPUT;
					break;
                case Direction.Static:
					sValue = Sydefen.Resources.InvisibleRes.ENUM_LUA_DIRECTION_STATIC;
					break;
			};
			return sValue;
		}

		//-------------------------------------------
        private Direction GetDirectionEnumValue(string sValue)
		{
            // Any text matching none of the three resource strings falls back to Input.
            Direction eDirection = Direction.Input;

			if (sValue == Sydefen.Resources.InvisibleRes.ENUM_LUA_DIRECTION_INPUT)
			{
                eDirection = Direction.Input;
			}
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_LUA_DIRECTION_OUTPUT)
			{
                eDirection = Direction.Output;
			}
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_LUA_DIRECTION_STATIC)
			{
                eDirection = Direction.Static;
			}

            return eDirection;
		}

		//------------------------------------------
		private void btnNew_ItemClick( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
		{
			try
            {
                // Commits a pending cell edit first, so the generated name and the focused row's
                // direction reflect what is on screen.
                treeList1.PostEditor();

                // Fills the in-use column, which is false for a new row.
                bool bSelected = false;


                //Take the direction of the last selected node when adding a new row
                SharedPropertyID idNULL = new SharedPropertyID();

                Direction eDirection = Direction.Input;
                bool bIsOutput = false;
                bool bUseAsTrigger = true;
                string sName = "";

                // With no focused row the new row is Input, with use as trigger input true and
                // trigger only on change false. A focused Output row gives Output with trigger
                // only on change true and use as trigger input false. A focused Static row gives
                // both false.
                TreeListNode nodeTemp = treeList1.FocusedNode;
                if (nodeTemp != null)
                {
                    eDirection = GetDirectionEnumValue(Convert.ToString(nodeTemp.GetValue(tcDirection.AbsoluteIndex)));
                    bUseAsTrigger = eDirection == Direction.Input;
                    bIsOutput = eDirection == Direction.Output;
                }


                // Builds a name from the base resource text. It avoids names already in the name
                // column and _UnallowedNames, and "000" is passed as a format argument.
                sName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, sName, InvisibleRes.LUA_CHANNEL_NAME_BASE, _UnallowedNames, "000");

                // Values must follow the column order. The null parent puts the row at root level.
                TreeListNode newNode = treeList1.AppendNode
					(
						new object[] 
					{
						sName,
						GetDirectionStringValue(eDirection),
                        1, //number of elements
						bIsOutput,
						bUseAsTrigger,
                        null, //initial value
                        false, //output init value
                        true, //output reflect external value
						bSelected,
                        idNULL,
						_NextEntryID
					},
						null
						)
						;

                _NextEntryID++;

                //Focus the new node
                treeList1.FocusedNode = newNode;

                _Modified = true;
            }
            catch(Exception ex)
			{
				Sydefen.Utils.MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
			}
		}
		//------------------------------------------
		void btnDelete_ItemClick( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
		{
			try
			{
				// Only the focused row is removed, even though the tree allows multi-selection.
				if (treeList1.FocusedNode != null)
				{
					treeList1.Nodes.Remove(treeList1.FocusedNode);
					_Modified = true;
				}
			}
			catch (Exception ex)
			{
				Sydefen.Utils.MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
			}
		}

		//-----------------------
		public void TreeListToLuaChannelList( TreeListNodes nodes, LuaChannelList ssel )
		{
			// Rows become LuaChannel objects keyed by their ID as a string. A row whose SPID or ID
			// cell fails its cast, or whose number cannot be converted, is logged and left out of
			// the result.
			foreach (TreeListNode node in nodes)
			{
                LuaChannel luaChannel = new LuaChannel();
				try
				{
					string sTemp = (string)node.GetValue( tcName.AbsoluteIndex );
					if (sTemp != null)
						luaChannel.Name = sTemp;

					luaChannel.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
					luaChannel.ID	= (int)node.GetValue(tlcID.AbsoluteIndex);

					// This replaces the name set above. Convert.ToString turns a null cell into an
					// empty string instead of leaving the name unset.
					luaChannel.Name = System.Convert.ToString(node.GetValue(tcName.AbsoluteIndex));
					luaChannel.Direction = GetDirectionEnumValue(System.Convert.ToString(node.GetValue(tcDirection.AbsoluteIndex)));
					// Going through a string accepts numbers stored as int, uint or the spin
					// editor's decimal. A whole decimal 5 becomes "5" and then 5. A fractional or
					// negative value throws, so the row is skipped.
					luaChannel.NumberOfElements = System.Convert.ToUInt32(System.Convert.ToString(node.GetValue(tcNumber.AbsoluteIndex)));
                    luaChannel.TriggerOutputsOnlyOnchange = System.Convert.ToBoolean(node.GetValue(tcTriggerOnlyOnChange.AbsoluteIndex));
					luaChannel.UseAsTriggerInput = System.Convert.ToBoolean(node.GetValue(tcUseAsTriggerInput.AbsoluteIndex));

					// A direct cast, so an empty cell gives a null default value.
					luaChannel.DefaultValue = (DataPointValue)node.GetValue(tcDefaultValue.AbsoluteIndex);
					luaChannel.OutputDefaultValues = System.Convert.ToBoolean(node.GetValue(tcOutputDefaultValue.AbsoluteIndex));
					luaChannel.ReflectExternalValues = System.Convert.ToBoolean(node.GetValue(tcReflectExternalValues.AbsoluteIndex));

                    ssel.Add(luaChannel.ID.ToString(), luaChannel);
				}
				catch (Exception ex)
				{
                    SimpleTrace.Error(ex.ToString());
				}
			}

		}

		//------------------------------
        public void LuaChannelListToTreeList(LuaChannelList ssel, TreeList tl)
        {
            // Existing rows are cleared first, so this replaces the contents of treeList1. Layout
            // is suspended while rows are added.
            treeList1.Nodes.Clear();
            this.treeList1.SuspendLayout();

            ArrayList arrayList = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                LuaChannel luaChannel = ssel[key];
                arrayList.Add(luaChannel);
            }

            // The channels are sorted with CompareStringsWithDigits before display, so row order
            // comes from that comparer and not from key order.
            IComparer comparer = new CompareStringsWithDigits();
            arrayList.Sort(comparer);

            for (int i = 0; i < arrayList.Count; i++)
            {
                LuaChannel luaChannel = (LuaChannel)arrayList[i];

                // Same column order as in btnNew_ItemClick. The in-use column takes GetInUse() and
                // parent -1 adds the row at root level.
                treeList1.AppendNode(
                    new object[] 
					{
						luaChannel.Name,
						GetDirectionStringValue(luaChannel.Direction),
						luaChannel.NumberOfElements,
						luaChannel.TriggerOutputsOnlyOnchange,
						luaChannel.UseAsTriggerInput,
                        luaChannel.DefaultValue,
						luaChannel.OutputDefaultValues,
						luaChannel.ReflectExternalValues,
						luaChannel.GetInUse(),
						luaChannel.SPID,
						luaChannel.ID
					},
                    -1)
                    ;
            }

            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();
        }


		
		//------------------------------------------
		// The designer wires the cell editors to this handler; the edited values are taken from
		// the tree when the form closes.
		private void RepositoryItem_EditValueChanged(object sender, System.EventArgs e)
		{
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				// The answer is mapped to a result: Yes closes with Cancel, any other answer
				// closes with OK, so the edits are kept. Without changes from New or Delete the
				// form cancels without asking.
				if (_Modified)
				{
					DialogResult result = Sydefen.Utils.DataChanged.CheckYesNo(this);
					if (result == System.Windows.Forms.DialogResult.Yes)
						this.DialogResult = DialogResult.Cancel;
					else
						this.DialogResult = DialogResult.OK;
				}
				else
					this.DialogResult = DialogResult.Cancel;
			}
			catch (Exception ex)
			{
				Sydefen.Utils.MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
			}
		}


		// *****************************************
		private void repositoryItemTextEdit1_Validating( object sender, System.ComponentModel.CancelEventArgs e )
		{
			try
			{
				// The typed name goes through GenerateChannelName. Spaces become underscores and
				// German umlauts and ß are spelled out, so "Tür 2" becomes "Tuer_2". The result is
				// written back into the editor.
				string newValue = (string)((TextEdit)sender).EditValue;

                string sNameNew = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, newValue, InvisibleRes.LUA_CHANNEL_NAME_BASE, _UnallowedNames, "000");

                sNameNew = sNameNew.Replace(" ", "_");
                sNameNew = sNameNew.Replace("ß", "ss");
                sNameNew = sNameNew.Replace("ö", "oe");
                sNameNew = sNameNew.Replace("Ö", "Oe");
                sNameNew = sNameNew.Replace("ü", "ue");
                sNameNew = sNameNew.Replace("Ü", "Ue");
                sNameNew = sNameNew.Replace("ä", "ae");
                sNameNew = sNameNew.Replace("Ä", "Ae");

                ((TextEdit)sender).EditValue = sNameNew;

                // The edit is rejected if anything other than letters, digits and underscores
                // remains, or if the name starts with a digit. Char.IsLetterOrDigit accepts any
                // Unicode letter, so "é" passes. An empty result would throw at index 0, and the
                // catch only logs, so the edit would not be cancelled.
                if (!sNameNew.Replace("_", "").All(Char.IsLetterOrDigit))
                    e.Cancel = true;
                else if (Char.IsDigit(sNameNew[0]))
                    e.Cancel = true;
			}
			catch (Exception ex)
			{
                SimpleTrace.Error(ex.ToString());
			}
		}

		//-----------------------------------------------------------------------------
		private void treeList1_ShowingEditor( object sender, System.ComponentModel.CancelEventArgs e )
		{
			// Blocks the cell editor where a flag does not apply to the row's direction. Trigger
			// only on change and reflect external values are editable only for Output, and use as
			// trigger input only for Input. A Static row can edit none of the three.
			TreeListNode node = this.treeList1.FocusedNode;
			int iColAbsIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
			if (iColAbsIndex == tcTriggerOnlyOnChange.AbsoluteIndex)
			{
                Direction direction = GetDirectionEnumValue(Convert.ToString(node.GetValue(tcDirection.AbsoluteIndex)));
                if (direction != Direction.Output)
				{
					e.Cancel = true;
					return;
				}
			}
			else if (iColAbsIndex == tcUseAsTriggerInput.AbsoluteIndex)
			{
                Direction direction = GetDirectionEnumValue(Convert.ToString(node.GetValue(tcDirection.AbsoluteIndex)));
                if (direction != Direction.Input)
				{
					e.Cancel = true;
					return;
				}
			}
			else if (iColAbsIndex == tcReflectExternalValues.AbsoluteIndex)
			{
                Direction direction = GetDirectionEnumValue(Convert.ToString(node.GetValue(tcDirection.AbsoluteIndex)));
                if (direction != Direction.Output)
				{
					e.Cancel = true;
					return;
				}
			}
		}


		//-------------------------------------------------------------------------------
		private void btnHelp_ItemClick( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
		{
		}


		//-----------------------------------------------------------------------------
		private void barButtonImport_ItemClick( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
		{
			Import();
		}

		//-----------------------------------------------------------------------------
		private void barButtonExport_ItemClick( object sender, DevExpress.XtraBars.ItemClickEventArgs e )
		{
			Export();
		}

		//-----------------------------------------------------------------------------
		private void Import()
		{
			// Reads a LuaChannelList from an XML file, gives each channel an SPID and then
			// replaces all rows with the imported channels. Errors are only logged, and _Modified
			// is not set.
			TextReader reader = null;

            OpenFileDialog dlg = new OpenFileDialog();
            LuaChannelList channelList = new LuaChannelList();

			dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
			dlg.DefaultExt = "xml";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				try
				{
					reader = new StreamReader(dlg.FileName);
                    var xml = new XmlSerializer(channelList.GetType());
                    channelList = (LuaChannelList)xml.Deserialize(reader);
					

					// Matching is by exact name against the list passed to the setter, not against
					// the current rows.
					foreach (LuaChannel luaChannel in channelList.Values)
					{
						LuaChannel luaChannelExisting = null;

						foreach (LuaChannel luaChannelSearch in _LuaChannelEntryList.Values)
						{
							if (luaChannel.Name == luaChannelSearch.Name)
							{
								luaChannelExisting = luaChannelSearch;
								break;
							}
						}

						// A channel whose name already exists keeps that channel's SPID, and any
						// other channel gets a fresh one.
						if (luaChannelExisting != null)
							luaChannel.SetSPID(luaChannelExisting.GetSPID());
						else
							luaChannel.SetSPID(new SharedPropertyID());

						// Keeps new IDs past the imported ones. Example: _NextEntryID 6 with
						// imported IDs 4 and 9 ends at 10.
						if (luaChannel.ID >= _NextEntryID)
							_NextEntryID = luaChannel.ID + 1;

					}

					LuaChannelListToTreeList(channelList, treeList1);
				}
				catch (Exception ex)
				{
                    SimpleTrace.Error("Lua Channel Editor - Error importing channels: " + ex.Message);
				}
				finally
				{
					if (reader != null)
						reader.Close();
				}
			}
		}



		//-----------------------------------------------------------------------------
		private void Export()
		{
			// Serializes a snapshot of the current rows. Rows that TreeListToLuaChannelList skips
			// are not written. Failures are shown in a message box and logged.
			TextWriter writer = null;

			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
			dlg.DefaultExt = "xml";
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				LuaChannelList channelList = new LuaChannelList();

				TreeListToLuaChannelList(this.treeList1.Nodes, channelList);

				try
				{
					writer = new StreamWriter(dlg.FileName);
                    var xml = new XmlSerializer(channelList.GetType());
                    xml.Serialize(writer, channelList);
				}
				catch (Exception ex)
				{
					Sydefen.Utils.MsgBoxes.Error(ex.ToString());
					SimpleTrace.Error("Lua Channel Editor: Error exporting channels/events." + ex.ToString());
				}
				finally
				{
					if (writer != null)
						writer.Close();
				}
			}
		}


		//--------------------------------------------
		private void repositoryItemSpinEditNumber_Validating( object sender, CancelEventArgs e )
		{
		}


        // *****************************************
        private void repositoryItemTextEditTopic_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // An unchanged value always passes. A new value already in _topics is rejected.
                // Otherwise the old value is swapped for the new one.
                string oldValue = (string)((TextEdit)sender).OldEditValue;
                string newValue = (string)((TextEdit)sender).EditValue;

                if (oldValue != newValue)
                {
                    if (_topics.Contains(newValue))
                        e.Cancel = true;
                    else
                    {
                        if (_topics.Contains(oldValue))
                            _topics.Remove(oldValue);

                        _topics.Add(newValue);
                    }
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }
        }

		//***************************************
		void repositoryItemComboBoxDirection_SelectedIndexChanged( object sender, EventArgs e )
		{
			// Resets the direction-dependent flags when a new direction is picked. Output sets
			// trigger only on change true and use as trigger input false. Input sets trigger only
			// on change false and both use as trigger input and reflect external values true.
			// Static changes nothing.
			TreeListNode node = this.treeList1.FocusedNode;

            Direction formerDirection = GetDirectionEnumValue(Convert.ToString(node.GetValue(tcDirection.AbsoluteIndex)));

			ComboBoxEdit comboBox = (ComboBoxEdit)sender;
            Direction newDirection = GetDirectionEnumValue((string)comboBox.EditValue);

            if (newDirection == Direction.Output)
			{
				// Trigger only on change senseles, since always true
				node.SetValue(tcTriggerOnlyOnChange.AbsoluteIndex, true);

				// Use as trigger input always false
				node.SetValue(tcUseAsTriggerInput.AbsoluteIndex, false);
			}
            else if (newDirection == Direction.Input)
			{
				// Trigger only on change senseless, since mever false
				node.SetValue(tcTriggerOnlyOnChange.AbsoluteIndex, false);

				// Use as trigger input always true
				node.SetValue(tcUseAsTriggerInput.AbsoluteIndex, true);

				// Reflect external value always true, since getting sense only from subscribed value
				node.SetValue(tcReflectExternalValues.AbsoluteIndex, true);
			}

		}

		//***************************************
		private void repositoryItemComboBoxDirection_Validating( object sender, System.ComponentModel.CancelEventArgs e )
		{
		}

		#endregion

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components does not hold valEdit1, so it is disposed explicitly.
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
				
				if (valEdit1 != null)
					valEdit1.Dispose();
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LuaChannelsEditorForm));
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
			this.tcDirection = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBoxDirection = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditNumberOfElements = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcTriggerOnlyOnChange = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEditTriggerOnlyOnChange = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcUseAsTriggerInput = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEditUseAsTriggerInput = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcDefaultValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcOutputDefaultValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEditOutputDefaultValue = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcReflectExternalValues = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEditOutputsReflectExternalValues = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDirection)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNumberOfElements)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditTriggerOnlyOnChange)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditUseAsTriggerInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditOutputDefaultValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditOutputsReflectExternalValues)).BeginInit();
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
            this.tcDirection,
            this.tcNumber,
            this.tcTriggerOnlyOnChange,
            this.tcUseAsTriggerInput,
            this.tcDefaultValue,
            this.tcOutputDefaultValue,
            this.tcReflectExternalValues,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
			this.treeList1.OptionsSelection.MultiSelect = true;
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEditName,
            this.repositoryItemComboBoxDirection,
            this.repositoryItemSpinEditNumberOfElements,
            this.repositoryItemCheckEditTriggerOnlyOnChange,
            this.repositoryItemCheckEditUseAsTriggerInput,
            this.repositoryItemCheckEditOutputDefaultValue,
            this.repositoryItemCheckEditOutputsReflectExternalValues});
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
			// tcDirection
			// 
			resources.ApplyResources(this.tcDirection, "tcDirection");
			this.tcDirection.ColumnEdit = this.repositoryItemComboBoxDirection;
			this.tcDirection.FieldName = "Direction";
			this.tcDirection.Name = "tcDirection";
			this.tcDirection.Tag = "multiselect";
			// 
			// repositoryItemComboBoxDirection
			// 
			resources.ApplyResources(this.repositoryItemComboBoxDirection, "repositoryItemComboBoxDirection");
			this.repositoryItemComboBoxDirection.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDirection.Buttons"))))});
			this.repositoryItemComboBoxDirection.Name = "repositoryItemComboBoxDirection";
			this.repositoryItemComboBoxDirection.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repositoryItemComboBoxDirection.SelectedIndexChanged += new System.EventHandler(this.repositoryItemComboBoxDirection_SelectedIndexChanged);
			this.repositoryItemComboBoxDirection.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			this.repositoryItemComboBoxDirection.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBoxDirection_Validating);
			// 
			// tcNumber
			// 
			resources.ApplyResources(this.tcNumber, "tcNumber");
			this.tcNumber.ColumnEdit = this.repositoryItemSpinEditNumberOfElements;
			this.tcNumber.FieldName = "Number of elements";
			this.tcNumber.Name = "tcNumber";
			this.tcNumber.Tag = "multiselect";
			// 
			// repositoryItemSpinEditNumberOfElements
			// 
			resources.ApplyResources(this.repositoryItemSpinEditNumberOfElements, "repositoryItemSpinEditNumberOfElements");
			this.repositoryItemSpinEditNumberOfElements.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditNumberOfElements.Buttons"))))});
			this.repositoryItemSpinEditNumberOfElements.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.repositoryItemSpinEditNumberOfElements.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.repositoryItemSpinEditNumberOfElements.Name = "repositoryItemSpinEditNumberOfElements";
			this.repositoryItemSpinEditNumberOfElements.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcTriggerOnlyOnChange
			// 
			resources.ApplyResources(this.tcTriggerOnlyOnChange, "tcTriggerOnlyOnChange");
			this.tcTriggerOnlyOnChange.ColumnEdit = this.repositoryItemCheckEditTriggerOnlyOnChange;
			this.tcTriggerOnlyOnChange.FieldName = "Trigger only on change";
			this.tcTriggerOnlyOnChange.Name = "tcTriggerOnlyOnChange";
			this.tcTriggerOnlyOnChange.Tag = "multiselect";
			// 
			// repositoryItemCheckEditTriggerOnlyOnChange
			// 
			resources.ApplyResources(this.repositoryItemCheckEditTriggerOnlyOnChange, "repositoryItemCheckEditTriggerOnlyOnChange");
			this.repositoryItemCheckEditTriggerOnlyOnChange.Name = "repositoryItemCheckEditTriggerOnlyOnChange";
			this.repositoryItemCheckEditTriggerOnlyOnChange.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcUseAsTriggerInput
			// 
			resources.ApplyResources(this.tcUseAsTriggerInput, "tcUseAsTriggerInput");
			this.tcUseAsTriggerInput.ColumnEdit = this.repositoryItemCheckEditUseAsTriggerInput;
			this.tcUseAsTriggerInput.FieldName = "Use as trigger input";
			this.tcUseAsTriggerInput.Name = "tcUseAsTriggerInput";
			this.tcUseAsTriggerInput.Tag = "multiselect";
			// 
			// repositoryItemCheckEditUseAsTriggerInput
			// 
			resources.ApplyResources(this.repositoryItemCheckEditUseAsTriggerInput, "repositoryItemCheckEditUseAsTriggerInput");
			this.repositoryItemCheckEditUseAsTriggerInput.Name = "repositoryItemCheckEditUseAsTriggerInput";
			this.repositoryItemCheckEditUseAsTriggerInput.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcDefaultValue
			// 
			resources.ApplyResources(this.tcDefaultValue, "tcDefaultValue");
			this.tcDefaultValue.FieldName = "Default Value (init value)";
			this.tcDefaultValue.Name = "tcDefaultValue";
			this.tcDefaultValue.Tag = "multiselect";
			// 
			// tcOutputDefaultValue
			// 
			resources.ApplyResources(this.tcOutputDefaultValue, "tcOutputDefaultValue");
			this.tcOutputDefaultValue.ColumnEdit = this.repositoryItemCheckEditOutputDefaultValue;
			this.tcOutputDefaultValue.FieldName = "Output default value";
			this.tcOutputDefaultValue.Name = "tcOutputDefaultValue";
			this.tcOutputDefaultValue.Tag = "multiselect";
			// 
			// repositoryItemCheckEditOutputDefaultValue
			// 
			resources.ApplyResources(this.repositoryItemCheckEditOutputDefaultValue, "repositoryItemCheckEditOutputDefaultValue");
			this.repositoryItemCheckEditOutputDefaultValue.Name = "repositoryItemCheckEditOutputDefaultValue";
			this.repositoryItemCheckEditOutputDefaultValue.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
			// 
			// tcReflectExternalValues
			// 
			resources.ApplyResources(this.tcReflectExternalValues, "tcOutputsReflectExternalValues");
			this.tcReflectExternalValues.ColumnEdit = this.repositoryItemCheckEditOutputsReflectExternalValues;
			this.tcReflectExternalValues.FieldName = "Reflect external values";
			this.tcReflectExternalValues.Name = "tcOutputsReflectExternalValues";
			this.tcReflectExternalValues.Tag = "multiselect";
			// 
			// repositoryItemCheckEditOutputsReflectExternalValues
			// 
			resources.ApplyResources(this.repositoryItemCheckEditOutputsReflectExternalValues, "repositoryItemCheckEditOutputsReflectExternalValues");
			this.repositoryItemCheckEditOutputsReflectExternalValues.Name = "repositoryItemCheckEditOutputsReflectExternalValues";
			this.repositoryItemCheckEditOutputsReflectExternalValues.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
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
			// LuaChannelsEditorForm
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
			this.Name = "LuaChannelsEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDirection)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNumberOfElements)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditTriggerOnlyOnChange)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditUseAsTriggerInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditOutputDefaultValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditOutputsReflectExternalValues)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }
        #endregion

    }
}
