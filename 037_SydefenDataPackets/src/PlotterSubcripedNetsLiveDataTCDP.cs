/*
 * Carries one time-stamped value of a named net, with a Factor, as four serialized data members.
 * Both constructors leave all members at their defaults except Factor.
 */
using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class PlotterSubcripedNetsLiveDataTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        public PlotterSubcripedNetsLiveDataTCDP()
            : base()
        { }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ID">PPCID of the data packet</param>
        public PlotterSubcripedNetsLiveDataTCDP(PPCID ID)
            : base(ID)
        { }

        #endregion

        #region PublicMembers

        #region Properties

        [DataMember]
        public DateTime TimeStamp { get; set; }

        [DataMember]
        public string NetName { get; set; }

        [DataMember]
        public double Value { get; set; }

        /// <summary>
        /// Starts at 1 rather than 0, so a packet whose sender never sets a factor still carries 1.
        /// </summary>
        [DataMember]
        public double Factor { get; set; } = 1;

        #endregion

        #endregion
    }
}
