/*
 * Changes a state flag of a layer as an editor command. Do calls SetLayerStateFlag on the
 * component model facade with the layer ID, the flag and whether to set it, then sends the
 * after-command notification. Undo and Redo only send that notification, with true for Undo.
 */
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editor.UI.Commands
{
	/// <summary>
	/// Summary description for LayerStateChangeCommand.
	/// </summary>
	public class LayerStateChangeCommand : ILayerCommand
	{
		private PPCID _PageOrComponentID;
		private byte _LayerID;
		/// <summary>
		/// The initial value of 1 is replaced by the constructor, the only place that writes this
		/// field.
		/// </summary>
		private byte _Flag = 1;
		private bool _SetFlag;
		IEditorCommandFacade _CmdFacade;

		#region constructor

		public LayerStateChangeCommand(PPCID PageOrComponentID, byte LayerID, byte Flag, bool bSetFlag)
		{
			_LayerID = LayerID;
			_Flag = Flag;
			_SetFlag = bSetFlag;
			_PageOrComponentID = PageOrComponentID;
		}
		#endregion

		public PPCID PageOrComponentID
		{
			get { return _PageOrComponentID; }
		}

		public byte LayerID
		{
			get { return _LayerID; }
		}

		public byte Flag
		{
			get { return _Flag; }
		}

		public bool SetFlag
		{
			get { return _SetFlag; }
		}

		string _Text = string.Empty;

        #region EditorCommand Members

        public IEditorCommandFacade CmdFacade { set { _CmdFacade = value; } }
        public ulong CommandID { get; set; }
        public string Text { get { return _Text; } }

		bool IEditorCommand.Do(EditorCommandSender CmdSender)
		{
			{
				_Text = "Changing state of layer: " + _LayerID.ToString();
				// For an ID that is not a page, the model is left unchanged, but the notification
				// is still sent and Do returns true.
				if (this._PageOrComponentID.IsPage())
				{
				ComponentModel.Facade.ComponentModelFacade.Singleton.SetLayerStateFlag(_PageOrComponentID, _LayerID, _Flag, _SetFlag);
				}
				_CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
				return true;
			}
		}

		bool IEditorCommand.Undo()
		{
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, true);
			return true;
		}
		bool IEditorCommand.Redo()
		{
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, false);
			return true;
		}
		#endregion
	}
}
