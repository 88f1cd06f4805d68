using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Sydefen.Definitions.IDs;

namespace Sydefen.DataPackets
{
    /// <summary>
    /// Chunked database result packet. It has the same chunk flags as PlotterQueryResultTCDP, but
    /// its entries are untyped objects.
    /// </summary>
    [Serializable]
    [DataContract]
    public class PlotterDbResultTCDP : SydefenDataPacket
    {
        /// <summary>
        /// Only a PPCID constructor exists. The contract serializer does not need a parameterless
        /// one.
        /// </summary>
        public PlotterDbResultTCDP(PPCID eisid)
          : base(eisid)
        { }

        #region PublicMembers

        #region Parameters

        /// <summary>
        /// IsFirstChunk and IsFinished bracket a multi-chunk result, and one chunk can be both.
        /// IsFinished is a public field, not a property.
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
        public List<object> QueryResult { get; set; }

        #endregion

        #endregion
    }
}
