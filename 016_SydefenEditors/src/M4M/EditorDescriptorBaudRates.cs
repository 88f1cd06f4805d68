/*
 * Offers a fixed list of baud rate texts as choices for an enum editor, and turns a chosen text
 * back into a value of the edited enum type. The static constructor fills the seven texts once per
 * type. Initialize hands them to the base class when no choice list is given. ConvertValue looks a
 * string up in TranslationTable to find the enum member name, then parses that name.
 */
using System;
using System.Collections;
using System.Resources;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.M4M
{
	public class EditorDescriptorBaudRates : EditorDescriptorEnum
	{
		static EditorDescriptorBaudRates()
		{
			EditorDescriptorBaudRates.InitStaticStrings();
		}
		
		private static void InitStaticStrings()
		{
			BAUD2400 = "2400";
			BAUD4800 = "4800";
			BAUD9600 = "9600";
			BAUD19200 = "19200";
			BAUD38400 = "38400";
			BAUD57600 = "57600";
			BAUD115200 = "115200";
		}
		
		private static string BAUD2400;
		private static string BAUD4800;
		private static string BAUD9600;
		private static string BAUD19200;
		private static string BAUD38400;
		private static string BAUD57600;
		private static string BAUD115200;		

		/// <summary>
		/// Null returns null, and non-string values are returned unchanged. A string is translated
		/// only when TranslationTable is set; otherwise it is returned as is.
		/// </summary>
		protected override object ConvertValue(object value)
		{
			if (value == null)
				return null;
			if(!(value is string))
				return value;

			if(this.TranslationTable != null)
			{
				string actName = (string)value;
				// Insertion sort by descending length of each key's translated text. A new key
				// goes before the first key whose text is not longer than its own.
				ArrayList sortedKeys = new ArrayList();
				foreach (Enum ki in Enum.GetValues(this.PropertyType))
				{
					//Added to workaround that values are in the collection more than once
					int i = 0;
					while (i < sortedKeys.Count && ((string)this.TranslationTable[sortedKeys[i]]).Length 
					       > ((string)this.TranslationTable[ki as object ]).Length)
					{
						i++;
					}
					if (i >= sortedKeys.Count)
						sortedKeys.Add(ki);
					else
						sortedKeys.Insert(i, ki);
				}
				
				foreach (Enum e in sortedKeys)
				{
					string actTranslatedName = (string)this.TranslationTable[e];
					if(actTranslatedName == (string)value)
					{
						actName = e.ToString();
						break;
					}
				}
				
				try
				{
					value = Enum.Parse(this.PropertyType, actName);
				}
				catch(Exception caughtEx)
				{
					SimpleTrace.Error(caughtEx.ToString());
					// Any text Enum.Parse rejects is logged, and the member with numeric value 0
					// is used instead.
					value = Enum.Parse(this.PropertyType, "0");
				}
			}
			return value;
		}
		
		protected override void Initialize(Type AType, object value, object data)
		{
			// A list supplied by the caller is kept as it is; only a null list falls back to the
			// seven rates.
			if (data == null)	//M4M-#002
				data = new string[] { EditorDescriptorBaudRates.BAUD2400, 
					EditorDescriptorBaudRates.BAUD4800, 
					EditorDescriptorBaudRates.BAUD9600, 
					EditorDescriptorBaudRates.BAUD19200, 
					EditorDescriptorBaudRates.BAUD38400,
					EditorDescriptorBaudRates.BAUD57600,
					EditorDescriptorBaudRates.BAUD115200 };
			base.Initialize(AType, value, data);
		}		
	}
}
