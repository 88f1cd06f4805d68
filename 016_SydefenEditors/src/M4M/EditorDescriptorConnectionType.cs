/*
 * Offers connection type choices whose texts come from the VisualRes resources, and converts a
 * chosen text back into a member of the edited enum type. The static constructor loads the texts
 * once per type. Initialize uses them when no choice list is given. ConvertValue maps a string
 * through TranslationTable to a member name before parsing it.
 */
using System;
using System.Collections;
using System.Resources;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.M4M
{
	public class EditorDescriptorConnectionType : EditorDescriptorEnum
	{
		static EditorDescriptorConnectionType()
		{
			EditorDescriptorConnectionType.InitStaticStrings();
		}
		
		private static void InitStaticStrings()
		{
			// Static field initializers run before this constructor body, so each field already
			// holds its default text when it is passed by reference for the resource entry to
			// replace.
			ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes",ResUtil.GetAssembly());
			ResXHelper.GetString(rm,"M4M_Type_RTU",ref Type_RTU);
			ResXHelper.GetString(rm,"M4M_Type_TCP",ref Type_TCP);
			ResXHelper.GetString(rm,"M4M_Type_TCP_RTU",ref Type_TCP_RTU);
			ResXHelper.GetString(rm,"M4M_Type_UDP",ref Type_UDP);

		}
		
		private static string Type_RTU = "Type_RTU";
		private static string Type_TCP = "Type_TCP";
		private static string Type_TCP_RTU = "Type_TCP_RTU";
		private static string Type_UDP = "Type_UDP";		
		
		/// <summary>
		/// Translation applies only to strings and only while TranslationTable is set. Null yields
		/// null, and any other value is returned untouched.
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
				// Keys are ordered longest translated text first, and a later key goes ahead of
				// earlier ones of equal length. This order decides which key wins when several
				// share the same text.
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
					// The match is exact and case-sensitive. Without a match, actName keeps the
					// input text, which Enum.Parse then tries as a member name.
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
					// Parsing "0" yields the member whose numeric value is zero.
					value = Enum.Parse(this.PropertyType, "0");
				}
			}
			return value;
		}
		
		protected override void Initialize(Type AType, object value, object data)
		{
			// Four defaults, in the order RTU, TCP, TCP_RTU, UDP.
			if (data == null)
				data = new string[] { EditorDescriptorConnectionType.Type_RTU, 
					EditorDescriptorConnectionType.Type_TCP, 
					EditorDescriptorConnectionType.Type_TCP_RTU, 
					EditorDescriptorConnectionType.Type_UDP };
			base.Initialize(AType, value, data);
		}		
	}
}
