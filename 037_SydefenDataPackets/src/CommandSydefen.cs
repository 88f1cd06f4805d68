/*
 * Declares small command packets, each a SydefenCommandPacket subclass that carries only the
 * values its command needs. Values come either through a constructor or through property setters,
 * and each DataMember property travels with the packet.
 */
using Sydefen.Definitions.IDs;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class AlarmCommandPacket : SydefenCommandPacket
	{
        /// <summary>
        /// Adds no members, so the packet's type alone tells this command apart from the others.
        /// </summary>
        public AlarmCommandPacket() { }
	}

    [DataContract]
    public class LicenseCommandPacket : SydefenCommandPacket
	{
		/// <summary>
		/// The only constructor takes both flags, so callers must supply them. The data contract
		/// serializer calls no constructor when reading, so it does not need a parameterless one.
		/// </summary>
		public LicenseCommandPacket(bool bLicensed, bool bServerShutsDown)
		{
            this.Licensed = bLicensed;
            this.ServerShutsDown = bServerShutsDown;
		}

        [DataMember]
        public bool Licensed
        {
            get;
            set;
        }

        [DataMember]
        public bool ServerShutsDown
        {
            get;
            set;
        }
	}

    [DataContract]
    public class UpdateClientCommandPacket : SydefenCommandPacket
	{
        /// <summary>
        /// The delay is an int in milliseconds with no range check, so zero or negative values pass
        /// through unchanged.
        /// </summary>
        public UpdateClientCommandPacket(int displayInfoScreenInMilliseconds)
        {
            this.DisplayInfoScreenInMilliseconds = displayInfoScreenInMilliseconds;
        }

        [DataMember]
        public int DisplayInfoScreenInMilliseconds
        {
            get;
            set;
        }
	}

    [DataContract]
    public class AlarmIndicatorCommand : SydefenCommandPacket
	{
        [DataMember]
        public bool AcousticBySp { get; set; } 
	}

    [DataContract]
    public class AlarmIndicatorWaveFileNameCommand : SydefenCommandPacket
    {

        /// <summary>
        /// Starts empty, so a newly built command carries an empty name rather than null.
        /// </summary>
        [DataMember]
        public string WaveFileName { get; set; } = string.Empty;

        public AlarmIndicatorWaveFileNameCommand()
            : base()
        {
        }

        /// <summary>
        /// Sets the inherited ID directly, without the clone that SydefenDataPacket(PPCID) makes.
        /// </summary>
        public AlarmIndicatorWaveFileNameCommand(PPCID ID)
        {
            this.ID = ID;
        }
    }
}
