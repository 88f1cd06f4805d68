/*
 * Shows the data-bit choices 5 to 8 as texts and converts a chosen text back into the edited enum
 * type. Unlike the other descriptors, its texts stay plain literals, because InitStaticStrings
 * loads nothing.
 */
using System;
using System.Collections;
using Sydefen.Definitions;

namespace Sydefen.Editors.Espa444
{
	public class EditorDescriptorDataBits : EditorDescriptorEnum
	{
		#region member resources:
		private static string DataBits5;
		private static string DataBits6;
		private static string DataBits7;
		private static string DataBits8;

		private static void InitStaticStrings()
		{
		}
		#endregion

		#region constructors
		static EditorDescriptorDataBits()
		{
			DataBits5 = "5";
			DataBits6 = "6";
			DataBits7 = "7";
			DataBits8 = "8";
			InitStaticStrings();
		}
		#endregion

		/// <summary>
		/// Only strings are converted, and only when a TranslationTable exists; null returns null
		/// and other objects pass through unchanged.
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
					// This is an insertion sort. The scan stops at the first entry whose text is
					// not longer, so a value goes ahead of earlier values of equal length: with
					// four one-character texts, the list ends in the reverse of GetValues order.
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
					// With no matching text the raw input is parsed, and Enum.Parse also accepts a
					// numeric string.
					value = Enum.Parse(this.PropertyType, textValue);
				}
				catch (Exception ex)
				{
					SimpleTrace.Error(ex.ToString());
					value = Enum.Parse(this.PropertyType, "0");
				}
			}
			return value;
		}
		protected override void Initialize(Type AType, object value, object data)
		{
			if (data == null)
				data = new string[] { DataBits5, DataBits6, DataBits7, DataBits8 };
			base.Initialize(AType, value, data);
		}
	}
}
