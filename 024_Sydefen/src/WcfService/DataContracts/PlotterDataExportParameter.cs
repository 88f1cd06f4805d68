/*
 * Holds the parameters for a plotter data export: a time range from From to To and the channel
 * identifiers to include.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sydefen.WcfService.DataContracts
{
    [DataContract(Namespace="http://Sydefen/DataExchange")]
    public class PlotterDataExportParameter
    {
        [DataMember]
        public DateTime From { get; set; }

        [DataMember]
        public DateTime To { get; set; }

        [DataMember]
        public List<string> ChannelIdList = new List<string>();

        public PlotterDataExportParameter()
        {
        }

        /// <summary>
        /// Keeps a reference to the caller's list rather than a copy, so later changes to that list
        /// show here; a null list makes ToString throw.
        /// </summary>
        public PlotterDataExportParameter(DateTime dtFrom, DateTime dtTo, List<string> ChannelIdList)
        {
            From = dtFrom;
            To = dtTo;
            this.ChannelIdList = ChannelIdList;
        }

        /// <summary>
        /// Builds From;To;channels with both times formatted as yyyy-MM-dd HH-mm-ss and ids joined
        /// by spaces, so ids a and b end the text with ";a b" and an empty list leaves it ending in
        /// ";".
        /// </summary>
        public override string ToString()
        {
            string s = string.Join(" ", this.ChannelIdList.ToArray());
            return String.Format("{0};{1};{2}",
                From.ToString("yyyy-MM-dd HH-mm-ss"),
                To.ToString("yyyy-MM-dd HH-mm-ss"),
                s);
        }
    }
}
