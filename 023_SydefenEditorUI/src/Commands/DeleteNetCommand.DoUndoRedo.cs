using Sydefen.ComponentModel.Facade;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.Commands
{
    /// <summary>
    /// The net the command deletes and its Do, Undo and Redo: the net created between Source and
    /// Destination (External: a net of Destination's project) is removed with all its members;
    /// Undo puts it back with them.
    /// </summary>
    public partial class DeleteNetCommand
    {
        private SydefenNet _DeletedNet;

        public uint NETID { get; set; }

        public SharedPropertyPacketID Source { get; set; }

        public SharedPropertyPacketID Destination { get; set; }

        public bool External { get; set; }

        public bool Do(EditorCommandSender CmdSender)
        {
            _Text = "Delete net";
            _DeletedNet = ComponentModelFacade.Singleton.DeleteNet(NETID, Source, Destination, External);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
            return _DeletedNet != null;
        }

        public bool Undo()
        {
            ComponentModelFacade.Singleton.RestoreNet(External ? Destination.ComponentID : Source.ComponentID, _DeletedNet);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, true);
            return true;
        }

        public bool Redo()
        {
            _DeletedNet = ComponentModelFacade.Singleton.DeleteNet(NETID, Source, Destination, External);
            _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, false);
            return _DeletedNet != null;
        }
    }
}
