using System;
using Dart.Snmp;

namespace Sydefen.ComponentUtils.Snmp.Dart
{
    /// <summary>
    /// An SNMP peer of the Dart implementations: its endpoint, read and write community, version and
    /// v3 user. (The editors have their own SnmpEntity with a System.Net endpoint.)
    /// </summary>
    [Serializable]
    public class SnmpEntity
    {
        public IPEndPoint EndPoint;
        public string Community = "public";
        public string WriteCommunity = "private";
        public SnmpVersion Version = SnmpVersion.V1;
        public User User = new User();

        public override string ToString()
        {
            return (EndPoint == null ? string.Empty : EndPoint.ToString()) + (string.IsNullOrEmpty(User?.Name) ? string.Empty : " | " + User.Name);
        }
    }
}
