/*
 * Keeps a communication tree view in step with the component model: it shows the shared properties
 * of selected components and how they are connected, and turns user actions in the view into
 * editor commands. Initialize wires the view's events to handlers here. Those handlers either read
 * from ComponentModelFacade.Singleton, raise OnTriggerCommand with an editor command, or raise
 * OnSelectComponent. The Show and Update methods queue a retriever thread on the thread pool,
 * passing it a callback, an AsyncOperation created on the calling thread and that thread's
 * culture. The callbacks rebuild tree nodes between BeginUpdate and EndUpdate and then dispose the
 * received info. The view must be set, through Create or Initialize, before any other member is
 * used; UIFacade and GlobalSettingsManager must be set before a drag-and-drop connection is made.
 */
#region Using Directives

using System;
using System.Text;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;

using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Interfaces;

using Sydefen.Utils;
using Sydefen.Utils.Settings;
using Sydefen.Utils.Undo;

using Sydefen.ComponentModel.Facade;

using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Actions;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.UI.Commands;

using Sydefen.Resources;
using Sydefen.UI.Resources;

using Sydefen.Editor.UI.CommunicationWindow.Threads;
using Sydefen.Editor.Definitions.EditorItemProvider;

using Sydefen.ComponentModel.Facade.EventArguments;

using Sydefen.Editor.WindowMain;
#endregion

namespace Sydefen.Editor.UI.CommunicationWindow
{
    /// <summary>
    /// Owns one view and exposes two outgoing events: OnTriggerCommand carries editor commands, and
    /// OnSelectComponent carries selection requests to the host window.
    /// </summary>
    public class CommunicationPresenter : ICommunicationPresenter
    {
        /// <summary>
        /// Assigned only in Initialize. Every member except Uninitialize uses it without a null
        /// check.
        /// </summary>
        private ICommunicationView _View;

        /// <summary>
        /// Raised only by the go-to-connected-component handler, with the action name
        /// "TriggerSelectPageOrComponent".
        /// </summary>
        public event TriggerActionDelegate OnSelectComponent;

        /// <summary>
        /// Factory that attaches the concrete CommunicationUserControlV2 view and stamps the
        /// communication window's ID and title. It returns the presenter already subscribed to all
        /// view events.
        /// </summary>
        public static ICommunicationPresenter Create()
        {
            CommunicationPresenter p = new CommunicationPresenter();
            p.Initialize(new CommunicationUserControlV2());
            p.WindowID = UIDefinitions.COMMUNICATION_WINDOW_GUID;
            p.WindowTitle = UIElementTitle.COMMUNICATION_WINDOW_TITLE;
            return p;
        }

        #region internal interface ICommunicationPresenter
        /// <summary>
        /// Subscribes nine view events. A second call adds a second set of handlers, because
        /// nothing is removed first. Uninitialize undoes only the drag-and-drop and node-creation
        /// subscriptions.
        /// </summary>
        public void Initialize(ICommunicationView view)
        {
            _View = view;
            _View.OnCreateNetDragAndDrop +=new CreateNetDragAndDropDelegate(_View_OnCreateNetDragAndDrop);
            _View.OnCreateNode += new CreateNodeDelegate(_View_OnCreateNode);
            _View.OnDeleteSPFromNet +=new DeleteSPFromNetDelegate(_View_OnDeleteSPFromNet);
            _View.OnDeleteEmptyNets +=new DeleteSPFromNetDelegate(_View_OnDeleteEmptyNets);
            _View.OnGotoConnectedComponent +=new GotoConnectedComponentDelegate(_View_OnGotoConnectedComponent);

            _View.OnUpdateSingleComponent +=new UpdateSingleComponentDelegate(_View_OnUpdateSingleComponent);
            _View.OnComponentsPopupQueryResult +=new Sydefen.Editor.Definitions.GetComponentSharedPropertyInfoDelegate(_View_OnComponentsPopupQueryResult);
            _View.OnGetSharedPropertyInfo +=new GetSharedPropertyInfoDelegate(_View_OnGetSharedPropertyInfo);
            _View.OnGetSolutionInfo +=new Sydefen.Editor.Definitions.GetSolutionInfoDelegate(_View_OnGetSolutionInfo);
        }

        /// <summary>
        /// Only logs failures through SimpleTrace.DebugError; the user sees no message. Page IDs
        /// are handled synchronously, and other IDs start a background refresh.
        /// </summary>
        private void _View_OnUpdateSingleComponent(PPCID ComponentID)
        {
            try
            {
                this.UpdateSingleComponent(ComponentID);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Lets the view read the current solution info directly from the facade singleton.
        /// </summary>
        private Sydefen.Definitions.Info.SolutionInfo _View_OnGetSolutionInfo()
        {
            return ComponentModelFacade.Singleton.SolutionInfo;
        }

        /// <summary>
        /// Returns true whatever happens. This includes the case where no OnTriggerCommand handler
        /// is attached and the command is silently dropped, and the command's own result is
        /// ignored.
        /// </summary>
        private bool _View_OnDeleteEmptyNets(PPCID CompID, SharedPropertyID SPID)
        {
            Boolean bRetVal = true;
            // The packet ID is built from the component and shared property IDs with the same 0
            // and false arguments used by every command in this class.
            DeleteEmptyNets cmd = new DeleteEmptyNets(new SharedPropertyPacketID(CompID, SPID, 0, false), null);
            OnTriggerCommand?.Invoke(EditorCommandSender.UILayer, cmd);
            return bRetVal;

        }

        /// <summary>
        /// Asks for confirmation first. It returns true when the user answered Yes, even if no
        /// command handler was attached (then only a warning is traced), and false when the user
        /// declined.
        /// </summary>
        private bool _View_OnDeleteSPFromNet(PPCID CompID, SharedPropertyID SPID)
        {
            bool bRetVal = false;
            if (MsgBoxes.YesNoQuestion(UserMessages.QUESTION_ASK_DELETE_SELECTED_INOUTPUT_FROM_NET) ==
                DialogResult.Yes)
            {
                if (OnTriggerCommand != null)
                {
                    DeleteSPFromNetCommand cmd = new DeleteSPFromNetCommand(new SharedPropertyPacketID(CompID, SPID, 0, false), null);
                    OnTriggerCommand(EditorCommandSender.UILayer, cmd);
                }
                else
                {
                    SimpleTrace.Warning(@"Event OnTriggerCommand is not connected");
                }

                bRetVal = true;
            }

            return bRetVal;
        }

        /// <summary>
        /// Only ComponentID is forwarded, so the host selects the connected component as a whole.
        /// SPID is not used.
        /// </summary>
        private void _View_OnGotoConnectedComponent(PPCID ComponentID, SharedPropertyID SPID)
        {
            if (this.OnSelectComponent != null)
            {
                TriggerSelectPageOrComponentParameter args = new TriggerSelectPageOrComponentParameter();
                args.PageOrComponentID = ComponentID;
                args.SelectSingleComponent = true;
                this.OnSelectComponent("TriggerSelectPageOrComponent", args);
            }
            else
            {
                SimpleTrace.Warning(@"Event OnSelectComponent is not connected");
            }
        }

        /// <summary>
        /// Sends a CreateEmptyNetCommand with the given name. The command result is read but
        /// discarded, and exceptions are only logged.
        /// </summary>
        private void _View_OnCreateEmptyNet(PPCID ComponentID, SharedPropertyID SPID, string GAName)
        {
            try
            {
                CreateEmptyNetCommand cmd = new CreateEmptyNetCommand(new SharedPropertyPacketID(ComponentID, SPID, 0, false), GAName);
                bool? bRetVal = OnTriggerCommand?.Invoke(EditorCommandSender.UILayer, cmd);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// Returns "error" only when the command handler explicitly returns false. It returns an
        /// empty string when the handler is missing (null result), accepts the rename (true), or
        /// throws.
        /// </summary>
        private string _View_OnRenameNetToChannelName(PPCID ComponentID, SharedPropertyID SPID, string NewNetName, bool AllowDuplicateName)
        {
            string ret = string.Empty;   
            try
            {
                RenameNetCommand cmd = new RenameNetCommand(new SharedPropertyPacketID(ComponentID, SPID, 0, false), NewNetName, AllowDuplicateName);
                bool? bRetVal = OnTriggerCommand?.Invoke(EditorCommandSender.UILayer, cmd);
                if(bRetVal.HasValue)
                {
                    if (bRetVal == false)
                    {
                        ret = @"error";
                    }
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return ret;
        }

        /// <summary>
        /// Shows a modal input form prefilled with the current net name. It returns an empty string
        /// on cancel, on empty input, or when the name is unchanged; it returns "error" when the
        /// rename command returns false, and otherwise the new name. Duplicate names are never
        /// allowed here.
        /// </summary>
        private string _View_OnRenameNetOfSP(PPCID ComponentID, SharedPropertyID SPID, string CurrentNetName, bool AllowDuplicateName)
        {
            InputForm frmInput = new InputForm(false);
            frmInput.SetCurrentNetName(CurrentNetName);
            string ret = string.Empty;   

            if (frmInput.ShowDialog() == DialogResult.OK)
            {
                ret = frmInput.InputString;
                if (string.IsNullOrEmpty(ret)) return string.Empty;
                // An unchanged name is treated like a cancel, so no rename command is issued for
                // it.
                if (frmInput.InputString.Equals(CurrentNetName)) return string.Empty;

                RenameNetCommand cmd = new RenameNetCommand(new SharedPropertyPacketID(ComponentID, SPID, 0, false), ret, false);
                bool? bRetVal = OnTriggerCommand?.Invoke(EditorCommandSender.UILayer, cmd);
                if(bRetVal.HasValue)
                {
                    if (bRetVal == false)
                    {
                        ret = @"error";
                    }
                }
            }
            else
            {
                ret = string.Empty;
            }
            
            frmInput.Dispose();
            return ret;
        }

        /// <summary>
        /// Runs each time the view creates a node, so the view always uses the 16-pixel icon list
        /// from the item provider.
        /// </summary>
        void _View_OnCreateNode()
        {
            _View.SetImageList(EditorItemsProvider.Singleton.Get16PxIconList());
        }

        /// <summary>
        /// Write-only. It is read only when a drag-and-drop connection is passed to
        /// NetConnectionMediator.
        /// </summary>
        public IUIFacade UIFacade
        {
            set { _UIFacade = value; }
        }

        private IUIFacade _UIFacade;

        /// <summary>
        /// set the global settings manager
        /// </summary>
        public IEditorSettingsManager GlobalSettingsManager
        {
            // Read only in the drag-and-drop handler, to choose between old-style and new-style
            // connections.
            set { _GSM = value; }
        }
        private IEditorSettingsManager _GSM;

        /// <summary>
        /// Handlers return bool?. Because it is invoked with ?.Invoke, a missing subscriber gives
        /// null, which the rename handlers treat as no error.
        /// </summary>
        public event TriggerCommandDelegate OnTriggerCommand;

        /// <summary>
        /// Passes a dragged source/destination pair to NetConnectionMediator together with the
        /// facades, the command event and the old-style-connection setting. The mediator decides
        /// which commands are raised.
        /// </summary>
        void _View_OnCreateNetDragAndDrop(NetSPPacket np)
        {
            // prevent setting connections in the communication window between different makroinstances
            if ((!np.Source.IsMakroComponent)
                && (!np.Destination.IsMakroComponent)
                && (np.Source.ComponentMakroID != np.Destination.ComponentMakroID))
            {
                // Example: source and destination are both ordinary components with makro IDs 3
                // and 5, so nothing is connected. If either side is a makro component, or the IDs
                // match, the mediator is called.
                return;
            }
            NetConnectionMediator.MediateNetConnection(this._UIFacade, ComponentModelFacade.Singleton, OnTriggerCommand, np, EditorCommandSender.UILayer, this._GSM.GetOldStyleConnections());
        }


        /// <summary>
        /// Detaches only two of the nine handlers attached in Initialize. The others stay attached
        /// to the view.
        /// </summary>
        public void Uninitialize()
        {
            if (_View != null)
            {
                _View.OnCreateNetDragAndDrop -= new CreateNetDragAndDropDelegate(_View_OnCreateNetDragAndDrop);
                _View.OnCreateNode -= new CreateNodeDelegate(_View_OnCreateNode);
            }
        }

        public Guid WindowID
        {
            get { return _WindowID; }
            set { _WindowID = value; }
        }
        private Guid _WindowID;

        public string WindowTitle
        {
            get { return _WindowTitle; }
            set { _WindowTitle = value; }
        }
        private string _WindowTitle;

        /// <summary>
        /// Its callback adds the component's tree next to what is already shown, without clearing
        /// the left part first.
        /// </summary>
        public void ShowAdditionalComponent(PPCID ComponentID)
        {
            AsyncOperation ao = AsyncOperationManager.CreateOperation(null);
            SydefenUICommunicationInfoRetrieverThread runner = new SydefenUICommunicationInfoRetrieverThread(
                ComponentID, InternalShowAdditionalComponent, ao, System.Threading.Thread.CurrentThread.CurrentCulture);
            ThreadPool.QueueUserWorkItem(runner.ThreadProc);
        }

        /// <summary>
        /// Receives the retrieved info by reference. Whether display succeeds or fails, it disposes
        /// the info and nulls the caller's reference. A null info only produces an empty
        /// BeginUpdate/EndUpdate pair, and display errors are logged and shown in a message box.
        /// </summary>
        void InternalShowAdditionalComponent(ref CommunicationInfo ci)
        {
            try
            {
                _View.BeginUpdate();
                if (ci != null)
                {
                    ShowCommunicationInfo(ci);
                    _View.ResortTree();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
            finally
            {
                _View.EndUpdate();

                ci?.Dispose();
                ci = null;
            }
        }

        /// <summary>
        /// Clears the left selection part inside an update bracket. The finally block keeps
        /// BeginUpdate and EndUpdate balanced even if clearing throws.
        /// </summary>
        public void Clear()
        {
            try
            {
                _View.BeginUpdate();
                _View.ClearLeftSelectionPart();
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// A page ID has no component tree, so the left part is just cleared on the calling thread.
        /// Any other ID is reloaded in the background and replaced by
        /// InternalUpdateSingleComponent.
        /// </summary>
        private void UpdateSingleComponent(PPCID ComponentID)
        {
            if (ComponentID.IsPage())
            {
                try
                {
                    _View.BeginUpdate();
                    _View.ClearLeftSelectionPart();
                }
                finally
                {
                    _View.EndUpdate();
                }
                return;
            }

            AsyncOperation ao = AsyncOperationManager.CreateOperation(null);
            SydefenUICommunicationInfoRetrieverThread runner = new SydefenUICommunicationInfoRetrieverThread(
                ComponentID, InternalUpdateSingleComponent, ao, System.Threading.Thread.CurrentThread.CurrentCulture);
            ThreadPool.QueueUserWorkItem(runner.ThreadProc);
        }

        /// <summary>
        /// Same page check as UpdateSingleComponent, but its callback clears the left part before
        /// showing the one component.
        /// </summary>
        public void ShowSingleComponent(PPCID ComponentID)
        {
            if (ComponentID.IsPage())
            {
                try
                {
                    _View.BeginUpdate();
                    _View.ClearLeftSelectionPart();
                }
                finally
                {
                    _View.EndUpdate();
                }
                return;
            }

            AsyncOperation ao = AsyncOperationManager.CreateOperation(null);
            SydefenUICommunicationInfoRetrieverThread runner = new SydefenUICommunicationInfoRetrieverThread(
                ComponentID, InternalShowSingleComponent, ao, System.Threading.Thread.CurrentThread.CurrentCulture);
            ThreadPool.QueueUserWorkItem(runner.ThreadProc);
        }

        /// <summary>
        /// Clears the left part even when the info is null, so a failed lookup leaves the left part
        /// empty.
        /// </summary>
        void InternalShowSingleComponent(ref CommunicationInfo ci)
        {
            try
            {
                _View.BeginUpdate();
                _View.ClearLeftSelectionPart();
                if (ci != null)
                {
                    ShowCommunicationInfo(ci);
                    _View.ResortTree();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
            finally
            {
                _View.EndUpdate();

                ci?.Dispose();
                ci = null;
            }
        }

        /// <summary>
        /// Removes the component's existing nodes from both tree lists before rebuilding them.
        /// Without this step the refreshed component would appear twice.
        /// </summary>
        void InternalUpdateSingleComponent(ref CommunicationInfo ci)
        {
            try
            {
                _View.BeginUpdate();
                if (ci != null)
                {
                    DeleteAdditionalComponent(ci.ComponentID);
                    ShowCommunicationInfo(ci);
                    _View.ResortTree();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
            finally
            {
                _View.EndUpdate();
                ci?.Dispose();
                ci = null;
            }
        }

        /// <summary>
        /// Only the first ID is kept, so makro instance components are not shown mixed together.
        /// Example: a list of three IDs shows only idList[0]. An empty list returns without
        /// touching the view.
        /// </summary>
        public void ShowCreateMakroComponent(PPCIDList idList)
        {
            // remove all other components avoiding communicationinfo mix with instances
            PPCIDList list = new PPCIDList();
            if (idList.Count > 0)
            {
                list.Add(idList[0]);
            }
            else
            {
                return;
            }

            AsyncOperation ao = AsyncOperationManager.CreateOperation(null);
            SydefenUICommunicationInfosRetrieverThread runner = new SydefenUICommunicationInfosRetrieverThread(
                list, InternalShowComponents, ao, System.Threading.Thread.CurrentThread.CurrentCulture);
            ThreadPool.QueueUserWorkItem(runner.ThreadProc);
        }

        /// <summary>
        /// Unlike ShowCreateMakroComponent, this keeps every ID. An empty list still clears the
        /// left part in the callback and leaves it empty.
        /// </summary>
        public void ShowComponents(PPCIDList lstSelectedComponentIDs)
        {
            AsyncOperation ao = AsyncOperationManager.CreateOperation(null);
            SydefenUICommunicationInfosRetrieverThread runner = new SydefenUICommunicationInfosRetrieverThread(
                lstSelectedComponentIDs, InternalShowComponents, ao, System.Threading.Thread.CurrentThread.CurrentCulture);
            ThreadPool.QueueUserWorkItem(runner.ThreadProc);
        }

        /// <summary>
        /// Replaces the whole left part with the infos in the list and sorts once after all are
        /// added. The finally block disposes every info and empties the list even if display failed
        /// partway.
        /// </summary>
        public void InternalShowComponents(ref CommunicationInfoList lst)
        {
            try
            {
                _View.BeginUpdate();
                _View.ClearLeftSelectionPart();
                foreach (CommunicationInfo ci in lst)
                {
                    ShowCommunicationInfo(ci);
                }
                _View.ResortTree();

            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
                MsgBoxes.Error(ex.Message);
            }
            finally
            {
                _View.EndUpdate();
                foreach (CommunicationInfo ci in lst)
                {
                    ci.Dispose();
                }
                lst.Clear();
                lst = null;
            }
        }

        /// <summary>
        /// Builds the path solution &gt; project &gt; page &gt; component. GetOrCreateNode reuses
        /// existing nodes, so several components share their parents. The component's children are
        /// cleared and rebuilt from its shared properties.
        /// </summary>
        private void ShowCommunicationInfo(CommunicationInfo ci)
        {
            // dummy tree to avoid expanding / collapsing while build up trees
            // #40537
            _View.ShowComponentsOfPopupSelection = false;

            // START Solutionname
            TreeListNode tlnSolutionLeft = _View.GetOrCreateNode(null, ci.SolutionName, ci.SolutionID,
                EditorItemsProvider.Singleton.GetIconIndex("TypeSolution"), 0);
            if (tlnSolutionLeft != null)
            {
                // START Projektname
                TreeListNode tlnProjectLeft = _View.GetOrCreateNode(tlnSolutionLeft, ci.ProjectName, ci.ComponentID.ToProjID(),
                    EditorItemsProvider.Singleton.GetIconIndex("TypeProject"), 0);
                tlnSolutionLeft.Expanded = true;

                if (tlnProjectLeft != null)
                {
                    // START Pagename
                    TreeListNode tlnPageLeft = _View.GetOrCreateNode(tlnProjectLeft, ci.PageName, ci.ComponentID.ToPageID(),
                        EditorItemsProvider.Singleton.GetIconIndex("TypePage"), 0);
                    tlnProjectLeft.Expanded = true;

                    if (tlnPageLeft != null)
                    {
                        TreeListNode tlnComponentLeft = _View.GetOrCreateNode(tlnPageLeft, ci.ComponentName, ci.ComponentID,
                            EditorItemsProvider.Singleton.GetIconIndex(ci.Type), ci.ComponentMakroID, ci.IsMakroComponent);
                        tlnPageLeft.Expanded = true;
                        // Clearing the component's children first makes repeated calls rebuild the
                        // component's children instead of appending a second copy.
                        tlnComponentLeft.Nodes.Clear();
                        // Dynamische SP in separatem Ordner zusammenfassen

                        bool bFolderExist = false;
                        TreeListNode tlnFolder = null;
                        // Static shared properties hang directly under the component. Non-static
                        // ones go under one dynamic folder, which is created when the first
                        // non-static property is found and reused for the rest.
                        foreach (SharedPropertyInfo spi in ci.SharedProperties)
                        {
                            TreeListNode tlnSP = null;
                            TreeListNode tlnPersonalParent = tlnComponentLeft;
                            if (!spi.IsStatic)
                            {
                                // bFolderExist stays true for the rest of the loop, so
                                // GetOrCreateNode for the folder runs at most once per component.
                                if (!bFolderExist)
                                {
                                    tlnFolder = _View.GetOrCreateNode(tlnComponentLeft, UIElementTitle.DYNAMIC_SP_FOLDER, new DummyDynamicFolderID(),
                                        EditorItemsProvider.Singleton.GetIconIndex("DYNAMICFOLDERICON"), 0);
                                }
                                tlnPersonalParent = tlnFolder;
                                bFolderExist = true;
                            }

                            // create wrapper nodes if necessary
                            // #645
                            string displayName = spi.DisplayName;
                            // A display name containing '#' is turned into nested wrapper nodes.
                            // Example: "Group#Sub#Value" produces folders Group and Sub, and a
                            // leaf named Value.
                            if (this.IsSplittableDisplayName(spi.DisplayName))
                            {
                                tlnPersonalParent = this.CreateOrPickWrappedParentNode(tlnPersonalParent, spi.DisplayName, ref displayName);
                            }

                            // Fehler #281 Farblich markieren falls verknüpft
                            if (spi.NETID > 0)
                            {
                                tlnSP = _View.CreateNode(tlnPersonalParent, displayName, spi.SPType, spi.GroupAddress, spi.GroupAddressName, CommonDef.GetNetName(spi.NETID), spi.SPID,
                                    EditorItemsProvider.Singleton.GetIconIndex(spi.Behaviour.ToString(), true), ci.ComponentMakroID);
                            }
                            else
                            {
                                tlnSP = _View.CreateNode(tlnPersonalParent, displayName, spi.SPType, spi.GroupAddress, spi.GroupAddressName, string.Empty, spi.SPID,
                                    EditorItemsProvider.Singleton.GetIconIndex(spi.Behaviour.ToString(), false), ci.ComponentMakroID);
                            }

                            // Liste mit NetInfo bilden falls Gruppenadresse existiert
                            // Alle anderen Teilnehmer anzeigen
                            CreateNetworkSharedPropertyInfo(tlnSP, spi);
                            tlnSP.Expanded = false;
                        }
                        tlnComponentLeft.Expanded = true;
                    }
                }
            }
        }

        /// <summary>
        /// Returns true when splitting at '#' gives more than one part, which means the name
        /// contains at least one '#'. A null name throws inside the try block and yields false. The
        /// splitter always holds one character, so its length check always passes.
        /// </summary>
        private bool IsSplittableDisplayName(string DisplayName)
        {
            try
            {
                char[] splitter = @"#".ToCharArray();
                if (splitter.Length > 0)
                {
                    string[] parts = DisplayName.Split(splitter);
                    if (parts.Length > 1)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                return false;
            }
            catch
            {
            }
            return false;
        }

        /// <summary>
        /// Walks every part except the last. At each level it moves parentNode to an existing child
        /// with that text or creates a folder node, and it returns the last level reached. Empty
        /// entries are dropped, so "A##B" gives folder A with leaf B. The last part is written back
        /// through NodeName as the leaf's display text.
        /// </summary>
        private TreeListNode CreateOrPickWrappedParentNode(TreeListNode parentNode, string Name, ref string NodeName)
        {
            // split name at #

            string[] parts = Name.Split(@"#".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!this.IsNodeAvailable(parts[i], ref parentNode))
                {
                    parentNode = this.CreateWrappedSPNode(parentNode, parts[i]);
                }
            }

            NodeName = parts[parts.Length - 1];

            return parentNode;
        }

        /// <summary>
        /// Checks again for an existing child and creates a folder node only if none is found. The
        /// folder has no type or group address data and carries a DummyDynamicFolderID.
        /// </summary>
        private TreeListNode CreateWrappedSPNode(TreeListNode parentNode, string Name)
        {
            if (!this.IsNodeAvailable(Name, ref parentNode))
            {
                return _View.CreateNode(parentNode, Name, null, null, null, string.Empty, new DummyDynamicFolderID(),
                    EditorItemsProvider.Singleton.GetIconIndex("SPFOLDERICON"), 0);
            }

            return parentNode;
        }

        /// <summary>
        /// Compares the first column's text of each direct child. The loop does not stop at a
        /// match, so with duplicate names the last match becomes parentNode. If nothing matches,
        /// parentNode is left unchanged.
        /// </summary>
        private bool IsNodeAvailable(string nodeToBeFound, ref TreeListNode parentNode)
        {
            bool found = false;
            foreach (TreeListNode node in parentNode.Nodes)
            {
                if (node[0].ToString() == nodeToBeFound)
                {
                    parentNode = node;
                    found = true;
                }
            }

            return found;
        }

        /// <summary>
        /// Each connected shared property becomes a child node. The child's
        /// DummyConnectedComponentID holds the remote component and SP IDs, and the child repeats
        /// the parent's type and group address.
        /// </summary>
        private void CreateNetworkSharedPropertyInfo(TreeListNode tlnParent, SharedPropertyInfo spi)
        {
            foreach (NetworkSharedPropertyInfo nspi in spi.NetSPs)
            {
                string sDispName = GetNodeName(nspi);
                _View.CreateNode(tlnParent, sDispName, spi.SPType, spi.GroupAddress, spi.GroupAddressName, string.Empty, new DummyConnectedComponentID(nspi.ComponentID, nspi.SPID),
                    EditorItemsProvider.Singleton.GetIconIndex("TypeSPNet"), 0);
            }
        }

        /// <summary>
        /// Joins the remote property's location with dots. Example: project "P1", page "Page2",
        /// component "Dimmer", property "Out" gives "P1.Page2.Dimmer.Out".
        /// </summary>
        private string GetNodeName(NetworkSharedPropertyInfo nspi)
        {
            StringBuilder sbRet = new StringBuilder();
            sbRet.Append(nspi.ProjectName);
            sbRet.Append(".");
            sbRet.Append(nspi.PageName);
            sbRet.Append(".");
            sbRet.Append(nspi.ComponentName);
            sbRet.Append(".");
            sbRet.Append(nspi.SPDisplayName);
            return sbRet.ToString();
        }
        /// <summary>
        /// Removes the component's communication info node through DeleteCommunicationInfoNode.
        /// DeleteAdditionalComponent, below, removes it from both tree lists instead.
        /// </summary>
        public void HideAdditionalComponent(PPCID ComponentID)
        {
            try
            {
                _View.BeginUpdate();
                _View.DeleteCommunicationInfoNode(ComponentID);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Also called by InternalUpdateSingleComponent inside that method's own BeginUpdate
        /// bracket.
        /// </summary>
        public void DeleteAdditionalComponent(PPCID ComponentID)
        {
            try
            {
                _View.BeginUpdate();
                _View.DeleteCommunicationInfoNodeInBothTreelists(ComponentID);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Selecting a page shows no component tree, so the left part is simply cleared.
        /// </summary>
        public void ShowPage()
        {
            try
            {
                _View.BeginUpdate();
                _View.ClearLeftSelectionPart();
            }
            finally
            {
                _View.EndUpdate();
            }

        }

        /// <summary>
        /// Exposes the same view instance to the host window, typed as the general user control
        /// interface.
        /// </summary>
        public IUserControlView UserControlView
        {
            get
            {
                return _View;
            }
        }

        /// <summary>
        /// Releases nothing. View event handlers are detached only through Uninitialize.
        /// </summary>
        public void Dispose()
        {
        }

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            _View.ToggleSimulationMode(bSimulationActive);
        }

        /// <summary>
        /// Refreshes both ends of a newly created net: it rebuilds their children in both tree
        /// lists, then updates icon, group address and net name. Behaviours are read before the
        /// Undo check, and Undo always throws NotSupportedException. The sbRight and sbLeft names
        /// are applied as they stand, to source and destination respectively.
        /// </summary>
        public void UpdateViewAfterCreateNewNetCommand(CreateNewNetCommand cmd, bool Undo)
        {
            SharedPropertyBehaviour sbRight = ComponentModelFacade.Singleton.GetSharedPropertyBehaviour(cmd.Source);
            SharedPropertyBehaviour sbLeft = ComponentModelFacade.Singleton.GetSharedPropertyBehaviour(cmd.Destination);

            if (Undo)
            {
                throw new System.NotSupportedException();
            }
            // This BeginUpdate is paired with the EndUpdate at the end of the method without a
            // finally block.
            _View.BeginUpdate();

            // Update left Node
            SharedPropertyInfo leftSpi = ComponentModelFacade.Singleton.GetSharedPropertyInfo(cmd.Source.ComponentID, cmd.Source.SPID);
            if (leftSpi != null)
            {
                this.UpdateSharedProperty(cmd.Source, leftSpi);
            }
            SharedPropertyInfo rightSpi = ComponentModelFacade.Singleton.GetSharedPropertyInfo(cmd.Destination.ComponentID, cmd.Destination.SPID);
            if (rightSpi != null)
            {
                this.UpdateSharedProperty(cmd.Destination, rightSpi);
            }
            // Update right Node (destination shows always the same as the source)
            if (cmd.NETID != 0)
            {
                // With a net, each end shows its own group address and name and the shared net
                // name, and true is passed to GetIconIndex.
                _View.UpdateNode(cmd.Source, EditorItemsProvider.Singleton.GetIconIndex(sbRight.ToString(), true), leftSpi.GroupAddress, leftSpi.GroupAddressName, CommonDef.GetNetName(cmd.NETID));
                _View.UpdateNode(cmd.Destination, EditorItemsProvider.Singleton.GetIconIndex(sbLeft.ToString(), true), rightSpi.GroupAddress, rightSpi.GroupAddressName, CommonDef.GetNetName(cmd.NETID));
            }
            else
            {
                // With NETID 0 the group address columns are blanked, and false is passed to
                // GetIconIndex.
                _View.UpdateNode(cmd.Source, EditorItemsProvider.Singleton.GetIconIndex(sbRight.ToString(), false), @"", @"", CommonDef.GetNetName(cmd.NETID));
                _View.UpdateNode(cmd.Destination, EditorItemsProvider.Singleton.GetIconIndex(sbLeft.ToString(), false), @"", @"", CommonDef.GetNetName(cmd.NETID));
            }

            _View.EndUpdate();
        }

        /// <summary>
        /// Wraps a single shared property refresh in an update bracket; the finally block restores
        /// the view even if the refresh throws.
        /// </summary>
        public void UpdateSPViewAfterNetOperation(SharedPropertyPacketID Source, uint NetID)
        {
            try
            {
                _View.BeginUpdate();
                this.UpdateSharedPropertyNode(Source, NetID);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        /// <summary>
        /// Rebuilds the shared property's children and then its own columns. NetID 0 means "take
        /// the net from the model". Example: NetID 0 with spinf.NETID 7 shows net 7; if the model
        /// also has no net, the node's group address and net columns are blanked.
        /// </summary>
        private void UpdateSharedPropertyNode(SharedPropertyPacketID sppid, uint NetID)
        {
            // Update left Node
            SharedPropertyInfo spinf = ComponentModelFacade.Singleton.GetSharedPropertyInfo(sppid.ComponentID, sppid.SPID);
            if (spinf != null)
            {
                this.UpdateSharedProperty(sppid, spinf);
                if (NetID == 0 && spinf.NETID > 0)
                {
                    NetID = spinf.NETID;
                }
            }

            // Update node
            SharedPropertyBehaviour sb = ComponentModelFacade.Singleton.GetSharedPropertyBehaviour(sppid);
            if (NetID != 0)
            {
                _View.UpdateNode(sppid, EditorItemsProvider.Singleton.GetIconIndex(sb.ToString(), true), spinf.GroupAddress, spinf.GroupAddressName, CommonDef.GetNetName(NetID));
            }
            else
            {
                _View.UpdateNode(sppid, EditorItemsProvider.Singleton.GetIconIndex(sb.ToString(), false), @"", @"", @"");
            }
        }

        /// <summary>
        /// The same shared property can appear in the left and the right tree list, so both copies
        /// are refreshed.
        /// </summary>
        private void UpdateSharedProperty(SharedPropertyPacketID sppid, SharedPropertyInfo spinf)
        {
            this.UpdateSharedProperty(_View.GetSharedPropertyNodeLeftTreelist(sppid), spinf);
            this.UpdateSharedProperty(_View.GetSharedPropertyNodeRightTreelist(sppid), spinf);
        }

        /// <summary>
        /// A missing node is skipped. Old children are always removed, and new ones are added only
        /// when the property is on a net, so an unlinked property ends up with no children.
        /// </summary>
        private void UpdateSharedProperty(TreeListNode tlnSP, SharedPropertyInfo spinf)
        {
            if (tlnSP != null)
            {
                // Subnodes of parent shared poperty will be removed
                if (tlnSP.Nodes != null && tlnSP.Nodes.Count > 0)
                {
                    tlnSP.Nodes.Clear();
                }
                // Create new nodes
                if (spinf.NETID > 0)
                {
                    this.CreateNetworkSharedPropertyInfo(tlnSP, spinf);
                }
            }
        }

        /// <summary>
        /// Will be called, when some properties with no symbiotic relationship with CommunicationWindow has been changed
        /// </summary>
        public void UpdateViewAfterPropertyChange(PPCID ItemID, string sInternalPropName, object Value)
        {
            if (sInternalPropName == @"Name")
            {
                _View.ChangeItemNodeName(ItemID, Value as string, true);
                _View.ChangeItemNodeName(ItemID, Value as string, false);
            }
            else
            {
                this.UpdateSingleComponent(ItemID);
            }
        }

        /// <summary>
        /// Passes the solution info straight to the view; no tree building happens here.
        /// </summary>
        public void LoadSolution(SolutionInfo si)
        {
            _View.InitializeSolution(si);
        }

        #endregion

        #region EventHandler im View

        /// <summary>
        /// Answers the view's popup query synchronously, on the calling thread, with fresh
        /// communication info from the facade.
        /// </summary>
        Sydefen.Definitions.Info.CommunicationInfo _View_OnComponentsPopupQueryResult(Sydefen.Definitions.IDs.PPCID ComponentID)
        {
            return ComponentModelFacade.Singleton.GetCommunicationInfo(ComponentID);
        }

        /// <summary>
        /// Supplies a single shared property's info to the view straight from the facade.
        /// </summary>
        Sydefen.Definitions.Info.SharedPropertyInfo _View_OnGetSharedPropertyInfo(Sydefen.Definitions.IDs.PPCID ComponentID, Sydefen.Definitions.IDs.SharedPropertyID SPID)
        {
            return ComponentModelFacade.Singleton.GetSharedPropertyInfo(ComponentID, SPID);
        }

        #endregion

        /// <summary>
        /// bRightView selects which of the view's two trees receives the new solution name.
        /// </summary>
        public void RenameSolutionNode(string newName, bool bRightView)
        {
            _View.RenameSolutionNode(newName, bRightView);
        }

        /// <summary>
        /// Forwards the rename of the project node identified by id to the view, in the tree chosen
        /// by bRightView.
        /// </summary>
        public void RenameProjectNode(string newName, PPCID id, bool bRightView)
        {
            _View.RenameProjectNode(newName, id, bRightView);
        }

        /// <summary>
        /// Forwards the rename of the page node identified by id to the view, in the tree chosen by
        /// bRightView.
        /// </summary>
        public void RenamePageNode(string newName, PPCID id, bool bRightView)
        {
            _View.RenamePageNode(newName, id, bRightView);
        }
    }
}
