/*
 * Provides an enum editor for the mail output format. Its two display texts are loaded once from
 * the VisualRes resources by the static constructor. Initialize passes these texts as data when
 * the caller gives none. ConvertValue turns a chosen display text back into the enum member
 * through TranslationTable.
 */
using System;
using System.Collections;
using Sydefen.Definitions;
using System.Resources;
using Sydefen.UI;

namespace Sydefen.Editors.EMailer
{
	public class EMailerOutputFormatEditorDescriptor : EditorDescriptorEnum
	{
		/// <summary>
		/// Both texts start empty and are filled by ResXHelper.GetString through ref.
		/// </summary>
		static string XML = "";
		static string PLAIN_BODY = "";
		static EMailerOutputFormatEditorDescriptor()
		{
			InitStaticStrings();
		}
		static void InitStaticStrings()
		{
			ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());

			ResXHelper.GetString(rm, "MAILER_OUTPUT_FORMAT_XML", ref XML);
			ResXHelper.GetString(rm, "MAILER_OUTPUT_FORMAT_PLAIN_BODY", ref PLAIN_BODY);

		}

		#region Funktionen
		/// <summary>
		/// Null is returned as null and non-strings pass through unchanged. A string is only
		/// translated when TranslationTable exists.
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
				string strValue = (string)value;

				//the values are sorted descending by the length of the string.
				ArrayList sortedKeys = new ArrayList();
				// Insertion sort by text length, longest first. For lengths 3 then 10, the first
				// key gives [3], and the 10 is inserted at index 0, giving [10, 3]. A key whose
				// text has the same length is inserted before the existing one.
				foreach (Enum FKey in Enum.GetValues(PropertyType))
				{
					int idx = 0;
					while ((idx < sortedKeys.Count)
						&&
						(((string)TranslationTable[sortedKeys[idx]]).Length > ((string)TranslationTable[FKey]).Length)
						)
					{
						idx++;
					}

					if (idx >= sortedKeys.Count)
					{
						sortedKeys.Add(FKey);
					}
					else
					{
						sortedKeys.Insert(idx, FKey);
					}
				}

				// The match is exact, so the order matters only when two members share the same
				// text, and then the later member wins.
				foreach (Enum FKey in sortedKeys)
				{
					string str = (string)TranslationTable[FKey];
					if (str == (string)value)
					{
						strValue = FKey.ToString();
						break;
					}
				}
				try
				{
					value = Enum.Parse(PropertyType, strValue);
				}
				catch (Exception e)
				{
					SimpleTrace.Error(e.ToString());
					// If nothing matched, the input itself is parsed as a member name or number.
					// If that fails too, the value-zero member is used.
					value = Enum.Parse(PropertyType, "0");
				}

			}
			return value;
		}

		protected override void Initialize(Type AType, object value, object data)
		{
			if (data == null)
			{
				data = new string[] { XML, PLAIN_BODY };
			}
			base.Initialize(AType, value, data);
		}

		#endregion

	}
}
