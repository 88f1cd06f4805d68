/*
 * Renames the net of a shared property as an editor command. Do passes the packet ID, the new name
 * and the duplicate-name permission to RenameSPFromNet on the component model facade and returns
 * its result. Undo and Redo only raise the after-command notification, with true for Undo.
 */
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editor.UI.Commands
{
	/// <summary>
	/// Summary description for RenameNetCommand.
	/// </summary>
	public class RenameNetCommand : INetCommand
	{
		IEditorCommandFacade _CmdFacade;

		#region constructor

        SharedPropertyID _Spid;
        PPCID _ComponentID;
        SharedPropertyPacketID _SpPacketID;
		public RenameNetCommand(SharedPropertyPacketID spid, string NewName, bool AllowDuplicateName)
		{
			_SpPacketID = spid;
			_NewName = NewName;
            this.AllowDuplicateName = AllowDuplicateName;
		}
		#endregion
        /// <summary>
        /// Set from the constructor argument of the same name and forwarded unchanged to the
        /// facade.
        /// </summary>
        bool AllowDuplicateName;

		#region EditorCommand members

		string _Text = string.Empty;
		string _NewName = string.Empty;
		public ulong CommandID { get; set; }
		public string Text { get { return _Text; } }

		public IEditorCommandFacade CmdFacade { set { _CmdFacade = value; } }

		public bool Do(EditorCommandSender CmdSender)
		{
			// The notification below is sent even when the rename returns false.
			bool bRename = ComponentModel.Facade.ComponentModelFacade.Singleton.RenameSPFromNet(_SpPacketID, _NewName, AllowDuplicateName);
			_Text = "Change Netname";
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
			return bRename;
		}
		public bool Redo()
		{
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, false);
			return true;
		}

		public bool Undo()
		{
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, true);
			return true;
		}
		#endregion
	}
}
