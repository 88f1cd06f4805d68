/*
 * An editor command that makes one page the project's start page through the component-model
 * singleton. Do always returns true. Undo and Redo throw NotImplementedException, and so does
 * assigning CmdFacade, so the command can't be undone, redone or given a facade.
 */
using System;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.ComponentModel.Facade;

namespace Sydefen.Editor.UI.Commands
{
    public class SetStartPageCommand : IEditorCommand
    {
        public SetStartPageCommand(PPCID id)
        {
            _PageID = id;
        }

        private PPCID _PageID;

        public PPCID PageID
        {
            get { return _PageID; }

        }

        #region IEditorCommand Members
        /// <summary>
        /// Assigning a facade throws, so whatever dispatches commands must not set this property
        /// for this command.
        /// </summary>
        public IEditorCommandFacade CmdFacade
        {
            set
            {
                throw new NotImplementedException();
            }
        }

        public ulong CommandID
        {
            get;
            set;
        }
        /// <summary>
        /// Never assigned after this point, so Text is always empty.
        /// </summary>
        private string _Text = string.Empty;
        public string Text
        {
            get { return _Text; }
        }

        /// <summary>
        /// Returns true without checking the outcome. CmdSender is ignored, and there is no
        /// page-modified flag or controller notification here.
        /// </summary>
        public bool Do(EditorCommandSender CmdSender)
        {
            ComponentModelFacade.Singleton.SetStartPage(_PageID);
            return true;
        }

        public bool Undo()
        {
            throw new NotImplementedException("This is not an undoable command");
        }

        public bool Redo()
        {
            throw new NotImplementedException("This is not an undoable command");
        }

        #endregion //IEditorCommand Members
    }
}
