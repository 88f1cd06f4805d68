/*
 * Runs a modal dialog that edits a list of Lutron device components as rows of a DevExpress tree
 * list. Setting EditValue clones the incoming entries into _LutronDevicesEntryList, raises the row
 * ID counter and fills the grid; reading it builds a new list from the grid rows plus a copy of
 * the unallowed names. Toolbar buttons add or remove rows and export or import the grid as XML.
 * Import keeps the SPID and ID of existing entries that have the same device id and component
 * number. Every row holds seven cells in column order: name, device id, component number, type
 * text, in-use flag, SPID and row ID.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using DevExpress.XtraEditors;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraSplashScreen;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.Lutron;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions;
using Sydefen.Utils.Sorting;
using Sydefen.Utils;
using Sydefen.Resources;
using System.IO;
using System.Xml.Serialization;

namespace Sydefen.Editors.Lutron
{
	public class LutronDeviceListEditorForm : DevExpress.XtraEditors.XtraForm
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
		private DevExpress.XtraEditors.SimpleButton btnOkay;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcInUse;
		private DevExpress.XtraBars.BarButtonItem btnHelp;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcSPID;

		// ID's of entries are used for screen update -> must be unique per entry
		private int _NextEntryID = 0;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
		/// <summary>
		/// Names that name generation is given to avoid; copied in from and back out through
		/// EditValue.
		/// </summary>
		private Sydefen.Definitions.Common.StringList _UnallowedNames = new StringList ();
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
		private DevExpress.XtraBars.BarButtonItem barButtonExport;
		private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEditComponentName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcComponentName;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcDeviceId;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcComponentNumber;
		private DevExpress.XtraTreeList.Columns.TreeListColumn tcComponentType;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditComponentNumber;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxCompoenntType;
		private DevExpress.XtraBars.BarButtonItem barButtonItemImport;
		/// <summary>
		/// Set only when a row is added or deleted; the cancel handler reads it to decide whether
		/// to ask about changes.
		/// </summary>
		private bool _Modified = false;
		private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditDeviceId;
		private SplashScreenManager splashScreenManager1 = new SplashScreenManager();
		/// <summary>
		/// Holds the clones made by the EditValue setter; Import matches against it, and grid edits
		/// do not change it.
		/// </summary>
		private LutronDeviceComponentList _LutronDevicesEntryList = new LutronDeviceComponentList ();

		
		/// <summary>
		/// The type combo offers only the button and LED texts; the unknown text can appear in a
		/// cell but cannot be picked again.
		/// </summary>
		public LutronDeviceListEditorForm()
		{
			InitializeComponent();
			repositoryItemComboBoxCompoenntType.Items.Clear ();
			repositoryItemComboBoxCompoenntType.Items.Add (GetComponentTypeString(ComponentTypes.PanelButton));
			repositoryItemComboBoxCompoenntType.Items.Add (GetComponentTypeString(ComponentTypes.PanelLED));
		}

		public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
		{
		}

		#region Properties

		public LutronDeviceComponentList EditValue
		{
			get
			{
				// Each read builds a fresh list from the current grid rows, so rows that fail
				// conversion are simply absent from it.
				LutronDeviceComponentList ssel = new LutronDeviceComponentList();
				TreeListToLutronComponentList (treeList1.Nodes, ssel);
				// A new StringList is filled rather than handing out _UnallowedNames, so the
				// caller and the form do not share one list.
				ssel.UnallowedNames = new StringList();
				if (_UnallowedNames != null)
					ssel.UnallowedNames.AddRange (_UnallowedNames);
				return ssel;
			}

			set
			{
				// A null value is ignored and leaves the grid and counter as they were.
				if (value != null)
				{
					_LutronDevicesEntryList.Clear();
					foreach (string key in value.Keys)
					{
						_LutronDevicesEntryList.Add (key, (LutronDeviceComponent)value[key].Clone());
						// Keys must parse as integers or Convert.ToInt32 throws; the counter only
						// rises from its current value, e.g. keys "3", "7", "5" with a counter of
						// 0 leave it at 7, then 8 after the loop.
						int intKey = Convert.ToInt32(key);
						if (intKey > _NextEntryID)				// unused entry ID
							_NextEntryID = intKey;
					}
					_NextEntryID++;
					LutronZoneListToTreeList (_LutronDevicesEntryList, treeList1);
					_UnallowedNames.Clear();
					if (value.UnallowedNames != null)
						_UnallowedNames.AddRange (value.UnallowedNames);
				}
			}
		}
		#endregion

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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, null, true, true);
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LutronDeviceListEditorForm));
			barManager1 = new DevExpress.XtraBars.BarManager(this.components);
			bar1 = new DevExpress.XtraBars.Bar();
			btnNew = new DevExpress.XtraBars.BarButtonItem();
			btnDelete = new DevExpress.XtraBars.BarButtonItem();
			btnHelp = new DevExpress.XtraBars.BarButtonItem();
			barButtonItemImport = new DevExpress.XtraBars.BarButtonItem();
			barButtonExport = new DevExpress.XtraBars.BarButtonItem();
			barDockControlTop = new DevExpress.XtraBars.BarDockControl();
			barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
			barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
			barDockControlRight = new DevExpress.XtraBars.BarDockControl();
			btnOkay = new DevExpress.XtraEditors.SimpleButton();
			btnCancel = new DevExpress.XtraEditors.SimpleButton();
			bar2 = new DevExpress.XtraBars.Bar();
			treeList1 = new DevExpress.XtraTreeList.TreeList();
			tcComponentName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			repositoryItemTextEditComponentName = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
			tcDeviceId = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			repositoryItemSpinEditDeviceId = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			tcComponentNumber = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			repositoryItemSpinEditComponentNumber = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
			tcComponentType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			repositoryItemComboBoxCompoenntType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
			repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			((System.ComponentModel.ISupportInitialize)(barManager1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(treeList1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(repositoryItemTextEditComponentName)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditDeviceId)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditComponentNumber)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(repositoryItemComboBoxCompoenntType)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox1)).BeginInit();
			SuspendLayout();
			// 
			// barManager1
			// 
			barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] { bar1 });
			barManager1.DockControls.Add(barDockControlTop);
			barManager1.DockControls.Add(barDockControlBottom);
			barManager1.DockControls.Add(barDockControlLeft);
			barManager1.DockControls.Add(barDockControlRight);
			barManager1.Form = this;
			barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { btnNew, btnDelete, btnHelp, barButtonExport, barButtonItemImport });
			barManager1.MainMenu = bar1;
			barManager1.MaxItemId = 8;
			// 
			// bar1
			// 
			bar1.BarName = "Custom 1";
			bar1.DockCol = 0;
			bar1.DockRow = 0;
			bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] { new DevExpress.XtraBars.LinkPersistInfo(btnNew), new DevExpress.XtraBars.LinkPersistInfo(btnDelete), new DevExpress.XtraBars.LinkPersistInfo(btnHelp), new DevExpress.XtraBars.LinkPersistInfo(barButtonItemImport), new DevExpress.XtraBars.LinkPersistInfo(barButtonExport) });
			bar1.OptionsBar.AllowQuickCustomization = false;
			bar1.OptionsBar.DisableCustomization = true;
			bar1.OptionsBar.DrawDragBorder = false;
			bar1.OptionsBar.MultiLine = true;
			bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(bar1, "bar1");
			// 
			// btnNew
			// 
			resources.ApplyResources(btnNew, "btnNew");
			btnNew.Id = 0;
			btnNew.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnNew.ImageOptions.Image")));
			btnNew.Name = "btnNew";
			btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnNew_ItemClick);
			// 
			// btnDelete
			// 
			resources.ApplyResources(btnDelete, "btnDelete");
			btnDelete.Id = 1;
			btnDelete.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnDelete.ImageOptions.Image")));
			btnDelete.Name = "btnDelete";
			btnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnDelete_ItemClick);
			// 
			// btnHelp
			// 
			resources.ApplyResources(btnHelp, "btnHelp");
			btnHelp.Id = 4;
			btnHelp.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("btnHelp.ImageOptions.Image")));
			btnHelp.Name = "btnHelp";
			btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
			btnHelp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(btnHelp_ItemClick);
			// 
			// barButtonItemImport
			// 
			resources.ApplyResources(barButtonItemImport, "barButtonItemImport");
			barButtonItemImport.Id = 7;
			barButtonItemImport.Name = "barButtonItemImport";
			barButtonItemImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItemImport_ItemClick);
			// 
			// barButtonExport
			// 
			resources.ApplyResources(barButtonExport, "barButtonExport");
			barButtonExport.Id = 6;
			barButtonExport.Name = "barButtonExport";
			barButtonExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(barButtonItem2_ItemClick);
			// 
			// barDockControlTop
			// 
			barDockControlTop.CausesValidation = false;
			resources.ApplyResources(barDockControlTop, "barDockControlTop");
			barDockControlTop.Manager = barManager1;
			// 
			// barDockControlBottom
			// 
			barDockControlBottom.CausesValidation = false;
			resources.ApplyResources(barDockControlBottom, "barDockControlBottom");
			barDockControlBottom.Manager = barManager1;
			// 
			// barDockControlLeft
			// 
			barDockControlLeft.CausesValidation = false;
			resources.ApplyResources(barDockControlLeft, "barDockControlLeft");
			barDockControlLeft.Manager = barManager1;
			// 
			// barDockControlRight
			// 
			barDockControlRight.CausesValidation = false;
			resources.ApplyResources(barDockControlRight, "barDockControlRight");
			barDockControlRight.Manager = barManager1;
			// 
			// btnOkay
			// 
			resources.ApplyResources(btnOkay, "btnOkay");
			btnOkay.DialogResult = System.Windows.Forms.DialogResult.OK;
			btnOkay.Name = "btnOkay";
			// 
			// btnCancel
			// 
			resources.ApplyResources(btnCancel, "btnCancel");
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Name = "btnCancel";
			btnCancel.Click += new System.EventHandler(btnCancel_Click);
			// 
			// bar2
			// 
			bar2.BarName = "Custom 2";
			bar2.DockCol = 0;
			bar2.DockRow = 1;
			bar2.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
			bar2.FloatLocation = new System.Drawing.Point(40, 184);
			resources.ApplyResources(bar2, "bar2");
			// 
			// treeList1
			// 
			resources.ApplyResources(treeList1, "treeList1");
			treeList1.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] { tcComponentName, tcDeviceId, tcComponentNumber, tcComponentType, tcInUse, tcSPID, tlcID });
			treeList1.Cursor = System.Windows.Forms.Cursors.Default;
			treeList1.Name = "treeList1";
			treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] { repositoryItemTextEditComponentName, repositoryItemSpinEditDeviceId, repositoryItemSpinEditComponentNumber, repositoryItemComboBoxCompoenntType });
			treeList1.ShowingEditor += new System.ComponentModel.CancelEventHandler(treeList1_ShowingEditor);
			// 
			// tcComponentName
			// 
			resources.ApplyResources(tcComponentName, "tcComponentName");
			tcComponentName.ColumnEdit = repositoryItemTextEditComponentName;
			tcComponentName.FieldName = "Component Name";
			tcComponentName.Name = "tcComponentName";
			// 
			// repositoryItemTextEditComponentName
			// 
			repositoryItemTextEditComponentName.Name = "repositoryItemTextEditComponentName";
			repositoryItemTextEditComponentName.Validating += new System.ComponentModel.CancelEventHandler(repositoryItemTextEditComponentName_Validating);
			// 
			// tcDeviceId
			// 
			resources.ApplyResources(tcDeviceId, "tcDeviceId");
			tcDeviceId.ColumnEdit = repositoryItemSpinEditDeviceId;
			tcDeviceId.FieldName = "Device Id";
			tcDeviceId.Name = "tcDeviceId";
			// 
			// repositoryItemSpinEditDeviceId
			// 
			resources.ApplyResources(repositoryItemSpinEditDeviceId, "repositoryItemSpinEditDeviceId");
			repositoryItemSpinEditDeviceId.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
			repositoryItemSpinEditDeviceId.Name = "repositoryItemSpinEditDeviceId";
			// 
			// tcComponentNumber
			// 
			resources.ApplyResources(tcComponentNumber, "tcComponentNumber");
			tcComponentNumber.ColumnEdit = repositoryItemSpinEditComponentNumber;
			tcComponentNumber.FieldName = "Component Number";
			tcComponentNumber.Name = "tcComponentNumber";
			// 
			// repositoryItemSpinEditComponentNumber
			// 
			resources.ApplyResources(repositoryItemSpinEditComponentNumber, "repositoryItemSpinEditComponentNumber");
			repositoryItemSpinEditComponentNumber.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton() });
			repositoryItemSpinEditComponentNumber.Name = "repositoryItemSpinEditComponentNumber";
			// 
			// tcComponentType
			// 
			resources.ApplyResources(tcComponentType, "tcComponentType");
			tcComponentType.ColumnEdit = repositoryItemComboBoxCompoenntType;
			tcComponentType.FieldName = "Component Type";
			tcComponentType.Name = "tcComponentType";
			// 
			// repositoryItemComboBoxCompoenntType
			// 
			resources.ApplyResources(repositoryItemComboBoxCompoenntType, "repositoryItemComboBoxCompoenntType");
			repositoryItemComboBoxCompoenntType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBoxCompoenntType.Buttons")))) });
			repositoryItemComboBoxCompoenntType.Name = "repositoryItemComboBoxCompoenntType";
			// 
			// tcInUse
			// 
			resources.ApplyResources(tcInUse, "tcInUse");
			tcInUse.FieldName = "treeListColumn1";
			tcInUse.Name = "tcInUse";
			tcInUse.OptionsColumn.AllowMove = false;
			tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
			tcInUse.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcSPID
			// 
			resources.ApplyResources(tcSPID, "tcSPID");
			tcSPID.FieldName = "SPID";
			tcSPID.Name = "tcSPID";
			tcSPID.OptionsColumn.AllowMove = false;
			tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
			tcSPID.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tlcID
			// 
			resources.ApplyResources(tlcID, "tlcID");
			tlcID.FieldName = "ID";
			tlcID.Name = "tlcID";
			tlcID.OptionsColumn.AllowMove = false;
			tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
			tlcID.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(repositoryItemComboBox1, "repositoryItemComboBox1");
			repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox1.Buttons")))) });
			repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			repositoryItemComboBox1.EditValueChanged += new System.EventHandler(repositoryItemComboBox1_EditValueChanged);
			// 
			// LutronDeviceListEditorForm
			// 
			resources.ApplyResources(this, "$this");
			Controls.Add(btnOkay);
			Controls.Add(treeList1);
			Controls.Add(btnCancel);
			Controls.Add(barDockControlLeft);
			Controls.Add(barDockControlRight);
			Controls.Add(barDockControlBottom);
			Controls.Add(barDockControlTop);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			Name = "LutronDeviceListEditorForm";
			((System.ComponentModel.ISupportInitialize)(barManager1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(treeList1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(repositoryItemTextEditComponentName)).EndInit();
			((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditDeviceId)).EndInit();
			((System.ComponentModel.ISupportInitialize)(repositoryItemSpinEditComponentNumber)).EndInit();
			((System.ComponentModel.ISupportInitialize)(repositoryItemComboBoxCompoenntType)).EndInit();
			((System.ComponentModel.ISupportInitialize)(repositoryItemComboBox1)).EndInit();
			ResumeLayout(false);
			PerformLayout();

		}
		#endregion

		#region Button events

		private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				// Commits any open cell edit first so the generated name takes the latest typed
				// names into account.
				this.treeList1.PostEditor();
				string sChannelName = EditorUtils.GenerateChannelName (treeList1, tcComponentName.AbsoluteIndex, "", InvisibleRes.LUTRON_COMPONENT_NAME_BASE, _UnallowedNames, "000");
				int device = -1;
				int number = -1;
				ComponentTypes type = ComponentTypes.Unknown;
				// Copies device, number and type from the focused row; with no focused row or a
				// value that will not convert, the catch keeps -1 and Unknown, so the new row gets
				// device -1 and number 0.
				try
				{
					TreeListNode newLastNode = this.treeList1.FocusedNode;
					device = Convert.ToInt16(newLastNode.GetValue(tcDeviceId.AbsoluteIndex));
					number = Convert.ToInt16(newLastNode.GetValue(tcComponentNumber.AbsoluteIndex));
					type = GetComponentTypeEnum(Convert.ToString(newLastNode.GetValue(tcComponentType.AbsoluteIndex)));
				}
				catch
				{
				}
				bool bInUse = false;
				// Values must follow the column order; e.g. a focused row with device 4, number 2
				// gives a new row with device 4, number 3, the same type, not in use, a fresh SPID
				// and the next ID.
				TreeListNode tlNode = treeList1.AppendNode (new object[] {sChannelName, device, number+1, GetComponentTypeString (type), bInUse, new SharedPropertyID(), _NextEntryID }, null);
				// Advancing after each use keeps row IDs unique within the grid.
				_NextEntryID++;
				this.treeList1.FocusedNode = tlNode;
				_Modified = true;
			}
			catch (Exception ex)
			{
				MsgBoxes.Error (ex.Message);
				SimpleTrace.Error (ex.ToString());
			}
		}
		
		private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			try
			{
				if (treeList1.FocusedNode != null)
				{
					this.treeList1.Nodes.Remove (treeList1.FocusedNode);
					_Modified = true;
				}
			}
			catch (Exception ex)
			{
				MsgBoxes.Error (ex.Message);
				SimpleTrace.Error (ex.ToString());
			}
		}

		/// <summary>
		/// Reads only the nodes passed in, not their children, and keys each component by its ID as
		/// text; a row whose cell fails to convert or cast is traced and skipped.
		/// </summary>
		public void TreeListToLutronComponentList (TreeListNodes nodes, LutronDeviceComponentList ssel)
		{
			foreach  (TreeListNode tlNode in nodes)
			{
					LutronDeviceComponent zone = new LutronDeviceComponent();
					try
					{
						zone.Name = Convert.ToString (tlNode.GetValue(tcComponentName.AbsoluteIndex));
						zone.DeviceId = Convert.ToInt32 (tlNode.GetValue(tcDeviceId.AbsoluteIndex));
						zone.ComponentNumber = Convert.ToInt32 (tlNode.GetValue(tcComponentNumber.AbsoluteIndex));
						zone.ComponentType = GetComponentTypeEnum (Convert.ToString (tlNode.GetValue(tcComponentType.AbsoluteIndex)));
						// These casts require the cells to hold a SharedPropertyID and a boxed int
						// exactly, as written by the two append paths.
						zone.SPID = (SharedPropertyID)tlNode.GetValue(tcSPID.AbsoluteIndex);
						zone.ID = (int)(tlNode.GetValue(tlcID.AbsoluteIndex));
						ssel.Add (zone.ID.ToString(), zone);
					}
					catch (Exception ex)
					{
						SimpleTrace.Error (ex.ToString());
					}
			}
		}

		public void LutronZoneListToTreeList (LutronDeviceComponentList ssel, TreeList tl)
		{
			// Clearing first makes this a full replacement of the grid, not a merge.
			treeList1.Nodes.Clear ();
			treeList1.SuspendLayout ();
			ArrayList arrayList = new ArrayList ();

			// keys are ints as strings!! sort manually
			foreach (string key in ssel.Keys)
			{
				LutronDeviceComponent zone = ssel[key];
				arrayList.Add (zone);
			}
      
			// Order comes from CompareStringsWithDigits applied to the components themselves, not
			// from the dictionary's key order.
			IComparer myComparer = new CompareStringsWithDigits ();
			arrayList.Sort (myComparer);

			for (int index=0; index < arrayList.Count; index++)
			{
				LutronDeviceComponent zone = (LutronDeviceComponent)arrayList[index];
				// Parent -1 appends at root level; the value order must match the column order
				// read back by TreeListToLutronComponentList.
				treeList1.AppendNode (new object[] { zone.Name,
											   zone.DeviceId,
											   zone.ComponentNumber,
											   GetComponentTypeString(zone.ComponentType), 
											   zone.GetInUse(),
											   zone.SPID,
											   zone.ID }, -1);
				}
			treeList1.ResumeLayout ();
			treeList1.Refresh ();
		}


		/// <summary>
		/// Any value other than PanelButton or PanelLED, including Unknown, maps to the unknown
		/// resource text.
		/// </summary>
		private string GetComponentTypeString (ComponentTypes dataDirection)
		{
			string sDirection = string.Empty;
			switch (dataDirection)
			{
				case ComponentTypes.PanelButton:
					sDirection = InvisibleRes.ENUM_LUTRON_COMPONENTTYPE_PANELBUTTON;
					break;
				case ComponentTypes.PanelLED:
					sDirection = InvisibleRes.ENUM_LUTRON_COMPONENTTYPE_PANELLED;
					break;
				case ComponentTypes.Unknown:
				default:
					sDirection = InvisibleRes.ENUM_LUTRON_COMPONENTTYPE_UNKNOWN;
					break;
			}
			return sDirection;
		}

		
		/// <summary>
		/// Reverse of GetComponentTypeString; text matching none of the three resources, null
		/// included, yields Unknown.
		/// </summary>
		private ComponentTypes GetComponentTypeEnum (string sValue)
		{
			ComponentTypes type = ComponentTypes.Unknown;
			if (sValue == InvisibleRes.ENUM_LUTRON_COMPONENTTYPE_PANELBUTTON)
			{
				type =  ComponentTypes.PanelButton;
			}
			else if (sValue == InvisibleRes.ENUM_LUTRON_COMPONENTTYPE_PANELLED)
			{
				type =  ComponentTypes.PanelLED;
			}
      else if (sValue == InvisibleRes.ENUM_LUTRON_COMPONENTTYPE_UNKNOWN)
			{
				type =  ComponentTypes.Unknown;
			}
			return type;
		}
		#endregion

		/// <summary>
		/// Assigning DialogResult closes the modal form; after changes, a Yes answer returns Cancel
		/// and any other answer returns OK, so the caller reads the edited list.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (_Modified)
				{
					DialogResult res = DataChanged.CheckYesNo (this);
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
				MsgBoxes.Error (ex.Message);
				SimpleTrace.Error (ex.ToString());
			}
		}

		private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
		{
			TreeListNode tlNode = treeList1.FocusedNode;
			int iIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
		}

		private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
		}

		private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Import ();
		}


		private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Export ();
		}

		/// <summary>
		/// Exports what the grid shows, not _LutronDevicesEntryList, serialized as a
		/// LutronDeviceComponentList.
		/// </summary>
		private void Export ()
		{
			SaveFileDialog saveFileDialog = new SaveFileDialog();
			saveFileDialog.Filter = "XML files |*.xml|All files (*.*)|*.*" ;
			saveFileDialog.DefaultExt = "xml";
      
			if (saveFileDialog.ShowDialog()==DialogResult.OK)
			{
				LutronDeviceComponentList ssel = new LutronDeviceComponentList();
				TreeListToLutronComponentList (treeList1.Nodes, ssel);

				TextWriter writer = null;
				try
				{
					writer = new StreamWriter(saveFileDialog.FileName);
					XmlSerializer serializer = new XmlSerializer(ssel.GetType());
					serializer.Serialize(writer, ssel);
				}
				catch (Exception ex)
				{
					MsgBoxes.Error (ex.ToString());
					SimpleTrace.Error ("Lutron Channel Editor: Error exporting channels/events." + ex.ToString());

				}
				finally
				{
					// Closing in finally releases the file even when serializing throws.
					if (writer != null)
						writer.Close();
				}
			}
		}

		private void Import ()
		{
			TextReader reader = null;
			OpenFileDialog openFileDialog1 = new OpenFileDialog();
			LutronDeviceComponentList list = new LutronDeviceComponentList();
			openFileDialog1.Filter = "XML files |*.xml|All files (*.*)|*.*" ;
			openFileDialog1.DefaultExt = "xml";
					
			if(openFileDialog1.ShowDialog() == DialogResult.OK)
			{	
				try
				{
					reader = new StreamReader(openFileDialog1.FileName);
                
					// deserialize our tables.
					XmlSerializer serializer = new XmlSerializer(list.GetType());
					list = (LutronDeviceComponentList)serializer.Deserialize(reader);
					// The counter restarts above the imported IDs and the IDs of the current list,
					// so matched rows below can reuse their old IDs without meeting a fresh one.
					_NextEntryID = 1;
					// Existing entries already matched, so each old SPID and ID goes to at most
					// one imported entry.
					ArrayList usedEntries = new ArrayList ();

					// E.g. imported IDs 2 and 9 with existing IDs 1 to 5 leave the counter at 10.
					foreach (LutronDeviceComponent comp in list.Values)
					{
						if (comp.ID>=_NextEntryID)
							_NextEntryID = comp.ID+1;
					}
					foreach (LutronDeviceComponent comp in _LutronDevicesEntryList.Values)
					{
						if (comp.ID>=_NextEntryID)
							_NextEntryID = comp.ID+1;
					}

					// Find the corresponding entry in the current list and keep its SPID and ID
					foreach (LutronDeviceComponent compData in list.Values)
					{
						// Find corresponding entry in current list

						LutronDeviceComponent compEntry = null;
						// E.g. existing A (device 1, number 1, ID 4) and two imported entries with
						// device 1, number 1: the first takes A's SPID and ID 4, the second gets a
						// new SPID and ID 10.
						foreach (LutronDeviceComponent compExisting in _LutronDevicesEntryList.Values)
						{
							// Existing and imported entries are matched on device id plus
							// component number only; the first match not yet taken wins, so the
							// imported entry keeps that entry's SPID and ID.
							if (compData.DeviceId==compExisting.DeviceId && compData.ComponentNumber==compExisting.ComponentNumber && !usedEntries.Contains (compExisting))
							{
								compEntry = compExisting;
								break;
							}
						}

						if (compEntry != null)
						{
							// Use old SPID
							usedEntries.Add (compEntry);
							compData.SetSPID (compEntry.GetSPID());
							compData.ID = compEntry.ID;
						}
						else
						{
							compData.SetSPID (new SharedPropertyID());
							compData.ID = _NextEntryID++;
						}
					}
					// The grid is replaced by the imported list; current rows with no counterpart
					// in the file disappear.
					this.LutronZoneListToTreeList (list, treeList1);
				}
				catch(Exception ex)
				{
					// Failures are only traced; if reading or deserializing throws, the grid is
					// left as it was.
					SimpleTrace.Error ("Lutron Channel Editor - Error importing channels: " + ex.Message);
				}
				finally
				{
					if (reader != null)
						reader.Close();
				}
        			}
        		
		}
		/// <summary>
		/// Handles validating when the user changes the name of the component
		/// generate a unique name if required
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void repositoryItemTextEditComponentName_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				// Passes the typed name to GenerateChannelName and writes its result back before
				// the edit is accepted.
				string sName = (string)((TextEdit)sender).EditValue;
				((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName (treeList1, tcComponentName.AbsoluteIndex, sName, InvisibleRes.LUTRON_COMPONENT_NAME_BASE, _UnallowedNames, "000");
			}
			catch (Exception ex)
			{
				SimpleTrace.Error (ex.ToString());
			}
		}

		/// <summary>
		/// Import handler wired to the toolbar's import button.
		/// </summary>
		private void barButtonItemImport_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
		{
			Import ();
		}




  }
  
}
