using System.Collections;
using System.Drawing;

namespace Sydefen.Utils.ColorTools
{
    public class ColorFunctionsDrawing
    {
        /// <summary>
        /// Maps each Color property name of SystemColors to Color.FromName of that name. These
        /// named colours read their ARGB from the current Windows settings when used, not at the
        /// time of this call.
        /// </summary>
        public static Hashtable GetSystemColors()
        {
            Hashtable retVal = new Hashtable();

            System.Type xSysColor = typeof(SystemColors);

            foreach (System.Reflection.PropertyInfo propInfo in xSysColor.GetProperties())
            {
                if (propInfo.PropertyType == typeof(System.Drawing.Color))
                    retVal[propInfo.Name] = System.Drawing.Color.FromName(propInfo.Name);
            }

            return retVal;
        }

        public static ArrayList GetSystemColorNames()
        {
            ArrayList retVal = new ArrayList();

            System.Type xSysColor = typeof(SystemColors);

            // Returns the same names as the keys of GetSystemColors, in reflection order, which is
            // not specified.
            foreach (System.Reflection.PropertyInfo propInfo in xSysColor.GetProperties())
            {
                if (propInfo.PropertyType == typeof(System.Drawing.Color))
                    retVal.Add(propInfo.Name);
            }

            return retVal;
        }


        // http://www.csharp-examples.net/colors/
        //Returns a Hashtable of all web colors where key is the name of the color and value is a Color object containing the color.
        public static Hashtable GetWebColors()
        {
            Hashtable retVal = new Hashtable();

            System.Type xSysColor = typeof(Color);

            foreach (System.Reflection.PropertyInfo propInfo in xSysColor.GetProperties())
            {
                if (propInfo.PropertyType == typeof(System.Drawing.Color))
                {
                    Color clr = System.Drawing.Color.FromName(propInfo.Name);

                    if (!clr.IsSystemColor) retVal[propInfo.Name] = clr;
                }
            }

            return retVal;
        }

    }

    //Helper class for determining color names. 
    public static class ColorNames
    {
        //All the sytem colors.
        private static System.Collections.Generic.Dictionary<System.Windows.Media.Color, string> _ColorNames;

        //Store colornames.
        static ColorNames()
        {
            // Keys are Color values, so two names with the same ARGB cannot both be stored. Add
            // throws on a duplicate key, which would fail the static constructor and make every
            // later use of ColorNames throw TypeInitializationException.
            _ColorNames = new System.Collections.Generic.Dictionary<System.Windows.Media.Color, string>();

            //Get all the known color ans store the value with the name in the dictionary.
            System.Type colorType = typeof(System.Windows.Media.Colors);

            //We take the properties.
            System.Reflection.PropertyInfo[] propInfos = colorType.GetProperties();
            foreach (System.Reflection.PropertyInfo property in propInfos)
            {
                //Get the name.
                string name = property.Name;

                //Get the color value.
                System.Windows.Media.Color colorValue = (System.Windows.Media.Color)property.GetValue(null, null);

                //They are very close to each other so I add an error. They are just for sortig so it dosn't
                //matter.
                if (name == "Aqua") colorValue.R += 1;
                // In WPF, Aqua equals Cyan (#FF00FFFF) and Fuchsia equals Magenta (#FFFF00FF), so
                // shifting one channel by 1 keeps the keys unique. colorValue is a copy, so Colors
                // itself is unchanged. As a result #FF00FFFF is named "Cyan" and #FF01FFFF "Aqua".
                if (name == "Fuchsia") colorValue.G += 1;

                //Add them to the dictionary.
                _ColorNames.Add(colorValue, name);
            }
        }

        //Return the name of a specified color.
        public static string GetColorName(System.Windows.Media.Color colorToSeek)
        {
            //If the color is known we return its name.
            if (_ColorNames.ContainsKey(colorToSeek))
                return _ColorNames[colorToSeek];

            //Else we return some information.
            return colorToSeek.ToString();
        }
    }
}
