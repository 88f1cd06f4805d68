/*
 * Wraps a single integer counter for exchange over the service; it starts at zero and goes on the
 * wire as Counter.
 */
using System.Runtime.Serialization;

namespace Sydefen.WcfService.DataContracts
{
    [DataContract(Namespace="http://Sydefen/DataExchange")]
    public class ButtonData
    {
        private int _Counter = 0;

        [DataMember(Name = "Counter")]
        public int Counter
        {
            get { return _Counter; }
            set { _Counter = value; }
        }
    }
}
