/*
 * Describes one SNMP party: endpoint, read and write communities, version and user. Every
 * constructor sets the communities to "public" and "private"; the shorter ones default to V1 and a
 * new User.
 */
using System;
using System.Net;
using Dart.Snmp;
using IPEndPoint = System.Net.IPEndPoint;

[Serializable]
public class SnmpEntity
{
    public IPEndPoint EndPoint;
    public string Community;
    public string WriteCommunity;
    public SnmpVersion Version;
    public User User;

    public SnmpEntity(IPEndPoint endpoint, SnmpVersion version, User user)
    {
        EndPoint = endpoint;
        Community = "public";
        WriteCommunity = "private";
        Version = version;
        User = user;
    }

    public SnmpEntity(IPEndPoint endpoint) :
        this(endpoint, SnmpVersion.V1, new User())
    {
    }

    public SnmpEntity() :
        this(null, SnmpVersion.V1, new User())
    {

    }

    /// <summary>
    /// The user name is appended after " | " only when it is non-empty.
    /// </summary>
    public override string ToString()
    {
        return EndPoint.ToString() + (String.IsNullOrEmpty(User.Name) ? String.Empty : " | " + User.Name);
    }
}
