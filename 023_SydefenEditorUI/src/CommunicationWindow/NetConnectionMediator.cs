using System.Windows.Forms;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.Net;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.UI.Commands;

namespace Sydefen.Editor.UI.CommunicationWindow
{
    /// <summary>
    /// Turns a request to join two shared properties (a drop of one on the other, in the pages or
    /// in the communication window) into the net command that does it: both loose, a new net; one
    /// loose, it joins the other's net; both on the same net, nothing; on two nets, the source
    /// leaves its net for the destination's (with old style connections at once, else when the
    /// user agrees).
    /// </summary>
    public static class NetConnectionMediator
    {
        public static void MediateNetConnection(IUIFacade UIFacade, ComponentModelFacade cmf, TriggerCommandDelegate TriggerCommand, NetSPPacket np, EditorCommandSender Sender, bool bOldStyleConnections)
        {
            if (np == null || np.Source == null || np.Destination == null || TriggerCommand == null || np.Source.Equals(np.Destination))
            {
                return;
            }
            SharedPropertyInfo source = cmf.GetSharedPropertyInfo(np.Source.ComponentID, np.Source.SPID);
            SharedPropertyInfo destination = cmf.GetSharedPropertyInfo(np.Destination.ComponentID, np.Destination.SPID);
            if (source == null || destination == null)
            {
                return;
            }
            NetConnectConflictInfo ncci = new NetConnectConflictInfo()
            {
                SourceSPName = source.DisplayName,
                SourceNetName = CommonDef.GetNetName(source.NETID),
                DestinationSPName = destination.DisplayName,
                DestinationNetName = CommonDef.GetNetName(destination.NETID)
            };

            IEditorCommand cmd = null;
            if (source.NETID == 0 && destination.NETID == 0)
            {
                cmd = new CreateNewNetCommand(np, ncci);
            }
            else if (source.NETID == 0)
            {
                cmd = new ConnectLooseSPToExistingNetCommand(np.Source, np.Destination, ncci, np);
            }
            else if (destination.NETID == 0)
            {
                ncci = new NetConnectConflictInfo()
                {
                    SourceSPName = destination.DisplayName,
                    SourceNetName = ncci.DestinationNetName,
                    DestinationSPName = source.DisplayName,
                    DestinationNetName = ncci.SourceNetName
                };
                cmd = new ConnectLooseSPToExistingNetCommand(np.Destination, np.Source, ncci, np);
            }
            else if (source.NETID != destination.NETID)
            {
                string sQuestion = string.Format("{0} is on net {1}, {2} on net {3}. Move {0} to net {3}?", ncci.SourceSPName, ncci.SourceNetName, ncci.DestinationSPName, ncci.DestinationNetName);
                if (bOldStyleConnections || (UIFacade != null && UIFacade.YesNoQuestion(sQuestion) == DialogResult.Yes))
                {
                    cmd = new DeleteSPFromNetAndConnectToExistingNetCommand(np.Source, np.Destination, ncci, np);
                }
            }
            if (cmd != null)
            {
                TriggerCommand(Sender, cmd);
            }
        }
    }
}
