/*
 * Builds a tree in a DevExpress TreeList: one solution root, project nodes under it, page nodes
 * under projects and component leaves under pages. Each node's Tag holds its ID. Callers add nodes
 * top-down, because each Add call needs the node returned for its parent, and must call Clear
 * before adding a new solution root. The user ticks components in the check column, and
 * GetCheckedComponents gathers the ticked IDs by walking the whole tree. The OK and Cancel buttons
 * are passed on to callers as the OnOK and OnCancel events.
 */
using System;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using Sydefen.Definitions.IDs;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;

namespace Sydefen.Editor.UI.CommunicationWindow
{
    public partial class CommunicationTreelistOKCancelUserControl : DevExpress.XtraEditors.XtraUserControl
    {
        /// <summary>
        /// Null means no solution has been added. It is set by AddSolutionNode and reset to null
        /// only by Clear.
        /// </summary>
        TreeListNode    _SolutionNodeRoot = null;

        public CommunicationTreelistOKCancelUserControl()
        {
            InitializeComponent();            
        }

        public event NoParamNoReturnDelegate    OnOK;
        public event NoParamNoReturnDelegate    OnCancel;

        private void btnOK_Click(object sender, EventArgs e)
        {
            // With no subscriber, the click does nothing beyond the button's DialogResult.
            if(OnOK != null)
            {
                OnOK();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (OnCancel != null)
            {
                OnCancel();
            }
        }

        public void AddSolutionNode(SolutionID sid, string sSolutionName, int nIndex)
        {
            if (_SolutionNodeRoot == null)
            {
                // The solution name fills the first data column, "Project". The check column stays
                // empty.
                _SolutionNodeRoot = tlComponentsView.AppendNode(new object[] { sSolutionName }, 0);
                _SolutionNodeRoot.Tag = sid;
                _SolutionNodeRoot.Selected = false;
                _SolutionNodeRoot.SelectImageIndex = nIndex;
                _SolutionNodeRoot.ImageIndex = nIndex;
            }
            else
            {
                // A second root is refused, so the tree holds at most one solution until Clear
                // runs.
                throw new Exception("Please call clear before you add a solution node.");
            }
        }

        public TreeListNode AddProjectNode(PPCID ProjID, string sProjName, int nIndex)
        {
            if (_SolutionNodeRoot != null)
            {
                // Projects are attached to the root through its Id, so all of them are siblings
                // directly under the solution.
                TreeListNode    tlnProj=tlComponentsView.AppendNode(new object[] { sProjName }, _SolutionNodeRoot.Id);
                tlnProj.Tag = ProjID;
                tlnProj.SelectImageIndex = nIndex;
                tlnProj.ImageIndex = nIndex;

                return tlnProj;
            }
            else
            {
                throw new System.MemberAccessException("Solution Node is null.");
            }
        }

        public TreeListNode AddPageNode(TreeListNode tlnProj, PPCID PageID, string sPageName, int nIndex)
        {
            // This only tests that a solution exists. The page goes under whatever tlnProj the
            // caller passes.
            if (_SolutionNodeRoot != null)
            {
                TreeListNode tlnPage = tlComponentsView.AppendNode(new object[] { sPageName }, tlnProj);
                tlnPage.Tag = PageID;
                tlnPage.ImageIndex = nIndex;
                tlnPage.SelectImageIndex = nIndex;

                return tlnPage;
            }
            else
            {
                throw new System.MemberAccessException("Solution Node is null.");
            }
        }

        public TreeListNode AddComponentNode(TreeListNode tlnPage, PPCID ComponentID, string sComponentName, string sComponentType, int nIndex, bool IsChecked)
        {
            TreeListNode  tlnComponent = null;

            if (tlnPage != null)
            {
                tlnComponent = tlComponentsView.AppendNode(new object[] { sComponentName }, tlnPage);
                tlnComponent.Tag = ComponentID;

                // Only component nodes get a check value. The other nodes leave it null, which
                // GetCheckedComponentsFromNode reads as unticked.
                tlnComponent.SetValue(tlcCheckState.AbsoluteIndex, IsChecked);
                tlnComponent.ImageIndex = nIndex;
                tlnComponent.SelectImageIndex = nIndex;
            }
            else
            {
                throw new System.MemberAccessException("Page is null");
            }

            return tlnComponent;
        }

        public void ForceResortingOfTreeList(int ColumnID)
        {
            if(tlComponentsView.Columns[ColumnID] != null)
            {
                tlComponentsView.BeginSort();

                // BeginSort/EndSort wrap the change so the nodes are re-sorted once. For example,
                // ColumnID 0 orders the nodes by name.
                tlComponentsView.Columns[ColumnID].SortOrder = System.Windows.Forms.SortOrder.Ascending;

                tlComponentsView.EndSort();
            }
        }

        public  void    Clear()
        {
            // Tags are cleared while the nodes can still be walked. Resetting the root afterwards
            // lets AddSolutionNode succeed again.
            DisposeTags(_SolutionNodeRoot);

            tlComponentsView.ClearNodes();
            _SolutionNodeRoot = null;
        }

        private void DisposeTags(TreeListNode    tln)
        {
            if (tln != null)
            {
                if (tln.Tag != null)
                {
                    tln.Tag = null;
                }
                foreach (TreeListNode tlnChild in tln.Nodes)
                {
                    DisposeTags(tlnChild);
                }
            }
        }

        public  TreeList    ComponentsTreelist
        {
            get
            {
                return  tlComponentsView;
            }
        }

        public PPCIDList GetCheckedComponents()
        {
            PPCIDList lstComponentIDs = new PPCIDList();

            GetCheckedComponentsFromNode(tlComponentsView.Nodes, ref lstComponentIDs);

            return lstComponentIDs;
        }

        private void GetCheckedComponentsFromNode(TreeListNodes tlNodes, ref PPCIDList lstComponentIDs)
        {
            foreach (TreeListNode tln in tlNodes)
            {
                // The null test keeps the bool cast from failing on nodes without a check value. A
                // true value adds the node's Tag as a PPCID.
                if (tln.GetValue(tlcCheckState.AbsoluteIndex) != null && ((bool)tln.GetValue(tlcCheckState.AbsoluteIndex)))
                {
                    lstComponentIDs.Add((PPCID)tln.Tag);
                }
                // Children are searched whether the parent is ticked or not, so ticked nodes at
                // any depth are found.
                if (tln.HasChildren)
                {
                    GetCheckedComponentsFromNode(tln.Nodes, ref lstComponentIDs);
                }
            }
        }

        private void tlComponentsView_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            // In the check column, any node whose Tag is not a component ID gets the read-only
            // text editor instead of the checkbox. Only components can then be ticked.
            if (e.Node != null && !IsComponentNode(e.Node) && (e.Column.AbsoluteIndex == tlcCheckState.AbsoluteIndex))
            {
                e.RepositoryItem = riReadOnlyTextEditor;                
            }
        }

        private bool IsComponentNode(TreeListNode tln)
        {
            bool bRetVal = false;

            // A Tag that is not a PPCID, such as the root's SolutionID, counts as not a component.
            if (tln.Tag is PPCID)
            {
                if (((PPCID)tln.Tag).IsComponent() == true)
                {
                    bRetVal = true;
                }
            }

            return bRetVal;
        }

        public void ExpandRoot()
        {
           if(tlComponentsView.Nodes.Count > 0)
            {
                TreeListNode    tlnRoot=tlComponentsView.Nodes[0];

                // Only children whose ID reports IsProject are expanded and recursed into. Their
                // page children become visible but stay collapsed.
                ExpandChilds(tlnRoot);
                tlnRoot.Expanded = true;
            }
        }

        private void ExpandChilds(TreeListNode tlnParent)
        {
            foreach(TreeListNode tln in tlnParent.Nodes)
            {
                if(((PPCID)tln.Tag).IsProject() == true)
                {
                    tln.Expanded = true;
                    ExpandChilds(tln);
                }
            }
        }
    }
}
