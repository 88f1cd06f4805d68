/*
 * View contract for the communication window, built on DevExpress tree list nodes and an image
 * collection. It keeps a left and a right tree list; each has its own selection clearing and
 * shared-property node lookup, and renames pick one side through bRightView. Nodes are created,
 * updated, expanded and deleted by the presenter. User gestures come back as events, among them
 * drag-and-drop net creation, net renames, deletions of properties from nets, empty-net cleanup
 * and jumps to connected components.
 */
using DevExpress.Utils;
using DevExpress.XtraTreeList.Nodes;
using Sydefen.Definitions;
using Sydefen.Definitions.Facade;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Lists;
using Sydefen.Editor.Definitions;
using Sydefen.Definitions.Serializables;

namespace Sydefen.Editor.UI.CommunicationWindow
{
	public interface ICommunicationView : IUserControlView
	{
        event CreateNetDragAndDropDelegate OnCreateNetDragAndDrop;
        event CreateNodeDelegate OnCreateNode;
		event DeleteSPFromNetDelegate OnDeleteSPFromNet;
        event DeleteSPFromNetDelegate OnDeleteEmptyNets;
        event RequestSplitChars OnRequestSplitChars;
        event RenameNetDelegate OnRenameNetOfSP;
        event RenameNetDelegate OnRenameNetToChannelName;
        event CreateEmptyNetDelegate OnCreateEmptyNet;
        event GotoConnectedComponentDelegate OnGotoConnectedComponent;
        event UpdateSingleComponentDelegate OnUpdateSingleComponent;

        void ClearRightSelectionPart();
        void ClearLeftSelectionPart();
        TreeListNode GetSharedPropertyNodeLeftTreelist(SharedPropertyPacketID sppid);
        TreeListNode GetSharedPropertyNodeRightTreelist(SharedPropertyPacketID sppid);
        /// <summary>
        /// ComponentMakroId defaults to uint.MinValue, which is 0, and IsMakroComponent defaults to
        /// false, so calls that omit them pass 0 and false.
        /// </summary>
        TreeListNode GetOrCreateNode(TreeListNode tlnParent, string sNodeName, SydefenID eid, int Index, uint ComponentMakroId = uint.MinValue,bool IsMakroComponent = false);
        /// <summary>
        /// Like GetOrCreateNode, the makro id defaults to uint.MinValue, which is 0, when it is
        /// left out.
        /// </summary>
        TreeListNode CreateNode(TreeListNode tlnParentNode, string NodeName, string NodeType, string sAddtionalInfo1, string sAdditionalInfo2, string NetName, SydefenID id, int Index, uint ComponentMakroId = uint.MinValue);
        void UpdateNode(SharedPropertyPacketID sp, int Index, string GA, string GAName, string NetName);

        void ResortTree();
        void ExpandRoot();
        void ExpandNode(TreeListNode tln);
        void ResetNetwork(TreeListNode tlnSP, int nIconIndexUnconnected);

        void DeleteCommunicationInfoNode(PPCID ComponentID);
        /// <summary>
        /// Unlike DeleteCommunicationInfoNode, this removes the component's node from both the left
        /// and the right tree list.
        /// </summary>
        void DeleteCommunicationInfoNodeInBothTreelists(PPCID ComponentID);
        void BeginUpdate();
        void EndUpdate();
        void SetImageList(ImageCollection il);

        // the treelist content (Solution,Project,Page. parts) is loaded initially without expanding
        // the componetns part of each page - thus only the top level nodes are created
        // if the solution is presented, a event is fired to fill in the page's component reated child nodes
        // this event is OnGetSolutionInfo now.
        void InitializeSolution(SolutionInfo si);

        event GetComponentSharedPropertyInfoDelegate OnComponentsPopupQueryResult;
        event GetSolutionInfoDelegate OnGetSolutionInfo;

        void ShowCommunicationInfoOnSelectedComponents(CommunicationInfo ci);

        void LoadSelectedComponentToLeftTreelist();
        void LoadSelectedComponentToRightTreelist();

        /// <summary>
        /// The only property here with both a getter and a setter, so the presenter can read back
        /// the current popup-selection mode as well as change it.
        /// </summary>
        bool ShowComponentsOfPopupSelection { get; set; }

        void ChangeItemNodeName(PPCID ItemID, string sNewName, bool bRightView);

		event GetSharedPropertyInfoDelegate OnGetSharedPropertyInfo;
        void RenameSolutionNode(string newName, bool bRightView);
        void RenameProjectNode(string newName, PPCID id, bool bRightView);
        void RenamePageNode(string newName, PPCID id, bool bRightView);

	}

    /// <summary>
    /// Same shape as NoParamDelegate: no parameters, no return value.
    /// </summary>
    public delegate void NoParamNoReturnDelegate();
}
