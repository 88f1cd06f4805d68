// Stand-in for XML-RPC.NET (CookComputing.XmlRpc): client proxies. XmlRpcProxyGen.Create makes an object that
// implements the given interface; each call of a method is sent as an XML-RPC methodCall by HTTP POST to the
// proxy's Url and the methodResponse is turned into the method's return type (a fault becomes an
// XmlRpcFaultException).
using System;
using System.IO;
using System.Net;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;

namespace CookComputing.XmlRpc
{
    /// <summary>Settings of a proxy.</summary>
    public interface IXmlRpcProxy
    {
        string Url { get; set; }
        /// <summary>Milliseconds to wait for a response.</summary>
        int Timeout { get; set; }
        string UserAgent { get; set; }
        ICredentials Credentials { get; set; }
    }

    public static class XmlRpcProxyGen
    {
        public static T Create<T>()
        {
            return (T)Create(typeof(T));
        }

        public static object Create(Type itf)
        {
            if (!itf.IsInterface)
                throw new ArgumentException("A proxy is made for an interface.", "itf");
            return new XmlRpcClientProxy(itf).GetTransparentProxy();
        }
    }

    internal sealed class XmlRpcClientProxy : RealProxy
    {
        private string _url;
        private int _timeout = 100000;
        private string _userAgent = "XML-RPC.NET";
        private ICredentials _credentials;

        public XmlRpcClientProxy(Type itf) : base(itf)
        {
            var a = (XmlRpcUrlAttribute)Attribute.GetCustomAttribute(itf, typeof(XmlRpcUrlAttribute));
            _url = a == null ? "" : a.Uri;
        }

        public override IMessage Invoke(IMessage msg)
        {
            var call = (IMethodCallMessage)msg;
            var method = (MethodInfo)call.MethodBase;
            try
            {
                object result;
                if (TryLocal(method, call.Args, out result))
                    return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
                object response = Post(XmlRpcSerializer.MethodName(method), call.Args);
                return new ReturnMessage(XmlRpcSerializer.ToType(response, method.ReturnType), null, 0, call.LogicalCallContext, call);
            }
            catch (Exception e)
            {
                return new ReturnMessage(e, call);
            }
        }

        /// <summary>The proxy's own settings and the object methods.</summary>
        private bool TryLocal(MethodInfo method, object[] args, out object result)
        {
            result = null;
            switch (method.Name)
            {
                case "get_Url": result = _url; return true;
                case "set_Url": _url = (string)args[0]; return true;
                case "get_Timeout": result = _timeout; return true;
                case "set_Timeout": _timeout = (int)args[0]; return true;
                case "get_UserAgent": result = _userAgent; return true;
                case "set_UserAgent": _userAgent = (string)args[0]; return true;
                case "get_Credentials": result = _credentials; return true;
                case "set_Credentials": _credentials = (ICredentials)args[0]; return true;
            }
            if (method.DeclaringType == typeof(object))
            {
                switch (method.Name)
                {
                    case "GetType": result = GetProxiedType(); return true;
                    case "ToString": result = "XML-RPC proxy " + _url; return true;
                    case "GetHashCode": result = GetHashCode(); return true;
                    case "Equals": result = ReferenceEquals(GetTransparentProxy(), args[0]); return true;
                }
            }
            return false;
        }

        private object Post(string methodName, object[] args)
        {
            if (string.IsNullOrEmpty(_url))
                throw new XmlRpcException("The proxy has no Url.");
            byte[] body = XmlRpcSerializer.MethodCall(methodName, args);
            var request = (HttpWebRequest)WebRequest.Create(_url);
            request.Method = "POST";
            request.ContentType = "text/xml";
            request.UserAgent = _userAgent;
            request.Timeout = _timeout;
            request.ReadWriteTimeout = _timeout;
            if (_credentials != null)
                request.Credentials = _credentials;
            request.ContentLength = body.Length;
            using (Stream s = request.GetRequestStream())
                s.Write(body, 0, body.Length);
            using (var response = (HttpWebResponse)request.GetResponse())
            using (Stream s = response.GetResponseStream())
                return XmlRpcSerializer.ReadMethodResponse(s);
        }
    }
}
