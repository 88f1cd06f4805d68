/*
 * Offers the three channel-mapping choices as display texts and turns a chosen text back into a
 * value of the edited enum type. The static constructor sets the texts once per type, Initialize
 * passes them to the base class when no data is given, and ConvertValue maps a text back to its
 * enum value.
 */
using System;
using System.Text;
using System.Collections;
using System.Resources;
using Sydefen.Definitions;
using Sydefen.Resources;
using Sydefen.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Espa444
{
	public class EditorDescriptorChannelMapping : EditorDescriptorEnum
	{
		#region member resources:
		private static string MapByChannelNumberInRecipient;
		private static string MapByChannelNameInMessage;
		private static string MapByCodeGgMmmCoding;

		/// <summary>
		/// Reads each text by key from the VisualRes resource set; every field goes in by ref, so
		/// the literal assigned in the static constructor is what the helper starts from.
		/// </summary>
		private static void InitStaticStrings()
		{
			ResourceManager VisualRes = new ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
			ResXHelper.GetString(VisualRes, "EspaMapByRecipient", ref MapByChannelNumberInRecipient);
			ResXHelper.GetString(VisualRes, "EspaMapByMessage", ref MapByChannelNameInMessage);
			ResXHelper.GetString(VisualRes, "EspaMapByCodeGgMmmCoding", ref MapByCodeGgMmmCoding);
		}
		#endregion

		#region constructors
		static EditorDescriptorChannelMapping()
		{
			MapByChannelNumberInRecipient = "ByRecipient";
			MapByChannelNameInMessage = "ByMessage";
			MapByCodeGgMmmCoding = "IFAMCoding";
			InitStaticStrings();
		}
		#endregion

		/// <summary>
		/// A string is compared with the translation texts, taken longest first, and the matching
		/// enum name is parsed; a string with no match is parsed as it stands, such as an enum
		/// name.
		/// </summary>
		protected override object ConvertValue(object value)
		{
			if (value == null)
				return null;
			if (!(value is string))
				return value;

			if (TranslationTable != null)
			{
				string textValue = (string)value;
				ArrayList sortedKeys = new ArrayList();
				foreach (Enum aValue in Enum.GetValues(this.PropertyType)) // sort entries by descending text length
				{
					int sortedPos;
					for (sortedPos = 0; (sortedPos < sortedKeys.Count) && (((string)TranslationTable[sortedKeys[sortedPos]]).Length > ((string)TranslationTable[aValue]).Length); sortedPos++);
					if (sortedPos >= sortedKeys.Count)
						sortedKeys.Add(aValue);
					else
						sortedKeys.Insert(sortedPos, aValue);
				}
				foreach (Enum aValue in sortedKeys)
				{
					string transText = (string)TranslationTable[aValue];
					if (transText == (string)value)
					{
						textValue = aValue.ToString();
						break;
					}
				}
				try
				{
					value = Enum.Parse(this.PropertyType, textValue);
				}
				catch (Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
					// A failed parse is logged, and the numeric string "0" gives the enum value
					// numbered zero instead of an exception.
					value = Enum.Parse(this.PropertyType, "0");
				}
			}
			return value;
		}
		protected override void Initialize(Type AType, object value, object data)
		{
			// Texts are supplied only when the caller gives no data, and always in this fixed
			// order.
			if (data == null)
				data = new string[] { MapByChannelNumberInRecipient, MapByChannelNameInMessage, MapByCodeGgMmmCoding };
			base.Initialize(AType, value, data);
		}
	}
}
