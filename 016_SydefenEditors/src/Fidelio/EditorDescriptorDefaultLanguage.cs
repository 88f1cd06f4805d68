/*
 * Offers six languages as the default choices of an enum editor and turns a chosen display text
 * back into a value of the edited enum type. The static constructor sets the texts, Initialize
 * passes them to the base when no list is given, and ConvertValue matches texts against the base's
 * TranslationTable.
 */
using System;
using System.Text;

using Sydefen.Definitions;

namespace Sydefen.Editors.Fidelio
{
	public class EditorDescriptorDefaultLanguage : EditorDescriptorEnum
	{
		#region "Public Strings"

		private static string ENGLISH;
		private static string FRENCH;
		private static string GERMAN;
		private static string ITALIAN;
		private static string SPANISH;
		private static string JAPANESE;

		#endregion

		#region "Big5 Variables"
		private static void InitStaticStrings()
		{
			System.Resources.ResourceManager MyResource = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
			ResXHelper.GetString(MyResource, "FIDELIO_LANG_ENGLISH", ref ENGLISH);
			ResXHelper.GetString(MyResource, "FIDELIO_LANG_FRENCH", ref FRENCH);
			ResXHelper.GetString(MyResource, "FIDELIO_LANG_GERMAN", ref GERMAN);
			ResXHelper.GetString(MyResource, "FIDELIO_LANG_ITALIAN", ref ITALIAN);
			ResXHelper.GetString(MyResource, "FIDELIO_LANG_SPANISH", ref SPANISH);
			ResXHelper.GetString(MyResource, "FIDELIO_LANG_JAPANESE", ref JAPANESE);
		}
		#endregion

		/// <summary>
		/// initialisiert statische Mehrspachen Werte
		/// </summary>
		static EditorDescriptorDefaultLanguage()
		{
			// Fixed English texts are set first, so any field the resource lookup below leaves
			// untouched still holds a usable text.
			ENGLISH = "English";
			FRENCH = "French";
			GERMAN = "German";
			ITALIAN = "Italian";
			SPANISH = "Spanish";
			JAPANESE = "Japanese";

			InitStaticStrings();
		}

		/// <summary>
		/// konvertiert den Wert
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		protected override object ConvertValue(object value)
		{
			if (value == null)
			{
				return null;
			}

			if ((value is string) == false)
			{
				return value;
			}

			// Without a translation table, the string is returned unchanged.
			if (this.TranslationTable != null)
			{
				String ForText = value as String;
				System.Collections.ArrayList AllValues = new System.Collections.ArrayList();
				foreach (Enum AllValue in Enum.GetValues(this.PropertyType))
				{
					Int32 I;
					// Insertion sort by descending length of the translated text. The scan stops
					// at the first entry that is not longer, so entries of equal length end up in
					// reverse enum order: texts of 5, 7 and 5 characters give the order 7, second
					// 5, first 5.
					for (I = 0; (I < AllValues.Count) && ((String)this.TranslationTable[AllValues[I]]).Length > ((String)this.TranslationTable[AllValue]).Length; I++)
					{
					}
					if (I >= AllValues.Count)
					{
						AllValues.Add(AllValue);
					}
					else
					{
						AllValues.Insert(I, AllValue);
					}
				}
				foreach (Enum I in AllValues)
				{
					String txt = (String)this.TranslationTable[I];
					// The first exact, case-sensitive match wins and its member name replaces the
					// text. With no match, the raw text goes to Enum.Parse, which accepts names or
					// numbers.
					if (txt == (String)value)
					{
						ForText = I.ToString();
						break;
					}
				}
				try
				{
					value = Enum.Parse(this.PropertyType, ForText);
				}
				catch (Exception Err)
				{
					SimpleTrace.Error(Err.ToString());
					// Text that fails to parse falls back to the enum's zero value.
					value = Enum.Parse(this.PropertyType, "0");
				}
			}
			return value;
		}

		/// <summary>
		/// Serielle Daten von Strings konvertieren
		/// </summary>
		/// <param name="AType"></param>
		/// <param name="value"></param>
		/// <param name="data"></param>
		protected override void Initialize(Type AType, object value, object data)
		{
			if (data == null)
			{
				data = new String[] { ENGLISH, FRENCH, GERMAN, ITALIAN, SPANISH, JAPANESE };
			}

			base.Initialize(AType, value, data);
		}
	}
}
