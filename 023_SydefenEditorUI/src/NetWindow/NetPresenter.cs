using System;
using Sydefen.Component.Definitions.Communication;
using Sydefen.ComponentModel;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions.Info;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.UI.Resources;

namespace Sydefen.Editor.UI.NetWindow
{
    /// <summary>
    /// The nets window: the nets of the active project with the shared properties each joins,
    /// shown again when a net command changed them.
    /// </summary>
    public class NetPresenter : INetPresenter
    {
        #region Attributes
        private NetUserControl _View;
        #endregion Attributes

        public static INetPresenter Create()
        {
            NetPresenter np = new NetPresenter();
            np.Initialize(new NetUserControl());
            np.WindowID = UIDefinitions.NETWORKS_WINDOW_GUID;
            np.WindowTitle = UIElementTitle.NETWORKS_WINDOW_TITLE;
            return np;
        }

        #region INetPresenter
        public void Initialize(INetView view)
        {
            _View = view as NetUserControl;
        }

        public void Uninitialize()
        {
        }

        /// <summary>
        /// Shows the nets of the active project.
        /// </summary>
        public void LoadNets()
        {
            if (_View == null)
            {
                return;
            }
            _View.BeginUpdate();
            _View.Clear();
            SydefenProject project = ComponentModelFacade.Singleton.GetActiveProjectObject(ComponentModelFacade.Singleton.GetActiveProject());
            if (project != null)
            {
                foreach (SydefenNet net in project.Nets.ToArray())
                {
                    object netNode = _View.AddNet(net.Name);
                    foreach (NetworkSharedPropertyInfo member in net.SPs)
                    {
                        ComponentInfo ci = ComponentModelFacade.Singleton.GetComponentInfo(member.ComponentID);
                        _View.AddMember(netNode, (ci != null ? ci.Name : member.ComponentID.ToString()) + "." + member.SPName);
                    }
                }
            }
            _View.EndUpdate();
        }

        /// <summary>
        /// A net command ran (or was undone): the nets are shown again.
        /// </summary>
        public bool NotifiedByCommandFacade(IEditorCommand pcmd, bool Undo)
        {
            if (pcmd is INetCommand)
            {
                LoadNets();
            }
            return false;
        }
        #endregion INetPresenter

        #region IDockingWindowPresenter
        public IUserControlView UserControlView
        {
            get { return _View; }
        }

        public Guid WindowID { get; set; }

        public string WindowTitle { get; set; }

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            if (_View != null)
            {
                _View.ToggleSimulationMode(bSimulationActive);
            }
        }

        public void Dispose()
        {
            if (_View != null)
            {
                _View.Dispose();
            }
        }
        #endregion IDockingWindowPresenter
    }
}
