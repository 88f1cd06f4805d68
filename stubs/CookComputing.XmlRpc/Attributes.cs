// Stand-in for XML-RPC.NET (CookComputing.XmlRpc): the attributes that map .NET methods and members to XML-RPC
// names, the struct type and the fault exception.
using System;
using System.Collections;
using System.Runtime.Serialization;

namespace CookComputing.XmlRpc
{
    /// <summary>The XML-RPC method name of a .NET method (default: the .NET name).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class XmlRpcMethodAttribute : Attribute
    {
        public XmlRpcMethodAttribute() { Method = ""; }
        public XmlRpcMethodAttribute(string method) { Method = method ?? ""; }
        public string Method { get; set; }
    }

    /// <summary>The XML-RPC struct member name of a field or property.</summary>
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class XmlRpcMemberAttribute : Attribute
    {
        public XmlRpcMemberAttribute() { Member = ""; }
        public XmlRpcMemberAttribute(string member) { Member = member ?? ""; }
        public string Member { get; set; }
    }

    public enum MappingAction { Error, Ignore }

    /// <summary>What to do when a struct lacks the member: Error (default) or Ignore.</summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Field | AttributeTargets.Property)]
    public class XmlRpcMissingMappingAttribute : Attribute
    {
        public XmlRpcMissingMappingAttribute() { Action = MappingAction.Ignore; }
        public XmlRpcMissingMappingAttribute(MappingAction action) { Action = action; }
        public MappingAction Action { get; set; }
    }

    /// <summary>Default URL of a proxy interface.</summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class)]
    public class XmlRpcUrlAttribute : Attribute
    {
        public XmlRpcUrlAttribute(string uri) { Uri = uri ?? ""; }
        public string Uri { get; private set; }
    }

    /// <summary>An XML-RPC struct: member names to values.</summary>
    [Serializable]
    public class XmlRpcStruct : Hashtable
    {
    }

    /// <summary>The server answered with a fault; the message is the fault string.</summary>
    [Serializable]
    public class XmlRpcFaultException : Exception
    {
        public XmlRpcFaultException(int faultCode, string faultString) : base(faultString)
        {
            FaultCode = faultCode;
            FaultString = faultString;
        }

        protected XmlRpcFaultException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            FaultCode = info.GetInt32("FaultCode");
            FaultString = info.GetString("FaultString");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("FaultCode", FaultCode);
            info.AddValue("FaultString", FaultString);
        }

        public int FaultCode { get; private set; }
        public string FaultString { get; private set; }
    }

    /// <summary>A response or request that is not valid XML-RPC.</summary>
    [Serializable]
    public class XmlRpcException : Exception
    {
        public XmlRpcException(string message) : base(message) { }
        public XmlRpcException(string message, Exception inner) : base(message, inner) { }
        protected XmlRpcException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
