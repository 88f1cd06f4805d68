/*
 * Removes a shared property from its net and connects it to another shared property's existing
 * net, with undo. Do records whether the source is external, then lets the facade perform the
 * move, which hands back the old and new net ids. It then notifies the application controller and
 * builds Text from the conflict info's names. Undo detaches the source again and adds it back as a
 * loose property to the recorded old net with the recorded external flag, and Redo repeats the
 * facade move. CmdFacade must be assigned before any of the three runs.
 */
using System;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions.Net;

namespace Sydefen.Editor.UI.Commands
{
    /// <summary>
    /// This class handles the deletion of a shared property from a net and 
    /// connecting it with an existing net.
    /// </summary>
    public class DeleteSPFromNetAndConnectToExistingNetCommand:INetCommand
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

        /// <summary>
        /// This auto-property is separate from _NetPacket. The constructor fills only the field,
        /// and only the field is passed to the facade.
        /// </summary>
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

        public Boolean SourceExternal { get; set; }
        #endregion

        #endregion

        #region ctor

        public DeleteSPFromNetAndConnectToExistingNetCommand(SharedPropertyPacketID source, SharedPropertyPacketID destination, NetConnectConflictInfo ncci, NetSPPacket np)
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
            // Read before the facade changes the net, so it reflects the source as it was; Undo
            // needs it to re-add the property the same way.
            SourceExternal = ComponentModelFacade.Singleton.IsSPExternal(_Source);
            
            ComponentModelFacade.Singleton.DeleteSPFromNetAndConnectToExistingNet(_Source, _Destination, out _OldNetID, out _NewNetID, _NetPacket);
            
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
            // Text is set after the controller notification, so during the first Do's notification
            // it is still empty.
            _Text = string.Format("Deleting shared property {0} from net {1} and connecting to shared property {2} in net {3}.", _NetConflictInfo.SourceSPName, _NetConflictInfo.SourceNetName, _NetConflictInfo.DestinationSPName, _NetConflictInfo.DestinationNetName);
            return true;
        }

        public bool Undo()
        {
            UInt32 dummy = 0;
            UInt32 dummy2 = 0;

            ComponentModelFacade.Singleton.DeleteSPFromNet(_Source, out dummy);
            ComponentModelFacade.Singleton.AddLooseSPToExistingNet(_Source, OldNETID, SourceExternal, _NetPacket);
            
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Other, this, true);
            return true;
        }

        public bool Redo()
        {
            UInt32 dummy = 0;
            UInt32 dummy2 = 0;
            // The ids returned here are discarded, so OldNETID and NewNETID keep the values from
            // the first Do, which Undo continues to use.
            ComponentModelFacade.Singleton.DeleteSPFromNetAndConnectToExistingNet(_Source, _Destination, out dummy, out dummy2, _NetPacket);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Other, this, false);

            return true;
        }

        #endregion
    }
}
