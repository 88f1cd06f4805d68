/*
 * Enum editor descriptor for a DMX connection direction with two fixed display texts. Initialize
 * supplies them as default data. ConvertValue turns a display text back into an enum value using
 * the same longest-first lookup, member-name fallthrough and zero-value fallback as the button
 * output descriptor.
 */
namespace Sydefen.Editors
{
  using System;
  using System.Collections;
  using System.Windows.Forms;
  using Sydefen.Definitions;

  public class EditorDescriptorDmxConnectionDirection : EditorDescriptorEnum
	{
		private static string USB = "Enttec Open DMX USB";
		private static string ArtNet = "ArtNet";

		protected override object ConvertValue(object value)
		{
			if (null == value)
				return null;

			if (!(value is string))
				return value;

			if (this.TranslationTable != null)
			{
				//the value is a display value and has to be converted
				string s = (string)value;
				ArrayList al = new ArrayList();
				foreach (Enum en in Enum.GetValues(this.PropertyType))
				{					
					int n = 0;
					while(n<al.Count && ((string)this.TranslationTable[al[n]]).Length>((string)this.TranslationTable[en]).Length)
						n++;

					if(n>=al.Count)
						al.Add(en);
					else
						al.Insert(n, en);
				}

				foreach (Enum en in al)
				{										
					string e = (string)this.TranslationTable[en];

					if (e == (string)value)
					{
						s = en.ToString();
						break;
					}
				}

        // A parse failure is logged and replaced by the enum's zero value.
        try
        {
          value = Enum.Parse(this.PropertyType, s);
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
			// Caller data wins; otherwise the two literal strings, which are not localized, become
			// the display texts.
			if (data == null)
			  data = new string[] { USB, ArtNet };

			base.Initialize(AType, value, data);
		}
	}
}
