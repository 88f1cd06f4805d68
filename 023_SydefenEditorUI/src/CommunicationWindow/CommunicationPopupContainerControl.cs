/*
 * Builds a checkable tree of a solution inside a popup. The tree holds one solution node, its
 * projects, their pages and sub-pages, and under each page its components, nested by parent ID.
 * The inner tree control's OK and Cancel are passed on as this control's own events.
 * LoadComponents must run before GetNewCheckedComponents, because it stores the first checked IDs
 * that the latter takes away from the current selection.
 */
using System;
using DevExpress.XtraEditors;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Editor.Definitions.EditorItemProvider;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.Utils;
using Sydefen.Utils;

namespace Sydefen.Editor.UI.CommunicationWindow {
    public partial class CommunicationPopupContainerControl : PopupContainerControl {
        /// <summary>
        /// Stays null until LoadComponents receives a non-null solution.
        /// </summary>
        private PPCIDList _lstComponentsCheckedOnLoad;

        public CommunicationPopupContainerControl() {
            InitializeComponent();
            // The inner control's buttons are relayed so owners subscribe only to this control.
            tlComponents.OnOK += tlComponents_OnOK;
            tlComponents.OnCancel += tlComponents_OnCancel;
        }

        public event NoParamNoReturnDelegate OnOK;

        public event NoParamNoReturnDelegate OnCancel;

        private void tlComponents_OnOK() {
            if(OnOK != null)
                OnOK();
        }

        private void tlComponents_OnCancel() {
            if(OnCancel != null)
                OnCancel();
        }

        public void LoadComponents(SolutionInfo si, PPCIDList lstComponentsChecked) {
            // A null solution leaves the current tree and the stored list unchanged.
            if(si != null) {
                _lstComponentsCheckedOnLoad = lstComponentsChecked;
                tlComponents.Clear();
                //SolutionInfo:
                tlComponents.AddSolutionNode(si.ID, si.Name, EditorItemsProvider.Singleton.GetIconIndex("TypeSolution"));
                foreach(ProjectInfo pri in si.Projects) {
                    TreeListNode tln = tlComponents.AddProjectNode(pri.ID, pri.Name, EditorItemsProvider.Singleton.GetIconIndex("TypeProject"));
                    AddSubnodes(tln, pri.Pages, lstComponentsChecked);
                }
                tlComponents.ExpandRoot();

                //Nach Namen sortieren
                tlComponents.ForceResortingOfTreeList(0);
            }
        }

        private void AddSubnodes(TreeListNode parent, System.Collections.Generic.List<PageInfo> listpag, PPCIDList lstComponentsChecked) {
            foreach(PageInfo pageinfo in listpag) {
                TreeListNode tln = tlComponents.AddPageNode(parent, pageinfo.ID, pageinfo.Name, EditorItemsProvider.Singleton.GetIconIndex("TypePage"));
                // Recursing here builds the full page hierarchy, to any depth, before the page's
                // own components are attached.
                AddSubnodes(tln, pageinfo.SubPages, lstComponentsChecked);
                //Components der Seite als TreeListNode anlegen
                foreach(ComponentInfo ci in pageinfo.Components) {
                    // Only components sitting directly on a page start a branch; components nested
                    // inside another component are reached through the recursion in
                    // CreateComponentSubnodes2, which matches them by ParentID.
                    if(ci.ParentID.IsPage()) {
                        CreateComponentSubnodes2(tln, ci, pageinfo.Components, lstComponentsChecked);
                    }
                }
            }
        }

        private void CreateComponentSubnodes2(TreeListNode tlnParent, ComponentInfo ci, ComponentInfoList lst, PPCIDList lstComponentsChecked) {
            bool bNodeChecked = lstComponentsChecked.Contains(ci.ID);
            TreeListNode tlnnew = tlComponents.AddComponentNode(tlnParent, ci.ID, ci.Name, ci.Type,
                EditorItemsProvider.Singleton.GetIconIndex(ci.Type), bNodeChecked);

            //subcomponents
            foreach(ComponentInfo ci2 in lst) {
                // A child is taken when its MakroContainerAutoID is 0 or its type is
                // MakroPanelComponent; for example, a child with MakroContainerAutoID 5 and
                // another type is left out, together with everything below it.
                if(ci2.MakroContainerAutoID == 0 || ci2.Type.Equals("MakroPanelComponent")) {
                    // Each call scans the page's whole component list, so children are found by
                    // ParentID whatever their order in the list.
                    if(ci2.ParentID == ci.ID) {
                        CreateComponentSubnodes2(tlnnew, ci2, lst, lstComponentsChecked);
                    }
                }
            }
            //Eltern aufklappen
            if(bNodeChecked) {
                // Every checked component has its ancestors opened, so the first selection is
                // visible without expanding by hand.
                ExpandParentNodes(tlnnew);
            }
        }

        /// <summary>
        /// Recurses up to the root first, then sets Expanded on the way back down, ending with the
        /// node itself; a null node does nothing.
        /// </summary>
        private void ExpandParentNodes(TreeListNode tln) {
            if(tln != null) {
                if(tln.ParentNode != null) {
                    ExpandParentNodes(tln.ParentNode);
                }
                tln.Expanded = true;
            }
        }

        public PPCIDList GetCheckedComponents() {
            return tlComponents.GetCheckedComponents();
        }

        /// <summary>
        /// Gibt von allen ausgewählten Knoten diejenigen zurück, die zusätzlich zu den ursprünglich übergebenen checked sind!
        /// </summary>
        /// <returns></returns>
        public PPCIDList GetNewCheckedComponents() {
            // Example: checked on load {A, B} and checked now {B, C}; removing A and B leaves {C}.
            PPCIDList lstRes = GetCheckedComponents();
            //Wenn ein PPCID schon einmal übergeben wurde, dann entferne diesen jetzt wieder, 
            //da nur bisher nicht-drin-gewesene zurückgegeben wird
            foreach(PPCID id in _lstComponentsCheckedOnLoad) {
                lstRes.Remove(id);
            }
            return lstRes;
        }

        public void SetImageListOfTreelist(ImageCollection il) {
            tlComponents.ComponentsTreelist.SelectImageList = il;
        }

        /// <summary>
        /// Löscht den bisherigen Solution Baum
        /// </summary>
        public void Clear() {
            // Only the tree nodes are cleared; the list stored by LoadComponents is kept.
            tlComponents.ComponentsTreelist.ClearNodes();
        }
    }
}
