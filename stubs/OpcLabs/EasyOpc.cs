// Stand-in for OpcLabs.EasyOpc (OPC client toolkit): what OPC DA and OPC UA share: server descriptors, address-space
// elements, the exception of a failed operation.
using System;
using OpcLabs.BaseLib.Navigation;
using OpcLabs.BaseLib.Security;

namespace OpcLabs.EasyOpc
{
    /// <summary>An OPC server: machine name (or URL of an OPC XML-DA server) and COM server class.</summary>
    public class ServerDescriptor
    {
        public ServerDescriptor() { Location = ""; ServerClass = ""; }
        public ServerDescriptor(string location) : this() { Location = location ?? ""; }
        public ServerDescriptor(string location, string serverClass) : this(location) { ServerClass = serverClass ?? ""; }
        public ServerDescriptor(string location, NetworkSecurity networkSecurity) : this(location) { NetworkSecurity = networkSecurity; }

        public string Location { get; set; }
        public string ServerClass { get; set; }
        public NetworkSecurity NetworkSecurity { get; set; }

        public override string ToString() { return ServerClass.Length == 0 ? Location : Location + " " + ServerClass; }
    }

    /// <summary>A node of a server's address space as browsing returns it.</summary>
    public class NodeElement
    {
        public string Name { get; set; } = "";
        public string NodePath { get; set; } = "";
        public BrowsePath BrowsePath { get; set; }
        public bool HasChildren { get; set; }
        public override string ToString() { return Name; }
    }

    /// <summary>Identifies a node to operate on.</summary>
    public class NodeDescriptor
    {
        public string NodePath { get; set; } = "";
        public BrowsePath BrowsePath { get; set; }
    }

    /// <summary>An OPC operation failed.</summary>
    public class OpcException : Exception
    {
        public OpcException(string message) : base(message) { }
        public OpcException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>Why this stand-in cannot reach a server.</summary>
    internal static class NoServer
    {
        public static OpcException Da(string location, string serverClass)
        {
            return new OpcException("The OPC DA server '" + serverClass + "' on '" + location
                + "' cannot be reached: no OPC DA (COM) or OPC XML-DA client is in this stand-in of the OPC toolkit.");
        }

        public static OpcException Ua(string endpoint)
        {
            return new OpcException("The OPC UA server at '" + endpoint
                + "' cannot be reached: no OPC UA stack is in this stand-in of the OPC toolkit.");
        }
    }
}

namespace OpcLabs.EasyOpc.Forms.Browsing { internal static class NamespaceMarker { } }
