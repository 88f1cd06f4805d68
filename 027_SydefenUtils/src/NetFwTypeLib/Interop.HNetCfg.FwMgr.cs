#pragma warning disable CS1591

namespace NetFwTypeLib
{
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Provides access to the firewall settings of the local computer.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    public interface INetFwMgr
    {
        
        /// <summary>
        /// Gets an instance of the firewall settings for the local computer for the current network
        /// configuration.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        NetFwTypeLib.INetFwPolicy LocalPolicy
        {
            // Every accessor repeats its property's DispId. Late-bound calls dispatch by that
            // number, so it must match the firewall type library.
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
    }

    /// <summary>
    /// Stores information about a port which is open for a particular network configuration (IP version,
    /// local port, IP protocol) and network scope.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("E0483BA0-47FF-4D9C-A6D6-7741D0B195F7")]
    public interface INetFwOpenPort
    {
        
        /// <summary>
        /// the friendly name of the open port; this is intended for display only, and is not used as
        /// part of the rule identification. The name must not contain any ASCII control characters
        /// (0-31, 127)
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        string Name
        {
            // The getter returns a BSTR that is marshalled to a managed string.
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter sends the managed string to COM as a BSTR.
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// the IP version of the open port
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        NetFwTypeLib.NET_FW_IP_VERSION_ IpVersion
        {
            // The enum is passed as its underlying int; the numeric values below must match the
            // type library.
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// the IP protocol of the open port
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        NetFwTypeLib.NET_FW_IP_PROTOCOL_ Protocol
        {
            // Takes NET_FW_IP_PROTOCOL_ values; any value other than TCP or UDP makes a port entry
            // meaningless.
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// the local port number of the open port
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        int Port
        {
            // Local port number as an int, for example 8080.
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// the network scope of the open port
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        NetFwTypeLib.NET_FW_SCOPE_ Scope
        {
            // With NET_FW_SCOPE_CUSTOM, the entry applies only to a custom address list.
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
    }

    /// <summary>
    /// Provides a collection of port objects, and can be enumerated to retrieve the open ports, and
    /// can be used to add ports to the collection.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("C0E9D7FA-E07E-430A-B19A-090CE82D92E2")]
    public interface INetFwOpenPorts : System.Collections.IEnumerable
    {
        
        /// <summary>
        /// Adds a port to the collection
        /// </summary>
        /// <param name="Port">port to add</param>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Add([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] NetFwTypeLib.INetFwOpenPort Port);
    }

    /// <summary>
    /// Represents a firewall profile
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    public interface INetFwProfile
    {
        
        /// <summary>
        /// collection of globally open ports
        /// </summary>
        /// <remarks>Returns:
        ///  A collection of open ports</remarks>
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        NetFwTypeLib.INetFwOpenPorts GloballyOpenPorts
        {
            // Returns the open-port collection of this profile. Adding an INetFwOpenPort to it
            // opens that port for the profile.
            [System.Runtime.InteropServices.DispIdAttribute(8)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
    }

    /// <summary>
    /// Represents a firewall policy which can be used to query firewall policy settings which are
    /// applied to the local computer.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
    public interface INetFwPolicy
    {
        
        /// <summary>
        /// active profile for the local computer for the current network configuration
        /// </summary>
        /// <remarks>Returns:
        ///  An instance of the network profile.</remarks>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        NetFwTypeLib.INetFwProfile CurrentProfile
        {
            // Returns the profile that is active at the time of the call. A later network change
            // can make another profile current.
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
    }

    /// <summary>
    /// Exposes methods and properties related to firewall rules. Supported on Windows Server 2008
    /// and Windows Vista.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("98325047-C671-4174-8D81-DEFCD3F03186")]
    public interface INetFwPolicy2
    {
        
        /// <summary>
        /// Exposes an enumerator that retrieves all the rules that are present in the MPF.
        /// </summary>
        /// <remarks>Returns:
        ///  Rules in the MPF</remarks>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        NetFwTypeLib.INetFwRules Rules
        {
            // Enumerating Rules yields INetFwRule objects. Add on this collection registers a new
            // rule.
            [System.Runtime.InteropServices.DispIdAttribute(7)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
    }

    /// <summary>
    /// Represents a firewall rule. Supported on Windows Server 2008 and Windows Vista.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("AF230D27-BABA-4E42-ACED-F524F22CFCE2")]
    public interface INetFwRule
    {
        
        /// <summary>
        /// Gets or sets a Friendly name of the firewall rule.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        string Name
        {
            // The rule name is not required to be unique, so a lookup by name can match more than
            // one rule.
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Gets a description of the firewall rule. This can be any string that the administrator chooses.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        string Description
        {
            // Free text shown to administrators; the firewall does not use it to match traffic.
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(2)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Gets or sets the IP protocol number of the rule.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        int Protocol
        {
            // Takes a raw IP protocol number, so NET_FW_IP_PROTOCOL_ values must be cast to int.
            // Set it before LocalPorts, because ports only apply to TCP (6) or UDP (17).
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Gets or sets the local ports that are affected by the rule. This only applies when the protocol number is set to the TCP (6) or UDP(17). This property can accept multiple ports in a comma-delimited string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        string LocalPorts
        {
            // A comma-separated list, for example "80,443". Setting it while Protocol is not TCP
            // or UDP is rejected by the firewall service.
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Gets or sets the direction of the traffic to which the rule applies.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(11)]
        NetFwTypeLib.NET_FW_RULE_DIRECTION_ Direction
        {
            // Use only NET_FW_RULE_DIR_IN or NET_FW_RULE_DIR_OUT; the MAX member is a bound, not a
            // direction.
            [System.Runtime.InteropServices.DispIdAttribute(11)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(11)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Gets or sets the interface types to which this rule is applied.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        string InterfaceTypes
        {
            // A string such as "All"; it is not an enum in this declaration.
            [System.Runtime.InteropServices.DispIdAttribute(13)]
            [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(13)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the rule is enabled.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        bool Enabled
        {
            // Marshalled as a COM boolean. Setting false keeps the rule but stops it from
            // applying.
            [System.Runtime.InteropServices.DispIdAttribute(14)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(14)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        /// <summary>
        /// Gets or sets a value that indicates the profile types for which the rule is currently applied.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        int Profiles
        {
            // A bit mask of firewall profile types, so several profiles can be combined with OR in
            // one int.
            [System.Runtime.InteropServices.DispIdAttribute(16)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(16)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Gets or sets an action for the firewall rule. Firewall rules can either allow or block connections to ports that meet the criteria.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        NetFwTypeLib.NET_FW_ACTION_ Action
        {
            // Use ALLOW or BLOCK; NET_FW_ACTION_MAX only marks the end of the range.
            [System.Runtime.InteropServices.DispIdAttribute(18)]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            [System.Runtime.InteropServices.DispIdAttribute(18)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
    }

    /// <summary>
    /// Provides members that are used to access, enumerate, and add firewall rules from the firewall
    /// rules collection. Supported on Windows Server 2008 and Windows Vista.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute()]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("9C4C6277-5027-441E-AFAE-CA1F542DA009")]
    public interface INetFwRules : System.Collections.IEnumerable
    {
        
        /// <summary>
        /// rule to add to the collection
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Add([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] NetFwTypeLib.INetFwRule rule);
    }
    
    /// <summary>
    /// Specifies the scope for the port
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_SCOPE_")]
    public enum NET_FW_SCOPE_
    {
        
        /// <summary>
        /// apply to all locations
        /// </summary>
        NET_FW_SCOPE_ALL = 0,
        
        /// <summary>
        /// apply to local subnet only
        /// </summary>
        NET_FW_SCOPE_LOCAL_SUBNET = 1,
        
        /// <summary>
        /// apply to custom list only
        /// </summary>
        NET_FW_SCOPE_CUSTOM = 2,

        /// <summary>
        /// Maximum scope for port settings: use NET_FW_SCOPE_CUSTOM for port filtering.
        /// </summary>
        NET_FW_SCOPE_MAX = 3,
    }
    
    /// <summary>
    /// Specifies the IP protocol version
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_IP_VERSION_")]
    public enum NET_FW_IP_VERSION_
    {
        
        /// <summary>
        /// IPv4 protocol
        /// </summary>
        NET_FW_IP_VERSION_V4 = 0,
        
        /// <summary>
        /// IPv6 protocol
        /// </summary>
        NET_FW_IP_VERSION_V6 = 1,
        
        /// <summary>
        /// Any IP version
        /// </summary>
        NET_FW_IP_VERSION_ANY = 2,

        /// <summary>
        /// Maximum IP version for port settings.
        /// </summary>
        NET_FW_IP_VERSION_MAX = 3,
    }
    
    /// <summary>
    /// Specifies the IP protocol
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_IP_PROTOCOL_")]
    public enum NET_FW_IP_PROTOCOL_
    {
        
        /// <summary>
        /// Transmission Control Protocol (TCP)
        /// </summary>
        NET_FW_IP_PROTOCOL_TCP = 6,
        
        /// <summary>
        /// User Datagram Protocol (UDP)
        /// </summary>
        NET_FW_IP_PROTOCOL_UDP = 17,
        
        /// <summary>
        /// any IP protocol
        /// </summary>
        NET_FW_IP_PROTOCOL_ANY = 256,
    }
    
    /// <summary>
    /// Specifies the direction of the network traffic.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_RULE_DIRECTION_")]
    public enum NET_FW_RULE_DIRECTION_
    {
        
        /// <summary>
        /// 1 = Inbound traffic
        /// </summary>
        NET_FW_RULE_DIR_IN = 1,
        
        /// <summary>
        /// 2 = Outbound traffic
        /// </summary>
        NET_FW_RULE_DIR_OUT = 2,
        
        /// <summary>
        /// Maximum profile filter for profile settings: use DIR_IN or DIR_OUT for profile filtering.
        /// </summary>
        NET_FW_RULE_DIR_MAX = 3,
    }
    
    /// <summary>
    /// Specifies whether to block or allow network traffic.
    /// </summary>
    [System.Runtime.InteropServices.TypeIdentifierAttribute("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
    public enum NET_FW_ACTION_
    {
        
        /// <summary>
        /// 0 = Block connection attempt
        /// </summary>
        NET_FW_ACTION_BLOCK = 0,
        
        /// <summary>
        /// 1 = Allow connection attempt
        /// </summary>
        NET_FW_ACTION_ALLOW = 1,

        /// <summary>
        /// Maximum action for profile settings: use ACTION_BLOCK or ACTION_ALLOW for profile
        /// filtering.
        /// </summary>
        NET_FW_ACTION_MAX = 2,
    }
}
#pragma warning restore CS1591
