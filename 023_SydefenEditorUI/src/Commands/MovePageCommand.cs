/*
 * Moves a page from one parent to another through the component model facade and reports each step
 * to the application controller. Do builds Text from the page and the target parent, performs the
 * move and keeps the ID the facade returns as NewID. Undo moves the page from the new parent back
 * to the old one, and Redo repeats the original move. Each method notifies after the model call,
 * with the undo flag true only for Undo.
 */
using System.Windows.Forms;

using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions;
using Sydefen.Definitions.Constants;
using Sydefen.Definitions.CommonDefinitions;
using Sydefen.Definitions.MakroPanel;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentModel.Facade;

namespace Sydefen.Editor.UI.Commands
{
    public class MovePageCommand : IPageCommand
    {
        #region Implementation of IComponentCommand

		PPCID	_NewParentID;
		PPCID	_PageParentID;
		PPCID	_ID;
		PPCID	_NewID;
		IEditorCommandFacade _CmdFacade;

		string _Text = string.Empty;
		public MovePageCommand(PPCID PageID, PPCID PageParent, PPCID NewParent)
		{
			_ID	= PageID;
			_PageParentID = PageParent;
			_NewParentID = NewParent;
		}

        public ulong CommandID
        {
            get; set;
        }

		public PPCID NewParentID
		{
			get
			{
				return _NewParentID;
			}
		}

		public PPCID PageParentID
		{
			get
			{
				return _PageParentID;
			}
		}

		public PPCID ID
		{
			get
			{
				return _ID;
			}
		}
		public PPCID NewID
		{
			get
			{
				return _NewID;
			}
		}
		public IEditorCommandFacade CmdFacade
		{
			set
			{
				_CmdFacade = value;
			}
		}

        public string Text
        {
            get
            {
                return _Text;
            }
        }
        #endregion

		#region Implementation of IEditorCommand

		public bool Do(EditorCommandSender CmdSender)
		{
			// Text is built with string.Format from the two PPCID values, so its wording depends
			// on how PPCID converts to a string.
			_Text = string.Format("Move page {0} to parent {1}", ID, NewParentID);
			_NewID = ComponentModelFacade.Singleton.MovePageTo(_ID, _PageParentID, _NewParentID);
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
			return true;
		}

		public bool Undo()
		{
			ComponentModelFacade.Singleton.MovePageTo(_ID, _NewParentID, _PageParentID);
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.EditorShare, this, true);
			return true;
		}

		public bool Redo()
		{
			ComponentModelFacade.Singleton.MovePageTo(_ID, _PageParentID, _NewParentID);
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.EditorShare, this, false);
			return true;
		}

		#endregion
	}
}
