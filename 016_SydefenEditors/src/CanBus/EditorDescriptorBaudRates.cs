/*
 * Provides an enum editor whose display strings for CAN baud rates start as plain numbers and are
 * then looked up as localized resources. Initialize passes these strings as the editor data when
 * the caller gives none. ConvertValue turns the shown text back into a value of the edited enum
 * type.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.CanBus
{
	/// <summary>
	/// Editor descriptor for selecting a CAN baud rate.
	/// </summary>
	public class EditorDescriptorBaudRates : EditorDescriptorEnum
	{
		#region Strings for Translating
		static string BAUD10;
		static string BAUD20;
		static string BAUD50;
		static string BAUD125;
		static string BAUD250;
		static string BAUD500;
		static string BAUD1000;

		static void InitStaticStrings()
		{
			System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
			ResXHelper.GetString(resManager, "CAN_BAUD_RATE_10", ref BAUD10);
			ResXHelper.GetString(resManager, "CAN_BAUD_RATE_20", ref BAUD20);
			ResXHelper.GetString(resManager, "CAN_BAUD_RATE_50", ref BAUD50);
			ResXHelper.GetString(resManager, "CAN_BAUD_RATE_125", ref BAUD125);
			ResXHelper.GetString(resManager, "CAN_BAUD_RATE_250", ref BAUD250);
			ResXHelper.GetString(resManager, "CAN_BAUD_RATE_500", ref BAUD500);
			ResXHelper.GetString(resManager, "CAN_BAUD_RATE_1000", ref BAUD1000);
		}
		#endregion

		static EditorDescriptorBaudRates()
		{
			#region Initialize Strings for Translating
			// Defaults are set before InitStaticStrings so each field already holds a value when
			// the resource lookup receives it by ref.
			BAUD10 = "10";
			BAUD20 = "20";
			BAUD50 = "50";
			BAUD125 = "125";
			BAUD250 = "250";
			BAUD500 = "500";
			BAUD1000 = "1000";
			#endregion
			InitStaticStrings();
		}

		protected override object ConvertValue(object value)
		{
			if (value == null)
			{
				return null;
			}

			// Non-string values are returned as they are, and strings pass through unchanged when
			// there is no TranslationTable.
			if (!(value is string))
			{
				return value;
			}

			if (TranslationTable != null)
			{
				string valueToParse = (string)value;
				// Build up sorted Array for FormatStrings
				System.Collections.ArrayList sortedValues = new System.Collections.ArrayList();
				foreach (Enum val in System.Enum.GetValues(PropertyType))
				{
					int idx = 0;
					// Insertion sort by descending display-string length: for "10", "1000", "125"
					// the list grows [10], then [1000, 10], then [1000, 125, 10].
					while (idx < sortedValues.Count &&
						((string)TranslationTable[sortedValues[idx]]).Length > ((string)TranslationTable[val]).Length)
					{
						idx++;
					}
					if (idx >= sortedValues.Count)
					{
						sortedValues.Add(val);
					}
					else
					{
						sortedValues.Insert(idx, val);
					}
				}
				// Run through sorted array to find matching string format
				foreach (Enum val in sortedValues)
				{
					string format = (string)TranslationTable[val];
					// Exact, case-sensitive match; with no match valueToParse stays the raw text,
					// so Enum.Parse can still accept a member name or a number.
					if (format == (string)value)
					{
						valueToParse = val.ToString();
						break;
					}
				}
				// Try to convert to Enum Type
				try
				{
					value = System.Enum.Parse(PropertyType, valueToParse);
				}
				catch (Exception ex)
				{
					// should not be possible because the editor is locked,
					// if the user entered wrong data, but if...
					SimpleTrace.Error(ex.ToString());
					// Enum.Parse accepts a numeric string, so this yields the enum value whose
					// underlying number is 0.
					value = System.Enum.Parse(PropertyType, "0");
				}
			}

			return value;
		}

		protected override void Initialize(Type AType, object value, object data)
		{
			if (data == null)
			{
				// The seven display strings are passed in ascending baud order.
				data = new string[] { BAUD10, BAUD20, BAUD50, BAUD125, BAUD250, BAUD500, BAUD1000 };
			}
			base.Initialize(AType, value, data);
		}
	}
}
