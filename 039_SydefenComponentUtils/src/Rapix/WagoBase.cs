/*
 * StringValue attaches a text to an enum member. StringEnum.GetStringValue reads that text back by
 * reflection, looking up the field whose name matches the value's ToString.
 */
using System;

namespace Sydefen.ComponentUtils.Rapix
{
    public class StringValue : System.Attribute
    {
        private string _value;

        public StringValue(string value)
        {
            _value = value;
        }

        public string Value
        {
            get { return _value; }
        }

    }

    public static class StringEnum
    {
        /// <summary>
        /// Returns the first StringValue found, or null when the member has none. A value that is
        /// not a single named member, such as an undefined number, makes GetField return null, and
        /// the next line then throws a NullReferenceException.
        /// </summary>
        public static string GetStringValue(Enum value)
        {
            string output = null;
            Type type = value.GetType();

            //Look for our 'StringValue' 

            //in the field's custom attributes

            System.Reflection.FieldInfo fi = type.GetField(value.ToString());
            StringValue[] attrs =
               fi.GetCustomAttributes(typeof(StringValue),
                                       false) as StringValue[];
            if (attrs.Length > 0)
            {
                output = attrs[0].Value;
            }

            //Set and return the output
            return output;
        }
    }
}
