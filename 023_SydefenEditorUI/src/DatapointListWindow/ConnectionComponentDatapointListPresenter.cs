/*
 * Shows the datapoints of connection components in a list view, loading them on thread-pool
 * threads and receiving results through callbacks. Each load opens a view update with BeginUpdate
 * on the calling thread, and the matching EndUpdate runs in the callback's finally block.
 * DeleteComponent and Clear open and close their own update around a single view call. Create
 * attaches a ConnectionComponentDatapointListUserControl view and sets the window ID and title.
 */
using System;
using System.ComponentModel;
using System.Threading;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.Definitions.ItemInfos;
using Sydefen.Editor.Tools;
using Sydefen.Editor.UI.ConnectionWindow;
using Sydefen.UI.Resources;

namespace Sydefen.Editor.UI.DatapointListWindow
{
    public class ConnectionComponentDatapointListPresenter : IConnectionComponentDatapointListPresenter
    {
        private IConnectionComponentDatapointListView _View;

        #region IUserInterfacePresenter Members

        public static IConnectionComponentDatapointListPresenter Create()
        {
            ConnectionComponentDatapointListPresenter pr = new ConnectionComponentDatapointListPresenter();
            IConnectionComponentDatapointListPresenter Window = pr;
            IConnectionComponentDatapointListView wind = new ConnectionComponentDatapointListUserControl();
            Window.Initialize(wind);
            pr.WindowID = UIDefinitions.DATAPOINTLIST_WINDOW_GUID;
            pr.WindowTitle = UIElementTitle.DATAPOINTLIST_WINDOW_TITLE;
            return Window;
        }

        public void Initialize(IConnectionComponentDatapointListView view)
        {
            _View = view;
        }

        public void Uninitialize()
        {
        }

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            _View.ToggleSimulationMode(bSimulationActive);
        }

        #endregion

        #region IDockingWindowPresenter Members

        private Guid _WindowID;
        public Guid WindowID
        {
            get { return _WindowID; }
            set { _WindowID = value; }
        }

        private string _WindowTitle;
        public string WindowTitle
        {
            get { return _WindowTitle; }
            set { _WindowTitle = value; }
        }

        public IUserControlView UserControlView
        {
            get { return _View; }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
        }

        #endregion

        #region IConnectionComponentDatapointListPresenter Members
        /// <summary>
        /// The AsyncOperation captures the caller's SynchronizationContext. It is handed to the
        /// retriever together with the caller's culture, and the retriever's ThreadProc runs on a
        /// pool thread and passes the result list to InternalLoadComponentsDatapoints.
        /// </summary>
        public void LoadDatapoints()
        {
            _View.BeginUpdate();
            AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(null);
            ConnectionsInfoRetrieverThread process;
            process = new ConnectionsInfoRetrieverThread(new ConnectionComponentInfoListCallback(InternalLoadComponentsDatapoints)
                , asyncOp
                , Thread.CurrentThread.CurrentCulture);
            // Returns at once; the view stays inside BeginUpdate until the callback calls
            // EndUpdate.
            ThreadPool.QueueUserWorkItem(new WaitCallback(process.ThreadProc));
        }

        /// <summary>
        /// IDs that are not components are ignored without opening an update, so no EndUpdate is
        /// owed. bRefresh travels with the request and comes back to
        /// InternalShowComponentDatapoints.
        /// </summary>
        public void ShowComponentDatapoints(PPCID ComponentID, bool bRefresh)
        {
            if (ComponentID.IsComponent())
            {
                _View.BeginUpdate();
                AsyncOperation asyncOp = AsyncOperationManager.CreateOperation(null);
                ConnectionComponentInfoRetrieverThread process;
                process
                    = new ConnectionComponentInfoRetrieverThread(ComponentID
                    , new ConnectionComponentInfoCallback(InternalShowComponentDatapoints)
                    , asyncOp
                    , Thread.CurrentThread.CurrentCulture
                    , bRefresh);
                ThreadPool.QueueUserWorkItem(new WaitCallback(process.ThreadProc));
            }
        }

        /// <summary>
        /// A null list shows nothing but still closes the update begun by LoadDatapoints. Each
        /// component in the list is added with bRefresh set to false.
        /// </summary>
        private void InternalLoadComponentsDatapoints(Sydefen.Definitions.Info.ConnectionComponentInfoList cci)
        {
            try
            {
                if (cci != null)
                {
                    foreach (Sydefen.Definitions.Info.ConnectionComponentInfo ci in cci)
                    {
                        _View.ShowComponentDatapoints(ci, false);
                    }
                }
            }
            finally
            {
                _View.EndUpdate();
            }
        }
        
        /// <summary>
        /// Closes the update opened by ShowComponentDatapoints even when cci is null or the view
        /// throws.
        /// </summary>
        private void InternalShowComponentDatapoints(Sydefen.Definitions.Info.ConnectionComponentInfo cci, bool bRefresh)
        {
            try
            {
                if (cci != null)
                {
                    _View.ShowComponentDatapoints(cci, bRefresh);
                }
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        public void DeleteComponent(PPCID ComponentID)
        {
            // The update wraps a single view change, and the finally block ends it even if the
            // deletion throws.
            try
            {
                _View.BeginUpdate();
                _View.DeleteComponent(ComponentID);
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        public void Clear()
        {
            try
            {
                _View.BeginUpdate();
                _View.Clear();
            }
            finally
            {
                _View.EndUpdate();
            }
        }

        #endregion

        #region ITriggerCommand Members
        public event TriggerCommandDelegate OnTriggerCommand;
        #endregion
    }
}
