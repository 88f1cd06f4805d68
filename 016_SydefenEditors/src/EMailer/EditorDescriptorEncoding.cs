/*
 * Provides an enum editor for a text encoding choice with eight localized display texts. The
 * static constructor reads the texts once from the VisualRes resources. Initialize hands them to
 * the base when no data is given, and ConvertValue resolves a chosen display text back to its enum
 * member through TranslationTable. When text lookup fails, a value-zero fallback applies.
 */
using System;
using System.Collections;
using Sydefen.Definitions;
using System.Resources;
using Sydefen.UI;

namespace Sydefen.Editors.EMailer
{
	public class EditorDescriptorEncoding : EditorDescriptorEnum
	{
		/// <summary>
		/// Unlike the other descriptors, each field starts out holding its own resource key rather
		/// than an empty string before GetString is called with it.
		/// </summary>
		static string ENCODING_UTF8 = "ENCODING_UTF8";
		static string ENCODING_UTF7 = "ENCODING_UTF7";
		static string ENCODING_UTF32 = "ENCODING_UTF32";
		static string ENCODING_Unicode = "ENCODING_Unicode";
		static string ENCODING_Default = "ENCODING_Default";
		static string ENCODING_BigEndianUnicode = "ENCODING_BigEndianUnicode";
		static string ENCODING_Ascii = "ENCODING_Ascii";
		static string ENCODING_8859_1 = "ENCODING_8859_1";
		
		static EditorDescriptorEncoding()
		{
			InitStaticStrings();
		}
		
		static void InitStaticStrings()
		{
			ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
			
			ResXHelper.GetString(rm, "ENCODING_UTF8", ref ENCODING_UTF8);
			ResXHelper.GetString(rm, "ENCODING_UTF7", ref ENCODING_UTF7);
			ResXHelper.GetString(rm, "ENCODING_UTF32", ref ENCODING_UTF32);
			ResXHelper.GetString(rm, "ENCODING_Unicode", ref ENCODING_Unicode);
			ResXHelper.GetString(rm, "ENCODING_Default", ref ENCODING_Default);
			ResXHelper.GetString(rm, "ENCODING_BigEndianUnicode", ref ENCODING_BigEndianUnicode);
			ResXHelper.GetString(rm, "ENCODING_Ascii", ref ENCODING_Ascii);
			ResXHelper.GetString(rm, "ENCODING_8859_1", ref ENCODING_8859_1);
			
		}
		
		#region Funktionen
		/// <summary>
		/// Returns null for null and passes non-strings through. Strings are translated only when
		/// TranslationTable is present.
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
				// Orders the members by display-text length, longest first, using insertion.
				// Lengths 4, 9, 4 give [4], then [9, 4], then [9, 4, 4], with each equal-length
				// key placed ahead of those already there.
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

				// An exact text match replaces the input with the member name. Because equality is
				// required, the sort only affects members sharing one text, where the later member
				// is found first.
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
					// If no text matched, the raw input is parsed as a member name or numeric
					// value.
					value = Enum.Parse(PropertyType, strValue);
				}
				catch (Exception e)
				{
					SimpleTrace.Error(e.ToString());
					// If that parse throws, the error is logged and the member with value zero is
					// used.
					value = Enum.Parse(PropertyType, "0");
				}

			}
			return value;
		}

		protected override void Initialize(Type AType, object value, object data)
		{
			if (data == null)
			{
				// The eight texts are passed in this order only when the caller supplied no data.
				data = new string[] { ENCODING_UTF8, ENCODING_UTF7, ENCODING_UTF32, ENCODING_Unicode, ENCODING_Default, ENCODING_BigEndianUnicode, ENCODING_Ascii, ENCODING_8859_1 };
			}
			base.Initialize(AType, value, data);
		}

		#endregion

	}
}
