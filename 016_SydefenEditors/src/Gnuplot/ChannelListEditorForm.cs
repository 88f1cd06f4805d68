/*
 * Provides a dialog for editing a list of Gnuplot plot channels as rows in a DevExpress tree list.
 * A caller assigns a ChannelList through EditValue, which clones its channels, fills one row per
 * channel and records the highest numeric key so that new rows get fresh IDs. The toolbar adds
 * rows with default settings, removes the focused row, and imports or exports the list as XML.
 * Reading EditValue builds a new ChannelList from the current rows. The same column order is
 * shared by every place that appends rows and by the code that reads them back, so the value
 * arrays, the column list and TreeListToGnuplotChannelList must change together.
 */
#region Using directives
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Xml.Serialization;

using Sydefen.Definitions.Gnuplot;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions;
using Sydefen.Utils;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraBars;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
#endregion
namespace Sydefen.Editors.Gnuplot
{
	public partial class ChannelListEditorForm : DevExpress.XtraEditors.XtraForm
	{
		private System.ComponentModel.IContainer components;
		#region private member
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
        /// ID given to the next row created by New. It only grows: the EditValue setter and Import
        /// raise it above every ID they see, and each New increments it. IDs are therefore not
        /// reused within one editing session, even after deletes.
        /// </summary>
        private Int32 _NextEntryID = 0;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tlcID;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAddress;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunction;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonItem2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcColor;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColorEdit1;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFactor;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_Factor;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcDigital;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Digital;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSecondaryAxis;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Secondary;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcMinchangeFactor;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEditMinchangeFactor;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFunc;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcFuncTimeRange;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit2;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLineWidth;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_lineWidth;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcPlotType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_PlotType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcLastDayValues;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_LastDay;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcShowAverage;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit_Avg;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcAverageWindow;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_AverageTimeWindow;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSamplingType;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox_SampleType;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcSamplingInterval;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemSpinEdit_SamplingInterval;
		#endregion
		public ChannelListEditorForm()
		{
			// 
			// Required for Designer support
			// 
			try
			{
				// Controls are created here, so the combo box items and the row height below must
				// be set after this call.
				InitializeComponent();
			}
			catch (Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}

            // These display strings are the only texts the plot type column can hold, because its
            // text editor is disabled. GetType translates them to and from PlotTypes.
            this.repositoryItemComboBox_PlotType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_TYPE_LINE);
            this.repositoryItemComboBox_PlotType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_TYPE_FILLEDLINE);
            this.repositoryItemComboBox_PlotType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_TYPE_BAR);

            // The five sampling texts map one to one onto DownsamplingMethod through the two
            // GetSamplingMethod overloads.
            this.repositoryItemComboBox_SampleType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING_ALL);
            this.repositoryItemComboBox_SampleType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING_WIN_LAST);
            this.repositoryItemComboBox_SampleType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING__WIN_MEAN);
            this.repositoryItemComboBox_SampleType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING__WIN_MEDIAN);
            this.repositoryItemComboBox_SampleType.Items.Add(Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING__WIN_MINMAX);


            this.treeList1.ColumnPanelRowHeight = 20;
		}

        #region Private Member
        /// <summary>
        /// holds list of not allowed names
        /// </summary>
        private Sydefen.Definitions.Common.StringList _UnallowedNames = new Sydefen.Definitions.Common.StringList();
        /// <summary>
        /// Holds cloned copies of the channels passed to the EditValue setter, so edits in the tree
        /// never touch the caller's objects.
        /// </summary>
        private Sydefen.Definitions.Gnuplot.ChannelList _GnuplotChannelEntryList = new Sydefen.Definitions.Gnuplot.ChannelList();
        /// <summary>
        /// Set only by New and Delete in this code. btnCancel_Click reads it to decide whether to
        /// ask the user before closing.
        /// </summary>
        private bool _Modified = false;
        #endregion

        #region Public Interface
		/// <summary>
		/// Gets or sets the edited channel list. The getter does not return the stored copy. It
		/// rebuilds a ChannelList from the tree rows.
		/// </summary>
		public  Sydefen.Definitions.Gnuplot.ChannelList EditValue
		{
			get
			{
				// A new list on every read, so callers may keep or change the result without
				// affecting the rows.
				Sydefen.Definitions.Gnuplot.ChannelList cl = new Sydefen.Definitions.Gnuplot.ChannelList();

				this.TreeListToGnuplotChannelList(this.treeList1.Nodes, cl);

				// The unallowed names are copied, not shared, so later edits to either list stay
				// separate.
				cl.UnallowedNames = new Sydefen.Definitions.Common.StringList();
				if (_UnallowedNames != null)
				{
					cl.UnallowedNames.AddRange(_UnallowedNames);
				}

				return cl;
			}
			set
			{
				// A null assignment is ignored and leaves the rows and IDs as they were.
				if (value != null)
				{
                    this._GnuplotChannelEntryList.Clear();
                    // Keys must be numeric strings, because Convert.ToInt32 throws FormatException
                    // on any other key. The loop keeps the largest key in _NextEntryID, and the
                    // increment after the loop makes it one past that. For example, keys "3" and
                    // "7" give max(0,3,7)=7, so the next new row gets ID 8. An empty list still
                    // moves the counter from 0 to 1.
                    foreach (string s in value.Keys)
                    {
                        // Each channel is cloned so the caller's objects stay unchanged until
                        // EditValue is read back.
                        this._GnuplotChannelEntryList.Add(s, (Sydefen.Definitions.Gnuplot.Channel)value[s].Clone());

                        int id = Convert.ToInt32(s);
                        if (id > this._NextEntryID)
                        {
                            this._NextEntryID = id;
                        }
                    }
                    this._NextEntryID++;

                    // Rebuilding the tree clears the old rows first, so assigning a value replaces
                    // the list rather than merging with it.
                    this.GnuplotChannelListToTreeList(this._GnuplotChannelEntryList, this.treeList1);
                    _UnallowedNames.Clear();
					if (value.UnallowedNames != null)
					{
						_UnallowedNames.AddRange(value.UnallowedNames);
					}
				}

			}
		}

        #endregion


        #region Dispose

        /// <summary>
        /// Disposes the designer container and the components registered with it, then defers to
        /// the base form.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	
        #endregion


        #region Windows.Forms.Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelListEditorForm));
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
            this.tcColor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemColorEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.tcLineWidth = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_lineWidth = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcPlotType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_PlotType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcSamplingType = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox_SampleType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tcSamplingInterval = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_SamplingInterval = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_Factor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcMinchangeFactor = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEditMinchangeFactor = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcShowAverage = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_Avg = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcAverageWindow = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit_AverageTimeWindow = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcDigital = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_Digital = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcSecondaryAxis = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_Secondary = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcFunc = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemTextEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.tcFuncTimeRange = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemSpinEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.tcLastDayValues = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemCheckEdit_LastDay = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tcInUse = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tcSPID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcID = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_lineWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_PlotType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_SampleType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_SamplingInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Factor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMinchangeFactor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Avg)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_AverageTimeWindow)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Digital)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Secondary)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_LastDay)).BeginInit();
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
            this.btnNew.Name = "btnNew";
            this.btnNew.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnNew_ItemClick);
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
            this.btnHelp.Visibility = DevExpress.XtraBars.BarItemVisibility.OnlyInRuntime;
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
            this.tcColor,
            this.tcLineWidth,
            this.tcPlotType,
            this.tcSamplingType,
            this.tcSamplingInterval,
            this.tcFactor,
            this.tcMinchangeFactor,
            this.tcShowAverage,
            this.tcAverageWindow,
            this.tcDigital,
            this.tcSecondaryAxis,
            this.tcFunc,
            this.tcFuncTimeRange,
            this.tcLastDayValues,
            this.tcInUse,
            this.tcSPID,
            this.tlcID});
            this.treeList1.Cursor = System.Windows.Forms.Cursors.Default;
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsSelection.KeepSelectedOnClick = true;
            this.treeList1.OptionsSelection.MultiSelect = true;
            this.treeList1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1,
            this.repositoryItemColorEdit1,
            this.repositoryItemSpinEdit_Factor,
            this.repositoryItemCheckEdit_Digital,
            this.repositoryItemCheckEdit_Secondary,
            this.repositoryItemSpinEditMinchangeFactor,
            this.repositoryItemTextEdit2,
            this.repositoryItemSpinEdit2,
            this.repositoryItemSpinEdit_lineWidth,
            this.repositoryItemComboBox_PlotType,
            this.repositoryItemCheckEdit_LastDay,
            this.repositoryItemCheckEdit_Avg,
            this.repositoryItemSpinEdit_AverageTimeWindow,
            this.repositoryItemComboBox_SampleType,
            this.repositoryItemSpinEdit_SamplingInterval});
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
            // tcColor
            // 
            resources.ApplyResources(this.tcColor, "tcColor");
            this.tcColor.ColumnEdit = this.repositoryItemColorEdit1;
            this.tcColor.FieldName = "Graph Color";
            this.tcColor.Name = "tcColor";
            // 
            // repositoryItemColorEdit1
            // 
            resources.ApplyResources(this.repositoryItemColorEdit1, "repositoryItemColorEdit1");
            this.repositoryItemColorEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemColorEdit1.Buttons"))))});
            this.repositoryItemColorEdit1.Name = "repositoryItemColorEdit1";
            this.repositoryItemColorEdit1.NullColor = System.Drawing.Color.Empty;
            // 
            // tcLineWidth
            // 
            resources.ApplyResources(this.tcLineWidth, "tcLineWidth");
            this.tcLineWidth.ColumnEdit = this.repositoryItemSpinEdit_lineWidth;
            this.tcLineWidth.FieldName = "Line width";
            this.tcLineWidth.Name = "tcLineWidth";
            this.tcLineWidth.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_lineWidth
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_lineWidth, "repositoryItemSpinEdit_lineWidth");
            this.repositoryItemSpinEdit_lineWidth.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_lineWidth.Buttons"))))});
            this.repositoryItemSpinEdit_lineWidth.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_lineWidth.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_lineWidth.Name = "repositoryItemSpinEdit_lineWidth";
            this.repositoryItemSpinEdit_lineWidth.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcPlotType
            // 
            resources.ApplyResources(this.tcPlotType, "tcPlotType");
            this.tcPlotType.ColumnEdit = this.repositoryItemComboBox_PlotType;
            this.tcPlotType.FieldName = "Plot type";
            this.tcPlotType.Name = "tcPlotType";
            this.tcPlotType.Tag = "multiselect";
            // 
            // repositoryItemComboBox_PlotType
            // 
            resources.ApplyResources(this.repositoryItemComboBox_PlotType, "repositoryItemComboBox_PlotType");
            this.repositoryItemComboBox_PlotType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_PlotType.Buttons"))))});
            this.repositoryItemComboBox_PlotType.Name = "repositoryItemComboBox_PlotType";
            this.repositoryItemComboBox_PlotType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox_PlotType.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcSamplingType
            // 
            resources.ApplyResources(this.tcSamplingType, "tcSamplingType");
            this.tcSamplingType.ColumnEdit = this.repositoryItemComboBox_SampleType;
            this.tcSamplingType.FieldName = "Sampling";
            this.tcSamplingType.Name = "tcSamplingType";
            this.tcSamplingType.Tag = "multiselect";
            // 
            // repositoryItemComboBox_SampleType
            // 
            resources.ApplyResources(this.repositoryItemComboBox_SampleType, "repositoryItemComboBox_SampleType");
            this.repositoryItemComboBox_SampleType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemComboBox_SampleType.Buttons"))))});
            this.repositoryItemComboBox_SampleType.Name = "repositoryItemComboBox_SampleType";
            this.repositoryItemComboBox_SampleType.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.repositoryItemComboBox_SampleType.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcSamplingInterval
            // 
            resources.ApplyResources(this.tcSamplingInterval, "tcSamplingInterval");
            this.tcSamplingInterval.ColumnEdit = this.repositoryItemSpinEdit_SamplingInterval;
            this.tcSamplingInterval.FieldName = "Sample interval [s]";
            this.tcSamplingInterval.Name = "tcSamplingInterval";
            this.tcSamplingInterval.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_SamplingInterval
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_SamplingInterval, "repositoryItemSpinEdit_SamplingInterval");
            this.repositoryItemSpinEdit_SamplingInterval.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_SamplingInterval.Buttons"))))});
            this.repositoryItemSpinEdit_SamplingInterval.MaxValue = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_SamplingInterval.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_SamplingInterval.Name = "repositoryItemSpinEdit_SamplingInterval";
            this.repositoryItemSpinEdit_SamplingInterval.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcFactor
            // 
            resources.ApplyResources(this.tcFactor, "tcFactor");
            this.tcFactor.ColumnEdit = this.repositoryItemSpinEdit_Factor;
            this.tcFactor.FieldName = "Factor";
            this.tcFactor.Name = "tcFactor";
            this.tcFactor.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_Factor
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_Factor, "repositoryItemSpinEdit_Factor");
            this.repositoryItemSpinEdit_Factor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_Factor.Buttons"))))});
            this.repositoryItemSpinEdit_Factor.Name = "repositoryItemSpinEdit_Factor";
            this.repositoryItemSpinEdit_Factor.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcMinchangeFactor
            // 
            resources.ApplyResources(this.tcMinchangeFactor, "tcMinchangeFactor");
            this.tcMinchangeFactor.ColumnEdit = this.repositoryItemSpinEditMinchangeFactor;
            this.tcMinchangeFactor.FieldName = "MinchangeFactor";
            this.tcMinchangeFactor.Name = "tcMinchangeFactor";
            this.tcMinchangeFactor.Tag = "multiselect";
            // 
            // repositoryItemSpinEditMinchangeFactor
            // 
            resources.ApplyResources(this.repositoryItemSpinEditMinchangeFactor, "repositoryItemSpinEditMinchangeFactor");
            this.repositoryItemSpinEditMinchangeFactor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEditMinchangeFactor.Buttons"))))});
            this.repositoryItemSpinEditMinchangeFactor.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.repositoryItemSpinEditMinchangeFactor.Name = "repositoryItemSpinEditMinchangeFactor";
            this.repositoryItemSpinEditMinchangeFactor.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcShowAverage
            // 
            resources.ApplyResources(this.tcShowAverage, "tcShowAverage");
            this.tcShowAverage.ColumnEdit = this.repositoryItemCheckEdit_Avg;
            this.tcShowAverage.FieldName = "Average";
            this.tcShowAverage.Name = "tcShowAverage";
            this.tcShowAverage.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_Avg
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_Avg, "repositoryItemCheckEdit_Avg");
            this.repositoryItemCheckEdit_Avg.Name = "repositoryItemCheckEdit_Avg";
            this.repositoryItemCheckEdit_Avg.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcAverageWindow
            // 
            resources.ApplyResources(this.tcAverageWindow, "tcAverageWindow");
            this.tcAverageWindow.ColumnEdit = this.repositoryItemSpinEdit_AverageTimeWindow;
            this.tcAverageWindow.FieldName = "Avg window";
            this.tcAverageWindow.Name = "tcAverageWindow";
            this.tcAverageWindow.Tag = "multiselect";
            // 
            // repositoryItemSpinEdit_AverageTimeWindow
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit_AverageTimeWindow, "repositoryItemSpinEdit_AverageTimeWindow");
            this.repositoryItemSpinEdit_AverageTimeWindow.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit_AverageTimeWindow.Buttons"))))});
            this.repositoryItemSpinEdit_AverageTimeWindow.MaxValue = new decimal(new int[] {
            86400,
            0,
            0,
            0});
            this.repositoryItemSpinEdit_AverageTimeWindow.Name = "repositoryItemSpinEdit_AverageTimeWindow";
            this.repositoryItemSpinEdit_AverageTimeWindow.Leave += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcDigital
            // 
            resources.ApplyResources(this.tcDigital, "tcDigital");
            this.tcDigital.ColumnEdit = this.repositoryItemCheckEdit_Digital;
            this.tcDigital.FieldName = "Digital";
            this.tcDigital.Name = "tcDigital";
            this.tcDigital.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_Digital
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_Digital, "repositoryItemCheckEdit_Digital");
            this.repositoryItemCheckEdit_Digital.Name = "repositoryItemCheckEdit_Digital";
            this.repositoryItemCheckEdit_Digital.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcSecondaryAxis
            // 
            resources.ApplyResources(this.tcSecondaryAxis, "tcSecondaryAxis");
            this.tcSecondaryAxis.ColumnEdit = this.repositoryItemCheckEdit_Secondary;
            this.tcSecondaryAxis.FieldName = "Secondary Axis";
            this.tcSecondaryAxis.Name = "tcSecondaryAxis";
            this.tcSecondaryAxis.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_Secondary
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_Secondary, "repositoryItemCheckEdit_Secondary");
            this.repositoryItemCheckEdit_Secondary.Name = "repositoryItemCheckEdit_Secondary";
            this.repositoryItemCheckEdit_Secondary.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
            // 
            // tcFunc
            // 
            resources.ApplyResources(this.tcFunc, "tcFunc");
            this.tcFunc.ColumnEdit = this.repositoryItemTextEdit2;
            this.tcFunc.FieldName = "Fucntion";
            this.tcFunc.Name = "tcFunc";
            // 
            // repositoryItemTextEdit2
            // 
            resources.ApplyResources(this.repositoryItemTextEdit2, "repositoryItemTextEdit2");
            this.repositoryItemTextEdit2.Name = "repositoryItemTextEdit2";
            // 
            // tcFuncTimeRange
            // 
            resources.ApplyResources(this.tcFuncTimeRange, "tcFuncTimeRange");
            this.tcFuncTimeRange.ColumnEdit = this.repositoryItemSpinEdit2;
            this.tcFuncTimeRange.FieldName = "Time Range [min]";
            this.tcFuncTimeRange.Name = "tcFuncTimeRange";
            // 
            // repositoryItemSpinEdit2
            // 
            resources.ApplyResources(this.repositoryItemSpinEdit2, "repositoryItemSpinEdit2");
            this.repositoryItemSpinEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(((DevExpress.XtraEditors.Controls.ButtonPredefines)(resources.GetObject("repositoryItemSpinEdit2.Buttons"))))});
            this.repositoryItemSpinEdit2.Name = "repositoryItemSpinEdit2";
            // 
            // tcLastDayValues
            // 
            resources.ApplyResources(this.tcLastDayValues, "tcLastDayValues");
            this.tcLastDayValues.ColumnEdit = this.repositoryItemCheckEdit_LastDay;
            this.tcLastDayValues.FieldName = "Last Day Values";
            this.tcLastDayValues.Name = "tcLastDayValues";
            this.tcLastDayValues.Tag = "multiselect";
            // 
            // repositoryItemCheckEdit_LastDay
            // 
            resources.ApplyResources(this.repositoryItemCheckEdit_LastDay, "repositoryItemCheckEdit_LastDay");
            this.repositoryItemCheckEdit_LastDay.Name = "repositoryItemCheckEdit_LastDay";
            this.repositoryItemCheckEdit_LastDay.EditValueChanged += new System.EventHandler(this.RepositoryItem_EditValueChanged);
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
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("ChannelListEditorForm.IconOptions.Icon")));
            this.Name = "ChannelListEditorForm";
            ((System.ComponentModel.ISupportInitialize)(this.barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColorEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_lineWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_PlotType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox_SampleType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_SamplingInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_Factor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEditMinchangeFactor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Avg)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit_AverageTimeWindow)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Digital)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_Secondary)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemSpinEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit_LastDay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion


        #region Private Member

        /// <summary>
        /// Appends a row with default settings, a generated unique name and a random color, then
        /// focuses it.
        /// </summary>
        private void btnNew_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // Commits any in-cell edit first, so the name generator sees the current text of
                // the row being edited.
                this.treeList1.PostEditor();
                // The generator receives the name column, the base name, the unallowed names and
                // the "000" argument. Its result is used as the row's name without further checks.
                string name = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, "", Sydefen.Resources.InvisibleRes.GNUPLOT_CHANNEL_NAME_BASE, this._UnallowedNames, "000");

                UInt16 lw = 1;

                bool avg = false;
                // Each new row gets its own freshly constructed SharedPropertyID, which
                // TreeListToGnuplotChannelList later copies into Channel.SPID.
                SharedPropertyID spID = new SharedPropertyID();

                // random color for new entry.
                Random rand = new Random();
                byte r = (byte)rand.Next(0, 255);
                byte g = (byte)rand.Next(0, 255);
                byte b = (byte)rand.Next(0, 255);
                System.Drawing.Color c = System.Drawing.Color.FromArgb((byte)r, (byte)g, (byte)b);

                // Values follow the column order set in InitializeComponent: name, color, line
                // width 4, LINE plot type text, ALL sampling text, interval 20, factor 1, minimum
                // change factor 0.5, average off, window 60, digital off, secondary axis off,
                // empty function, time range 0, last day off, then the in-use, SPID and ID
                // columns. Plot type and sampling are stored as display strings, not enums.
                DevExpress.XtraTreeList.Nodes.TreeListNode newNode = this.treeList1.AppendNode(new object[] { name, c, 4, GetType(Sydefen.Definitions.GnuplotCommon.PlotTypes.LINE), GetSamplingMethod(Sydefen.Definitions.Gnuplot.DownsamplingMethod.ALL), 20, 1, 0.5, false, 60, false, false, "", 0, false, avg, spID, this._NextEntryID }, null);
                this._NextEntryID++;
                this.treeList1.FocusedNode = newNode;

                this._Modified = true;

            }
            catch (Exception ex)
            {
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Maps a sampling display string to DownsamplingMethod. Any text that matches none of the
        /// five resource strings, including null or empty, yields ALL.
        /// </summary>
        private Sydefen.Definitions.Gnuplot.DownsamplingMethod GetSamplingMethod(string sValue)
        {
            Sydefen.Definitions.Gnuplot.DownsamplingMethod function = Sydefen.Definitions.Gnuplot.DownsamplingMethod.ALL;

            if (sValue == Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING_ALL)
            {
                function = Sydefen.Definitions.Gnuplot.DownsamplingMethod.ALL;
            }
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING_WIN_LAST)
            {
                function = Sydefen.Definitions.Gnuplot.DownsamplingMethod.SLIDING_WINDOW_LAST;
            }
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING__WIN_MEAN)
            {
                function = Sydefen.Definitions.Gnuplot.DownsamplingMethod.SLIDING_WINDOW_MEAN;
            }
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING__WIN_MEDIAN)
            {
                function = Sydefen.Definitions.Gnuplot.DownsamplingMethod.SLIDING_WINDOW_MEDIAN;
            }
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING__WIN_MINMAX)
            {
                function = Sydefen.Definitions.Gnuplot.DownsamplingMethod.SLIDING_WINDOW_MIXMAX;
            }

            return function;
        }

		/// <summary>
		/// Maps DownsamplingMethod to its display string. An enum value without a case returns an
		/// empty string, which reads back as ALL.
		/// </summary>
		private string GetSamplingMethod(Sydefen.Definitions.Gnuplot.DownsamplingMethod function)
		{
			string type = string.Empty;

			switch (function)
			{
				case Sydefen.Definitions.Gnuplot.DownsamplingMethod.ALL:
					type = Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING_ALL;
					break;
                case Sydefen.Definitions.Gnuplot.DownsamplingMethod.SLIDING_WINDOW_LAST:
                    type = Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING_WIN_LAST;
                    break;
                case Sydefen.Definitions.Gnuplot.DownsamplingMethod.SLIDING_WINDOW_MEAN:
					type = Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING__WIN_MEAN;
					break;
                case Sydefen.Definitions.Gnuplot.DownsamplingMethod.SLIDING_WINDOW_MEDIAN:
					type = Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING__WIN_MEDIAN;
					break;
                case Sydefen.Definitions.Gnuplot.DownsamplingMethod.SLIDING_WINDOW_MIXMAX:
					type = Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_SAMPLING__WIN_MINMAX;
					break;
			}

			return type;
		}

        /// <summary>
        /// Maps a plot type display string to PlotTypes. The bar text maps to STAIRS, and any
        /// unknown text falls back to LINE.
        /// </summary>
        private Sydefen.Definitions.GnuplotCommon.PlotTypes GetType(string sValue)
        {
            Sydefen.Definitions.GnuplotCommon.PlotTypes pt = Sydefen.Definitions.GnuplotCommon.PlotTypes.LINE;

            if (sValue == Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_TYPE_LINE)
            {
                pt = Sydefen.Definitions.GnuplotCommon.PlotTypes.LINE;
            }
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_TYPE_FILLEDLINE)
            {
                pt = Sydefen.Definitions.GnuplotCommon.PlotTypes.FILLEDLINE;
            }
            else if (sValue == Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_TYPE_BAR)
            {
                pt = Sydefen.Definitions.GnuplotCommon.PlotTypes.STAIRS;
            }

            return pt;
        }

        /// <summary>
        /// Reverse of the string overload. STAIRS is shown with the bar text, and any other value
        /// gives an empty string, which reads back as LINE.
        /// </summary>
        private string GetType(Sydefen.Definitions.GnuplotCommon.PlotTypes function)
        {
            string type = string.Empty;

            switch (function)
            {
                case Sydefen.Definitions.GnuplotCommon.PlotTypes.LINE:
                    type = Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_TYPE_LINE;
                    break;
                case Sydefen.Definitions.GnuplotCommon.PlotTypes.FILLEDLINE:
                    type = Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_TYPE_FILLEDLINE;
                    break;
                case Sydefen.Definitions.GnuplotCommon.PlotTypes.STAIRS:
                    type = Sydefen.Resources.InvisibleRes.ENUM_GNUPLOT_TYPE_BAR;
                    break;
            }

            return type;
        }

        /// <summary>
        /// Removes only the focused row. Other rows in a multi-selection stay.
        /// </summary>
        private void btnDelete_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            try
            {
                // With no focused row, nothing is removed and _Modified stays unchanged.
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
        /// Converts each row of the given node collection into a Channel and adds it to ssel under
        /// its ID as a string. Child nodes are not visited.
        /// </summary>
        public void TreeListToGnuplotChannelList(DevExpress.XtraTreeList.Nodes.TreeListNodes nodes, Sydefen.Definitions.Gnuplot.ChannelList ssel)
        {
            foreach (DevExpress.XtraTreeList.Nodes.TreeListNode node in nodes)
            {
                Sydefen.Definitions.Gnuplot.Channel se = new Sydefen.Definitions.Gnuplot.Channel();
				// A row that fails to convert, for example through a bad cast of SPID, ID or
				// color, is traced and left out. The remaining rows are still added, so the result
				// can be shorter than the tree.
				try
				{
                    string name = (string)node.GetValue(this.tcName.AbsoluteIndex);
                    // A null name leaves the Channel's default name in place.
                    if (name != null)
                    {
                        se.Name = name;
                    }
                    se.SPID = (SharedPropertyID)node.GetValue(this.tcSPID.AbsoluteIndex);
                    se.ID = (int)node.GetValue(this.tlcID.AbsoluteIndex);


                    // The grid holds a System.Drawing.Color, while Channel stores a
                    // System.Windows.Media.Color. All four ARGB components are copied across.
                    Color c = (Color)node.GetValue(this.tcColor.AbsoluteIndex);
                    se.OutputColor = System.Windows.Media.Color.FromArgb(c.A, c.R, c.G, c.B);

                    se.MinChangeFactor = Convert.ToDouble(node.GetValue(this.tcMinchangeFactor.AbsoluteIndex));
                    se.Factor = Convert.ToDouble(node.GetValue(this.tcFactor.AbsoluteIndex));
                    se.Digital = Convert.ToBoolean(node.GetValue(this.tcDigital.AbsoluteIndex));
                    se.SecondaryAxis = Convert.ToBoolean(node.GetValue(this.tcSecondaryAxis.AbsoluteIndex));
                    se.Function = Convert.ToString(node.GetValue(this.tcFunc.AbsoluteIndex));
                    se.FunctionPlotRangeMin = Convert.ToInt32(node.GetValue(this.tcFuncTimeRange.AbsoluteIndex));
                    // Plot type and sampling cells hold display strings, so they are translated
                    // back to enums here. Unknown text falls back to LINE and ALL.
                    se.PlotType = GetType(Convert.ToString(node.GetValue(this.tcPlotType.AbsoluteIndex)));
                    se.LineWidth = Convert.ToUInt16(node.GetValue(this.tcLineWidth.AbsoluteIndex));
                    se.LastDayValues = Convert.ToBoolean(node.GetValue(this.tcLastDayValues.AbsoluteIndex));
                    se.ShowAverage = Convert.ToBoolean(node.GetValue(this.tcShowAverage.AbsoluteIndex));
                    se.AverageWindow = Convert.ToInt32(node.GetValue(this.tcAverageWindow.AbsoluteIndex));
                    se.SamplingMethod = GetSamplingMethod(Convert.ToString(node.GetValue(this.tcSamplingType.AbsoluteIndex)));
                    se.SamplingInterval = Convert.ToInt32(node.GetValue(this.tcSamplingInterval.AbsoluteIndex));


                    // The key is the row's ID, matching the numeric keys the EditValue setter
                    // parses.
                    ssel.Add(se.ID.ToString(), se);
                }
				catch (Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
				}
			}
		}

        /// <summary>
        /// Rebuilds treeList1 from ssel as top-level rows. The rows are ordered by
        /// CompareStringsWithDigits rather than by dictionary key order.
        /// </summary>
        public void GnuplotChannelListToTreeList(Sydefen.Definitions.Gnuplot.ChannelList ssel, DevExpress.XtraTreeList.TreeList tl)
        {
            // Clearing first makes this a full replacement, which both the EditValue setter and
            // Import rely on.
            this.treeList1.Nodes.Clear();
            this.treeList1.SuspendLayout();

            // Channels are copied into an ArrayList because the dictionary cannot be sorted in
            // place.
            ArrayList sortedList = new ArrayList();
            foreach (string key in ssel.Keys)
            {
                Channel sg = ssel[key];
                sortedList.Add(sg);
            }

            IComparer myComparer = new Sydefen.Utils.Sorting.CompareStringsWithDigits();
            sortedList.Sort(myComparer);

            for (int i = 0; i < sortedList.Count; i++)
            {
                Sydefen.Definitions.Gnuplot.Channel sg = (Sydefen.Definitions.Gnuplot.Channel)sortedList[i];
                // Converts the stored System.Windows.Media color back to System.Drawing for the
                // color editor, keeping alpha.
                Color c = Color.FromArgb(sg.OutputColor.A, sg.OutputColor.R, sg.OutputColor.G, sg.OutputColor.B);

                // The value order must match both the column order and the array in
                // btnNew_ItemClick. The enums are converted to display strings for the combo
                // boxes, and -1 appends at root level.
                this.treeList1.AppendNode(new object[] { sg.Name, c, sg.LineWidth, GetType(sg.PlotType), GetSamplingMethod(sg.SamplingMethod), sg.SamplingInterval, sg.Factor, sg.MinChangeFactor, sg.ShowAverage, sg.AverageWindow, sg.Digital, sg.SecondaryAxis, sg.Function, sg.FunctionPlotRangeMin, sg.LastDayValues, sg.GetInUse(), sg.SPID, sg.ID }, -1);
            }

            this.treeList1.ResumeLayout();
            this.treeList1.Refresh();
        }

        /// <summary>
        /// Sets the form result from whether New or Delete ran. With no such change the result is
        /// Cancel. Otherwise DataChanged.CheckYesNo is asked: Yes gives Cancel, and any other
        /// answer gives OK, so the caller keeps the edits.
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            try
            {
                if (this._Modified)
                {

                    DialogResult yesSelected = DataChanged.CheckYesNo(this);

                    if (yesSelected == DialogResult.Yes)
                    {
                        // Overrides the Cancel result already set on the button in the designer,
                        // depending on the answer.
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
                MsgBoxes.Error(ex.Message);
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// When a name cell is validated, the typed text is replaced by whatever
        /// EditorUtils.GenerateChannelName returns for it, given the other rows and the unallowed
        /// names.
        /// </summary>
        private void repositoryItemTextEdit1_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                // The typed text is passed as the candidate name, so the helper decides whether to
                // keep or replace it.
                string editValue = (string)((TextEdit)sender).EditValue;
                ((TextEdit)sender).EditValue = EditorUtils.GenerateChannelName(this.treeList1, this.tcName.AbsoluteIndex, editValue, Sydefen.Resources.InvisibleRes.GNUPLOT_CHANNEL_NAME_BASE, this._UnallowedNames, "000");
            }
            catch (Exception ex)
            {
                // Errors are only traced. e.Cancel is never set, so validation never keeps the
                // editor open.
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Leaves e.Cancel untouched, so every cell editor is allowed to open.
        /// </summary>
        private void treeList1_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }

        private void btnHelp_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
        }

        private void barButtonItem1_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Toolbar item wired to the XML import.
            this.Import();
        }

        private void barButtonItem2_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Toolbar item wired to the XML export.
            this.Export();
        }

        /// <summary>
        /// Writes the current rows, converted as in the EditValue getter, to a user-chosen file
        /// using XmlSerializer. A cancelled dialog writes nothing.
        /// </summary>
        private void Export()
        {
            SaveFileDialog sfdSaveFile = new SaveFileDialog();
            sfdSaveFile.Filter = "XML files |*.xml|All files (*.*)|*.*";
            sfdSaveFile.DefaultExt = "xml";

            if (sfdSaveFile.ShowDialog() == DialogResult.OK)
            {
                Sydefen.Definitions.Gnuplot.ChannelList sl = new Sydefen.Definitions.Gnuplot.ChannelList();

                // Rows that fail conversion are left out of the exported file, as in
                // TreeListToGnuplotChannelList.
                TreeListToGnuplotChannelList(this.treeList1.Nodes, sl);

                TextWriter tw = null;
                try
                {
                    tw = new StreamWriter(sfdSaveFile.FileName);

                    XmlSerializer ss = new XmlSerializer(sl.GetType());
                    ss.Serialize(tw, sl);

                }
                catch (Exception exc1)
                {
                    // Export failures are both shown to the user and traced. The writer is closed
                    // in finally even after a failure.
                    MsgBoxes.Error(exc1.ToString());
                    SimpleTrace.Error("Gnuplot Channel Editor: Error exporting channels/events." + exc1.ToString());
                }
                finally
                {
                    if (tw != null)
                    {
                        tw.Close();
                    }
                }

            }
        }

        /// <summary>
        /// Reads a ChannelList from a user-chosen XML file and replaces all current rows with it.
        /// Unallowed names and _Modified are left unchanged.
        /// </summary>
        private void Import()
        {
            // Declare a textreader instance.

            TextReader tr = null;
            OpenFileDialog ofdOpenFile = new OpenFileDialog();
            Sydefen.Definitions.Gnuplot.ChannelList sl = new Sydefen.Definitions.Gnuplot.ChannelList();

            ofdOpenFile.Filter = "XML files |*.xml|All files (*.*)|*.*";
            ofdOpenFile.DefaultExt = "xml";

            if (ofdOpenFile.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // Create an instance of StreamReader to read 
                    // the object info from the specified file.
                    tr = new StreamReader(ofdOpenFile.FileName);

                    // Create an instance of XmlSerializer to deserialize 
                    // the previously serialized objects to their prior state.
                    XmlSerializer ss = new XmlSerializer(sl.GetType());

                    // If deserialization throws, control jumps to the catch block before the tree
                    // is cleared, so the existing rows stay intact.
                    sl = (Sydefen.Definitions.Gnuplot.ChannelList)ss.Deserialize(tr);
                    foreach (Sydefen.Definitions.Gnuplot.Channel channel in sl.Values)
                    {
                        // Raises the counter past every imported ID so later new rows cannot
                        // collide with them. For example, with _NextEntryID 5 and imported IDs 3
                        // and 9, ID 3 changes nothing and ID 9 sets it to 10.
                        if (channel.ID >= this._NextEntryID)
                        {
                            this._NextEntryID = channel.ID + 1;
                        }
                    }

                    // The imported channels go straight into the tree and are not copied into
                    // _GnuplotChannelEntryList.
                    GnuplotChannelListToTreeList(sl, this.treeList1);
                }
                catch (Exception exc1)
                {
                    // Import failures are only traced, with no message box. The reader is still
                    // closed in finally.
                    SimpleTrace.Error("Gnuplot Channel Editor - Error importing channels: " + exc1.Message);
                }
                finally
                {
                    if (tr != null)
                    {
                        tr.Close();
                    }
                }
            }
        }
        #endregion

        #region EventHandlers

        #endregion

    }

}
