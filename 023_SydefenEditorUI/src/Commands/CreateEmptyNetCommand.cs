/*
 * Creates an empty net for a shared property packet under a given name and reports it to the
 * application controller. Do calls the component model facade and then notifies; Undo and Redo
 * only send the notification, with the undo flag true or false, and change no model state.
 */
using System.Windows.Forms;

using Sydefen.Definitions;
using Sydefen.Definitions.Constants;
using Sydefen.Definitions.CommonDefinitions;
using Sydefen.Definitions.MakroPanel;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentModel.Facade;

using Sydefen.Editor.Definitions.Commands;


namespace Sydefen.Editor.UI.Commands
{
    public class CreateEmptyNetCommand : INetCommand
    {
	    public SharedPropertyPacketID	SpPacketID;
        public CreateEmptyNetCommand(SharedPropertyPacketID spPacketId, string GAName)
        {
            _GAName = GAName;
            SpPacketID = spPacketId;
        }
        #region Implementation of IComponentCommand

        string _Text = string.Empty;
        private string _GAName = string.Empty;

        public ulong CommandID
        {
            get; set;
        }

        public string Text
        {
            get
            {
                return _Text;
            }
        }

        IEditorCommandFacade _CmdFacade;
        public IEditorCommandFacade CmdFacade
        {
            set
            {
                _CmdFacade = value;
            }
        }
        #endregion

        #region IComponentCommand Members
        /// <summary>
        /// The notification is sent even when CreateEmptyNet returns false, and that result is
        /// returned unchanged. CmdFacade must be set first, since it is used without a null check.
        /// </summary>
        public bool Do(EditorCommandSender CmdSender)
        {
            bool bRetVal = ComponentModelFacade.Singleton.CreateEmptyNet(SpPacketID, _GAName);
            _Text = "Change Netname";
            _CmdFacade.OnNotifyApplicationControllerAfterCommand( CmdSender, this, false);
            return bRetVal;
        }

        public bool Redo()
        {
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.EditorShare, this, false);
            return true;
        }

        public bool Undo()
        {
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.EditorShare, this, true);
            return true;
        }
        #endregion
    }
}
