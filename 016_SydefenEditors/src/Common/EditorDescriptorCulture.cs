/*
 * Converts a text chosen in a culture selector back into a value of the edited enum type, and
 * supplies two localized culture texts as the default choice data. The texts are read from
 * resources once, when the type is first used. A conversion compares the incoming string with the
 * translation of each enum value and parses the name of the value that matches.
 */
using System;

using Sydefen.Definitions;


namespace Sydefen.Editors.Common
{

	public class EditorDescriptorCulture : EditorDescriptorEnum
    {
		/// <summary>
		/// Each starts out holding its resource key; InitStaticStrings passes both by ref to
		/// ResXHelper, which fills them from the resources.
		/// </summary>
		static	private	string	CULTURE_DE_DE = "CULTURE_DE_DE";
		static	private	string	CULTURE_EN_US = "CULTURE_EN_US";
        static void InitStaticStrings()
        {
            System.Resources.ResourceManager LocRM = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
			ResXHelper.GetString(LocRM, "CULTURE_DE_DE", ref CULTURE_DE_DE);
			ResXHelper.GetString(LocRM, "CULTURE_EN_US", ref CULTURE_EN_US);
        }

        static EditorDescriptorCulture()
        {
            InitStaticStrings();
        }

		protected override object ConvertValue(object value)
		{
			if (value == null)
				return null;
				
			if (!(value is string))
				return value;
				
			if (TranslationTable != null)
			{
				string	tmp = (string)value;
				
				// Um evtl. eine falsche Reihenfolge der Texte in der Combobox auszugleichen
				// ordnen wir im folgenden nach dem Längenkriterium
				System.Collections.ArrayList strTranslations = new System.Collections.ArrayList();
				foreach (Enum enumValue in Enum.GetValues(PropertyType))
				{
					int flop = 0;
					// Insertion sort by translation length, longest first: a value goes in before
					// the first entry whose text is not longer. Texts of lengths 5 (A), 9 (B), 5
					// (C) end up ordered B, C, A.
					while ((flop < strTranslations.Count) && (((string)TranslationTable[strTranslations[flop]]).Length > ((string)TranslationTable[enumValue]).Length))
						flop++;
					if (flop >= strTranslations.Count)
						strTranslations.Add(enumValue);
					else
						strTranslations.Insert(flop, enumValue);
				}
				
				foreach (Enum myKey in strTranslations)
				{
					string	woho = (string)TranslationTable[myKey];
					if (woho == (string)value)
					{
						// With no match, tmp keeps the incoming text, so a string that already
						// names a member still parses.
						tmp = myKey.ToString();
						break;
					}
				}
	
				try
				{
					value = Enum.Parse(PropertyType, tmp);
				}
				catch (Exception theErr)
				{
					SimpleTrace.Error(theErr.ToString());
					// Any text that cannot be parsed ends up as the enum value whose number is
					// zero.
					value = Enum.Parse(PropertyType, "0");
				}
			}
			return value;
		}
		
		protected override void Initialize(Type AType, object value, object data)
		{
			if (data == null)
			    data = new string[]{CULTURE_DE_DE,CULTURE_EN_US};
			base.Initialize(AType, value, data);
		}
    }
}
