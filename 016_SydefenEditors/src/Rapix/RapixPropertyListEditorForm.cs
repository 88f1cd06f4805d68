/*
 * Shows a dialog for editing a list of RAPIX property channels in a DevExpress tree list. Callers
 * load the list through the EditValue setter and read the edited result back through its getter.
 * The setter clones the incoming entries, remembers which network ID each property number had and
 * works out the next free ID. It then fills the tree with RapixPropertyListToTreeList. The toolbar
 * can replace the tree contents with properties fetched live from a RAPIX server or read from a
 * text file. Both sources go through ImportToTreelist, which keeps the earlier IDs for property
 * numbers it has already seen.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraSplashScreen;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Components.Resources;
using Sydefen.ComponentUtils.Rapix;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Rapix;
using Sydefen.ProgressBar;
using Sydefen.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Sydefen.Editors.Rapix
{
	/// <summary>
	/// Modal editor form; OK and Cancel return through DialogResult, and the tree, not the cloned
	/// list, holds the edited state.
	/// </summary>
	public class RapixPropertyListEditorForm : XtraForm
	{
		private IContainer components;
		private BarManager barManager1;
		private BarDockControl barDockControlTop;
		private BarDockControl barDockControlBottom;
		private BarDockControl barDockControlLeft;
		private BarDockControl barDockControlRight;
		private Bar bar1;
		private BarButtonItem btnNew;
		private BarButtonItem btnDelete;
		private Bar bar2;
		private TreeList treeList1;
		private RepositoryItemTextEdit repositoryItemTextEdit1;
		private SimpleButton btnOkay;
		private SimpleButton btnCancel;
		private TreeListColumn tcName;
		private TreeListColumn tcInUse;
		private BarButtonItem btnHelp;
		private TreeListColumn tcSPID;
		private TreeListColumn tlcID;
		private TreeListColumn tcAddress;
		private TreeListColumn tcFunction;
		private RepositoryItemComboBox repositoryItemComboBox1;
		private BarButtonItem barButtonItem1;
		private BarButtonItem barButtonItem2;
		private TreeListColumn tcLightName;
		private RepositoryItemTextEdit repositoryItemTextEdit2;
		private TreeListColumn tcLightNumber;
		private RepositoryItemTextEdit repositoryItemTextEdit3;
		private TreeListColumn tcRapixName;
		private TreeListColumn tcRapixId;
		private SplashScreenManager splashScreenManager1;
		private BarButtonItem barButtonItem3;

		/// <summary>
		/// One past the highest numeric key loaded so far; imports take new IDs from here and then
		/// increment it.
		/// </summary>
		private int _NextEntryID;
		private Sydefen.Definitions.Rapix.RapixServerData _ServerData;
		private bool _Modified;
		/// <summary>
		/// Names passed to the name generator as ones it must not produce; they are copied in and
		/// out through EditValue.
		/// </summary>
		private Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();

		/// <summary>
		/// Maps each RAPIX property number to the channel ID it had when loaded, so a re-import
		/// keeps existing IDs; if two channels share a property number, the first one's ID wins.
		/// </summary>
		Dictionary<int, int> _PropertyIdToNetIdMapping = new Dictionary<int, int>();

		/// <summary>
		/// Holds clones of the loaded channels so edits in the tree do not touch the caller's
		/// objects.
		/// </summary>
		private Sydefen.Definitions.Rapix.RapixPropertyChannelList _RapixPropertyEntryList = new Sydefen.Definitions.Rapix.RapixPropertyChannelList();
		public RapixPropertyListEditorForm()
		{
			InitializeComponent();
		}

		public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The getter builds a fresh list from the current tree rows and carries over the server
		/// data and a copy of the unallowed names.
		/// </summary>
		public Sydefen.Definitions.Rapix.RapixPropertyChannelList EditValue
		{
			get
			{
				Sydefen.Definitions.Rapix.RapixPropertyChannelList result = new Sydefen.Definitions.Rapix.RapixPropertyChannelList();
				TreeListToRapixPropertyList(treeList1.Nodes, result);
				result.ServerData = this._ServerData;
				result.UnallowedNames = new Sydefen.Definitions.Common.StringList();
				if (this._UnallowedNames != null)
                {
					result.UnallowedNames.AddRange(this._UnallowedNames);
				}
				return result;
			}
			set
			{
				// A null value is ignored and leaves the form unchanged.
				if (value != null)
				{
					_PropertyIdToNetIdMapping.Clear();
					foreach (RapixPropertyChannel rapixPropertyChannel in value.Values)
					{
						if (_PropertyIdToNetIdMapping.ContainsKey(rapixPropertyChannel.PropertyId) == false)
						{
							_PropertyIdToNetIdMapping.Add(rapixPropertyChannel.PropertyId, rapixPropertyChannel.ID);
						}
					}

					this._RapixPropertyEntryList.Clear();
					this._RapixPropertyEntryList.ServerData = value.ServerData;
					this._ServerData = value.ServerData;
					// Every key must parse as an integer, or Convert.ToInt32 throws; the maximum
					// is compared against the current _NextEntryID, which is never reset here.
					foreach (string key in value.Keys)
					{
						this._RapixPropertyEntryList.Add(key, (Sydefen.Definitions.Rapix.RapixPropertyChannel)value[key].Clone());
						int num = Convert.ToInt32(key);
						if (num > this._NextEntryID)
						{
							this._NextEntryID = num;
						}
					}
					// Example: keys "3" and "7" with _NextEntryID at 0 give a maximum of 7, so the
					// next new entry gets ID 8.
					this._NextEntryID++;
					this.RapixPropertyListToTreeList(this._RapixPropertyEntryList, this.treeList1);
					this._UnallowedNames.Clear();
					if (value.UnallowedNames != null)
					{
						this._UnallowedNames.AddRange(value.UnallowedNames);
					}
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// btnNew, btnDelete and btnHelp are set to never show; barButtonItem1 starts the live
		/// server import and barButtonItem3 starts the file import.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(RapixPropertyListEditorForm));
			this.splashScreenManager1 = new SplashScreenManager(this, typeof(WaitForm1), true, true);
			this.barManager1 = new BarManager(this.components);
			this.bar1 = new Bar();
			this.btnHelp = new BarButtonItem();
			this.barButtonItem1 = new BarButtonItem();
			this.barButtonItem3 = new BarButtonItem();
			this.barDockControlTop = new BarDockControl();
			this.barDockControlBottom = new BarDockControl();
			this.barDockControlLeft = new BarDockControl();
			this.barDockControlRight = new BarDockControl();
			this.btnNew = new BarButtonItem();
			this.btnDelete = new BarButtonItem();
			this.barButtonItem2 = new BarButtonItem();
			this.btnOkay = new SimpleButton();
			this.btnCancel = new SimpleButton();
			this.bar2 = new Bar();
			this.treeList1 = new TreeList();
			this.tcName = new TreeListColumn();
			this.tcRapixName = new TreeListColumn();
			this.repositoryItemTextEdit1 = new RepositoryItemTextEdit();
			this.tcRapixId = new TreeListColumn();
			this.repositoryItemTextEdit2 = new RepositoryItemTextEdit();
			this.tcInUse = new TreeListColumn();
			this.tcSPID = new TreeListColumn();
			this.tlcID = new TreeListColumn();
			this.repositoryItemTextEdit3 = new RepositoryItemTextEdit();
			this.repositoryItemComboBox1 = new RepositoryItemComboBox();
			((ISupportInitialize)this.barManager1).BeginInit();
			((ISupportInitialize)this.treeList1).BeginInit();
			((ISupportInitialize)this.repositoryItemTextEdit1).BeginInit();
			((ISupportInitialize)this.repositoryItemTextEdit2).BeginInit();
			((ISupportInitialize)this.repositoryItemTextEdit3).BeginInit();
			((ISupportInitialize)this.repositoryItemComboBox1).BeginInit();
			this.SuspendLayout();
			// 
			// barManager1
			// 
			this.barManager1.Bars.AddRange(new Bar[] { this.bar1 });
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new BarItem[] { this.btnNew, this.btnDelete, this.btnHelp, this.barButtonItem1, this.barButtonItem2, this.barButtonItem3 });
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 8;
			// 
			// bar1
			// 
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new LinkPersistInfo[] {
				new LinkPersistInfo(this.btnHelp),
				new LinkPersistInfo(this.barButtonItem1),
				new LinkPersistInfo(this.barButtonItem3)});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			resources.ApplyResources(this.bar1, "bar1");
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Id = 4;
			this.btnHelp.ImageOptions.Image = (Image)resources.GetObject("btnHelp.ImageOptions.Image");
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Visibility = BarItemVisibility.Never;
			this.btnHelp.ItemClick += new ItemClickEventHandler(this.btnHelp_ItemClick);
			// 
			// barButtonItem1
			// 
			resources.ApplyResources(this.barButtonItem1, "barButtonItem1");
			this.barButtonItem1.Id = 5;
			this.barButtonItem1.Name = "barButtonItem1";
			this.barButtonItem1.ItemClick += new ItemClickEventHandler(this.barButtonItem1_ItemClick);
			// 
			// barButtonItem3
			// 
			resources.ApplyResources(this.barButtonItem3, "barButtonItem3");
			this.barButtonItem3.Id = 7;
			this.barButtonItem3.Name = "barButtonItem3";
			this.barButtonItem3.ItemClick += new ItemClickEventHandler(this.barButtonItem3_ItemClick);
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
			this.btnNew.ImageOptions.Image = (Image)resources.GetObject("btnNew.ImageOptions.Image");
			this.btnNew.Name = "btnNew";
			this.btnNew.Visibility = BarItemVisibility.Never;
			this.btnNew.ItemClick += new ItemClickEventHandler(this.btnNew_ItemClick);
			// 
			// btnDelete
			// 
			resources.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Id = 1;
			this.btnDelete.ImageOptions.Image = (Image)resources.GetObject("btnDelete.ImageOptions.Image");
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Visibility = BarItemVisibility.Never;
			this.btnDelete.ItemClick += new ItemClickEventHandler(this.btnDelete_ItemClick);
			// 
			// barButtonItem2
			// 
			resources.ApplyResources(this.barButtonItem2, "barButtonItem2");
			this.barButtonItem2.Id = 6;
			this.barButtonItem2.Name = "barButtonItem2";
			// 
			// btnOkay
			// 
			resources.ApplyResources(this.btnOkay, "btnOkay");
			this.btnOkay.DialogResult = DialogResult.OK;
			this.btnOkay.Name = "btnOkay";
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			// 
			// bar2
			// 
			this.bar2.BarName = "Custom 2";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 1;
			this.bar2.DockStyle = BarDockStyle.Top;
			this.bar2.FloatLocation = new Point(40, 184);
			resources.ApplyResources(this.bar2, "bar2");
			// 
			// treeList1
			// 
			resources.ApplyResources(this.treeList1, "treeList1");
			this.treeList1.Columns.AddRange(new TreeListColumn[] { this.tcName, this.tcRapixName, this.tcRapixId, this.tcInUse, this.tcSPID, this.tlcID });
			this.treeList1.Cursor = Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.RepositoryItems.AddRange(new RepositoryItem[] { this.repositoryItemTextEdit1, this.repositoryItemTextEdit2, this.repositoryItemTextEdit3 });
			this.treeList1.ShowingEditor += new CancelEventHandler(this.treeList1_ShowingEditor);
			// 
			// tcName
			// 
			resources.ApplyResources(this.tcName, "tcName");
			this.tcName.FieldName = "treeListColumn1";
			this.tcName.Name = "tcName";
			this.tcName.OptionsColumn.AllowEdit = false;
			this.tcName.OptionsColumn.AllowMove = false;
			this.tcName.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcName.OptionsColumn.ReadOnly = true;
			this.tcName.OptionsColumn.ShowInCustomizationForm = false;
			// 
			// tcRapixName
			// 
			resources.ApplyResources(this.tcRapixName, "tcRapixName");
			this.tcRapixName.ColumnEdit = this.repositoryItemTextEdit1;
			this.tcRapixName.FieldName = "Name";
			this.tcRapixName.Name = "tcRapixName";
			this.tcRapixName.OptionsColumn.AllowEdit = false;
			this.tcRapixName.OptionsColumn.ReadOnly = true;
			// 
			// repositoryItemTextEdit1
			// 
			resources.ApplyResources(this.repositoryItemTextEdit1, "repositoryItemTextEdit1");
			this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
			this.repositoryItemTextEdit1.ReadOnly = true;
			this.repositoryItemTextEdit1.ValidateOnEnterKey = true;
			this.repositoryItemTextEdit1.Validating += new CancelEventHandler(this.repositoryItemTextEdit1_Validating);
			// 
			// tcRapixId
			// 
			resources.ApplyResources(this.tcRapixId, "tcRapixId");
			this.tcRapixId.ColumnEdit = this.repositoryItemTextEdit2;
			this.tcRapixId.FieldName = "Rapix ID";
			this.tcRapixId.Name = "tcRapixId";
			this.tcRapixId.OptionsColumn.AllowEdit = false;
			this.tcRapixId.OptionsColumn.ReadOnly = true;
			// 
			// repositoryItemTextEdit2
			// 
			resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
			this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
			this.repositoryItemTextEdit2.ReadOnly = true;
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
			// repositoryItemTextEdit3
			// 
			resources.ApplyResources(this.repositoryItemTextEdit3, "repositoryItemTextEdit3");
			this.repositoryItemTextEdit3.Name = "repositoryItemTextEdit3";
			this.repositoryItemTextEdit3.ReadOnly = true;
			// 
			// repositoryItemComboBox1
			// 
			resources.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new EditorButton[] {
				new EditorButton((ButtonPredefines)resources.GetObject("repositoryItemComboBox1.Buttons"))});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = TextEditStyles.HideTextEditor;
			this.repositoryItemComboBox1.EditValueChanged += new EventHandler(this.repositoryItemComboBox1_EditValueChanged);
			// 
			// RapixPropertyListEditorForm
			// 
			resources.ApplyResources(this, "$this");
			this.Controls.Add(this.btnOkay);
			this.Controls.Add(this.treeList1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.barDockControlLeft);
			this.Controls.Add(this.barDockControlRight);
			this.Controls.Add(this.barDockControlBottom);
			this.Controls.Add(this.barDockControlTop);
			this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			this.Name = "RapixPropertyListEditorForm";
			this.ShowInTaskbar = false;
			((ISupportInitialize)this.barManager1).EndInit();
			((ISupportInitialize)this.treeList1).EndInit();
			((ISupportInitialize)this.repositoryItemTextEdit1).EndInit();
			((ISupportInitialize)this.repositoryItemTextEdit2).EndInit();
			((ISupportInitialize)this.repositoryItemTextEdit3).EndInit();
			((ISupportInitialize)this.repositoryItemComboBox1).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Intentionally left empty
		}

		/// <summary>
		/// Removing the focused top-level row marks the form as modified, which makes Cancel ask
		/// before it discards anything.
		/// </summary>
		private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				if (this.treeList1.FocusedNode != null)
				{
					this.treeList1.Nodes.Remove(this.treeList1.FocusedNode);
					this._Modified = true;
				}
			}
			catch (Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Reads each top-level node by column index into a new channel keyed by its ID string; a
		/// node whose values fail a cast or conversion is logged and skipped, not added.
		/// </summary>
		public void TreeListToRapixPropertyList(TreeListNodes nodes, Sydefen.Definitions.Rapix.RapixPropertyChannelList ssel)
		{
			foreach (TreeListNode node in nodes)
			{
				Sydefen.Definitions.Rapix.RapixPropertyChannel result = new Sydefen.Definitions.Rapix.RapixPropertyChannel();
				try
				{
					result.Name = (string)node.GetValue(this.tcName.AbsoluteIndex);
					result.RapixName = Convert.ToString(node.GetValue(this.tcRapixName.AbsoluteIndex));
					// Convert.ToUInt16 throws for values outside 0 to 65535, so such a row is
					// dropped.
					result.PropertyId = (int)Convert.ToUInt16(node.GetValue(this.tcRapixId.AbsoluteIndex));
					result.SPID = (Sydefen.Definitions.IDs.SharedPropertyID)node.GetValue(this.tcSPID.AbsoluteIndex);

					// Unboxing cast: the stored value must be a boxed int, as
					// RapixPropertyListToTreeList writes it.
					result.ID = (int)node.GetValue(this.tlcID.AbsoluteIndex);
					ssel.Add(result.ID.ToString(), result);
				}
				catch (Exception e)
				{
					Sydefen.Definitions.SimpleTrace.Error(e.ToString());
				}
			}
		}

		/// <summary>
		/// Always clears and fills treeList1, sorting the channels with CompareStringsWithDigits,
		/// whatever tree is passed in.
		/// </summary>
		public void RapixPropertyListToTreeList(Sydefen.Definitions.Rapix.RapixPropertyChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
		{
			this.treeList1.Nodes.Clear();
			this.treeList1.SuspendLayout();
			ArrayList arrayList = new ArrayList();
			foreach (string key in ssel.Keys)
			{
				Sydefen.Definitions.Rapix.RapixPropertyChannel o = ssel[key];
				arrayList.Add(o);
			}
			IComparer comparer = new CompareStringsWithDigits();
			arrayList.Sort(comparer);
			for (int i = 0; i < arrayList.Count; i++)
			{
				Sydefen.Definitions.Rapix.RapixPropertyChannel rapixPropertyChannel = (Sydefen.Definitions.Rapix.RapixPropertyChannel)arrayList[i];
				// Value order must match the column order given to treeList1.Columns: name, RAPIX
				// name, property ID, in-use, SPID, ID.
				this.treeList1.AppendNode(new object[]
				{
					rapixPropertyChannel.Name,
					rapixPropertyChannel.RapixName,
					rapixPropertyChannel.PropertyId,
					rapixPropertyChannel.GetInUse(),
					rapixPropertyChannel.SPID,
					rapixPropertyChannel.ID
				}, -1);
			}
			this.treeList1.ResumeLayout();
			this.treeList1.Refresh();
		}

		/// <summary>
		/// When there are unsaved changes, a Yes answer discards them by returning Cancel, and any
		/// other answer returns OK so the caller keeps the edits.
		/// </summary>
		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (this._Modified)
				{
					DialogResult dialogResult = DataChanged.CheckYesNo(this);
					if (dialogResult == DialogResult.Yes)
					{
						base.DialogResult = DialogResult.Cancel;
					}
					else
					{
						base.DialogResult = DialogResult.OK;
					}
				}
				else
				{
					base.DialogResult = DialogResult.Cancel;
				}
			}
			catch (Exception ex)
			{
				MsgBoxes.Error(ex.Message);
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Replaces the typed text with a name from EditorUtils.GenerateChannelName, which is given
		/// the name column, the channel name base, the unallowed names and the "000" pattern; if it
		/// fails, only a trace entry is written and the typed value stays.
		/// </summary>
		private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
		{
			try
			{
				string editValue = (string)((TextEdit)sender).EditValue;
				((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, editValue, InvisibleRes.DIGITALSTROM_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
		{
			TreeListNode focusedNode = this.treeList1.FocusedNode;
			int absoluteIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
		}

		private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
		{
			// Intentionally left empty
		}

		private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
		{
			List<RapixOperatingProperty> properties = ImportOperatingPropertiesFromRapix();
			ImportToTreelist(properties);
		}

		/// <summary>
		/// Creates the wrapper, opens the configured server and logs in with the stored
		/// credentials, returning null after an error message if any of these steps fails. It then
		/// fetches the operating property list behind a wait form and saves the raw JSON to the
		/// export folder.
		/// </summary>
		private List<RapixOperatingProperty> ImportOperatingPropertiesFromRapix()
		{
			List<RapixOperatingProperty> properties = null;
			String jsonResults;
			String xmlResults;
			string errorMsg;
			bool res;
			RapixWrapper rapix = new RapixWrapper(5000, out res, out errorMsg);
			if (!res)
			{
				Sydefen.Utils.MsgBoxes.Error("Error creating RAPIX device:" + errorMsg);
				Sydefen.Definitions.SimpleTrace.Error("Error creating RAPIX device:" + errorMsg);
				return null;
			}

            if (!rapix.Open(_ServerData.Server))
            {
				Sydefen.Utils.MsgBoxes.Error(VisualRes.RAPIX_CONNECTION_ERROR);
				return null;
			}

			string lastErrorReturn;
			string user = _ServerData.User;
			string password = _ServerData.Password;
            if (!rapix.System_Login(out xmlResults, out jsonResults, user, password, true, out lastErrorReturn))
			{
				Sydefen.Utils.MsgBoxes.Error(VisualRes.RAPIX_LOGIN_ERROR);
				return null;
			}
			try
			{
				splashScreenManager1.ShowWaitForm();
				// A failed fetch only shows a message; properties keeps whatever the call
				// returned, and the JSON export still runs.
				if (!rapix.OperatingProperties_GetListFromDgcm(out xmlResults, out jsonResults, out properties, true, out errorMsg))
				{
					Sydefen.Utils.MsgBoxes.Error("Error importing properties: "+ errorMsg);
                }
				// Failures while creating the folder or writing the file are swallowed, so a
				// failed export never stops the import.
				string exportFilePath = PathDef.CommonAppDataExportPath;
                try
                {
					if (!Directory.Exists(exportFilePath))
					{
						Directory.CreateDirectory(exportFilePath);
					}
				}
				catch
				{
				}
				try
				{
					if (jsonResults != null)
					{
						File.WriteAllText(exportFilePath + @"\RapixProperties.json", jsonResults);
					}
				}
                catch
                {
                }
			}
            catch (Exception exc)
            {
				SimpleTrace.Error(exc.ToString());
            }
            finally
            {
                // Closing the wait form in finally keeps it from staying open after an exception.
                if (splashScreenManager1.IsSplashFormVisible)
                {
					splashScreenManager1.CloseWaitForm();
				}
            }
			return properties;
		}

		/// <summary>
		/// A null list, from a failed connection or login, leaves the tree untouched; otherwise the
		/// tree contents are replaced with the imported properties.
		/// </summary>
		private void ImportToTreelist(List<RapixOperatingProperty> properties)
		{
			if (properties != null)
			{
                RapixPropertyChannelList importPropertyList = new RapixPropertyChannelList();
                foreach (RapixOperatingProperty property in properties)
                {
					RapixPropertyChannel propertyChannel = new RapixPropertyChannel();
					// Example: a property named "Level" with number 12 is shown as "Level (12)".
					propertyChannel.Name = property.Name + " (" + property.Number.ToString() + ")";
					propertyChannel.RapixName = property.Name;
					propertyChannel.PropertyId = property.Number;
					// If property 12 was loaded with ID 5 and _NextEntryID is 9, property 12 keeps
					// ID 5 and an unknown property 30 gets ID 9, leaving _NextEntryID at 10.
					if(_PropertyIdToNetIdMapping.ContainsKey(property.Number))
                    {
						propertyChannel.ID = _PropertyIdToNetIdMapping[property.Number];
					}
					else
                    {
						propertyChannel.ID = _NextEntryID++;
                    }
					importPropertyList.AddCandidate(propertyChannel);
				}
				RapixPropertyListToTreeList(importPropertyList, treeList1);
			}
		}

        private void barButtonItem3_ItemClick(object sender, ItemClickEventArgs e)
        {
			ImportFromFile();
        }

		/// <summary>
		/// Reads properties from a chosen text file through the same wrapper and, on success, loads
		/// them into the tree through ImportToTreelist. Cancelling the file dialog does nothing.
		/// </summary>
		private void ImportFromFile()
        {
			List<RapixOperatingProperty> properties = null;
			List<RapixScene> scenes = null;
			String xmlResults = "";
			string errorMsg;
			bool res;
			RapixWrapper rapix = new RapixWrapper(5000, out res, out errorMsg);
			if (!res)
			{
				Sydefen.Utils.MsgBoxes.Error("Error creating RAPIX device:" + errorMsg);
				Sydefen.Definitions.SimpleTrace.Error("Error creating RAPIX device" + errorMsg);
				return;
			}

			OpenFileDialog ImportFileDialog = new OpenFileDialog();
			ImportFileDialog.Filter = "TXT files |*.txt|All files (*.*)|*.*";
			ImportFileDialog.DefaultExt = "txt";
			if (ImportFileDialog.ShowDialog() == DialogResult.OK)
			{
				bool result = rapix.GetPropeertiesFromFile(ImportFileDialog.FileName, out xmlResults, out properties);

				if (result)
				{
					ImportToTreelist(properties);
				}
				else
				{
					Sydefen.Utils.MsgBoxes.Error("Error importing zones. Please check import file.");
				}
			}
		}
    }
}
