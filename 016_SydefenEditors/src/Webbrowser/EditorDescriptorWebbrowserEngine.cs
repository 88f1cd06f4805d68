/*
 * Provides an enum editor for choosing the web browser engine, with localized display names for
 * Internet Explorer and Chrome. The static constructor replaces the built-in default names with
 * resource strings when the resources contain them. Initialize passes the two names as data when
 * the caller gives none. ConvertValue maps a display string back to an enum value through
 * TranslationTable.
 */
using System;
using System.Collections;
using System.Resources;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Rights;
using Sydefen.Definitions.UserSystem;
using Sydefen.Resources;

namespace Sydefen.Editors.Webbrowser
{
	public class EditorDescriptorWebbrowserEngine : EditorDescriptorEnum
	{
		private static string WEBBROWSER_ENGINE_IE = "InternetExplorer";
		private static string WEBBROWSER_ENGINE_CHROME = "Chrome";
    
		private static void InitStaticStrings()
		{
			ResourceManager hRes = new ResourceManager ("Sydefen.Resources.VisualRes" , ResUtil.GetAssembly() );

			ResXHelper.GetString(hRes, "WEBBROWSER_ENGINE_IE", ref WEBBROWSER_ENGINE_IE );
			ResXHelper.GetString(hRes, "WEBBROWSER_ENGINE_CHROME", ref WEBBROWSER_ENGINE_CHROME );

		}

		static EditorDescriptorWebbrowserEngine()
		{
			InitStaticStrings();
		}

		protected override object ConvertValue (object value)
		{
			if (value == null)
				return null;
            
			// Values that are not strings pass through unchanged; only display text is translated
			// back.
			if (!(value is string))
				return value;

			if (TranslationTable != null)
			{
				string szEnumValueName = (string)value;

				//Sortierung nach längstem Wort
				ArrayList hSortList = new ArrayList();
				// Enum values are insertion-sorted so that the longest translation comes first. A
				// value goes before the first entry whose text is not longer, so texts of length 6
				// and 16 end up ordered 16 then 6, and among equal lengths the later enum value
				// comes first.
				foreach (Enum eval in Enum.GetValues(PropertyType))
				{
					int i = 0;
					while (i < hSortList.Count && ((string)TranslationTable[hSortList[i]]).Length > ((string)TranslationTable[eval]).Length)
						i++;
            
					if (i >= hSortList.Count)
						hSortList.Add(eval);
					else
						hSortList.Insert(i, eval);
				}

				foreach (Enum eue  in hSortList)
				{
					string str = (string)TranslationTable[eue];
					// Matching needs exact equality. If nothing matches, szEnumValueName stays the
					// original string, so Enum.Parse tries it as a member name or number.
					if (str == (string)value)
					{
						szEnumValueName = eue.ToString();
						break;
					}
				}
        
				try
				{
					value = Enum.Parse( PropertyType, szEnumValueName );
				}
				catch (Exception e)
				{
                    SimpleTrace.Error(e.ToString());
					// A failed parse is traced, and the value falls back to the enum member whose
					// value is 0.
					value = Enum.Parse( PropertyType, "0" );
	        
				}
			}

			return value;
		}

		protected override void Initialize( Type AType, object value, object data )
		{
			if (data == null)
			{
				// IE comes first and Chrome second in the data passed to the base descriptor.
				data = new string[]
					   {WEBBROWSER_ENGINE_IE, WEBBROWSER_ENGINE_CHROME};
			}

			base.Initialize(AType, value, data);
		}

	}
}
