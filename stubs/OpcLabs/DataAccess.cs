// Stand-in for OpcLabs.EasyOpc.DataAccess (OPC toolkit, OPC DA and OPC XML-DA client). Plain: OPC DA works through
// COM and OPC XML-DA through SOAP, neither of which is in this stand-in; every read, write and browse fails with an
// OpcException, and a subscription reports its failure through ItemChanged, as with a server that cannot be reached.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using OpcLabs.BaseLib;
using OpcLabs.BaseLib.ComInterop;
using OpcLabs.EasyOpc.DataAccess.AddressSpace;

namespace OpcLabs.EasyOpc.DataAccess
{
    public enum DAPropertyIds
    {
        DataType = 1,
        Value = 2,
        Quality = 3,
        Timestamp = 4,
        AccessRights = 5,
        ScanRate = 6,
        Description = 101
    }

    public class DAPropertyId
    {
        private DAPropertyId(int numericalValue) { NumericalValue = numericalValue; }
        public int NumericalValue { get; private set; }
        public static DAPropertyId FromDAPropertyIds(DAPropertyIds id) { return new DAPropertyId((int)id); }
    }

    public class DAPropertyDescriptor
    {
        public DAPropertyDescriptor(DAPropertyId propertyId) { PropertyId = propertyId; }
        public DAPropertyId PropertyId { get; private set; }
    }

    public class DAItemDescriptor : NodeDescriptor
    {
        public DAItemDescriptor(string itemId) { ItemId = itemId; }
        public string ItemId { get; set; }
    }

    public class DANodeDescriptor : NodeDescriptor
    {
        public DANodeDescriptor(string itemId) { ItemId = itemId; }
        public static implicit operator DANodeDescriptor(string itemId) { return new DANodeDescriptor(itemId); }
        public string ItemId { get; set; }
    }

    /// <summary>OPC DA quality word (192 = good).</summary>
    public class DAQuality
    {
        public DAQuality(int value) { Value = value; }
        public int Value { get; private set; }
        public bool IsGood { get { return (Value & 0xC0) == 0xC0; } }
        public bool IsUncertain { get { return (Value & 0xC0) == 0x40; } }
        public bool IsBad { get { return (Value & 0xC0) == 0x00; } }
        public override string ToString() { return (Value & 0xC0) == 0xC0 ? "GoodNonspecific" : (Value & 0xC0) == 0x40 ? "UncertainNonspecific" : "BadNonspecific"; }
    }

    /// <summary>Value, timestamp and quality of an item.</summary>
    public class DAVtq
    {
        public DAVtq(object value, DateTime timestamp, DAQuality quality) { Value = value; Timestamp = timestamp; Quality = quality; }
        public object Value { get; private set; }
        public DateTime Timestamp { get; private set; }
        public DAQuality Quality { get; private set; }
        public StatusInfo StatusInfo { get { return Quality == null || Quality.IsBad ? StatusInfo.Error : Quality.IsUncertain ? StatusInfo.Warning : StatusInfo.Normal; } }
        public bool HasValue { get { return Value != null; } }
        public override string ToString() { return Value + " @" + Timestamp.ToString("o") + "; quality " + Quality; }
    }

    /// <summary>Update rate (ms) and percent deadband of a subscription.</summary>
    public class DAGroupParameters
    {
        public DAGroupParameters(int updateRate) : this(updateRate, 0f) { }
        public DAGroupParameters(int updateRate, float percentDeadband) { UpdateRate = updateRate; PercentDeadband = percentDeadband; }
        public int UpdateRate { get; set; }
        public float PercentDeadband { get; set; }
    }

    public class EasyDAItemSubscriptionArguments
    {
        public EasyDAItemSubscriptionArguments(string machineName, string serverClass, string itemId, int updateRate, object state)
            : this(new ServerDescriptor(machineName, serverClass), new DAItemDescriptor(itemId), new DAGroupParameters(updateRate), state) { }

        public EasyDAItemSubscriptionArguments(string machineName, string serverClass, string itemId, DAGroupParameters groupParameters, object state)
            : this(new ServerDescriptor(machineName, serverClass), new DAItemDescriptor(itemId), groupParameters, state) { }

        public EasyDAItemSubscriptionArguments(string machineName, string serverClass, string itemId, VarTypes requestedDataType, int updateRate, object state)
            : this(machineName, serverClass, itemId, requestedDataType, updateRate, 0f, state) { }

        public EasyDAItemSubscriptionArguments(string machineName, string serverClass, string itemId, VarTypes requestedDataType, int updateRate, float percentDeadband, object state)
            : this(new ServerDescriptor(machineName, serverClass), new DAItemDescriptor(itemId), new DAGroupParameters(updateRate, percentDeadband), state)
        {
            RequestedDataType = requestedDataType;
        }

        public EasyDAItemSubscriptionArguments(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor, int updateRate, object state)
            : this(serverDescriptor, itemDescriptor, new DAGroupParameters(updateRate), state) { }

        public EasyDAItemSubscriptionArguments(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor, DAGroupParameters groupParameters, object state)
        {
            ServerDescriptor = serverDescriptor;
            ItemDescriptor = itemDescriptor;
            GroupParameters = groupParameters;
            State = state;
        }

        public ServerDescriptor ServerDescriptor { get; private set; }
        public DAItemDescriptor ItemDescriptor { get; private set; }
        public DAGroupParameters GroupParameters { get; private set; }
        public object State { get; set; }
        public VarTypes RequestedDataType { get; private set; }
    }

    public class EasyDAItemChangedEventArgs : EventArgs
    {
        public EasyDAItemChangedEventArgs(EasyDAItemSubscriptionArguments arguments, Exception exception, DAVtq vtq)
        {
            Arguments = arguments;
            Exception = exception;
            Vtq = vtq;
        }

        public EasyDAItemSubscriptionArguments Arguments { get; private set; }
        public Exception Exception { get; private set; }
        public DAVtq Vtq { get; private set; }
        public bool Succeeded { get { return Exception == null; } }
        public string ErrorMessage { get { return Exception == null ? "" : Exception.Message; } }
        public StatusInfo StatusInfo { get { return Succeeded ? Vtq.StatusInfo : StatusInfo.Error; } }

        public string ToLongString()
        {
            return Arguments.ServerDescriptor + " " + Arguments.ItemDescriptor.ItemId + ": " + (Succeeded ? Vtq.ToString() : "*** Failure: " + ErrorMessage);
        }
    }

    public class EasyDAClient : IDisposable
    {
        private int _nextHandle;
        private readonly Dictionary<int, EasyDAItemSubscriptionArguments> _subscriptions = new Dictionary<int, EasyDAItemSubscriptionArguments>();

        public event EventHandler<EasyDAItemChangedEventArgs> ItemChanged;

        public DAVtq ReadItem(string machineName, string serverClass, string itemId)
        {
            throw NoServer.Da(machineName, serverClass);
        }

        public DAVtq ReadItem(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor)
        {
            throw NoServer.Da(serverDescriptor.Location, serverDescriptor.ServerClass);
        }

        public object ReadItemValue(string machineName, string serverClass, string itemId)
        {
            throw NoServer.Da(machineName, serverClass);
        }

        public object ReadItemValue(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor)
        {
            throw NoServer.Da(serverDescriptor.Location, serverDescriptor.ServerClass);
        }

        public void WriteItemValue(string machineName, string serverClass, string itemId, object value)
        {
            throw NoServer.Da(machineName, serverClass);
        }

        public void WriteItemValue(ServerDescriptor serverDescriptor, DAItemDescriptor itemDescriptor, object value)
        {
            throw NoServer.Da(serverDescriptor.Location, serverDescriptor.ServerClass);
        }

        public object GetPropertyValue(ServerDescriptor serverDescriptor, DANodeDescriptor nodeDescriptor, DAPropertyDescriptor propertyDescriptor)
        {
            throw NoServer.Da(serverDescriptor.Location, serverDescriptor.ServerClass);
        }

        public DANodeElementCollection BrowseBranches(string machineName, string serverClass, string parentItemId = "")
        {
            throw NoServer.Da(machineName, serverClass);
        }

        public DANodeElementCollection BrowseBranches(ServerDescriptor serverDescriptor, DANodeDescriptor parentNodeDescriptor = null)
        {
            throw NoServer.Da(serverDescriptor.Location, serverDescriptor.ServerClass);
        }

        public DANodeElementCollection BrowseLeaves(string machineName, string serverClass, string parentItemId = "")
        {
            throw NoServer.Da(machineName, serverClass);
        }

        public DANodeElementCollection BrowseLeaves(ServerDescriptor serverDescriptor, DANodeDescriptor parentNodeDescriptor = null)
        {
            throw NoServer.Da(serverDescriptor.Location, serverDescriptor.ServerClass);
        }

        /// <summary>Subscribes the items; one handle per argument. The failure to reach the server comes as ItemChanged.</summary>
        public int[] SubscribeMultipleItems(EasyDAItemSubscriptionArguments[] argumentsArray)
        {
            var handles = new int[argumentsArray.Length];
            lock (_subscriptions)
            {
                for (int i = 0; i < argumentsArray.Length; i++)
                {
                    handles[i] = Interlocked.Increment(ref _nextHandle);
                    _subscriptions[handles[i]] = argumentsArray[i];
                }
            }
            foreach (EasyDAItemSubscriptionArguments arguments in argumentsArray)
            {
                EasyDAItemSubscriptionArguments a = arguments;
                Task.Run(() =>
                {
                    var handler = ItemChanged;
                    if (handler != null)
                        handler(this, new EasyDAItemChangedEventArgs(a, NoServer.Da(a.ServerDescriptor.Location, a.ServerDescriptor.ServerClass), null));
                });
            }
            return handles;
        }

        public void UnsubscribeAllItems()
        {
            lock (_subscriptions)
                _subscriptions.Clear();
        }

        public void Dispose()
        {
            UnsubscribeAllItems();
        }
    }
}

namespace OpcLabs.EasyOpc.DataAccess.AddressSpace
{
    public class DANodeElement : NodeElement
    {
        public string ItemId { get; set; } = "";
        public bool IsLeaf { get; set; }
    }

    public class DANodeElementCollection : IEnumerable<DANodeElement>
    {
        private readonly List<DANodeElement> _items = new List<DANodeElement>();
        public int Count { get { return _items.Count; } }
        public DANodeElement this[int index] { get { return _items[index]; } }
        public IEnumerator<DANodeElement> GetEnumerator() { return _items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}

namespace OpcLabs.EasyOpc.DataAccess.Browsing { internal static class NamespaceMarker { } }
namespace OpcLabs.EasyOpc.DataAccess.Generic { internal static class NamespaceMarker { } }
namespace OpcLabs.EasyOpc.DataAccess.OperationModel { internal static class NamespaceMarker { } }
