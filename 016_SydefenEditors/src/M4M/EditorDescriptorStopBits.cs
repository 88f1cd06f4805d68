/*
 * Offers the stop bit texts "1" and "2" as enum editor choices, and parses a chosen text back into
 * the edited enum type via TranslationTable. The static constructor sets both texts before any
 * instance exists.
 */
using System;
using System.Collections;
using System.Resources;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.M4M
{
	public class EditorDescriptorStopBits : EditorDescriptorEnum
	{
		static EditorDescriptorStopBits()
		{
			EditorDescriptorStopBits.InitStaticStrings();
		}
		
		private static void InitStaticStrings()
		{
			STOP_BITS_1 = "1";
			STOP_BITS_2 = "2";
		}

		private static string STOP_BITS_1;
		private static string STOP_BITS_2;		
		
		protected override object ConvertValue(object value)
		{
			if (value == null)
				return null;
			if(!(value is string))
				return value;

			if(this.TranslationTable != null)
			{
				string actName = (string)value;
				ArrayList sortedKeys = new ArrayList();
				// Each enum value is slotted into sortedKeys ahead of the first key whose
				// translated text is no longer than its own.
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
					// Only an exact text match replaces actName; an unmatched "2" stays "2" and is
					// parsed as a name or number.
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
					// After the error is logged, the value falls back to the member numbered 0.
					value = Enum.Parse(this.PropertyType, "0");
				}
			}
			return value;
		}
		
		protected override void Initialize(Type AType, object value, object data)
		{
			// The list "1", "2" is used only when the caller passes null.
			if (data == null)	//M4M-#002
				data = new string[] { EditorDescriptorStopBits.STOP_BITS_1, 
					EditorDescriptorStopBits.STOP_BITS_2 };
			base.Initialize(AType, value, data);
		}		
	}
}
