using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Packet to be used with the "Plotter" view
    /// 
    /// Contains the result of a query/filtering of the Plotter history database.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PlotterQueryResultTCDP : SydefenDataPacket
    {
        #region InstanceCreation

        /// <summary>
        /// Only a PPCID constructor exists. The contract serializer does not need a parameterless
        /// one.
        /// </summary>
        public PlotterQueryResultTCDP(PPCID eisid)
            : base(eisid)
        { }

        #endregion

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// A query result may arrive in several chunks. IsFirstChunk marks the first, so the
        /// receiver can start a new result set there. One chunk can be both first and last.
        /// </summary>
        [DataMember]
        public bool IsFirstChunk { get; set; }

        /// <summary>
        /// True if this is the last chunk of a query/filter
        /// </summary>
        [DataMember]
        public bool IsFinished;

        /// <summary>
        /// Each chunk passing more data about the query/filtering of the plotter history
        /// database will use a new list where all entries in the list are identified by the specific tags properties of the entries.
        /// 
        /// It possible that multiple tags are used withh multiple entries - means that a chunk contains multiple entries for multiple tags.
        /// 
        /// E.g:
        /// List.Entries.TagPath1 = "myFirstPLC/Tag1.value";    List.Entries.Value = 5;             List.Entries.TimeStamp = "9:00";
        /// List.Entries.TagPath2 = "mySecondPLC/Tag2.value";   List.Entries.Value = 10.12;         List.Entries.TimeStamp = "8.30";
        /// List.Entries.TagPath1 = "myFirstPLC/Tag1.value";    List.Entries.Value = 6;             List.Entries.TimeStamp = "9:10";
        /// List.Entries.TagPath1 = "myFirstPLC/Tag1.value";    List.Entries.Value = 7.5;           List.Entries.TimeStamp = "9:30";
        /// List.Entries.TagPath2 = "mySecondPLC/Tag2.value";   List.Entries.Value = 10;            List.Entries.TimeStamp = "8.40";
        /// List.Entries.TagPath1 = "myFirstPLC/Tag1.value";    List.Entries.Value = 9;             List.Entries.TimeStamp = "9:40";
        /// List.Entries.TagPath1 = "myWindow.visible";         List.Entries.Value = true;          List.Entries.TimeStamp = "9:45";
        /// List.Entries.TagPath2 = "mySecondPLC/Tag2.value";   List.Entries.Value = 10;            List.Entries.TimeStamp = "8.50";
        /// </summary>
        [DataMember]
        public List<PlotterChannelPoints> QueryResult { get; set; }

        #endregion

        #endregion
    }
}
