// Stand-in for OpenSource.UPnP: a service of a device: its actions and state variables from the SCPD, SOAP
// invocation of actions (synchronous or with the response as an event), and GENA subscriptions whose NOTIFY
// messages set the state variables and raise their OnModified events.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;

namespace OpenSource.UPnP
{
    public class UPnPService
    {
        internal const string ServiceNs = "urn:schemas-upnp-org:service-1-0";

        public delegate void UPnPEventSubscribeHandler(UPnPService sender, bool SubscribeOK);
        public delegate void UPnPEventHandler(UPnPService sender, long SEQ);
        public delegate void UPnPEventSubscriptionHandler(UPnPService sender);
        public delegate void ServiceResetHandler(UPnPService sender);
        public delegate void InvokeResponseHandler(UPnPService sender, string MethodName, UPnPArgument[] Args, object ReturnValue, object Tag);
        public delegate void InvokeErrorHandler(UPnPService sender, string MethodName, UPnPArgument[] Args, UPnPInvokeException e, object Tag);

        private readonly List<UPnPAction> _actions = new List<UPnPAction>();
        private readonly Dictionary<string, UPnPStateVariable> _variables = new Dictionary<string, UPnPStateVariable>();
        private string _sid;
        private Timer _renewal;
        private int _timeout;

        internal UPnPService(UPnPDevice parent, string serviceUrn, string serviceId, Uri scpdUrl, Uri controlUrl, Uri eventUrl)
        {
            ParentDevice = parent;
            ServiceURN = serviceUrn;
            ServiceID = serviceId;
            SCPDURL = scpdUrl;
            ControlURL = controlUrl;
            EventURL = eventUrl;
        }

        public UPnPDevice ParentDevice { get; private set; }
        /// <summary>The service type, e.g. "urn:schemas-upnp-org:service:AVTransport:1".</summary>
        public string ServiceURN { get; private set; }
        /// <summary>The service id, e.g. "urn:upnp-org:serviceId:AVTransport".</summary>
        public string ServiceID { get; private set; }
        public Uri SCPDURL { get; private set; }
        public Uri ControlURL { get; private set; }
        public Uri EventURL { get; private set; }
        public UPnPAction[] Actions { get { return _actions.ToArray(); } }

        public event UPnPEventHandler OnUPnPEvent;
        public event UPnPEventSubscriptionHandler OnSubscriptionAdded;
        public event UPnPEventSubscriptionHandler OnSubscriptionRemoved;
        public event ServiceResetHandler OnServiceReset;
        public event InvokeResponseHandler OnInvokeResponse;
        public event InvokeErrorHandler OnInvokeError;

        public UPnPStateVariable[] GetStateVariables() { lock (_variables) return _variables.Values.ToArray(); }

        public UPnPStateVariable GetStateVariableObject(string name)
        {
            UPnPStateVariable v;
            lock (_variables) return _variables.TryGetValue(name, out v) ? v : null;
        }

        public UPnPAction GetAction(string name) { return _actions.FirstOrDefault(a => a.Name == name); }

        internal void LoadDescription()
        {
            var doc = new XmlDocument();
            doc.LoadXml(Http.Get(SCPDURL.ToString()));
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("s", ServiceNs);
            foreach (XmlNode v in doc.SelectNodes("/s:scpd/s:serviceStateTable/s:stateVariable", ns))
            {
                Func<string, string> t = n => { XmlNode x = v.SelectSingleNode("s:" + n, ns); return x == null ? null : x.InnerText.Trim(); };
                var allowed = v.SelectNodes("s:allowedValueList/s:allowedValue", ns).Cast<XmlNode>().Select(x => x.InnerText.Trim()).ToArray();
                XmlAttribute sendEvents = v.Attributes["sendEvents"];
                var variable = new UPnPStateVariable(this, t("name"), t("dataType") ?? "string", sendEvents == null || sendEvents.Value == "yes",
                    t("defaultValue"), allowed, t("allowedValueRange/s:minimum"), t("allowedValueRange/s:maximum"), t("allowedValueRange/s:step"));
                _variables[variable.Name] = variable;
            }
            foreach (XmlNode a in doc.SelectNodes("/s:scpd/s:actionList/s:action", ns))
            {
                var args = new List<UPnPArgument>();
                foreach (XmlNode arg in a.SelectNodes("s:argumentList/s:argument", ns))
                {
                    Func<string, string> t = n => { XmlNode x = arg.SelectSingleNode("s:" + n, ns); return x == null ? null : x.InnerText.Trim(); };
                    string related = t("relatedStateVariable");
                    args.Add(new UPnPArgument(t("name"), null)
                    {
                        Direction = t("direction") ?? "in",
                        IsReturnValue = arg.SelectSingleNode("s:retval", ns) != null,
                        RelatedStateVar = related == null ? null : GetStateVariableObject(related)
                    });
                }
                _actions.Add(new UPnPAction(this, a.SelectSingleNode("s:name", ns).InnerText.Trim(), args.ToArray()));
            }
        }

        /// <summary>Calls an action and waits for the answer. Out arguments of <paramref name="args"/> (by name) get
        /// the returned values; the value of the return argument is returned.</summary>
        public object InvokeSync(string methodName, UPnPArgument[] args)
        {
            args = args ?? new UPnPArgument[0];
            UPnPAction action = GetAction(methodName);
            var body = new StringBuilder();
            body.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?><s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\" ")
                .Append("s:encodingStyle=\"http://schemas.xmlsoap.org/soap/encoding/\"><s:Body><u:").Append(methodName)
                .Append(" xmlns:u=\"").Append(ServiceURN).Append("\">");
            IEnumerable<UPnPArgument> inArgs = action == null ? args
                : action.ArgumentList.Where(a => a.Direction == "in").Select(a => args.FirstOrDefault(x => x.Name == a.Name) ?? new UPnPArgument(a.Name, a.RelatedStateVar == null ? null : a.RelatedStateVar.DefaultValue));
            foreach (UPnPArgument a in inArgs)
                body.Append('<').Append(a.Name).Append('>').Append(SecurityElement.Escape(UPnPStateVariable.ToText(a.DataValue))).Append("</").Append(a.Name).Append('>');
            body.Append("</u:").Append(methodName).Append("></s:Body></s:Envelope>");
            var headers = new Dictionary<string, string>
            {
                { "Content-Type", "text/xml; charset=\"utf-8\"" },
                { "SOAPACTION", "\"" + ServiceURN + "#" + methodName + "\"" }
            };
            HttpResult result = Http.Send("POST", ControlURL, headers, body.ToString());
            var doc = new XmlDocument();
            try { doc.LoadXml(result.Body); }
            catch (XmlException) { throw new UPnPInvokeException(methodName, args, "HTTP " + result.Status + ": not a SOAP answer"); }
            XmlNode bodyNode = doc.DocumentElement == null ? null : doc.DocumentElement.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => n.LocalName == "Body");
            XmlNode answer = bodyNode == null ? null : bodyNode.ChildNodes.Cast<XmlNode>().FirstOrDefault(n => n.NodeType == XmlNodeType.Element);
            if (answer == null || answer.LocalName == "Fault" || result.Status != 200)
            {
                XmlNode code = doc.GetElementsByTagName("errorCode").Cast<XmlNode>().FirstOrDefault();
                XmlNode text = doc.GetElementsByTagName("errorDescription").Cast<XmlNode>().FirstOrDefault();
                throw new UPnPInvokeException(methodName, args, text == null ? "HTTP " + result.Status : text.InnerText,
                    code == null ? 0 : int.Parse(code.InnerText, CultureInfo.InvariantCulture));
            }
            object returnValue = null;
            foreach (XmlNode outArg in answer.ChildNodes.Cast<XmlNode>().Where(n => n.NodeType == XmlNodeType.Element))
            {
                UPnPArgument described = action == null ? null : action.GetArg(outArg.LocalName);
                string type = described != null && described.RelatedStateVar != null ? described.RelatedStateVar.ValueType : "string";
                object value = UPnPStateVariable.FromText(outArg.InnerText, type);
                UPnPArgument given = args.FirstOrDefault(a => a.Name == outArg.LocalName);
                if (given != null) given.DataValue = value;
                if (returnValue == null && (described == null || described.IsReturnValue || action.ArgumentList.Count(a => a.Direction == "out") == 1))
                    returnValue = value;
            }
            return returnValue;
        }

        /// <summary>Calls an action in the background; the answer comes as OnInvokeResponse or OnInvokeError.</summary>
        public void InvokeAsync(string methodName, UPnPArgument[] args, object tag = null)
        {
            Task.Run(() =>
            {
                try
                {
                    object result = InvokeSync(methodName, args);
                    var h = OnInvokeResponse; if (h != null) h(this, methodName, args, result, tag);
                }
                catch (Exception e)
                {
                    var ie = e as UPnPInvokeException ?? new UPnPInvokeException(methodName, args, e.Message);
                    var h = OnInvokeError; if (h != null) h(this, methodName, args, ie, tag);
                }
            });
        }

        /// <summary>Subscribes to the service's events for <paramref name="timeout"/> seconds (renewed while
        /// subscribed); the result comes to <paramref name="callback"/>.</summary>
        public void Subscribe(int timeout, UPnPEventSubscribeHandler callback)
        {
            _timeout = timeout <= 0 ? 1800 : timeout;
            Task.Run(() =>
            {
                bool ok = false;
                try
                {
                    if (EventURL == null) throw new InvalidOperationException("The service has no event URL.");
                    IPAddress local = Http.LocalAddressFor(ParentDevice.RemoteEndPoint.Address);
                    var headers = new Dictionary<string, string>
                    {
                        { "CALLBACK", "<http://" + local + ":" + EventServer.Port + "/" + Guid.NewGuid().ToString("N") + ">" },
                        { "NT", "upnp:event" },
                        { "TIMEOUT", "Second-" + _timeout }
                    };
                    HttpResult r = Http.Send("SUBSCRIBE", EventURL, headers, null);
                    string sid;
                    if (r.Status == 200 && r.Headers.TryGetValue("SID", out sid))
                    {
                        _sid = sid;
                        EventServer.Register(sid, this);
                        _timeout = ParseTimeout(r.Headers, _timeout);
                        _renewal = new Timer(Renew, null, _timeout * 500, Timeout.Infinite);
                        ok = true;
                    }
                }
                catch (Exception)
                {
                }
                if (callback != null) callback(this, ok);
                if (ok) { var h = OnSubscriptionAdded; if (h != null) h(this); }
            });
        }

        private static int ParseTimeout(Dictionary<string, string> headers, int fallback)
        {
            string t;
            int seconds;
            if (headers.TryGetValue("TIMEOUT", out t) && t.StartsWith("Second-", StringComparison.OrdinalIgnoreCase)
                && int.TryParse(t.Substring(7), out seconds) && seconds > 0)
                return seconds;
            return fallback;
        }

        private void Renew(object state)
        {
            string sid = _sid;
            if (sid == null) return;
            try
            {
                HttpResult r = Http.Send("SUBSCRIBE", EventURL, new Dictionary<string, string> { { "SID", sid }, { "TIMEOUT", "Second-" + _timeout } }, null);
                if (r.Status == 200)
                {
                    _timeout = ParseTimeout(r.Headers, _timeout);
                    _renewal.Change(_timeout * 500, Timeout.Infinite);
                    return;
                }
            }
            catch (Exception)
            {
            }
            // The subscription is gone: the service reset is reported, the caller may subscribe again.
            EventServer.Unregister(sid);
            _sid = null;
            var reset = OnServiceReset; if (reset != null) reset(this);
        }

        /// <summary>Ends the subscription.</summary>
        public void UnSubscribe(UPnPEventHandler callback)
        {
            string sid = _sid;
            _sid = null;
            if (_renewal != null) { _renewal.Dispose(); _renewal = null; }
            if (sid == null) return;
            EventServer.Unregister(sid);
            try { Http.Send("UNSUBSCRIBE", EventURL, new Dictionary<string, string> { { "SID", sid } }, null); }
            catch (Exception) { }
            var h = OnSubscriptionRemoved; if (h != null) h(this);
        }

        /// <summary>A NOTIFY of the subscription: sets the variables of the property set and raises the events.</summary>
        internal void OnNotify(string body, long seq)
        {
            var doc = new XmlDocument();
            doc.LoadXml(body);
            foreach (XmlNode property in doc.GetElementsByTagName("property", "urn:schemas-upnp-org:event-1-0"))
            {
                foreach (XmlNode v in property.ChildNodes.Cast<XmlNode>().Where(n => n.NodeType == XmlNodeType.Element))
                {
                    UPnPStateVariable variable = GetStateVariableObject(v.LocalName);
                    if (variable == null)
                    {
                        variable = new UPnPStateVariable(this, v.LocalName, "string", true, null, new string[0], null, null, null);
                        lock (_variables) _variables[variable.Name] = variable;
                    }
                    variable.SetFromEvent(v.InnerText);
                }
            }
            var h = OnUPnPEvent; if (h != null) h(this, seq);
        }

        public override string ToString() { return ServiceID; }
    }

    public class UPnPAction
    {
        internal UPnPAction(UPnPService service, string name, UPnPArgument[] arguments)
        {
            ParentService = service;
            Name = name;
            ArgumentList = arguments;
        }

        public UPnPService ParentService { get; private set; }
        public string Name { get; private set; }
        public UPnPArgument[] ArgumentList { get; private set; }

        public UPnPArgument GetArg(string name) { return ArgumentList.FirstOrDefault(a => a.Name == name); }

        public override string ToString() { return Name; }
    }

    public class UPnPArgument
    {
        public UPnPArgument(string name, object dataValue)
        {
            Name = name;
            DataValue = dataValue;
            Direction = "in";
        }

        public string Name { get; set; }
        public object DataValue { get; set; }
        /// <summary>"in" or "out".</summary>
        public string Direction { get; set; }
        public bool IsReturnValue { get; set; }
        public UPnPStateVariable RelatedStateVar { get; set; }
        /// <summary>The UPnP data type of the argument (of its related state variable).</summary>
        public string DataType { get { return RelatedStateVar == null ? "string" : RelatedStateVar.ValueType; } }

        public override string ToString() { return Name + "=" + DataValue; }
    }

    /// <summary>An action failed: the device answered with a UPnP error, or not at all.</summary>
    public class UPnPInvokeException : Exception
    {
        public UPnPInvokeException(string methodName, UPnPArgument[] args, string message, int errorCode = 0) : base(message)
        {
            MethodName = methodName;
            Arguments = args;
            ErrorCode = errorCode;
        }

        public string MethodName { get; private set; }
        public UPnPArgument[] Arguments { get; private set; }
        /// <summary>The UPnP error code (e.g. 401 invalid action), 0 if none came.</summary>
        public int ErrorCode { get; private set; }
    }
}
