// Stand-in for XML-RPC.NET (CookComputing.XmlRpc): the server formatter for .NET Remoting channels. Put into an
// HttpChannel, it reads each request as an XML-RPC methodCall, calls the method of the well-known service object
// registered for the request's URI (by XmlRpcMethod name, else by .NET name or the last part of a dotted name
// such as "system.multicall"), and writes the methodResponse (a fault when the call fails).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Messaging;

namespace CookComputing.XmlRpc
{
    public class XmlRpcServerFormatterSinkProvider : IServerFormatterSinkProvider
    {
        public XmlRpcServerFormatterSinkProvider() { }

        public XmlRpcServerFormatterSinkProvider(IDictionary properties, ICollection providerData) { }

        public IServerChannelSinkProvider Next { get; set; }

        public void GetChannelData(IChannelDataStore channelData) { }

        public IServerChannelSink CreateSink(IChannelReceiver channel)
        {
            IServerChannelSink next = Next == null ? null : Next.CreateSink(channel);
            return new XmlRpcServerFormatterSink(next);
        }
    }

    public class XmlRpcServerFormatterSink : IServerChannelSink
    {
        private static readonly Dictionary<Type, object> Singletons = new Dictionary<Type, object>();
        private readonly IServerChannelSink _next;

        public XmlRpcServerFormatterSink(IServerChannelSink next)
        {
            _next = next;
        }

        public IServerChannelSink NextChannelSink { get { return _next; } }
        public IDictionary Properties { get { return new Hashtable(); } }

        public ServerProcessing ProcessMessage(IServerChannelSinkStack sinkStack, IMessage requestMsg, ITransportHeaders requestHeaders,
            Stream requestStream, out IMessage responseMsg, out ITransportHeaders responseHeaders, out Stream responseStream)
        {
            byte[] response;
            try
            {
                string uri = ((string)requestHeaders["__RequestUri"] ?? "").Trim('/');
                WellKnownServiceTypeEntry entry = RemotingConfiguration.GetRegisteredWellKnownServiceTypes()
                    .FirstOrDefault(e => string.Equals(e.ObjectUri.Trim('/'), uri, StringComparison.OrdinalIgnoreCase));
                if (entry == null)
                    throw new XmlRpcException("No service is registered at '" + uri + "'.");
                string methodName;
                object[] args = XmlRpcSerializer.ReadMethodCall(requestStream, out methodName);
                object target = Target(entry);
                MethodInfo method = Find(target.GetType(), methodName, args.Length);
                ParameterInfo[] parameters = method.GetParameters();
                var converted = new object[parameters.Length];
                for (int i = 0; i < parameters.Length; i++)
                    converted[i] = XmlRpcSerializer.ToType(args[i], parameters[i].ParameterType);
                object result;
                try
                {
                    result = method.Invoke(target, converted);
                }
                catch (TargetInvocationException e)
                {
                    throw e.InnerException ?? e;
                }
                response = XmlRpcSerializer.MethodResponse(result, method.ReturnType == typeof(void));
            }
            catch (XmlRpcFaultException e)
            {
                response = XmlRpcSerializer.Fault(e.FaultCode, e.FaultString);
            }
            catch (Exception e)
            {
                response = XmlRpcSerializer.Fault(0, e.Message);
            }
            responseMsg = null;
            responseHeaders = new TransportHeaders();
            responseHeaders["Content-Type"] = "text/xml";
            responseStream = new MemoryStream(response);
            return ServerProcessing.Complete;
        }

        private static object Target(WellKnownServiceTypeEntry entry)
        {
            if (entry.Mode == WellKnownObjectMode.SingleCall)
                return Activator.CreateInstance(entry.ObjectType);
            lock (Singletons)
            {
                object instance;
                if (!Singletons.TryGetValue(entry.ObjectType, out instance))
                    Singletons[entry.ObjectType] = instance = Activator.CreateInstance(entry.ObjectType);
                return instance;
            }
        }

        /// <summary>The method called by an XML-RPC name: an XmlRpcMethod attribute on the class or one of its interfaces,
        /// else the .NET name, else the last part of a dotted name (case does not matter).</summary>
        private static MethodInfo Find(Type type, string name, int argCount)
        {
            var candidates = new List<KeyValuePair<MethodInfo, string>>();
            foreach (MethodInfo m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance))
                candidates.Add(new KeyValuePair<MethodInfo, string>(m, XmlRpcSerializer.MethodName(m)));
            foreach (Type itf in type.GetInterfaces())
            {
                InterfaceMapping map = type.GetInterfaceMap(itf);
                for (int i = 0; i < map.InterfaceMethods.Length; i++)
                    candidates.Add(new KeyValuePair<MethodInfo, string>(map.TargetMethods[i], XmlRpcSerializer.MethodName(map.InterfaceMethods[i])));
            }
            string last = name.Substring(name.LastIndexOf('.') + 1);
            foreach (string wanted in new[] { name, last })
            {
                MethodInfo found = candidates.Where(c => string.Equals(c.Value, wanted, StringComparison.OrdinalIgnoreCase)
                    && c.Key.GetParameters().Length == argCount).Select(c => c.Key).FirstOrDefault();
                if (found != null)
                    return found;
            }
            throw new XmlRpcFaultException(-32601, "Method '" + name + "' not supported");
        }

        public void AsyncProcessResponse(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers, Stream stream)
        {
            throw new NotSupportedException();
        }

        public Stream GetResponseStream(IServerResponseChannelSinkStack sinkStack, object state, IMessage msg, ITransportHeaders headers)
        {
            return null;
        }
    }
}
