/*
 * Stores the editor-command facade, a settable command id and a read-only display text that starts
 * empty, for the command that deletes a complete net; the constructor sets nothing.
 */
using System;
using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.Commands
{
    /// <summary>
    /// This class handles the deletion of a complete net.
    /// </summary>
    public partial class DeleteNetCommand:INetCommand
    {
        IEditorCommandFacade _CmdFacade;

        #region IEditorCommand Member

        public IEditorCommandFacade CmdFacade
        {
            set { _CmdFacade = value; }
        }

        public UInt64 CommandID { get; set; }

        public string Text
        {
            get { return _Text; }
        }
        private String _Text = String.Empty;
        #endregion

        public DeleteNetCommand()
        {

        }
    }
}
