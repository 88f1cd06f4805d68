/*
 * Builds the enum editor for the protocol property, with one default display text. The static
 * constructor sets that text and then tries to replace it from the VisualRes resources.
 * ConvertValue maps an edited display string back to an enum member, and Initialize supplies the
 * single text when no data is given.
 */
using System;
using System.Collections;
using System.Resources;
using Sydefen.Definitions;


namespace Sydefen.Editors.EVIS
{
	/// <summary>
	/// Summary description for EditorDescriptorProtocol.
	/// </summary>
	public class EditorDescriptorProtocol : EditorDescriptorEnum
	{
    private static String Protocol_EVIS_FRAME;


    private static void InitStaticStrings()
    {
      ResourceManager Rm = new ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());
      ResXHelper.GetString(Rm, "EVIS.ProtocolEvisFrame", ref Protocol_EVIS_FRAME);
    }

		static EditorDescriptorProtocol()
		{
      // This is assigned before InitStaticStrings because the resource lookup takes the field by
      // ref. The literal is what remains if the lookup leaves the field unchanged.
      Protocol_EVIS_FRAME = "EVIS Frame";
      InitStaticStrings();
		}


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
				string tmpResult = (string)value;
				ArrayList enumOrdered = new ArrayList();

				// Keys are ordered by descending text length. Since the later match needs exact
				// equality, this order only decides which key wins when two keys share the same
				// text.
				foreach (Enum key in Enum.GetValues(this.PropertyType))
				{
					int position = 0;
					while (position < enumOrdered.Count && ((string)TranslationTable[enumOrdered[position]]).Length > ((string)TranslationTable[key]).Length)
					{
						position++;
					}

					if (position >= enumOrdered.Count)
					{
						enumOrdered.Add(key);
					}
					else
					{
						enumOrdered.Insert(position, key);
					}
				}

				foreach (System.Enum ClassKey in enumOrdered)
				{
					string TranslatedText = (string)TranslationTable[ClassKey];

					if (TranslatedText == (string)value)
					{
						tmpResult = ClassKey.ToString();
						break;
					}
				}


				try
				{
          value = Enum.Parse(this.PropertyType, tmpResult);
				}
				catch (Exception E)
				{
					SimpleTrace.Error(E.ToString());
         // A string that cannot be parsed is traced and replaced by the enum value zero.
         value = Enum.Parse(this.PropertyType, "0");
				}
			}
			return value;
		}


		protected override void Initialize(Type AType, object value, object data)
		{
			if (data == null)
			{
				data = new string[1] {Protocol_EVIS_FRAME};
			}

			base.Initialize(AType, value, data);
		}
	}
}
