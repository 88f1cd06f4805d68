/*
 * Wraps a Dart.Snmp Manager in a serializable model that carries SNMP security settings, a trap
 * listening endpoint and lists of known agents and managers. The constructor builds the security
 * users. Initialize must then attach a Manager and hand it that security, because every other
 * method goes through the stored Manager, which is not serialized. The Start methods run a worker
 * delegate with a state object, and each worker sends Get, Set, Inform or table requests on the
 * socket it is given. Several workers pass their results or errors to the Manager's Marshal calls.
 */
using System;
using System.Net;
using System.Collections.Generic;
using Dart.Snmp;
using IPEndPoint = System.Net.IPEndPoint;

[Serializable]
public class ManagerModel
{
    /// <summary>
    /// Excluded from serialization, so after a model is deserialized Initialize has to be called
    /// again before any method that uses ManagerEntity.
    /// </summary>
    [NonSerialized]
    private Manager ManagerEntity;

	// SNMP security model
	public SessionSecurity Security;
    // Local trap port
    public Dart.Snmp.IPEndPoint LocalTrapEndPoint = new Dart.Snmp.IPEndPoint("", 162);
    // Known SNMP agents
    public List<SnmpEntity> Agents = new List<SnmpEntity>();
    // Known SNMP managers
    public List<SnmpEntity> Managers = new List<SnmpEntity>();

    // Constructor
    public ManagerModel()
    {
        // Set security
        Security = new SessionSecurity();

        // Set authoritative engine
        Security.AuthoritativeEngine = new AuthoritativeEngine(System.Text.Encoding.Default.GetBytes("Manager"));
        // Registers three local users, keyed by their own names: authPriv (SHA plus AES),
        // auth-only (SHA) and no authentication.
        Security.AuthoritativeEngine.Users.Add("managerAuthPriv", new User("managerAuthPriv", "auth", AuthenticationProtocol.SHA, "priv", PrivacyProtocol.AES));
        Security.AuthoritativeEngine.Users.Add("managerAuth", new User("managerAuth", "auth", AuthenticationProtocol.SHA));
        Security.AuthoritativeEngine.Users.Add("manager", new User("manager"));

        // Set trap users
        Security.TrapUsers.Add(new TrapUser(System.Text.Encoding.Default.GetBytes("Agent"), "agentAuthPriv", "auth", AuthenticationProtocol.SHA, "priv", PrivacyProtocol.AES));
    }

    /// <summary>
    /// Stores the manager and gives it the Security built in the constructor; call this before any
    /// other method that uses ManagerEntity.
    /// </summary>
    public void Initialize(Manager manager)
    {
        ManagerEntity = manager;

        // Set security
        ManagerEntity.Security = Security;
    }

    // Notification event handler
    public void NotificationReceived(Manager manager, MessageBase notification, object state)
    {
        // Only notifications that are RequestMessage instances get a reply; any other kind is left
        // unanswered.
        if (notification is RequestMessage)
        {
            // Return a response
            ResponseMessage response = manager.CreateResponse(notification as RequestMessage);

            // The reply goes out through the stored ManagerEntity rather than the manager
            // argument, addressed to the notification's origin.
            ManagerEntity.Send(response, notification.Origin);
        }
    }

    // Test code for core SNMP manager functions
    public void Discover()
    {
        ManagerEntity.Start(DiscoverWorker, null);
    }

    private void DiscoverWorker(SnmpSocket managerSocket, object state)
    {
        GetMessage request = new GetMessage();
        request.Variables.Add(ManagerEntity.Mib.CreateVariable(NodeName.SysUpTime));
        // The timeout of 1000 bounds how long GetResponses keeps waiting for replies to a request
        // sent with no destination endpoint.
        managerSocket.ReceiveTimeout = 1000;

        // Send a request
        ResponseMessage[] responses = managerSocket.GetResponses(request);

        // Every response collected is handed over together, tagged "discovery".
        ManagerEntity.Marshal(responses, "discovery", null);
    }

    // Test code for starting to accept notifications
    public void StartAcceptingNotifications()
    {
        // Listens on LocalTrapEndPoint (port 162 by default), with NotificationReceived as the
        // handler.
        ManagerEntity.Start(NotificationReceived, LocalTrapEndPoint, true, null);
    }

    // Test code for sending inform message
    public void SendInformMessage(SnmpEntity manager)
    {
        ManagerEntity.Start(SendInformMessageWorker, manager);
    }

    /// <summary>
    /// state must be the SnmpEntity passed by SendInformMessage; the inform copies that entity's
    /// version, community and user, and waits for a reply from its endpoint.
    /// </summary>
    public void SendInformMessageWorker(SnmpSocket managerSocket, object state)
    {
        SnmpEntity entity = state as SnmpEntity;

        InformMessage informMessage = new InformMessage();
        informMessage.Version = entity.Version;
        informMessage.Community = entity.Community;
        informMessage.Security.User = entity.User;

        informMessage.Variables.Add(ManagerEntity.Mib.CreateVariable(NodeName.SysServices, "Sid"));

        ResponseMessage response = managerSocket.GetResponse(informMessage, entity.EndPoint);
    }

    /// <summary>
    /// Builds an endpoint with an empty host, port 0 and the destination's address family, so an
    /// IPv6 target gets an IPv6 local endpoint; a null destination throws here.
    /// </summary>
    public IPEndPoint GetCompatibleEndPoint(IPEndPoint destination)
    {
        return new Dart.Snmp.IPEndPoint(String.Empty, destination.AddressFamily, 0);
    }

	// Test code for sending get request
    public void StartGetRequest(SnmpEntity agent)
    {
        // The agent itself is the state that SendSingleRequest reads back.
        ManagerEntity.Start(SendSingleRequest, GetCompatibleEndPoint(agent.EndPoint), agent);
    }

    public void StartSetRequest(SnmpEntity agent, Variable variable)
    {
        SetMessage setMessage = new SetMessage();
        setMessage.Version = agent.Version;
        setMessage.Community = agent.Community;

        // Unlike doGet, which sets the user for every version, the user is attached here only for
        // V3.
        if (setMessage.Version == SnmpVersion.V3)
        {
            setMessage.Security.User = agent.User;
        }

        setMessage.Variables.Add(variable);

        // SetWorker expects exactly this layout: agent at index 0, the message at index 1.
        ManagerEntity.Start(SetWorker, GetCompatibleEndPoint(agent.EndPoint), new object[] { agent, setMessage });
    }

    public void StartLoopbackDemo(Agent agent)
    {
        ManagerEntity.Start(LoopbackDemo, GetCompatibleEndPoint(LocalTrapEndPoint) ,agent);
    }

    public void StartTableRequest(SnmpEntity agent, NodeName tableName)
    {
        // The MIB node is looked up before Start, so TableRequest receives the agent at index 0
        // and the MibNode at index 1.
        ManagerEntity.Start(TableRequest, GetCompatibleEndPoint(agent.EndPoint), new object[] { agent, ManagerEntity.Mib.GetByNodeName(tableName) });
    }

    /// <summary>
    /// Issues six Gets one after another, one system variable each, so a failure in any of them
    /// skips the rest and goes to the catch block.
    /// </summary>
    public void SendMultipleRequests(SnmpSocket managerSocket, object state)
    {
        try
        {
            SnmpEntity agent = state as SnmpEntity;

            doGet(managerSocket, agent, new Variable[] { ManagerEntity.Mib.CreateVariable(NodeName.SysDescr) });
            doGet(managerSocket, agent, new Variable[] { ManagerEntity.Mib.CreateVariable(NodeName.SysObjectId) });
            doGet(managerSocket, agent, new Variable[] { ManagerEntity.Mib.CreateVariable(NodeName.SysUpTime) });
            doGet(managerSocket, agent, new Variable[] { ManagerEntity.Mib.CreateVariable(NodeName.SysServices) });
            doGet(managerSocket, agent, new Variable[] { ManagerEntity.Mib.CreateVariable(NodeName.SysName) });
            doGet(managerSocket, agent, new Variable[] { ManagerEntity.Mib.CreateVariable(NodeName.SysORLastChange) });
        }
        catch (Exception exception)
        {
            // A "clear" message is marshalled first, then the exception itself.
            ManagerEntity.Marshal("clear", null);
            ManagerEntity.Marshal(exception);
        }
    }

    public void SendSingleRequest(SnmpSocket managerSocket, object state)
    {
        try
        {
            // All six system variables go into one Get, so a single response carries them, unlike
            // SendMultipleRequests.
            Variable[] variables = new Variable[] { ManagerEntity.Mib.CreateVariable(NodeName.SysDescr),
                                                    ManagerEntity.Mib.CreateVariable(NodeName.SysObjectId),
                                                    ManagerEntity.Mib.CreateVariable(NodeName.SysUpTime),
                                                    ManagerEntity.Mib.CreateVariable(NodeName.SysServices),
                                                    ManagerEntity.Mib.CreateVariable(NodeName.SysName),
                                                    ManagerEntity.Mib.CreateVariable(NodeName.SysORLastChange)};

            // The single response is wrapped in a one-element array to match the array Marshal
            // call used by discovery, with an empty tag.
            ManagerEntity.Marshal(new ResponseMessage[] { doGet(managerSocket, state as SnmpEntity, variables) }, "", null);
        }
        catch (Exception exception)
        {
            ManagerEntity.Marshal("clear", null);
            ManagerEntity.Marshal(exception);
        }
    }

    // Perform Get request
    private ResponseMessage doGet(SnmpSocket managerSocket, SnmpEntity agent, Variable[] variables)
    {
        // Version, community and user come from the agent, and GetResponse waits for the reply
        // from agent.EndPoint; a null agent throws here, which both callers catch and marshal.
        GetMessage getRequest = new GetMessage();
        getRequest.Version = agent.Version;
        getRequest.Community = agent.Community;
        getRequest.Security.User = agent.User;

        foreach (Variable variable in variables)
        {
            getRequest.Variables.Add(variable);
        }

        return managerSocket.GetResponse(getRequest, agent.EndPoint);
    }

    public void SetWorker(SnmpSocket managerSocket, object state)
    {
        object[] array = state as object[];

        SnmpEntity entity = array[0] as SnmpEntity;
        RequestMessage request = array[1] as RequestMessage;

        ResponseMessage response = managerSocket.GetResponse(request, entity.EndPoint);

        // Only a status other than NoError is reported; a successful Set leads to no Marshal call.
        if (response.ErrorStatus != ErrorStatus.NoError)
        {
            ManagerEntity.Marshal(new Exception("There was an error with the Set operation: " + response.ErrorStatus));
        }
    }

    // Test code for demonstration of loopback
    public void LoopbackDemo(SnmpSocket managerSocket, object state)
    {
        Agent agent = state as Agent;
        // Long timeouts of 60000 leave room for each step of the demo to complete.
        managerSocket.ReceiveTimeout = 60000;
        // The v1 coldStart trap takes an enterprise OID string and the agent's uptime; the v2 form
        // takes only the uptime.
        Trap1Message trap1 = new Trap1.coldStart("1.3.6.1.4.1.52222", agent.SysUpTime);

        agent.Send(trap1, LocalTrapEndPoint);

        Trap2Message trap2 = new Trap2.coldStart(agent.SysUpTime);

        agent.Send(trap2, LocalTrapEndPoint);

        Trap2Message trap2v3 = trap2;
        trap2v3.Version = SnmpVersion.V3;

        // The new user is created under the agent's engine id and registered both with the agent
        // and among the manager's trap users before the V3 trap is sent.
        TrapUser user = new TrapUser(agent.Security.AuthoritativeEngine.Id, "demo.user", "authPassword", AuthenticationProtocol.MD5, "privPassword", PrivacyProtocol.AES);
        agent.Security.AuthoritativeEngine.Users[user.Name] = user;
        ManagerEntity.Security.TrapUsers.Add(user);

        agent.Send(trap2v3, LocalTrapEndPoint);

        InformMessage inform = new InformMessage();
        inform.Variables.Add(ManagerEntity.Mib.CreateVariable(NodeName.SysUpTime, ManagerEntity.Security.AuthoritativeEngine.Time.ToString()));

        // The manager sends an inform to its own trap endpoint, so a reply depends on something
        // listening there and answering.
        managerSocket.GetResponse(inform, LocalTrapEndPoint);

        // The same inform is then sent from a socket owned by the agent.
        SnmpSocket agentSocket = new SnmpSocket(agent);
        agentSocket.ReceiveTimeout = 60000;

        agentSocket.GetResponse(inform, LocalTrapEndPoint);

        // For the third send the inform becomes V3 with the demo user, which is also registered by
        // name on the manager's engine.
        inform.Version = SnmpVersion.V3;
        inform.Security.User = user;
        ManagerEntity.Security.AuthoritativeEngine.Users[user.Name] = user;

        agentSocket.ReceiveTimeout = 60000;

        agentSocket.GetResponse(inform, LocalTrapEndPoint);

        agent.Close();
    }

    // Table request test
    public void TableRequest(SnmpSocket managerSocket, object state)
    {
        SnmpEntity agent = (state as object[])[0] as SnmpEntity;
        MibNode node = (state as object[])[1] as MibNode;

        // A receive timeout of 200 applies while GetTable collects the table rows.
        managerSocket.ReceiveTimeout = 200;
        Dart.Snmp.Variable[,] table = managerSocket.GetTable(node.Oid, agent.Version, agent.Community, agent.User, agent.EndPoint, 3);

        // The cast to MibDefinition supplies the node name as the tag and throws if the node is
        // not a MibDefinition.
        ManagerEntity.Marshal(null, table, ((MibDefinition)node).Name, null);
    }

    public MibNode GetNode(string iid)
    {
        return ManagerEntity.Mib.GetByIid(iid);
    }

    public MibNode GetNode(NodeName nodeName)
    {
        return ManagerEntity.Mib.GetByNodeName(nodeName);
    }
}

/// <summary>
/// Pairs a variable with the agent it is meant to be requested from.
/// </summary>
public class SendGetRequestVar
{
    public Variable _MibNode;
    public SnmpEntity _Agent;

    public SendGetRequestVar(Variable mib, SnmpEntity agent)
    {
        _MibNode = mib;
        _Agent = agent;
    }
}
