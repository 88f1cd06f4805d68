using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Sydefen.Definitions.Common
{
    /// <summary>
    /// The values of the payload profile fields of one channel, by their path ("parent#name",
    /// "list[0]#name"), kept until the channel sends them as one JSON object: a path part becomes
    /// a nested object, "name[i]" an element of the array "name".
    /// </summary>
    public class ProfileFieldValues
    {
        #region Attributes
        private readonly Dictionary<string, object> _Values = new Dictionary<string, object>();
        #endregion Attributes

        #region Methods
        public void Set(string path, object value)
        {
            lock (_Values)
            {
                _Values[path] = value;
            }
        }

        public void Discard(string path)
        {
            lock (_Values)
            {
                _Values.Remove(path);
            }
        }

        /// <summary>
        /// True when each of the paths has a value (false for no paths).
        /// </summary>
        public bool AllSet(List<string> paths)
        {
            if (paths == null || paths.Count == 0)
            {
                return false;
            }
            lock (_Values)
            {
                return paths.All(p => _Values.ContainsKey(p));
            }
        }

        public string ToJson()
        {
            Dictionary<string, object> root = new Dictionary<string, object>();
            lock (_Values)
            {
                foreach (KeyValuePair<string, object> field in _Values)
                {
                    Insert(root, field.Key.Split('#'), 0, field.Value);
                }
            }
            StringBuilder json = new StringBuilder();
            Write(json, root);
            return json.ToString();
        }
        #endregion Methods

        #region Private Methods
        private static void Insert(Dictionary<string, object> node, string[] parts, int index, object value)
        {
            string name = parts[index];
            int element = -1;
            int bracket = name.IndexOf('[');
            if (bracket > 0 && name.EndsWith("]"))
            {
                int.TryParse(name.Substring(bracket + 1, name.Length - bracket - 2), out element);
                name = name.Substring(0, bracket);
            }
            bool last = index == parts.Length - 1;
            if (element < 0)
            {
                if (last)
                {
                    node[name] = value;
                    return;
                }
                object child;
                if (!node.TryGetValue(name, out child) || !(child is Dictionary<string, object>))
                {
                    node[name] = child = new Dictionary<string, object>();
                }
                Insert((Dictionary<string, object>)child, parts, index + 1, value);
                return;
            }
            object list;
            if (!node.TryGetValue(name, out list) || !(list is SortedDictionary<int, object>))
            {
                node[name] = list = new SortedDictionary<int, object>();
            }
            SortedDictionary<int, object> elements = (SortedDictionary<int, object>)list;
            if (last)
            {
                elements[element] = value;
                return;
            }
            object item;
            if (!elements.TryGetValue(element, out item) || !(item is Dictionary<string, object>))
            {
                elements[element] = item = new Dictionary<string, object>();
            }
            Insert((Dictionary<string, object>)item, parts, index + 1, value);
        }

        private static void Write(StringBuilder json, object value)
        {
            Dictionary<string, object> obj = value as Dictionary<string, object>;
            SortedDictionary<int, object> array = value as SortedDictionary<int, object>;
            if (obj != null)
            {
                json.Append('{');
                json.Append(string.Join(",", obj.Select(p => Quote(p.Key) + ":" + ToString(p.Value))));
                json.Append('}');
            }
            else if (array != null)
            {
                int count = array.Count == 0 ? 0 : array.Keys.Max() + 1;
                json.Append('[');
                json.Append(string.Join(",", Enumerable.Range(0, count).Select(i => array.ContainsKey(i) ? ToString(array[i]) : "null")));
                json.Append(']');
            }
            else if (value == null)
            {
                json.Append("null");
            }
            else if (value is bool)
            {
                json.Append((bool)value ? "true" : "false");
            }
            else if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
            {
                json.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
            }
            else
            {
                json.Append(Quote(Convert.ToString(value, CultureInfo.InvariantCulture)));
            }
        }

        private static string ToString(object value)
        {
            StringBuilder json = new StringBuilder();
            Write(json, value);
            return json.ToString();
        }

        private static string Quote(string text)
        {
            return "\"" + text.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
        }
        #endregion Private Methods
    }
}
