/*
 * Declares an internal holder for an agent entity, two managers and a local endpoint, which its
 * empty constructor leaves unset.
 */
using System.Net;
using Dart.Snmp;

namespace Dart.Snmp
{
    internal class MibTreeClass
    {
        private global::SnmpEntity agentEntity;

        private Manager managerMain;

        private Manager managerLocal;

        private System.Net.IPEndPoint localEndPoint;

        public MibTreeClass()
        {

        }
    }

}
