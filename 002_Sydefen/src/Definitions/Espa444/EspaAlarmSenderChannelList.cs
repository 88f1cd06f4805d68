using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Espa444
{
    /// <summary>
    /// The alarm sender channels of an ESPA component, by their ID.
    /// </summary>
    [Serializable]
    public class EspaAlarmSenderChannelList : EspaChannelList<EspaAlarmSenderChannel>
    {
        public EspaAlarmSenderChannelList()
        {
        }

        protected EspaAlarmSenderChannelList(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
