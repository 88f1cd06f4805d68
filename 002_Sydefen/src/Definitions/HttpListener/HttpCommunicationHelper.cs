using System;
using System.Globalization;

namespace Sydefen.Definitions.HttpListener
{
    /// <summary>
    /// The values of the HTTP channels travel as text; these turn a text back into a value and
    /// tell a new value from the last one.
    /// </summary>
    public static class HttpCommunicationHelper
    {
        /// <summary>
        /// "null" (or no text) gives null, "true"/"false" a Boolean, a whole number an int (a long
        /// when it is too big for an int), another number (invariant culture) a double, anything
        /// else the text itself.
        /// </summary>
        public static object Converter(string value)
        {
            if (value == null || value == "null")
            {
                return null;
            }
            bool b;
            if (bool.TryParse(value, out b))
            {
                return b;
            }
            int i;
            if (int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            {
                return i;
            }
            long l;
            if (long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out l))
            {
                return l;
            }
            double d;
            if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return d;
            }
            return value;
        }

        /// <summary>
        /// True when the new value differs from the old one (and so is to be sent).
        /// </summary>
        public static bool Compare(object newValue, object oldValue)
        {
            return !object.Equals(newValue, oldValue);
        }
    }
}
