/*
 * Lists the parity choices, NONE, EVEN and ODD unless the resources give other texts, and maps a
 * chosen text back to a value of the edited enum type.
 */
using System;
using System.Collections;
using System.Text;
using System.Resources;
using Sydefen.Definitions;
using Sydefen.Resources;

namespace Sydefen.Editors.Espa444
{
	public class EditorDescriptorParity : EditorDescriptorEnum
	{
		#region member resources:
		private static string PARITY_NONE;
		private static string PARITY_EVEN;
		private static string PARITY_ODD;

		/// <summary>
		/// Reads the keys PARITY_NONE, PARITY_EVEN and PARITY_ODD from the VisualRes set in the
		/// resources assembly, handing each field by ref with its literal already in place.
		/// </summary>
		private static void InitStaticStrings()
		{
			ResourceManager VisualRes = new ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
			ResXHelper.GetString(VisualRes, "PARITY_NONE", ref PARITY_NONE);
			ResXHelper.GetString(VisualRes, "PARITY_EVEN", ref PARITY_EVEN);
			ResXHelper.GetString(VisualRes, "PARITY_ODD", ref PARITY_ODD);
		}
		#endregion

		#region constructors
		/// <summary>
		/// Runs once per type before first use, so every instance shares the same texts.
		/// </summary>
		static EditorDescriptorParity()
		{
			PARITY_NONE = "NONE";
			PARITY_EVEN = "EVEN";
			PARITY_ODD = "ODD";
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
					for (sortedPos = 0; (sortedPos < sortedKeys.Count) && (((string)TranslationTable[sortedKeys[sortedPos]]).Length > ((string)TranslationTable[aValue]).Length); sortedPos++);
					if (sortedPos >= sortedKeys.Count)
						sortedKeys.Add(aValue);
					else
						sortedKeys.Insert(sortedPos, aValue);
				}
				// Only an exact, case-sensitive match counts, so the length order decides only
				// which value wins when two share identical text. If the table maps a value to
				// "EVEN", the input "EVEN" becomes that value's name.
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
					// This fallback cannot fail, because "0" is numeric: it yields the zero-valued
					// member, even when no member is defined as zero.
					value = Enum.Parse(this.PropertyType, "0");
				}
			}
			return value;
		}
		protected override void Initialize(Type AType, object value, object data)
		{
			// Data given by the caller takes precedence; otherwise the three parity texts are
			// passed in this order.
			if (data == null)
				data = new string[] { PARITY_NONE, PARITY_EVEN, PARITY_ODD};
			base.Initialize(AType, value, data);
		}
	}
}
