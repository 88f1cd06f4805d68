/*
 * Enum editor descriptor whose display texts for a button output setting come from localized
 * resources. The static constructor loads four strings once per process. Initialize passes them to
 * the base enum descriptor as default data, and ConvertValue maps a chosen display text back to an
 * enum value through the base's TranslationTable.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Resources;
using Sydefen.Definitions;
using Sydefen.Editors;

namespace Sydefen.Editors
{
	public class EditorDescriptorButtonBaseOutput : EditorDescriptorEnum
	{
		/// <summary>
		/// These stay empty until InitStaticStrings fills them from the resources.
		/// </summary>
		private static string ELT_ButtonBase_ButtonBase_271_5_wechselnd_anaus = "";
		private static string ELT_ButtonBase_ButtonBase_271_6_immer_an = "";
		private static string ELT_ButtonBase_ButtonBase_271_7_immer_aus = "";
    private static string strPushAndRelease = "";

    private static void InitStaticStrings()
    {
      System.Resources.ResourceManager rsm = new System.Resources.ResourceManager(
       "Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());

      // Keys in the Sydefen.Resources.VisualRes resources.
      ResXHelper.GetString(rsm, "ELT_ButtonBase_ButtonBase_271_5_wechselnd_anaus", ref ELT_ButtonBase_ButtonBase_271_5_wechselnd_anaus);
      ResXHelper.GetString(rsm, "ELT_ButtonBase_ButtonBase_271_6_immer_an", ref ELT_ButtonBase_ButtonBase_271_6_immer_an);
      ResXHelper.GetString(rsm, "ELT_ButtonBase_ButtonBase_271_7_immer_aus", ref ELT_ButtonBase_ButtonBase_271_7_immer_aus);
      ResXHelper.GetString(rsm, "strPushAndRelease", ref strPushAndRelease);
    }

		static EditorDescriptorButtonBaseOutput()
		{
      InitStaticStrings();
		}

        protected override object ConvertValue(object value)
        {
            if (null == value)
                return null;

            if (!(value is string))
                return value;

            if (this.TranslationTable != null)
            {
                //the value is a display value and has to be converted
                string s = (string)value;
                // Sorts the enum values by display text length, longest first, using insertion
                // sort; a value of equal length goes before the earlier ones. For texts "a",
                // "abc", "ab" the list becomes abc, ab, a. Every value needs a string in
                // TranslationTable, or the Length call throws.
                ArrayList al = new ArrayList();
                foreach (Enum en in Enum.GetValues(this.PropertyType))
                {
                    int n = 0;
                    while (n < al.Count && ((string)this.TranslationTable[al[n]]).Length > ((string)this.TranslationTable[en]).Length)
                        n++;

                    if (n >= al.Count)
                        al.Add(en);
                    else
                        al.Insert(n, en);
                }

                // Only an exact match counts, and with duplicate texts the first in sorted order
                // wins. If nothing matches, s keeps the input, so a plain member name still
                // parses.
                foreach (Enum en in al)
                {
                    string e = (string)this.TranslationTable[en];

                    if (e == (string)value)
                    {
                        s = en.ToString();
                        break;
                    }
                }

                // Enum.Parse takes names or numeric strings. On failure the error is logged and
                // the value falls back to the enum's zero value.
                try
                {
                    value = Enum.Parse(this.PropertyType, s);
                }
                catch (Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    value = Enum.Parse(this.PropertyType, "0");
                }
            }

            return value;
        }

		protected override void Initialize(Type AType, object value, object data)
		{
            // Caller data takes precedence; the fallback array keeps the resource strings in this
            // fixed order.
            if (data == null)
                data = new string[] { ELT_ButtonBase_ButtonBase_271_5_wechselnd_anaus, ELT_ButtonBase_ButtonBase_271_6_immer_an, ELT_ButtonBase_ButtonBase_271_7_immer_aus, strPushAndRelease };

            base.Initialize(AType, value, data);
        }
    }
}
