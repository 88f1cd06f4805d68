/*
 * Serializable record of one DALI device test: device name, gateway, floor, position, start time,
 * test type and result. Both the constructor and the StartedTimeStamp setter use
 * DateTime.MinValue.ToUniversalTime() in place of DateTime.MinValue.
 */
using Sydefen.Definitions.Dali;
using System;
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract]
    public class DaliDbRecordPacket
    {
        private DateTime _StartedTimeStamp;

        [DataMember]
        public Int64 Dbid { get; set; }
        [DataMember]
        public string DeviceName { get; set; }
        [DataMember]
        public string Gateway { get; set; }
        [DataMember]
        public string Floor { get; set; }
        [DataMember]
        public string Position { get; set; }
        [DataMember]
        public DateTime StartedTimeStamp 
        { 
            get
            {
                return _StartedTimeStamp;
            }

            set
            {
                // DateTime equality compares ticks only, so a MinValue of any Kind is replaced.
                // ToUniversalTime treats the Unspecified MinValue as local time, so the stored
                // value depends on the machine's time zone.
                if (value == DateTime.MinValue)
                {
                    value = DateTime.MinValue.ToUniversalTime();
                }

                _StartedTimeStamp = value;
            }
        }

        [DataMember]
        public DaliTestCommands TestType { get; set; }

        [DataMember]
        public DaliTestResultInfo Result { get; set; }

        public DaliDbRecordPacket()
        {
            _StartedTimeStamp = DateTime.MinValue.ToUniversalTime(); 
        }
    }
}
