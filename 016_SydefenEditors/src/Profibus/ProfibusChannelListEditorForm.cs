/*
 * Shows a list of Profibus channels as editable rows in a DevExpress tree list and returns the
 * edited list when the dialog closes. Setting EditValue clones the incoming channels into a
 * private list, finds the next free ID and fills the tree. Reading EditValue builds a new list
 * from the rows. Enum fields are stored in cells as display strings and converted both ways by
 * paired Get…StringValue and Get…EnumValue methods. The toolbar adds, deletes, imports and exports
 * rows as XML. Validating and ShowingEditor handlers keep bit access and data block consistent
 * with the chosen data type and object type.
 */
#region Using Directives

using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Profibus;
using Sydefen.Definitions.Common;

using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Definitions.IDs;

#endregion

namespace Sydefen.Editors.Profibus
{
    /// <summary>
    /// Editor for the list of Profibus channels.
    /// </summary>
    public class ProfibusChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {
        #region Felder

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraBars.BarManager barManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Bar bar1;
        private DevExpress.XtraBars.BarButtonItem btnNew;
        private DevExpress.XtraBars.BarButtonItem btnDelete;
        private DevExpress.XtraBars.Bar bar2;
        private DevExpress.XtraTreeList.TreeList treeList1;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;

        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private DevExpress.XtraBars.BarButtonItem btnHelp;

        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
        /// <summary>
        /// ID given to the next new row; btnNew and Import raise it after each use, and the
        /// EditValue setter sets it to one above the largest key.
        /// </summary>
        private int _NextEntryID = 0;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;

        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataBlock;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcBitAccess;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxType;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDataBlock;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcRegister;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditRegister;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDirection;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDirection;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxDataType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcCount;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditCount;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditBitAccess;

        /// <summary>
        /// Set only when a row is added or deleted; cell edits and imports leave it unchanged.
        /// btnCancel_Click reads it to decide whether to ask before discarding.
        /// </summary>
        private bool _Modified;

        /// <summary>
        /// Names that name generation must avoid, copied in from the assigned list and handed back
        /// out on every EditValue read.
        /// </summary>
        private StringList _UnallowedNames = new StringList();
        /// <summary>
        /// Clones of the channels from the last EditValue assignment; Import matches imported
        /// channels against this list by data block and register address.
        /// </summary>
        private ProfibusChannelList _ProfibusChannelEntryList = new ProfibusChannelList();

		#endregion

		#region Konstruktor

		/// <summary>
		/// Errors from InitializeComponent are only logged, and construction then continues with
		/// filling the combo boxes.
		/// </summary>
		public ProfibusChannelListEditorForm()
		{
			try
			{
				InitializeComponent();
			}
			catch(Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}

            //spezielle Eintragungen, die nicht in der Resourcen-Datei gepflegt wird
            repositoryItemComboBoxType.Items.Clear();
            // These items are the same InvisibleRes strings that the Get…StringValue methods write
            // into cells, so a loaded value matches a list entry exactly and a picked entry
            // converts back through the Get…EnumValue methods.
            repositoryItemComboBoxType.Items.Add(InvisibleRes.ENUM_PROFIBUS_TYPES_COUNTER);
            repositoryItemComboBoxType.Items.Add(InvisibleRes.ENUM_PROFIBUS_TYPES_DATABLOCK);
            repositoryItemComboBoxType.Items.Add(InvisibleRes.ENUM_PROFIBUS_TYPES_INPUT);
            repositoryItemComboBoxType.Items.Add(InvisibleRes.ENUM_PROFIBUS_TYPES_MERKER);
            repositoryItemComboBoxType.Items.Add(InvisibleRes.ENUM_PROFIBUS_TYPES_OUTPUT);
            repositoryItemComboBoxType.Items.Add(InvisibleRes.ENUM_PROFIBUS_TYPES_TIME);

            repositoryItemComboBoxDirection.Items.Clear();
            repositoryItemComboBoxDirection.Items.Add(InvisibleRes.ENUM_PROFIBUS_DIRECTION_IN);
            repositoryItemComboBoxDirection.Items.Add(InvisibleRes.ENUM_PROFIBUS_DIRECTION_OUT);
            repositoryItemComboBoxDirection.Items.Add(InvisibleRes.ENUM_PROFIBUS_DIRECTION_INOUT);

            repositoryItemComboBoxDataType.Items.Clear();
            repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_BYTE);
            repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_WORD);
            repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_DWORD);
            repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_REAL);
            repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_INT16);
            repositoryItemComboBoxDataType.Items.Add(InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_INT32);

            // Sets the height of the column header row to 20 pixels.
            treeList1.ColumnPanelRowHeight = 20;

        }

		#endregion

		#region Eigenschaften
		/// <summary>
		/// Assigning fills the editor from a cloned copy, and reading builds a fresh list from the
		/// current rows, so the caller's list and the editor never share channel objects.
		/// </summary>
		public ProfibusChannelList EditValue
        {
			get
            {
				// The channels come from the tree rows rather than from _ProfibusChannelEntryList,
				// so the result shows every add, delete, edit and import.
				ProfibusChannelList ssel = new ProfibusChannelList();
				TreeListToProfibusChannelList(this.treeList1.Nodes,ssel);

                // A new StringList is made on each read, so changing the returned names does not
                // change _UnallowedNames.
                ssel.UnallowedNames = new StringList();
                if (_UnallowedNames != null)
                {
                    ssel.UnallowedNames.AddRange(_UnallowedNames);
                }

				return ssel;
			}
      set	
      {
        // A null value is ignored, and the editor keeps whatever it held before.
        if(value!=null)
        {
          _ProfibusChannelEntryList.Clear();
          // Every key must parse as an integer, because Convert.ToInt32 below throws on any other
          // text and the setter has no catch.
          foreach (string key in value.Keys)
          {
            ProfibusChannel channelEntry = value[key];

            // clone to prevent sharing profibus channels between devices
            _ProfibusChannelEntryList.Add(key, (ProfibusChannel)channelEntry.Clone());

            // Keeps the largest key. For keys "1", "4" and "2", _NextEntryID ends at 4 and becomes
            // 5 after the loop. For an empty list it stays at its earlier value, 0 on first use,
            // and becomes 1.
            int id = Convert.ToInt32(key);
            if(id > _NextEntryID)
              _NextEntryID = id;

          }
          // Moves one above the largest key, so a row added next cannot reuse an existing ID.
          _NextEntryID++;

          // The tree is filled from the clones, not from value, so in-place edits to row-backed
          // objects cannot reach the caller's channels.
          ProfibusChannelListToTreeList(_ProfibusChannelEntryList, this.treeList1);

          // Cleared before copying, so each assignment replaces the previous names instead of
          // adding to them.
          _UnallowedNames.Clear();
          if (value.UnallowedNames != null)
          {
              _UnallowedNames.AddRange(value.UnallowedNames);
          }
        }
      }
		}
		#endregion

		#region Methoden
		/// <summary>
		/// Releases the designer's component container along with the form when disposing is true.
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

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Builds the toolbar, the OK and Cancel buttons and the tree list. The order of the
		/// columns added to treeList1 sets each column's AbsoluteIndex, and every object array
		/// passed to AppendNode must follow that order: name, type, data block, register,
		/// direction, data type, count, bit access, in use, SPID, ID. The data block and register
		/// spin editors allow at most 65535 and the count editor allows 1 to 64. The three enum
		/// combo boxes have text editing disabled, so only their list items can be chosen.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProfibusChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new DevExpress.XtraBars.Bar();
            this.treeList1 = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcDataBlock = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditDataBlock = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcRegister = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditRegister = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcDirection = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxDirection = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBoxDataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcCount = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditCount = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcBitAccess = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEditBitAccess = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDataBlock)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRegister)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDirection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBitAccess)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            this.SuspendLayout();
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
            this.btnNew,
            this.btnDelete,
            this.btnHelp,
            this.barButtonItem1,
            this.barButtonItem2});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 7;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
            resources.ApplyResources(this.bar1, "bar1");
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
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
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
            this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
            this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
            this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
            this.barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
            this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // barDockControlTop
            // 
            resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Manager = this.barManager1;
            // 
            // barDockControlBottom
            // 
            resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Manager = this.barManager1;
            // 
            // barDockControlLeft
            // 
            resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Manager = this.barManager1;
            // 
            // barDockControlRight
            // 
            resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Manager = this.barManager1;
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
            this.tcType,
            this.tcDataBlock,
            this.tcRegister,
            this.tcDirection,
            this.tcDataType,
            this.tcCount,
            this.tcBitAccess,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemComboBoxType,
            this.repositoryItemSpinEditDataBlock,
            this.repositoryItemSpinEditRegister,
            this.repositoryItemComboBoxDirection,
            this.repositoryItemComboBoxDataType,
            this.repositoryItemCheckEditBitAccess,
            this.repositoryItemSpinEditCount});
            this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.ColumnEdit = this.repositoryItemTextEdit1;
            this.tcName.FieldName = "treeListColumn1";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemTextEdit1
            // 
            resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            this.repositoryItemTextEdit1.ValidateOnEnterKey = true;
            this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
            // 
            // tcType
            // 
            resources.ApplyResources(this.tcType, "tcType");
            this.tcType.ColumnEdit = this.repositoryItemComboBoxType;
            this.tcType.FieldName = "Type";
            this.tcType.Name = "tcType";
            this.tcType.OptionsColumn.AllowMove = false;
            this.tcType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemComboBoxType
            // 
            resources.ApplyResources(this.repositoryItemComboBoxType, "repositoryItemComboBoxType");
            this.repositoryItemComboBoxType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxType.Buttons"))))});
            this.repositoryItemComboBoxType.Name = "repositoryItemComboBoxType";
            this.repositoryItemComboBoxType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxType.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBoxType_Validating);
            // 
            // tcDataBlock
            // 
            resources.ApplyResources(this.tcDataBlock, "tcDataBlock");
            this.tcDataBlock.ColumnEdit = this.repositoryItemSpinEditDataBlock;
            this.tcDataBlock.FieldName = "DataBlock";
            this.tcDataBlock.Name = "tcDataBlock";
            // 
            // repositoryItemSpinEditDataBlock
            // 
            resources.ApplyResources(this.repositoryItemSpinEditDataBlock, "repositoryItemSpinEditDataBlock");
            this.repositoryItemSpinEditDataBlock.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditDataBlock.Buttons"))))});
            this.repositoryItemSpinEditDataBlock.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.repositoryItemSpinEditDataBlock.Name = "repositoryItemSpinEditDataBlock";
            // 
            // tcRegister
            // 
            resources.ApplyResources(this.tcRegister, "tcRegister");
            this.tcRegister.ColumnEdit = this.repositoryItemSpinEditRegister;
            this.tcRegister.FieldName = "Register";
            this.tcRegister.Name = "tcRegister";
            // 
            // repositoryItemSpinEditRegister
            // 
            resources.ApplyResources(this.repositoryItemSpinEditRegister, "repositoryItemSpinEditRegister");
            this.repositoryItemSpinEditRegister.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditRegister.Buttons"))))});
            this.repositoryItemSpinEditRegister.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.repositoryItemSpinEditRegister.Name = "repositoryItemSpinEditRegister";
            // 
            // tcDirection
            // 
            resources.ApplyResources(this.tcDirection, "tcDirection");
            this.tcDirection.ColumnEdit = this.repositoryItemComboBoxDirection;
            this.tcDirection.FieldName = "Direction";
            this.tcDirection.Name = "tcDirection";
            // 
            // repositoryItemComboBoxDirection
            // 
            resources.ApplyResources(this.repositoryItemComboBoxDirection, "repositoryItemComboBoxDirection");
            this.repositoryItemComboBoxDirection.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDirection.Buttons"))))});
            this.repositoryItemComboBoxDirection.Name = "repositoryItemComboBoxDirection";
            this.repositoryItemComboBoxDirection.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tcDataType
            // 
            resources.ApplyResources(this.tcDataType, "tcDataType");
            this.tcDataType.ColumnEdit = this.repositoryItemComboBoxDataType;
            this.tcDataType.FieldName = "Datatype";
            this.tcDataType.Name = "tcDataType";
            this.tcDataType.OptionsColumn.AllowMove = false;
            this.tcDataType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDataType.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemComboBoxDataType
            // 
            resources.ApplyResources(this.repositoryItemComboBoxDataType, "repositoryItemComboBoxDataType");
            this.repositoryItemComboBoxDataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxDataType.Buttons"))))});
            this.repositoryItemComboBoxDataType.Name = "repositoryItemComboBoxDataType";
            this.repositoryItemComboBoxDataType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBoxDataType.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBoxDataType_Validating);
            // 
            // tcCount
            // 
            resources.ApplyResources(this.tcCount, "tcCount");
            this.tcCount.ColumnEdit = this.repositoryItemSpinEditCount;
            this.tcCount.FieldName = "Count";
            this.tcCount.Name = "tcCount";
            // 
            // repositoryItemSpinEditCount
            // 
            resources.ApplyResources(this.repositoryItemSpinEditCount, "repositoryItemSpinEditCount");
            this.repositoryItemSpinEditCount.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditCount.Buttons"))))});
            this.repositoryItemSpinEditCount.MaxValue = new decimal(new int[] {
            64,
            0,
            0,
            0});
            this.repositoryItemSpinEditCount.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEditCount.Name = "repositoryItemSpinEditCount";
            // 
            // tcBitAccess
            // 
            resources.ApplyResources(this.tcBitAccess, "tcBitAccess");
            this.tcBitAccess.ColumnEdit = this.repositoryItemCheckEditBitAccess;
            this.tcBitAccess.FieldName = "BitAccess";
            this.tcBitAccess.Name = "tcBitAccess";
            // 
            // repositoryItemCheckEditBitAccess
            // 
            resources.ApplyResources(this.repositoryItemCheckEditBitAccess, "repositoryItemCheckEditBitAccess");
            this.repositoryItemCheckEditBitAccess.Name = "repositoryItemCheckEditBitAccess";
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
            // repositoryItemComboBox1
            // 
            resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
            this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
            this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // ProfibusChannelListEditorForm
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
            this.Name = "ProfibusChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDataBlock)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRegister)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDirection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxDataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditBitAccess)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion

		/// <summary>
		/// Appends a channel row that continues from the focused row, using its type, data block,
		/// direction and data type and placing the register just past the focused row's value.
		/// </summary>
		private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// Commits any open cell editor first, so values typed into the focused row are
				// read below and counted during name generation.
				this.treeList1.PostEditor();


                // Passing an empty name asks the helper for a fresh name built from the channel
                // base, avoiding _UnallowedNames and the names already in the name column.
                string name = EditorUtils.GenerateChannelName(this.treeList1, tcName.AbsoluteIndex, "",
                    InvisibleRes.PROFIBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");

                // New rows start with a count of 1, no bit access and a new SharedPropertyID.
                ushort count = 1;
                bool bitaccess = false;

                SharedPropertyID spid = new SharedPropertyID();

                ObjectTypes objectType = ObjectTypes.Merker;
                ValueTypes valueType = ValueTypes.Byte;
                Directions direction = Directions.In;
                ushort startregister = 0;

                //letzten eingegebenRegisterName ermitteln
                //und danach einen neuen initialisieren
                //with address
                try
                {
                    // When no row is focused, GetValue throws on the null node, the catch swallows
                    // it and the defaults above stay: Merker, data block 0, In, Byte.
                    TreeListNode node = this.treeList1.FocusedNode;
                    objectType = GetTypeEnumValue(Convert.ToString(node.GetValue(this.tcType.AbsoluteIndex)));
                    startregister = Convert.ToUInt16(node.GetValue(this.tcDataBlock.AbsoluteIndex));
                    direction = GetDirectionEnumValue(Convert.ToString(node.GetValue(this.tcDirection.AbsoluteIndex)));
                    valueType = GetProfibusDataTypeEnumValue(Convert.ToString(node.GetValue(this.tcDataType.AbsoluteIndex)));
                }
                catch (Exception) { }


                // Read in its own try block, so a failure here does not undo the values read
                // above. If the read fails, address stays -1, which includes a value too large for
                // Int16.
                int address = -1;
                try
                {
                    TreeListNode node = this.treeList1.FocusedNode;
                    address = Convert.ToInt16(node.GetValue(this.tcRegister.AbsoluteIndex));
                }
                catch (Exception) { }

                // The byte width of the focused row's data type sets the gap to the next register.
                // For example, register 10 with Word gives 12, and DWord, Int32 or Real gives 14.
                int registerWidth = 1;
                switch (valueType)
                {
                    case ValueTypes.Byte:
                        registerWidth = 1;
                        break;
                    case ValueTypes.Word:
                    case ValueTypes.Int16:
                        registerWidth = 2;
                        break;
                    case ValueTypes.DWord:
                    case ValueTypes.Int32:
                    case ValueTypes.Real:
                        registerWidth = 4;
                        break;
                }

                // With no focused row, the register becomes -1 + 1 = 0. The values follow the
                // tree's column order, and in-use starts as false.
                TreeListNode newEntry = this.treeList1.AppendNode(new object[] {
																				 name,
                                                                                 GetTypeStringValue(objectType),
                                                                                 startregister, 
                                                                                 address + registerWidth,
                                                                                 GetDirectionStringValue(direction),
                                                                                 GetProfibusDataTypeStringValue(valueType),
																				 count,
																				 bitaccess,
																				 false,
                                                                                 spid,
																				 _NextEntryID}, null);

				// Raised right after use, so consecutive clicks give consecutive IDs.
				_NextEntryID++;


				this.treeList1.FocusedNode =  newEntry;

				// Marks the list changed, so Cancel asks before discarding.
				_Modified = true;

			}
			catch(Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

        /// <summary>
        /// get from the enum value to their talking string values
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        private object GetTypeStringValue(ObjectTypes type)
        {
            // Returns String.Empty for any ObjectTypes value outside the six listed, so that row's
            // type cell shows no combo item.
            string ret = String.Empty;

            switch (type)
            {
                case ObjectTypes.Counter:
                    ret = InvisibleRes.ENUM_PROFIBUS_TYPES_COUNTER;
                    break;
                case ObjectTypes.DataBlock:
                    ret = InvisibleRes.ENUM_PROFIBUS_TYPES_DATABLOCK;
                    break;
                case ObjectTypes.Input:
                    ret = InvisibleRes.ENUM_PROFIBUS_TYPES_INPUT;
                    break;
                case ObjectTypes.Merker:
                    ret = InvisibleRes.ENUM_PROFIBUS_TYPES_MERKER;
                    break;
                case ObjectTypes.Output:
                    ret = InvisibleRes.ENUM_PROFIBUS_TYPES_OUTPUT;
                    break;
                case ObjectTypes.Time:
                    ret = InvisibleRes.ENUM_PROFIBUS_TYPES_TIME;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Any text that matches none of the six strings, including an empty cell, maps to
        /// DataBlock. That differs from the Merker default used for new rows.
        /// </summary>
        private ObjectTypes GetTypeEnumValue(string p)
        {
            ObjectTypes ret = ObjectTypes.DataBlock;

            if (p == InvisibleRes.ENUM_PROFIBUS_TYPES_COUNTER)
            {
                ret = ObjectTypes.Counter;
            }
            else if (p == InvisibleRes.ENUM_PROFIBUS_TYPES_DATABLOCK)
            {
                ret = ObjectTypes.DataBlock;
            }
            else if (p == InvisibleRes.ENUM_PROFIBUS_TYPES_INPUT)
            {
                ret = ObjectTypes.Input;
            }
            else if (p == InvisibleRes.ENUM_PROFIBUS_TYPES_MERKER)
            {
                ret = ObjectTypes.Merker;
            }
            else if (p == InvisibleRes.ENUM_PROFIBUS_TYPES_OUTPUT)
            {
                ret = ObjectTypes.Output;
            }
            else if (p == InvisibleRes.ENUM_PROFIBUS_TYPES_TIME)
            {
                ret = ObjectTypes.Time;
            }
            return ret;
        }


        /// <summary>
        /// get from the enum value to their talking string values
        /// </summary>
        /// <param name="ProfibusDirections"></param>
        /// <returns></returns>
        private object GetDirectionStringValue(Directions ProfibusDirections)
        {
            string ret = String.Empty;

            switch (ProfibusDirections)
            {
                case Directions.In:
                    ret = InvisibleRes.ENUM_PROFIBUS_DIRECTION_IN;
                    break;
                case Directions.Out:
                    ret = InvisibleRes.ENUM_PROFIBUS_DIRECTION_OUT;
                    break;
                case Directions.InOut:
                    ret = InvisibleRes.ENUM_PROFIBUS_DIRECTION_INOUT;
                    break;
            }

            return ret;
        }

        /// <summary>
        /// Text that matches none of the three direction strings maps to In.
        /// </summary>
        private Directions GetDirectionEnumValue(string p)
        {
            Directions ret = Directions.In;

            if (p == InvisibleRes.ENUM_PROFIBUS_DIRECTION_IN)
            {
                ret = Directions.In;
            }
            else if (p == InvisibleRes.ENUM_PROFIBUS_DIRECTION_OUT)
            {
                ret = Directions.Out;
            }
            else if (p == InvisibleRes.ENUM_PROFIBUS_DIRECTION_INOUT)
            {
                ret = Directions.InOut;
            }
            return ret;
        }

        /// <summary>
        /// Text that matches none of the six data type strings maps to Byte, which the bit-access
        /// checks treat as allowing bit access.
        /// </summary>
        private ValueTypes GetProfibusDataTypeEnumValue(string sValue)
        {
            ValueTypes ret = ValueTypes.Byte;

            if (sValue == InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_BYTE)
            {
                ret = ValueTypes.Byte;
            }
            else if (sValue == InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_WORD)
            {
                ret = ValueTypes.Word;
            }
            else if (sValue == InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_DWORD)
            {
                ret = ValueTypes.DWord;
            }
            else if (sValue == InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_REAL)
            {
                ret = ValueTypes.Real;
            }
            else if (sValue == InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_INT16)
            {
                ret = ValueTypes.Int16;
            }
            else if (sValue == InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_INT32)
            {
                ret = ValueTypes.Int32;
            }
            return ret;
        }

        /// <summary>
        /// Inverse of GetProfibusDataTypeEnumValue. It returns an empty string for any ValueTypes
        /// value outside the six listed.
        /// </summary>
        private string GetProfibusDataTypeStringValue(ValueTypes dataType)
        {
            string ret = string.Empty;

            switch (dataType)
            {
                case ValueTypes.Byte:
                    ret = InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_BYTE;
                    break;
                case ValueTypes.Word:
                    ret = InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_WORD;
                    break;
                case ValueTypes.DWord:
                    ret = InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_DWORD;
                    break;
                case ValueTypes.Real:
                    ret = InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_REAL;
                    break;
                case ValueTypes.Int16:
                    ret = InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_INT16;
                    break;
                case ValueTypes.Int32:
                    ret = InvisibleRes.ENUM_PROFIBUS_VALUE_TYPE_INT32;
                    break;
            }

            return ret;
        }

        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// Removes only the focused row. With nothing focused the click does nothing and
				// the modified flag stays false.
				if(this.treeList1.FocusedNode != null)
				{
					this.treeList1.Nodes.Remove(this.treeList1.FocusedNode);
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
        /// Converts each top-level row into a new ProfibusChannel and adds it to ssel keyed by the
        /// ID's string form. Child nodes are not visited.
        /// </summary>
        public void TreeListToProfibusChannelList(TreeListNodes nodes, ProfibusChannelList ssel)
        {

            // Each row is converted inside its own try block, so a row that fails to convert is
            // logged and left out while the remaining rows are still added.
            foreach (TreeListNode node in nodes)
            {
                ProfibusChannel item = new ProfibusChannel();
                try
                {
                    // A null name cell leaves the ProfibusChannel's default name in place.
                    string name = (string)node.GetValue(this.tcName.AbsoluteIndex);
                    if (name != null)
                        item.Name = name;

                    item.Type = GetTypeEnumValue(Convert.ToString(node.GetValue(tcType.AbsoluteIndex)));
                    item.DatenBaustein = Convert.ToUInt16(node.GetValue(this.tcDataBlock.AbsoluteIndex));
                    item.RegisterAddress = Convert.ToUInt16(node.GetValue(this.tcRegister.AbsoluteIndex));
                    item.Direction = GetDirectionEnumValue(Convert.ToString(node.GetValue(this.tcDirection.AbsoluteIndex)));
                    item.DataType = GetProfibusDataTypeEnumValue(Convert.ToString(node.GetValue(this.tcDataType.AbsoluteIndex)));
                    // Convert.ToByte throws above 255; the count spin editor keeps values between
                    // 1 and 64.
                    item.Count = Convert.ToByte(node.GetValue(this.tcCount.AbsoluteIndex));
                    item.BitAccess = Convert.ToBoolean(node.GetValue(this.tcBitAccess.AbsoluteIndex));

                    // These are direct casts, so the SPID cell must hold a SharedPropertyID and
                    // the ID cell a boxed int, as btnNew and ProfibusChannelListToTreeList store
                    // them. Any other stored type throws and drops the row.
                    item.SPID = (SharedPropertyID)node.GetValue(this.tcSPID.AbsoluteIndex);
                    item.ID = (int)node.GetValue(this.tlcID.AbsoluteIndex);

                    // Rows are added in tree order, so the list key comes from the ID column and
                    // not from the row position.
                    ssel.Add(item.ID.ToString(), item);

                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Replaces every row in treeList1 with the channels of ssel, sorted with
        /// CompareStringsWithDigits so that the row order does not depend on key order.
        /// </summary>
        public void ProfibusChannelListToTreeList(ProfibusChannelList ssel, TreeList tl)
        {
            // Cleared first, so calling this again replaces the rows instead of appending to them.
            treeList1.Nodes.Clear();

            treeList1.SuspendLayout();

            // The channels are copied into an ArrayList so the comparer can sort them before any
            // row is appended.
            ArrayList ssorted = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                ProfibusChannel ir = ssel[key];
                ssorted.Add(ir);
            }

            IComparer myComparer = new Utils.Sorting.CompareStringsWithDigits();
            ssorted.Sort(myComparer);

            for (int i = 0; i < ssorted.Count; i++)
            {
                ProfibusChannel ir = (ProfibusChannel)ssorted[i];
                // Appended at the root with parent -1. Enums are stored as display strings, and
                // the in-use column comes from GetInUse.
                TreeListNode newEntry = treeList1.AppendNode(new object[] {
																			  ir.Name,
                                                                              GetTypeStringValue(ir.Type),
																			  ir.DatenBaustein,
																			  ir.RegisterAddress,
																			  GetDirectionStringValue(ir.Direction),
																			  GetProfibusDataTypeStringValue(ir.DataType),
																			  ir.Count,
																			  ir.BitAccess,
																			  ir.GetInUse(),
                                                                              ir.SPID,
																			  ir.ID}, -1);


            }

            treeList1.ResumeLayout();

            treeList1.Refresh();

        }

		/// <summary>
		/// After changes, a Yes answer from DataChanged.CheckYesNo closes with Cancel and drops the
		/// edits; any other answer closes with OK, so the caller still reads EditValue. Without
		/// changes the dialog closes with Cancel.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{

				if(_Modified)
				{
					DialogResult res = DataChanged.CheckYesNo(this);
					if(res == DialogResult.Yes)
						DialogResult = DialogResult.Cancel;
					else
						DialogResult = DialogResult.OK;
				}
				else
					DialogResult = DialogResult.Cancel;
			}
			catch(Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				// The typed name goes through the same helper as new rows, and its result replaces
				// the text, so the helper decides the final name. e.Cancel is never set, so this
				// handler never keeps the editor open.
				string name = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
				((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, name,
                    InvisibleRes.PROFIBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");
			}
			catch(Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}

		}

		private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
            
		}

		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Import();
		}

		private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Export();
		}

        /// <summary>
        /// exports all channel entries in the editor
        /// </summary>
        private void Export()
        {
            // Nothing is written unless the user confirms a file name.
            SaveFileDialog saveFileDlg;
            saveFileDlg = new SaveFileDialog();
            saveFileDlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
            saveFileDlg.DefaultExt = "xml";
            if (saveFileDlg.ShowDialog() == DialogResult.OK)
            {
                // Built from the rows the same way the EditValue getter builds its result, so the
                // file holds the channels as currently edited.
                ProfibusChannelList ssel = new ProfibusChannelList();
                TreeListToProfibusChannelList(this.treeList1.Nodes, ssel);

                TextWriter writer = null;

                try
                {
                    writer = new StreamWriter(saveFileDlg.FileName);
                    // The serializer uses the list's runtime type, which Import also uses when
                    // reading the file back.
                    XmlSerializer s = new XmlSerializer(ssel.GetType());
                    s.Serialize(writer, ssel);
                }
                catch (Exception exc)
                {
                    // Write failures show the full exception text to the user and are logged, and
                    // the finally block still closes the writer.
                    MsgBoxes.Error(exc.ToString());
                    SimpleTrace.Error("Profibus Channel Editor: Error exporting channels/events." + exc.ToString());

                }
                finally
                {
                    if (writer != null)
                        writer.Close();
                }
            }
        }

        /// <summary>
        /// imports the channel entries and keeps SPID and ID of
        /// already existing channels with the same address
        /// </summary>
        private void Import()
        {
            // Replaces the rows with channels read from an XML file. The IDs and SPIDs are carried
            // over from loaded channels at the same address.
            TextReader reader = null;
            OpenFileDialog openFileDlg = new OpenFileDialog();
            ProfibusChannelList newDev = new ProfibusChannelList();

            openFileDlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
            openFileDlg.DefaultExt = "xml";
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    reader = new StreamReader(openFileDlg.FileName);
                    XmlSerializer s = new XmlSerializer(newDev.GetType());
                    // The file is read before _NextEntryID is reset, so a file that fails to read
                    // leaves the ID counter and the rows unchanged.
                    newDev = (ProfibusChannelList)s.Deserialize(reader);

                    // find highest channel or event entry
                    _NextEntryID = 1;
                    // The next ID becomes one above the highest imported or loaded ID, so it is at least 1.
                    // For example, imported IDs 3, 7 and 5 give 8. The numbering takes both the
                    // file and the list that was loaded before into account.
                    foreach (ProfibusChannel ch in newDev.Values)
                    {
                        if (ch.ID >= _NextEntryID)
                            _NextEntryID = ch.ID + 1;
                    }
                    // _ProfibusChannelEntryList holds the channels from the last EditValue
                    // assignment; Import does not update it.
                    foreach (ProfibusChannel ch in this._ProfibusChannelEntryList.Values)
                    {
                        if (ch.ID >= _NextEntryID)
                            _NextEntryID = ch.ID + 1;
                    }


                    // search for the address in the list
                    foreach (ProfibusChannel ch in newDev.Values)
                    {
                        // The first loaded channel with the same data block and register address
                        // wins. Two imported channels at the same address both take that one
                        // channel's ID and SPID.
                        ProfibusChannel chSaved = null;

                        foreach (ProfibusChannel chSearch in this._ProfibusChannelEntryList.Values)
                        {
                            // channel used again and previous configuration saved
                            // data block and register address have to be equal

                            if (ch.DatenBaustein == chSearch.DatenBaustein && ch.RegisterAddress == chSearch.RegisterAddress)
                            {
                                chSaved = chSearch;
                                break;
                            }
                        }

                        // A match keeps the loaded channel's identity, so settings tied to its
                        // SPID and ID stay attached.
                        if (chSaved != null)
                        {
                            ch.SetSPID(chSaved.GetSPID());
                            ch.ID = chSaved.ID;
                        }
                        else
                        {
                            // set invalid SPID, must be set later
                            ch.SetSPID(new SharedPropertyID());
                            // Unmatched channels get fresh IDs above every ID in the file and the
                            // loaded list, each one higher than the last.
                            ch.ID = this._NextEntryID++;
                        }
                    
                    }
                    // The tree then shows only the imported channels, so rows that are not in the
                    // file disappear.
                    ProfibusChannelListToTreeList(newDev, this.treeList1);
                }
                catch(Exception exc)
                {
                    // Import failures are only logged and no message is shown, unlike Export.
                    SimpleTrace.Error("Profibus Channel Editor - Error importing channels: " + exc.Message);
                }
                finally
                {
                    if (reader != null)
                        reader.Close();
                }
            }
        }

        /// <summary>
        /// When the chosen data type is not Byte, Word or DWord, bit access on the focused row is
        /// cleared. Together with treeList1_ShowingEditor this keeps bit access set only for those
        /// three types.
        /// </summary>
        private void repositoryItemComboBoxDataType_Validating(object sender, CancelEventArgs e)
        {
            TreeListNode node = this.treeList1.FocusedNode;

            ValueTypes type = GetProfibusDataTypeEnumValue(
                        Convert.ToString(((DevExpress.XtraEditors.ComboBoxEdit)sender).EditValue));

            bool availableBitaccess = (type == ValueTypes.Byte ||
                type == ValueTypes.Word || type == ValueTypes.DWord);

            if (!availableBitaccess)
            {
                node.SetValue(this.tcBitAccess, false);
            }
        }

        /// <summary>
        /// When the chosen object type is not DataBlock, the data block cell of the focused row is
        /// reset to 0.
        /// </summary>
        private void repositoryItemComboBoxType_Validating(object sender, CancelEventArgs e)
        {
            TreeListNode node = this.treeList1.FocusedNode;

            ObjectTypes type = GetTypeEnumValue(
                        Convert.ToString(((DevExpress.XtraEditors.ComboBoxEdit)sender).EditValue));

            if (type != ObjectTypes.DataBlock)
            {
                node.SetValue(this.tcDataBlock, 0);
            }
        }

        /// <summary>
        /// Blocks opening a cell editor that the row's current values rule out. The bit access cell
        /// opens only for Byte, Word or DWord, and the data block cell only for the DataBlock type.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
        {
            TreeListNode node = this.treeList1.FocusedNode;
            int colNo = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;

            // Both values are read from the row's stored cells, so a combo change counts only
            // after its Validating handler has run and the value is posted.
            ValueTypes type = GetProfibusDataTypeEnumValue(Convert.ToString(node.GetValue(tcDataType.AbsoluteIndex)));
            ObjectTypes oType = GetTypeEnumValue(Convert.ToString(node.GetValue(tcType.AbsoluteIndex)));

            bool availableBitaccess = (type == ValueTypes.Byte || type == ValueTypes.Word || type == ValueTypes.DWord);

            if (colNo == tcBitAccess.AbsoluteIndex && !availableBitaccess)
            {
                e.Cancel = true;
            }

            // Both checks run independently, and either one can cancel; all other columns always
            // open.
            if (colNo == tcDataBlock.AbsoluteIndex && oType != ObjectTypes.DataBlock)
            {
                e.Cancel = true;
            }
        }

        #endregion


    }
}
