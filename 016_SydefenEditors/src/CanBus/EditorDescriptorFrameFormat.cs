using System;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.CanBus
{
	/// <summary>
	/// Editor descriptor for selecting a CAN frame format.
	/// </summary>
	public class EditorDescriptorFrameFormat : EditorDescriptorEnum
	{
		#region Strings for Translating
		/// <summary>
		/// Display labels for the frame formats; translated labels replace these defaults when the
		/// resources provide them.
		/// </summary>
		static string Standard;
		static string Extended;

		static void InitStaticStrings()
		{
			System.Resources.ResourceManager resManager = new System.Resources.ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());
			ResXHelper.GetString(resManager, "CAN_FRAMEFORMAT_STANDARD", ref Standard);
			ResXHelper.GetString(resManager, "CAN_FRAMEFORMAT_EXTENDED", ref Extended);
		}
		#endregion
		static EditorDescriptorFrameFormat()
		{
			#region Initialize Strings for Translating
			Standard = "Standard";
			Extended = "Extended";
			#endregion
			InitStaticStrings();
		}

		/// <summary>
		/// Turns a displayed label back into the frame format enum; values that are not strings are
		/// returned unchanged.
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
				string valueToParse = (string)value;
				// Build up sorted Array for FormatStrings
				System.Collections.ArrayList sortedValues = new System.Collections.ArrayList();
				// Orders the values by label length, longest first, before the exact-match search.
				foreach (Enum val in System.Enum.GetValues(PropertyType))
				{
					int idx = 0;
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
					// A string matching no label or enum name becomes the enum value 0, and the
					// error is traced.
					value = System.Enum.Parse(PropertyType, "0");
				}
			}

			return value;
		}

		protected override void Initialize(Type AType, object value, object data)
		{
			if (data == null)
			{
				// The order Standard, Extended is assumed to match the enum declaration.
				data = new string[] { Standard, Extended };
			}
			base.Initialize(AType, value, data);
		}

	}
}
