using System;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;

namespace Sydefen.Component.Definitions.Communication
{
    /// <summary>
    /// A data point of a component that can be connected to a net: values the component sends
    /// go to the communication framework, values arriving from the net are handed to the
    /// component's delegate. Shared properties are only created by ISharedPropertyBag.AddSharedProperty.
    /// </summary>
    public class SharedProperty
    {
        #region Delegates
        /// <summary>
        /// Called with every value that arrives from the net.
        /// </summary>
        /// <param name="value">the received value</param>
        /// <param name="timestamp">time the value was received</param>
        /// <param name="sharedProperty">the receiving shared property</param>
        public delegate void ReceivedValueFromCommunicationFrameworkDelegate(object value, DateTime timestamp, SharedProperty sharedProperty);

        /// <summary>
        /// Called when the net asks the component for the current value of the shared property.
        /// </summary>
        /// <param name="sharedProperty">the asked shared property</param>
        /// <returns>the current value</returns>
        public delegate object RequestValueFromCommunicationFrameworkDelegate(SharedProperty sharedProperty);
        #endregion Delegates

        #region Attributes
        private readonly SharedPropertyBag _Bag;
        private string _DisplayName;
        #endregion Attributes

        #region Constructors
        /// <summary>
        /// Only the bag creates shared properties.
        /// </summary>
        internal SharedProperty(SharedPropertyBag bag, GetComponentIDDelegate getComponentID, SharedPropertyID spid, string name,
            Type typeSending, Type[] typeReceiving,
            ReceivedValueFromCommunicationFrameworkDelegate receivedValue, RequestValueFromCommunicationFrameworkDelegate requestValue,
            bool isStatic, bool createRequestCommunicationElement)
        {
            _Bag = bag;
            GetComponentID = getComponentID;
            SPID = spid;
            Name = name;
            TypeSending = typeSending;
            TypeReceiving = typeReceiving;
            ReceivedValueDelegateInstance = receivedValue;
            RequestValueDelegateInstance = requestValue;
            IsStatic = isStatic;
            CreateRequestCommunicationElement = createRequestCommunicationElement;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Internal name, unique within the bag; changed only through ISharedPropertyBag.ChangeSharedPropertyName.
        /// </summary>
        public string Name { get; internal set; }

        /// <summary>
        /// Name shown to the user; the internal name as long as none is set.
        /// </summary>
        public string DisplayName
        {
            get { return string.IsNullOrEmpty(_DisplayName) ? Name : _DisplayName; }
            set { _DisplayName = value; }
        }

        /// <summary>
        /// ID of the shared property, generated when it is added to the bag.
        /// </summary>
        public SharedPropertyID SPID { get; set; }

        /// <summary>
        /// The values of this shared property are not written to the runtime's value log (a
        /// shared property sending much text, e.g. the debugger's output).
        /// </summary>
        public bool DoNotLogToDb { get; set; }

        /// <summary>
        /// ID of the net the shared property is connected to; 0 while it is on no net.
        /// </summary>
        public uint NETID { get; set; }

        /// <summary>
        /// Client a value came from or goes to; set by components that answer a single client.
        /// </summary>
        public int ClientID { get; set; }

        /// <summary>
        /// true for the fixed shared properties a component creates in InitStaticProperties,
        /// false for the ones made from channel lists.
        /// </summary>
        public bool IsStatic { get; private set; }

        /// <summary>
        /// Second flag of AddSharedProperty, kept for the communication framework.
        /// </summary>
        public bool CreateRequestCommunicationElement { get; private set; }

        /// <summary>
        /// Type of the values the shared property sends; null if it only receives.
        /// </summary>
        public Type TypeSending { get; set; }

        /// <summary>
        /// Types of the values the shared property accepts; null if it only sends.
        /// </summary>
        public Type[] TypeReceiving { get; set; }

        /// <summary>
        /// The component's handler for received values.
        /// </summary>
        public ReceivedValueFromCommunicationFrameworkDelegate ReceivedValueDelegateInstance { get; set; }

        /// <summary>
        /// The component's handler for value requests.
        /// </summary>
        public RequestValueFromCommunicationFrameworkDelegate RequestValueDelegateInstance { get; private set; }

        /// <summary>
        /// Returns the ID of the owning component.
        /// </summary>
        public GetComponentIDDelegate GetComponentID { get; private set; }

        /// <summary>
        /// The value last sent or received.
        /// </summary>
        public object LastValue { get; set; }
        #endregion Properties

        #region Net value
        /// <summary>
        /// The value on the shared property's net as it last passed here (sent or received).
        /// </summary>
        public object GetCurrentNetValue()
        {
            return LastValue;
        }
        #endregion Net value

        #region Methods
        /// <summary>
        /// true if the shared property sends values.
        /// </summary>
        public bool IsSending()
        {
            return TypeSending != null;
        }

        /// <summary>
        /// true if the shared property accepts values.
        /// </summary>
        public bool IsReceiving()
        {
            return TypeReceiving != null && TypeReceiving.Length > 0;
        }

        /// <summary>
        /// Sends a value on the net: it is kept as LastValue and handed to the communication
        /// facade of the bag. Without a facade (no runtime attached) the value is only kept.
        /// </summary>
        /// <param name="value">the value to send</param>
        public void SendValue(object value)
        {
            LastValue = value;
            IComponentCommunicationFacade facade = _Bag.CommunicationFacade;
            if (facade != null)
            {
                facade.SendValue(this, value);
            }
        }

        /// <summary>
        /// Hand-over point for the communication framework: a value has arrived from the net. It
        /// is kept as LastValue and passed to the component's handler; a shared property without
        /// handler ignores it.
        /// </summary>
        /// <param name="value">the received value</param>
        /// <param name="timestamp">time the value was received</param>
        public void ReceiveValue(object value, DateTime timestamp)
        {
            LastValue = value;
            ReceivedValueFromCommunicationFrameworkDelegate handler = ReceivedValueDelegateInstance;
            if (handler != null)
            {
                handler(value, timestamp, this);
            }
        }

        /// <summary>
        /// Hand-over point for the communication framework: asks the component for the current
        /// value. Without request handler the last value is returned.
        /// </summary>
        public object RequestValue()
        {
            RequestValueFromCommunicationFrameworkDelegate handler = RequestValueDelegateInstance;
            return handler != null ? handler(this) : LastValue;
        }

        public override string ToString()
        {
            return Name;
        }
        #endregion Methods
    }
}
