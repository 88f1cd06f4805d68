/*
 * Edits a tree of device profiles in a DevExpress tree list. Top-level rows are profile containers
 * (ParentId -1) and their descendants are fields. Every row holds eighteen cells in one fixed
 * order that AddNodeWithParents, AddNewProfile and AddNewField all write and
 * GetChannelFromTreeListNode reads back. The EditValue setter clones the incoming list into the
 * tree; the getter rebuilds a list from whatever the tree holds, so the tree itself is the working
 * copy. Rows also arrive from the toolbar, XML import, a JSON wizard or, for LoRaWAN components, a
 * remote profile query. _NextEntryID hands out row IDs, and _UnallowedNames collects names already
 * taken so that generated names avoid them.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.ComponentUtils.Chirp;
using Sydefen.ComponentUtils.Chirp.GatewaysResponse;
using Sydefen.ComponentUtils.Chirp.OrganizationsResponse;
using Sydefen.ComponentUtils.Chirp.ProfileResponse;
using Sydefen.ComponentUtils.Chirp.ProfilesResponse;
using Sydefen.ComponentUtils.Chirp.TokenResponse;
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.DataPoint;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Editor.LORA;
using Sydefen.Editors.Properties;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.JsonTools;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Windows.Forms;
using System.Xml.Serialization;
using DeviceProfile = Sydefen.Definitions.Common.DeviceProfile;

namespace Sydefen.Editors.Common
{
	public class DeviceProfileListEditorForm : DevExpress.XtraEditors.XtraForm
	{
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
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
		private DevExpress.XtraBars.BarButtonItem btnHelp;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_Name;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;
		private DevExpress.XtraEditors.SimpleButton btnOkay;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
		/// <summary>
		/// Next row ID to hand out. Each appended row takes the current value and increments it,
		/// and the EditValue setter and Import raise it past any ID they load, so it only grows
		/// during the form's life.
		/// </summary>
		private int _NextEntryID = 0;
		/// <summary>
		/// Names and profile IDs already in use, including hierarchical "parent#child" names. It is
		/// passed to EditorUtils.GenerateChannelName so new names avoid them, and is copied into
		/// the list that EditValue returns.
		/// </summary>
		private StringList _UnallowedNames = new StringList();
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem1;
		private DevExpress.XtraBars.BarButtonItem barButtonItem2;
		/// <summary>
		/// Connection object taken from the loaded list and handed back by EditValue.
		/// ImportChirpProfiles only proceeds when its runtime type is the Chirp Connection class.
		/// </summary>
		private object Connection;
		private ComponentType ComponentType;
		/// <summary>
		/// Clones of the profiles passed to the EditValue setter, kept as a snapshot. Edits go to
		/// the tree, not to this list, and GetIdOfProfileField searches it.
		/// </summary>
		DeviceProfileList _DeviceProfileEntryList = new DeviceProfileList();
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportFromService;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcProfileId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcParentId;
		private DevExpress.XtraBars.BarButtonItem barButtonItem4;
		private DevExpress.XtraBars.BarButtonItem barButtonItem5;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit_ProfileId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDirection;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Direction;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcType;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_Type;
		/// <summary>
		/// Value editor for the default-value column, attached in the constructor. It is not added
		/// to the components container, so Dispose releases it separately.
		/// </summary>
		public Sydefen.Editors.DataPoint.RepositoryItemValueEditor valEdit1 = new Sydefen.Editors.DataPoint.RepositoryItemValueEditor();
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcIsContainer;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Iscontainer;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcElementCount;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_NumberOfelements;
		private DevExpress.XtraBars.BarButtonItem barButtonItem_ImportAdd;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcUseAsTrigger;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_UseAsTrigger;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDiscardAfterTrigger;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditDiscartAfterTrigger;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAutoTrigger;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEditAutoTrigger;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcLoraPort;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_LoraPort;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcIsArray;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
		private DevExpress.XtraBars.BarButtonItem barButtonItemCreateWizzard;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFactor;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit1;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDefaultValue;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcOutputDefaultValue;
		private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
		/// <summary>
		/// Set only when a node is deleted; btnCancel_Click reads it to decide whether to ask
		/// before closing.
		/// </summary>
		bool _Modified = false;

		/// <summary>
		/// Shows or hides the trigger, LoRa port, direction and default-value columns and the
		/// service-import button according to the component type, prefixes the title, then fills
		/// the direction and type combo boxes. Component types not named in the chain keep the
		/// visibility set in InitializeComponent.
		/// </summary>
		public DeviceProfileListEditorForm(ComponentType componentType)
		{
			ComponentType = componentType;
			// A failure during layout setup is only traced, so construction carries on to the
			// combo-box setup below.
			try
			{
				InitializeComponent();

				if (componentType == ComponentType.CTLoraWan)
				{
					barButtonItem_ImportFromService.Visibility = DevExpress.XtraBars.BarItemVisibility.Always;
					tcUseAsTrigger.Visible = true;
					tcAutoTrigger.Visible = true;
					tcDiscardAfterTrigger.Visible = true;
					tcLoraPort.Visible = true;
				}
				else if (componentType == ComponentType.CTMqtt)
				{
					barButtonItem_ImportFromService.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
					tcUseAsTrigger.Visible = true;
					tcAutoTrigger.Visible = true;
					tcDiscardAfterTrigger.Visible = true;
					tcLoraPort.Visible = false;

				}
				else if (componentType == ComponentType.CTTTN)
				{
					barButtonItem_ImportFromService.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
					tcUseAsTrigger.Visible = false;
					tcAutoTrigger.Visible = false;
					tcDiscardAfterTrigger.Visible = false;
					tcLoraPort.Visible = false;
				}
				else if (componentType == ComponentType.CTRESTAPIInput)
				{
					barButtonItem_ImportFromService.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
					tcUseAsTrigger.Visible = true;
					tcAutoTrigger.Visible = false;
					tcDiscardAfterTrigger.Visible = false;
					tcLoraPort.Visible = false;
					tcDirection.Visible = false;
				}
				else if (componentType == ComponentType.CTRESTAPIOutput)
				{
					barButtonItem_ImportFromService.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
					tcUseAsTrigger.Visible = false;
					tcAutoTrigger.Visible = false;
					tcDiscardAfterTrigger.Visible = false;
					tcLoraPort.Visible = false;
					tcDirection.Visible = false;
					tcDefaultValue.Visible = false;
					tcOutputDefaultValue.Visible = false;
				}


				// The window title gets a prefix naming the component type, in front of the
				// resource title applied by InitializeComponent.
				if (componentType == ComponentType.CTLoraWan)
				{
					Text = "LoRBaer " + Text;
				}
				else if (componentType == ComponentType.CTMqtt)
				{
					Text = "MQTT " + Text;
				}
				else if (componentType == ComponentType.CTTTN)
				{
					Text = "TTN " + Text;
				}
				else if (componentType == ComponentType.CTRESTAPIInput)
				{
					Text = "REST API Parameter " + Text;
				}
				else if (componentType == ComponentType.CTRESTAPIOutput)
				{
					Text = "REST API Responses  " + Text;
				}
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
			}

			// Direction cells store these resource strings rather than enum values.
			// GetDirectionEnumValue maps them back when rows are read.
			repositoryItemComboBox_Direction.Items.Add(GetDirectionStringValue(CommonDirection.Output));
			repositoryItemComboBox_Direction.Items.Add(GetDirectionStringValue(CommonDirection.Input));
			repositoryItemComboBox_Direction.Items.Add(GetDirectionStringValue(CommonDirection.Both));

			// Type cells hold TypeSurrogate objects, not strings, because
			// GetChannelFromTreeListNode casts the type cell directly to TypeSurrogate. A new type
			// offered here must be a TypeSurrogate too.
			repositoryItemComboBox_Type.Items.Add(TypeSurrogate.Create(typeof(bool).FullName));
			repositoryItemComboBox_Type.Items.Add(TypeSurrogate.Create(typeof(int).FullName));
			repositoryItemComboBox_Type.Items.Add(TypeSurrogate.Create(typeof(long).FullName));
			repositoryItemComboBox_Type.Items.Add(TypeSurrogate.Create(typeof(uint).FullName));
			repositoryItemComboBox_Type.Items.Add(TypeSurrogate.Create(typeof(ulong).FullName));
			repositoryItemComboBox_Type.Items.Add(TypeSurrogate.Create(typeof(double).FullName));
			repositoryItemComboBox_Type.Items.Add(TypeSurrogate.Create(typeof(System.DateTime).FullName));
			repositoryItemComboBox_Type.Items.Add(TypeSurrogate.Create(typeof(string).FullName));
			repositoryItemComboBox_Type.Items.Add(TypeSurrogate.Create(typeof(object).FullName));

			// Attached here rather than in InitializeComponent, because valEdit1 is created by a
			// field initializer outside the generated control set.
			tcDefaultValue.ColumnEdit = this.valEdit1;
			treeList1.ColumnPanelRowHeight = 20;
		}


		#region Properties

		public DevExpress.XtraTreeList.TreeList TreeList
		{
			get
			{
				return this.treeList1;
			}
			set
			{
				this.treeList1 = value;
			}
		}

		/// <summary>
		/// Round-trips a DeviceProfileList through the tree. Reading builds a fresh list from the
		/// current nodes, so edits made in the grid are included. Writing replaces the tree with
		/// clones of the given entries.
		/// </summary>
		public DeviceProfileList EditValue
		{
			get
			{
				// A fresh list on each read, so the caller never shares state with the form.
				DeviceProfileList __Result = new DeviceProfileList();
				__Result.Connection = Connection;
				// Walks the whole tree depth-first and keys each profile by its ID as a string.
				this.TreeListToDeviceProfileList(this.treeList1.Nodes, __Result);
				__Result.SetAllChilds();
				// The names are copied into a new StringList, so later edits in the form do not
				// change a list already returned.
				__Result.UnallowedNames = new StringList();
				if (_UnallowedNames != null)
				{
					__Result.UnallowedNames.AddRange(_UnallowedNames);
				}
				return __Result;
			}
			set
			{
				// A null value is ignored and leaves the current tree and ID counter as they are.
				if (value != null)
				{
					Connection = value.Connection;
					_DeviceProfileEntryList.Clear();
					foreach (string key in value.Keys)
					{
						// Keys must be numeric strings because Convert.ToInt32 parses them. For
						// example, with keys "3" and "7" and a counter at 0, the counter reaches 7
						// here and 8 after the increment below.
						_DeviceProfileEntryList.Add(key, value[key].Clone() as DeviceProfile);
						int nextID = System.Convert.ToInt32(key);
						if (nextID > _NextEntryID)
						{
							_NextEntryID = nextID;
						}
					}
					// Moves one past the largest key, so the first new row cannot reuse an
					// existing ID.
					_NextEntryID++;
					this.DeviceProfileListToTreeList(_DeviceProfileEntryList, this.treeList1);
					// Rebuilds the reserved names from the incoming list, then adds every loaded
					// profile ID so new profiles cannot take one.
					_UnallowedNames.Clear();
					if(value.UnallowedNames!=null)
					{
						_UnallowedNames.AddRange(value.UnallowedNames);
                    }
					foreach (DeviceProfile channel in _DeviceProfileEntryList.Values)
					{
                        if (!_UnallowedNames.Contains(channel.ProfileId))
                        {
                            _UnallowedNames.Add(channel.ProfileId);
                        }
                    }
                }
            }
        }

		#endregion Properties

		#region Profile Management Functions

		/// <summary>
		/// Maps a direction resource string back to the enum. Any text that does not match, such as
		/// the empty string written when a row becomes a container, falls back to Output.
		/// </summary>
		private CommonDirection GetDirectionEnumValue(string sValue)
		{
			CommonDirection direction = CommonDirection.Output;
			if (sValue == InvisibleRes.ENUM_DIRECTION_OUTPUT)
			{
				direction = CommonDirection.Output;
			}
			else if (sValue == InvisibleRes.ENUM_DIRECTION_INPUT)
			{
				direction = CommonDirection.Input;
			}
			else if (sValue == InvisibleRes.ENUM_DIRECTION_BOTH)
			{
				direction = CommonDirection.Both;
			}

			return direction;
		}

		/// <summary>
		/// Inverse of GetDirectionEnumValue. An enum value outside the three handled cases gives an
		/// empty string, which maps back to Output.
		/// </summary>
		private string GetDirectionStringValue(CommonDirection dir)
		{
			string direction = string.Empty;
			switch (dir)
			{
				case CommonDirection.Output:
					direction = InvisibleRes.ENUM_DIRECTION_OUTPUT;
					break;
				case CommonDirection.Input:
					direction = InvisibleRes.ENUM_DIRECTION_INPUT;
					break;
				case CommonDirection.Both:
					direction = InvisibleRes.ENUM_DIRECTION_BOTH;
					break;

			}
			return direction;
		}
		#endregion Profile Management Functions

		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only managed disposal releases the components container and the separately created
			// value editor.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (this.valEdit1 != null)
					this.valEdit1.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DeviceProfileListEditorForm));
			this.barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			this.bar1 = new DevExpress.XtraBars.Bar();
			this.barButtonItem_ImportFromService = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem4 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem5 = new DevExpress.XtraBars.BarButtonItem();
			this.btnDelete = new DevExpress.XtraBars.BarButtonItem();
			this.btnHelp = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem1 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem2 = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItem_ImportAdd = new DevExpress.XtraBars.BarButtonItem();
			this.barButtonItemCreateWizzard = new DevExpress.XtraBars.BarButtonItem();
			this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			this.btnNew = new DevExpress.XtraBars.BarButtonItem();
			this.btnOkay = new DevExpress.XtraEditors.SimpleButton();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.bar2 = new DevExpress.XtraBars.Bar();
			this.treeList1 = new DevExpress.XtraTreeList.TreeList();
			this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEdit_Name = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcProfileId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemTextEdit_ProfileId = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			this.tcIsContainer = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit_Iscontainer = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcDirection = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBox_Direction = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBox_Type = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.tcIsArray = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcElementCount = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit_NumberOfelements = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcUseAsTrigger = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit_UseAsTrigger = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcAutoTrigger = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEditAutoTrigger = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcDiscardAfterTrigger = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEditDiscartAfterTrigger = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcDefaultValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcOutputDefaultValue = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
			this.tcLoraPort = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemSpinEdit_LoraPort = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			this.tcParentId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_ProfileId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Iscontainer)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Direction)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Type)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_NumberOfelements)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_UseAsTrigger)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditAutoTrigger)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditDiscartAfterTrigger)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_LoraPort)).BeginInit();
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
            this.barButtonItem2,
            this.barButtonItem_ImportFromService,
            this.barButtonItem4,
            this.barButtonItem5,
            this.barButtonItem_ImportAdd,
            this.barButtonItemCreateWizzard});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 12;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportFromService),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem4),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem5),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnDelete),
            new DevExpress.XtraBars.LinkPersistInfo(this.btnHelp),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem1),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem2),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItem_ImportAdd),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonItemCreateWizzard)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar1, "bar1");
			// 
			// barButtonItem_ImportFromService
			// 
			resources.ApplyResources(this.barButtonItem_ImportFromService, "barButtonItem_ImportFromService");
			this.barButtonItem_ImportFromService.Id = 7;
			this.barButtonItem_ImportFromService.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.Server_Down_16;
			this.barButtonItem_ImportFromService.Name = "barButtonItem_ImportFromService";
			this.barButtonItem_ImportFromService.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			this.barButtonItem_ImportFromService.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem3_ItemClick);
			// 
			// barButtonItem4
			// 
			resources.ApplyResources(this.barButtonItem4, "barButtonItem4");
			this.barButtonItem4.Id = 8;
			this.barButtonItem4.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbAdd_Glyph;
			this.barButtonItem4.Name = "barButtonItem4";
			this.barButtonItem4.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem4_ItemClick);
			// 
			// barButtonItem5
			// 
			resources.ApplyResources(this.barButtonItem5, "barButtonItem5");
			this.barButtonItem5.Id = 9;
			this.barButtonItem5.ImageOptions.Image = global::Sydefen.Editors.Properties.Resources.bbAddSubItem_Glyph;
			this.barButtonItem5.Name = "barButtonItem5";
			this.barButtonItem5.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem5_ItemClick);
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
			this.barButtonItem1.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem1_ItemClick);
			// 
			// barButtonItem2
			// 
			resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
			this.barButtonItem2.Id = 6;
			this.barButtonItem2.Name = "barButtonItem2";
			this.barButtonItem2.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem2_ItemClick);
			// 
			// barButtonItem_ImportAdd
			// 
			resources.ApplyResources(this.barButtonItem_ImportAdd, "barButtonItem_ImportAdd");
			this.barButtonItem_ImportAdd.Id = 10;
			this.barButtonItem_ImportAdd.Name = "barButtonItem_ImportAdd";
			this.barButtonItem_ImportAdd.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem_ImportAdd_ItemClick);
			// 
			// barButtonItemCreateWizzard
			// 
			resources.ApplyResources(this.barButtonItemCreateWizzard, "barButtonItemCreateWizzard");
			this.barButtonItemCreateWizzard.Id = 11;
			this.barButtonItemCreateWizzard.Name = "barButtonItemCreateWizzard";
			this.barButtonItemCreateWizzard.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemCreateWizzard_ItemClick);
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
			// btnNew
			// 
			resources.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Id = 0;
			this.btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
			this.btnNew.Name = "btnNew";
			this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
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
            this.tcProfileId,
            this.tcIsContainer,
            this.tcDirection,
            this.tcType,
            this.tcIsArray,
            this.tcElementCount,
            this.tcUseAsTrigger,
            this.tcAutoTrigger,
            this.tcDiscardAfterTrigger,
            this.tcFactor,
            this.tcDefaultValue,
            this.tcOutputDefaultValue,
            this.tcLoraPort,
            this.tcParentId,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
			this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit_Name,
            this.repositoryItemTextEdit_ProfileId,
            this.repositoryItemComboBox_Direction,
            this.repositoryItemComboBox_Type,
            this.repositoryItemCheckEdit_Iscontainer,
            this.repositoryItemSpinEdit_NumberOfelements,
            this.repositoryItemCheckEdit_UseAsTrigger,
            this.repositoryItemCheckEditDiscartAfterTrigger,
            this.repositoryItemCheckEditAutoTrigger,
            this.repositoryItemSpinEdit_LoraPort,
            this.repositoryItemCheckEdit1,
            this.repositoryItemCheckEdit2,
            this.repositoryItemSpinEdit1});
			this.treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.ColumnEdit = this.repositoryItemTextEdit_Name;
			this.tcName.FieldName = "treeListColumn1";
			this.tcName.Name = "tcName";
			this.tcName.OptionsColumn.AllowMove = false;
			this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemTextEdit_Name
			// 
			resources.ApplyResources(this.repositoryItemTextEdit_Name, "repositoryItemTextEdit_Name");
			this.repositoryItemTextEdit_Name.Name = "repositoryItemTextEdit_Name";
			this.repositoryItemTextEdit_Name.ValidateOnEnterKey = true;
			this.repositoryItemTextEdit_Name.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit1_Validating);
			// 
			// tcProfileId
			// 
			resources.ApplyResources(this.tcProfileId, "tcProfileId");
			this.tcProfileId.ColumnEdit = this.repositoryItemTextEdit_ProfileId;
			this.tcProfileId.FieldName = "Profile Id";
			this.tcProfileId.Name = "tcProfileId";
			// 
			// repositoryItemTextEdit_ProfileId
			// 
			resources.ApplyResources(this.repositoryItemTextEdit_ProfileId, "repositoryItemTextEdit_ProfileId");
			this.repositoryItemTextEdit_ProfileId.Name = "repositoryItemTextEdit_ProfileId";
			this.repositoryItemTextEdit_ProfileId.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemTextEdit_ProfileId_Validating);
			// 
			// tcIsContainer
			// 
			resources.ApplyResources(this.tcIsContainer, "tcIsContainer");
			this.tcIsContainer.ColumnEdit = this.repositoryItemCheckEdit_Iscontainer;
			this.tcIsContainer.FieldName = "Is container";
			this.tcIsContainer.Name = "tcIsContainer";
			// 
			// repositoryItemCheckEdit_Iscontainer
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit_Iscontainer, "repositoryItemCheckEdit_Iscontainer");
			this.repositoryItemCheckEdit_Iscontainer.Name = "repositoryItemCheckEdit_Iscontainer";
			this.repositoryItemCheckEdit_Iscontainer.EditValueChanging += new DevExpress.XtraEditors.Controls.ChangingEventHandler(this.repositoryItemCheckEdit_Iscontainer_EditValueChanging);
			// 
			// tcDirection
			// 
			resources.ApplyResources(this.tcDirection, "tcDirection");
			this.tcDirection.ColumnEdit = this.repositoryItemComboBox_Direction;
			this.tcDirection.FieldName = "Direction";
			this.tcDirection.Name = "tcDirection";
			// 
			// repositoryItemComboBox_Direction
			// 
			resources.ApplyResources(this.repositoryItemComboBox_Direction, "repositoryItemComboBox_Direction");
			this.repositoryItemComboBox_Direction.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_Direction.Buttons"))))});
			this.repositoryItemComboBox_Direction.Name = "repositoryItemComboBox_Direction";
			this.repositoryItemComboBox_Direction.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// tcType
			// 
			resources.ApplyResources(this.tcType, "tcType");
			this.tcType.ColumnEdit = this.repositoryItemComboBox_Type;
			this.tcType.FieldName = "Data type";
			this.tcType.Name = "tcType";
			// 
			// repositoryItemComboBox_Type
			// 
			resources.ApplyResources(this.repositoryItemComboBox_Type, "repositoryItemComboBox_Type");
			this.repositoryItemComboBox_Type.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_Type.Buttons"))))});
			this.repositoryItemComboBox_Type.Name = "repositoryItemComboBox_Type";
			this.repositoryItemComboBox_Type.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// tcIsArray
			// 
			resources.ApplyResources(this.tcIsArray, "tcIsArray");
			this.tcIsArray.ColumnEdit = this.repositoryItemCheckEdit1;
			this.tcIsArray.FieldName = "Is Array";
			this.tcIsArray.Name = "tcIsArray";
			// 
			// repositoryItemCheckEdit1
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit1, "repositoryItemCheckEdit1");
			this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
			// 
			// tcElementCount
			// 
			resources.ApplyResources(this.tcElementCount, "tcElementCount");
			this.tcElementCount.ColumnEdit = this.repositoryItemSpinEdit_NumberOfelements;
			this.tcElementCount.FieldName = "Number of elements";
			this.tcElementCount.Name = "tcElementCount";
			// 
			// repositoryItemSpinEdit_NumberOfelements
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit_NumberOfelements, "repositoryItemSpinEdit_NumberOfelements");
			this.repositoryItemSpinEdit_NumberOfelements.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_NumberOfelements.Buttons"))))});
			this.repositoryItemSpinEdit_NumberOfelements.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.repositoryItemSpinEdit_NumberOfelements.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.repositoryItemSpinEdit_NumberOfelements.Name = "repositoryItemSpinEdit_NumberOfelements";
			// 
			// tcUseAsTrigger
			// 
			resources.ApplyResources(this.tcUseAsTrigger, "tcUseAsTrigger");
			this.tcUseAsTrigger.ColumnEdit = this.repositoryItemCheckEdit_UseAsTrigger;
			this.tcUseAsTrigger.FieldName = "Use as trigger";
			this.tcUseAsTrigger.Name = "tcUseAsTrigger";
			// 
			// repositoryItemCheckEdit_UseAsTrigger
			// 
			this.repositoryItemCheckEdit_UseAsTrigger.Name = "repositoryItemCheckEdit_UseAsTrigger";
			this.repositoryItemCheckEdit_UseAsTrigger.CheckedChanged += new System.EventHandler(this.repositoryItemCheckEdit_UseAsTrigger_CheckedChanged);
			// 
			// tcAutoTrigger
			// 
			resources.ApplyResources(this.tcAutoTrigger, "tcAutoTrigger");
			this.tcAutoTrigger.ColumnEdit = this.repositoryItemCheckEditAutoTrigger;
			this.tcAutoTrigger.FieldName = "Trigger after all fields are filled";
			this.tcAutoTrigger.Name = "tcAutoTrigger";
			// 
			// repositoryItemCheckEditAutoTrigger
			// 
			this.repositoryItemCheckEditAutoTrigger.Name = "repositoryItemCheckEditAutoTrigger";
			// 
			// tcDiscardAfterTrigger
			// 
			resources.ApplyResources(this.tcDiscardAfterTrigger, "tcDiscardAfterTrigger");
			this.tcDiscardAfterTrigger.ColumnEdit = this.repositoryItemCheckEditDiscartAfterTrigger;
			this.tcDiscardAfterTrigger.FieldName = "Discard field values after trigger";
			this.tcDiscardAfterTrigger.Name = "tcDiscardAfterTrigger";
			// 
			// repositoryItemCheckEditDiscartAfterTrigger
			// 
			this.repositoryItemCheckEditDiscartAfterTrigger.Name = "repositoryItemCheckEditDiscartAfterTrigger";
			this.repositoryItemCheckEditDiscartAfterTrigger.CheckedChanged += new System.EventHandler(this.repositoryItemCheckEditDiscartAfterTrigger_CheckedChanged);
			// 
			// tcFactor
			// 
			resources.ApplyResources(this.tcFactor, "tcFactor");
			this.tcFactor.ColumnEdit = this.repositoryItemSpinEdit1;
			this.tcFactor.FieldName = "Factor";
			this.tcFactor.Name = "tcFactor";
			// 
			// repositoryItemSpinEdit1
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit1, "repositoryItemSpinEdit1");
			this.repositoryItemSpinEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit1.Buttons"))))});
			this.repositoryItemSpinEdit1.Name = "repositoryItemSpinEdit1";
			// 
			// tcDefaultValue
			// 
			resources.ApplyResources(this.tcDefaultValue, "tcDefaultValue");
			this.tcDefaultValue.FieldName = "Default Value";
			this.tcDefaultValue.Name = "tcDefaultValue";
			// 
			// tcOutputDefaultValue
			// 
			resources.ApplyResources(this.tcOutputDefaultValue, "tcOutputDefaultValue");
			this.tcOutputDefaultValue.ColumnEdit = this.repositoryItemCheckEdit2;
			this.tcOutputDefaultValue.FieldName = "Output default value";
			this.tcOutputDefaultValue.Name = "tcOutputDefaultValue";
			// 
			// repositoryItemCheckEdit2
			// 
			resources.ApplyResources(this.repositoryItemCheckEdit2, "repositoryItemCheckEdit2");
			this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
			// 
			// tcLoraPort
			// 
			resources.ApplyResources(this.tcLoraPort, "tcLoraPort");
			this.tcLoraPort.ColumnEdit = this.repositoryItemSpinEdit_LoraPort;
			this.tcLoraPort.FieldName = "LORA Port";
			this.tcLoraPort.Name = "tcLoraPort";
			// 
			// repositoryItemSpinEdit_LoraPort
			// 
			resources.ApplyResources(this.repositoryItemSpinEdit_LoraPort, "repositoryItemSpinEdit_LoraPort");
			this.repositoryItemSpinEdit_LoraPort.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_LoraPort.Buttons"))))});
			this.repositoryItemSpinEdit_LoraPort.Name = "repositoryItemSpinEdit_LoraPort";
			this.repositoryItemSpinEdit_LoraPort.Validating += new System.ComponentModel.CancelEventHandler(this.repositoryItemSpinEdit_LoraPort_Validating);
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
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons"))))});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// DeviceProfileListEditorForm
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
			this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("DeviceProfileListEditorForm.IconOptions.Icon")));
			this.Name = "DeviceProfileListEditorForm";
			((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_Name)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit_ProfileId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Iscontainer)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Direction)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_Type)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_NumberOfelements)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_UseAsTrigger)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditAutoTrigger)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEditDiscartAfterTrigger)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_LoraPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{

		}

		/// <summary>
		/// Removes the focused row together with its whole subtree and marks the form as modified.
		/// It does nothing when no row has focus.
		/// </summary>
		private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				if (this.treeList1.FocusedNode != null)
				{
					treeList1.Nodes.Remove(this.treeList1.FocusedNode);
					_Modified = true;
				}
			}
			catch (Exception x)
			{
                MsgBoxes.Error(x.Message);
                SimpleTrace.Error(x.ToString());
			}
		}

		/// <summary>
		/// Public entry that flattens the tree into ssel; EditValue, Export, Import and the service
		/// import all read the grid through it.
		/// </summary>
		public void TreeListToDeviceProfileList(TreeListNodes nodes, DeviceProfileList ssel)
		{
			this.AddTreenodeToNodeList(nodes, ssel);
		}

		/// <summary>
		/// Depth-first and parent before children. A node that fails to convert or to be added is
		/// traced, and its subtree is skipped with it, because the recursion sits inside the same
		/// try.
		/// </summary>
		private void AddTreenodeToNodeList(TreeListNodes nodes, DeviceProfileList ssel)
		{
			foreach (TreeListNode node in nodes)
			{
				try
				{
					DeviceProfile channel = this.GetChannelFromTreeListNode(node);
					ssel.Add(channel.ID.ToString(), channel);
					this.AddTreenodeToNodeList(node.Nodes, ssel);
				}
				catch (Exception x2)
				{
					SimpleTrace.Error(x2.ToString());
				}
			}

		}

		/// <summary>
		/// Clears the tree and rebuilds it from ssel, then expands every node. Errors are traced,
		/// and the layout is still resumed and refreshed afterwards.
		/// </summary>
		public void DeviceProfileListToTreeList(DeviceProfileList ssel, DevExpress.XtraTreeList.TreeList tl)
		{
			tl.Nodes.Clear();
			tl.SuspendLayout();
			try
			{
				// An empty list leaves the tree empty and skips FillList, so _ProfilesById keeps
				// its previous contents.
				if (ssel.Count > 0)
				{
					this.FillList(ssel);
				}
				tl.ExpandAll();
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
			}
			tl.ResumeLayout();
			tl.Refresh();
		}

		/// <summary>
		/// ID-to-profile index of the list being loaded; AddNodeWithParents uses it to find a
		/// parent no matter where it appears in the list.
		/// </summary>
		Dictionary<int, DeviceProfile> _NodesIndexKeyed = new Dictionary<int, DeviceProfile>();
		/// <summary>
		/// IDs already appended in the current fill, so a parent added early through recursion is
		/// not appended again later.
		/// </summary>
		List<int> IdsAlreadyAdded = new List<int>();
		/// <summary>
		/// Profiles by ID, used by GetHierarchicalName to build "parent#child" names. FillList
		/// rebuilds it, and AddNewProfile and AddNewField add new rows to it.
		/// </summary>
		Dictionary<int, DeviceProfile> _ProfilesById = new Dictionary<int, DeviceProfile>();


		/// <summary>
		/// Builds the ID index first and only then appends rows, because appending a field needs
		/// its parent's ID to be resolvable even if the parent comes later in the list.
		/// </summary>
		private void FillList(DeviceProfileList ssel)
		{
			_NodesIndexKeyed.Clear();
			IdsAlreadyAdded.Clear();
			foreach (DeviceProfile node in ssel.Values)
			{
				// If two profiles share an ID, the first one wins in the index.
				if (!_NodesIndexKeyed.ContainsKey(node.ID))
				{
					_NodesIndexKeyed.Add(node.ID, node);
				}
			}

			foreach (DeviceProfile node in ssel.Values)
			{
				if (!IdsAlreadyAdded.Contains(node.ID))
				{
					AddNodeWithParents(node, ssel);
				}
			}
			// Refreshed after the tree is built so that later name validation sees the loaded
			// hierarchy.
			_ProfilesById = CommonHelperFunctions.DeviceProfiles_GetProflesById(ssel);
		}

		/// <summary>
		/// Appends one profile under its parent row, appending the parent chain first. For example,
		/// if field 5 (ParentId 2) is listed before profile 2, profile 2 is appended first and
		/// field 5 then finds it as its parent node.
		/// </summary>
		private void AddNodeWithParents(DeviceProfile node, DeviceProfileList ssel)
		{
			if (node.ParentId != -1 && !IdsAlreadyAdded.Contains(node.ParentId) && _NodesIndexKeyed.ContainsKey(node.ParentId))
			{
				AddNodeWithParents(_NodesIndexKeyed[node.ParentId], ssel);
			}
			TreeListNode parentNode = null;
			if (node.ParentId != -1)
			{
				// A row whose parent is not in the list is dropped silently and is not marked as
				// added.
				if (!_NodesIndexKeyed.ContainsKey(node.ParentId))
				{
					return;
				}
				// Searches the whole tree for the parent's row by ID, so each append costs a full
				// tree scan.
				parentNode = GetTreelistNodeFromChannel(_NodesIndexKeyed[node.ParentId], ssel, this.treeList1.Nodes);
			}
			// Containers get null direction and type cells; GetChannelFromTreeListNode does not
			// read those cells for containers.
			if (node.IsContainer)
			{
				treeList1.AppendNode(new object[]
					{node.Name,		//0
					node.ProfileId,
					node.IsContainer,
					null,
					null,
					node.IsArray,
					node.NumberOfElements,
					node.UseAsTrigger,
					node.AutoTrigger,
					node.DiscardAfterTrigger,
					node.Factor,
					node.DefaultValue,
					node.OutputDefaultValues,
					node.LoraPort,
					node.ParentId,		//14
					node.GetInUse(),
					node.SPID,
					node.ID}        //17
					, parentNode);
			}
			else
			{
				treeList1.AppendNode(new object[]
															{node.Name,		//0
					node.ProfileId,
					node.IsContainer,
					GetDirectionStringValue(node.Direction),
					node.Type,	
					node.IsArray,
					node.NumberOfElements,
					node.UseAsTrigger,
					node.AutoTrigger,
					node.DiscardAfterTrigger,
					node.Factor,
					node.DefaultValue,
					node.OutputDefaultValues,
					node.LoraPort,
					node.ParentId,		//14
					node.GetInUse(),
					node.SPID,
					node.ID }		//17
					, parentNode);
			}
			// Marks the row as placed so that FillList and later recursion skip it.
			IdsAlreadyAdded.Add(node.ID);
		}
		/// <summary>
		/// Depth-first search for the row whose ID cell equals the profile's ID; it returns null
		/// when there is none. The ssel argument is only passed on to the recursive calls.
		/// </summary>
		TreeListNode GetTreelistNodeFromChannel(DeviceProfile snmpNode, DeviceProfileList ssel, TreeListNodes treeNodes)
		{
			TreeListNode __Result = null;
			int nodeID = snmpNode.ID;
			foreach (TreeListNode node in treeNodes)
			{
				// Every row visited is fully converted to read its ID, so a cell of the wrong type
				// anywhere in the path throws.
				DeviceProfile channel = GetChannelFromTreeListNode(node);
				if (channel.ID.Equals(nodeID))
				{
					__Result = node;
					break;
				}
				__Result = GetTreelistNodeFromChannel(snmpNode, ssel, node.Nodes);
				if (!(__Result == null))
				{
					break;
				}
			}
			return __Result;
		}

		/// <summary>
		/// Rebuilds a DeviceProfile from one row's cells by absolute column index. Convert calls
		/// turn null cells into "", 0 or false, but the direct casts need the type, default-value
		/// and SPID cells to hold those types or null, and the ID cell must hold a boxed int.
		/// </summary>
		DeviceProfile GetChannelFromTreeListNode(TreeListNode treeListNode)
		{
			DeviceProfile __Result = new DeviceProfile();
			string tmp = (string)treeListNode.GetValue(this.tcName.AbsoluteIndex);
			if (tmp != null)
			{
				__Result.Name = tmp;
			}
			__Result.ProfileId = System.Convert.ToString(treeListNode.GetValue(tcProfileId.AbsoluteIndex));
			__Result.ParentId = System.Convert.ToInt32(treeListNode.GetValue(tcParentId.AbsoluteIndex));
			__Result.IsContainer = System.Convert.ToBoolean(treeListNode.GetValue(tcIsContainer.AbsoluteIndex));
			// Containers keep the DeviceProfile defaults for direction and type; their cells may
			// hold null or "".
			if (!__Result.IsContainer)
			{
				__Result.Direction = GetDirectionEnumValue(System.Convert.ToString(treeListNode.GetValue(tcDirection.AbsoluteIndex)));
				__Result.Type = (TypeSurrogate)treeListNode.GetValue(tcType.AbsoluteIndex);
			}
			__Result.IsArray = System.Convert.ToBoolean(treeListNode.GetValue(tcIsArray.AbsoluteIndex));
			__Result.NumberOfElements = System.Convert.ToInt32(treeListNode.GetValue(tcElementCount.AbsoluteIndex));
			__Result.UseAsTrigger = System.Convert.ToBoolean(treeListNode.GetValue(tcUseAsTrigger.AbsoluteIndex));
			__Result.AutoTrigger = System.Convert.ToBoolean(treeListNode.GetValue(tcAutoTrigger.AbsoluteIndex));
			__Result.DiscardAfterTrigger = System.Convert.ToBoolean(treeListNode.GetValue(tcDiscardAfterTrigger.AbsoluteIndex));
			__Result.LoraPort = System.Convert.ToInt32(treeListNode.GetValue(tcLoraPort.AbsoluteIndex));
			__Result.Factor = System.Convert.ToDouble(treeListNode.GetValue(tcFactor.AbsoluteIndex));
			__Result.DefaultValue = (DataPointValue)treeListNode.GetValue(tcDefaultValue.AbsoluteIndex);
			__Result.OutputDefaultValues = System.Convert.ToBoolean(treeListNode.GetValue(tcOutputDefaultValue.AbsoluteIndex));
			__Result.SPID = (SharedPropertyID)treeListNode.GetValue(this.tcSPID.AbsoluteIndex);
			__Result.ID = (int)treeListNode.GetValue(this.tlcID.AbsoluteIndex);
			return __Result;
		}

		/// <summary>
		/// Overrides the button's Cancel result. When rows were deleted, it asks through
		/// DataChanged.CheckYesNo: Yes closes with Cancel, and any other answer closes with OK, the
		/// same result as the OK button.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (this._Modified)
				{
					DialogResult result = DataChanged.CheckYesNo(this);
					if (result == DialogResult.Yes)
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
			catch (Exception x)
			{
                MsgBoxes.Error(x.Message);
                SimpleTrace.Error(x.ToString());
			}
		}

		/// <summary>
		/// Runs when a name cell is committed. It builds the old and new hierarchical names, asks
		/// GenerateChannelName for a unique name based on the new one, writes back only the part
		/// after the last '#', and swaps the old hierarchical name for the new one among the
		/// reserved names.
		/// </summary>
		private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				string text = (sender as TextEdit).OldEditValue as string;
				string newValue = (sender as TextEdit).EditValue as string;
				if (text != newValue)
				{
					// The row still holds the old values; only its ParentId is needed to walk up
					// to the parents.
					DeviceProfile profile = GetChannelFromTreeListNode(treeList1.FocusedNode);
					string oldHierarchicalName = GetHierarchicalName(profile, _ProfilesById, text);
					string newHierarchicalName = GetHierarchicalName(profile, _ProfilesById, newValue);
                    newValue = EditorUtils.GenerateChannelName(treeList1, tcName.AbsoluteIndex, newHierarchicalName, InvisibleRes.CHIRP_CHANNEL_NAME_BASE, _UnallowedNames, "000");
					if(newValue.Contains("#"))
					{
						// For example, a generated "Room#Temp" is written back as "Temp", because
						// each row stores only its own segment.
						int pos = newValue.LastIndexOf("#");
						newValue=newValue.Substring(pos+1,newValue.Length-pos-1);
					}
                    (sender as TextEdit).EditValue = newValue;
					if(_UnallowedNames.Contains(oldHierarchicalName))
					{
						_UnallowedNames.Remove(oldHierarchicalName);
                    }
					if(!_UnallowedNames.Contains(newHierarchicalName))
					{
                        _UnallowedNames.Add(newHierarchicalName);
                    }
				}
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
			}
		}
		/// <summary>
		/// Prepends ancestor names joined by '#', following ParentId through profilesById until no
		/// parent is found. Field "Temp" under profile "Room" gives "Room#Temp"; a top-level
		/// profile (ParentId -1, which is never a key) returns its name unchanged.
		/// </summary>
		private static string GetHierarchicalName( DeviceProfile profile, Dictionary<int, DeviceProfile> profilesById,string name)
		{
			DeviceProfile parent=null;
			if (profilesById.ContainsKey(profile.ParentId))
			{
				parent = profilesById[profile.ParentId];
			}
			if (parent == null)
				return name;
			return GetHierarchicalName(parent, profilesById,parent.Name+"#"+name);
		}
		/// <summary>
		/// Decides per row kind which cells may be edited. Top-level rows block structure, type,
		/// array, trigger, factor and default-value columns. Child rows that are not arrays block
		/// only the element count. Array containers block direction and type, and array fields
		/// block profile ID, LoRa port and auto trigger. Columns not listed for a case stay
		/// editable.
		/// </summary>
		private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
		{
			TreeListNode treeListNode = treeList1.FocusedNode;
			int focusedColumnAbsoluteIndex = ((DevExpress.XtraTreeList.TreeList)sender).FocusedColumn.AbsoluteIndex;
			int parentId = System.Convert.ToInt32(treeListNode.GetValue(tcParentId.AbsoluteIndex));
			bool isContainer = System.Convert.ToBoolean(treeListNode.GetValue(tcIsContainer.AbsoluteIndex));
			bool isArray = System.Convert.ToBoolean(treeListNode.GetValue(tcIsArray.AbsoluteIndex));
			if (parentId == -1)
			{
				if (focusedColumnAbsoluteIndex == tcIsContainer.AbsoluteIndex || focusedColumnAbsoluteIndex == tcDirection.AbsoluteIndex || focusedColumnAbsoluteIndex == tcType.AbsoluteIndex || focusedColumnAbsoluteIndex == tcIsArray.AbsoluteIndex || focusedColumnAbsoluteIndex == tcElementCount.AbsoluteIndex || focusedColumnAbsoluteIndex == tcUseAsTrigger.AbsoluteIndex || focusedColumnAbsoluteIndex == tcDiscardAfterTrigger.AbsoluteIndex || focusedColumnAbsoluteIndex == tcFactor.AbsoluteIndex || focusedColumnAbsoluteIndex == tcDefaultValue.AbsoluteIndex || focusedColumnAbsoluteIndex == tcOutputDefaultValue.AbsoluteIndex)
				{
					e.Cancel = true;
				}
			}
			else
			{
				if (!isArray)
				{
					if (focusedColumnAbsoluteIndex == tcElementCount.AbsoluteIndex)
					{
						e.Cancel = true;
					}
				}
				else
				{

					if (isContainer)
					{
						if (focusedColumnAbsoluteIndex == tcDirection.AbsoluteIndex || focusedColumnAbsoluteIndex == tcType.AbsoluteIndex)
						{
							e.Cancel = true;
						}
					}
					else
					{
						if (focusedColumnAbsoluteIndex == tcProfileId.AbsoluteIndex || focusedColumnAbsoluteIndex == tcLoraPort.AbsoluteIndex || focusedColumnAbsoluteIndex == tcAutoTrigger.AbsoluteIndex)
						{
							e.Cancel = true;
						}
					}
				}
			}
		}

		private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{

		}

		/// <summary>
		/// Replacing import: the file's contents replace the whole tree.
		/// </summary>
		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.Import(false);
		}

		private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			this.Export();
		}
		/// <summary>
		/// Flattens the tree and writes it as XML with XmlSerializer to the chosen file. Failures
		/// are shown and traced, and the writer is closed in finally either way.
		/// </summary>
		private void Export()
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
			dlg.DefaultExt = "xml";
			if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				DeviceProfileList CICL = new DeviceProfileList();
				this.TreeListToDeviceProfileList(treeList1.Nodes, CICL);
				TextWriter writer = null;
				try
				{
					writer = new StreamWriter(dlg.FileName);
					XmlSerializer ser = new XmlSerializer(CICL.GetType());
					ser.Serialize(writer, CICL);
				}
				catch (Exception xfgdfg)
				{
					Sydefen.Utils.MsgBoxes.Error(xfgdfg.ToString());
					Sydefen.Definitions.SimpleTrace.Error("Chirp Channel Editor: Error exporting channels/events." + xfgdfg.ToString());
				}
				finally
				{
					if (writer != null)
						writer.Close();
				}
			}
		}

		/// <summary>
		/// Reads a DeviceProfileList from XML. When add is false, the tree is replaced by the
		/// file's contents. When add is true, imported rows are renumbered and merged in front of
		/// the existing rows. Errors are only traced, not shown.
		/// </summary>
		private void Import(bool add)
		{
			TextReader textReader = null;
			OpenFileDialog dlg = new OpenFileDialog();
			DeviceProfileList myList = new DeviceProfileList();
			dlg.Filter = "XML files |*.xml|All files (*.*)|*.*";
			dlg.DefaultExt = "xml";
			if (dlg.ShowDialog() == DialogResult.OK)
			{

				try
				{
					textReader = new StreamReader(dlg.FileName);
					XmlSerializer deserializer = new XmlSerializer(myList.GetType());
					myList = (DeviceProfileList)deserializer.Deserialize(textReader);
					// Raises the counter past every imported ID. For example, imported IDs 4 and 9
					// with a counter at 6 leave it at 10.
					foreach (DeviceProfile channel in myList.Values)
					{
						if (channel.ID >= _NextEntryID)
						{
							_NextEntryID = channel.ID + 1;
						}
					}

					if (add)
					{
                        // Holds profile IDs (the ProfileId strings), not row IDs; an existing row
                        // whose ProfileId appears here is left out of the merge below.
                        List<string> idsAlreadyUsed = new List<string>();
                        Dictionary<int,int> mappingTable = new Dictionary<int, int>();
                        foreach (DeviceProfile channel in myList.Values)
						{
							if (!idsAlreadyUsed.Contains(channel.ProfileId))
							{
								idsAlreadyUsed.Add(channel.ProfileId);
							}
							// Gives each imported row a fresh ID and records old-to-new. With the
							// counter at 10, imported profile 1 and its field 2 become 10 and 11.
							mappingTable.Add(channel.ID, _NextEntryID);
							channel.ID = _NextEntryID++;
						}
						// A second pass is needed because a parent may be renumbered after its
						// child; the field's ParentId 1 then becomes 10. ParentId -1 is not a
						// mapped key, so roots stay roots.
						foreach (DeviceProfile channel in myList.Values)
						{
                            if(mappingTable.ContainsKey(channel.ParentId))
							{
								channel.ParentId = mappingTable[channel.ParentId];
							}
						}
						DeviceProfileList itemsToImport = new DeviceProfileList();
						DeviceProfileList itemsToFill = new DeviceProfileList();
						TreeListToDeviceProfileList(this.treeList1.Nodes, itemsToFill);

                        foreach (DeviceProfile channel in myList.Values)
                        {
                            itemsToImport.AddCandidate(channel);
                        }
                        // An existing profile is replaced as a whole by an imported one with the
                        // same ProfileId, because its fields carry the same ProfileId and are
                        // dropped too.
                        foreach (DeviceProfile channel in itemsToFill.Values)
                        {
							if(!idsAlreadyUsed.Contains(channel.ProfileId)) 
							{
								itemsToImport.AddCandidate(channel);
							}
                        }
						myList=itemsToImport;
                    }
					DeviceProfileListToTreeList(myList, this.treeList1);
				}
				catch (Exception x)
				{
					Sydefen.Definitions.SimpleTrace.Error("Chirp Channel Editor - Error importing channels: " + x.Message);
				}
				finally
				{
					if (textReader != null)
						textReader.Close();
				}
			}
		}

		private void repositoryItemComboBox2_EditValueChanged(object sender, EventArgs e)
		{

		}

		#region ChirpImport
		/// <summary>
		/// Service import runs only for LoRaWAN components; the button is shown only for them.
		/// </summary>
		private void barButtonItem3_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			if (ComponentType == Sydefen.Definitions.Common.ComponentType.CTLoraWan)
			{
				ImportChirpProfiles();
			}
		}

		/// <summary>
		/// Merges device profiles from the remote service into the tree as top-level containers.
		/// Existing roots for a fetched profile keep their row ID and user-given name, existing
		/// fields are kept, and existing roots that were not fetched are kept too. The tree is then
		/// rebuilt from the merged list.
		/// </summary>
		private void ImportChirpProfiles()
		{
			if (Connection.GetType() != typeof(Sydefen.Definitions.Chirp.Connection))
			{
				return;
			}

			DeviceProfileList channelList = new DeviceProfileList();
			TreeListToDeviceProfileList(this.treeList1.Nodes, channelList);

			// ProfileId to current name of existing roots, so a re-fetched profile keeps the name
			// the user gave it; the first root with a given ProfileId wins.
			Dictionary<string, string> globalProfileAssignments = new Dictionary<string, string>();
			foreach (DeviceProfile channel in channelList.Values)
			{
				if (channel.ParentId == -1)
				{
					if (!globalProfileAssignments.ContainsKey(channel.ProfileId))
					{
						globalProfileAssignments.Add(channel.ProfileId, channel.Name);
					}
				}
			}

			Sydefen.Definitions.Common.DeviceProfileList channelList_Chirp = new Sydefen.Definitions.Common.DeviceProfileList();
			Dictionary<string, ProfileResponse> chirpProfileList = new Dictionary<string, Sydefen.ComponentUtils.Chirp.ProfileResponse.ProfileResponse>();
			ChirpWrapper chirpWrapper = new ChirpWrapper(Connection as Sydefen.Definitions.Chirp.Connection);
			bool result = false;
			// Checks access first: with an API key by listing gateways, otherwise by requesting a
			// token. Only the success flag is used.
			if ((Connection as Sydefen.Definitions.Chirp.Connection).UseApiKey)
			{
				string returnMessage;
				GatewaysResponse gatewaysResponse;

				HttpStatusCode responseStatusCode;
				result = chirpWrapper.GetGateways(out returnMessage, out gatewaysResponse, out responseStatusCode);
			}
			else
			{
				string returnMessage;
				TokenResponse tokenResponse;
				HttpStatusCode responseStatusCode;
				result = chirpWrapper.GetToken(out returnMessage, out tokenResponse, out responseStatusCode);
			}
			if (result)
			{
				string bearerToken = "";
				ProfilesResponse profilesResponse = null;
				HttpStatusCode responseStatusCode = default(HttpStatusCode);
				// An empty organization ID asks for profiles without an organization filter; each
				// listed profile is then fetched in detail.
				if (chirpWrapper.GetProfiles("", out bearerToken, out profilesResponse, out responseStatusCode))
				{
					foreach (Sydefen.ComponentUtils.Chirp.ProfilesResponse.ProfilesResponseResult entry in profilesResponse.Result)
					{
						ProfileResponse response = null;
						if (chirpWrapper.GetProfile(out bearerToken, entry.Id, out response, out responseStatusCode))
						{
							chirpProfileList.Add(entry.Id, response);
						}
					}
					foreach (ProfileResponse entry in chirpProfileList.Values)
					{
						DeviceProfile profile = new DeviceProfile();
						// Reuses the existing root's ID for the same ProfileId, so fields already
						// pointing at that ID stay attached after the rebuild.
						profile.ID = GetIdOfProfileRoot( entry.DeviceProfile.Id);
                        profile.Name = globalProfileAssignments.ContainsKey(entry.DeviceProfile.Id) ? globalProfileAssignments[entry.DeviceProfile.Id] : entry.DeviceProfile.Name;
                        profile.ProfileId = entry.DeviceProfile.Id;
						profile.IsContainer = true;
						profile.ParentId = -1;
						channelList_Chirp.AddCandidate(profile);
					}
				}
				else if (responseStatusCode == HttpStatusCode.BadRequest)
				{
					string returnMessage;
					OrganizationsResponse organizationsResponse;
					if (chirpWrapper.GetOrganizations(out returnMessage, out organizationsResponse, out responseStatusCode))
					{
						foreach (Sydefen.ComponentUtils.Chirp.OrganizationsResponse.Result organization in organizationsResponse.Result)
						{
							chirpProfileList.Clear();
							bearerToken = "";
							profilesResponse = null;
							if (chirpWrapper.GetProfiles(organization.Id, out bearerToken, out profilesResponse, out responseStatusCode))
							{
								foreach (Sydefen.ComponentUtils.Chirp.ProfilesResponse.ProfilesResponseResult entry in profilesResponse.Result)
								{
									ProfileResponse response = null;
									if (chirpWrapper.GetProfile(out bearerToken, entry.Id, out response, out responseStatusCode))
									{
										chirpProfileList.Add(entry.Id, response);
									}
								}
								foreach (ProfileResponse entry in chirpProfileList.Values)
								{
									DeviceProfile profile = new DeviceProfile();
									profile.ID = GetIdOfProfileRoot( entry.DeviceProfile.Id);
									profile.Name = globalProfileAssignments.ContainsKey(entry.DeviceProfile.Id) ? globalProfileAssignments[entry.DeviceProfile.Id] : entry.DeviceProfile.Name;
									profile.ProfileId = entry.DeviceProfile.Id;
									profile.IsContainer = true;
									profile.ParentId = -1;
									channelList_Chirp.AddCandidate(profile);
								}
							}

						}
					}
				}
			}
			// Profile IDs already covered by fetched roots; an existing root with one of these IDs
			// is not added a second time.
			List<string> profilesDone = new List<string>();
			foreach (DeviceProfile channel in channelList_Chirp.Values)
			{
				if (!profilesDone.Contains(channel.ProfileId))
				{
					profilesDone.Add(channel.ProfileId);
				}
			}
			// Existing roots without a fetched counterpart are kept, and every existing field is
			// kept. If the access check failed, this loop alone rebuilds the tree from its current
			// rows.
			foreach (DeviceProfile channel in channelList.Values)
			{
				if (channel.ParentId == -1 && !profilesDone.Contains(channel.ProfileId))
				{
					profilesDone.Add(channel.ProfileId);
					channelList_Chirp.AddCandidate(channel);
				}
				else if (channel.ParentId != -1)
				{
					channelList_Chirp.AddCandidate(channel);
				}
			}
			DeviceProfileListToTreeList(channelList_Chirp, this.treeList1);
		}

		/// <summary>
		/// Rebuilds the list from the tree on each call and returns the ID of the top-level row
		/// with this ProfileId. When there is none, it allocates a new ID by post-incrementing the
		/// counter.
		/// </summary>
		int GetIdOfProfileRoot(string profileId)
		{
			DeviceProfileList currentProfiles = new DeviceProfileList();
			TreeListToDeviceProfileList(this.treeList1.Nodes, currentProfiles);
			foreach (DeviceProfile entry in currentProfiles.Values)
			{
				if (entry.ProfileId.Equals(profileId) && entry.ParentId == -1)
				{
					return entry.ID;
				}
			}
			return _NextEntryID++;
		}

		/// <summary>
		/// Looks in the loaded snapshot, not in the tree, for a row with this ProfileId and name;
		/// when there is none, it allocates a new ID.
		/// </summary>
		int GetIdOfProfileField(string profileId, string fieldName)
		{
			foreach (DeviceProfile entry in _DeviceProfileEntryList.Values)
			{
				if (entry.ProfileId.Equals(profileId) && entry.Name == fieldName)
				{
					return entry.ID;
				}
			}
			return _NextEntryID++;
		}


		#endregion

		/// <summary>
		/// Add-sibling button. PostEditor first commits any open cell edit so the rows read below
		/// hold current values. With no focus or a top-level row focused it adds a new profile;
		/// otherwise it adds a field under the focused row's parent.
		/// </summary>
		private void barButtonItem4_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			treeList1.PostEditor();
			TreeListNode parentNode = treeList1.FocusedNode;
            string name;
            string info;

            if (parentNode == null || System.Convert.ToInt32(parentNode.GetValue(tcParentId.AbsoluteIndex)) == -1)
			{
				name = EditorUtils.GenerateChannelName(this.treeList1, tcName.AbsoluteIndex, "", InvisibleRes.CHIRP_PROFILE_NAME_BASE, _UnallowedNames, "000");
				AddNewProfile(name, out info);
			}
			else
			{
				// The name is generated from the field base name plus the current counter; for
				// example, with the counter at 12, the base name followed by "12".
				name = EditorUtils.GenerateChannelName(this.treeList1, tcName.AbsoluteIndex, InvisibleRes.CHIRP_PROFILE_FIELD_NAME_BASE + _NextEntryID.ToString(), InvisibleRes.CHIRP_PROFILE_FIELD_NAME_BASE, _UnallowedNames, "000");
				AddNewField(parentNode.ParentNode, name);
			}

		}

		/// <summary>
		/// Add-child button. The new field goes under the focused row, and AddNewField returns null
		/// without adding anything when that row is not a container. With no focus, a new profile
		/// is added instead.
		/// </summary>
		private void barButtonItem5_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			treeList1.PostEditor();
            TreeListNode parentNode = treeList1.FocusedNode;
            string name;
            string info;

            if (parentNode == null)
            {
                name = EditorUtils.GenerateChannelName(this.treeList1, tcName.AbsoluteIndex, "", InvisibleRes.CHIRP_PROFILE_NAME_BASE, _UnallowedNames, "000");
                AddNewProfile(name, out info);
            }
            else
            {
                name = EditorUtils.GenerateChannelName(this.treeList1, tcName.AbsoluteIndex, InvisibleRes.CHIRP_PROFILE_FIELD_NAME_BASE + _NextEntryID.ToString(), InvisibleRes.CHIRP_PROFILE_FIELD_NAME_BASE, _UnallowedNames, "000");
                AddNewField(parentNode, name);
            }
        }

		/// <summary>
		/// Appends a top-level container whose name and ProfileId both equal name. If a root with
		/// that ProfileId exists, the user chooses between replacing it (its whole subtree is
		/// removed) and aborting with null. On an exception, info holds the message and the return
		/// value is the detached node created at the start, not null.
		/// </summary>
		public TreeListNode AddNewProfile(string name, out string info)
		{
			info = "";
            bool Trigger = false;
            SharedPropertyID sepiCandidates = new SharedPropertyID();
            TreeListNode nextProfile = new TreeListNode();
            try
            {
                TreeListNode duplicateNohe = null;
                foreach (TreeListNode node in treeList1.Nodes)
                {
                    if (node.ParentNode == null)
                    {
                        DeviceProfile profile = GetChannelFromTreeListNode(node);
                        if (profile.ProfileId == name)
                        {
                            if (MsgBoxes.YesNoQuestion("profile with id " + name + " already defined. Do you want to replace the existing profile?") == DialogResult.Yes)
							{
                                duplicateNohe = node;
                            }
							else
							{
                                return null;
                            }
                        }
                    }
                }
                if (duplicateNohe != null)
				{
                    treeList1.Nodes.Remove(duplicateNohe);
                }
				// Profiles default to Output, except for REST API input components, which default
				// to Input.
				CommonDirection defaultDirection = CommonDirection.Output;
				if(ComponentType==ComponentType.CTRESTAPIOutput)
				{
					defaultDirection=CommonDirection.Output;
                }
				else if (ComponentType == ComponentType.CTRESTAPIInput)
				{
					defaultDirection =CommonDirection.Input;
                }
                // Cells follow the order that GetChannelFromTreeListNode reads: container true,
                // factor 1, LoRa port 1, ParentId -1 and the next ID in the last cell. The parent
                // index -1 appends at root level.
                nextProfile = treeList1.AppendNode(new object[]{
                name,        //0
                name,        //1
                true,       //2
                GetDirectionStringValue(defaultDirection),    //3
                null,       //4
                false,       //5
                1,      //6
                Trigger,    //7
                false,    //8
                false,    //9
                1,    //10
                null,    //11
                false,    //12
                1,   //13
                -1,   //14
                false,    //15
                sepiCandidates,   //16		
                _NextEntryID    //17
            }, -1);
                _NextEntryID++;
                nextProfile.ImageIndex = 0;
                treeList1.SetFocusedNode(nextProfile);
                // Registers the new row so that GetHierarchicalName can resolve it as the parent
                // of fields added later, and reserves its name and ProfileId.
                DeviceProfile channel = GetChannelFromTreeListNode(nextProfile);
                string hierarchicalName = GetHierarchicalName(channel, _ProfilesById, name);
                if (!_ProfilesById.ContainsKey(channel.ID))
                {
                    _ProfilesById.Add(channel.ID, channel);
                }
                _UnallowedNames.Add(hierarchicalName);
                _UnallowedNames.Add(channel.ProfileId);
            }
            catch (Exception y)
            {
                info = y.Message;

            }
            return nextProfile;
		}

        /// <summary>
        /// Appends a field or sub-container under parentNode, inheriting the parent's ProfileId and
        /// taking the parent's ID as ParentId. It returns null when the parent is missing or is not
        /// a container.
        /// </summary>
        public TreeListNode AddNewField(TreeListNode parentNode, string name, bool isContainer=false, TypeSurrogate type=null, bool isArray=false, int elementCount=1)
        {
			if (parentNode == null)
				return null;
			DeviceProfile channel = GetChannelFromTreeListNode(parentNode);
			if (!channel.IsContainer)
				return null;
			CommonDirection defaultDirection = CommonDirection.Output;
            if (ComponentType == ComponentType.CTRESTAPIInput)
            {
                defaultDirection = CommonDirection.Input;
            }
            // Without an explicit type, it starts from double and then copies type and direction
            // from the focused row, so a field added after a bool field is bool too. If the
            // focused type cell holds something other than a TypeSurrogate, the cast throws, the
            // empty catch swallows it, and the type stays double.
            if (type == null)
			{
				type = TypeSurrogate.Create(typeof(double).FullName);
				try
				{
			
                    TreeListNode focusedNode = treeList1.FocusedNode;
					if (focusedNode != null)
					{
						type = (TypeSurrogate)focusedNode.GetValue(tcType.AbsoluteIndex);
						defaultDirection = GetDirectionEnumValue(System.Convert.ToString(focusedNode.GetValue(tcDirection.AbsoluteIndex)));
						if (type == null)
						{
							type = TypeSurrogate.Create(typeof(double).FullName);
						}
					}
				}
				catch { }
			}
			// Containers never carry a type, even when one was passed in.
			if (isContainer)
			{
				type = null;
			}
            bool Trigger = false;
            SharedPropertyID sepiCandidates = new SharedPropertyID();
            // LoRa port starts at 0 for fields, unlike the 1 used for profiles; factor starts at
            // 1.
            TreeListNode nextNewItem = treeList1.AppendNode(new object[]{
                name,        //0
                channel.ProfileId,
                isContainer,    //2
                GetDirectionStringValue(defaultDirection),    //3
                type,       //4
                isArray,    //5
                elementCount,   //6
                Trigger,    //7
                false,    //8
                false,    //9
                1,    //10
                null,    //11
                false,    //12
                0,  //13
                channel.ID,   //14
                false,    //15
                sepiCandidates,   //16
               _NextEntryID    //17						
            }, parentNode);

            _NextEntryID++;
            nextNewItem.ImageIndex = 0;
            // Focuses the new row, which also makes it the source of type and direction for the
            // next field added without a type.
            treeList1.SetFocusedNode(nextNewItem);
			DeviceProfile k = GetChannelFromTreeListNode(nextNewItem);
			// The reserved hierarchical name takes the form "Profile#Field", resolved through
			// _ProfilesById.
			string id = GetHierarchicalName(k, _ProfilesById, name);
			if (!_ProfilesById.ContainsKey(k.ID))
			{
				_ProfilesById.Add(k.ID, k);
			}
			_UnallowedNames.Add(id);
			return nextNewItem;
		}

		/// <summary>
		/// Rejects a profile ID that another top-level row already uses by cancelling validation,
		/// which keeps the editor open. Otherwise it copies the new ID to every descendant of the
		/// focused row. The tree still holds the old value, so a row keeping its own ID does not
		/// count as a clash.
		/// </summary>
		private void repositoryItemTextEdit_ProfileId_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				string newValue = System.Convert.ToString((sender as TextEdit).EditValue);
				string oldText = (sender as TextEdit).OldEditValue as string;
				DeviceProfileList profiles = new DeviceProfileList();
				TreeListToDeviceProfileList(this.treeList1.Nodes, profiles);
				foreach (DeviceProfile item in profiles.Values)
				{
					if (item.ParentId == -1 && item.ProfileId == newValue && newValue != oldText)
					{
						e.Cancel = true;
						return;
					}
				}
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
			}
			foreach (TreeListNode node in treeList1.FocusedNode.Nodes)
			{
				SetProfileIdForNodesAndChilds(node, System.Convert.ToString((sender as TextEdit).EditValue));
			}
		}

		/// <summary>
		/// Copies the new port to every descendant of the focused row; the editor itself stores the
		/// focused row's value.
		/// </summary>
		private void repositoryItemSpinEdit_LoraPort_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				int newValue = System.Convert.ToInt32((sender as SpinEdit).EditValue);
				foreach (TreeListNode node in treeList1.FocusedNode.Nodes)
				{
					SetLoraPortForNodesAndChilds(node, newValue);
				}
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
			}
		}

		/// <summary>
		/// Runs on every toggle while the editor is open, so the focused cell is written right away
		/// and the value is pushed down the subtree without waiting for the editor to close.
		/// </summary>
		private void repositoryItemCheckEditDiscartAfterTrigger_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				bool newValue = System.Convert.ToBoolean((sender as CheckEdit).EditValue);
				treeList1.FocusedNode.SetValue(tcDiscardAfterTrigger.AbsoluteIndex, newValue);
				foreach (TreeListNode node in treeList1.FocusedNode.Nodes)
				{
					SetDiscardAfterTriggerForNodeAndChilds(node, newValue);
				}
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
			}
		}

		/// <summary>
		/// Same immediate write and downward propagation as for discard-after-trigger, for the
		/// use-as-trigger flag.
		/// </summary>
		private void repositoryItemCheckEdit_UseAsTrigger_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				bool newValue = System.Convert.ToBoolean((sender as CheckEdit).EditValue);
				treeList1.FocusedNode.SetValue(tcUseAsTrigger.AbsoluteIndex, newValue);
				foreach (TreeListNode node in treeList1.FocusedNode.Nodes)
				{
					SetUseAsTriggerForNodeAndChilds(node, newValue);
				}
			}
			catch (Exception x)
			{
				SimpleTrace.Error(x.ToString());
			}
		}

		/// <summary>
		/// Sets the flag on this node and, recursively, on all its descendants.
		/// </summary>
		void SetDiscardAfterTriggerForNodeAndChilds(TreeListNode node, bool enable)
		{
			node.SetValue(tcDiscardAfterTrigger.AbsoluteIndex, enable);
			foreach (TreeListNode childNode in node.Nodes)
			{
				SetDiscardAfterTriggerForNodeAndChilds(childNode, enable);
			}
		}

		void SetUseAsTriggerForNodeAndChilds(TreeListNode node, bool enable)
		{
			node.SetValue(tcUseAsTrigger.AbsoluteIndex, enable);
			foreach (TreeListNode childNode in node.Nodes)
			{
				SetUseAsTriggerForNodeAndChilds(childNode, enable);
			}
		}

		/// <summary>
		/// Every descendant gets the same profile ID, so all rows under a root share its ProfileId,
		/// which Import uses when merging.
		/// </summary>
		void SetProfileIdForNodesAndChilds(TreeListNode node, string id)
		{
			node.SetValue(tcProfileId.AbsoluteIndex, id);
			foreach (TreeListNode childNode in node.Nodes)
			{
				SetProfileIdForNodesAndChilds(childNode, id);
			}
		}

		void SetLoraPortForNodesAndChilds(TreeListNode node, int port)
		{
			node.SetValue(tcLoraPort.AbsoluteIndex, port);
			foreach (TreeListNode childNode in node.Nodes)
			{
				SetLoraPortForNodesAndChilds(childNode, port);
			}
		}

		/// <summary>
		/// Top-level rows can never change their container flag. Turning a field into a container
		/// clears its direction and type to "". Turning a container back into a field is refused
		/// while it has children; otherwise it gets Output and double.
		/// </summary>
		private void repositoryItemCheckEdit_Iscontainer_EditValueChanging(object sender, ChangingEventArgs e)
		{
			TreeListNode focusedNode = treeList1.FocusedNode;
			int parentId= System.Convert.ToInt32(focusedNode.GetValue(tcParentId.AbsoluteIndex));
			if (parentId == -1)
			{
				e.Cancel = true;
			}
			else
			{
                if ((bool)e.NewValue)
                {
                    focusedNode.SetValue(tcDirection, "");
                    focusedNode.SetValue(tcType, "");
                }
                else
                {
                    if ( focusedNode != null && focusedNode.Nodes.Count > 0)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
						focusedNode.SetValue(tcDirection, GetDirectionStringValue(CommonDirection.Output));
                       
                        focusedNode.SetValue(tcType, TypeSurrogate.Create(typeof(double).FullName));
                    }
                }

            }
		}

		private void barButtonItem_ImportAdd_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Import(true);
		}

		/// <summary>
		/// Proposes "ProfileName_" plus the counter, which uses up an ID. On OK it parses the
		/// pasted JSON into a WinForms TreeView, creates the profile and builds its fields from the
		/// parsed nodes; if profile creation failed, any message is shown.
		/// </summary>
		private void barButtonItemCreateWizzard_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			DeviceProfileWizzard dialog = new DeviceProfileWizzard();
			dialog.txtProfileName.Text = string.Format("ProfileName_{0}", _NextEntryID++);
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				JsonParser jsonParser = new JsonParser();
				System.Windows.Forms.TreeView jsonStructure = new System.Windows.Forms.TreeView();
				jsonParser.ParseJSON_DoubleValueKeyAware(dialog.memoEdit_Text.Text,ref jsonStructure,false);

                TreeListNode profile;
				string info;
                profile = AddNewProfile(dialog.txtProfileName.Text,out info);
				if (profile != null)
				{
					BuildTreeList(jsonStructure.Nodes, profile, dialog.txtProfileName.Text);
                }
				else
				{
					if (!string.IsNullOrEmpty( info))
                    {
						Sydefen.Utils.MsgBoxes.Error(info);
                    }
                }
			}
		}

		/// <summary>
		/// Turns each parsed JSON node into a field through AddNewField, recursing into child
		/// nodes. A node with a value tag gets a TypeSurrogate from its value's runtime type, for
		/// example "System.Double". A node without one becomes a container when it has children;
		/// otherwise AddNewField picks the type.
		/// </summary>
		public void BuildTreeList(TreeNodeCollection nodes, TreeListNode parentNode = null,string profileName="")
		{
			TreeListNode currentParent = parentNode;
            
            for (int i = 0; i < nodes.Count; i++)
			{
				TypeSurrogate dataType = null;
          
                bool isArray = false;
				int numberOfElements=1;
				if(nodes[i].Tag!=null)
				{
					// The tag must be a JsonNodeTag; it supplies the array flag, the element count
					// and the sample value.
					isArray = ((JsonNodeTag)nodes[i].Tag).IsArray;
                    numberOfElements = ((JsonNodeTag)nodes[i].Tag).NumberOfElements;
                    if (((JsonNodeTag)nodes[i].Tag).Value != null)
					{
						var dotnettype = ((JsonNodeTag)nodes[i].Tag).Value.GetType();
                        dataType = ((JsonNodeTag)nodes[i].Tag).IsValueTag==false ? null : TypeSurrogate.Create(dotnettype.ToString());
					}
				}

                // An unnamed node creates no row, and its children are attached to currentParent:
                // the row created for the previous sibling, or parentNode when none was created
                // yet.
                string name = nodes[i].Name;
				if(!string.IsNullOrEmpty( name))
				{
                    var isContainer = dataType == null && ( nodes[i].Nodes != null && nodes[i].Nodes.Count > 0);
                    // If parentNode is not a container, or is null, AddNewField returns null, and
                    // every descendant of this node is then skipped.
                    currentParent =  AddNewField(parentNode, name, isContainer, dataType, isArray, numberOfElements);
                }
                
                if (nodes[i].Nodes.Count > 0)
                {
                    
                    BuildTreeList(nodes[i].Nodes, currentParent,"");
                }

            }


        }
    }
}
