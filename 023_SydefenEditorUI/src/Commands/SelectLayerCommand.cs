/*
 * Records a change of the selected layer on a page as an editor command. None of its methods calls
 * the component model. Do, Undo and Redo only call OnNotifyApplicationController on the command
 * facade, passing true from Undo, and listeners can read LayerID and PreviousLayerID from the
 * command.
 */
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editor.UI.Commands
{
	/// <summary>
	/// Summary description for SelectLayerCommand.
	/// </summary>
	public class SelectLayerCommand : ILayerCommand
	{
		private PPCID _PageID;
		private byte _LayerID;
		/// <summary>
		/// Supplied by the caller alongside the new layer ID, and like LayerID it can be replaced
		/// through its setter after construction.
		/// </summary>
		private byte _PreviousLayerID;
		IEditorCommandFacade _CmdFacade;

		#region constructor

		public SelectLayerCommand(PPCID PageID, byte LayerID, byte PrevLayerID)
		{
			_LayerID = LayerID;
			_PageID = PageID;
			_PreviousLayerID = PrevLayerID;
		}
		#endregion

        #region Properties
		public PPCID PageID
		{
			get { return _PageID; }
		}

		public byte LayerID
		{
			get { return _LayerID; }
			set { _LayerID = value; }
		}

        public byte PreviousLayerID
        {
		    get { return _PreviousLayerID; }
		    set { _PreviousLayerID = value; }
        }
        #endregion

		string _Text = string.Empty;

        #region EditorCommand Members
        public IEditorCommandFacade CmdFacade { set { _CmdFacade = value; } }
        public ulong CommandID { get; set; }

        public string Text { get { return _Text; } }

		bool IEditorCommand.Do(EditorCommandSender CmdSender)
		{
			bool bDone = false;
			_Text = "Select Layer " + _LayerID.ToString();
			// Do forwards its own CmdSender, while Undo and Redo send EditorCommandSender.Command.
			// This command uses the plain notification rather than the after-command variant.
			_CmdFacade.OnNotifyApplicationController(CmdSender, this, false);
			bDone = true;
			return bDone;
		}

		bool IEditorCommand.Undo()
		{
			_CmdFacade.OnNotifyApplicationController(EditorCommandSender.Command, this, true);
			return true;
		}
		bool IEditorCommand.Redo()
		{
			_CmdFacade.OnNotifyApplicationController(EditorCommandSender.Command, this, false);
			return true;
		}
		#endregion

	}
}
