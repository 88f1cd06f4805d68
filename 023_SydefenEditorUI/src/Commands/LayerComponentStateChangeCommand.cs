/*
 * Describes a change of a layer flag on a page or component, but only broadcasts it: none of Do,
 * Undo or Redo calls the component model. Each one notifies the application controller through
 * CmdFacade and passes the command itself, whose PageOrComponentID, Flag and SetFlag properties
 * carry the change. The undo argument is true only for Undo.
 */
using System.Windows.Forms;

using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions;
using Sydefen.Definitions.CommonDefinitions;
using Sydefen.Definitions.Constants;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentModel.Facade;

namespace Sydefen.Editor.UI.Commands
{
	public class LayerComponentStateChangeCommand : ILayerCommand
	{
		PPCID	_PageOrComponentID;
		byte	_LayerID;
		/// <summary>
		/// The initial value 1 is always overwritten by the constructor's Flag argument.
		/// </summary>
		byte	_Flag = 1;
		bool	_SetFlag;
		IEditorCommandFacade	_CmdFacade;

		public LayerComponentStateChangeCommand(PPCID PageOrComponentID, byte Flag, bool bSetFlag)
		{
			_Flag = Flag;
			_SetFlag = bSetFlag;
			_PageOrComponentID = PageOrComponentID;
		}

		public PPCID PageOrComponentID
		{
			get
			{
				return _PageOrComponentID;
			}
		}

		public byte LayerID
		{
			get
			{
				return _LayerID;
			}
		}

		public byte Flag
		{
			get
			{
				return _Flag;
			}
		}

		public bool SetFlag
		{
			get
			{
				return _SetFlag;
			}
		}

		public IEditorCommandFacade CmdFacade
		{
			set
			{
				_CmdFacade = value;
			}
		}

		public ulong CommandID
		{
			get; set;
		}

		string _Text = string.Empty;
		public string Text
		{
			get
			{
				return _Text;
			}
		}
		#region IEditorCommand Members

		/// <summary>
		/// These members are implemented explicitly, so they can be called only through the
		/// IEditorCommand interface, not on a variable typed as this class.
		/// </summary>
		bool IEditorCommand.Do(EditorCommandSender CmdSender)
		{
			_Text = "Changing state of component: " + _PageOrComponentID.ToString();
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
			return true;
		}

		bool IEditorCommand.Undo()
		{
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.EditorShare, this, true);
			return true;
		}

		bool IEditorCommand.Redo()
		{
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.EditorShare, this, false);
			return true;
		}

		#endregion
	}
}
