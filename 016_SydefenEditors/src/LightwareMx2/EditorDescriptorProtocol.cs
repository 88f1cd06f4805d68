/*
 * Edits a LightwareMX2 protocol enum as a drop-down of display texts, with LW2 and LW3 as the
 * default texts. ConvertValue maps a chosen display text back to its enum member through
 * TranslationTable, and Initialize supplies the two texts when the caller passes none. The static
 * constructor loads both texts once for all instances.
 */
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Repository;

using Sydefen.Definitions;
using System.Resources;

using Sydefen.Definitions.LightwareMX2;

namespace Sydefen.Editors.LightwareMx2
	{
	public class EditorDescriptorProtocol : EditorDescriptorEnum
		{
		#region Translations
		static private string PROT_LW2;
		static private string PROT_LW3;

		static private void InitStaticStrings()
		{
			ResourceManager ViewStrings = new ResourceManager("Sydefen.Resources.VisualRes", Sydefen.Resources.ResUtil.GetAssembly());

			// The fields are passed by ref, so the resource lookup writes into the same fields the
			// defaults were put in.
			ResXHelper.GetString(ViewStrings, "LIGHTWARE_PROT_LW2", ref PROT_LW2);
            ResXHelper.GetString(ViewStrings, "LIGHTWARE_PROT_LW3", ref PROT_LW3);
        }
        #endregion

        static EditorDescriptorProtocol()
		{
			#region Definition Strings
			// The literals are set before InitStaticStrings, so the fields hold these texts
			// whenever the resource lookup does not replace them.
			PROT_LW2 = "LW2";
            PROT_LW3 = "LW3";
            #endregion
            InitStaticStrings();
		}

        protected override object ConvertValue(object value)
        {
            if (value == null)
                return null;

            if( !(value is string))
                return value;

            // Without a TranslationTable, a string is returned unchanged.
            if (TranslationTable != null)
                {
                string strValue = (string)value;
                System.Collections.ArrayList enumKeyList = new System.Collections.ArrayList();

                foreach (System.Enum enumKey in System.Enum.GetValues(PropertyType))
                    {
                    int i;
                    for (i = 0; i < enumKeyList.Count; i++)
                        {
                        // Each key is put before the first listed key whose text is no longer than
                        // its own, so the list runs from longest to shortest text. For example,
                        // texts of length 3 then 5 end up ordered 5, 3.
                        if (((string)TranslationTable[enumKeyList[i]]).Length <= ((string)TranslationTable[enumKey]).Length)
                            break;
                        }
                    if (i >= enumKeyList.Count)
                        enumKeyList.Add(enumKey);
                    else
                        enumKeyList.Insert(i, enumKey);
                    }

                foreach (System.Enum enumKey in enumKeyList)
                    {
                    string temp = (string)TranslationTable[(object)enumKey];
                    // A match swaps the display text for the enum member's name. With no match,
                    // strValue keeps the original text, and Parse then tries it as a name or
                    // number.
                    if (temp == (string)value)
                        {
                        strValue = enumKey.ToString();
                        break;
                        }
                    }

                try
                    {
                    value = System.Enum.Parse(PropertyType, strValue);
                    }
                catch (System.Exception ex)
                    {
                    SimpleTrace.Error(ex.ToString());
                    // If parsing fails, the value falls back to the member whose value is 0.
                    value = System.Enum.Parse(PropertyType, "0");
                    }
                }


            return value;
            }

		protected override void Initialize(System.Type AType, object value, object data)
        {
			// Without caller data, the two protocol texts are used as the display list.
			if (data == null)
				data = new string[] {PROT_LW2, PROT_LW3 };

			base.Initialize(AType, value, data);
			}
		}
	}
