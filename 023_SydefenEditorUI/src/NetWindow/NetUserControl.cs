using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.UI.CustomizedDevExpress;

namespace Sydefen.Editor.UI.NetWindow
{
    /// <summary>
    /// The view of the nets window: a tree of the nets, each with the shared properties it joins.
    /// </summary>
    public class NetUserControl : NonTransparentXtraUserControl, INetView, IUserControlView
    {
        private readonly TreeView _Nets = new TreeView();

        public NetUserControl()
        {
            _Nets.Dock = DockStyle.Fill;
            Controls.Add(_Nets);
        }

        public XtraUserControl UControl
        {
            get { return this; }
        }

        public void UpdateUI(UIUpdateCommand uuc, object Value)
        {
        }

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            Enabled = !bSimulationActive;
        }

        public void BeginUpdate()
        {
            _Nets.BeginUpdate();
        }

        public void EndUpdate()
        {
            _Nets.EndUpdate();
        }

        public void Clear()
        {
            _Nets.Nodes.Clear();
        }

        /// <summary>
        /// Adds a net; returns its node for its members.
        /// </summary>
        public object AddNet(string sName)
        {
            return _Nets.Nodes.Add(sName);
        }

        public void AddMember(object netNode, string sName)
        {
            ((TreeNode)netNode).Nodes.Add(sName);
        }
    }
}
