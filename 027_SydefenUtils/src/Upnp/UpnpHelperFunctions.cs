/*
 * Converts a UPnP argument value to the CLR type that HelperFunctions.GetValueType gives for its
 * declared data type, so it can be passed to a service action. Each branch tries one Convert or
 * parse call and, if that throws, quietly keeps the value unchanged. Types without a branch and an
 * empty data type also pass through untouched.
 */
using System;

using Sydefen.Definitions.Upnp;

namespace Sydefen.Utils.Upnp
{
    public static class UpnpHelperFunctions
    {
        /// <summary>
        /// Example for a data type mapped to Int32: "42" becomes 42 and 3.7 becomes 4, since
        /// Convert rounds to the nearest integer. For a Byte target "300" overflows; the exception
        /// is swallowed and the string "300" is returned as is.
        /// </summary>
        public static object GetConvertedValue(string dataType, object parameterValue)
        {
            if(!string.IsNullOrEmpty(dataType))
            {
                // convert input value
                var paramType = HelperFunctions.GetValueType(dataType);
                if (paramType == typeof(string))
                {
                    try
                    {
                        parameterValue = Convert.ToString(parameterValue);
                    }
                    catch
                    { }
                }
                else if (paramType == typeof(char))
                {
                    try
                    {
                        parameterValue = Convert.ToChar(parameterValue);
                    }
                    catch
                    { }
                }
                else if (paramType == typeof(bool))
                {
                    // Strings go through Boolean.TryParse, which accepts "true" or "false" in any
                    // letter case, then "0" and "1"; any other string stays a string.
                    if (parameterValue.GetType() == typeof(string))
                    {
                        bool result;
                        if (Boolean.TryParse((string)parameterValue, out result))
                        {
                            parameterValue = result;
                        }
                        else
                        {
                            if (parameterValue.Equals("0"))
                                parameterValue = false;
                            else if (parameterValue.Equals("1"))
                                parameterValue = true;
                        }
                    }
                    else
                    {
                        try
                        {
                            // Non-strings use Convert.ToBoolean, so a number becomes true whenever
                            // it is not zero.
                            parameterValue = Convert.ToBoolean(parameterValue);
                        }
                        catch
                        { }
                    }
                }
                else if (paramType == typeof(byte))
                {
                    try
                    {
                        parameterValue = Convert.ToByte(parameterValue);
                    }
                    catch
                    { }
                }
                else if (paramType == typeof(UInt16))
                {
                    try
                    {
                        parameterValue = Convert.ToUInt16(parameterValue);
                    }
                    catch
                    { }
                }
                else if (paramType == typeof(UInt32))
                {
                    try
                    {
                        parameterValue = Convert.ToUInt32(parameterValue);
                    }
                    catch
                    { }
                }
                else if (paramType == typeof(SByte))
                {
                    try
                    {
                        parameterValue = Convert.ToSByte(parameterValue);
                    }
                    catch
                    {}
                }
                else if (paramType == typeof(Int16))
                {
                    try
                    {
                        parameterValue = Convert.ToInt16(parameterValue);
                    }
                    catch
                    {}
                }
                else if (paramType == typeof(Int32))
                {
                    try
                    {
                        parameterValue = Convert.ToInt32(parameterValue);
                    }
                    catch
                    { }
                }
                else if (paramType == typeof(Single))
                {
                    try
                    {
                        parameterValue = Convert.ToSingle(parameterValue);
                    }
                    catch
                    { }
                }
                else if (paramType == typeof(Double))
                {
                    try
                    {
                        parameterValue = Convert.ToDouble(parameterValue);
                    }
                    catch
                    {}
                }
                else if (paramType == typeof(Byte[]))
                {
                    try
                    {
                        // Byte arrays arrive as Base64 text; for example "AQI=" becomes the bytes
                        // 1 and 2.
                        parameterValue = Convert.FromBase64String(Convert.ToString(parameterValue));
                    }
                    catch
                    {}
                }
                else if (paramType == typeof(DateTime))
                {
                    // Parsing uses the current culture; text that does not parse is returned
                    // unchanged.
                    if (DateTime.TryParse((string)parameterValue, out DateTime target))
                        parameterValue = target;
                }
            }
            return parameterValue;
        }
    }

    /// <summary>
    /// Holds an action's method name, its return value and any error text.
    /// </summary>
    public class InvokeRespnseData
    {
        public string MethodName;
        public object ReturnValue;
        public string Error;
    }

    /// <summary>
    /// Payload of OnServiceEvent: the service id, the kind of event, a message and optional data.
    /// </summary>
    public class UPnPServiceEventArgs : EventArgs
    {
        public string serviceId;
        public UPnPServiceEventTypes eventType;
        public string message;
        public object data;
    }

    /// <summary>
    /// Describes one changed state variable: the service it belongs to, the variable name and its
    /// new value.
    /// </summary>
    public class VariableChangedEventArgs : EventArgs
    {
        public string deviceServiceId;
        public string service;
        public string variable;
        public object newValue;
    }
    
    /// <summary>
    /// verbose marks detail messages; UpnpApiManaged sends its service subscription failures with
    /// false.
    /// </summary>
    public class DebugEventArgs : EventArgs
    {
        public bool verbose;
        public string message;
    }

    /// <summary>
    /// When UpnpApiManaged reports a found device, ip is the host from its description URL, or
    /// empty if that URL did not parse.
    /// </summary>
    public class DeviceConnectionChangedEventArgs : EventArgs
    {
        public bool connected;
        public string ip;
    }
}
