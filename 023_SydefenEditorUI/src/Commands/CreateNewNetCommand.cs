/*
 * Creates a new net joining two shared properties, as an undoable editor command. Do records
 * whether the two properties belong to different projects, creates the net through the component
 * model facade and keeps its ID. Undo deletes the net by that ID, passing both ends and the
 * recorded flag. Every method then sends the after-command notification, with true only for Undo,
 * through a command facade that must be set beforehand.
 */
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions.Net;

namespace Sydefen.Editor.UI.Commands
{
	/// <summary>
	/// Summary description for CreateNewNetCommand.
	/// </summary>
	public class CreateNewNetCommand : INetCommand
	{
		#region constructor

		/// <summary>
		/// Only the two ends of the packet are kept; the conflict info supplies the property names
		/// for Text.
		/// </summary>
		public CreateNewNetCommand(NetSPPacket sp, NetConnectConflictInfo ncci)
		{
			_Source = sp.Source;
			_Destination = sp.Destination;
			_NetConflictInfo = ncci;
		}
		#endregion

		SharedPropertyPacketID _Source;
		SharedPropertyPacketID _Destination;
		NetConnectConflictInfo _NetConflictInfo;
		uint _NetID;
		bool _External = false;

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
			// Compares the project IDs of both components. For example, two components in the same
			// project give false, and Undo passes that false on to DeleteNet.
			_External = (Source.ComponentID.ToProjID() != Destination.ComponentID.ToProjID());
			_NetID = Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.CreateNet(_Source, _Destination);
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
			_Text = string.Format("Create new net {0} between shared property {1} and shared property {2}.",NETID,NetConflictInfo.SourceSPName,NetConflictInfo.DestinationSPName);
			return true;
		}
		public bool Redo()
		{
			// The ID that Redo gets back is stored, so a later Undo deletes the net created here.
			_NetID = Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.CreateNet(_Source, _Destination);
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, false);
			return true;
		}

		public bool Undo()
		{
			Sydefen.ComponentModel.Facade.ComponentModelFacade.Singleton.DeleteNet(NETID, _Source, _Destination, _External);
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, true);
			return true;
		}
		#endregion

		IEditorCommandFacade _CmdFacade;

		public IEditorCommandFacade CmdFacade { set { _CmdFacade = value; } }
	}
}
