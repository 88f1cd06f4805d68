/*
 * A popup control that shows a SwitchPageSolutionInfo as a tree, with a blank root, one child per
 * project and the project's pages nested beneath it, and lets the user pick a page. Master pages
 * are marked and cannot be focused. NestedListPPCIDRepositoryItem hosts the control in a
 * PopupContainerControl and loads the owning editor's value into it when the popup opens. It reads
 * the selected page back through QueryResultValue, and the OK and Cancel buttons close or cancel
 * the popup. Reading EditValue first writes the current tree selection into the stored solution,
 * so the order is: set the value, let the user pick, then read.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Sydefen.Editors.NestedList.PageIdEditor
{
    public class NestedListPPCIDEditPopup : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private TreeList treeList1;
        private TreeListColumn tlcSolution;
        private SimpleButton btnOk;
        private SimpleButton btnCancel;

        /// <summary>
        /// Raised by both buttons. The args carry a fresh EditValue, and AcceptValue tells OK from
        /// Cancel.
        /// </summary>
        public delegate void EventDelegate(object sender, CloseUpEventArgs cuea);
        public event EventDelegate ButtonClicked;
        SwitchPageSolutionInfo _EditValue = new SwitchPageSolutionInfo();

        public SwitchPageSolutionInfo EditValue
        {
            get
            {
                // Refreshes SelectedPage from the tree before cloning. If nothing is selected, the
                // previously stored SelectedPage stays.
                FillDataFromControl(ref _EditValue);
                return (SwitchPageSolutionInfo)_EditValue.Clone();
            }
            set
            {
                // A null assignment is ignored, and the tree keeps its previous content.
                if (value != null)
                {
                    _EditValue = (SwitchPageSolutionInfo)value.Clone();
                    FillControl(_EditValue);
                }
            }
        }

        public NestedListPPCIDEditPopup()
        {
            InitializeComponent();
            Init();
        }

        void Init()
        {
            treeList1.BeforeFocusNode += TreeList1_BeforeFocusNode;
        }

        /// <summary>
        /// Nodes that AddPageSubnodes tagged "ms" refuse focus. Any exception here is logged
        /// through SimpleTrace and not rethrown.
        /// </summary>
        private void TreeList1_BeforeFocusNode(object sender, BeforeFocusNodeEventArgs e)
        {
            try
            {
                // ist es ein "master" einer htm-seite
                if ((e.Node.Tag as string) == "ms")
                {
                    e.CanFocus = false;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        void FillControl(SwitchPageSolutionInfo spsi)
        {
            // The unbound-load bracket makes the whole rebuild appear as one update. The selection
            // is applied only after EndUnboundLoad.
            treeList1.BeginUnboundLoad();
            treeList1.ClearNodes();
            // The root holds an empty string, so SelectPage skips it as a match. If it is
            // selected, FillDataFromControl stores an empty SwitchPageInfo.
            TreeListNode tln = treeList1.AppendNode(new object[] { string.Empty }, 0);

            foreach (SwitchPageProjectInfo spri in spsi.Projects)
            {
                TreeListNode tlnProj = treeList1.AppendNode(new object[] { spri }, tln);
                AddPageSubnodes(tlnProj, spri.Pages);
            }

            treeList1.ExpandAll();
            treeList1.EndUnboundLoad();

            SelectPage(tln, spsi.SelectedPage);
        }

        /// <summary>
        /// Recurses through SubPages to any depth. Each page node stores the SwitchPageInfo object
        /// itself, which later lets GetValue return it.
        /// </summary>
        private void AddPageSubnodes(TreeListNode parent, List<SwitchPageInfo> listpag)
        {
            foreach (SwitchPageInfo info in listpag)
            {
                TreeListNode tln = treeList1.AppendNode(new object[] { info }, parent);

                // ms = Master-Seite
                // die ms ist nicht im Baum auszuwählen
                if (info.IsMasterPage)
                {
                    tln.Tag = "ms";
                    // den Platzhalter aus dem Seitennamen entfernen
                    info.PageName = info.PageName.Replace("-(MS)", "");
                    // jetzt den Platzhalter setzen
                    info.PageName = $"{info.PageName}-(MS)";
                }

                AddPageSubnodes(tln, info.SubPages);
            }
        }

        /// <summary>
        /// Depth-first search. Project nodes are not SwitchPageInfo, so they never match, but their
        /// children are still searched. The first node whose PageID equals the wanted one is
        /// selected, and the search then stops. A null SelectedPage selects nothing and returns
        /// false.
        /// </summary>
        bool SelectPage(TreeListNode tlnRoot, SwitchPageInfo SelectedPage)
        {
            bool found = false;

            foreach (TreeListNode tln in tlnRoot.Nodes)
            {
                object value = tln.GetValue(tlcSolution.AbsoluteIndex);
                if (value != null && value is SwitchPageInfo)
                {
                    SwitchPageInfo info = (SwitchPageInfo)value;
                    if (SelectedPage != null && info.PageID == SelectedPage.PageID)
                    {
                        tln.Selected = true;
                        found = true;
                    }
                }

                if (!found && tln.Nodes.Count > 0)
                {
                    found = SelectPage(tln, SelectedPage);
                }

                if (found)
                {
                    break;
                }
            }

            return found;
        }

        /// <summary>
        /// Looks only at the first selected node. A page node sets SelectedPage and its
        /// ProjectName. A project or root node resets SelectedPage to a new, empty SwitchPageInfo.
        /// </summary>
        void FillDataFromControl(ref SwitchPageSolutionInfo spsi)
        {
            if (treeList1.Selection != null && treeList1.Selection[0] != null)
            {
                TreeListNode node = treeList1.Selection[0];
                object value = node.GetValue(tlcSolution.AbsoluteIndex);
                if (value is SwitchPageInfo)
                {
                    spsi.SelectedPage = (SwitchPageInfo)node.GetValue(tlcSolution.AbsoluteIndex);
                    FillProjectName(spsi);
                }
                else
                {
                    spsi.SelectedPage = new SwitchPageInfo();
                }
            }
        }

        /// <summary>
        /// Derives the project ID from the page ID through ToProjID and copies the matching
        /// project's name. An empty page ID or a missing project leaves ProjectName untouched.
        /// </summary>
        void FillProjectName(SwitchPageSolutionInfo spsi)
        {
            if (spsi.SelectedPage != null)
            {
                if (!spsi.SelectedPage.PageID.IsEmpty())
                {
                    PPCID proj = spsi.SelectedPage.PageID.ToProjID();
                    SwitchPageProjectInfo spri = spsi.Projects.Find(x => x.ProjectID == proj);
                    if (spri != null)
                    {
                        spsi.SelectedPage.ProjectName = spri.ProjectName;
                    }
                }
            }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            if (ButtonClicked != null)
            {
                // OK accepts and asks for immediate closing. Cancel below passes AcceptValue false
                // with normal mode, and both read EditValue at click time.
                ButtonClicked(this, new CloseUpEventArgs(EditValue, true, PopupCloseMode.Immediate));
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (ButtonClicked != null)
            {
                ButtonClicked(this, new CloseUpEventArgs(EditValue, false, PopupCloseMode.Normal));
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NestedListPPCIDEditPopup));
            this.treeList1 = new TreeList();
            this.tlcSolution = new TreeListColumn();
            this.btnOk = new SimpleButton();
            this.btnCancel = new SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).BeginInit();
            this.SuspendLayout();
            // 
            // treeList1
            // 
            resources.ApplyResources(this.treeList1, "treeList1");
            this.treeList1.Columns.AddRange(new TreeListColumn[] {
            this.tlcSolution});
            this.treeList1.Name = "treeList1";
            this.treeList1.OptionsBehavior.Editable = false;
            this.treeList1.OptionsBehavior.ImmediateEditor = false;
            this.treeList1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.treeList1.OptionsView.ShowHorzLines = false;
            this.treeList1.OptionsView.ShowIndicator = false;
            this.treeList1.OptionsView.ShowRoot = false;
            this.treeList1.OptionsView.ShowVertLines = false;
            // 
            // tlcSolution
            // 
            resources.ApplyResources(this.tlcSolution, "tlcSolution");
            this.tlcSolution.FieldName = "Solution";
            this.tlcSolution.Name = "tlcSolution";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // NestedListPPCIDEditPopup
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.treeList1);
            this.Name = "NestedListPPCIDEditPopup";
            ((System.ComponentModel.ISupportInitialize)(this.treeList1)).EndInit();
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// The attribute names the static method below that registers this item with the DevExpress
    /// editor registry.
    /// </summary>
    [UserRepositoryItem("RegisterCustomEdit")]
    public class NestedListPPCIDRepositoryItem : RepositoryItemPopupContainerEdit
    {
        static NestedListPPCIDRepositoryItem()
        {
            RegisterCustomEdit();
        }

        public const string CustomPopupEditName = "NestedListControlRepositoryItem";
        private System.ComponentModel.IContainer components;

        PopupContainerControl popupContainerControl = new PopupContainerControl();

        private NestedListPPCIDEditPopup _internalControl;

        public NestedListPPCIDRepositoryItem() : base()
        {
            // Typing is disabled, so the value changes only through the popup.
            this.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;

            _internalControl = new NestedListPPCIDEditPopup()
            {
                Dock = DockStyle.Fill
            };
            _internalControl.ButtonClicked += _internalControl_ButtonClicked;

            this.QueryResultValue += NestedListPPCIDRepositoryItem_QueryResultValue;

            popupContainerControl.Size = _internalControl.Size;
            popupContainerControl.Controls.Add(_internalControl);
            
            PopupControl = popupContainerControl;
            // With no resizing, no outer-click or focus-loss closing and no close button, only the
            // OK and Cancel buttons end the popup.
            PopupControl.PopupContainerProperties.PopupSizeable = false;
            PopupControl.PopupContainerProperties.CloseOnOuterMouseClick = false;
            PopupControl.PopupContainerProperties.CloseOnLostFocus = false;
            PopupControl.PopupContainerProperties.ShowPopupCloseButton = false;
            Popup += Editor_Popup;
        }

        public static void RegisterCustomEdit()
        {
            // Links the name to NestedListPPCIDEditor, this repository item, the popup-container
            // view info and a button-edit painter.
            EditorRegistrationInfo.Default.Editors.Add(new EditorClassInfo(CustomPopupEditName, typeof(NestedListPPCIDEditor),
                typeof(NestedListPPCIDRepositoryItem), typeof(PopupContainerEditViewInfo),
                new DevExpress.XtraEditors.Drawing.ButtonEditPainter(), true));
        }

        private void NestedListPPCIDRepositoryItem_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // Whatever is selected in the tree at closing becomes the editor's result, computed
            // through the EditValue getter.
            e.Value = _internalControl.EditValue;
        }

        private void _internalControl_ButtonClicked(object sender, CloseUpEventArgs cuea)
        {
            // OwnerEdit is null when the popup is not attached to an editor, and then nothing is
            // closed.
            if (cuea.AcceptValue)
            {
                cuea.Value = _internalControl.EditValue;
                if (popupContainerControl.OwnerEdit != null)
                {
                    popupContainerControl.OwnerEdit.ClosePopup();
                }
            }
            else
            {
                if (popupContainerControl.OwnerEdit != null)
                {
                    popupContainerControl.OwnerEdit.CancelPopup();
                }
            }
        }

        /// <summary>
        /// Reloads the tree from the editor's current value each time the popup opens. A null value
        /// leaves the tree from the previous opening.
        /// </summary>
        private void Editor_Popup(object sender, EventArgs e)
        {
            PopupContainerEdit editor = sender as PopupContainerEdit;
            if (editor != null)
            {
                if (editor.EditValue != null)
                {
                    _internalControl.EditValue = (SwitchPageSolutionInfo)editor.EditValue;
                }
            }
        }

        /// <summary>
        /// Only a managed dispose with an existing container releases the container, and the base
        /// class is disposed in every case.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
