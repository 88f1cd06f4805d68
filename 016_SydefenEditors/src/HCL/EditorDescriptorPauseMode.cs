/*
 * Enum editor descriptor for a pause mode with two display strings, loaded once from the VisualRes
 * resources by the static constructor. When the caller passes no data, Initialize hands these
 * strings to the base enum editor. ConvertValue maps a displayed string back to an enum value by
 * searching TranslationTable.
 */
using System;
using System.Collections;
using System.Linq;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Editors.HCL;
using Sydefen.Definitions.HCL;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using System.Resources;
using Sydefen.Resources;

namespace Sydefen.Editors.HCL
{
    #region EditorDescriptorPauseMode

    public class EditorDescriptorPauseMode : EditorDescriptorEnum
    {
        /// <summary>
        /// Default texts, passed by ref so that ResXHelper.GetString can replace them with resource
        /// strings.
        /// </summary>
        private static string PAUSEMODE_HOLD = "HoldPosition";
        private static string PAUSEMODE_BACKGROUND = "ContinueInBackground";

        private static void InitStaticStrings()
        {

            ResourceManager resxRessource = new ResourceManager("Sydefen.Resources.VisualRes", ResUtil.GetAssembly());

            ResXHelper.GetString(resxRessource, "HCL_PAUSEMODE_HOLDPOSITION", ref PAUSEMODE_HOLD);
            ResXHelper.GetString(resxRessource, "HCL_PAUSEMODE_CONTINUEBACKGROUND", ref PAUSEMODE_BACKGROUND);
        }
        static EditorDescriptorPauseMode()
        {
            InitStaticStrings();
        }

        protected override object ConvertValue(object value)
        {
            if (value == null)
                return null;
            if (!(value is string))
                return value;

            if (TranslationTable != null)
            {
                string sValue = (string)value;
                // Orders enum values by translated text length, longest first. Each value is
                // inserted before the first entry whose text is not longer, so texts of lengths 5,
                // 9 and 7 end up ordered 9, 7, 5.
                ArrayList tempList = new ArrayList();
                foreach (Enum eValue in Enum.GetValues(this.PropertyType))
                {
                    int index = 0;
                    while (index < tempList.Count && ((string)TranslationTable[tempList[index]]).Length > ((string)this.TranslationTable[eValue]).Length)
                        index++;
                    if (index >= tempList.Count)
                        tempList.Add(eValue);
                    else
                        tempList.Insert(index, eValue);
                }
                foreach (Enum eValue in tempList)
                {
                    string sText = (string)TranslationTable[eValue];
                    // Needs an exact match, and the first hit in length order wins. With no match,
                    // sValue keeps the input text, which Enum.Parse then tries as a name or
                    // number.
                    if (sText == (string)value)
                    {
                        sValue = eValue.ToString();
                        break;
                    }
                }
                try
                {
                    value = Enum.Parse((Type)this.PropertyType, sValue);
                } catch(Exception ex)
                {
                    SimpleTrace.Error(ex.ToString());
                    // If that text parses as neither a name nor a number, this returns the enum
                    // value whose underlying number is 0.
                    value = Enum.Parse((Type)this.PropertyType, "0");
                }
            }

            return value;
        }

        protected override void Initialize(System.Type AType, object value, object data)
        {
            // Data supplied by the caller takes precedence over the resource strings.
            if(data == null)
                data = new string[] { PAUSEMODE_HOLD, PAUSEMODE_BACKGROUND };

            base.Initialize(AType, value, data);
        }
    }
    #endregion
}
