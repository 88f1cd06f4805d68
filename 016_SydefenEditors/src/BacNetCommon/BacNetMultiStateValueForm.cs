/*
 * Edits a list of reference IDs, each with a list of text strings, in a tree list grid, and moves
 * that list to and from CSV files. Setting EditValue fills the grid and computes the next free
 * reference ID, and reading it turns the grid rows back into a new list. Rows are matched by a
 * hidden temporary ID, so the duplicate-ID check still works while the reference ID cell is being
 * edited. Add, delete, import and the two cell editors share the ID counters and the modified
 * flag, which the Cancel button uses to decide whether to ask about changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.XtraBars;

using Sydefen.Definitions;
using Sydefen.Definitions.BacNet;
using DevExpress.XtraEditors;
using Sydefen.Utils;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.IO;


namespace Sydefen.Editors.BacNetCommon
{
	/// <summary>
	/// Dialog form whose grid has one row per entry: a reference ID, sixteen string columns, a
	/// "More" column holding any further strings joined by semicolons, and a hidden temporary ID.
	/// </summary>
	public class BacNetMultiStateValueForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Reference ID given to the next row added with the add button, or raised by EditValue or
		/// import. It is not reset between assignments, so a second EditValue assignment can only
		/// keep or raise it.
		/// </summary>
		int _NextEntryID = 0;
		/// <summary>
		/// Hidden per-row identity, increased for every appended node and never reused, so two rows
		/// stay distinct even when their reference IDs are equal for a moment.
		/// </summary>
		int _NextTmpID = 0;

		/// <summary>
		/// Set by cell edits, add and delete. btnCancel_Click reads it to decide whether to ask
		/// about unsaved changes.
		/// </summary>
		bool _Modified = false;

		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.Bar bar2;
		private DevExpress.XtraBars.BarButtonItem btnNew;
		private DevExpress.XtraBars.BarDockControl barDockControl1;
		private DevExpress.XtraBars.BarDockControl barDockControl2;
		private DevExpress.XtraBars.BarDockControl barDockControl3;
		private DevExpress.XtraBars.BarDockControl barDockControl4;
		private DevExpress.XtraBars.BarDockControl barDockControl5;
		private DevExpress.XtraBars.BarDockControl barDockControl6;
		private DevExpress.XtraBars.BarDockControl barDockControl7;
		private DevExpress.XtraBars.BarDockControl barDockControl8;
		private DevExpress.XtraBars.BarDockControl barDockControl9;
		private DevExpress.XtraBars.BarDockControl barDockControl10;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.Bar bar3;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem btnDelete;
		private DevExpress.XtraBars.BarButtonItem btnHelp;
		private DevExpress.XtraBars.BarButtonItem barButton_Import;
		private DevExpress.XtraBars.BarButtonItem barButton_Export;
		private DevExpress.XtraBars.BarDockControl barDockControl11;
		private DevExpress.XtraBars.BarDockControl barDockControl12;
		private DevExpress.XtraBars.BarDockControl barDockControl13;
		private DevExpress.XtraBars.BarDockControl barDockControl14;
		private DevExpress.XtraTreeList.TreeList treeList1;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repItemTextEditStringValue;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcRefId;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repItemSpinEditReferenceId;
		private DevExpress.XtraEditors.SimpleButton btnOkay;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString0;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString2;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString3;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString4;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString5;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcTmpId;
		private DevExpress.XtraBars.BarListItem barListItem_Seperator;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString6;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString7;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString8;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString9;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString10;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString11;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString12;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString13;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString14;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcString15;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcMore;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;

        /// <summary>
        /// Fills the separator menu in the order AUTO, SEM, COM, TAB and preselects index 0, so
        /// auto-detect is the default for import.
        /// </summary>
        public BacNetMultiStateValueForm()
        {
            InitializeComponent();            
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.AUTO));
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.SEM));
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.COM));
            barListItem_Seperator.Strings.Add(GetSeparatorString(EDESeperator.TAB));
            barListItem_Seperator.ItemIndex = 0;
		}


		/// <summary>
		/// The getter builds a new list from the current root rows on every read. The setter sets
		/// the counter to the largest key plus one and then rebuilds the grid. For example, keys 3,
		/// 7 and 5 with a counter of 0 give 8, and an empty list gives 1.
		/// </summary>
		public SerializableIntStringListKeyValuePairList EditValue
		{
            get
            {                
                SerializableIntStringListKeyValuePairList ssel = new SerializableIntStringListKeyValuePairList();
                TreeListToBacNetTextStringsList(treeList1.Nodes, ssel);                
                return ssel; 
            }

			set
			{
				//Calculate next free entry ID
                foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableIntStringListKeyValuePair pair in value)
				{
					if(pair.Key > _NextEntryID)
					{
						_NextEntryID = pair.Key;
					}
				}

				_NextEntryID++;
				BacNetTextStringsToTreeList(value, treeList1);				
			}
		}


		/// <summary>
		/// Clears the grid and appends one root row per pair. The object array is positional and
		/// must match the column order set in InitializeComponent. Strings 0 to 15 go to their own
		/// columns and are padded with "" when the list is shorter. Any strings from index 16 on
		/// are joined with ';' into the More cell. For example, 18 strings fill all sixteen columns
		/// and give a More value of "s16;s17".
		/// </summary>
		public void BacNetTextStringsToTreeList(SerializableIntStringListKeyValuePairList ssel, TreeList tl)
		{
			treeList1.Nodes.Clear();
			treeList1.SuspendLayout();

            foreach (Sydefen.Definitions.SerializableKeyValuePairs.SerializableIntStringListKeyValuePair pair in ssel)
            {
                List<string> values = new List<string>();
                for (int i = 0; i <= 15; i++)
                {
                    if (i < pair.Value.Count)
                    {
                        values.Add(pair.Value[i]);
                    }
                    else
                    {
                        values.Add("");
                    }
                }

                List<string> etnextList = new List<string>();
                for (int i = 16; i < pair.Value.Count; i++)
                {
                    etnextList.Add(pair.Value[i]);
                }

                treeList1.AppendNode(new object[] { pair.Key, values[0], values[1], values[2], values[3], values[4], values[5], values[6], values[7], values[8], values[9], values[10], values[11], values[12], values[13], values[14], values[15], string.Join(";", etnextList), _NextTmpID++ }, -1);
            }			
			treeList1.ResumeLayout();
			treeList1.Refresh();
		}

	
		/// <summary>
		/// Reads only the top-level nodes and appends one pair per row to ssel. Each pair holds the
		/// sixteen column strings followed by the More cell split on ';'. Because "".Split(';')
		/// yields one empty string, a row with an empty More cell gives 17 strings, so three
		/// strings set through EditValue come back as 17.
		/// </summary>
		public void TreeListToBacNetTextStringsList(TreeListNodes nodes, SerializableIntStringListKeyValuePairList ssel)
		{
			foreach (TreeListNode node in nodes)
			{
				try
				{
					int referenceId = Convert.ToInt32(node.GetValue(tcRefId.AbsoluteIndex));
					string value0  = (string)node.GetValue(tcString0.AbsoluteIndex);
					string value1  = (string)node.GetValue(tcString1.AbsoluteIndex);
					string value2  = (string)node.GetValue(tcString2.AbsoluteIndex);
					string value3  = (string)node.GetValue(tcString3.AbsoluteIndex);
					string value4  = (string)node.GetValue(tcString4.AbsoluteIndex);
					string value5  = (string)node.GetValue(tcString5.AbsoluteIndex);
					string value6  = (string)node.GetValue(tcString6.AbsoluteIndex);
					string value7  = (string)node.GetValue(tcString7.AbsoluteIndex);
					string value8  = (string)node.GetValue(tcString8.AbsoluteIndex);
					string value9  = (string)node.GetValue(tcString9.AbsoluteIndex);
					string value10 = (string)node.GetValue(tcString10.AbsoluteIndex);
					string value11 = (string)node.GetValue(tcString11.AbsoluteIndex);
					string value12 = (string)node.GetValue(tcString12.AbsoluteIndex);
					string value13 = (string)node.GetValue(tcString13.AbsoluteIndex);
					string value14 = (string)node.GetValue(tcString14.AbsoluteIndex);
					string value15 = (string)node.GetValue(tcString15.AbsoluteIndex);
					string etNextValuesSep = (string)node.GetValue(tcMore.AbsoluteIndex);


                    List<string> values = new List<string>(){value0,value1,value2,value3,value4,value5,value6,value7,value8,value9,value10,value11,value12,value13,value14,value15};

                    // A null More cell throws here. The catch below logs the exception and leaves
                    // that row out of the result.
                    string[] etValuesSep = etNextValuesSep.Split(';');
                    foreach (string value in etValuesSep)
                    {
                        values.Add(value);
                    }

                    ssel.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableIntStringListKeyValuePair(new KeyValuePair<int, List<string>>(referenceId, values)));
				}
				catch(Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
				}
			}
		}


		/// <summary>
		/// Exports the grid rows through BacNetExportHelper. AUTO has no meaning when writing, so
		/// it maps to semicolon, and a failed menu lookup also leaves semicolon.
		/// </summary>
		private void barButton_Export_ItemClick(object sender, ItemClickEventArgs e)
		{
			SaveFileDialog d = new SaveFileDialog();
            d.Filter = "CSV files |*.csv";
            d.DefaultExt = "csv";

            if (d.ShowDialog() == DialogResult.OK)
            {
                SerializableIntStringListKeyValuePairList ssel = new SerializableIntStringListKeyValuePairList();
                TreeListToBacNetTextStringsList(treeList1.Nodes, ssel);

                EDESeperator selected = EDESeperator.SEM;

                try
                {
                    string sel = barListItem_Seperator.Strings[barListItem_Seperator.ItemIndex];
                    selected = GetSeperatorFromString(sel);
                }
                catch
                { }

                char seperator=';';
                switch (selected)
                {
                    case EDESeperator.COM:
                        seperator = ',';
                        break;
                    case EDESeperator.SEM:
                        seperator = ';';
                        break;
                    case EDESeperator.TAB:
                        seperator = '\t';
                        break;
                    case EDESeperator.AUTO:
                        seperator = ';';
                        break;
                }
                BacNetExportHelper.ExportMultiStateValues(ssel, d.FileName, seperator);
            }
		}

		/// <summary>
		/// Replaces the grid with the rows read from a CSV file. An import that reaches the end
		/// replaces every existing row, because BacNetTextStringsToTreeList clears the grid first.
		/// If detection fails or no separator is selected, the method returns early and the grid is
		/// left unchanged.
		/// </summary>
		private void barButton_Import_ItemClick(object sender, ItemClickEventArgs e)
		{
            bool errorReadingFile = false;

            
            try
            {
                EDESeperator selected = EDESeperator.SEM;

                try
                {
                    // An index of -1 means nothing is checked in the separator menu, so the import
                    // stops before any file dialog opens.
                    if (barListItem_Seperator.ItemIndex > -1)
                    {
                        string sel = barListItem_Seperator.Strings[barListItem_Seperator.ItemIndex];
                        selected = GetSeperatorFromString(sel);
                    }
                    else
                    {
                        MsgBoxes.Error("No file separator selected. Please select separator from menu");
                        return;
                    }
                }
                catch
                { };

                char seperator=';';
                switch (selected)
                {
                    case EDESeperator.COM:
                        seperator = ',';
                        break;
                    case EDESeperator.SEM:
                        seperator = ';';
                        break;
                    case EDESeperator.TAB:
                        seperator = '\t';
                        break;
                    case EDESeperator.AUTO:
                        // '?' stands for "not yet known" and is replaced by the separator detected
                        // from the first data line.
                        seperator = '?';
                        break;
                }



                
                SerializableIntStringListKeyValuePairList ssel = new SerializableIntStringListKeyValuePairList();

                bool autoSeperatorFound = false;
                OpenFileDialog d = new OpenFileDialog();
                d.Filter = "CSV files |*.csv";
                d.DefaultExt = "csv";
                char lastAutoSep = '?';
                if (d.ShowDialog() == DialogResult.OK)
                {
                    string[] lines = File.ReadAllLines(d.FileName);

                    foreach (string line in lines)
                    {
                        try
                        {
                            // Lines starting with '#', after trimming, are skipped. They also do
                            // not count as the line used for auto-detection.
                            if (!line.Trim().StartsWith("#"))
                            {
                                // Detection runs once, on the first non-comment line, and the
                                // result is used for every later line. A line with no candidate
                                // separator, or with more than one, aborts the whole import.
                                if (selected == EDESeperator.AUTO && !autoSeperatorFound)
                                {
                                    lastAutoSep = GetAutoSeparator(line);
                                    if (!lastAutoSep.Equals('?'))
                                    {
                                        seperator = lastAutoSep;
                                        autoSeperatorFound = true;
                                    }
                                    else
                                    {
                                        MsgBoxes.Error("Could not autodetect separator or ambiguous separators in file. Please select separator manually from menu.");
                                        return;
                                    }
                                }

                                string[] values = line.Split(new char[] { seperator });

                                // A line needs an ID and at least one text. Every double quote in
                                // a field is removed, not only the ones around it.
                                if (values.Length >= 2)
                                {
                                    string refId = values[0].Replace("\"", "");

                                    List<string> texts = new List<string>();
                                    for (int i = 1; i < values.Length; i++)
                                    {
                                        texts.Add(values[i].Replace("\"", ""));
                                    }

                                    int valueCnt = texts.Count;

                                    // Text lists are padded to at least six entries. For example,
                                    // "12;Off;On" gives ID 12 with texts [Off, On, "", "", "",
                                    // ""].
                                    if (texts.Count < 6)
                                    {
                                        for (int i = 0; i < 6 - valueCnt; i++)
                                        {
                                            texts.Add("");
                                        }
                                    }

                                    int iRefId;
                                    // A line whose first field is not an integer is skipped
                                    // without being reported.
                                    if (int.TryParse(refId, out iRefId))
                                    {
                                        ssel.Add(new Sydefen.Definitions.SerializableKeyValuePairs.SerializableIntStringListKeyValuePair(new KeyValuePair<int, List<string>>(iRefId, texts)));

                                        // This only advances the counter when an imported id
                                        // is at or above it. It then jumps to id + 1. For example,
                                        // with a counter of 5, an imported 9 makes it 10 and an
                                        // imported 5 makes it 6.
                                        if (iRefId >= _NextEntryID)
                                        {
                                            _NextEntryID = iRefId + 1;
                                        }
                                    }

                                }
                            }
                        }
                        catch (Exception)
                        {
                            // Errors on single lines do not stop the import. They are collected
                            // into one message shown after the loop.
                            errorReadingFile = true;
                        }
                    }
                    BacNetTextStringsToTreeList(ssel, treeList1);
                }
            }
            catch (Exception)
            {
                MsgBoxes.Error("Error importing file.");
            }

            if (errorReadingFile)
            {
                MsgBoxes.Error("At least one error during import.");
            }
		}


        /// <summary>
        /// Returns the only one of tab, semicolon or comma that appears in the line. It returns '?'
        /// when none appears or when more than one does. For example, "1;a" gives ';', and "1;a,b"
        /// gives '?'.
        /// </summary>
        private char GetAutoSeparator(string line)
        {
            bool tooManyEntriesFound = false;

            char found = '?';
            if (line.Contains("\t"))
            {
                found = '\t';                    
            }

            if (line.Contains(";"))
            {
                if (found.Equals('?'))
                    found = ';';
                else
                    tooManyEntriesFound = true;
            }

            if (line.Contains(","))
            {
                if (found.Equals('?'))
                    found = ',';
                else
                    tooManyEntriesFound = true;                
            }

            if (tooManyEntriesFound)
                return '?';

            return found;
        }

		/// <summary>
		/// Rejects a reference ID that another row already uses. The row being edited is recognised
		/// by its hidden temporary ID, because its reference ID cell holds the old value during
		/// validation. Any exception, for example when no node is focused, also cancels the edit.
		/// The modified flag is set even when the edit is rejected.
		/// </summary>
		private void repItemSpinEditObjectId_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				TreeListNode activeNode = treeList1.FocusedNode;
				int value = Convert.ToInt32(((SpinEdit)sender).EditValue);
				int tmpID = Convert.ToInt32(activeNode.GetValue(tcTmpId.AbsoluteIndex));

				foreach(TreeListNode node in treeList1.Nodes)
				{
					int referenceIDOfOtherNode = Convert.ToInt32(node.GetValue(tcRefId.AbsoluteIndex));
					int tmpIDOfOtherNode       = Convert.ToInt32(node.GetValue(tcTmpId.AbsoluteIndex));

					if(tmpIDOfOtherNode != tmpID && referenceIDOfOtherNode == value)
					{
						//Reference ID already used by another row
						e.Cancel = true;
						break;
					}
				}
			}
			catch(Exception)
			{
				e.Cancel = true;
			}

			_Modified = true;
		}

		private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				// Commits the cell being edited first, so its validation runs before the new row
				// takes focus.
				treeList1.PostEditor();
				// Appends a root row with the next reference ID, sixteen empty strings, an empty
				// More cell and a new temporary ID, in column order.
				TreeListNode node = treeList1.AppendNode(new object[] { _NextEntryID++, "","","","","","","","","","","","","","","","","", _NextTmpID++ }, null);
				treeList1.FocusedNode = node;
				_Modified = true; 
			}
			catch(Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Removes only the focused row. Nothing happens when no row is focused.
		/// </summary>
		private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				if(treeList1.FocusedNode != null)
				{
					treeList1.Nodes.Remove(treeList1.FocusedNode);
					_Modified = true; 
				}
			}
			catch(Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// The button's DialogResult is already Cancel. When there are changes, answering Yes to
		/// DataChanged.CheckYesNo closes with Cancel, and any other answer closes with OK.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if(_Modified)
				{
					DialogResult result = DataChanged.CheckYesNo(this);

					if(result == DialogResult.Yes)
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
			catch(Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}

		}

		/// <summary>
		/// Hooked only to the editor shared by the sixteen string columns, so it marks the form
		/// modified when one of those cells changes.
		/// </summary>
		private void repItemTextEditUnit_EditValueChanged(object sender, EventArgs e)
		{
			_Modified = true;
		}


		/// <summary>
		/// Maps a menu string back to a separator by comparing it with the resource strings. Any
		/// text that matches none of them gives SEM.
		/// </summary>
		private EDESeperator GetSeperatorFromString(string sValue)
		{
			EDESeperator sep = EDESeperator.SEM;
			if (sValue == Sydefen.Resources.InvisibleRes.ENUM_BACNET_SEPERATOR_COMMA)
			{ sep = EDESeperator.COM; }
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_BACNET_SEPERATOR_SEMICOLON)
			{ sep = EDESeperator.SEM; }
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_BACNET_SEPERATOR_TABULATOR)
			{ sep = EDESeperator.TAB; }
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_BACNET_SEPERATOR_AUTO)
            { sep = EDESeperator.AUTO; }
			return sep;
		}

        /// <summary>
        /// Gives the resource string for a separator; it is the inverse of GetSeperatorFromString,
        /// and values not listed give the semicolon text.
        /// </summary>
        private string GetSeparatorString(EDESeperator type)
        {
            string erg = Sydefen.Resources.InvisibleRes.ENUM_BACNET_SEPERATOR_SEMICOLON;

            switch (type)
            {
                case EDESeperator.COM:
                    erg = Sydefen.Resources.InvisibleRes.ENUM_BACNET_SEPERATOR_COMMA;
                    break;
                case EDESeperator.SEM:
                    erg = Sydefen.Resources.InvisibleRes.ENUM_BACNET_SEPERATOR_SEMICOLON;
                    break;
                case EDESeperator.TAB:
                    erg = Sydefen.Resources.InvisibleRes.ENUM_BACNET_SEPERATOR_TABULATOR;
                    break;
                case EDESeperator.AUTO:
                    erg = Sydefen.Resources.InvisibleRes.ENUM_BACNET_SEPERATOR_AUTO;
                    break;
            }
            return erg;
        }

		/// <summary>
		/// Disposes the designer container and the components registered with it, such as
		/// barManager1, before the base form cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Creates and wires the controls. The Columns.AddRange order (RefId, String0 to String15,
		/// More, TmpId) must match the positional arrays passed to AppendNode. Only bar3 is
		/// registered with barManager1, and it carries the add, delete, separator, import and
		/// export items with their click handlers.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BacNetMultiStateValueForm));
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.btnNew = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl5 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl6 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl7 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl8 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl9 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl10 = new DevExpress.XtraBars.BarDockControl();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar3 = new DevExpress.XtraBars.Bar();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barListItem_Seperator = new DevExpress.XtraBars.BarListItem();
			this.barButton_Import = new DevExpress.XtraBars.BarButtonItem();
			this.barButton_Export = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControl11 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl12 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl13 = new DevExpress.XtraBars.BarDockControl();
			this.barDockControl14 = new DevExpress.XtraBars.BarDockControl();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcRefId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemSpinEditReferenceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcString0 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemTextEditStringValue = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcString1 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString2 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString3 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString4 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString5 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString6 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString7 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString8 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString9 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString10 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString11 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString12 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString13 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString14 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcString15 = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcMore = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcTmpId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditReferenceId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemTextEditStringValue)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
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
			this.bar2.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.btnNew)});
			this.bar2.OptionsBar.AllowQuickCustomization = false;
			this.bar2.OptionsBar.DisableCustomization = true;
			this.bar2.OptionsBar.DrawDragBorder = false;
			this.bar2.OptionsBar.MultiLine = true;
			this.bar2.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar2, "bar2");
			// 
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Id = 0;
			this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
			this.btnNew.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.ImageIndex")));
			this.btnNew.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnNew.ImageOptions.LargeImageIndex")));
			this.btnNew.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnNew.ImageOptions.SvgImage")));
			this.btnNew.Name = "btnNew";
			// 
			// barDockControlTop
			// 
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Manager = null;
			// 
			// barDockControlBottom
			// 
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Manager = null;
			// 
			// barDockControlLeft
			// 
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Manager = null;
			// 
			// barDockControlRight
			// 
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Manager = null;
			// 
			// barDockControl1
			// 
			resources.ApplyResources(this.barDockControl1, "barDockControl1");
			this.barDockControl1.CausesValidation = false;
			this.barDockControl1.Manager = null;
			// 
			// barDockControl2
			// 
			resources.ApplyResources(this.barDockControl2, "barDockControl2");
			this.barDockControl2.CausesValidation = false;
			this.barDockControl2.Manager = null;
			// 
			// barDockControl3
			// 
			resources.ApplyResources(this.barDockControl3, "barDockControl3");
			this.barDockControl3.CausesValidation = false;
			this.barDockControl3.Manager = null;
			// 
			// barDockControl4
			// 
			resources.ApplyResources(this.barDockControl4, "barDockControl4");
			this.barDockControl4.CausesValidation = false;
			this.barDockControl4.Manager = null;
			// 
			// barDockControl5
			// 
			resources.ApplyResources(this.barDockControl5, "barDockControl5");
			this.barDockControl5.CausesValidation = false;
			this.barDockControl5.Manager = null;
			// 
			// barDockControl6
			// 
			resources.ApplyResources(this.barDockControl6, "barDockControl6");
			this.barDockControl6.CausesValidation = false;
			this.barDockControl6.Manager = null;
			// 
			// barDockControl7
			// 
			resources.ApplyResources(this.barDockControl7, "barDockControl7");
			this.barDockControl7.CausesValidation = false;
			this.barDockControl7.Manager = null;
			// 
			// barDockControl8
			// 
			resources.ApplyResources(this.barDockControl8, "barDockControl8");
			this.barDockControl8.CausesValidation = false;
			this.barDockControl8.Manager = null;
			// 
			// barDockControl9
			// 
			resources.ApplyResources(this.barDockControl9, "barDockControl9");
			this.barDockControl9.CausesValidation = false;
			this.barDockControl9.Manager = null;
			// 
			// barDockControl10
			// 
			resources.ApplyResources(this.barDockControl10, "barDockControl10");
			this.barDockControl10.CausesValidation = false;
			this.barDockControl10.Manager = null;
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
			this.bar3});
			this.barManager1.DockControls.Add(this.barDockControl11);
			this.barManager1.DockControls.Add(this.barDockControl12);
			this.barManager1.DockControls.Add(this.barDockControl13);
			this.barManager1.DockControls.Add(this.barDockControl14);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
			this.barButtonItem1,
			this.btnDelete,
			this.btnHelp,
			this.barButton_Import,
			this.barButton_Export,
			this.barListItem_Seperator});
			this.barManager1.MainMenu = this.bar3;
			this.barManager1.MaxItemId = 10;
			// 
			// bar3
			// 
			this.bar3.BarName = "Custom 1";
			this.bar3.DockCol = 0;
			this.bar3.DockRow = 0;
			this.bar3.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar3.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
			new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
			new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
			new DevExpress.XtraBars.LinkPersistInfo(this.barListItem_Seperator),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButton_Import),
			new DevExpress.XtraBars.LinkPersistInfo(this.barButton_Export)});
			this.bar3.OptionsBar.AllowQuickCustomization = false;
			this.bar3.OptionsBar.DisableCustomization = true;
			this.bar3.OptionsBar.DrawDragBorder = false;
			this.bar3.OptionsBar.MultiLine = true;
			this.bar3.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar3, "bar3");
			// 
			// barButtonItem1
			// 
			resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
			this.barButtonItem1.Id = 0;
			this.barButtonItem1.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barButtonItem1.ImageOptions.Image")));
			this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
			this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
			this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
			this.barButtonItem1.Name = "barButtonItem1";
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Id = 1;
			this.btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
			this.btnDelete.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.ImageIndex")));
			this.btnDelete.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnDelete.ImageOptions.LargeImageIndex")));
			this.btnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnDelete.ImageOptions.SvgImage")));
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Id = 4;
			this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
			this.btnHelp.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.ImageIndex")));
			this.btnHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.LargeImageIndex")));
			this.btnHelp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnHelp.ImageOptions.SvgImage")));
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			// 
			// barListItem_Seperator
			// 
			resources.ApplyResources(this.barListItem_Seperator, "barListItem_Seperator");
			this.barListItem_Seperator.Id = 9;
			this.barListItem_Seperator.ImageOptions.ImageIndex = ((int)(resources.GetObject("barListItem_Seperator.ImageOptions.ImageIndex")));
			this.barListItem_Seperator.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barListItem_Seperator.ImageOptions.LargeImageIndex")));
			this.barListItem_Seperator.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barListItem_Seperator.ImageOptions.SvgImage")));
			this.barListItem_Seperator.Name = "barListItem_Seperator";
			this.barListItem_Seperator.ShowChecks = true;
			// 
			// barButton_Import
			// 
			resources.ApplyResources(this.barButton_Import, "barButton_Import");
			this.barButton_Import.Id = 5;
			this.barButton_Import.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButton_Import.ImageOptions.ImageIndex")));
			this.barButton_Import.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButton_Import.ImageOptions.LargeImageIndex")));
			this.barButton_Import.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButton_Import.ImageOptions.SvgImage")));
			this.barButton_Import.Name = "barButton_Import";
			this.barButton_Import.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButton_Import_ItemClick);
			// 
			// barButton_Export
			// 
			resources.ApplyResources(this.barButton_Export, "barButton_Export");
			this.barButton_Export.Id = 6;
			this.barButton_Export.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButton_Export.ImageOptions.ImageIndex")));
			this.barButton_Export.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButton_Export.ImageOptions.LargeImageIndex")));
			this.barButton_Export.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButton_Export.ImageOptions.SvgImage")));
			this.barButton_Export.Name = "barButton_Export";
			this.barButton_Export.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButton_Export_ItemClick);
			// 
			// barDockControl11
			// 
			resources.ApplyResources(this.barDockControl11, "barDockControl11");
			this.barDockControl11.CausesValidation = false;
			this.barDockControl11.Manager = this.barManager1;
			// 
			// barDockControl12
			// 
			resources.ApplyResources(this.barDockControl12, "barDockControl12");
			this.barDockControl12.CausesValidation = false;
			this.barDockControl12.Manager = this.barManager1;
			// 
			// barDockControl13
			// 
			resources.ApplyResources(this.barDockControl13, "barDockControl13");
			this.barDockControl13.CausesValidation = false;
			this.barDockControl13.Manager = this.barManager1;
			// 
			// barDockControl14
			// 
			resources.ApplyResources(this.barDockControl14, "barDockControl14");
			this.barDockControl14.CausesValidation = false;
			this.barDockControl14.Manager = this.barManager1;
			// 
			// treeList1
			// 
			resources.ApplyResources(this.treeList1, "treeList1");
			this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
			this.tcRefId,
			this.tcString0,
			this.tcString1,
			this.tcString2,
			this.tcString3,
			this.tcString4,
			this.tcString5,
			this.tcString6,
			this.tcString7,
			this.tcString8,
			this.tcString9,
			this.tcString10,
			this.tcString11,
			this.tcString12,
			this.tcString13,
			this.tcString14,
			this.tcString15,
			this.tcMore,
			this.tcTmpId});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.MinWidth = 17;
			this.treeList1.Name = "treeList1";
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
			this.repItemTextEditStringValue,
			this.repItemSpinEditReferenceId,
			this.repositoryItemTextEdit1});
			this.treeList1.TreeLevelWidth = 15;
			// 
			// tcRefId
			// 
			resources.ApplyResources(this.tcRefId, "tcRefId");
			this.tcRefId.ColumnEdit = this.repItemSpinEditReferenceId;
			this.tcRefId.FieldName = "Reference ID";
			this.tcRefId.Name = "tcRefId";
			// 
			// repItemSpinEditReferenceId
			// 
			this.repItemSpinEditReferenceId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
			new DevExpress.XtraEditors.Controls.EditorButton()});
			this.repItemSpinEditReferenceId.Name = "repItemSpinEditReferenceId";
			this.repItemSpinEditReferenceId.Validating += new System.ComponentModel.CancelEventHandler(this.repItemSpinEditObjectId_Validating);
			// 
			// tcString0
			// 
			resources.ApplyResources(this.tcString0, "tcString0");
			this.tcString0.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString0.FieldName = "String 0";
			this.tcString0.Name = "tcString0";
			// 
			// repItemTextEditStringValue
			// 
			this.repItemTextEditStringValue.Mask.EditMask = resources.GetString("repItemTextEditStringValue.Mask.EditMask");
			this.repItemTextEditStringValue.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repItemTextEditStringValue.Mask.IgnoreMaskBlank")));
			this.repItemTextEditStringValue.Mask.SaveLiteral = ((bool)(resources.GetObject("repItemTextEditStringValue.Mask.SaveLiteral")));
			this.repItemTextEditStringValue.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repItemTextEditStringValue.Mask.ShowPlaceHolders")));
			this.repItemTextEditStringValue.Name = "repItemTextEditStringValue";
			this.repItemTextEditStringValue.ValidateOnEnterKey = true;
			this.repItemTextEditStringValue.EditValueChanged += new System.EventHandler(this.repItemTextEditUnit_EditValueChanged);
			// 
			// tcString1
			// 
			resources.ApplyResources(this.tcString1, "tcString1");
			this.tcString1.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString1.FieldName = "String 1";
			this.tcString1.Name = "tcString1";
			// 
			// tcString2
			// 
			resources.ApplyResources(this.tcString2, "tcString2");
			this.tcString2.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString2.FieldName = "String 2";
			this.tcString2.Name = "tcString2";
			// 
			// tcString3
			// 
			resources.ApplyResources(this.tcString3, "tcString3");
			this.tcString3.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString3.FieldName = "String 3";
			this.tcString3.Name = "tcString3";
			// 
			// tcString4
			// 
			resources.ApplyResources(this.tcString4, "tcString4");
			this.tcString4.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString4.FieldName = "String 4";
			this.tcString4.Name = "tcString4";
			// 
			// tcString5
			// 
			resources.ApplyResources(this.tcString5, "tcString5");
			this.tcString5.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString5.FieldName = "String 5";
			this.tcString5.Name = "tcString5";
			// 
			// tcString6
			// 
			resources.ApplyResources(this.tcString6, "tcString6");
			this.tcString6.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString6.FieldName = "String 6";
			this.tcString6.Name = "tcString6";
			// 
			// tcString7
			// 
			resources.ApplyResources(this.tcString7, "tcString7");
			this.tcString7.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString7.FieldName = "String 7";
			this.tcString7.Name = "tcString7";
			// 
			// tcString8
			// 
			resources.ApplyResources(this.tcString8, "tcString8");
			this.tcString8.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString8.FieldName = "String 8";
			this.tcString8.Name = "tcString8";
			// 
			// tcString9
			// 
			resources.ApplyResources(this.tcString9, "tcString9");
			this.tcString9.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString9.FieldName = "String 9";
			this.tcString9.Name = "tcString9";
			// 
			// tcString10
			// 
			resources.ApplyResources(this.tcString10, "tcString10");
			this.tcString10.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString10.FieldName = "String 10";
			this.tcString10.Name = "tcString10";
			// 
			// tcString11
			// 
			resources.ApplyResources(this.tcString11, "tcString11");
			this.tcString11.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString11.FieldName = "String 11";
			this.tcString11.Name = "tcString11";
			// 
			// tcString12
			// 
			resources.ApplyResources(this.tcString12, "tcString12");
			this.tcString12.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString12.FieldName = "String 12";
			this.tcString12.Name = "tcString12";
			// 
			// tcString13
			// 
			resources.ApplyResources(this.tcString13, "tcString13");
			this.tcString13.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString13.FieldName = "String 13";
			this.tcString13.Name = "tcString13";
			// 
			// tcString14
			// 
			resources.ApplyResources(this.tcString14, "tcString14");
			this.tcString14.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString14.FieldName = "String 14";
			this.tcString14.Name = "tcString14";
			// 
			// tcString15
			// 
			resources.ApplyResources(this.tcString15, "tcString15");
			this.tcString15.ColumnEdit = this.repItemTextEditStringValue;
			this.tcString15.FieldName = "String 15";
			this.tcString15.Name = "tcString15";
			// 
			// tcMore
			// 
			resources.ApplyResources(this.tcMore, "tcMore");
			this.tcMore.ColumnEdit = this.repositoryItemTextEdit1;
			this.tcMore.FieldName = "More...";
			this.tcMore.Name = "tcMore";
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// tcTmpId
			// 
			resources.ApplyResources(this.tcTmpId, "tcTmpId");
			this.tcTmpId.FieldName = "treeListColumn1";
			this.tcTmpId.Name = "tcTmpId";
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
			// BacNetMultiStateValueForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.treeList1);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.Controls.Add(this.barDockControl13);
			this.Controls.Add(this.barDockControl14);
			this.Controls.Add(this.barDockControl12);
			this.Controls.Add(this.barDockControl11);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "BacNetMultiStateValueForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemSpinEditReferenceId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemTextEditStringValue)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

	}
}
