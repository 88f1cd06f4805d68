using System;
using System.Runtime.Serialization;
using Sydefen.Definitions.SharedPropertyCandidate;

namespace Sydefen.Definitions.Espa444
{
    /// <summary>
    /// The alarm receiver channels of an ESPA component, by their ID.
    /// </summary>
    [Serializable]
    public class EspaAlarmReceiverChannelList : EspaChannelList<EspaAlarmReceiverChannel>
    {
        public EspaAlarmReceiverChannelList()
        {
        }

        protected EspaAlarmReceiverChannelList(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
