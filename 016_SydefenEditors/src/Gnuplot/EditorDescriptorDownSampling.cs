/*
 * Offers a fixed set of down-sampling choices as an enum editor. The static constructor gives five
 * display strings literal defaults and then overwrites them from localized resources. Initialize
 * hands these strings to the base class when the caller supplies no data. ConvertValue later maps
 * a displayed string back to a value of PropertyType through TranslationTable, and falls back to
 * the enum's zero value.
 */
using System;
using System.Collections;
using System.Resources;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Resources;
using Sydefen.Utils;

namespace Sydefen.Editors.Gnuplot
{
    public class EditorDescriptorDownSampling : EditorDescriptorEnum
    {
        private static string TYPE_ALL;
        private static string TYPE_WINDOW_LAST;
        private static string TYPE_WINDOW_MEAN;
        private static string TYPE_WINDOW_MEDIAN;
        private static string TYPE_WINDOW_MINMAX;


        #region Static Members
        /// <summary>
        /// Each field is passed by ref with its resource key, so whatever ResXHelper.GetString
        /// writes replaces the literal default the static constructor set just before.
        /// </summary>
        private static void InitStaticStrings()
        {
            ResourceManager rm = VisualRes.Singleton;
            ResXHelper.GetString(rm, "GNUPLOT_SAMPLING_ALL", ref TYPE_ALL);
            ResXHelper.GetString(rm, "GNUPLOT_SAMPLING_WINDOW_LAST", ref TYPE_WINDOW_LAST);
            ResXHelper.GetString(rm, "GNUPLOT_SAMPLING_WINDOW_MEAN", ref TYPE_WINDOW_MEAN);
            ResXHelper.GetString(rm, "GNUPLOT_SAMPLING_WINDOW_MEDIAN", ref TYPE_WINDOW_MEDIAN);
            ResXHelper.GetString(rm, "GNUPLOT_SAMPLING_WINDOW_MINMAX", ref TYPE_WINDOW_MINMAX);
        }

        static EditorDescriptorDownSampling()
        {
            TYPE_ALL = "ALL";
            TYPE_WINDOW_LAST = "WINDOW_LAST";
            TYPE_WINDOW_MEAN = "WINDOW_MEAN";
            TYPE_WINDOW_MEDIAN = "WINDOW_MEDIAN";
            TYPE_WINDOW_MINMAX = "WINDOW_MEDIAN";

            InitStaticStrings();
        }
        #endregion //Static Members

        #region Override Methods
        /// <summary>
        /// Only string input is translated; null, non-string values and everything seen while
        /// TranslationTable is null come back unchanged.
        /// </summary>
        protected override object ConvertValue(object value)
        {
            if (value == null)
                return value;
            if (!(value is string))
                return value;

            if (TranslationTable != null)
            {
                string enumValue = (string)value;

                ArrayList al = new ArrayList();
                // Builds al as the enum values sorted by translated text length, longest first:
                // each value goes before the first entry whose text is no longer. E.g. ALL(3),
                // WINDOW_LAST(11), WINDOW_MEAN(11) give [WINDOW_MEAN, WINDOW_LAST, ALL], so on a
                // tie the later enum value comes first.
                foreach (Enum keyType in Enum.GetValues(PropertyType))
                {
                    int i;
                    for (i = 0; i < al.Count; i++)
                    {
                        if (((string)TranslationTable[(object)al[i]]).Length <= ((string)TranslationTable[(object)keyType]).Length)
                            break;
                    }
                    if (i >= al.Count)
                        al.Add(keyType);
                    else
                        al.Insert(i, keyType);
                }

                // The match is exact, so the order only decides the winner when two values share
                // the same text; with no match enumValue stays the raw input and is parsed as an
                // enum name.
                foreach (Enum keyType in al)
                {
                    string typeValue = (string)TranslationTable[(object)keyType];
                    if (typeValue == (string)value)
                    {
                        enumValue = keyType.ToString();
                        break;
                    }
                }

                try
                {
                    value = Enum.Parse(PropertyType, enumValue);
                }
                catch (Exception err)
                {
                    SimpleTrace.Error(err.ToString());
                    // "0" parses as the numeric value zero, so an unparseable string becomes the
                    // enum's zero value once the error is logged.
                    value = Enum.Parse(PropertyType, "0");
                }
            }
            return value;
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            //wird keine translationtable uebergeben, dann notwendige daten aus resourcen holen

            if (data == null)
            {
                // These display strings become the data for base.Initialize, in this order.
                string[] types = {TYPE_ALL, TYPE_WINDOW_LAST, TYPE_WINDOW_MEAN, TYPE_WINDOW_MEDIAN, TYPE_WINDOW_MINMAX};
                data = types;
            }

            base.Initialize(AType, value, data);
        }
        #endregion //Override methods

    }
}
