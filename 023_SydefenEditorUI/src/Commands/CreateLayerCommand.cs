/*
 * Adds a layer to a page as an undoable editor command. Do and Redo call CreateLayer on the
 * component model facade with the page, layer ID, name and state given to the constructor, and
 * Undo calls DeleteLayer for the same page and layer ID. Each then sends the after-command
 * notification, with true only for Undo. The IEditorCommand methods are implemented explicitly, so
 * callers reach them through the interface, and CmdFacade must be set first.
 */
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editor.UI.Commands
{
	/// <summary>
	/// Summary description for CreateLayerCommand.
	/// </summary>

	public class CreateLayerCommand : ILayerCommand
	{
		#region constructor
		public CreateLayerCommand(PPCID PageID, string LayerName, byte LayerID, byte LayerState)
		{
			_PageID = PageID;
			_LayerName = LayerName;
			_LayerID = LayerID;
			_LayerState = LayerState;
		}
		#endregion

        #region Properties
		/// <summary>
		/// The layer ID comes from the caller rather than from the model, which is why Redo can
		/// recreate the same layer that Undo removed.
		/// </summary>
		private PPCID _PageID;
		private string _LayerName;
		private byte _LayerState;
		private byte _LayerID;
		IEditorCommandFacade _CmdFacade;

		public PPCID PageID
		{
			get { return _PageID; }
		}

		public string LayerName
		{
			get { return _LayerName; }
		}

		public byte LayerState
		{
			get { return _LayerState; }
		}

		public byte LayerID
		{
			get { return _LayerID; }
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
			ComponentModel.Facade.ComponentModelFacade.Singleton.CreateLayer(_PageID, _LayerID, _LayerName, _LayerState);
			_Text = "Create Layer: " + _LayerName;
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, false);
			bDone = true;
			return bDone;
		}

		bool IEditorCommand.Undo()
		{
			bool bDone = false;
			ComponentModel.Facade.ComponentModelFacade.Singleton.DeleteLayer(_PageID, _LayerID);
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, true);
			bDone = true;
			return bDone;
		}
		bool IEditorCommand.Redo()
		{
			bool bDone = false;
			ComponentModel.Facade.ComponentModelFacade.Singleton.CreateLayer(_PageID, _LayerID, _LayerName, _LayerState);
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, false);
			bDone = true;
			return bDone;
		}
		#endregion

	}
}
