/*
 * Reads the latest metering values for a set of meters. GetLatest joins the meter IDs into a
 * .meters(...) selector and maps the requested MeteringDataTypes value to the server's type name.
 * It then sends metering/getLatest with the session token and returns a copy of the values list
 * from the reply.
 */
using Sydefen.Definitions.DigitalStrom;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System;

namespace Sydefen.ComponentUtils.DigitalStrom
{
    public static class MeterFunctions
    {
        public static bool GetLatest(out List<MeterGetLatestValue> valueList, List<string> meterDSIDs, MeteringDataTypes type, DigitalStromSessionConnection session, out string response)
        {
            bool result = false;
            valueList = new List<MeterGetLatestValue>();
            string meters = "";
            // Joins the IDs with commas and no trailing separator, e.g. [A, B, C] gives A,B,C and
            // the selector .meters(A,B,C); an empty list gives .meters().
            foreach (string meterDSID in meterDSIDs)
            {
                if (meters != "")
                {
                    meters += ",";
                }
                meters += meterDSID;
            }
            // A type not matched by the three cases leaves typeStr empty, so the request carries
            // type= with no value.
            string typeStr = "";
            switch (type)
            {
                case MeteringDataTypes.ENERGY:
                    typeStr = "energy";
                    break;
                case MeteringDataTypes.ENERGY_DELTA:
                    typeStr = "energyDelta";
                    break;
                case MeteringDataTypes.CONSUMPTION:
                    typeStr = "consumption";
                    break;
            }
            string Uri = "metering/getLatest?from=.meters(" + meters + ")&type=" + typeStr + "&token=" + session.SessionToken;
            if (DigitalStromCommon.Request(session.Connection, Uri, out response))
            {
                MeterGetLatestResponse meterGetLatestResponse = (MeterGetLatestResponse)DigitalStromCommon.GetResponseObject(typeof(MeterGetLatestResponse), response);
                if (DigitalStromCommon.CheckSuccsess(meterGetLatestResponse))
                {
                    // valueList stays empty and result stays false when the reply has no values
                    // array, even if CheckSuccsess accepts it.
                    if (meterGetLatestResponse.Data != null && meterGetLatestResponse.Data.Values != null)
                    {
                        valueList = new List<MeterGetLatestValue>(meterGetLatestResponse.Data.Values);
                        result = true;
                    }
                }
            }
            return result;
        }
    }


    [DataContract]
    internal class MeterGetLatestResponse : IResponse
    {
        [DataMember(Name = "ok")]
        public bool Succsess { get; set; }
        [DataMember(Name = "message")]
        public string Message { get; set; }
        [DataMember(Name = "result")]
        public MeterGetLatestData Data { get; set; }
    }

    [DataContract]
    public class MeterGetLatestData
    {
        [DataMember(Name = "values")]
        public List<MeterGetLatestValue> Values { get; set; }
    }

    /// <summary>
    /// date is kept as the server's text and not parsed; value arrives as a double.
    /// </summary>
    public class MeterGetLatestValue
    {
        [DataMember(Name = "dsid")]
        public string dsid { get; set; }
        [DataMember(Name = "value")]
        public double value { get; set; }
        [DataMember(Name = "date")]
        public string date { get; set; }
    }
}
