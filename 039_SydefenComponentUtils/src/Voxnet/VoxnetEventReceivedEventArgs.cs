/*
 * Event argument for a received message: text and opcode default to empty, Window to Undefined,
 * and the info objects stay null unless assigned.
 */
namespace Sydefen.ComponentUtils.Voxnet {
    using System;
    public class VoxnetEventReceivedEventArgs : EventArgs {
        public string ReceivedString = "";
        public string Opcode = "";
        public VoxnetWindows Window = VoxnetWindows.Undefined;
        public Rooms RoomInfo;
        public Sources SourceInfo;
        public User UserInfo;
        public PlayingViewSourceListBrowsing PlayingViewSourceListBrowsingInfo;
        public SoundSettings SoundSettingsInfo;
    }
}
