/*
 * Removes a shared property packet from its net through the component model facade and keeps the
 * ID of that net. The constructor stores the packet ID and the net packet; Do performs the removal
 * and sets Text, while Undo and Redo return true without calling either facade.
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
    public class DeleteEmptyNets : INetCommand
    {
        #region Implementation of IComponentCommand

	    private string _Text = string.Empty;
		            IEditorCommandFacade _CmdFacade;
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

        public string Text
        {
            get
            {
                return _Text;
            }
        }
		public NetSPPacket NetPacket { get; set; }
		public SharedPropertyPacketID SPPID { get; set; }
		private NetSPPacket _NetPacket;
		private uint _NetID;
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


		public DeleteEmptyNets (SharedPropertyPacketID sppid, NetSPPacket np)
		{
			SPPID = sppid;
			_NetPacket = np;
		}

        #endregion

        #region IComponentCommand Members
        /// <summary>
        /// Unlike the other net commands, Do sends no notification to the application controller,
        /// and it returns true without checking any result of the removal.
        /// </summary>
        public bool Do(EditorCommandSender CmdSender)
        {
			ComponentModelFacade.Singleton.DeleteSPFromNet (SPPID, out _NetID);
			_Text = "Removing In-/Output from Net.";
            return true;
        }

        public bool Redo()
        {
            return true;
		}

        public bool Undo()
        {
            return true;
        }
        #endregion
    }
}
