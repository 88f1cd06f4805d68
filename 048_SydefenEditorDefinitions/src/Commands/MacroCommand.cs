/*
 * Runs a set of commands as one: Do and Redo go through the children in insertion order and Undo
 * goes in reverse, each pass stopping at the first child that returns false. Setting the facade on
 * the macro passes it to every child held at that moment.
 */
using System;



namespace Sydefen.Editor.Definitions.Commands
{
    public class MacroCommand : IEditorCommand
    {
        private IEditorCommandFacade _CmdFacade;

        private EditorCommandList _CmdList = new EditorCommandList();

        private string _Text = String.Empty;

        public MacroCommand(String sCommandName)
        {
            _Text = sCommandName;
        }

        /// <summary>
        /// Add children before setting CmdFacade; a child added later doesn't receive it.
        /// </summary>
        public void Add(IEditorCommand cmd)
        {
            _CmdList.Add(cmd);
        }

        #region IEditorCommand Members

        public IEditorCommandFacade CmdFacade
        {
            set
            {
                _CmdFacade = value;
                foreach (IEditorCommand cmd in _CmdList)
                {
                    cmd.CmdFacade = value;
                }
            }
        }

        /// <summary>
        /// Belongs to the macro alone; children keep their own CommandIDs.
        /// </summary>
        public ulong CommandID
        {
            get;
            set;
        }
        
        public String Text
        {
            get
            {
                return _Text;
            }
        }

        public bool Do( EditorCommandSender CmdSender)
        {
            // Starts false and takes each child's result, so an empty macro returns false. For
            // example, with three children where the second fails, the first stays done, the third
            // never runs, and false is returned.
            bool bReturnValue = false;
            foreach (IEditorCommand cmd in _CmdList)
            {
                bReturnValue = cmd.Do(CmdSender );
                if( !bReturnValue )
                {
                    break;
                }
            }
            return bReturnValue;
        }

        /// <summary>
        /// Undoes the children in reverse insertion order and stops at the first failure.
        /// An empty list yields false.
        /// </summary>
        public bool Undo()
        {
            bool bReturnValue = false;
            for (int i = _CmdList.Count - 1; i >= 0; i--)
            {
                bReturnValue = _CmdList[i].Undo();
                if (!bReturnValue)
                {
                    break;
                }
            }
            return bReturnValue;
        }

        public bool Redo()
        {
            bool bReturnValue = false;
            foreach (IEditorCommand cmd in _CmdList)
            {
                bReturnValue = cmd.Redo();
                if (!bReturnValue)
                {
                    break;
                }
            }
            return bReturnValue;
        }


        #endregion
    }
}
