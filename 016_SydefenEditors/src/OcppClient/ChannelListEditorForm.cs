/*
 * Edits a channel list (a ChannelList of OcppClient Channel objects) in a dialog built on a
 * DevExpress tree list, where each channel is one row and child rows hang under their ParentId.
 * The EditValue setter clones the incoming channels into a working copy, picks the next free ID,
 * and builds the tree through ChannelListToTreeList, FillList and AddNodeWithParents, which always
 * appends a parent before its children. The getter, Export and the cell editors work the other
 * way: they rebuild Channel objects from cell values through GetChannelFromTreeListNode, and the
 * Modbus function and data type cells are turned back into enums by matching their display
 * strings. Toolbar handlers add or remove whole connector groups and single user registers, and
 * import or export the list as XML with IDs remapped onto the current set. These methods share
 * several pieces of state that must stay consistent: _NextEntryID, the ID lookup _NodesIndexKeyed,
 * the appended-ID list IdsAlreadyAdded and ConnectorCount.
 */
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Editors.DataPoint;
using Sydefen.Utils;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Sydefen.Definitions.Modbus;
using Sydefen.Definitions.OcppClient;
using Sydefen.Definitions.SharedPropertyCandidate;
using System.Xml.Serialization;
using Sydefen.Resources;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions.DataPoint;
using System.Linq;


namespace Sydefen.Editors.OcppClient
{
	public class ChannelListEditorForm : XtraForm
	{
		private System.ComponentModel.IContainer components;
		public RepositoryItemValueEditor valEdit1;
		#region Member Variables
		
		/// <summary>
		/// Names passed to the name generator in repositoryItemTextEdit1_Validating; the EditValue
		/// setter copies them in from the incoming list and the getter copies them out into each
		/// list it returns.
		/// </summary>
		private StringList _UnallowedNames = new StringList();
		/// <summary>
		/// Next channel ID to hand out. The EditValue setter sets it to the largest key plus one,
		/// Import recomputes it from the working copy, and AddConnector and the add-register
		/// handler advance it as they create channels.
		/// </summary>
		private int _NextEntryID;

		/// <summary>
		/// Working copy of the channels. The tree, not this list, is what EditValue returns; this
		/// list is kept roughly in step by adding new channels as candidates and removing deleted
		/// ones.
		/// </summary>
		private ChannelList _ChannelEntryList = new global::Sydefen.Definitions.OcppClient.ChannelList();
        /// <summary>
        /// ID-to-channel lookup that AddNodeWithParents uses to find a parent before placing its
        /// child; FillList rebuilds it and AddConnector adds to it.
        /// </summary>
        private Dictionary<int, Sydefen.Definitions.OcppClient.Channel> _NodesIndexKeyed = new Dictionary<int, Channel>();
        /// <summary>
        /// IDs already appended as tree rows, so a channel reached both on its own and as another
        /// channel's parent is appended once; Contains is a linear scan over this list.
        /// </summary>
        private List<int> IdsAlreadyAdded = new List<int>();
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
        private DevExpress.XtraEditors.SimpleButton btnOkay;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
        private BarButtonItem btnHelp;
        private TreeListColumn tcSPID;
		/// <summary>
		/// Read by btnCancel_Click to decide whether to ask before closing; in this class it is set
		/// to true only after a user register is removed.
		/// </summary>
		private bool _Modified = false;
        #endregion
        private TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress16bit;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunctionType;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDataType;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFactor;
        private TreeListColumn tcParentId;
        private TreeListColumn tcRealName;
        private TreeListColumn tcExternalDecoder;
		private RepositoryItemSpinEdit repositoryItemSpinEdit1;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Function;
		private RepositoryItemSpinEdit repositoryItemSpinEdit2;
		private RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private RepositoryItemComboBox repositoryItemComboBox_DataType;
		private TreeListColumn tcUserRegister;
		private RepositoryItemCheckEdit repositoryItemCheckEdit2;
		private BarButtonItem barButtonItem_AddRegister;
		private BarButtonItem barButtonItem_RemoveRegister;
		private TreeListColumn tcDefaultValue;
		private TreeListColumn tcStaticRegister;
		private RepositoryItemCheckEdit repositoryItemCheckEdit3;
		private TreeListColumn tcCount;
		private RepositoryItemSpinEdit repositoryItemSpinEditCount;
        /// <summary>
        /// Number of root rows whose name starts with "Connector", counted in AddNodeWithParents
        /// while the tree is filled. AddConnector names the next group "Connector N+1" from it and
        /// RemoveConnector looks for "Connector N".
        /// </summary>
        private int ConnectorCount;

        #region Interface
        /// <summary>
        /// Fills the combo boxes with the same resource strings that the enum conversion methods
        /// compare against, then hooks the value editor to the Default column.
        /// </summary>
        public ChannelListEditorForm()
		{
			// An exception here is only traced, so the lines below run against whatever
			// InitializeComponent managed to create.
			try
			{
				InitializeComponent();
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
            // Cells hold these display strings, not enum values, so every string added here must
            // be one that GetModbusFunctionEnumValue recognises, or a chosen entry converts back
            // to the no-match value.
            repositoryItemComboBox_Function.Items.Clear();
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_READ_COILS);
			repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_READ_DISCRETE_INPUTS);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_READ_HOLDING_REGISTERS);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_READ_INPUT_REGISTERS);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_COIL);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_REGISTER);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_COILS);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_REGISTERS);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINLE_COIL_RW_ACCESS);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTIPLE_COILS_RW_ACCESS);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_WO_BIT_ACCESS);
            repositoryItemComboBox_Function.Items.Add(InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS);

            // Same rule as the function combo: each entry must be matched in
            // GetModbusDataTypeEnumValue and produced by GetModbusDataTypeStringValue, or a chosen
            // entry cannot be converted back to an enum.
            repositoryItemComboBox_DataType.Items.Clear();
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED);

            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP);
            repositoryItemComboBox_DataType.Items.Add(InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME);


            this.treeList1.ColumnPanelRowHeight = 20;
            // The Default column is given valEdit1 here rather than in the designer code; Dispose
            // releases valEdit1 explicitly because it is not created inside the components
            // container.
            this.tcDefaultValue.ColumnEdit = this.valEdit1;
		}

        /// <summary>
        /// Converts a combo display string back into a ModbusFunction by comparing it with each
        /// resource string in turn; the first equal string wins.
        /// </summary>
        private ModbusFunction GetModbusFunctionEnumValue(string sValue)
        {
            // Returned unchanged when no string matches, for example text that is not one of the
            // combo entries, or a null cell value.
            ModbusFunction function = (ModbusFunction)999;
             
            if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_READ_COILS)
            {
                function = ModbusFunction.READ_COILS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_READ_DISCRETE_INPUTS)
            {
                function = ModbusFunction.READ_DISCRETE_INPUTS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_READ_HOLDING_REGISTERS)
            {
                function = ModbusFunction.READ_HOLDING_REGISTERS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_READ_INPUT_REGISTERS)
            {
                function = ModbusFunction.READ_INPUT_REGISTERS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_COIL)
            {
                function = ModbusFunction.WRITE_SINGLE_COIL;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_REGISTER)
            {
                function = ModbusFunction.WRITE_SINGLE_REGISTER;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_COILS)
            {
                function = ModbusFunction.WRITE_MULTIPLE_COILS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_REGISTERS)
            {
                function = ModbusFunction.WRITE_MULTIPLE_REGISTERS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_REGISTERS)
            {
                function = ModbusFunction.WRITE_MULTIPLE_REGISTERS;
            }

            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINLE_COIL_RW_ACCESS)
            {
                function = ModbusFunction.SPECIAL_SINGLE_COIL_RW_ACCESS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTIPLE_COILS_RW_ACCESS)
            {
                function = ModbusFunction.SPECIAL_MULTIPLE_COILS_RW_ACCESS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS)
            {
                function = ModbusFunction.SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS)
            {
                function = ModbusFunction.SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS;
            }
       
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS)
            {
                function = ModbusFunction.SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS)
            {
                function = ModbusFunction.SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_WO_BIT_ACCESS)
            {
                function = ModbusFunction.SPECIAL_SINGLE_WO_BIT_ACCESS;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS)
            {
                function = ModbusFunction.SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS;
            }
             
            return function;
        }

        /// <summary>
        /// Inverse of GetModbusFunctionEnumValue, used when filling rows. A function with no case
        /// here produces an empty cell, and that cell converts back to the no-match value.
        /// </summary>
        private string GetModbusFunctionStringValue(ModbusFunction function)
        {
            string sValue = string.Empty;
            switch (function)
            {
                case ModbusFunction.READ_COILS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_READ_COILS;
                    break;
                case ModbusFunction.READ_DISCRETE_INPUTS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_READ_DISCRETE_INPUTS;
                    break;
                case ModbusFunction.READ_HOLDING_REGISTERS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_READ_HOLDING_REGISTERS;
                    break;
                case ModbusFunction.READ_INPUT_REGISTERS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_READ_INPUT_REGISTERS;
                    break;
                case ModbusFunction.WRITE_SINGLE_COIL:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_COIL;
                    break;
                case ModbusFunction.WRITE_SINGLE_REGISTER:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_SINGLE_REGISTER;
                    break;
                case ModbusFunction.WRITE_MULTIPLE_COILS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_COILS;
                    break;
                case ModbusFunction.WRITE_MULTIPLE_REGISTERS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_WRITE_MULTIPLE_REGISTERS;
                    break;

                case ModbusFunction.SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS;
                    break;
                case ModbusFunction.SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTI_HOLDING_REGISTER_RW_ACCESS;
                    break;
                case ModbusFunction.SPECIAL_SINGLE_COIL_RW_ACCESS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINLE_COIL_RW_ACCESS;
                    break;
                case ModbusFunction.SPECIAL_MULTIPLE_COILS_RW_ACCESS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_MULTIPLE_COILS_RW_ACCESS;
                    break;
                case ModbusFunction.SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTER_RW_BIT_ACCESS;
                    break;
                case ModbusFunction.SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_INPUT_REGISTER_RO_BIT_ACCESS;
                    break;
                case ModbusFunction.SPECIAL_SINGLE_WO_BIT_ACCESS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_SINGLE_HOLDING_REGISTER_WO_BIT_ACCESS;
                    break;
                case ModbusFunction.SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS:
                    sValue = InvisibleRes.ENUM_MODBUS_FUNCTION_SPECIAL_HOLDING_REGISTERS_RO_BIT_ACCESS;
                    break;
            }

            return sValue;
        }

        /// <summary>
        /// Converts a data-type display string back into ModbusValueTypes by exact comparison with
        /// each resource string; GetChannelFromTreeListNode and the combo validator use it.
        /// </summary>
        private ModbusValueTypes GetModbusDataTypeEnumValue(string sValue)
        {
            // Returned unchanged when nothing matches, so an unknown or empty string yields this
            // value rather than any listed type.
            ModbusValueTypes dataType = (ModbusValueTypes)255;


            if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT)
            {
                dataType = ModbusValueTypes.BIT;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB)
            {
                dataType = dataType = ModbusValueTypes.INT16_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA)
            {
                dataType = dataType = ModbusValueTypes.INT16_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB)
            {
                dataType = dataType = ModbusValueTypes.UINT16_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA)
            {
                dataType = dataType = ModbusValueTypes.UINT16_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD)
            {
                dataType = dataType = ModbusValueTypes.INT32_AB_CD;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB)
            {
                dataType = dataType = ModbusValueTypes.INT32_CD_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC)
            {
                dataType = dataType = ModbusValueTypes.INT32_BA_DC;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA)
            {
                dataType = dataType = ModbusValueTypes.INT32_DC_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD)
            {
                dataType = dataType = ModbusValueTypes.UINT32_AB_CD;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB)
            {
                dataType = dataType = ModbusValueTypes.UINT32_CD_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC)
            {
                dataType = dataType = ModbusValueTypes.UINT32_BA_DC;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA)
            {
                dataType = dataType = ModbusValueTypes.UINT32_DC_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD)
            {
                dataType = dataType = ModbusValueTypes.FLOAT32_AB_CD;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB)
            {
                dataType = dataType = ModbusValueTypes.FLOAT32_CD_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC)
            {
                dataType = dataType = ModbusValueTypes.FLOAT32_BA_DC;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA)
            {
                dataType = dataType = ModbusValueTypes.FLOAT32_DC_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH)
            {
                dataType = dataType = ModbusValueTypes.INT64_AB_CD_EF_GH;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG)
            {
                dataType = dataType = ModbusValueTypes.INT64_BA_DC_FE_HG;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB)
            {
                dataType = dataType = ModbusValueTypes.INT64_GH_EF_CD_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA)
            {
                dataType = dataType = ModbusValueTypes.INT64_HG_FE_DC_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH)
            {
                dataType = dataType = ModbusValueTypes.UINT64_AB_CD_EF_GH;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG)
            {
                dataType = dataType = ModbusValueTypes.UINT64_BA_DC_FE_HG;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB)
            {
                dataType = dataType = ModbusValueTypes.UINT64_GH_EF_CD_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA)
            {
                dataType = dataType = ModbusValueTypes.UINT64_HG_FE_DC_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH)
            {
                dataType = dataType = ModbusValueTypes.DOUBLE64_AB_CD_EF_GH;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG)
            {
                dataType = dataType = ModbusValueTypes.DOUBLE64_BA_DC_FE_HG;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB)
            {
                dataType = dataType = ModbusValueTypes.DOUBLE64_GH_EF_CD_AB;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA)
            {
                dataType = dataType = ModbusValueTypes.DOUBLE64_HG_FE_DC_BA;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING)
            {
                dataType = ModbusValueTypes.STRING;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED)
            {
                dataType = ModbusValueTypes.STRING_BYTE_SWAPPED;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP)
            {
                dataType = ModbusValueTypes.UINT32_UNIX_TIMESTAMP;
            }
            else if (sValue == InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME)
            {
                dataType = ModbusValueTypes.UINT64_DATETIME;
            }

            return dataType;
        }

        /// <summary>
        /// Inverse of GetModbusDataTypeEnumValue. A value type with no case gives an empty string,
        /// so the Datatype cell shows blank.
        /// </summary>
        private string GetModbusDataTypeStringValue(ModbusValueTypes dataType)
        {
            string sValue = string.Empty;
            switch (dataType)
            {
                case ModbusValueTypes.BIT:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_BIT;
                    break;
                case ModbusValueTypes.INT16_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_AB;
                    break;
                case ModbusValueTypes.INT16_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT16_BA;
                    break;
                case ModbusValueTypes.UINT16_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_AB;
                    break;
                case ModbusValueTypes.UINT16_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT16_BA;
                    break;
                case ModbusValueTypes.INT32_AB_CD:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_AB_CD;
                    break;
                case ModbusValueTypes.INT32_CD_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_CD_AB;
                    break;
                case ModbusValueTypes.INT32_BA_DC:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_BA_DC;
                    break;
                case ModbusValueTypes.INT32_DC_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT32_DC_BA;
                    break;
                case ModbusValueTypes.UINT32_AB_CD:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_AB_CD;
                    break;
                case ModbusValueTypes.UINT32_CD_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_CD_AB;
                    break;
                case ModbusValueTypes.UINT32_BA_DC:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_BA_DC;
                    break;
                case ModbusValueTypes.UINT32_DC_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_DC_BA;
                    break;
                case ModbusValueTypes.FLOAT32_AB_CD:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_AB_CD;
                    break;
                case ModbusValueTypes.FLOAT32_CD_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_CD_AB;
                    break;
                case ModbusValueTypes.FLOAT32_BA_DC:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_BA_DC;
                    break;
                case ModbusValueTypes.FLOAT32_DC_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_FLOAT32_DC_BA;
                    break;
                case ModbusValueTypes.INT64_AB_CD_EF_GH:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_AB_CD_EF_GH;
                    break;
                case ModbusValueTypes.INT64_BA_DC_FE_HG:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_BA_DC_FE_HG;
                    break;
                case ModbusValueTypes.INT64_GH_EF_CD_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_GH_EF_CD_AB;
                    break;
                case ModbusValueTypes.INT64_HG_FE_DC_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_INT64_HG_FE_DC_BA;
                    break;
                case ModbusValueTypes.UINT64_AB_CD_EF_GH:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_AB_CD_EF_GH;
                    break;
                case ModbusValueTypes.UINT64_BA_DC_FE_HG:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_BA_DC_FE_HG;
                    break;
                case ModbusValueTypes.UINT64_GH_EF_CD_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_GH_EF_CD_AB;
                    break;
                case ModbusValueTypes.UINT64_HG_FE_DC_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_HG_FE_DC_BA;
                    break;
                case ModbusValueTypes.DOUBLE64_AB_CD_EF_GH:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_AB_CD_EF_GH;
                    break;
                case ModbusValueTypes.DOUBLE64_BA_DC_FE_HG:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_BA_DC_FE_HG;
                    break;
                case ModbusValueTypes.DOUBLE64_GH_EF_CD_AB:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_GH_EF_CD_AB;
                    break;
                case ModbusValueTypes.DOUBLE64_HG_FE_DC_BA:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_DOUBLE64_HG_FE_DC_BA;
                    break;
                case ModbusValueTypes.STRING:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING;
                    break;
                case ModbusValueTypes.STRING_BYTE_SWAPPED:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_STRING_BYTE_SWAPPED;
                    break;
                case ModbusValueTypes.UINT32_UNIX_TIMESTAMP:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT32_UNIX_TIMESTAMP;
                    break;
                case ModbusValueTypes.UINT64_DATETIME:
                    sValue = InvisibleRes.ENUM_MODBUS_VALUE_TYPE_UINT64_DATETIME;
                    break;
            }

            return sValue;
        }

        /// <summary>
        /// The edited result is read from the tree, not from _ChannelEntryList, so anything visible
        /// in the tree when the getter runs is what the caller receives.
        /// </summary>
        public ChannelList EditValue
		{
			get
			{
				// Builds a new list on every read by walking every tree row; each entry is keyed
				// by its channel ID as a string.
				ChannelList ssel = new ChannelList();  
				TreeListToChannelList(this.treeList1.Nodes, ssel);
				// Gives the result its own StringList holding a copy of _UnallowedNames, so the
				// caller and the form do not share one list object.
				ssel.UnallowedNames = new StringList();
				if (_UnallowedNames != null)
				{
					ssel.UnallowedNames.AddRange(_UnallowedNames);
				}
				return ssel;
			}
			set
			{
				// A null assignment is ignored and leaves the current tree and state as they are.
				if (value != null)
				{
					_ChannelEntryList.Clear();
					foreach (string key in value.Keys)
					{
						// Stores the results of Clone() rather than the caller's Channel objects,
						// so edits made in the form go into the copies.
						_ChannelEntryList.Add(key, (Channel)value[key].Clone());
						// Keys must be integer strings; a non-numeric key makes Convert.ToInt32
						// throw and the assignment stops partway. For example, keys "3", "7" and
						// "5" give a maximum of 7, and the increment below makes the next ID 8.
						int id = Convert.ToInt32(key);
						// _NextEntryID is not reset first, so a second assignment keeps a larger
						// maximum left over from an earlier list.
						if (id > _NextEntryID)
						{
							_NextEntryID = id;
						}
					}

					//Arbeitsvariable fuer neue EintragsIDs
					_NextEntryID++;

					// Rebuilding the tree also resets ConnectorCount and the two lookup
					// structures, as long as the list is not empty.
					ChannelListToTreeList(_ChannelEntryList, this.treeList1);

					// Replaced rather than merged, so names from an earlier assignment are
					// dropped.
					_UnallowedNames.Clear();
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
		protected override void Dispose( bool disposing )
		{
			// valEdit1 is disposed separately because it was not added to components in
			// InitializeComponent.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				valEdit1.Dispose();
			}
			base.Dispose( disposing );
		}
		#endregion

        #region Designercode
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::Sydefen.Editors.OcppClient.ChannelListEditorForm));
            this.barManager1 = new global::DevExpress.XtraBars.BarManager(this.components);
            this.bar1 = new global::DevExpress.XtraBars.Bar();
            this.btnNew = new global::DevExpress.XtraBars.BarButtonItem();
            this.btnDelete = new global::DevExpress.XtraBars.BarButtonItem();
            this.btnHelp = new global::DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem1 = new global::DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem2 = new global::DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_AddRegister = new global::DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem_RemoveRegister = new global::DevExpress.XtraBars.BarButtonItem();
            this.barDockControlTop = new global::DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new global::DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new global::DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new global::DevExpress.XtraBars.BarDockControl();
            this.valEdit1 = new global::Sydefen.Editors.DataPoint.RepositoryItemValueEditor();
            this.btnOkay = new global::DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new global::DevExpress.XtraEditors.SimpleButton();
            this.bar2 = new global::DevExpress.XtraBars.Bar();
            this.treeList1 = new global::DevExpress.XtraTreeList.TreeList();
            this.tcName = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcAddress16bit = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit1 = new global::DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcFunctionType = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_Function = new global::DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcDataType = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_DataType = new global::DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcFactor = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit2 = new global::DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcExternalDecoder = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit1 = new global::DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcDefaultValue = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcStaticRegister = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit3 = new global::DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcCount = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditCount = new global::DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcUserRegister = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit2 = new global::DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcRealName = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcParentId = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcInUse = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new global::DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((global::System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.valEdit1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Function)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCount)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            this.SuspendLayout();
            // 
            // barManager1
            // 
            this.barManager1.Bars.AddRange(new global::DevExpress.XtraBars.Bar[] {
            this.bar1});
            this.barManager1.DockControls.Add(this.barDockControlTop);
            this.barManager1.DockControls.Add(this.barDockControlBottom);
            this.barManager1.DockControls.Add(this.barDockControlLeft);
            this.barManager1.DockControls.Add(this.barDockControlRight);
            this.barManager1.Form = this;
            this.barManager1.Items.AddRange(new global::DevExpress.XtraBars.BarItem[] {
            this.btnNew,
            this.btnDelete,
            this.btnHelp,
            this.barButtonItem1,
            this.barButtonItem2,
            this.barButtonItem_AddRegister,
            this.barButtonItem_RemoveRegister});
            this.barManager1.MainMenu = this.bar1;
            this.barManager1.MaxItemId = 9;
            // 
            // bar1
            // 
            this.bar1.BarName = "Custom 1";
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = global::DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new global::DevExpress.XtraBars.LinkPersistInfo[] {
            new global::DevExpress.XtraBars.LinkPersistInfo(this.btnNew),
            new global::DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new global::DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new global::DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new global::DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new global::DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_AddRegister),
            new global::DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_RemoveRegister)});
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
            this.btnNew.ImageOptions.Image = ((global::System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
            this.btnNew.Name = "btnNew";
            this.btnNew.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
            // 
            // btnDelete
            // 
            resources.ApplyResources(this.btnDelete, "btnDelete");
            this.btnDelete.Id = 1;
            this.btnDelete.ImageOptions.Image = ((global::System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.btnDelete_ItemClick);
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Id = 4;
            this.btnHelp.ImageOptions.Image = ((global::System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.Visibility = global::DevExpress.XtraBars.BarItemVisibility.Never;
            this.btnHelp.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.btnHelp_ItemClick);
            // 
            // barButtonItem1
            // 
            resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
            this.barButtonItem1.Id = 5;
            this.barButtonItem1.Name = "barButtonItem1";
            this.barButtonItem1.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
            // 
            // barButtonItem2
            // 
            resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
            this.barButtonItem2.Id = 6;
            this.barButtonItem2.Name = "barButtonItem2";
            this.barButtonItem2.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
            // 
            // barButtonItem_AddRegister
            // 
            resources.ApplyResources(this.barButtonItem_AddRegister, "barButtonItem_AddRegister");
            this.barButtonItem_AddRegister.Id = 7;
            this.barButtonItem_AddRegister.Name = "barButtonItem_AddRegister";
            this.barButtonItem_AddRegister.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_AddRegister_ItemClick);
            // 
            // barButtonItem_RemoveRegister
            // 
            resources.ApplyResources(this.barButtonItem_RemoveRegister, "barButtonItem_RemoveRegister");
            this.barButtonItem_RemoveRegister.Id = 8;
            this.barButtonItem_RemoveRegister.Name = "barButtonItem_RemoveRegister";
            this.barButtonItem_RemoveRegister.ItemClick += new global::DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_RemoveRegister_ItemClick);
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
            // valEdit1
            // 
            this.valEdit1.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] {
            new global::DevExpress.XtraEditors.Controls.EditorButton(((global::DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("valEdit1.Buttons"))))});
            this.valEdit1.CloseOnOuterMouseClick = false;
            this.valEdit1.Name = "valEdit1";
            // 
            // btnOkay
            // 
            resources.ApplyResources(this.btnOkay, "btnOkay");
            this.btnOkay.DialogResult = global::System.Windows.Forms.DialogResult.OK;
            this.btnOkay.Name = "btnOkay";
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new global::System.EventHandler(this.btnCancel_Click);
            // 
            // bar2
            // 
            this.bar2.BarName = "Custom 2";
            this.bar2.DockCol = 0;
            this.bar2.DockRow = 1;
            this.bar2.DockStyle = global::DevExpress.XtraBars.BarDockStyle.Top;
            this.bar2.FloatLocation = new global::System.Drawing.Point(40, 184);
            resources.ApplyResources(this.bar2, "bar2");
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new global::DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName,
            this.tcAddress16bit,
            this.tcFunctionType,
            this.tcDataType,
            this.tcFactor,
            this.tcExternalDecoder,
            this.tcDefaultValue,
            this.tcStaticRegister,
            this.tcCount,
            this.tcUserRegister,
            this.tcRealName,
            this.tcParentId,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = global::System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new global::DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox_Function,
            this.repositoryItemSpinEdit1,
            this.repositoryItemComboBox_DataType,
            this.repositoryItemSpinEdit2,
            this.repositoryItemCheckEdit1,
            this.repositoryItemCheckEdit2,
            this.repositoryItemCheckEdit3,
            this.repositoryItemSpinEditCount});
            this.treeList1.ShowingEditor += new global::System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
            // 
            // tcName
            // 
            resources.ApplyResources(this.tcName, "tcName");
            this.tcName.FieldName = "treeListColumn1";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowMove = false;
            this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcName.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // tcAddress16bit
            // 
            resources.ApplyResources(this.tcAddress16bit, "tcAddress16bit");
            this.tcAddress16bit.ColumnEdit = this.repositoryItemSpinEdit1;
            this.tcAddress16bit.FieldName = "Address";
            this.tcAddress16bit.Name = "tcAddress16bit";
            this.tcAddress16bit.OptionsColumn.AllowMove = false;
            this.tcAddress16bit.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcAddress16bit.OptionsColumn.ShowInCustomizationForm = false;
            // 
            // repositoryItemSpinEdit1
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
            this.repositoryItemSpinEdit1.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] {
            new global::DevExpress.XtraEditors.Controls.EditorButton(((global::DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit1.Buttons"))))});
            this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
            // 
            // tcFunctionType
            // 
            resources.ApplyResources(this.tcFunctionType, "tcFunctionType");
            this.tcFunctionType.ColumnEdit = this.repositoryItemComboBox_Function;
            this.tcFunctionType.FieldName = "Type";
            this.tcFunctionType.Name = "tcFunctionType";
            this.tcFunctionType.OptionsColumn.AllowMove = false;
            this.tcFunctionType.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tcFunctionType.OptionsColumn.ShowInCustomizationForm = false;
            this.tcFunctionType.Tag = "multiselect";
            // 
            // repositoryItemComboBox_Function
            // 
            resources.ApplyResources(this.repositoryItemComboBox_Function, "repositoryItemComboBox_Function");
            this.repositoryItemComboBox_Function.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] {
            new global::DevExpress.XtraEditors.Controls.EditorButton(((global::DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_Function.Buttons"))))});
            this.repositoryItemComboBox_Function.Name = "repositoryItemComboBox_Function";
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
            this.repositoryItemComboBox_DataType.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] {
            new global::DevExpress.XtraEditors.Controls.EditorButton(((global::DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_DataType.Buttons"))))});
            this.repositoryItemComboBox_DataType.Name = "repositoryItemComboBox_DataType";
            // 
            // tcFactor
            // 
            resources.ApplyResources(this.tcFactor, "tcFactor");
            this.tcFactor.ColumnEdit = this.repositoryItemSpinEdit2;
            this.tcFactor.FieldName = "Factor";
            this.tcFactor.Name = "tcFactor";
            this.tcFactor.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit2
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
            this.repositoryItemSpinEdit2.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] {
            new global::DevExpress.XtraEditors.Controls.EditorButton(((global::DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit2.Buttons"))))});
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            // 
            // tcExternalDecoder
            // 
            resources.ApplyResources(this.tcExternalDecoder, "tcExternalDecoder");
            this.tcExternalDecoder.ColumnEdit = this.repositoryItemCheckEdit1;
            this.tcExternalDecoder.FieldName = "External Decoder";
            this.tcExternalDecoder.Name = "tcExternalDecoder";
            // 
            // repositoryItemCheckEdit1
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // tcDefaultValue
            // 
            resources.ApplyResources(this.tcDefaultValue, "tcDefaultValue");
            this.tcDefaultValue.FieldName = "Default";
            this.tcDefaultValue.Name = "tcDefaultValue";
            // 
            // tcStaticRegister
            // 
            resources.ApplyResources(this.tcStaticRegister, "tcStaticRegister");
            this.tcStaticRegister.ColumnEdit = this.repositoryItemCheckEdit3;
            this.tcStaticRegister.FieldName = "Static register";
            this.tcStaticRegister.Name = "tcStaticRegister";
            // 
            // repositoryItemCheckEdit3
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit3, "repositoryItemCheckEdit3");
            this.repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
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
            this.repositoryItemSpinEditCount.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] {
            new global::DevExpress.XtraEditors.Controls.EditorButton(((global::DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditCount.Buttons"))))});
            this.repositoryItemSpinEditCount.MaxValue = new decimal(new int[] {
            20,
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
            // tcUserRegister
            // 
            resources.ApplyResources(this.tcUserRegister, "tcUserRegister");
            this.tcUserRegister.ColumnEdit = this.repositoryItemCheckEdit2;
            this.tcUserRegister.FieldName = "treeListColumn1";
            this.tcUserRegister.Name = "tcUserRegister";
            // 
            // repositoryItemCheckEdit2
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            // 
            // tcRealName
            // 
            resources.ApplyResources(this.tcRealName, "tcRealName");
            this.tcRealName.FieldName = "treeListColumn1";
            this.tcRealName.Name = "tcRealName";
            // 
            // tcParentId
            // 
            resources.ApplyResources(this.tcParentId, "tcParentId");
            this.tcParentId.FieldName = "treeListColumn1";
            this.tcParentId.Name = "tcParentId";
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
            // ChannelListEditorForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.btnOkay);
            this.Controls.Add(this.treeList1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.IconOptions.Icon = ((global::System.Drawing.Icon)(resources.GetObject("ChannelListEditorForm.IconOptions.Icon")));
            this.Name = "ChannelListEditorForm";
            ((global::System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.valEdit1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Function)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_DataType)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditCount)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        #region Misc
        /// <summary>
        /// Flattens the tree into ssel depth-first, parents before children; the hierarchy survives
        /// only through each row's ParentId cell, not through the tree's node structure.
        /// </summary>
        public void TreeListToChannelList(TreeListNodes nodes, ChannelList ssel)
		{
			AddTreenodeToNodeList(nodes, ssel);

		}

		/// <summary>
		/// Recurses into each node's children inside the same try block, so if reading or adding a
		/// node throws, the error is traced and that node's whole subtree is left out.
		/// </summary>
		private void AddTreenodeToNodeList(TreeListNodes nodes, ChannelList ssel)
		{
			foreach(TreeListNode node in nodes)
			{
				try
				{
					Channel channel = GetChannelFromTreeListNode(node);
					ssel.Add(channel.ID.ToString(), channel);
					AddTreenodeToNodeList(node.Nodes, ssel);
				}
				catch(Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
				}
			}
		}
		
		/// <summary>
		/// Replaces all rows of treeList1 with the channels in ssel, expands every node, and sorts
		/// by the displayed name.
		/// </summary>
		public void ChannelListToTreeList(ChannelList ssel, TreeList tl)
		{
			this.treeList1.Nodes.Clear();
			this.treeList1.SuspendLayout();

			try
			{
				// With an empty list FillList is skipped, so ConnectorCount, _NodesIndexKeyed and
				// IdsAlreadyAdded keep their values from the previous fill.
				if(ssel.Count > 0)
				{
					FillList(ssel);
				}
				this.treeList1.ExpandAll();
			}
			catch(Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
			// Sorts on the translated display name, not on the stored name, and recursively (last
			// argument true), so children are ordered inside each parent as well.
			this.treeList1.Sort(null, tcName, System.Windows.Forms.SortOrder.Ascending, true);
			this.treeList1.ResumeLayout();
			this.treeList1.Refresh();
		}

		/// <summary>
		/// Works in two passes. The first indexes every channel by ID so that any parent can be
		/// found regardless of order; the second appends each channel through AddNodeWithParents.
		/// </summary>
		private void FillList(ChannelList ssel)
		{
			// Resets the connector count and both lookups so the counts and the duplicate check
			// apply to this fill only.
			ConnectorCount = 0;
            _NodesIndexKeyed.Clear();
            IdsAlreadyAdded.Clear();

            foreach (Channel channel in ssel.Values)
            {
                 
                // If two channels share an ID, the first one met is indexed and used as the parent
                // for rows pointing at that ID.
                if(!_NodesIndexKeyed.ContainsKey(channel.ID))
                { 
                    _NodesIndexKeyed.Add(channel.ID, channel);
                }
            }


            foreach (Channel channel in ssel.Values)
            {
                // Skips channels already appended earlier as some other channel's parent.
                if(!IdsAlreadyAdded.Contains(channel.ID))
                {
                    AddNodeWithParents(channel, ssel);
                }
            }
		}

		/// <summary>
		/// Appends one channel as a tree row, first recursing to append its parent if needed, so
		/// that the parent's tree node exists to attach to. For example, if child 12 with parent 10
		/// is visited first, 10 is appended, then 12 goes under it.
		/// </summary>
		private void AddNodeWithParents(Channel node, ChannelList ssel)
		{
            // Guards against appending the same ID twice when a channel is reached both by the
            // loop in FillList and through recursion.
            if (IdsAlreadyAdded.Contains(node.ID))
            {
                return;
            }

            if (node.ParentId == -1)
			{
                // Only root rows are counted, and only by name prefix; this count drives the names
                // used by AddConnector and RemoveConnector.
                if(node.Name.StartsWith("Connector"))
                {
                    ConnectorCount += 1;
                }
			}

			// Parents that are not in the lookup are not appended here; the check below then drops
			// the child.
			if(node.ParentId != -1 && !IdsAlreadyAdded.Contains(node.ParentId) && _NodesIndexKeyed.ContainsKey(node.ParentId))
			{
                AddNodeWithParents(_NodesIndexKeyed[node.ParentId], ssel);
            }

            TreeListNode parentNode = null;
			if (node.ParentId != -1)
            {


                // A channel whose parent ID is not in the lookup is left out of the tree and is
                // not marked as added.
                if(!_NodesIndexKeyed.ContainsKey(node.ParentId))
                {
                    return;
                }

                // Looks up the parent's tree node by ID; a null result makes AppendNode place the
                // row at the root.
                parentNode = GetTreelistNodeFromChannel(_NodesIndexKeyed[node.ParentId], ssel, this.treeList1.Nodes);
            }

            // Root rows show empty Address and Factor cells. GetChannelFromTreeListNode skips null
            // cells, so those fields keep the Channel defaults when read back.
            var address = (int?)node.Address;
            var factor = (double?)node.Factor;
            if(node.ParentId == -1)
            {
                address = null;
                factor = null;
            }
            // The array positions must follow the column order set in InitializeComponent (Name,
            // Address, Type, Datatype, Factor, External Decoder, Default, Static register, Count,
            // user register, real name, parent ID, in use, SPID, ID), because cells are later read
            // back by column index.
            this.treeList1.AppendNode(new object[]{ Translate(node.Name),
                                                    address,
                                                    GetModbusFunctionStringValue(node.Function),
                                                    GetModbusDataTypeStringValue(node.ValueType),
                                                    factor,
                                                    node.ExternalDecoder,
                                                    node.DefaultValue,
                                                    node.StaticRegister,
                                                    node.Count,
                                                    node.UserRegister,
                                                    node.Name,
                                                    node.ParentId,
                                                    node.GetInUse(),
                                                    node.SPID,
                                                    node.ID},
                                                    parentNode);
            // Marks the ID only after the row exists, so the recursion above can still append the
            // parent.
            IdsAlreadyAdded.Add(node.ID);
			// Keeps the working copy in step for channels that arrive through Import or
			// AddConnector and are not in it yet.
			if (!_ChannelEntryList.Contains(node.ID.ToString()))
			{
				_ChannelEntryList.AddCandidate(node);
			}
		}
       
        /// <summary>
        /// Produces the display name for the Name column. The first matching suffix in the chain
        /// decides which word is replaced; afterwards a "Connector" or "System" prefix is replaced
        /// with its resource text.
        /// </summary>
        public string Translate(string spName)
        {
            string name = spName;
            try
            {
                // Replace swaps every occurrence of the word, not only the suffix. For example,
                // "Connector 1 Enable" becomes "Connector 1 " plus the Enable resource text, and
                // then "Connector" is replaced too.
                if (spName.EndsWith("Enable"))
                {
                    name = spName.Replace("Enable", PDRes.GetString("OcppClient.Enable"));
                }
                else if (spName.EndsWith("StopTransaction"))
                {
                    name = spName.Replace("StopTransaction", PDRes.GetString("OcppClient.StopTransaction"));
                }
                else if (spName.EndsWith("StartTransaction"))
                {
                    name = spName.Replace("StartTransaction", PDRes.GetString("OcppClient.StartTransaction"));
                }
                else if (spName.EndsWith("Errorcode1"))
                {
                    name = spName.Replace("Errorcode1", PDRes.GetString("OcppClient.Errorcode1"));
                }
                else if (spName.EndsWith("Errorcode2"))
                {
                    name = spName.Replace("Errorcode2", PDRes.GetString("OcppClient.Errorcode2"));
                }
                else if (spName.EndsWith("ErrorState"))
                {
                    name = spName.Replace("ErrorState", PDRes.GetString("OcppClient.ErrorState"));
                }
                else if (spName.EndsWith("FirmwareVersion"))
                {
                    name = spName.Replace("FirmwareVersion", PDRes.GetString("OcppClient.FirmwareVersion"));
                }
                else if (spName.EndsWith("LimitCurrent"))
                {
                    name = spName.Replace("LimitCurrent", PDRes.GetString("OcppClient.LimitCurrent"));
                }
                else if (spName.EndsWith("LimitPower"))
                {
                    name = spName.Replace("LimitPower", PDRes.GetString("OcppClient.LimitPower"));
                }
                else if (spName.EndsWith("MeassurementCurrentL1"))
                {
                    name = spName.Replace("MeassurementCurrentL1", PDRes.GetString("OcppClient.MeassurementCurrentL1"));
                }
                else if (spName.EndsWith("MeassurementCurrentL2"))
                {
                    name = spName.Replace("MeassurementCurrentL2", PDRes.GetString("OcppClient.MeassurementCurrentL2"));
                }
                else if (spName.EndsWith("MeassurementCurrentL3"))
                {
                    name = spName.Replace("MeassurementCurrentL3", PDRes.GetString("OcppClient.MeassurementCurrentL3"));
                }
                else if (spName.EndsWith("MeassurementEnergy"))
                {
                    name = spName.Replace("MeassurementEnergy", PDRes.GetString("OcppClient.MeassurementEnergy"));
                }
                else if (spName.EndsWith("MeassurementPowerL1"))
                {
                    name = spName.Replace("MeassurementPowerL1", PDRes.GetString("OcppClient.MeassurementPowerL1"));
                }
                else if (spName.EndsWith("MeassurementPowerL2"))
                {
                    name = spName.Replace("MeassurementPowerL2", PDRes.GetString("OcppClient.MeassurementPowerL2"));
                }
                else if (spName.EndsWith("MeassurementPowerL3"))
                {
                    name = spName.Replace("MeassurementPowerL3", PDRes.GetString("OcppClient.MeassurementPowerL3"));
                }
                else if (spName.EndsWith("MeassurementPowerTotal"))
                {
                    name = spName.Replace("MeassurementPowerTotal", PDRes.GetString("OcppClient.MeassurementPowerTotal"));
                }
                else if (spName.EndsWith("MeassurementVoltageL1"))
                {
                    name = spName.Replace("MeassurementVoltageL1", PDRes.GetString("OcppClient.MeassurementVoltageL1"));
                }
                else if (spName.EndsWith("MeassurementVoltageL2"))
                {
                    name = spName.Replace("MeassurementVoltageL2", PDRes.GetString("OcppClient.MeassurementVoltageL2"));
                }
                else if (spName.EndsWith("MeassurementVoltageL3"))
                {
                    name = spName.Replace("MeassurementVoltageL3", PDRes.GetString("OcppClient.MeassurementVoltageL3"));
                }
                else if (spName.EndsWith("ModelNumber"))
                {
                    name = spName.Replace("ModelNumber", PDRes.GetString("OcppClient.ModelNumber"));
                }
                else if (spName.EndsWith("Restart"))
                {
                    name = spName.Replace("Restart", PDRes.GetString("OcppClient.Restart"));
                }
                else if (spName.EndsWith("SerialNumber"))
                {
                    name = spName.Replace("SerialNumber", PDRes.GetString("OcppClient.SerialNumber"));
                }
                else if (spName.EndsWith("ChargeState"))
                {
                    // This suffix uses the resource key OcppClient.State, not a key named after
                    // the suffix.
                    name = spName.Replace("ChargeState", PDRes.GetString("OcppClient.State"));
                }
                else if (spName.EndsWith("ChargeCurrentDC"))
                {
                    name = spName.Replace("ChargeCurrentDC", PDRes.GetString("OcppClient.ChargeCurrentDC"));
                }
                else if (spName.EndsWith("ChargePowerDC"))
                {
                    name = spName.Replace("ChargePowerDC", PDRes.GetString("OcppClient.ChargePowerDC"));
                }
                else if (spName.EndsWith("ChargeVoltageDC"))
                {
                    name = spName.Replace("ChargeVoltageDC", PDRes.GetString("OcppClient.ChargeVoltageDC"));
                }
                else if (spName.EndsWith("MeassurementEnergyInSession"))
                {
                    name = spName.Replace("MeassurementEnergyInSession", PDRes.GetString("OcppClient.MeassurementEnergyInSession"));
                }
                else if (spName.EndsWith("RFID"))
                {
                    name = spName.Replace("RFID", PDRes.GetString("OcppClient.RFID"));
                }
                else if (spName.EndsWith("StateOfCharge"))
                {
                    name = spName.Replace("StateOfCharge", PDRes.GetString("OcppClient.StateOfCharge"));
                }
                else if (spName.EndsWith("Unlock"))
                {
                    name = spName.Replace("Unlock", PDRes.GetString("OcppClient.Unlock"));
                }


                // The prefix is tested on the original spName but replaced in name, so both
                // replacements can apply to one name.
                if (spName.StartsWith("Connector"))
                {
                    name = name.Replace("Connector", PDRes.GetString("OcppClient.CONNECTOR_NAME_BASE"));
                }
                if (spName.StartsWith("System"))
                {
                    name = name.Replace("System", PDRes.GetString("OcppClient.SYSTEM_NAME_BASE"));
                }
            }
            catch (Exception)
            {

            }
            // If an exception occurs (a null spName, for example), it is swallowed and name is
            // returned as it stood: the input, or the partly replaced text.
            return name;
        }


        /// <summary>
        /// Depth-first search for the tree node whose ID cell equals the channel's ID; returns null
        /// when no node matches. Every visited node is fully converted through
        /// GetChannelFromTreeListNode, so the cost grows with the number of rows.
        /// </summary>
        private TreeListNode GetTreelistNodeFromChannel(Channel snmpNode, ChannelList ssel, TreeListNodes treeNodes)
        {
            TreeListNode tln = null;
            int oid = snmpNode.ID;
            foreach (TreeListNode node in treeNodes)
            {
                Channel channel = GetChannelFromTreeListNode(node);
                if (channel.ID.Equals(oid))
                {
                    tln = node;
                    break;
                }
                else
                {
                    tln = GetTreelistNodeFromChannel(snmpNode, ssel, node.Nodes);
                    if (tln != null)
                    {
                        break;
                    }
                }
            }
            return tln;
        }
        
        /// <summary>
        /// Rebuilds a Channel from one row's cells by column index. A null cell leaves the matching
        /// field at the new Channel's default.
        /// </summary>
        private Channel GetChannelFromTreeListNode(TreeListNode treeListNode)
        {
            Channel channel = new Channel();
             
            // The stored name, not the translated display text, becomes the channel name, so
            // translation never reaches saved data.
            String name = (string)treeListNode.GetValue(tcRealName.AbsoluteIndex);
			if (name != null)
			{
				channel.Name = name;
			}

            object oValue = null;
			oValue = treeListNode.GetValue(tcAddress16bit.AbsoluteIndex);
			if (oValue != null)
			{
				// ToUInt16 throws OverflowException for values outside 0 to 65535 (70000, for
				// example); the exception goes to the caller.
				channel.Address = System.Convert.ToUInt16(oValue);
			}

            // Datatype
            oValue = treeListNode.GetValue(tcDataType.AbsoluteIndex);
            if (oValue != null)
            {
                // Converts the combo display string back to the enum; text that is not recognised
                // yields the no-match value.
                channel.ValueType = GetModbusDataTypeEnumValue((string)oValue);
            }

            // Modbus function
            oValue = treeListNode.GetValue(tcFunctionType.AbsoluteIndex);
            if (oValue != null)
            {
                channel.Function = GetModbusFunctionEnumValue((string)oValue);
            }

            oValue = treeListNode.GetValue(tcFactor.AbsoluteIndex);
            if (oValue != null)
            {
                channel.Factor = System.Convert.ToDouble(oValue);
            }
			oValue = treeListNode.GetValue(tcParentId.AbsoluteIndex);
			if (oValue != null)
			{
				channel.ParentId = System.Convert.ToInt32(oValue);
			}



            oValue = treeListNode.GetValue(tcExternalDecoder.AbsoluteIndex);
            if (oValue != null)
            {
                channel.ExternalDecoder = System.Convert.ToBoolean(oValue);
            }

            oValue = treeListNode.GetValue(tcUserRegister.AbsoluteIndex);
            if (oValue != null)
            {
                channel.UserRegister = System.Convert.ToBoolean(oValue);
            }
            
            oValue = treeListNode.GetValue(tcStaticRegister.AbsoluteIndex);
            if (oValue != null)
            {
                channel.StaticRegister = System.Convert.ToBoolean(oValue);
            }
            oValue = treeListNode.GetValue(tcCount.AbsoluteIndex);
            if (oValue != null)
            {
                channel.Count = System.Convert.ToInt32(oValue);
            }

            // Cast directly from the cell, with no null check, unlike the other fields.
            channel.DefaultValue = (DataPointValue)treeListNode.GetValue(tcDefaultValue.AbsoluteIndex);
            // User registers take their name from the editable display column, because that column
            // is where their name is changed.
            if (channel.UserRegister)
            {
                channel.Name = Convert.ToString(treeListNode.GetValue(tcName.AbsoluteIndex));
            }


            // SPID and ID are cast directly. If the SPID cast fails, the ID line is skipped too,
            // and both keep the Channel defaults without any error being reported.
            try
            {
                channel.SPID = (Sydefen.Definitions.IDs.SharedPropertyID)treeListNode.GetValue(tcSPID.AbsoluteIndex);
                channel.ID = (int)treeListNode.GetValue(tlcID.AbsoluteIndex);
            }
            catch
            {

            }
            
            return channel;
        }
         
        /// <summary>
        /// Replaces the result set by the button's DialogResult. With no changes it cancels; with
        /// changes, a Yes from DataChanged.CheckYesNo cancels and any other answer closes with OK.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (_Modified)
				{
					DialogResult res = DataChanged.CheckYesNo(this);

					if (res == DialogResult.Yes)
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
		/// Replaces the typed name with the result of EditorUtils.GenerateChannelName, which
		/// receives the tree, the name column, the old name, a base name, the unallowed names and
		/// the "000" argument.
		/// </summary>
		private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				string oldName = (string)((TextEdit)sender).EditValue;

				((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, oldName, InvisibleRes.MODBUS_CHANNEL_NAME_BASE, _UnallowedNames, "000");
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Blocks editing per cell: the display name only for user registers, and Count only for
		/// rows whose data type is STRING or STRING_BYTE_SWAPPED. For example, a row with INT16_AB
		/// cannot open the Count editor.
		/// </summary>
		private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
		{
			TreeListNode node = treeList1.FocusedNode;
			int focusedColumnIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
			if (node != null)
			{
				// Converts the whole focused row just to read two of its fields.
				Sydefen.Definitions.OcppClient.Channel snmpNode = GetChannelFromTreeListNode(node);
				if (focusedColumnIndex == tcName.AbsoluteIndex && snmpNode.UserRegister == false)
				{
					e.Cancel = true;
				}
				if (focusedColumnIndex == tcCount.AbsoluteIndex && snmpNode.ValueType != ModbusValueTypes.STRING && snmpNode.ValueType != ModbusValueTypes.STRING_BYTE_SWAPPED)
				{
					e.Cancel = true;
				}
			}
		}
        #endregion


        /// <summary>
        /// Left empty; the help button is set to Visibility.Never in InitializeComponent.
        /// </summary>
        private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
        {
        }

        private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
        {
            Import();
        }

        private void barButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            Export();
        }

        /// <summary>
        /// Writes the list currently built from the tree to a chosen file as XML using
        /// XmlSerializer. The list is built without copying _UnallowedNames, unlike the EditValue
        /// getter.
        /// </summary>
        private void Export()
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*";
            saveFileDialog.DefaultExt = "xml";

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                ChannelList list = new ChannelList();
                TreeListToChannelList(this.treeList1.Nodes, list);

                TextWriter writer = null;
                try
                {

                    writer = new StreamWriter(saveFileDialog.FileName);
                    XmlSerializer serializer = new XmlSerializer(list.GetType());
                    serializer.Serialize(writer, list); 
                }
                catch (Exception ex)
                {
                    // A failure is shown to the user and traced; the finally block closes the
                    // writer either way.
                    MsgBoxes.Error(ex.ToString());
                    SimpleTrace.Error("Modbus Channel Editor: Error exporting channels/events." + ex.ToString());
                }
                finally
                {
                    if (writer != null)
                    {
                        writer.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Loads a ChannelList from XML and renumbers its IDs against the working copy before
        /// showing it. Rows match existing channels by Name and ParentId, and parent links are then
        /// rewritten through the old-to-new ID map.
        /// </summary>
        private void Import()
        {
            TextReader reader = null;
            OpenFileDialog ofd = new OpenFileDialog();
            Sydefen.Definitions.OcppClient.ChannelList sdevicesgroups = new ChannelList();
            ofd.Filter = "XML files |*.xml|All files (*.*)|*.*";
            ofd.DefaultExt = "xml";
            if (ofd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    reader = new StreamReader(ofd.FileName);

                    XmlSerializer serializer = new XmlSerializer(sdevicesgroups.GetType());
                    sdevicesgroups = (Sydefen.Definitions.OcppClient.ChannelList)serializer.Deserialize(reader);

                    // Recomputes the next ID as the largest working-copy ID plus one, starting
                    // from 1. For example, IDs 1 to 40 give 41.
                    _NextEntryID = 1;

                    foreach (Sydefen.Definitions.OcppClient.Channel item in _ChannelEntryList.Values)
                    {
                        if (item.ID >= _NextEntryID) _NextEntryID = item.ID + 1;

                        // Working-copy channels with a factor of 0 get a factor of 1; this changes
                        // the stored channels, not the imported ones.
                        if (item.Factor == 0)
                        {
                            item.Factor = 1;
                        }

                    }

                    Dictionary<int, int> idMap = new Dictionary<int, int>();
                    // Matching compares the imported ParentId as read from the file, before the
                    // remapping below. A matched channel takes the existing ID and SPID; an
                    // unmatched one gets a fresh SPID and the next free ID.
                    foreach(var channel in sdevicesgroups.Values)
                    {
                        Channel matchingChannel = null;  
                        
                        foreach(var currentChannel in _ChannelEntryList.Values)
                        {
                            if(channel.Name == currentChannel.Name && channel.ParentId == currentChannel.ParentId)
                            {
                                matchingChannel = currentChannel;
                                break;
                            }
                        }

                        int oldId = channel.ID;
                        if(matchingChannel != null)
                        {
                            channel.SetSPID(matchingChannel.GetSPID());
                            channel.ID = matchingChannel.ID;
                        }
                        else
                        {
                            channel.SetSPID(new Sydefen.Definitions.IDs.SharedPropertyID());
                            channel.ID = _NextEntryID++;
                        }
                        // Maps the file ID to the assigned ID. For example, imported channel 5
                        // matched to existing 12 gives idMap[5] = 12.
                        idMap[oldId] = channel.ID;
                        
                    }
                    
                    
                    foreach(var channel in sdevicesgroups.Values)
                    {
                        // Rewrites parent links with the map, so a child of file ID 5 now points
                        // at 12. Parent IDs missing from the file stay as read.
                        if(channel.ParentId != -1 && idMap.ContainsKey(channel.ParentId))
                        {
                            channel.ParentId = idMap[channel.ParentId];
                        }
                    }

                    // The tree now shows only the imported channels. The dictionary keys of
                    // sdevicesgroups still hold the file IDs, but only Values are used from here
                    // on. Unmatched channels are added to the working copy as candidates in
                    // AddNodeWithParents.
                    ChannelListToTreeList(sdevicesgroups, this.treeList1);
                }
                catch (Exception ex)
                {
                    // Only traced; unlike Export, no message box is shown.
                    SimpleTrace.Error("Modbus Channel Editor - Error importing channels: " + ex.Message);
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

        public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Rejects a data type chosen in the combo when DataTypeAllowed refuses it for the focused
        /// row's function. For example, FLOAT32_AB_CD on WRITE_SINGLE_REGISTER sets e.Cancel.
        /// </summary>
        private void repositoryItemComboBox2_Validating(object sender, CancelEventArgs e)
        {
            TreeListNode node = treeList1.FocusedNode;
            ModbusFunction function = GetModbusFunctionEnumValue((string)node.GetValue(tcFunctionType.AbsoluteIndex));
            ModbusValueTypes? dataType = GetModbusDataTypeEnumValue(Convert.ToString(((ComboBoxEdit)sender).EditValue));

            if (!DataTypeAllowed(function, dataType))
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Only the two single-register functions are restricted, to BIT and the four 16-bit types.
        /// Every other function, including the no-match value, allows any data type.
        /// </summary>
        private bool DataTypeAllowed(ModbusFunction function, ModbusValueTypes? dataType)
        {
            bool allowed = true;
            if (function == ModbusFunction.SPECIAL_SINGLE_HOLDING_REGISTER_RW_ACCESS || function == ModbusFunction.WRITE_SINGLE_REGISTER)
            {
                // A null dataType equals none of these, so it is refused for the two restricted
                // functions.
                if (dataType != ModbusValueTypes.BIT && dataType != ModbusValueTypes.INT16_AB && dataType != ModbusValueTypes.INT16_BA && dataType != ModbusValueTypes.UINT16_AB && dataType != ModbusValueTypes.UINT16_BA)
                {
                    allowed = false;
                }
            }

            return allowed;
        }


        /// <summary>
        /// Copies an edited value to every selected row when more than one row is selected and the
        /// focused column allows it.
        /// </summary>
        private void RepositoryItem_Validating(object sender, CancelEventArgs e)
        {
            try
            {
                var selection = treeList1.Selection;
                if (selection.Count <= 1)
                {
                    return;
                }
                TreeListColumn col = treeList1.FocusedColumn;

                // A column with no Tag also goes through; only a Tag other than "multiselect"
                // stops the copy.
                if(col.Tag != null && !(col.Tag as string).Equals("multiselect"))
                {
                    return;
                }
                
                int columnIndex = treeList1.FocusedColumn.AbsoluteIndex;

                object value = null;
                // When the sender is not a TextEdit, value stays null, and null is written into
                // the column for every selected row.
                if(sender is TextEdit)
                { 
                    value = (sender as TextEdit).EditValue;
                }
                
                foreach (TreeListNode node in selection)
                {   
                    node.SetValue(columnIndex, value);
                }
            }
            catch(Exception ex)
            {
                // Failures go to the debug trace only, and the rows updated before the failure
                // keep their new value.
                SimpleTrace.DebugError(ex.ToString());
            }

        }

        /// <summary>
        /// PostEditor commits any open cell edit before the tree changes, so the value being typed
        /// is not lost; exceptions are swallowed.
        /// </summary>
        private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                treeList1.PostEditor();
                AddConnector();
            }
            catch(Exception)
            {

            }
        }



        /// <summary>
        /// Commits any open cell edit first, then removes the highest-numbered connector group;
        /// exceptions are swallowed.
        /// </summary>
        private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                treeList1.PostEditor();
                RemoveConnector();
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Removes only the root row named "Connector N", where N is ConnectorCount, and only while
        /// more than one connector exists, so one always remains. For example, with a count of 3 it
        /// looks for "Connector 3".
        /// </summary>
        private void RemoveConnector()
        {
            if(this.ConnectorCount > 1)
            {
                for(int i = 0; i < this.treeList1.Nodes.Count; i++)
                {
                    var channel = GetChannelFromTreeListNode(this.treeList1.Nodes[i]);
                    Console.WriteLine(channel.Name);
                    // Compares the stored name read from the real-name column, not the translated
                    // display text.
                    if(channel.Name.Equals(string.Format("{0} {1}", "Connector", this.ConnectorCount)))
                    {
                        // Removing the root row also removes its children from the tree.
                        // IdsAlreadyAdded and _NodesIndexKeyed still hold the removed IDs, and
                        // only the root channel is removed from the working copy here.
                        this.treeList1.Nodes.Remove(this.treeList1.Nodes[i]);
                        ConnectorCount -= 1;
                        if(_ChannelEntryList.Contains(channel.ID.ToString()))
                        {
                            _ChannelEntryList.RemoveCandidate(channel);
                        }
                        break;
                    }

                }
            }
        }

        /// <summary>
        /// Builds a new connector group from the MiscValues.ConnectorChannels template through
        /// HelperFunctions.CreateChannelList, starting from _NextEntryID, and appends it. The new
        /// root raises ConnectorCount inside AddNodeWithParents.
        /// </summary>
        private void AddConnector()
        {
            var name = string.Format("{0} {1}", "Connector", ConnectorCount + 1);
            var list = Sydefen.Definitions.OcppClient.HelperFunctions.CreateChannelList(new Dictionary<string, List<Channel>> { { name, Sydefen.Definitions.OcppClient.MiscValues.ConnectorChannels } }, _NextEntryID);
            foreach (var chann in list.Values)
            {

                // Indexes every generated channel first so that each child can find its parent
                // during the append loop.
                if (!_NodesIndexKeyed.ContainsKey(chann.ID))
                {
                    _NodesIndexKeyed.Add(chann.ID, chann);
                }
            }

            foreach (var chann in list.Values)
            {


                // Advances the ID counter once per generated channel. For example, 9 channels
                // starting at 50 leave it at 59.
                _NextEntryID += 1;
                AddNodeWithParents(chann, list);
            }
        }
        
      

        /// <summary>
        /// Adds a user register under the focused group. If the focused row is a child, the new
        /// register goes under that row's parent, one level up only.
        /// </summary>
        private void barButtonItem_AddRegister_ItemClick(object sender, ItemClickEventArgs e)
        {
			TreeListNode node = treeList1.FocusedNode;
            if(node != null)
            {
				Channel parentChannel = GetChannelFromTreeListNode(node);

				if (parentChannel.ParentId != -1)
				{
					node = node.ParentNode;
					parentChannel = GetChannelFromTreeListNode(node);
				}

				Channel newChannel = new Channel();
				// The counter gives both the ID and the initial name. For example, 61 produces a
				// register named "61", which the user can rename because UserRegister is true.
				newChannel.ID = _NextEntryID;
				newChannel.Name = _NextEntryID.ToString();
				newChannel.ParentId = parentChannel.ID;
				newChannel.UserRegister = true;
				newChannel.ExternalDecoder = true;
				newChannel.Count = 1; 
				_NextEntryID++;


				// Values follow the column order. The factor cell gets a literal 1 rather than
				// newChannel.Factor, and the row is attached to the group node found above.
				treeList1.AppendNode(new object[]{ Translate(newChannel.Name),
						newChannel.Address,  
						GetModbusFunctionStringValue(newChannel.Function ),
						GetModbusDataTypeStringValue(newChannel.ValueType),
                        1,
						newChannel.ExternalDecoder,  
						newChannel.DefaultValue, 
						newChannel.StaticRegister, 
						newChannel.Count, 
						newChannel.UserRegister,
						newChannel.Name ,
						newChannel.ParentId,
						newChannel.GetInUse(),
						newChannel.SPID,
						newChannel.ID},
						node );
					
				// Marks the ID and adds the channel to the working copy, as AddNodeWithParents
				// does for filled rows.
				IdsAlreadyAdded.Add(newChannel.ID);
				if (!_ChannelEntryList.Contains(newChannel.ID.ToString()))
				{
					_ChannelEntryList.AddCandidate(newChannel);
				}
            }
        }
        /// <summary>
        /// Deletes the focused row when exactly one row is selected and it is a user register;
        /// template channels cannot be removed this way.
        /// </summary>
        private void barButtonItem_RemoveRegister_ItemClick(object sender, ItemClickEventArgs e)
        {
			if (treeList1.Selection.Count == 1)
			{
				TreeListNode node = treeList1.FocusedNode;
				if (node != null)
				{
					Sydefen.Definitions.OcppClient.Channel snmpNode = GetChannelFromTreeListNode(node);
					if (snmpNode.UserRegister == true)
					{
						try
						{
							// DeleteNode also removes any child rows. _Modified is then set, so
							// Cancel will ask before discarding the change.
							treeList1.DeleteNode(node);
							_Modified = true;

							if (IdsAlreadyAdded.Contains(snmpNode.ID))
							{
								IdsAlreadyAdded.Add(snmpNode.ID);
							}
							// Removes the channel from the working copy as well, when it was added
							// there.
							if (_ChannelEntryList.Contains(snmpNode.ID.ToString()))
							{
								_ChannelEntryList.RemoveCandidate(snmpNode);
							}
						}
						catch (Exception ex)
						{
							MsgBoxes.Error(ex.Message);
							SimpleTrace.Error(ex.ToString());
						}
					}
				}
			}
        }


        #region Queries
        #endregion
    }
}
