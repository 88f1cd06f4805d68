/*
 * Edits a list of flag channels shown as rows of a tree list. Setting EditValue clones the
 * incoming channels, records which ID each group/flag pair already has, moves the next free ID
 * past every existing key and fills the tree. Reading EditValue builds a new list from whatever
 * rows the tree holds at that moment. Server import and file import both pass their flags to
 * ImportFlagsToTreelist, which reuses recorded IDs, gives unknown pairs fresh ones and replaces
 * every row. Deleting a row marks the form modified, and the Cancel button checks that mark before
 * closing.
 */
using System.Collections;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Common;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Rapix;
using Sydefen.Definitions.SharedPropertyCandidate;
using Sydefen.Resources;
using Sydefen.ComponentUtils.Rapix;
using Sydefen.UI;
using Sydefen.Utils;
using Sydefen.Utils.Sorting;
namespace Sydefen.Editors.Rapix
{
	public class RapixFlagListEditorForm : XtraForm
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

		private SimpleButton btnOkay;

		private SimpleButton btnCancel;

		private TreeListColumn tcInUse;

		private BarButtonItem btnHelp;

		private TreeListColumn tcSPID;

		/// <summary>
		/// Next ID given to an imported flag that has no recorded ID. The EditValue setter raises
		/// it past the largest existing key, and each new ID increments it.
		/// </summary>
		private int _NextEntryID;

		private TreeListColumn tlcID;

		private TreeListColumn tcAddress;

		private TreeListColumn tcFunction;

		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;

		private BarButtonItem barButtonItem1;

		private BarButtonItem barButtonItem2;

		private TreeListColumn tcLightName;

		private TreeListColumn tcLightNumber;

		/// <summary>
		/// Server connection settings taken from the last EditValue. Server import uses them, and
		/// they are copied into each list that EditValue returns.
		/// </summary>
		private RapixServerData _ServerData;

        /// <summary>
        /// Names passed unchanged from the incoming list to the outgoing one. This form never
        /// checks rows against them.
        /// </summary>
        private StringList _UnallowedNames = new StringList();

        private TreeListColumn tcGroupName;

        private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;

        private TreeListColumn tcGroupId;

        private TreeListColumn tcFlagName;

        private TreeListColumn tcFlagId;

        private BarButtonItem barButtonItem3;

        /// <summary>
        /// Only row deletion sets this flag; imports leave it as it was.
        /// </summary>
        private bool _Modified;

        /// <summary>
        /// Maps group ID to a map of flag ID to channel ID, built from the incoming list, so that a
        /// reimported flag keeps the ID it already had.
        /// </summary>
        private Dictionary<int, Dictionary<int, int>> _FlagIdToNetIdMapping = new Dictionary<int, Dictionary<int, int>>();

        /// <summary>
        /// Holds Clone() copies of the incoming channels rather than the caller's objects.
        /// </summary>
        private RapixFlagChannelList _RapixFlagEntryList = new RapixFlagChannelList();

		public RapixFlagListEditorForm()
		{
			InitializeComponent();
		}

		public void repositoryItemComboBox1_EditValueChanged(object sender, EventArgs e)
		{
		}

		/// <summary>
		/// The getter never returns the internal list: it builds a new one from the current tree
		/// rows, so any row that fails conversion is missing from the result.
		/// </summary>
		public RapixFlagChannelList EditValue
		{
			get
			{
				RapixFlagChannelList rapixFlagChannelList = new RapixFlagChannelList();
				this.TreeListToRapixFlagList(this.treeList1.Nodes, rapixFlagChannelList);
				rapixFlagChannelList.ServerData = this._ServerData;
				rapixFlagChannelList.UnallowedNames = new StringList();
				if (this._UnallowedNames != null)
				{
					rapixFlagChannelList.UnallowedNames.AddRange(this._UnallowedNames);
				}
				return rapixFlagChannelList;
			}
			set
			{
				// A null value is ignored and leaves all form state as it was.
				if (value != null)
				{
					this._FlagIdToNetIdMapping.Clear();
					foreach (RapixFlagChannel current in value.Values)
					{
						if (!this._FlagIdToNetIdMapping.ContainsKey(current.GroupId))
						{
							this._FlagIdToNetIdMapping.Add(current.GroupId, new Dictionary<int, int>());
						}
						// When two channels share a group/flag pair, the first one's ID is kept.
						if (!this._FlagIdToNetIdMapping[current.GroupId].ContainsKey(current.FlagId))
						{
							this._FlagIdToNetIdMapping[current.GroupId].Add(current.FlagId, current.ID);
						}
					}
					this._RapixFlagEntryList.Clear();
					this._RapixFlagEntryList.ServerData = value.ServerData;
					this._ServerData = value.ServerData;
					foreach (string current2 in value.Keys)
					{
						this._RapixFlagEntryList.Add(current2, (RapixFlagChannel)value[current2].Clone());
						// Keys must parse as integers, because a non-numeric key makes
						// Convert.ToInt32 throw.
						int num = Convert.ToInt32(current2);
						if (num > this._NextEntryID)
						{
							this._NextEntryID = num;
						}
					}
					// Example: with _NextEntryID at 0 and keys "3", "12" and "7", the loop leaves
					// 12, and this line makes it 13. The counter is not reset first, so an earlier
					// larger value survives a list with lower keys, and an empty list still
					// increments it by one.
					this._NextEntryID++;
					this.RapixFlagListToTreeList(this._RapixFlagEntryList, this.treeList1);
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
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The column order set here fixes each column's AbsoluteIndex and must match the value
		/// order in the AppendNode call of RapixFlagListToTreeList. btnOkay closes the form with OK
		/// through its DialogResult alone, without a click handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(RapixFlagListEditorForm));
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
			this.tcGroupName = new TreeListColumn();
			this.tcGroupId = new TreeListColumn();
			this.tcFlagName = new TreeListColumn();
			this.tcFlagId = new TreeListColumn();
			this.tcInUse = new TreeListColumn();
			this.tcSPID = new TreeListColumn();
			this.tlcID = new TreeListColumn();
			this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::Sydefen.Editors.WaitForm1), true, true);
            ((ISupportInitialize)this.barManager1).BeginInit();
			((ISupportInitialize)this.treeList1).BeginInit();
			((ISupportInitialize)this.repositoryItemComboBox1).BeginInit();
			base.SuspendLayout();
			this.barManager1.Bars.AddRange(new Bar[]
			{
				this.bar1
			});
			this.barManager1.DockControls.Add(this.barDockControlTop);
			this.barManager1.DockControls.Add(this.barDockControlBottom);
			this.barManager1.DockControls.Add(this.barDockControlLeft);
			this.barManager1.DockControls.Add(this.barDockControlRight);
			this.barManager1.Form = this;
			this.barManager1.Items.AddRange(new BarItem[]
			{
				this.btnNew,
				this.btnDelete,
				this.btnHelp,
				this.barButtonItem1,
				this.barButtonItem2,
				this.barButtonItem3
			});
			this.barManager1.MainMenu = this.bar1;
			this.barManager1.MaxItemId = 8;
			this.bar1.BarName = "Custom 1";
			this.bar1.DockCol = 0;
			this.bar1.DockRow = 0;
			this.bar1.DockStyle = BarDockStyle.Top;
			this.bar1.LinksPersistInfo.AddRange(new LinkPersistInfo[]
			{
				new LinkPersistInfo(this.btnHelp),
				new LinkPersistInfo(this.barButtonItem1),
				new LinkPersistInfo(this.barButtonItem3)
			});
			this.bar1.OptionsBar.AllowQuickCustomization = false;
			this.bar1.OptionsBar.DisableCustomization = true;
			this.bar1.OptionsBar.DrawDragBorder = false;
			this.bar1.OptionsBar.MultiLine = true;
			this.bar1.OptionsBar.UseWholeRow = true;
			componentResourceManager.ApplyResources(this.bar1, "bar1");
			componentResourceManager.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.Id = 4;
			this.btnHelp.ImageOptions.Image = ((Image)componentResourceManager.GetObject("btnHelp.ImageOptions.Image"));
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.Visibility = BarItemVisibility.Always;
			this.btnHelp.ItemClick += new ItemClickEventHandler(this.btnHelp_ItemClick);
			componentResourceManager.ApplyResources(this.barButtonItem1, "barButtonItem1");
			this.barButtonItem1.Id = 5;
			this.barButtonItem1.Name = "barButtonItem1";
			this.barButtonItem1.ItemClick += new ItemClickEventHandler(this.barButtonItem1_ItemClick);
			componentResourceManager.ApplyResources(this.barButtonItem3, "barButtonItem3");
			this.barButtonItem3.Id = 7;
			this.barButtonItem3.Name = "barButtonItem3";
			this.barButtonItem3.ItemClick += new ItemClickEventHandler(this.barButtonItem3_ItemClick);
			this.barDockControlTop.CausesValidation = false;
			componentResourceManager.ApplyResources(this.barDockControlTop, "barDockControlTop");
			this.barDockControlTop.Manager = this.barManager1;
			this.barDockControlBottom.CausesValidation = false;
			componentResourceManager.ApplyResources(this.barDockControlBottom, "barDockControlBottom");
			this.barDockControlBottom.Manager = this.barManager1;
			this.barDockControlLeft.CausesValidation = false;
			componentResourceManager.ApplyResources(this.barDockControlLeft, "barDockControlLeft");
			this.barDockControlLeft.Manager = this.barManager1;
			this.barDockControlRight.CausesValidation = false;
			componentResourceManager.ApplyResources(this.barDockControlRight, "barDockControlRight");
			this.barDockControlRight.Manager = this.barManager1;
			componentResourceManager.ApplyResources(this.btnNew, "btnNew");
			this.btnNew.Id = 0;
			this.btnNew.ImageOptions.Image = ((Image)componentResourceManager.GetObject("btnNew.ImageOptions.Image"));
			this.btnNew.Name = "btnNew";
			this.btnNew.Visibility = BarItemVisibility.Always;
			this.btnNew.ItemClick += new ItemClickEventHandler(this.btnNew_ItemClick);
			componentResourceManager.ApplyResources(this.btnDelete, "btnDelete");
			this.btnDelete.Id = 1;
			this.btnDelete.ImageOptions.Image = ((Image)componentResourceManager.GetObject("btnDelete.ImageOptions.Image"));
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Visibility = BarItemVisibility.Always;
			this.btnDelete.ItemClick += new ItemClickEventHandler(this.btnDelete_ItemClick);
			componentResourceManager.ApplyResources(this.barButtonItem2, "barButtonItem2");
			this.barButtonItem2.Id = 6;
			this.barButtonItem2.Name = "barButtonItem2";
			componentResourceManager.ApplyResources(this.btnOkay, "btnOkay");
			this.btnOkay.DialogResult = DialogResult.OK;
			this.btnOkay.Name = "btnOkay";
			componentResourceManager.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
			this.bar2.BarName = "Custom 2";
			this.bar2.DockCol = 0;
			this.bar2.DockRow = 1;
			this.bar2.DockStyle = BarDockStyle.Top;
			this.bar2.FloatLocation = new Point(40, 184);
			componentResourceManager.ApplyResources(this.bar2, "bar2");
			componentResourceManager.ApplyResources(this.treeList1, "treeList1");
			this.treeList1.Columns.AddRange(new TreeListColumn[]
			{
				this.tcGroupName,
				this.tcGroupId,
				this.tcFlagName,
				this.tcFlagId,
				this.tcInUse,
				this.tcSPID,
				this.tlcID
			});
			this.treeList1.Cursor = Cursors.Default;
			this.treeList1.Name = "treeList1";
			this.treeList1.ShowingEditor += new CancelEventHandler(this.treeList1_ShowingEditor);
			componentResourceManager.ApplyResources(this.tcGroupName, "tcGroupName");
			this.tcGroupName.FieldName = "Group Name";
			this.tcGroupName.Name = "tcGroupName";
			this.tcGroupName.OptionsColumn.AllowEdit = false;
			this.tcGroupName.OptionsColumn.ReadOnly = true;
			componentResourceManager.ApplyResources(this.tcGroupId, "tcGroupId");
			this.tcGroupId.FieldName = "Group ID";
			this.tcGroupId.Name = "tcGroupId";
			this.tcGroupId.OptionsColumn.AllowEdit = false;
			this.tcGroupId.OptionsColumn.ReadOnly = true;
			componentResourceManager.ApplyResources(this.tcFlagName, "tcFlagName");
			this.tcFlagName.FieldName = "Flag Name";
			this.tcFlagName.Name = "tcFlagName";
			this.tcFlagName.OptionsColumn.AllowEdit = false;
			this.tcFlagName.OptionsColumn.ReadOnly = true;
			componentResourceManager.ApplyResources(this.tcFlagId, "tcFlagId");
			this.tcFlagId.FieldName = "Flag ID";
			this.tcFlagId.Name = "tcFlagId";
			this.tcFlagId.OptionsColumn.AllowEdit = false;
			this.tcFlagId.OptionsColumn.ReadOnly = true;
			componentResourceManager.ApplyResources(this.tcInUse, "tcInUse");
			this.tcInUse.FieldName = "treeListColumn1";
			this.tcInUse.Name = "tcInUse";
			this.tcInUse.OptionsColumn.AllowMove = false;
			this.tcInUse.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcInUse.OptionsColumn.ShowInCustomizationForm = false;
			componentResourceManager.ApplyResources(this.tcSPID, "tcSPID");
			this.tcSPID.FieldName = "SPID";
			this.tcSPID.Name = "tcSPID";
			this.tcSPID.OptionsColumn.AllowMove = false;
			this.tcSPID.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tcSPID.OptionsColumn.ShowInCustomizationForm = false;
			componentResourceManager.ApplyResources(this.tlcID, "tlcID");
			this.tlcID.FieldName = "ID";
			this.tlcID.Name = "tlcID";
			this.tlcID.OptionsColumn.AllowMove = false;
			this.tlcID.OptionsColumn.AllowMoveToCustomizationForm = false;
			this.tlcID.OptionsColumn.ShowInCustomizationForm = false;
			componentResourceManager.ApplyResources(this.repositoryItemComboBox1, "repositoryItemComboBox1");
			this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[]
			{
				new DevExpress.XtraEditors.Controls.EditorButton((DevExpress.XtraEditors.Controls.ButtonPredefines)componentResourceManager.GetObject("repositoryItemComboBox1.Buttons"))
			});
			this.repositoryItemComboBox1.Name = "repositoryItemComboBox1";
			this.repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			this.repositoryItemComboBox1.EditValueChanged += new EventHandler(this.repositoryItemComboBox1_EditValueChanged);
			componentResourceManager.ApplyResources(this, "$this");
			base.Controls.Add(this.btnOkay);
			base.Controls.Add(this.treeList1);
			base.Controls.Add(this.btnCancel);
			base.Controls.Add(this.barDockControlLeft);
			base.Controls.Add(this.barDockControlRight);
			base.Controls.Add(this.barDockControlBottom);
			base.Controls.Add(this.barDockControlTop);
			base.FormBorderStyle = FormBorderStyle.SizableToolWindow;
			base.Name = "RapixFlagListEditorForm";
			base.ShowInTaskbar = false;
			((ISupportInitialize)this.barManager1).EndInit();
			((ISupportInitialize)this.treeList1).EndInit();
			((ISupportInitialize)this.repositoryItemComboBox1).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}

		private void btnNew_ItemClick(object sender, ItemClickEventArgs e)
		{
		}

		private void btnDelete_ItemClick(object sender, ItemClickEventArgs e)
		{
			try
			{
				// With no focused row nothing happens, and the modified flag keeps its value.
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
		/// Reads each top-level row by column index into a new channel and adds it under its ID as
		/// a string key. Child nodes are not visited.
		/// </summary>
		public void TreeListToRapixFlagList(TreeListNodes nodes, RapixFlagChannelList ssel)
		{
			foreach (TreeListNode treeListNode in nodes)
			{
				RapixFlagChannel rapixFlagChannel = new RapixFlagChannel();
				try
				{
					rapixFlagChannel.GroupName = Convert.ToString(treeListNode.GetValue(this.tcGroupName.AbsoluteIndex));
					// Convert.ToUInt16 throws for non-numeric text or for values outside 0 to
					// 65535, and that drops the whole row.
					rapixFlagChannel.GroupId = Convert.ToUInt16(treeListNode.GetValue(this.tcGroupId.AbsoluteIndex));
					rapixFlagChannel.FlagName = Convert.ToString(treeListNode.GetValue(this.tcFlagName.AbsoluteIndex));
					rapixFlagChannel.FlagId = Convert.ToUInt16(treeListNode.GetValue(this.tcFlagId.AbsoluteIndex));
					// Example: group "Hall" with ID 2 and flag "On" with ID 5 give "Hall - On
					// (2/5)", the same form that ImportFlagsToTreelist builds.
					rapixFlagChannel.Name = string.Format("{0} - {1} ({2}/{3})", new object[]
					{
						rapixFlagChannel.GroupName,
						rapixFlagChannel.FlagName,
						rapixFlagChannel.GroupId,
						rapixFlagChannel.FlagId
					});
					// These direct casts need each cell to hold exactly the cast type, and a
					// failed cast drops the row.
					rapixFlagChannel.SPID = (SharedPropertyID)treeListNode.GetValue(this.tcSPID.AbsoluteIndex);
					rapixFlagChannel.ID = (int)treeListNode.GetValue(this.tlcID.AbsoluteIndex);
					ssel.Add(rapixFlagChannel.ID.ToString(), rapixFlagChannel);
				}
				catch (Exception value)
				{
					// A bad row is only traced, and the loop goes on with the next row.
					SimpleTrace.Error(value.ToString());
				}
			}
		}

		/// <summary>
		/// Clears the rows first, so each call replaces the tree's contents instead of merging.
		/// Rows are added as root nodes (parent -1) in the order the CompareStringsWithDigits sort
		/// produces.
		/// </summary>
		public void RapixFlagListToTreeList(RapixFlagChannelList ssel, TreeList tl)
		{
			this.treeList1.Nodes.Clear();
			this.treeList1.SuspendLayout();
			ArrayList arrayList = new ArrayList();
			foreach (string current in ssel.Keys)
			{
				RapixFlagChannel value = ssel[current];
				arrayList.Add(value);
			}
			IComparer comparer = new CompareStringsWithDigits();
			arrayList.Sort(comparer);
			for (int i = 0; i < arrayList.Count; i++)
			{
				RapixFlagChannel rapixFlagChannel = (RapixFlagChannel)arrayList[i];
				this.treeList1.AppendNode(new object[]
				{
					rapixFlagChannel.GroupName,
					rapixFlagChannel.GroupId,
					rapixFlagChannel.FlagName,
					rapixFlagChannel.FlagId,
					rapixFlagChannel.GetInUse(),
					rapixFlagChannel.SPID,
					rapixFlagChannel.ID
				}, -1);
			}
			this.treeList1.ResumeLayout();
			this.treeList1.Refresh();
		}

		private void btnCancel_Click(object sender, EventArgs e)
		{
			try
			{
				if (this._Modified)
				{
					// A Yes answer keeps the Cancel result. Any other answer sets OK, the same
					// result the OK button gives.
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

		private void repositoryItemTextEdit1_Validating(object sender, CancelEventArgs e)
		{
		}

		private void treeList1_ShowingEditor(object sender, CancelEventArgs e)
		{
			// Reads the focused node and column but never sets e.Cancel, so the column options
			// alone decide whether an editor opens.
			TreeListNode focusedNode = this.treeList1.FocusedNode;
			int absoluteIndex = ((TreeList)sender).FocusedColumn.AbsoluteIndex;
		}

		private void btnHelp_ItemClick(object sender, ItemClickEventArgs e)
		{
		}

		private void barButtonItem1_ItemClick(object sender, ItemClickEventArgs e)
		{
            // If any step of the server import fails, it returns null and the tree stays
            // unchanged.
            List<RapixFlag> flags = this.ImportFlagsFromRapix();
            this.ImportFlagsToTreelist(flags);
        }

        private List<RapixFlag> ImportFlagsFromRapix()
        {
            List<RapixFlag> flags = null;

            RapixWrapper rapix = new RapixWrapper(5000, out bool success, out string errorMsg);
            if (!success)
            {
                MsgBoxes.Error("Error creating RAPIX device:" + errorMsg);
                SimpleTrace.Error("Error creating RAPIX device:" + errorMsg);
                // Each failure before the wait form appears shows an error and returns null, so
                // ImportFlagsToTreelist then does nothing.
                return null;
            }

            if (!rapix.Open(this._ServerData.Server))
            {
                MsgBoxes.Error(VisualRes.RAPIX_CONNECTION_ERROR);
                return null;
            }

            if (!rapix.System_Login(out string sessionID, out string strResult, this._ServerData.User, this._ServerData.Password, true, out string systemConfig))
            {
                MsgBoxes.Error(VisualRes.RAPIX_LOGIN_ERROR);
                return null;
            }

            try
            {
                this.splashScreenManager1.ShowWaitForm();
                // A failed fetch is reported but does not return early: the raw result is still
                // written out, and whatever flags holds is returned.
                if (!rapix.Flags_GetListFromDgcm(out sessionID, out strResult, out flags, true, out errorMsg))
                {
                    MsgBoxes.Error("Error importing flags: " + errorMsg);
                }

                // Directory and file errors are swallowed, so a failed export never stops the
                // import.
                string resultPath = Definitions.Paths.PathDef.CommonAppDataExportPath;
                try
                {
                    if (!System.IO.Directory.Exists(resultPath)) System.IO.Directory.CreateDirectory(resultPath);
                }
                catch { }

                try
                {
                    if (strResult != null) System.IO.File.WriteAllText(resultPath + @"\RapixFlags.json", strResult); 
                }
                catch { }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
            finally
            {
                // The finally block closes the wait form even when the fetch throws.
                if (this.splashScreenManager1.IsSplashFormVisible)
                {
                    this.splashScreenManager1.CloseWaitForm();
                }
            }

            return flags;
        }
        /// <summary>
        /// Builds a fresh list from the imported flags only, so rows that were in the tree but are
        /// absent from the import are gone afterwards. SPID is never assigned here.
        /// </summary>
        private void ImportFlagsToTreelist(List<RapixFlag> flags)
        {
            if (flags != null)
            {
                RapixFlagChannelList rapixFlagEntryList = new RapixFlagChannelList();
                foreach (RapixFlag flag in flags)
                {
                    RapixFlagChannel rapixFlagEntry = new RapixFlagChannel();
                    rapixFlagEntry.Name = $"{flag.GroupName} - {flag.FlagName} ({flag.GroupId}/{flag.FlagId})";
                    rapixFlagEntry.GroupId = flag.GroupId;
                    rapixFlagEntry.GroupName = flag.GroupName;
                    rapixFlagEntry.FlagId = flag.FlagId;
                    rapixFlagEntry.FlagName = flag.FlagName;

                    // A known group/flag pair keeps its ID; any other flag gets a new ID.
                    if (_FlagIdToNetIdMapping.ContainsKey(rapixFlagEntry.GroupId))
                    {
                        // Example: with the mapping {2: {5: 14}} and _NextEntryID at 20, flag 2/5
                        // gets 14, flag 2/6 gets 20 and flag 3/1 gets 21.
                        if (_FlagIdToNetIdMapping[rapixFlagEntry.GroupId].ContainsKey(rapixFlagEntry.FlagId))
                        {
                            rapixFlagEntry.ID = _FlagIdToNetIdMapping[rapixFlagEntry.GroupId][rapixFlagEntry.FlagId];
                        }
                        else
                        {
                            // New IDs are not added to the mapping, so importing again gives those
                            // flags further new numbers.
                            rapixFlagEntry.ID = _NextEntryID;
                            _NextEntryID++;
                        }
                    }
                    else
                    {
                        rapixFlagEntry.ID = _NextEntryID;
                        _NextEntryID++;
                    }

                    rapixFlagEntryList.AddCandidate(rapixFlagEntry);
                }
                this.RapixFlagListToTreeList(rapixFlagEntryList, this.treeList1);
            }
        }

        private void barButtonItem3_ItemClick(object sender, ItemClickEventArgs e)
        {
			ImportFromFile();
        }

        private void ImportFromFile()
        {
            List<RapixFlag> flags = null;
			string jSon = "";
            // The wrapper is created here only to parse the chosen file, and no server connection
            // is made.
            RapixWrapper rapix = new RapixWrapper(5000, out bool success, out string errorMsg);
            if (!success)
            {
                MsgBoxes.Error("Error creating RAPIX device:" + errorMsg);
                SimpleTrace.Error("Error creating RAPIX device" + errorMsg);
                return;
            }

            OpenFileDialog file = new OpenFileDialog();
            file.Filter = "TXT files |*.txt|All files (*.*)|*.*";
            file.DefaultExt = "txt";
            // Cancelling the dialog leaves the tree untouched, and a parse failure shows an error
            // and also leaves it unchanged.
            if (file.ShowDialog() == DialogResult.OK)
            {
                if (rapix.GetFlagsFromFile(file.FileName, out jSon, out flags))
                {
                    this.ImportFlagsToTreelist(flags);
                }
                else
                {
                    MsgBoxes.Error("Error importing zones. Please check import file.");
                }
            }
        }
    }
}
