/*
 * Provides an enum editor for the mail send trigger. The static constructor loads its four display
 * texts from the VisualRes resources a single time. Initialize supplies these texts as data when
 * none is given, and ConvertValue maps a selected text back to its enum member by way of
 * TranslationTable.
 */
using System;
using System.Collections;
using Sydefen.Definitions;
using System.Resources;
using Sydefen.UI;

namespace Sydefen.Editors.EMailer
{
	public class EMailerSendTriggerEditorDescriptor : EditorDescriptorEnum
	{
		/// <summary>
		/// All four texts start empty and receive their resource text through ResXHelper.GetString
		/// by ref.
		/// </summary>
		static string SEND_IMMEDIATLY = "";
		static string SEND_IF_ON_REVEIVED = "";
		static string SEND_IF_OFF_REVEIVED = "";
		static string SEND_IF_ON_OR_OFF_REVEIVED = "";
		static EMailerSendTriggerEditorDescriptor()
		{
			InitStaticStrings();
		}
		static void InitStaticStrings()
		{
			ResourceManager rm = new ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());

			ResXHelper.GetString(rm, "SEND_IMMEDIATLY", ref SEND_IMMEDIATLY);
			ResXHelper.GetString(rm, "SEND_IF_ON_REVEIVED", ref SEND_IF_ON_REVEIVED);
			ResXHelper.GetString(rm, "SEND_IF_OFF_REVEIVED", ref SEND_IF_OFF_REVEIVED);
			ResXHelper.GetString(rm, "SEND_IF_ON_OR_OFF_REVEIVED", ref SEND_IF_ON_OR_OFF_REVEIVED);
		}

		#region Funktionen
		/// <summary>
		/// Null stays null, non-string values are returned as they are, and strings are converted
		/// only if TranslationTable is set.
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
				// Builds the key list ordered by text length, descending, by insertion. Lengths 5,
				// 12, 5 arrive as [5], then [12, 5], then [12, 5, 5], with the newer 5 placed
				// before the older one.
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

				// Texts are compared for exact equality, so the ordering only decides between
				// members with identical texts, favouring the later member.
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
					// When no text matches and the string is not a member name or number either,
					// the error is logged and the member with value zero is chosen.
					value = Enum.Parse(PropertyType, "0");
				}

			}
			return value;
		}

		/// <summary>
		/// Without caller data, the four localized texts are handed to the base in this order.
		/// </summary>
		protected override void Initialize(Type AType, object value, object data)
		{
			if (data == null)
			{
				data = new string[] { SEND_IMMEDIATLY, SEND_IF_ON_REVEIVED, SEND_IF_OFF_REVEIVED, SEND_IF_ON_OR_OFF_REVEIVED };
			}
			base.Initialize(AType, value, data);
		}

		#endregion

	}
}
