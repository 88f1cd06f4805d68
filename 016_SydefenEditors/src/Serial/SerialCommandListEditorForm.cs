/*
 * Lets a user edit a keyed list of serial commands as rows of a DevExpress tree list and hands the
 * result back through EditValue. Setting EditValue clones each command into
 * _SerialCommandEntryList, moves _NextEntryID past the highest numeric key and fills the tree
 * through SerialCommandListToTreeList; reading it builds a new list from the rows through
 * TreeListToSerialCommandList. Each row is a 13-value object array whose order must match the
 * designer's column order, because every reader fetches cells by column AbsoluteIndex. Type and
 * data-type cells hold display strings that paired helper methods map to and from enum values and
 * System.Type. XML import and export use XmlSerializer, and import keeps the ID and SPID of loaded
 * commands whose Command text matches.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors.Repository;


using DevExpress.XtraEditors;


namespace Sydefen.Editors.Serial
{
    /// <summary>
    /// Editor form for a list of serial commands.
    /// </summary>
    public partial class SerialCommandListEditorForm : DevExpress.XtraEditors.XtraForm
    {
		/// <summary>
		/// Names the channel-name generator must avoid. Filled from the list given to the EditValue
		/// setter and copied into every list the getter returns.
		/// </summary>
		private Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();

		/// <summary>
		/// Clones of the commands from the last EditValue set. Only the setter fills it; Import
		/// searches it by Command text to keep existing IDs and SPIDs, and its IDs also raise the
		/// import ID counter.
		/// </summary>
		private Sydefen.Definitions.Serial.SerialCommandList _SerialCommandEntryList = new Sydefen.Definitions.Serial.SerialCommandList();

		/// <summary>
		/// Runs the designer initialisation and then fills the three combo-box editors with their
		/// choices.
		/// </summary>
		public SerialCommandListEditorForm()
		{
            try
            {
                //
                // Required for Designer support
                //
                InitializeComponent();
            }
            catch (Exception ex)
            {
                // The exception is only traced, not rethrown, so construction continues into the
                // combo-box setup.
                Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
            }

            #region Types
            // Data-type choices are display names. Each of these 23 entries has a branch in both
            // GetDataTypeFromString and GetStringFromDataType, so a name chosen here survives the
            // trip to System.Type and back; a new entry needs a branch in both.
            repositoryItemComboBox_DataType.Items.Clear();
            repositoryItemComboBox_DataType.Items.Add(typeof(string).Name);
            repositoryItemComboBox_DataType.Items.Add(typeof(bool).Name);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPointBooleanValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPoint1BitControlledValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPoint3BitControlledValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPoint8BitUnsignedValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPoint8BitSignedValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPointStatusWithModeValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPoint2OctetUnsignedValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPoint2OctetSignedValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPoint2OctetFloatValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPointTimeValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPointDateValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPoint4OctetUnsignedValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPoint4OctetSignedValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPoint4OctetFloatValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPointAccessValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPointStringValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPoint8OctetSignedValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPoint3x16BitSignedFloatValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPointPSCValue.DataPointTypeName);


            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPointStringExtendedValue.DataPointTypeName);
            repositoryItemComboBox_DataType.Items.Add(Definitions.DataPoint.DataPointByteArrayValue.DataPointTypeName);

            #endregion


            // Filter types are listed by their enum member names, so Enum.Parse in
            // TreeListToSerialCommandList and in the filter-type validator can turn the cell text
            // back into the enum.
            repositoryItemComboBoxFilterType.Items.Clear();
            repositoryItemComboBoxFilterType.Items.Add(Definitions.DataFilter.FilterTypes.None.ToString());
            repositoryItemComboBoxFilterType.Items.Add(Definitions.DataFilter.FilterTypes.Like.ToString());
            repositoryItemComboBoxFilterType.Items.Add(Definitions.DataFilter.FilterTypes.NotLike.ToString());
            repositoryItemComboBoxFilterType.Items.Add(Definitions.DataFilter.FilterTypes.RegularExpression.ToString());
            repositoryItemComboBoxFilterType.Items.Add(Definitions.DataFilter.FilterTypes.C_SharpExpression.ToString());

            #region Command types
            // Cells of the type column hold these resource strings, not enum values;
            // GetTypeEnumValue and GetTypeStringValue compare against the same two strings.
            repositoryItemComboBoxType.Items.Clear();
            repositoryItemComboBoxType.Items.Add(Resources.InvisibleRes.ENUM_SERIAL_TYPE_ASCII);
            repositoryItemComboBoxType.Items.Add(Resources.InvisibleRes.ENUM_SERIAL_TYPE_HEXBYTE);
            #endregion

            // Cells of the filter column hold RepItemFilterExpressionEditValueData objects, which
            // this custom editor item displays.
            tcFilter.ColumnEdit = _repItemFilterExpression;

			treeList1.ColumnPanelRowHeight = 20;
		}

		/// <summary>
		/// Gets / sets the data to display and store.
		/// </summary>
		public Sydefen.Definitions.Serial.SerialCommandList EditValue
		{
            // Each read builds a new list from the current rows instead of returning
            // _SerialCommandEntryList, so added, deleted and edited rows are what the caller gets.
            get
            {
                Definitions.Serial.SerialCommandList s = new Definitions.Serial.SerialCommandList();
                TreeListToSerialCommandList(treeList1.Nodes, s);
                // A new StringList is created, so the returned list never shares the form's
                // _UnallowedNames instance.
                s.UnallowedNames = new Definitions.Common.StringList();

                if (_UnallowedNames != null)
                {
                    s.UnallowedNames.AddRange(_UnallowedNames);
                }

                return s;
            }
            set
            {
                // A null value is ignored and leaves the tree, the ID counter and the unallowed
                // names as they were.
                if (value != null)
                {
                    _SerialCommandEntryList.Clear();
                    foreach (string strKey in value.Keys)
                    {
                        _SerialCommandEntryList.Add(strKey, (Definitions.Serial.SerialCommand)value[strKey].Clone());

                        // Keys are expected to be integer strings; a key Convert.ToInt32 cannot
                        // parse throws out of the setter with _SerialCommandEntryList only partly
                        // refilled and the tree not yet rebuilt.
                        int iID = System.Convert.ToInt32(strKey);

                        // The counter is not reset first, so it ends one above the larger of its
                        // old value and the highest key. Example: on a new form (counter 0) keys
                        // "2" and "5" leave it at 5, and the increment below makes it 6.
                        if (iID > _NextEntryID)
                        {
                            _NextEntryID = iID; // _NextEntryID will be incremented later
                        }
                    }

                    ++_NextEntryID;

                    // The tree is built from the clones, so edits in the grid never reach the
                    // caller's command objects until EditValue is read.
                    SerialCommandListToTreeList(_SerialCommandEntryList, treeList1);

                    _UnallowedNames.Clear();
                    if (value.UnallowedNames != null)
                    {
                        _UnallowedNames.AddRange(value.UnallowedNames);
                    }
                }
            }
        }

		private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            try
            {
                // Commits any open cell edit so the name generator sees the current names in the
                // name column.
                treeList1.PostEditor();

                // The new name comes from EditorUtils.GenerateChannelName with the serial base
                // name and _UnallowedNames.
                string strName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", Resources.InvisibleRes.SERIAL_CHANNEL_NAME_BASE, _UnallowedNames, "000");


                // p7 fills the in-use cell with false and p9 gives the new row a fresh
                // SharedPropertyID.
                bool p7 = false;
                Definitions.IDs.SharedPropertyID p9 = new Sydefen.Definitions.IDs.SharedPropertyID();

                Sydefen.Definitions.Serial.SerialCommandType lastType = Sydefen.Definitions.Serial.SerialCommandType.ascii;
                bool lastExpectsResponse = false;
                bool lastCyclicTrigger = false;

                // Type, expect-response and cyclic-trigger are copied from the focused row. With
                // no focused node GetValue throws, the empty catch swallows it, and the defaults
                // ascii, false and false stay.
                try
                {
                    TreeListNode nd = treeList1.FocusedNode;

                    lastType = this.GetTypeEnumValue(System.Convert.ToString(nd.GetValue(tcType.AbsoluteIndex)));
                    lastExpectsResponse = System.Convert.ToBoolean(nd.GetValue(tcExpectResponse.AbsoluteIndex));
                    lastCyclicTrigger = System.Convert.ToBoolean(nd.GetValue(tcCyclicTrigger.AbsoluteIndex));
                }
                catch
                {

                }

                // New rows start with the String data type, which is the first item in the
                // data-type combo.
                System.Type defaultDataType = typeof(String);

                // Appended at root level (null parent) with an empty command, a Like filter with
                // empty expression, and empty condition and substitution; the ID cell takes the
                // current counter. Example: counter 6 gives ID 6 and leaves the counter at 7.
                TreeListNode tlNode = treeList1.AppendNode(new object[] { strName,
                                                                        this.GetTypeStringValue(lastType),
                                                                        "",
                                                                        lastExpectsResponse,
                                                                        defaultDataType.Name,
                                                                         Definitions.DataFilter.FilterTypes.Like.ToString(),
                                                                         new RepItemFilterExpressionEditValueData(Definitions.DataFilter.FilterTypes.Like, string.Empty ),
                                                                         "",
                                                                         "",
                                                                         lastCyclicTrigger,
                                                                         p7, p9, _NextEntryID },
                                                                                             null);
                ++_NextEntryID; // Calculated feature, however to be sure that no missing number exists

                // Set the focus
                treeList1.FocusedNode = tlNode;

                // Marks the list as changed so btnCancel_Click asks before closing.
                _Modified = true;
            }
            catch (Exception exc)
            {
                // Any failure is shown to the user and also traced with the full exception text.
                Sydefen.Utils.MsgBoxes.Error(exc.Message);
                Sydefen.Definitions.SimpleTrace.Error(exc.ToString());
            }
		}

        /// <summary>
        /// Maps the command type enum to its combo display string. Any value other than ascii and
        /// hex returns an empty string, which matches no combo item.
        /// </summary>
        private object GetTypeStringValue(Sydefen.Definitions.Serial.SerialCommandType type)
        {
            string rv = string.Empty;
            switch (type)
            {
                case Sydefen.Definitions.Serial.SerialCommandType.ascii:
                    rv = Resources.InvisibleRes.ENUM_SERIAL_TYPE_ASCII;
                    break;
                case Sydefen.Definitions.Serial.SerialCommandType.hex:
                    rv = Resources.InvisibleRes.ENUM_SERIAL_TYPE_HEXBYTE;
                    break;
            }


            return rv;
        }

        /// <summary>
        /// Reverse of GetTypeStringValue; any string that is neither resource text, including an
        /// empty cell, falls back to ascii.
        /// </summary>
        private Sydefen.Definitions.Serial.SerialCommandType GetTypeEnumValue(string p)
        {
            Sydefen.Definitions.Serial.SerialCommandType type = Sydefen.Definitions.Serial.SerialCommandType.ascii;

            if (p == Resources.InvisibleRes.ENUM_SERIAL_TYPE_ASCII)
            {
                type = Sydefen.Definitions.Serial.SerialCommandType.ascii;
            }
            else if (p == Resources.InvisibleRes.ENUM_SERIAL_TYPE_HEXBYTE)
            {
                type = Sydefen.Definitions.Serial.SerialCommandType.hex;
            }

            return type;
        }

        /// <summary>
        /// Linear lookup from a data-type display name to its type. An unmatched name, including an
        /// empty or null cell, returns null, so the command gets a null DataType.
        /// </summary>
        private System.Type GetDataTypeFromString(string sTypeName)
        {
            if (sTypeName == typeof(string).Name)
            {
                return typeof(string);
            }

            if (sTypeName == typeof(bool).Name)
            {
                return typeof(bool);
            }

            if (sTypeName == Definitions.DataPoint.DataPoint1BitControlledValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPoint1BitControlledValue);
            }




            if (sTypeName == Definitions.DataPoint.DataPoint3BitControlledValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPoint3BitControlledValue);
            }





            if (sTypeName == Definitions.DataPoint.DataPoint2OctetFloatValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPoint2OctetFloatValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPoint2OctetSignedValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPoint2OctetSignedValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPoint2OctetUnsignedValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPoint2OctetUnsignedValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPoint8BitSignedValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPoint8BitSignedValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPoint8BitUnsignedValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue);
            }


            if (sTypeName == Definitions.DataPoint.DataPoint4OctetFloatValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPoint4OctetFloatValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPoint4OctetSignedValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPoint4OctetSignedValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPoint4OctetUnsignedValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPoint4OctetUnsignedValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPoint8OctetSignedValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPoint8OctetSignedValue);
            }



            if (sTypeName == Definitions.DataPoint.DataPointBooleanValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPointBooleanValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPointByteArrayValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPointByteArrayValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPointStringValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPointStringValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPointDateValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPointDateValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPointTimeValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPointTimeValue);
            }






            if (sTypeName == Definitions.DataPoint.DataPointPSCValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPointPSCValue);
            }



            if (sTypeName == Definitions.DataPoint.DataPointStatusWithModeValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPointStatusWithModeValue);
            }


            if (sTypeName == Definitions.DataPoint.DataPointAccessValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPointAccessValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPoint3x16BitSignedFloatValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPoint3x16BitSignedFloatValue);
            }

            if (sTypeName == Definitions.DataPoint.DataPointStringExtendedValue.DataPointTypeName)
            {
                return typeof(Definitions.DataPoint.DataPointStringExtendedValue);
            }

            return null;
        }

        /// <summary>
        /// Reverse of GetDataTypeFromString. A null or unlisted type returns an empty string, so
        /// such a command shows an empty data-type cell.
        /// </summary>
        private string GetStringFromDataType(System.Type DataType)
        {
            if (DataType == typeof(string))
            {
                return typeof(string).Name;
            }

            if (DataType == typeof(bool))
            {
                return typeof(bool).Name;
            }



           if (DataType == typeof(Definitions.DataPoint.DataPoint1BitControlledValue))
            {
                return Definitions.DataPoint.DataPoint1BitControlledValue.DataPointTypeName;
            }
            
            

            if (DataType == typeof(Definitions.DataPoint.DataPoint3BitControlledValue))
            {
                return Definitions.DataPoint.DataPoint3BitControlledValue.DataPointTypeName;
            }


            if (DataType == typeof(Definitions.DataPoint.DataPoint2OctetFloatValue))
            {
                return Definitions.DataPoint.DataPoint2OctetFloatValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPoint2OctetSignedValue))
            {
                return Definitions.DataPoint.DataPoint2OctetSignedValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPoint2OctetUnsignedValue))
            {
                return Definitions.DataPoint.DataPoint2OctetUnsignedValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPoint8BitSignedValue))
            {
                return Definitions.DataPoint.DataPoint8BitSignedValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPoint8BitUnsignedValue))
            {
                return Definitions.DataPoint.DataPoint8BitUnsignedValue.DataPointTypeName;
            }


            if (DataType == typeof(Definitions.DataPoint.DataPoint4OctetFloatValue))
            {
                return Definitions.DataPoint.DataPoint4OctetFloatValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPoint4OctetSignedValue))
            {
                return Definitions.DataPoint.DataPoint4OctetSignedValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPoint4OctetUnsignedValue))
            {
                return Definitions.DataPoint.DataPoint4OctetUnsignedValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPoint8OctetSignedValue))
            {
                return Definitions.DataPoint.DataPoint8OctetSignedValue.DataPointTypeName;
            }



            if (DataType == typeof(Definitions.DataPoint.DataPointBooleanValue))
            {
                return Definitions.DataPoint.DataPointBooleanValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPointByteArrayValue))
            {
                return Definitions.DataPoint.DataPointByteArrayValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPointStringValue))
            {
                return Definitions.DataPoint.DataPointStringValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPointDateValue))
            {
                return Definitions.DataPoint.DataPointDateValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPointTimeValue))
            {
                return Definitions.DataPoint.DataPointTimeValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPointPSCValue))
            {
                return Definitions.DataPoint.DataPointPSCValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPointStatusWithModeValue))
            {
                return Definitions.DataPoint.DataPointStatusWithModeValue.DataPointTypeName;
            }


            if (DataType == typeof(Definitions.DataPoint.DataPointAccessValue))
            {
                return Definitions.DataPoint.DataPointAccessValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPoint3x16BitSignedFloatValue))
            {
                return Definitions.DataPoint.DataPoint3x16BitSignedFloatValue.DataPointTypeName;
            }

            if (DataType == typeof(Definitions.DataPoint.DataPointStringExtendedValue))
            {
                return Definitions.DataPoint.DataPointStringExtendedValue.DataPointTypeName;
            }



            return string.Empty;
        }

        /// <summary>
        /// Removes the focused row from the root node collection; every row is appended at root
        /// level, so the focused node is always found there. Without a focused row nothing happens
        /// and _Modified stays as it was.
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
            catch (Exception exc)
            {
                Sydefen.Utils.MsgBoxes.Error(exc.Message);
                Sydefen.Definitions.SimpleTrace.Error(exc.ToString());
            }
		}


		/// <summary>
		/// Converts each top-level row into a new SerialCommand keyed by its ID as a string. Child
		/// nodes are not visited. A row whose cells fail to convert is traced and skipped, so it is
		/// silently missing from ssel.
		/// </summary>
		public void TreeListToSerialCommandList(TreeListNodes nodes, Definitions.Serial.SerialCommandList ssel)
		{
			foreach (TreeListNode nd in nodes)
			{
				Definitions.Serial.SerialCommand se = new Sydefen.Definitions.Serial.SerialCommand();


				try
				{
					// A direct string cast; a null name keeps the SerialCommand's default Name.
					string sName = (string)nd.GetValue(tcName.AbsoluteIndex);
					if (sName != null)
					{
						se.Name = sName;
					}


					se.Command = System.Convert.ToString(nd.GetValue(this.tcCommand.AbsoluteIndex));
					se.CommandType = this.GetTypeEnumValue(System.Convert.ToString(nd.GetValue(this.tcType.AbsoluteIndex)));
					se.HasAnswer = System.Convert.ToBoolean(nd.GetValue(this.tcExpectResponse.AbsoluteIndex));

					se.HasAnswer = System.Convert.ToBoolean(nd.GetValue(this.tcExpectResponse.AbsoluteIndex));

					// The filter-type cell text is parsed as an enum name; empty or unknown text
					// throws and the whole row is skipped.
					se.FilterType = (Definitions.DataFilter.FilterTypes)System.Enum.Parse(typeof(Definitions.DataFilter.FilterTypes), (string)nd.GetValue(this.tcFilterType.AbsoluteIndex));

                    // The filter cell must hold a RepItemFilterExpressionEditValueData; only its
                    // Expression is stored, the filter type coming from the separate filter-type
                    // column.
                    se.FilterExpression = ((RepItemFilterExpressionEditValueData)nd.GetValue(this.tcFilter.AbsoluteIndex)).Expression;

					se.Condition = System.Convert.ToString(nd.GetValue(this.TcCondition.AbsoluteIndex));

					se.Substitution = System.Convert.ToString(nd.GetValue(this.tcSubstitution.AbsoluteIndex));

                    se.CyclicTrigger = System.Convert.ToBoolean(nd.GetValue(this.tcCyclicTrigger.AbsoluteIndex));

                    // An unknown data-type name yields a null DataType rather than an error.
                    se.DataType = this.GetDataTypeFromString((string)nd.GetValue(this.tcDataType.AbsoluteIndex));

					// SPID and ID cells are cast directly, so they must hold a SharedPropertyID
					// and a boxed int; the ID also becomes the dictionary key.
					se.SPID = (Definitions.IDs.SharedPropertyID)nd.GetValue(this.tcSPID.AbsoluteIndex);
					se.ID = (int)nd.GetValue(this.tlcID.AbsoluteIndex);

					ssel.Add(se.ID.ToString(), se);
				}
				catch (Exception e)
				{
					Sydefen.Definitions.SimpleTrace.Error(e.ToString());
				}
			}
		}

        /// <summary>
        /// Rebuilds treeList1 from ssel: rows are cleared, commands are copied to an ArrayList,
        /// sorted with Utils.Sorting.CompareStringsWithDigits, and appended at root level in that
        /// order, so row order need not follow key order.
        /// </summary>
        public void SerialCommandListToTreeList(Definitions.Serial.SerialCommandList ssel, TreeList tl)
        {
            treeList1.Nodes.Clear();

            treeList1.SuspendLayout();

            System.Collections.ArrayList ar = new System.Collections.ArrayList();
            foreach (string key in ssel.Keys)
            {
                Definitions.Serial.SerialCommand se = ssel[key];
                ar.Add(se);
            }

            System.Collections.IComparer icomp = new Utils.Sorting.CompareStringsWithDigits();
            ar.Sort(icomp);
            for (int i = 0; i < ar.Count; i++)
            {
                Definitions.Serial.SerialCommand se = (Definitions.Serial.SerialCommand)ar[i];

                // The values must keep the designer column order; the in-use cell is filled from
                // GetInUse(), and the -1 parent puts each row at root level.
                treeList1.AppendNode(new object[] { se.Name,
                                                    this.GetTypeStringValue(se.CommandType),
                                                    se.Command,
                                                    se.HasAnswer,
                                                    GetStringFromDataType(se.DataType),

                                                    se.FilterType.ToString(),
                                                    new RepItemFilterExpressionEditValueData(se.FilterType, se.FilterExpression),
                                                    se.Condition,
                                                    se.Substitution,
                                                    se.CyclicTrigger,
                                                    se.GetInUse(),
                                                    se.SPID, se.ID },
                                                                            -1);
            }


            // Layout was suspended during the append loop; resuming and refreshing redraws the
            // rebuilt list once.
            treeList1.ResumeLayout();
            treeList1.Refresh();
        }

		/// <summary>
		/// Overrides the Cancel result set on the button. With unsaved changes a Yes answer to
		/// DataChanged.CheckYesNo closes with Cancel, and any other answer closes with OK, the same
		/// result btnOkay gives. Without changes the form closes with Cancel.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
            try
            {
                if (_Modified)
                {
                    System.Windows.Forms.DialogResult res = Sydefen.Utils.DataChanged.CheckYesNo(this);
                    if (res == System.Windows.Forms.DialogResult.Yes)
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }
                    else
                    {
                        this.DialogResult = System.Windows.Forms.DialogResult.OK;
                    }
                }
                else
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                }
            }
            catch (Exception exc)
            {
                // Errors are shown and traced; DialogResult is then left at whatever the button
                // already set.
                Sydefen.Utils.MsgBoxes.Error(exc.Message);
                Sydefen.Definitions.SimpleTrace.Error(exc.ToString());
            }
		}

        /// <summary>
        /// Runs when a name cell is validated. The typed text goes to GenerateChannelName as the
        /// wanted name, together with the Modbus base name and _UnallowedNames, and the cell takes
        /// the returned name.
        /// </summary>
        private void repositoryItemTextEdit1_Validating( object sender, System.ComponentModel.CancelEventArgs e )
        {
            try
            {
                // A non-string EditValue makes the cast throw; the exception is only traced and
                // the typed value stays.
                string aktStr = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, aktStr, Resources.InvisibleRes.MODBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");
            }
            catch (Exception exc)
            {
                Sydefen.Definitions.SimpleTrace.Error(exc.ToString());
            }
        }

        /// <summary>
        /// Empty; the help button is hidden by its Visibility setting in InitializeComponent.
        /// </summary>
        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        /// <summary>
        /// The first extra toolbar button imports commands from an XML file.
        /// </summary>
        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Import();
        }

        /// <summary>
        /// The second extra toolbar button exports the current rows to an XML file.
        /// </summary>
        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Writes the current rows, not _SerialCommandEntryList, to the chosen file with
        /// XmlSerializer for SerialCommandList. A cancelled dialog does nothing.
        /// </summary>
        private void Export()
        {
            SaveFileDialog saveFileDialog1 = new SaveFileDialog();

            saveFileDialog1.Filter = "XML files |*.xml|All files (*.*)|*.*";
            saveFileDialog1.DefaultExt = "xml";

            if (saveFileDialog1.ShowDialog() == DialogResult.OK)
            {
                Definitions.Serial.SerialCommandList p = new Sydefen.Definitions.Serial.SerialCommandList();
                TreeListToSerialCommandList(treeList1.Nodes, p);

                TextWriter t = null;
                System.Xml.Serialization.XmlSerializer s = null;

                try
                {
                    t = new StreamWriter(saveFileDialog1.FileName);
                    // XmlSerializer is created for the runtime type of p, so the file holds the
                    // whole SerialCommandList as it serializes.
                    s = new System.Xml.Serialization.XmlSerializer(p.GetType());
                    s.Serialize(t, p);
                }
                catch (Exception exc)
                {
                    // Errors are shown with the full exception text and traced; the finally block
                    // still closes the writer.
                    Sydefen.Utils.MsgBoxes.Error(exc.ToString());
                    Sydefen.Definitions.SimpleTrace.Error("Serial Channel Editor: Error exporting channels/events." + exc.ToString());
                }
                finally
                {
                    // The writer is closed on both paths, so a failed export releases the file;
                    // the file may already hold partial output.
                    if (t != null)
                    {
                        t.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Replaces every row with the commands read from an XML file. A cancelled dialog leaves
        /// everything unchanged.
        /// </summary>
        private void Import()
        {
            TextReader t = null;
            OpenFileDialog openFileDialog1 = new OpenFileDialog();
            Definitions.Serial.SerialCommandList p = new Sydefen.Definitions.Serial.SerialCommandList();

            openFileDialog1.Filter = "XML files |*.xml|All files (*.*)|*.*";
            openFileDialog1.DefaultExt = "xml";
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    t = new StreamReader(openFileDialog1.FileName);
                    System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(p.GetType());
                    // The whole file is deserialized before the ID counter or the tree is touched,
                    // so a malformed file leaves both as they were.
                    p = (Definitions.Serial.SerialCommandList)s.Deserialize(t);

                    // IDs restart just above the highest ID in the file or in the loaded list. For
                    // example, if the file holds IDs 3 and 7 and the loaded list holds no higher
                    // ID, the counter becomes 8.
                    _NextEntryID = 1;
                    foreach (Definitions.Serial.SerialCommand v in p.Values)
                    {
                        if (v.ID >= _NextEntryID)
                        {
                            _NextEntryID = v.ID + 1;
                        }
                    }
                    foreach (Definitions.Serial.SerialCommand known in _SerialCommandEntryList.Values)
                    {
                        if (known.ID >= _NextEntryID)
                        {
                            _NextEntryID = known.ID + 1;
                        }
                    }



                    // Each imported command is matched by exact Command text against the loaded
                    // list; the first match gives its SPID and ID. Unmatched commands get a new
                    // SPID and the next counter value. Example: with the counter at 8, a match on
                    // an entry with ID 4 gets ID 4 and two unmatched commands get 8 and 9.
                    foreach (Definitions.Serial.SerialCommand v in p.Values)
                    {
                        Definitions.Serial.SerialCommand aktSerialCmd = null;

                        foreach (Definitions.Serial.SerialCommand entry in _SerialCommandEntryList.Values)
                        {
                            if (v.Command == entry.Command)
                            {
                                aktSerialCmd = entry;
                                break;
                            }
                        }

                        if (aktSerialCmd != null)
                        {
                            // Two imported commands with the same Command text both take the
                            // matched entry's ID and SPID.
                            v.SetSPID(aktSerialCmd.GetSPID());
                            v.ID = aktSerialCmd.ID;
                        }
                        else
                        {
                            v.SetSPID(new Sydefen.Definitions.IDs.SharedPropertyID());
                            v.ID = _NextEntryID;

                            ++_NextEntryID; // Calculated feature, however to be sure that no missing number exists
                        }
                    }

                    // The tree is rebuilt from the imported list alone, so rows that were not in
                    // the file disappear; _SerialCommandEntryList is not updated, so later imports
                    // still match against the list given to EditValue.
                    SerialCommandListToTreeList(p, treeList1);
                    
                }
                catch (Exception exc)
                {
                    // Import errors are only traced, not shown, and the tree stays as it was if
                    // the failure happens before the rebuild.
                    Sydefen.Definitions.SimpleTrace.Error("Serial Channel Editor - Error importing channels: " + exc.Message);
                }
                finally
                {
                    // The reader is closed on both paths, so a failed import releases the file.
                    if (t != null)
                    {
                        t.Close();
                    }
                }
            }
        }

        private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
        {

        }
        /// <summary>
        /// Wired in InitializeComponent to repositoryItemComboBox1's EditValueChanged; its empty
        /// body means those changes have no effect here.
        /// </summary>
        public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {
        }

        private void repositoryItemComboBoxDataType_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        /// <summary>
        /// Stops editing of the data-type, filter-type, filter-expression, condition and
        /// substitution cells when the focused row's expect-response cell is false. Example:
        /// clicking the condition cell of a row with expect-response unchecked sets e.Cancel and no
        /// editor opens.
        /// </summary>
        private void treeList1_ShowingEditor(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            DevExpress.XtraTreeList.Nodes.TreeListNode node = treeList1.FocusedNode;

            int indx = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
            // The column comes from the sender's focused column, while the expect-response flag is
            // read from the focused node.
            bool hasAnswer = System.Convert.ToBoolean(node.GetValue(tcExpectResponse.AbsoluteIndex));

            if ((indx == tcFilter.AbsoluteIndex) || (indx == tcDataType.AbsoluteIndex) ||
                (indx == tcFilterType.AbsoluteIndex) || (indx == TcCondition.AbsoluteIndex) || (indx == tcSubstitution.AbsoluteIndex))
            {
                if (hasAnswer == false)
                {
                    e.Cancel = true;
                }
            }
        }


        /// <summary>
        /// Runs whenever the filter-type combo validates. It parses the selected item as a filter
        /// type and writes it into the filter object read from the focused row's filter cell.
        /// </summary>
        private void repositoryItemComboBoxFilterType_Validating(object sender, CancelEventArgs e)
        {
            Definitions.DataFilter.FilterTypes sel = (Definitions.DataFilter.FilterTypes)System.Enum.Parse(typeof(Definitions.DataFilter.FilterTypes), (string)((DevExpress.XtraEditors.ComboBoxEdit)sender).SelectedItem);
            RepItemFilterExpressionEditValueData valData = (RepItemFilterExpressionEditValueData)treeList1.FocusedNode.GetValue(this.tcFilter.AbsoluteIndex);
            valData.Type = sel;
            // Setting the type always empties the expression, so the expression text is cleared
            // whenever this validation runs.
            valData.Expression = string.Empty;
        }
    }
}
