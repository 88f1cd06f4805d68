/*
 * Data contract carrying two strings, an operation and a kind of problem, under an explicit
 * contract namespace that the sending and receiving sides must share for the members to match.
 */
using System.Runtime.Serialization;

namespace Sydefen.DataPackets
{
    [DataContract(Namespace = "http://VellaFen.Sydefen.WCFServices")]
    public class CommunicationFault
    {
        private string operation;
        private string problemType;

        [DataMember()]
        public string Operation
        {
            get
            {
                return operation;
            }
            set
            {
                operation = value;
            }
        }

        [DataMember()]
        public string ProblemType
        {
            get
            {
                return problemType;
            }
            set
            {
                problemType = value;
            }
        }
    }
}
