using Sydefen.Definitions.DataPoint;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// The current state of one channel of a light scene, as the light scene sends it to its
    /// displays: the channel's name, its value and whether scenes leave it out.
    /// </summary>
	[DataContract]
	public class LightSceneChannelPacket
	{
        [DataMember]
		public int				ID				{ get; set; }

        /// <summary>
        /// Name of the channel.
        /// </summary>
        [DataMember]
		public string			Channel			{ get; set; }

        [DataMember]
		public DataPointValue	Value			{ get; set; }

        [DataMember]
        public DtpDotNet        DtpDotNetValue  { get; set; }

        /// <summary>
        /// true when the scenes leave the channel as it is.
        /// </summary>
        [DataMember]
		public bool				IgnoreChannel	{ get; set; }

        [DataMember]
		public int				SortOrder		{ get; set; }
	}
}
