// Stand-in for OpcLabs.EasyOpc.UA (OPC toolkit, OPC UA client). Plain: no OPC UA stack (secure channel, session,
// binary encoding) is in this stand-in, so every read, write and browse fails with a UAException, and a monitored
// item reports its failure through DataChangeNotification, as with a server that cannot be reached. Node ids,
// data type ids, browse paths and monitoring settings are plain values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using OpcLabs.BaseLib;
using OpcLabs.BaseLib.IdentityModel.User;
using OpcLabs.EasyOpc.UA.AddressSpace;
using OpcLabs.EasyOpc.UA.Engine;
using OpcLabs.EasyOpc.UA.OperationModel;

namespace OpcLabs.EasyOpc.UA
{
    public enum UANodeIdType { Numeric, String, Guid, Opaque }

    public enum UADeadbandType { None = 0, Absolute = 1, Percent = 2 }

    public enum UADataChangeTrigger { Status = 0, StatusValue = 1, StatusValueTimestamp = 2 }

    public enum UAAttributeId
    {
        NodeId = 1, NodeClass = 2, BrowseName = 3, DisplayName = 4, Description = 5,
        Value = 13, DataType = 14, ValueRank = 15, ArrayDimensions = 16, AccessLevel = 17, UserAccessLevel = 18
    }

    /// <summary>An OPC UA operation failed.</summary>
    public class UAException : OpcException
    {
        public UAException(string message) : base(message) { }
    }

    /// <summary>The server answered with a bad status code.</summary>
    public class UAStatusCodeException : UAException
    {
        public UAStatusCodeException(string message, uint statusCode) : base(message) { StatusCode = statusCode; }
        /// <summary>The OPC UA status code the server answered with.</summary>
        public uint StatusCode { get; private set; }
    }

    /// <summary>Node id, written "ns=2;s=Name", "ns=0;i=85", "i=85" or "nsu=uri;s=Name".</summary>
    public class UANodeId
    {
        public UANodeId(string expandedText) { ExpandedText = expandedText ?? ""; }

        public UANodeId(int namespaceIndex, long numericIdentifier)
            : this((namespaceIndex == 0 ? "" : "ns=" + namespaceIndex + ";") + "i=" + numericIdentifier) { }

        public string ExpandedText { get; private set; }

        /// <summary>Namespace index ("ns=" part; 0 when absent).</summary>
        public int NamespaceIndex
        {
            get
            {
                foreach (string part in ExpandedText.Split(';'))
                {
                    int n;
                    if (part.StartsWith("ns=") && int.TryParse(part.Substring(3), out n))
                        return n;
                }
                return 0;
            }
        }

        /// <summary>Kind of identifier: Numeric (i=), String (s=), Guid (g=) or Opaque (b=).</summary>
        public UANodeIdType NodeIdType
        {
            get
            {
                string id = IdentifierPart();
                switch (id.Length > 1 ? id[0] : 'i')
                {
                    case 's': return UANodeIdType.String;
                    case 'g': return UANodeIdType.Guid;
                    case 'b': return UANodeIdType.Opaque;
                    default: return UANodeIdType.Numeric;
                }
            }
        }

        /// <summary>The identifier: a long for numeric ids, else the text.</summary>
        public object Identifier
        {
            get
            {
                string id = IdentifierPart();
                if (id.Length < 2) return id;
                long n;
                if (id[0] == 'i' && long.TryParse(id.Substring(2), out n)) return n;
                return id.Substring(2);
            }
        }

        private string IdentifierPart()
        {
            foreach (string part in ExpandedText.Split(';'))
                if (part.Length > 1 && part[1] == '=' && "isgb".IndexOf(part[0]) >= 0)
                    return part;
            return "";
        }

        /// <summary>The number of an "i=" id, 0 for other kinds.</summary>
        public long NumericIdentifier
        {
            get
            {
                foreach (string part in ExpandedText.Split(';'))
                {
                    long n;
                    if (part.StartsWith("i=") && long.TryParse(part.Substring(2), out n))
                        return n;
                }
                return 0;
            }
        }

        public override string ToString() { return ExpandedText; }
    }

    /// <summary>Node ids of the standard data types (namespace 0).</summary>
    public static class UADataTypeIds
    {
        public static UANodeId Boolean { get { return new UANodeId(0, 1); } }
        public static UANodeId SByte { get { return new UANodeId(0, 2); } }
        public static UANodeId Byte { get { return new UANodeId(0, 3); } }
        public static UANodeId Int16 { get { return new UANodeId(0, 4); } }
        public static UANodeId UInt16 { get { return new UANodeId(0, 5); } }
        public static UANodeId Int32 { get { return new UANodeId(0, 6); } }
        public static UANodeId UInt32 { get { return new UANodeId(0, 7); } }
        public static UANodeId Int64 { get { return new UANodeId(0, 8); } }
        public static UANodeId UInt64 { get { return new UANodeId(0, 9); } }
        public static UANodeId Float { get { return new UANodeId(0, 10); } }
        public static UANodeId Double { get { return new UANodeId(0, 11); } }
        public static UANodeId String { get { return new UANodeId(0, 12); } }
        public static UANodeId DateTime { get { return new UANodeId(0, 13); } }
        public static UANodeId Guid { get { return new UANodeId(0, 14); } }
        public static UANodeId ByteString { get { return new UANodeId(0, 15); } }
        public static UANodeId XmlElement { get { return new UANodeId(0, 16); } }
        public static UANodeId NodeId { get { return new UANodeId(0, 17); } }
        public static UANodeId ExpandedNodeId { get { return new UANodeId(0, 18); } }
        public static UANodeId StatusCode { get { return new UANodeId(0, 19); } }
        public static UANodeId QualifiedName { get { return new UANodeId(0, 20); } }
        public static UANodeId LocalizedText { get { return new UANodeId(0, 21); } }
        public static UANodeId Structure { get { return new UANodeId(0, 22); } }
        public static UANodeId Number { get { return new UANodeId(0, 26); } }
        public static UANodeId Integer { get { return new UANodeId(0, 27); } }
        public static UANodeId UInteger { get { return new UANodeId(0, 28); } }
        public static UANodeId Enumeration { get { return new UANodeId(0, 29); } }
        public static UANodeId Decimal { get { return new UANodeId(0, 50); } }
        public static UANodeId UtcTime { get { return new UANodeId(0, 294); } }
        public static UANodeId ServerState { get { return new UANodeId(0, 852); } }
        public static UANodeId BuildInfo { get { return new UANodeId(0, 338); } }
        public static UANodeId ServerStatusDataType { get { return new UANodeId(0, 862); } }
        public static UANodeId DateString { get { return new UANodeId(0, 12881); } }
        public static UANodeId DecimalString { get { return new UANodeId(0, 12878); } }
        public static UANodeId TimeString { get { return new UANodeId(0, 12880); } }
    }

    /// <summary>A server endpoint, by its URL ("opc.tcp://host:4840").</summary>
    public class UAEndpointDescriptor
    {
        public UAEndpointDescriptor(string urlString) { UrlString = urlString ?? ""; }
        public string UrlString { get; set; }
        public UAEndpointSelectionPolicy EndpointSelectionPolicy { get; set; } = new UAEndpointSelectionPolicy();
        public UserIdentity UserIdentity { get; set; } = new UserIdentity();
        public override string ToString() { return UrlString; }
    }

    public class UANodeDescriptor
    {
        public UANodeDescriptor(string nodeIdExpandedText) { NodeId = new UANodeId(nodeIdExpandedText); }
        public UANodeDescriptor(UANodeId nodeId) { NodeId = nodeId; }
        public UANodeId NodeId { get; private set; }
        public UABrowsePath BrowsePath { get; set; }
        public override string ToString() { return NodeId.ToString(); }
    }

    /// <summary>One step of a browse path.</summary>
    public class UABrowsePathElement
    {
        public UABrowsePathElement(string browseName) { BrowseName = browseName; }
        public string BrowseName { get; private set; }
        public override string ToString() { return BrowseName; }
    }

    public class UABrowsePath
    {
        private readonly List<UABrowsePathElement> _elements = new List<UABrowsePathElement>();

        public UABrowsePath() { }
        public UABrowsePath(UABrowsePath other) { if (other != null) _elements.AddRange(other._elements); }

        public IList<UABrowsePathElement> Elements { get { return _elements; } }

        public void AppendRelative(IEnumerable<UABrowsePathElement> elements) { _elements.AddRange(elements); }

        public override string ToString()
        {
            var names = new List<string>();
            foreach (UABrowsePathElement e in _elements) names.Add(e.BrowseName);
            return "/" + string.Join("/", names);
        }
    }

    /// <summary>Value, status and timestamps read from an attribute.</summary>
    public class UAAttributeData
    {
        public UAAttributeData(object value, uint statusCode, DateTime sourceTimestamp, DateTime serverTimestamp)
        {
            Value = value;
            StatusCode = statusCode;
            SourceTimestamp = sourceTimestamp;
            ServerTimestamp = serverTimestamp;
        }

        public object Value { get; private set; }
        /// <summary>OPC UA status code; the two top bits give good (00), uncertain (01) or bad (10).</summary>
        public uint StatusCode { get; private set; }
        public DateTime SourceTimestamp { get; private set; }
        public DateTime ServerTimestamp { get; private set; }
        public bool HasGoodStatus { get { return (StatusCode >> 30) == 0; } }
        public bool HasUncertainStatus { get { return (StatusCode >> 30) == 1; } }
        public bool HasBadStatus { get { return (StatusCode >> 30) >= 2; } }
        public bool HasValue { get { return !HasBadStatus; } }
        public string DisplayValue() { return Value == null ? "" : Value.ToString(); }
        public StatusInfo StatusInfo { get { return HasGoodStatus ? StatusInfo.Normal : HasUncertainStatus ? StatusInfo.Warning : StatusInfo.Error; } }
        public override string ToString() { return Value + " {" + (HasGoodStatus ? "Good" : HasUncertainStatus ? "Uncertain" : "Bad") + "}"; }
    }

    public class UADataChangeFilter
    {
        public UADataChangeFilter(UADataChangeTrigger trigger) : this(UADeadbandType.None, 0, trigger) { }
        public UADataChangeFilter(UADeadbandType deadbandType, double deadbandValue) : this(deadbandType, deadbandValue, UADataChangeTrigger.StatusValue) { }
        public UADataChangeFilter(UADeadbandType deadbandType, double deadbandValue, UADataChangeTrigger trigger)
        {
            DeadbandType = deadbandType;
            DeadbandValue = deadbandValue;
            Trigger = trigger;
        }

        public UADeadbandType DeadbandType { get; private set; }
        public double DeadbandValue { get; private set; }
        public UADataChangeTrigger Trigger { get; private set; }
    }

    /// <summary>Sampling interval (ms), filter and queue of a monitored item.</summary>
    public class UAMonitoringParameters
    {
        public UAMonitoringParameters(int samplingInterval) : this(samplingInterval, null) { }
        public UAMonitoringParameters(int samplingInterval, UADataChangeFilter dataChangeFilter) : this(samplingInterval, dataChangeFilter, 0) { }
        public UAMonitoringParameters(int samplingInterval, UADataChangeFilter dataChangeFilter, int queueSize)
        {
            SamplingInterval = samplingInterval;
            DataChangeFilter = dataChangeFilter;
            QueueSize = queueSize;
        }

        public int SamplingInterval { get; private set; }
        public UADataChangeFilter DataChangeFilter { get; private set; }
        public int QueueSize { get; private set; }
    }

    public class EasyUAMonitoredItemArguments
    {
        public EasyUAMonitoredItemArguments(object state, UAEndpointDescriptor endpointDescriptor, UANodeDescriptor nodeDescriptor, UAMonitoringParameters monitoringParameters)
        {
            State = state;
            EndpointDescriptor = endpointDescriptor;
            NodeDescriptor = nodeDescriptor;
            MonitoringParameters = monitoringParameters;
        }

        public object State { get; set; }
        public UAEndpointDescriptor EndpointDescriptor { get; private set; }
        public UANodeDescriptor NodeDescriptor { get; private set; }
        public UAMonitoringParameters MonitoringParameters { get; private set; }
    }

    public class EasyUADataChangeNotificationEventArgs : EventArgs
    {
        public EasyUADataChangeNotificationEventArgs(EasyUAMonitoredItemArguments arguments, Exception exception, UAAttributeData attributeData)
        {
            Arguments = arguments;
            Exception = exception;
            AttributeData = attributeData;
        }

        public EasyUAMonitoredItemArguments Arguments { get; private set; }
        public Exception Exception { get; private set; }
        public UAAttributeData AttributeData { get; private set; }
        public bool Succeeded { get { return Exception == null; } }
        public string ErrorMessage { get { return Exception == null ? "" : Exception.Message; } }
        public StatusInfo StatusInfo { get { return Succeeded ? AttributeData.StatusInfo : StatusInfo.Error; } }

        public string ToLongString()
        {
            return Arguments.EndpointDescriptor + " " + Arguments.NodeDescriptor + ": " + (Succeeded ? AttributeData.ToString() : "*** Failure: " + ErrorMessage);
        }
    }

    public class UACertificateAcceptancePolicy
    {
        public bool AcceptAnyCertificate { get; set; }
        public bool AllowUserAcceptCertificate { get; set; }
    }

    public class UAEngineParameters
    {
        public UACertificateAcceptancePolicy CertificateAcceptancePolicy { get; private set; } = new UACertificateAcceptancePolicy();
    }

    public class UASharedParameters
    {
        public UAEngineParameters EngineParameters { get; private set; } = new UAEngineParameters();
    }

    public class UASessionParameters
    {
        public UAEndpointSelectionPolicy EndpointSelectionPolicy { get; set; } = new UAEndpointSelectionPolicy();
        public int SessionConnectTimeout { get; set; } = 10000;
        public int RetrialDelay { get; set; } = 10000;
        public UserIdentity UserIdentity { get; set; } = new UserIdentity();
    }

    public class UAIsolatedParameters
    {
        public UASessionParameters SessionParameters { get; private set; } = new UASessionParameters();
    }

    public class EasyUAClient : IDisposable
    {
        private int _nextHandle;
        private readonly Dictionary<int, EasyUAMonitoredItemArguments> _items = new Dictionary<int, EasyUAMonitoredItemArguments>();

        public static UASharedParameters SharedParameters { get; } = new UASharedParameters();

        public bool Isolated { get; set; }
        public UAIsolatedParameters IsolatedParameters { get; private set; } = new UAIsolatedParameters();

        public event EventHandler<EasyUADataChangeNotificationEventArgs> DataChangeNotification;

        public UAAttributeData Read(UAEndpointDescriptor endpointDescriptor, string nodeIdExpandedText)
        {
            throw NoServer.UaException(endpointDescriptor);
        }

        public UAAttributeData Read(UANodeArguments nodeArguments)
        {
            throw NoServer.UaException(nodeArguments.EndpointDescriptor);
        }

        public UAAttributeData Read(UANodeArguments nodeArguments, UAAttributeId attributeId)
        {
            throw NoServer.UaException(nodeArguments.EndpointDescriptor);
        }

        public object ReadValue(UAEndpointDescriptor endpointDescriptor, string nodeIdExpandedText)
        {
            throw NoServer.UaException(endpointDescriptor);
        }

        public void WriteValue(UAEndpointDescriptor endpointDescriptor, string nodeIdExpandedText, object value)
        {
            throw NoServer.UaException(endpointDescriptor);
        }

        public UANodeElementCollection BrowseObjects(UAEndpointDescriptor endpointDescriptor)
        {
            throw NoServer.UaException(endpointDescriptor);
        }

        public UANodeElementCollection BrowseObjects(UAEndpointDescriptor endpointDescriptor, UANodeDescriptor parentNodeDescriptor)
        {
            throw NoServer.UaException(endpointDescriptor);
        }

        /// <summary>The data nodes below the server's Objects folder.</summary>
        public UANodeElementCollection BrowseDataNodes(UAEndpointDescriptor endpointDescriptor)
        {
            throw NoServer.UaException(endpointDescriptor);
        }

        public UANodeElementCollection BrowseDataNodes(UAEndpointDescriptor endpointDescriptor, UANodeId parentNodeId)
        {
            throw NoServer.UaException(endpointDescriptor);
        }

        public UANodeElementCollection BrowseDataNodes(UAEndpointDescriptor endpointDescriptor, UANodeDescriptor parentNodeDescriptor)
        {
            throw NoServer.UaException(endpointDescriptor);
        }

        /// <summary>Subscribes one item; the failure to reach the server comes as DataChangeNotification.</summary>
        public int SubscribeMonitoredItem(EasyUAMonitoredItemArguments arguments)
        {
            return SubscribeMultipleMonitoredItems(new[] { arguments })[0];
        }

        public int[] SubscribeMultipleMonitoredItems(EasyUAMonitoredItemArguments[] argumentsArray)
        {
            var handles = new int[argumentsArray.Length];
            lock (_items)
            {
                for (int i = 0; i < argumentsArray.Length; i++)
                {
                    handles[i] = Interlocked.Increment(ref _nextHandle);
                    _items[handles[i]] = argumentsArray[i];
                }
            }
            foreach (EasyUAMonitoredItemArguments arguments in argumentsArray)
            {
                EasyUAMonitoredItemArguments a = arguments;
                Task.Run(() =>
                {
                    var handler = DataChangeNotification;
                    if (handler != null)
                        handler(this, new EasyUADataChangeNotificationEventArgs(a, NoServer.UaException(a.EndpointDescriptor), null));
                });
            }
            return handles;
        }

        public void UnsubscribeMonitoredItem(int handle)
        {
            lock (_items)
                _items.Remove(handle);
        }

        public void UnsubscribeAllMonitoredItems()
        {
            lock (_items)
                _items.Clear();
        }

        public void Dispose()
        {
            UnsubscribeAllMonitoredItems();
        }
    }

    internal static class NoServer
    {
        public static UAException UaException(UAEndpointDescriptor endpoint)
        {
            return new UAException(OpcLabs.EasyOpc.NoServer.Ua(endpoint == null ? "" : endpoint.UrlString).Message);
        }
    }
}

namespace OpcLabs.EasyOpc.UA.OperationModel
{
    using OpcLabs.EasyOpc.UA.AddressSpace;

    public class UANodeArguments
    {
        public UANodeArguments(UAEndpointDescriptor endpointDescriptor, string nodeIdExpandedText)
            : this(endpointDescriptor, new UANodeDescriptor(nodeIdExpandedText)) { }
        public UANodeArguments(UAEndpointDescriptor endpointDescriptor, UANodeId nodeId)
            : this(endpointDescriptor, new UANodeDescriptor(nodeId)) { }
        public UANodeArguments(UAEndpointDescriptor endpointDescriptor, UANodeElement nodeElement)
            : this(endpointDescriptor, new UANodeDescriptor(nodeElement.NodeId) { BrowsePath = nodeElement.BrowsePath }) { }
        public UANodeArguments(UAEndpointDescriptor endpointDescriptor, UANodeDescriptor nodeDescriptor)
        {
            EndpointDescriptor = endpointDescriptor;
            NodeDescriptor = nodeDescriptor;
        }

        public UAEndpointDescriptor EndpointDescriptor { get; private set; }
        public UANodeDescriptor NodeDescriptor { get; private set; }
    }
}

namespace OpcLabs.EasyOpc.UA.Engine
{
    [Flags]
    public enum UAMessageSecurityModes { None = 1, Sign = 2, SignAndEncrypt = 4 }

    public class UAEndpointSelectionPolicy
    {
        public UAMessageSecurityModes AllowedMessageSecurityModes { get; set; } = UAMessageSecurityModes.None | UAMessageSecurityModes.Sign | UAMessageSecurityModes.SignAndEncrypt;
        /// <summary>Whether endpoints with message security are preferred (positive), avoided (negative) or neither.</summary>
        public OpcLabs.BaseLib.Sign MessageSecurityPreference { get; set; }
        /// <summary>Whether endpoints with security level 0 may be chosen.</summary>
        public bool AllowZeroSecurityLevel { get; set; }
    }
}

namespace OpcLabs.EasyOpc.UA.AddressSpace
{
    public enum UANodeClass { Unspecified = 0, Object = 1, Variable = 2, Method = 4, ObjectType = 8, VariableType = 16, ReferenceType = 32, DataType = 64, View = 128 }

    public class UANodeElement
    {
        public UANodeId NodeId { get; set; } = new UANodeId("");
        public UANodeClass NodeClass { get; set; }
        public string DisplayName { get; set; } = "";
        public string BrowseName { get; set; } = "";
        public UABrowsePath BrowsePath { get; set; }
        public bool HasChildren { get; set; }
        /// <summary>Node id of the type definition, as text.</summary>
        public string TypeDefinition { get; set; } = "";
        public override string ToString() { return DisplayName; }
    }

    public class UANodeElementCollection : IEnumerable<UANodeElement>
    {
        private readonly List<UANodeElement> _items = new List<UANodeElement>();
        public void Add(UANodeElement element) { _items.Add(element); }
        public int Count { get { return _items.Count; } }
        public UANodeElement this[int index] { get { return _items[index]; } }
        public IEnumerator<UANodeElement> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace OpcLabs.EasyOpc.UA.AddressSpace.Standard { internal static class NamespaceMarker { } }
namespace OpcLabs.EasyOpc.UA.Navigation { internal static class NamespaceMarker { } }
