/*
 * Offers stop-bit choices, with default texts "none", "1", "1.5" and "2" that the resources may
 * replace, and turns a chosen text back into the edited enum type. ConvertValue works from the
 * base class's TranslationTable, and Initialize supplies the four texts when no data is given.
 */
using System;
using System.Collections;
using System.Text;
using System.Resources;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.Espa444
{
	public class EditorDescriptorStopBits : EditorDescriptorEnum
	{
		#region member resources:
		private static string StopBitsNone;
		private static string StopBitsOne;
		private static string StopBitsOnePointFive;
		private static string StopBitsTwo;

		private static void InitStaticStrings()
		{
			ResourceManager VisualRes = new ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
			ResXHelper.GetString(VisualRes, "STOP_BITS_NONE", ref StopBitsNone);
			ResXHelper.GetString(VisualRes, "STOP_BITS_One", ref StopBitsOne);
			ResXHelper.GetString(VisualRes, "STOP_BITS_OnePointFive", ref StopBitsOnePointFive);
			ResXHelper.GetString(VisualRes, "STOP_BITS_Two", ref StopBitsTwo);
		}
		#endregion

		#region constructors
		/// <summary>
		/// The literals are written before InitStaticStrings runs, so the resource helper always
		/// receives an assigned field.
		/// </summary>
		static EditorDescriptorStopBits()
		{
			StopBitsNone = "none";
			StopBitsOne = "1";
			StopBitsOnePointFive = "1.5";
			StopBitsTwo = "2";
			InitStaticStrings();
		}
		#endregion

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
					// For texts "none", "1", "1.5" and "2", visited in that order, the list
					// becomes none, 1.5, 2, 1. Longer texts come first, and among equal lengths
					// the later value goes ahead.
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
					// textValue is the matched enum name, or the unchanged input when nothing
					// matched, such as an enum name typed directly.
					value = Enum.Parse(this.PropertyType, textValue);
				}
				catch (Exception ex)
				{
					// Parse failures are only traced; the caller receives the zero-valued member
					// rather than an exception.
					SimpleTrace.Error(ex.ToString());
					value = Enum.Parse(this.PropertyType, "0");
				}
			}
			return value;
		}
		protected override void Initialize(Type AType, object value, object data)
		{
			if (data == null)
				data = new string[] { StopBitsNone, StopBitsOne, StopBitsOnePointFive, StopBitsTwo};
			base.Initialize(AType, value, data);
		}
	}
}
