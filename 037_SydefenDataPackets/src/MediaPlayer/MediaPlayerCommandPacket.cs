/*
 * Defines the media player command packet, an action plus an untyped parameter, and a plain,
 * non-serialized event argument with the same two values.
 */
using Sydefen.Definitions.IDs;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets.MediaPlayer
{
    /// <summary>
    /// Carries no DataContract attributes, so it is meant for local events and is not sent.
    /// </summary>
    public class MediaViewerViewEventArg
    {
        public MediaPlayerAction Action { get; set; } = MediaPlayerAction.None;
        public Object Parameter { get; set; }
        /// <summary>
        /// Parameter defaults to null. Action is always overwritten here, so its None initializer
        /// only matters for code that sets it directly.
        /// </summary>
        public MediaViewerViewEventArg(MediaPlayerAction action, Object parameter = null)
        {
            this.Action = action;
            this.Parameter = parameter;
        }
    }


    [DataContractAttribute()]
    public class MediaPlayerCommandPacket : SydefenCommandPacket
    {
      

        [DataMemberAttribute()]
        public MediaPlayerAction Action { get; set; }
        [DataMemberAttribute()]
        public object Parameter { get; set; }
        public MediaPlayerCommandPacket() {}
        public MediaPlayerCommandPacket(PPCID eisid) => ID = eisid;
    }
}
