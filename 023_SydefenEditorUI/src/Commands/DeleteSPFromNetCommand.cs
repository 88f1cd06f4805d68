/*
 * Detaches a shared property packet from its net as an undoable editor command. Do first records
 * whether the packet is external, then removes it, capturing the net ID through an out parameter.
 * Undo adds the packet back to that net with the recorded flag and the net packet given to the
 * constructor, and Redo removes it again and refreshes the net ID. Each step notifies the
 * application controller through CmdFacade, which must be set before the first call.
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
    public class DeleteSPFromNetCommand : INetCommand
    {
        #region Implementation of IComponentCommand
	    private NetSPPacket _NetPacket;
	    private uint _NetID;

        public NetSPPacket NetPacket
        {
            get; set;
        }

        public SharedPropertyPacketID SPPID
        {
            get; set;
        }

        public ulong CommandID
        {
            get; set;
        }

		public bool External
		{
			get; set;
		}
		private string _Text = string.Empty;
        public string Text
        {
            get
            {
                return _Text;
            }
        }

		public DeleteSPFromNetCommand (SharedPropertyPacketID sppid, NetSPPacket np)
		{
			SPPID		= sppid;
			_NetPacket	= np;
		}

        #endregion

        #region IComponentCommand Members
        public bool Do(EditorCommandSender CmdSender)
        {
			// The external flag is read before the removal; Undo passes it back so the packet is
			// re-added with the same external setting.
			External = ComponentModelFacade.Singleton.IsSPExternal(SPPID);
            ComponentModelFacade.Singleton.DeleteSPFromNet(SPPID, out _NetID);
			_Text = "Removing In-/Output from Net.";
			_CmdFacade.OnNotifyApplicationControllerAfterCommand( CmdSender, this, false);
            return true;
        }

        public bool Undo()
        {
			// NetID returns the ID captured by the last Do or Redo, so Undo is only meaningful
			// after one of them.
			ComponentModelFacade.Singleton.AddLooseSPToExistingNet(SPPID, NetID, External, _NetPacket);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand( EditorCommandSender.EditorShare, this, true);
            return true;
        }

        public bool Redo()
        {
            ComponentModelFacade.Singleton.DeleteSPFromNet(SPPID, out _NetID);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand( EditorCommandSender.EditorShare, this, false);
            return true;
        }
		#endregion
		private IEditorCommandFacade _CmdFacade;
		public IEditorCommandFacade CmdFacade
		{
			set
			{
				_CmdFacade = value;
			}
		}

	    public uint NetID
	    {
		    get
		    {
			    return _NetID;
		    }
		    set
		    {
				_NetID = 0;
		    }
	    }
	}
}
