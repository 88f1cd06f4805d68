/*
 * Lets the user edit a list of CAN bus channels as rows of a DevExpress tree list. A caller
 * assigns EditValue: each channel is cloned into _CanBusChannelEntryList, the row ID counter is
 * moved past the largest key, and the tree is filled. Reading EditValue later builds a new list
 * from the rows. Each row holds display strings for direction and data type, and pairs of mapping
 * methods convert them to and from the enums. Toolbar buttons add and delete rows and import or
 * export XML. Editor events tie the count and bit-access cells to the chosen data type.
 * _NextEntryID is shared by the setter, New and Import, and supplies the row IDs that become list
 * keys.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.CanBus;
using Sydefen.Definitions.Common;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Resources;
using Sydefen.Utils.Sorting;

namespace Sydefen.Editors.CanBus
{
	/// <summary>
	/// Editor dialog for the list of CAN bus channels.
	/// </summary>
	public partial class CanBusChannelListEditorForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Names that generated or edited channel names must avoid. Filled by the EditValue setter,
		/// passed to EditorUtils.GenerateChannelName, and copied into every list the getter
		/// returns.
		/// </summary>
		StringList _UnallowedNames = new StringList();
		/// <summary>
		/// Clones of the channels most recently assigned through EditValue. Import compares against
		/// this list, not against the current rows, when it looks for channels with the same
		/// identifier.
		/// </summary>
		CanBusChannelList _CanBusChannelEntryList = new CanBusChannelList();
		/// <summary>
		/// Set only by New and Delete; cell edits and Import leave it unchanged. btnCancel_Click
		/// reads it to decide whether to ask before closing.
		/// </summary>
		bool _Modified = false;

		public CanBusChannelListEditorForm()
		{
			// If InitializeComponent throws, the exception is only traced and construction goes on
			// to the combo and tree setup below.
			try
			{
				//
				// Required for Windows Form Designer support
				//
				InitializeComponent();
			}
			catch (Exception e)
			{
				SimpleTrace.Error(e.ToString());
			}


			// Directions
			repositoryItemComboBoxDirection.Items.Clear();
			// These strings are what direction cells hold. GetDirectionEnumValue compares against
			// the same three resources, so the list and that method must change together.
			repositoryItemComboBoxDirection.Items.Add(InvisibleRes.ENUM_CANBUS_DIRECTION_IN);
			repositoryItemComboBoxDirection.Items.Add(InvisibleRes.ENUM_CANBUS_DIRECTION_OUT);
			repositoryItemComboBoxDirection.Items.Add(InvisibleRes.ENUM_CANBUS_DIRECTION_INOUT);

			// Datatypes
			repositoryItemComboBoxDataType.Items.Clear();
			// The data type cells store whichever of these strings was chosen.
			// GetCanBusDataTypeEnumValue and GetCanBusDataTypeStringValue map exactly this set of
			// strings, so adding an entry here also needs a case in both methods.
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_BYTE);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT16_AB);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT16_BA);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT16_AB);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT16_BA);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT32_AB_CD);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT32_BA_DC);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT32_CD_AB);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT32_DC_BA);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT32_AB_CD);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT32_BA_DC);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT32_CD_AB);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT32_DC_BA);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_FLOAT32_AB_CD);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_FLOAT32_BA_DC);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_FLOAT32_CD_AB);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_FLOAT32_DC_BA);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT64_AB_CD_EF_GH);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT64_BA_DC_FE_HG);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT64_GH_EF_CD_AB);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT64_HG_FE_DC_BA);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB);
			repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_CANBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA);

			
			// Set height of column panel
			treeList1.ColumnPanelRowHeight = 20;
		}

		/// <summary>
		/// Gets or sets the current ssel items being edited.
		/// </summary>
		public CanBusChannelList EditValue
		{
			// Each read builds a new list from the current top-level rows and does not touch
			// _CanBusChannelEntryList. A row that fails conversion is missing from the result.
			get
			{
				// Create new list object
				CanBusChannelList retSSELIndex = new CanBusChannelList();

				// Get data from treeview
				TreeListToCanBusChannelList(treeList1.Nodes, retSSELIndex);

				// The returned list gets its own new StringList holding copies of the entries, so
				// the caller does not receive the field itself.
				retSSELIndex.UnallowedNames = new StringList();
				if (_UnallowedNames != null)
				{
					retSSELIndex.UnallowedNames.AddRange(_UnallowedNames);
				}

				return retSSELIndex;
			}

			// A null value is ignored and leaves the rows, the ID counter and the unallowed names
			// as they were. Every key must parse with Convert.ToInt32, otherwise a FormatException
			// escapes the setter.
			set
			{
				// Check if value is null
				if (value != null)
				{
					// Clear local ssel index
					_CanBusChannelEntryList.Clear();

					// add all entries to ssel index
					foreach (string keyString in value.Keys)
					{
						// Channels are cloned, so edits in the dialog never reach the caller's
						// objects; changes only come back through the getter.
						_CanBusChannelEntryList.Add(keyString, (CanBusChannel)value[keyString].Clone());

						// Get maximum ID
						int newID = Convert.ToInt32(keyString);
						// The counter only ever grows. For example, keys "3" and "7" on a fresh
						// form give a maximum of 7, and the increment below makes 8. An empty list
						// moves the counter from 0 to 1.
						if (newID > _NextEntryID)
							_NextEntryID = newID;
					}

					// Increment to get next ID
					_NextEntryID++;

					// Build tree list
					CanBusChannelListToTreeList(_CanBusChannelEntryList, treeList1);

					// remove all unallowed names
					_UnallowedNames.Clear();
					// A missing UnallowedNames list leaves _UnallowedNames empty, because it was
					// cleared just above.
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
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Adds one row and focuses it. Name, identifier, direction and data type are taken from
		/// the focused row where possible, and count, bit access, in-use and SPID get fixed
		/// defaults.
		/// </summary>
		private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// Commits any open cell edit first, so name generation sees the name the user is
				// typing.
				treeList1.PostEditor();

				// Generate name
				string name = EditorUtils.GenerateChannelName(
					treeList1,
					tcName.AbsoluteIndex,
					"",
					InvisibleRes.CANBUS_CHANNEL_NAME_BASE,
					_UnallowedNames,
					"000");

				// Unlike the copied cells, these are always reset: count 1 and no bit access,
				// which is valid for every data type under the rules in treeList1_ShowingEditor.
				uint identifier = 1;
				ushort count = 1;
				bool bitaccess = false;
				bool inuse = false;
				SharedPropertyID spid = new SharedPropertyID();

				CanBusValueTypes newRowDatatype = CanBusValueTypes.Byte;
				CanBusDirections newRowDirection = CanBusDirections.Read;

					// With no focused row, or if reading it throws, the new identifier is -1 + 1 =
					// 0. If the focused row has identifier 5, the new row gets 6.
					int tempNodeModbusIdentifier = -1;

				// Check for selected node and take values from it in order to suggest a propper identifier
				try
				{
					TreeListNode selNode = treeList1.FocusedNode;
					if (selNode != null)
					{
						// The focused row's direction and data type are only copied if this
						// conversion succeeds, since an exception skips the remaining lines of the
						// block.
						tempNodeModbusIdentifier = Convert.ToInt16(selNode.GetValue(tcIdentifier.AbsoluteIndex));
						newRowDirection = GetDirectionEnumValue(Convert.ToString(selNode.GetValue(tcDirection.AbsoluteIndex)));
						newRowDatatype = GetCanBusDataTypeEnumValue(Convert.ToString(selNode.GetValue(tcDataType.AbsoluteIndex)));
					}
				}
				catch { }

				// The array order must match the column order set in the designer (name,
				// identifier, direction, data type, count, bit access, in use, SPID, ID), because
				// TreeListToCanBusChannelList reads cells back by each column's AbsoluteIndex.
				TreeListNode newNode = treeList1.AppendNode(
					new object[]
						{
							name,
							tempNodeModbusIdentifier+1,
							GetDirectionStringValue(newRowDirection),
							GetCanBusDataTypeStringValue(newRowDatatype),
							count,
							bitaccess,
							inuse,
							spid,
							_NextEntryID
						},
					null
				);

				// Prepare for next ID
				_NextEntryID++;

				// The counter was advanced after the append, so the next New uses a fresh ID;
				// deleted rows never give their IDs back.
				treeList1.FocusedNode = newNode;

				_Modified = true;
			}
			catch (Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// An enum value outside the three cases yields an empty string, which shows as a blank
		/// direction cell.
		/// </summary>
		private object GetDirectionStringValue(CanBusDirections canBusDirections)
		{
			string ret = string.Empty;
			switch (canBusDirections)
			{
				case CanBusDirections.Read:
					ret = InvisibleRes.ENUM_CANBUS_DIRECTION_IN;
					break;
				case CanBusDirections.Write:
					ret = InvisibleRes.ENUM_CANBUS_DIRECTION_OUT;
					break;
				case CanBusDirections.ReadWrite:
					ret = InvisibleRes.ENUM_CANBUS_DIRECTION_INOUT;
					break;
			}

			return ret;
		}

		/// <summary>
		/// Inverse of GetDirectionStringValue. Any string that matches none of the three resources,
		/// including an empty cell, falls back to Read.
		/// </summary>
		private CanBusDirections GetDirectionEnumValue(string p)
		{
			CanBusDirections ret = CanBusDirections.Read;
			if (p == InvisibleRes.ENUM_CANBUS_DIRECTION_IN)
			{
				ret = CanBusDirections.Read;
			} else if (p == InvisibleRes.ENUM_CANBUS_DIRECTION_OUT)
			{
				ret = CanBusDirections.Write;
			} else if (p == InvisibleRes.ENUM_CANBUS_DIRECTION_INOUT)
			{
				ret = CanBusDirections.ReadWrite;
			}

			return ret;
		}

		/// <summary>
		/// Inverse of GetCanBusDataTypeStringValue. Both methods must keep the same pairings, or a
		/// save and reload would silently change a channel's data type.
		/// </summary>
		private CanBusValueTypes GetCanBusDataTypeEnumValue(string sValue)
		{
			// An unmatched or empty string becomes UInt16. New rows and imports do not rely on
			// this, because they set their data type explicitly.
			CanBusValueTypes ret = CanBusValueTypes.UInt16;

			if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_BYTE)
			{
				ret = CanBusValueTypes.Byte;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT16_AB)
			{
				ret = CanBusValueTypes.Int16;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT16_BA)
			{
				ret = CanBusValueTypes.Int16_ReverseBytes;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT16_AB)
			{
				ret = CanBusValueTypes.UInt16;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT16_BA)
			{
				ret = CanBusValueTypes.UInt16_ReverseBytes;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT32_AB_CD)
			{
				ret = CanBusValueTypes.Int32;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT32_CD_AB)
			{
				// The letter order in a resource name pairs with the enum suffix as follows: CD_AB
				// maps to SwapBytesAndWords, BA_DC to SwapWords and DC_BA to ReverseBytes. The
				// 64-bit groups follow the same pattern with ReverseHalfs.
				ret = CanBusValueTypes.Int32_SwapBytesAndWords;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT32_BA_DC)
			{
				ret = CanBusValueTypes.Int32_SwapWords;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT32_DC_BA)
			{
				ret = CanBusValueTypes.Int32_ReverseBytes;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT32_AB_CD)
			{
				ret = CanBusValueTypes.Uint32;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT32_CD_AB)
			{
				ret = CanBusValueTypes.UInt32_SwapBytesAndWords;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT32_BA_DC)
			{
				ret = CanBusValueTypes.UInt32_SwapWords;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT32_DC_BA)
			{
				ret = CanBusValueTypes.UInt32_ReverseBytes;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_FLOAT32_AB_CD)
			{
				ret = CanBusValueTypes.Float;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_FLOAT32_CD_AB)
			{
				ret = CanBusValueTypes.Float_SwapBytesAndWords;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_FLOAT32_BA_DC)
			{
				ret = CanBusValueTypes.Float_SwapWords;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_FLOAT32_DC_BA)
			{
				ret = CanBusValueTypes.Float_ReverseBytes;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT64_AB_CD_EF_GH)
			{
				ret = CanBusValueTypes.Int64;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT64_BA_DC_FE_HG)
			{
				ret = CanBusValueTypes.Int64_ReverseHalfs;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT64_GH_EF_CD_AB)
			{
				ret = CanBusValueTypes.Int64_SwapBytesAndWords;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT64_HG_FE_DC_BA)
			{
				ret = CanBusValueTypes.Int64_ReverseBytes;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH)
			{
				ret = CanBusValueTypes.Uint64;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG)
			{
				ret = CanBusValueTypes.UInt64_ReverseHalfs;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB)
			{
				ret = CanBusValueTypes.UInt64_SwapBytesAndWords;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA)
			{
				ret = CanBusValueTypes.UInt64_ReverseBytes;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH)
			{
				ret = CanBusValueTypes.Double;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG)
			{
				ret = CanBusValueTypes.Double_ReverseHalfs;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB)
			{
				ret = CanBusValueTypes.Double_SwapBytesAndWords;
			} else if (sValue == InvisibleRes.ENUM_CANBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA)
			{
				ret = CanBusValueTypes.Double_ReverseBytes;
			}

			return ret;
		}

		/// <summary>
		/// Unknown enum values return an empty string, which GetCanBusDataTypeEnumValue would later
		/// read back as UInt16.
		/// </summary>
		private string GetCanBusDataTypeStringValue(CanBusValueTypes dataType)
		{
			string ret = string.Empty;
			switch (dataType)
			{
				case CanBusValueTypes.Byte:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_BYTE;
					break;
				case CanBusValueTypes.Int16:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT16_AB;
					break;
				case CanBusValueTypes.Int16_ReverseBytes:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT16_BA;
					break;
				case CanBusValueTypes.UInt16:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT16_AB;
					break;
				case CanBusValueTypes.UInt16_ReverseBytes:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT16_BA;
					break;
				case CanBusValueTypes.Int32:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT32_AB_CD;
					break;
				case CanBusValueTypes.Int32_SwapBytesAndWords:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT32_CD_AB;
					break;
				case CanBusValueTypes.Int32_SwapWords:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT32_BA_DC;
					break;
				case CanBusValueTypes.Int32_ReverseBytes:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT32_DC_BA;
					break;
				case CanBusValueTypes.Uint32:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT32_AB_CD;
					break;
				case CanBusValueTypes.UInt32_SwapBytesAndWords:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT32_CD_AB;
					break;
				case CanBusValueTypes.UInt32_SwapWords:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT32_BA_DC;
					break;
				case CanBusValueTypes.UInt32_ReverseBytes:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT32_DC_BA;
					break;
				case CanBusValueTypes.Float:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_FLOAT32_AB_CD;
					break;
				case CanBusValueTypes.Float_SwapBytesAndWords:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_FLOAT32_CD_AB;
					break;
				case CanBusValueTypes.Float_SwapWords:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_FLOAT32_BA_DC;
					break;
				case CanBusValueTypes.Float_ReverseBytes:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_FLOAT32_DC_BA;
					break;
				case CanBusValueTypes.Int64:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT64_AB_CD_EF_GH;
					break;
				case CanBusValueTypes.Int64_ReverseHalfs:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT64_BA_DC_FE_HG;
					break;
				case CanBusValueTypes.Int64_SwapBytesAndWords:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT64_GH_EF_CD_AB;
					break;
				case CanBusValueTypes.Int64_ReverseBytes:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_INT64_HG_FE_DC_BA;
					break;
				case CanBusValueTypes.Uint64:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH;
					break;
				case CanBusValueTypes.UInt64_ReverseHalfs:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG;
					break;
				case CanBusValueTypes.UInt64_SwapBytesAndWords:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB;
					break;
				case CanBusValueTypes.UInt64_ReverseBytes:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA;
					break;
				case CanBusValueTypes.Double:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH;
					break;
				case CanBusValueTypes.Double_ReverseHalfs:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG;
					break;
				case CanBusValueTypes.Double_SwapBytesAndWords:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB;
					break;
				case CanBusValueTypes.Double_ReverseBytes:
					ret = InvisibleRes.ENUM_CANBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA;
					break;
			}

			return ret;
		}

		/// <summary>
		/// Removes only the focused row. With nothing focused it does nothing and does not mark the
		/// form modified.
		/// </summary>
		private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				if (treeList1.FocusedNode != null)
				{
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
		/// CanBusChannelList from TreeListNode collection
		/// </summary>
		/// <param name="nodes">Node collection to convert</param>
		/// <param name="ssel">CanBusChannelList where the result will be stored in</param>
		public void TreeListToCanBusChannelList(TreeListNodes nodes, CanBusChannelList ssel)
		{
			// Only the given collection is walked and child nodes are not visited; every row this
			// form creates is top-level. The in-use cell is never read back.
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
			{
				CanBusChannel canbusEntry = new CanBusChannel();

				// Each node is converted on its own. A node that fails, for example a count above
				// 255 for Convert.ToByte, is only traced and left out of the
				// result, so it disappears from EditValue and from the export.
				try
				{
					// A null name cell leaves whatever default CanBusChannel assigns to Name.
					string name = (string)node.GetValue(tcName.AbsoluteIndex);
					if (name != null)
					{
						canbusEntry.Name = name;
					}

					// Values below 0 make Convert.ToUInt32 throw, which drops this node.
					canbusEntry.Identifier = Convert.ToUInt32(node.GetValue(tcIdentifier.AbsoluteIndex));
					canbusEntry.Direction = GetDirectionEnumValue(Convert.ToString(node.GetValue(tcDirection.AbsoluteIndex)));
					canbusEntry.DataType = GetCanBusDataTypeEnumValue(Convert.ToString(node.GetValue(tcDataType.AbsoluteIndex)));
					canbusEntry.Count = Convert.ToByte(node.GetValue(tcNumberOf.AbsoluteIndex));
					canbusEntry.BitAccess = Convert.ToBoolean(node.GetValue(tcBitAccess.AbsoluteIndex));
					// These are direct casts, so the cells must hold a SharedPropertyID and a
					// boxed int. Any other type throws and the row is dropped by the catch below.
					canbusEntry.SPID = (SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
					canbusEntry.ID = (int)node.GetValue(tlcID.AbsoluteIndex);

					// The row's ID becomes the key, which is the same key form the EditValue
					// setter parses back with Convert.ToInt32.
					ssel.Add(canbusEntry.ID.ToString(), canbusEntry);
				}
				catch (Exception e)
				{
					SimpleTrace.Error(e.ToString());
				}
			}
		}

		/// <summary>
		/// Fills the collection of tree view nodes from a CanBusChannelList collection.
		/// </summary>
		/// <param name="ssel">CanBusChannelList to generate the tree list for</param>
		/// <param name="tl">TreeNodeCollection to fill</param>
		public void CanBusChannelListToTreeList(CanBusChannelList ssel, TreeList tl)
		{
			// Clear tree list
			treeList1.Nodes.Clear();
			// The rows are cleared before layout is suspended, and the channels are always written
			// to treeList1.
			treeList1.SuspendLayout();

			// Build ordered array before adding values to tree view
			ArrayList sorted = new ArrayList();
			// The rows are ordered by the sort below rather than by key order.
			foreach (string key in ssel.Keys)
			{
				CanBusChannel channel = ssel[key];
				sorted.Add(channel);
			}

			// The sort order of the rows comes entirely from CompareStringsWithDigits applied to
			// the CanBusChannel objects.
			IComparer myComparer = new CompareStringsWithDigits();
			sorted.Sort(myComparer);


			// Add all entries to tree list
			for (int i = 0; i < sorted.Count; i++)
			{
				CanBusChannel channel = (CanBusChannel) sorted[i];
				// The array order matches the one in btnNew_ItemClick. A parent ID of -1 adds the
				// node at root level.
				treeList1.AppendNode(
					new object[]
						{
							channel.Name,
							channel.Identifier,
							GetDirectionStringValue(channel.Direction),
							GetCanBusDataTypeStringValue(channel.DataType),
							channel.Count,
							channel.BitAccess,
							channel.GetInUse(),
							channel.SPID,
							channel.ID
						},
					-1
				);
			}

			// Resumes the layout suspended above and repaints the tree once the rows are in place.
			treeList1.ResumeLayout();
			treeList1.Refresh();
		}

		/// <summary>
		/// The Cancel button already carries DialogResult.Cancel from the designer; this handler
		/// overrides it.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (_Modified)
				{
					// Answering Yes closes with Cancel. Any other answer closes with OK, so the
					// caller treats the edits as accepted.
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

		/// <summary>
		/// Replaces the edited name with the result of EditorUtils.GenerateChannelName, given the
		/// typed text, the name column and _UnallowedNames. The edit is never cancelled, and
		/// failures are only traced.
		/// </summary>
		private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				// A null EditValue casts to a null string without error; the generator then
				// receives null as the typed text.
				string originalString = (string) ((DevExpress.XtraEditors.TextEdit) sender).EditValue;

				((DevExpress.XtraEditors.TextEdit) sender).EditValue = EditorUtils.GenerateChannelName(
					treeList1,
					tcName.AbsoluteIndex,
					originalString,
					InvisibleRes.MODBUS_CHANNEL_NAME_BASE,
					_UnallowedNames,
					"000");
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Empty; the designer hides btnHelp with Visibility Never.
		/// </summary>
		private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		}

		/// <summary>
		/// Import replaces all rows with the channels read from the chosen XML file.
		/// </summary>
		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Import();
		}

		/// <summary>
		/// Export writes the current rows to the chosen XML file.
		/// </summary>
		private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Export();
		}

		/// <summary>
		/// Nothing happens unless the save dialog returns OK.
		/// </summary>
		private void Export()
		{
			SaveFileDialog fd = new SaveFileDialog();
			fd.Filter = "XML files |*.xml|All files (*.*)|*.*";
			fd.DefaultExt = "xml";
			if (fd.ShowDialog() == DialogResult.OK)
			{
				CanBusChannelList exportValues = new CanBusChannelList();
				// The file holds the same list the EditValue getter would return, without the
				// unallowed names, so rows that fail conversion are absent here too.
				TreeListToCanBusChannelList(treeList1.Nodes, exportValues);

				TextWriter w = null;		
				try
				{
					// The writer is closed in the finally block, including when serialization
					// throws.
					w = new StreamWriter(fd.FileName);
					XmlSerializer s = new XmlSerializer(exportValues.GetType());
					s.Serialize(w, exportValues);				
				}
				catch (Exception e)
				{
					MsgBoxes.Error(e.ToString());
					SimpleTrace.Error("CanBus Channel Editor: Error exporting channels/events." + e.ToString());
				}
				finally
				{
					if (w != null)
					{
						w.Close();
					}
				}
			}
		}

		/// <summary>
		/// Reads a CanBusChannelList from XML and gives the channels SPIDs and IDs before they
		/// replace the rows. Failures are traced only, with no message box, and the tree is left
		/// unchanged if the failure comes before the rebuild.
		/// </summary>
		private void Import()
		{
			TextReader r = null;
			OpenFileDialog fd = new OpenFileDialog();
			CanBusChannelList importValues = new CanBusChannelList();
			fd.Filter = "XML files |*.xml|All files (*.*)|*.*";
			fd.DefaultExt = "xml";
			if (fd.ShowDialog() == DialogResult.OK)
			{
				try
				{
					r = new StreamReader(fd.FileName);
					XmlSerializer s = new XmlSerializer(importValues.GetType());
					XmlReaderSettings settings = new XmlReaderSettings();
					// DtdProcessing.Prohibit makes the reader throw on any DOCTYPE, and a null
					// resolver leaves no resolver for external resources.
					settings.DtdProcessing = DtdProcessing.Prohibit;
					settings.XmlResolver = null;
					using (XmlReader xr = XmlReader.Create(r, settings))
					{
						importValues = (CanBusChannelList)s.Deserialize(xr);
					}

					// Get maximum ID
					_NextEntryID = Math.Max(_NextEntryID, 1);
					// For example, a counter of 5 and imported IDs 2 and 9 raise the counter to
					// 10. The loop below then replaces every imported ID anyway.
					foreach(CanBusChannel channel in importValues.Values)
					{
						// IDs below 1 never lower the counter, because it starts at 1 or above.
						if (channel.ID >= _NextEntryID)
							_NextEntryID = channel.ID+1;
					}

					// Now check if identifiers have been changed that already exist
					foreach(CanBusChannel channel in importValues.Values)
					{
						// Check if identifier exists, if it does, take SPID and ID from existing
						CanBusChannel existingChannel = null;
						// Matching compares identifiers only, and only the first matching channel
						// is used.
						foreach(CanBusChannel origChannel in _CanBusChannelEntryList.Values)
						{
							if (channel.Identifier == origChannel.Identifier)
							{
								existingChannel = origChannel;
								break;
							}
						}

						// A channel whose identifier already exists keeps that channel's SPID and
						// ID. All other channels get a new SharedPropertyID and the next counter
						// value.
						if (existingChannel != null)
						{
							channel.SetSPID(existingChannel.GetSPID());
							channel.ID = existingChannel.ID;
						} else
						{
							channel.SetSPID(new SharedPropertyID());
							channel.ID = _NextEntryID++;
						}
					}

					// Copy imported data to tree list
					CanBusChannelListToTreeList(importValues, treeList1);
				} catch(Exception e)
				{
					// Only e.Message is traced here, while Export traces the full exception.
					SimpleTrace.Error("CanBus Channel Editor - Error importing channels: " + e.Message);
				}
				finally
				{
					if (r != null)
					{
						r.Close();
					}
				}
			}
		}

		/// <summary>
		/// Bound in the designer to the data type combo's EditValueChanged event, and has no
		/// effect.
		/// </summary>
		private void repositoryItemComboBox2_EditValueChanged(object sender, System.EventArgs e)
		{
		}

		public void repositoryItemComboBox1_EditValueChanged(object sender, System.EventArgs e)
		{
		}

			/// <summary>
			/// After a data type is chosen, clears the focused row's bit access and count where
			/// that type does not allow them. For example, Int16 sets bit access to false and count
			/// to 1, while Byte leaves both as they are.
			/// </summary>
			private void repositoryItemComboBoxDataType_Validating(object sender, CancelEventArgs e)
			{
				// Assumes a focused row exists; the combo edits the cell of that row.
				TreeListNode node = treeList1.FocusedNode;

				CanBusValueTypes dataType = GetCanBusDataTypeEnumValue(Convert.ToString(((DevExpress.XtraEditors.ComboBoxEdit) sender).EditValue));

				// True for Byte and for every unsigned 16, 32 and 64-bit variant, which are the
				// types that allow bit access. Signed, float and double types are excluded.
				// treeList1_ShowingEditor repeats the same list, so both must change together.
				bool IsVarByte = ((dataType == CanBusValueTypes.Byte) ||
					(dataType == CanBusValueTypes.UInt16) ||
					(dataType == CanBusValueTypes.UInt16_ReverseBytes) ||
					(dataType == CanBusValueTypes.Uint32) ||
					(dataType == CanBusValueTypes.UInt32_SwapWords) ||
					(dataType == CanBusValueTypes.UInt32_SwapBytesAndWords) ||
					(dataType == CanBusValueTypes.UInt32_ReverseBytes) ||
					(dataType == CanBusValueTypes.Uint64) ||
					(dataType == CanBusValueTypes.UInt64_ReverseHalfs) ||
					(dataType == CanBusValueTypes.UInt64_SwapBytesAndWords) ||
					(dataType == CanBusValueTypes.UInt64_ReverseBytes));

				if (!IsVarByte)
				{
					// This datatype is not suitable for bitwise access, so disable it
					node.SetValue(tcBitAccess, false);
				}

				// Only Byte keeps a count other than 1; the count spin edit limits it to 1 to 8.
				if (dataType != CanBusValueTypes.Byte)
				{
					//	Each datatype other than byte has always 1 as length
					node.SetValue(tcNumberOf, 1);
				}
			}

		/// <summary>
		/// Blocks opening the count editor unless the row is Byte, and the bit access editor unless
		/// the row's type is in the unsigned set. This is the same rule
		/// repositoryItemComboBoxDataType_Validating enforces on the values.
		/// </summary>
		private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
		{
			TreeListNode node = treeList1.FocusedNode;
			// The focused column's AbsoluteIndex is compared with the indexes of the count and bit
			// access columns below.
			int index = ((DevExpress.XtraTreeList.TreeList) sender).FocusedColumn.AbsoluteIndex;

			CanBusValueTypes dataType = GetCanBusDataTypeEnumValue(Convert.ToString(node.GetValue(tcDataType.AbsoluteIndex)));

			bool IsVarByte = ((dataType == CanBusValueTypes.Byte) ||
				(dataType == CanBusValueTypes.UInt16) ||
				(dataType == CanBusValueTypes.UInt16_ReverseBytes) ||
				(dataType == CanBusValueTypes.Uint32) ||
				(dataType == CanBusValueTypes.UInt32_SwapWords) ||
				(dataType == CanBusValueTypes.UInt32_SwapBytesAndWords) ||
				(dataType == CanBusValueTypes.UInt32_ReverseBytes) ||
				(dataType == CanBusValueTypes.Uint64) ||
				(dataType == CanBusValueTypes.UInt64_ReverseHalfs) ||
				(dataType == CanBusValueTypes.UInt64_SwapBytesAndWords) ||
				(dataType == CanBusValueTypes.UInt64_ReverseBytes));

			// A blank or unknown data type cell reads as UInt16, which allows bit access but not a
			// count edit.
			bool IsByte = (dataType == CanBusValueTypes.Byte);

			// Both checks may set Cancel, and either one alone is enough to keep the editor
			// closed.
			if ((index == tcNumberOf.AbsoluteIndex) && (!IsByte))
			{
				// Only byte can have any length, so prevet edit
				e.Cancel = true;
			}

			if ((index == tcBitAccess.AbsoluteIndex) && (!IsVarByte))
			{
				// Only unsigned datatypes allow bitwise access, so prevent edit
				e.Cancel = true;
			}
		}
	}
}
