// Stand-in for OpcLabs.BaseLib (OPC client toolkit base library): browse paths, credentials, identity tokens,
// operation results. Plain values; no server is reached through them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;

namespace OpcLabs.BaseLib
{
    /// <summary>Outcome of an operation on one item: a value or the exception that ended it.</summary>
    public class OperationResult
    {
        public OperationResult() { }
        public OperationResult(Exception exception) { Exception = exception; }
        public Exception Exception { get; set; }
        public bool Succeeded { get { return Exception == null; } }
        public string ErrorMessage { get { return Exception == null ? "" : Exception.Message; } }
        public override string ToString() { return Succeeded ? "Success" : "*** Failure: " + Exception.Message; }
    }

    /// <summary>Summary status of a notification or result.</summary>
    public enum StatusInfo { Unknown, Normal, Warning, Error }
}

namespace OpcLabs.BaseLib
{
    /// <summary>Sign of a preference: negative (avoid), zero (no preference), positive (prefer).</summary>
    public enum Sign { Negative = -1, Zero = 0, Positive = 1 }
}

namespace OpcLabs.BaseLib.ComInterop
{
    /// <summary>COM variant types (VT_*) for a requested data type; Empty lets the server choose.</summary>
    public enum VarTypes
    {
        Empty = 0, Null = 1, I2 = 2, I4 = 3, R4 = 4, R8 = 5, Date = 7, BStr = 8, Bool = 11, Variant = 12,
        I1 = 16, UI1 = 17, UI2 = 18, UI4 = 19, I8 = 20, UI8 = 21, Array = 0x2000
    }
}

namespace OpcLabs.BaseLib.Net
{
    /// <summary>A network credential with an optional domain.</summary>
    public class NetworkCredential2
    {
        public NetworkCredential2() { }
        public NetworkCredential2(string userName, string password) { UserName = userName; Password = password; }
        public NetworkCredential2(string userName, string password, string domain) : this(userName, password) { Domain = domain; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Domain { get; set; }
    }
}
namespace OpcLabs.BaseLib.OperationModel { internal static class NamespaceMarker { } }
namespace OpcLabs.BaseLib.OperationModel.Advanced { internal static class NamespaceMarker { } }

namespace OpcLabs.BaseLib.Navigation
{
    /// <summary>Path of browse names from the root of an address space, written "/a/b/c".</summary>
    public class BrowsePath
    {
        private readonly List<string> _names = new List<string>();

        public BrowsePath() { }

        public BrowsePath(BrowsePath other)
        {
            if (other != null) _names.AddRange(other._names);
        }

        /// <summary>Parses "/a/b/c" (a leading "/" is optional).</summary>
        public BrowsePath(string path)
        {
            if (!string.IsNullOrEmpty(path))
                _names.AddRange(path.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries));
        }

        public string[] BrowseNames { get { return _names.ToArray(); } }

        public void AppendBrowseName(string browseName) { _names.Add(browseName); }

        public void AppendRelative(IEnumerable<string> browseNames) { _names.AddRange(browseNames); }

        public override string ToString() { return "/" + string.Join("/", _names); }
    }
}

namespace OpcLabs.BaseLib.Security
{
    using OpcLabs.BaseLib.Net;

    /// <summary>Credentials used to reach a server.</summary>
    public class NetworkSecurity
    {
        public NetworkSecurity() { }
        public NetworkSecurity(string userName, string password) { NetworkCredential = new NetworkCredential2(userName, password); }
        public NetworkSecurity(string userName, string password, string domain) { NetworkCredential = new NetworkCredential2(userName, password, domain); }
        public NetworkCredential2 NetworkCredential { get; set; }
    }
}

namespace OpcLabs.BaseLib.IdentityModel.User
{
    public class AnonymousTokenInfo
    {
        public AnonymousTokenInfo() : this(true) { }
        public AnonymousTokenInfo(bool isEnabled) { IsEnabled = isEnabled; }
        public bool IsEnabled { get; set; }
    }

    public class UserNameTokenInfo
    {
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    public class KerberosTokenInfo
    {
        public OpcLabs.BaseLib.Security.NetworkSecurity NetworkSecurity { get; set; } = new OpcLabs.BaseLib.Security.NetworkSecurity();
    }

    public class UserIdentity
    {
        public AnonymousTokenInfo AnonymousTokenInfo { get; set; } = new AnonymousTokenInfo();
        public UserNameTokenInfo UserNameTokenInfo { get; set; } = new UserNameTokenInfo();
        public KerberosTokenInfo KerberosTokenInfo { get; set; } = new KerberosTokenInfo();
    }
}
