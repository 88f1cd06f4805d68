/*
 * Supplies parity choices, with texts loaded from VisualRes once per type, and converts a chosen
 * text back into a member of the edited enum type. The texts are used only when Initialize
 * receives no choice list.
 */
using System;
using System.Collections;
using System.Resources;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.M4M
{
	public class EditorDescriptorParity : EditorDescriptorEnum
	{
		static EditorDescriptorParity()
		{
			EditorDescriptorParity.InitStaticStrings();
		}
		
		private static void InitStaticStrings()
		{
			ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes",ResUtil.GetAssembly());
			// Each call may replace the field's default, which is NONE, EVEN or ODD, with the
			// resource text.
			ResXHelper.GetString(rm,"PARITY_NONE",ref PARITY_NONE);
			ResXHelper.GetString(rm,"PARITY_EVEN",ref PARITY_EVEN);
			ResXHelper.GetString(rm,"PARITY_ODD",ref PARITY_ODD);
		}

		private static string PARITY_NONE = "NONE";
		private static string PARITY_EVEN = "EVEN";
		private static string PARITY_ODD = "ODD";		
		
		protected override object ConvertValue(object value)
		{
			if (value == null)
				return null;
			if(!(value is string))
				return value;

			// Without a TranslationTable, the string itself is returned rather than an enum value.
			if(this.TranslationTable != null)
			{
				string actName = (string)value;
				// Keys are sorted so that longer translated texts come first, for the lookup
				// below.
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
					// For example, if the table maps a member to the text of PARITY_EVEN and the
					// user picks that text, actName becomes that member's name.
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
					// A failed parse is traced as an error, and the member with numeric value zero
					// takes its place.
					value = Enum.Parse(this.PropertyType, "0");
				}
			}
			return value;
		}
		
		protected override void Initialize(Type AType, object value, object data)
		{
			// Three defaults, in the order none, even, odd.
			if (data == null)
				data = new string[] { EditorDescriptorParity.PARITY_NONE, 
					EditorDescriptorParity.PARITY_EVEN, 
					EditorDescriptorParity.PARITY_ODD };
			base.Initialize(AType, value, data);
		}		
	}
}
