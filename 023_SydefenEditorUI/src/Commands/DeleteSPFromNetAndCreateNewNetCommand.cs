/*
 * Removes a shared property from its net and puts the remaining shared property into a newly
 * created net, with undo. Do records whether the source is external before the facade call, which
 * returns the old and new net ids; it then notifies the application controller and fills Text.
 * Undo takes the source out of its current net and re-adds it as a loose property to the recorded
 * old net with the recorded flag. Redo repeats the creation while keeping the ids from the first
 * Do. CmdFacade must be set beforehand.
 */
using System;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Net;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.ComponentModel.Facade;

namespace Sydefen.Editor.UI.Commands
{
    /// <summary>
    /// This class handles the deletion of a shared property from a net and creates A new net with the 
    /// remaining shred property.
    /// </summary>
    public class DeleteSPFromNetAndCreateNewNetCommand:INetCommand
    {
        private NetSPPacket _NetPacket;
        private SharedPropertyPacketID _Source;
        private SharedPropertyPacketID _Destination;
        private NetConnectConflictInfo _NetConflictInfo;

        #region IEditorCommand Member

        public ulong CommandID { get; set; }

        public string Text
        {
            get { return _Text; }
        }

        private string _Text = string.Empty;
        private uint _OldNetID;
        private uint _NewNetID;

        private IEditorCommandFacade _CmdFacade;

        public IEditorCommandFacade CmdFacade
        {
            set { _CmdFacade = value; }
        }
        #endregion

        #region INetCommand Member

        public NetSPPacket NetPacket { get; set; }

        #region Properties

        public SharedPropertyPacketID Source
        {
            get { return _Source; }
        }

        public SharedPropertyPacketID Destination
        {
            get { return _Destination; }
        }

        public NetConnectConflictInfo NetConflictInfo
        {
            get { return _NetConflictInfo; }
        }

        public UInt32 OldNETID
        {
            get { return _OldNetID; }
        }

        public UInt32 NewNETID
        {
            get { return _NewNetID; }
        }

        /// <summary>
        /// Filled by Do from IsSPExternal on the source; Undo passes it back so the restored
        /// property keeps its external status.
        /// </summary>
        public Boolean External { get; set; }
        #endregion

        #endregion

        #region ctor

        public DeleteSPFromNetAndCreateNewNetCommand(SharedPropertyPacketID source, SharedPropertyPacketID destination, NetConnectConflictInfo ncci, NetSPPacket np)
        {
            _Source = source;
            _Destination = destination;

            _NetConflictInfo = ncci;
            _NetPacket = np;
        }

        #endregion

        #region IEditorCommand Member

        public bool Do(EditorCommandSender CmdSender)
        {
            External = ComponentModelFacade.Singleton.IsSPExternal(_Source);

            ComponentModelFacade.Singleton.DeleteSPFromNetAndCreateNewNet(_Source, _Destination, out _OldNetID, out _NewNetID, _NetPacket);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
            
            // Reached only if the facade call returns without an exception, and only after the
            // notification. DestinationSPName names the property that ends up in the new net.
            _Text = string.Format("Deleting shared property {0} from net {1} and creating new net with shared property {2}.",
                _NetConflictInfo.SourceSPName, _NetConflictInfo.SourceNetName, _NetConflictInfo.DestinationSPName);
            return true;
        }

        public bool Undo()
        {
            UInt32 dummy = 0;
            // The out net id is not used; only the detach matters before the property is re-added
            // to OldNETID.
            ComponentModelFacade.Singleton.DeleteSPFromNet(_Source, out dummy);
            ComponentModelFacade.Singleton.AddLooseSPToExistingNet(_Source, OldNETID, External, _NetPacket);

            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Other, this, true);
            return true;
        }

        public bool Redo()
        {
            UInt32 dummy = 0;
            UInt32 dummy2 = 0;
            // Returned ids go to locals, so OldNETID and NewNETID still describe the first Do and
            // are not updated by Redo.
            ComponentModelFacade.Singleton.DeleteSPFromNetAndCreateNewNet(_Source, _Destination, out dummy, out dummy2, _NetPacket);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Other, this, false);

            return true;
        }

        #endregion
    }
}
