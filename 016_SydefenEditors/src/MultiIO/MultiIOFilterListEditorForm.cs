/*
 * Edits a keyed list of MultiIO filter entries in a DevExpress tree list dialog, with one root row
 * per entry. The caller assigns EditValue, which copies the entries, records the highest numeric
 * key and fills the grid through DataFilterEntryListToTreeList. Reading EditValue builds a new
 * list from the grid rows through TreeListToDataFilterEntryList. The toolbar New and Delete
 * handlers change rows and set a modified flag, which the Cancel handler checks before choosing
 * the dialog result. Data type cells hold display strings, and GetStringFromDataType and
 * GetDataTypeFromString map them to and from Type objects, so those two methods and
 * FillRepItemDataType must use identical strings.
 */
using System;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.MultiIO;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.MultiIO
{
	public class MultiIOFilterListEditorForm : DevExpress.XtraEditors.XtraForm
	{
		/// <summary>
		/// Names that GenerateChannelName must avoid when naming a new row. Each non-null EditValue
		/// assignment replaces them, and the getter copies them into its result.
		/// </summary>
		StringList _UnallowedNames = new StringList();

		#region Components
		private System.ComponentModel.IContainer components;
    private BarDockControl barDockControlTop;
		private TreeListColumn tcName;
		private TreeListColumn tcInUse;
		private RepositoryItemTextEdit repItemIpSrc;
		private RepositoryItemComboBox repItemMIOEntry;
    private RepositoryItemComboBox repItemDataType;
		private TreeListColumn tcDataType;
		private TreeList treeList1;
    private RepositoryItemMemoExEdit repItemFilter;
    private BarManager barManager1;
    private Bar bar1;
    private BarButtonItem btnImport;
    private BarButtonItem btnExport;
    private RepositoryItemTextEdit repositoryItemTextEdit1;
    private BarButtonItem _btnNew;
    private BarButtonItem _btnDelete;
    private BarDockControl barDockControlRight;
    private BarDockControl barDockControlLeft;
    private BarDockControl barDockControlBottom;
		private TreeListColumn tcID;
		private BarDockControl barDockControl1;
		private SimpleButton btnOkay;
		private SimpleButton btnCancel;
		private RepositoryItemComboBox repItemFilterType;
    private TreeListColumn tcFilterType;
    private TreeListColumn tcFilterExpression;
		#endregion

		/// <summary>
		/// ID for the next row added with New. The EditValue setter raises it to the highest key
		/// plus one. For keys "0", "3" and "7" it becomes 8. It is never reset, so a second
		/// assignment can only keep it the same or raise it.
		/// </summary>
		int _NextEntryID = 0;
    private TreeListColumn tcCondition;
		private TreeListColumn tcTextSubstitution;



		/// <summary>
		/// Only the New and Delete handlers set this flag. Cell edits do not set it. The Cancel
		/// handler reads it.
		/// </summary>
		bool _Modified = false;
		/// <summary>
		/// The using code needs to set UnallowedNames before setting EditValue,
		/// if he wants to stop the user to enter existing names. 
		/// </summary>
		public MultiIOFilterEntryList EditValue
		{
			set 
			{
        // A null value leaves the grid, the entries and the unallowed names as they were.
        if (value != null)
        {
          // The list is cleared first so entries from an earlier assignment do not carry over.
          _DataFilterData.Clear();
          _DataFilterData.TransportType = value.TransportType;
          foreach (string Key in value.Keys)
          {
            _DataFilterData.Add(Key, value[Key]);
            // Keys must be integer strings, matching the ID.ToString() keys that
            // TreeListToDataFilterEntryList writes. Any other key makes Convert.ToInt32 throw.
            int iID = Convert.ToInt32(Key);
            if (iID > _NextEntryID)
              _NextEntryID = iID;
          }
          // Adds one after the loop so the next ID lies above every existing key.
          _NextEntryID++;
          // This call reads _DataFilterData.TransportType to build the filter type choices, so
          // TransportType must already be copied, as it is above.
          this.DataFilterEntryListToTreeList(_DataFilterData, treeList1);

          _UnallowedNames.Clear();
          if (value.UnallowedNames != null)
            _UnallowedNames.AddRange(value.UnallowedNames);
        }
      }
			get 
			{
				// Builds a new list on each read. Entries come only from the grid rows, and only
				// TransportType is taken from _DataFilterData.
				MultiIOFilterEntryList tdot = new MultiIOFilterEntryList();
				tdot.TransportType = _DataFilterData.TransportType;
				TreeListToDataFilterEntryList(treeList1.Nodes,tdot);

				// UnallowedNames on the result is always a new, non-null list.
				tdot.UnallowedNames = new StringList();
				if(_UnallowedNames!=null)
				{
					tdot.UnallowedNames.AddRange(_UnallowedNames);
				}
				return tdot;
			}
		}

    /// <summary>
    /// Working copy of the assigned entries and their transport type.
    /// </summary>
    MultiIOFilterEntryList _DataFilterData = new MultiIOFilterEntryList();
    /// <summary>
    /// Editor for the expression column. InitializeComponent does not create it, so the constructor
    /// attaches it.
    /// </summary>
    RepositoryItemMultiIOFilterExpressionControl _repItemFilterExpression = new RepositoryItemMultiIOFilterExpressionControl();

    public MultiIOFilterListEditorForm()
		{
			InitializeComponent();

      // This assignment must follow InitializeComponent, because the column object exists only
      // after that call.
      this.tcFilterExpression.ColumnEdit = this._repItemFilterExpression;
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
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MultiIOFilterListEditorForm));
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tcFilterType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.repItemFilterType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
      this.tcFilterExpression = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcCondition = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tcTextSubstitution = new DevExpress.XtraTreeList.Columns.TreeListColumn();
      this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repItemIpSrc = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.repItemMIOEntry = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.repItemFilter = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
      this._btnNew = new DevExpress.XtraBars.BarButtonItem();
      this._btnDelete = new DevExpress.XtraBars.BarButtonItem();
      this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
      this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
      this.btnImport = new DevExpress.XtraBars.BarButtonItem();
			this.btnExport = new DevExpress.XtraBars.BarButtonItem();
			this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemFilterType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemDataType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemIpSrc)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemMIOEntry)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemFilter)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			this.SuspendLayout();
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.barDockControlTop.Manager = null;
			// 
			// treeList1
			// 
			resources.ApplyResources(this.treeList1, "treeList1");
      this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcFilterType,
            this.tcFilterExpression,
            this.tcDataType,
            this.tcCondition,
            this.tcTextSubstitution,
            this.tcInUse,
            this.tcID});
			this.treeList1.Name = "treeList1";
      this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemIpSrc,
            this.repItemMIOEntry,
            this.repItemDataType,
            this.repItemFilter,
            this.repItemFilterType});
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.FieldName = "treeListColumn1";
			this.tcName.Name = "tcName";
			// 
			// tcFilterType
			// 
			resources.ApplyResources(this.tcFilterType, "tcFilterType");
			this.tcFilterType.ColumnEdit = this.repItemFilterType;
			this.tcFilterType.FieldName = "tcFilterType";
			this.tcFilterType.Name = "tcFilterType";
			// 
			// repItemFilterType
			// 
			resources.ApplyResources(this.repItemFilterType, "repItemFilterType");
			this.repItemFilterType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemFilterType.Buttons"))))});
			this.repItemFilterType.Name = "repItemFilterType";
			this.repItemFilterType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repItemFilterType.Validating += new System.ComponentModel.CancelEventHandler(this.repItemFilterType_Validating);
			// 
			// tcFilterExpression
			// 
			resources.ApplyResources(this.tcFilterExpression, "tcFilterExpression");
			this.tcFilterExpression.FieldName = "treeListColumn1";
			this.tcFilterExpression.Name = "tcFilterExpression";
			// 
			// tcDataType
			// 
			resources.ApplyResources(this.tcDataType, "tcDataType");
			this.tcDataType.ColumnEdit = this.repItemDataType;
			this.tcDataType.FieldName = "treeListColumn1";
			this.tcDataType.Name = "tcDataType";
			// 
			// repItemDataType
			// 
			resources.ApplyResources(this.repItemDataType, "repItemDataType");
			this.repItemDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemDataType.Buttons"))))});
			this.repItemDataType.Name = "repItemDataType";
			this.repItemDataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// tcCondition
			// 
			resources.ApplyResources(this.tcCondition, "tcCondition");
			this.tcCondition.FieldName = "tcCondition";
			this.tcCondition.Name = "tcCondition";
			// 
			// tcTextSubstitution
			// 
			resources.ApplyResources(this.tcTextSubstitution, "tcTextSubstitution");
			this.tcTextSubstitution.FieldName = "tcTextSubstitution";
			this.tcTextSubstitution.Name = "tcTextSubstitution";
			// 
			// tcInUse
			// 
			resources.ApplyResources(this.tcInUse, "tcInUse");
			this.tcInUse.FieldName = "treeListColumn1";
			this.tcInUse.Name = "tcInUse";
			// 
			// tcID
			// 
			resources.ApplyResources(this.tcID, "tcID");
			this.tcID.FieldName = "tcID";
			this.tcID.Name = "tcID";
			// 
			// repItemIpSrc
			// 
			resources.ApplyResources(this.repItemIpSrc, "repItemIpSrc");
			this.repItemIpSrc.Name = "repItemIpSrc";
			// 
			// repItemMIOEntry
			// 
			resources.ApplyResources(this.repItemMIOEntry, "repItemMIOEntry");
			this.repItemMIOEntry.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemMIOEntry.Buttons"))))});
			this.repItemMIOEntry.Name = "repItemMIOEntry";
			this.repItemMIOEntry.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// repItemFilter
			// 
			resources.ApplyResources(this.repItemFilter, "repItemFilter");
			this.repItemFilter.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repItemFilter.Buttons"))))});
			this.repItemFilter.Name = "repItemFilter";
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
			this.barManager1.DockControls.Add(this.barDockControl1);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.btnImport,
            this.btnExport,
            this._btnNew,
            this._btnDelete});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 10;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this._btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this._btnDelete)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableClose = true;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.RotateWhenVertical = false;
			this.bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar1, "bar1");
			// 
			// _btnNew
			// 
			resources.ApplyResources(this._btnNew, "_btnNew");
			this._btnNew.Id = 8;
			this._btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("_btnNew.ImageOptions.Image")));
			this._btnNew.Name = "_btnNew";
			this._btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._btnNew_ItemClick);
			// 
			// _btnDelete
			// 
			resources.ApplyResources(this._btnDelete, "_btnDelete");
			this._btnDelete.Id = 9;
			this._btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("_btnDelete.ImageOptions.Image")));
			this._btnDelete.Name = "_btnDelete";
			this._btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this._btnDelete_ItemClick);
			// 
			// barDockControl1
			// 
			this.barDockControl1.CausesValidation = false;
			resources.ApplyResources(this.barDockControl1, "barDockControl1");
			this.barDockControl1.Manager = this.barManager1;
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
			// btnImport
			// 
			resources.ApplyResources(this.btnImport, "btnImport");
			this.btnImport.Id = 4;
			this.btnImport.Name = "btnImport";
			// 
			// btnExport
			// 
			resources.ApplyResources(this.btnExport, "btnExport");
			this.btnExport.Id = 5;
			this.btnExport.Name = "btnExport";
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			// 
			// btnOkay
			// 
			resources.ApplyResources(this.btnOkay, "btnOkay");
			this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOkay.Name = "btnOkay";
			this.btnOkay.Click += new System.EventHandler(this.btnOkay_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// MultiIOFilterListEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.treeList1);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControl1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "MultiIOFilterListEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemFilterType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemDataType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemIpSrc)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemMIOEntry)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repItemFilter)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		#region ValueHelpers

		/// <summary>
		/// Rebuilds treeList1 from the entries. It first resets both combo lists, then appends one
		/// root row per entry.
		/// </summary>
		public void DataFilterEntryListToTreeList(MultiIOFilterEntryList dfd, TreeList tl)
		{
			treeList1.Nodes.Clear();
			treeList1.SuspendLayout();

      // Rebuilt on every fill, because the choices depend on the current transport type.
      this.repItemFilterType.Items.Clear();

      // Special case because SNMP uses less FilterType entries
      if (this._DataFilterData.TransportType == MultiIOTransportTypes.SNMP)
      { 
        this.repItemFilterType.Items.Add(MultiIOFilterTypes.OID.ToString());
        this.repItemFilterType.Items.Add(MultiIOFilterTypes.XPath.ToString());
      }
      else
      { 
			  // Transports other than SNMP get every MultiIOFilterTypes name, in enum declaration
			  // order.
			  string[] names = Enum.GetNames(typeof(MultiIOFilterTypes));
        foreach(string Name in names)
        {
          this.repItemFilterType.Items.Add(Name);
        }
      }

			FillRepItemDataType();

			foreach(MultiIOFilterEntry  ide in dfd.Values)
			{
				// The array order must match the column order given to Columns.AddRange: name,
				// filter type, expression, data type, condition, text substitution, in use, ID.
				// The expression cell carries the filter type as well, and a data type with no
				// mapping shows as an empty string.
				treeList1.AppendNode(new object[] {
          ide.Name,
          ide.FilterType.ToString(),
          new RepItemFilterExpressionEditValueData(ide.FilterType, ide.FilterExpression),
          GetStringFromDataType(ide.TypeToConvert),
					ide.Condition,
          ide.TextSubstitution,
					ide.GetInUse(),
					ide.ID }, -1);
			}
			// Layout is resumed only after all rows are appended, so the grid lays out once.
			treeList1.ResumeLayout();
			treeList1.Refresh();
		}


		/// <summary>
		/// Reads only the given nodes and not their children, and adds one entry per node keyed by
		/// its ID. If any cast or parse in a row throws, the error is logged and that row is left
		/// out of the result.
		/// </summary>
		public void TreeListToDataFilterEntryList(TreeListNodes nodes, MultiIOFilterEntryList dfd)
		{
			foreach(TreeListNode node in nodes)
			{
				MultiIOFilterEntry  ide = new MultiIOFilterEntry();

				try	
				{
					ide.Name = 										   (string)node.GetValue(tcName.AbsoluteIndex);
          // Enum.Parse throws if the cell text is not an enum name, so the whole row is then
          // dropped.
          ide.FilterType =							(MultiIOFilterTypes)Enum.Parse(typeof(MultiIOFilterTypes),(string)node.GetValue(tcFilterType.AbsoluteIndex));
          ide.FilterExpression =               ((RepItemFilterExpressionEditValueData)node.GetValue(tcFilterExpression.AbsoluteIndex)).Expression;
          // A display string that is not recognised gives a null TypeToConvert instead of an
          // exception.
          ide.TypeToConvert =         GetDataTypeFromString((string)node.GetValue(tcDataType.AbsoluteIndex));
					ide.Condition =									   (string)node.GetValue(tcCondition.AbsoluteIndex);
          ide.TextSubstitution =                             (string)node.GetValue(tcTextSubstitution.AbsoluteIndex);
					ide.SetInUse(			  (bool)node.GetValue(tcInUse.AbsoluteIndex));
					ide.ID =							(int)node.GetValue(tcID.AbsoluteIndex);
					// The key is the ID as text, which the EditValue setter parses back with
					// Convert.ToInt32.
					dfd.Add(ide.ID.ToString(),ide);
				}
				catch(Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
				}
			}
		}


		/// <summary>
		/// Each string here must appear exactly the same in both converters. A string found only
		/// here would convert to a null type when saved.
		/// </summary>
		private void FillRepItemDataType()
		{
			repItemDataType.Items.Clear();
      repItemDataType.Items.Add(typeof(string).Name);
			repItemDataType.Items.Add(typeof(bool).Name);
			repItemDataType.Items.Add("DPT 1.* Boolean (EIS 01)");
			repItemDataType.Items.Add("DPT 2.* 1-BitControlled (EIS 08)");
			repItemDataType.Items.Add("DPT 3.* 3-BitControlled (EIS 02)");
			repItemDataType.Items.Add("DPT 5.* 8-Bit Unsigned Value (EIS 06)");
			repItemDataType.Items.Add("DPT 6.10 8-Bit Signed Value (EIS 14)");
			repItemDataType.Items.Add("DPT 6.20 Status with Mode");
			repItemDataType.Items.Add("DPT 7.* 2-Byte Unsigned Value (EIS 10)");
			repItemDataType.Items.Add("DPT 8.* 2-Byte Signed Value (EIS 10 signed)");
      repItemDataType.Items.Add("DPT 9.* 2-Byte Float Value (EIS 05)");
			repItemDataType.Items.Add("DPT 10.* Time (EIS 03)");
			repItemDataType.Items.Add("DPT 11.* Date (EIS 04)");
			repItemDataType.Items.Add("DPT 12.* 4-Byte Unsigned Value (EIS 11)");
			repItemDataType.Items.Add("DPT 13.* 4-Byte Signed Value (EIS 11) signed");
			repItemDataType.Items.Add("DPT 14.* 4-Byte Float Value (EIS 09)");
			repItemDataType.Items.Add("DPT 15.* Access");
			repItemDataType.Items.Add("DPT 16.* String");
			repItemDataType.Items.Add("DPT 29.* 8-Byte Signed Value");
			repItemDataType.Items.Add("DPT 212.100 3x16 Bit Signed Float");
			repItemDataType.Items.Add("DPT 239.001 Prioritised Scene Control");
      repItemDataType.Items.Add("String Extended");
			repItemDataType.Items.Add("Byte array");
		}

		/// <summary>
		/// Converts the combobox string to the type of DataPoint.
		/// </summary>
		/// <param name="sTypeName">string of typename</param>
		/// <returns>Type of the DataPoint</returns>
		private Type GetDataTypeFromString(string sTypeName)
		{
			// Uses exact, case-sensitive comparisons against the display strings. A string with no
			// match, including an empty one, returns null.
			if(sTypeName==typeof(string).Name)
				return typeof(string);
			if(sTypeName==typeof(bool).Name)
				return typeof(bool);
			if(sTypeName=="DPT 2.* 1-BitControlled (EIS 08)")
				return typeof(DataPoint1BitControlledValue);
			if(sTypeName=="DPT 3.* 3-BitControlled (EIS 02)")
				return typeof(DataPoint3BitControlledValue);
			if(sTypeName=="DPT 9.* 2-Byte Float Value (EIS 05)")
				return typeof(DataPoint2OctetFloatValue);
			if(sTypeName=="DPT 8.* 2-Byte Signed Value (EIS 10 signed)")
				return typeof(DataPoint2OctetSignedValue);
			if(sTypeName=="DPT 7.* 2-Byte Unsigned Value (EIS 10)")
				return typeof(DataPoint2OctetUnsignedValue);
			if(sTypeName=="DPT 6.10 8-Bit Signed Value (EIS 14)")
				return typeof(DataPoint8BitSignedValue);
			if(sTypeName=="DPT 5.* 8-Bit Unsigned Value (EIS 06)")
				return typeof(DataPoint8BitUnsignedValue);
			if(sTypeName=="DPT 14.* 4-Byte Float Value (EIS 09)")
				return typeof(DataPoint4OctetFloatValue);
			if(sTypeName=="DPT 13.* 4-Byte Signed Value (EIS 11) signed")
				return typeof(DataPoint4OctetSignedValue);
			if(sTypeName=="DPT 12.* 4-Byte Unsigned Value (EIS 11)")
				return typeof(DataPoint4OctetUnsignedValue);
			if(sTypeName=="DPT 29.* 8-Byte Signed Value")
				return typeof(DataPoint8OctetSignedValue);
			if(sTypeName=="DPT 1.* Boolean (EIS 01)")
				return typeof(DataPointBooleanValue);
			if(sTypeName=="Byte array")
				return typeof(DataPointByteArrayValue);
			if(sTypeName=="DPT 16.* String")
				return typeof(DataPointStringValue);
			if(sTypeName=="DPT 11.* Date (EIS 04)")
				return typeof(DataPointDateValue);
			if(sTypeName=="DPT 10.* Time (EIS 03)")
				return typeof(DataPointTimeValue);
			if(sTypeName=="DPT 239.001 Prioritised Scene Control")
				return typeof(DataPointPSCValue);
			if(sTypeName=="DPT 6.20 Status with Mode")
				return typeof(DataPointStatusWithModeValue);
			if(sTypeName=="DPT 15.* Access")
				return typeof(DataPointAccessValue);
			if(sTypeName=="DPT 212.100 3x16 Bit Signed Float")
				return typeof(DataPoint3x16BitSignedFloatValue);
			if(sTypeName=="String Extended")
				return typeof(DataPointStringExtendedValue);

			return null;
		}

		/// <summary>
		/// Converts the Type of a DataPoint to a user friend string representation used by combobox.
		/// </summary>
		private string GetStringFromDataType(Type DataType)
		{
			// The inverse of GetDataTypeFromString. A type with no entry here, or null, gives an
			// empty string, which matches no combo item.
			if(DataType==typeof(string))
				return typeof(string).Name;
			if(DataType==typeof(bool))
				return typeof(bool).Name;
			if(DataType==typeof(DataPoint1BitControlledValue))
				return "DPT 2.* 1-BitControlled (EIS 08)";
			if(DataType==typeof(DataPoint3BitControlledValue))
				return "DPT 3.* 3-BitControlled (EIS 02)";
			if(DataType==typeof(DataPoint2OctetFloatValue))
				return "DPT 9.* 2-Byte Float Value (EIS 05)";
			if(DataType==typeof(DataPoint2OctetSignedValue))
				return "DPT 8.* 2-Byte Signed Value (EIS 10 signed)";
			if(DataType==typeof(DataPoint2OctetUnsignedValue))
				return "DPT 7.* 2-Byte Unsigned Value (EIS 10)";
			if(DataType==typeof(DataPoint8BitSignedValue))
				return "DPT 6.10 8-Bit Signed Value (EIS 14)";
			if(DataType==typeof(DataPoint8BitUnsignedValue))
				return "DPT 5.* 8-Bit Unsigned Value (EIS 06)";
			if(DataType==typeof(DataPoint4OctetFloatValue))
				return "DPT 14.* 4-Byte Float Value (EIS 09)";
			if(DataType==typeof(DataPoint4OctetSignedValue))
				return "DPT 13.* 4-Byte Signed Value (EIS 11) signed";
			if(DataType==typeof(DataPoint4OctetUnsignedValue))
				return "DPT 12.* 4-Byte Unsigned Value (EIS 11)";
			if(DataType==typeof(DataPoint8OctetSignedValue))
				return "DPT 29.* 8-Byte Signed Value";
			if(DataType==typeof(DataPointBooleanValue))
				return "DPT 1.* Boolean (EIS 01)";
			if(DataType==typeof(DataPointByteArrayValue))
				return "Byte array";
			if(DataType==typeof(DataPointStringValue))
				return "DPT 16.* String";
			if(DataType==typeof(DataPointDateValue))
				return "DPT 11.* Date (EIS 04)";
			if(DataType==typeof(DataPointTimeValue))
				return "DPT 10.* Time (EIS 03)";
			if(DataType==typeof(DataPointPSCValue))
				return "DPT 239.001 Prioritised Scene Control";
			if(DataType==typeof(DataPointStatusWithModeValue))
				return "DPT 6.20 Status with Mode";
			if(DataType==typeof(DataPointAccessValue))
				return "DPT 15.* Access";
			if(DataType==typeof(DataPoint3x16BitSignedFloatValue))
				return "DPT 212.100 3x16 Bit Signed Float";
			if(DataType==typeof(DataPointStringExtendedValue))
				return "String Extended";

			return string.Empty;
		}
		#endregion

		#region Events
		/// <summary>
		/// Closing with OK comes from the DialogResult that InitializeComponent sets on this
		/// button.
		/// </summary>
		private void btnOkay_Click(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Without changes the dialog closes with Cancel. With changes the user is asked: Yes
		/// closes with Cancel, and any other answer closes with OK.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			if(_Modified)
			{
				DialogResult dr = DataChanged.CheckYesNo(this);
				if(dr==DialogResult.Yes)
				{
					DialogResult = DialogResult.Cancel;
				}
				else
				{
					DialogResult = DialogResult.OK;
				}
			}
			else
				DialogResult = DialogResult.Cancel;
		}
		#endregion

		/// <summary>
		/// Returns the highest ID among the root rows plus one, or 0 when there are no rows. For
		/// IDs 0, 2 and 5 it returns 6.
		/// </summary>
		private int GetNextID()
		{
			int iMax = -1;	// first ID in list is 0
			int actualID = -1;
			if(treeList1.Nodes.Count>0)
			{
				foreach(TreeListNode rtn in treeList1.Nodes)
				{
					actualID = (int)rtn.GetValue(tcID.AbsoluteIndex);
					if(actualID>iMax)
					{
						iMax = actualID;
					}
				}

				iMax++;	// Increment to the next free ID
			}
			else
				iMax = 0;
			return iMax;
		}

		private void _btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			// Builds a default name based on "Filter" that avoids the names already in the name
			// column and the unallowed names.
			string sName = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, "", "Filter", _UnallowedNames, "000");

      // A new row defaults to an OID filter with an empty expression, the string data type, empty
      // condition and substitution, and not in use. Its value order follows the column order.
      TreeListNode tln = treeList1.AppendNode(
        new object[] { 
          sName, // tcName
          MultiIOFilterTypes.OID.ToString(), // MultiIOFilterTypes
          new RepItemFilterExpressionEditValueData(MultiIOFilterTypes.OID, string.Empty), // exp
          typeof(string).Name, // tcDataType
          string.Empty, // tcCondition
          string.Empty, // tcTextSubstitution
          false, // tcInUse
          this._NextEntryID }, // tcID
        null);

      // The counter only grows, so IDs of deleted rows are not reused. With rows 0, 1 and 2 and
      // the counter at 3, deleting row 2 and adding a row gives ID 3, and the next row gets ID 4.
      this._NextEntryID++;

			// Focuses the new row so the user can edit it straight away.
			treeList1.FocusedNode = tln;
			_Modified = true;
		}

		/// <summary>
		/// Removes only the focused row from the grid and does nothing when no row is focused. The
		/// change reaches callers through the EditValue getter.
		/// </summary>
		private void _btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if(treeList1.FocusedNode != null)
			{
				treeList1.Nodes.Remove(treeList1.FocusedNode);
				_Modified = true;
			}
		}

		// Don't allow editing of InUse
		private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
      DevExpress.XtraTreeList.Nodes.TreeListNode tln = treeList1.FocusedNode;
			int iFocColIndex = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;

			// A name cannot be edited while its row is marked in use.
			if(iFocColIndex==tcName.AbsoluteIndex)
			{
				bool bInUse = (bool)tln.GetValue(tcInUse);
				if(bInUse)
				{
					e.Cancel=true;
					return;
				}
			}

			// The InUse column is never editable here. Its value comes only from GetInUse when the
			// grid is filled.
			if(iFocColIndex==tcInUse.AbsoluteIndex)
			{
				e.Cancel=true;
			}
		}

    /// <summary>
    /// Because the filter type determines the expression box, the expression is cleaned up
    /// and takes over the new filter type.
    /// </summary>
    private void repItemFilterType_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
      // The combo's selected text is parsed back into the enum value that the user picked.
      MultiIOFilterTypes newType =  (MultiIOFilterTypes)Enum.Parse(typeof(MultiIOFilterTypes),(string)((ComboBoxEdit)sender).SelectedItem);
      // Reads the expression value of the focused row. Choosing the same type keeps the
      // expression. Choosing a different type stores the new type and empties the expression.
      RepItemFilterExpressionEditValueData editValue = (RepItemFilterExpressionEditValueData)treeList1.FocusedNode.GetValue(tcFilterExpression.AbsoluteIndex);
      if (editValue.Type == newType)
        return;

      editValue.Type = newType;
      editValue.Expression = string.Empty;
    }
  }
}
