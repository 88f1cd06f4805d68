/*
 * Two factories map a MultiIOTransportTypes value to a concrete object, and each factory exists
 * once, created on first access through its Singleton property. The handler factory gives TCP and
 * UDP the same handler class and HTTP its own. The proxy factory gives each of TCP, UDP and HTTP
 * its own class. Any other enum value makes either factory return null, so callers must check the
 * result. The exception type wraps every message as "ProxyException(...)" and, when there is an
 * inner exception, appends that exception's message to the text.
 */
using System;
using Sydefen.Definitions.MultiIO;

namespace Sydefen.ComponentProvider.Components.MultiIO
{
    public class MultiIOFactory
    {
        private static MultiIOFactory _sFactory;

        public static MultiIOFactory Singleton
        {
            get
            {
                // The instance is created on the first read of Singleton, and every later read
                // returns that same object.
                if (_sFactory==null)
                {
                    _sFactory = new MultiIOFactory();
                }
                return _sFactory;
            }
        }
        
        /// <summary>
        /// The constructor is private, so Singleton is the only way to get a factory.
        /// </summary>
        private MultiIOFactory()
        {
        }
        
        public MultiIOHandlerIP CreateHandler(MultiIOTransportTypes Type)
        {
            switch (Type)
            {
                // Tcp falls through to Udp, so both transports share one handler that works on
                // binary payloads.
                case MultiIOTransportTypes.Tcp:
                case MultiIOTransportTypes.Udp:
                    return new MultiIOHandlerTcpUdp();
                case MultiIOTransportTypes.Http:
                    return new MultiIOHandlerHttp();
                // An unsupported transport type returns null instead of throwing.
                default:
                    return null;
            }
        }
    }
    
	public class MultiIOProxyException : Exception
	{
        /// <summary>
        /// A message "x" becomes "ProxyException(x)".
        /// </summary>
        public MultiIOProxyException(string Message) : base("ProxyException(" + Message + ")")
		{
		}

        /// <summary>
        /// InnerException.Message is read while the base message is built, so passing a null
        /// InnerException raises NullReferenceException before the exception is created.
        /// </summary>
        public MultiIOProxyException(string Message, Exception InnerException) : base("ProxyException(" + Message + ";InnerException:" + InnerException.Message + ")", InnerException)
		{
		}

        public MultiIOProxyException(Exception InnerException) : base("ProxyException(InnerException:" + InnerException.Message + ")", InnerException)
		{
		}
	}

    public class ProxyFactory
    {
        private static ProxyFactory _sFactory;

        public static ProxyFactory Singleton
        {
            get
            {
                if (_sFactory==null)
                {
                    _sFactory = new ProxyFactory();
                }
                return _sFactory;
            }
        }
        
        private ProxyFactory()
        {
        }
        
        /// <summary>
        /// Unlike the handler factory, TCP and UDP each get their own proxy class here.
        /// </summary>
        public IProxyIP CreateProxy(MultiIOTransportTypes Type)
        {
            switch (Type)
            {
                case MultiIOTransportTypes.Tcp:
                    return new MultiIOProxyTcp();                    
                case MultiIOTransportTypes.Udp:
                    return new MultiIOProxyUdp();                    
                case MultiIOTransportTypes.Http:
                    return new MultiIOProxyHttp();                    
                // An unsupported transport type returns null.
                default:
                    return null;
            }
        }
    }
}
