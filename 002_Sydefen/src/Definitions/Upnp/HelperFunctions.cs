using System;

namespace Sydefen.Definitions.Upnp
{
    /// <summary>
    /// Helpers for UPnP service data.
    /// </summary>
    public static class HelperFunctions
    {
        /// <summary>
        /// The .NET type of a UPnP state variable data type (ui1 ... bin.hex, uri, uuid); an
        /// unknown name gives string.
        /// </summary>
        public static Type GetValueType(string dataType)
        {
            switch (dataType.Trim().ToLowerInvariant())
            {
                case "ui1": return typeof(byte);
                case "ui2": return typeof(ushort);
                case "ui4": return typeof(uint);
                case "ui8": return typeof(ulong);
                case "i1": return typeof(sbyte);
                case "i2": return typeof(short);
                case "i4":
                case "int": return typeof(int);
                case "i8": return typeof(long);
                case "r4":
                case "float": return typeof(float);
                case "r8":
                case "number":
                case "fixed.14.4": return typeof(double);
                case "char": return typeof(char);
                case "boolean": return typeof(bool);
                case "date":
                case "datetime":
                case "datetime.tz":
                case "time":
                case "time.tz": return typeof(DateTime);
                case "bin.base64":
                case "bin.hex": return typeof(byte[]);
                case "uri": return typeof(Uri);
                case "uuid": return typeof(Guid);
                default: return typeof(string);
            }
        }

        /// <summary>
        /// Name of a channel's data point: its hierarchical name ("&lt;device&gt;#Services#&lt;service&gt;
        /// #Actions#&lt;action&gt;[#Arguments#&lt;argument&gt;]" or "...#StateVariables#&lt;variable&gt;"),
        /// followed by "#" and the suffix when one is given.
        /// </summary>
        public static string GetSpNameFromChannelName(string hierarchicalName, string suffix = "")
        {
            return string.IsNullOrEmpty(suffix) ? hierarchicalName : hierarchicalName + "#" + suffix;
        }

        /// <summary>
        /// Name of a data point of a RenderingControl service for one instance and audio channel:
        /// the service's hierarchical name, "#Instance &lt;n&gt;#Channel &lt;channel&gt;", the rest of the
        /// channel's hierarchical name and the suffix. The component reads the instance and the
        /// channel back from the fifth and fourth part from the end of an action trigger's name.
        /// </summary>
        public static string GetSpNameFromRenderingControlChannelName(string hierarchicalName, string serviceHierarchicalName, int instance, string channel, string suffix = "")
        {
            string rest = hierarchicalName.StartsWith(serviceHierarchicalName) ? hierarchicalName.Substring(serviceHierarchicalName.Length) : "#" + hierarchicalName;
            return GetSpNameFromChannelName(serviceHierarchicalName + "#Instance " + instance + "#Channel " + channel + rest, suffix);
        }
    }
}
