/*
 * Builds the enum editor for baud rates, with seven fixed rate strings as the default display
 * texts, and maps a chosen display string back to an enum value. The static constructor fills the
 * strings before any instance is used. Initialize passes them to the base descriptor when no data
 * is given. ConvertValue translates edited strings through the base class's TranslationTable.
 */
using System;
using System.Collections;
using System.Resources;

using Sydefen.Definitions;


namespace Sydefen.Editors.EVIS
{
	/// <summary>
	/// Summary description for EditorDescriptorBaudRates.
	/// </summary>
	public class EditorDescriptorBaudRates : EditorDescriptorEnum
	{
    private static String BAUD2400;
    private static String BAUD4800;
    private static String BAUD9600;
    private static String BAUD19200;
    private static String BAUD38400;
    private static String BAUD57600;
    private static String BAUD115200;

    private static void InitStaticStrings()
    {
    }

		static EditorDescriptorBaudRates()
		{
      BAUD2400 =   "2400";
      BAUD4800 =   "4800";
      BAUD9600 =   "9600";
      BAUD19200 =  "19200";
      BAUD38400 =  "38400";
      BAUD57600 =  "57600";
      BAUD115200 = "115200";
      InitStaticStrings();
		}


    /// <summary>
    /// Null and non-string values come back unchanged. A string is looked up among the
    /// TranslationTable texts and replaced by the matching member's name before it is parsed.
    /// </summary>
    protected override object ConvertValue(object value)
		{
			if (value == null)
			{
				return null;
			}
			if (!(value is string))
			{
				return value;
			}
			if (TranslationTable != null)
			{
				string tmpResult = (string)value;
				ArrayList enumOrdered = new ArrayList();

				// Sorts the keys by descending text length. Each key goes before the first entry
				// whose text is not longer, so among texts of equal length the key enumerated
				// later comes first.
				foreach (Enum key in Enum.GetValues(this.PropertyType))
				{
					int position = 0;
					while (position < enumOrdered.Count && ((string)TranslationTable[enumOrdered[position]]).Length > ((string)TranslationTable[key]).Length)
					{
						position++;
					}

					if (position >= enumOrdered.Count)
					{
						enumOrdered.Add(key);
					}
					else
					{
						enumOrdered.Insert(position, key);
					}
				}

				foreach (System.Enum ClassKey in enumOrdered)
				{
					string TranslatedText = (string)TranslationTable[ClassKey];

					// The match must be exact: a text "9600" held for a member yields that
					// member's name. With no match, the input itself is parsed as a member name or
					// number.
					if (TranslatedText == (string)value)
					{
						tmpResult = ClassKey.ToString();
						break;
					}
				}


				try
				{
          value = Enum.Parse(this.PropertyType, tmpResult);
				}
				catch (Exception E)
				{
					SimpleTrace.Error(E.ToString());
         // Input that names no member is traced and falls back to the enum value zero.
         value = Enum.Parse(this.PropertyType, "0");
				}
			}
			return value;
		}


		protected override void Initialize(Type AType, object value, object data)
		{
			if (data == null)
			{
          // The default texts run in ascending rate order, from 2400 to 115200.
          data = new string[7] {BAUD2400,BAUD4800,BAUD9600,BAUD19200,BAUD38400,BAUD57600,BAUD115200};
			}

			base.Initialize(AType, value, data);
		}

	}
}
