/*
 * Runs a three-step wizard that fills a SolutionInfo in memory: a solution folder name, then
 * projects, then a tree of pages and sub-pages for each project. The constructor takes the
 * SolutionInfo and the parent folder, and each step's handlers add or remove ProjectInfo and
 * PageInfo objects in both the on-screen controls and the model. Forward moves are checked in
 * wizardControl1_SelectedPageChanging, which also turns the folder name into _SolutionBasePath;
 * the project and page checks rely on that value. Entering the pages step refills the project
 * combo box, and the page tree is rebuilt from the chosen project's model each time the selection
 * changes.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions.Info;
using Sydefen.Resources.Resources;
using Sydefen.UI.Resources;
using Sydefen.Utils;
using Sydefen.Utils.Files;
using Sydefen.Utils.Paths;
using System;
using System.IO;
namespace Sydefen.UI.InputDialogs
{
    public partial class NewSolutionWizard : XtraForm
    {
        #region Private Members
        // The solution info.
        private SolutionInfo         _SolutionInfo = null;
        /// <summary>
        /// Folder that new project and page names are checked against; it starts equal to the root
        /// path and becomes root plus the chosen folder name once the solution page is passed.
        /// </summary>
        private String               _SolutionBasePath = String.Empty;
        /// <summary>
        /// Parent folder passed to the constructor; it never changes, so the solution folder name
        /// is always combined with it afresh.
        /// </summary>
        private String               _SolutionRootPath = String.Empty;
        /// <summary>
        /// Placeholder item shown first in the project combo box; the code compares against this
        /// exact instance to mean "no project selected".
        /// </summary>
        private ProjectInfo          _NoProject = new ProjectInfo();
        #endregion

        #region Public Constructors
        public NewSolutionWizard (SolutionInfo fi, String SolutionPath)
        {
            InitializeComponent();

            // The wizard writes into this caller-owned object, so the caller reads the result from
            // it rather than from the form.
            _SolutionInfo                 = fi;
            _SolutionBasePath             = SolutionPath;
            _SolutionRootPath             = SolutionPath;
            _NoProject.Name               = SydefenUIRes.NO_PROJECT_NAME;

            lblSolutionPath.Text          = SolutionPath;
            wizardProjectPage.DescriptionText += Environment.NewLine +
                                                 SydefenUIRes.NO_MORE_PROJECTS_CAN_BE_CREATED;

            txtFolderName.Focus();
        }
        #endregion

        #region Project Creation
        /// <summary>
        /// Allows only one project at a time: after one is added, Add is disabled and Delete
        /// enabled, and deleting the last project reverses this.
        /// </summary>
        private void SolutionContainsProject (Boolean IsProjectCreated)
        {
            btnAddProject.Enabled    = !IsProjectCreated;
            btnDeleteProject.Enabled =  IsProjectCreated;
        }

        /// <summary>
        /// A project is added only if its name is not empty, matches no listed project ignoring
        /// case, and names no existing folder under _SolutionBasePath; otherwise an error is shown
        /// on the text box and nothing is added.
        /// </summary>
        private void btnAddProject_Click (Object sender, EventArgs e)
        {
            // Reset error
            dxErrorProvider1.ClearErrors ();
            if (!String.IsNullOrEmpty(txtProjectName.Text))
            {
                if (!ProjectExists(txtProjectName.Text))
                {
                    ProjectInfo projName = new ProjectInfo();
                    projName.Name = txtProjectName.Text;

                    if (!Directory.Exists(Path.Combine(_SolutionBasePath, projName.Name)))
                    {
                        // The project goes into both the list box and the model, so later
                        // duplicate checks read the list box while page creation reads the model.
                        lbProjects.Items.Add(projName);
                        _SolutionInfo.Projects.Add(projName);

                        // Count 1 means this is the first project, so the buttons switch to the
                        // single-project state.
                        if (_SolutionInfo.Projects.Count == 1)
                        {
                            SolutionContainsProject(true);
                        }
                    }
                    else
                    {
                        dxErrorProvider1.SetError(txtProjectName, String.Format(SydefenUIRes.ERROR_CREATING_PROJECT_FOLDER, projName.Name));
                    }
                }
                else
                {
                    dxErrorProvider1.SetError(txtProjectName, String.Format(SydefenUIRes.PROJECT_ALREADY_EXISTS, txtProjectName.Text));
                }
            }
        }

        /// <summary>
        /// Compares with ignoreCase true, so "Main" and "main" count as the same project.
        /// </summary>
        private Boolean ProjectExists(String sProjectName)
        {
            foreach (ProjectInfo item in lbProjects.Items)
            {
                if (String.Compare(sProjectName, item.Name, true ) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Does nothing when no item is selected; otherwise removes the same ProjectInfo from both
        /// the model and the list box.
        /// </summary>
        private void btnDeleteProject_Click (Object sender, EventArgs e)
        {
            if (lbProjects.SelectedIndex != -1)
            {
                ProjectInfo proji = (ProjectInfo)lbProjects.SelectedItem;

                _SolutionInfo.Projects.Remove(proji);
                lbProjects.Items.Remove(lbProjects.SelectedItem);
                if (_SolutionInfo.Projects.Count == 0)
                {
                    SolutionContainsProject(false);
                }

            }
        }
        #endregion

        #region Pages Creation
        /// <summary>
        /// A page is added only when a real project is selected, the name is not empty, no node in
        /// the tree already uses the name, and no folder exists for it.
        /// </summary>
        private void btnAddPage_Click (Object sender, EventArgs e)
        {
            // Reset error
            dxErrorProvider1.ClearErrors();
            // Reference comparison with the placeholder instance; choosing the placeholder
            // silently ignores the click.
            if (cbProjects.SelectedItem != _NoProject)
            {
                if (!String.IsNullOrEmpty(txtPageName.Text))
                {
                    ProjectInfo proji = (ProjectInfo)cbProjects.SelectedItem;

                    if (proji != null)
                    {
                        if (!PageExistsInTreeList(txtPageName.Text))
                        {
                            PageInfo pinfo = new PageInfo();

                            pinfo.Name = txtPageName.Text;
                            pinfo.HorizontalResolution = Convert.ToUInt32(spinHorizontalResolution.Value);
                            pinfo.VerticalResolution = Convert.ToUInt32(spinVerticalResolution.Value);
                            // Builds the folder path as base, project, page; for example
                            // "C:\Sol\A", project "P" and page "Home" give "C:\Sol\A\P\Home".
                            if (!Directory.Exists(Path.Combine(_SolutionBasePath + @"\" + proji.Name, pinfo.Name)))
                            {
                                // The new page goes under whichever tree node has focus, which may
                                // be the project node or another page.
                                AddPageToSelectedNode(tlPages.FocusedNode, proji, pinfo);
                            }
                            else
                            {
                                dxErrorProvider1.SetError(txtPageName, String.Format(SydefenUIRes.ERROR_CREATING_PAGE_FOLDER, pinfo.Name));
                            }
                        }
                        else
                        {
                            dxErrorProvider1.SetError(txtPageName, String.Format(SydefenUIRes.PAGE_ALREADY_EXISTS, txtPageName.Text));
                        }
                    }
                    else
                    {
                        MsgBoxes.Warning(SydefenUIRes.PROJECTINFO_NOT_AVAILABLE);
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the tree and the model in step: the new node hangs under the focused node, and the
        /// PageInfo joins the project's Pages when that node is the project, or the parent page's
        /// SubPages otherwise. With no focused node it goes under the first root node, which is the
        /// project node built in cbProjects_SelectedValueChanged.
        /// </summary>
        private void AddPageToSelectedNode(TreeListNode tlnSelected, ProjectInfo proji, PageInfo pi)
        {
            if (tlnSelected == null)
            {
                proji.Pages.Add(pi);
                TreeListNode tlnCreate = tlPages.AppendNode(new object[] { pi }, tlPages.Nodes.FirstNode);
                tlnCreate.Tag = pi;
            }
            else
            {
                TreeListNode tlnCreate = tlPages.AppendNode(new object[] { pi }, tlnSelected);
                tlnCreate.Tag = pi;
                if (tlnSelected.Tag is ProjectInfo)
                {
                    proji.Pages.Add(pi);
                }
                else
                {
                    PageInfo parentPage = (PageInfo)tlnSelected.Tag;
                    parentPage.SubPages.Add(pi);
                }
            }
        }

        /// <summary>
        /// Searches below the project root node, so the project's own name is not compared; unlike
        /// ProjectExists, the comparison here is case-sensitive.
        /// </summary>
        private Boolean PageExistsInTreeList(String sPageName)
        {
            TreeListNode tlnRoot = tlPages.Nodes.FirstNode;
            return ExistPageInTreeList(tlnRoot.Nodes, sPageName);
        }

        /// <summary>
        /// Depth-first search that stops at the first match; a node with children is matched by its
        /// own name or by anything found beneath it.
        /// </summary>
        private Boolean ExistPageInTreeList(TreeListNodes tlnodes, String sPageName)
        {
            Boolean DoExits = false;
            foreach (TreeListNode tlnode in tlnodes)
            {
                if (!tlnode.HasChildren)
                {
                    PageInfo pi = (PageInfo)tlnode.Tag;
                    if (String.Compare(pi.Name, sPageName) == 0)
                    {
                        DoExits = true;
                    }
                }
                else
                {
                    DoExits = (String.Compare(((PageInfo)tlnode.Tag).Name, sPageName) == 0) ||
                              ExistPageInTreeList(tlnode.Nodes, sPageName);
                }
                if (DoExits)
                {
                    break;
                }
            }
            return DoExits;
        }

        /// <summary>
        /// Only page nodes can be deleted, never the project root; the page is removed from its
        /// parent's list in the model and its node is removed from the tree. Its sub-pages go with
        /// it because they are held by the removed page.
        /// </summary>
        private void btnDeletePage_Click (Object sender, EventArgs e)
        {
            if ((tlPages.FocusedNode != null) &&
                (tlPages.FocusedNode.Tag is PageInfo))
            {
                PageInfo pi = (PageInfo)tlPages.FocusedNode.Tag;
                // The parent's tag decides which list held the page: the project's Pages for a
                // top-level page, the parent page's SubPages otherwise.
                if (tlPages.FocusedNode.ParentNode.Tag is ProjectInfo)
                {
                    ProjectInfo proji = (ProjectInfo)tlPages.FocusedNode.ParentNode.Tag;
                    proji.Pages.Remove(pi);
                }
                else
                {
                    PageInfo pin = (PageInfo)tlPages.FocusedNode.ParentNode.Tag;
                    pin.SubPages.Remove(pi);
                }
                tlPages.FocusedNode.ParentNode.Nodes.Remove(tlPages.FocusedNode);
            }
        }
        #endregion

        #region Wizard
        private void wizardControl1_PrevClick (Object sender, DevExpress.XtraWizard.WizardCommandButtonClickEventArgs e)
        {

        }

        /// <summary>
        /// Only forward moves are checked, so Back is always allowed; setting e.Cancel keeps the
        /// wizard on the current page.
        /// </summary>
        private void wizardControl1_SelectedPageChanging (Object sender, DevExpress.XtraWizard.WizardPageChangingEventArgs e)
        {
            e.Cancel = false;

            if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
            {
                if (e.PrevPage == wizardSolutionPage)
                {
                    // The folder name must be non-empty, a valid file name, and not an existing
                    // folder under the root path, checked in that order with a matching error for
                    // each.
                    e.Cancel = String.IsNullOrEmpty(txtFolderName.Text);
                    if (!e.Cancel)
                    {
                        e.Cancel = !FileFunctions.IsValidFileName(txtFolderName.Text);
                        if (!e.Cancel)
                        {
                            String basePath = Path.Combine(_SolutionRootPath, txtFolderName.Text);
                            e.Cancel = Directory.Exists(basePath);
                            if (!e.Cancel)
                            {
                                _SolutionInfo.Name = txtFolderName.Text;
                                // For example, root "C:\Sol" and name "A" give "C:\Sol\A", the
                                // folder used by the project and page folder checks in later
                                // steps.
                                _SolutionBasePath = Path.Combine(_SolutionRootPath, txtFolderName.Text);

                            }
                            else
                            {
                                dxErrorProvider1.SetError(txtFolderName, String.Format(SydefenUIRes.ERROR_CREATING_SOLUTION_FOLDER, txtFolderName.Text));
                            }
                        }
                        else
                        {
                            dxErrorProvider1.SetError(txtFolderName, String.Format(String.Format(SydefenUIRes.ERROR_SOLUTION_NAME_CONTAINS_UNALLOWED_CHARS, CharFunctions.CharArrayToApostropheString(Path.GetInvalidFileNameChars())), txtFolderName.Text));
                        }
                    }
                    else
                    {
                        dxErrorProvider1.SetError(txtFolderName, SydefenUIRes.SOLUTION_NAME_EMPTY);
                    }
                }
                else
                    if (e.PrevPage == wizardProjectPage)
                    {
                        // The project step cannot be left forward until at least one project
                        // exists.
                        e.Cancel = lbProjects.ItemCount == 0;
                    }
            }
        }

        /// <summary>
        /// Each forward arrival at the pages step refills the combo box from the model, with the
        /// placeholder first and then every project.
        /// </summary>
        private void wizardControl1_SelectedPageChanged (Object sender, DevExpress.XtraWizard.WizardPageChangedEventArgs e)
        {
            if (e.Direction == DevExpress.XtraWizard.Direction.Forward)
            {
                if (e.Page == wizardPagesPage)
                {
                    // Add projects to the combo box.
                    cbProjects.Properties.Items.Clear();
                    cbProjects.Properties.Items.Add(_NoProject);
                    Boolean bSelectFirstProject = true;
                    ProjectInfo projins_tmp = null;
                    foreach (ProjectInfo proj in _SolutionInfo.Projects)
                    {
                        if (bSelectFirstProject)
                        {
                            projins_tmp = proj;
                            bSelectFirstProject = false;
                        }
                        cbProjects.Properties.Items.Add(proj);
                    }
                    // Selects the first project, or the placeholder if there are none; the
                    // selection change is what lets cbProjects_SelectedValueChanged rebuild the
                    // tree.
                    if (projins_tmp != null)
                    {
                        cbProjects.SelectedItem = projins_tmp;
                    }
                    else
                    {
                        cbProjects.SelectedItem = _NoProject;
                    }
                }
                else
                    if (e.Page == wizardSolutionPage)
                    {
                        txtFolderName.Focus();
                    }
            }
        }
        #endregion

        #region Wizard Controlls
        /// <summary>
        /// Discards the whole tree and rebuilds it from the selected project's model, so nodes
        /// always mirror the model; the placeholder leaves the tree empty.
        /// </summary>
        private void cbProjects_SelectedValueChanged (Object sender, EventArgs e)
        {
            if (cbProjects.SelectedItem != _NoProject)
            {
                tlPages.Nodes.Clear();
                ProjectInfo projins = (ProjectInfo)cbProjects.SelectedItem;
                TreeListNode tlnParent = null;
                // The project becomes the single root node, tagged with its ProjectInfo so page
                // handlers can tell it apart from page nodes.
                TreeListNode tlnRoot = tlPages.AppendNode(new object[] { projins }, tlnParent);
                tlnRoot.Tag = projins;
                CreatePagesTreeFromScratch(tlnRoot, projins.Pages);
            }
            else
            {
                tlPages.Nodes.Clear();
            }
        }

        /// <summary>
        /// Recursively adds one node per PageInfo, tagged with that PageInfo, and nests sub-pages
        /// under their parent's node to any depth.
        /// </summary>
        private void CreatePagesTreeFromScratch(TreeListNode root, System.Collections.Generic.List<PageInfo> lstPagInfo)
        {
            foreach (PageInfo pi in lstPagInfo)
            {
                TreeListNode tlnPage = tlPages.AppendNode(new object[] { pi }, root);
                tlnPage.Tag = pi;
                if (pi.SubPages.Count > 0)
                {
                    CreatePagesTreeFromScratch(tlnPage, pi.SubPages);
                }
            }
        }
        #endregion

        /// <summary>
        /// The button's DialogResult of OK, set in the designer, closes the form; this handler adds
        /// nothing of its own.
        /// </summary>
        private void btnCreateDefaultSolution_Click (Object sender, EventArgs e)
        {
        }

        private void NewSolutionWizard_Load (Object sender, EventArgs e)
        {

        }
        #region TextEdit Handlers
        private void txtFolderName_EditValueChanging(object sender, DevExpress.XtraEditors.Controls.ChangingEventArgs e)
        {

        }

        private void txtFolderName_KeyPress (Object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Marks a keystroke as handled, so it is never typed, whenever PathFunctions flags its
            // character as special for directory names.
            e.Handled = PathFunctions.IsSpecialCharacterForDirectoryName(e.KeyChar);
        }
        #endregion
    }
}
