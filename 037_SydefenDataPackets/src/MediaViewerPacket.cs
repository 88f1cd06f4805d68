/*
 * Data packet carrying a media viewer state and a video source string. Both constructors defer to
 * the base, and CurrentVideoSource stays null until a sender sets it.
 */
using Sydefen.DataPackets.MediaViewer;
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class MediaViewerPacket : SydefenDataPacket
    {
        MediaViewerState _CurrentMediaViewerState;
        
        [DataMember]
        public MediaViewerState CurrentMediaViewerState
        {
            get { return _CurrentMediaViewerState; }
            set { _CurrentMediaViewerState = value; }
        }

        [DataMember]
        public string CurrentVideoSource { get; set; }

        public MediaViewerPacket() : base() { }
        public MediaViewerPacket(PPCID eisid) : base(eisid) { }
    }
}
