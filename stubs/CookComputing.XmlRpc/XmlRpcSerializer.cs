// Stand-in for XML-RPC.NET (CookComputing.XmlRpc): writing and reading XML-RPC values (int/i4, boolean, string,
// double, dateTime.iso8601, base64, struct, array, nil) and mapping them to .NET types (structs to classes through
// XmlRpcMember names).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Xml;

namespace CookComputing.XmlRpc
{
    internal static class XmlRpcSerializer
    {
        private const string DateFormat = "yyyyMMdd'T'HH':'mm':'ss";

        public static byte[] MethodCall(string method, object[] args)
        {
            return Write(w =>
            {
                w.WriteStartElement("methodCall");
                w.WriteElementString("methodName", method);
                w.WriteStartElement("params");
                foreach (object arg in args ?? new object[0])
                {
                    w.WriteStartElement("param");
                    WriteValue(w, arg);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        public static byte[] MethodResponse(object result, bool isVoid)
        {
            return Write(w =>
            {
                w.WriteStartElement("methodResponse");
                w.WriteStartElement("params");
                w.WriteStartElement("param");
                if (isVoid)
                {
                    w.WriteStartElement("value");
                    w.WriteElementString("string", "");
                    w.WriteEndElement();
                }
                else
                    WriteValue(w, result);
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        public static byte[] Fault(int code, string text)
        {
            return Write(w =>
            {
                w.WriteStartElement("methodResponse");
                w.WriteStartElement("fault");
                var fault = new XmlRpcStruct();
                fault["faultCode"] = code;
                fault["faultString"] = text;
                WriteValue(w, fault);
                w.WriteEndElement();
                w.WriteEndElement();
            });
        }

        private static byte[] Write(Action<XmlWriter> body)
        {
            var ms = new MemoryStream();
            using (XmlWriter w = XmlWriter.Create(ms, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                w.WriteStartDocument();
                body(w);
                w.WriteEndDocument();
            }
            return ms.ToArray();
        }

        private static void WriteValue(XmlWriter w, object value)
        {
            w.WriteStartElement("value");
            if (value == null)
                w.WriteElementString("nil", "");
            else if (value is string)
                w.WriteElementString("string", (string)value);
            else if (value is bool)
                w.WriteElementString("boolean", (bool)value ? "1" : "0");
            else if (value is int || value is short || value is byte || value is sbyte || value is ushort || value is Enum)
                w.WriteElementString("i4", Convert.ToInt32(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            else if (value is long || value is uint)
                w.WriteElementString("i8", Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            else if (value is double || value is float || value is decimal)
                w.WriteElementString("double", Convert.ToDouble(value, CultureInfo.InvariantCulture).ToString("R", CultureInfo.InvariantCulture));
            else if (value is DateTime)
                w.WriteElementString("dateTime.iso8601", ((DateTime)value).ToString(DateFormat, CultureInfo.InvariantCulture));
            else if (value is byte[])
                w.WriteElementString("base64", Convert.ToBase64String((byte[])value));
            else if (value is IDictionary)
            {
                w.WriteStartElement("struct");
                foreach (DictionaryEntry e in (IDictionary)value)
                {
                    w.WriteStartElement("member");
                    w.WriteElementString("name", Convert.ToString(e.Key, CultureInfo.InvariantCulture));
                    WriteValue(w, e.Value);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            else if (value is IEnumerable)
            {
                w.WriteStartElement("array");
                w.WriteStartElement("data");
                foreach (object item in (IEnumerable)value)
                    WriteValue(w, item);
                w.WriteEndElement();
                w.WriteEndElement();
            }
            else
            {
                // A class or struct: its members by XmlRpcMember name (or .NET name).
                w.WriteStartElement("struct");
                foreach (MemberInfo m in Members(value.GetType()))
                {
                    object v = m is PropertyInfo ? ((PropertyInfo)m).GetValue(value, null) : ((FieldInfo)m).GetValue(value);
                    if (v == null) continue;
                    w.WriteStartElement("member");
                    w.WriteElementString("name", MemberName(m));
                    WriteValue(w, v);
                    w.WriteEndElement();
                }
                w.WriteEndElement();
            }
            w.WriteEndElement();
        }

        /// <summary>Reads a methodCall: method name and raw values.</summary>
        public static object[] ReadMethodCall(Stream stream, out string method)
        {
            var doc = new XmlDocument();
            doc.Load(stream);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "methodCall")
                throw new XmlRpcException("Not an XML-RPC methodCall.");
            method = root["methodName"].InnerText.Trim();
            XmlElement ps = root["params"];
            if (ps == null)
                return new object[0];
            return ps.ChildNodes.OfType<XmlElement>().Where(p => p.Name == "param").Select(p => ReadValue(p["value"])).ToArray();
        }

        /// <summary>Reads a methodResponse; a fault becomes an XmlRpcFaultException.</summary>
        public static object ReadMethodResponse(Stream stream)
        {
            var doc = new XmlDocument();
            doc.Load(stream);
            XmlElement root = doc.DocumentElement;
            if (root == null || root.Name != "methodResponse")
                throw new XmlRpcException("Not an XML-RPC methodResponse.");
            XmlElement fault = root["fault"];
            if (fault != null)
            {
                var s = ReadValue(fault["value"]) as XmlRpcStruct;
                int code = s != null && s["faultCode"] != null ? Convert.ToInt32(s["faultCode"], CultureInfo.InvariantCulture) : 0;
                string text = s != null && s["faultString"] != null ? s["faultString"].ToString() : "";
                throw new XmlRpcFaultException(code, text);
            }
            XmlElement ps = root["params"];
            XmlElement param = ps == null ? null : ps["param"];
            return param == null ? null : ReadValue(param["value"]);
        }

        /// <summary>A value as XML-RPC defines it: string, int, long, bool, double, DateTime, byte[], XmlRpcStruct, object[].</summary>
        private static object ReadValue(XmlElement value)
        {
            if (value == null)
                return null;
            XmlElement typed = value.ChildNodes.OfType<XmlElement>().FirstOrDefault();
            if (typed == null)
                return value.InnerText;   // no type element: a string
            string text = typed.InnerText;
            switch (typed.Name)
            {
                case "string": return text;
                case "i4":
                case "int": return int.Parse(text.Trim(), CultureInfo.InvariantCulture);
                case "i8": return long.Parse(text.Trim(), CultureInfo.InvariantCulture);
                case "boolean": return text.Trim() == "1" || text.Trim().Equals("true", StringComparison.OrdinalIgnoreCase);
                case "double": return double.Parse(text.Trim(), CultureInfo.InvariantCulture);
                case "dateTime.iso8601":
                    DateTime dt;
                    string t = text.Trim();
                    foreach (string f in new[] { DateFormat, "yyyy-MM-dd'T'HH':'mm':'ss", "yyyyMMdd'T'HHmmss", "yyyy-MM-dd'T'HH':'mm':'ssK" })
                        if (DateTime.TryParseExact(t, f, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                            return dt;
                    throw new XmlRpcException("Bad dateTime.iso8601 value: " + t);
                case "base64": return Convert.FromBase64String(text.Trim());
                case "nil": return null;
                case "struct":
                    var s = new XmlRpcStruct();
                    foreach (XmlElement member in typed.ChildNodes.OfType<XmlElement>().Where(m => m.Name == "member"))
                        s[member["name"].InnerText] = ReadValue(member["value"]);
                    return s;
                case "array":
                    XmlElement data = typed["data"];
                    return data == null ? new object[0] : data.ChildNodes.OfType<XmlElement>().Where(v => v.Name == "value").Select(ReadValue).ToArray();
                default:
                    throw new XmlRpcException("Unknown XML-RPC type <" + typed.Name + ">.");
            }
        }

        /// <summary>Converts a read value to a .NET type (arrays element by element, structs to classes).</summary>
        public static object ToType(object value, Type type)
        {
            if (type == typeof(void))
                return null;
            if (type == typeof(object))
                return value;
            if (value == null)
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (type.IsInstanceOfType(value))
                return value;
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                var items = value as object[];
                if (items == null)
                    throw new XmlRpcException("An array was expected for " + type.Name + ".");
                Array array = Array.CreateInstance(element, items.Length);
                for (int i = 0; i < items.Length; i++)
                    array.SetValue(ToType(items[i], element), i);
                return array;
            }
            var s = value as XmlRpcStruct;
            if (s != null)
            {
                object result = Activator.CreateInstance(type);
                foreach (MemberInfo m in Members(type))
                {
                    string name = MemberName(m);
                    if (!s.ContainsKey(name))
                    {
                        if (MissingAction(m, type) == MappingAction.Error)
                            throw new XmlRpcException("The struct has no member '" + name + "' for " + type.Name + ".");
                        continue;
                    }
                    var p = m as PropertyInfo;
                    if (p != null) p.SetValue(result, ToType(s[name], p.PropertyType), null);
                    else ((FieldInfo)m).SetValue(result, ToType(s[name], ((FieldInfo)m).FieldType));
                }
                return result;
            }
            if (type.IsEnum)
                return Enum.ToObject(type, Convert.ToInt32(value, CultureInfo.InvariantCulture));
            return Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        private static IEnumerable<MemberInfo> Members(Type type)
        {
            foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                    yield return p;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
                yield return f;
        }

        private static string MemberName(MemberInfo m)
        {
            var a = (XmlRpcMemberAttribute)Attribute.GetCustomAttribute(m, typeof(XmlRpcMemberAttribute));
            return a != null && a.Member.Length > 0 ? a.Member : m.Name;
        }

        private static MappingAction MissingAction(MemberInfo m, Type type)
        {
            var a = (XmlRpcMissingMappingAttribute)Attribute.GetCustomAttribute(m, typeof(XmlRpcMissingMappingAttribute))
                ?? (XmlRpcMissingMappingAttribute)Attribute.GetCustomAttribute(type, typeof(XmlRpcMissingMappingAttribute));
            return a == null ? MappingAction.Error : a.Action;
        }

        /// <summary>XML-RPC method name of a .NET method.</summary>
        public static string MethodName(MethodInfo method)
        {
            var a = (XmlRpcMethodAttribute)Attribute.GetCustomAttribute(method, typeof(XmlRpcMethodAttribute));
            return a != null && a.Method.Length > 0 ? a.Method : method.Name;
        }
    }
}
