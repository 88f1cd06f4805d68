/*
 * Edits a list of Modbus channels as rows of one flat DevExpress tree list whose sixteen columns
 * hold each channel's fields by position. The EditValue setter clones the incoming
 * ModbusChannelList into _ModbusChannelEntryList and fills the tree from it; the getter builds a
 * fresh list from the tree rows, so edits live only in tree cells until EditValue is read.
 * Function and data type cells hold InvisibleRes display strings, which four lookup methods turn
 * into enums and back. Toolbar actions add, delete, import, merge-import and export rows, while
 * ShowingEditor, HandleFunctionChanged and the validating handlers keep each row's editable cells
 * consistent with its function. _NextEntryID hands out channel IDs and is raised past the IDs the
 * form has seen.
 */
namespace Sydefen.Editors.Modbus
{
	using System;
	using System.Windows.Forms;
	using System.IO;
	using System.Xml.Serialization;
	using DevExpress.XtraEditors;
	using System.Collections.Generic;
	using Sydefen.Definitions.Modbus;

	public partial class ModbusChannelListEditorForm : DevExpress.XtraEditors.XtraForm
    {
		/// <summary>
		/// The bar manager owns the top toolbar and its six buttons; the four dock controls are the
		/// form edges it can dock bars into.
		/// </summary>
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// bar1 is the manager's main menu and carries every toolbar button, including the hidden
		/// help button.
		/// </summary>
		private DevExpress.XtraBars.Bar bar1;
		private DevExpress.XtraBars.BarButtonItem btnNew;
		private DevExpress.XtraBars.BarButtonItem btnDelete;
		private DevExpress.XtraBars.Bar bar2;
		/// <summary>
		/// Holds one root node per channel. Every AppendNode call passes its values as an object
		/// array in the column order set in InitializeComponent (name, device ID, address, data
		/// type, count, function, factor, offset, min, max, unit, null-on-read-error,
		/// trigger-write-all, in use, SPID, ID), so adding or moving a column means changing each
		/// of those arrays.
		/// </summary>
		private DevExpress.XtraTreeList.TreeList treeList1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
		/// <summary>
		/// Closes the dialog with DialogResult.OK through its designer setting, with no handler;
		/// the tree content only becomes a channel list when EditValue is read.
		/// </summary>
		private SimpleButton btnOkay;
		private SimpleButton btnCancel;
		/// <summary>
		/// The cell holds the SharedPropertyID object itself, not its text, so it can be cast
		/// straight back when the row is converted.
		/// </summary>
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
		/// <summary>
		/// Next ID for a new channel. The EditValue setter puts it one past the largest key, btnNew
		/// and the merge import post-increment it, and DoImport recomputes it from imported and
		/// loaded IDs.
		/// </summary>
		private long _NextEntryID = 0;
		/// <summary>
		/// Names that generated or renamed channel names must avoid, passed to GenerateChannelName;
		/// filled from the list given to EditValue and copied into every list the getter returns.
		/// </summary>
		private Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();
		/// <summary>
		/// Set by btnNew and btnDelete; btnCancel_Click reads it to decide whether to ask before
		/// closing.
		/// </summary>
		private bool _Modified = false;
		private DevExpress.XtraBars.BarButtonItem btnHelp;
		/// <summary>
		/// Holds the channel ID, whose text becomes the key of the channel in lists built from the
		/// tree.
		/// </summary>
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceID;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDeviceId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditRegisterAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress16bit;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunctionType;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
		/// <summary>
		/// Offers every data type string; its Validating handler refuses choices that
		/// DataTypeAllowed rejects for the row's function.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_DataType;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcNumberOf;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNoOfRegisters;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFactor;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditFactor;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcUnit;
		/// <summary>
		/// Clone of the list last given to EditValue. Tree edits never update it, so DoImport
		/// matches imported channels against the channels as first loaded, not against the rows
		/// currently shown.
		/// </summary>
		private Sydefen.Definitions.Modbus.ModbusChannelList _ModbusChannelEntryList = new Sydefen.Definitions.Modbus.ModbusChannelList();
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditUnit;
		/// <summary>
		/// Typing is disabled for this editor in the designer, so a function cell can only receive
		/// one of the strings added in the constructor.
		/// </summary>
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Function;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcNullOnReadError;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_NullOnReadError;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcOffset;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditOffset;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcTriggerWriteAll;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportAndAdd;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMinValidValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMaxValidValue;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;

        /// <summary>
        /// Builds the controls, then fills both combo editors with InvisibleRes display strings.
        /// Cells store these strings and the lookup methods compare them with ==, so a string added
        /// here must also appear in the matching enum and string lookup methods, or rows using it
        /// fall back to the lookup defaults.
        /// </summary>
        public ModbusChannelListEditorForm ()
		{
			
			#region setup form

			#region GUI

			// If InitializeComponent throws, the error is only traced and construction goes on to
			// the combo setup below.
			try
			{
				InitializeComponent();
			}
			catch (System.Exception lException)
			{
				Sydefen.Definitions.SimpleTrace.Error (lException.ToString());
			}


			#endregion

			#region MultiChannel

			//Format Combobox Multichannel
			repositoryItemComboBox_Function.Items.Clear();
			// Item order sets only the drop-down order; mapping to the enum goes by exact text,
			// not by index.
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_READ_COILS);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_READ_DISCRETE_INPUTS);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_READ_HOLDING_REGISTERS);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_READ_INPUT_REGISTERS);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_COIL);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_REGISTER);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_COILS);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_REGISTERS);

			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINLE_COIL_RW_ACCESS);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTIPLE_COILS_RW_ACCESS);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_WO_BIT_ACCESS);
			repositoryItemComboBox_Function.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS);
			
			//Format Combobox data type
			repositoryItemComboBox_DataType.Items.Clear();
			// Every data type is offered for every function; ShowingEditor,
			// repositoryItemComboBox2_Validating and HandleFunctionChanged narrow the choice per
			// row.
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA);

			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA);
			
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA);

			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA);
			
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA);
			
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA);
			
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA);
			
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED);

			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP);
			repositoryItemComboBox_DataType.Items.Add (Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME);

			
			#endregion

			#endregion

			// Set after InitializeComponent, so this height wins over any value applied from
			// resources.
			treeList1.ColumnPanelRowHeight = 20;
		}

		/// <summary>
		/// The getter converts the tree on each read and returns a new list every time, leaving out
		/// rows whose cells fail to convert. The setter stores clones of the given channels, not
		/// the caller's objects, and then rebuilds the tree.
		/// </summary>
		public Sydefen.Definitions.Modbus.ModbusChannelList EditValue
		{
			get
			{
				Sydefen.Definitions.Modbus.ModbusChannelList lComChan = new Sydefen.Definitions.Modbus.ModbusChannelList();

				// Rows are converted one at a time; a row that fails conversion is traced and
				// skipped rather than aborting the read.
				TreeListToModbusChannelList(this.treeList1.Nodes, lComChan);

				// A new StringList is built so the returned list does not share the form's
				// _UnallowedNames instance.
				lComChan.UnallowedNames = new Sydefen.Definitions.Common.StringList();
				if (_UnallowedNames != null)
				{
					lComChan.UnallowedNames.AddRange(_UnallowedNames);
				}
				
				return lComChan;
			}

			set
			{
                // A null value is ignored: the tree, the stored list, the ID counter and the name
                // list keep their previous content.
                if (value != null)
				{	
					// Cleared first so keys from an earlier assignment cannot linger next to the
					// new ones.
					_ModbusChannelEntryList.Clear();

					foreach (string key in value.Keys)
					{
						_ModbusChannelEntryList.Add (key, (Sydefen.Definitions.Modbus.ModbusChannel)value[key].Clone ());

						
						// Keys must parse as Int32, or the setter throws here. Example: keys "3",
						// "7" and "5" with the counter at 0 raise it to 7, and the increment after
						// the loop makes it 8.
						int tId = System.Convert.ToInt32 (key);
						// The counter is only raised here, never lowered, so a second assignment
						// with smaller keys still continues from the earlier maximum.
						if (tId > _NextEntryID)
						{
							_NextEntryID = tId;
						}
					}
					// Runs even for an empty list, so every non-null assignment advances the
					// counter by at least one.
					_NextEntryID++;


					// The tree is rebuilt from the clones; later edits change tree cells only, not
					// _ModbusChannelEntryList.
					ModbusChannelListToTreeList(_ModbusChannelEntryList, this.treeList1);

					// The name list is replaced, not merged with earlier names.
					_UnallowedNames.Clear();
					if (value.UnallowedNames != null)
					{
						this._UnallowedNames.AddRange(value.UnallowedNames);
					}
				}
			}
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Only the designer container is disposed here; child controls in Controls are
			// disposed by the base form.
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModbusChannelListEditorForm));
            this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.btnNew = new DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_ImportAndAdd = new DevExpress.XtraBars.BarButtonItem();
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
            this.tcDeviceID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcAddress16bit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditRegisterAddress = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_DataType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcNumberOf = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditNoOfRegisters = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcFunctionType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_Function = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditFactor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcOffset = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditOffset = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcMinValidValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcMaxValidValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcUnit = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEditUnit = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcNullOnReadError = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_NullOnReadError = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcTriggerWriteAll = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRegisterAddress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfRegisters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Function)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditOffset)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditUnit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_NullOnReadError)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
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
            this.barButtonItem2,
            this.barButtonItem_ImportAndAdd});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 8;
            // 
            // bar1
            // 
            resources.ApplyResources(this.bar1, "bar1");
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportAndAdd)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.MultiLine = true;
            this.bar1.OptionsBar.UseWholeRow = true;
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
            // barButtonItem_ImportAndAdd
            // 
            resources.ApplyResources(this.barButtonItem_ImportAndAdd, "barButtonItem_ImportAndAdd");
            this.barButtonItem_ImportAndAdd.Id = 7;
            this.barButtonItem_ImportAndAdd.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem_ImportAndAdd.ImageOptions.ImageIndex")));
            this.barButtonItem_ImportAndAdd.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem_ImportAndAdd.ImageOptions.LargeImageIndex")));
            this.barButtonItem_ImportAndAdd.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem_ImportAndAdd.ImageOptions.SvgImage")));
            this.barButtonItem_ImportAndAdd.Name = "barButtonItem_ImportAndAdd";
            this.barButtonItem_ImportAndAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportAndAdd_ItemClick);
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
            resources.ApplyResources(this.bar2, "bar2");
            this.bar2.BarName = "Custom 2";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.FloatLocation = new System.Drawing.Point(40, 184);
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcDeviceID,
            this.tcAddress16bit,
            this.tcDataType,
            this.tcNumberOf,
            this.tcFunctionType,
            this.tcFactor,
            this.tcOffset,
            this.tcMinValidValue,
            this.tcMaxValidValue,
            this.tcUnit,
            this.tcNullOnReadError,
            this.tcTriggerWriteAll,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.EmptyTreeHtmlTemplate.Styles = resources.GetString("treeList1.EmptyTreeHtmlTemplate.Styles");
            this.treeList1.EmptyTreeHtmlTemplate.Template = resources.GetString("treeList1.EmptyTreeHtmlTemplate.Template");
            this.treeList1.Name = "treeList1";
            this.treeList1.NodeHtmlTemplate.Styles = resources.GetString("treeList1.NodeHtmlTemplate.Styles");
            this.treeList1.NodeHtmlTemplate.Template = resources.GetString("treeList1.NodeHtmlTemplate.Template");
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemSpinEditDeviceId,
            this.repositoryItemSpinEditRegisterAddress,
            this.repositoryItemComboBox_DataType,
            this.repositoryItemSpinEditNoOfRegisters,
            this.repositoryItemTextEditUnit,
            this.repositoryItemSpinEditFactor,
            this.repositoryItemComboBox_Function,
            this.repositoryItemCheckEdit_NullOnReadError,
            this.repositoryItemSpinEditOffset,
            this.repositoryItemCheckEdit1,
            this.repositoryItemSpinEdit1,
            this.repositoryItemSpinEdit2});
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
            // tcDeviceID
            // 
            resources.ApplyResources(this.tcDeviceID, "tcDeviceID");
            this.tcDeviceID.ColumnEdit = this.repositoryItemSpinEditDeviceId;
            this.tcDeviceID.FieldName = "Device ID";
            this.tcDeviceID.Name = "tcDeviceID";
            this.tcDeviceID.OptionsColumn.AllowMove = false;
            this.tcDeviceID.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDeviceID.OptionsColumn.ShowInCustomizationForm = false;
            this.tcDeviceID.Tag = "multiselect";
            // 
            // repositoryItemSpinEditDeviceId
            // 
            resources.ApplyResources(this.repositoryItemSpinEditDeviceId, "repositoryItemSpinEditDeviceId");
            this.repositoryItemSpinEditDeviceId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditDeviceId.IsFloatValue = false;
            this.repositoryItemSpinEditDeviceId.Mask.EditMask = resources.GetString("repositoryItemSpinEditDeviceId.Mask.EditMask");
            this.repositoryItemSpinEditDeviceId.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditDeviceId.Mask.IgnoreMaskBlank")));
            this.repositoryItemSpinEditDeviceId.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditDeviceId.Mask.MaskType")));
            this.repositoryItemSpinEditDeviceId.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditDeviceId.Mask.SaveLiteral")));
            this.repositoryItemSpinEditDeviceId.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditDeviceId.Mask.ShowPlaceHolders")));
            this.repositoryItemSpinEditDeviceId.MaxValue = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.repositoryItemSpinEditDeviceId.Name = "repositoryItemSpinEditDeviceId";
            this.repositoryItemSpinEditDeviceId.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcAddress16bit
            // 
            resources.ApplyResources(this.tcAddress16bit, "tcAddress16bit");
            this.tcAddress16bit.ColumnEdit = this.repositoryItemSpinEditRegisterAddress;
            this.tcAddress16bit.FieldName = "Address";
            this.tcAddress16bit.Name = "tcAddress16bit";
            this.tcAddress16bit.OptionsColumn.AllowMove = false;
            this.tcAddress16bit.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcAddress16bit.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemSpinEditRegisterAddress
            // 
            resources.ApplyResources(this.repositoryItemSpinEditRegisterAddress, "repositoryItemSpinEditRegisterAddress");
            this.repositoryItemSpinEditRegisterAddress.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditRegisterAddress.IsFloatValue = false;
            this.repositoryItemSpinEditRegisterAddress.Mask.EditMask = resources.GetString("repositoryItemSpinEditRegisterAddress.Mask.EditMask");
            this.repositoryItemSpinEditRegisterAddress.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.IgnoreMaskBlank")));
            this.repositoryItemSpinEditRegisterAddress.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.MaskType")));
            this.repositoryItemSpinEditRegisterAddress.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.SaveLiteral")));
            this.repositoryItemSpinEditRegisterAddress.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditRegisterAddress.Mask.ShowPlaceHolders")));
            this.repositoryItemSpinEditRegisterAddress.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.repositoryItemSpinEditRegisterAddress.Name = "repositoryItemSpinEditRegisterAddress";
            // 
            // tcDataType
            // 
            resources.ApplyResources(this.tcDataType, "tcDataType");
            this.tcDataType.ColumnEdit = this.repositoryItemComboBox_DataType;
            this.tcDataType.FieldName = "Datatype";
            this.tcDataType.Name = "tcDataType";
            this.tcDataType.OptionsColumn.AllowMove = false;
            this.tcDataType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcDataType.OptionsColumn.ShowInCustomizationForm = false;
            this.tcDataType.Tag = "multiselect";
            // 
            // repositoryItemComboBox_DataType
            // 
            resources.ApplyResources(this.repositoryItemComboBox_DataType, "repositoryItemComboBox_DataType");
            this.repositoryItemComboBox_DataType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_DataType.Buttons"))))});
            this.repositoryItemComboBox_DataType.Name = "repositoryItemComboBox_DataType";
            this.repositoryItemComboBox_DataType.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            this.repositoryItemComboBox_DataType.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBox2_Validating);
            // 
            // tcNumberOf
            // 
            resources.ApplyResources(this.tcNumberOf, "tcNumberOf");
            this.tcNumberOf.ColumnEdit = this.repositoryItemSpinEditNoOfRegisters;
            this.tcNumberOf.FieldName = "Number";
            this.tcNumberOf.Name = "tcNumberOf";
            this.tcNumberOf.OptionsColumn.AllowMove = false;
            this.tcNumberOf.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcNumberOf.OptionsColumn.ShowInCustomizationForm = false;
            this.tcNumberOf.Tag = "multiselect";
            // 
            // repositoryItemSpinEditNoOfRegisters
            // 
            resources.ApplyResources(this.repositoryItemSpinEditNoOfRegisters, "repositoryItemSpinEditNoOfRegisters");
            this.repositoryItemSpinEditNoOfRegisters.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.repositoryItemSpinEditNoOfRegisters.IsFloatValue = false;
            this.repositoryItemSpinEditNoOfRegisters.Mask.EditMask = resources.GetString("repositoryItemSpinEditNoOfRegisters.Mask.EditMask");
            this.repositoryItemSpinEditNoOfRegisters.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.IgnoreMaskBlank")));
            this.repositoryItemSpinEditNoOfRegisters.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.MaskType")));
            this.repositoryItemSpinEditNoOfRegisters.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.SaveLiteral")));
            this.repositoryItemSpinEditNoOfRegisters.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEditNoOfRegisters.Mask.ShowPlaceHolders")));
            this.repositoryItemSpinEditNoOfRegisters.MaxValue = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.repositoryItemSpinEditNoOfRegisters.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEditNoOfRegisters.Name = "repositoryItemSpinEditNoOfRegisters";
            this.repositoryItemSpinEditNoOfRegisters.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcFunctionType
            // 
            resources.ApplyResources(this.tcFunctionType, "tcFunctionType");
            this.tcFunctionType.ColumnEdit = this.repositoryItemComboBox_Function;
            this.tcFunctionType.FieldName = "Function";
            this.tcFunctionType.Name = "tcFunctionType";
            this.tcFunctionType.OptionsColumn.AllowMove = false;
            this.tcFunctionType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcFunctionType.OptionsColumn.ShowInCustomizationForm = false;
            this.tcFunctionType.Tag = "multiselect";
            // 
            // repositoryItemComboBox_Function
            // 
            resources.ApplyResources(this.repositoryItemComboBox_Function, "repositoryItemComboBox_Function");
            this.repositoryItemComboBox_Function.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_Function.Buttons"))))});
            this.repositoryItemComboBox_Function.Name = "repositoryItemComboBox_Function";
            this.repositoryItemComboBox_Function.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox_Function.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcFactor
            // 
            resources.ApplyResources(this.tcFactor, "tcFactor");
            this.tcFactor.ColumnEdit = this.repositoryItemSpinEditFactor;
            this.tcFactor.FieldName = "Factor";
            this.tcFactor.Name = "tcFactor";
            this.tcFactor.Tag = "multiselect";
            // 
            // repositoryItemSpinEditFactor
            // 
            resources.ApplyResources(this.repositoryItemSpinEditFactor, "repositoryItemSpinEditFactor");
            this.repositoryItemSpinEditFactor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditFactor.Buttons"))))});
            this.repositoryItemSpinEditFactor.Name = "repositoryItemSpinEditFactor";
            this.repositoryItemSpinEditFactor.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcOffset
            // 
            resources.ApplyResources(this.tcOffset, "tcOffset");
            this.tcOffset.ColumnEdit = this.repositoryItemSpinEditOffset;
            this.tcOffset.FieldName = "Offset (*)";
            this.tcOffset.Name = "tcOffset";
            this.tcOffset.Tag = "multiselect";
            // 
            // repositoryItemSpinEditOffset
            // 
            resources.ApplyResources(this.repositoryItemSpinEditOffset, "repositoryItemSpinEditOffset");
            this.repositoryItemSpinEditOffset.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditOffset.Buttons"))))});
            this.repositoryItemSpinEditOffset.Name = "repositoryItemSpinEditOffset";
            this.repositoryItemSpinEditOffset.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMinValidValue
            // 
            resources.ApplyResources(this.tcMinValidValue, "tcMinValidValue");
            this.tcMinValidValue.ColumnEdit = this.repositoryItemSpinEdit1;
            this.tcMinValidValue.FieldName = "Min valid value (*)";
            this.tcMinValidValue.Name = "tcMinValidValue";
            this.tcMinValidValue.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit1.Buttons"))))});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            this.repositoryItemSpinEdit1.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMaxValidValue
            // 
            resources.ApplyResources(this.tcMaxValidValue, "tcMaxValidValue");
            this.tcMaxValidValue.ColumnEdit = this.repositoryItemSpinEdit2;
            this.tcMaxValidValue.FieldName = "Max valid value";
            this.tcMaxValidValue.Name = "tcMaxValidValue";
            this.tcMaxValidValue.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit2
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
            this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit2.Buttons"))))});
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            this.repositoryItemSpinEdit2.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcUnit
            // 
            resources.ApplyResources(this.tcUnit, "tcUnit");
            this.tcUnit.ColumnEdit = this.repositoryItemTextEditUnit;
            this.tcUnit.FieldName = "Unit";
            this.tcUnit.Name = "tcUnit";
            this.tcUnit.Tag = "multiselect";
            // 
            // repositoryItemTextEditUnit
            // 
            resources.ApplyResources(this.repositoryItemTextEditUnit, "repositoryItemTextEditUnit");
            this.repositoryItemTextEditUnit.Name = "repositoryItemTextEditUnit";
            this.repositoryItemTextEditUnit.Validating += new System.ComponentModel.CancelEventHandler(this.RepositoryItem_Validating);
            // 
            // tcNullOnReadError
            // 
            resources.ApplyResources(this.tcNullOnReadError, "tcNullOnReadError");
            this.tcNullOnReadError.ColumnEdit = this.repositoryItemCheckEdit_NullOnReadError;
            this.tcNullOnReadError.FieldName = "Send Null on read error (*)";
            this.tcNullOnReadError.Name = "tcNullOnReadError";
            this.tcNullOnReadError.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_NullOnReadError
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_NullOnReadError, "repositoryItemCheckEdit_NullOnReadError");
            this.repositoryItemCheckEdit_NullOnReadError.Name = "repositoryItemCheckEdit_NullOnReadError";
            this.repositoryItemCheckEdit_NullOnReadError.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcTriggerWriteAll
            // 
            resources.ApplyResources(this.tcTriggerWriteAll, "tcTriggerWriteAll");
            this.tcTriggerWriteAll.ColumnEdit = this.repositoryItemCheckEdit1;
            this.tcTriggerWriteAll.FieldName = "Trigger WriteAll";
            this.tcTriggerWriteAll.Name = "tcTriggerWriteAll";
            this.tcTriggerWriteAll.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            this.repositoryItemCheckEdit1.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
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
            // ModbusChannelListEditorForm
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
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ModbusChannelListEditorForm.IconOptions.Icon")));
            this.Name = "ModbusChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRegisterAddress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfRegisters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Function)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditOffset)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEditUnit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_NullOnReadError)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion

        #region GUI Event handling


        /// <summary>
        /// Appends a channel row with a generated name and copies function, data type and device ID
        /// from the focused row, with the next address, so repeated clicks step through consecutive
        /// addresses. PostEditor runs first so a pending edit is committed before names are
        /// generated.
        /// </summary>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                //finish any pending editing
                treeList1.PostEditor();

                //get a new unique name
                string tnewName = EditorUtils.GenerateChannelName (this.treeList1, tcName.AbsoluteIndex, "", Sydefen.Resources.InvisibleRes.MODBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");

				// Defaults used when no row is focused or reading the focused row fails.
				ushort tFactor = 1;
				bool tTriggerWriteAll = false;
				// Each new row gets its own new SharedPropertyID object.
				Sydefen.Definitions.IDs.SharedPropertyID tSPID = new Sydefen.Definitions.IDs.SharedPropertyID ();

				ModbusFunction tModbusFunction = ModbusFunction.ReadCoils;
				ModbusValueTypes tModbusDatatype = ModbusValueTypes.Bit;
		
				byte tDeviceId = 1;
				ushort tRegisterNumber = 0;

				DevExpress.XtraTreeList.Nodes.TreeListNode tSelectedNode = null;
				// Any conversion failure here is swallowed; values copied before the failure stay
				// and the rest keep their defaults. Example: a valid function and data type but a
				// device ID cell that does not convert to a byte keep the copied function and
				// type, with device 1 and address 0.
				try
				{
					tSelectedNode = this.treeList1.FocusedNode;
					if (tSelectedNode != null)
					{
						string lSelectedFunction = System.Convert.ToString(tSelectedNode.GetValue(tcFunctionType.AbsoluteIndex));
						string lSelectedDataType = System.Convert.ToString(tSelectedNode.GetValue(tcDataType.AbsoluteIndex));
						tModbusFunction = GetModbusFunctionEnumValue(lSelectedFunction);
						tModbusDatatype = GetModbusDataTypeEnumValue (lSelectedDataType);

						tDeviceId = System.Convert.ToByte(tSelectedNode.GetValue(tcDeviceID.AbsoluteIndex));

						// Address 40 in the focused row gives 41 here; with unchecked arithmetic,
						// 65535 wraps to 0.
						tRegisterNumber = System.Convert.ToUInt16(tSelectedNode.GetValue(tcAddress16bit.AbsoluteIndex));
						tRegisterNumber++;
					}
				}
				catch {}

				// Values land by column position: tFactor (1) fills the count column, 1d the
				// factor, then 0d offset, 0d min and 0d max, an empty unit, and the three booleans
				// fill null-on-read-error, trigger-write-all and in-use in that order. A null
				// parent makes the row a root node.
				DevExpress.XtraTreeList.Nodes.TreeListNode tN = treeList1.AppendNode ( 
					new object[] { 
									 tnewName, tDeviceId, tRegisterNumber,
									 GetModbusDataTypeStringValue(tModbusDatatype), 
									 tFactor,
									 GetModbusFunctionStringValue(tModbusFunction),
									 1d, 0d,
									 0d, 0d,
									 "", 
									 false, false, tTriggerWriteAll, tSPID, _NextEntryID }, null);
				
				// Advanced after use so the next new row gets a different ID.
				_NextEntryID++;

				// Focusing the new row makes it the source for the next click, which produces the
				// address sequence.
				this.treeList1.FocusedNode = tN;

				// Marks the dialog dirty so Cancel asks before closing.
				_Modified = true;
				
			}
			catch (System.Exception lException)
			{
				Sydefen.Utils.MsgBoxes.Error (lException.Message);
				Sydefen.Definitions.SimpleTrace.Error (lException.ToString());
			}
		}


		/// <summary>
		/// Turns a function display string into the enum by exact comparison; null, empty or
		/// unknown text yields ReadCoils.
		/// </summary>
		private Sydefen.Definitions.Modbus.ModbusFunction GetModbusFunctionEnumValue (string sValue)
		{
			Sydefen.Definitions.Modbus.ModbusFunction lValueType = Sydefen.Definitions.Modbus.ModbusFunction.ReadCoils;

			if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_READ_COILS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.ReadCoils;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_READ_DISCRETE_INPUTS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.ReadDiscreteInputs;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_READ_HOLDING_REGISTERS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.ReadHoldingRegisters;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_READ_INPUT_REGISTERS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.ReadInputRegisters;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_COIL)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleCoil;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_REGISTER)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleRegister;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_COILS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.WriteMultipleCoils;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_REGISTERS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.WriteMultipleRegisters;

			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINLE_COIL_RW_ACCESS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.Special_SingleCoilReadWrite;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTIPLE_COILS_RW_ACCESS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.Special_MultipleCoilsReadWrite;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.Special_SingleHoldingRegisterReadWrite;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.Special_MultipleHoldingRegistersReadWrite;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.Special_HoldingRegistersBitReadWrite;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.Special_InputRegistersBitReadOnly;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_WO_BIT_ACCESS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.Special_WriteOnlySingleHoldingRegisterBitAccess;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS)
				lValueType = Sydefen.Definitions.Modbus.ModbusFunction.Special_ReadOnlyHoldingRegistersBitAccess;
			
			// No branch throws, so callers get a value even for cells that were never set.
			return lValueType;
		}

		/// <summary>
		/// Inverse of GetModbusFunctionEnumValue. An enum value without a case returns
		/// string.Empty, which that method reads back as ReadCoils.
		/// </summary>
		private string GetModbusFunctionStringValue (Sydefen.Definitions.Modbus.ModbusFunction function)
		{
			string lStringValue = string.Empty;

			switch (function)
			{
				case Sydefen.Definitions.Modbus.ModbusFunction.ReadCoils :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_READ_COILS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.ReadDiscreteInputs :
				{
						lStringValue =  Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_READ_DISCRETE_INPUTS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.ReadHoldingRegisters :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_READ_HOLDING_REGISTERS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.ReadInputRegisters :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_READ_INPUT_REGISTERS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleCoil :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_COIL;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleRegister :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_REGISTER;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.WriteMultipleCoils :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_COILS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.WriteMultipleRegisters :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_REGISTERS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.Special_SingleHoldingRegisterReadWrite :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.Special_MultipleHoldingRegistersReadWrite :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.Special_SingleCoilReadWrite :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINLE_COIL_RW_ACCESS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.Special_MultipleCoilsReadWrite :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTIPLE_COILS_RW_ACCESS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.Special_HoldingRegistersBitReadWrite :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.Special_InputRegistersBitReadOnly :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.Special_WriteOnlySingleHoldingRegisterBitAccess :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_WO_BIT_ACCESS;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusFunction.Special_ReadOnlyHoldingRegistersBitAccess :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS;
						break;
				}
			}

			return lStringValue;
		}

		/// <summary>
		/// Turns a data type display string into the enum; null, empty or unknown text falls back
		/// to UInt16AB, not to Bit.
		/// </summary>
		private Sydefen.Definitions.Modbus.ModbusValueTypes GetModbusDataTypeEnumValue (string sValue)
		{
			Sydefen.Definitions.Modbus.ModbusValueTypes lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt16AB;

			if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Bit;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Int16AB;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Int16BA;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt16AB;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt16BA;

			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Int32ABCD;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Int32CDAB;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Int32BADC;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Int32DCBA;
			

			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD) 
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt32ABCD;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt32CDAB;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt32BADC;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA) 
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt32DCBA;
			


			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD) 
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Float32ABCD;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Float32CDAB;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Float32BADC;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Float32DCBA;

			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Int64ABCDEFGH;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Int64BADCFEHG;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Int64GHEFCDAB;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Int64HGFEDCBA;

			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt64ABCDEFGH;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt64BADCFEHG;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt64GHEFCDAB;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt64HGFEDCBA;

			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Double64ABCDEFGH;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Double64BADCFEHG;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Double64GHEFCDAB;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.Double64HGFEDCBA;
			
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.String;
			else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED)
				lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.StringByteSwapped;
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP)
                lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt32_UnixTimestamp;
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME)
                lValueType = Sydefen.Definitions.Modbus.ModbusValueTypes.UInt64_DateTime;
        
			return lValueType;
		}

		/// <summary>
		/// Inverse of GetModbusDataTypeEnumValue; an enum value without a case gives string.Empty,
		/// which reads back as UInt16AB. Example: Float32CDAB gives the FLOAT32_CD_AB string, which
		/// maps back to Float32CDAB.
		/// </summary>
		private string GetModbusDataTypeStringValue (Sydefen.Definitions.Modbus.ModbusValueTypes dataType)
		{
			string lStringValue = string.Empty;
			switch (dataType)
			{
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Bit :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Int16AB :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Int16BA :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.UInt16AB :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.UInt16BA :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Int32ABCD :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Int32CDAB :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Int32BADC :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Int32DCBA :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.UInt32ABCD :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.UInt32CDAB :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.UInt32BADC :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.UInt32DCBA :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Float32ABCD :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Float32CDAB :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Float32BADC :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Float32DCBA :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Int64ABCDEFGH :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Int64BADCFEHG :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Int64GHEFCDAB :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Int64HGFEDCBA :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.UInt64ABCDEFGH :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.UInt64BADCFEHG :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.UInt64GHEFCDAB :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.UInt64HGFEDCBA :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Double64ABCDEFGH:
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Double64BADCFEHG:
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Double64GHEFCDAB:
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.Double64HGFEDCBA:
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA;
						break;
				}

				case Sydefen.Definitions.Modbus.ModbusValueTypes.String :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING;
						break;
				}
				case Sydefen.Definitions.Modbus.ModbusValueTypes.StringByteSwapped :
				{
						lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED;
						break;
				}
                case Sydefen.Definitions.Modbus.ModbusValueTypes.UInt32_UnixTimestamp:
                {
                    lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP;
                    break;
                }
                case Sydefen.Definitions.Modbus.ModbusValueTypes.UInt64_DateTime:
                {
                    lStringValue = Sydefen.Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME;
                    break;
                }

            }

            return lStringValue;
		}



		/// <summary>
		/// Deletes all selected rows in one step, since the tree allows multi-select.
		/// </summary>
		private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
                if (this.treeList1.Selection.Count > 0)
				{
					// Selected nodes are copied to a separate list first, so the loop does not
					// walk the Selection collection while DeleteNode changes it.
					System.Collections.Generic.List<DevExpress.XtraTreeList.Nodes.TreeListNode> lNodeList = new System.Collections.Generic.List<DevExpress.XtraTreeList.Nodes.TreeListNode>();
                    for (int i = 0; i < this.treeList1.Selection.Count; i++)
					{
                        lNodeList.Add(this.treeList1.Selection[i]);
					}

					this.treeList1.SuspendLayout();
					// The unbound-load brackets let the tree take all deletions as one batch
					// before the layout resumes and the tree repaints.
					this.treeList1.BeginUnboundLoad();
					foreach (DevExpress.XtraTreeList.Nodes.TreeListNode pNode in lNodeList)
					{
						this.treeList1.DeleteNode(pNode);
					}
					this.treeList1.EndUnboundLoad();
					this.treeList1.ResumeLayout();
					this.treeList1.Refresh();

					// Set only when something was selected; an empty selection leaves the dirty
					// flag as it was.
					_Modified = true;
				}
			}
			catch (System.Exception lException)
			{
				Sydefen.Utils.MsgBoxes.Error (lException.Message);
				Sydefen.Definitions.SimpleTrace.Error (lException.ToString());
			}
		}

		/// <summary>
		/// Converts each node of the given collection into a new ModbusChannel and adds it to ssel
		/// keyed by its ID text; child nodes are not visited. Cells are read by column
		/// AbsoluteIndex, and the in-use column is not read back.
		/// </summary>
		public void TreeListToModbusChannelList (DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, ModbusChannelList ssel)
		{
			foreach (DevExpress.XtraTreeList.Nodes.TreeListNode pNode in nodes) 
			{
				ModbusChannel lComChans = new ModbusChannel();

				// Each row has its own try, so a bad row is traced and skipped while later rows
				// are still added.
				try 
				{
					// The name cell must be a string or null; a null name leaves the new channel's
					// own default name.
					string lName = (string)pNode.GetValue(tcName.AbsoluteIndex);
					if (lName != null)
					{
                        lComChans.Name = lName;
					}

					// Device ID must fit in a byte and address in a ushort; values such as 256 or
					// 70000 throw and drop the row.
					lComChans.DeviceID = System.Convert.ToByte (pNode.GetValue(tcDeviceID.AbsoluteIndex));
					lComChans.Address = System.Convert.ToUInt16 (pNode.GetValue(tcAddress16bit.AbsoluteIndex));
					// Data type and function are cast to string, so a non-string cell drops the
					// row; text matching no entry becomes UInt16AB or ReadCoils.
					lComChans.ValueType = GetModbusDataTypeEnumValue((string)pNode.GetValue(tcDataType.AbsoluteIndex));
					lComChans.Count = System.Convert.ToUInt16(pNode.GetValue(tcNumberOf.AbsoluteIndex));
					lComChans.Function = GetModbusFunctionEnumValue((string)pNode.GetValue(tcFunctionType.AbsoluteIndex));
					// Factor, offset and limits pass through a string first. Example: a 0.5 cell
					// becomes its current-culture text and parses back to 0.5; an empty string
					// does not parse and drops the row.
					lComChans.Factor = System.Convert.ToDouble(System.Convert.ToString(pNode.GetValue(tcFactor.AbsoluteIndex)));
					lComChans.Offset = System.Convert.ToDouble(System.Convert.ToString(pNode.GetValue(tcOffset.AbsoluteIndex)));
					lComChans.Unit = System.Convert.ToString(pNode.GetValue(tcUnit.AbsoluteIndex));
					// Boolean cells convert directly; a null cell gives false.
					lComChans.NullOnReadError = System.Convert.ToBoolean(pNode.GetValue(tcNullOnReadError.AbsoluteIndex));
					lComChans.TriggerWriteAll = System.Convert.ToBoolean(pNode.GetValue(tcTriggerWriteAll.AbsoluteIndex));
					lComChans.MinValidValue = System.Convert.ToDouble(System.Convert.ToString(pNode.GetValue(tcMinValidValue.AbsoluteIndex)));
					lComChans.MaxValidValue = System.Convert.ToDouble(System.Convert.ToString(pNode.GetValue(tcMaxValidValue.AbsoluteIndex)));
					// The SPID cell must hold a SharedPropertyID; any other type drops the row
					// through the catch below.
					lComChans.SPID = ((Sydefen.Definitions.IDs.SharedPropertyID)(pNode.GetValue(tcSPID.AbsoluteIndex)));
					lComChans.ID = System.Convert.ToInt64(pNode.GetValue(tlcID.AbsoluteIndex));

					// Writes each converted row's name and ID to the console.
					System.Console.WriteLine (lComChans.Name + " - " + lComChans.ID.ToString());

					// Example: ID 12 is stored under key "12", the form the EditValue setter
					// parses back with Convert.ToInt32.
					ssel.Add(lComChans.ID.ToString(), lComChans);
				}
				catch (System.Exception lException)	
				{
					Sydefen.Definitions.SimpleTrace.Error(lException.ToString());
				}
			}
		}

		/// <summary>
		/// Replaces all rows of treeList1 with the channels of ssel, ordered by the
		/// CompareStringsWithDigits comparer; the in-use cell is filled from GetInUse().
		/// </summary>
		public void ModbusChannelListToTreeList (ModbusChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
		{
			// Times the rebuild and prints the elapsed milliseconds to the console.
			System.Diagnostics.Stopwatch clock = new System.Diagnostics.Stopwatch();
			clock.Start();

			// Old rows are dropped before the batch starts, so the result never mixes old and new
			// rows.
			this.treeList1.Nodes.Clear();

			this.treeList1.SuspendLayout();
			// The load and update brackets keep the tree from relayouting per appended row; they
			// are closed after the loop.
			this.treeList1.BeginUnboundLoad();
			this.treeList1.BeginUpdate();

			// Channels are copied into an ArrayList so they can be sorted with a non-generic
			// IComparer; the key order of ssel is not used.
			System.Collections.ArrayList list = new System.Collections.ArrayList();
			foreach ( string key in ssel.Keys )
			{
				ModbusChannel lmi = ssel[key];
				list.Add(lmi);
			}

			System.Collections.IComparer myComparer = new Sydefen.Utils.Sorting.CompareStringsWithDigits();
			list.Sort (myComparer);

			for (int i = 0; i < list.Count; i++)
			{
				ModbusChannel lSortedChannel = (ModbusChannel)list[i];

				// Parent -1 appends at root level; the array follows the column order, with the
				// channel ID last.
				this.treeList1.AppendNode (
					new object[] { 
                              lSortedChannel.Name, lSortedChannel.DeviceID, lSortedChannel.Address,
							  GetModbusDataTypeStringValue(lSortedChannel.ValueType), lSortedChannel.Count, 
							  GetModbusFunctionStringValue(lSortedChannel.Function), lSortedChannel.Factor, lSortedChannel.Offset,
							  lSortedChannel.MinValidValue, lSortedChannel.MaxValidValue,
							  lSortedChannel.Unit, lSortedChannel.NullOnReadError,
							  lSortedChannel.TriggerWriteAll, lSortedChannel.GetInUse(), lSortedChannel.SPID, lSortedChannel.ID }, -1);
			}

			this.treeList1.EndUnboundLoad();
			this.treeList1.EndUpdate();
			this.treeList1.ResumeLayout();
			this.treeList1.Refresh();

			clock.Stop();
			System.Console.WriteLine (clock.ElapsedMilliseconds);
		}

        #endregion

		/// <summary>
		/// Sets the final DialogResult when Cancel is pressed. Without changes it cancels. With
		/// changes it asks through CheckYesNo: Yes closes with Cancel, any other answer closes with
		/// OK, the same result as the OK button.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (_Modified)
				{
					DialogResult chk = Sydefen.Utils.DataChanged.CheckYesNo(this);
					if (chk == DialogResult.Yes) 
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
			catch (System.Exception lException)
			{
				Sydefen.Utils.MsgBoxes.Error (lException.Message);
				Sydefen.Definitions.SimpleTrace.Error (lException.ToString());
			}
		}

		/// <summary>
		/// Runs when a name cell is validated, also on Enter. The typed name is replaced by what
		/// GenerateChannelName returns for it, given the other rows and _UnallowedNames; on failure
		/// the typed text stays and the error is only traced.
		/// </summary>
		private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// EditValue must be a string or null; any other type throws into the catch.
				string newCandidateName = (string)((DevExpress.XtraEditors.TextEdit)sender).EditValue;
				((DevExpress.XtraEditors.TextEdit)sender).EditValue = EditorUtils.GenerateChannelName (this.treeList1, tcName.AbsoluteIndex, newCandidateName, Sydefen.Resources.InvisibleRes.MODBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");
			}
			catch (System.Exception lException)
			{
				Sydefen.Definitions.SimpleTrace.Error (lException.ToString());
			}
		}

		/// <summary>
		/// Cancels editing of cells that do not apply to the focused row's function; columns not
		/// handled below are always editable. Example: for WriteSingleRegister the count cell is
		/// locked, data type opens, trigger-write-all opens and null-on-read-error is locked.
		/// </summary>
		private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DevExpress.XtraTreeList.Nodes.TreeListNode node = this.treeList1.FocusedNode;
			int columnNo = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
			Sydefen.Definitions.Modbus.ModbusFunction function = GetModbusFunctionEnumValue (System.Convert.ToString (node.GetValue(tcFunctionType.AbsoluteIndex)));
			
			// Functions that write exactly one item; their count column is locked.
			bool singleFunction = (function == Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleCoil ||
								   function == Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleRegister ||
								    function == Sydefen.Definitions.Modbus.ModbusFunction.Special_WriteOnlySingleHoldingRegisterBitAccess);

            // Write-capable functions; this set only gates the trigger-write-all column below.
            bool showDataType = (function == Sydefen.Definitions.Modbus.ModbusFunction.Special_HoldingRegistersBitReadWrite ||
                                 function == Sydefen.Definitions.Modbus.ModbusFunction.Special_WriteOnlySingleHoldingRegisterBitAccess ||
                                 function == Sydefen.Definitions.Modbus.ModbusFunction.Special_MultipleCoilsReadWrite ||
                                 function == Sydefen.Definitions.Modbus.ModbusFunction.Special_MultipleHoldingRegistersReadWrite ||
                                 function == Sydefen.Definitions.Modbus.ModbusFunction.Special_SingleCoilReadWrite ||
                                 function == Sydefen.Definitions.Modbus.ModbusFunction.Special_SingleHoldingRegisterReadWrite ||
                                 function == Sydefen.Definitions.Modbus.ModbusFunction.WriteMultipleCoils ||
                                 function == Sydefen.Definitions.Modbus.ModbusFunction.WriteMultipleRegisters ||
                                 function == Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleCoil ||
                                 function == Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleRegister);

            // Bit and coil functions whose data type cannot be edited; they are the same ten
            // functions HandleFunctionChanged switches to Bit.
            bool fixedDataType = (function == Sydefen.Definitions.Modbus.ModbusFunction.Special_HoldingRegistersBitReadWrite ||
								  function == Sydefen.Definitions.Modbus.ModbusFunction.Special_InputRegistersBitReadOnly ||
								  function == Sydefen.Definitions.Modbus.ModbusFunction.ReadDiscreteInputs ||
					  			  function == Sydefen.Definitions.Modbus.ModbusFunction.ReadCoils ||
                                  function == Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleCoil ||
								  function == Sydefen.Definitions.Modbus.ModbusFunction.WriteMultipleCoils ||
								  function == Sydefen.Definitions.Modbus.ModbusFunction.Special_SingleCoilReadWrite ||
								  function == Sydefen.Definitions.Modbus.ModbusFunction.Special_MultipleCoilsReadWrite ||
                                  function == Sydefen.Definitions.Modbus.ModbusFunction.Special_ReadOnlyHoldingRegistersBitAccess ||
                                  function == Sydefen.Definitions.Modbus.ModbusFunction.Special_WriteOnlySingleHoldingRegisterBitAccess);

			// Functions for which null-on-read-error may be edited; this set is only used for that
			// column.
			bool fixedNumberOfRegs = (function == Sydefen.Definitions.Modbus.ModbusFunction.ReadCoils ||
									  function == Sydefen.Definitions.Modbus.ModbusFunction.ReadDiscreteInputs ||
									  function == Sydefen.Definitions.Modbus.ModbusFunction.ReadHoldingRegisters ||
									  function == Sydefen.Definitions.Modbus.ModbusFunction.ReadInputRegisters ||
                                      function == Sydefen.Definitions.Modbus.ModbusFunction.Special_ReadOnlyHoldingRegistersBitAccess ||
									  function == Sydefen.Definitions.Modbus.ModbusFunction.Special_HoldingRegistersBitReadWrite ||
									  function == Sydefen.Definitions.Modbus.ModbusFunction.Special_InputRegistersBitReadOnly ||
									  function == Sydefen.Definitions.Modbus.ModbusFunction.Special_MultipleCoilsReadWrite ||
									  function == Sydefen.Definitions.Modbus.ModbusFunction.Special_MultipleHoldingRegistersReadWrite ||
						 			  function == Sydefen.Definitions.Modbus.ModbusFunction.Special_SingleCoilReadWrite ||
									  function == Sydefen.Definitions.Modbus.ModbusFunction.Special_SingleHoldingRegisterReadWrite) ;


			// Exactly one branch applies, chosen by the focused column.
			if (columnNo == tcNumberOf.AbsoluteIndex)
			{
				if (singleFunction)
				{
					e.Cancel = true;
					return;
				}
			}
			else if (columnNo == tcDataType.AbsoluteIndex)
			{
				if (fixedDataType)
				{
					e.Cancel = true;
					return;
				}
			}
			else if (columnNo == tcFactor.AbsoluteIndex ||
					 columnNo == tcOffset.AbsoluteIndex)
			{
				// Factor and offset depend on the row's data type, not its function;
				// ChannelSupportsFactor decides.
				ModbusValueTypes dataType = GetModbusDataTypeEnumValue (System.Convert.ToString (node.GetValue(tcDataType.AbsoluteIndex)));
				if (!Sydefen.Definitions.Modbus.HelperFunctions.ChannelSupportsFactor (dataType))
				{
                    e.Cancel = true;
                    return;
				}
			}
			else if (columnNo == tcTriggerWriteAll.AbsoluteIndex)
			{
				// Editable only for the write-capable functions above.
				e.Cancel = !showDataType;
				return;
			}
			else if (columnNo == tcNullOnReadError.AbsoluteIndex)
			{
				e.Cancel = !fixedNumberOfRegs;
			}
		}




		private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		}


		/// <summary>
		/// The first extra toolbar button replaces the rows from a file.
		/// </summary>
		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Import();
		}

		/// <summary>
		/// The second extra toolbar button writes the rows to files.
		/// </summary>
		private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Export();
		}

		/// <summary>
		/// Writes the tree to two XML files: the chosen file holds the ModbusChannelList, and a
		/// second file with _slave before the extension holds a ModbusSlaveChannelList derived from
		/// it. Each write has its own try, so a failed first write still lets the second run, and
		/// each error is shown and traced.
		/// </summary>
		private void Export ()
		{
			//Export
			SaveFileDialog fDialog = new SaveFileDialog();
			// The start folder is the installation path joined to Devices by plain concatenation,
			// without adding a separator.
			fDialog.InitialDirectory = Sydefen.Definitions.Paths.PathDef.InstallalationPath + "Devices";
			fDialog.Filter = @"XML files |*.xml|All files (*.*)|*.*";
			fDialog.DefaultExt = "xml";

			// Cancelling the dialog writes nothing.
			if(fDialog.ShowDialog() == DialogResult.OK)
			{
				Sydefen.Definitions.Modbus.ModbusChannelList ssel = new ModbusChannelList();

				// Both files come from the tree, so rows that fail conversion are left out of
				// both.
				TreeListToModbusChannelList(this.treeList1.Nodes, ssel);

				System.IO.TextWriter writer = null;
				try
				{
					// StreamWriter replaces an existing file of the same name.
					writer = new StreamWriter(fDialog.FileName);
					XmlSerializer xmls = new XmlSerializer(ssel.GetType());
					xmls.Serialize(writer, ssel);
				}
				catch (System.Exception lException)
				{
					Sydefen.Utils.MsgBoxes.Error (lException.ToString());
					Sydefen.Definitions.SimpleTrace.Error ("Modbus Channel Editor: Error exporting channels/events." + lException.ToString());
				}
				finally
				{
					// Closed here so the same variable can hold the writer for the second file.
					if(writer != null)
					{
						writer.Close();
					}
				}


				try
				{
					// Each channel becomes a slave channel; only ID, name, address, count, factor,
					// value type and register type are carried over.
					Sydefen.Definitions.Modbus.ModbusSlaveChannelList slaveList = new Sydefen.Definitions.Modbus.ModbusSlaveChannelList();
					foreach (Sydefen.Definitions.Modbus.ModbusChannel mc in ssel.Values)
					{
						Sydefen.Definitions.Modbus.ModbusSlaveChannel msc = new Sydefen.Definitions.Modbus.ModbusSlaveChannel();
						msc.ID = mc.ID;
						msc.Name = mc.Name;
						msc.Address = mc.Address;
						msc.Count = mc.Count;
						msc.Factor = mc.Factor;

						Sydefen.Definitions.Modbus.ModbusFunction function = mc.Function;
						// Bit-access functions are exported as UInt16AB registers with BitAccess
						// set, whatever data type the row had.
						if (function == ModbusFunction.Special_HoldingRegistersBitReadWrite ||
							function == ModbusFunction.Special_InputRegistersBitReadOnly ||
							function == ModbusFunction.Special_WriteOnlySingleHoldingRegisterBitAccess ||
							function == ModbusFunction.Special_ReadOnlyHoldingRegistersBitAccess)
						{
							msc.ValueType = ModbusValueTypes.UInt16AB;
							msc.BitAccess = true;
						}
						else
						{
							msc.ValueType = mc.ValueType;
						}

						// Register type follows the function. Of the functions this form offers,
						// WriteSingleRegister and WriteMultipleRegisters have no case and keep the
						// RegisterType the new ModbusSlaveChannel starts with.
						switch (mc.Function)
						{
							case ModbusFunction.ReadCoils:
							case ModbusFunction.WriteSingleCoil:
							case ModbusFunction.WriteMultipleCoils:
							case ModbusFunction.Special_SingleCoilReadWrite:
							case ModbusFunction.Special_MultipleCoilsReadWrite:
								msc.RegisterType = Sydefen.Definitions.Modbus.RegisterType.Coil;
								break;

							case ModbusFunction.ReadDiscreteInputs:
								msc.RegisterType = Sydefen.Definitions.Modbus.RegisterType.DiscreteInput;
								break;

							case ModbusFunction.ReadInputRegisters:
							case ModbusFunction.Special_InputRegistersBitReadOnly:
								msc.RegisterType = Sydefen.Definitions.Modbus.RegisterType.InputRegister;
								break;

							case ModbusFunction.ReadHoldingRegisters:
							case ModbusFunction.Special_HoldingRegistersBitReadWrite:
							case ModbusFunction.Special_SingleHoldingRegisterReadWrite:
							case ModbusFunction.Special_MultipleHoldingRegistersReadWrite:
							case ModbusFunction.Special_ReadOnlyHoldingRegistersBitAccess:
							case ModbusFunction.Special_WriteOnlySingleHoldingRegisterBitAccess:
								msc.RegisterType = Sydefen.Definitions.Modbus.RegisterType.HoldingRegister;
								break;
						}

						slaveList.AddCandidate(msc);
					}


					System.IO.FileInfo fInfo = new FileInfo(fDialog.FileName);
					// Example: pump.xml becomes pump_slave.xml. A file name without extension
					// makes Replace throw on the empty text, and the catch reports it.
					string sNewName = fInfo.FullName.Replace(fInfo.Extension, "_slave" + fInfo.Extension);

					// The first writer was already closed in its finally block, so reassigning the
					// variable leaves nothing open.
					writer = new StreamWriter(sNewName);
					XmlSerializer smodbusslaves = new XmlSerializer(slaveList.GetType());
					smodbusslaves.Serialize(writer, slaveList);
				}
				catch (System.Exception lException)
				{
					Sydefen.Utils.MsgBoxes.Error (lException.ToString());
					Sydefen.Definitions.SimpleTrace.Error ("Modbus Channel Editor: Error exporting channels/events." + lException.ToString());
				}
				finally
				{
					if(writer != null)
					{
						writer.Close();
					}
				}
			}
		}

		/// <summary>
		/// Replaces the tree with channels read from a chosen XML file, passing them through
		/// DoImport, which keeps IDs and SPIDs of channels matching the loaded ones.
		/// </summary>
		private void Import ()
		{
			//Import
			System.IO.TextReader reader = null;
			OpenFileDialog fDialog = new OpenFileDialog();
			fDialog.InitialDirectory = Sydefen.Definitions.Paths.PathDef.InstallalationPath + "Devices";
			Sydefen.Definitions.Modbus.ModbusChannelList slist = new ModbusChannelList();

			fDialog.Filter = @"XML files |*.xml|All files (*.*)|*.*";
			fDialog.DefaultExt = "xml";
			if(fDialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					reader = new StreamReader(fDialog.FileName);
					XmlSerializer xmls = new XmlSerializer(slist.GetType());
					// Read or deserialization errors, including a file with another root type,
					// land in the catch and leave the tree unchanged.
					slist = (Sydefen.Definitions.Modbus.ModbusChannelList)xmls.Deserialize(reader);
					// Closed and nulled before DoImport, so the file is released before the import
					// runs and the finally does not close it again.
					reader.Close();
					reader = null;
					DoImport(slist);
				}
				catch (System.Exception key)
				{
					Sydefen.Utils.MsgBoxes.Error ("Error importing file: " + key.ToString());
					Sydefen.Definitions.SimpleTrace.Error ("Modbus Channel Editor - Error importing channels: " + key.Message);
				}
				finally
				{
					if (reader != null)
					{
						reader.Close();
					}
				}
			}
		}

		/// <summary>
		/// Loads an imported list into the tree. Duplicate names abort the load. Known channels
		/// keep their SPID and ID, and new ones get fresh IDs counted past the imported and
		/// existing maximum.
		/// </summary>
		private void DoImport (Sydefen.Definitions.Modbus.ModbusChannelList ssel)
		{
			//Reset next entry ID
			this._NextEntryID = 1;

			//Check doublettes in new list
            List<string> lStringList = new List<string>();
			// Each repeat adds the name again, so a name used three times appears twice in the
			// warning.
			List<string> lDoublettes = new List<string>();

			foreach (Sydefen.Definitions.Modbus.ModbusChannel lmi in ssel.Values)
			{
				if (lStringList.Contains(lmi.Name))
				{
					lDoublettes.Add (lmi.Name);
					System.Console.WriteLine (lmi.Name);
				}
				else
				{
					lStringList.Add (lmi.Name);
				}

				// The counter ends one past the highest imported ID; imported IDs 2 and 9 give 10.
				if (lmi.ID >= this._NextEntryID)
				{
					this._NextEntryID = lmi.ID + 1;
				}

				// A factor of 0 becomes 1 on the imported objects themselves, before the duplicate
				// check decides whether they are used.
				if (lmi.Factor == 0)
				{
					lmi.Factor = 1;
				}
			}

			// On duplicates nothing is loaded, but the counter already holds the value computed
			// from the imported IDs alone.
			if (lDoublettes.Count > 0)
			{
				Sydefen.Utils.MsgBoxes.Warning ("Double names found:\r\n" + string.Join ("\r\n", lDoublettes));
			}
			else
			{
				// New IDs start past every existing ID, because matched channels keep those IDs.
				foreach (Sydefen.Definitions.Modbus.ModbusChannel lExisting in _ModbusChannelEntryList.Values)
				{
					// Continuing the example: imported IDs 2 and 9 with loaded IDs up to 12 make
					// the counter 13.
					if (lExisting.ID >= this._NextEntryID)
					{
						this._NextEntryID = lExisting.ID + 1;
					}
				}
				// IDs already claimed by a match, so two imported channels never take over the
				// same loaded channel.
				List<long> lReusedIDs = new List<long>();

				//For existing channels copy SPID
				foreach (Sydefen.Definitions.Modbus.ModbusChannel importedChannel in ssel.Values)
				{
					Sydefen.Definitions.Modbus.ModbusChannel _current = null;

					//Check, if already exists
					foreach (Sydefen.Definitions.Modbus.ModbusChannel _existingChannel in _ModbusChannelEntryList.Values)
					{
						// Matching uses device ID, function and address only; a different name is
						// just printed. The first unclaimed loaded channel in enumeration order
						// wins.
						if (importedChannel.DeviceID == _existingChannel.DeviceID &&
							importedChannel.Function == _existingChannel.Function &&
							importedChannel.Address == _existingChannel.Address &&
							!lReusedIDs.Contains(_existingChannel.ID))
						{
							if (!importedChannel.Name.Equals (_existingChannel.Name))
							{
								System.Console.WriteLine (importedChannel.Name + " -> " + _existingChannel.Name);
							}

							_current = _existingChannel;
							break;
						}
					}
		
					if (_current != null)
					{
						// A matched channel keeps the loaded SPID and ID instead of the ones read
						// from the file.
						importedChannel.SetSPID (_current.GetSPID());
						importedChannel.ID = _current.ID;
						lReusedIDs.Add(_current.ID);
						if (importedChannel.ID >= _NextEntryID)
						{
							_NextEntryID = importedChannel.ID + 1;
						}
					}
					else
					{
						// Unmatched channels get a new SPID and the next free ID; in the example
						// the first gets 13 and the next 14.
						importedChannel.SetSPID (new Sydefen.Definitions.IDs.SharedPropertyID());
						importedChannel.ID = this._NextEntryID++;
					}
				}


				// The tree is rebuilt from ssel alone, so rows not in ssel disappear;
				// _ModbusChannelEntryList is not updated.
				ModbusChannelListToTreeList(ssel, this.treeList1);
			}
		}

        /// <summary>
        /// Adds channels from an XML file to the current rows instead of replacing them.
        /// ImportAddForm supplies a name prefix and one device ID applied to every imported
        /// channel; the current rows and the imported channels then go through DoImport together.
        /// </summary>
        private void barButtonItem_ImportAndAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            //Import
            System.IO.TextReader reader = null;
            OpenFileDialog fDialog = new OpenFileDialog();
            fDialog.InitialDirectory = Sydefen.Definitions.Paths.PathDef.InstallalationPath + "Devices";
            Sydefen.Definitions.Modbus.ModbusChannelList slist = new ModbusChannelList();

            fDialog.Filter = @"XML files |*.xml|All files (*.*)|*.*";
            fDialog.DefaultExt = "xml";
            if (fDialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    reader = new StreamReader(fDialog.FileName);
                    XmlSerializer xmls = new XmlSerializer(slist.GetType());
                    slist = (Sydefen.Definitions.Modbus.ModbusChannelList)xmls.Deserialize(reader);
                    reader.Close();
                    reader = null;


                    ImportAddForm aForm = new ImportAddForm();
                    // Cancelling the prefix dialog imports nothing and leaves the tree as it was.
                    if (aForm.ShowDialog() == DialogResult.OK)
                    {
                        foreach (Sydefen.Definitions.Modbus.ModbusChannel mc in slist.Values)
                        {
                            // IDs given here only feed the counter in DoImport, which then gives
                            // every channel either a matched loaded ID or a new one.
                            mc.ID = _NextEntryID++;
                            // Example: prefix P1_ and file name Temp give P1_Temp.
                            mc.Name = aForm.textEditBaseName.Text + mc.Name;

                            // A device ID above 255 makes ToByte throw, which the outer catch
                            // reports.
                            mc.DeviceID = System.Convert.ToByte(aForm.spinEdit_DeviceId.Value);
                        }

                        //Add entries from file to existing list
                        Sydefen.Definitions.Modbus.ModbusChannelList mergedList = new ModbusChannelList();
                        // Current rows are read from the tree as they stand; rows that fail
                        // conversion are left out of the merge.
                        this.TreeListToModbusChannelList(this.treeList1.Nodes, mergedList);


                        //Add
                        foreach (Sydefen.Definitions.Modbus.ModbusChannel mc in slist.Values)
                        {
                            try
                            {
                                // If AddCandidate throws, the error is shown and the method
                                // returns without touching the tree; the merged list is discarded.
                                mergedList.AddCandidate(mc);
                            }
                            catch (System.Exception excep)
                            {
                                Sydefen.Utils.MsgBoxes.Error("Error adding file: " + excep.ToString());
                                return;
                            }
                        }

                        // DoImport checks the merged names, so a prefixed name equal to an
                        // existing row's name aborts the whole merge.
                        DoImport(mergedList);
                    }
                }
                catch (System.Exception exception)
                {
                    Sydefen.Utils.MsgBoxes.Error("Error importing file: " + exception.ToString());
                    Sydefen.Definitions.SimpleTrace.Error("Modbus Channel Editor - Error importing channels: " + exception.Message);
                }
                finally
                {
                    if (reader != null)
                    {
                        reader.Close();
                    }
                }
            }
        }

		/// <summary>
		/// Adjusts a row's data type and count when its function changes, reading the old function
		/// from the row. Switching to a bit function sets Bit, switching away from one resets to
		/// UInt16AB, a single-write function forces count 1, and DataTypeAllowed can finally reset
		/// the type to UInt16AB.
		/// </summary>
		public void HandleFunctionChanged(DevExpress.XtraTreeList.Nodes.TreeListNode node, Sydefen.Definitions.Modbus.ModbusFunction newFunction)
		{
			// Must run while the function cell still holds the old value, or old and new would be
			// the same function.
			Sydefen.Definitions.Modbus.ModbusFunction oldFunction = GetModbusFunctionEnumValue ((string)node.GetValue(tcFunctionType.AbsoluteIndex));

			bool function_changedToBit = (newFunction == Sydefen.Definitions.Modbus.ModbusFunction.ReadDiscreteInputs ||
				newFunction == Sydefen.Definitions.Modbus.ModbusFunction.ReadCoils ||
				newFunction == Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleCoil ||
				newFunction == Sydefen.Definitions.Modbus.ModbusFunction.WriteMultipleCoils ||
				newFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_SingleCoilReadWrite ||
				newFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_MultipleCoilsReadWrite ||
				newFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_HoldingRegistersBitReadWrite ||
				newFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_WriteOnlySingleHoldingRegisterBitAccess ||
				newFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_ReadOnlyHoldingRegistersBitAccess ||
				newFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_InputRegistersBitReadOnly);

			// Same ten functions as the to-bit set; a change between two bit functions takes the
			// first branch and keeps Bit.
			bool function_changedeFromBit = (oldFunction == Sydefen.Definitions.Modbus.ModbusFunction.ReadDiscreteInputs ||
				oldFunction == Sydefen.Definitions.Modbus.ModbusFunction.ReadCoils ||
				oldFunction == Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleCoil ||
				oldFunction == Sydefen.Definitions.Modbus.ModbusFunction.WriteMultipleCoils ||
                oldFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_SingleCoilReadWrite ||
				oldFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_MultipleCoilsReadWrite ||
                oldFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_HoldingRegistersBitReadWrite ||
				oldFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_InputRegistersBitReadOnly ||
				oldFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_ReadOnlyHoldingRegistersBitAccess ||
				oldFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_WriteOnlySingleHoldingRegisterBitAccess);	

			bool function_changedToSingle = (newFunction == Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleCoil ||
				newFunction == Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleRegister ||
				newFunction == Sydefen.Definitions.Modbus.ModbusFunction.Special_WriteOnlySingleHoldingRegisterBitAccess);

			// Example: ReadHoldingRegisters to ReadCoils sets Bit, ReadCoils to
			// ReadHoldingRegisters sets UInt16AB, and a change between two register functions
			// leaves the type alone.
			if (function_changedToBit)
			{
				node.SetValue (tcDataType, GetModbusDataTypeStringValue(ModbusValueTypes.Bit));
			}
			else if (function_changedeFromBit)
			{
				node.SetValue (tcDataType, GetModbusDataTypeStringValue(ModbusValueTypes.UInt16AB));
			}

			if (function_changedToSingle)
			{
				// Stored as an int 1, which row conversion turns into a ushort.
				node.SetValue (tcNumberOf, 1);
			}

			//make sure to use a valid data type for the new function
			ModbusValueTypes dataType = GetModbusDataTypeEnumValue ((string)node.GetValue(tcDataType.AbsoluteIndex));
			// Checks the type now in the cell, which may be the one set just above.
			if (!this.DataTypeAllowed(newFunction, dataType))
			{
				node.SetValue (tcDataType, GetModbusDataTypeStringValue(ModbusValueTypes.UInt16AB)); 
			}
		}

		/// <summary>
		/// Reads the new function from the combo editor text and applies it to the focused row
		/// through HandleFunctionChanged.
		/// </summary>
		public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
		{
			DevExpress.XtraTreeList.Nodes.TreeListNode node = this.treeList1.FocusedNode;
			Sydefen.Definitions.Modbus.ModbusFunction newFunction = GetModbusFunctionEnumValue (System.Convert.ToString(((DevExpress.XtraEditors.ComboBoxEdit)sender).EditValue));

			HandleFunctionChanged(node, newFunction);
		}

		/// <summary>
		/// Refuses a data type choice that DataTypeAllowed rejects for the row's current function
		/// by cancelling validation.
		/// </summary>
		private void repositoryItemComboBox2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			DevExpress.XtraTreeList.Nodes.TreeListNode node = this.treeList1.FocusedNode;
			Sydefen.Definitions.Modbus.ModbusFunction function = GetModbusFunctionEnumValue ((string)node.GetValue(tcFunctionType.AbsoluteIndex));
			ModbusValueTypes dataType = GetModbusDataTypeEnumValue (System.Convert.ToString(((DevExpress.XtraEditors.ComboBoxEdit)sender).EditValue));
			if (!DataTypeAllowed(function, dataType))
			{
                e.Cancel = true;
                return;
			}
		}

		/// <summary>
		/// Only SingleHoldingRegisterReadWrite and WriteSingleRegister restrict the type: a data
		/// type whose integer value is above 4 is refused. Every other function accepts every type.
		/// </summary>
		private bool DataTypeAllowed (Sydefen.Definitions.Modbus.ModbusFunction function, Sydefen.Definitions.Modbus.ModbusValueTypes dataType)
		{
			bool allowed = true;

			if (function == Sydefen.Definitions.Modbus.ModbusFunction.Special_SingleHoldingRegisterReadWrite 
				|| function == Sydefen.Definitions.Modbus.ModbusFunction.WriteSingleRegister)
			{
				if ((int)dataType > 4)
				{
					allowed = false;
				}
			}

			return allowed;
		}

        /// <summary>
        /// Copies the edited value to every selected row when more than one row is selected, so one
        /// field can be set for many channels in one edit; the designer wires it to the unit
        /// editor.
        /// </summary>
        private void RepositoryItem_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                //copy content
                DevExpress.XtraTreeList.TreeListSelection tsl = this.treeList1.Selection;
                // With one or no selected row, normal single-cell editing applies.
                if (tsl.Count <= 1)
                {
                    return;
                }

                DevExpress.XtraTreeList.Nodes.TreeListNode curNode = this.treeList1.FocusedNode;

                DevExpress.XtraTreeList.Columns.TreeListColumn col = this.treeList1.FocusedColumn;
                // A column without Tag still copies; only a non-null Tag other than "multiselect"
                // stops it. A non-string Tag makes the as-cast null, Equals throws, and the catch
                // only traces it.
                if (col.Tag != null && !(col.Tag as string).Equals ("multiselect"))
                {
                    return;
                }

                int columnNo = this.treeList1.FocusedColumn.AbsoluteIndex;


                object val = null;

                // Only text editors supply a value; for any other sender val stays null and null
                // is written to every selected row.
                if (sender is DevExpress.XtraEditors.TextEdit)
                {
                    val = (sender as DevExpress.XtraEditors.TextEdit).EditValue;
                }
  
                foreach (DevExpress.XtraTreeList.Nodes.TreeListNode selNode in tsl)
                {
                    // The focused row is part of the selection and is written too.
                    selNode.SetValue(columnNo, val);
                }

            }
            catch (System.Exception exep)
            {
                // Failures go to the debug trace only; the edit itself is not cancelled.
                Sydefen.Definitions.SimpleTrace.DebugError (exep.ToString());
            }
        }
    }
}
