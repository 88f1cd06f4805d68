/*
 * Edits a two-member side-direction enum through translated labels. The static constructor sets
 * default texts and then reads resource overrides. Initialize supplies those labels when no data
 * is given. ConvertValue maps a displayed label back to an enum member and falls back to parsing
 * the text itself.
 */
using System;
using System.Collections;

using Sydefen.Definitions;
using Sydefen.Definitions.ChartDefinition;

using Sydefen.Resources;

namespace Sydefen.Editors
{
	/// <summary>
	/// Summary description for EditorDescriptorSideDirectionEnum.
	/// </summary>
	public class EditorDescriptorSideDirectionEnum : EditorDescriptorEnum
	{
		static string EDSD_LEFT_TO_RIGHT;
		static string EDSD_RIGHT_TO_LEFT;

		static private void InitStaticStrings()
		{
			System.Resources.ResourceManager ResMan = new System.Resources.ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", ResUtil.GetAssembly());

			ResXHelper.GetString(ResMan, "EDSD_LEFT_TO_RIGHT", ref EDSD_LEFT_TO_RIGHT);
			ResXHelper.GetString(ResMan, "EDSD_RIGHT_TO_LEFT", ref EDSD_RIGHT_TO_LEFT);
		}

		static EditorDescriptorSideDirectionEnum()
		{
			EDSD_LEFT_TO_RIGHT= "Links";
			EDSD_RIGHT_TO_LEFT = "Rechts";
			
			InitStaticStrings();
		}


		protected override object ConvertValue(object value)
		{
			// Null is returned as null and any non-string value is returned unchanged; without a
			// TranslationTable a string is returned unparsed.
			if (value == null)
				return null;

			if (!(value is string))
				return value;

			if (TranslationTable != null)
			{
				string strSearch = (string)value;

				// Erstelle eine Liste der Werte nach Länge, längste zuerst, da beim Abgleich der Reihe nach gesucht wird
				ArrayList stringsByLength = new ArrayList();
				// This is an insertion sort by label length, longest first: each key goes before
				// the first entry whose label is not longer. With labels of 5 and 6 characters,
				// the list ends as [6-char key, 5-char key].
				foreach (Enum enumKey in Enum.GetValues(PropertyType))
				{
					int i = 0;

					for (; i< stringsByLength.Count; i++)
					{
						if (((string)TranslationTable[stringsByLength[i]]).Length > ((string)TranslationTable[enumKey]).Length)
							continue;
							
						break;
					}
					
					if (i >= stringsByLength.Count)
						stringsByLength.Add(enumKey);
					else
						stringsByLength.Insert(i, enumKey);
				}
				
				foreach(Enum enumKey in stringsByLength)
				{
					string firstParamValue = (string) TranslationTable[enumKey];

					// Only an exact, case-sensitive match swaps the label for the member name;
					// otherwise the raw text is parsed as a member name or number.
					if (firstParamValue == (string)value)
					{
						strSearch = enumKey.ToString();
						break;
					}
				}
				
				try
				{
					value = Enum.Parse(PropertyType, strSearch);
				}
				catch (Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
					// Parsing "0" succeeds as a numeric string and yields the value whose
					// underlying number is zero.
					value = Enum.Parse(PropertyType, "0");
				}
			}

			return value;
		}


		protected override void Initialize(System.Type AType,object value,object data)
		{
			if (data == null)
			{
				data = new string[] {EDSD_LEFT_TO_RIGHT,EDSD_RIGHT_TO_LEFT};
			}
			base.Initialize(AType,value, data );
		}
	}
}
