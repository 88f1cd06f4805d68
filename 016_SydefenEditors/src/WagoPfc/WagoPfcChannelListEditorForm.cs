/*
 * Lets the user view and edit a list of WAGO PFC channels in a DevExpress tree list. Each row
 * holds one channel's name, variable, object type, data types, register position and IDs. A caller
 * assigns EditValue, which stores each channel's Clone() result in _WagoPfcChannelEntryList and
 * fills the grid. After the dialog closes, reading EditValue rebuilds a fresh channel list from
 * the grid rows, plus the register counters, merker offset, controller type and unallowed names.
 * The grid stores display strings, so each enum has a pair of string converters that must stay
 * mutual inverses, and rows can also be replaced by an XML import or by a CSV import that lays out
 * register addresses itself.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Utils;

namespace Sydefen.Editors.WagoPfc
{
	/// <summary>
	/// The OK and Cancel buttons carry DialogResult values, so the form is shown as a dialog.
	/// btnCancel_Click can still close it with OK after asking about unsaved deletions.
	/// </summary>
	public class WagoPfcChannelListEditorForm : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;
		private DevExpress.XtraBars.BarManager barManager1;
		private DevExpress.XtraBars.BarDockControl barDockControlTop;
		private DevExpress.XtraBars.BarDockControl barDockControlBottom;
		private DevExpress.XtraBars.BarDockControl barDockControlLeft;
		private DevExpress.XtraBars.BarDockControl barDockControlRight;
		private DevExpress.XtraBars.Bar bar1;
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
		/// ID for the next channel created here. The EditValue setter raises it above the largest
		/// existing key, Import recomputes it from the file, and ImportCsv takes one value for each
		/// channel it creates.
		/// </summary>
		private int _NextEntryID;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDeviceId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditRegisterAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditNoOfRegisters;
		private DevExpress.XtraBars.BarButtonItem barButtonItem3;
		private DevExpress.XtraBars.BarListItem barListItem_Seperator;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDescription;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcIndex;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcObjectType;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcModbusAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcModbusDatatype;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcBitIndex;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcByteIndex;
		/// <summary>
		/// Controller type taken from EditValue and written back unchanged by the getter. It
		/// decides which CSV rows ImportCsv accepts and where it places the PFC register blocks.
		/// </summary>
		private Definitions.WagoPfc.ControllerType Controller;
		/// <summary>
		/// Register and bit counts for each area. They round-trip through EditValue and are zeroed
		/// and recounted by ImportCsv, which passes the register ones by ref to
		/// SetDataTypeAndUpdateAddress as occupied-register tallies.
		/// </summary>
		public int NumberOfPhysicalInputRegister; 
		public int NumberOfPhysicalOutputRegister;
		public int NumberOfPfcInputRegister; 
		public int NumberOfPfcOutputRegister; 
		public int NumberOfPfcFlagRegister; 
		public int NumberOfPhysicalInputBits; 
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcVariableName;
		private DevExpress.XtraBars.BarStaticItem barStaticItem1;
		private DevExpress.XtraBars.BarEditItem barEditItemMErkerOffset;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
		public int NumberOfPhysicalOutputBits;


		/// <summary>
		/// Set only by btnDelete_ItemClick; btnCancel_Click reads it to decide whether to ask
		/// before closing.
		/// </summary>
		private bool _Modified = false;
		/// <summary>
		/// Names handed to EditorUtils.GenerateChannelName when a name cell is validated. The
		/// EditValue setter fills it, and the getter copies it into every list it returns.
		/// </summary>
		private Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();

		/// <summary>
		/// Channels as last assigned through the EditValue setter. Grid edits and imports do not
		/// change it, so PreserveChannels compares against that assigned state.
		/// </summary>
		Definitions.WagoPfc.WagoPfcChannelList _WagoPfcChannelEntryList = new Definitions.WagoPfc.WagoPfcChannelList();
		public WagoPfcChannelListEditorForm()
		{
			//
			// Required for Windows Form-Designer-UnterstÃ¼tzung
			//
			try
			{
				// A failure in the designer setup is traced, and construction continues with the
				// code below.
				InitializeComponent();
			}
			catch(Exception exc)
			{
				Sydefen.Definitions.SimpleTrace.Error(exc.ToString());
			}

			// Fills the Modbus data type drop-down with the same resource strings that
			// GetModbusDataTypeEnumValue and GetModbusDataTypeStringValue use, so any choice made
			// in the cell converts back to an enum value. Clearing first removes any items applied
			// from the designer resources.
			repositoryItemComboBox2.Items.Clear();
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BYTE);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_SBYTE);

			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA);

			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA);

			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA);
			repositoryItemComboBox2.Items.Add(Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING);

			// Only semicolon, comma and tabulator are offered. The texts come from
			// GetSeparatorString, so GetSeperatorFromString can turn the selection back into the
			// enum.
			barListItem_Seperator.Strings.Add(GetSeparatorString(Definitions.WagoPfc.Seperator.Semicolon));
			barListItem_Seperator.Strings.Add(GetSeparatorString(Definitions.WagoPfc.Seperator.Comma));
			barListItem_Seperator.Strings.Add(GetSeparatorString(Definitions.WagoPfc.Seperator.Tabulator));
			// Index 0 makes semicolon the preselected separator for the CSV import.
			barListItem_Seperator.ItemIndex = 0;

			treeList1.ColumnPanelRowHeight = 20;

		}

		/// <summary>
		/// Maps a separator display string back to the enum. Any string matching none of the four
		/// resources yields Semicolon.
		/// </summary>
		private Definitions.WagoPfc.Seperator GetSeperatorFromString(string sValue)
		{
			Definitions.WagoPfc.Seperator retValue = Definitions.WagoPfc.Seperator.Semicolon;
			if(sValue == Resources.InvisibleRes.ENUM_WAGO_SEPERATOR_COMMA)
			{
				retValue = Definitions.WagoPfc.Seperator.Comma;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_WAGO_SEPERATOR_SEMICOLON)
			{
				retValue = Definitions.WagoPfc.Seperator.Semicolon;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_WAGO_SEPERATOR_TABULATOR)
			{
				retValue = Definitions.WagoPfc.Seperator.Tabulator;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_WAGO_SEPERATOR_AUTO)
			{
				retValue = Definitions.WagoPfc.Seperator.Automatical;
			}
			return retValue;
		}

		/// <summary>
		/// Inverse of GetSeperatorFromString. An enum value not listed in the switch falls back to
		/// the semicolon text.
		/// </summary>
		private string GetSeparatorString(Definitions.WagoPfc.Seperator type)
		{
			string retValue = Resources.InvisibleRes.ENUM_WAGO_SEPERATOR_SEMICOLON;
			switch(type)
			{
				case Definitions.WagoPfc.Seperator.Comma:
					retValue = Resources.InvisibleRes.ENUM_WAGO_SEPERATOR_COMMA;
					break;
				case Definitions.WagoPfc.Seperator.Semicolon:
					retValue = Resources.InvisibleRes.ENUM_WAGO_SEPERATOR_SEMICOLON;
					break;
				case Definitions.WagoPfc.Seperator.Tabulator:
					retValue = Resources.InvisibleRes.ENUM_WAGO_SEPERATOR_TABULATOR;
					break;
				case Definitions.WagoPfc.Seperator.Automatical:
					retValue = Resources.InvisibleRes.ENUM_WAGO_SEPERATOR_AUTO ;
					break;
			}
			return retValue;
		}

		/// <summary>
		/// The getter builds a new list on every read, so each call returns a separate snapshot of
		/// the grid rows. The setter does nothing when given null.
		/// </summary>
		public Definitions.WagoPfc.WagoPfcChannelList EditValue
		{
			get
			{
				Definitions.WagoPfc.WagoPfcChannelList retValue = new Definitions.WagoPfc.WagoPfcChannelList();
				// Rows whose cells fail to convert are traced and left out of the result.
				TreeListToWagoPfcChannelList(treeList1.Nodes, retValue);
				retValue.NumberOfPhysicalInputRegister = NumberOfPhysicalInputRegister; 
				retValue.NumberOfPhysicalOutputRegister = NumberOfPhysicalOutputRegister;
				retValue.NumberOfPfcInputRegister = NumberOfPfcInputRegister ; 
				retValue.NumberOfPfcOutputRegister = NumberOfPfcOutputRegister;
				retValue.NumberOfPfcFlagRegister = NumberOfPfcFlagRegister;
				retValue.NumberOfPhysicalInputBits = NumberOfPhysicalInputBits;
				retValue.NumberOfPhysicalOutputBits = NumberOfPhysicalOutputBits;
				try
				{
					// A blank or non-numeric spin value makes the conversion throw. The exception
					// is swallowed, and MerkerOffset keeps the default of a new list.
					retValue.MerkerOffset = Convert.ToUInt32(barEditItemMErkerOffset.EditValue);
				}
				catch
				{
				}
				retValue.ControllerType = this.Controller;
				// A new StringList is made so the returned list does not hold the form's own name
				// list object.
				retValue.UnallowedNames = new Definitions.Common.StringList();
				if(_UnallowedNames != null)
				{
					retValue.UnallowedNames.AddRange(_UnallowedNames);
				}
				return retValue; 
			}
			set
			{
				if( value != null)
				{
					// This spin value later feeds ImportCsv's flag base address, which is 0x3000
					// plus the offset.
					barEditItemMErkerOffset.EditValue = value.MerkerOffset;
					 

					// Existing entries are dropped first. Each incoming channel is stored through
					// its Clone() result under the same key.
					_WagoPfcChannelEntryList.Clear();
					this.Controller = value.ControllerType;
					foreach(string key in value.Keys)
					{
						_WagoPfcChannelEntryList.Add(key, (Definitions.WagoPfc.WagoPfcChannel)(value[key].Clone()));
						// Keys must parse as integers, or Convert.ToInt32 throws out of the
						// setter. The largest key seen becomes the base for _NextEntryID.
						int keyToInt = Convert.ToInt32(key);
						if(keyToInt > _NextEntryID)
						{
							_NextEntryID = keyToInt;
						}
					}
					// Trace: keys "3", "7", "5" with the field at 0 give 7 in the loop and 8 after
					// this increment. The field is not reset first, so a larger earlier value is
					// kept and incremented instead.
					_NextEntryID++;
					// The grid is filled from the stored entries, which also serve
					// PreserveChannels later.
					WagoPfcChannelListToTreeList(_WagoPfcChannelEntryList, treeList1);
					NumberOfPhysicalInputRegister = value.NumberOfPhysicalInputRegister; 
					NumberOfPhysicalOutputRegister = value.NumberOfPhysicalOutputRegister;
					NumberOfPfcInputRegister = value.NumberOfPfcInputRegister ; 
					NumberOfPfcOutputRegister = value.NumberOfPfcOutputRegister;
					NumberOfPfcFlagRegister = value.NumberOfPfcFlagRegister;
					NumberOfPhysicalInputBits = value.NumberOfPhysicalInputBits;
					NumberOfPhysicalOutputBits = value.NumberOfPhysicalOutputBits;
					// Cleared before copying so names from an earlier assignment do not linger.
					_UnallowedNames.Clear();
					if(value.UnallowedNames != null)
					{
						_UnallowedNames.AddRange(value.UnallowedNames);
					}

				}
			}
		}


		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components owns the bar manager created in InitializeComponent, so disposing it
			// releases the toolbar items too.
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
		/// Erforderliche Methode fÃ¼r die Designerunterstuetzung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geÃ¤ndert werden.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WagoPfcChannelListEditorForm));
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barListItem_Seperator = new DevExpress.XtraBars.BarListItem();
			this.barButtonItem3 = new DevExpress.XtraBars.BarButtonItem();
			this.barStaticItem1 = new DevExpress.XtraBars.BarStaticItem();
			this.barEditItemMErkerOffset = new DevExpress.XtraBars.BarEditItem();
			this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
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
			this.tcVariableName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcObjectType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcDataType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcModbusDatatype = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcIndex = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcModbusAddress = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcBitIndex = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcByteIndex = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemSpinEditRegisterAddress = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemSpinEditNoOfRegisters = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRegisterAddress)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfRegisters)).BeginInit();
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
            this.btnHelp,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem3,
            this.barListItem_Seperator,
            this.barEditItemMErkerOffset,
            this.barStaticItem1});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 11;
			this.barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemSpinEdit1});
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barListItem_Seperator),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem3),
            new DevExpress.XtraBars.LinkPersistInfo(this.barStaticItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barEditItemMErkerOffset)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar1, "bar1");
			// 
			// btnHelp
			// 
			this.btnHelp.Id = 4;
			this.btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
			this.btnHelp.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.ImageIndex")));
			this.btnHelp.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("btnHelp.ImageOptions.LargeImageIndex")));
			this.btnHelp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("btnHelp.ImageOptions.SvgImage")));
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
			resources.ApplyResources(this.btnHelp, "btnHelp");
			// 
			// barButtonItem1
			// 
			this.barButtonItem1.Id = 5;
			this.barButtonItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.ImageIndex")));
			this.barButtonItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem1.ImageOptions.LargeImageIndex")));
			this.barButtonItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem1.ImageOptions.SvgImage")));
			this.barButtonItem1.Name = "barButtonItem1";
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
			resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
			// 
			// barButtonItem2
			// 
			this.barButtonItem2.Id = 6;
			this.barButtonItem2.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.ImageIndex")));
			this.barButtonItem2.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem2.ImageOptions.LargeImageIndex")));
			this.barButtonItem2.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem2.ImageOptions.SvgImage")));
			this.barButtonItem2.Name = "barButtonItem2";
			this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
			resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
			// 
			// barListItem_Seperator
			// 
			this.barListItem_Seperator.Id = 8;
			this.barListItem_Seperator.ImageOptions.ImageIndex = ((int)(resources.GetObject("barListItem_Seperator.ImageOptions.ImageIndex")));
			this.barListItem_Seperator.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barListItem_Seperator.ImageOptions.LargeImageIndex")));
			this.barListItem_Seperator.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barListItem_Seperator.ImageOptions.SvgImage")));
			this.barListItem_Seperator.Name = "barListItem_Seperator";
			resources.ApplyResources(this.barListItem_Seperator, "barListItem_Seperator");
			// 
			// barButtonItem3
			// 
			this.barButtonItem3.Id = 7;
			this.barButtonItem3.ImageOptions.ImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.ImageIndex")));
			this.barButtonItem3.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barButtonItem3.ImageOptions.LargeImageIndex")));
			this.barButtonItem3.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItem3.ImageOptions.SvgImage")));
			this.barButtonItem3.Name = "barButtonItem3";
			this.barButtonItem3.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemImportCSV_ItemClick);
			resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
			// 
			// barStaticItem1
			// 
			this.barStaticItem1.Id = 10;
			this.barStaticItem1.ImageOptions.ImageIndex = ((int)(resources.GetObject("barStaticItem1.ImageOptions.ImageIndex")));
			this.barStaticItem1.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barStaticItem1.ImageOptions.LargeImageIndex")));
			this.barStaticItem1.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barStaticItem1.ImageOptions.SvgImage")));
			this.barStaticItem1.Name = "barStaticItem1";
			resources.ApplyResources(this.barStaticItem1, "barStaticItem1");
			// 
			// barEditItemMErkerOffset
			// 
			this.barEditItemMErkerOffset.Edit = this.repositoryItemSpinEdit1;
			this.barEditItemMErkerOffset.Id = 9;
			this.barEditItemMErkerOffset.ImageOptions.ImageIndex = ((int)(resources.GetObject("barEditItemMErkerOffset.ImageOptions.ImageIndex")));
			this.barEditItemMErkerOffset.ImageOptions.LargeImageIndex = ((int)(resources.GetObject("barEditItemMErkerOffset.ImageOptions.LargeImageIndex")));
			this.barEditItemMErkerOffset.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barEditItemMErkerOffset.ImageOptions.SvgImage")));
			this.barEditItemMErkerOffset.Name = "barEditItemMErkerOffset";
			resources.ApplyResources(this.barEditItemMErkerOffset, "barEditItemMErkerOffset");
			// 
			// repositoryItemSpinEdit1
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
			this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit1.Buttons"))))});
			this.repositoryItemSpinEdit1.Mask.EditMask = resources.GetString("repositoryItemSpinEdit1.Mask.EditMask");
			this.repositoryItemSpinEdit1.Mask.IgnoreMaskBlank = ((bool)(resources.GetObject("repositoryItemSpinEdit1.Mask.IgnoreMaskBlank")));
			this.repositoryItemSpinEdit1.Mask.MaskType = ((DevExpress.XtraEditors.Mask.MaskType)(resources.GetObject("repositoryItemSpinEdit1.Mask.MaskType")));
			this.repositoryItemSpinEdit1.Mask.SaveLiteral = ((bool)(resources.GetObject("repositoryItemSpinEdit1.Mask.SaveLiteral")));
			this.repositoryItemSpinEdit1.Mask.ShowPlaceHolders = ((bool)(resources.GetObject("repositoryItemSpinEdit1.Mask.ShowPlaceHolders")));
			this.repositoryItemSpinEdit1.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
			// 
			// barDockControlTop
			// 
			this.barDockControlTop.CausesValidation = false;
			this.barDockControlTop.Manager = this.barManager1;
			resources.ApplyResources(this.barDockControlTop, "barDockControlTop");
			// 
			// barDockControlBottom
			// 
			this.barDockControlBottom.CausesValidation = false;
			this.barDockControlBottom.Manager = this.barManager1;
			resources.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			// 
			// barDockControlLeft
			// 
			this.barDockControlLeft.CausesValidation = false;
			this.barDockControlLeft.Manager = this.barManager1;
			resources.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			// 
			// barDockControlRight
			// 
			this.barDockControlRight.CausesValidation = false;
			this.barDockControlRight.Manager = this.barManager1;
			resources.ApplyResources(this.barDockControlRight, "barDockControlRight");
			// 
			// btnOkay
			// 
			this.btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOkay.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnOkay.ImageOptions.ImageIndex")));
			this.btnOkay.Name = "btnOkay";
			resources.ApplyResources(this.btnOkay, "btnOkay");
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.ImageOptions.ImageIndex = ((int)(resources.GetObject("btnCancel.ImageOptions.ImageIndex")));
			this.btnCancel.Name = "btnCancel";
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// bar2
			// 
			this.bar2.BarName = "Custom 2";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 1;
			this.bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			resources.ApplyResources(this.bar2, "bar2");
			this.bar2.FloatLocation = new System.Drawing.Point(40, 184);
			// 
			// treeList1
			// 
			this.treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcVariableName,
            this.tcDescription,
            this.tcObjectType,
            this.tcDataType,
            this.tcModbusDatatype,
            this.tcIndex,
            this.tcModbusAddress,
            this.tcBitIndex,
            this.tcByteIndex,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			resources.ApplyResources(this.treeList1, "treeList1");
			this.treeList1.Name = "treeList1";
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemSpinEditDeviceId,
            this.repositoryItemSpinEditRegisterAddress,
            this.repositoryItemComboBox2,
            this.repositoryItemSpinEditNoOfRegisters});
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// tcName
			// 
			this.tcName.ColumnEdit = this.repositoryItemTextEdit1;
			this.tcName.FieldName = "treeListColumn1";
			this.tcName.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcName.ImageOptions.ImageIndex")));
			this.tcName.Name = "tcName";
			this.tcName.OptionsColumn.AllowEdit = false;
			this.tcName.OptionsColumn.AllowMove = false;
			this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcName.OptionsColumn.ReadOnly = true;
			this.tcName.OptionsColumn.ShowInCustomizationForm = false;
			resources.ApplyResources(this.tcName, "tcName");
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			this.repositoryItemTextEdit1.ValidateOnEnterKey = true;
			this.repositoryItemTextEdit1.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
			// 
			// tcVariableName
			// 
			this.tcVariableName.FieldName = "Variable Name";
			this.tcVariableName.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcVariableName.ImageOptions.ImageIndex")));
			this.tcVariableName.Name = "tcVariableName";
			this.tcVariableName.OptionsColumn.AllowEdit = false;
			this.tcVariableName.OptionsColumn.ReadOnly = true;
			resources.ApplyResources(this.tcVariableName, "tcVariableName");
			// 
			// tcDescription
			// 
			this.tcDescription.FieldName = "Description";
			this.tcDescription.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcDescription.ImageOptions.ImageIndex")));
			this.tcDescription.Name = "tcDescription";
			this.tcDescription.OptionsColumn.AllowEdit = false;
			this.tcDescription.OptionsColumn.ReadOnly = true;
			resources.ApplyResources(this.tcDescription, "tcDescription");
			// 
			// tcObjectType
			// 
			this.tcObjectType.FieldName = "Object-Typ";
			this.tcObjectType.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcObjectType.ImageOptions.ImageIndex")));
			this.tcObjectType.Name = "tcObjectType";
			this.tcObjectType.OptionsColumn.AllowEdit = false;
			this.tcObjectType.OptionsColumn.ReadOnly = true;
			resources.ApplyResources(this.tcObjectType, "tcObjectType");
			// 
			// tcDataType
			// 
			this.tcDataType.FieldName = "Datatype";
			this.tcDataType.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcDataType.ImageOptions.ImageIndex")));
			this.tcDataType.Name = "tcDataType";
			this.tcDataType.OptionsColumn.AllowEdit = false;
			this.tcDataType.OptionsColumn.AllowMove = false;
			this.tcDataType.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcDataType.OptionsColumn.ReadOnly = true;
			this.tcDataType.OptionsColumn.ShowInCustomizationForm = false;
			resources.ApplyResources(this.tcDataType, "tcDataType");
			// 
			// tcModbusDatatype
			// 
			this.tcModbusDatatype.ColumnEdit = this.repositoryItemComboBox2;
			this.tcModbusDatatype.FieldName = "Modbus Daten-Typ";
			this.tcModbusDatatype.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcModbusDatatype.ImageOptions.ImageIndex")));
			this.tcModbusDatatype.Name = "tcModbusDatatype";
			resources.ApplyResources(this.tcModbusDatatype, "tcModbusDatatype");
			// 
			// repositoryItemComboBox2
			// 
			resources.ApplyResources(this.repositoryItemComboBox2, "repositoryItemComboBox2");
			this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox2.Buttons"))))});
			this.repositoryItemComboBox2.Name = "repositoryItemComboBox2";
			this.repositoryItemComboBox2.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repositoryItemComboBox2.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox2_EditValueChanged);
			this.repositoryItemComboBox2.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemComboBox2_Validating);
			// 
			// tcIndex
			// 
			this.tcIndex.FieldName = "Index";
			this.tcIndex.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcIndex.ImageOptions.ImageIndex")));
			this.tcIndex.Name = "tcIndex";
			this.tcIndex.OptionsColumn.AllowEdit = false;
			this.tcIndex.OptionsColumn.ReadOnly = true;
			resources.ApplyResources(this.tcIndex, "tcIndex");
			// 
			// tcModbusAddress
			// 
			this.tcModbusAddress.FieldName = "Modbus Adresse";
			this.tcModbusAddress.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcModbusAddress.ImageOptions.ImageIndex")));
			this.tcModbusAddress.Name = "tcModbusAddress";
			this.tcModbusAddress.OptionsColumn.AllowEdit = false;
			this.tcModbusAddress.OptionsColumn.ReadOnly = true;
			resources.ApplyResources(this.tcModbusAddress, "tcModbusAddress");
			// 
			// tcBitIndex
			// 
			this.tcBitIndex.FieldName = "Bit Index";
			this.tcBitIndex.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcBitIndex.ImageOptions.ImageIndex")));
			this.tcBitIndex.Name = "tcBitIndex";
			this.tcBitIndex.OptionsColumn.AllowEdit = false;
			this.tcBitIndex.OptionsColumn.ReadOnly = true;
			resources.ApplyResources(this.tcBitIndex, "tcBitIndex");
			// 
			// tcByteIndex
			// 
			this.tcByteIndex.FieldName = "Byte Index";
			this.tcByteIndex.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcByteIndex.ImageOptions.ImageIndex")));
			this.tcByteIndex.Name = "tcByteIndex";
			this.tcByteIndex.OptionsColumn.AllowEdit = false;
			this.tcByteIndex.OptionsColumn.ReadOnly = true;
			resources.ApplyResources(this.tcByteIndex, "tcByteIndex");
			// 
			// tcInUse
			// 
			this.tcInUse.FieldName = "treeListColumn1";
			this.tcInUse.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcInUse.ImageOptions.ImageIndex")));
			this.tcInUse.Name = "tcInUse";
			this.tcInUse.OptionsColumn.AllowMove = false;
			this.tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcInUse.OptionsColumn.ShowInCustomizationForm = false;
			resources.ApplyResources(this.tcInUse, "tcInUse");
			// 
			// tcSPID
			// 
			this.tcSPID.FieldName = "SPID";
			this.tcSPID.ImageOptions.ImageIndex = ((int)(resources.GetObject("tcSPID.ImageOptions.ImageIndex")));
			this.tcSPID.Name = "tcSPID";
			this.tcSPID.OptionsColumn.AllowMove = false;
			this.tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcSPID.OptionsColumn.ShowInCustomizationForm = false;
			resources.ApplyResources(this.tcSPID, "tcSPID");
			// 
			// tlcID
			// 
			this.tlcID.FieldName = "ID";
			this.tlcID.ImageOptions.ImageIndex = ((int)(resources.GetObject("tlcID.ImageOptions.ImageIndex")));
			this.tlcID.Name = "tlcID";
			this.tlcID.OptionsColumn.AllowMove = false;
			this.tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tlcID.OptionsColumn.ShowInCustomizationForm = false;
			resources.ApplyResources(this.tlcID, "tlcID");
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
            247,
            0,
            0,
            0});
			this.repositoryItemSpinEditDeviceId.Name = "repositoryItemSpinEditDeviceId";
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
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repositoryItemComboBox1.EditValueChanged += new System.EventHandler(this.repositoryItemComboBox1_EditValueChanged);
			// 
			// WagoPfcChannelListEditorForm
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
			this.Name = "WagoPfcChannelListEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditDeviceId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditRegisterAddress)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditNoOfRegisters)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		}

		/// <summary>
		/// Converts the object-type text read from a grid cell back to the enum. Text matching none
		/// of the ten resources gives PfcIn.
		/// </summary>
		private Definitions.WagoPfc.ObjectType GetWagoPfcObjectTypeEnumValue(string sValue)
		{
			Definitions.WagoPfc.ObjectType retValue = Definitions.WagoPfc.ObjectType.PfcIn;
			if(sValue == Resources.InvisibleRes.ENUM_WAGO_OBJECT_FLAG)
			{
				retValue = Definitions.WagoPfc.ObjectType.Flag;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_WAGO_OBJECT_PFC_IN_REG)
			{
				retValue = Definitions.WagoPfc.ObjectType.PfcIn;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_WAGO_OBJECT_PFC_OUT_REG)
			{
				retValue = Definitions.WagoPfc.ObjectType.PfcOut;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_WAGO_OBJECT_PHYS_IN_REG)
			{
				retValue = Definitions.WagoPfc.ObjectType.PhysicalIn;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_OBJECT_PHYS_OUT_REG)
			{
				retValue = Definitions.WagoPfc.ObjectType.PhysicalOut;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_OBJECT_PHYS_OUT_BIT)
			{
				retValue = Definitions.WagoPfc.ObjectType.PhysicalOutBit;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_OBJECT_PHYS_IN_BIT)
			{
				retValue = Definitions.WagoPfc.ObjectType.PhysicalInBit;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_OBJECT_PFC_IN_BIT)
			{
				retValue = Definitions.WagoPfc.ObjectType.PfcInBit;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_OBJECT_PFC_OUT_BIT)
			{
				retValue = Definitions.WagoPfc.ObjectType.PfcOutBit;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_OBJECT_FLAG_BIT)
			{
				retValue = Definitions.WagoPfc.ObjectType.FlagBit;
			}
			return retValue;

		}

		/// <summary>
		/// Produces the object-type text stored in the grid. A value outside the ten cases gives an
		/// empty string.
		/// </summary>
		private string GetWagoPfcObjectTypeStringValue(Definitions.WagoPfc.ObjectType dataType)
		{
			string retValue = string.Empty;
			switch (dataType)
			{
				case Definitions.WagoPfc.ObjectType.Flag:
					retValue = Resources.InvisibleRes.ENUM_WAGO_OBJECT_FLAG;
					break;
				case Definitions.WagoPfc.ObjectType.PfcIn:
					retValue = Resources.InvisibleRes.ENUM_WAGO_OBJECT_PFC_IN_REG;
					break;
				case Definitions.WagoPfc.ObjectType.PfcOut:
					retValue = Resources.InvisibleRes.ENUM_WAGO_OBJECT_PFC_OUT_REG;
					break;
				case Definitions.WagoPfc.ObjectType.PhysicalIn:
					retValue = Resources.InvisibleRes.ENUM_WAGO_OBJECT_PHYS_IN_REG ;
					break;
				case Definitions.WagoPfc.ObjectType.PhysicalOut:
					retValue = Resources.InvisibleRes.ENUM_WAGO_OBJECT_PHYS_OUT_REG;
					break;
				case Definitions.WagoPfc.ObjectType.PhysicalInBit:
					retValue = Resources.InvisibleRes.ENUM_WAGO_OBJECT_PHYS_IN_BIT;
					break;
				case Definitions.WagoPfc.ObjectType.PhysicalOutBit:
					retValue = Resources.InvisibleRes.ENUM_WAGO_OBJECT_PHYS_OUT_BIT;
					break;

				case Definitions.WagoPfc.ObjectType.FlagBit:
					retValue = Resources.InvisibleRes.ENUM_WAGO_OBJECT_FLAG_BIT;
					break;
				case Definitions.WagoPfc.ObjectType.PfcInBit:
					retValue = Resources.InvisibleRes.ENUM_WAGO_OBJECT_PFC_IN_BIT;
					break;
				case Definitions.WagoPfc.ObjectType.PfcOutBit:
					retValue = Resources.InvisibleRes.ENUM_WAGO_OBJECT_PFC_OUT_BIT;
					break;
			}
			return retValue;
		}
	
		/// <summary>
		/// Parses the data type cell text. Unmatched text, like the Unknown resource, yields
		/// Unknown; every path overwrites the Bit start value.
		/// </summary>
		private Definitions.WagoPfc.DataType GetWagoPfcDataTypeEnumValue(string sValue)
		{
			Definitions.WagoPfc.DataType retValue = Definitions.WagoPfc.DataType.Bit;
			if(sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_BIT)
			{
				retValue = Definitions.WagoPfc.DataType.Bit;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_BYTE)
			{
				retValue = Definitions.WagoPfc.DataType.Byte;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_SINT)
			{
				retValue = Definitions.WagoPfc.DataType.SInt;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_USINT)
			{
				retValue = Definitions.WagoPfc.DataType.USInt;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_WORD)
			{
				retValue = Definitions.WagoPfc.DataType.Word;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_INT)
			{
				retValue = Definitions.WagoPfc.DataType.Int;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_UINT)
			{
				retValue = Definitions.WagoPfc.DataType.UInt;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_DWORD)
			{
				retValue = Definitions.WagoPfc.DataType.DWord;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_DINT)
			{
				retValue = Definitions.WagoPfc.DataType.DInt;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_UDINT)
			{
				retValue = Definitions.WagoPfc.DataType.UDInt;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_QWORD)
			{
				retValue = Definitions.WagoPfc.DataType.QWord;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_REAL)
			{
				retValue = Definitions.WagoPfc.DataType.Real;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_LREAL)
			{
				retValue = Definitions.WagoPfc.DataType.LReal;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_STRING)
			{
				retValue = Definitions.WagoPfc.DataType.String;
			}
			else if (sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_STRING63)
			{
				retValue = Definitions.WagoPfc.DataType.String63;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_WAGO_DATATYPE_UNKNOWN)
			{
				retValue = Definitions.WagoPfc.DataType.Unknown;
			}
			else
			{
				retValue = Definitions.WagoPfc.DataType.Unknown;
			}
			return retValue;
		}

		/// <summary>
		/// Inverse of GetWagoPfcDataTypeEnumValue for the sixteen listed values. Any other value
		/// gives an empty string.
		/// </summary>
		private string GetWagoPfcDataTypeStringValue(Definitions.WagoPfc.DataType dataType)
		{
			string retValue = string.Empty;
			switch(dataType)
			{
				case Definitions.WagoPfc.DataType.Bit:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_BIT;
					break;
				case Definitions.WagoPfc.DataType.Byte:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_BYTE;
					break;
				case Definitions.WagoPfc.DataType.SInt:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_SINT;
					break;
				case Definitions.WagoPfc.DataType.USInt:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_USINT;
					break;
				case Definitions.WagoPfc.DataType.Word:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_WORD;
					break;
				case Definitions.WagoPfc.DataType.Int:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_INT;
					break;
				case Definitions.WagoPfc.DataType.UInt:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_UINT;
					break;
				case Definitions.WagoPfc.DataType.DWord:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_DWORD;
					break;
				case Definitions.WagoPfc.DataType.DInt:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_DINT;
					break;
				case Definitions.WagoPfc.DataType.UDInt:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_UDINT;
					break;
				case Definitions.WagoPfc.DataType.QWord:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_QWORD;
					break;
				case Definitions.WagoPfc.DataType.Real:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_REAL;
					break;
				case Definitions.WagoPfc.DataType.LReal:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_LREAL;
					break;
				case Definitions.WagoPfc.DataType.String:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_STRING;
					break;
				case Definitions.WagoPfc.DataType.String63:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_STRING63;
					break;
				case Definitions.WagoPfc.DataType.Unknown:
					retValue = Resources.InvisibleRes.ENUM_WAGO_DATATYPE_UNKNOWN;
					break;
			}
			return retValue;
		}
	
		/// <summary>
		/// Parses the Modbus data type cell text. Text matching none of the resources gives
		/// UInt16_AB.
		/// </summary>
		private Definitions.Modbus.ModbusValueTypes GetModbusDataTypeEnumValue(string sValue)
		{
			Definitions.Modbus.ModbusValueTypes retValue = Definitions.Modbus.ModbusValueTypes.UInt16_AB; 
			if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Binary;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BYTE)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Byte;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_SBYTE)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.SByte;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Int16_AB;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Int16_BA;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.UInt16_AB;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.UInt16_BA ;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Int32_AB_CD  ;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Int32_CD_AB;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Int32_BA_DC;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Int32_DC_BA;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD  )
			{
				retValue = Definitions.Modbus.ModbusValueTypes.UInt32_AB_CD;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.UInt32_CD_AB;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.UInt32_BA_DC;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.UInt32_DC_BA;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Float32_AB_CD;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Float32_CD_AB;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Float32_BA_DC;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Float32_DC_BA;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Int64_AB_CD_EF_GH;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Int64_BA_DC_FE_HG;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Int64_GH_EF_CD_AB;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Int64_HG_FE_DC_BA;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.UInt64_AB_CD_EF_GH;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.UInt64_BA_DC_FE_HG;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.UInt64_GH_EF_CD_AB;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.UInt64_HG_FE_DC_BA;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Double64_AB_CD_EF_GH;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Double64_BA_DC_FE_HG;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Double64_GH_EF_CD_AB;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.Double64_HG_FE_DC_BA;
			}
			else if(sValue == Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING)
			{
				retValue = Definitions.Modbus.ModbusValueTypes.String;
			}
			return retValue;
		}

		/// <summary>
		/// Text for the Modbus data type cell, taken from the same resource strings the constructor
		/// puts in the drop-down. Unlisted values give an empty string.
		/// </summary>
		private string GetModbusDataTypeStringValue(Definitions.Modbus.ModbusValueTypes dataType)
		{
			string retValue = string.Empty;
			switch(dataType)
			{
				case Definitions.Modbus.ModbusValueTypes.Binary:
					retValue = Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT;
					break;
				case Definitions.Modbus.ModbusValueTypes.Byte:
					retValue = Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BYTE;
					break;
				case  Definitions.Modbus.ModbusValueTypes.SByte:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_SBYTE;
					break;
				case  Definitions.Modbus.ModbusValueTypes.Int16_AB:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB;
					break;
				case Definitions.Modbus.ModbusValueTypes.Int16_BA:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA;
					break;
				case Definitions.Modbus.ModbusValueTypes.UInt16_AB:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB;
					break;
				case Definitions.Modbus.ModbusValueTypes.UInt16_BA:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA;
					break;
				case Definitions.Modbus.ModbusValueTypes.Int32_AB_CD:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD;
					break;
				case Definitions.Modbus.ModbusValueTypes.Int32_CD_AB:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB;
					break;
				case Definitions.Modbus.ModbusValueTypes.Int32_BA_DC:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC;
					break;
				case Definitions.Modbus.ModbusValueTypes.Int32_DC_BA:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA;
					break;
				case Definitions.Modbus.ModbusValueTypes.UInt32_AB_CD:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD;
					break;
				case Definitions.Modbus.ModbusValueTypes.UInt32_CD_AB:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB;
					break;
				case Definitions.Modbus.ModbusValueTypes.UInt32_BA_DC:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC;
					break;
				case Definitions.Modbus.ModbusValueTypes.UInt32_DC_BA:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA;
					break;
				case Definitions.Modbus.ModbusValueTypes.Float32_AB_CD:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD;
					break;
				case Definitions.Modbus.ModbusValueTypes.Float32_CD_AB:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB;
					break;
				case Definitions.Modbus.ModbusValueTypes.Float32_BA_DC:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC;
					break;
				case Definitions.Modbus.ModbusValueTypes.Float32_DC_BA:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA;
					break;
				case Definitions.Modbus.ModbusValueTypes.Int64_AB_CD_EF_GH:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH;
					break;
				case Definitions.Modbus.ModbusValueTypes.Int64_BA_DC_FE_HG:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG;
					break;
				case Definitions.Modbus.ModbusValueTypes.Int64_GH_EF_CD_AB:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB;
					break;
				case Definitions.Modbus.ModbusValueTypes.Int64_HG_FE_DC_BA:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA;
					break;
				case Definitions.Modbus.ModbusValueTypes.UInt64_AB_CD_EF_GH:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH;
					break;
				case Definitions.Modbus.ModbusValueTypes.UInt64_BA_DC_FE_HG:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG;
					break;
				case Definitions.Modbus.ModbusValueTypes.UInt64_GH_EF_CD_AB:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB;
					break;
				case Definitions.Modbus.ModbusValueTypes.UInt64_HG_FE_DC_BA:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA;
					break;
				case Definitions.Modbus.ModbusValueTypes.Double64_AB_CD_EF_GH:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH;
					break;
				case Definitions.Modbus.ModbusValueTypes.Double64_BA_DC_FE_HG:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG;
					break;
				case Definitions.Modbus.ModbusValueTypes.Double64_GH_EF_CD_AB:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB;
					break;
				case Definitions.Modbus.ModbusValueTypes.Double64_HG_FE_DC_BA:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA;
					break;
				case Definitions.Modbus.ModbusValueTypes.String:
					retValue =	Resources.InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING;
					break;
			}
			return retValue;
		}

		/// <summary>
		/// Removes the focused row and marks the dialog as modified. Failures are shown in a
		/// message box and traced.
		/// </summary>
		private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				if(this.treeList1.FocusedNode != null)
				{
					treeList1.Nodes.Remove(treeList1.FocusedNode);
					_Modified = true;
				}
			}
			catch(Exception exc)
			{
				Sydefen.Utils.MsgBoxes.Error( exc.Message);
				Definitions.SimpleTrace.Error( exc.ToString()); 
			}

		}
		/// <summary>
		/// Rebuilds channels from the given nodes, visiting only that collection and not child
		/// nodes. Cells are read by each column's AbsoluteIndex. That index follows the column
		/// order in InitializeComponent and must match the object array in
		/// WagoPfcChannelListToTreeList, so the two change together. The in-use column is shown but
		/// never read back.
		/// </summary>
		public void TreeListToWagoPfcChannelList(TreeListNodes nodes, Definitions.WagoPfc.WagoPfcChannelList ssel)
		{
			foreach(TreeListNode node in nodes)
			{
				Definitions.WagoPfc.WagoPfcChannel entry = new Definitions.WagoPfc.WagoPfcChannel();
				try
				{
					// A null name leaves the new channel's default name in place.
					string sName = (string)node.GetValue(tcName.AbsoluteIndex);
					if(sName != null)
					{
						entry.Name          = sName;
					}
					// Any conversion below that throws skips the whole row. The catch traces it,
					// and the channel is lost without a message box.
					entry.TypeSpecificVariableIndex = Convert.ToInt16(node.GetValue(tcIndex.AbsoluteIndex));
					entry.Address       = Convert.ToUInt32(node.GetValue(tcModbusAddress.AbsoluteIndex));
					entry.ObjectType    = GetWagoPfcObjectTypeEnumValue(Convert.ToString(node.GetValue(tcObjectType.AbsoluteIndex))); 
					entry.DataType      = GetWagoPfcDataTypeEnumValue(Convert.ToString(node.GetValue(tcDataType.AbsoluteIndex)));
					entry.ModbusDataType = GetModbusDataTypeEnumValue(Convert.ToString(node.GetValue(tcModbusDatatype.AbsoluteIndex)));
					entry.Description = Convert.ToString(node.GetValue(tcDescription.AbsoluteIndex));
					entry.VariableName = Convert.ToString(node.GetValue(tcVariableName.AbsoluteIndex));

					entry.BitIndex = Convert.ToInt16(node.GetValue(tcBitIndex.AbsoluteIndex));
					entry.ByteIndex = Convert.ToInt16(node.GetValue(tcByteIndex.AbsoluteIndex));
					entry.SPID = (Definitions.IDs.SharedPropertyID)node.GetValue(tcSPID.AbsoluteIndex);
					entry.ID =Convert.ToInt32(node.GetValue(tlcID.AbsoluteIndex));
					// Entries are keyed by their ID text, which the EditValue setter later parses
					// back with Convert.ToInt32.
					ssel.Add(entry.ID.ToString(), entry);
				}
				catch(Exception exc)
				{
					Definitions.SimpleTrace.Error( exc.ToString()); 
				}

			}
		}
		/// <summary>
		/// Replaces all grid rows with the channels of ssel. They are sorted with the comparer from
		/// Sydefen.Utils.Sorting and appended as root nodes of treeList1.
		/// </summary>
		public void WagoPfcChannelListToTreeList(Definitions.WagoPfc.WagoPfcChannelList ssel, TreeList tl)
		{
			// Rows are cleared before layout is suspended. ResumeLayout and Refresh at the end
			// redraw the new rows.
			treeList1.Nodes.Clear();
			treeList1.SuspendLayout();
			
			ArrayList ar = new ArrayList();
			foreach (string key in ssel.Keys)
			{
				Definitions.WagoPfc.WagoPfcChannel tmp = (Definitions.WagoPfc.WagoPfcChannel)ssel[key];
				ar.Add(tmp);
			}
			IComparer myComparer = new Sydefen.Utils.Sorting.CompareStringsWithDigits();
			ar.Sort(myComparer);
			for (int i = 0; i < ar.Count; i++)
			{
				Definitions.WagoPfc.WagoPfcChannel ent = (Definitions.WagoPfc.WagoPfcChannel)ar[i];
				// The thirteen values follow the column order of treeList1.Columns. A parent of -1
				// makes each row a root node.
				TreeListNode tln = treeList1.AppendNode(new object[] { ent.Name,
				ent.VariableName,
				ent.Description,
				GetWagoPfcObjectTypeStringValue(ent.ObjectType),
				GetWagoPfcDataTypeStringValue(ent.DataType),
				GetModbusDataTypeStringValue(ent.ModbusDataType),
				ent.TypeSpecificVariableIndex,
				ent.Address,
				ent.BitIndex,
				ent.ByteIndex,
				ent.GetInUse(),
				ent.SPID,
				ent.ID}, -1);

			}
			treeList1.ResumeLayout();
			treeList1.Refresh();
		}
		/// <summary>
		/// Without unsaved deletions the dialog closes with Cancel. With them, the user is asked:
		/// Yes closes with Cancel, and any other answer closes with OK, keeping the edits.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			try
			{
				if(_Modified)
				{
					System.Windows.Forms.DialogResult res = Sydefen.Utils.DataChanged.CheckYesNo(this);
					if(res == DialogResult.Yes)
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
			catch(Exception exc)
			{
				Sydefen.Utils.MsgBoxes.Error( exc.Message);
				Definitions.SimpleTrace.Error( exc.ToString()); 
			}
		}

		/// <summary>
		/// Replaces the typed name with the result of EditorUtils.GenerateChannelName. It receives
		/// the grid, the name column, the typed text, the base name resource, the unallowed names
		/// and "000". Errors, including a non-string value failing the cast, are traced and the
		/// typed text stays.
		/// </summary>
		private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{

			try
			{
				string newName = (string)(((TextEdit)sender).EditValue);
				((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, newName, Resources.InvisibleRes.MODBUS_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
			}
			catch(Exception exc)
			{
				Definitions.SimpleTrace.Error(exc.ToString());     
			}
		}

		/// <summary>
		/// Reads the focused node and column but does not set e.Cancel, so the editor is not
		/// cancelled here.
		/// </summary>
		private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
		{
			TreeListNode activeNode = treeList1.FocusedNode;
			int absoluteIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
			
		}

		private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
          
		}

		/// <summary>
		/// Toolbar button for XML import.
		/// </summary>
		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.Import();
		}

		/// <summary>
		/// Toolbar button for XML export.
		/// </summary>
		private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.Export();
		}
		/// <summary>
		/// Writes the grid's channels to a user-chosen XML file with XmlSerializer. Only the rows
		/// are put on this list; counters, merker offset, controller type and unallowed names stay
		/// at a new list's defaults.
		/// </summary>
		private void Export()
		{
			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
			dialog.DefaultExt = "xml";
			if(dialog.ShowDialog() == DialogResult.OK)
			{
				Definitions.WagoPfc.WagoPfcChannelList list = new Sydefen.Definitions.WagoPfc.WagoPfcChannelList(); 
				this.TreeListToWagoPfcChannelList(this.treeList1.Nodes, list);
				System.IO.TextWriter stream = null;
				try
				{
					stream = new System.IO.StreamWriter(dialog.FileName);
					System.Xml.Serialization.XmlSerializer s = new System.Xml.Serialization.XmlSerializer(list.GetType());
					s.Serialize(stream, list);
				}
				catch(Exception exc)
				{
					// The user sees the full exception text, and the error is traced. The finally
					// block closes the writer on both success and failure.
					Sydefen.Utils.MsgBoxes.Error(exc.ToString());
					Definitions.SimpleTrace.Error( "WagoPfc Channel Editor: Error exporting channels/events." + exc.ToString());
				}
				finally
				{
					if (stream != null)
					{
						stream.Close();
					}
				}
			}
		}
		/// <summary>
		/// Loads channels from an XML file in the layout Export writes and shows them in the grid.
		/// Each channel gets a new SPID and a new ID above every ID in the file.
		/// </summary>
		private void Import()
		{
			System.IO.TextReader reader = null;
			OpenFileDialog dialog = new OpenFileDialog();
			Definitions.WagoPfc.WagoPfcChannelList list = new Sydefen.Definitions.WagoPfc.WagoPfcChannelList(); 
			dialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
			dialog.DefaultExt = "xml";
			if(dialog.ShowDialog() == DialogResult.OK)
			{
				try
				{
					reader = new System.IO.StreamReader(dialog.FileName);
					System.Xml.Serialization.XmlSerializer serializer = new System.Xml.Serialization.XmlSerializer(list.GetType());
					list = (Definitions.WagoPfc.WagoPfcChannelList)serializer.Deserialize(reader);

					// Trace: file IDs 2 and 5 make the field 6, and the second loop assigns 6 and
					// 7, leaving it at 8. Starting from 1 means IDs of the rows shown before are
					// not taken into account.
					this._NextEntryID = 1;
					foreach(Definitions.WagoPfc.WagoPfcChannel entry in list.Values)
					{
						if(entry.ID >= this._NextEntryID)
						{
							this._NextEntryID = entry.ID + 1;
						}
					}

					foreach(Definitions.WagoPfc.WagoPfcChannel entry in list.Values)
					{
						// Each channel gets a newly constructed SharedPropertyID instead of the
						// one read from the file.
						entry.SetSPID( new Definitions.IDs.SharedPropertyID());
						entry.ID = this._NextEntryID++;
                       
					}
					// Counters, merker offset and _WagoPfcChannelEntryList are left as they were;
					// only the grid rows change.
					this.WagoPfcChannelListToTreeList(list, this.treeList1);
				}
				catch(Exception exc)
				{
					// Import errors are only traced; the user sees no message.
					Definitions.SimpleTrace.Error( "WagoPfc Channel Editor - Error importing channels: " + exc.Message);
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

		private void repositoryItemComboBox2_EditValueChanged(object sender, System.EventArgs e)
		{
	
		}

		public void repositoryItemComboBox1_EditValueChanged(object sender, System.EventArgs e)
		{
		
		}

		private void repositoryItemComboBox2_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
		
		}

		/// <summary>
		/// Maps the toolbar separator choice to a character and passes the chosen file to ImportCsv
		/// with the current controller type.
		/// </summary>
		private void barButtonItemImportCSV_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			OpenFileDialog dialog = new OpenFileDialog();
		    if(dialog.ShowDialog() == DialogResult.OK)
			{
                Sydefen.Definitions.WagoPfc.Seperator sep = Sydefen.Definitions.WagoPfc.Seperator.Semicolon;
				try
				{
					// An invalid selection index makes the indexer throw. The empty catch then
					// keeps Semicolon.
					string currentSepString = this.barListItem_Seperator.Strings[this.barListItem_Seperator.ItemIndex];
					sep = this.GetSeperatorFromString(currentSepString);
				}
				catch
				{

				}
                char seperator = ';';
				switch(sep)
				{
					case Sydefen.Definitions.WagoPfc.Seperator.Comma :
						seperator = ',';
						break;
					case Sydefen.Definitions.WagoPfc.Seperator.Semicolon:
						seperator = ';';
						break;
					case Sydefen.Definitions.WagoPfc.Seperator.Tabulator:
						seperator = '\t';
						break;
					// Automatical becomes '?', which ImportCsv uses as a literal split character.
					// The list filled in the constructor does not offer this choice.
					case Sydefen.Definitions.WagoPfc.Seperator.Automatical:
						seperator = '?';
						break;
				}
				this.ImportCsv(dialog.FileName, seperator, this.Controller);
			}
		}
		/// <summary>
		/// Parses a CSV list of PLC variables into channels, lays out their register addresses,
		/// keeps IDs and SPIDs of matching existing channels, and replaces the grid rows with the
		/// result. Each line is split on seperator and needs at least seven fields: terminal,
		/// group, identifier, type, data type, description and group marker, with quotes stripped.
		/// Empty lines are skipped, and lines matching no rule are ignored without a report. Short
		/// lines, unsupported types and lines that throw are collected for a log file.
		/// </summary>
		private void ImportCsv(string filename, char seperator, Definitions.WagoPfc.ControllerType controllerType)
		{

			uint merkerOffsetFromScreen = 0;
			try
			{
				// A blank or non-numeric offset is swallowed, and 0 is used.
				merkerOffsetFromScreen = Convert.ToUInt32(this.barEditItemMErkerOffset.EditValue);
			}
			catch
			{
			}

			Definitions.WagoPfc.WagoPfcChannelList newEntryList = new Sydefen.Definitions.WagoPfc.WagoPfcChannelList();
			bool problems = false;
			string programName = "";
			bool fbVarSlave = true; 

			// Wago controllers accept KBUS terminal rows and FBVarSlave program rows; Modbus
			// controllers accept only MODBUSSlave program rows. Any other controller type keeps
			// fbVarSlave true with an empty program name, so its program rows need an empty
			// terminal field.
			if(controllerType == Definitions.WagoPfc.ControllerType.Wago)
			{
				fbVarSlave = true ;
				programName = "FBVarSlave";
			}
			else if(controllerType == Definitions.WagoPfc.ControllerType.Modbus)
			{
				fbVarSlave =false ;
				programName = "MODBUSSlave";
			}

			// Running indexes per channel kind give each channel its TypeSpecificVariableIndex.
			// Physical bits and physical registers are counted separately for inputs and outputs.
			int nextPfcInputRegisterIndex    = 0;
			int nextPfcOutputRegisterIndex   = 0;
			int nextFlagRegisterIndex        = 0;

			int nextPhysicalInputRegisterGroupIndex  = 0;
			int nextPhysicalOutputRegisterGroupIndex = 0;
			int nextPhysicalInputBitGroupIndex       = 0;
			int nextPhysicalOutputBitGroupIndex      = 0;

			// The public counters are reset before the file is checked, so a missing file still
			// leaves them at zero.
			NumberOfPhysicalInputRegister = 0; 
			NumberOfPhysicalOutputRegister = 0;
			NumberOfPfcInputRegister = 0 ; 
			NumberOfPfcOutputRegister = 0;
			NumberOfPfcFlagRegister = 0;
			NumberOfPhysicalInputBits = 0;
			NumberOfPhysicalOutputBits = 0;



			// Start addresses for each area. With a Wago controller, PFC inputs and outputs both
			// begin at 0x100 and flags at 0x3000 plus the merker offset; an offset of 20 puts the
			// first flag at 0x3014.
			uint addressOfPhysicalInput  = 0;
			uint addressOfPhysicalOutput = 0;
			uint addressOfPfcOutput  = 0x100;
			uint addressOfPfcInput   = 0x100;
			uint addressOfFlags      = 0x3000 + merkerOffsetFromScreen;
			uint addressOfPhysicalInputBits  = 0;
			uint addressOfPhysicalOutputBits = 0;

			// Bit-fill state for each area, passed to SetDataTypeAndUpdateAddress. 0 means packing
			// is on with no partly used register, and -1 for physical registers turns packing off.
			// Physical outputs share offsetOfPhysicalInputBits, which stays -1 because the
			// unpacked branch never changes it.
			int offsetOfFlags      = 0;
			int offsetOfPfcInput   = 0;
			int offsetOfPfcOutput  = 0;
			int offsetOfPhysicalInputBits   = -1;

			// A Modbus controller places PFC outputs at 1000 decimal and PFC inputs at 0; flags
			// keep the same base as for Wago.
			if(controllerType == Definitions.WagoPfc.ControllerType.Modbus)
			{
				// modbus controller has other memory alignment

				addressOfPfcOutput  = 1000;
				addressOfPfcInput   = 0; 
				addressOfFlags      = 0x3000 + merkerOffsetFromScreen;
                
			}
			// Module name, module count and channel count within the module. They build the names
			// of KBUS channels.
			string currentIOName = "";
			int currentGroupIndex = 0;
			int currentInputIndex = 0;
			System.Collections.Generic.List<string> problemLines = new System.Collections.Generic.List<string>();
			if(System.IO.File.Exists(filename))
			{
				string[] strEntryList = System.IO.File.ReadAllLines(filename);
				foreach(string entryLine in strEntryList)
				{
					// iterate lines in csv
					// split lines with seperator,
					if(entryLine != string.Empty)
					{
						try
						{
							// Splitting is not quote-aware, so a separator inside a quoted
							// description yields extra fields.
							string[] entries = entryLine.Split(new char[] {seperator});
							// try to parse
							if(entries.Length >= 7)
							{
								string term  = entries[0].Replace("\"","");
								string grp   = entries[1].Replace("\"","");
								string idt   = entries[2].Replace("\"","");
								string type  = entries[3].Replace("\"","");
								string datatype = entries[4].Replace("\"","");
								string desc  = entries[5].Replace("\"","");
								string group = entries[6].Replace("\"","");
                           
								// A KBUS row with no identifier and a non-empty seventh field
								// starts a new module. Its group text becomes the name prefix, the
								// module count rises, and the channel count restarts at 0.
								if(fbVarSlave == true && term.ToUpper() == "KBUS" && idt=="" && group != string.Empty)
								{
									currentIOName = grp;
									currentGroupIndex++;
									currentInputIndex = 0;
								}
								else if(fbVarSlave == true && term.ToUpper() == "KBUS" && type != string.Empty && datatype != string.Empty)
								{
									// is klemme
									Definitions.WagoPfc.WagoPfcChannel entry = null;
									// A KBUS type other than Input or Output leaves entry null, so
									// the line is logged as a problem.
									if(type == "Input")
									{
										if(datatype == "BOOL")
										{
											// Physical input bits take consecutive addresses from
											// 0 without going through SetDataTypeAndUpdateAddress,
											// so no BitIndex is set for them here.
											this.NumberOfPhysicalInputBits ++;
											currentInputIndex ++;
											entry = new Definitions.WagoPfc.WagoPfcChannel();   
											entry.ObjectType =  Sydefen.Definitions.WagoPfc.ObjectType.PhysicalInBit;
											entry.DataType = Sydefen.Definitions.WagoPfc.DataType.Bit;
											entry.ModbusDataType = Sydefen.Definitions.WagoPfc.HelperFunctions.GetDefaultModbusValueType(entry.DataType);
											entry.TypeSpecificVariableIndex = nextPhysicalInputBitGroupIndex++;
											entry.Address = addressOfPhysicalInputBits++;
											// Trace: for module "DI" as third module, second
											// channel in it and fourth input bit overall, the name
											// is "DI 3.2 (4)". TypeSpecificVariableIndex is 3,
											// because the name uses the index after its increment.
											entry.Name = currentIOName + " " + currentGroupIndex.ToString() + "." + currentInputIndex.ToString() + " (" + nextPhysicalInputBitGroupIndex.ToString() + ")";

										}
										else
										{
											// Non-BOOL inputs go to the physical input register
											// area. An unknown data type makes
											// SetDataTypeAndUpdateAddress null the entry after the
											// indexes were already advanced.
											currentInputIndex ++;
											entry = new Definitions.WagoPfc.WagoPfcChannel();   
											entry.ObjectType =  Sydefen.Definitions.WagoPfc.ObjectType.PhysicalIn;
											entry.TypeSpecificVariableIndex = nextPhysicalInputRegisterGroupIndex++;
											entry.Name = currentIOName + " " + currentGroupIndex.ToString() + "." + currentInputIndex.ToString() + " (" + nextPhysicalInputRegisterGroupIndex.ToString() + ")";
											this.SetDataTypeAndUpdateAddress(ref entry, datatype, ref addressOfPhysicalInput, ref offsetOfPhysicalInputBits, ref this.NumberOfPhysicalInputRegister);
										}

									}
									else if(type == "Output")
									{
										if(datatype == "BOOL")
										{
											this.NumberOfPhysicalOutputBits ++;
											currentInputIndex ++;
											entry = new Definitions.WagoPfc.WagoPfcChannel();   
											entry.ObjectType =  Sydefen.Definitions.WagoPfc.ObjectType.PhysicalOutBit;
											entry.DataType = Sydefen.Definitions.WagoPfc.DataType.Bit;
											entry.ModbusDataType = Sydefen.Definitions.WagoPfc.HelperFunctions.GetDefaultModbusValueType(entry.DataType);
											entry.TypeSpecificVariableIndex = nextPhysicalOutputBitGroupIndex++;
											entry.Address = addressOfPhysicalOutputBits++;
											entry.Name = currentIOName + " " + currentGroupIndex.ToString() + "." + currentInputIndex.ToString() + " (" + nextPhysicalOutputBitGroupIndex.ToString() + ")";

										}
										else
										{
											currentInputIndex ++;
											entry = new Definitions.WagoPfc.WagoPfcChannel();    entry.ObjectType =  Sydefen.Definitions.WagoPfc.ObjectType.PhysicalOut;
											entry.TypeSpecificVariableIndex = nextPhysicalOutputRegisterGroupIndex++;
											entry.Name = currentIOName + " " + currentGroupIndex.ToString() + "." + currentInputIndex.ToString() + " (" + nextPhysicalOutputRegisterGroupIndex.ToString() + ")";
											// Physical outputs pass the input bit state, which is
											// -1, so they are laid out unpacked as well.
											this.SetDataTypeAndUpdateAddress(ref entry, datatype, ref addressOfPhysicalOutput, ref offsetOfPhysicalInputBits, ref this.NumberOfPhysicalOutputRegister);
										}

									}
									// A present identifier becomes the variable name, otherwise
									// the generated name is used. IDs come from _NextEntryID, and
									// PreserveChannels may later replace them.
									if(entry != null)
									{
										if(idt != "")
										{
											entry.VariableName = idt;
										}
										else
										{
											entry.VariableName = entry.Name;    
										}

										entry.ID = this._NextEntryID++; 
										entry.Description = desc;
										newEntryList.AddCandidate(entry);
									}
									else
									{
										// Reached for an unsupported KBUS type or an unknown data
										// type.
										problems = true;
										problemLines.Add(entryLine); 
									}
								}
								else if(term == programName && string.IsNullOrEmpty(grp) && !string.IsNullOrEmpty(datatype))
								{
									// is flag or Pfc register or bit
									Definitions.WagoPfc.WagoPfcChannel entry = null;
									// Program rows with an empty group field: Input, Output and
									// Flag each keep their own index and address area, packed with
									// bit state starting at 0. The name is the identifier plus the
									// 1-based index, e.g. identifier "xStart" as the first flag
									// gives "xStart (1)".
									if(type == "Input" )
									{
										entry = new Definitions.WagoPfc.WagoPfcChannel();   
										entry.ObjectType =  Sydefen.Definitions.WagoPfc.ObjectType.PfcIn;
										entry.TypeSpecificVariableIndex = nextPfcInputRegisterIndex;
										nextPfcInputRegisterIndex ++;
										entry.Name = idt + " (" + nextPfcInputRegisterIndex.ToString() + ")";
										this.SetDataTypeAndUpdateAddress(ref entry, datatype, ref addressOfPfcInput, ref offsetOfPfcInput, ref this.NumberOfPfcInputRegister);
									} 
									else if(type == "Output")
									{
										entry = new Definitions.WagoPfc.WagoPfcChannel();   
										entry.ObjectType =  Sydefen.Definitions.WagoPfc.ObjectType.PfcOut;
										entry.TypeSpecificVariableIndex = nextPfcOutputRegisterIndex;
										nextPfcOutputRegisterIndex ++;
										entry.Name = idt + " (" + nextPfcOutputRegisterIndex.ToString() + ")";
										this.SetDataTypeAndUpdateAddress(ref entry, datatype, ref addressOfPfcOutput, ref offsetOfPfcOutput, ref this.NumberOfPfcOutputRegister);
									} 
									else if(type == "Flag")
									{
										entry = new Definitions.WagoPfc.WagoPfcChannel();   
										entry.ObjectType =  Sydefen.Definitions.WagoPfc.ObjectType.Flag;
										entry.TypeSpecificVariableIndex = nextFlagRegisterIndex;
										nextFlagRegisterIndex ++;
										entry.Name = idt + " (" + nextFlagRegisterIndex.ToString() + ")";
										this.SetDataTypeAndUpdateAddress(ref entry, datatype, ref addressOfFlags, ref offsetOfFlags, ref this.NumberOfPfcFlagRegister);
									} 
									// Same finishing steps as for KBUS rows; other types such as
									// an empty type field leave entry null and become problem
									// lines.
									if(entry!= null)
									{
										if(idt != "")
										{
											entry.VariableName = idt;
										}
										else
										{
											entry.VariableName = entry.Name;    
										}

										entry.ID = this._NextEntryID++; 
										entry.Description = desc;
										newEntryList.AddCandidate(entry);
									}
									else
									{
										problems = true;
										problemLines.Add(entryLine); 
									}
								}
							}
							else
							{
								// Fewer than seven fields after splitting.
								problems = true;
								problemLines.Add(entryLine); 
							}
						}
						catch
						{
							// Any exception while handling a line marks it as a problem, and
							// parsing continues with the next line.
							problems = true;
							problemLines.Add(entryLine); 
						}
					}
				}
				// IDs and SPIDs are taken over from matching old channels before display, so the
				// rows shown already carry the preserved values.
				this.PreserveChannels(newEntryList);
				this.WagoPfcChannelListToTreeList(newEntryList, treeList1);
				if(problems)
				{
					// The log receives the raw text of each problem line; cancelling the save
					// dialog discards them.
					Sydefen.Utils.MsgBoxes.Error("At leat one possible problem during import. Please select logfile after pressing OK.");
					SaveFileDialog dialogLogfile = new SaveFileDialog();
					if(dialogLogfile.ShowDialog() == DialogResult.OK)
					{
						System.IO.File.WriteAllLines(dialogLogfile.FileName, problemLines);
					}
				}
			}
			else
			{
				Sydefen.Utils.MsgBoxes.Error("File not found.");
			}
		}
		/// <summary>
		/// For each new channel, the first channel in _WagoPfcChannelEntryList with equal
		/// VariableName, DataType and ObjectType hands over its ID and SPID. Unmatched channels
		/// keep the ID given in ImportCsv. Every pair is compared, so the work grows with the
		/// product of both list sizes.
		/// </summary>
		private void PreserveChannels(Sydefen.Definitions.WagoPfc.WagoPfcChannelList newList)
		{
			foreach(Sydefen.Definitions.WagoPfc.WagoPfcChannel newChan in newList.Values)
			{
				foreach(Sydefen.Definitions.WagoPfc.WagoPfcChannel oldChan in this._WagoPfcChannelEntryList.Values)
				{
					if(newChan.VariableName == oldChan.VariableName && newChan.DataType == oldChan.DataType && newChan.ObjectType == oldChan.ObjectType)
					{
						newChan.ID = oldChan.ID;
						newChan.SetSPID(oldChan.SPID);
						break;
					}

				}
            
			}
		}
		/// <summary>
		/// Sets a channel's data type from a PLC type name and gives it an address in one register
		/// area, advancing that area's state. nextAddress is the next free 16-bit register,
		/// flagRegisterBitsUsed the bits filled in the current register (-1 turns packing off), and
		/// typeSpecificRegistersOcupied the count of registers begun. An unknown type name sets the
		/// caller's channel to null and leaves the state unchanged.
		/// </summary>
		private void SetDataTypeAndUpdateAddress( ref Sydefen.Definitions.WagoPfc.WagoPfcChannel newChannel, string dataType, ref uint nextAddress, ref int flagRegisterBitsUsed, ref int typeSpecificRegistersOcupied )
		{
			ushort sizeInBits = 0;
			if(dataType == "BOOL")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.Bit;
				sizeInBits = 1; 
			}
			else if(dataType == "BYTE")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.Byte;
				sizeInBits = 8; 
			}
			else if(dataType == "SINT")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.SInt;
				sizeInBits = 8; 
			}
			else if(dataType == "USINT")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.USInt;
				sizeInBits = 8; 
			}
			else if(dataType == "WORD")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.Word;
				sizeInBits = 16; 
			}
			else if(dataType == "INT")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.Int;
				sizeInBits = 16; 
			}
			else if(dataType == "UINT")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.UInt;
				sizeInBits = 16; 
			}
			else if(dataType == "DINT")
			{

				newChannel.DataType = Definitions.WagoPfc.DataType.DInt;
				sizeInBits = 32; 
			}
			else if(dataType == "UDINT")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.UDInt;
				sizeInBits = 32; 
			}
			else if(dataType == "DWORD")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.DWord;
				sizeInBits = 32; 
			}
			else if(dataType == "QWORD")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.QWord;
				sizeInBits = 64; 
			}
			else if(dataType == "REAL")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.Real;
				sizeInBits = 32; 
			}
			else if(dataType == "LREAL")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.LReal;
				sizeInBits = 64; 
			}
			else if(dataType == "STRING")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.String;
				// 81 characters of 8 bits give 648 bits, which is 40.5 registers.
				sizeInBits = 81 * 8; 
			}
			else if(dataType == "STRING63")
			{
				newChannel.DataType = Definitions.WagoPfc.DataType.String63;
				// 504 bits, which is 31.5 registers.
				sizeInBits = 63 * 8; 
			}
			else
			{
				newChannel = null; 
			}
			if(newChannel != null)
			{
				// Unpacked layout: each channel takes sizeInBits/16 registers by integer division.
				// DINT adds 2, LREAL 4 and STRING 40, while 8-bit types add 0 and share their
				// address with the next channel.
				if(flagRegisterBitsUsed  == -1)
				{   
					// Bits possible, but not used yet
					newChannel.Address = nextAddress;
					nextAddress += (uint)(sizeInBits/16);
					typeSpecificRegistersOcupied += sizeInBits/16;
				}
				else if(sizeInBits >= 16)
				{   // no longer bits possible
					// A partly filled register is closed by moving to the next address. It was
					// already counted when it began, so the count is not raised again.
					if(flagRegisterBitsUsed > 0)
					{
						nextAddress += 1; 
					}
					// 32-bit values start on an even register count and 64-bit ones on a multiple
					// of four, counted from the area start. With 3 registers used, a DINT pads the
					// count to 4, takes the next two addresses and leaves the count at 6.
					if(sizeInBits == 32)
					{
						while(typeSpecificRegistersOcupied % 2 != 0)
						{
							typeSpecificRegistersOcupied += 1;
							nextAddress += 1;
						}
					}
					else if (sizeInBits ==64)
					{
						while(typeSpecificRegistersOcupied % 4 != 0)
						{
							typeSpecificRegistersOcupied += 1;
							nextAddress += 1;
						}
					}
					newChannel.Address = nextAddress; 
					nextAddress += (uint)(sizeInBits/16);
					// Only the string types leave a remainder here. 648 % 16 = 8, so after a
					// STRING at address A the register A+40 is half used, and the ceiling raises
					// the count by 41.
					flagRegisterBitsUsed = (sizeInBits % 16);
					float tmp = ((float)sizeInBits) /16.0f;
					int ceiled = (int) (System.Math.Ceiling((double)tmp)) ;
					typeSpecificRegistersOcupied += ceiled;

				}
                
				else
				{   // bits still possible
					// A register is counted once, when its first bit or byte is placed.
					if(flagRegisterBitsUsed == 0)
					{
						typeSpecificRegistersOcupied += 1;
					}

					// Bits fill a register from BitIndex 0 to 15, and the sixteenth moves on to
					// the next register. Starting empty at 0x3000, three bits all get 0x3000 with
					// BitIndex 0, 1 and 2.
					if(sizeInBits == 1)
					{   // add new bit
						flagRegisterBitsUsed = flagRegisterBitsUsed + 1;
						newChannel.Address = nextAddress;
						newChannel.BitIndex = flagRegisterBitsUsed - 1 ;
						if(flagRegisterBitsUsed == 16)
						{
							//new register begins
							nextAddress += 1;    
							flagRegisterBitsUsed = 0;
						}
					}
					else
					{
						// A byte that begins a register takes its lower half, ByteIndex 0.
						if(flagRegisterBitsUsed == 0)
						{
							// new register for byte
							newChannel.Address = nextAddress;
							newChannel.ByteIndex = 0;
							flagRegisterBitsUsed = 8;
						}
						else if(flagRegisterBitsUsed <= 8)
						{
							// reg half filled (up to 8 bits)
							// append byte
							newChannel.Address = nextAddress;
							// With 1 to 8 bits used, the byte takes the upper half and closes the
							// register. After three bits at 0x3000, a BYTE gets 0x3000 with
							// ByteIndex 1, and the next channel starts at 0x3001.
							newChannel.ByteIndex = 1;
                           
							nextAddress += 1;
							flagRegisterBitsUsed = 0;
						}
						else
						{
							// reg full
							nextAddress += 1;
							// With 9 to 15 bits used the byte does not fit, so it opens and counts
							// a new register at ByteIndex 0.
							typeSpecificRegistersOcupied += 1;
							newChannel.Address = nextAddress;
							newChannel.ByteIndex = 0;
							flagRegisterBitsUsed = 8;
						}
                        
					}
				}
				// The Modbus value type is set to the default for the chosen data type, replacing
				// any earlier value.
				newChannel.ModbusDataType = Sydefen.Definitions.WagoPfc.HelperFunctions.GetDefaultModbusValueType(newChannel.DataType);

			}
		}

	}
}
