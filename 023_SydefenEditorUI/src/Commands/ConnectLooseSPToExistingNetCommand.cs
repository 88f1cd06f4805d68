/*
 * Connects a loose shared property to the net that another shared property already belongs to, as
 * an undoable editor command. Do and Redo both call ConnectLooseSPToSPInNet on the component model
 * facade with the stored source, destination and packet, and Undo takes the source back out of its
 * net with DeleteSPFromNet. Each of the three then raises the after-command notification through
 * the command facade, passing true only from Undo. CmdFacade must therefore be set before any of
 * them runs.
 */
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions.Net;

namespace Sydefen.Editor.UI.Commands
{
	/// <summary>
	/// Summary description for ConnectLooseSPToExistingNetCommand.
	/// </summary>
	public class ConnectLooseSPToExistingNetCommand : INetCommand
	{
		#region constructor

        /// <summary>
        /// The conflict info is kept only for the property and net names that Do writes into Text.
        /// </summary>
        public ConnectLooseSPToExistingNetCommand(SharedPropertyPacketID source, SharedPropertyPacketID destination, NetConnectConflictInfo ncci,Sydefen.Definitions.IDs.NetSPPacket np)
        {
            _Source = source;
            _Destination = destination;
            _NetConflictInfo = ncci;
            this._NetPacket = np;
        }

		#endregion

		Sydefen.Definitions.IDs.NetSPPacket _NetPacket;
		SharedPropertyPacketID _Source;
		SharedPropertyPacketID _Destination;
		NetConnectConflictInfo _NetConflictInfo;
		uint _NetID;

        public Sydefen.Definitions.IDs.NetSPPacket NetPacket { get; set; }

		public SharedPropertyPacketID Source { get { return _Source; } }
		public SharedPropertyPacketID Destination { get { return _Destination; } }
		public NetConnectConflictInfo NetConflictInfo { get { return _NetConflictInfo; } }

		public uint NETID { get { return _NetID; } }

        #region EditorCommand Members
        string _Text = string.Empty;
        public ulong CommandID { get; set; }
        public string Text { get { return _Text; } }

        public bool Do(EditorCommandSender CmdSender)
        {
            // The returned net ID is kept for NETID; Redo ignores the ID it gets back, so NETID
            // keeps the value from Do.
            _NetID = Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.ConnectLooseSPToSPInNet(_Source, _Destination, _NetPacket);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
            // Text is set after the notification, so a listener reading Text during that call
            // still sees the previous value, which is empty on the first Do.
            _Text = string.Format("Connect loose shared property {0} to the net {1} of the shared property {2}.", NetConflictInfo.SourceSPName, NetConflictInfo.DestinationNetName, NetConflictInfo.DestinationSPName);
            return true;
        }

        public bool Undo()
        {
            uint OldNet = 0;
            Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.DeleteSPFromNet(_Source, out OldNet);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, true);

            return true;
        }

        public bool Redo()
        {
            Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.ConnectLooseSPToSPInNet(_Source,_Destination,_NetPacket);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, false);
            return true;
        }
        #endregion

        IEditorCommandFacade _CmdFacade;

        public IEditorCommandFacade CmdFacade { set { _CmdFacade = value; } }
    }
}
